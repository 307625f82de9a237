using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 查询业务详细返回值
    /// </summary>
    [DataContract]
    [Serializable]
    public class BusinessBillQueryDetailResponse
    {
        /// <summary>
        /// Dish lines of the queried bill; may be null if the response carries none.
        /// </summary>
        [DataMember]
        public List<BusinessBillQueryDishDetail> dishes { get; set; }

        /// <summary>
        /// Payment lines of the queried bill, one per payment mode used.
        /// </summary>
        [DataMember]
        public List<BusinessBillQueryPayDetail> payes { get; set; }
    }

    /// <summary>
    /// One dish line of a queried bill. The amount is the actual total, so it need not equal
    /// quantity times price once discounts or gifts apply.
    /// </summary>
    [DataContract]
    [Serializable]
    public class BusinessBillQueryDishDetail
    {
        /// <summary>
        /// 菜品编号
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        [DataMember]
        public string ch_dishname { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [DataMember]
        public decimal num_num { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        [DataMember]
        public decimal num_price { get; set; }

        /// <summary>
        /// 实际总价
        /// </summary>
        [DataMember]
        public decimal num_amt { get; set; }

        /// <summary>
        /// 菜品做法
        /// </summary>
        [DataMember]
        public string vch_print_memo { get; set; }
    }

    /// <summary>
    /// One payment line of a queried bill. The received amount and the amount due are separate
    /// fields, and change is reported both as it stands and in RMB.
    /// </summary>
    [DataContract]
    [Serializable]
    public class BusinessBillQueryPayDetail
    {
        /// <summary>
        /// 付款方式编号
        /// </summary>
        [DataMember]
        public string ch_paymodeno { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        [DataMember]
        public string vch_paymode { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        [DataMember]
        public decimal num_realamount { get; set; }

        /// <summary>
        /// 收银员编号
        /// </summary>
        [DataMember]
        public string ch_payno { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        [DataMember]
        public decimal num_payamount { get; set; }

        /// <summary>
        /// Voucher number carried in the payment line, kept apart from the member card number and
        /// the physical card number.
        /// </summary>
        [DataMember]
        public string vch_voucherno { get; set; }

        /// <summary>
        ///会员卡号
        /// </summary>
        [DataMember]
        public string vch_no { get; set; }

        /// <summary>
        /// 实际卡号
        /// </summary>
        [DataMember]
        public string vch_cardno { get; set; }

        /// <summary>
        /// 会员卡余额
        /// </summary>
        [DataMember]
        public decimal num_card_remain { get; set; }

        /// <summary>
        /// 会员卡可用积分
        /// </summary>
        [DataMember]
        public decimal num_card_point { get; set; }

        /// <summary>
        /// 会员卡/券卡使用积分
        /// </summary>
        [DataMember]
        public decimal num_point { get; set; }

        /// <summary>
        /// 找零
        /// </summary>
        [DataMember]
        public decimal num_change { get; set; }

        /// <summary>
        /// 找零(RMB)
        /// </summary>
        [DataMember]
        public decimal num_change_rmb { get; set; }
    }
}
