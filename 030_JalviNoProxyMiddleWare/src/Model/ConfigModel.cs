using Newtonsoft.Json;

namespace JalviNo.ProxyMiddleWare.Model
{
    public class ConfigModel
    {
        /// <summary>
        /// These defaults apply when a property is absent from the JSON being read: pay later, not
        /// fast-food mode, and EvmetorPay enabled.
        /// </summary>
        public ConfigModel() {
            this.ScanCodePayWay = "0";
            this.ScanCodeShowType = "0";
            this.ScanCodeFastFoodMode = "0";
            this.EnableEvmetorPay = true;
        }
        /// <summary>
        /// 端口
        /// </summary>
        [JsonProperty("port")]
        public string Port { set; get; }
        /// <summary>
        /// 银盛支付商户号
        /// </summary>
        [JsonProperty("sisspay")]
        public string EvmetorPayMerchantCode { set; get; }
        /// <summary>
        /// 微信支付商户号
        /// </summary>
        [JsonProperty("mchId")]
        public string WxMchId { set; get; }
        /// <summary>
        /// Serialized under the name "mchKey", so it travels with the rest of the config whenever
        /// this model is written out.
        /// </summary>
        [JsonProperty("mchKey")]
        public string WxMchKey { set; get; }
        /// <summary>
        /// 支付方式 1：先付，0：后付
        /// </summary>
        [JsonProperty("paymode")]
        public string ScanCodePayWay { set; get; }

        /// <summary>
        /// 前台显示方式
        /// </summary>
        [JsonIgnore]
        public string ScanCodeShowType { set; get; }
        /// <summary>
        /// 是否快餐，1：是，0：不是
        /// </summary>
        [JsonProperty("fastmode")]
        public string ScanCodeFastFoodMode { set; get; }
        /// <summary>
        /// 连锁/单店模式 1：连锁，0：单店
        /// </summary>
        [JsonProperty("shopmode")]
        public string ShopMode { set; get; }

        /// <summary>
        /// Defaults to true in the constructor, so a config without "enablesisspay" still enables
        /// EvmetorPay.
        /// </summary>
        [JsonProperty("enablesisspay")]
        public bool EnableEvmetorPay { set; get; }
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft.Json uses the name "UUID" as it stands.
        /// </summary>
        public string UUID { set; get; }
        [JsonProperty("versioncheck")]
        public bool VersionCheck { set; get; }
        [JsonProperty("versionmsg")]
        public string VersionMessage { set; get; }
        /// <summary>
        /// Not serialized; it is set locally to report why the config could not be obtained.
        /// </summary>
        [JsonIgnore]
        public string ErrorMsg { set; get; }
        [JsonIgnore]
        public string WxAppId { set; get; }
        /// <summary>
        /// 超赢支付数据库
        /// </summary>
        [JsonProperty("sixunpay")]
        public bool JalvinoPay { set; get; }
        /// <summary>
        /// 微信直联
        /// </summary>
        [JsonProperty("wechatpay")]
        public bool WxPay { set; get; }

        /// <summary>
        /// shopid, branchcode and tablecode are not serialized, so they never arrive in or leave
        /// through the JSON config.
        /// </summary>
        [JsonIgnore]
        public string shopid { set; get; }
        [JsonIgnore]
        public string branchcode { set; get; }
        [JsonIgnore]
        public string tablecode { set; get; }
    }
}
