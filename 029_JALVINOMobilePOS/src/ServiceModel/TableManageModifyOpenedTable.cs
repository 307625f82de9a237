using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// PersonCount is an int, so an unset count goes out as 0 rather than empty.
    /// </summary>
    [Serializable]
    public class TableManageModifyOpenedTable
    {
        public TableManageModifyOpenedTable()
        {
        }

        /// <summary>
        /// 修改对象台号
        /// 这个台号与台牌显示一致,SQL台号对应为OldTableNo_Temp
        /// </summary>
        public string TableNo { get; set; }
        /// <summary>
        /// 开台人数
        /// </summary>
        public int PersonCount { get; set; }
        /// <summary>
        /// 服务员/厨师
        /// </summary>
        public string WaiterOrWorkNo { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }

    }
}
