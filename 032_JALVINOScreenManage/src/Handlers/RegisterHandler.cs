/*
 * Reports the registration state of a logged-in session as JSON. Without a session username, it
 * saves the url field of the posted JSON in a url cookie, which LoginHandler reads after login,
 * and answers with Data "NoCookie". With a session, it reads the initialize_date parameter and the
 * register info through ParameterBLL and validates the register key and code for the configured
 * product. If they are missing or fail, it reports the days left of a ten-day period counted from
 * that date. The response is written and then ended here.
 */
using Newtonsoft.Json.Linq;
using JALVINO.Screen.BLL;
using JALVINO.Screen.Model;
using JALVINO.Tool.Common;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;

namespace JALVINO.Screen.Manage.Handlers
{
    public class RegisterHandler : BaseHandler, IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            ResponseResult result = new ResponseResult();
            if (string.IsNullOrEmpty(context.Session["username"] as string))
            {
                JObject dictInfo = (JObject)JsonHelper.JsonToObject<object>(HttpUtility.UrlDecode(context.Request.Form.ToString()));
                string url = "/Login.html";
                if (dictInfo != null)
                {
                    
                    url = dictInfo["url"].ToString();
                    // LoginHandler reads this cookie after a successful login to choose the
                    // landing page, then overwrites it.
                    HttpCookie cookie = new HttpCookie("url");
                    cookie.Value = url;
                    context.Response.Cookies.Add(cookie);                
                }
                result = new ResponseResult { Success = true, Data = "NoCookie" };
            }
            else
            {
                if (string.IsNullOrEmpty(Config.Current.ConnectionString))
                {
                    InitConfig();
                }
                ParameterBLL bll = new ParameterBLL();
                try
                {
                    Logger.RecordString("查询注册时间：select vch_value from t_screen_parameter where vch_parameter ='initialize_date'");
                    string regDat = bll.GetParameter("initialize_date");
                    if (string.IsNullOrEmpty(regDat))
                    {
                        result = new ResponseResult { Success = false, Message = "查询注册时间失败。请联系管理员！" };
                    }
                    // The yyyy-MM-dd HH:mm:ss layout is exactly 19 characters, so a value of that
                    // length is parsed directly; any other length is decrypted first.
                    DateTime date = Convert.ToDateTime(regDat.Length == 19 ? regDat : CryptionHelper.DateDecryption(regDat));
                    Logger.RecordString("查询到注册时间：" + date.ToString());
                    Dictionary<string, object> regInfo = bll.GetRegisterInfo();
                    string registerKey = regInfo["RegisterKey"].ToString();
                    // An empty stored key falls back to a fixed key, so the non-empty check below
                    // then depends only on the register code.
                    if(registerKey=="")
                    {
                        registerKey = "27";
                    }
                    string registerCode = regInfo["RegisterCode"].ToString();
                    // Today's date at midnight minus the registration time gives the elapsed time,
                    // and Days truncates it; a registration at noon three days before today gives
                    // 2.5 days, so Days is 2 and the result is 10 - 2 = 8.
                    int DaysdiffenceMinus = 10 - (Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd")) - date).Days;
                    if (!string.IsNullOrEmpty(registerKey) && !string.IsNullOrEmpty(registerCode))
                    {
                        // The builder splits the connection string so the database name and server
                        // can be passed to the XSK check.
                        SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(Config.Current.ConnectionString);
                        string errorMsg=string.Empty;
                        bool registerSuccess = false;
                        // Only XSK3/HSK9 and STT8 reach a validation call; for any other product
                        // registerSuccess stays false and the countdown message is returned.
                        if (Config.Current.ProductName.Equals("XSK3") || Config.Current.ProductName.Equals("HSK9"))
                        {
                            registerSuccess = ValidateCodeXSK(registerKey, registerCode, builder.InitialCatalog, "0000", "0000", builder.DataSource, ref errorMsg);
                        }
                        else if (Config.Current.ProductName.Equals("STT8"))
                        {
                            string appid = regInfo["appid"].ToString();
                            string dongleId = regInfo["dongleId"].ToString();
                            string serialNo = regInfo["serialNo"].ToString();
                            registerSuccess = ValidateCodeSTT(appid, dongleId, serialNo, registerKey, registerCode, builder.InitialCatalog);
                        }
                        if (registerSuccess)
                        {
                            result = new ResponseResult { Success = true, Data = new { RegisterResult = "已注册" } };
                        }
                        else
                        {
                            // Here RegisterResult is a boolean that is true once no days remain,
                            // whereas a valid registration sends the text instead.
                            result = new ResponseResult { Success = true, Data = new { RegisterResult = DaysdiffenceMinus <= 0, resultMsg = DaysdiffenceMinus > 0 ? string.Format("注册验证失败有效期剩余{0}天", DaysdiffenceMinus) : "已过期，继续使用请注册" } };
                        }
                    }
                    else
                    {
                        // Without both a key and a code, the same countdown applies, and the
                        // message points the user to registering.
                        result = new ResponseResult { Success = true, Data = new { RegisterResult = DaysdiffenceMinus <= 0, resultMsg = DaysdiffenceMinus > 0 ? string.Format("有效期剩余{0}天", DaysdiffenceMinus) : "已过期，如需继续使用请先进行增值功能注册" } };
                    }
                }
                catch (Exception exp)
                {
                    // A failure reading the parameters, parsing the date or reading the regInfo
                    // keys ends here with Success false.
                    result = new ResponseResult { Success = false, Message = "查询注册信息失败" };
                    Logger.RecordString("查询注册信息失败：" + exp.ToString());
                }
            }
            Logger.RecordString("返回注册校验结果：" + result.Success.ToString() + "  " + result.Message);
            context.Response.Write(JsonHelper.ObjectToJson(result));
            // Response.End stops further processing of the request once the JSON has been written.
            context.Response.End();
        }
        bool ValidateCodeSTT(string appid, string dongleId,string serialNo,string registerKey, string registerCode,string dbName)
        {
            return false;
        }

        bool ValidateCodeXSK(string key, string registrationCode, string dbName, string branchNo, string operId, string host, ref string errorMsg)
        {
            Logger.RecordString(string.Format("==============================={0}======================================", DateTime.Now.ToString()));
            Logger.RecordString("1.增值功能编号：" + key + ";注册序列号：" + registrationCode);
            // LockHelper state is initialized right before each key check, and only the key and
            // code reach ValidateRegisterKey.
            LockHelper.InitVar();
            return LockHelper.ValidateRegisterKey(key, registrationCode);
        }

        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
    }
}
