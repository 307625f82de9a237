/*
 * Serializable request naming a source table, a target table and an operator. The empty
 * constructor sets nothing, so all three strings start null.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class TableManageChangeTable
    {
        public TableManageChangeTable()
        {
        }

        /// <summary>
        /// 源台台号
        /// </summary>
        public string OriginalTableNo { get; set; }

        /// <summary>
        /// 转移到的台
        /// </summary>
        public string NewTableNo { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }

    }
}
