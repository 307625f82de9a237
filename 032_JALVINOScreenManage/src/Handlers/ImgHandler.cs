/*
 * Serves image requests for advertising screens as JSON. The query-string action picks upload,
 * single delete or whole-screen delete, and each returns a ResponseResult that ProcessRequest
 * serializes. Files live under ~/AdvertisingImages/{screen number}/, and every path built from
 * request data passes IsInsideFolder before anything is created or deleted. Upload saves the file
 * first and then inserts a record through ScreenAdvertisingBLL. Single delete removes the file and
 * then the record by FlowId.
 */
using Newtonsoft.Json.Linq;
using JALVINO.Screen.BLL;
using JALVINO.Screen.Model;
using JALVINO.Tool.Common;
using System;
using System.Drawing;
using System.IO;
using System.Web;

namespace JALVINO.Screen.Manage.Handlers
{
    public class ImgHandler : BaseHandler, IHttpHandler
    {
        #region 请求入口
        /// <summary>
        /// 请求入口
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            // Configuration is loaded through the inherited InitConfig only while the connection
            // string is still empty, so later requests skip it.
            if (string.IsNullOrEmpty(Config.Current.ConnectionString))
            {
                InitConfig();
            }
            context.Response.ContentType = "application/json";
            var action = context.Request.QueryString["action"];
            ResponseResult result = new ResponseResult();
            // An action other than these three, or no action at all, leaves the default
            // ResponseResult, which is still written as JSON.
            switch (action)
            {
                case "upload":
                    result = UpLoadImage(context);
                    break;
                case "del":
                    result = DelImage(context);
                    break;
                case "delByScreen":
                    result = DelByScreen(context);
                    break;
            }

            context.Response.Write(JsonHelper.ObjectToJson(result));
        }
        #endregion

        /// <summary>
        /// Removes a screen's whole image folder but not its database records. The form body is
        /// URL-decoded and parsed as JSON, and its screenno value names the subfolder. A folder
        /// that does not exist still counts as success.
        /// </summary>
        private ResponseResult DelByScreen(HttpContext context)
        {
            ResponseResult result = new ResponseResult();
            try
            {
                JObject datas = (JObject)JsonHelper.JsonToObject<object>(HttpUtility.UrlDecode(context.Request.Form.ToString()));
                string screenNo = datas["screenno"].ToString();
                string imgBasePath = HttpContext.Current.Server.MapPath("~/AdvertisingImages/");
                string imgServerPath = System.IO.Path.Combine(imgBasePath, screenNo);
                // Rejects a screenno such as ..\x that resolves outside the base folder, and an
                // empty one that resolves to the base folder itself.
                if (!IsInsideFolder(imgBasePath, imgServerPath))
                {
                    return new ResponseResult { Success = false, Message = "删除失败" };
                }
                if(Directory.Exists(imgServerPath))
                {
                    Directory.Delete(imgServerPath, true);
                }
                result = new ResponseResult { Success = true, Message = "图片删除成功" };
            }
            catch (Exception exp)
            {
                result = new ResponseResult { Success = false, Message = "删除失败" };
            }

            return result;
        }

        #region 图片删除
        /// <summary>
        /// 图片删除
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ResponseResult DelImage(HttpContext context)
        {
            ScreenAdvertisingBLL bll = new ScreenAdvertisingBLL();
            ResponseResult result = new ResponseResult();
            ScreenAdvertisingModel model = JsonHelper.JsonToObject<ScreenAdvertisingModel>(HttpUtility.UrlDecode(context.Request.Form.ToString()));
            try
            {
                // FilePath is the site-relative path stored at upload, such as
                // /AdvertisingImages/{screen}/{name}.jpg, mapped back to a physical path here.
                string imgServerPath = HttpContext.Current.Server.MapPath(model.FilePath);
                if (!IsInsideFolder(HttpContext.Current.Server.MapPath("~/AdvertisingImages/"), imgServerPath))
                {
                    return new ResponseResult { Success = false, Message = "删除失败" };
                }
                if (File.Exists(imgServerPath))
                {
                    File.Delete(imgServerPath);
                }
                // The record is deleted even when the file is already gone, so rows whose file is
                // missing can still be cleared.
                bll.DelAdvertisingsById(model.FlowId);
                result = new ResponseResult { Success = true, Message = "删除成功" };
            }
            catch (Exception exp)
            {
                result = new ResponseResult { Success = false, Message = "删除失败" };
            }

            return result;
        }
        #endregion

