/*
 * Modal dialog for entering the shop. Saving requires a non-blank ID, writes the trimmed ID and
 * name through ConfigMgr.SaveShopConfig, copies them into ClientContext.Current and closes with
 * OK.
 */
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.ClientService;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalviNo.Dinner.KB.Client
{
    /// <summary>
    /// 设置口碑门店：保存到 config/shop.config
    /// </summary>
    public class ShopDialog : Form
    {
        private TextBox txtShopId = new TextBox { Location = new Point(100, 20), Width = 170 };
        private TextBox txtShopName = new TextBox { Location = new Point(100, 55), Width = 170 };
        private Button btnSave = new Button { Text = "保存", Location = new Point(110, 95) };
        /// <summary>
        /// The Cancel button closes the modal dialog through its DialogResult, without running any
        /// handler.
        /// </summary>
        private Button btnCancel = new Button { Text = "取消", Location = new Point(195, 95), DialogResult = DialogResult.Cancel };

        public ShopDialog()
        {
            Text = "设置口碑门店";
            ClientSize = new Size(300, 135);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.Add(new Label { Text = "口碑门店ID:", Location = new Point(20, 23), AutoSize = true });
            Controls.Add(new Label { Text = "门店名称:", Location = new Point(20, 58), AutoSize = true });
            Controls.AddRange(new Control[] { txtShopId, txtShopName, btnSave, btnCancel });
            // Enter saves and Esc cancels.
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            btnSave.Click += btnSave_Click;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // An ID of only spaces is rejected; the name may be empty.
            if (string.IsNullOrWhiteSpace(txtShopId.Text))
            {
                MessageBox.Show("请输入口碑门店ID");
                return;
            }
            // The same trimmed text goes to the file and to the context. The file is written
            // first, so a failing save leaves the context unchanged.
            ConfigMgr.SaveShopConfig(new ShopConfig { ShopId = txtShopId.Text.Trim(), ShopName = txtShopName.Text.Trim() });
            ClientContext.Current.KBShopId = txtShopId.Text.Trim();
            ClientContext.Current.BranchName = txtShopName.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
