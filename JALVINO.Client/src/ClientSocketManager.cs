using System;
using System.Net;
using System.Threading;
using JALVINO.BCP;
using JALVINO.Client.Socket;
using JALVINO.Client.Socket.Handlers;
using JALVINO.Client.Socket.Messages;
using JalviNo.SocketBase;
using JalviNo.SocketClient;
using Newtonsoft.Json;
using SuperSocket.ClientEngine;

namespace JALVINO.Client
{
    /// <summary>
    /// 客户端 Socket 管理：连接服务端，用 key 登录，保持心跳，断线重连，
    /// 并把服务端的服务调用交给服务容器执行
    /// </summary>
    public class ClientSocketManager
    {
        /// <summary>心跳与重连间隔（毫秒）</summary>
        public static int KeepAliveInterval = 30000;

        private readonly string ip;
        private readonly int port;
        private readonly string key;
        private readonly ServiceCallHandler handler;
        private AsyncTcpSession session;
        private PackageReceiver receiver;
        private Timer keepAliveTimer;
        private bool banned;
        private bool reported;

        public ClientSocketManager(string ip, int port, string key, ClientServiceContainer container)
        {
            this.ip = ip;
            this.port = port;
            this.key = key;
            this.handler = new ServiceCallHandler(container);
        }

        public string ClientName { get; set; }

        public bool IsOnline { get; private set; }

        public event EventHandler<OnlineStateChangeEventArgs> OnlineStateChanged;

        public event EventHandler<BanEventArgs> ClientBanned;

        public void Connect()
        {
            Open();
            if (keepAliveTimer == null)
            {
                keepAliveTimer = new Timer(KeepAlive, null, KeepAliveInterval, KeepAliveInterval);
            }
        }

        private void Open()
        {
            receiver = new PackageReceiver();
            session = new AsyncTcpSession();
            session.Connected += (s, e) => Send(CallMethod.Login, key);
            session.Closed += (s, e) => SetOnline(false, "连接已断开");
            session.Error += (s, e) => SetOnline(false, e.Exception.Message);
            session.DataReceived += Session_DataReceived;
            session.Connect(new IPEndPoint(IPAddress.Parse(ip), port));
        }

        private void KeepAlive(object state)
        {
            if (banned)
            {
                return;
            }
            if (session != null && session.IsConnected)
            {
                Send(CallMethod.Heartbeat, "");
            }
            else
            {
                Open();
            }
        }

        private void Session_DataReceived(object sender, DataEventArgs e)
        {
            foreach (CommonPackageInfo package in receiver.Receive(e.Data, e.Offset, e.Length))
            {
                switch (package.CallType)
                {
                    case CallMethod.Login:
                        SetOnline(package.Data == "1", package.Data == "1" ? "登录成功" : package.Data);
                        break;
                    case CallMethod.Ban:
                        banned = true;
                        ClientBanned?.Invoke(this, new BanEventArgs(ClientName, package.Data));
                        session.Close();
                        break;
                    case CallMethod.Request:
                        ServiceResult result = handler.Handle(JsonConvert.DeserializeObject<ServiceCall>(package.Data));
                        Send(CallMethod.Response, JsonConvert.SerializeObject(result), true);
                        break;
                }
            }
        }

        private void Send(CallMethod callType, string data, bool useGZip = false)
        {
            byte[] frame = new CommonPackageInfo(callType, data, useGZip).ToBytes();
            session.Send(new ArraySegment<byte>(frame));
        }

        private void SetOnline(bool isOnline, string message)
        {
            if (reported && IsOnline == isOnline)
            {
                return;
            }
            reported = true;
            IsOnline = isOnline;
            OnlineStateChanged?.Invoke(this, new OnlineStateChangeEventArgs(ClientName, isOnline, message));
        }
    }
}
