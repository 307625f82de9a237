namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 桌位类型信息响应
    /// </summary>
    public class ThirdTableTypeModel
    {
        /// <summary>
        /// 桌位类型编码
        /// </summary>
        public string table_type_no { get; set; }

        /// <summary>
        /// 桌位类型名称
        /// </summary>
        public string table_type_name { get; set; }
    }
}
