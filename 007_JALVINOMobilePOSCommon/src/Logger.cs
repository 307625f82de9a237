/*
 * Writes static file logs into per-day files under the application folder, copying each file to a
 * minute-stamped name once it reaches 5 MiB. RecordString writes a single undated Info.Log and
 * swallows errors. Error adds a Windows event log entry for one host process and then calls
 * ErrorLog, and both Error overloads swallow every exception. Debug, ErrorLog and LogCheckout let
 * I/O errors reach the caller. Debug and LogCheckout share one lock, so their writes are
 * serialized against each other.
 */
using System;
using System.Linq;
using System.IO;
using System.Web;
using System.Diagnostics;

namespace JALVINO.MobilePOS.Common
{
    public class Logger
    {
        /// <summary>
        /// Only LogCheckout and Debug take this lock. RecordString and ErrorLog can race with each
        /// other or with other threads on the same file.
        /// </summary>
        private static object _lock_log = new object();
        /// <summary>
        /// Appends one line to Info.Log in the base directory. At 5 MiB (5,242,880 bytes) the file
        /// is copied to a yyyyMMddHHmm-prefixed name and deleted, so the next open starts a fresh
        /// file.
        /// </summary>
        public static void RecordString(string str)
        {
            try
            {
                string a = AppDomain.CurrentDomain.BaseDirectory + "\\Info.Log";

                if (File.Exists(a))
                {
                    FileInfo fileInfo = new FileInfo(a);
                    if (((float)fileInfo.Length) / 1048576.0f >= 5f)
                    {
                        string str1 = string.Format("{0}\\{1}Info.log", AppDomain.CurrentDomain.BaseDirectory, DateTime.Now.ToString("yyyyMMddHHmm"));
                        File.Copy(a, str1, true);
                        File.Delete(a);
                    }
                }
                // FileMode.Append creates the file when missing. DateTime.Now is formatted with
                // the current culture.
                FileStream FS = File.Open(a, FileMode.Append, FileAccess.Write);
                string sendStr = DateTime.Now + "  ";
                sendStr += str;
                StreamWriter SW = new StreamWriter(FS);
                using (SW)
                {
                    SW.Write(sendStr + "\r\n");
                    SW.Flush();
                    SW.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// isRecordSystem only controls the event log entry; the file log is written in every case.
        /// </summary>
        public static void Error(Exception ex, bool isRecordSystem = true)
        {
            try
            {
                // The Windows event log entry is written only when the process is EVMETOR.Host.exe.
                // Every other host gets just the file log.
                var isWinOS = AppDomain.CurrentDomain.SetupInformation.ApplicationName.Equals("EVMETOR.Host.exe", StringComparison.CurrentCultureIgnoreCase);
                if (isRecordSystem == true)
                {
                    if (isWinOS)
                    {
                        // WriteEntry uses the application name as the event source. If it throws,
                        // for example because the source cannot be created, control jumps to the
                        // catch and ErrorLog below is skipped.
                        EventLog.WriteEntry(AppDomain.CurrentDomain.SetupInformation.ApplicationName, "发生未处理异常:" + ex.ToString(), EventLogEntryType.Error);
                    }
                    
                }

                ErrorLog(string.Empty, ex);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// 记录服务端处理细节日志
        /// </summary>
        /// <param name="msg">日志内容</param>
        public static void Debug(string msg)
        {
            lock (_lock_log)
            {
            // The directory is ApplicationBase with Log appended directly. The file name is
            // yyyyMMdd plus Debug.log, so each day gets its own file.
            string dir = string.Format(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "{0}", "Log");
            string fileName = string.Format("{0}\\{1}Debug.log", dir, DateTime.Now.ToString("yyyyMMdd"));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (File.Exists(fileName))
            {
                FileInfo info = new FileInfo(fileName);
                var size = ((float)info.Length) / 1048576.0f;
                if (size >= 5)
                {
                    // The rotated name has minute resolution, so a second rotation within the same
                    // minute overwrites the earlier copy, because Copy is called with overwrite
                    // true.
                    string tempFile = string.Format("{0}\\{1}Debug.log", dir, DateTime.Now.ToString("yyyyMMddHHmm"));
                    File.Copy(fileName, tempFile, true);
                    File.Delete(fileName);
                }
            }
            // Append creates the file when it was just rotated. Each entry starts with a dashed
            // separator and a timestamp line.
            FileStream fs = File.Open(fileName, FileMode.Append, FileAccess.Write);
            string strings = "--------------------------------" + DateTime.Now + "\r\n";
            strings += msg;
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(strings + "\r\n");
            sw.Flush();
            sw.Close();
            }
        }

        /// <summary>
        /// Unlike the overload above, this one never writes the event log, whatever isRecordSystem
        /// is.
        /// </summary>
        public static void Error(string msg, Exception ex, bool isRecordSystem = true)
        {
            try
            {
                ErrorLog(msg, ex);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Neither locked nor wrapped in try, so I/O errors reach the caller unless the call goes
        /// through Error. str may be empty; when ex is given, its text follows on a new line.
        /// </summary>
        public static void ErrorLog(string str, Exception ex)
        {
            string dir = string.Format(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "{0}", "Log");
            string fileName = string.Format("{0}\\{1}ErrorLog.log", dir, DateTime.Now.ToString("yyyyMMdd"));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (File.Exists(fileName))
            {
                FileInfo info = new FileInfo(fileName);
                var size = ((float)info.Length) / 1048576.0f;
                if (size >= 5)
                {
                    string tempFile = string.Format("{0}\\{1}ErrorLog.log", dir, DateTime.Now.ToString("yyyyMMddHHmm"));
                    File.Copy(fileName, tempFile, true);
                    File.Delete(fileName);
                }
            }
            FileStream fs = File.Open(fileName, FileMode.Append, FileAccess.Write);
            string strings = "--------------------------------" + DateTime.Now + "\r\n";
            strings += str;
            if (ex != null)
            {
                strings = strings + "\r\n" + ex.ToString();
            }
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(strings + "\r\n");
            sw.Flush();
            sw.Close();
        }

        public static void LogCheckout(string str)
        {
            lock (_lock_log)
            {
                string dir = string.Format(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "{0}", "Log\\\\checkoutLog\\");
                string fileName = string.Format("{0}\\{1}Log.log", dir, DateTime.Now.ToString("yyyyMMdd"));
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                if (File.Exists(fileName))
                {
                    FileInfo info = new FileInfo(fileName);
                    var size = ((float)info.Length) / 1048576.0f;
                    if (size >= 5)
                    {
                        string tempFile = string.Format("{0}\\{1}Log.log", dir, DateTime.Now.ToString("yyyyMMddHHmm"));
                        File.Copy(fileName, tempFile, true);
                        File.Delete(fileName);
                    }
                }
                FileStream fs = File.Open(fileName, FileMode.Append, FileAccess.Write);
                // Entries carry a millisecond timestamp and no separator line, unlike Debug and
                // ErrorLog.
                string strings = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  ";
                strings += str;
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(strings + "\r\n");
                sw.Flush();
                sw.Close();
            }
        }
    }
}
