/*
 * Holds the install choices: product, install type, target site and database. One shared object is
 * reached through Current.
 */
namespace JALVINO.Screen.Install.Model
{
    public class InstallConfig
    {
        private static InstallConfig _instance;

        public string ProductName { get; set; }

        public string InstallType { get; set; }

        public WebSiteModel WebSite { get; set; }

        public DbInfoModel DbInfo { get; set; }

        /// <summary>
        /// Created on first read and then reused, so every caller sees the same settings.
        /// </summary>
        public static InstallConfig Current
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new InstallConfig();
                }
                return _instance;
            }
        }
    }
}
