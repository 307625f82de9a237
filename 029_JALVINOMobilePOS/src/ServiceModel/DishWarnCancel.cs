namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 取消沽清菜
    /// </summary>
    public class DishWarnCancel
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        public string dishNo { get; set; }

        /// <summary>
        /// 菜品规格名
        /// </summary>
        public string dishSpec { get; set; }

        /// <summary>
        /// 操作员ID
        /// </summary>
        public string operID { get; set; }
    }
}
