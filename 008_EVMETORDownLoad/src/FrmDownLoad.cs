/*
 * Runs a one-shot upgrade of the application installed in the same folder, with the slow work on a
 * BackgroundWorker that is started when the form loads. Init works out which product to upgrade
 * from the executable it finds and reads that product's registration XML for the server address
 * and current file version. It then asks the update service for the latest version. Start
 * downloads the files listed in the server's version.xml into a per-product cache folder, copies
 * them over the installed files, mirrors them into a backup folder and writes the new version back
 * into the registration XML. Progress reaches the UI through DisplayMsg, which marshals onto the
 * UI thread, and through ReportProgress, which updates the ColModel rows bound to the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.ComponentModel;

namespace EVMETOR.DownLoad
{
    public partial class FrmDownLoad : Form
    {
        /// <summary>
        /// Created once per form. The retry button reuses it, so only one Init/Start run can be
        /// active at a time.
        /// </summary>
        BackgroundWorker _BGWorker = new BackgroundWorker();
        /// <summary>
        /// Rebuilt on every DoWork run so that it holds the worker of the current run.
        /// </summary>
        DownloadManager _manager;
        BindingSource _bindingSource;
        /// <summary>
        /// Shared by the grid binding and by the worker. Download refills this same list instance
        /// instead of replacing it, so _bindingSource keeps pointing at the rows being updated.
        /// </summary>
        List<ColModel> _listFiles = new List<ColModel>();
        /// <summary>
        /// Written by the worker in DoWork and read in RunWorkerCompleted to choose the final
        /// message box.
        /// </summary>
        bool isSuccess = false;
        /// <summary>
        /// 失败提示信息
        /// </summary>
        string errMsg = string.Empty;

        /// <summary>
        /// 升级产品（门店客户端或出品程序）
        /// </summary>
        string _product = string.Empty;

        /// <summary>
        /// MakeOut 最新版本号
        /// </summary>
        string _newMakeoutZipVersion = "";

        /// <summary>
        /// 门店最新版本号
        /// </summary>
        string _newVersion = "";

        /// <summary>
        /// Path of the product's registration XML, set by Init. SaveSetting later rewrites this
        /// file.
        /// </summary>
        string _configFile = "";

        /// <summary>
        /// Designer controls must exist before the worker and grid settings below refer to them.
        /// </summary>
        public FrmDownLoad()
        {
            this.InitializeComponent();

            // Progress reporting must be enabled, or the ReportProgress call in Download throws.
            _BGWorker.WorkerReportsProgress = true;
            _BGWorker.WorkerSupportsCancellation = true;
            _BGWorker.DoWork += new DoWorkEventHandler(_BGWorker_DoWork);
            _BGWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_BGWorker_RunWorkerCompleted);
            _BGWorker.ProgressChanged += new ProgressChangedEventHandler(_BGWorker_ProgressChanged);

            this.dgvDown.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvDown.RowPostPaint += new DataGridViewRowPostPaintEventHandler(dgvDown_RowPostPaint);
            this.dgvDown.AllowUserToAddRows = false;
            // With column generation off, only the designer's colName and colPer columns are
            // shown, and ColModel.Index and path stay hidden.
            this.dgvDown.AutoGenerateColumns = false;

        }

        /// <summary>
        /// 序列号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dgvDown_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Paints a row number into the row header after each row is drawn.
            DataGridView grid = (DataGridView)sender;
            SolidBrush b = new SolidBrush(grid.RowHeadersDefaultCellStyle.ForeColor);


            // The grid is bound to a BindingSource or a List, so this cast yields null and the
            // DataTable branch is skipped. It only applies when a DataTable with an IsSummaryRow
            // column is bound directly.
            DataTable dt = grid.DataSource as DataTable;
            if (dt != null && dt.Columns.Contains("IsSummaryRow"))
            {
                // Counts the summary rows up to and including this row, so the numbering skips
                // them. For example, if row 4 has one summary row above it, it is labelled 4.
                List<DataRow> preRows = dt.Select().Skip(0).Take(e.RowIndex + 1).Where(r => Convert.ToInt32(r["IsSummaryRow"]) == 1).ToList();
                int index = e.RowIndex - preRows.Count + 1;
                if (Convert.ToInt32(dt.Rows[e.RowIndex]["IsSummaryRow"]) != 1)
                    e.Graphics.DrawString(index.ToString(), grid.DefaultCellStyle.Font, b, e.RowBounds.Location.X + 10, e.RowBounds.Location.Y + 4);
                return;
            }


            // The text is centred vertically. The offset is half the row height minus half the
            // height of one line of text.
            SizeF s = e.Graphics.MeasureString((e.RowIndex + 1).ToString(), grid.DefaultCellStyle.Font);
            //计算需要的行数
            int lineCount = 1;
            float strHeight = s.Height * lineCount;
            //根据序号列的宽度和文本的行数计算列绘制的位置
            float drawY = e.RowBounds.Location.Y + ((e.RowBounds.Height / 2f)) - (strHeight / 2);
            e.Graphics.DrawString((e.RowIndex + 1).ToString(), grid.DefaultCellStyle.Font, b, e.RowBounds.Location.X + 10, drawY);



        }

        /// <summary>
        /// The binding must be set up before the worker starts, because Download and
        /// ProgressChanged work on _listFiles and _bindingSource.
        /// </summary>
        private void FrmDownLoad_Load(object sender, EventArgs e)
        {
            _bindingSource = new BindingSource();
            _bindingSource.DataSource = _listFiles;
            this.dgvDown.DataSource = _bindingSource;
            // Init and Start both run on the worker thread, not on the UI thread.
            _BGWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 输出信息
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="per">0：普通提示，1错误提示，2：在上一条信息后追加</param>
        public void DisplayMsg(string msg, int per)
        {
            /////////////////////////////////////////////////
            /// 跨线程调用
            ///////////////////////////////////////////////
            if (this.InvokeRequired)
            {
                // When called from the worker, the call is re-sent to the UI thread through a
                // synchronous Invoke. The worker waits until the line has been added.
                Action<string, int> act = (string text, int p) =>
                {
                    DisplayMsg(text, p);
                };

                this.Invoke(act, new object[] { msg, per });
                return;
            }
            // Every message is also written to the program log, including those that replace an
            // earlier line.
            Program.Log(msg);


            ListViewItem item = new ListViewItem(string.Format("{0}{1}", msg, Environment.NewLine));
            if (per == 1) item.BackColor = Color.Red;

            // Mode 2 overwrites the last line instead of adding one, so the list must already hold
            // at least one item. Download uses this to show a single changing "file n/m" line.
            if (per == 2)
            {
                txtLog.Items[txtLog.Items.Count - 1] = item.Text.ToString();
                txtLog.Refresh();
            }
            else
            {
                txtLog.Items.Add(item.Text.ToString());
                // Selecting the new last item scrolls the log so the latest line stays visible.
                txtLog.SelectedIndex = txtLog.Items.Count - 1;
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, which here is the UI thread.
        /// </summary>
        void _BGWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            DownloadInfo info = e.UserState as DownloadInfo;
            if (info != null)
            {

                _listFiles = _bindingSource.DataSource as List<ColModel>;
                int index = 0;
                // A row is matched by both display name and temp-file path. If nothing matches,
                // index stays 0.
                ColModel col = _listFiles.Find(x => x.colName == info.FileName && x.path == info.FilePath);

                if (col != null)
                {
                    index = col.Index;
                    // Each percentage is rounded to a whole number, so 99.6 is shown as 100%.
                    col.colPer = info.Persent.ToString("0") + "%";
                }

                if (this.IsDisposed) return;

                // The current cell is moved to the updated row, and ResetCurrentItem makes the
                // grid redraw that row's new progress text.
                this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (index != -1)
                            this.dgvDown.CurrentCell = this.dgvDown.Rows[index].Cells[0];
                        _bindingSource.ResetCurrentItem();
                    }
                ));
            }

        }


        /// <summary>
        /// Start ends the whole process with Environment.Exit when copying fails, and DownLoadFiles
        /// does the same when the user cancels. In those cases this handler never runs.
        /// </summary>
        void _BGWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!isSuccess)
            {
                MessageBox.Show(string.IsNullOrEmpty(errMsg) ? "下载升级文件失败！" : errMsg);
            }
            else
            {
                MessageBox.Show("更新成功！");
            }
        }

        /// <summary>
        /// isSuccess becomes true once Start returns, whether or not individual copies failed along
        /// the way.
        /// </summary>
        void _BGWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker work = sender as BackgroundWorker;
            _manager = new DownloadManager(work);
            // errMsg is filled in by Init and shown later by RunWorkerCompleted.
            if (!Init(ref errMsg))
            {
                isSuccess = false;
                return;
            }
            else
            {
                Start();
                isSuccess = true;
            }
        }

        /// <summary>
        /// 缓存目录
        /// </summary>
        public string UpdateCachePath { get; private set; }

        /// <summary>
        /// 目标路径
        /// </summary>
        public string TargetFile { get; private set; }

        /// <summary>
        /// 下载备份目录
        /// 用于MakeOut升级时，无法区分md5文件
        /// </summary>
        public string DownBakFile { get; set; }

        /// <summary>
        /// 目标路径
        /// </summary>
        public string UpdateTargetPath { get; private set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public bool Init(ref string errMsg)
        {
            // Every failure path below sets errMsg and logs it in red before returning false, so
            // the caller only needs the return value.
            errMsg = string.Empty;
            DisplayMsg("开始初始化校验...", 0);
            string rootPath = AppDomain.CurrentDomain.BaseDirectory;

            // The client executable is checked first, so it wins if both executables are in the
            // folder.
            if (File.Exists(Path.Combine(rootPath, "EVMETOR.Client.exe")))
            {
                TargetFile = Path.Combine(rootPath, "EVMETOR.Client.exe");
                _product = "client";
                DisplayMsg("当前升级产品为门店客户端", 0);
            }
            else if (File.Exists(Path.Combine(rootPath, "EVMETOR.MakeOut.exe")))
            {
                TargetFile = Path.Combine(rootPath, "EVMETOR.MakeOut.exe");
                _product = "makeout";
                DisplayMsg("当前升级产品为出品程序", 0);
            }
            else
            {
                errMsg = "当前运行目录异常，请将本程序放到门店程序\\出品程序目录下执行";
                DisplayMsg("当前运行目录异常，请将本程序放到门店程序\\出品程序目录下执行", 1);
                return false;
            }

            // Installed files are overwritten relative to the folder of the target executable,
            // which is the base directory itself.
            UpdateTargetPath = Path.GetDirectoryName(this.TargetFile);


            // The Data folder and the product's XML file are both taken as proof of registration.
            // If either is missing, the run stops with the same message.
            if (!Directory.Exists(Path.Combine(rootPath, "Data")))
            {
                if (_product == "client")
                {
                    errMsg = "当前门店系统尚未注册，请先注册！";
                    DisplayMsg("当前门店系统尚未注册，请先注册！", 1);
                }
                else
                {
                    errMsg = "当前出品系统尚未注册，请先注册！";
                    DisplayMsg("当前出品系统尚未注册，请先注册！", 1);
                }
                return false;

            }

            _configFile = Path.Combine(rootPath, "Data", _product == "client" ? "EVMETOR.Client.xml" : "EVMETOR.MakeOut.xml");
            if (!File.Exists(_configFile))
            {
                if (_product == "client")
                {
                    errMsg = "当前门店系统尚未注册，请先注册！";
                    DisplayMsg("当前门店系统尚未注册，请先注册！", 1);
                }
                else
                {
                    errMsg = "当前出品系统尚未注册，请先注册！";
                    DisplayMsg("当前出品系统尚未注册，请先注册！", 1);
                }
                return false;

            }

            string server = string.Empty;
            string currentVersion = string.Empty;

            //门店服务地址 当前门店版本
            try
            {
                // Only direct children of the root are searched for ServerAddress.
                XElement ele = XDocument.Load(_configFile).Root.Elements().Where(x => x.Name == "ServerAddress").FirstOrDefault();
                if (ele == null)
                {
                    errMsg = string.Format("读取服务地址失败，请检查注册配置文件是否正常！\\'r\\n" + _configFile);

                    DisplayMsg(errMsg, 1);
                    return false;
                }
                server = ele.Value;
                // The current version comes from the executable's file version resource, not from
                // the XML.
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(TargetFile);
                if (info != null)
                {
                    currentVersion = info.FileVersion;
                }
                else
                {
                    errMsg = string.Format("读取当前版本失败，请检查注册配置文件是否正常！\\r\\n" + _configFile);
                    DisplayMsg(errMsg, 1);
                    return false;
                }
            }
            catch (Exception ex)
            {
                errMsg = string.Format("读取服务地址以及当前版本失败！\\r\\n" + ex.Message);
                DisplayMsg(errMsg, 1);
                Program.Log(ex.ToString());
                return false;
            }

            AppVersion currentAppVersion = AppVersion.TryParse(currentVersion, false);
            DisplayMsg(string.Format("读取到当前版本号:{0}  ", currentAppVersion.Version), 0);
            try
            {
                var uri = new Uri(server);

                // The update service is assumed to use the same scheme and host as the
                // registration server, on the port number plus 100. A URI with no explicit http
                // port (80) gives port 180, and port 8080 gives 8180.
                UpgradeUtils.UpdateBaseAddress = new Uri(string.Format("{0}://{1}:{2}/", uri.Scheme, uri.Host, (uri.Port + 100).ToString()));
            }
            catch (Exception ex)
            {
                errMsg = string.Format("加载升级服务地址失败！\\r\\n" + ex.Message);
                DisplayMsg(errMsg, 1);
                Program.Log(ex.ToString());
                return false;
            }

            DisplayMsg(string.Format("总部地址：{0} ", ClientConfig.Current.ServerWebAddr), 0);
            #region 版本检查或强制升级

            // The product key is either "client" or "makeout", matching the value set above.
            AppVersion serverAppVersion = AppVersion.TryParse(UpgradeUtils.CheckLastServiceVersion(_product), false);

            DisplayMsg(string.Format("当前服务器最新版本：{0} ", serverAppVersion.Version), 0);
            // If the versions are equal the user is still asked. Choosing Yes downloads and
            // reinstalls the same version.
            if (serverAppVersion == currentAppVersion)
            {
                if (DialogResult.No == MessageBox.Show("当前程序已经是最新版本，是否需要重新升级覆盖？", "提示", MessageBoxButtons.YesNo))
                {
                    errMsg = string.Format("当前程序已经是最新版本，不需要升级！");
                    DisplayMsg(errMsg, 1);
                    return false;
                }
            }
            // Start takes the version to download from this field.
            _newVersion = serverAppVersion.ToString();
            DisplayMsg(string.Format("即将开始升级:{0}！", serverAppVersion.Version), 0);
            #endregion
            // Both work folders sit under Update in the base directory: EVMETOR.UpdaterNew is the
            // download cache and Down is the backup copy of each downloaded file.
            string dir = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Update");
            UpdateCachePath = System.IO.Path.Combine(dir, "EVMETOR.UpdaterNew");
            DownBakFile = System.IO.Path.Combine(dir, "Down");
            if (!System.IO.Directory.Exists(UpdateCachePath))
            {
                System.IO.Directory.CreateDirectory(UpdateCachePath);
            }
            if (!System.IO.Directory.Exists(DownBakFile))
            {
                System.IO.Directory.CreateDirectory(DownBakFile);
            }

            DisplayMsg(string.Format("设置升级临时目录：{0}！", UpdateCachePath), 0);
            Log(string.Format("1.UpdateCachePath:{0}, DownBakFile:{1}, TargetFile:{2}", UpdateCachePath, DownBakFile, TargetFile));
            return true;
        }

        /// <summary>
        /// Logging errors are swallowed so that a logging failure cannot stop the upgrade.
        /// </summary>
        public void Log(string str)
        {
            try
            {
                Program.Log(str);
            }
            catch { }
        }

        public void Start()
        {
            ////服务端最新版本
            string version = _newVersion;
            AppVersion appVersion = AppVersion.TryParse(version, false);
            DisplayMsg(string.Format("开始升级版本：{0}！", appVersion.Version), 0);
            List<UpdateFile> files = new List<UpdateFile>();
            // This does not return until the download has completed. Otherwise the user is asked
            // to retry, and cancelling ends the process.
            DownLoadFiles(version, ref files);
            this.BeginInvoke(new MethodInvoker(() =>
            {
                this.dgvDown.Refresh();
            }));
            string msg = string.Empty;
            // A copy failure ends the process right after the message. The version stays unchanged
            // in the registration XML because SaveSetting is skipped.
            if (!CopyFiles(version, files, ref msg))
            {
                MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Environment.Exit(0);
                return;
            }
            // The new version is recorded only after the copy step has reported success.
            SaveSetting("Version", _newVersion);
            DisplayMsg(string.Format("更新完成！", version), 0);
        }

        /// <summary>
        /// Parses version.xml into UpdateFile entries the same way Download does. A missing file, a
        /// missing Name, Dir or MD5 attribute, or a path outside the update folders all give an
        /// empty list instead of an exception.
        /// </summary>
        private List<UpdateFile> GetDownLoadedFiles(string verFile)
        {
            try
            {
                if (!File.Exists(verFile)) return new List<UpdateFile>();

                return XDocument.Load(verFile).Element("Update").Element("Files").Elements("File").Select(item =>
                {
                    string name = item.Attribute("Name").Value;
                    string relativePath = item.Attribute("Dir").Value;
                    string ver = item.Attribute("Version") == null ? string.Empty : item.Attribute("Version").Value;
                    string md5 = item.Attribute("MD5").Value;

                    var f = new UpdateFile() { Name = name, RelativePath = relativePath, Version = ver, MD5 = md5 };
                    // Temp files go into a subfolder named after the target executable's
                    // ProductName.
                    string tempPath = System.IO.Path.Combine(this.UpdateCachePath, GetFileVersion(this.TargetFile).ProductName);
                    f.CombinationFilePath(tempPath, this.UpdateTargetPath);
                    if (!IsWithinUpdateFolders(f, tempPath))
                        throw new InvalidOperationException(string.Format("文件路径异常:{0}", name));
                    return f;
                }).ToList();
            }
            catch (Exception)
            {

                return new List<UpdateFile>();
            }
        }

        /// <summary>
        /// 检查文件的临时路径、目标路径和备份路径均位于对应目录内
        /// </summary>
        private bool IsWithinUpdateFolders(UpdateFile f, string tempPath)
        {
            // The backup path is built the same way CopyFiles builds it. An empty Dir, or one that
            // is "\" or "/", means the top level of the backup folder.
            string bakFile = string.IsNullOrEmpty(f.RelativePath) || f.RelativePath.Equals(@"\") || f.RelativePath.Equals(@"/")
                ? Path.Combine(DownBakFile, f.Name)
                : Path.Combine(DownBakFile, f.RelativePath, f.Name);
            // All three destinations have to pass, so a name or Dir containing ".." segments that
            // resolve outside any of the folders rejects the whole list.
            return IsUnderDirectory(f.TempFile, tempPath)
                && IsUnderDirectory(f.TargetFile, UpdateTargetPath)
                && IsUnderDirectory(bakFile, DownBakFile);
        }

        private static bool IsUnderDirectory(string path, string baseDir)
        {
            // A trailing separator is added so that a sibling folder with a longer name does not
            // count as inside. With a base of X\Update, the path X\UpdateOld\a.dll fails because
            // it lacks the "X\Update\" prefix.
            string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves relative segments before the comparison, and the comparison
            // ignores case.
            return Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 获取文件版本信息
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private FileVersionInfo GetFileVersion(string file)
        {
            // Returns null when the file is missing or unreadable. The callers read ProductName
            // directly, so they rely on TargetFile having been checked in Init.
            try
            {
                if (!File.Exists(file))
                {
                    throw new InvalidOperationException(string.Format("文件:{0}不存在！", file));
                }

                return FileVersionInfo.GetVersionInfo(file);
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// 创建升级目录
        /// </summary>
        private void CreateUpdateDirectory()
        {
            DisplayMsg("正在创建升级目录...", 0);
            // The product's cache subfolder is deleted and recreated, so each download attempt
            // starts from an empty folder.
            var tempPath = Path.Combine(UpdateCachePath, GetFileVersion(TargetFile).ProductName);
            if (Directory.Exists(tempPath))
            {
                Directory.Delete(tempPath, true);
            }
            Directory.CreateDirectory(tempPath);
        }

        /// <summary>
        /// 下载升级文件
        /// </summary>
        /// <param name="version"></param>
        /// <param name="files"></param>
        private void DownLoadFiles(string version, ref List<UpdateFile> files)
        {
            // Each pass clears the cache, fetches a fresh version.xml and downloads everything
            // again. Success needs the finished flag from Download together with a non-null list.
            while (true)
            {
                CreateUpdateDirectory();
                string verFile = GetVersionFile(version);
                bool finish = false;
                files = Download(version, verFile, out finish);
                if (finish && files != null)
                {
                    break;
                }
                // Choosing anything other than Retry ends the process immediately.
                if (MessageBox.Show("升级文件下载失败，重新下载请点击【重试】，退出后重新升级请点击【取消】！", "提示", MessageBoxButtons.RetryCancel, MessageBoxIcon.Question) != DialogResult.Retry)
                {
                    Environment.Exit(0);
                }
            }
            Thread.Sleep(500);
            DisplayMsg("文件下载完成", 0);
        }

        private string GetVersionFile(string version)
        {
            DisplayMsg("下载版本信息文件...", 0);
            // The version list is fetched as XML text for the given version and product.
            string versionXml = UpgradeUtils.GetVersionFile(version, _product);

            // The copy in the cache folder is the one Download parses and then marks as finished.
            string verFile = Path.Combine(UpdateCachePath, GetFileVersion(TargetFile).ProductName, "version.xml");
            Program.Log("下载Version文件路径:" + verFile);
            File.WriteAllText(verFile, versionXml, Encoding.UTF8);

            // A second copy goes into the backup folder, replacing any version.xml left there by
            // an earlier run.
            var downVersionFile = Path.Combine(DownBakFile, "version.xml");
            if (File.Exists(downVersionFile))
                File.Delete(downVersionFile);
            File.WriteAllText(Path.Combine(DownBakFile, "version.xml"), versionXml, Encoding.UTF8);
            return verFile;
        }


        /// <summary>
        /// Copies each downloaded file over the installed one and then into the backup folder. If
        /// any temp file is missing, the whole set is downloaded again once and the copy is
        /// repeated.
        /// </summary>
        private bool CopyFiles(string version, List<UpdateFile> files, ref string msg)
        {
            try
            {
                bool needReDownLoad = false;
                bool copyFailed = false;
                foreach (var f in files)
                {
                    DisplayMsg(string.Format("正在更新文件:{0}", f.Name), 0);
                    // A missing temp file stops this pass at once and triggers the re-download
                    // below.
                    if (!File.Exists(f.TempFile))
                    {
                        msg = string.Format("文件[{0}]不存在，下载数据异常", f.TempFile.ToString());
                        Program.Log(string.Format("文件[{0}]不存在，下载数据异常，将重新进行下载", f.TempFile.ToString()));
                        needReDownLoad = true;
                        break;
                    }
                    try
                    {
                        // Files whose download name contains "evmetor.download" (in any case) are
                        // neither installed nor backed up.
                        if (f.DownloadFileName.ToLower().Contains("evmetor.download"))
                            continue;

                        File.Copy(f.TempFile, f.TargetFile, true);
                    }
                    catch (Exception ex)
                    {
                        msg = string.Format("覆盖文件{0}失败:" + ex.Message.ToString(), f.DownloadFileName);
                        Program.Log("覆盖文件失败:" + ex.ToString());
                        // A failed copy is recorded, but the remaining files are still processed.
                        // The failed file is not backed up.
                        copyFailed = true;
                        continue;
                    }

                    //增加下载完文件备份操作,不确定当前服务端下载文件是否存在目录结构
                    if (string.IsNullOrEmpty(f.RelativePath) || f.RelativePath.Equals(@"\") || f.RelativePath.Equals(@"/"))
                    {
                        File.Copy(f.TempFile, Path.Combine(DownBakFile, f.Name), true);
                    }
                    else
                    {
                        if (!Directory.Exists(Path.Combine(DownBakFile, f.RelativePath)))
                        {
                            Directory.CreateDirectory(Path.Combine(DownBakFile, f.RelativePath));
                        }
                        File.Copy(f.TempFile, Path.Combine(DownBakFile, f.RelativePath, f.Name), true);
                    }
                }

                if (needReDownLoad)
                {
                    // files is replaced with the freshly downloaded list before the second pass.
                    DownLoadFiles(version, ref files);
                    foreach (var f in files)
                    {
                        DisplayMsg(string.Format("正在更新文件:{0}", f.Name), 0);
                        // In this second pass a missing temp file fails the whole copy step. Copy
                        // errors are not caught per file here, so they reach the outer catch and
                        // return false.
                        if (!File.Exists(f.TempFile))
                        {
                            msg = string.Format("文件[{0}]不存在，下载数据异常", f.TempFile.ToString());
                            Program.Log(string.Format("文件[{0}]不存在，下载数据异常，将重新进行下载", f.TempFile.ToString()));
                            return false;
                        }
                        if (f.DownloadFileName.ToLower().Contains("evmetor.download"))
                            continue;
                        File.Copy(f.TempFile, f.TargetFile, true);
                        //增加下载完文件备份操作,不确定当前服务端下载文件是否存在目录结构
                        if (string.IsNullOrEmpty(f.RelativePath) || f.RelativePath.Equals(@"\") || f.RelativePath.Equals(@"/"))
                        {
                            File.Copy(f.TempFile, Path.Combine(DownBakFile, f.Name), true);
                        }
                        else
                        {
                            Directory.CreateDirectory(Path.Combine(DownBakFile, f.RelativePath));
                            File.Copy(f.TempFile, Path.Combine(DownBakFile, f.RelativePath, f.Name), true);
                        }
                    }

                }

                // The result is true after a completed re-download pass. Otherwise it is true only
                // when no copy failed in the first pass.
                return needReDownLoad || !copyFailed;
            }
            catch (Exception e)
            {
                msg = string.Format("覆盖文件失败:" + e.Message.ToString());
                Program.Log("覆盖文件失败:" + e.ToString());
                return false;
            }

        }

        /// <summary>
        /// Reads version.xml, fills the grid with one waiting row per file, and downloads each file
        /// into its temp path. It marks the version file as finished only after every file has been
        /// handled. Any exception returns an empty list with the flag false.
        /// </summary>
        private List<UpdateFile> Download(string version, string verFile, out bool isDownLoadFinished)
        {
            isDownLoadFinished = false;
            try
            {
                DisplayMsg("开始下载文件...", 0);
                // A missing version file returns an empty list and leaves the finished flag false,
                // so DownLoadFiles asks the user to retry.
                if (!File.Exists(verFile)) return new List<UpdateFile>();
                var xe = XDocument.Load(verFile);
                var files = xe.Element("Update").Element("Files").Elements("File").Select(item =>
                    {
                        string name = item.Attribute("Name").Value;
                        string relativePath = item.Attribute("Dir").Value;
                        string ver = item.Attribute("Version") == null ? string.Empty : item.Attribute("Version").Value;
                        string md5 = item.Attribute("MD5").Value;

                        var f = new UpdateFile() { Name = name, RelativePath = relativePath, Version = ver, MD5 = md5 };
                        string tempPath = Path.Combine(this.UpdateCachePath, GetFileVersion(this.TargetFile).ProductName);
                        f.CombinationFilePath(tempPath, this.UpdateTargetPath);
                        // Entries whose paths fall outside the update folders throw here, and the
                        // catch below then fails the whole download.
                        if (!IsWithinUpdateFolders(f, tempPath))
                            throw new InvalidOperationException(string.Format("文件路径异常:{0}", name));
                        return f;
                    }).ToList();

                List<ColModel> cols = new List<ColModel>();
                int iIndex = 0;
                // Index records each file's position, which ProgressChanged uses as the grid row
                // to select.
                files.ForEach(x =>
                {
                    ColModel c = new ColModel()
                    {
                        colName = x.Name,
                        colPer = "等待下载",
                        path = x.TempFile,
                        Index = iIndex
                    };
                    cols.Add(c);
                    iIndex++;
                }
                );
                DisplayMsg("获取下载文件列表...", 0);
                // The list is refilled in place on the UI thread. Invoke blocks until the rows
                // exist, so later progress reports can find them.
                this.Invoke(new MethodInvoker(() =>
                    {
                        _listFiles.Clear();
                        _listFiles.AddRange(cols);
                        this.dgvDown.DataSource = _listFiles;
                        this.dgvDown.Refresh();
                    }
                ));

                int iAll = files.Count;
                int iFinish = 1;
                foreach (var item in files)
                {
                    // Mode 2 overwrites the previous log line, so one line counts upward. For 3
                    // files it reads 1/3, then 2/3, then 3/3.
                    DisplayMsg(string.Format("正在下载文件:{0}  {1}/{2}", item.Name, iFinish, iAll), 2);
                    iFinish++;
                    try
                    {

                        var fileName = item.DownloadFileName;
                        // A direct download is tried first. If it yields an existing file, that
                        // file is copied into the cache, the row is set to 100% and the loop moves
                        // to the next file.
                        string path = UpgradeUtils.DownloadFileNew(fileName);
                        if (File.Exists(path))
                        {
                            File.Copy(path, item.TempFile, true);
                            Program.Log(string.Format("下载文件[{0}]完成", fileName));
                            //进度条追加
                            DownloadInfo info = new DownloadInfo() { Message = "xxx", FileName = fileName, FilePath = item.TempFile, Persent = 100, Speed = 0 };
                            _BGWorker.ReportProgress(0, info);

                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        Program.Log(string.Format("DownloadFile 出现异常:{0}", ex.ToString()));
                    }

                    // If the direct path fails or throws, the file is fetched from its versioned
                    // URL through the DownloadManager instead.
                    string url = UpgradeUtils.GetDownloadFileURL(item.DownloadFileName, version, _product);
                    _manager.DownloadFile(url, item.TempFile, item.Name);
                    Program.Log(string.Format("DownloadManager DownloadFile 下载指定文件:{0}", item.Name));
                }
                isDownLoadFinished = true;
                // An IsDownLoadFinished element with the value "Y" is appended to the root and
                // saved back into the cached version.xml.
                XElement finish = new XElement("IsDownLoadFinished");
                finish.Value = "Y";
                xe.Root.Add(finish);
                xe.Save(verFile);
                return files;
            }
            catch (Exception e)
            {
                Program.Log("下载报错:" + e.ToString());
                isDownLoadFinished = false;
                return new List<UpdateFile>();
            }
        }

        #region 处理本地数据信息

        #region 操作xml或listModel实体

        /// <summary>
        /// Sets or adds a direct child of the registration XML's root and saves the file. Any
        /// failure is swallowed, so a failed save is not reported.
        /// </summary>
        public void SaveSetting(string configName, string value)
        {
            /// 保存值
            try
            {
                var doc = XDocument.Load(_configFile);
                if (ExistsConfig(configName, doc))
                {
                    doc.Root.Element(configName).SetValue(value);
                }
                else
                {
                    XElement ele = new XElement(configName) { Value = value };
                    doc.Root.Add(ele);

                }
                doc.Save(_configFile);

            }
            catch
            {
            }

        }

        /// <summary>
        /// 检查对应节点是否有属性
        /// </summary>
        /// <param name="configName"></param>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        private bool ExistsConfig(string configName, XDocument xDoc)
        {
            // Only a direct child element of the root counts. Attributes and deeper elements are
            // not checked.
            return xDoc.Root.Element(configName) != null;
        }
        #endregion

        #endregion

        /// <summary>
        /// The whole sequence runs again, including the version check and the clearing of the
        /// cache.
        /// </summary>
        private void btnRetry_Click(object sender, EventArgs e)
        {
            if (_BGWorker.IsBusy)
            {
                MessageBox.Show("正在下载中，请稍后再试");
                return;
            }
            // The worker is reused, so this is allowed only after the previous run has completed.
            _BGWorker.RunWorkerAsync();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// One row of the download grid. colName and colPer match the grid columns' DataPropertyName
    /// values.
    /// </summary>
    public class ColModel
    {
        /// <summary>
        /// The file's position in the download list, used as the grid row index.
        /// </summary>
        public int Index { get; set; }
        public string colName { get; set; }
        /// <summary>
        /// Holds the display text "等待下载" until a progress report replaces it with a percentage.
        /// </summary>
        public string colPer { get; set; }
        /// <summary>
        /// The file's temp path. Together with colName it identifies the row for a progress update.
        /// </summary>
        public string path { get; set; }

    }
}
