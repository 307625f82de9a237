// Start of the mobile POS service (028). It does the part of the plug-in host EVMETOR.Host (not in the
// repo) that 028 needs: settings from this program's config, the till's hooks (TillHooks), then
// MobilePosInitialization.Initialize(), which shows FrmMain; FrmMain opens the WCF service as it loads.
using System;
using System.Configuration;
using System.Windows.Forms;
using EVMETOR.Core;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Forms;
using JALVINO.MobilePOS.Startup;

namespace EVMETOR.Host
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var config = MobilePosConfig.Current;
            config.ConnectionString = ConfigurationManager.ConnectionStrings["MobilePos"].ConnectionString;
            config.ClientType = ConfigurationManager.AppSettings["ClientType"];
            config.ServicePort = ConfigurationManager.AppSettings["ServicePort"].TryInt(16999);
            TillHooks.HandIn();
            try
            {
                new MobilePosInitialization().Initialize();
            }
            catch (Exception ex)
            {
                Logger.Error("移动POS初始化失败", ex, false);
                Console.Error.WriteLine("移动POS初始化失败：" + ex.Message);
                Application.Run(new FrmMain());
            }
        }
    }
}
