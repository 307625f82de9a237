/*
 * Serves mobile POS HTTP calls: a generic WebCall that routes by class and action name to an
 * Actions class method through reflection, plus APK download, test and image endpoints. A request
 * body is zlib-decompressed and handed to ServerApi.httpCommData, which yields tab-separated
 * device info and the JSON payload. Registration, connection-count and access rules are applied
 * before the JSON is deserialized into Request<T> and the action runs. The action's string result
 * is zlib-compressed and returned as octet-stream, and any exception becomes an uncompressed JSON
 * failure instead. The static OBJLOCK serializes lookups in the shared registered-device list.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.IO;
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Linq;
using Newtonsoft.Json;
using System.Net;
using System.Text;
using System.Web;
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Models;
using JALVINO.MobilePOS.Actions;
using System.Data;
using System.ServiceModel.Activation;
using System.Collections.Generic;
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.Forms;
using System.Runtime.InteropServices;

namespace JALVINO.MobilePOS.WirelessService
{
    /// <summary>
    /// PerSession gives each session its own instance and MobileDeviceBLL, while OBJLOCK, being
    /// static, is shared by all of them.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class MobilePosService : IMobilePosService
    {

        private static readonly object OBJLOCK = new object();
        private MobileDeviceBLL _mobileDeviceBLL;
        public MobilePosService()
        {
            _mobileDeviceBLL = new MobileDeviceBLL();
        }
        //压缩库函数
        [DllImport("zlibwapi.dll", EntryPoint = "compress")]
        public static extern int compress(ref byte dest, ref uint destLen, ref byte source, uint sourceLen);

        //解压缩库函数
        [DllImport("zlibwapi.dll", EntryPoint = "uncompress")]
        public static extern int uncompress(ref byte dest, ref uint destLen, ref byte source, uint sourceLen);

        #region IMobilePosService Members

        /// <summary>
        /// Always returns an empty stream; GetImage2 behaves the same way.
        /// </summary>
        public Stream GetImage(string resolution, string name)
        {
            return new MemoryStream(new byte[0]);
        }

        public Stream GetImage2(string resolution, string md5, string name)
        {
            return new MemoryStream(new byte[0]);
        }


        /// <summary>
        /// 获取Apk文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public Stream GetApk(string fileName)
        {
            // Files are served only from AppUpgrade under the application base; the folder is
            // created if missing.
            var folder = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "AppUpgrade");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // Path.GetFileName drops any directory part of the requested name, so "../x.apk"
            // resolves to AppUpgrade\x.apk.
            var filepath = Path.Combine(folder, Path.GetFileName(fileName));
            if (File.Exists(filepath))
            {
                byte[] data = File.ReadAllBytes(filepath);
                // The whole file is read into memory and the length is set explicitly; the
                // download name is URL-encoded in Content-Disposition.
                WebOperationContext.Current.OutgoingResponse.ContentType = "application/octet-stream";
                WebOperationContext.Current.OutgoingResponse.ContentLength = data.Length;
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(fileName));
                return new MemoryStream(data);
            }
            else
            {
                // A missing file gets a 404 status with an empty body.
                WebOperationContext.Current.OutgoingResponse.StatusCode = System.Net.HttpStatusCode.NotFound;
                return new MemoryStream(new byte[0]);
            }
        }

        #endregion

        /// <summary>
        /// Mobile Web Service 处理
        /// </summary>
        /// <param name="inputStream">请求参数数据流,请求参数为JSON格式字符串</param>
        /// <param name="className">业务处理所在的类名</param>
        /// <param name="actionName">所执行的动作</param>
        /// <returns>
        /// 处理结果的JSON数据流
        /// </returns>
        public Stream WebCall(Stream inputStream, string className, string actionName)
        {
            Stream result = null;
            //获取用户IP地址
            string remoteAddress = string.Empty;
            try
            {
                // The client address is best effort: if the property is absent or the cast fails,
                // it stays empty and processing continues.
                object obj = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];
                remoteAddress = ((RemoteEndpointMessageProperty)obj).Address;
            }
            catch (Exception)
            {
            }
            var context = WebOperationContext.Current;
            //处理请求,并返回处理后的Json数据
            result = WebWorkCall(inputStream, context, remoteAddress, className, actionName);
            return result;
        }

        /// <summary>
        /// Answers with a JSON success greeting that includes the caller's address, without
        /// decompression or device checks.
        /// </summary>
        public Stream Test()
        {
            string remoteAddress = string.Empty;
            try
            {
                object obj = OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];
                remoteAddress = ((RemoteEndpointMessageProperty)obj).Address;
            }
            catch { }
            var result = new Response<DefaultResponse>() { Code = Codes.SUCCESS, Message = "欢迎访问:" + remoteAddress };
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/json;charset=utf-8";
            return result.ToResponseStream();
        }

        /// <summary>
        /// Names map to types by convention. className "Order" with actionName "Submit" resolves
        /// Actions.Order in this assembly and ServiceModel.OrderSubmit in the model dll, and the
        /// body is deserialized as Request&lt;OrderSubmit&gt;.
        /// </summary>
        private Stream WebWorkCall(Stream inputStream, WebOperationContext context, string remoteAddress, string className, string actionName)
        {
            try
            {
                // Null names become empty; an empty className then fails the type lookup below
                // with an ApplicationException.
                className = className ?? "";
                actionName = actionName ?? "";

                //显示日志
                if (MobilePosConfig.Current.EnableDebug && ActionBase.DisplayMsg != null)
                {
                    ActionBase.DisplayMsg(MsgType.Info, string.Format("开始处理请求:className={0}\tactionName={1}\t消息类型:{2}", className, actionName, context.IncomingRequest.ContentType));
                }

                //写日志
                if (MobilePosConfig.Current.EnableDebug)
                {
                    CommanFun.WriteWebCallLogs(string.Format("开始处理请求:className={0}\tactionName={1}\t消息类型:{2}", className, actionName, context.IncomingRequest.ContentType));
                }

                var classFullName = string.Format("JALVINO.MobilePOS.Actions.{0}", className);
                var requestClassName = string.Format("JALVINO.MobilePOS.ServiceModel.{0}{1}", className, actionName);
                var typeControllers = GetType().Assembly.GetType(classFullName, false);
                if (typeControllers == null)
                {
                    throw new ApplicationException(string.Format("对象[{0}]不存在", classFullName));
                }

                Type requestType = null;
                //获取请求类的类型
                var controllerRequestParmType = typeof(Request<>);
                var modelDll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JALVINO.MobilePOS.Model.dll");
                // The model assembly is loaded by path from the base directory on every call.
                var controllerRequestModelAssembly = Assembly.LoadFile(modelDll);
                var controllerRequestParmTypesType = controllerRequestModelAssembly.GetType(requestClassName, false);
                if (controllerRequestParmTypesType == null)
                {
                    // With no action-specific model, the body is read as Request<DefaultRequest>.
                    controllerRequestParmTypesType = controllerRequestModelAssembly.GetType("JALVINO.MobilePOS.ServiceModel.DefaultRequest", false);
                    requestType = controllerRequestParmType.MakeGenericType(controllerRequestParmTypesType);
                }
                else
                {
                    requestType = controllerRequestParmType.MakeGenericType(controllerRequestParmTypesType);
                }

                if (requestType == null)
                {
                    throw new ApplicationException("对象[JALVINO.MobilePOS.ServiceModel." + className + actionName + "]不存在");
                }

                var bytes = inputStream.ReadBytes();
                //获取请求数据的Json对象
                string json = GetRequestParmaters(remoteAddress, bytes);
                if (MobilePosConfig.Current.EnableDebug && ActionBase.DisplayMsg != null)
                {
                    ActionBase.DisplayMsg(MsgType.Info, string.Format("接收到的数据:{0}", json));
                }
                if (MobilePosConfig.Current.EnableDebug)
                {
                    CommanFun.WriteWebCallLogs(string.Format("接收到的数据:{0}", json));
                }
                //将Json数据转成请求的对象
                var requestParms = JsonConvert.DeserializeObject(json, requestType);

                if (requestParms == null)
                {
                    throw new ApplicationException("请求参数读取失败!");
                }
                // 获取门店ID并赋值给相应配置文件
                var deviceId = requestParms.GetType().GetProperty("DeviceId").GetValue(requestParms, null).ToString();
                var bll = new BranchMobileDeviceRelationBLL();
                var branchNo = bll.MobileDeviceBranch(deviceId);
                if (string.IsNullOrEmpty(branchNo))
                {
                    throw new ApplicationException("此移动设备没有绑定门店，请先绑定后在下载数据!");
                }
                else
                {
                    MobilePosConfig.Current.SetupBranchNo = branchNo;
                }

                //获取要执行的方法
                var methodInfo = typeControllers.GetMethod(actionName);
                var methodInfoResult = methodInfo.MakeGenericMethod(requestParms.GetType());
                if (methodInfo == null)
                {
                    throw new ApplicationException("typeControllers.GetMethod(" + actionName + ") 失败");
                }
                if (methodInfoResult == null)
                {
                    throw new ApplicationException("methodInfo.MakeGenericMethod(requestParms.GetType()) 失败");
                }
                //获取要执行方法的对象
                var objControllers = Activator.CreateInstance(typeControllers);
                //执行指定的方法
                var requestResult = methodInfoResult.Invoke(objControllers, new object[] { requestParms });

                //处理结果输出
                string result = requestResult == null ? "" : (requestResult as string);
                if (MobilePosConfig.Current.EnableDebug && ActionBase.DisplayMsg != null)
                {
                    ActionBase.DisplayMsg(MsgType.Info, string.Format("返回数据:{0}", result));
                }
                if (MobilePosConfig.Current.EnableDebug)
                {
                    CommanFun.WriteWebCallLogs(string.Format("返回数据:{0}", result));
                }
                //返回数据流
                var ret = GetResonseData(result);
                context.OutgoingResponse.ContentType = "application/octet-stream;charset=utf-8";
                context.OutgoingResponse.ContentLength = ret.Length;
                return new MemoryStream(ret);
            }
            catch (Exception ex)
            {
                // Every failure, whether in type resolution, decoding, device checks or the
                // action, returns JSON with Codes.FAILED and the exception message, uncompressed
                // and typed application/json. The error is shown whenever DisplayMsg is set,
                // regardless of EnableDebug.
                var jsonResult = new Response<DefaultResponse>() { Code = Codes.FAILED, Message = "请联系管理员:\n" + ex.Message };
                if (ActionBase.DisplayMsg != null)
                {
                    ActionBase.DisplayMsg(MsgType.Error, string.Format("请求处理异常:{0}", ex.ToString()));
                    ActionBase.DisplayMsg(MsgType.Info, string.Format("返回数据:{0}", jsonResult.ToJson()));
                }
                context.OutgoingResponse.ContentType = "application/json;charset=utf-8";
                return jsonResult.ToResponseStream();
            }
        }


        /// <summary>
        /// 获取请求数据
        /// </summary>
        /// <param name="remoteAddress"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private string GetRequestParmaters(string remoteAddress, byte[] bytes)
        {
            // An empty body returns early, since uncompress needs bytes[0].
            if (bytes.Length == 0)
            {
                return string.Empty;
            }
            uint nSourceLen = (uint)bytes.Length;
            // The output capacity is fixed; after the call nDestLen holds the decompressed size,
            // and uncompress's return code is not checked.
            uint nDestLen = 10 * 1024 * 1024;//先分配10M来接收数据
            byte[] destByte = new byte[nDestLen];
            uncompress(ref destByte[0], ref nDestLen, ref bytes[0], nSourceLen);

            string json = string.Empty;
            string clientData = string.Empty;
            int ret = -1;
            //获取json数据
            ret = ServerApi.httpCommData(destByte, (int)nDestLen, out clientData, out json);

            // Split never returns null, so in practice only the field count is checked.
            var info = clientData.Split('\t');
            if (info == null || info.Length < 3)//deviceId, deviceName, deviceModel
            {
                throw new ApplicationException("设备信息异常, 请联系系统管理员!");
            }

            //解密成功
            if (ret == 0)
            {
                //检查加密锁是否已经初始化
                if (!ServerApi.IsDemo())
                {
                    if (!ServerApi.IsRegisted())
                    {
                        throw new ApplicationException("您没有注册移动POS,请注册移动POS");
                    }
                    else
                    {
                        if (_mobileDeviceBLL.CheckMobileConnectionCount(MobilePosConfig.Current.LockNo))
                        {
                            _mobileDeviceBLL.AddMobileDevice(info[0], info[1], info[2]);
                            ServerApi.AddDevice(info[0], info[1], info[2], "1.0");
                        }
                        else
                        {
                            throw new ApplicationException("您的设备连接数已超过能连接的设备数, 请联系系统管理员!");
                        }
                    }
                }
                else
                {
                    //检查是否是第一次注册本机,如果属于是第一次注册，则自动注册到本机并直接通过
                    try
                    {
                        // In demo mode, the device is saved and the open main form's device list
                        // is reloaded; any failure here is reported as a save failure.
                        _mobileDeviceBLL.AddMobileDevice(info[0], info[1], info[2]);
                        var form = Application.OpenForms.OfType<FrmMain>().SingleOrDefault();
                        if (form != null)
                        {
                            form.LoadDevices();
                        }
                    }
                    catch (Exception)
                    {
                        throw new ApplicationException("保存设置失败!");
                    }
                }

                //只有权限控制时//检查是否有接入限制
                if (MobilePosConfig.Current.EnableAccessControl)
                {
                    // Only a listed device with HasRight false is rejected, and unlisted devices
                    // pass. The trimmed iPadUid is compared to info[0] untrimmed, and
                    // SingleOrDefault throws if two entries match.
                    lock (OBJLOCK)
                    {
                        IList<t_ipad_register_info> devices = MobilePosConfig.Current.RegistedDevices;
                        var device = devices.Where(x => x.iPadUid.Trim().Equals(info[0])).SingleOrDefault();
                        if (device != null && device.HasRight == false)
                        {
                            throw new ApplicationException("您的设备未被授权访问, 请联系系统管理员!");
                        }
                    }
                }
            }
            else
            {
                // On a nonzero return code, the device is added only when CheckMobileDevice is
                // true, and no registration or connection-count check is made on this path.
                if (_mobileDeviceBLL.CheckMobileDevice(info[0]))//不在已注册的门店
                {
                    _mobileDeviceBLL.AddMobileDevice(info[0], info[1], info[2]);
                    ServerApi.AddDevice(info[0], info[1], info[2], "1.0");
                }

                //只有权限控制时
                //检查是否有接入限制
                if (MobilePosConfig.Current.EnableAccessControl)
                {
                    lock (OBJLOCK)
                    {
                        IList<t_ipad_register_info> devices = MobilePosConfig.Current.RegistedDevices;
                        var device = devices.Where(x => x.iPadUid.Trim().Equals(info[0])).SingleOrDefault();
                        if (device != null && device.HasRight == false)
                        {
                            throw new ApplicationException("您的设备未被授权访问, 请联系系统管理员!");
                        }
                    }
                }
            }
            return json;
        }


        /// <summary>
        /// 压缩返回数据
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private byte[] GetResonseData(string json)
        {
            // Produces the zlib-compressed UTF-8 bytes of the response JSON.
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            uint nDestLen = 0;
            uint nSourceLen = (uint)bytes.Length;
            // A 100-byte JSON gets a 216-byte buffer.
            nDestLen = nSourceLen * 2 + 16;//预留压缩头部空间,避免短字符串时空间不够用
            uint len = nDestLen;
            byte[] destByte = new byte[len];
            compress(ref destByte[0], ref nDestLen, ref bytes[0], nSourceLen);
            // len keeps the original capacity; the array is trimmed only when compress wrote fewer
            // bytes than it allowed.
            if (len != nDestLen)
            {
                Array.Resize<byte>(ref destByte, (int)nDestLen);
            }
            return destByte;
        }
    }
}
