/*
 * One entry of the upgrade file list. CombinationFilePath must run before TempFile, TargetFile or
 * DownloadFileName are read, because only that method sets them.
 */
using System.IO;

namespace EVMETOR.DownLoad
{
    /// <summary>
    /// version.xml 中的一个升级文件
    /// </summary>
    public class UpdateFile
    {
        public string Name { get; set; }
        /// <summary>相对目录，"\"、"/" 或空为根目录</summary>
        public string RelativePath { get; set; }
        public string Version { get; set; }
        public string MD5 { get; set; }
        public string TempFile { get; private set; }
        public string TargetFile { get; private set; }
        /// <summary>服务器上的文件名（相对路径，/ 分隔）</summary>
        public string DownloadFileName { get; private set; }

        /// <summary>
        /// 组合临时文件、目标文件路径
        /// </summary>
        public void CombinationFilePath(string tempPath, string targetPath)
        {
            // For example, RelativePath "\bin\" with Name "a.dll" gives dir "bin" and
            // DownloadFileName "bin/a.dll". A RelativePath of null or "/" gives just "a.dll".
            string dir = (RelativePath ?? string.Empty).Replace('\\', '/').Trim('/');
            DownloadFileName = dir.Length == 0 ? Name : dir + "/" + Name;
            // Path.Combine keeps the forward slash inside the name, and Windows file APIs accept
            // it as a separator.
            TempFile = Path.Combine(tempPath, DownloadFileName);
            TargetFile = Path.Combine(targetPath, DownloadFileName);
        }
    }
}
