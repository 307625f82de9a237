/*
 * Tests the KB client service taken from ClientServiceContainer. Order notifications go through
 * PushOrder to a recording sync service. Dish data is uploaded to a gateway process that the tests
 * start themselves, and the member-amount cipher is checked under several product codes.
 * KBTestServices.Sync records each call as a colon-separated string, so every test that reads it
 * clears it first. The upload tests run in their own application domain through RunInDomain, and
 * they kill the gateway process in a finally block.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Aop.Api.Domain;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.KB.ClientService.ServiceContainer;
using JalviNo.Dinner.KB.SocketMiddleware.Interface;
using Xunit;

namespace Enterprise.Tests.KBClientService
{
    /// <summary>
    /// Tests in one xUnit collection run one after another. That matters here because they share
    /// KBTestServices.Sync and ClientContext.Current.
    /// </summary>
    [Collection("KB")]
    public class KBServiceTests
    {
        /// <summary>
        /// biz_content is itself a JSON string, so the inner quotes are escaped twice. For A1 and
        /// CANCEL the payload is {"biz_content":"{\"order_id\":\"A1\",\"status\":\"CANCEL\"}"}.
        /// </summary>
        private static string Notify(string orderId, string status)
        {
            return "{\"biz_content\":\"{\\\"order_id\\\":\\\"" + orderId + "\\\",\\\"status\\\":\\\"" + status + "\\\"}\"}";
        }

        [Fact]
        public void PushOrderHandsOrderStatusToTheSyncService()
        {
            var sync = KBTestServices.Sync;
            sync.Calls.Clear();
            var kb = ClientServiceContainer.Instance.GetService<IKBClientServicecs>();

            kb.PushOrder(Notify("A1", "CANCEL"));
            kb.PushOrder(Notify("A2", "REJECT"));
            kb.PushOrder(Notify("A3", "REFUND"));
            kb.PushOrder(Notify("A4", "FINISH"));
            kb.PushOrder(Notify("A5", "PARTIAL_REFUND"));

            // Five pushes give four calls, because PARTIAL_REFUND reaches no sync method. CANCEL
            // becomes a user cancel and REJECT a shop cancel, and the calls keep the push order.
            Assert.Equal(new[] { "Cancel:A1:UserCancel", "Cancel:A2:ShopCancel", "Refund:A3", "Finish:A4" }, sync.Calls);
        }

        [Fact]
        public void UploadedCategorySpecDishAndSkuKeepTheIdsTheGatewayAnswered()
        {
            // A domain of its own: once a test has started System.Web's HttpRuntime, Mono reads appSettings as a web site.
            Enterprise.Tests.MobileShop.MobileShopServiceTests.RunInDomain(Upload);
        }

        /// <summary>
        /// The cloud stand-in as README starts it, once it listens; the tests' App.config points AopGatewayUrl at its port.
        /// </summary>
        static Process StartCloud()
        {
            string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "StoreHelperCloud.exe");
            // Standard output is redirected so that the next line can block on it. Standard input
            // is redirected as well.
            var cloud = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 18397 18398")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true });
            // Reading the first line makes the caller wait until the process has written it.
            // Without this wait, the first upload could reach the gateway before it accepts
            // connections.
            cloud.StandardOutput.ReadLine(); // "cloud on ...": it listens
            return cloud;
        }

        static void Upload()
        {
            using (var cloud = StartCloud())
            {
                try
                {
                    var sync = KBTestServices.Sync;
                    sync.Calls.Clear();
                    var kb = ClientServiceContainer.Instance.GetService<IKBClientServicecs>();

                    // Each sync call answers the gateway's id in Data. The category id becomes the
                    // dish's CatetoryBigId, so the category must be uploaded before the dish.
                    var series = kb.DishCtetorySync(new KbdishDictionary { Name = "热菜", ExtInfo = "01" }, "2088", "tok");
                    var spec = kb.DishSpecSync(new KbdishDictionary { Name = "大份" }, "2088", "tok");
                    var dish = new KbdishInfo
                    {
                        OutDishId = "D1", DishName = "鱼香肉丝", CatetoryBigId = (string)series.Data, Status = "open", TypeBig = "single",
                        DishSkuList = new List<KbdishSkuInfo> { new KbdishSkuInfo { SpecCode01 = "大份", SellPrice = "28" } }
                    };
                    var added = kb.DishSync(dish, "2088", "tok");
                    // The dish id the gateway answered has to be set on the dish before
                    // DishSkuSync uploads its SKU list.
                    dish.DishId = (string)added.Data;
                    Assert.True(kb.DishSkuSync(dish, "2088", "tok").State);

                    // The first three calls pair the local code (ExtInfo 01, the spec name,
                    // OutDishId D1) with the gateway's id. The SKU id is not known in advance, so
                    // only the prefix of the fourth call is checked.
                    Assert.Equal(new[] { "Series:01:" + series.Data, "Spec:大份:" + spec.Data, "Dish:D1:" + added.Data }, sync.Calls.Take(3));
                    Assert.StartsWith("Sku:D1:大份:", sync.Calls[3]);
                    // The last colon-separated field of each call is its gateway id. Four distinct
                    // non-empty ids show that each upload got an id of its own.
                    var ids = sync.Calls.Select(c => c.Split(':').Last()).ToList();
                    Assert.Equal(4, ids.Where(id => id != "").Distinct().Count());
                }
                finally
                {
                    // Killing the process in finally keeps a failed assertion from leaving the
                    // gateway running for the next test.
                    cloud.Kill();
                }
            }
        }

        [Fact]
        public void MemberAmountCipherFollowsTheProductCode()
        {
            ClientContext.Current.ProductCode = "isscyms3";
            // The first product code round-trips 12.5 through encrypt and decrypt, and it decrypts
            // "0" to 0. The second writes 8 as the plain text "8", and an unknown code makes
            // encryption throw.
            Assert.Equal(12.5m, DESHelper.MemAmountDecrypt(DESHelper.MemAmountEncrypt(12.5m)));
            Assert.Equal(0m, DESHelper.MemAmountDecrypt("0"));
            ClientContext.Current.ProductCode = "okcyv13";
            Assert.Equal("8", DESHelper.MemAmountEncrypt(8m));
            ClientContext.Current.ProductCode = "other";
            Assert.Throws<System.Exception>(() => DESHelper.MemAmountEncrypt(1m));
        }

        [Fact]
        public void ARedPackTheGatewayRefusesIsReportedAsNotSent()
        {
            // The refusal is answered as false rather than as an exception.
            Assert.False(JalviNo.Dinner.KB.ClientService.Wx.WxRedPackMgr.SendRedPack("wx1", "o1", 100, "text", "action", "remark"));
        }

        [Fact]
        public void AStoppedDishWhoseDeleteFailsIsNotAddedAgain()
        {
            Enterprise.Tests.MobileShop.MobileShopServiceTests.RunInDomain(DeleteStopped);
        }

        static void DeleteStopped()
        {
            using (var cloud = StartCloud())
            {
                try
                {
                    var sync = KBTestServices.Sync;
                    sync.Calls.Clear();
                    var kb = ClientServiceContainer.Instance.GetService<IKBClientServicecs>();

                    // The gateway holds no dish 999, so its delete fails, and so does the one retry.
                    var stopped = kb.DishSync(new KbdishInfo { OutDishId = "D9", DishName = "停售菜", DishId = "999", Status = "stop", TypeBig = "single" }, "2088", "tok");
                    Assert.False(stopped.State);
                    // An empty call list shows that the failed delete is not followed by an add or
                    // by any other sync call.
                    Assert.Empty(sync.Calls);
                }
                finally
                {
                    cloud.Kill();
                }
            }
        }
    }
}
