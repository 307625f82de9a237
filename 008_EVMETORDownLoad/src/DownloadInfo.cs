/*
 * Progress snapshot that DownloadManager sends as the BackgroundWorker user state: the URL as
 * Message, the file name and path, percent done and bytes per second.
 */
namespace EVMETOR.DownLoad
{
    /// <summary>
    /// 下载进度
    /// </summary>
    public class DownloadInfo
    {
        public string Message { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        /// <summary>百分比</summary>
        public double Persent { get; set; }
        /// <summary>字节/秒</summary>
        public double Speed { get; set; }
    }
}
