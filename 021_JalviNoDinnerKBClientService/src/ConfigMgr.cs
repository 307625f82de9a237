/*
 * Loads and saves three settings objects as JSON files under the application's config folder, each
 * encrypted as a whole through DESEncrypt. The getters read db.config, shop.config or
 * redpacket.config, decrypt the text and deserialize it. A missing file, or any exception on the
 * way including a failed decryption, yields a new default object instead of an error. The savers
 * create the folder if needed, serialize, encrypt and overwrite the file, which the matching
 * getter can read back.
 */
using Newtonsoft.Json;
using System;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.Service;
using System.IO;

namespace JalviNo.Dinner.KB.ClientService
{
    public class ConfigMgr
    {
        public static DataBaseConfig GetDBConfig()
        {
            try
            {
                string configfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/db.config");
                if (!File.Exists(configfile))
                {
                    // A missing file is not an error; callers receive default values and can tell
                    // the difference only by inspecting them.
                    return new DataBaseConfig();
                }
                // DESEncrypt.Decrypt throws on content it cannot decrypt, and the catch below
                // turns that into defaults, so a corrupt file looks the same to callers as a
                // missing one.
                DataBaseConfig cfg = JsonConvert.DeserializeObject<DataBaseConfig>(DESEncrypt.Decrypt(File.ReadAllText(configfile)));
                return cfg;
            }
            catch (Exception ex)
            {
                return new DataBaseConfig();
            }
        }

        /// <summary>
        /// Called before each save because File.WriteAllText does not create missing directories.
        /// </summary>
        static void CreateConfigPath()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public static void SaveDBConfig(DataBaseConfig cfg)
        {
            CreateConfigPath();
            string configfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/db.config");
            string json = JsonConvert.SerializeObject(cfg);
            // Replaces the whole file with DESEncrypt's hex output of the JSON text.
            File.WriteAllText(configfile, DESEncrypt.Encrypt(json));
        }


        public static ShopConfig GetShopConfig()
        {
            try
            {
                string configfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/shop.config");
                if (!File.Exists(configfile))
                {
                    return new ShopConfig();
                }
                
                return JsonConvert.DeserializeObject<ShopConfig>(DESEncrypt.Decrypt(File.ReadAllText(configfile)));
            }
            catch (Exception ex)
            {
                return new ShopConfig();
            }
        }

        public static void SaveShopConfig(ShopConfig cfg)
        {
            CreateConfigPath();
            // Same scheme as the database settings, but in its own file, so each settings object
            // can be saved without touching the others.
            string configfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/shop.config");
            string json = JsonConvert.SerializeObject(cfg);
            File.WriteAllText(configfile, DESEncrypt.Encrypt(json));
        }

        #region 红包配置
        /// <summary>
        /// 保存红包支付
        /// </summary>
        /// <param name="cfg"></param>
        public static void SaveRedPacketConfig(RedPacketConfigModel cfg)
        {
            CreateConfigPath();
            string configfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/redpacket.config");
            string json = JsonConvert.SerializeObject(cfg);
            File.WriteAllText(configfile, DESEncrypt.Encrypt(json));
        }

        /// <summary>
        /// 获取红包支持配置
        /// </summary>
        /// <returns></returns>
        public static RedPacketConfigModel GetRedPacketConfig()
        {
            try
            {
                // Read independently of the other two files, so a corrupt red packet file falls
                // back to defaults without affecting database or shop settings.
                string configfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/redpacket.config");
                if (!File.Exists(configfile))
                {
                    return new RedPacketConfigModel();
                }

                return JsonConvert.DeserializeObject<RedPacketConfigModel>(DESEncrypt.Decrypt(File.ReadAllText(configfile)));
            }
            catch (Exception ex)
            {
                return new RedPacketConfigModel();
            }
        }


        #endregion
    }
}
