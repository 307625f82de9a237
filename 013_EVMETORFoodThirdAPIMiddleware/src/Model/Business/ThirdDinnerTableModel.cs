/*
 * Holds one dine-in table's current state used at order confirmation: table identity, its bill,
 * seat and diner counts, lock flag and opening time.
 */
using System;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.Business
{
    /// <summary>
    /// 订单确认提交入参之当前堂食餐台信息
    /// </summary>
    public class ThirdDinnerTableModel
    {
        public string table_no { get; set; }

        public string table_name { get; set; }

        public string table_type_no { get; set; }

        public string table_area_no { get; set; }

        public string bill_no { get; set; }

        /// <summary>
        /// 餐台座位数
        /// </summary>
        public int seat_cnt { get; set; }

        /// <summary>
        /// 就餐人数
        /// </summary>
        public int dinner_person { get; set; }

        public string lock_flag { get; set; }

        /// <summary>
        /// Nullable, so the opening time can be null when none is set instead of DateTime.MinValue.
        /// </summary>
        public DateTime? dt_opentime { get; set; }

        public string note { get; set; }

        public decimal num_cost { get; set; }
    }
}
