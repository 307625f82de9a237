/*
 * A scrolling panel with a bold title above a top-to-bottom list of UCCheckItem rows. Callers set
 * the title, add rows and clear the list.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EVMETOR.ServerManagement.UC
{
    /// <summary>
    /// 体检结果：标题下列出有问题的项
    /// </summary>
    public class UCCheckDetail2 : UserControl
    {
        private readonly Label lbTitle = new Label();
        private readonly FlowLayoutPanel fp2 = new FlowLayoutPanel();

        public UCCheckDetail2()
        {
            this.AutoScroll = true;
            this.Dock = DockStyle.Fill;
            lbTitle.Dock = DockStyle.Top;
            lbTitle.Height = 40;
            lbTitle.Font = new Font("微软雅黑", 12F, FontStyle.Bold);
            lbTitle.TextAlign = ContentAlignment.MiddleLeft;
            fp2.Dock = DockStyle.Top;
            // AutoSize lets the list grow with its rows, and the parent's AutoScroll scrolls once
            // the list is taller than the view.
            fp2.AutoSize = true;
            fp2.FlowDirection = FlowDirection.TopDown;
            fp2.WrapContents = false;
            // The control added last docks first, so adding fp2 before lbTitle puts the title at
            // the top and the list below it.
            this.Controls.Add(fp2);
            this.Controls.Add(lbTitle);
        }

        public void Add(UCCheckItem uc)
        {
            fp2.Controls.Add(uc);
        }

        public void Clear()
        {
            fp2.Controls.Clear();
        }

        public void SetTitle(string title)
        {
            lbTitle.Text = title;
        }
    }
}
