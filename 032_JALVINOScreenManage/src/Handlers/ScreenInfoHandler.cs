/*
 * Manages screen definitions over JSON. The action query parameter dispatches to list search,
 * save, delete, single lookup or a system-type read, and each returns a ResponseResult that
 * ProcessRequest serializes before ending the response. All screen data goes through one
 * ScreenInfoBLL field, while the system type comes from ParameterBLL. Save also builds the
 * template URL a screen points at. Delete removes the ~/Screen/{screen number} folder for one
 * screen kind before deleting the record, guarded by a path containment check.
 */
using Newtonsoft.Json.Linq;
using JALVINO.Screen.BLL;
using JALVINO.Screen.Model;
using JALVINO.Tool.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace JALVINO.Screen.Manage.Handlers
{
    public class ScreenInfoHandler : BaseHandler, IHttpHandler
    {
        #region 请求入口
        /// <summary>
        /// 请求入口
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            // Configuration is loaded through the inherited InitConfig only while the connection
            // string is empty.
            if (string.IsNullOrEmpty(Config.Current.ConnectionString))
            {
                InitConfig();
            }
            context.Response.ContentType = "application/json";
            var action = context.Request.QueryString["action"];
            ResponseResult result = new ResponseResult();
            // An unknown or missing action writes the default ResponseResult.
            switch (action)
            {
                case "search":
                    result = Search(context);
                    break;
                case "save":
                    result = Save(context);
                    break;
                case "delete":
                    result = Delete(context);
                    break;
                case "get":
                    result = GetInfo(context);
                    break;
                case "getSystemType":
                    result = GetSystemType(context);
                    break;
            }

            context.Response.Write(JsonHelper.ObjectToJson(result));
            // Ending the response stops any further output after the JSON is written.
            context.Response.End();
        }
        #endregion

        /// <summary>
        /// Reads the system_type value through ParameterBLL and returns it as Data. There is no try
        /// block here, so lookup errors are not turned into a failure result.
        /// </summary>
        private ResponseResult GetSystemType(HttpContext context)
        {
            var bll = new JALVINO.Screen.BLL.ParameterBLL();
            Logger.RecordString("查询注册时间失败：select vch_value from t_screen_parameter where vch_parameter ='system_type'");
            string systemType = bll.GetParameter("system_type");
            return new ResponseResult { Success = true, Data = systemType };
        }

        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ResponseResult Delete(HttpContext context)
        {
            ResponseResult result = new ResponseResult();
            ScreenInfoModel model = JsonHelper.JsonToObject<ScreenInfoModel>(HttpUtility.UrlDecode(context.Request.Form.ToString()));
            try
            {
                // Only screens with Type "0" and TemplateType "1" have their ~/Screen/ folder
                // removed. A null Type or TemplateType throws here, and the catch reports it as a
                // delete failure.
                if (model.Type.Equals("0") && model.TemplateType.Equals("1"))
                {
                    string screenBasePath = HttpContext.Current.Server.MapPath("~/Screen/");
                    string imgServerPath = System.IO.Path.Combine(screenBasePath, model.ScreenNo);
                    // If the screen number would resolve outside the base folder, failure is
                    // returned and the record is kept.
                    if (!IsInsideFolder(screenBasePath, imgServerPath))
                    {
                        return new ResponseResult { Success = false, Message = "删除失败" };
                    }
                    if (Directory.Exists(imgServerPath))
                    {
                        Directory.Delete(imgServerPath, true);
                    }
                }
                // The record is removed only after the folder step succeeds, so an error while
                // deleting the folder leaves the record in place.
                bll.Delete(model);
                result = new ResponseResult { Success = true, Message = "删除成功" };
            }
            catch (Exception exp)
            {
                result = new ResponseResult { Success = false, Message = "删除失败" };
            }

            return result;
        }
        #endregion

        #region 获取单条数据
        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ResponseResult GetInfo(HttpContext context)
        {
            ResponseResult result = new ResponseResult();
            ScreenInfoModel searchModel = JsonHelper.JsonToObject<ScreenInfoModel>(HttpUtility.UrlDecode(context.Request.Form.ToString()));
            // The lookup uses ScreenNo alone, and other posted fields are ignored.
            ScreenInfoModel model = bll.GetModel(searchModel.ScreenNo);
            if (model != null)
            {
                result = new ResponseResult { Success = true, Data = model };
            }
            else
            {
                result = new ResponseResult { Success = false, Message = "数据不存在" };
            }
            return result;
        }
        #endregion

        #region 保存
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ResponseResult Save(HttpContext context)
        {
            ResponseResult result = new ResponseResult();
            ScreenInfoModel model = JsonHelper.JsonToObject<ScreenInfoModel>(HttpUtility.UrlDecode(context.Request.Form.ToString()));
            try
            {
                // State is set to "Y" on both insert and modify.
                model.State = "Y";
                model.Url = GetUrl(model);
                // An empty ScreenNo means a new screen to insert; otherwise the existing row is
                // modified.
                if (string.IsNullOrEmpty(model.ScreenNo))
                {
                    if(model.Type.Equals("1"))
                    {
                        // Type "1" screens get the fixed BranchNo "0000" on insert. GetUrl already
                        // ran, but it uses BranchNo only for Type "0", so the URL is unaffected.
                        model.BranchNo = "0000";
                    }
                    bll.Insert(model);                
                }
                else
                {
                    bll.Modify(model);
                }
                // The model is returned as Data, so the caller sees the computed Url and State.
                result = new ResponseResult { Success = true, Message = "保存成功",Data=model };
            }
            catch (Exception exp)
            {
                result = new ResponseResult { Success = false, Message = "保存失败" };
            }

            return result;
        }

        /// <summary>
        /// Type "0" gives a branch page that carries the branch number. For example, TemplateType
        /// "2" with BranchNo "0101" yields /template/branch_2.html?bid=0101, and any other Type
        /// gives /template/index_2.html. A null Type throws here, and Save's catch reports it.
        /// </summary>
        private string GetUrl(ScreenInfoModel model)
        {
            string url = @"/template/";
            if (model.Type.Equals("0"))
            {
                url += string.Format("branch_{0}.html?bid={1}", model.TemplateType, model.BranchNo);
            }
            else
            {
                url += string.Format("index_{0}.html", model.TemplateType);
            }
            return url;
        }
        #endregion    

        #region 屏幕列表查询
        /// <summary>
        /// 屏幕列表查询
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        ScreenInfoBLL bll = new ScreenInfoBLL();
        /// <summary>
        /// Lists screens matching the searchkey value through the bll field. A missing searchkey
        /// throws before the try block, so it is not turned into a failure result.
        /// </summary>
        private ResponseResult Search(HttpContext context)
        {
            ResponseResult result = new ResponseResult();
            JObject jsonObject = (JObject)JsonHelper.JsonToObject<object>(HttpUtility.UrlDecode(context.Request.Form.ToString()));
            string keyValue = jsonObject["searchkey"].ToString();
            try
            {
                List<ScreenInfoModel> list = bll.GetScreens(keyValue);
                result = new ResponseResult { Success = true, Data = list };
            }
            catch (Exception exp)
            {
                // Unlike the other actions, this failure message includes the exception text.
                result = new ResponseResult { Success = false, Message = "Search查询失败:" + exp.Message.ToString() };
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Accepts only paths strictly below baseFolder after full-path resolution. The base folder
        /// itself fails, and so does a sibling with a longer name, such as ScreenX next to Screen.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            char[] separators = { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar };
            string root = System.IO.Path.GetFullPath(baseFolder).TrimEnd(separators) + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path).TrimEnd(separators);
            return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returning false gives each request a new handler and therefore its own ScreenInfoBLL
        /// instance.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
