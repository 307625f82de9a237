/*
 * Tests the mobile shop client service. The Web API controllers are self-hosted over HTTP, the
 * login and download paths run with no reachable store SQL Server, OrderController runs against a
 * substituted store query layer, client registration goes to a local cloud listener, and the
 * upload busy flag is checked. Each test body is a static method run through RunInDomain. Each
 * domain therefore starts with fresh statics, such as StoreAnswers.IntId and the GlobalSettings
 * values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.SelfHost;
using JALVINO.BCP;
using JalviNo.Dinner.MobileShop.ClientMiddleware.Business;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;
using JalviNo.Dinner.MobileShop.ClientService.ClientController;
using JalviNo.Dinner.MobileShop.ClientService.Util;
using JalviNo.SocketClient;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.MobileShop
{
    /// <summary>
    /// Each test runs in a domain of its own: the settings come from this assembly's config, and
    /// GlobalSettings keeps the client ID and trial date in statics.
    /// </summary>
    public class MobileShopServiceTests
    {
        static string Get(string url)
        {
            // UTF-8 decoding is needed so the Chinese messages compare equal.
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(url);
            }
        }

        /// <summary>
        /// The new domain reuses this domain's setup information, so it has the same base directory
        /// and config file. The domain is unloaded in finally, even when the job throws.
        /// </summary>
        internal static void RunInDomain(CrossAppDomainDelegate job)
        {
            var domain = AppDomain.CreateDomain("mobileshop", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(job);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void HostedControllersAnswerOverHttpAndTheSocketContainer()
        {
            RunInDomain(ServeAndCall);
        }

        static void ServeAndCall()
        {
            // The container resolves controllers from their own assembly, both for HTTP routes and
            // for the interface-name lookups below.
            ClientServiceContainer.ServiceAssembly = typeof(ConfigController).Assembly;
            var config = new HttpSelfHostConfiguration("http://127.0.0.1:18392");
            // No id segment: the controller and action come straight from the path.
            config.Routes.MapHttpRoute("api", "api/{controller}/{action}");
            var server = new HttpSelfHostServer(config);
            server.OpenAsync().Wait();
            try
            {
                var epos = JObject.Parse(Get("http://127.0.0.1:18392/api/Config/GetAppEposConfig"));
                Assert.True((bool)epos["State"]);
                // The client ID is a GUID returned in Code. Later replies are compared to it.
                string clientId = (string)epos["Code"];
                Assert.True(Guid.TryParse(clientId, out _));

                // The device ID is checked before the store database; either way Code is the client ID.
                var empty = JObject.Parse(Get("http://127.0.0.1:18392/api/Config/Regist?uuid=&name=pad"));
                Assert.Equal("设备号不能为空", (string)empty["Msg"]);
                Assert.Equal(clientId, (string)empty["Code"]);
                // With a device ID the call reaches the store database. That fails, so State is
                // false with a message, and Code still carries the client ID.
                var regist = JObject.Parse(Get("http://127.0.0.1:18392/api/Config/Regist?uuid=dev1&name=pad"));
                Assert.False((bool)regist["State"]);
                Assert.Equal(clientId, (string)regist["Code"]);
                Assert.False(string.IsNullOrEmpty((string)regist["Msg"]));

                // Only the type name before the bar appears in the message.
                var unknown = JObject.Parse(Get("http://127.0.0.1:18392/api/Config/DownloadData?uuid=dev1&dataType=Foo|2"));
                Assert.StartsWith("门店未对接【Foo】下载接口", (string)unknown["Msg"]);

                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // A minimal order is posted as JSON. The call fails when asking the store for
                    // a bill number.
                    var confirm = JObject.Parse(client.UploadString("http://127.0.0.1:18392/api/Order/Confirm",
                        "{\"evmetor_tno\":\"A01\",\"Data\":{\"Details\":[{\"itemno\":\"D1\",\"ordernum\":1}]}}"));
                    Assert.Equal("获取线下开单号失败", (string)confirm["Msg"]);
                }

                // The socket client finds the same controllers by interface name.
                Assert.IsType<ConfigController>(ClientServiceContainer.Instance.GetService("IConfig"));
                Assert.IsType<OrderController>(ClientServiceContainer.Instance.GetService("ISocketOrder"));
            }
            finally
            {
                // The wait for CloseAsync frees the port before the domain is unloaded.
                server.CloseAsync().Wait();
            }
        }

        [Fact]
        public void LoginAndDownloadsRunTheMobilePosQueries()
        {
            RunInDomain(Login);
        }

        static void Login()
        {
            ClientServiceContainer.ServiceAssembly = typeof(ConfigController).Assembly;
            var result = new ConfigController().Login("dev1", "1001", "1001", "1.0");

            // DownloadDAL.OperatorInfo's own failure text around the SqlClient error of the absent store server.
            Assert.False(result.State);
            Assert.StartsWith("下载操作员失败： System.Data.SqlClient.SqlException", result.Msg);
            Assert.Contains("DownloadDAL.OperatorInfo", result.Msg);

            // Each download type reports which DAL method failed: Permission → DownloadOperPur,
            // PayConfig → DownloadPayModes, Dishinfos → DishCls.
            Assert.Contains("DownloadDAL.DownloadOperPur", new ConfigController().DownloadData("dev1", "Permission").Msg);
            Assert.Contains("DownloadDAL.DownloadPayModes", new ConfigController().DownloadData("dev1", "PayConfig").Msg);
            Assert.Contains("DownloadDAL.DishCls[", new ConfigController().DownloadData("dev1", "Dishinfos").Msg);
        }

        [Fact]
        public void TheControllerReadsTheMemberAndAMissingDishIdAsItsOwnFailure()
        {
            RunInDomain(OfflineOrder);
        }

        static void OfflineOrder()
        {
            // Pointing the container at this assembly makes it resolve StoreAnswers as the order
            // service.
            ClientServiceContainer.ServiceAssembly = typeof(StoreAnswers).Assembly;
            // Setting Sent switches StoreAnswers from querying the store to canned answers.
            StoreAnswers.Sent = new Dictionary<string, object[]>();
            var order = new RequestBase<ScanCodeOrderMasterModel> { sxid = "o1", phoneno = "138", evmetor_tno = "A01", Data = new ScanCodeOrderMasterModel { Details = new List<ScanCodeOrderDetailModel>() } };

            // IntId is still null in this fresh domain, so the dish ID query returns no row and
            // the controller reports that failure.
            Assert.Equal("获取线下菜品IntId失败", new OrderController().RequestOfflineData(order).Msg);

            StoreAnswers.IntId = 3;
            new OrderController().RequestOfflineData(order);
            // The member lookup is sent the sxid, the phone number and two empty strings.
            Assert.Equal(new object[] { "o1", "138", "", "" }, StoreAnswers.Sent["pr_wct_get_memberinfo"]);
            // The member is temporary, so the controller leaves it out of the order.
            Assert.Equal("", StoreAnswers.Sent["pr_mobile_RequestOfflineDataV2"][3]);
        }

        /// <summary>
        /// The store database: a temporary member, bill B1, the dish ID once set; keeps the parameters sent.
        /// Other tests' containers find this class too: until a test sets Sent it calls the store as OrderServices does.
        /// </summary>
        public class StoreAnswers : OrderServices
        {
            /// <summary>
            /// While null, pr_mobile_GetOrderIntId returns an empty table.
            /// </summary>
            public static int? IntId;
            /// <summary>
            /// Keyed by procedure name; a second call to the same procedure replaces its recorded
            /// parameters.
            /// </summary>
            public static Dictionary<string, object[]> Sent;

            /// <summary>
            /// Every call returns a table with the columns memberNo and IsTempMember. Only three
            /// procedures get a row: member M1 flagged temporary with "1", bill B1 in the first
            /// column, and the dish ID once it is set.
            /// </summary>
            protected override DataTable Fetch(SqlCommand cmd)
            {
                if (Sent == null) return base.Fetch(cmd);
                Sent[cmd.CommandText] = cmd.Parameters.Cast<SqlParameter>().Select(p => p.Value).ToArray();
                var table = new DataTable();
                table.Columns.Add("memberNo");
                table.Columns.Add("IsTempMember");
                if (cmd.CommandText == "pr_wct_get_memberinfo") table.Rows.Add("M1", "1");
                if (cmd.CommandText == "pr_mobile_GetBillNo") table.Rows.Add("B1");
                if (cmd.CommandText == "pr_mobile_GetOrderIntId" && IntId != null) table.Rows.Add(IntId);
                return table;
            }
        }

        [Fact]
        public void SaveClientInfoTakesTheTrialDateFromTheCloudExceptForYearProducts()
        {
            // The listener answers exactly two requests with the same JSON. received keeps only
            // the last one, so the assertion checks the second save.
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:18393/");
            listener.Start();
            string received = null;
            // The task is not awaited. Closing the listener in finally ends a GetContext that is
            // still waiting.
            var cloud = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var context = listener.GetContext();
                    received = context.Request.Url.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd();
                    var bytes = Encoding.UTF8.GetBytes("{\"State\":true,\"Code\":\"S1\",\"Data\":\"630822816000000000\"}");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            try
            {
                RunInDomain(SaveTwice);
                Assert.StartsWith("/api/ServerInfo/SaveClientInfo {\"ProductCode\":\"issmsj3\"", received);
            }
            finally
            {
                listener.Close();
            }
        }

        static void SaveTwice()
        {
            // For this product, TryLast is expected to be the date taken from the cloud's answer,
            // as asserted below.
            GlobalSettings.SaveClientInfo(new ClientInfo { ProductCode = "issrestv8", LockNo = "L1" });
            // The save completes in the background; waiting until ServerCode appears shows that
            // the answer has been applied.
            WaitFor(() => GlobalSettings.ServerCode == "S1");
            Assert.Equal(new DateTime(2000, 1, 1), GlobalSettings.TryLast);

            // ServerCode is cleared so the next wait sees the second answer, not the first.
            GlobalSettings.ServerCode = null;
            // For issmsj3, TryLast is set more than 11 months ahead instead of taken from the
            // cloud.
            GlobalSettings.SaveClientInfo(new ClientInfo { ProductCode = "issmsj3" });
            WaitFor(() => GlobalSettings.ServerCode == "S1");
            Assert.True(GlobalSettings.TryLast > DateTime.Now.AddMonths(11));
        }

        /// <summary>
        /// Polls up to 100 times, 50 ms apart, which is about 5 seconds, then asserts one last
        /// check.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(done());
        }

        [Fact]
        public void ASecondUploadCallLeavesTheRunningUploadMarked()
        {
            RunInDomain(BusyUpload);
        }

        static void BusyUpload()
        {
            ClientServiceContainer.ServiceAssembly = typeof(ConfigController).Assembly;
            // Marks an upload as already running. The second request must be refused with the
            // progress text as its message, and both settings must stay unchanged.
            GlobalSettings.IsUploadingDataFromShop = true;
            GlobalSettings.UploadingDataProcess = "数据上传：1/3 菜品";
            var busy = new ConfigController().NotifyShopUploadData("dev1", "pad", "");
            Assert.False(busy.State);
            Assert.Equal("数据上传：1/3 菜品", busy.Msg);
            Assert.True(GlobalSettings.IsUploadingDataFromShop);
            Assert.Equal("数据上传：1/3 菜品", GlobalSettings.UploadingDataProcess);
        }
    }
}
