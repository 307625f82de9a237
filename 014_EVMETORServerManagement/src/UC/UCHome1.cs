/*
 * Shows a button that stays centred in its panel, and passes each click on to whatever handler is
 * assigned to btnCheckDelegate.
 */
using System;
using System.Windows.Forms;

namespace EVMETOR.ServerManagement.UC
{
    public partial class UCHome1 : UserControl
    {
        #region 事件
        public BtnCheckClick btnCheckDelegate;
        #endregion

        #region UCHome1
        public UCHome1()
        {
            InitializeComponent();
        }
        #endregion

        #region UCHome1_Load
        private void UCHome1_Load(object sender, EventArgs e)
        {
        }
        #endregion

        #region UCHome1_SizeChanged
        private void UCHome1_SizeChanged(object sender, EventArgs e)
        {
            // Integer division rounds down: a 289x89 button in an 814x502 panel goes to (262,
            // 206).
            btnCheck.Location = new System.Drawing.Point((panHome1.Size.Width - btnCheck.Size.Width) / 2, (panHome1.Size.Height - btnCheck.Size.Height) / 2);
        }
        #endregion



        #region 开始体检
        private void btnCheck_Click(object sender, EventArgs e)
        {
            // With no handler assigned, the click is ignored.
            if (btnCheckDelegate != null)
            {
                // Always passes an empty string.
                btnCheckDelegate(string.Empty);
            }
        }
        #endregion
    }
}