        #region 图片上传
        /// <summary>
        /// 图片上传
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private ResponseResult UpLoadImage(HttpContext context)
        {
            ResponseResult result = new ResponseResult();
            // When no file is posted, the call still reports success, with a message that there
            // was nothing to upload.
            if (context.Request.Files.Count > 0)
            {
                HttpPostedFile file = context.Request.Files[0];
                byte[] buffer = new BinaryReader(file.InputStream).ReadBytes(file.ContentLength);
                // Decoding through System.Drawing throws for content that is not an image, and
                // this happens before any folder is created.
                Image img = Image.FromStream(new MemoryStream(buffer));
                string branchNo = context.Request.Form["BranchNo"].ToString();
                string screenNo = context.Request.Form["ScreenNo"].ToString();
                string imgServerPath = HttpContext.Current.Server.MapPath("~/AdvertisingImages/");
                if (!Directory.Exists(imgServerPath))
                {
                    Directory.CreateDirectory(imgServerPath);
                }
                string imgBasePath = imgServerPath;
                // The ScreenNo form value becomes the subfolder, and the containment check below
                // runs before that subfolder is created.
                imgServerPath = System.IO.Path.Combine(imgServerPath, screenNo);
                if (!IsInsideFolder(imgBasePath, imgServerPath))
                {
                    return new ResponseResult { Success = false, Message = "图片上传失败" };
                }
                if (!Directory.Exists(imgServerPath))
                {
                    Directory.CreateDirectory(imgServerPath);
                }
                // The file name is the current local time, from a two-digit year down to
                // milliseconds, plus .jpg. The same string is reused in the stored FilePath.
                string imgVirturalPath = DateTime.Now.ToString("yyMMddHHmmssfff") + ".jpg";
                img.Save(System.IO.Path.Combine(imgServerPath, imgVirturalPath));

                // The stored FilePath is the site-relative form that DelImage later maps back with
                // MapPath.
                ScreenAdvertisingModel model = new ScreenAdvertisingModel
                {
                    BranchNo = context.Request.Form["BranchNo"].ToString(),
                    ScreenNo = context.Request.Form["ScreenNo"].ToString(),
                    FilePath = "/AdvertisingImages/" + screenNo + "/" + imgVirturalPath
                };
                ScreenAdvertisingBLL bll = new ScreenAdvertisingBLL();
                // Only the database insert is inside the try block. If the insert fails, the saved
                // image stays on disk and the call reports failure.
                try
                {
                    bll.InsertAdvertisings(model);
                    result = new ResponseResult {  Success=true, Message = "图片上传成功" };
                }
                catch (Exception exp)
                {
                    result = new ResponseResult { Success = false, Message = "图片上传失败" };
                }
            }
            else
            {
                result = new ResponseResult { Success = true, Message ="没有需要上传的图片" };
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Resolves both paths to full form and accepts only a path strictly below baseFolder. For
        /// example, with a base of C:\site\AdvertisingImages\, the root becomes
        /// C:\site\AdvertisingImages\ and A1 resolves to C:\site\AdvertisingImages\A1, which
        /// passes. The base folder itself fails because it is shorter than the root, and a sibling
        /// such as AdvertisingImagesX fails on the trailing separator. The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            char[] separators = { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar };
            string root = System.IO.Path.GetFullPath(baseFolder).TrimEnd(separators) + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path).TrimEnd(separators);
            return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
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
