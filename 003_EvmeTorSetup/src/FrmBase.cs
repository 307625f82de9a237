/*
 * Base form for a borderless setup wizard. The constructor shows the shared SetupConfig.title in
 * the title label. The close icon swaps images on hover and asks for confirmation before ending
 * the whole application. The title panel lets the user drag the window. _previousForm starts null
 * and is left for derived forms to set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvmeTor.Setup
{
    public partial class FrmBase : Form
    {
        protected Form _previousForm = null;
        /// <summary>
        /// Negated cursor offset inside the title panel, captured on MouseDown and added to the
        /// screen cursor position while dragging.
        /// </summary>
        private Point _locationPoint;
        public FrmBase()
        {
            InitializeComponent();
            lblTitle.Text = SetupConfig.title;
        }


        private void picCloser_MouseHover(object sender, EventArgs e)
        {
            this.picCloser.Image = global::EvmeTor.Setup.Properties.Resources.Close_hover;
        }

        private void picCloser_MouseLeave(object sender, EventArgs e)
        {
            this.picCloser.Image = global::EvmeTor.Setup.Properties.Resources.Close;
        }

        private void picCloser_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("是否退出程序?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                Application.Exit();
            }
        }

        private void pnlTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point point1 = Control.MousePosition;
                // Example: a press at (30,10) in the panel stores (-30,-10), so with the cursor at
                // (500,300) the form moves to (470,290) and the grabbed point stays under the
                // cursor.
                point1.Offset(_locationPoint.X, _locationPoint.Y);
                this.DesktopLocation = point1;
            }
        }

        private void pnlTitle_MouseDown(object sender, MouseEventArgs e)
        {
            _locationPoint = new Point(-e.X, -e.Y);
        }


    }
}
