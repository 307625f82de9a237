/*
 * Tests the startup of the KB client, which checks the stored account and shop, fetches a token
 * from a cloud HTTP API, gets the socket server list and logs in over a socket. Cloud answers both
 * HTTP calls from a local listener, and SocketTestServer receives the login and sends the reply.
 * The tests set static state on KBApplictionInitialization and on the KBTestServices data, so they
 * run in the "KB" collection.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Enterprise.Tests.KBClientService;
using Enterprise.Tests.SocketClient;
using JalviNo.Dinner.KB.Client;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.SocketBase;
using Xunit;

namespace Enterprise.Tests.KBClient
{
    [Collection("KB")]
    public class KBStartTests
    {
        /// <summary>Answers the cloud's token and socket-server-list calls on a free local port.</summary>
        private static HttpListener Cloud(int socketPort, out string url)
        {
            // Binding port 0 lets the OS pick a free port. It is released at once so HttpListener
            // can take it, leaving a short gap in which another process could claim it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var http = new HttpListener();
            http.Prefixes.Add(url);
            http.Start();
            new Thread(() =>
            {
                while (http.IsListening)
                {
                    HttpListenerContext ctx;
                    // GetContext throws once http.Stop is called, which ends the thread.
                    try { ctx = http.GetContext(); } catch { return; }
                    string path = ctx.Request.Url.AbsolutePath;
                    // The token path for user 2088 gets a token; any other path gets a server list
                    // that points at socketPort.
                    string json = path.StartsWith("/api/account/Token/2088")
                        ? "{\"State\":true,\"Data\":{\"user_id\":\"2088\",\"app_auth_token\":\"tok-2088\"}}"
                        : "{\"State\":true,\"Data\":[{\"Ip\":\"127.0.0.1\",\"port\":" + socketPort + "}]}";
                    byte[] body = Encoding.UTF8.GetBytes(json);
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return http;
        }

        [Fact]
        public void StoredAccountAndShopGetATokenAndTheSocketClientGoesOnline()
        {
            // AliUserId 2088 must match the token path that Cloud answers.
            KBTestServices.BasicData.KBConfig = "{\"AliUserId\":\"2088\",\"UserName\":\"kb\",\"Pass\":\"p\"}";
            ConfigMgr.SaveShopConfig(new ShopConfig { ShopId = "KBSHOP1" });
            using (var server = new SocketTestServer())
            {
                string url;
                var http = Cloud(server.Port, out url);
                // The online event may fire on another thread; the blocking collection lets the
                // test wait for it with a timeout.
                var states = new BlockingCollection<bool>();
                KBApplictionInitialization.ApiUrl = url;
                // The handler is added to a static event and stays attached after this test.
                KBApplictionInitialization.Socket_OnlineStateChanged += (s, e) => states.Add(e.IsOnline);

                Assert.True(KBApplictionInitialization.CheckUserBaseData());
                Assert.Equal("KBSHOP1", KBApplictionInitialization.ApplictionContext().KBShopId);
                Assert.Equal("tok-2088", KBApplictionInitialization.ApplictionContext().AuthToken.app_auth_token);

                KBApplictionInitialization.StartSocketServices();
                var login = server.Read();
                Assert.Equal(CallMethod.Login, login.CallType);
                // The login payload is expected to be the user ID followed by "_one".
                Assert.Equal("2088_one", login.Data);
                server.Send(CallMethod.Login, "1");
                // Passes only if an event arrives within 10 seconds and reports online; a false
                // event or a timeout fails.
                Assert.True(states.TryTake(out var online, 10000) && online);
                http.Stop();
            }
        }

        [Fact]
        public void CheckUserBaseDataNeedsBothAccountAndShop()
        {
            // The JSON literal "null" means no stored account.
            KBTestServices.BasicData.KBConfig = "null";
            Assert.False(KBApplictionInitialization.CheckUserBaseData());

            // An account without a shop ID is still rejected; both are required.
            KBTestServices.BasicData.KBConfig = "{\"AliUserId\":\"2088\"}";
            ConfigMgr.SaveShopConfig(new ShopConfig { ShopId = "" });
            Assert.False(KBApplictionInitialization.CheckUserBaseData());
        }
    }
}
