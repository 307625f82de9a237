/*
 * Serializable request naming a table and an operator; the empty constructor sets nothing, so both
 * strings start null.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class TableManageCancelOpenedTable
    {
        public TableManageCancelOpenedTable()
        {
        }
          
        /// <summary>
        ///台号
        /// </summary>
        public string TableNo { get; set; }
      
        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }

    }
}
