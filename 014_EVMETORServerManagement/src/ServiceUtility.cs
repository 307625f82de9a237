/*
 * Checks and restarts the local services a server-management tool depends on: the SQL Server
 * instances, two fixed Windows services, IIS, and each shop's host service with its web front end.
 * It also sends SMS alerts through an HTTP gateway. Check methods write status text into
 * ManageConfig fields and return an ItemViewModel row or a bool, while Start and Repair methods
 * start stopped services and wait up to 30 seconds. State passes through static fields:
 * CheckIISService fills _listSiteInfo, which ShopRepair searches by port, and InitShopList fills
 * _ListShopView, which InitItemViewList turns into rows, so each producer has to run before its
 * reader sees anything. InitMessage loads _messagesetting from config.xml for MessagePost, which
 * logs through LogMsg into a daily, size-rotated file.
 */
using Microsoft.Win32;
using Microsoft.Web.Administration;
using EVMETOR.Middleware;
using EVMETOR.Middleware.Config;
using EVMETOR.Middleware.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Xml;
using EVMETOR.ServerManagement.Models;
using System.Windows.Forms;
using System.Net;
using System.DirectoryServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using EVMETOR.Core.Utils;
using EVMETOR.Core;

namespace EVMETOR.ServerManagement
{
    public class ServiceUtility
    {
        /// <summary>
        /// IIS site tree, replaced on each fully successful CheckIISService. ShopRepair reads it to
        /// map a shop's port to a site name, and while it is empty ShopRepair skips the site and
        /// pool repair.
        /// </summary>
        public static List<SiteInfo> _listSiteInfo = new List<SiteInfo>();

        /// <summary>
        /// One ServerManager shared by every call. ShopRepair looks up application pools and sites
        /// in it by the site name taken from _listSiteInfo.
        /// </summary>
        public static ServerManager sm = new ServerManager();

        /// <summary>
        /// SQL login placed into every shop connection string built by InitShopList, for both the
        /// registry-based and the file-based shops.
        /// </summary>
        private const string userName = "<db-user>";

        private const string password = "<db-password>";
        //bs总部程序路径，
        public static string _configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.xml");

        /// <summary>
        /// SMS settings with model defaults until InitMessage runs. MessagePost reads the gateway
        /// URL, account, recipients and signature from here.
        /// </summary>
        public static MessageSettingModel _messagesetting = new MessageSettingModel();

        /// <summary>
        /// Shops found by InitShopList. Each run replaces the whole list rather than appending, and
        /// InitItemViewList reads it.
        /// </summary>
        public static List<ShopViewModel> _ListShopView = new List<ShopViewModel>();

        /// <summary>
        /// 检验sql server数据库服务
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool CheckSqlServer(ref string msg)
        {
            // Outputs are reset first, so a failed lookup does not leave status text from an
            // earlier call.
            msg = string.Empty;

            // When no instance is listed, SqlName1 keeps this text. StartSqlServer then finds no
            // service with that name and does nothing for it.
            ManageConfig.SqlName1 = "无服务";
            ManageConfig.SqlServerStatus1 = string.Empty;
            ManageConfig.SqlServerStatus2 = string.Empty;

            string rkey = string.Format(@"Software\Microsoft\Microsoft SQL Server");

            // InstalledInstances is a multi-string value of instance names. The as-cast yields
            // null when the value is absent or is not a string array, and the next check treats
            // that as nothing installed.
            string[] instances = OperateRegistration.ReadRegistryValue(RegistryHive.LocalMachine, rkey, "InstalledInstances", "") as string[];

            if (instances == null || instances.Length == 0)
            {
                msg = string.Format("未检测到已安装的数据库实例");
                return false;
            }
            if (instances.Length < 1)
            {
                msg = string.Format("未检测到已安装的数据库实例2");
                return false;
            }

            // The last listed instance becomes the first and the one before it the second. For
            // example, {"MSSQLSERVER","SQLEXPRESS"} gives SqlName1 = SQLEXPRESS and SqlName2 =
            // MSSQLSERVER. With three or more instances only the last two are checked.
            ManageConfig.SqlName1 = instances[instances.Length - 1];
            if (instances.Length > 1)
            {
                ManageConfig.SqlName2 = instances[instances.Length - 2];
            }

            // A default instance's service carries its bare name, while named instances use the
            // MSSQL$ prefix, so SQLEXPRESS matches MSSQL$SQLEXPRESS. If neither name is found, the
            // status stays the empty string.
            ServiceController sqlservice1 = ServiceController.GetServices().Where(s => s.ServiceName == ManageConfig.SqlName1 || s.ServiceName == "MSSQL$" + ManageConfig.SqlName1).FirstOrDefault();
            if (sqlservice1 != null)
            {
                if (sqlservice1.Status != ServiceControllerStatus.Running)
                {
                    ManageConfig.SqlServerStatus1 = "服务状态异常";
                }
                else
                {
                    ManageConfig.SqlServerStatus1 = "正常";
                }
            }

            if (!string.IsNullOrEmpty(ManageConfig.SqlName2))
            {
                ServiceController sqlservice2 = ServiceController.GetServices().Where(s => s.ServiceName == ManageConfig.SqlName2 || s.ServiceName == "MSSQL$" + ManageConfig.SqlName2).FirstOrDefault();
                if (sqlservice2 != null)
                {
                    if (sqlservice2.Status != ServiceControllerStatus.Running)
                    {
                        ManageConfig.SqlServerStatus2 = "服务状态异常";
                    }
                    else
                    {
                        ManageConfig.SqlServerStatus2 = "正常";
                    }
                }
            }

            // Returns true whenever at least one instance is listed, even if neither service was
            // found or running. Callers must read the status fields for the actual state.
            return true;
        }

