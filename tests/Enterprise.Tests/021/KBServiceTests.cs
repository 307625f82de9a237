using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.KB.ClientService.ServiceContainer;
using JalviNo.Dinner.KB.SocketMiddleware.Interface;
using Xunit;

namespace Enterprise.Tests.KBClientService
{
    [Collection("KB")]
    public class KBServiceTests
    {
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

            Assert.Equal(new[] { "Cancel:A1:UserCancel", "Cancel:A2:ShopCancel", "Refund:A3", "Finish:A4" }, sync.Calls);
        }

        [Fact]
        public void MemberAmountCipherFollowsTheProductCode()
        {
            ClientContext.Current.ProductCode = "isscyms3";
            Assert.Equal(12.5m, DESHelper.MemAmountDecrypt(DESHelper.MemAmountEncrypt(12.5m)));
            Assert.Equal(0m, DESHelper.MemAmountDecrypt("0"));
            ClientContext.Current.ProductCode = "okcyv13";
            Assert.Equal("8", DESHelper.MemAmountEncrypt(8m));
            ClientContext.Current.ProductCode = "other";
            Assert.Throws<System.Exception>(() => DESHelper.MemAmountEncrypt(1m));
        }
    }
}
