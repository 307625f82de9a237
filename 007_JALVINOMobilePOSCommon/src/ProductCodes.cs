using System.ComponentModel;

namespace JALVINO.MobilePOS.Common
{
    #region 软件产品列表
    /// <summary>
    /// 软件产品列表
    /// </summary>
    public enum ProductCodes
    {
        /// <summary>
        /// 无
        /// </summary>
        none = 0,
        /// <summary>
        /// 美食家星食客3
        /// </summary>
        [Description("美食家星食客3")]
        isscyms3 = 1,
        /// <summary>
        /// 快饮6.5
        /// </summary>
        [Description("快饮6.5")]
        isskyv65 = 2,
         /// <summary>
        /// 快餐王6
        /// </summary>
        [Description("快餐王6")]
        issfoodv6 = 3,
        [Description("移动POS")]
        PosMobile = 4,
        XSK = 5,
        JALVINO = 6,
        CookBook = 7
    }
    #endregion
}
