/*
 * Returns branch information as JSON. It loads the configuration when the shared connection string
 * is empty, queries BranchBLL, and writes a ResponseResult holding either the data or the error.
 */
using JALVINO.Tool.Common;
using System;
using System.Web;
using JALVINO.Screen.BLL;
using JALVINO.Screen.Model;

namespace JALVINO.Screen.Manage.Handlers
{
    /// <summary>
    /// 门店信息查询
    /// </summary>
    public class BranchHandler : BaseHandler, IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        { 
            // This check is outside the try, so an exception thrown by InitConfig propagates out
            // of ProcessRequest without a JSON reply.
            if (string.IsNullOrEmpty(Config.Current.ConnectionString))
            {
                InitConfig();
            }
            context.Response.ContentType = "application/json";
            ResponseResult result = new ResponseResult();
            BranchBLL bll = new BranchBLL();
            try
            {     
                Logger.RecordString("门店信息查询： exec sp_screen_branch_info");
                var data = bll.GetBranchInfos();
                result = new ResponseResult
                {
                    Success = true,
                    Data = data
                };
                
            }
            catch (Exception ex)
            {
                // Query errors go into the JSON body with Success false, not into an HTTP error
                // status.
                result = new ResponseResult
                {
                    Success = false,
                    Message = "ProcessRequest查询失败:" + ex.Message.ToString()
                };
            }
            context.Response.Write(JsonHelper.ObjectToJson(result));
            context.Response.End();
        }

        public bool IsReusable
        {
            get
            {
                // Returning false means each request gets a new handler instance.
                return false;
            }
        }
    }
}
