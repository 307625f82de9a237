/*
 * Holds one dining table's data; only Opertime is nullable, so a missing or empty time stays null
 * through Extensions.ChangeType, while the int fields fall back to 0.
 */
using System;

namespace EVMETOR.Middleware.Models.BaseData
{
    /// <summary>
    /// 餐桌 cybr_bt_table
    /// </summary>
    public class DiningTableModel
    {
        public int Id { get; set; }
        public string Tableno { get; set; }
        public string Tablename { get; set; }
        public string Typeno { get; set; }
        public string Areano { get; set; }
        public int Person { get; set; }
        public int CurrentPerson { get; set; }
        public string Billno { get; set; }
        public string Lockflag { get; set; }
        public string Lockman { get; set; }
        public string State { get; set; }
        public DateTime? Opertime { get; set; }
        public string Kind { get; set; }
        public string Wayno { get; set; }
        public string Memo { get; set; }
    }
}
