using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// Only the two display numbers and the operator are carried. Which table is main depends on
    /// which field it goes in, so swapping the fields swaps the roles.
    /// </summary>
    [Serializable]
    public class TableManageMergeTable
    {
        public TableManageMergeTable()
        {
        }

        /// <summary>
        /// 主台台号
        /// 这个台号与台牌显示一致,SQL台号对应为MainTableNo
        /// </summary>
        public string MainTableNo { get; set; }
        /// <summary>
        /// 子台台号
        /// 这个台号与台牌显示一致,SQL台号对应为ChildTableNo
        /// </summary>
        public string SubTableNo { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }

    }
}
