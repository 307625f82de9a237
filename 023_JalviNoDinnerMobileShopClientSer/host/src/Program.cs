/*
 * Starts the mobile-ordering store host, and the order of its steps matters. The service assembly
 * and the client-identity proxy are registered before GetClientID is called for the socket
 * connection. The Web API is fully open before any socket link exists. The main thread then parks
 * forever, so the process lives until it is killed.
 */
using System;
using System.Configuration;
using System.Threading;
using System.Web.Http;
using System.Web.Http.SelfHost;
using JALVINO.BCP;
using JALVINO.Client;
using JalviNo.Dinner.MobileShop.ClientService.ClientController;
using JalviNo.Dinner.MobileShop.ClientService.Util;
using JalviNo.SocketClient;

namespace JalviNo.Dinner.MobileShop.Host
{
    /// <summary>
    /// 移动点餐门店服务：自承载 Config/Order 控制器（ServiceAddress），注册到服务容器，
    /// 配置了 SocketServer（ip:port）时以客户端号连上 Socket 服务器
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure();
            ClientServiceContainer.ServiceAssembly = typeof(ConfigController).Assembly;
            // The reported version is this host assembly's version, not that of the controller
            // assembly.
            GlobalSettings.GetClientIDProxy += () => new ClientInfo
            {
                ProductCode = ConfigurationManager.AppSettings["ProductCode"],
                ProductVersion = typeof(Program).Assembly.GetName().Version.ToString()
            };

            // A missing or non-absolute ServiceAddress setting throws here, before anything is
            // opened.
            var config = new HttpSelfHostConfiguration(ConfigurationManager.AppSettings["ServiceAddress"]);
            // Requests map by controller and action name, e.g. api/Order/{action} reaches
            // OrderController.
            config.Routes.MapHttpRoute("api", "api/{controller}/{action}");
            var server = new HttpSelfHostServer(config);
            // Wait blocks until the listener is bound; a bind failure surfaces as an
            // AggregateException here.
            server.OpenAsync().Wait();
            Console.WriteLine("MobileShop service on " + config.BaseAddress);

            string socketServer = ConfigurationManager.AppSettings["SocketServer"];
            if (!string.IsNullOrEmpty(socketServer))
            {
                var parts = socketServer.Split(':');
                new ClientSocketManager(parts[0], int.Parse(parts[1]), GlobalSettings.GetClientID(), ClientServiceContainer.Instance).Connect();
            }
            // Never signalled, so this keeps the process and its background listeners alive.
            new ManualResetEvent(false).WaitOne();
        }
    }
}
