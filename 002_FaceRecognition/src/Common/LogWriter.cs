/*
 * Appends time-stamped lines to a per-day log file in a Log folder beside the assembly. Error
 * entries are always written, while ordinary entries depend on the force flag or the
 * FacePayGvar.Writelog switch.
 */
using System;
using System.IO;
using FaceRecognition.Model;

namespace FaceRecognition.Common
{
    /// <summary>
    /// 日志：写到程序集目录下 Log\FaceyyyyMMdd.log
    /// </summary>
    public static class LogWriter
    {
        private static readonly object _lock = new object();

        public static void WriteErrLog(string msg, Exception ex)
        {
            Write(msg + " " + ex);
        }

        /// <summary>
        /// force 为 false 时按 FacePayGvar.Writelog 决定是否写
        /// </summary>
        public static void WriteLog(string msg, bool force)
        {
            if (force || FacePayGvar.Writelog) Write(msg);
        }

        private static void Write(string text)
        {
            // Any I/O failure is swallowed, so logging never throws into the caller.
            try
            {
                // The lock makes appends from different threads take turns, so lines do not
                // interleave in the shared file.
                lock (_lock)
                {
                    string dir = Path.Combine(Path.GetDirectoryName(typeof(LogWriter).Assembly.Location), "Log");
                    // CreateDirectory does nothing when the folder already exists, so it can be
                    // called on every write.
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, "Face" + DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss ") + text + Environment.NewLine);
                }
            }
            catch { }
        }
    }
}
