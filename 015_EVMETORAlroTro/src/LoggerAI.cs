/*
 * Appends timestamped text entries to daily log files under Log\<dic> in the application's base
 * directory, one file per name and day. Info, Log and Error all go through LogBase with the AILog
 * folder and a keep-limit of 60. LogBase runs each write under one lock. It rotates a day file
 * once it reaches 5 MB, appends the entry, and then deletes the oldest files for that name beyond
 * the limit. Any exception inside LogBase is caught and discarded, so a failed write does not
 * reach the caller.
 */
using System;
using System.IO;
using System.Linq;

namespace EVMETOR.AlroTro
{
    public static class LoggerAI
    {

        /// <summary>
        /// One lock shared by every caller, so rotation, appending and pruning in LogBase never
        /// interleave between threads of this process.
        /// </summary>
        private static object _lock_log;

        static LoggerAI()
        {
            _lock_log = new object();
        }



        /// <summary>
        /// 写个人发起的日志
        /// </summary>
        /// <param name="msg"></param>
        public static void Info(string msg)
        {
            if (string.IsNullOrWhiteSpace(msg)) { return; }
            // Only Info skips null or whitespace messages; Log and Error pass their text through
            // unchanged.
            LogBase(msg, "AILog", "info", 60);
        }

        public static void Log(string str)
        {
            LogBase(str, "AILog", "Log", 60);
        }

        public static void Error(string msg)
        {
            LogBase(msg, "AILog", "Error", 60);
        }

        /// <summary>
        /// dic picks the subfolder and name the file prefix. count is how many files with that
        /// prefix to keep, and ex, when given, has its full ToString appended below the text.
        /// </summary>
        public static void LogBase(string str, string dic, string name, int count, Exception ex = null)
        {
            lock (_lock_log)
            {
                try
                {
                    // A negative limit falls back to 60, while a limit of 0 skips pruning
                    // entirely.
                    if (count < 0)
                        count = 60;
                    string strLogDir = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Log", dic);//找到日志存储位置
                    if (!Directory.Exists(strLogDir))
                        Directory.CreateDirectory(strLogDir);//文件夹不存在则创建
                    //文件路径 文件夹/名称20220401.log
                    string strFilePath = string.Format(@"{0}\{2}{1}.log"
                        , strLogDir, DateTime.Now.ToString("yyyyMMdd"), name);
                    // The size is measured in MB, so a file of 5,242,880 bytes (5.0 MB) or more is
                    // copied aside and removed before this entry is written.
                    if (File.Exists(strFilePath)
                        && new FileInfo(strFilePath).Length / 1024F / 1024F >= 5F)
                    {
                        // The backup name adds hours and minutes, for example
                        // info202204011530.log. A second rotation within the same minute
                        // overwrites that backup because Copy is called with overwrite true.
                        string backupFile = string.Format(@"{0}\{2}{1}.log"
                        , strLogDir, DateTime.Now.ToString("yyyyMMddHHmm"), name);
                        File.Copy(strFilePath, backupFile, true);
                        File.Delete(strFilePath);
                    }
                    // FileMode.Append creates the day file if it does not exist yet, including
                    // right after a rotation deleted it.
                    FileStream fileStream = File.Open(strFilePath, FileMode.Append, FileAccess.Write);
                    string logformat = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  ";
                    logformat += str;
                    if (ex != null)
                    {
                        logformat += "\r\n" + ex.ToString();
                    }
                    using (StreamWriter sw = new StreamWriter(fileStream))
                    {
                        //开始追加
                        sw.Write(logformat + "\r\n\r\n");
                        //清空缓冲区
                        sw.Flush();

                        //关闭流
                        sw.Close();
                    }
                    if (count > 0)
                    {
                        var dir = new DirectoryInfo(strLogDir);
                        // The prefix pattern also matches rotated backups, so they count toward
                        // the limit. Files are sorted oldest first by creation time. With 63
                        // matching files and count 60, the first 3 are deleted.
                        var list = dir.GetFiles(string.Format("{0}*.Log", name)).OrderBy(p => p.CreationTime).ToList();
                        if (list != null && list.Count > count)
                        {
                            var delList = list.Take(list.Count - count).ToList();
                            foreach (var item in delList)
                            {
                                item.Delete();
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }
    }
}
