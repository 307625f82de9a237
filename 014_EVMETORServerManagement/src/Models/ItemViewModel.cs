/*
 * Carries one display row: a title, a service name with its ServiceType, a shop name and a status
 * text.
 */
using System;

namespace EVMETOR.ServerManagement.Models
{
    public class ItemViewModel
    {
        public string Title { get; set; }
        public string SericeName { get; set; }
        public ServiceType Type { get; set; }
        public string ShopName { get; set; }
        public string Status { get; set; }
    }
}
