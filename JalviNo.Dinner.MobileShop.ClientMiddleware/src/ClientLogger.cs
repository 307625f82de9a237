/*
 * Info writes through one log4net logger named MobileShop, at Info level even when an exception is
 * attached.
 */
using System;
using log4net;

namespace JalviNo.Dinner.MobileShop.ClientService
{
    /// <summary>
    /// 客户端日志（log4net，由宿主配置）
    /// </summary>
    public static class ClientLogger
    {
        public static ILog global_logger = LogManager.GetLogger("MobileShop");

        public static void Info(string msg, Exception ex = null)
        {
            global_logger.Info(msg, ex);
        }
    }
}
