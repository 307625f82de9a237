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
            ClientServiceContainer.ServiceAssembly = typeof(ProxyOrderService).Assembly;
            var service = ClientServiceContainer.Instance.GetService<IProxyOrderService>();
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
            try
            {
                Assert.Equal("done", service.FinishOrderOnBranch("A01", 12.5m, "T9"));
                pos.Wait();
                Assert.Equal("/MircroOrderService/FinishOrderOnBranch {\"tableNo\":\"A01\",\"amount\":12.5,\"tradeno\":\"T9\"}", received);
            }
            finally
            {
                listener.Close();
            }
            // With the POS gone the failure comes back as the text "false".
            Assert.Equal("false", service.FinishOrderOnBranch("A01", 1m, "T9"));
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
