/*
 * Groups an enabled flag, five link_net_ strings including a user and a password, and an integer
 * interval whose unit this code does not fix.
 */
namespace EVMETOR.ServerManagement.Models
{
    public class MessageSettingModel
    {
        public bool Status { get; set; }
        public string link_net_user { get; set; }
        public string link_net_ref { get; set; }
        public string link_net_pass { get; set; }
        public string link_net_messname { get; set; }
        public string link_net_tel { get; set; }
        public int interval { get; set; }
    }
}
