/*
 * Builds upgrade-server URLs relative to UpdateBaseAddress and fetches the latest version text, a
 * version's file list, or a single file. UpdateBaseAddress must be set before any call. Each call
 * creates its own UTF-8 WebClient and disposes it when done.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace EVMETOR.DownLoad
{
    /// <summary>
    /// 升级服务（门店服务端口+100）：
    /// {产品}/LastVersion 最新版本号，{产品}/{版本}/version.xml 文件清单，{产品}/{版本}/{文件} 文件，Files/{文件} 最新文件
    /// </summary>
    public static class UpgradeUtils
    {
        /// <summary>
        /// Relative paths resolve against this address by URI rules. A base that ends in a slash
        /// keeps its last segment, while a base without the slash has that segment replaced.
        /// </summary>
        public static Uri UpdateBaseAddress { get; set; }

        static WebClient CreateClient()
        {
            return new WebClient() { Encoding = Encoding.UTF8 };
        }

        public static string CheckLastServiceVersion(string product)
        {
            // Trim removes the whitespace and line breaks around the returned version text.
            using (WebClient client = CreateClient())
                return client.DownloadString(new Uri(UpdateBaseAddress, product + "/LastVersion")).Trim();
        }

        public static string GetVersionFile(string version, string product)
        {
            using (WebClient client = CreateClient())
                return client.DownloadString(new Uri(UpdateBaseAddress, product + "/" + version + "/version.xml"));
        }

        public static string GetDownloadFileURL(string fileName, string version, string product)
        {
            return new Uri(UpdateBaseAddress, product + "/" + version + "/" + fileName).ToString();
        }

        /// <summary>
        /// 下载最新文件到临时文件，返回其路径
        /// </summary>
        public static string DownloadFileNew(string fileName)
        {
            // GetTempFileName creates an empty file at once. If the download fails, that file is
            // deleted before the exception is rethrown. On success, the caller owns the file.
            string path = Path.GetTempFileName();
            try
            {
                using (WebClient client = CreateClient())
                    client.DownloadFile(new Uri(UpdateBaseAddress, "Files/" + fileName), path);
            }
            catch
            {
                File.Delete(path);
                throw;
            }
            return path;
        }
    }
}
