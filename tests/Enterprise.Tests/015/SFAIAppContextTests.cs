/*
 * Feeds raw JSON messages to SFAIAppContext's private receive handler on the shared Current
 * instance and checks what reaches the host. A success reply with cmd 1 sets _SFHandle from the
 * CashierDialog value, and cmd 200 passes the dishes on through SFAIHelper.SendSaleDishes. A
 * failure code, or text that is not JSON, passes nothing on and must not throw, since Invoke would
 * rethrow and fail the test.
 */
using System.Reflection;
using EVMETOR.AlroTro;
using Xunit;

namespace Enterprise.Tests.AlroTro
{
    public class SFAIAppContextTests
    {
        private static void Receive(string message)
        {
            typeof(SFAIAppContext).GetMethod("_webSocketClient_OnMessageReceived", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(SFAIAppContext.Current, new object[] { message });
        }

        [Fact]
        public void AnswersOfTheAIProgramReachTheHost()
        {
            string sold = null;
            SFAIHelper.SendSaleDishes = s => sold = s;

            Receive("{\"cmd\":1,\"code\":\"00000\",\"data\":\"{\\\"CashierDialog\\\":\\\"4711\\\"}\"}");
            Receive("{\"cmd\":200,\"code\":\"00000\",\"data\":\"[{\\\"name\\\":\\\"黄瓜\\\",\\\"code\\\":\\\"10001\\\",\\\"price\\\":1.2,\\\"score\\\":0.9}]\"}");

            Assert.Equal(4711, SFAIAppContext.Current._SFHandle);
            // only the SendDish fields go on to the host
            Assert.Contains("\"code\":\"10001\"", sold);
            Assert.DoesNotContain("score", sold);

            sold = null;
            Receive("{\"cmd\":200,\"code\":\"00001\",\"message\":\"camera\",\"data\":\"[]\"}");
            Receive("not json");
            Assert.Null(sold);
        }
    }
}
