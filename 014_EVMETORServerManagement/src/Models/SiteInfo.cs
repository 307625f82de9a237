/*
 * Tree node for a site, holding a name, path, port and IsApp flag, with child nodes in Children,
 * which starts out null.
 */
using System.Collections.Generic;

namespace EVMETOR.ServerManagement.Models
{
    public class SiteInfo
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string Port { get; set; }
        public bool IsApp { get; set; }
        public List<SiteInfo> Children { get; set; }
    }
}
