/*
 * Sets up the client's shared ClientContext from stored settings and starts socket connections to
 * the servers. CheckUserBaseData and Init both copy ApiUrl and AuthUrl into the context, read the
 * stored config string through the IBasicData service, deserialize it into KBConfig, fill in user
 * and shop fields, and request an app auth token once basic data is complete. Init also shows
 * login and shop dialogs when data is missing. StartSocketServices reads ShopId from the context,
 * so it depends on one of those methods having filled it in.
 */
using Newtonsoft.Json;
using JALVINO.Client;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.KB.ClientService.ServiceContainer;
using ServiceContainer = JalviNo.Dinner.KB.ClientService.ServiceContainer;
using JalviNo.Dinner.KB.SocketMiddleware.Interface;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace JalviNo.Dinner.KB.Client
{
    /// <summary>
    /// 口碑应用程序初始化器
    /// </summary>
    public class KBApplictionInitialization
    {
        /// <summary>
        /// Raised through every socket manager created by StartSocketServices, which attaches
        /// whatever handlers are subscribed at that moment.
        /// </summary>
        public static event EventHandler<OnlineStateChangeEventArgs> Socket_OnlineStateChanged;
        public static event EventHandler<BanEventArgs> Socket_ClientBanned;
        public static string ApiUrl = string.Empty;
        public static string AuthUrl = string.Empty;

        /// <summary>
        /// 获取客户端上下文
        /// </summary>
        /// <returns></returns>
        public static ClientContext ApplictionContext()
        {
            return ClientContext.Current;
        }

        /// <summary>
        /// Hands the assembly to ClientServiceContainer as its static ServiceAssembly.
        /// </summary>
        public static void SetServiceAssembly(Assembly serviceAssembly)
        {
            ServiceContainer.ClientServiceContainer.ServiceAssembly = serviceAssembly;
        }

        /// <summary>
        /// Silent counterpart of Init: shows no dialogs and has no try/catch, so exceptions reach
        /// the caller. Returns true only when the stored config deserializes and the shop config
        /// has a non-empty ShopId.
        /// </summary>
        public static bool CheckUserBaseData()
        {
            ClientContext.Current.APIUrl = ApiUrl;
            ClientContext.Current.AuthUrl = AuthUrl;

            bool hasSetBasicData = false;
            var configStr = ServiceContainer.ClientServiceContainer.Instance.GetService<IBasicData>().GetKBConfig();
            var model = JsonConvert.DeserializeObject<KBConfig>(configStr);
            if (model != null)
            {
                ClientContext.Current.ShopId = model.AliUserId;
                // BranchNo is always "one", the same suffix StartSocketServices puts in the socket
                // key.
                ClientContext.Current.BranchNo = "one";
                ClientContext.Current.KBUserName = model.UserName;
                ClientContext.Current.KBPass = model.Pass;

                var config = ConfigMgr.GetShopConfig();
                if (config != null && !string.IsNullOrEmpty(config.ShopId))
                {
                    ClientContext.Current.KBShopId = config.ShopId;
                    hasSetBasicData = true;
                }
            }
            // An auth token is requested only when both the user data and the shop ID are present.
            if (hasSetBasicData)
            {
                //调用应用授权获取Token
                var atoken = APIUtil.Instance.GetAppAuthToken(ClientContext.Current.ShopId);
                // A null token result still returns true, and AuthToken keeps its previous value.
                if (atoken != null)
                {
                    ClientContext.Current.AuthToken = atoken.Data;
                }
            }
            return hasSetBasicData;
        }

        /// <summary>
        /// 初始化服务Api地址
        /// </summary>
        public static bool Init()
        {
            ClientContext.Current.APIUrl = ApiUrl;
            ClientContext.Current.AuthUrl = AuthUrl;

            // Exceptions are caught below, so the result is whatever this flag held when the
            // exception was thrown. A failure inside GetAppAuthToken still returns true.
            bool hasSetBasicData = false;
            try
            {
                //1 本地存储
                var configStr = ServiceContainer.ClientServiceContainer.Instance.GetService<IBasicData>().GetKBConfig();
                var model = JsonConvert.DeserializeObject<KBConfig>(configStr);
                if (model != null)
                {
                    ClientContext.Current.ShopId = model.AliUserId;
                    ClientContext.Current.BranchNo = "one";
                    ClientContext.Current.KBUserName = model.UserName;
                    ClientContext.Current.KBPass = model.Pass;

                    var config = ConfigMgr.GetShopConfig();
                    // Only null counts as missing here. An empty ShopId takes the else branch,
                    // sets KBShopId to "" and returns true.
                    if (config.ShopId == null)
                    {
                        ShopDialog shopConfig = new ShopDialog();
                        ClientLogger.Info("弹出设置口碑门店窗:");
                        shopConfig.StartPosition = FormStartPosition.CenterScreen;
                        // After the shop dialog returns OK, this method does not assign KBShopId.
                        if (shopConfig.ShowDialog() == DialogResult.OK)
                        {
                            hasSetBasicData = true;
                        }
                    }
                    else
                    {
                        ClientContext.Current.KBShopId = config.ShopId;
                        hasSetBasicData = true;
                    }
                }
                else
                {
                    // With no stored config, the user must log in first. The shop check after a
                    // successful login repeats the branch above.
                    LoginDialog Login = new LoginDialog();
                    ClientLogger.Info(" 弹出登录窗:");
                    Login.StartPosition = FormStartPosition.CenterScreen;
                    if (Login.ShowDialog() == DialogResult.OK)
                    {
                        var config = ConfigMgr.GetShopConfig();
                        // This branch does not set ShopId, BranchNo or the login fields, so after
                        // login they keep whatever values ClientContext already held.
                        if (config.ShopId == null)
                        {
                            ShopDialog shopConfig = new ShopDialog();
                            ClientLogger.Info("弹出设置口碑门店窗:");
                            shopConfig.StartPosition = FormStartPosition.CenterScreen;
                            if (shopConfig.ShowDialog() == DialogResult.OK)
                            {
                                hasSetBasicData = true;
                            }
                        }
                        else
                        {
                            ClientContext.Current.KBShopId = config.ShopId;
                            hasSetBasicData = true;
                        }
                    }
                }

                if (hasSetBasicData)
                {
                    //调用应用授权获取Token
                    var atoken = APIUtil.Instance.GetAppAuthToken(ClientContext.Current.ShopId);
                    if (atoken != null)
                    {
                        ClientContext.Current.AuthToken = atoken.Data;
                    }
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("口碑系统初始化", ex);
            }
            return hasSetBasicData;
        }

        public static void StartSocketServices()
        {
            ClientContext.Current.APIUrl = ApiUrl;
            ClientContext.Current.AuthUrl = AuthUrl;
            
            // With a null response or a false State, the method logs and returns without creating
            // any connection.
            var serverRes = APIUtil.Instance.GetServers();
            if (serverRes == null)
            {
                ClientLogger.Error("服务器连接方式获取失败！", null);
                return;
            }
            if (!serverRes.State)
            {
                ClientLogger.Error(serverRes.Msg, null);
                return;
            }

            int i = 0;

            // Opens one connection per server entry, numbering the entries 服务器1, 服务器2 and so on in
            // list order.
            foreach (var serverInfo in serverRes.Data)
            {
                i++;
                // Every server gets the same key. For example, ShopId "123" gives "123_one".
                string key = string.Format("{0}_{1}", ClientContext.Current.ShopId, "one");
                ClientLogger.Info("Socket连接的key" + key);
                ClientSocketManager socketMgr = new ClientSocketManager(serverInfo.Ip, serverInfo.port, key, ServiceContainer.ClientServiceContainer.Instance);
                socketMgr.ClientName = "服务器" + i;
                // Adds the static event's current delegate. Handlers added to
                // Socket_OnlineStateChanged after this call do not reach this manager.
                socketMgr.OnlineStateChanged += KBApplictionInitialization.Socket_OnlineStateChanged;
                socketMgr.ClientBanned += KBApplictionInitialization.Socket_ClientBanned;
                socketMgr.Connect();
                // Managers are added after Connect is called. Each call appends new managers, and
                // this file never removes any from socketMgrs.
                socketMgrs.Add(socketMgr);

            }
        }

        public static List<ClientSocketManager> socketMgrs = new List<ClientSocketManager>();

    }
}
