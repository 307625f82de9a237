/*
 * Serves JSON responses for a login page, where the action query parameter selects logging in,
 * logging out or reloading configuration, and the chosen method's ResponseResult is serialized
 * back. Login parses the URL-encoded form body as a JSON object and checks the credentials against
 * a remote MemberTool endpoint under Config.Current.Weburl. On success it stores the user name in
 * the session and in a username cookie. Logout expires that cookie and removes the session entry.
 * A url cookie, when present, replaces the default landing page returned in Data and is then
 * overwritten in the response.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JALVINO.Screen.BLL;
using JALVINO.Screen.Model;
using JALVINO.Tool.Common;
using System;
using System.Web;

namespace JALVINO.Screen.Manage.Handlers
{
    public class LoginHandler : BaseHandler, IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        #region 请求入口
        /// <summary>
        /// 请求入口
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {

            context.Response.ContentType = "application/json";
            var action = context.Request.QueryString["action"];
            ResponseResult result = new ResponseResult();
            Logger.RecordString(action + "。。");
            // An action that is missing or matches no case leaves the default empty
            // ResponseResult, which is still serialized and written.
            switch (action)
            {
                case "Login":
                    result = Login(context);
                    break;
                case "Logout":
                    result = LogOut(context);
                    break;
                case "init":
                    result = InitConfig();
                    break;
            }

            context.Response.Write(JsonHelper.ObjectToJson(result));
        }
        #endregion
        #region LogOut
        /// <summary>
        /// LogOut
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ResponseResult LogOut(HttpContext context)
        {
            try
            {
                System.Web.HttpCookie aCookie;
                aCookie = new System.Web.HttpCookie("username");
                // Sending a cookie of the same name with an expiry in the past makes the browser
                // delete its username cookie.
                aCookie.Expires = DateTime.Now.AddDays(-1);
                context.Response.Cookies.Add(aCookie);
                // Removing this key ends the login for RegisterHandler too, which treats an empty
                // session username as not logged in.
                context.Session.Remove("username");
                return new ResponseResult { Success = true };
            }
            catch (Exception exp)
            {
                Logger.RecordString("查询失败LogOut：" + exp.ToString());
                return new ResponseResult { Success = false, Message = "LogOut查询失败:" + exp.Message.ToString() };
            }
        }
        #endregion
        #region 登陆
        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ResponseResult Login(HttpContext context)
        {
            try
            {
                if (string.IsNullOrEmpty(Config.Current.ConnectionString))
                {
                    InitConfig();
                }
                Logger.RecordString("登录查询。。");
                // The whole form body is URL-decoded and parsed as one JSON object; if the
                // username or password key is absent, the indexer returns null and ToString
                // throws, which lands in the catch below.
                JObject jsonObject = (JObject)JsonHelper.JsonToObject<object>(HttpUtility.UrlDecode(context.Request.Form.ToString()));
                string username = jsonObject["username"].ToString();
                string password = jsonObject["password"].ToString();
                string msg = "";
                Logger.RecordString("登录查询1：" + username + "'     ，" + Config.Current.ProductName);
                // The XSK3/HSK9 branch and the final else both call ValidateUserLogin the same
                // way; only STT8 differs, refusing user 0000 before any remote check is made.
                if (Config.Current.ProductName.Equals("XSK3") || Config.Current.ProductName.Equals("HSK9"))
                {
                    msg = ValidateUserLogin(username, password);
                }
                else if (Config.Current.ProductName.Equals("STT8") && username.Equals("0000"))
                {
                    return new ResponseResult { Success = false, Message = "食通天8不能用0000账号登录！" };
                }
                else
                {
                    msg = ValidateUserLogin(username, password);
                }
                // ValidateUserLogin returns the fixed success text on success and an error message
                // otherwise, so this one comparison decides both the session write and the Success
                // flag below.
                if (msg == "成功")
                {
                    // The login is kept in the session; the cookie only names the user to the pages.
                    context.Session["username"] = username;
                    HttpCookie cookie = new HttpCookie("username");
                    cookie.Value = username;
                    context.Response.Cookies.Add(cookie);
                }
                string url = "/pages/Main.html";
                // A url cookie set by RegisterHandler sends the client back to the page it came
                // from; adding an empty url cookie to the response overwrites it, so the redirect
                // is used only once.
                if (context.Request.Cookies["url"] != null && !string.IsNullOrEmpty(context.Request.Cookies["url"].Value))
                {
                    url = context.Request.Cookies["url"].Value;
                    HttpCookie cookie = new HttpCookie("url");
                    context.Response.Cookies.Add(cookie);
                }
                // Data carries the landing URL even when the login fails, and Message holds either
                // the success text or the failure reason.
                return new ResponseResult { Success = msg == "成功", Message = msg, Data = url };
            }
            catch (Exception exp)
            {
                Logger.RecordString("登录失败。" + exp.ToString());
                return new ResponseResult { Success = false, Message = "登录失败:" + exp.Message };
            }
        }
        #endregion
        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
        public string ValidateUserLogin(String operid, String pwd)
        {
            try
            {
                // The operator id and password are URL-encoded into the query string of a GET to
                // the configured web address.
                string url = string.Format("{0}/MemberTool/ValidateUserLogin?operid={1}&pwd={2}", Config.Current.Weburl, HttpUtility.UrlEncode(operid), HttpUtility.UrlEncode(pwd));
                string result = WebHelper.InovkeQueryNew("", url, "get", "application/text");
                // An empty or whitespace reply is treated as bad credentials rather than as an
                // error.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    APIResult model = JsonConvert.DeserializeObject<APIResult>(result);
                    // State true maps to the success text that Login compares against; otherwise
                    // the service's own Msg is passed through as the failure message.
                    if (model.State)
                        return "成功";
                    else
                        return model.Msg;
                }
                else
                {
                    return "用户名或密码不正确！";
                }
            }
            catch (Exception exp)
            {
                Logger.RecordString("ValidateUserLogin发生异常！" + exp.ToString());
                // Exceptions become a message string instead of propagating, so Login sees a
                // failed check rather than an exception.
                return string.Format("用户名或密码验证时发生异常！原因：{0}", exp.Message);
            }
        }
    }
}
