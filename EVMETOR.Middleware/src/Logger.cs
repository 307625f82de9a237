/*
 * Appends timestamped lines to one text file per category and day. The public methods differ only
 * in the category they pass and whether an exception is attached.
 */
using System;
using System.IO;

namespace EVMETOR.Middleware
{
    /// <summary>
    /// 日志：按类别与日期写入程序目录下 Logs 文件夹
    /// </summary>
    public static class Logger
    {
        private static readonly object _lock = new object();

        public static void Log(string msg)
        {
            Write("Log", msg, null);
        }

        public static void Info(string msg)
        {
            Write("Info", msg, null);
        }

        public static void Error(string msg)
        {
            Write("Error", msg, null);
        }

        public static void Error(Exception ex, bool detail)
        {
            // With detail true, the entry holds ex.ToString(), stack trace included; otherwise it
            // holds only the message.
            Write("Error", detail ? ex.ToString() : ex.Message, null);
        }

        public static void ErrorLog(string msg, Exception ex)
        {
            Write("Error", msg, ex);
        }

        public static void LogSystem(string msg)
        {
            Write("System", msg, null);
        }

        public static void WriteThirdApiLog(string msg, Exception ex = null)
        {
            Write("ThirdApi", msg, ex);
        }

        public static void WriteWCT3Log(string msg, Exception ex = null)
        {
            Write("WCT3", msg, ex);
        }

        private static void Write(string category, string msg, Exception ex)
        {
            try
            {
                // The static lock keeps concurrent writers in this process from interleaving or
                // colliding on the same file.
                lock (_lock)
                {
                    string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                    Directory.CreateDirectory(dir);
                    // The file name is the category plus an eight-digit local date. Each entry is
                    // the time, the message, then the exception text on a new line when one is
                    // given.
                    File.AppendAllText(Path.Combine(dir, string.Format("{0}_{1:yyyyMMdd}.log", category, DateTime.Now)),
                        string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{3}", DateTime.Now, msg, ex == null ? "" : Environment.NewLine + ex, Environment.NewLine));
                }
            }
            catch (Exception)
            {
                // 日志写入失败不影响业务
            }
        }
    }
}
