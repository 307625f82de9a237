using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace EvmeTor.Setup
{
    /// <summary>
    /// 安装执行：按所选模式安装授权服务；showSetupInfo 为 true 时完成后显示安装信息
    /// </summary>
    public class FrmInstall : FrmBase
    {
        private const string LicenseServiceName = "EvmeTor.LicenseService";
        private bool _showSetupInfo;
        private TextBox txtLog = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public FrmInstall(bool showSetupInfo)
        {
            _showSetupInfo = showSetupInfo;
            Text = SetupConfig.AppName + "安装";
            pnlMain.Controls.Add(txtLog);
            btnPrevious.Visible = false;
            btnNext.Text = "完成";
            btnNext.Enabled = false;
            btnNext.Click += btnNext_Click;
            Load += (s, e) => new Thread(Install).Start();
        }

        private void Install()
        {
            try
            {
                if (SetupConfig.IsInstallLicenseService)
                {
                    Log("安装授权服务...");
                    SIWinService.InstallService(new Hashtable(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LicenseServiceName + ".exe"), LicenseServiceName);
                }
                Log("安装完成");
            }
            catch (Exception ex)
            {
                SILogger.WriteLog("安装失败：" + ex);
                Log("安装失败：" + ex.Message);
            }
            BeginInvoke(new MethodInvoker(() => btnNext.Enabled = true));
        }

        private void Log(string msg)
        {
            SILogger.WriteLog(msg);
            BeginInvoke(new MethodInvoker(() => txtLog.AppendText(msg + Environment.NewLine)));
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (!_showSetupInfo)
            {
                Application.Exit();
                return;
            }
            Hide();
            new FrmSetupInfo().ShowDialog();
        }
    }
}
