namespace JALVINO.MobilePOS.Model.Models
{
    /// <summary>
    /// 单号配置类
    /// </summary>
    public class BillNo
    {
        /// <summary>
        /// 单据编号 bill点菜 checkou结账
        /// </summary>
        public string NumType { get; set; }

        /// <summary>
        /// 创建日期  日期格式yyyyMMdd
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// 当前值
        /// </summary>
        public int CurrentIndex { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }
}
