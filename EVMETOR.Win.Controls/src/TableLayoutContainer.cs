using System.Windows.Forms;

namespace EVMETOR.Win.Controls
{
    /// <summary>
    /// 表格布局容器（双缓冲，减少重绘闪烁）
    /// </summary>
    public class TableLayoutContainer : TableLayoutPanel
    {
        public TableLayoutContainer()
        {
            this.DoubleBuffered = true;
        }
    }
}
