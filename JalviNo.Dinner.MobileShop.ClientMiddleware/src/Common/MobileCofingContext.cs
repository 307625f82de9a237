/*
 * Holds store settings in one shared instance, read from the config file when it is first used.
 * ServiceBase reads ConnectionString for every store-database call, Pos copies ConnectionString
 * and BranchNo into the POS layer, and WriteLog forwards to ClientLogger.
 */
using System;
using System.Configuration;
using JalviNo.Dinner.MobileShop.ClientService;

namespace JalviNo.Dinner.MobileShop.ClientMiddleware.Common
{
    /// <summary>
    /// 安装产品
    /// </summary>
    public enum ProductCodes
    {
        /// <summary>
        /// None is the fallback when SetupProduct is missing or cannot be parsed.
        /// </summary>
        None,
        Epos,
        EposFast,
        EposLite,
        Swaiter
    }

    /// <summary>
    /// 移动点餐配置：门店号、安装产品、门店数据库（程序配置文件的 BranchNo、SetupProduct 与连接串 MobileShop）
    /// </summary>
    public class MobileCofingContext
    {
        public static MobileCofingContext Current { get; } = new MobileCofingContext();

        public string BranchNo { get; set; } = ConfigurationManager.AppSettings["BranchNo"];

        /// <summary>
        /// Enum.TryParse here is case-sensitive and also accepts numeric text, so "2" gives
        /// EposFast.
        /// </summary>
        public ProductCodes SetupProduct { get; set; } = Enum.TryParse(ConfigurationManager.AppSettings["SetupProduct"], out ProductCodes code) ? code : ProductCodes.None;

        /// <summary>
        /// This is null when no connection string named MobileShop exists. Because Current is
        /// shared, setting any of these properties affects every later call.
        /// </summary>
        public string ConnectionString { get; set; } = ConfigurationManager.ConnectionStrings["MobileShop"]?.ConnectionString;

        public void WriteLog(string msg, Exception ex)
        {
            ClientLogger.Info(msg, ex);
        }
    }
}
