/*
 * Bridges the host application and a local plugin process reached over a WebSocket: it owns one
 * WebSocketClient, turns each public call into a plugin command, and handles the plugin's replies.
 * Callers use the shared instance from Current, call Init to build and wire the client, then call
 * Start to connect. Replies arrive on socket threads through the client's events. They either
 * update shared state (_SFHandle, _SPParaInfo, ServiceState) or call back into the host through
 * the static delegates on SFAIHelper, which also supply the full dish list and receive log text.
 * The class can also locate the plugin's install directory, first from a running process and then
 * from the uninstall registry entries.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using EVMETOR.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebSocket4Net;

namespace EVMETOR.AlroTro
{
    public class SFAIAppContext
    {
        /// <summary>
        /// Stays null until Init runs. Every command method checks it and only logs a message when
        /// it is null.
        /// </summary>
        public WebSocketClient _webSocketClient;
        /// <summary>
        /// Window handle reported by the plugin. Zero means none has been received yet, which makes
        /// the state handler request it whenever the connection opens.
        /// </summary>
        public int _SFHandle;
        public bool IsParentSuccess;
        public static SFAIAppContext Current
        {
            get
            {
                // Created on first access and kept in Singleton<SFAIAppContext>.Instance; the
                // reply handler writes its results to this same instance.
                if (Singleton<SFAIAppContext>.Instance == null)
                {
                    Singleton<SFAIAppContext>.Instance = new SFAIAppContext();
                }
                return Singleton<SFAIAppContext>.Instance;
            }
        }

        public int _ServerPort = 6588;

        public RetParaInfo _SPParaInfo { get; set; }
        /// <summary>
        /// 初始化菜品库，该goApp调用使用接口
        /// </summary>
        public bool IsInitDishAdd { get; set; }
        /// <summary>
        /// 服务状态
        /// </summary>
        public bool ServiceState { get; set; }

        public bool IsOpen
        {
            get
            {
                return _webSocketClient != null && _webSocketClient.IsOpen;
            }
        }

        /// <summary>
        /// Must run before Start. The URL comes from the AIHostUrl setting (else port 6588 on this
        /// machine), and reconnects are attempted every 15 seconds.
        /// </summary>
        public void Init()
        {
            string hostUrl = System.Configuration.ConfigurationManager.AppSettings["AIHostUrl"] ?? "ws://localhost:6588";
            _webSocketClient = new WebSocketClient(hostUrl, 15000);
            _webSocketClient.OnMessageReceived += _webSocketClient_OnMessageReceived;
            _webSocketClient.StateChanged += _webSocketClient_StateChanged;
            _webSocketClient.OnMessageLog += _webSocketClient_OnMessageLog;
        }
        public void Start()
        {
            try
            {
                SendLog($"Start Begin");
                if (_webSocketClient != null)
                {
                    // Connect reports failure through its return value and its own log rather than
                    // by throwing, so "Start Success" is logged here whatever Connect returns.
                    _webSocketClient.Connect();
                    SendLog($"Start Success");
                }
            }
            catch (Exception ex)
            {
                LoggerAI.Log("SFAIAppContext Start Exception:" + ex.ToString());
                SendLog($"Start Error:{ex.ToString()}");
            }
            SendLog($"Start End");
        }
        public void Stop()
        {
            try
            {
                SendLog($"Stop Begin");
                if (_webSocketClient != null)
                {
                    // Stop aborts the reconnect thread and disposes the socket; a later Start
                    // calls Connect again, which creates a fresh socket.
                    _webSocketClient.Stop();
                    SendLog($"Stop Success");
                }
            }
            catch (Exception ex)
            {
                LoggerAI.Log("SFAIAppContext Stop Exception:" + ex.ToString());
                SendLog($"Stop Error:{ex.ToString()}");
            }
            SendLog($"Stop End");
        }


        private void _webSocketClient_OnMessageLog(string obj)
        {
            SendLog(obj);
        }

        /// <summary>
        /// Log text goes to the host only when it has set SFAIHelper.SendLog; otherwise it is
        /// dropped, and the delegate's return value is ignored.
        /// </summary>
        public void SendLog(string log)
        {
            if (SFAIHelper.SendLog != null)
            {
                SFAIHelper.SendLog(log);
            }
        }

        private void _webSocketClient_StateChanged(WebSocket4Net.WebSocketState obj)
        {
            LoggerAI.Log("_webSocketClient_StateChanged :" + obj.ToString());
            SendLog($"StateChanged : {obj.ToString()}");
            // The state name is matched by substring: Open gives "open" and sets ServiceState
            // true, while Closed gives "closed" and sets it false.
            ServiceState = obj.ToString().ToLower().Trim().Contains("open");
            if (ServiceState && _SFHandle == 0)
            {
                // The handle is requested only while none is known, so after the first
                // CMD_SF_HANDLE reply sets _SFHandle, later reconnects do not ask again.
                _webSocketClient.GetFormHandle();
            }
        }

        private void _webSocketClient_OnMessageReceived(string obj)
        {
            LoggerAI.Log("_webSocketClient_OnMessageReceived :" + obj.ToString());
            SendLog($"OnMessageReceived : {obj.ToString()}");
            try
            {
                // Every reply is first read with an untyped data field; the cmd value then decides
                // which concrete type the data is parsed into below.
                WSResponse<Object> wSResponse = JsonConvert.DeserializeObject<WSResponse<Object>>(obj);
                if (wSResponse == null)
                {
                    LoggerAI.Log("_webSocketClient_OnMessageReceived 接收数据转换失败 ");
                    return;
                }
                if (wSResponse.cmd == WebSocketClient.CMD_SF_HANDLE)
                {
                    string data = wSResponse.data.TryStr();
                    // Payloads that TryStr turns into an empty string are ignored, and the stored
                    // handle keeps its previous value.
                    if (data != "")
                    {
                        RetHandleData handleData = JsonConvert.DeserializeObject<RetHandleData>(data);
                        if (handleData != null)
                        {
                            Current._SFHandle = handleData.CashierDialog.TryInt();
                            LoggerAI.Log($"_webSocketClient_OnMessageReceived 获取插件窗口句柄: {Current._SFHandle}");
                        }
                    }
                }
                else if (wSResponse.cmd == WebSocketClient.CMD_SF_INFOMATION)
                {
                    string data = wSResponse.data.TryStr();
                    if (data != "")
                    {
                        RetParaInfo handleData = JsonConvert.DeserializeObject<RetParaInfo>(data);
                        if (handleData != null)
                        {
                            Current._SPParaInfo = handleData;
                            LoggerAI.Log($"_webSocketClient_OnMessageReceived 获取插件参数信息: {data}");
                        }
                    }

                }
                else if (wSResponse.cmd == WebSocketClient.CMD_DISH_SENDCMD)
                {
                    // A plugin request to resend dishes triggers AddDish(null), which pulls the
                    // full list from the host's GetAllDish callback.
                    Current.AddDish(null);
                }
                else if (wSResponse.cmd == WebSocketClient.CMD_SEND_REC_RESULT)
                {
                    //识别结果透传
                    string data = wSResponse.data.TryStr();
                    if (data != "")
                    {
                        // Recognition results are parsed into SendDish objects and re-serialized
                        // before being handed to the host, so only the SendDish fields reach
                        // SendSaleDishes.
                        List<SendDish> handleData = JsonConvert.DeserializeObject<List<SendDish>>(data);
                        if (handleData != null && handleData.Count > 0)
                        {
                            LoggerAI.Log($"_webSocketClient_OnMessageReceived 获取识别结果: {data}");

                            var result = JsonConvert.SerializeObject(handleData);
                            if (SFAIHelper.SendSaleDishes != null)
                            {
                                SFAIHelper.SendSaleDishes(result);
                            }
                        }
                        else
                        {
                            LoggerAI.Log($"_webSocketClient_OnMessageReceived 获取识别结果为空1");
                        }
                    }
                    // A non-success code is only logged; any dishes in the same reply have already
                    // been passed on above.
                    if (wSResponse.code != WebSocketClient.ECODE_SUCCESS)
                    {
                        LoggerAI.Log($"_webSocketClient_OnMessageReceived AI插件异常: {wSResponse.message ?? ""}");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerAI.Log("_webSocketClient_OnMessageReceived error :" + ex.ToString());
            }

        }
        /// <summary>
        /// Each command method below follows the same pattern: if the client exists, log and
        /// forward to the matching WebSocketClient method. A client that exists but is not open
        /// still accepts the call, and WebSocketClient.SendMessage then drops the message.
        /// </summary>
        public void GetFormHandle()
        {
            if (_webSocketClient != null)
            {
                SendLog($"GetFormHandle Send");
                _webSocketClient.GetFormHandle();
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void SetPluginClose()
        {
            if (_webSocketClient != null)
            {
                SendLog($"SetPluginClose Send");
                _webSocketClient.SetPluginClose();
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        /// <summary>
        /// Unlike most command methods, this one and SendMessage log nothing when the client is
        /// null.
        /// </summary>
        public void GetPluginPara()
        {
            if (_webSocketClient != null)
            {
                SendLog($"GetPluginPara Send");
                _webSocketClient.GetPluginPara();
            }
        }
        public void SetPluginPara(SendParaInfo info)
        {
            if (_webSocketClient != null)
            {
                SendLog($"SetPluginPara Send {JsonConvert.SerializeObject(info)}");
                _webSocketClient.SetPluginPara(info);
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void AddDish(List<SendDish> dishes)
        {

            if (_webSocketClient != null)
            {
                // When no list is passed, the host's GetAllDish callback supplies one as JSON. The
                // list must be non-null after this step because the Count calls below use it.
                if (dishes == null && SFAIHelper.GetAllDish != null)
                {
                    dishes = JsonConvert.DeserializeObject<List<SendDish>>(SFAIHelper.GetAllDish());
                }

                SendLog($"AddDish 共计{dishes.Count}个菜品: Send {JsonConvert.SerializeObject(dishes)}");
                // Only distinct category names are counted for the log. Three dishes with types A,
                // A and B log 2 categories.
                var types = dishes.Select(x => x.type).Distinct();
                SendLog($"AddDish DishType 共计{types.Count()}个类别: Send {JsonConvert.SerializeObject(types)}");

                _webSocketClient.AddDish(dishes);
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void ReDishSend()
        {
            if (_webSocketClient != null)
            {
                SendLog($"ReDishSend Send ");
                _webSocketClient.ReDishSend();
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void GetOneDish(string dishCode)
        {
            if (_webSocketClient != null)
            {
                SendLog($"GetOneDish Send {dishCode}");
                _webSocketClient.GetOneDish(dishCode);
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void GetAllDish()
        {
            if (_webSocketClient != null)
            {
                SendLog($"GetAllDish Send ");
                _webSocketClient.GetAllDish();
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void RemoveOneDish(string dishCode)
        {
            if (_webSocketClient != null)
            {
                SendLog($"RemoveOneDish Send {dishCode}");
                _webSocketClient.RemoveOneDish(dishCode);
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void RemoveAllDish()
        {
            if (_webSocketClient != null)
            {
                SendLog($"RemoveAllDish Send ");
                _webSocketClient.RemoveAllDish();
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void ResetIdentify()
        {
            if (_webSocketClient != null)
            {
                SendLog($"ResetIdentify Send ");
                _webSocketClient.ResetIdentify();
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void SetPluginVisible(bool visible)
        {
            if (_webSocketClient != null)
            {
                SendLog($"SetPluginVisible Send {visible}");
                _webSocketClient.SetPluginVisible(visible);
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void SetPluginShowChild(SendParaOtherFrm para)
        {
            if (_webSocketClient != null)
            {
                SendLog($"SetPluginShowChild Send {JsonConvert.SerializeObject(para)}");
                _webSocketClient.SetPluginShowChild(para);
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void SetPluginPosition(SendSFPosition para)
        {
            if (_webSocketClient != null)
            {
                SendLog($"SetPluginPosition Send {JsonConvert.SerializeObject(para)}");
                _webSocketClient.SetPluginPosition(para);
            }
            else
            {
                SendLog($"未连接上插件服务 ");
            }
        }
        public void SendMessage(string data)
        {
            if (_webSocketClient != null)
            {
                SendLog($"SendMessage Send {data}");
                _webSocketClient.SendMessage(data);
            }
        }

        public void ReUploadDish()
        {
            // The flag makes only the first call run the upload; it is set before the task starts,
            // so calls made while the task runs also return at once.
            if (!IsInitDishAdd)
            {
                IsInitDishAdd = true;
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Clearing first means the plugin's dish library is replaced by the host's
                        // current list rather than merged with it.
                        RemoveAllDish();
                        AddDish(null);
                        SendLog($"ReUploadDish 初次导入菜品数据完成");
                    }
                    catch (Exception ex)
                    {
                        // Resetting the flag on failure lets a later call retry the full upload.
                        IsInitDishAdd = false;
                        SendLog($"ReUploadDish 初次导入菜品数据出错:{ex.ToString()}");
                    }
                });
            }
        }

        public void LogAI(string log)
        {
            LoggerAI.Log(log);
        }

        /// <summary>
        /// Returns a directory. A path that points at a file yields the file's folder, and a path
        /// that is already a directory is returned as is. The process lookup wins over the
        /// registry, and an empty string means neither source gave an existing path.
        /// </summary>
        public string GetPluginExePath()
        {
            string pluginPath = "";
            string path = FindPathFromProcess();
            if (!string.IsNullOrEmpty(path))
            {
                if (File.Exists(path))
                {
                    FileInfo fileInfo = new FileInfo(path);
                    return fileInfo.DirectoryName;
                }
                else if (Directory.Exists(path))
                {
                    return path;
                }
            }
            path = FindPathFromRegist();
            if (!string.IsNullOrEmpty(path))
            {
                if (File.Exists(path))
                {
                    FileInfo fileInfo = new FileInfo(path);
                    return fileInfo.DirectoryName;
                }
                else if (Directory.Exists(path))
                {
                    return path;
                }
            }
            return pluginPath;
        }

        public string FindPathFromRegist()
        {
            string path = "";
            try
            {
                string apName = "{F4DE7BF4-E0D9-4979-AF37-516DCACF5BB1}_is1";
                // The 32-bit registry view is read first and the 64-bit view second, so when both
                // hold an entry the 64-bit value is the one returned.
                RegistryKey localKey86 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
                using (var key86 = localKey86.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + apName))
                {
                    if (key86 != null)
                    {
                        //获取应用安装目录路径
                        var value = key86.GetValue("InstallLocation");
                        // InstallLocation is preferred, and the Inno Setup path value is used only
                        // when InstallLocation is absent.
                        if (value == null)
                        {
                            value = key86.GetValue("Inno Setup: App Path");
                            if (value != null)
                            {
                                path = value.ToString();
                            }
                        }
                        else
                        {
                            path = value.ToString();
                        }
                    }
                }
                RegistryKey localKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                using (var key = localKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + apName))
                {
                    if (key != null)
                    {
                        //获取应用安装目录路径
                        var value = key.GetValue("InstallLocation");
                        if (value == null)
                        {
                            value = key.GetValue("Inno Setup: App Path");
                            if (value != null)
                            {
                                path = value.ToString();
                            }
                        }
                        else
                        {
                            path = value.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerAI.Log("从注册表获取插件安装路径出错 error :" + ex.ToString());
            }
            return path;
        }

        public string FindPathFromProcess()
        {
            string result = "";
            try
            {
                // Queries WMI for processes with this executable name. If several match, the loop
                // keeps the path of the last one.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT ProcessId, ExecutablePath FROM Win32_Process WHERE Name = 'yx-dish.exe'");
                foreach (ManagementObject obj in searcher.Get())
                {
                    Console.WriteLine("Process ID: {0}", obj["ProcessId"]);
                    Console.WriteLine("Executable Path: {0}", obj["ExecutablePath"]);
                    // Any exception thrown in this loop is logged by the catch below, and the
                    // method returns whatever result held at that point.
                    string processId = obj["ProcessId"].ToString();
                    result = obj["ExecutablePath"].ToString();
                }
            }
            catch (Exception ex)
            {
                LoggerAI.Log("从进程信息获取插件运行路径出错 error :" + ex.ToString());
            }
            return result;
        }
    }

    /// <summary>
    /// Static hooks the host assigns so this library can fetch the dish list as JSON, hand over
    /// recognized sales as JSON, and emit log text. Each is checked for null before use, and
    /// returned strings are not used here.
    /// </summary>
    public static class SFAIHelper
    {
        /// <summary>
        /// 获取所有菜品数据
        /// </summary>
        public static Func<string> GetAllDish { get; set; }
        /// <summary>
        /// 收到销售菜品
        /// </summary>
        public static Func<string, string> SendSaleDishes { get; set; }
        /// <summary>
        /// 输出日志
        /// </summary>
        public static Func<string, string> SendLog { get; set; }
    }
}
