/*
 * Wraps HTTP GET calls to a server API whose root URL comes from ClientContext.Current.APIUrl,
 * normalised so it ends with a slash. Callers get the shared object through Instance. Instance
 * re-reads and re-normalises the root on every access, so a changed APIUrl takes effect on the
 * next call. Most public methods append a relative path to that root and fetch the body as UTF-8
 * text through GetRequest. They then either compare the raw string or pass it to APIResult.Parse.
 * CheckToken instead goes through Utils.Get with a relative path and does not use this root.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JalviNo.Dinner.KB.ClientMiddleWare;
using System.Net;
using JalviNo.Dinner.KB.ClientMiddleWare.Utility;

namespace JalviNo.Dinner.KB.ClientService
{
    public class APIUtil
    {
        /// <summary>
        /// Created lazily on the first access of Instance and reused after that.
        /// </summary>
        static APIUtil instance;

        private APIUtil()
        {
            // The trailing slash lets the methods below join relative paths by plain
            // concatenation: a root without a final '/' gets one, so 'api/Online/Check' lands
            // under it instead of being glued onto the last segment.
            this.apiRoot = ClientContext.Current.APIUrl;
            if (!string.IsNullOrEmpty(apiRoot) && !this.apiRoot.EndsWith("/"))
            {
                this.apiRoot = this.apiRoot + "/";
            }

            // Copied into JalviNoEnv.Wct_Url only here, at construction; later root changes picked
            // up by Instance are not copied there.
            JalviNoEnv.Wct_Url = apiRoot;//设置口碑查询
            
        }

        public static APIUtil Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new APIUtil();
                    instance.apiRoot = ClientContext.Current.APIUrl;
                }
                // Reassigned on every access so the root follows the current ClientContext value;
                // the slash check below runs again because this raw value overwrites the one
                // normalised in the constructor.
                instance.apiRoot = ClientContext.Current.APIUrl;

                if (!string.IsNullOrEmpty(instance.apiRoot) && !instance.apiRoot.EndsWith("/"))
                {
                    instance.apiRoot = instance.apiRoot + "/";
                }
                return instance;
            }
        }

        /// <summary>
        /// Base URL ending in '/', or null or empty when no API address is configured.
        /// </summary>
        private string apiRoot;
        
        /// <summary>
        /// 检查服务是否会线
        /// </summary>
        /// <returns></returns>
        public bool CheckServerOnline()
        {
            //不设置api地址，默认为在线
            if (string.IsNullOrEmpty(apiRoot))
            {
                return true;
            }
            // GetRequest returns null on any request failure, so an unreachable server falls
            // through to false.
            string url = this.apiRoot + "api/Online/Check";
            string result = GetRequest(url);

            // The body is compared verbatim, including the JSON string quotes, so only the exact
            // quoted text "1" counts as online.
            if (result == "\"1\"")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取服务端列表
        /// </summary>
        /// <returns></returns>
        public SocketMiddleware.Model.APIResult<List<SocketMiddleware.Model.SocketServer>> GetServers()
        {
            var url = this.apiRoot + string.Format("api/Online/SocketServer");
            ClientLogger.Info("获取口碑服务地址:" + url);
            var result = GetRequest(url);
            // A null body from a failed request is passed to Parse unchanged; what comes back in
            // that case is decided by Parse.
            return SocketMiddleware.Model.APIResult<List<SocketMiddleware.Model.SocketServer>>.Parse(result);
        }
        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public SocketMiddleware.Model.APIResult<SocketMiddleware.Model.Account> UserLogin(string userid, string password)
        {
            try
            {
                // The password is URL-escaped, with null treated as empty, because it becomes a
                // path segment; userid is inserted without escaping.
                var url = this.apiRoot + string.Format("api/account/login/{0}/{1}", userid, Uri.EscapeDataString(password ?? string.Empty));
                // This log line replaces the password with asterisks, so the real request URL is
                // not written to the log here.
                ClientLogger.Info("口碑门店登录请求地址:" + this.apiRoot + string.Format("api/account/login/{0}/******", userid));
                var result = GetRequest(url);
                ClientLogger.Info("口碑门店登录返回数据:" + result);
                return SocketMiddleware.Model.APIResult<SocketMiddleware.Model.Account>.Parse(result);
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by Parse, is logged and turned into a null
                // return, so callers must check for null as well as the result state.
                ClientLogger.Error("口碑门店登录返回数据:", ex);
                return null;
            }
        }
        /// <summary>
        /// 获取口碑授权token
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public SocketMiddleware.Model.APIResult<SocketMiddleware.Model.AppAuthToken> GetAppAuthToken(string userid)
        {
            var url = this.apiRoot + string.Format("api/account/Token/{0}", userid);
            ClientLogger.Info("口碑门店获取授权:" + url);
            var result = GetRequest(url);
            return SocketMiddleware.Model.APIResult<SocketMiddleware.Model.AppAuthToken>.Parse(result);
        }

        /// <summary>
        /// 检查token是否有效
        /// </summary>
        /// <returns></returns>
        public bool CheckToken()
        {
            // Goes through Utils.Get with a relative path instead of apiRoot; the meaning of the
            // true argument is defined in Utils. A null result is reported as an invalid token.
            var result = Utils.Get<SocketMiddleware.Model.APIResult>("api/account/check", true);
            if (result == null)
            {
                return false;
            }
            return result.State;
        }
        /// <summary>
        /// webapi请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private string GetRequest(string url)
        {
            string result = null;
            try
            {
                // A new WebClient is made per call with UTF-8 decoding, so non-ASCII response text
                // is read correctly.
                WebClient webclient = new WebClient() { Encoding = Encoding.UTF8 };
                result = webclient.DownloadString(url);

                ClientLogger.Info(result);
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed; the caller receives null and must treat it as
                // a failure.
                ClientLogger.Error("请求", ex);
            }
            return result;
        }
    }
}
