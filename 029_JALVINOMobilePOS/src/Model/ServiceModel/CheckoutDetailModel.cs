using System;
using System.Linq;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    ///<summary>
    /// Value object mapping to table 't_cey_pay_detail'.
    ///</summary>
    [Serializable]
    public partial class CheckoutDetailModel
    {
        #region 1-Properties mapped to table fields

        /// <summary>
        /// Mapping to field FlowID in t_cey_pay_maindetail (t_cey_pay_maindetail.int_flowID is type of bigint)
        /// </summary>
        public virtual long FlowID { get; set; }

        /// <summary>
        /// Mapping to field Payno in t_cey_pay_detail (t_cey_pay_detail.ch_payno is type of char(16))
        /// </summary>
        public virtual string Payno { get; set; }

        /// <summary>
        /// Mapping to field PayModeNo in t_cey_pay_detail (t_cey_pay_detail.ch_paymodeno is type of char(2))
        /// </summary>
        public virtual string PayModeNo { get; set; }

        /// <summary>
        /// Mapping to field PayName in t_cey_pay_detail (t_cey_pay_mode.vch_paymode)
        /// </summary>
        public virtual string PayName
        {
            // The payment mode name is read from PayMode and is never stored here, so it is empty
            // until PayMode is set.
            get { return PayMode != null ? PayMode.Paymode : ""; }
            // The setter discards its value on purpose, which lets a mapper or deserializer write
            // the column without error.
            set { }
        }

        /// <summary>
        /// Mapping to field Rate in t_cey_pay_detail (t_cey_pay_detail.num_rate is type of decimal(13,5))
        /// </summary>
        public virtual decimal Rate { get; set; }

        /// <summary>
        /// Mapping to field Payamount in t_cey_pay_detail (t_cey_pay_detail.num_payamount is type of decimal(13,5))
        /// </summary>
        public virtual decimal Payamount { get; set; }

        /// <summary>
        /// Mapping to field Change in t_cey_pay_detail (t_cey_pay_detail.num_change is type of decimal(13,5))
        /// </summary>
        public virtual decimal Change { get; set; }

        /// <summary>
        /// Mapping to field ChangeRmb in t_cey_pay_detail (t_cey_pay_detail.num_change_rmb is type of decimal(13,5))
        /// </summary>
        public virtual decimal ChangeRmb { get; set; }

        /// <summary>
        /// Mapping to field AmountDiff in t_cey_pay_detail (t_cey_pay_detail.num_amount_diff is type of decimal(13,5))
        /// </summary>
        public virtual decimal AmountDiff { get; set; }

        /// <summary>
        /// Mapping to field RealAmount in t_cey_pay_detail (t_cey_pay_detail.num_realamount is type of decimal(13,2))
        /// </summary>
        public virtual decimal RealAmount { get; set; }

        /// <summary>
        /// Mapping to field Face in t_cey_pay_detail (t_cey_pay_detail.num_face is type of decimal(13,2))
        /// </summary>
        public virtual decimal Face { get; set; }

        /// <summary>
        /// Mapping to field MemberNo in t_cey_pay_detail (t_cey_pay_detail.vch_voucherno is type of char(16))
        /// </summary>
        public virtual string MemberNo { get; set; }

        /// <summary>
        /// Mapping to field CardRemain in t_cey_pay_detail (t_cey_pay_detail.num_card_remain is type of decimal(13,2))
        /// </summary>
        public virtual decimal CardRemain { get; set; }

        /// <summary>
        /// Mapping to field CardPoint in t_cey_pay_detail (t_cey_pay_detail.num_card_point is type of decimal(13,2))
        /// </summary>
        public virtual decimal CardPoint { get; set; }

        /// <summary>
        /// Mapping to field Point in t_cey_pay_detail (t_cey_pay_detail.num_point is type of decimal(13,2))
        /// </summary>
        public virtual decimal Point { get; set; }

        /// <summary>
        /// Mapping to field Hqflag in t_cey_pay_detail (t_cey_pay_detail.ch_hqflag is type of char(1))
        /// </summary>
        public virtual string Hqflag { get; set; }

        /// <summary>
        /// Mapping to field OperID in t_cey_pay_detail (t_cey_pay_detail.vch_operID is type of char(6))
        /// </summary>
        public virtual string OperID { get; set; }

        /// <summary>
        /// Mapping to field DtOperdate in t_cey_pay_detail (t_cey_pay_detail.dt_operdate is type of datetime)
        /// </summary>
        public virtual DateTime DtOperdate { get; set; }

        /// <summary>
        /// Mapping to field Computer in t_cey_pay_detail (t_cey_pay_detail.vch_computer is type of varchar(40))
        /// </summary>
        public virtual string Computer { get; set; }

        /// <summary>
        /// Mapping to field Upflag in t_cey_pay_detail (t_cey_pay_detail.ch_upflag is type of char(1))
        /// </summary>
        public virtual string Upflag { get; set; }

        /// <summary>
        /// Mapping to field Errordeal in t_cey_pay_detail (t_cey_pay_detail.ch_errordeal is type of char(1))
        /// </summary>
        public virtual string Errordeal { get; set; }

        /// <summary>
        /// Mapping to field TicketNo in t_cey_pay_detail (t_cey_pay_detail.vch_no is type of varchar(16))
        /// </summary>
        public virtual string TicketNo { get; set; }

        /// <summary>
        /// Mapping to field Vouchername in t_cey_pay_detail (t_cey_pay_detail.vch_vouchername is type of varchar(40))
        /// </summary>
        public virtual string VoucherName { get; set; }

        /// <summary>
        /// Mapping to field BusAmt in t_cey_pay_detail (t_cey_pay_detail.num_busamt is type of decimal(13,2))
        /// </summary>
        public virtual decimal? BusAmt { get; set; }

        /// <summary>
        /// Mapping to field Cardno in t_cey_pay_detail (t_cey_pay_detail.vch_cardno is type of varchar(20))
        /// </summary>
        public virtual string Cardno { get; set; }

        /// <summary>
        /// Mapping to field Memo in t_cey_pay_detail (t_cey_pay_detail.memo is type of varchar(200))
        /// </summary>
        public virtual string Memo { get; set; }

        /// <summary>
        /// Mapping to field Kind in t_cey_pay_detail (t_cey_pay_detail.ch_kind is type of varchar(1))
        /// </summary>
        public virtual string Kind { get; set; }

        /// <summary>
        /// 支付宝消费标志Token
        /// </summary>
        public virtual string Alitoken { get; set; }

        /// <summary>
        /// 离线微信消费标记
        /// </summary>
        public virtual string OfflineWxpayflag { get; set; }

        /// <summary>
        /// 实际收款金额
        /// </summary>
        public virtual decimal PayRealAmount { get; set; }
        #endregion

        #region 2_Properties mapped to remote property

        /// <summary>
        /// POS terminal number, not a column of the payment detail table.
        /// </summary>
        public virtual string PosNo { get; set; }

        /// <summary>
        /// Builds a display label for the voucher, card or coupon number held in MemberNo. Returns
        /// empty when MemberNo is null or empty.
        /// </summary>
        public virtual string PaymentVoucher
        {
            get
            {
                // MemberNo is reused here for member numbers, voucher numbers and coupon numbers;
                // the label depends on Cardno and PayModeNo.
                if (!string.IsNullOrEmpty(MemberNo))
                {
                    // Trim removes any of the prefix's characters from both ends, not the exact
                    // prefix text, so an already labelled value is not wrapped twice. It also
                    // removes matching characters that belong to the number itself.
                    if (string.IsNullOrEmpty(Cardno))
                        return "(凭证号：" + MemberNo.Trim("(凭证号：".ToArray()).Trim(')') + ")";//会员号字段存放的是优惠券,无卡号，是 凭证券 
                    // With a card number present, only the MC and MD payment modes are treated as
                    // set-meal coupons.
                    if (PayModeNo == "MC" || PayModeNo == "MD")
                        return "(券号：" + MemberNo.Trim("(券号：".ToArray()).Trim(')') + ")";//会员号字段存放的是优惠券,有卡号，是套餐优惠券
                    return "(卡号：" + MemberNo.Trim("(卡号：".ToArray()).Trim(')') + ")";//会员号是会员信息
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Payment mode lookup; PayName is empty while this is null.
        /// </summary>
        public virtual PayModeModel PayMode { get; set; }

        /// <summary>
        /// Related generated ticket, if any.
        /// </summary>
        public virtual GenTicketModel GenTicket { get; set; }

        /// <summary>
        /// 找零后的应找零金额是不是　=0
        /// </summary>
        public virtual decimal FaceDifferentAmount { get { return (Payamount - Change) * Rate - ChangeRmb - AmountDiff - RealAmount; } }

        /// <summary>
        /// Member status change for this payment; the constructor sets it to null.
        /// </summary>
        public virtual MemberStatusChangedModel StatusModel { get; set; }

        /// <summary>
        /// 是否满减以及满赠之内的菜品
        /// </summary>
        public bool FlagIsManE { get; set; }
        #endregion
        /// <summary>
        /// Defaults to the not-synced head-office flag and an empty memo, so these columns are
        /// never null on a new record.
        /// </summary>
        public CheckoutDetailModel()
        {
            Hqflag = "N";

            StatusModel = null;
            Memo = string.Empty;
        }

        /// <summary>
        /// Identifier of the record, not a table column.
        /// </summary>
        public string UUID { get; set; }
    }
}
