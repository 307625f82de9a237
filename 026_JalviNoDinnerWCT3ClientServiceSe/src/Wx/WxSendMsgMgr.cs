// Plain stand-in for sending the queued WeChat messages (a WeChat service outside this project): nothing is sent.
using JalviNo.Dinner.KB.ClientService;

namespace JalviNo.Dinner.WCT3.ClientService.Wx
{
    public class WxSendMsgMgr
    {
        public static void DoWork()
        {
            ClientLogger.Info("微信消息发送：未接入微信服务，不发送");
        }
    }
}
