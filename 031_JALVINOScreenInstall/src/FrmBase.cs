using System;
using System.Drawing;
using System.Windows.Forms;

namespace JALVINO.Screen.Install
{
    public partial class FrmBase : Form
    {
        protected Form _previousForm = null;
        private Point _locationPoint;
        public FrmBase()
        {
            InitializeComponent();
        }


        private void picClose_MouseHover(object sender, EventArgs e)
        {
            this.picClose.Image = global::JALVINO.Screen.Install.Properties.Resources.Close_hover;
        }

        private void picClose_MouseLeave(object sender, EventArgs e)
        {
            this.picClose.Image = global::JALVINO.Screen.Install.Properties.Resources.Close;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Earlier wizard pages are only hidden, so Application.Exit is what ends them all.
            if (InsHelper.MsgInfo.Confirm("是否退出程序?") == System.Windows.Forms.DialogResult.Yes)
            {
                Application.Exit();
            }
        }

        private void pnlTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point point1 = Control.MousePosition;
                point1.Offset(_locationPoint.X, _locationPoint.Y);
                this.DesktopLocation = point1;
            }
        }

        private void pnlTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // Stores the negated grab offset. For example, a click at (30,10) with the cursor at
            // screen (500,300) places the form at (470,290), keeping the grab point under the
            // cursor.
            _locationPoint = new Point(-e.X, -e.Y);
        }


    }
}
