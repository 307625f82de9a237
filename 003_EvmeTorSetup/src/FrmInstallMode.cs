/*
 * First wizard page, where three check boxes choose what to install, with the product checked by
 * default. Next requires at least one choice, stores the three flags in SetupConfig and shows
 * FrmWelcome modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvmeTor.Setup
{
    /// <summary>
    /// 安装模式选择：授权服务、数据库、产品，可多选
    /// </summary>
    public class FrmInstallMode : FrmBase
    {
        private CheckBox chkLicense = new CheckBox { Text = "授权服务", Location = new Point(60, 30), AutoSize = true };
        private CheckBox chkDB = new CheckBox { Text = "数据库", Location = new Point(60, 80), AutoSize = true };
        private CheckBox chkProduct = new CheckBox { Text = "产品", Location = new Point(60, 130), AutoSize = true, Checked = true };

        public FrmInstallMode()
        {
            Text = SetupConfig.AppName + "安装";
            pnlMain.Font = new Font("微软雅黑", 12F);
            pnlMain.Controls.AddRange(new Control[] { chkLicense, chkDB, chkProduct });
            btnPrevious.Visible = false;
            btnNext.Click += btnNext_Click;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (!chkLicense.Checked && !chkDB.Checked && !chkProduct.Checked)
            {
                MessageBox.Show("请选择安装内容", "提示");
                return;
            }
            SetupConfig.IsInstallLicenseService = chkLicense.Checked;
            SetupConfig.IsInstallDB = chkDB.Checked;
            SetupConfig.IsInstallProduct = chkProduct.Checked;
            SetupConfig.title = "环境检测";
            Hide();
            new FrmWelcome(this).ShowDialog();
            // Runs only after FrmWelcome closes, since ShowDialog blocks; it refreshes the title
            // from whatever the later pages left in SetupConfig.title.
            lblTitle.Text = SetupConfig.title;
        }
    }
}
