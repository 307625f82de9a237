using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using JALVINO.Screen.Install.Model;

namespace JALVINO.Screen.Install.InsHelper
{
    public class IISHelper
    {
        /// <summary>
        /// Host part of the ADSI paths built in GetIIsVersion, CreateWebSite and CreateAppPool.
        /// </summary>
        private static string HostName = "localhost";

        /// <summary>
        /// Returns the MajorIISVersionNumber property as text. Any failure gives an empty string,
        /// so callers can use that to detect that IIS is missing or unreadable.
        /// </summary>
        public static string GetIIsVersion()
        {
            try
            {
                DirectoryEntry Group = new DirectoryEntry("IIS://" + HostName + "/W3SVC/INFO");
                string info = Group.Properties["MajorIISVersionNumber"].Value.ToString();
                return info;
            }
            catch (Exception)
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Picks an unused site number, creates the site, adds a Root virtual directory and can
        /// also create a pool named after the site. Returns the new site number. The method has no
        /// try block, so any ADSI error reaches the caller.
        /// </summary>
        public static int CreateWebSite(string webSiteName, string physicalPath, string domainPort,
            bool isCreateAppPool)
        {
            DirectoryEntry rootEntry = new DirectoryEntry("IIS://" + HostName + "/W3SVC");

            // The new number is one more than the highest existing site number, or 1 if there are
            // no sites. For example, sites 1 and 3 give 4. Convert.ToInt32 throws on a site name
            // that is not a number.
            int wsNumber = 1;
            foreach (DirectoryEntry child in rootEntry.Children)
            {
                if (child.SchemaClassName == "IIsWebServer")
                {
                    int rPort = Convert.ToInt32(child.Name);
                    if (rPort >= wsNumber)
                    {
                        wsNumber = rPort + 1;
                    }
                }
            }

            //第2步:创建一个站点
            DirectoryEntry site = (DirectoryEntry)rootEntry.Invoke("Create", new object[] { "IIsWebServer", wsNumber });
            //第3步:设置站点的域名(站点名)和端口
            site.Invoke("Put", new object[] { "ServerComment", webSiteName });//设置站点名
            site.Invoke("Put", new object[] { "KeyType", "IIsWebServer" });

            // The appended colon gives the binding an empty final segment, so domainPort must
            // carry the leading address and port parts.
            site.Invoke("Put", new object[] { "ServerBindings", domainPort + ":" });
            site.Invoke("Put", new object[] { "ServerState", 2 });
            site.Invoke("Put", new object[] { "FrontPageWeb", 1 });
            site.Invoke("Put", new object[] { "DefaultDoc", "Default.html" });
            site.Invoke("Put", new object[] { "ServerAutoStart", 1 });
            site.Invoke("Put", new object[] { "ServerSize", 1 });
            //第四步:写到数据节点并提交
            site.Invoke("SetInfo", null);


            // Runs after SetInfo, so the site's own properties are already written when its Root
            // child is added.
            DirectoryEntry root = site.Children.Add("Root", "IISWebVirtualDir");
            root.Properties["AppIsolated"][0] = 2;
            root.Properties["Path"][0] = physicalPath;
            root.Properties["AccessFlags"][0] = 513;
            root.Properties["FrontPageWeb"][0] = 1;
            // Points the application root at the new site, for example LM/W3SVC/4/Root when
            // wsNumber is 4.
            root.Properties["AppRoot"][0] = "LM/W3SVC/" + wsNumber + "/Root";
            root.Properties["AppFriendlyName"][0] = "Root";
            if (isCreateAppPool)
            {
                DirectoryEntry entryAppPools = new DirectoryEntry("IIS://" + HostName + "/W3SVC/AppPools");
                DirectoryEntry newAppPool = entryAppPools.Children.Add(webSiteName, "IIsApplicationPool");
                newAppPool.Properties["AppPoolIdentityType"][0] = "4";
                newAppPool.Properties["ManagedPipelineMode"][0] = "0";
                newAppPool.Properties["ManagedRuntimeVersion"][0] = "v4.0";
                newAppPool.Properties["Enable32BitAppOnWin64"][0] = "True";
                // The pool is committed before Root's AppPoolId is set to its name, so the
                // reference names a pool that already exists.
                newAppPool.CommitChanges();

                root.Properties["AppPoolId"][0] = webSiteName;
            }
            root.CommitChanges();
            site.CommitChanges();
            return wsNumber;
        }

        /// <summary>
        /// Scans the given site's children for a virtual directory named root, in any case. The
        /// last match wins, and the result is an empty string when there is no match or its Path is
        /// null.
        /// </summary>
        public static string GetWebsitePhysicalPath(DirectoryEntry rootEntry)
        {
            string phsicalPath = "";
            foreach (DirectoryEntry DE2 in rootEntry.Children)
            {
                if (DE2.SchemaClassName == "IIsWebVirtualDir" && DE2.Name.ToLower() == "root")
                {
                    if (DE2.Properties["Path"].Value != null)
                        phsicalPath = DE2.Properties["Path"].Value.ToString();
                    else
                        phsicalPath = "";
                }
            }

            return phsicalPath;
        }

        /// <summary>
        /// Builds a WebSiteModel for each IIsWebServer entry that has ServerBindings. An entry that
        /// throws is logged and skipped, so one bad site does not stop the listing.
        /// </summary>
        public static List<WebSiteModel> GetWebSites()
        {
            List<WebSiteModel> list = new List<WebSiteModel>();
            DirectoryEntry rootEntry = new DirectoryEntry("IIS://localhost/w3svc");
            // Logs the names of all children before the scan starts.
            Logger.Error(JsonConvert.SerializeObject(rootEntry.Children.Cast<DirectoryEntry>().Select(e => e.Name)));
            int nIndex = 0;
            foreach (DirectoryEntry DE1 in rootEntry.Children)
            {
                try
                {
                    if (DE1.SchemaClassName == "IIsWebServer")
                    {
                        if (DE1.Properties.Contains("ServerBindings"))
                        {
                            WebSiteModel webSite = new WebSiteModel();

                            webSite.WebSiteName = DE1.Properties.Contains("ServerComment")
                                ? DE1.Properties["ServerComment"].Value.ToString()
                                : "";

                            List<string> serverBindings = new List<string>();

                            // ServerBindings comes back either as one string or as an object
                            // array, and the type name picks the branch. Any other type leaves the
                            // list empty, and GetServerAddress then returns an empty string.
                            string s = DE1.Properties["ServerBindings"].Value.GetType().ToString();

                            if (s.Equals("System.String", StringComparison.InvariantCultureIgnoreCase))
                            {
                                serverBindings.Add(DE1.Properties["ServerBindings"].Value.ToString());
                            }
                            else if (s.Equals("System.Object[]", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Round-trips the object array through JSON to get a List of
                                // strings.
                                var str = JsonConvert.SerializeObject(DE1.Properties["ServerBindings"].Value);
                                serverBindings.AddRange(JsonConvert.DeserializeObject<List<string>>(str));
                            }

                            webSite.ServerAddress = GetServerAddress(serverBindings.ToArray());

                            webSite.PhysicalPath = GetWebsitePhysicalPath(DE1);

                            list.Add(webSite);
                        }


                    }

                    nIndex++;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.ToString());
                    Logger.Error(JsonConvert.SerializeObject(DE1));
                }
            }
            return list;

        }

        private static string GetServerAddress(string[] serverBindings)
        {
            if (serverBindings == null || serverBindings.Length == 0)
            {
                return string.Empty;
            }

            string[] adds = serverBindings[0].Split(":".ToCharArray());

            if (adds.Length > 0)
            {
                if (string.IsNullOrEmpty(adds[0]))
                    return "localhost:" + adds[1];
                return adds[0] + ":" + adds[1];
            }

            return string.Empty;
        }

        /// <summary>
        /// Creates a pool that runs under the given account. Returns true once the commit succeeds
        /// and false on any exception, including when the pool already exists or access is denied.
        /// </summary>
        public static bool CreateAppPool(string appPoolName, string Username, string Password)
        {
            bool result = false;

            try
            {
                DirectoryEntry apppool = new DirectoryEntry("IIS://" + HostName + "/W3SVC/AppPools");
                DirectoryEntry newAppPool = apppool.Children.Add(appPoolName, "IIsApplicationPool");
                newAppPool.Properties["WAMUserName"][0] = Username;
                newAppPool.Properties["WAMUserPass"][0] = Password;
                newAppPool.Properties["AppPoolIdentityType"][0] = "3";
                newAppPool.CommitChanges();
                result = true;
                return result;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Walks every site, every virtual directory in it and every child of those directories.
        /// Each child whose name matches appname exactly, with case counted, gets poolName as its
        /// pool. Matches in several sites are all updated, and nothing happens when there is no
        /// match.
        /// </summary>
        public static void SetAppToPool(string appname, string poolName)
        {
            DirectoryEntry rootEntry = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry site in rootEntry.Children)
            {
                //判断是否是站点,如果是站点的话,就要
                if (site.SchemaClassName.Equals("IIsWebServer"))
                {
                    //找到站点的目录,比如1,2,3,
                    foreach (DirectoryEntry root in site.Children)
                    {
                        //找到的虚拟目录
                        if (root.SchemaClassName.Equals("IIsWebVirtualDir"))
                        {
                            //遍历虚拟目录下边的应用程序找到要更改的应用程序
                            foreach (DirectoryEntry vApp in root.Children)
                            {
                                if (vApp.Name.Equals(appname))
                                {
                                    vApp.Properties["AppPoolId"].Value = poolName;
                                    vApp.CommitChanges();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for any System.Array instance, such as the object array ServerBindings can hold.
        /// Null gives false.
        /// </summary>
        public static bool IsArray(object o)
        {
            return o is Array;
        }
    }
}
