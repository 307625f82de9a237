namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 台位信息响应
    /// </summary>
    public class ThirdTableModel
    {
        /// <summary>
        /// 桌位编码
        /// </summary>
        public string table_no { get; set; }

        /// <summary>
        /// 桌位名称
        /// </summary>
        public string table_name { get; set; }

        /// <summary>
        /// 桌位类型编码
        /// </summary>
        public string table_type_no { get; set; }

        /// <summary>
        /// 桌位区域编码
        /// </summary>
        public string table_area_no { get; set; }

        /// <summary>
        /// 参考就餐人数
        /// </summary>
        public int dinner_person_cnt { get; set; }

        /// <summary>
        /// 禁用标志
        /// </summary>
        public string stop_flag { get; set; }
    }
}
