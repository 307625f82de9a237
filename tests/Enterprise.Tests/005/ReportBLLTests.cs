/*
 * Runs the member deposit-present query with the SQL Server backend selected and no reachable
 * database. It expects a JSON reply with Code 1 and a failure message, and no entry left under the
 * test lock key in MobilePosConfig.Current.CashLock.
 */
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.ServiceModel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.MobilePOS
{
    [Collection("MobilePos")]
    public class BllTests
    {
        [Fact]
        public void MemberDepositPresentReportsTheFailedConnection()
        {
            MobilePos.UseSqlServer();
            var request = new Request<MemberQueryDepositPresent> { Data = new MemberQueryDepositPresent { ch_memberno = "M001" } };

            var result = JObject.Parse(new VipMemberBLL().QueryDepositPresent(request));

            Assert.Equal(1, (int)result["Code"]);
            Assert.StartsWith("查询充值赠送失败", (string)result["Message"]);
            // the failure released the one-request lock
            Assert.Null(JALVINO.MobilePOS.Common.MobilePosConfig.Current.CashLock["LOCK-TEST"]);
        }
    }
}
