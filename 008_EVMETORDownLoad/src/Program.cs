/*
 * Entry point that opens the FrmDownLoad window, plus a Log helper that appends lines stamped with
 * the time of day to a per-day file in the Log folder under the program directory.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace EVMETOR.DownLoad
{
    static class Program
    {
        /// <summary>
        /// Serialises Log calls, so concurrent writers do not collide on the same file.
        /// </summary>
        static readonly object _logLock = new object();

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmDownLoad());
        }

        /// <summary>
        /// 写日志：程序目录 Log\yyyyMMdd.log
        /// </summary>
        public static void Log(string msg)
        {
            // Errors from creating the folder or appending the line are not caught here and reach
            // the caller.
            lock (_logLock)
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    string.Format("{0:HH:mm:ss} {1}{2}", DateTime.Now, msg, Environment.NewLine));
            }
        }
    }
}
