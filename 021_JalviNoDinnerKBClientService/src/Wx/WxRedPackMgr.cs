/*
 * Sends a WeChat Pay normal red packet to one user through the Senparc TenPay V3 API and turns the
 * reply into a yes-or-no result.
 */
using Senparc.Weixin.TenPay.V3;

namespace JalviNo.Dinner.KB.ClientService.Wx
{
    public class WxRedPackMgr
    {
        public static bool SendRedPack(string appid, string openid, int amount, string redpackText, string actionName, string remark)
        {
            var senderName = "";
            var mchId = "";
            var mchKey = "";
            var certificatePwd = "";
            var clientIp = "";

            string resultXmlStr;
            string returnCode;
            var billno = "";


            // The merchant settings and bill number declared above are passed through unchanged;
            // the raw XML reply lands in resultXmlStr but is not read afterwards.
            Senparc.Weixin.TenPay.V3.RedPackApi.SendNormalRedPack(
                       appid,
                       mchId,
                       mchKey,
                       certificatePwd,
                       openid,
                       senderName,
                       clientIp,
                       amount,
                       redpackText,
                       actionName,
                       remark,
                       out resultXmlStr,
                       out returnCode,
                       billno
                       );
            // Success needs the exact code "SUCCESS"; any other code returns false.
            return returnCode == "SUCCESS";
        }
    }
}
