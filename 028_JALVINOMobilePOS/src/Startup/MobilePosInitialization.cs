/*
 * Startup for the mobile POS host runs as a fixed sequence. It initializes the lock through
 * ServerApi with a registration code, prepares the database, and loads the service port, cache,
 * image folder, product code and lock number into MobilePosConfig.Current. Unless in demo mode, it
 * registers stored devices with ServerApi. It then hooks application exit to ServerApi.UnInit and
 * shows the main form modally, so Initialize blocks until that form closes.
 */
using EVMETOR.Core;
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Forms;
using JALVINO.MobilePOS.ServiceModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace JALVINO.MobilePOS.Startup
{
    public class MobilePosInitialization : IInitialization
    {
        private SetupDatabaseBLL setupBll = new SetupDatabaseBLL();
        /// <summary>
        /// Shared by lock, config and device setup; supplies the registration code, system settings
        /// and the stored device list.
        /// </summary>
        private MobileDeviceBLL devicebll = new MobileDeviceBLL();

        /// <summary>
        /// The exit handler is attached before ShowDialog, because ShowDialog does not return until
        /// the main form closes.
        /// </summary>
        public void Initialize()
        {
            InitLock();
            setupBll.SetupDatabase();
            InitConfig();
            InitDevice();
            Application.ApplicationExit += CurrentDomain_DomainUnload;
            var frm = new FrmMain();
            frm.ShowDialog();
        }

        /// <summary>
        /// Runs on Application.ApplicationExit, not on domain unload, and releases ServerApi once
        /// the message loop ends.
        /// </summary>
        void CurrentDomain_DomainUnload(object sender, System.EventArgs e)
        {
            ServerApi.UnInit();
        }

        /// <summary>
        /// 加密锁初始化
        /// </summary>
        private void InitLock()
        {
            string registNo = devicebll.GetMobilePosRegistCode(MobilePosConfig.Current.LockNo);
            // A 4096-character buffer is passed with its capacity so InitXSK can write into it;
            // its contents are not read afterwards.
            StringBuilder sb = new StringBuilder(4096);
            ServerApi.InitXSK(registNo, sb, 4096);
        }

        /// <summary>
        /// 初始化配置文件
        /// </summary>
        private void InitConfig()
        {
            //设置服务端口初始值
            var port = 16999;
            //从数据库中读取端口配置参数
            if (!devicebll.CheckSystemSettingExists("ServicePort"))
            {
                // On first run the default port is saved, so later starts read it back from the
                // database.
                devicebll.SaveSystemSetting("ServicePort", port.ToString(), "移动POS服务端口");
            }
            else
            {
                // The stored value is read as int, with the default passed as the fallback.
                port = devicebll.GetSystemSetting<int>("ServicePort", port);
            }
            MobilePosConfig.Current.ServicePort = port;
            MobilePosConfig.Current.CashLock = System.Web.HttpRuntime.Cache;
            //初始化下载菜品图片目录
            if (!Directory.Exists(MobilePosConfig.Current.DishImagePath))
            {
                Directory.CreateDirectory(MobilePosConfig.Current.DishImagePath);
            }

            MobilePosConfig.Current.SetupProduct = ProductCodes.PosMobile;

            string productNo = string.Empty;
            string productRegVer = string.Empty;
            // The lock number reported by ServerApi is stored in config; the service's
            // connection-count check reads it later.
            ServerApi.doGetLockInfo(out productNo, out productRegVer);
            MobilePosConfig.Current.LockNo = productNo;
        }

        /// <summary>
        /// 初始化接入设备
        /// </summary>
        private void InitDevice()
        {
            // In demo mode, stored devices are not registered with ServerApi at startup.
            if (!ServerApi.IsDemo())
            {
                var devices = devicebll.GetMobileDevices();
                foreach (var device in devices)
                {
                    // Each stored device is registered with version "1.0", the same value the
                    // service uses when it adds new devices.
                    ServerApi.AddDevice(device.iPadUid, device.devType, device.iPadName, "1.0");
                }
            }
        }
    }
}
