/*
 * Connection settings for the target database, plus a web URL collected during installation.
 */
namespace JALVINO.Screen.Install.Model
{
    public class DbInfoModel
    {
        public string DbAddress { get; set; }

        public string DbName { get; set; }

        public string LoginName { get; set; }

        public string Password { get; set; }

        public string Weburl { get; set; }
    }
}
