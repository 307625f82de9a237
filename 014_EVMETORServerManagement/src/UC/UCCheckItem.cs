/*
 * One check row showing a view model's title and status. The repair button appears only when the
 * status is not exactly "正常". Clicking it passes the model to btnRepairDelegate and then redraws
 * the row from the model.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVMETOR.ServerManagement.Models;

namespace EVMETOR.ServerManagement.UC
{
    /// <summary>
    /// 体检项：显示项目名称与状态，状态异常时可点“修复”
    /// </summary>
    public class UCCheckItem : UserControl
    {
        /// <summary>
        /// Set by the owner. While it is null, clicking repair does nothing.
        /// </summary>
        public BtnRepairClick btnRepairDelegate;

        private readonly Label lbTitle = new Label();
        private readonly Label lbStatus = new Label();
        private readonly Button btnRepair = new Button();

        public ItemViewModel _CurrentView { get; set; }

        public string ViewName
        {
            get { return _CurrentView.Title; }
        }

        public UCCheckItem(ItemViewModel item)
        {
            _CurrentView = item;
            this.Size = new Size(800, 40);
            this.Font = new Font("微软雅黑", 11F);
            lbTitle.SetBounds(10, 0, 300, 40);
            lbStatus.SetBounds(320, 0, 370, 40);
            lbTitle.TextAlign = lbStatus.TextAlign = ContentAlignment.MiddleLeft;
            btnRepair.SetBounds(700, 6, 80, 28);
            btnRepair.Text = "修复";
            btnRepair.Click += btnRepair_Click;
            this.Controls.AddRange(new Control[] { lbTitle, lbStatus, btnRepair });
            // The row reflects later model changes only when RefrshModel is called again.
            RefrshModel();
        }

        public void RefrshModel()
        {
            // This is an exact string match, so any other status, including null or empty, shows
            // red and reveals the button.
            bool ok = _CurrentView.Status == "正常";
            lbTitle.Text = _CurrentView.Title;
            lbStatus.Text = _CurrentView.Status;
            lbStatus.ForeColor = ok ? Color.Green : Color.Red;
            btnRepair.Visible = !ok;
        }

        private void btnRepair_Click(object sender, EventArgs e)
        {
            if (btnRepairDelegate == null) return;
            btnRepairDelegate(_CurrentView);
            // The row redraws after the delegate returns, so a synchronous repair that changes
            // Status shows at once.
            RefrshModel();
        }
    }
}
