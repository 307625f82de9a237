// Stands in for the till program that loads the mobile POS: the till hands in the XSKHelper hooks
// (028 src/Business/XSKHelper.cs). Only the hooks that the mobile POS calls are handed in. Bill numbers
// go on to 027's BillNoDAL; the till's own functions answer as a till holding no member data: no member,
// no tickets or dish tickets, not on line, normal POS mode, no wipe-zero, no report data, no deposit rules,
// flows or recharges, no member points, every deposit refused and no ticket used.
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
            XSKHelper.MemberQuery = content => null;
            XSKHelper.GetTicket = memberNo => "[]";
            XSKHelper.GetDishTicketByMemberNo = memberNo => "[]";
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
    }
}
