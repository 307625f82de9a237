/*
 * Adds franchise and product checks to the partial ClientContext. The product flags compare
 * ProductCode with fixed strings, and GetBoothId returns Current.RealBranchNo.
 */
namespace JalviNo.Dinner.KB.ClientMiddleWare
{
    /// <summary>
    /// 微餐厅3助手（024/026）用到的上下文：加盟商与产品判断
    /// </summary>
    public partial class ClientContext
    {
        /// <summary>加盟商编号</summary>
        public string FracnchNo { set; get; }

        /// <summary>加盟商会员类型前缀</summary>
        public string FracnchEx { set; get; }

        /// <summary>
        /// Any non-empty FracnchNo counts, including one made only of spaces.
        /// </summary>
        public bool IsFracnchisees { get { return !string.IsNullOrEmpty(FracnchNo); } }

        /// <summary>
        /// The comparisons are exact and case-sensitive; a null ProductCode makes all three flags
        /// false.
        /// </summary>
        public bool Iscyms3 { get { return ProductCode == "isscyms3"; } }

        public bool Isplazav5 { get { return ProductCode == "issplazav5"; } }

        public bool Isissrestv8 { get { return ProductCode == "issrestv8"; } }

        /// <summary>美食广场的档口号：本机所在的门店号</summary>
        public static string GetBoothId()
        {
            return Current.RealBranchNo;
        }
    }
}
