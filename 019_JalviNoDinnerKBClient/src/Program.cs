/*
 * Starts the helper program. It may first save database settings passed by the installer, then
 * loads them into ClientContext. It points KBApplictionInitialization at the service assembly and
 * at ApiUrl and AuthUrl from app settings, and wires the socket event handlers. It then calls
 * Init; only when that succeeds are the socket services started and the dish upload form shown.
 */
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.KB.ClientService.Services;
using System;
using System.Configuration;
using System.Windows.Forms;

namespace JalviNo.Dinner.KB.Client
{
    /// <summary>
    /// 口碑助手启动：门店数据库配置、服务程序集、云端地址，初始化账户与门店后连接 Socket 服务并上传菜品
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // 安装程序传入：数据源 数据库 密码 用户 产品代码
            if (args.Length == 5)
            {
                ConfigMgr.SaveDBConfig(new DataBaseConfig { DataSource = args[0], InitialCatalog = args[1], Password = args[2], UserID = args[3], ProductCode = args[4] });
            }
            // The config is read back after any save, so both paths take their settings from
            // ConfigMgr.
            DataBaseConfig db = ConfigMgr.GetDBConfig();
            ClientContext.Current.ConnectionString = db.GetConnectionString();
            ClientContext.Current.InitialCatalog = db.InitialCatalog;
            ClientContext.Current.ProductCode = db.ProductCode;

            KBApplictionInitialization.SetServiceAssembly(typeof(BasicDataService).Assembly);
            // AppSettings returns null when a key is missing from the config file.
            KBApplictionInitialization.ApiUrl = ConfigurationManager.AppSettings["ApiUrl"];
            KBApplictionInitialization.AuthUrl = ConfigurationManager.AppSettings["AuthUrl"];
            KBApplictionInitialization.Socket_OnlineStateChanged += (s, e) => ClientLogger.Info(e.ClientName + (e.IsOnline ? " 在线:" : " 离线:") + e.Message);
            KBApplictionInitialization.Socket_ClientBanned += (s, e) => MessageBox.Show(e.ClientName + " 已被禁止:" + e.Reason);

            if (!KBApplictionInitialization.Init())
            {
                // When Init fails, the program exits without starting socket services.
                MessageBox.Show("口碑助手初始化失败，详见 Log/KBLog");
                return;
            }
            KBApplictionInitialization.StartSocketServices();
            // Application.Run blocks until the upload form closes, which ends the program.
            Application.Run(new FrmDishUpload());
        }
    }
}
