/*
 * Holds one dish ticket's data, with both single-value and list forms of dish number and spec. The
 * constructor creates the three lists so callers can append to them without null checks.
 */
using System;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class VipDishTicketModel
    {

        public VipDishTicketModel()
        {
            DishNos = new List<string>();
            Specs = new List<string>();

            DishNoAndSpecs = new List<string>();
        }

        /// <summary>
        /// 对应数据库中的套餐类型编号：ch_tickettype
        /// </summary>
        public string DishfavNo { get; set; }
        public int int_id { get; set; }

        public string DishName { get; set; }

        public string Spec { get; set; }

        public List<string> Specs { get; set; }

        public bool IsChecked { get; set; }

        public string MemberNo { get; set; }

        public string TicketNo { get; set; }

        public string TicketName { get; set; }

        public string TickeType { get; set; }

        public decimal Amount { get; set; }

        //订单里的对应菜单

        public string DishNo { get; set; }

        /// <summary>
        /// 支持菜单多选
        /// </summary>
        public List<string> DishNos { get; set; }

        public List<string> DishNoAndSpecs { get; set; }

        public string DishfavName { get; set; }
        /// <summary>
        /// EndDate and BeginDate are non-nullable and default to DateTime.MinValue. The time-of-day
        /// window is kept separately in the BeginTime and EndTime strings.
        /// </summary>
        public DateTime EndDate { get; set; }

        public DateTime BeginDate { get; set; }

        public string BeginTime { get; set; }  //优惠劵中时间段使用

        public string EndTime { get; set; }  //优惠劵中时间段使用

        /// <summary>
        /// Holds whichever TicketState value is zero until it is assigned.
        /// </summary>
        public TicketState TicketState { get; set; }

        public string Remark { get; set; }

        public string ButtonText { get; set; }

        /// <summary>
        /// A 64-bit value, unlike the 32-bit int_id.
        /// </summary>
        public long FlowId { get; set; }
    }
}
