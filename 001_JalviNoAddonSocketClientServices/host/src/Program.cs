/*
 * Sample host that assigns the service assembly to ClientServiceContainer and then takes the
 * order, shop and member services from its Instance. It calls each method once with fixed sample
 * arguments and prints every result as JSON. The item-info service is constructed directly instead
 * of being taken from the container.
 */
using System;
using JALVINO.BCP;
using JalviNo.AddonSocketClient.Services;
using JalviNo.ProxyMiddleWare.Interfaces;
using JalviNo.ProxyMiddleWare.Model;
using Newtonsoft.Json;

namespace JalviNo.AddonSocketClient.Host
{
    /// <summary>
    /// 代理服务示例：由服务容器取得各服务并各调用一次（收银端口见配置 Port，总部库见连接字符串）
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // The assembly holding ProxyOrderService is assigned before the container instance is
            // fetched and any service is requested.
            ClientServiceContainer.ServiceAssembly = typeof(ProxyOrderService).Assembly;
            var container = ClientServiceContainer.Instance;

            var order = container.GetService<IProxyOrderService>();
            Show("SendOrderToBranch", order.SendOrderToBranch(new ScanCodeOrderMasterModel()));
            Show("GetBranchConfig", order.GetBranchConfig());
            Show("GetTableOrder", order.GetTableOrder("A01"));
            Show("FinishOrderOnBranch", order.FinishOrderOnBranch("A01", 88m, "T0001"));

            var shop = container.GetService<IProxyShopService>();
            Show("GetBranchInfo", shop.GetBranchInfo("001"));
            var member = container.GetService<IProxyMemberService>();
            Show("GetMember", member.GetMember("openid-1"));
            Show("GetItemInfo", new ProxyUploadDataService().GetItemInfo("001"));
        }

        private static void Show(string name, object result)
        {
            // JsonConvert.SerializeObject writes a null result as "null", so a service that
            // returns nothing still prints a line.
            Console.WriteLine(name + ": " + JsonConvert.SerializeObject(result));
        }
    }
}
