/*
 * Environment check step of the installer. On load, and on each re-check click, a background
 * thread runs Check. Check queries SystemInfo and SICheckHelper one requirement at a time, turns
 * each answer into a four-column list row and advances the progress bar. A row's state string can
 * clear the shared isPass flag. At the end a config switch can force a pass; otherwise the result
 * decides whether btnNext becomes a next-step button and whether ASP.NET is registered.
 * btnNext_Click then either opens FrmAdditionalSite or starts another run.
 */
using JALVINO.Screen.Install.InsHelper;
using System;
using System.Collections;
using System.Configuration;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace JALVINO.Screen.Install
{
    public partial class FrmCheck : FrmBase
    {
        /// <summary>
        /// Set by the worker running Check and read by btnNext_Click on the UI thread to choose
        /// between advancing and re-checking.
        /// </summary>
        bool isPass = false;

        public FrmCheck()
        {
            InitializeComponent();
            lblTitle.Text = "验证";
            // Until a run passes, the next button acts as a re-check and its click reruns Check;
            // Check relabels it when the run passes.
            btnNext.Text = "重新检测";
        }


        private void btnNext_Click(object sender, EventArgs e)
        {
            if (isPass)
            {
                // This form is passed as the previous step so the next form's back button can show
                // it again; ShowDialog blocks here until that form closes.
                FrmAdditionalSite fp = new FrmAdditionalSite(this);
                this.Hide();
                fp.ShowDialog();
            }
            else {
                // Clearing first keeps a re-check from appending to the last run's rows; the
                // worker adds the new rows afterwards through AddCheckItem.
                listCheckList.BeginUpdate();
                listCheckList.Items.Clear();
                Thread threadReBack = new Thread(new ThreadStart(Check));
                threadReBack.Start();
                listCheckList.EndUpdate();
            }


        }



        private void FrmCheck_Load(object sender, EventArgs e)
        {
            listCheckList.BeginUpdate();
            listCheckList.Items.Clear();
            // Check runs off the UI thread so the form stays responsive while the system is
            // queried; it touches controls only through Invoke and BeginInvoke.
            Thread threadReBack = new Thread(new ThreadStart(Check));
            threadReBack.Start();
            listCheckList.EndUpdate();
        }
        private void AddCheckItem(ListViewItem item, int progress)
        {
            // Invoke blocks the worker until the row is added and the bar moved, so rows appear in
            // check order; each progress value must stay within the Maximum of 100 set at the
            // start of Check.
            this.Invoke(new MethodInvoker(delegate { listCheckList.Items.Add(item); progressBar.Value = progress; }));
        }
        private void Check()
        {
            try
            {

                // Starts as a pass: any check reporting the state mapped to 2 below clears it,
                // while the state mapped to 1 leaves it set.
                isPass = true;
                // Queued before the first AddCheckItem call, so the bar is reset to 0 of 100 and
                // both buttons are disabled before any row arrives.
                this.BeginInvoke(new MethodInvoker(delegate {
                    btnPrevious.Enabled = false;
                    btnNext.Enabled = false;
                    progressBar.Maximum = 100;
                    progressBar.Value = 0;
                }));
                // Maps each state string a helper may report to 0, 1 or 2 for StateImageIndex. A
                // state outside these three keys gives a null lookup, so ToString throws and the
                // run ends in the catch block.
                Hashtable htState = new Hashtable();
                htState.Add("已通过", 0);
                htState.Add("警告", 1);
                htState.Add("未通过", 2);



                SystemInfo sySystemInfo = new SystemInfo();
                ListViewItem tItem;
                // Shared by every check: each helper writes its verdict into it by ref, and it is
                // reset before each check so an earlier verdict is not reused.
                string szState = string.Empty;

                //cpu
                tItem = new ListViewItem("CPU");
                tItem.UseItemStyleForSubItems = false;
                CpuInfo tCpuInfo;
                tCpuInfo = sySystemInfo.GetCpuInfo();
                // Shows the processor count, an asterisk, then the clock speed text; only
                // ProcessorClockSpeed sets the state for this row.
                tItem.SubItems.Add(tCpuInfo.dwNumberOfProcessors.ToString() + "*" + sySystemInfo.ProcessorClockSpeed(ref szState));
                tItem.SubItems.Add(szState);
                // Colors are set per subitem because UseItemStyleForSubItems is off: red for the
                // failing state, green for passing, blue for the warning state, black otherwise.
                tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                if (szState.Equals("未通过"))
                    isPass = false;
                tItem.SubItems.Add("两路双核CPU2.0GHz或以上");
                AddCheckItem(tItem, 10);

                //内存
                szState = "";
                tItem = new ListViewItem("内存");
                tItem.UseItemStyleForSubItems = false;
                // Both memory calls write szState, and arguments run left to right, so the
                // AvailableMemory verdict overwrites the PhyMemory one and is the one shown and
                // tested.
                tItem.SubItems.Add("物理内存[" + sySystemInfo.PhyMemory(ref szState) + "],可用内存[" + sySystemInfo.AvailableMemory(ref szState) + "]");
                tItem.SubItems.Add(szState);
                tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                if (szState.Equals("未通过"))
                    isPass = false;
                tItem.SubItems.Add("4G或以上");
                AddCheckItem(tItem, 20);


                //检测net framework
                szState = "";
                tItem = new ListViewItem(".Net framework 4.0 SP1");
                tItem.UseItemStyleForSubItems = false;
                tItem.SubItems.Add(SICheckHelper.GetNetFrameworkVersion(ref szState));
                tItem.SubItems.Add(szState);
                tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                if (szState.Equals("未通过"))
                    isPass = false;
                tItem.SubItems.Add(".Net framework 4.0 SP1");
                // Progress steps are fixed per check: 10, 20, 40, 50, 60, 70, 70, 80, then 90, 90
                // and 100 for the optional rows.
                AddCheckItem(tItem, 40);

                //检测数据库
                szState = "";
                tItem = new ListViewItem("数据库");
                tItem.UseItemStyleForSubItems = false;
                tItem.SubItems.Add(SICheckHelper.GetSqlServerVersion(ref szState));
                tItem.SubItems.Add(szState);
                tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                if (szState.Equals("未通过"))
                    isPass = false;
                tItem.SubItems.Add("SQL Sever 2008企业版或以上");
                AddCheckItem(tItem, 50);
                //检测IIS服务器

                szState = "";
                tItem = new ListViewItem("IIS(Internet信息服务)");
                tItem.UseItemStyleForSubItems = false;
                tItem.SubItems.Add(SICheckHelper.GetIISVersion(ref szState));
                tItem.SubItems.Add(szState);
                tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                if (szState.Equals("未通过"))
                    isPass = false;
                tItem.SubItems.Add("IIS7.0或以上");
                AddCheckItem(tItem, 60);

                //检测服务 World wide web publish service

                szState = "";
                tItem = new ListViewItem("WWW万维网服务");
                tItem.UseItemStyleForSubItems = false;
                // W3SVC is the Windows service name of the IIS World Wide Web Publishing Service.
                tItem.SubItems.Add(SICheckHelper.ServiceIsExisted("W3SVC", ref szState));
                tItem.SubItems.Add(szState);
                tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                if (szState.Equals("未通过"))
                    isPass = false;
                tItem.SubItems.Add("必须安装");
                AddCheckItem(tItem, 70);

                //检测IIS6兼容性元数据组件
                szState = "";
                tItem = new ListViewItem("IIS6兼容性组件");
                tItem.UseItemStyleForSubItems = false;
                tItem.SubItems.Add(SICheckHelper.IIS6Compatible(ref szState));
                tItem.SubItems.Add(szState);
                tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                if (szState.Equals("未通过"))
                    isPass = false;
                tItem.SubItems.Add("选择安装：“Web管理工具”->“IIS 6管理兼容性”-> “IIS 元数据库和IIS 6配置兼容性”");
                AddCheckItem(tItem, 70);


                //IE9.0
                szState = "";
                tItem = new ListViewItem("IE浏览器");
                tItem.UseItemStyleForSubItems = false;
                tItem.SubItems.Add(SICheckHelper.CheckIEVersion(ref szState));
                tItem.SubItems.Add(szState);
                tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                if (szState.Equals("未通过"))
                    isPass = false;
                tItem.SubItems.Add("IE9.0及以上");
                AddCheckItem(tItem, 80);

                //检测IE安全配置
                szState = "";
                string tempResult = SICheckHelper.CheckIEnchancedSecurityConfiguration(ref szState);

                // The last three checks are optional: a row is added only when the helper returns
                // text, and its progress step is skipped otherwise.
                if (!string.IsNullOrEmpty(tempResult))
                {
                    tItem = new ListViewItem("IE增强的安全配置");
                    tItem.ToolTipText = "提示：Windows 2003 Server在控制面版>>添加/删除Windows组件>>不勾选'Internet Explorer增强的安全配置'。";
                    tItem.UseItemStyleForSubItems = false;
                    tItem.SubItems.Add(tempResult);
                    tItem.SubItems.Add(szState);
                    tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                    tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                    if (szState.Equals("未通过"))
                        isPass = false;
                    tItem.SubItems.Add("关闭Internet Explorer增强的安全配置");
                    AddCheckItem(tItem, 90);
                }

                //检测杀毒软件
                szState = "";
                tempResult = SICheckHelper.CheckAntiVirusSoftware(ref szState);

                if (!string.IsNullOrEmpty(tempResult))
                {
                    tItem = new ListViewItem("杀毒软件");
                    tItem.UseItemStyleForSubItems = false;
                    tItem.SubItems.Add(tempResult);
                    tItem.SubItems.Add(szState);
                    tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                    tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                    if (szState.Equals("未通过"))
                        isPass = false;
                    tItem.SubItems.Add("关闭杀毒软件");
                    AddCheckItem(tItem, 90);
                }


                //检测安全卫士软件
                szState = "";
                tempResult = SICheckHelper.CheckSecurityProtectedSoftware(ref szState);

                if (!string.IsNullOrEmpty(tempResult))
                {
                    tItem = new ListViewItem("安全卫士");
                    tItem.UseItemStyleForSubItems = false;
                    tItem.SubItems.Add(tempResult);
                    tItem.SubItems.Add(szState);
                    tItem.SubItems[2].ForeColor = szState.Equals("未通过") ? Color.Red : szState.Equals("已通过") ? Color.Green : szState.Equals("警告") ? Color.Blue : Color.Black;
                    tItem.StateImageIndex = int.Parse(htState[szState].ToString());
                    if (szState.Equals("未通过"))
                        isPass = false;
                    tItem.SubItems.Add("关闭安全卫士");
                    AddCheckItem(tItem, 100);
                }

                this.BeginInvoke(new MethodInvoker(delegate {
                    // Sets the bar to 100 even when optional rows were skipped; if none of the
                    // last three checks returns text, the bar goes from 80 straight to 100.
                    progressBar.Value = 100;
                    btnPrevious.Enabled = true;
                    btnNext.Enabled = true;

                }));


                // Any casing of "true" under this key forces a pass, whatever the rows reported.
                string appValue = ConfigurationManager.AppSettings["IgnoreEnviroumentCheck"];

                if (appValue != null && appValue.ToString().ToLower() == "true")
                {
                    // Overrides any failures found above, so the next click on btnNext advances
                    // instead of re-checking.
                    isPass = true;


                    this.BeginInvoke(new MethodInvoker(delegate {

                        MessageBox.Show(this, "配置跳过检测", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        btnNext.Text = "下一步";
                    }));

                }
                else
                {
                    if (isPass)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate {

                            MessageBox.Show(this, "环境检测通过", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            btnNext.Text = "下一步";
                        }));
                        // Runs only on a real pass, on the worker thread, possibly while the
                        // message box is still open. aspnet_regiis -i registers ASP.NET 4.0 with
                        // IIS. The configured skip path does not run it.
                        SIRunEXE.RunCmd("C:\\WINDOWS\\Microsoft.NET\\Framework\\v4.0.30319\\aspnet_regiis.exe  -i -enable");
                    }
                    else
                    {
                        // On failure the button keeps its re-check label, so the next click starts
                        // another run.
                        this.BeginInvoke(new MethodInvoker(delegate {

                            MessageBox.Show(this, "环境检测未通过", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                // An unfinished run is not a pass, unless the config skips the checks.
                string ignore = ConfigurationManager.AppSettings["IgnoreEnviroumentCheck"];
                isPass = ignore != null && ignore.ToLower() == "true";
                // Reached by any exception from the helpers or from a state missing in htState.
                // Rows already added stay in the list, and both buttons are re-enabled so the user
                // can retry or, with the skip switch, move on.
                this.BeginInvoke(new MethodInvoker(delegate {
                    MessageBox.Show("检测出现错误：" + ex.Message, "错误");
                    if (isPass)
                        btnNext.Text = "下一步";
                    btnNext.Enabled = true;
                    btnPrevious.Enabled = true;
                }));


            }

        }



    }
}
