using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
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
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:18391/");
            listener.Start();
            string received = null;
            var pos = Task.Run(() =>
            {
                var context = listener.GetContext();
                received = context.Request.Url.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd();
                var bytes = Encoding.UTF8.GetBytes("\"done\"");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            });
            // A domain of its own reads the port from this assembly's config, whatever the web
            // handler tests did to this domain's configuration.
            var domain = AppDomain.CreateDomain("pos", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(CallFinish);
                Assert.Equal("done", domain.GetData("answer"));
                pos.Wait();
                Assert.Equal("/MircroOrderService/FinishOrderOnBranch {\"tableNo\":\"A01\",\"amount\":12.5,\"tradeno\":\"T9\"}", received);
                listener.Close();
                // With the POS gone the failure comes back as the text "false".
                domain.DoCallBack(CallFinish);
                Assert.Equal("false", domain.GetData("answer"));
            }
            finally
            {
                listener.Close();
                AppDomain.Unload(domain);
            }
        }

        static void CallFinish()
        {
            ClientServiceContainer.ServiceAssembly = typeof(ProxyOrderService).Assembly;
            var service = ClientServiceContainer.Instance.GetService<IProxyOrderService>();
            AppDomain.CurrentDomain.SetData("answer", service.FinishOrderOnBranch("A01", 12.5m, "T9"));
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
