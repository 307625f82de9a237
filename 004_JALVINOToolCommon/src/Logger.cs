/*
 * Appends timestamped lines to a per-day file in the Log folder under the program directory,
 * creating that folder when needed.
 */
using System;
using System.IO;

namespace JALVINO.Tool.Common
{
    public class Logger
    {
        /// <summary>
        /// One lock is shared by all callers, so writes from different threads of this process do
        /// not interleave in the same day's file.
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// 写入程序目录下的 Log\yyyyMMdd.log，写日志失败不影响业务
        /// </summary>
        public static void RecordString(string str)
        {
            try
            {
                lock (_lock)
                {
                    string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"), DateTime.Now + "  " + str + "\r\n");
                }
            }
            catch
            {
            }
        }
    }
}
