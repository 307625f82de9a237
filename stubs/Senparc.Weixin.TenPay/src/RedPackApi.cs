// Plain stand-in for the WeChat pay SDK (not served): the red-pack call that 021's WxRedPackMgr makes.
// Nothing is paid: it always answers FAIL.
namespace Senparc.Weixin.TenPay.V3
{
    public static class RedPackApi
    {
        public static object SendNormalRedPack(string appId, string mchId, string tenPayKey, string tenPayCertPath,
            string openId, string senderName, string iP, int redPackAmount, string wishingWord, string actionName,
            string remark, out string resultXml, out string returnCode, string billNo)
        {
            resultXml = "<xml><return_code>FAIL</return_code><return_msg>NOTPAID</return_msg></xml>";
            returnCode = "FAIL";
            return null;
        }
    }
}