        /// <summary>
        /// 启动sql server
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool StartSqlServer(ref string msg)
        {
            try
            {
                // Relies on the names set by CheckSqlServer. Each instance is started only when
                // its service exists and is not already running.
                if (!string.IsNullOrEmpty(ManageConfig.SqlName1))
                {
                    ServiceController sqlservice1 = ServiceController.GetServices().Where(s => s.ServiceName == ManageConfig.SqlName1 || s.ServiceName == "MSSQL$" + ManageConfig.SqlName1).FirstOrDefault();
                    if (sqlservice1 != null && sqlservice1.Status != ServiceControllerStatus.Running)
                    {
                        sqlservice1.Start();
                        // WaitForStatus throws System.ServiceProcess.TimeoutException after 30
                        // seconds. The catch below then reports failure, even though the service
                        // may still finish starting.
                        sqlservice1.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    }
                }

                if (!string.IsNullOrEmpty(ManageConfig.SqlName2))
                {
                    ServiceController sqlservice2 = ServiceController.GetServices().Where(s => s.ServiceName == ManageConfig.SqlName2 || s.ServiceName == "MSSQL$" + ManageConfig.SqlName2).FirstOrDefault();
                    if (sqlservice2 != null && sqlservice2.Status != ServiceControllerStatus.Running)
                    {
                        sqlservice2.Start();
                        sqlservice2.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // An exception on the first instance also skips the second. The log gets the full
                // exception, and msg gets only its message.
                Logger.Log("启动数据库服务异常：" + ex.ToString());
                msg = "修复异常:" + ex.Message;
                return false;
            }
           
        }


        /// <summary>
        /// 检验软锁服务
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static ItemViewModel CheckSoftLock(ref string msg)
        {
            // This "service does not exist" text stays when no service named EVMETORKeyService is
            // installed. Otherwise it becomes the abnormal or normal text.
            ManageConfig.SoftLockService = "服务不存在";
            msg = string.Empty;
            ServiceController softlockservice = ServiceController.GetServices().Where(s => s.ServiceName == "EVMETORKeyService").FirstOrDefault();

            if (softlockservice != null)
            {
                if (softlockservice.Status != ServiceControllerStatus.Running)
                {
                    ManageConfig.SoftLockService = "服务状态异常";
                }
                else
                {
                    ManageConfig.SoftLockService = "正常";
                }
            }

            // The row copies the status at this moment. msg is always empty on return, because
            // this method only reports.
            ItemViewModel item = new ItemViewModel()
            {
                Status = ManageConfig.SoftLockService,
                SericeName = "软锁服务",
                ShopName = "",
                Type = ServiceType.SoftService,
                Title = "软锁服务"
            };
            return item;
        }

        /// <summary>
        /// 开启软锁服务
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool StartSoftLock(ref string msg)
        {
            msg = string.Empty;
            try
            {
                // A stopped service is started and waited on for up to 30 seconds. A running one
                // is left alone and counts as success.
                ServiceController softlockservice = ServiceController.GetServices().Where(s => s.ServiceName == "EVMETORKeyService").FirstOrDefault();

                if (softlockservice != null)
                {
                    if (softlockservice.Status != ServiceControllerStatus.Running)
                    {
                        softlockservice.Start();
                        softlockservice.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    }
                }
                else
                {
                    // A missing service is a failure without an exception, so nothing is written
                    // to the log.
                    msg = "服务不存在，无法修复";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log("启动软锁服务异常：" + ex.ToString());
                msg = "修复异常:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 检验许可服务
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static ItemViewModel CheckXKService(ref string msg)
        {
            // Same scheme as CheckSoftLock, applied to the EVMETORLicenseService service and
            // stored in ManageConfig.XKService.
            ManageConfig.XKService = "服务不存在";
            msg = string.Empty;

            ServiceController xks = ServiceController.GetServices().Where(s => s.ServiceName == "EVMETORLicenseService").FirstOrDefault();
            if (xks != null)
            {
                if (xks.Status != ServiceControllerStatus.Running)
                {
                    ManageConfig.XKService = "服务状态异常";
                }
                else
                {
                    ManageConfig.XKService = "正常";
                }
            }

            // The row copies the status at this moment, and msg is always empty on return.
            ItemViewModel item = new ItemViewModel()
            {
                Status = ManageConfig.XKService,
                SericeName = "许可服务",
                ShopName = "",
                Type = ServiceType.XKService,
                Title = "许可服务"
            };
            return item;
        }

        /// <summary>
        /// Starts EVMETORLicenseService the same way StartSoftLock does. It returns false with a
        /// message when the service is missing, starts and waits 30 seconds when it is stopped, and
        /// returns true when it is already running.
        /// </summary>
        public static bool StartXKService(ref string msg)
        {
            msg = string.Empty;
            try
            {
                ServiceController xks = ServiceController.GetServices().Where(s => s.ServiceName == "EVMETORLicenseService").FirstOrDefault();

                if (xks != null)
                {
                    if (xks.Status != ServiceControllerStatus.Running)
                    {
                        xks.Start();
                        xks.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                    }
                }
                else
                {
                    msg = "服务不存在，无法修复";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log("启动软锁服务异常：" + ex.ToString());
                msg = "修复异常:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 检验iis服务状态
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static ItemViewModel CheckIISService(ref string msg)
        {
            // The status starts empty and the row is built before the probe, so the catch block
            // can still fill in the error and return it.
            ManageConfig.IISService = string.Empty;
            msg = string.Empty;

            ItemViewModel item = new ItemViewModel()
            {
                Status = ManageConfig.IISService,
                SericeName = "IIS服务",
                ShopName = "",
                Type = ServiceType.IISService,
                Title = "IIS服务"
            };

            try
            {
                HttpWebRequest httpRequest;
                HttpWebResponse httpResponse;
                // Probes the default site on localhost port 80 with a 3 second timeout and the
                // current user's credentials. GetResponse throws WebException for error statuses
                // and timeouts, so reaching the status check already means the request succeeded.
                httpRequest = (HttpWebRequest)WebRequest.Create(@"http://localhost/");
                httpRequest.Timeout = 3000;
                httpRequest.Credentials = CredentialCache.DefaultCredentials;
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();

                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    // msg is set only for exactly 200. Any other success status still counts as
                    // normal below.
                    msg = "Response Status Code is OK and StatusDescription is: " + httpResponse.StatusDescription;
                }
                httpResponse.Close();
                ManageConfig.IISService = "正常";
                item.Status = ManageConfig.IISService;

                // The site list is refreshed only after the probe succeeds, through the IIS
                // metabase ADSI path. If the enumeration throws, the catch replaces the
                // already-normal status with that exception's message, and _listSiteInfo keeps its
                // old content.
                _listSiteInfo = getSiteList(new DirectoryEntry(@"IIS://localhost/w3svc"));
            }
            catch (Exception ex)
            {
                Logger.Log("检测IIS状态异常：" + ex.ToString());
                msg = "检测IIS状态异常：" + ex.Message.ToString();
                // The status becomes the raw exception text, such as a timeout message, rather
                // than a fixed label.
                ManageConfig.IISService = ex.Message;
                item.Status = ManageConfig.IISService;
                return item;
            }
            return item;
        }

        /// <summary>
        /// 启动IIS
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool StartIIS(ref string msg)
        {
            msg = string.Empty;
            try
            {
                // W3SVC is the World Wide Web Publishing Service that hosts the IIS sites.
                ServiceController w3svc = ServiceController.GetServices().Where(s => s.ServiceName == "W3SVC").FirstOrDefault();
                if (w3svc == null)
                {
                    msg = "服务不存在，无法修复";
                    return false;
                }
                if (w3svc.Status != ServiceControllerStatus.Running)
                {
                    w3svc.Start();
                    w3svc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                }
                return true;
            }
            catch (Exception ex)
            {
                // Unlike the other Start methods, msg holds the bare exception message with no
                // prefix.
                msg = ex.Message;
                Logger.Log("启动IIS失败：" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 获取站点信息
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public static List<SiteInfo> getSiteList(DirectoryEntry entry)
        {
            // Works depth first: each child's subtree is built before the child's own class is
            // checked, so a site entry can take its root directory from the result of its own
            // subtree.
            List<SiteInfo> result = new List<SiteInfo>();

            foreach (DirectoryEntry n in entry.Children)
            {
                // Every child is recursed into, but the result is used only when that child is a
                // site or virtual directory. Subtrees under other node classes are built and then
                // dropped.
                var childSite = getSiteList(n);
                if (n.SchemaClassName == "IIsWebServer")
                {
                    SiteInfo siteInfo = new SiteInfo();
                    siteInfo.Name = n.Properties["ServerComment"].Value.ToString();
                    // ServerBindings has the form IP:port:host, and Trim(':') removes only the
                    // outer colons. ":8000:" becomes "8000", which ShopRepair's port comparison
                    // can match, but ":8000:shop" becomes "8000:shop", which it cannot.
                    siteInfo.Port = n.Properties["ServerBindings"].Value.ToString().Trim(':');
                    // Takes the first entry from the site's subtree as its root virtual directory,
                    // supplying both the site's physical path and its children.
                    siteInfo.Path = childSite[0].Path;
                    // Site entries are always marked as applications, whatever their settings.
                    siteInfo.IsApp = true;
                    siteInfo.Children = new List<SiteInfo>();
                    foreach (var item in childSite[0].Children)
                    {
                        siteInfo.Children.Add(item);
                    }
                    result.Add(siteInfo);
                }
                else
                    if (n.SchemaClassName == "IIsWebVirtualDir")
                    {
                        // Virtual directories keep their metabase node name and physical Path, and
                        // their children are the full nested list built above.
                        SiteInfo siteInfo = new SiteInfo();
                        siteInfo.Name = n.Name;
                        siteInfo.Path = n.Properties["Path"].Value.ToString();
                        siteInfo.Children = childSite;
                        // A non-empty AppRoot marks the directory as an application. Otherwise
                        // IsApp keeps the model's default.
                        if (n.Properties.Contains("AppRoot") && n.Properties["AppRoot"].Value != null && !string.IsNullOrEmpty(n.Properties["AppRoot"].Value.ToString()))
                        {
                            siteInfo.IsApp = true;
                        }
                        result.Add(siteInfo);
                    }
            }
            return result;
        }

        //初始化 shop list
        public static List<ItemViewModel> InitItemViewList()
        {
            // With no shops loaded, this returns a new empty list and does not touch
            // _ListShopView.
            if (_ListShopView == null || _ListShopView.Count == 0)
            {
                return new List<ItemViewModel>();
            }

            List<ItemViewModel> itemlist = new List<ItemViewModel>();
            // Each shop yields two rows, the web front end (ShopIISService) and the host service
            // (ShopBranchService), and both carry the same ServiceName. Three shops give six rows,
            // paired in shop order.
            foreach (var item in _ListShopView)
            {
                ItemViewModel ItemView = new ItemViewModel();
                ItemView.ShopName = item.ShopName;
                ItemView.Type = ServiceType.ShopIISService;
                ItemView.SericeName = item.ServiceName;
                ItemView.Status = item.BSStatus;
                ItemView.Title = "BS总部系统(" + item.ShopName + ")";
                itemlist.Add(ItemView);

                ItemViewModel ItemView2 = new ItemViewModel();
                ItemView2.ShopName = item.ShopName;
                ItemView2.Type = ServiceType.ShopBranchService;
                ItemView2.SericeName = item.ServiceName;
                ItemView2.Status = item.ServiceStatus;
                ItemView2.Title = "门店服务(" + item.ShopName + ")";
                itemlist.Add(ItemView2);
            }
            return itemlist;
        }

        /// <summary>
        /// 加载门店信息
        /// </summary>
        public static void InitShopList()
        {
            List<ShopViewModel> SvList = new List<ShopViewModel>();

            // Picks candidates by service name: "xsk" and "isscy" are matched case-insensitively
            // and "EVMETOR_Service_Entry" exactly. Only candidates whose ImagePath names
            // evmetor.host.exe are kept below.
            var serviceControllers = ServiceController.GetServices().Where(s => s.ServiceName.ToLower().Contains("xsk") 
                || s.ServiceName.Contains("EVMETOR_Service_Entry") || s.ServiceName.ToLower().Contains("isscy")).ToList();

            // ToList never returns null. With no candidates the method returns early, so
            // _ListShopView keeps its previous shops instead of being emptied.
            if (serviceControllers == null || serviceControllers.Count == 0)
            {
                return;              
            }
            foreach (var currentServiceController in serviceControllers)
            {
                string ServiceName = currentServiceController.ServiceName;
                // The service's own registry key, which also holds DisplayName, DbAddress, DbName
                // and ServicePort for shops configured in the registry.
                string regisitKey = string.Format(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\{0}", ServiceName);

                string ImagePath = string.Empty;
                ImagePath = SIRegHelper.GetRegistryKey(regisitKey, "ImagePath", "");
                if (ImagePath != null && ImagePath.ToString().ToLower().Contains("evmetor.host.exe"))
                {
                    try
                    {
                        // Quotes are stripped before the directory is cut at the last backslash.
                        // For example, "D:\Shop\A\EVMETOR.Host.exe" in quotes yields ServicePath
                        // D:\Shop\A.
                        ImagePath = ImagePath.Replace("\"", "");
                        ShopViewModel item = new ShopViewModel();
                        item.ShopName = SIRegHelper.GetRegistryKey(regisitKey, "DisplayName", "");
                        item.DbServer = SIRegHelper.GetRegistryKey(regisitKey, "DbAddress", "");
                        item.DbName = SIRegHelper.GetRegistryKey(regisitKey, "DbName", "");
                        item.ServicePath = ImagePath.Substring(0, ImagePath.LastIndexOf("\\")).Replace("\\\"", "");
                        item.RegistPath = regisitKey;
                        item.ServiceName = ServiceName;

                        //注册表为空，说明是标准版，此时从配置文件中获取数据库信息
                        if (string.IsNullOrEmpty(item.DbServer))
                        {
                            // EVMETOR.Host.xml beside the executable supplies DataBase, DbName and
                            // ServicePort. Without the file the service is skipped, and a missing
                            // node throws inside the try, so the service is logged and skipped.
                            if (File.Exists(System.IO.Path.Combine(item.ServicePath, "EVMETOR.Host.xml")))
                            {
                                var configDoc = new XmlDocument();
                                configDoc.Load(System.IO.Path.Combine(item.ServicePath, "EVMETOR.Host.xml"));
                                var xmlNodeDb = configDoc.SelectSingleNode("/Configuration/DataBase");
                                var xmlNodeDbName = configDoc.SelectSingleNode("/Configuration/DbName");
                                var dataSource = xmlNodeDb.InnerText;
                                var initialCatalog = xmlNodeDbName.InnerText;
                                var constr = $"Data Source={dataSource};Initial Catalog={initialCatalog};User ID={userName};Password={password};Integrated Security=False;Persist Security Info=False;MultipleActiveResultSets=True";

                                item.ConnectionString = constr;

                                item.DbServer = dataSource;
                                item.DbName = initialCatalog;

                                xmlNodeDb = configDoc.SelectSingleNode("/Configuration/ServicePort");
                                item.ServicePort = xmlNodeDb.InnerText;
                                // ShopName is replaced by a fixed edition label, so these shops
                                // ignore the registry DisplayName.
                                item.ShopName = "SISS标准版";
                            }
                            else
                            {
                                continue;
                            }

                        }
                        else
                        {
                            // Registry-configured shops also read the port from the registry. Both
                            // branches build the same SQL-authentication string with MARS enabled.
                            item.ServicePort = SIRegHelper.GetRegistryKey(regisitKey, "ServicePort", "");
                            item.ConnectionString = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};Integrated Security=False;Persist Security Info=False;MultipleActiveResultSets=True",
                              item.DbServer, item.DbName, userName, password);
                        }

                        //Branch Management 里的bs总部路径为服务端口号-100
                        item.BSPath = string.Format(@"http://localhost:{0}/", int.Parse(item.ServicePort) - 100);
                        item.GetCurrentVersion();
    
                        string msg = string.Empty;
                        bool flag = CheckBs(item.BSPath, ref msg);
                        if (flag)
                        {
                            item.BSStatus = "正常";
                        }
                        else
                        {
                            // BSStatus is either the normal text or the web error message returned
                            // by CheckBs.
                            item.BSStatus = msg;
                        }

                        // The status comes from the snapshot taken by GetServices at the start of
                        // the scan.
                        if (currentServiceController.Status != ServiceControllerStatus.Running)
                        {
                            item.ServiceStatus = "门店服务状态异常";
                        }
                        else
                        {
                            item.ServiceStatus = "正常";
                        }

                        SvList.Add(item);
                    }
                    catch(Exception ex)
                    {
                        // A failure drops only this service, and the scan moves on to the next
                        // candidate.
                        Logger.Log(string.Format("加载服务[{0}]数据出现异常：{1}",ServiceName, ex.ToString()));
                        continue;
                    }
                }
                else
                    continue;
            }

            // Replaced even when every candidate was rejected, leaving an empty list, unlike the
            // early return above.
            _ListShopView = SvList;
        }

        /// <summary>
        /// 检验bs总部是否可以访问
        /// </summary>
        /// <param name="url"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool CheckBs(string url, ref string msg)
        {
            msg = string.Empty;
            try
            {
                // Downloads the whole response body. Error statuses, timeouts and unreachable
                // hosts raise WebException, and a malformed URL raises UriFormatException in the
                // general handler. Both paths return false with the message.
                WebClient client = new WebClient();
                client.DownloadData(new Uri(url));
            }
            catch (WebException ex)
            {
                msg = ex.Message;
                Logger.Log(string.Format("检测bs总部[{0}]访问异常:{1}", url, ex.ToString()));
                return false;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Logger.Log(string.Format("检测bs总部[{0}]访问异常:{1}", url, ex.ToString()));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检验当前门店的bs总部
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool ShopRepair(ShopViewModel shop, ref string msg)
        {
            msg = string.Empty;

            // Requires SqlStatus to equal the normal text exactly. Any other value, including
            // null, stops the repair before anything is started.
            if (shop.SqlStatus != "正常")
            {
                msg = string.Format("当前数据库连接异常，请检查数据库是否存在[{0}]", shop.DbName);
                return false;
            }

            //Iis站点在程序池中，需要启动站点和程序池
            if (shop.BSStatus != "正常" && _listSiteInfo.Count > 0)
            {
                // When BSStatus is abnormal and sites are loaded, the site is found by comparing
                // its Port string with ServicePort minus 100, the same rule used for BSPath.
                // ServicePort "8100" matches a site whose binding trimmed to "8000".
                SiteInfo siteinfo = _listSiteInfo.Find(x => x.Port == (int.Parse(shop.ServicePort) - 100).ToString());

                if (siteinfo != null)
                {
                    // The pool is looked up by the site's name, so a pool with a different name is
                    // not found and is skipped.
                    var appPool = sm.ApplicationPools[siteinfo.Name];
                    // Only the Stopped state triggers a start. Pools that are starting or stopping
                    // are left alone.
                    if (appPool != null && appPool.State == Microsoft.Web.Administration.ObjectState.Stopped)
                    {
                        Logger.Log("检测到应用池" + siteinfo.Name + "停止服务");
                        Logger.Log("正在启动应用池" + siteinfo.Name);
                        try
                        {
                            // The state returned by Start is only logged, so a result other than
                            // Started does not fail the repair. Only an exception does.
                            if (appPool.Start() == Microsoft.Web.Administration.ObjectState.Started)
                                Logger.Log("成功启动应用池" + siteinfo.Name);
                            else
                                Logger.Log("启动应用池" + siteinfo.Name + "失败. ");
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(string.Format("启动应用程序池[{0}] 失败：{1}", siteinfo.Name, ex.ToString()));
                            msg = string.Format("启动应用程序池[{0}] 失败：{1}", siteinfo.Name, ex.Message);
                            return false;
                        }
                    }

                    // The site is handled after its pool, because a started site cannot serve
                    // requests while its pool is stopped.
                    var site = sm.Sites[siteinfo.Name];
                    if (site != null && site.State == Microsoft.Web.Administration.ObjectState.Stopped)
                    {
                        Logger.Log("检测到网站" + siteinfo.Name + "停止服务");
                        Logger.Log("正在启动网站" + siteinfo.Name);
                        try
                        {
                            if (site.Start() == Microsoft.Web.Administration.ObjectState.Started)
                                Logger.Log("成功启动网站" + siteinfo.Name);
                            else
                                Logger.Log("启动网站" + siteinfo.Name + "失败. ");
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(string.Format("启动网站[{0}] 失败：{1}", siteinfo.Name, ex.ToString()));
                            msg = string.Format("启动网站[{0}] 失败：{1}", siteinfo.Name, ex.Message);
                            return false;
                        }
                    }
                }
            }

            if (shop.ServiceStatus != "正常")
            {
                try
                {
                    // Looks the service up again by exact name, because its state may have changed
                    // since InitShopList took its snapshot.
                    ServiceController currentServiceController1 = (from s in ServiceController.GetServices()
                              where s.ServiceName == shop.ServiceName
                              select s).FirstOrDefault<ServiceController>();

                    if (currentServiceController1 != null)
                    {
                        if (currentServiceController1.Status != ServiceControllerStatus.Running)
                        {
                            currentServiceController1.Start();
                            // A start that takes more than 30 seconds throws here. msg then adds a
                            // hint to check the license service's database list and the Windows
                            // logs.
                            currentServiceController1.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
                        }
                    }
                    else
                    {
                        msg = string.Format("当前服务不存在，请检查windows服务[{0}]是否存在", shop.ServiceName);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(string.Format("启动商户服务[{0}]异常:{1}", shop.ServiceName, ex.ToString()));
                    msg = string.Format("启动商户服务[{0}]异常:{1}", shop.ServiceName, ex.Message) + ",请检查许可服务是否添加了本商户的数据库，或者重置许可服务和查看windows日志";
                    return false;
                }
            }
            // True means no step failed, not that the web front end responds now. BSStatus is not
            // rechecked here.
            return true;
        }
        #region  短信问题
        public static void InitMessage()
        {
            // Without config.xml, sending is off, the default gateway URL applies and the interval
            // is 60. The other fields keep the model's defaults.
            if (!File.Exists(_configPath))
            {
                _messagesetting = new MessageSettingModel();
                _messagesetting.link_net_ref = "http://service.winic.org:8009/sys_port/gateway/?";
                _messagesetting.Status = false;
                _messagesetting.interval = 60;
                return;
            }
            var doc = new XmlDocument();
            doc.Load(_configPath);
            // Every node is optional, and a missing one falls back to the default chosen below.
            var statusnode = doc.SelectSingleNode("/Configuration/Status");
            var userNode = doc.SelectSingleNode("/Configuration/link_net_user");
            var refNode = doc.SelectSingleNode("/Configuration/link_net_ref");
            var passNode = doc.SelectSingleNode("/Configuration/link_net_pass");
            var namenode = doc.SelectSingleNode("/Configuration/link_net_messname");
            var telNode = doc.SelectSingleNode("/Configuration/link_net_tel");
            var intervalNode = doc.SelectSingleNode("/Configuration/interval");

            _messagesetting = new MessageSettingModel();
            // Sending is enabled only when the trimmed text equals "true", ignoring case.
            _messagesetting.Status = statusnode == null ? false : statusnode.InnerText.Trim().ToLower() == "true";
            _messagesetting.link_net_messname = namenode == null ? "" : namenode.InnerText.Trim();
            _messagesetting.link_net_user = userNode == null ? "" : userNode.InnerText.Trim();
            _messagesetting.link_net_ref = refNode == null ? "http://service.winic.org:8009/sys_port/gateway/?" : refNode.InnerText.Trim();
            // The password is stored encrypted and decrypted with SIEncrypt.DESDecrypt using the
            // key given here. An absent node leaves it empty.
            _messagesetting.link_net_pass = passNode == null ? "" : SIEncrypt.DESDecrypt(passNode.InnerText.Trim(), "111");
            // Parsed values below 5 fall back to 60, so "3" gives 60 and "30" gives 30.
            _messagesetting.interval = intervalNode == null ? 60 : intervalNode.InnerText.TryInt() < 5 ? 60 : intervalNode.InnerText.TryInt();
            _messagesetting.link_net_tel = telNode == null ? "" : telNode.InnerText.Trim();
        }

        /// <summary>
        /// 发送短信函数
        /// </summary>
        /// <param name="content">内容</param>
        /// <param name="errorMessage">发送结果信息</param>
        /// <returns>是否发送成功</returns>
        public static bool MessagePost(string content, ref string errorMessage)
        {
            errorMessage = string.Empty;
            string msg = string.Empty;
            // The signature text is appended to every message before encoding.
            content = content + _messagesetting.link_net_messname;
            // Appends the query to link_net_ref, so that value must end in "?" or "&", as the
            // default does. Each value is URL-encoded from GB2312 bytes, so Chinese text becomes
            // GB2312 percent pairs rather than UTF-8, and time is sent empty.
            string url = _messagesetting.link_net_ref + "id=" + HttpUtility.UrlEncode(_messagesetting.link_net_user, Encoding.GetEncoding("gb2312"))
                + "&pwd=" + HttpUtility.UrlEncode(_messagesetting.link_net_pass, Encoding.GetEncoding("gb2312")) + "&to=" +
                HttpUtility.UrlEncode(_messagesetting.link_net_tel, Encoding.GetEncoding("gb2312"))
                + "&content=" + HttpUtility.UrlEncode(content, Encoding.GetEncoding("gb2312")) + "&time=";

            try
            {
                msg = string.Format("开始发送信息\r\n[{0}],发送对象[{1}]", content, _messagesetting.link_net_tel);
                LogMsg(msg);
                // The encoded password is replaced with *** before the URL reaches the log.
                msg = string.Format("url:" + url.Replace("&pwd=" + HttpUtility.UrlEncode(_messagesetting.link_net_pass, Encoding.GetEncoding("gb2312")), "&pwd=***"));
                LogMsg(msg);
                WebRequest wReq = WebRequest.Create(url);
                WebResponse wResp = wReq.GetResponse();
                Stream s = wResp.GetResponseStream();
                if (s != null)
                {
                    StreamReader sr = new StreamReader(s);
                    // The body is split on '/' and the first segment is the code: "0" means
                    // success, and "-3" maps to the wrong-password text.
                    string[] temp = sr.ReadToEnd().Split('/');   //返回值；
                    int result = 0;
                    s.Close();
                    sr.Close();
                    //临时保存值，0是返回值即0成功 
                    if (!int.TryParse(temp[0], out result))   // 验证返回结果是否是错误类型；
                    {
                        // A reply whose first segment is not an integer is reported as a failure.
                        errorMessage = "短信发送失败：" + getErrMsg(result) + "！";
                        LogMsg(errorMessage);
                        return false;
                    }

                    // getErrMsg returns empty only for code 0, so an empty result is the success
                    // case.
                    var restmsg = getErrMsg(result);
                    if (string.IsNullOrEmpty(restmsg))
                    {
                        errorMessage = "短信发送成功！";
                        LogMsg(errorMessage);
                        return true;
                    }
                    else
                    {
                        errorMessage = "短信发送失败：" + restmsg;
                        LogMsg(errorMessage);
                        return false;
                    }
                }
                else
                {
                    errorMessage = "短信发送失败！";
                    LogMsg(errorMessage);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Network errors and failed encoding lookups are logged in full to the message log
                // rather than through Logger.
                msg = string.Format("本次发送失败:{0}", ex.ToString());
                LogMsg(msg);
                errorMessage = "短信发送失败:" + ex.Message;
                return false;
            }

        }

        /// <summary>
        ///发送短信函数解答及错误码处理结果
        /// </summary>
        /// <param name="result">返回读取</param>
        /// <returns>解析说明</returns>
        private static String getErrMsg(int result)
        {

            // Codes 0 to -12 are mapped explicitly. Any other value, positive ones included, gets
            // the network-problem text, which MessagePost treats as a failure.
            String msg = string.Empty;
            switch (result)
            {
                case 0:
                    msg = "";
                    break;
                case -1:
                    msg = "当前账号余额不足";
                    break;
                case -2:
                    msg = "当前用户ID错误";
                    break;
                case -3:
                    msg = "当前密码错误";
                    break;
                case -4:
                    msg = "参数不够或参数内容的类型错误";
                    break;
                case -5:
                    msg = "手机号码格式不对";
                    break;
                case -6:
                    msg = "短信内容编码不对";
                    break;
                case -7:
                    msg = "短信内容含有敏感字符";
                    break;
                case -8:
                    msg = "无接收数据";
                    break;
                case -9:
                    msg = "系统维护中..";
                    break;
                case -10:
                    msg = "手机号码数量超长（100个/次 超100个请自行做循环）";
                    break;
                case -11:
                    msg = "短信内容超长（70个字符）";
                    break;
                case -12:
                    msg = "其它错误";
                    break;
                default:
                    msg = "可能是网络问题";
                    break;
            }
            return msg;
        }
        #endregion


        /// <summary>
        /// Serialises writes, so concurrent callers neither interleave entries nor race on the
        /// rotation step.
        /// </summary>
        private static object _lock_log = new object();
        public static void LogMsg(string msg)
        {
            lock (_lock_log)
            {
                // Logs go under Log\message below the application base, with one file per day
                // named like 20xxMMddLog.log from the yyyyMMdd stamp.
                string logBasePath = string.Format(AppDomain.CurrentDomain.SetupInformation.ApplicationBase
               + "{0}", "Log\\\\" + "message" + @"\");
                string filepath = string.Format(@"{0}\{1}Log.log",
              logBasePath, DateTime.Now.ToString("yyyyMMdd"));

                if (!Directory.Exists(logBasePath))
                {
                    Directory.CreateDirectory(logBasePath);
                }

                if (File.Exists(filepath))
                {
                    FileInfo fi = new FileInfo(filepath);

                    // Converts bytes to megabytes. For example, 5,300,000 bytes is about 5.05,
                    // which reaches the 5 limit and triggers rotation.
                    float ll = fi.Length / 1048576.0f;

                    if (ll >= 5)
                    {
                        //只备份5m的日志文件，超过大小就备份
                        string backuppath = string.Format(@"{0}\{1}Log.log",
                           logBasePath, DateTime.Now.ToString("yyyyMMddHHmm"));
                        //复制文件
                        File.Copy(filepath, backuppath, true);
                        //删除文件
                        File.Delete(filepath);
                    }
                }

                // Append mode creates the file when it is missing, so the first entry after a
                // rotation starts a fresh file. Each entry is prefixed with a dashed line and the
                // timestamp.
                FileStream fs = File.Open(filepath, FileMode.Append, FileAccess.Write);
                string content = "--------------------------------" +
                    DateTime.Now + "\r\n";
                content += msg;
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(content + "\r\n");
                sw.Flush();
                // Closing the writer also closes the underlying FileStream.
                sw.Close();
            }
        }


        #region 辅助

        /// <summary>
        /// 获取公网IP
        /// </summary>
        /// <returns></returns>
        private string GetIp()
        {
            try
            {
                WebClient wClient = new WebClient();
                wClient.Encoding = Encoding.Default;
                string info = wClient.DownloadString("http://ip.chinaz.com/");
                string re = "<dd class=\"fz24\">([\\s\\S]+?)<\\/dd>";
                Match a = System.Text.RegularExpressions.Regex.Match(info, re, RegexOptions.Singleline);
                if (a.Success && a.Groups.Count > 1)
                {
                    info = a.Groups[1].Value;
                    return info;//得到的ip就是info 
                }
                else
                {
                    return "127.0.0.1";
                }
            }
            catch (Exception)
            {
                return "127.0.0.1";
            }
        }

        #endregion


    }
}
