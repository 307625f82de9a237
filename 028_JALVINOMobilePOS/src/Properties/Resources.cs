// Resources of the missing management project (JALVINO.MobilePOS.Manage): a resx-free class; the artwork is a blank placeholder.
using System.Drawing;

namespace JALVINO.MobilePOS.Manage.Properties
{
    internal class Resources
    {
        internal static Bitmap formback
        {
            get { return new Bitmap(1, 1); }
        }
    }
}
