/*
 * Holds process-wide configuration in one lazily created instance. Plain properties are set at run
 * time, while two flags are read from and written to the executable's appSettings on every access.
 * The config helpers reopen the .exe configuration on each call, so a saved value is seen by the
 * next read. Keys are matched after trimming, case-sensitively.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using JALVINO.MobilePOS.Models;
using System.Configuration;
using System.Web.Caching;
using EVMETOR.Core;
using System.Windows.Forms;

namespace JALVINO.MobilePOS.Common
{
    /// <summary>
    /// 系统配置
    /// </summary>
    public class MobilePosConfig
    {
        /// <summary>
        /// 单例
        /// </summary>
        public static MobilePosConfig Current
        {
            get
            {
                // The first access creates the instance and stores it in the Singleton holder;
                // later accesses return that stored object.
                if (Singleton<MobilePosConfig>.Instance == null)
                    Singleton<MobilePosConfig>.Instance = new MobilePosConfig();
                return Singleton<MobilePosConfig>.Instance;
            }
        }

        /// <summary>
        /// 安装的产品代码
        /// </summary>
        public ProductCodes SetupProduct { get; set; }

        /// <summary>
        /// 安装时的门店编号
        /// </summary>
        public string SetupBranchNo { get; set; }

        /// <summary>
        /// 客户端类型
        /// </summary>
        public string ClientType { get; set; }

        /// <summary>
        /// 加密锁编号
        /// </summary>
        public string LockNo { get; set; }

        /// <summary>
        /// 本地系统缓存
        /// </summary>
        public Cache CashLock { get; set; }

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// 当前产品名称
        /// </summary>
        public string CurrentProductName
        {
            get
            {
                // Looks up the enum field named after SetupProduct and reads its Description. Only
                // isscyms3, isskyv65, issfoodv6 and PosMobile carry one.
                var p = typeof(ProductCodes).GetField(Current.SetupProduct.ToString()).GetCustomAttribute<DescriptionAttribute>(false, false);
                return p.Description;
            }
        }

        public IList<t_ipad_register_info> RegistedDevices { get; set; }

        /// <summary>
        /// 是否启用权限控制功能
        /// </summary>
        public bool EnableAccessControl
        {
            get
            {
                // The setter stores the strings True or False; a missing key reads as false.
                return this.GetConfigValue("EnableAccessControl", false);
            }
            set
            {
                SaveConfigValue("EnableAccessControl", value ? true.ToString() : false.ToString());
            }
        }

        public bool EnableDebug
        {
            get
            {
                return this.GetConfigValue("EnableDebug", false);
            }
            set
            {
                SaveConfigValue("EnableDebug", value ? true.ToString() : false.ToString());
            }
        }

        /// <summary>
        /// Dish images live in a fixed subfolder of the executable's startup directory.
        /// </summary>
        public readonly string DishImagePath = Path.Combine(Application.StartupPath, "菜品图片");
        #region C'tor
        /// <summary>
        /// 构造函数
        /// </summary>
        private MobilePosConfig()
        {
            
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns false for a blank key. Otherwise it compares each trimmed stored key with the
        /// trimmed keyName.
        /// </summary>
        public bool CheckConfigExists(string keyName)
        {
            if (string.IsNullOrWhiteSpace(keyName))
                return false;

            keyName = keyName.Trim();
            var con = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
            var contains = con.AppSettings.Settings.AllKeys.Any(x => x.Trim().Equals(keyName));
            return contains;
        }

        /// <summary>
        /// 保存AppsSettings配置项
        /// </summary>   
        public void SaveConfigValue(string keyName, string value)
        {
            if (string.IsNullOrWhiteSpace(keyName))
                throw new ArgumentException("参数keyName不正确");

            var con = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
            keyName = keyName.Trim();
            var contains = con.AppSettings.Settings.AllKeys.Any(x => x.Trim().Equals(keyName));
            // An existing key is updated in place and a new one is added. Saving with Modified
            // then writes the changed settings back to the .exe's config file on disk.
            if (contains)
            {
                con.AppSettings.Settings[keyName].Value = value;
            }
            else
            {
                con.AppSettings.Settings.Add(keyName, value);
            }
            con.Save(ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// 读取AppSettings某个配置键的值
        /// </summary>
        public T GetConfigValue<T>(string keyName, T defaultValue)
        {
            if (string.IsNullOrWhiteSpace(keyName))
                throw new ArgumentException("参数keyName不正确");

            var con = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath); ;
            keyName = keyName.Trim();
            var contains = con.AppSettings.Settings.AllKeys.Any(x => x.Trim().Equals(keyName));
            if (!contains)
                return defaultValue;

            // A missing key returns defaultValue. For a present key the stored string goes to
            // TryConvert, and defaultValue is not used here.
            var val = con.AppSettings.Settings[keyName].Value;
            return val.TryConvert<T>();
        }

        #endregion

        #region 从数据库获得的配置信息

        public int ServicePort { get; set; }


        #endregion
    }
}
