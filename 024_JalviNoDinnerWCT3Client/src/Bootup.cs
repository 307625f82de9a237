/*
 * Runs the assistant's startup, and callers must keep its order. Init writes the chosen operating
 * mode to disk and loads the database, port and API settings into ClientContext. SetProduct maps
 * the product enum to its code string. Start opens the loopback Web API, runs the protector,
 * optionally signs in and starts socket services, then runs the tray message loop. When the loop
 * ends, Start tears down in reverse order. Start reads the LocalPort that Init set, so Init must
 * come first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Web.Http;
using System.Web.Http.SelfHost;
using System.Windows.Forms;
using JALVINO.BCP;
using JalviNo.Dinner.KB.Client;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.WCT3.Client.CallDialogs;
using JalviNo.Dinner.WCT3.ClientService.Helper;
using JalviNo.Dinner.WCT3.ClientService.Services;

namespace JalviNo.Dinner.WCT3.Client
{
    /// <summary>
    /// 运行模式（config/operatingmode.bin 保存其数值）
    /// </summary>
    public enum OperatingMode
    {
        /// <summary>
        /// These numbers are written by Init and returned as text by OperatingModeDialog, so
        /// renumbering changes how saved files and dialog results are read.
        /// </summary>
        单店 = 0,
        连锁门店 = 1,
        总部 = 2
    }

    public enum ProductCode
    {
        星食客3,
        美食广场5,
        汇食客9,
        商旗10
    }

    /// <summary>
    /// 微餐厅3助手启动：门店数据库、运行模式、产品，然后开本机接口、登录云端、连接 Socket 服务
    /// </summary>
    public class Bootup
    {
        /// <summary>由安装程序带数据库参数启动：先登录微餐厅账户</summary>
        public static bool _bootupFromSetup;

        /// <summary>
        /// Every ProductCode member needs an entry here. SetProduct indexes the dictionary
        /// directly, so a member without one throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ProductCode, string> productCodes = new Dictionary<ProductCode, string>
        {
            { ProductCode.星食客3, "isscyms3" }, { ProductCode.美食广场5, "issplazav5" }, { ProductCode.汇食客9, "isshsk9" }, { ProductCode.商旗10, "isssq10" }
        };

        public static void SaveDBConfig(DataBaseConfig config)
        {
            ConfigMgr.SaveDBConfig(config);
        }

        public static void Init(bool isTest, OperatingMode operatingMode)
        {
            string configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config");
            Directory.CreateDirectory(configPath);
            // Overwritten on each Init; for example, 连锁门店 writes "1".
            File.WriteAllText(Path.Combine(configPath, "operatingmode.bin"), ((int)operatingMode).ToString());

            DataBaseConfig db = ConfigMgr.GetDBConfig();
            ClientContext.Current.ConnectionString = db.GetConnectionString();
            ClientContext.Current.InitialCatalog = db.InitialCatalog;
            // Convert.ToInt32 turns a missing LocalPort setting into 0 rather than throwing.
            ClientContext.Current.LocalPort = Convert.ToInt32(ConfigurationManager.AppSettings["LocalPort"]);
            // isTest selects TestApiUrl over ApiUrl. The chosen URL is copied into ClientContext,
            // where SignIn reads it for its error log.
            KBApplictionInitialization.ApiUrl = ConfigurationManager.AppSettings[isTest ? "TestApiUrl" : "ApiUrl"];
            ClientContext.Current.APIUrl = KBApplictionInitialization.ApiUrl;
            ClientServiceContainer.ServiceAssembly = typeof(MemberClientService).Assembly;
        }

        public static void SetProduct(ProductCode productCode)
        {
            ClientContext.Current.ProductCode = productCodes[productCode];
        }

        /// <summary>
        /// helperMode 存入 ClientContext.HelperMode（"3"：不走总部）；startSocket：登录云端并连接 Socket 服务
        /// </summary>
        public static void Start(string helperMode, bool startSocket)
        {
            ClientContext.Current.HelperMode = helperMode;
            // Created on the calling thread, which later runs Application.Run, so callbacks posted
            // to UIContext execute on that UI thread. This must happen before any API call can
            // open a dialog.
            DialogUtil.UIContext = new WindowsFormsSynchronizationContext();

            // Binds to the loopback address only, so other machines cannot reach this interface.
            var config = new HttpSelfHostConfiguration("http://127.0.0.1:" + ClientContext.Current.LocalPort);
            config.Routes.MapHttpRoute("api", "api/{controller}/{action}");
            // A global filter runs for every controller action.
            config.Filters.Add(new CorsActionFilterAttribute());
            var server = new HttpSelfHostServer(config);
            server.OpenAsync().Wait();
            ClientLogger.Info("本机接口:" + config.BaseAddress);
            // Paired with ProtectorUtil.Close once the message loop ends.
            ProtectorUtil.Run();

            // Sign-in happens only when startSocket is true, and socket services start only if it
            // succeeds. Otherwise the local API and tray still run.
            if (startSocket && SignIn())
            {
                // Each handler posts to UIContext, so the status windows are touched on the UI
                // thread whatever thread raises the event.
                KBApplictionInitialization.Socket_OnlineStateChanged += (s, e) => DialogUtil.UIContext.Post(_ =>
                    Singleton.GetOnlineView(e.IsOnline ? OnlineViewType.在线 : OnlineViewType.离线).ShowMessage(e.ClientName + ":" + e.Message), null);
                KBApplictionInitialization.Socket_ClientBanned += (s, e) => DialogUtil.UIContext.Post(_ =>
                    Singleton.GetOnlineView(OnlineViewType.禁止).ShowMessage(e.ClientName + ":" + e.Reason), null);
                KBApplictionInitialization.StartSocketServices();
            }

            // The tray icon is the only UI. Application.Run without a form keeps looping until the
            // 退出 item calls Application.Exit.
            var tray = new NotifyIcon { Icon = SystemIcons.Application, Text = "微餐厅助手", Visible = true };
            tray.ContextMenu = new ContextMenu(new[]
            {
                new MenuItem("菜品上传", (s, e) => DialogUtil.OpenFormFromAPICall(typeof(UploadDialog))),
                new MenuItem("微餐厅账户", (s, e) => DialogUtil.OpenFormFromAPICall(typeof(WCTConfig))),
                new MenuItem("退出", (s, e) => Application.Exit())
            });
            Application.Run();
            // Hidden explicitly so the icon does not linger in the tray after exit.
            tray.Visible = false;
            ProtectorUtil.Close();
            server.CloseAsync().Wait();
        }

        private static bool SignIn()
        {
            // With the cloud offline, the user is told and sign-in fails, so no socket services
            // start.
            if (!APIUtil.Instance.CheckServerOnline())
            {
                ClientLogger.Error("微餐厅云端不在线:" + ClientContext.Current.APIUrl);
                MessageBox.Show("无法连接微餐厅云端，请检查网络");
                return false;
            }
            ShopConfig shop = ConfigMgr.GetShopConfig();
            // Forces the login dialog when launched from setup or when no shop id is stored;
            // cancelling it fails sign-in. After OK the config is re-read, because WCTConfig saved
            // the new shop.
            if (_bootupFromSetup || string.IsNullOrEmpty(shop.ShopId))
            {
                var login = new WCTConfig { StartPosition = FormStartPosition.CenterScreen };
                if (login.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                shop = ConfigMgr.GetShopConfig();
            }
            ClientContext.Current.ShopId = shop.ShopId;
            ClientContext.Current.BranchName = shop.ShopName;
            return true;
        }
    }
}
