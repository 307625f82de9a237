/*
 * Runs an environment check for the installer on a background thread, then sends the user on to
 * the next setup screen. checkEnvironment clears the list and starts Check on a worker thread.
 * Check calls the SystemInfo and SICheckHelper probes in a fixed order, hands each finished row
 * and progress value to the UI thread through AddRow and OnUi, and at the end writes the outcome
 * label and enables the buttons. The state shared between the threads is _isVM and the text of
 * lMessage. btnContinue_Click reads both to decide whether to ask for confirmation before opening
 * the next form, which the SetupConfig flags choose. btnReturn_Click closes this form and shows
 * the form given to the constructor again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;

namespace EvmeTor.Setup
{
    public partial class FrmWelcome : FrmBase
    {
        private bool _isCheckPass = false;//检测是否通过
        /// <summary>
        /// Written by the worker thread in Check and read by btnContinue_Click. It is reset to
        /// false at the start of each check and stays false when the virtual-machine probe throws.
        /// </summary>
        private bool _isVM = false; //是否为虚拟机环境
        private FrmBase _frm;

        /// <summary>
        /// frm is the previous screen, shown again by btnReturn_Click. The check starts when the
        /// form is first shown.
        /// </summary>
        public FrmWelcome(FrmBase frm)
        {
            _frm = frm;
            InitializeComponent();

            //只安装授权服务
            if (SetupConfig.IsInstallLicenseService && !SetupConfig.IsInstallProduct && !SetupConfig.IsInstallDB)
            {
                // In license-service-only mode the button starts the install directly (see
                // btnContinue_Click), so its caption changes to match.
                btnContinue.Text = "安装";
            }
            else
            {
                btnContinue.Text = "下一步";
            }

            // Both action buttons stay disabled and grey until Check finishes and enables them
            // again on the UI thread.
            btnContinue.Enabled = false;
            btnContinue.ForeColor = Color.Gray;
            StartPosition = FormStartPosition.CenterScreen;
            btnRecheck.ForeColor = Color.Gray;
            btnRecheck.Enabled = false;
            // The check starts once the window is shown, so its handle exists for Invoke.
            Shown += delegate { checkEnvironment(); };
        }

        public void checkEnvironment()
        {
            //设置界面
            listCheckList.Items.Clear();
            // The probes can be slow, so they run off the UI thread. IsBackground lets the process
            // exit while a check is still running.
            System.Threading.Thread checkThread = new System.Threading.Thread(Check);
            checkThread.IsBackground = true;
            checkThread.Start();
        }

        /// <summary>
        /// Runs the UI writes on the UI thread; once the form is closed they are dropped.
        /// </summary>
        private void OnUi(MethodInvoker action)
        {
            // Invoke blocks the worker until the delegate has run, so rows appear in order. A
            // closed or disposed form raises InvalidOperationException (ObjectDisposedException
            // derives from it), which is swallowed so the worker simply goes on.
            try { Invoke(action); }
            catch (InvalidOperationException) { }
        }

        private void AddRow(ListViewItem item, int progress)
        {
            // The item arrives as a parameter and Invoke waits, so the worker reusing its local
            // item variable for the next row cannot change the row already added.
            OnUi(delegate { listCheckList.Items.Add(item); progressBar.Value = progress; });
        }

        /// <summary>
        /// Runs on a worker thread and hands every write to the list, progress bar, label and
        /// buttons to the UI thread; it is the only place that sets the outcome text that
        /// btnContinue_Click reads later.
        /// </summary>
        private void Check()
        {
            // The outer catch stops an exception on the worker thread from ending the process and
            // reports it on the UI thread instead. This includes a probe that returns a status
            // outside the three keys of htStatus, because the lookup then yields null and ToString
            // throws.
            try
            {
                _isVM = false;
                // isInstall starts true, and any row whose status is "未通过" clears it; "警告" rows
                // never do.
                bool isInstall = true;
                OnUi(delegate { progressBar.Maximum = 100; progressBar.Value = 0; });
                // Maps each status string a probe can return to a state image index of 0, 1 or 2.
                Hashtable htStatus = new Hashtable();
                htStatus.Add("已通过", 0);
                htStatus.Add("警告", 1);
                htStatus.Add("未通过", 2);

                //获取处理器数量及速度
                SystemInfo systemInfo = new SystemInfo();
                string sResult = string.Empty;
                string temp = string.Empty;
                ListViewItem item = new ListViewItem("CPU");
                // Needed for the per-cell ForeColor below to take effect; otherwise the item's own
                // style paints every cell.
                item.UseItemStyleForSubItems = false;
                ListViewItem.ListViewSubItemCollection lvsci = item.SubItems;
                CpuInfo cpu = systemInfo.GetCpuInfo();
                // The ref call fills sResult while this text is built, so the status is ready for
                // the next line. For example, 4 processors give "4*" followed by the speed text.
                lvsci.Add(cpu.dwNumberOfProcessors + "*" + systemInfo.ProcessorClockSpeed(ref sResult));
                item.SubItems.Add(sResult);
                // SubItems[2] is the result column (0 is the item text, 1 the description). The
                // colour is red, green or blue for the three known statuses and black for anything
                // else.
                item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                if (sResult.Equals("未通过"))
                {
                    isInstall = false;
                }

                item.SubItems.Add("两路双核CPU2.0GHz或以上");
                // Progress values are fixed per row: 10, 20, 30, 35, 40, then 50 to 100 for the
                // optional rows. Skipped rows leave gaps, which the closing callback covers by
                // setting 100.
                AddRow(item, 10);


                //获取物理内存及可用物理内存
                sResult = "";
                string sResult1 = "";
                item = new ListViewItem("内存");
                item.UseItemStyleForSubItems = false;
                // Only the status from PhyMemory decides this row; both memory values are shown in
                // the description.
                item.SubItems.Add("物理内存[" + systemInfo.PhyMemory(ref sResult) + "],可用内存[" + systemInfo.AvailableMemory(ref sResult1) + "]");
                item.SubItems.Add(sResult);
                item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                if (sResult.Equals("未通过"))
                {
                    isInstall = false;
                }

                item.SubItems.Add("8G或以上");
                AddRow(item, 20);


                //获取操作系统类型
                sResult = "";
                item = new ListViewItem("操作系统");
                item.UseItemStyleForSubItems = false;
                item.SubItems.Add(systemInfo.WindowsName(ref sResult));
                item.SubItems.Add(sResult);
                item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                if (sResult.Equals("未通过"))
                {
                    isInstall = false;
                }

                item.SubItems.Add("Windows Server 2008 R2服务器版或以上");
                AddRow(item, 30);
                // The virtual-machine row has its own catch: if the probe throws, the row is left
                // out, _isVM stays false and the check goes on.
                try
                {
                    //获取系统是否为虚拟机环境
                    sResult = "";
                    item = new ListViewItem("是否虚拟机环境");
                    item.UseItemStyleForSubItems = false;
                    bool isVM = systemInfo.IsVirtualMachine();
                    _isVM = isVM;
                    // A virtual machine only gives a warning and never clears isInstall. The
                    // confirmation comes later in btnContinue_Click, through _isVM.
                    sResult = isVM ? "警告" : "已通过";
                    item.SubItems.Add(isVM ? "是" : "否");
                    item.SubItems.Add(sResult);
                    item.SubItems[2].ForeColor = isVM ? Color.Blue : Color.Green;
                    item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                    item.SubItems.Add("不推荐虚拟机环境");
                    AddRow(item, 35);
                }
                catch
                { }

                //获取.net版本信息
                sResult = "";
                item = new ListViewItem(".Net framework 4.0 SP1");
                item.UseItemStyleForSubItems = false;
                item.SubItems.Add(SICheckHelper.GetNetFrameworkVersion(ref sResult));
                item.SubItems.Add(sResult);
                item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                if (sResult.Equals("未通过"))
                {
                    isInstall = false;
                }

                item.SubItems.Add(".Net framework 4.0 SP1");
                AddRow(item, 40);


                // The database row appears only when a database is being installed and
                // IsInstallYunDB is false.
                if (SetupConfig.IsInstallDB && !SetupConfig.IsInstallYunDB)
                {
                    SILogger.WriteLog("开始检测数据库");
                    //SQL版本检测
                    sResult = "";
                    item = new ListViewItem("数据库");
                    item.UseItemStyleForSubItems = false;
                    item.SubItems.Add(SICheckHelper.GetSqlServerVersion(ref sResult));
                    item.SubItems.Add(sResult);
                    item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                    item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                    if (sResult.Equals("未通过"))
                    {
                        isInstall = false;
                    }

                    item.SubItems.Add("SQL Sever 2008企业版或以上");
                    AddRow(item, 50);
                }


                //检测IIS
                if (SetupConfig.IsInstallProduct)
                {
                    // The IIS, web service, IIS6 compatibility and IE rows run only when the
                    // product is being installed.
                    sResult = "";
                    item = new ListViewItem("IIS(Internet信息服务)");
                    item.UseItemStyleForSubItems = false;
                    item.SubItems.Add(SICheckHelper.GetIISVersion(ref sResult));
                    item.SubItems.Add(sResult);
                    item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                    item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                    if (sResult.Equals("未通过"))
                    {
                        isInstall = false;
                    }

                    item.SubItems.Add("IIS7.0或以上");
                    AddRow(item, 60);

                    //万维网服务
                    sResult = "";
                    item = new ListViewItem("WWW万维网服务");
                    item.UseItemStyleForSubItems = false;
                    // W3SVC is the Windows service name of the IIS World Wide Web Publishing
                    // service.
                    item.SubItems.Add(SICheckHelper.ServiceIsExisted("W3SVC", ref sResult));
                    item.SubItems.Add(sResult);
                    item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                    item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                    if (sResult.Equals("未通过"))
                    {
                        isInstall = false;
                    }

                    item.SubItems.Add("必须安装");
                    AddRow(item, 70);


                    sResult = "";
                    item = new ListViewItem("IIS6兼容性组件");
                    item.UseItemStyleForSubItems = false;
                    item.SubItems.Add(SICheckHelper.IIS6Compatible(ref sResult));
                    item.SubItems.Add(sResult);
                    item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                    item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                    if (sResult.Equals("未通过"))
                    {
                        isInstall = false;
                    }

                    item.SubItems.Add("选择安装：“Web管理工具”->“IIS 6管理兼容性”-> “IIS 元数据库和IIS 6配置兼容性”");
                    // Shares progress value 70 with the previous row.
                    AddRow(item, 70);

                    //检测IE浏览器
                    sResult = "";
                    item = new ListViewItem("IE浏览器");
                    item.UseItemStyleForSubItems = false;
                    item.SubItems.Add(SICheckHelper.CheckIEVersion(ref sResult));
                    item.SubItems.Add(sResult);
                    item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                    item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                    if (sResult.Equals("未通过"))
                    {
                        isInstall = false;
                    }

                    item.SubItems.Add("IE9.0及以上");
                    AddRow(item, 80);

                    sResult = "";
                    // This probe and the two after the IIS block return empty text when there is
                    // nothing to report, and then no row is added at all.
                    temp = SICheckHelper.CheckIEnchancedSecurityConfiguration(ref sResult);
                    if (!string.IsNullOrEmpty(temp))
                    {
                        item = new ListViewItem("IE增强的安全配置");
                        item.ToolTipText = "提示：Windows 2003 Server在控制面版>>添加/删除Windows组件>>不勾选'Internet Explorer增强的安全配置'。";
                        item.UseItemStyleForSubItems = false;
                        item.SubItems.Add(temp);
                        item.SubItems.Add(sResult);
                        item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                        item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                        if (sResult.Equals("未通过"))
                        {
                            isInstall = false;
                        }

                        item.SubItems.Add("关闭Internet Explorer增强的安全配置");
                        AddRow(item, 90);
                    }
                }

                //检测杀毒软件
                sResult = "";
                temp = SICheckHelper.CheckAntiVirusSoftware(ref sResult);
                if (!string.IsNullOrEmpty(temp))
                {
                    item = new ListViewItem("杀毒软件");
                    item.UseItemStyleForSubItems = false;
                    item.SubItems.Add(temp);
                    item.SubItems.Add(sResult);
                    item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                    item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                    if (sResult.Equals("未通过"))
                    {
                        isInstall = false;
                    }

                    item.SubItems.Add("关闭杀毒软件");
                    AddRow(item, 90);
                }

                sResult = "";
                temp = SICheckHelper.CheckSecurityProtectedSoftware(ref sResult);
                if (!string.IsNullOrEmpty(temp))
                {
                    item = new ListViewItem("安全卫士");
                    item.UseItemStyleForSubItems = false;
                    item.SubItems.Add(temp);
                    item.SubItems.Add(sResult);
                    item.SubItems[2].ForeColor = sResult.Equals("未通过") ? Color.Red : sResult.Equals("已通过") ? Color.Green : sResult.Equals("警告") ? Color.Blue : Color.Black;
                    item.StateImageIndex = int.Parse(htStatus[sResult].ToString());
                    if (sResult.Equals("未通过"))
                    {
                        isInstall = false;
                    }

                    item.SubItems.Add("关闭安全卫士");
                    AddRow(item, 100);
                }

                //检测工作完成后，按钮恢复
                OnUi(delegate
                {
                    // Runs once after every probe. The bar ends at 100 whatever rows were skipped,
                    // and the label text written here is what btnContinue_Click later searches.
                    progressBar.Value = 100;
                    if (isInstall)
                    {
                        // The outcome text is prefixed with today's date in yyyy-MM-dd form.
                        lMessage.Text = string.Format("{0}：环境检测通过！", DateTime.Now.ToString("yyyy-MM-dd"));
                        lMessage.ForeColor = Color.Green;
                        btnContinue.ForeColor = Color.DeepSkyBlue;
                    }
                    else
                    {
                        // This branch enables btnContinue but leaves its colour unchanged, so the
                        // user can still go on after the confirmation in btnContinue_Click. The
                        // second line is a note shown beneath the failure text.
                        lMessage.Text = string.Format("{0}：环境检测未通过！\r\n{1}", DateTime.Now.ToString("yyyy-MM-dd"),"分离部署时，可忽略数据库检测！");
                        lMessage.ForeColor = Color.Red;
                    }
                    btnContinue.Enabled = true;
                    btnRecheck.Enabled = true;
                    btnRecheck.ForeColor = Color.DarkTurquoise;
                });
                try
                {
                    // Runs after the outcome is already shown and the buttons are enabled. Any
                    // failure of the command is ignored and does not change the outcome.
                    SIRunEXE.RunCmd(@"C:\WINDOWS\Microsoft.NET\Framework\v4.0.30319\aspnet_regiis.exe  -i -enable");
                }
                catch
                {
                }
            }
            catch(Exception ex)
            {
                // btnContinue is not enabled here, so an error on the first check leaves only
                // Return and Recheck usable.
                OnUi(delegate
                {
                    MessageBox.Show("检测出现错误：" + ex.Message,"错误");
                    lMessage.Text = string.Format("{0}：环境检测出现错误！", DateTime.Now.ToString("yyyy-MM-dd"));
                    lMessage.ForeColor = Color.Red;
                    btnReturn.Enabled = true;
                    btnRecheck.Enabled = true;
                    btnRecheck.ForeColor = Color.DarkTurquoise;
                });
            }
        }

        /// <summary>
        /// Both prompts default to Cancel, and declining either one keeps the user on this form.
        /// </summary>
        private void btnContinue_Click(object sender, EventArgs e)
        {
            //虚拟机则提示
            if (_isVM)
            {
                if (MessageBox.Show("当前使用的是虚拟机环境，继续安装可能会无法正常使用，确认继续？", "安装确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                {
                    return;
                }
            }

            //环境未通过提示
            if (this.lMessage.Text.Contains("环境检测未通过"))
            {
                // The text test matches only the failure text written by Check, not the error
                // text.
                if (MessageBox.Show("环境检测未通过，继续安装可能会无法正常使用，确认继续？", "安装确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                {
                    return;
                }
            }

            //只安装授权服务
            if (SetupConfig.IsInstallLicenseService && !SetupConfig.IsInstallProduct && !SetupConfig.IsInstallDB)
            {
                // License-only mode goes straight to the installer. This form is hidden, not
                // closed, and ShowDialog blocks until the installer closes.
                this.Hide();
                //界面配置
                SetupConfig.title = "安装";
                FrmInstall frmInstall = new FrmInstall(false);
                frmInstall.ShowDialog();
                return;
            }
            //数据库
            if (SetupConfig.IsInstallDB)
            {
                // The database branch takes precedence over the product branch. FrmOneLock
                // receives this form, and so does FrmDBInfo below.
                this.Hide();
                //界面配置
                SetupConfig.title = "商户管理";
                FrmOneLock frmOneLock = new FrmOneLock(this);
                frmOneLock.StartPosition = FormStartPosition.CenterScreen;
                frmOneLock.ShowDialog();
            }
            else if (SetupConfig.IsInstallProduct && !SetupConfig.IsInstallDB)
            {
                //转到数据库连接界面
                this.Hide();
                // Product without database: the web port becomes ServicesID and is appended to
                // ProductGuid as ".{port}" only once. For example, a guid G with port 8080 becomes
                // G.{8080}, and a later click sees the suffix and keeps it.
                SetupConfig.DBName = "";
                SetupConfig.ServicesID = SetupConfig.GetInstallWebPort();
                if (!SetupConfig.ProductGuid.EndsWith(".{" + SetupConfig.ServicesID + "}"))
                    SetupConfig.ProductGuid = SetupConfig.ProductGuid + ".{" + SetupConfig.ServicesID + "}";
                //界面配置
                SetupConfig.title = "数据库连接测试";
                FrmDBInfo frmDBInfo = new FrmDBInfo(this);
                frmDBInfo.ShowDialog();
                return;
            }
        }

        private void btnRecheck_Click(object sender, EventArgs e)
        {
            // Clearing the label first means a stale failure text cannot trigger the prompt in
            // btnContinue_Click while the new check runs.
            this.lMessage.Text = "";
            checkEnvironment();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start on a URL hands it to the system's default browser.
            System.Diagnostics.Process.Start("http://demo.example/");
        }

        private void btnReturn_Click(object sender, EventArgs e)
        {
            // This form closes and the form given to the constructor is shown again.
            // SetupConfig.title is updated after both, as every navigation branch in this file
            // also sets it.
            Close();
            _frm.Show();
            SetupConfig.title = "安装模式选择";
        }
    }
}
