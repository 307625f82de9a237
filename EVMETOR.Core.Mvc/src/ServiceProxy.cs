/*
 * Turns calls on a service interface into JSON POSTs over HTTP. Create wraps a RealProxy subclass,
 * and every method call on the returned transparent proxy lands in RestProxy.Invoke. Invoke builds
 * the URL and posts the arguments, then copies the reply's result and ref values back into the
 * call.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVMETOR.Core.Mvc.RestfulWebService
{
    /// <summary>
    /// 服务端 REST 服务的客户端代理：调用接口方法即 POST {地址}/{接口名}/{方法名}，
    /// 请求体为参数数组（JSON），应答为 {"Result":返回值,"Args":[ref 参数的新值]}
    /// </summary>
    public static class ServiceProxy
    {
        public static TService Create<TService>(string address = null)
        {
            // Without an address the proxy targets ClientConfig.Current.ServerWebAddr. TService
            // must be an interface or a MarshalByRefObject type for GetTransparentProxy to work.
            return (TService)new RestProxy(typeof(TService), address ?? ClientConfig.Current.ServerWebAddr).GetTransparentProxy();
        }

        private class RestProxy : RealProxy
        {
            private readonly string _address;

            public RestProxy(Type service, string address) : base(service)
            {
                // Trailing slashes are trimmed so the URL gets a single separator; a null address
                // becomes an empty string.
                _address = (address ?? "").TrimEnd('/');
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                try
                {
                    var method = (System.Reflection.MethodInfo)call.MethodBase;
                    // Uses the short name of the declaring type, for example
                    // {address}/IOrderService/Save for Save on IOrderService.
                    string url = string.Format("{0}/{1}/{2}", _address, method.DeclaringType.Name, method.Name);
                    string reply;
                    using (var client = new WebClient { Encoding = Encoding.UTF8 })
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/json";
                        // All arguments, ref ones included, are sent as one JSON array in
                        // parameter order.
                        reply = client.UploadString(url, JsonConvert.SerializeObject(call.Args));
                    }
                    var json = JObject.Parse(reply);
                    var parameters = method.GetParameters();
                    var args = call.Args.ToArray();
                    var outArgs = json["Args"] as JArray;
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        // Only by-ref parameters are updated, by position in Args; a missing entry
                        // leaves the value that was sent in place.
                        if (parameters[i].ParameterType.IsByRef && outArgs != null && i < outArgs.Count)
                            args[i] = outArgs[i].ToObject(parameters[i].ParameterType.GetElementType());
                    }
                    // Void methods and a missing Result both give null.
                    object result = method.ReturnType == typeof(void) || json["Result"] == null ? null : json["Result"].ToObject(method.ReturnType);
                    return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
                }
                catch (Exception ex)
                {
                    // Network, HTTP and parse errors come back as a ReturnMessage, so they surface
                    // as the exception thrown by the interface call.
                    return new ReturnMessage(ex, call);
                }
            }
        }
    }
}
