/*
 * Extracts a zip archive into a folder using SharpZipLib's FastZip.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace JALVINO.Screen.Install.InsHelper
{
    public static class ZipHelper
    {
        /// <summary>
        /// 解压到 dir（不存在则创建），pwd 为空表示无密码
        /// </summary>
        public static void UnZipFile(string zipFile, string dir, string pwd)
        {
            FastZip zip = new FastZip();
            // An empty or null password becomes null, so the archive is read without one.
            zip.Password = string.IsNullOrEmpty(pwd) ? null : pwd;
            zip.ExtractZip(zipFile, dir, null);
        }
    }
}
