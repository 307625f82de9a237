/*
 * Reports the newest upgrade package the server holds. GetVersion looks in an "AppUpgrade" folder
 * under the application base directory and reads the package name from the first line of
 * version.txt. If the matching .apk file exists, it returns that name in Message and the file's
 * length in Data.Content. Any exception sets the failed code and the exception text, and is passed
 * to DisplayException. The result is always returned as JSON.
 */
using System;
using System.IO;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions
{
    /// <summary>
    /// 升级
    /// </summary>
    public class Upgrade : ActionBase
    {
        /// <summary>
        /// 服务器端Apk包版本:
        /// </summary>
        /// <returns>
        /// When Success
        /// {
        ///     Code: 200,
        ///     Content:
        ///     {
        ///         Message: string, // Apk固件版本
        ///         Content: string // Apk固件大小
        ///     }
        /// }
        /// When Failed
        /// {
        ///     Code: 223,
        ///     Message: string // 异常信息
        /// }
        /// </returns>
        public string GetVersion<T>(T request)
            where T : Request<DefaultRequest>
        {
            Response<DefaultRequest> response = new Response<DefaultRequest>() {
                Message = string.Empty,
                Data = new DefaultRequest()
            };
            // Content keeps "0" when the folder has just been created, when version.txt is missing
            // or has a blank first line, or when the named .apk is absent. Each of these cases
            // still returns SUCCESS.
            response.Data.Content = "0";
            try {
                string file_path = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase,
                                        "AppUpgrade");
                // On the first call the folder is created and the else branch is skipped, so that
                // call reports size "0".
                if (!Directory.Exists(file_path)) {
                    Directory.CreateDirectory(file_path);
                }
                else {
                    if (File.Exists(file_path + @"\version.txt")) {
                        string[] data_lines = File.ReadAllLines(file_path + @"\version.txt");
                        if (data_lines.Length > 0
                            && !string.IsNullOrEmpty(data_lines[0].Trim())
                            && File.Exists(file_path + @"\" + data_lines[0].Trim() + ".apk")) {
                            FileInfo file_info =
                                new FileInfo(file_path + @"\" + data_lines[0].Trim() + ".apk");
                            // The length is written as lowercase hex with no prefix, so a
                            // 4096-byte file gives "1000".
                            response.Data.Content = string.Format("{0:x}", file_info.Length);
                            response.Message = data_lines[0].Trim();
                        }
                    }
                }
                response.Code = Codes.SUCCESS;
            }
            catch (Exception ex) {
                response.Code = Codes.FAILED;
                response.Message = ex.Message;
                DisplayException(ex);
            }
            return response.ToJson();
        }
    }
}
