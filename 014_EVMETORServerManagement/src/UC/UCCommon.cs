/*
 * Shows the running state of IIS, one or two SQL Server instances and two further Windows
 * services, and lets the user toggle each one by clicking its icon. Load runs the four checks on a
 * background task behind a waiting dialog, then RefreshStatus paints every icon from the status
 * strings held in ManageConfig. Those strings are shared state: a status counts as running when it
 * contains 正常. The click handlers write 正常 or 停止 back once a service reaches its new state, so a
 * later RefreshStatus agrees with what the user did.
 */
using System;
using System.Drawing;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVMETOR.ServerManagement.UC
{
    public partial class UCCommon : UserControl
    {
        public UCCommon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both the waiting dialog and its close take ParentForm as owner, so call this only once
        /// the control sits on a form. The task is neither stored nor awaited, so Load returns at
        /// once and the icons change only when the continuation runs.
        /// </summary>
        public void Load()
        {
            WaitingFrm.ShowDialog(this.ParentForm);
            Task.Factory.StartNew(() =>
            {
                // One msg buffer is passed by reference to all four checks and never read
                // afterwards; the icons are painted only from ManageConfig.
                string msg = string.Empty;
                // Each check has its own try/catch, so an exception in one is logged and the
                // remaining checks still run.
                try
                {
                    ServiceUtility.CheckIISService(ref msg);
                }
                catch (Exception ex)
                {
                    EVMETOR.Middleware.Logger.Info("检测iis异常：" + ex.ToString());
                }

                try
                {
                    ServiceUtility.CheckSqlServer(ref msg);
                }
                catch (Exception ex)
                {
                    EVMETOR.Middleware.Logger.Info("检测Sql异常：" + ex.ToString());

                }

                try
                {
                    ServiceUtility.CheckSoftLock(ref msg);
                }
                catch (Exception ex)
                {
                    EVMETOR.Middleware.Logger.Info("检测软锁异常：" + ex.ToString());

                }

                try
                {
                    ServiceUtility.CheckXKService(ref msg);
                }
                catch (Exception ex)
                {
                    EVMETOR.Middleware.Logger.Info("检测许可服务异常：" + ex.ToString());

                }

            }).ContinueWith(t =>
            {
                // ContinueWith runs once the task completes, whatever its outcome. The icon
                // updates and the dialog close go through MarshalInvoke because they touch
                // controls from a continuation of background work.
                this.MarshalInvoke(() =>
                {
                    RefreshStatus();
                    WaitingFrm.CloseDialog(this.ParentForm);
                });
            });
        }
        /// <summary>
        /// A null status string counts as stopped. Matching uses substring Contains, unlike the
        /// exact comparison in picIIS_Click.
        /// </summary>
        private void RefreshStatus()
        {
            if (ManageConfig.IISService != null && ManageConfig.IISService.Contains("正常"))
            {
                picIIS.Image = Properties.Resources.p_Open;
            }
            else
            {
                picIIS.Image = Properties.Resources.p_Close;
            }
            // With no second instance name, the second row is hidden and only the first instance
            // is shown.
            if (string.IsNullOrEmpty(ManageConfig.SqlName2))
            {
                pansql2.Visible = false;
                // Centres the first row vertically in panel2; with the designer sizes, (107 - 44)
                // / 2 gives a top of 31.
                pansql1.Location = new Point(pansql1.Location.X, (panel2.Height - pansql1.Height) / 2);

                lbsqlName1.Text = ManageConfig.SqlName1;
                picsql1.Image = ManageConfig.SqlServerStatus1 != null && ManageConfig.SqlServerStatus1.Contains("正常") ? Properties.Resources.p_Open : Properties.Resources.p_Close;
            }
            else
            {
                lbsqlName1.Text = ManageConfig.SqlName1;
                picsql1.Image = ManageConfig.SqlServerStatus1 != null && ManageConfig.SqlServerStatus1.Contains("正常") ? Properties.Resources.p_Open : Properties.Resources.p_Close;
                lbsqlName2.Text = ManageConfig.SqlName2;
                picsql2.Image = ManageConfig.SqlServerStatus2 != null && ManageConfig.SqlServerStatus2.Contains("正常") ? Properties.Resources.p_Open : Properties.Resources.p_Close;
            }
            if (ManageConfig.SoftLockService != null && ManageConfig.SoftLockService.Contains("正常"))
            {
                picRS.Image = Properties.Resources.p_Open;
            }
            else
            {
                picRS.Image = Properties.Resources.p_Close;
            }

            if (ManageConfig.XKService != null && ManageConfig.XKService.Contains("正常"))
            {
                picXK.Image = Properties.Resources.p_Open;
            }
            else
            {
                picXK.Image = Properties.Resources.p_Close;
            }
        }

        /// <summary>
        /// Anything other than exactly 正常 is treated as stopped and starts IIS. After a start that
        /// reports success the service is checked again, and only a checked status containing 正常
        /// shows the open image; msg carries the text shown on failure. Confirming the close stops
        /// the W3SVC service, as the other icons stop theirs.
        /// </summary>
        private void picIIS_Click(object sender, EventArgs e)
        {
            if (ManageConfig.IISService != "正常")
            {
                string msg = string.Empty; ;
                bool isOk = ServiceUtility.StartIIS(ref msg); ;
                if (isOk)
                {
                    EVMETOR.ServerManagement.Models.ItemViewModel ret = ServiceUtility.CheckIISService(ref msg);
                    if (ret.Status.Contains("正常"))
                    {
                        picIIS.Image = Properties.Resources.p_Open;
                    }
                    else
                    {
                        MessageBox.Show(string.Format("启动IIS失败：{0}", msg));
                        picIIS.Image = Properties.Resources.p_Close;
                    }
                }
                else
                {
                    MessageBox.Show(string.Format("启动IIS失败：{0}", msg));
                    picIIS.Image = Properties.Resources.p_Close;
                }
            }
            else
            {
                // A No answer leaves both the service and the icon unchanged.
                if (MessageBox.Show("当前已经正常启动,是否关闭？", "提示", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    // GetServices enumerates every service on the machine, and the match is on the
                    // exact service name.
                    System.ServiceProcess.ServiceController svc = ServiceController.GetServices().Where(s => { return s.ServiceName == "W3SVC"; }).FirstOrDefault();
                    if (svc == null)
                    {
                        MessageBox.Show("服务不存在，操作失败！");
                        return;
                    }
                    svc.Stop();
                    // IISService is set to 停止 only after the 30-second wait succeeds; a timeout
                    // throws before that, so the stored status and the icon still show running.
                    svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                    ManageConfig.IISService = "停止";
                    picIIS.Image = Properties.Resources.p_Close;
                }
            }

        }

        /// <summary>
        /// Matches the configured name against both the plain service name and the MSSQL$ prefix
        /// used by named SQL Server instances, e.g. a SqlName1 of SQLEXPRESS finds
        /// MSSQL$SQLEXPRESS. A running service is stopped; otherwise a paused one is continued and
        /// any other state is started.
        /// </summary>
        private void picsql1_Click(object sender, EventArgs e)
        {
            System.ServiceProcess.ServiceController svc = ServiceController.GetServices().Where(s => { return s.ServiceName == ManageConfig.SqlName1 || s.ServiceName == "MSSQL$" + ManageConfig.SqlName1; }).FirstOrDefault();
            if (svc != null)
            {
                if (svc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    if (svc.Status == System.ServiceProcess.ServiceControllerStatus.Paused)
                    {
                        svc.Continue();
                    }
                    else
                    {
                        svc.Start();
                    }
                    // WaitForStatus allows 30 seconds and throws a
                    // System.ServiceProcess.TimeoutException if the state is not reached, in which
                    // case the status string and the icon keep their old values.
                    svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    ManageConfig.SqlServerStatus1 = "正常";
                }
                else
                {
                    svc.Stop();
                    svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                    ManageConfig.SqlServerStatus1 = "停止";
                }
            }
            else
            {
                MessageBox.Show("服务不存在，操作失败！");
                return;
            }
            // Both branches above set SqlServerStatus1, so it is non-null here; the not-found path
            // returns earlier and leaves the icon as it was.
            picsql1.Image = ManageConfig.SqlServerStatus1.Contains("正常") ? Properties.Resources.p_Open : Properties.Resources.p_Close;
        }

        /// <summary>
        /// Same toggle as picsql1_Click for the second instance, except that every non-running
        /// state, Paused included, is sent Start rather than Continue.
        /// </summary>
        private void picsql2_Click(object sender, EventArgs e)
        {
            System.ServiceProcess.ServiceController svc = ServiceController.GetServices().Where(s => { return s.ServiceName == ManageConfig.SqlName2 || s.ServiceName == "MSSQL$" + ManageConfig.SqlName2; }).FirstOrDefault();
            if (svc != null)
            {
                if (svc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    svc.Start();
                    svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    ManageConfig.SqlServerStatus2 = "正常";
                }
                else
                {
                    svc.Stop();
                    svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                    ManageConfig.SqlServerStatus2 = "停止";
                }
            }
            else
            {
                MessageBox.Show("服务不存在，操作失败！");
                return;
            }
            picsql2.Image = ManageConfig.SqlServerStatus2.Contains("正常") ? Properties.Resources.p_Open : Properties.Resources.p_Close;
        }

        /// <summary>
        /// Toggles a service found by its fixed name and records the result in SoftLockService,
        /// which RefreshStatus also reads for this icon; a missing service only shows a message.
        /// </summary>
        private void picRS_Click(object sender, EventArgs e)
        {
            System.ServiceProcess.ServiceController svc = ServiceController.GetServices().Where(s => { return s.ServiceName == "EVMETORKeyService"; }).FirstOrDefault();

            if (svc != null)
            {
                if (svc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    svc.Start();
                    svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    ManageConfig.SoftLockService = "正常";
                }
                else
                {
                    svc.Stop();
                    svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                    ManageConfig.SoftLockService = "停止";
                }
            }
            else
            {
                MessageBox.Show("服务不存在，操作失败！");
                return;
            }
            picRS.Image = ManageConfig.SoftLockService.Contains("正常") ? Properties.Resources.p_Open : Properties.Resources.p_Close;
        }

        /// <summary>
        /// Same toggle pattern as picRS_Click, for a second fixed-name service whose state is kept
        /// in XKService.
        /// </summary>
        private void picXK_Click(object sender, EventArgs e)
        {
            System.ServiceProcess.ServiceController svc = ServiceController.GetServices().Where(s => { return s.ServiceName == "EVMETORLicenseService"; }).FirstOrDefault();

            if (svc != null)
            {
                if (svc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    svc.Start();
                    svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    ManageConfig.XKService = "正常";
                }
                else
                {
                    svc.Stop();
                    svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 30));
                    ManageConfig.XKService = "停止";
                }
            }
            else
            {
                MessageBox.Show("服务不存在，操作失败！");
                return;
            }
            picXK.Image = ManageConfig.XKService.Contains("正常") ? Properties.Resources.p_Open : Properties.Resources.p_Close;
        }
    }
}
