/*
 * Name, address and physical folder of one IIS site.
 */
namespace JALVINO.Screen.Install.Model
{
    public class WebSiteModel
    {
        public string WebSiteName { get; set; }

        public string ServerAddress { get; set; }

        public string PhysicalPath { get; set; }
    }
}
