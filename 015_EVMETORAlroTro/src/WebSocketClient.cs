/*
 * Wraps one WebSocket4Net connection to the plugin. Connect opens it and starts a thread that
 * reopens it whenever it is neither open nor connecting, and incoming text or binary frames are
 * raised as strings through OnMessageReceived. Each command method packs a numeric cmd code and a
 * payload into a WSRequest, serializes it to JSON and reports it through OnMessageLog. It then
 * sends the JSON on a background task, dropping it if the socket is not open at that moment. The
 * remaining classes are the JSON shapes exchanged with the plugin, and their lower-case property
 * names are the JSON keys.
 */
using System;
using WebSocket4Net;
using System.Threading;
using SuperSocket.ClientEngine;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EVMETOR.AlroTro
{
    public class WebSocketClient
    {

        //静态成员
        public static int CMD_SF_HANDLE = 1;
        public static int CMD_SF_CLOSE = 2;
        public static int CMD_SF_INFOMATION = 11;
        public static int CMD_SF_SETPARA = 12;

        /// <summary>
        /// These codes also identify incoming replies: SFAIAppContext dispatches on WSResponse.cmd
        /// using CMD_SF_HANDLE, CMD_SF_INFOMATION, CMD_DISH_SENDCMD and CMD_SEND_REC_RESULT.
        /// </summary>
        public static int CMD_DISH_ADD = 100;
        public static int CMD_DISH_SENDCMD = 101;
        public static int CMD_DISH_QUERY_ONE = 110;
        public static int CMD_DISH_QUERY_ALL = 111;
        public static int CMD_DISH_DELETE_ONE = 120;
        public static int CMD_DISH_DELETE_ALL = 121;
        public static int CMD_SEND_REC_RESULT = 200;
        public static int CMD_SF_REVIEW = 202;
        public static int CMD_SET_VISIBLE = 300;
        public static int CMD_SF_SHOWCHILD = 301;
        public static int CMD_SF_SetPosition = 302;

        /// <summary>
        /// Compared with WSResponse.code; SFAIAppContext checks only ECODE_SUCCESS, on
        /// recognition-result replies.
        /// </summary>
        public static string ECODE_SUCCESS = "00000";
        public static string ECODE_FAIL = "00001";
        public static string ECODE_NOT_FOUND = "00400";

        public event Action<WebSocketState> StateChanged;
        public event Action<string> OnMessageReceived;
        public event Action<string> OnMessageLog;


        private WebSocket _clientWebSocket;

        private string _ServerUrl;
        private int _reconnectDelay;  //重连时间间隔
        private bool _isRunning;

        private Thread _thread;
        /// <summary>
        /// Optional hook invoked by the reconnect loop just before each reopen attempt.
        /// </summary>
        public Action DoPing;
        public WebSocketClient(string uri, int reconnectDelay = 15000)
        {
            _ServerUrl = uri;
            _reconnectDelay = reconnectDelay;
        }

        public void Start()
        {
            _isRunning = true;
            Connect();
        }
        public void Stop()
        {
            try
            {
                if (_thread != null)
                {
                    if (_thread.IsAlive)
                    {
                        // Aborting ends the reconnect loop before the socket is nulled below,
                        // since the loop reads _clientWebSocket without a null check.
                        _thread.Abort();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerAI.Log("WebSocketClient Stop Exception:" + ex.Message);
            }
            if (_clientWebSocket != null)
            {
                _clientWebSocket.Close();
                _clientWebSocket.Dispose();
                _clientWebSocket = null;
            }
            _isRunning = false;
        }

        public bool IsOpen
        {
            get
            {
                return _clientWebSocket != null && _clientWebSocket.State == WebSocketState.Open;
            }
        }
        /// <summary>
        /// 开启客户端
        /// </summary>
        public bool Connect()
        {
            bool ret = true;
            try
            {
                // The socket and its handlers are created only once per instance, so repeated
                // Connect calls reuse it and do not subscribe the handlers twice.
                if (_clientWebSocket == null)
                {
                    _clientWebSocket = new WebSocket(_ServerUrl);
                    _clientWebSocket.Opened += new EventHandler(WebSocket_Opened);
                    _clientWebSocket.Error += new EventHandler<SuperSocket.ClientEngine.ErrorEventArgs>(WebSocket_Error);
                    _clientWebSocket.Closed += new EventHandler(WebSocket_Closed);
                    _clientWebSocket.MessageReceived += new EventHandler<MessageReceivedEventArgs>(WebSocket_MessageReceived);
                    _clientWebSocket.DataReceived += _clientWebSocket_DataReceived;
                }
                _clientWebSocket.Open();
                _isRunning = true;
                // Each successful Connect starts another CheckConnection thread; the thread is not
                // marked as background.
                _thread = new Thread(new ThreadStart(CheckConnection));
                _thread.Start();
                LoggerAI.Log("WebSocketClient " + _ServerUrl + " 启动成功");
            }
            catch (Exception ex)
            {
                LoggerAI.Log("WebSocketClient 启动失败:" + ex.ToString());
                ret = false;
                _isRunning = false;
            }
            return ret;
        }

        private void _clientWebSocket_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // Binary frames are decoded as UTF-8 and raised through the same event as text frames,
            // so subscribers see both the same way.
            string msg = System.Text.Encoding.UTF8.GetString(e.Data, 0, e.Data.Length);
            LoggerAI.Log("WebSocketClient DataReceived:" + msg);
            if (OnMessageReceived != null)
            {
                OnMessageReceived(msg);
            }

        }

        /// <summary>
        /// 消息推送
        /// </summary>
        /// <param name="Message"></param>
        public void SendMessage(string Message)
        {
            // Sending runs on a thread-pool task, so callers return at once. The open check
            // happens inside the task, and a message sent while disconnected is discarded without
            // retry.
            Task.Factory.StartNew(() =>
            {
                if (_clientWebSocket != null && _clientWebSocket.State == WebSocketState.Open)
                {
                    _clientWebSocket.Send(Message);
                }

            });
        }

        /// <summary>
        /// 检查连接
        /// </summary>
        private void CheckConnection()
        {
            do
            {
                try
                {
                    // Only a socket that is neither Open nor Connecting is closed and reopened,
                    // which avoids interrupting a connection attempt still in progress.
                    if (_clientWebSocket.State != WebSocketState.Open && _clientWebSocket.State != WebSocketState.Connecting)
                    {
                        if (DoPing != null)
                        {
                            DoPing();
                        }
                        LoggerAI.Log("WebSocketClient Reconnect websocket WebSocketState:" + _clientWebSocket.State.ToString());
                        _clientWebSocket.Close();
                        LoggerAI.Log("WebSocketClient 开始重连");
                        _clientWebSocket.Open();
                    }
                }
                catch (Exception ex)
                {
                    LoggerAI.Log("WebSocketClient 重连失败:" + ex.ToString());
                }
                // The check runs right after Connect and then every _reconnectDelay milliseconds,
                // which is every 15 seconds with the default of 15000. The do-while runs at least
                // once, and the loop ends only after _isRunning turns false and the current sleep
                // finishes.
                Thread.Sleep(_reconnectDelay);
            } while (_isRunning);
        }

        /// <summary>
        /// 消息接收
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebSocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            LoggerAI.Log("WebSocketClient MessageReceived:" + e.Message);
            if (OnMessageReceived != null)
            {
                OnMessageReceived(e.Message);
            }
        }

        /// <summary>
        /// 连接关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebSocket_Closed(object sender, EventArgs e)
        {
            LoggerAI.Log("WebSocketClient websocket_Closed");
            if (StateChanged != null)
            {
                try
                {
                    // Subscriber exceptions are caught here so they are logged instead of escaping
                    // into the socket library's event thread.
                    StateChanged(WebSocketState.Closed);
                }
                catch (Exception ex)
                {
                    LoggerAI.Log("WebSocketClient StateChanged Run Fail:" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// 异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebSocket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            // Errors are only logged; a dropped connection is reported to listeners through
            // Closed, and the reconnect loop reopens it.
            LoggerAI.Log("WebSocketClient websocket_Error:" + e.Exception.ToString());
        }

        /// <summary>
        /// 连接打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebSocket_Opened(object sender, EventArgs e)
        {
            if (StateChanged != null)
            {
                try
                {
                    StateChanged(WebSocketState.Open);
                }
                catch (Exception ex)
                {
                    LoggerAI.Log("WebSocketClient StateChanged Run Fail:" + ex.ToString());
                }
            }
            LoggerAI.Log("WebSocketClient websocket_Opened");
        }

        public void GetFormHandle()
        {
            // An empty string is sent as data, giving JSON such as {"cmd":1,"data":""}.
            DoSend(CMD_SF_HANDLE, "");
        }

        public void SetPluginClose()
        {
            DoSend(CMD_SF_CLOSE, "");
        }

        public void GetPluginPara()
        {
            DoSend(CMD_SF_INFOMATION, "");
        }
        public void SetPluginPara(SendParaInfo info)
        {
            DoSend(CMD_SF_SETPARA, info);
        }

        public void AddDish(List<SendDish> dishes)
        {
            DoSend(CMD_DISH_ADD, dishes);
        }

        public void ReDishSend()
        {
            DoSend(CMD_DISH_SENDCMD, "");
        }
        public void GetOneDish(string dishCode)
        {
            DoSend(CMD_DISH_QUERY_ONE, new SendDishCode { code = dishCode });
        }

        public void GetAllDish()
        {
            // With default Newtonsoft settings the null payload is still written, giving
            // {"cmd":111,"data":null}.
            DoSend<object>(CMD_DISH_QUERY_ALL, null);
        }

        public void RemoveOneDish(string dishCode)
        {
            DoSend(CMD_DISH_DELETE_ONE, new SendDishCode { code = dishCode });
        }

        public void RemoveAllDish()
        {
            DoSend<object>(CMD_DISH_DELETE_ALL, null);
        }

        public void ResetIdentify()
        {
            // The request reuses the code that incoming recognition results carry, with a null
            // payload.
            DoSend<object>(CMD_SEND_REC_RESULT, null);
        }

        public void SetPluginVisible(bool visible)
        {
            SendVisible sendPara = new SendVisible();
            sendPara.visible = visible;
            DoSend(CMD_SET_VISIBLE, sendPara);
        }

        public void SetPluginShowChild(SendParaOtherFrm para)
        {
            DoSend(CMD_SF_SHOWCHILD, para);
        }
        public void SetPluginPosition(SendSFPosition para)
        {
            DoSend(CMD_SF_SetPosition, para);
        }

        private void DoSend<T>(int cmd, T data)
        {
            // The generic payload type lets each command send its own shape, such as a string, a
            // dish list or a code object, under the same data key.
            var sendPara = new WSRequest<T>() { cmd = cmd, data = data };
            var json = JsonConvert.SerializeObject(sendPara);
            if (OnMessageLog != null)
            {
                OnMessageLog(json);
            }
            SendMessage(json);
        }
    }

    /// <summary>
    /// Request envelope; cmd selects the plugin action and data carries its payload.
    /// </summary>
    public class WSRequest<T>
    {
        public int cmd { get; set; }
        public T data { get; set; }
    }

    /// <summary>
    /// Reply envelope. cmd matches the request codes, code is a status string compared with the
    /// ECODE values, and data is parsed according to cmd.
    /// </summary>
    public class WSResponse<T>
    {
        public int cmd { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public T data { get; set; }
    }
    public class SendParaInfo
    {
        public bool pushCameraStreamEnable { get; set; }
        public bool pushRecognizationResultEnable { get; set; }
        public string modelType { get; set; }
    }
    /// <summary>
    /// The same shape is sent when uploading dishes and received in recognition results.
    /// </summary>
    public class SendDish
    {
        public string name { get; set; }
        public string code { get; set; }
        public double price { get; set; }
        public string type { get; set; }
        public string priceUnit { get; set; }
    }
    public class SendVisible
    {
        public bool visible { get; set; }
    }
    public class SendDishCode
    {
        public string code { get; set; }
    }
    public class SendParaOtherFrm
    {
        public string show { get; set; }
    }
    /// <summary>
    /// Position and size of the plugin window as integers: x and y are the position, w and h the
    /// width and height.
    /// </summary>
    public class SendSFPosition
    {
        public int x { get; set; }
        public int y { get; set; }

        public int w { get; set; }
        public int h { get; set; }
    }
    /// <summary>
    /// Handle reply; the string is converted to an int and stored as SFAIAppContext._SFHandle.
    /// </summary>
    public class RetHandleData
    {
        public string CashierDialog { get; set; }
    }
    /// <summary>
    /// Parameter reply, stored whole as SFAIAppContext._SPParaInfo.
    /// </summary>
    public class RetParaInfo
    {
        public string appVersion { get; set; }
        public string modelVersion { get; set; }
        public List<string> avaliableModelTypes { get; set; }
    }

}
