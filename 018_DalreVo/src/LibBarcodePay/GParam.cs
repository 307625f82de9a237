/*
 * Holds process-wide payment settings as mutable static fields with defaults. The cashier program
 * can change them before opening a payment form, and MU.HttpReq reads httpTimeOut when no timeout
 * is passed.
 */
using System;
using System.IO;

namespace LibBarcodePay
{
    /// <summary>
    /// 支付参数，由调用方（收银程序）在打开支付窗体前设置
    /// </summary>
    public static class GParam
    {
        public static string WindowMax = "0";
        /// <summary>
        /// The value is in seconds; MU.HttpReq multiplies it by 1000, so 30 gives 30000 ms.
        /// </summary>
        public static int httpTimeOut = 30;
        public static int EnableCancelBtnTimeOut = 30;
        public static string domain_name = "apiw.paygateway.example";
        public static int serverPort = 18916;
        public static string _payWayName = "微信";
        public static string CfgSectionName = "cfg";
        public static string IniSectionName = "wxpay";
        public static string WxUserCertIni = "WxUserCert.ini";
        public static string WxUserCertIniFname = "";
        /// <summary>
        /// The path is computed once at type initialization, relative to the application's base
        /// directory rather than the current directory.
        /// </summary>
        public static string LastQueryOrderIniFname = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LastQueryOrder.ini");
    }
}
