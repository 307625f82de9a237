// Stands in for the till program that loads the mobile POS: the till hands in the XSKHelper hooks
// (028 src/Business/XSKHelper.cs). Only the hooks that the mobile POS calls are handed in. Bill numbers,
// member and ticket queries go on to 027's BillNoDAL and VipMemberDAL; the till's own functions get
// plain answers: not on line, normal POS mode, no wipe-zero, no report data, no deposit rules, flows or
// recharges, no member points, every deposit refused and no ticket used.
using System.Data;
using JALVINO.MobilePOS.Business;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.DAL;
using JALVINO.MobilePOS.ServiceModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVMETOR.Host
{
    public static class TillHooks
    {
        public static void HandIn()
        {
            XSKHelper.BillNoCreator = transaction => new BillNoDAL().GenerateNewNum(MobilePosConfig.Current.SetupBranchNo, "T");
            XSKHelper.MemberQuery = content => Data(new VipMemberDAL().Query(new Request<MemberQuery> { DeviceType = string.Empty, Data = new MemberQuery { Content = content } }));
            XSKHelper.GetTicket = memberNo => Data(new VipMemberDAL().Ticket(new Request<MemberTicket> { Data = new MemberTicket { ch_memberno = memberNo } }));
            XSKHelper.GetDishTicketByMemberNo = memberNo => JsonConvert.SerializeObject(new VipMemberDAL().GetDishTicketsByMemNo(memberNo));
            XSKHelper.UseDishTicket = tickets => null;
            XSKHelper.IsOnLine = () => false;
            XSKHelper.GetReportData = query => new JArray();
            XSKHelper.GetPosMode = () => true;
            XSKHelper.CalcuateWipeZero = amount => 0m;
            XSKHelper.QueryDepositPresent = memberNo => "[]";
            XSKHelper.QueryDepositOther = memberNo => "[]";
            XSKHelper.QueryDepositFlow = memberNo => "[]";
            XSKHelper.Deposit = (memberNo, voucherName, voucherNo, payModeNo, amount, operId, redOperId) =>
                JsonConvert.SerializeObject(new DepositResult { retcode = "N", msg = "此处不受理储值" });
            XSKHelper.GetMemberPoint = (memberNo, payNo) => null;
            XSKHelper.GetMemberRecharge = period => new DataTable();
        }

        /// <summary>The Data of a DAL answer, or its message thrown when it failed.</summary>
        private static string Data(string response)
        {
            var answer = JObject.Parse(response);
            if ((int)answer["Code"] != Codes.SUCCESS)
            {
                throw new System.InvalidOperationException((string)answer["Message"]);
            }
            return answer["Data"] == null ? null : answer["Data"].ToString(Formatting.None);
        }
    }
}
