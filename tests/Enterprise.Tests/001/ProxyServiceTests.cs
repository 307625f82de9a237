using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using JALVINO.BCP;
using JalviNo.AddonSocketClient.Services;
using JalviNo.ProxyMiddleWare.Interfaces;
using JalviNo.ProxyMiddleWare.Model;
using Xunit;

namespace Enterprise.Tests.ProxyServices
{
    public class ProxyServiceTests
    {
        [Fact]
        public void OrderServiceFromTheContainerPostsToTheLocalPos()
        {
            // Start the local POS on port 18391 with its output redirected, so its first line can
            // be read as a ready signal.
            var pos = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LocalPos.exe") + "\" 18391")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // A domain of its own reads the port from this assembly's config, whatever the web
            // handler tests did to this domain's configuration.
            var domain = AppDomain.CreateDomain("pos", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Block until the POS prints its first line, so the order call does not race the
                // POS startup.
                pos.StandardOutput.ReadLine();
                // The order, the read-back and both finish calls run inside the separate domain.
                // They return one space-joined string through the domain data.
                domain.DoCallBack(OrderThenFinish);
                // In order: the send result, the dish number, the amount 2 × 6.25 = 12.50, the
                // finish with 12, then the finish with 12.5.
                Assert.Equal("ok D1 12.50 false true", domain.GetData("answer"));
                pos.Kill();
                // Wait for the exit, so the next call finds the process gone.
                pos.WaitForExit();
                // With the POS gone the failure comes back as the text "false".
                domain.DoCallBack(CallFinish);
                Assert.Equal("false", domain.GetData("answer"));
            }
            finally
            {
                // Only kill if it is still running, because the try may have thrown before the
                // kill above.
                if (!pos.HasExited) pos.Kill();
                AppDomain.Unload(domain);
            }
        }

        static IProxyOrderService OrderService()
        {
            // Set the assembly before Instance is read, so the container resolves from the
            // assembly that holds ProxyOrderService.
            ClientServiceContainer.ServiceAssembly = typeof(ProxyOrderService).Assembly;
            return ClientServiceContainer.Instance.GetService<IProxyOrderService>();
        }

        static void OrderThenFinish()
        {
            var service = OrderService();
            string sent = service.SendOrderToBranch(new ScanCodeOrderMasterModel { tableno = "A01", orderno = "O1",
                Details = new List<ScanCodeOrderDetailModel> { new ScanCodeOrderDetailModel { itemno = "D1", ordernum = 2, saleprice = 6.25m } } });
            var line = service.GetTableOrder("A01").Single();
            AppDomain.CurrentDomain.SetData("answer", string.Join(" ", sent, line.ch_dishno, line.num_amt,
                service.FinishOrderOnBranch("A01", 12m, "T9"), service.FinishOrderOnBranch("A01", 12.5m, "T9")));
        }

        static void CallFinish()
        {
            AppDomain.CurrentDomain.SetData("answer", OrderService().FinishOrderOnBranch("A01", 12.5m, "T9"));
        }

        [Fact]
        public void MemberServiceChecksItsInputsAndCodesBeforeTheDatabase()
        {
            var service = new ProxyMemberService();
            Assert.Equal(EnumCode.获取用户OpenID失败, service.GetMember("").Code);
            Assert.Equal(EnumCode.验证码错误, service.BindMemberTel_Code("123456", "openid", "13800000000").Code);
            Assert.Equal(EnumCode.验证码错误, service.QueryCode("13800000000").Code);
        }

        [Fact]
        public void ShopServiceReportsTheFailedConnection()
        {
            var result = new ProxyShopService().GetBranchInfo("001");
            Assert.False(result.State);
            Assert.False(string.IsNullOrEmpty(result.Msg));
            Assert.Null(new ProxyShopService().GetEvmetorPayId());
        }
    }
}
