/*
 * Appends error entries to a per-day file in a Logs folder under the program directory. One lock
 * serialises writers, so concurrent entries don't interleave.
 */
using System;
using System.IO;

namespace JalviNo.Kernel
{
    /// <summary>
    /// 错误日志：写入程序目录下 Logs 文件夹
    /// </summary>
    public static class Logger
    {
        private static readonly object _lock = new object();

        public static void Error(Exception ex, string title)
        {
            lock (_lock)
            {
                var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                Directory.CreateDirectory(dir);
                // Each entry is a timestamped title line followed by the exception text; the file
                // name is the local date as yyyyMMdd plus _error.log, so a new file starts each
                // day.
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + "_error.log"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{3}{2}", DateTime.Now, title, Environment.NewLine, ex));
            }
        }
    }
}
