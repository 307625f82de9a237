using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// One Type property carries both the request verb and the reply text. After the call, compare
    /// it against the reply forms listed below, not against the verb that was sent.
    /// </summary>
    [Serializable]
    public class TableManageTableLock
    {
        public TableManageTableLock()
        {
        }

        public string TableNo { get; set; }

        public string BillNo { get; set; }

        public string OperID { get; set; }

        /// <summary>
        /// in: "lock" "unlock"
        /// out: "success" "billno:"+POS_UseOnTable.Bill_no=>处理中, 不能锁定或解锁"  "table:"-1=>台号不存在 0=>没有人在用 1=>正在用 2=>并台 3=>子餐厅"
        /// </summary>
        public string Type
        {
            get;
            set;
        }
    }
}
