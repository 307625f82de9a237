using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.Business
{
    /// <summary>
    /// 订单支付信息
    /// </summary>
    public class ThirdPayInfoModel
    {
        /// <summary>
        /// 桌台编号
        /// </summary>
        public string table_no { get; set; }

        /// <summary>
        /// 账单流水号
        /// </summary>
        public string bill_no { get; set; }

        /// <summary>
        /// 支付流水号
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// 应收
        /// </summary>
        public decimal present_amt { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal discount_amt { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string member_no { get; set; }

        /// <summary>
        /// 实际消费人数
        /// </summary>
        public int dinner_person { get; set; }

        /// <summary>
        /// 是否重试
        /// </summary>
        public string is_retry { get; set; }

        /// <summary>
        /// 取消会员折扣
        /// </summary>
        public string is_cancel_member_discount { get; set; }

        /// <summary>
        /// 支付明细
        /// </summary>
        public List<ThirdPayDetailInfoModel> pay_details { get; set; }

        /// <summary>
        /// 菜品列表
        /// </summary>
        public List<ThirdConfirmOrderDishModel> dish_lst { get; set; }
    }


    /// <summary>
    /// 支付详情
    /// </summary>
    public class ThirdPayDetailInfoModel
    {
        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string paymode_no { get; set; }

        /// <summary>
        /// 应收
        /// </summary>
        public decimal real_amt { get; set; }

        /// <summary>
        /// 实收
        /// </summary>
        public decimal received_amt { get; set; }

        /// <summary>
        /// 系统交易流水号
        /// </summary>
        public string out_trade_no { get; set; }

        /// <summary>
        /// 是否会员支付
        /// </summary>
        public string is_member_pay { get; set; }

        /// <summary>
        /// 是否电子券支付
        /// </summary>
        public string is_electronic_voucher_pay { get; set; }

        /// <summary>
        /// 电子券编号
        /// </summary>
        public string electronic_voucher_no { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string note { get; set; }
    }
}
