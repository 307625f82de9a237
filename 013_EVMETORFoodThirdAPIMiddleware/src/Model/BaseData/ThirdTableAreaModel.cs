namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 营业区域信息响应
    /// </summary>
    public class ThirdTableAreaModel
    {
        /// <summary>
        /// 桌位区域编码
        /// </summary>
        public string table_area_no { get; set; }

        /// <summary>
        /// 桌位区域名称
        /// </summary>
        public string table_area_name { get; set; }
    }
}
