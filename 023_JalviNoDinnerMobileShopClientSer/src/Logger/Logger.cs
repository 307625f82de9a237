/*
 * Appends a timestamped message, plus an exception's text when one is passed, to a per-day log
 * file in a subfolder of the application base directory, with all writers serialized by one lock.
 * Before writing, a file that has reached 5 MB is moved aside to a copy stamped to the minute.
 * After writing, the oldest files with the same name prefix are deleted until at most count
 * remain. Exceptions inside the lock are swallowed, so a failed write does not reach the caller.
 */
using System;
using System.Linq;

namespace JalviNo.Dinner.MobileShop.ClientService.Logger
{
    public static class Logger
    {
        #region 私有变量

        /// <summary>
        /// Shared by every LogBase call, so rotation, appending and cleanup of a folder do not
        /// interleave between threads of this process.
        /// </summary>
        private static object _lock_log = new object();
        #endregion

        #region 方法
        /// <summary>
        /// 写客户端Log
        /// </summary>
        /// <param name="strMsg"></param>
        /// <param name="count"></param>
        /// <param name="ex"></param>
        public static void LogBase(string strMsg, string dic,string name, int count, Exception ex = null)
        {
            lock (_lock_log)
            {
                try
                {
                    // A negative count falls back to keeping 10 files, and zero skips the cleanup
                    // step.
                    if (count < 0)
                    {
                        count = 10;
                    }

                    string logDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dic);
                    ClientLogger.Info("============================logDir: " + logDir);
                    if (!System.IO.Directory.Exists(logDir))
                    {
                        System.IO.Directory.CreateDirectory(logDir);
                    }

                    // The file name is the folder, then name, then yyyyMMdd, so each prefix has
                    // one active file per calendar day.
                    string fileName = string.Format("{0}\\{2}{1}.log", logDir, DateTime.Now.ToString("yyyyMMdd"),name);

                    if (System.IO.File.Exists(fileName))
                    {
                        // 判断文件大小，超过5M的备份。
                        double size = new System.IO.FileInfo(fileName).Length / 1024.00 / 1024.00;
                        // The size is in megabytes: a 6,291,456-byte file gives 6.0 and is
                        // rotated, while 5,242,879 bytes stays just under 5.
                        if (size >= 5)
                        {
                            string newName = string.Format("{0}\\{2}{1}.log", logDir, DateTime.Now.ToString("yyyyMMddHHmm"),name);
                            // Copying and then deleting moves the full file aside. Overwrite lets
                            // a second rotation in the same minute replace the earlier backup, and
                            // the Append open below then starts a new file.
                            System.IO.File.Copy(fileName, newName, true);
                            System.IO.File.Delete(fileName);
                        }
                    }

                    System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Append, System.IO.FileAccess.Write);

                    string logString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  ";
                    logString = logString + strMsg;
                    if (ex != null)
                    {
                        logString = string.Concat(logString, "\r\n", ex.ToString());
                    }

                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fs))
                    {
                        sw.Write(logString + "\r\n\r\n");
                        sw.Flush();
                        sw.Close();
                    }

                    //删除旧的文件
                    if (count > 0)
                    {
                        System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(logDir);
                        // Sorting by creation time puts the oldest first. Rotated backups share
                        // the prefix, so they are counted too.
                        var fileNames = folder.GetFiles(string.Format("{0}*.Log", name)).OrderBy(p => p.CreationTime).ToList();

                        if (null != fileNames && fileNames.Count > count)
                        {
                            // With count 10 and 13 matching files, the first 3 in the list, the
                            // oldest, are deleted.
                            foreach (var existFile in fileNames.Take(fileNames.Count - count).ToList())
                            {
                                existFile.Delete();
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }
        #endregion
    }
}
