/*
 * Writes log text to daily UTF-8 files under the application's Log\KBLog folder. Info appends to a
 * date-named .txt file, and Error appends to a separate date-named Error.txt file with the
 * exception's details laid out field by field. Both take one shared lock, so concurrent writers do
 * not interleave. After each write they prune the folder down to the five newest .txt files by
 * creation time. Debug goes through log4net instead and needs Init to have run first, because its
 * logger field starts as null.
 */
using System;
using System.Text;
using System.IO;
using System.Linq;

using log4net;
using System.Collections.Generic;

namespace JalviNo.Dinner.KB.ClientService
{
    public static class ClientLogger
    {
        /// <summary>
        /// Shared by Info and Error, so only one thread at a time creates the folder, appends and
        /// prunes.
        /// </summary>
        private static object _lock_log = new object();
        /// <summary>
        /// Set only by Init; Debug uses it without a null check.
        /// </summary>
        private static ILog infolog = null;
        /// <summary>
        /// 初始化log4net配置
        /// </summary>
        public static void Init()
        {
            infolog = LogManager.GetLogger("Logger.Info");
        }

        /// <summary>
        /// 文本日志记录
        /// </summary>
        /// <param name="message"></param>
        public static void Info(string message)
        {
            lock (_lock_log)
            {
                // The folder is created on demand, so the first write into an empty application
                // directory does not fail.
                if (!Directory.Exists(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\KBLog"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\KBLog");
                }

                // The name comes from DateTime.Now formatted as yyyy-MM-dd, so a new file starts
                // at local midnight.
                string logfile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\KBLog\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";

                StreamWriter sw = null;

                try
                {
                    // Append mode keeps earlier entries from the same day; the using block closes
                    // the file before the pruning below reads the folder.
                    using (sw = new StreamWriter(logfile, true, Encoding.UTF8))
                    {
                        sw.WriteLine("####时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine + message + Environment.NewLine);
                    }

                    DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\KBLog");

                    // The *.txt pattern also matches the Error.txt files, so info and error files
                    // share the limit of five. For example, with 7 files, Take(2) selects the two
                    // oldest by creation time for deletion.
                    List<FileInfo> logFiles = dir.GetFiles("*.txt").OrderBy(p => p.CreationTime).ToList();
                    if (logFiles != null && logFiles.Count > 5)
                    {
                        IEnumerable<FileInfo> delFiles = logFiles.Take(logFiles.Count - 5).ToList();
                        foreach (var file in delFiles)
                        {
                            file.Delete();
                        }
                    }
                }
                finally
                {
                    // Whenever sw was created, the using block above has already disposed it by
                    // the time this runs.
                    if (sw != null)
                    {
                        sw.Close();
                        sw = null;
                    }
                }
            }
        }
        /// <summary>
        /// 调试日志
        /// </summary>
        /// <param name="message"></param>
        public static void Debug(string message, Exception ex = null)
        {
            // Requires Init to have run first; otherwise infolog is null and this line throws
            // NullReferenceException.
            if (ex == null)
            {
                infolog.Debug(message);
            }
            else
            {
                infolog.Debug(message, ex);
            }
        }

        /// <summary>
        /// 异常日志记录
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        public static void Error(string message, Exception ex = null)
        {
            // Stays empty when ex is null, so the entry then holds only the time and the message.
            StringBuilder sbEx = new StringBuilder();//异常信息

            if (ex != null)
            {
                sbEx.Append("*************************************** \n");
                sbEx.AppendFormat(" 异常发生时间： {0} \n", DateTime.Now);
                sbEx.AppendFormat(" 异常类型： {0} \n", ex.GetType().ToString());
                // AppendFormat calls ToString on the inner exception, so a nested exception's full
                // text, stack included, is embedded here.
                sbEx.AppendFormat(" 导致当前异常的 Exception 实例： {0} \n", ex.InnerException);
                sbEx.AppendFormat(" 导致异常的应用程序或对象的名称： {0} \n", ex.Source);
                sbEx.AppendFormat(" 引发异常的方法： {0} \n", ex.TargetSite);
                sbEx.AppendFormat(" 异常堆栈信息： {0} \n", ex.StackTrace);
                sbEx.AppendFormat(" 异常消息： {0} \n", ex.Message);
                sbEx.Append("***************************************");
            }

            lock (_lock_log)
            {
                if (!Directory.Exists(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\KBLog"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\KBLog");
                }

                // Errors go to a separate daily file with an Error suffix, but the pruning below
                // still counts it among the .txt files.
                string logfile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\KBLog\\" + DateTime.Now.ToString("yyyy-MM-dd") + "Error.txt";

                StreamWriter sw = null;

                try
                {
                    using (sw = new StreamWriter(logfile, true, Encoding.UTF8))
                    {
                        sw.WriteLine("####时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine + 
                            message + ":" + Environment.NewLine +
                            sbEx.ToString());
                    }

                    DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\KBLog");

                    List<FileInfo> logFiles = dir.GetFiles("*.txt").OrderBy(p => p.CreationTime).ToList();
                    if (logFiles != null && logFiles.Count > 5)
                    {
                        IEnumerable<FileInfo> delFiles = logFiles.Take(logFiles.Count - 5).ToList();
                        foreach (var file in delFiles)
                        {
                            file.Delete();
                        }
                    }
                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Close();
                        sw = null;
                    }
                }
            }
        }
    }
}
