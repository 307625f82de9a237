/*
 * Supplies the setup images as blank bitmaps; each property creates a new Bitmap every time it is
 * read.
 */
using System.Drawing;

namespace EvmeTor.Setup.Properties
{
    /// <summary>
    /// 图片资源：原图缺失，均为空白占位图
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Close => new Bitmap(16, 16);
        internal static Bitmap Close_hover => new Bitmap(16, 16);
        internal static Bitmap Title_bar => new Bitmap(1, 1);
    }
}
