/*
 * Each property creates a new blank Bitmap on every access (88×40 for the buttons, 551×71 for the
 * banner), and the caller owns each one.
 */
using System.Drawing;

namespace DalreVo.Properties
{
    /// <summary>
    /// 图片资源：空白占位图（原图不在库中）
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap 微信_取消_正常 { get { return new Bitmap(88, 40); } }
        internal static Bitmap 微信_取消 { get { return new Bitmap(88, 40); } }
        internal static Bitmap 微信_确定 { get { return new Bitmap(88, 40); } }
        internal static Bitmap 微信支付0 { get { return new Bitmap(551, 71); } }
    }
}
