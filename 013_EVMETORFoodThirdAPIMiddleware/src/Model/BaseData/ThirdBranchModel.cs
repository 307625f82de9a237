namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 门店信息响应
    /// </summary>
    public class ThirdBranchModel:ThirdBaseModel
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string branch_name { get; set; }

        /// <summary>
        /// 门店品牌
        /// </summary>
        public string branch_brand { get; set; }

        /// <summary>
        /// 门店类型编码
        /// </summary>
        public string branch_type_no { get; set; }

        /// <summary>
        /// 门店类型名称
        /// </summary>
        public string branch_type_name { get; set; }

        /// <summary>
        /// 门店电话
        /// </summary>
        public string branch_tel { get; set; }

        /// <summary>
        /// 手机电话
        /// </summary>
        public string branch_handtel { get; set; }

        /// <summary>
        /// 门店地址
        /// </summary>
        public string branch_addr { get; set; }

        /// <summary>
        /// SISS支付服务商户号
        /// </summary>
        public string evmetor_pay_id { get; set; }

        /// <summary>
        /// 微财通支付服务商户号
        /// </summary>
        public string wct_evmetor_pay_id { get; set; }

        /// <summary>
        /// 银联商务支付服务商户号
        /// </summary>
        public string cloud_unionpay_shopid { get; set; }

        /// <summary>
        /// 微信支付服务商户号
        /// </summary>
        public string wx_pay_id { get; set; }

        /// <summary>
        /// 支付宝支付服务商户号
        /// </summary>
        public string ali_pay_id { get; set; }

        /// <summary>
        /// 支付宝支付服务门店号
        /// </summary>
        public string ali_pay_store_id { get; set; }
    }
}
