/*
 * Carries the inputs for saving a member consumption: the member, branch and operator, amounts,
 * payment cards, used tickets, point and count dishes, tables, a checkout master and dish tickets.
 * Callers build it with the constructor, which sets defaults, then fill in the rest before passing
 * it on.
 */
using JALVINO.MobilePOS.ServiceModel;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    public class SaveMemberConsumeParameterModel
    {
        /// <summary>
        /// 原来的流水号
        /// </summary>
        public string OldPayNo { get; set; }

        public string SaleType { get; set; }

        public VipMemberModel ConsumeMember { get; set; }

        public string BranchNo { get; set; }

        public decimal Score { get; set; }

        public decimal FlowAmt { get; set; }
        public decimal Count { get; set; }
        public string OperId { get; set; }

        /// <summary>
        /// Sets SaleType to "Y", ExceptionDataFlag to "N" and four empty lists. Tables,
        /// ListDishTicket and the object-valued members stay null until assigned.
        /// </summary>
        public SaveMemberConsumeParameterModel()
        {
            SaleType = "Y";
            ExceptionDataFlag = "N";
            UsedTickets = new List<string>();
            PayCards = new List<MemberPayModel>();
            PointDishs = new List<PointDishModel>();
            CountDishs = new List<MemberTypeCountDishModel>();
        }


        public IList<MemberPayModel> PayCards { get; set; }

        public IList<string> UsedTickets { get; set; }

        /// <summary>
        /// Separate from OldPayNo; both are plain strings, and neither has its format checked here.
        /// </summary>
        public string PayNo { get; set; }

        public CheckoutMasterModel Checkout { get; set; }

        public IList<PointDishModel> PointDishs { get; set; }

        public IList<OrderTableModel> Tables { get; set; }

        public IList<MemberTypeCountDishModel> CountDishs { get; set; }

        public VipMemberCuramountModel SecondPayCur { get; set; }

        /// <summary>
        /// 异常剩余使用标记，用于确定保存过程中异常是否需要产生负消费
        /// </summary>
        public string ExceptionDataFlag { get; set; }
        //使用的优惠劵
        public List<JALVINO.MobilePOS.ServiceModel.VipDishTicketModel> ListDishTicket { get; set; }
    }
}
