using System;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    ///<summary>
    /// Value object mapping to table 't_cey_pay_master'.
    ///</summary>
    [Serializable]
    public class CheckoutMasterModel
    {
        #region 1-Properties mapped to table fields

        /// <summary>
        /// Mapping to field Payno in t_cey_pay_master (t_cey_pay_master.ch_payno is type of char(16))
        /// </summary>
        public virtual string Payno { get; set; }

        /// <summary>
        /// Mapping to field Billno in t_cey_pay_master (t_cey_pay_master.ch_billno is type of char(16))
        /// </summary>
        public virtual string Billno { get; set; }

        /// <summary>
        /// Mapping to field Tableno in t_cey_pay_master (t_cey_pay_master.ch_tableno is type of char(6))
        /// </summary>
        public virtual string Tableno { get; set; }

        /// <summary>
        /// Mapping to field Cost in t_cey_pay_master (t_cey_pay_master.num_cost is type of decimal(13,2))
        /// </summary>
        public virtual decimal Cost { get; set; }

        /// <summary>
        /// Mapping to field NumIntend in t_cey_pay_master (t_cey_pay_master.num_num_intend is type of decimal(13,2))
        /// </summary>
        public virtual decimal NumIntend { get; set; }

        /// <summary>
        /// Mapping to field Discount in t_cey_pay_master (t_cey_pay_master.num_discount is type of decimal(13,3))
        /// </summary>
        public virtual decimal Discount { get; set; }

        /// <summary>
        /// Mapping to field Present in t_cey_pay_master (t_cey_pay_master.num_present is type of decimal(13,2))
        /// </summary>
        public virtual decimal Present { get; set; }

        /// <summary>
        /// Mapping to field Allowance in t_cey_pay_master (t_cey_pay_master.num_free is type of decimal(13,2))
        /// </summary>
        public virtual decimal Allowance { get; set; }

        /// <summary>
        /// Mapping to field PointAmount in t_cey_pay_master (t_cey_pay_master.num_low is type of decimal(13,2))
        /// </summary>
        public virtual decimal PointAmount { get; set; }

        /// <summary>
        /// Mapping to field PayDiscount in t_cey_pay_master (t_cey_pay_master.num_pay_discount is type of decimal(13,2))
        /// </summary>
        public virtual decimal PayDiscount { get; set; }

        /// <summary>
        /// Mapping to field State in t_cey_pay_master (t_cey_pay_master.ch_state is type of char(1))
        /// </summary>
        public virtual string State { get; set; }

        /// <summary>
        /// Mapping to field OperID in t_cey_pay_master (t_cey_pay_master.vch_operID is type of char(6))
        /// </summary>
        public virtual string OperID { get; set; }

        /// <summary>
        /// Mapping to field DtOperdate in t_cey_pay_master (t_cey_pay_master.dt_operdate is type of datetime)
        /// </summary>
        public virtual DateTime DtOperdate { get; set; }

        /// <summary>
        /// Mapping to field Cancel in t_cey_pay_master (t_cey_pay_master.vch_cancel is type of char(6))
        /// </summary>
        public virtual string Cancel { get; set; }

        /// <summary>
        /// Mapping to field DtCancel in t_cey_pay_master (t_cey_pay_master.dt_cancel is type of datetime)
        /// </summary>
        public virtual DateTime? DtCancel { get; set; }

        /// <summary>
        /// Mapping to field Computer in t_cey_pay_master (t_cey_pay_master.vch_computer is type of varchar(40))
        /// </summary>
        public virtual string Computer { get; set; }

        /// <summary>
        /// Mapping to field Gift in t_cey_pay_master (t_cey_pay_master.num_gift is type of decimal(13,2))
        /// </summary>
        public virtual decimal Gift { get; set; }

        /// <summary>
        /// Mapping to field Invoice in t_cey_pay_master (t_cey_pay_master.num_invoice is type of decimal(13,2))
        /// </summary>
        public virtual decimal Invoice { get; set; }

        /// <summary>
        /// Mapping to field Bustype in t_cey_pay_master (t_cey_pay_master.ch_bustype is type of char(2))
        /// </summary>
        public virtual string Bustype { get; set; }

        /// <summary>
        /// Mapping to field Giftflag in t_cey_pay_master (t_cey_pay_master.ch_giftflag is type of char(1))
        /// </summary>
        public virtual string Giftflag { get; set; }

        /// <summary>
        /// Mapping to field Upflag in t_cey_pay_master (t_cey_pay_master.ch_upflag is type of char(1))
        /// </summary>
        public virtual string Upflag { get; set; }

        /// <summary>
        /// Mapping to field DtDate in t_cey_pay_master (t_cey_pay_master.dt_date is type of datetime)
        /// </summary>
        public virtual DateTime DtDate { get; set; }

        /// <summary>
        /// Backing field so that a change of member can clear the promotion.
        /// </summary>
        private string memberNo;
        /// <summary>
        /// Mapping to field MemberNo in t_cey_pay_master (t_cey_pay_master.vch_memberno is type of char(16))
        /// </summary>
        public virtual string MemberNo
        {
            get { return memberNo; }
            // Setting a member, even the same value, always drops the chosen promotion, because
            // promotions can depend on the member.
            set { memberNo = value; Promotion = null; }
        }

        /// <summary>
        /// Mapping to field PosNo in t_cey_pay_master (t_cey_pay_master.vch_pos is type of varchar(16))
        /// </summary>
        public virtual string PosNo { get; set; }

        /// <summary>
        /// Mapping to field Hq in t_cey_pay_master (t_cey_pay_master.ch_hq is type of char(1))
        /// </summary>
        public virtual string Hq { get; set; }

        /// <summary>
        /// Mapping to field Unpayno in t_cey_pay_master (t_cey_pay_master.ch_unpayno is type of char(16))
        /// </summary>
        public virtual string Unpayno { get; set; }

        /// <summary>
        /// 共享折扣类型 收银端没有使用，POS端传参后需要存储到SQLite
        /// </summary>
        public string DiscountType { get; set; }

        /// <summary>
        /// 微信优惠金额
        /// </summary>
        public virtual decimal WMDiscount { get; set; }

        /// <summary>
        /// Order number from an external source, stored with the bill.
        /// </summary>
        public virtual string kzorderno { get;set;}

        #endregion
        /// <summary>
        /// 计算账单中的各种应享受
        /// </summary>
        /// <param name="order"></param>
        public void Calcuate(OrderMasterModel order)
        {
            // Every figure is rounded to 2 places to match the decimal(13,2) columns. For example
            // 12.345 becomes 12.34, since Math.Round uses banker's rounding by default.
            Cost = Math.Round(order.CalcuateCostAmount(), 2);
            Present = Math.Round(order.CalcuatePresentAmount(), 2);
            Discount = Math.Round(order.CalcuateDiscountAmount(), 2);
            Allowance = Math.Round(order.CalcuateAllowAnceAmount(), 2);
            PointAmount = Math.Round(order.CalcuatePointsAmount(), 2);
            // Recalculating resets both dish-swap lists, so any point or count swaps chosen
            // earlier are lost and must be added again.
            ListCountDish = new List<MemberTypeCountDishModel>(); //换成满足次数换菜的情况
            ListPointDish = new List<PointDishModel>();
            // Wipe is not recalculated here and uses its current value. PointAmount is not
            // subtracted. Example: cost 100, present 10, discount 5, wipe 0.5, allowance 4 gives a
            // due of 80.5.
            Due = Cost - Present - Discount - Wipe - Allowance;
        }

        #region 2-Properties mapped to remote property

        /// <summary>
        /// 具体的账单明细
        /// </summary>
        public IList<CheckoutDetailModel> Details { get; set; }

        /// <summary>
        /// Sale ticket settings that apply to this bill.
        /// </summary>
        public IList<MemberSaleTicketSetModel> SaleTicket { get; set; }

        /// <summary>
        /// Details starts as an empty list so callers can add to it without a null check. The
        /// dish-swap lists stay null until Calcuate runs.
        /// </summary>
        public CheckoutMasterModel()
        {
            Details = new List<CheckoutDetailModel>();
        }

        /// <summary>
        /// 本单使用的促销
        /// </summary>
        public PromotionModel Promotion { get; set; }

        /// <summary>
        /// 应付
        /// </summary>
        public virtual decimal Due { get; set; }

        /// <summary>
        /// 抹零
        /// </summary>
        public virtual decimal Wipe { get; set; }

        /// <summary>
        /// 会员信息
        /// </summary>
        public VipMemberModel VipMember { get; set; }

        /// <summary>
        /// 积分换菜
        /// </summary>
        public List<PointDishModel> ListPointDish { get; set; }

        /// <summary>
        /// 满足次数换菜
        /// </summary>
        public List<MemberTypeCountDishModel> ListCountDish { get; set; }

        /// <summary>
        /// 消费积分
        /// </summary>
        public decimal ConsumeScore { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal ConsumeTicks { get; set; }

        /// <summary>
        /// 积分换菜消费积分
        /// </summary>
        public decimal TotalPoint { get; set; }

        /// <summary>
        /// Total Point
        /// </summary>
        public decimal AccumulatingPoint
        {
            // Adds the bill's point total to the points spent on dish swaps.
            get
            {
                return TotalPoint + ChangeDishPoint;
            }
        }

         /// <summary>
         /// Whether checkout was exited rather than completed.
         /// </summary>
         public bool IsExitChcekout
        {
            get;
            set;
        }

         /// <summary>
         /// 发票（税票）
         /// </summary>
        public string InvoicePath { get; set; }

        /// <summary>
        /// 是否打印发票（税票）
        /// </summary>
        public bool IsPrintInvoice { get; set; }

        /// <summary>
        /// 发票（税票）说明
        /// </summary>
        public string InvoiceDescription { get; set; }

        /// <summary>
        /// 换菜总积分
        /// </summary>
        public decimal ChangeDishPoint
        {
            // Sums the TotalPoint of every point-swapped dish. Returns 0 when the list is null or
            // empty, for example before Calcuate has run.
            get
            {
                decimal decPoint = 0;
                if (ListPointDish != null && ListPointDish.Count > 0)
                {
                    ListPointDish.ForEach(x => decPoint += x.TotalPoint);
                }
                return decPoint;
            }
        }

        /// <summary>
        /// Number used for food pickup.
        /// </summary>
        public string GetFoodNo { get; set; }

        /// <summary>
        /// Reason recorded with the bill.
        /// </summary>
        public virtual string Reason { get; set; }
        #endregion
    }
}
