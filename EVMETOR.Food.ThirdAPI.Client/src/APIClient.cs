/*
 * Keeps one WebSocket to the head-office ThirdAPI and answers each received frame on the same
 * socket with the reply Handle builds. Open, close and error events all report the socket's
 * current state through StateChanged, and errors are logged first. ClientService must be set
 * before frames arrive, since Handle invokes its methods by reflection. Any failure becomes a
 * reply with State "0".
 */
using System;
using System.Linq;
using EVMETOR.Food.ThirdAPI.Middleware;
using EVMETOR.Middleware;
using Newtonsoft.Json;
using WebSocket4Net;

namespace EVMETOR.Food.ThirdAPI.Client
{
    /// <summary>
    /// 第三方API的门店端：连接总部的 ThirdAPI WebSocket，收到 CallClientMessage 帧后调用
    /// ClientService 的同名方法（MethodParams 依次为参数，非字符串参数为 JSON），以 ClientBackMessage 帧应答
    /// </summary>
    public static class APIClient
    {
        private static WebSocket _socket;

        public static ISISSFoodThirdAPI ClientService { get; set; }

        public static Action<WebSocketState> StateChanged { get; set; }

        public static void Start(string url, string branchNo)
        {
            url = url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? "ws" + url.Substring(4) : url;
            // The branch number is URL-escaped, and a null one is sent as an empty value.
            _socket = new WebSocket(url + "?branchno=" + Uri.EscapeDataString(branchNo ?? ""));
            _socket.Opened += (s, e) => OnState();
            _socket.Closed += (s, e) => OnState();
            _socket.Error += (s, e) => { Logger.WriteThirdApiLog("ThirdAPI WebSocket 异常", e.Exception); OnState(); };
            _socket.MessageReceived += (s, e) => _socket.Send(Handle(e.Message));
            _socket.Open();
        }

        private static void OnState()
        {
            StateChanged?.Invoke(_socket.State);
        }

        /// <summary>
        /// 处理一帧调用，返回应答帧
        /// </summary>
        public static string Handle(string message)
        {
            var call = new CallClientMessage(message);
            var back = new ClientBackMessage { RequestID = call.RequestID, DataKey = call.DataKey, CallMethod = call.CallMethod };
            try
            {
                var method = typeof(ISISSFoodThirdAPI).GetMethod(call.CallMethod);
                if (method == null) throw new MissingMethodException(typeof(ISISSFoodThirdAPI).Name, call.CallMethod);
                // Parameters beyond the supplied list receive null, so a call with fewer values
                // still runs.
                var args = method.GetParameters().Select((p, i) => i >= call.MethodParams.Count ? null
                    : p.ParameterType == typeof(string) ? call.MethodParams[i] : JsonConvert.DeserializeObject(call.MethodParams[i], p.ParameterType)).ToArray();
                // Invoke wraps an exception thrown inside the service method in a
                // TargetInvocationException, which is why the catch reports the inner exception's
                // message.
                var result = (ThAPIResult)method.Invoke(ClientService, args);
                back.State = result.State ? "1" : "0";
                back.Msg = result.Msg;
                back.Code = result.Code;
                back.Data = result.Data == null ? null : JsonConvert.SerializeObject(result.Data);
            }
            catch (Exception ex)
            {
                Logger.WriteThirdApiLog("ThirdAPI 调用失败：" + call.CallMethod, ex);
                back.State = "0";
                back.Msg = (ex.InnerException ?? ex).Message;
            }
            return back.ToSocketString();
        }
    }
}
