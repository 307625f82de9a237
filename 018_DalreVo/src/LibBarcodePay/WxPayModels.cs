/*
 * Data shapes passed between the cashier program, the payment form and the gateway. The enums
 * cover the kind of trade and the states a trade or refund can report. WxPayInfo is the input
 * payment, WxPayReturnInfo holds a parsed result, and V2ReqModel is the request body that
 * WxUtil.V2MakeModel fills.
 */
namespace LibBarcodePay
{
    /// <summary>
    /// WxUtil.V2MakeModel puts auth_code into the encrypted data only for pay.
    /// </summary>
    public enum MyTradeType { pay, refund, payquery, testbeforepay }

    public enum wxpay_trade_state { NOTPAY, SUCCESS, CLOSED, REVOKED, PAYERROR, USERPAYING, REFUND, NOPAY }

    public enum wxpay_refund_status { PROCESSING, SUCCES, NOTSURE, CHANGE }

    public enum ReturnToProductStatus { 创建, 成功, 取消 }

    /// <summary>
    /// 收银端交给支付窗体的一笔微信付款（金额单位：分）
    /// </summary>
    public class WxPayInfo
    {
        public string wxpay_serverip { get; set; }
        public string out_trade_no { get; set; }
        public string flow_no { get; set; }
        /// <summary>
        /// WxUtil.V2MakeModel sends this as total_amount through ToString, so 1 is sent as "1" (one
        /// fen).
        /// </summary>
        public int total_fee { get; set; }
        public string auth_code { get; set; }
        public string appid { get; set; }
        public string sub_appid { get; set; }
        public string goods_detail { get; set; }
        public int TestNetTimeOut { get; set; }
        public int EnableCancelWhenPay { get; set; }

        /// <summary>
        /// MemberwiseClone copies every field. All fields are strings or ints, so setting a
        /// property on the copy leaves the original unchanged.
        /// </summary>
        public WxPayInfo ShallowCopy()
        {
            return (WxPayInfo)this.MemberwiseClone();
        }
    }

    public class WxPayReturnInfo
    {
        public string return_code { get; set; }
        public string return_msg { get; set; }
        public string result_code { get; set; }
        public string err_code { get; set; }
        public string err_code_des { get; set; }
        public string trade_state { get; set; }
        public string transaction_id { get; set; }
        public string out_trade_no { get; set; }
        public string refund_id { get; set; }
        /// <summary>
        /// Unlike WxPayInfo.total_fee, this is a string.
        /// </summary>
        public string total_fee { get; set; }
        public string time_end { get; set; }
        public string openid { get; set; }
        public string sub_openid { get; set; }
        public string recall { get; set; }
        public int refund_count { get; set; }
        public string org_xml_wx { get; set; }
        public string rsp_aes_data { get; set; }
    }

    /// <summary>
    /// V2 接口的请求体：rsa_data 为 RSA 加密的 k/v/r，aes_data 为用 k/v 加密的交易数据
    /// </summary>
    public class V2ReqModel
    {
        /// <summary>
        /// rsa_index, rsa_data and aes_data are produced by WxUtil.V2MakeModel. The remaining
        /// fields are copied straight from WxPayInfo, outside the encrypted parts; auth_code is
        /// copied this way for every trade type.
        /// </summary>
        public string rsa_index { get; set; }
        public string rsa_data { get; set; }
        public string aes_data { get; set; }
        public string out_trade_no { get; set; }
        public string auth_code { get; set; }
        public string sub_appid { get; set; }
        public string goods_detail { get; set; }
    }
}

namespace DalreVo
{
    public enum PayClientOperType { Common }

    public class wx_goods_detail
    {
    }
}
