/*
 * Holds site settings in one shared instance; every data class here reads ConnectionString from
 * Config.Current, so it must be set before their first call.
 */
namespace JALVINO.Screen.Model
{
    /// <summary>
    /// 站点配置（由 JALVINO.Screen.config 读入）
    /// </summary>
    public class Config
    {
        public static Config Current { get; } = new Config();

        public string ConnectionString { get; set; }
        public string ProductName { get; set; }
        public string DB_ADDR { get; set; }
        public string DB_NAME { get; set; }
        public string DB_User { get; set; }
        public string DB_Pass { get; set; }
        public string Weburl { get; set; }
    }
}
