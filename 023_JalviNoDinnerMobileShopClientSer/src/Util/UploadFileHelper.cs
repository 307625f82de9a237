/*
 * Uploads a local file to a fixed image upload endpoint. It returns the value the server reports
 * in its result's Data field, or an empty string on failure.
 */
using Newtonsoft.Json;
using JalviNo.Dinner.MobileShop.ClientService.Logger;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using System;
using System.Net;
using System.Text;

namespace JalviNo.Dinner.MobileShop.ClientService.Util
{
    /// <summary>
    /// 文件上传
    /// </summary>
    public class UploadFileHelper
    {
        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string UploadImgData(string fileName)
        {
            try
            {
                WebClient wc = new WebClient();

                // This assignment is process-wide and applies to later connections made through
                // ServicePointManager, not only to this upload.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // UploadFile posts the file as a multipart form body and returns the raw response
                // bytes, which are decoded as UTF-8 below.
                byte[] imgBytes = wc.UploadFile("https://img.upload-host.example/wct3/api/Upload/File", "POST", fileName);
                string retString = Encoding.UTF8.GetString(imgBytes);
                if (!string.IsNullOrEmpty(retString))
                {
                    ClientLogger.Info("UploadFileHelper.UploadImgData return:" + retString);
                    var apiResult = JsonConvert.DeserializeObject<APIResult>(retString);
                    // Only a true State with non-null Data yields a value. Every other reply, and
                    // any exception, ends in the empty string.
                    if (apiResult.State && null != apiResult.Data)
                    {
                        return apiResult.Data.ToString();
                    }
                }
            }
            catch (Exception ex1)
            {
                ClientLogger.Info("UploadImgData 发生异常", ex1);
            }
            return "";
        }
    }
}
