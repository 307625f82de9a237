/*
 * Streams one URL to a local file in 64 KB chunks. After each chunk it reports a DownloadInfo
 * through the BackgroundWorker passed to the constructor.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace EVMETOR.DownLoad
{
    /// <summary>
    /// 按地址下载文件，通过 BackgroundWorker 报告进度
    /// </summary>
    public class DownloadManager
    {
        /// <summary>
        /// ReportProgress throws unless this worker has WorkerReportsProgress enabled.
        /// </summary>
        BackgroundWorker _worker;

        public DownloadManager(BackgroundWorker worker)
        {
            _worker = worker;
        }

        public void DownloadFile(string url, string localPath, string fileName)
        {
            // Creates the target folder first. File.Create below replaces any existing file at
            // localPath.
            Directory.CreateDirectory(Path.GetDirectoryName(localPath));
            using (WebResponse rsp = WebRequest.Create(url).GetResponse())
            using (Stream input = rsp.GetResponseStream())
            using (FileStream output = File.Create(localPath))
            {
                // ContentLength is -1 when the server sends no length, and in that case the
                // percent stays at 0.
                long total = rsp.ContentLength, done = 0;
                Stopwatch watch = Stopwatch.StartNew();
                byte[] buffer = new byte[64 * 1024];
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, n);
                    done += n;
                    // For example, 3 MB done of 12 MB gives 25 percent. The speed divides by at
                    // least 1 ms, so the first chunk never divides by zero.
                    _worker.ReportProgress(0, new DownloadInfo()
                    {
                        Message = url,
                        FileName = fileName,
                        FilePath = localPath,
                        Persent = total > 0 ? done * 100.0 / total : 0,
                        Speed = done / Math.Max(watch.Elapsed.TotalSeconds, 0.001)
                    });
                }
            }
        }
    }
}
