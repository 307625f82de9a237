/*
 * Runs the installation on a worker thread and reports progress in a read-only log box and a
 * progress bar. Install goes through fixed steps in order: unzip Data.zip beside the executable,
 * copy the result into the site's physical path, write JALVINO.Screen.config, run two batches of
 * SQL, create the IIS site when InstallType is "0", put an internet shortcut on the desktop, and
 * delete the unzip folder. Install runs off the UI thread, so its UI changes are posted with
 * BeginInvoke. CopyDir and SaveConfig record paths they newly create in _installed, and RollBack
 * undoes them in reverse after a failed step, then drops the screen tables and exits.
 */
using JALVINO.Screen.Install.InsHelper;
using JALVINO.Screen.Install.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace JALVINO.Screen.Install
{
    public partial class FrmInstall : FrmBase
    {
        public FrmInstall()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up the form for the install page. The Next button becomes a Close button and stays
        /// disabled until Install reaches its final step, so the user cannot leave while the
        /// install is running.
        /// </summary>
        public FrmInstall(Form previousForm)
        {
            InitializeComponent();

            _previousForm = previousForm;
            lblTitle.Text = "安装";
            btnPrevious.Visible = false;

            btnNext.Text = "关闭";
            btnNext.Enabled = false;
        }

        private void FrmInstall_Load(object sender, EventArgs e)
        {
            // Install runs on its own thread so the form keeps painting during the slow file and
            // database work. Because of this, Install must change controls only through
            // BeginInvoke, as InstallLog and the error branches do.
            Thread thread = new Thread(new ThreadStart(() => Install()));
            thread.Start();
        }

        /// <summary>
        /// Each step has its own try/catch. On failure it logs the message, posts an error box plus
        /// RollBack to the UI thread, and returns, so no later step runs. The progress values grow
        /// from 1 to 100 across the steps, and InstallLog never moves the bar backwards.
        /// </summary>
        private void Install()
        {
            InstallLog("准备安装...", 1);

            InstallLog("获取文件...", 5);
            // Both paths are relative to the installer's base directory. Data.zip is extracted
            // into a sibling Data folder, which the final step deletes.
            string zipPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"Data.zip");
            string unZipPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

            if (File.Exists(zipPath))
            {
                try
                {
                    InstallLog("读取资源文件...", 10);

                    InstallLog("解压缩资源文件...", 15);

                    // Extraction failures are caught here and lead straight to RollBack. At this
                    // point _installed is still empty, so RollBack only drops tables that exist.
                    ZipHelper.UnZipFile(zipPath, unZipPath, "");
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        MsgInfo.Error("解压资源文件失败！");
                        RollBack();
                    }));
                    return;
                }
            }
            else
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    MsgInfo.Error("安装包资源文件Data.zip丢失，安装无法继续进行，请检查安装包完整性！");
                    RollBack();
                }));
                return;
            }

            try
            {
                // InstallType "0" means a new site in a chosen directory, and any other value
                // means files are placed into an existing site. The same test later decides
                // whether Web.config is copied and whether an IIS site is created.
                string text = "复制文件到" + (InstallConfig.Current.InstallType == "0" ? "指定目录" : "挂靠网站") + "...";

                InstallLog(text, 30);

                // When InstallType is "0", the third argument is true, so the top-level Web.config
                // is copied as well. Subfolders always recurse with false, and WebLibrary.dll is
                // never copied.
                CopyDir(unZipPath, InstallConfig.Current.WebSite.PhysicalPath, InstallConfig.Current.InstallType == "0");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    MsgInfo.Error("复制资源文件出错！");
                    RollBack();
                }));
                return;
            }

            try
            {
                InstallLog("设置数据库配置信息...", 50);
                // SaveConfig must run after CopyDir, because CopyDir creates the physical path if
                // it is missing and the config file is written into it.
                SaveConfig();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    MsgInfo.Error("设置配置文件失败！");
                    RollBack();
                }));
                return;
            }

            try
            {
                InstallLog("执行脚本...", 60);
                // InitSqlScript queries the server time while it builds the list, so the database
                // must already be reachable here. Its failures are caught by this same handler.
                List<string> scriptList = InitSqlScript();
                // The base tables are committed in their own transaction before the product script
                // runs. If the second batch fails, the first stays committed, and RollBack's DROP
                // scripts remove those tables.
                ExceSql(scriptList);

                string scriptFileName = string.Empty;
                // Only the products XSK3 and HSK9 use xsk3.sql; every other ProductName uses
                // stt8.sql. Both files are looked up in the script folder under the base
                // directory.
                if (InstallConfig.Current.ProductName == "XSK3" || InstallConfig.Current.ProductName == "HSK9")
                {
                    scriptFileName =  "xsk3.sql";
                }
                else
                {
                    scriptFileName = "stt8.sql";
                }

                string scriptPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "script"), scriptFileName);
                if (!File.Exists(scriptPath))
                {
                    // A missing script file is thrown as an exception so it goes through the same
                    // catch, error box and RollBack as a failed SQL statement.
                    throw new Exception("脚本不存在，请检查安装包完整性！");
                }

                scriptList = XSKProcScript.InitProcScript(scriptPath);

                // The statements returned by XSKProcScript.InitProcScript run in one transaction
                // through ExceSql, so a failing statement undoes the whole product batch.
                ExceSql(scriptList);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    MsgInfo.Error("执行脚本失败！");
                    RollBack();
                }));
                return;
            }

            if (InstallConfig.Current.InstallType == "0")
            {
                try
                {
                    InstallLog("开始新建站点...", 70);
                    // The site is created only for InstallType "0". The attach mode only logs a
                    // step at the same progress value. RollBack does not remove a site created
                    // here.
                    IISHelper.CreateWebSite(InstallConfig.Current.WebSite.WebSiteName, InstallConfig.Current.WebSite.PhysicalPath
                        , InstallConfig.Current.WebSite.ServerAddress, true);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        MsgInfo.Error("创建站点失败！");
                        RollBack();
                    }));
                    return;
                }
            }
            else
            {
                InstallLog("生成站点目录...", 70);
            }

            try
            {
                InstallLog("创建快捷方式...", 80);
                string targetPath = Path.Combine(InstallConfig.Current.WebSite.PhysicalPath,"Login.html");
                string shortcutUrl = string.Format("http://{0}/{1}", InstallConfig.Current.WebSite.ServerAddress.Replace("*", "localhost"),"Login.html");
                ShortcutHelper.CreateInternetShortcutOnDeshtop("投屏管理" + InstallConfig.Current.WebSite.WebSiteName, shortcutUrl, InstallConfig.Current.WebSite.PhysicalPath);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    MsgInfo.Error("创建快捷方式失败！");
                    RollBack();
                }));
                return;
            }

            try
            {

                InstallLog("删除资源解压文件...", 90);

                if (Directory.Exists(unZipPath))
                {
                    // Removing the extracted copy is the only step whose failure is just logged.
                    // The install is already complete, so no rollback happens and success is still
                    // reported.
                    Directory.Delete(unZipPath, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            InstallLog("完成安装...", 100);
            // Enabling the Close button here is the only path that enables it. After a failure,
            // RollBack ends the application instead.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                btnNext.Enabled = true;
                
                MsgInfo.Information("安装成功");
            }));
        }

        /// <summary>
        /// Files and folders created by this install, in order, for RollBack.
        /// </summary>
        private List<string> _installed = new List<string>();

        /// <summary>
        /// Is called from inside a BeginInvoke callback and posts again, so all its work, including
        /// the Sleep calls, runs on the UI thread.
        /// </summary>
        private void RollBack()
        {
            this.BeginInvoke(new MethodInvoker(() =>
            {
                txtInfo.Text += "安装失败，正在回滚！\r\n";

                // Counts the bar down from its current value to zero, one step every 100 ms. For
                // example, a failure at 60 gives about six seconds of animation before any cleanup
                // starts.
                for (int i = pbInstall.Value; i >= 0; i--)
                {
                    pbInstall.Value = i;
                    Thread.Sleep(100);
                }

                // Files and folders that this install created are removed,
                // then the four screen tables are dropped; any created site remains.
                for (int i = _installed.Count - 1; i >= 0; i--)
                {
                    // Walking the list backwards deletes files before the folders that hold them.
                    // A folder is removed only when it is empty, so a folder that still holds
                    // content not recorded in _installed is left in place.
                    if (File.Exists(_installed[i]))
                        File.Delete(_installed[i]);
                    else if (Directory.Exists(_installed[i]) && Directory.GetFileSystemEntries(_installed[i]).Length == 0)
                        Directory.Delete(_installed[i]);
                }
                // The DROP scripts run even when the failure came before any SQL was executed.
                // Each one is guarded by IF EXISTS, and errors here are only logged, so the exit
                // still happens.
                List<string> scriptList = RollBackSqlScript();
                try
                {
                    ExceSql(scriptList);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }

                MsgInfo.Information("回滚成功。程序即将关闭！请检查后重新安装！");
                Thread.Sleep(200);
                Application.Exit();
            }));
        }

        #region config
        /// <summary>
        /// 保存配置文件
        /// </summary>
        private void SaveConfig()
        {
            // The file goes in the site's physical path, next to the copied web files. Save
            // overwrites any existing file of this name.
            string configPath = Path.Combine(InstallConfig.Current.WebSite.PhysicalPath, "JALVINO.Screen.config");

            XmlDocument xmlDocument = new XmlDocument();
            XmlElement root = xmlDocument.CreateElement("Configuration");
            XmlElement dbAddress = xmlDocument.CreateElement("DbAddress");
            XmlElement dbName = xmlDocument.CreateElement("DbName");
            XmlElement loginName = xmlDocument.CreateElement("LoginName");
            XmlElement passWord = xmlDocument.CreateElement("Password");
            XmlElement productName = xmlDocument.CreateElement("ProductName");
            XmlElement weburl = xmlDocument.CreateElement("Weburl");

            dbAddress.InnerText = InstallConfig.Current.DbInfo.DbAddress;
            dbName.InnerText = InstallConfig.Current.DbInfo.DbName;
            loginName.InnerText = InstallConfig.Current.DbInfo.LoginName;
            // Only the password goes through SIEncrypt.DESEncrypt. The address, database name,
            // login, product name and Weburl are written as plain element text.
            passWord.InnerText = SIEncrypt.DESEncrypt(InstallConfig.Current.DbInfo.Password);
            productName.InnerText = InstallConfig.Current.ProductName;
            weburl.InnerText = InstallConfig.Current.DbInfo.Weburl;

            root.AppendChild(dbAddress);
            root.AppendChild(dbName);
            root.AppendChild(loginName);
            root.AppendChild(passWord);
            root.AppendChild(productName);
            root.AppendChild(weburl);

            xmlDocument.AppendChild(root);
            // The path is recorded only when the file did not exist before. RollBack therefore
            // never deletes a config file that was already there, though Save below still replaces
            // its content.
            if (!File.Exists(configPath))
                _installed.Add(configPath);
            xmlDocument.Save(configPath);

            Logger.Info("配置文件保存成功");
        }

        /// <summary>
        /// 更新配置文件
        /// </summary>
        private void UpdateConfig()
        {
            string webPath = Path.Combine(InstallConfig.Current.WebSite.PhysicalPath, "Web.config");
            if (File.Exists(webPath))
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(webPath);

                XmlElement element = xmlDocument.DocumentElement;

                var connectionStrings = element.GetElementsByTagName("connectionStrings");
                if (connectionStrings.Count == 1)
                {
                    // Nodes such as comments have no Attributes collection, so the null checks
                    // keep them from matching. Only an add entry named ScreenConnectionStr counts.
                    var connection = connectionStrings[0].ChildNodes.Cast<XmlNode>().ToList().Where(a => a.Attributes!=null && a.Attributes["name"] != null && a.Attributes["name"].Value == "ScreenConnectionStr").FirstOrDefault();
                    if (connection == null)
                    {
                        XmlElement dbConnection = xmlDocument.CreateElement("add");
                        XmlAttribute nameAttribute = xmlDocument.CreateAttribute("name");
                        nameAttribute.Value = "ScreenConnectionStr";
                        dbConnection.Attributes.Append(nameAttribute);
                        XmlAttribute connectionAttribute = xmlDocument.CreateAttribute("connectionString");
                        connectionAttribute.Value = "Data Source="+InstallConfig.Current.DbInfo.DbAddress+";Initial Catalog="+InstallConfig.Current.DbInfo.DbName+";User ID="+InstallConfig.Current.DbInfo.LoginName+";Password="+InstallConfig.Current.DbInfo.Password+";";
                        dbConnection.Attributes.Append(connectionAttribute);
                        XmlAttribute nameProvider = xmlDocument.CreateAttribute("providerName");
                        nameProvider.Value = "System.Data.SqlClient";
                        dbConnection.Attributes.Append(nameProvider);
                        connectionStrings[0].AppendChild(dbConnection);
                    }
                    else
                    {
                        // An existing entry keeps its other attributes. Only connectionString is
                        // rewritten, with the password in plain text, unlike
                        // JALVINO.Screen.config.
                        connection.Attributes["connectionString"].Value = "Data Source=" + InstallConfig.Current.DbInfo.DbAddress + ";Initial Catalog=" + InstallConfig.Current.DbInfo.DbName + ";User ID=" + InstallConfig.Current.DbInfo.LoginName + ";Password=" + InstallConfig.Current.DbInfo.Password + ";";
                    }
                }

                xmlDocument.Save(webPath);
            }
        }
        #endregion

        #region sql

        /// <summary>
        /// Runs every statement in list order on one connection and one transaction. Any failure
        /// rolls back the whole list and rethrows the exception for the caller's catch. An empty
        /// list commits an empty transaction.
        /// </summary>
        private void ExceSql(List<string> scripts)
        {
            // Uses SQL Server authentication built from the install settings. Each call opens a
            // new connection, so separate calls never share a transaction.
            string sqlConnStr = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};",
                InstallConfig.Current.DbInfo.DbAddress, InstallConfig.Current.DbInfo.DbName, InstallConfig.Current.DbInfo.LoginName, InstallConfig.Current.DbInfo.Password);

            using (SqlConnection conn = new SqlConnection(sqlConnStr))
            {
                conn.Open();

                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    using (SqlCommand sqlCommand = new SqlCommand())
                    {
                        try
                        {
                            foreach (var s in scripts)
                            {
                                var sql = s;
                                sqlCommand.Connection = conn;
                                sqlCommand.CommandText = sql;
                                if (trans != null)
                                    sqlCommand.Transaction = trans;
                                sqlCommand.CommandType = CommandType.Text;
                                var result = sqlCommand.ExecuteNonQuery();
                                sqlCommand.Parameters.Clear();
                            }

                            trans.Commit();
                        }
                        catch
                        {
                            trans.Rollback();
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a DataTable and returns the first cell of the first row. When there are no rows it
        /// returns DBNull.Value, never null. Parameters are added only when the array is non-empty.
        /// </summary>
        private object ExcuteForSingle(string sql, SqlParameter[] parameters = null)
        {
            string sqlConnStr = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};",
                InstallConfig.Current.DbInfo.DbAddress, InstallConfig.Current.DbInfo.DbName, InstallConfig.Current.DbInfo.LoginName, InstallConfig.Current.DbInfo.Password);

            using (SqlConnection conn = new SqlConnection(sqlConnStr))
            {
                conn.Open();

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    if (parameters != null && parameters.Length > 0)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }

                    SqlDataAdapter adapteer = new SqlDataAdapter(cmd);
                    DataTable table = new DataTable();
                    adapteer.Fill(table);

                    if (table != null && table.Rows.Count > 0)
                    {
                        return table.Rows[0][0];
                    }

                    return DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Drops the four screen tables, each only if it exists as a user table. This makes the
        /// list safe to run at any stage of a failed install.
        /// </summary>
        public List<string> RollBackSqlScript()
        {
            List<string> stringList = new List<string>();

            stringList.Add(@" IF EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_screen_advertising_info') AND  TYPE = 'U') BEGIN 
                        DROP TABLE [dbo].[t_screen_advertising_info]
                    END");

            stringList.Add(@" IF EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_screen_info') AND  TYPE = 'U') BEGIN 
                        DROP TABLE [dbo].[t_screen_info]
                    END");

            stringList.Add(@" IF EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_screen_parameter') AND  TYPE = 'U') BEGIN 
                        DROP TABLE [dbo].[t_screen_parameter]
                    END");

            stringList.Add(@" IF EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_screen_dish_out') AND  TYPE = 'U') BEGIN 
                        DROP TABLE [dbo].[t_screen_dish_out]
                    END");
            return stringList;
        }

        /// <summary>
        /// Builds the statements that create t_screen_parameter and seed its initialize_date row.
        /// Both are guarded by NOT EXISTS, so running it again keeps the existing table and the
        /// first stored date.
        /// </summary>
        public List<string> InitSqlScript()
        {
            List<string> stringList = new List<string>();

            stringList.Add(@" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_screen_parameter') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[t_screen_parameter](
                         [vch_parameter] [varchar](100) NOT NULL,
                         [vch_value] [varchar](60) NULL,
                         [vch_explain] [varchar](40) NULL,
                         CONSTRAINT [PK_t_screen_parameter] PRIMARY KEY CLUSTERED 
                        (
                         [vch_parameter] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END");

            // The date comes from the database server's getdate(), not the local clock, and is
            // encoded with CryptionHelper.DateEncryption before it is formatted into the INSERT.
            object obj = ExcuteForSingle("select getdate()");

            stringList.Add(string.Format(@" IF NOT EXISTS (select 1 from [t_screen_parameter] where [vch_parameter] = 'initialize_date') BEGIN 
                         INSERT INTO [t_screen_parameter]
                           ([vch_parameter]
                           ,[vch_value]
                           ,[vch_explain])
                     VALUES
                           ('initialize_date'
                           ,'{0}'
                           ,'首次登陆系统初始化时间')
                        END", JALVINO.Tool.Common.CryptionHelper.DateEncryption(Convert.ToDateTime(obj))));

            return stringList;
        }

        /// <summary>
        /// DateEncryption draws its output characters from this string. After duplicates are
        /// removed, it must still contain at least eleven characters.
        /// </summary>
        private static string dateKey = "DATE_KEY_PLACEHOLDER";

        /// <summary>
        /// Splits dateKey into one-character strings and removes duplicates. The list position of
        /// each character is what DateEncryption indexes.
        /// </summary>
        private static List<string> ParsingKey()
        {
            List<string> keyList = new List<string>();

            for (int i = 0; i < dateKey.Length; i++)
            {
                keyList.Add(dateKey.Substring(i, 1));
            }


            return keyList.Distinct().ToList<string>();
        }

        /// <summary>
        /// Formats the date as yyyy-MM-dd and maps each of its 10 characters to one key character,
        /// giving a 10-character result. A digit d picks keyList[d] and a hyphen picks keyList[10].
        /// For example, the digit 7 picks keyList[7]. With fewer than eleven distinct key
        /// characters, the indexing throws ArgumentOutOfRangeException.
        /// </summary>
        public static string DateEncryption(DateTime dt)
        {
            List<string> keyList = ParsingKey();

            string dtStr = dt.ToString("yyyy-MM-dd");

            List<string> translateList = new List<string>();

            for (int i = 0; i < dtStr.Length; i++)
            {
                translateList.Add(dtStr.Substring(i, 1));
            }

            int index = 0;

            string result = string.Empty;

            for (int i = 0; i < translateList.Count; i++)
            {
                if (translateList[i] == "-")
                {
                    index = 10;
                }
                else
                {
                    index = Convert.ToInt32(translateList[i]);
                }

                result += keyList[index];
            }

            return result;
        }
        #endregion

        #region fie&folter

        /// <summary>
        /// Writes the step to the log at once, then posts the UI update. The loop moves the bar up
        /// to val, and when val is below the current value the loop does not run, so the bar never
        /// goes backwards. The 200 ms sleep runs on the worker thread so each step stays visible.
        /// </summary>
        private void InstallLog(string msg, int val)
        {
            Logger.Info(msg);
            this.BeginInvoke(new MethodInvoker(() =>
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    txtInfo.Text = txtInfo.Text + msg + "\r\n";
                }

                for (int j = pbInstall.Value; j <= val; j++)
                {
                    pbInstall.Value = j;
                }
            }));
            Thread.Sleep(200);
        }

        /// <summary>
        /// Recursively copies oldPath into newPath, overwriting existing files. Only paths that did
        /// not exist before are added to _installed, with folders recorded before their contents,
        /// so RollBack's reverse walk removes files first.
        /// </summary>
        private void CopyDir(string oldPath, string newPath,bool copyConfig = false)
        {
            if (!Directory.Exists(newPath))
            {
                Directory.CreateDirectory(newPath);
                _installed.Add(newPath);
            }

            DirectoryInfo di = new DirectoryInfo(oldPath);

            DirectoryInfo[] dirs = di.GetDirectories();

            if (dirs.Length > 0)
            {
                foreach (DirectoryInfo d in dirs)
                {
                    string t1 = Path.Combine(newPath, d.Name);
                    // Subfolders always pass false, so only a top-level Web.config can be copied.
                    CopyDir(d.FullName, t1, false);
                }
            }

            FileInfo[] fis = di.GetFiles();


            if (fis.Length > 0)
            {
                foreach (FileInfo fi in fis)
                {
                    string t1 = Path.Combine(newPath, fi.Name);
                    if (!copyConfig && fi.Name == "Web.config")
                    {
                        continue;
                    }

                    if (fi.Name == "WebLibrary.dll")
                    {
                        continue;
                    }

                    // An existing target is overwritten but not recorded, so a failed install
                    // leaves it in place rather than deleting it.
                    if (!File.Exists(t1))
                        _installed.Add(t1);
                    fi.CopyTo(t1, true);
                }
            }
        }
        #endregion
        /// <summary>
        /// This button is enabled only after a successful install. Clicking it closes the
        /// application.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
