/*
 * Manages local IIS for an installer: it detects IIS and its major version, creates and deletes
 * sites, virtual directories and application pools, and stops or starts the web service. Most
 * operations branch on GetIISVersion. At 7 or higher they use Microsoft.Web.Administration's
 * ServerManager, and otherwise the ADSI metabase through DirectoryEntry. Site creation, site
 * removal and the pool methods use only the metabase. In the metabase, sites are matched by
 * ServerComment, and the GetWebSiteInfo overloads supply the site list, a site's Root directory or
 * the next free site ID. Progress goes to SILogger, and failures surface either as exceptions or
 * as strings prefixed "error:" or "successful:".
 */
using System;
using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Data.SqlClient;
using System.Data;
using System.DirectoryServices;
using System.Collections;
using Microsoft.Web.Administration;
using PropertyCollection = System.Data.PropertyCollection;
using Application = Microsoft.Web.Administration.Application;
namespace EvmeTor.Setup
{
    /// <summary>
    /// All members are static, and the only shared state is the iisDE entry below.
    /// </summary>
    public class SIIisHelper
    {
        /// <summary>
        /// Root of the local W3SVC metabase tree, created once and reused by the GetWebSiteInfo
        /// overloads and CreateNewIISWebServer. Other methods open their own entries to the same
        /// path.
        /// </summary>
        private static DirectoryEntry iisDE = new DirectoryEntry("IIS://localhost/W3SVC");
        /// <summary>
        /// IIS是否已经安装
        /// </summary>
        public static bool IsIISSetup
        {
            get
            {
                // Registry.GetValue returns null when the key is absent and the default "0" when
                // only the value is missing, so both read as not installed.
                object objOCEN = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Setup\Oc Manager\Subcomponents", "iis_inetmgr", "0");
                if (objOCEN == null)
                {
                    return false;
                }
                else
                {
                    // Only the exact text "1" counts as installed.
                    if (objOCEN.ToString().Equals("1"))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        public static int GetIISVersion()
        {
            // The (int) cast expects a DWORD value. If the key is absent, OpenSubKey returns null
            // and this line throws. Callers compare the result with 7 to choose between
            // ServerManager and the metabase.
            return (int)Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\W3SVC\Parameters").GetValue("MajorVersion");
        }
        /// <summary>
        /// get all the web servers on local machine
        /// </summary>
        public static Hashtable GetLocationIIsWebServers()
        {
            // Keys are each site's ServerComment and values its metabase node name, so two sites
            // with the same comment make the Add inside GetWebSiteInfo throw.
            Hashtable webServer = new Hashtable();
            GetWebSiteInfo(ref webServer);
            return webServer;
        }
        /// <summary>
        /// create a new website on local machine
        /// </summary>
        public static void CreateNewIISWebServer(string webServerName, string path, int port)
        {

            // The new ID is one above the highest existing site ID. For example, sites 1, 2 and 5
            // give 6. A site already bound to this port makes this throw, so no site is created.
            int newIISWebServerID = GetWebSiteInfo(port);
            SILogger.WriteLog("查找网站是否存在返回ID偷值" + newIISWebServerID.ToString());
            // Creates the site node under W3SVC with the computed ID. The properties below are set
            // with Put and written by SetInfo before Root is added beneath it.
            using (DirectoryEntry iisNewIISWebServer = (DirectoryEntry)iisDE.Invoke("Create", new object[] { "IIsWebServer", newIISWebServerID }))
            {
                SILogger.WriteLog("创建新实例成功：" + newIISWebServerID.ToString());
                iisNewIISWebServer.Invoke("Put", new object[] { "ServerComment", webServerName });
                iisNewIISWebServer.Invoke("Put", new object[] { "KeyType", "IIsWebServer" });
                // The binding has empty address and host parts around the port, so port 8080 gives
                // ":8080:", the exact text GetWebSiteInfo(int) compares against.
                iisNewIISWebServer.Invoke("Put", new object[] { "ServerBindings", ":" + port.ToString() + ":" });
                iisNewIISWebServer.Invoke("Put", new object[] { "ServerState", 2 });
                iisNewIISWebServer.Invoke("Put", new object[] { "FrontPageWeb", 1 });
                iisNewIISWebServer.Invoke("Put", new object[] { "DefaultDoc", "Default.aspx" });
                iisNewIISWebServer.Invoke("Put", new object[] { "ServerAutoStart", 1 });
                iisNewIISWebServer.Invoke("Put", new object[] { "ServerSize", 1 });
                iisNewIISWebServer.Invoke("SetInfo", new object[] { });
                // Root is the site's home directory, and GetWebSiteInfo(string) later finds it by
                // this name and class.
                using (DirectoryEntry iisNewRoot = iisNewIISWebServer.Children.Add("Root", "IISWebVirtualDir"))
                {
                    iisNewRoot.Properties["AppIsolated"][0] = 2;
                    iisNewRoot.Properties["Path"][0] = path;
                    iisNewRoot.Properties["AccessFlags"][0] = 513;
                    iisNewRoot.Properties["FrontPageWeb"][0] = 1;
                    iisNewRoot.Properties["AppFriendlyName"][0] = webServerName;
                    // AppCreate turns Root into an application once its properties are set. Root
                    // is committed before the site entry.
                    iisNewRoot.Invoke("AppCreate", new object[] { true });
                    iisNewRoot.CommitChanges();
                }
                iisNewIISWebServer.CommitChanges();
            }

        }

        /// <summary>
        /// Deletes the web site.
        /// </summary>
        /// <param name="WebSiteName">
        /// WebSiteName
        /// </param>
        /// <returns>
        /// the result
        /// </returns>
        public static string DelWebSite(string WebSiteName)
        {
            try
            {
                // The whole web service is stopped first. It is started again on every return
                // path below.
                StopIIS();
                // The existence check goes through IsWebsiteExist, which uses ServerManager on IIS
                // 7 or later, while the removal below always uses the metabase.
                if (!IsWebsiteExist(WebSiteName))
                {
                    StartIIS();
                    return "error:该站点不存在.";
                }

                // Returns -1 when no binding or comment matches. Find then throws, and the inner
                // catch reports the site as missing.
                int n = GetWebSiteID("localhost", WebSiteName);

                DirectoryEntry objSites = new DirectoryEntry("IIS://localhost/W3SVC");
                try
                {
                    DirectoryEntry oSite;
                    objSites.RefreshCache();
                    oSite = objSites.Children.Find(n.ToString(), "IIsWebServer");
                    // Removing the site node drops its whole subtree, Root included, once
                    // CommitChanges runs.
                    objSites.Children.Remove(oSite);
                    objSites.CommitChanges();
                    objSites.Close();

                    StartIIS();
                    return "successful:删除站点" + WebSiteName + "成功!";
                }
                catch (Exception)
                {
                    StartIIS();
                    return "error:该站点不存在.";
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including one from StopIIS or the existence check, still
                // restarts the service and appends the exception message after the "error:" text.
                StartIIS();
                return "error:删除站点失败." + ex.Message;
            }

        }

        public static void CreateNewVirtualDir(string website, string virDirName, string pathToRoot,string poolFrameworkVer,PropertyCollection properties)
        {
            try
            {
                // With DBName "Shop" and virDirName "api" the pool is "Shop_api". A blank DBName
                // leaves just "api".
                string appPoolName = string.Format("{0}_{1}", SetupConfig.DBName, virDirName);
                if (string.IsNullOrWhiteSpace(SetupConfig.DBName))
                {
                    appPoolName = virDirName;
                }
                if (GetIISVersion() >= 7)
                {
                    var iisManager = new ServerManager();
                    // Adds an application at "/virDirName" backed by pathToRoot, then reads it
                    // back by the same path.
                    iisManager.Sites[website].Applications.Add("/" + virDirName, pathToRoot); 
                    Application app = iisManager.Sites[website].Applications["/" + virDirName]; 

                    // An existing pool is reused. Otherwise it is added and fetched again, so the
                    // settings below apply to the new element.
                    var pool = iisManager.ApplicationPools[appPoolName];
                    if (pool == null)
                    {
                        iisManager.ApplicationPools.Add(appPoolName);
                        pool = iisManager.ApplicationPools[appPoolName];
                    }
                    pool.Name = appPoolName;
                    pool.ManagedRuntimeVersion = poolFrameworkVer;
                    pool.ManagedPipelineMode = ManagedPipelineMode.Integrated;
                    pool.ProcessModel.IdentityType = ProcessModelIdentityType.LocalSystem;
                    pool.Enable32BitAppOnWin64 = true;
                    app.ApplicationPoolName = appPoolName;
                    // Nothing is written until CommitChanges. Recycle runs only after it, so the
                    // pool restarts with the new settings.
                    iisManager.CommitChanges();
                    pool.Recycle();
                }
                else
                {

                    //判断是否存在
                    if (GetVirtualDir(website, virDirName))
                    {
                        // Unlike the ServerManager branch, the metabase branch refuses a directory
                        // that already exists.
                        throw new System.Exception("虚拟目录已存在");
                    }
                    // GetWebSiteInfo returns the site's Root directory, so the new directory goes
                    // beneath Root. For an unknown site it returns null and Children then throws.
                    using (DirectoryEntry mVDE = GetWebSiteInfo(website))
                    {

                        // CreateAppPool drops its own errors, so a failed pool creation does not
                        // stop the steps below.
                        CreateAppPool(appPoolName);
                        //创建虚拟目录

                        using (DirectoryEntry newVDE = mVDE.Children.Add(virDirName, "IIsWebVirtualDir"))
                        {
                            // The new entry and Root are committed before properties are set, so
                            // the node exists when UpdateVDirInfo and AppCreate run.
                            newVDE.CommitChanges();
                            mVDE.CommitChanges();
                            // properties must hold every key UpdateVDirInfo reads, with the types
                            // GetDefaultVirtualDirSetting stores.
                            UpdateVDirInfo(newVDE, ref properties);
                            newVDE.Invoke("AppCreate", new object[] { true });
                            newVDE.CommitChanges(); //写入配置
                            mVDE.CommitChanges();
                            // The pool is bound only after AppCreate and both commits.
                            AssignAppPool(newVDE, appPoolName);
                            SetAspnetVersion(newVDE); //有些低版本的IIS在创建虚拟目录时需要设置ASPNET版本
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// 创建应用程序池
        /// </summary>
        /// <param name="AppPoolName"></param>
        public static void CreateAppPool(string AppPoolName)
        {
            try
            {
                //创建一个应用程序池
                DirectoryEntry appPools = new DirectoryEntry("IIS://localhost/W3SVC/AppPools");
                bool isExit = false;
                // Names are compared with case-sensitive ==, unlike the case-insensitive match in
                // DelAppPool.
                foreach (DirectoryEntry tmpAppPool in appPools.Children)
                {
                    if (tmpAppPool.Name == AppPoolName)
                    {
                        isExit = true;
                    }
                }

                if (!isExit)
                {
                    // The pool is created only when no child has this exact name, so repeated
                    // calls with one name create it once.
                    DirectoryEntry newpool = appPools.Children.Add(AppPoolName, @"IIsApplicationPool");

                    newpool.Properties["AppPoolIdentityType"][0] = 0;//设置为LocalSystem权限
                    newpool.Properties["ManagedPipelineMode"][0] = ManagedPipelineMode.Integrated;
                    newpool.Properties["ManagedRuntimeVersion"][0] = "v4.0";
                    // Enable32BitAppOnWin64 is set only on a 64-bit OS, and otherwise keeps its
                    // default.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        newpool.Properties["Enable32BitAppOnWin64"][0] = true;// 允许在64位操作系统上执行32位应用程序池
                    }
                    newpool.Properties["IdleTimeout"][0] = "0";//取消空闲时间

                    // This commit is the only write. Any exception in the method is caught and
                    // dropped, so callers get no sign that creation failed.
                    newpool.CommitChanges();
                }
            }
            catch (Exception)
            {
            }


        }

        /// <summary>
        /// 将虚拟目录与应用程序池绑定
        /// </summary>
        /// <param name="newvdir"></param>
        /// <param name="AppPoolName"></param>
        public static void AssignAppPool(DirectoryEntry newvdir, string AppPoolName)
        {
            try
            {
                object[] param = { 0, AppPoolName, true };
                // AppCreate3 is a metabase method, and AppPoolName is the pool the application is
                // bound to.
                newvdir.Invoke("Appcreate3", param);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static void SetAspnetVersion(DirectoryEntry VDir)
        {
            try
            {
                // Runs aspnet_regiis from the v2.0.50727 framework folder with -s on the metabase
                // path of the given directory.
                ProcessStartInfo info = new ProcessStartInfo(
               System.Environment.GetEnvironmentVariable("windir")
               + @"\Microsoft.NET\Framework\v2.0.50727\aspnet_regiis.exe");
                string path = VDir.Path.Substring(VDir.Path.IndexOf("W3SVC", StringComparison.OrdinalIgnoreCase));
                info.Arguments = " -s " + path;
                //隐藏dos命令窗口 
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                info.RedirectStandardOutput = true;
                info.RedirectStandardError = true;
                Process p = new Process();
                p.StartInfo = info;
                p.Start();
                // The exit code is not read, so only a failure to start the process reaches the
                // caller through the rethrow.
                p.WaitForExit(); //等待返回否则可能产生异常
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取默认的虚拟目录属性
        /// </summary>
        /// <param name="path">物理目录的路径</param>
        /// <param name="vdir">挂载的虚拟目录名称</param>
        /// <returns></returns>
        public static PropertyCollection GetDefaultVirtualDirSetting(string path, string vdir)
        {
            // Keys are the metabase property names exactly as UpdateVDirInfo reads them. Booleans
            // and ints are stored as those types because UpdateVDirInfo unboxes them with (bool)
            // and (int) casts.
            PropertyCollection properties = new PropertyCollection();
            properties.Add("AccessRead", true);//启用读取
            properties.Add("AccessExecute", false);//启用执行
            properties.Add("AuthBasic", true);///基本身份验证
            properties.Add("AuthNTLM", true);///Windows集成身份验证
            properties.Add("ContentIndexed", true);///索引内容
            properties.Add("EnableDefaultDoc", true);///启用默认文档
            properties.Add("EnableDirBrowsing", false);///启用目录浏览
            properties.Add("AccessSSL", false);///安全通道SSL

            properties.Add("AccessScript", false);///启用脚本
            properties.Add("DefaultDoc", "Default.aspx");
            properties.Add("Path", path);
            properties.Add("AppIsolated", 2);
            properties.Add("AppFriendlyName", vdir);
            properties.Add("AccessFlags", 513);
            properties.Add("FrontPageWeb", 1);
            return properties;
        }

        /// <summary>
        /// 删除虚拟目录
        /// </summary>
        /// <param name="website"></param>
        /// <param name="virDirName"></param>
        public static void DeleteVirtualDir(string website, string virDirName)
        {
            try
            {
                if (GetIISVersion() >= 7)
                {
                    SILogger.WriteLog("--开始创建虚拟目录IIS7");
                    var iisManager = new ServerManager();
                    // A missing application comes back null and nothing is removed, so deleting an
                    // absent directory is not an error on this branch.
                    Application app = iisManager.Sites[website].Applications["/" + virDirName];
                    if (app != null)
                    {
                        iisManager.Sites[website].Applications.Remove(app);
                        iisManager.CommitChanges();
                    }
                }
                else
                {
                    SILogger.WriteLog("--开始创建虚拟目录其它");
                    // On the metabase branch, an absent directory likewise leaves the method
                    // without changes.
                    if (GetVirtualDir(website, virDirName))
                    {
                        using (DirectoryEntry mVDE = GetWebSiteInfo(website))
                        {
                            foreach (DirectoryEntry item in mVDE.Children)
                            {
                                if (item.Name == virDirName)
                                {
                                    // Delete is invoked on Root with the child's class and name.
                                    // The name match above is case-sensitive.
                                    mVDE.Invoke("Delete", new String[] { item.SchemaClassName, virDirName });
                                    mVDE.CommitChanges();

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// 更新虚拟目录信息（要在appcreate调用之前调用，因为appcreate会向配置文件写信息）
        /// </summary>
        /// <param name="newDE"></param>
        /// <param name="properties"></param>
        private static void UpdateVDirInfo(DirectoryEntry newDE, ref PropertyCollection properties)
        {
            // Each key must be present with the cast type. A missing key gives null, which makes
            // the (bool) or (int) unboxing throw, and a value of another type throws
            // InvalidCastException. Nothing is committed here, so the caller must commit
            // afterwards.
            newDE.Properties["AccessRead"][0] = (bool)properties["AccessRead"];
            newDE.Properties["AccessExecute"][0] = (bool)properties["AccessExecute"];
            newDE.Properties["AuthBasic"][0] = (bool)properties["AuthBasic"];
            newDE.Properties["AuthNTLM"][0] = (bool)properties["AuthNTLM"];
            newDE.Properties["ContentIndexed"][0] = (bool)properties["ContentIndexed"];
            newDE.Properties["EnableDefaultDoc"][0] = (bool)properties["EnableDefaultDoc"];
            newDE.Properties["EnableDirBrowsing"][0] = (bool)properties["EnableDirBrowsing"];
            newDE.Properties["AccessSSL"][0] = (bool)properties["AccessSSL"];
            newDE.Properties["AccessScript"][0] = (bool)properties["AccessScript"];///启用脚本
            // DefaultDoc, Path and AppFriendlyName are taken through ToString, so any non-null
            // value is accepted for them.
            newDE.Properties["DefaultDoc"][0] = properties["DefaultDoc"].ToString();
            newDE.Properties["Path"][0] = properties["Path"].ToString();
            newDE.Properties["AppIsolated"][0] = (int)properties["AppIsolated"];
            newDE.Properties["AppFriendlyName"][0] = properties["AppFriendlyName"].ToString();
            newDE.Properties["AccessFlags"][0] = (int)properties["AccessFlags"];
            newDE.Properties["FrontPageWeb"][0] = (int)properties["FrontPageWeb"];
        }

        /// <summary>
        /// 判断指定站点是否有指定的虚拟目录
        /// </summary>
        /// <param name="webSite"></param>
        /// <param name="virDirName"></param>
        /// <returns></returns>
        public static bool GetVirtualDir(string webSite, string virDirName)
        {
            bool flag = false;
            if (GetIISVersion() >= 7)
            {
                var iisManager = new ServerManager();
                // The application is looked up by "/" plus the directory name, the same path
                // CreateNewVirtualDir adds.
                Application app = iisManager.Sites[webSite].Applications["/" + virDirName];
                if (app != null)
                {
                    flag = true;
                }
            }
            else
            {
                using (DirectoryEntry mVDE = GetWebSiteInfo(webSite))
                {
                    // On the metabase branch an unknown site gives a null Root, and the result
                    // stays false.
                    if (mVDE != null)
                    {
                        // Reloads the entry's cached data before its children are scanned.
                        mVDE.RefreshCache();
                        foreach (DirectoryEntry item in mVDE.Children)
                        {
                            // The match needs both the IIsWebVirtualDir class and a case-sensitive
                            // name match, and the first match ends the scan.
                            if ((item.SchemaClassName == "IIsWebVirtualDir") && (item.Name == virDirName))
                            {
                                //已存在
                                flag = true;
                                break;
                            }
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// 获取所有的WebSite服务器
        /// </summary>
        /// <param name="webServer"></param>
        private static void GetWebSiteInfo(ref Hashtable webServer)
        {
            foreach (DirectoryEntry subDE in iisDE.Children)
            {
                if (subDE.SchemaClassName == "IIsWebServer")
                {
                    // Hashtable.Add throws on a duplicate key, so two sites with the same
                    // ServerComment stop the listing.
                    webServer.Add(subDE.Properties["ServerComment"].Value.ToString(), subDE.Name);
                }
            }
        }

        /// <summary>
        /// 获取指定WebSte节点
        /// </summary>
        /// <param name="website"></param>
        /// <returns></returns>
        public static DirectoryEntry GetWebSiteInfo(string website)
        {
            DirectoryEntry mVDE = null;
            foreach (DirectoryEntry subDE in iisDE.Children)
            {
                // The comment must match exactly, case included, and the first matching site wins.
                // When nothing matches, the method returns null.
                if ((subDE.SchemaClassName == "IIsWebServer") && (subDE.Properties["ServerComment"].Value.ToString() == website))
                {
                    mVDE = subDE.Children.Find("Root", "IIsWebVirtualDir");
                    break;

                }
            }
            return mVDE;
        }

        public static int GetWebSiteInfo(int port)
        {
            // Starts at 1, so with no existing sites the first ID handed out is 1.
            int newIISWebServerID = 1;
            int result;
            foreach (DirectoryEntry subDE in iisDE.Children)
            {
                SILogger.WriteLog("subDE.SchemaClassName:"+subDE.SchemaClassName);
                if (subDE.SchemaClassName == "IIsWebServer")
                {
                    SILogger.WriteLog("查看网站信息IIsWebServer.Name:"+subDE.Name);
                    SILogger.WriteLog("查看网站信息ServerComment:"+subDE.Properties["ServerComment"].Value.ToString());
                    
                    // Each node name is parsed as a number. A non-numeric name makes
                    // Convert.ToInt32 throw out of the method.
                    if ((result = Convert.ToInt32(subDE.Name)) >= newIISWebServerID)
                    {
                        newIISWebServerID = result + 1;
                    }
                    bool portClash = false;
                    // Only the first binding is compared, and only as the exact text ":port:". A
                    // binding with text before its first colon does not count as a clash.
                    try
                    {
                        // A matching binding throws into the catch just below, which logs the
                        // clash and passes it on to the caller.
                        if (subDE.Properties["ServerBindings"][0].ToString()==(":" + port.ToString() + ":"))
                        {
                            portClash = true;
                            throw new Exception("已经存在端口号为" + port.ToString() + "的站点。");
                        }
                    }
                    catch (Exception e)
                    {
                        // Other errors while reading a site's first binding are only logged and
                        // the scan goes on. The port clash alone is rethrown.
                        SILogger.WriteLog("查看网站信息ServerComment:" + subDE.Properties["ServerComment"].Value.ToString()+e.Message);
                        if (portClash)
                        {
                            throw;
                        }
                    }
                }
            }
            SILogger.WriteLog("查看网站信息返回值：" + newIISWebServerID.ToString());
            return newIISWebServerID;
        }
        /// <summary>
        /// 取得站点ID 
        /// </summary>
        /// <param name="serverName">服务器名称,空值或localhost表示本机</param>
        /// <param name="siteName">站点标识</param>
        /// <returns>站点ID</returns>
        private static int GetWebSiteID(string serverName, string siteName)
        {
            int id = -1;
            // siteName must equal a binding or the comment in full, ignoring case. Bindings are
            // tested before the comment.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^" + System.Text.RegularExpressions.Regex.Escape(siteName) + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // An empty server name means the local machine.
            if (serverName.Length < 1) { serverName = "localhost"; }
            DirectoryEntry de;
            de = new DirectoryEntry(string.Format("IIS://{0}/w3svc", serverName));

            string bindFind;
            foreach (DirectoryEntry item in de.Children)
            {
                if (item.SchemaClassName == "IIsWebServer")
                {
                    if (item.Properties["ServerBindings"].Value != null)
                    {
                        bindFind = item.Properties["ServerBindings"].Value.ToString();
                        // int.Parse of the node name gives the ID, and the first match ends the
                        // loop.
                        if (reg.Match(bindFind).Success) { id = int.Parse(item.Name); break; }
                    }

                    if (item.Properties["ServerComment"].Value != null)
                    {
                        bindFind = item.Properties["ServerComment"].Value.ToString();
                        if (reg.Match(bindFind).Success) { id = int.Parse(item.Name); break; }
                    }
                }
            }
            // Stays -1 when no site matches.
            return id;
        }

        //判断网站是否存在
        public static bool IsWebsiteExist(string sizeName)
        {
            try
            {
                if (GetIISVersion() >= 7)
                {
                    var iisManager = new ServerManager();
                    foreach (Site item in iisManager.Sites)
                    {
                        // On IIS 7 or later names are trimmed and compared without case, but the
                        // metabase branch below compares ServerComment exactly.
                        if (item.Name.ToLower().Equals(sizeName.Trim().ToLower()))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    //查询在IIS上是否存在
                    DirectoryEntry IISRootDirectory = new DirectoryEntry("IIS://localhost/W3SVC");
                    foreach (DirectoryEntry item in IISRootDirectory.Children)
                    {
                        if ((item.SchemaClassName == "IIsWebServer") && (item.Properties["ServerComment"][0].ToString() == sizeName))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 判断IIS是否存在网站，如果存在，并获取端口
        /// </summary>
        /// <param name="sizeName"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool IsWebsiteExist(string sizeName, out int port)
        {
            try
            {
                port = 0;
                bool isExit = false;
                int version = GetIISVersion();

                #region 新版的IIS(已经获取端口有问题)

                if (version >= 7)
                {
                    var iisManager = new ServerManager();
                    foreach (Site item in iisManager.Sites)
                    {
                        if (item.Name.ToLower().Equals(sizeName.Trim().ToLower()))
                        {
                            isExit = true;
                        }
                    }
                }

                #endregion

                #region 旧版IIS

                // The metabase scan runs on older IIS, or on IIS 7 or later only after
                // ServerManager has found the site, because the port is read only from a metabase
                // binding.
                if (version < 7 || isExit)
                {
                    //查询在IIS上是否存在
                    DirectoryEntry IISRootDirectory = new DirectoryEntry("IIS://localhost/W3SVC");
                    foreach (DirectoryEntry item in IISRootDirectory.Children)
                    {
                        if ((item.SchemaClassName == "IIsWebServer") && (item.Properties["ServerComment"][0].ToString() == sizeName))
                        {
                            isExit = true;
                            // Removing every colon turns ":8080:" into "8080", giving 8080. Any
                            // other text in the binding makes Convert.ToInt32 throw. With no
                            // break, the last matching site sets the port.
                            port = Convert.ToInt32(item.Properties["ServerBindings"][0].ToString().Replace(":", ""));
                        }
                    }
                }

                #endregion
                // On IIS 7 or later, a site found by ServerManager but not in the metabase still
                // returns true with port 0.
                return isExit;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public static void StopIIS()
        {
            // Passes the command to SIRunEXE.RunCmd. It stops the whole web service, so every site
            // goes down, not just one.
            SIRunEXE.RunCmd("net stop w3svc");

        }

        /// <summary>
        /// Starts the IIS
        /// </summary>
        public static void StartIIS()
        {
            // Passes the command to SIRunEXE.RunCmd, and DelWebSite calls it on each of its return
            // paths.
            SIRunEXE.RunCmd("net start w3svc");
        }

        /// <summary> 
        /// 删除应用程序池 
        /// </summary> 
        /// <param name="AppPoolName">应用程序池名字</param> 
        /// <returns></returns> 
        public static string DelAppPool(string AppPoolName)
        {

            try
            {
                bool flag = false;
                DirectoryEntry objApppools = new DirectoryEntry("IIS://localhost/W3SVC/AppPools");

                foreach (DirectoryEntry objChildNode in objApppools.Children)
                {

                    // The pool whose name equals AppPoolName in full, ignoring case, is deleted.
                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^" + System.Text.RegularExpressions.Regex.Escape(AppPoolName) + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (reg.Match(objChildNode.Name).Success)
                    {
                        flag = true;

                        // DeleteTree removes the pool entry with all its children. The break stops
                        // after the first match, so at most one pool is deleted.
                        objChildNode.DeleteTree();
                        break;
                    }
                }
                if (!flag)
                {
                    // No name matched, so nothing was deleted.
                    return "error:应用程序池未找到,删除失败.";
                }
                return "successful:删除应用程序池成功";


            }
            catch (Exception ex)
            {
                return "error:删除失败." + ex.Message;
            }

        }
    }
}
