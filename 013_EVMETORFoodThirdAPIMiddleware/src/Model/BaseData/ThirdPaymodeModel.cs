namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 支付方式信息响应
    /// </summary>
    public class ThirdPaymodeModel
    {
        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string paymode_no { get; set; }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string paymode_name { get; set; }
    }
}
