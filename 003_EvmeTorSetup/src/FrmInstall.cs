/*
 * Runs the selected install steps on a background thread while FrmProgress shows progress. The
 * steps are: create the database and run script\db.sql, unpack Data.zip into a new IIS site with
 * its connection string and port set, and register the license Windows service. The worker thread
 * starts only after the progress window is shown. The log box and the final button state are
 * updated through BeginInvoke. _installed becomes true only when every selected step finishes, and
 * Finish then either opens FrmSetupInfo or exits the application.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;

namespace EvmeTor.Setup
{
    /// <summary>
    /// 安装执行：按所选模式依次安装数据库（script\db.sql）、产品站点（Data.zip）、授权服务，安装包文件在本程序旁；
    /// 任一步失败即结束安装；全部成功且 showSetupInfo 为 true 时显示安装信息
    /// </summary>
    public class FrmInstall : FrmBase
    {
        private const string LicenseServiceName = "EVMETORLicenseService";
        /// <summary>
        /// Decides whether Finish opens FrmSetupInfo after a successful install.
        /// </summary>
        private bool _showSetupInfo;
        /// <summary>
        /// Written by the worker thread, then read in the BeginInvoke callback and in
        /// btnNext_Click.
        /// </summary>
        private bool _installed;
        private FrmProgress _progress;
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
            Load += (s, e) =>
            {
                _progress = new FrmProgress(this).start(100);
                // Starting the thread on Shown makes sure the progress window is up before Log
                // reports to it.
                _progress.Shown += (ps, pe) => new Thread(Install).Start();
                _progress.showEx();
            };
        }

        private void Install()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                if (SetupConfig.IsInstallDB)
                {
                    Log("查找SQL Server安装位置...");
                    SISqlServer.GetPathFromReg();
                    Log("数据目录：" + SISqlServer.SqlDBPath + "，" + SISqlServer.GetServerVersion(true));
                    Log("创建数据库" + SetupConfig.DBName + "...");
                    // Creates the database only when db_id finds none, putting the data and log
                    // files in SQL Server's data folder; for example, name Shop and path D:\Data
                    // give D:\Data\Shop.mdf and D:\Data\Shop_log.ldf, and quotename quotes each
                    // value inside the dynamic statement.
                    SIDBHelper.GetSingle("if db_id(@name) is null begin declare @f nvarchar(520) = @path + N'\\' + @name; " +
                        "exec(N'create database ' + quotename(@name) + N' on (name = ' + quotename(@name, '''') + N', filename = ' + quotename(@f + N'.mdf', '''') + " +
                        "N') log on (name = ' + quotename(@name + N'_log', '''') + N', filename = ' + quotename(@f + N'_log.ldf', '''') + N')') end",
                        new SqlParameter("@name", SetupConfig.DBName), new SqlParameter("@path", SISqlServer.SqlDBPath));
                    Log("执行脚本script\\db.sql...");
                    // The connection's catalog switches only after the create step, because the
                    // new database has to exist before anything can connect to it.
                    SIDBHelper.DataBaseName = SetupConfig.DBName;
                    // The script is read with the system ANSI code page and split on lines holding
                    // only GO in any case, because GO separates batches and is not T-SQL; blank
                    // batches are skipped.
                    foreach (string sql in Regex.Split(File.ReadAllText(Path.Combine(dir, "script", "db.sql"), Encoding.Default), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                        if (sql.Trim() != "")
                            SIDBHelper.GetSingle(sql);
                }
                if (SetupConfig.IsInstallProduct)
                {
                    // 同时装数据库时向导未取端口，站点名同 FrmWelcome 加端口后缀
                    if (SetupConfig.ServicesID == 0)
                    {
                        // For example, if 8081 is in use and 8082 is free, the port becomes 8082
                        // and ProductGuid becomes EvmeTor.Setup.{8082}.
                        SetupConfig.ServicesID = SetupConfig.GetInstallWebPort();
                        SetupConfig.ProductGuid = SetupConfig.ProductGuid + ".{" + SetupConfig.ServicesID + "}";
                    }
                    string site = Path.Combine(dir, SetupConfig.ProductGuid);
                    // The same connection string goes into Web.config and into SaoMaSettings.json.
                    string connStr = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};", SISqlServer.ServerName, SetupConfig.DBName, SISqlServer.SAUser, SISqlServer.SAPassword);
                    Log("解压Data.zip到" + site + "...");
                    new FastZip().ExtractZip(Path.Combine(dir, "Data.zip"), site, null);
                    Log("设置Web.config（连接串、端口）...");
                    var xml = new SIXmlHelper(XmlType.WebConfig, site);
                    // Every connectionStrings/add entry is pointed at the new database, whatever
                    // its name.
                    foreach (XmlNode node in xml.XMLDoc.SelectNodes("/configuration/connectionStrings/add"))
                        xml.ModifyWebConfigConnectionString(node.Attributes["name"].Value, connStr);
                    xml.ModifyWebConfigAuthentication(SetupConfig.ServicesID.ToString());
                    xml.Save();
                    string saoMaFile = Path.Combine(site, "SaoMaSettings.json");
                    // The JSON settings file is optional; when present, it is rewritten with the
                    // connection string and with the port as RemotePort.
                    if (File.Exists(saoMaFile))
                    {
                        var saoMa = JsonConvert.DeserializeObject<SaoMaSettingsDatabaseInfo>(File.ReadAllText(saoMaFile));
                        saoMa.ConnectionString = connStr;
                        saoMa.RemotePort = SetupConfig.ServicesID.ToString();
                        File.WriteAllText(saoMaFile, JsonConvert.SerializeObject(saoMa));
                    }
                    Log("创建站点" + SetupConfig.ProductGuid + "（端口" + SetupConfig.ServicesID + "）及应用程序池...");
                    // The site, the pool and the assignment all use ProductGuid as their name, so
                    // the pool is created before it is assigned.
                    SIIisHelper.CreateNewIISWebServer(SetupConfig.ProductGuid, site, SetupConfig.ServicesID);
                    SIIisHelper.CreateAppPool(SetupConfig.ProductGuid);
                    using (var root = SIIisHelper.GetWebSiteInfo(SetupConfig.ProductGuid))
                        SIIisHelper.AssignAppPool(root, SetupConfig.ProductGuid);
                    SIIisHelper.StartIIS();
                }
                if (SetupConfig.IsInstallLicenseService)
                {
                    Log("安装授权服务...");
                    SIWinService.InstallService(new Hashtable(), Path.Combine(dir, LicenseServiceName + ".exe"), LicenseServiceName);
                }
                // Set as the last step inside the try, so an exception in any earlier step leaves
                // it false and skips the steps after it.
                _installed = true;
                Log("安装完成");
            }
            catch (Exception ex)
            {
                SILogger.WriteLog("安装失败：" + ex);
                Log("安装失败：" + ex.Message);
            }
            // On success or failure alike, the UI thread closes out the progress window and
            // enables the Finish button.
            BeginInvoke(new MethodInvoker(() =>
            {
                if (_installed)
                    _progress.completed();
                else
                    _progress.Close();
                btnNext.Enabled = true;
            }));
        }

        private void Log(string msg)
        {
            SILogger.WriteLog(msg);
            _progress.reportInfo(msg);
            // The TextBox belongs to the UI thread, so the append is queued there with
            // BeginInvoke.
            BeginInvoke(new MethodInvoker(() => txtLog.AppendText(msg + Environment.NewLine)));
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // On failure, or when setup info is not wanted, Finish simply exits the application.
            if (!_showSetupInfo || !_installed)
            {
                Application.Exit();
                return;
            }
            Hide();
            new FrmSetupInfo().ShowDialog();
        }
    }
}
