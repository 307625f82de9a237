using System;

namespace JALVINO.Client
{
    /// <summary>
    /// 在线状态变化
    /// </summary>
    public class OnlineStateChangeEventArgs : EventArgs
    {
        public OnlineStateChangeEventArgs(string clientName, bool isOnline, string message)
        {
            ClientName = clientName;
            IsOnline = isOnline;
            Message = message;
        }

        public string ClientName { get; private set; }

        public bool IsOnline { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>
    /// 客户端被服务端禁止
    /// </summary>
    public class BanEventArgs : EventArgs
    {
        public BanEventArgs(string clientName, string reason)
        {
            ClientName = clientName;
            Reason = reason;
        }

        public string ClientName { get; private set; }

        public string Reason { get; private set; }
    }
}
