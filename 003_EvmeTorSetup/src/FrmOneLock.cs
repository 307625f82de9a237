/*
 * Wizard page that asks for the merchant name, filled in beforehand from SetupConfig.CustomerName.
 * Next rejects a blank name, stores the trimmed name and opens FrmDBInfo modally. Previous closes
 * this page and shows the form passed in again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvmeTor.Setup
{
    /// <summary>
    /// 商户管理：录入商户名称，再到数据库连接
    /// </summary>
    public class FrmOneLock : FrmBase
    {
        private Form _frm;
        private TextBox txtCustomer = new TextBox { Location = new Point(160, 60), Width = 300 };

        public FrmOneLock(Form frm)
        {
            _frm = frm;
            Text = SetupConfig.AppName + "安装";
            pnlMain.Font = new Font("微软雅黑", 12F);
            pnlMain.Controls.Add(new Label { Text = "商户名称：", Location = new Point(60, 63), AutoSize = true });
            pnlMain.Controls.Add(txtCustomer);
            txtCustomer.Text = SetupConfig.CustomerName;
            btnPrevious.Click += (s, e) => { Close(); _frm.Show(); };
            btnNext.Click += btnNext_Click;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // IsNullOrWhiteSpace also rejects input made up only of spaces.
            if (string.IsNullOrWhiteSpace(txtCustomer.Text))
            {
                MessageBox.Show("请输入商户名称", "提示");
                return;
            }
            SetupConfig.CustomerName = txtCustomer.Text.Trim();
            SetupConfig.title = "数据库连接测试";
            Hide();
            new FrmDBInfo(this).ShowDialog();
        }
    }
}
