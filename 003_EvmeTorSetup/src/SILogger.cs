/*
 * Appends timestamped lines to LogFile.txt and exception text to ErrorFile.txt in the LogPath
 * folder, and reads the log back as one string. LogPath must be set before any call. Each write
 * opens the file for append and closes it again.
 */
using System;
using System.Text;
using System.IO;

namespace EvmeTor.Setup
{
    public class SILogger
    {
        /// <summary>
        /// 日志目录
        /// </summary>
        public static string LogPath { get; set; }
        /// <summary>
        /// Exceptions here, including one from a null LogPath, reach the caller, unlike in
        /// WriteLog.
        /// </summary>
        public static void WriteErrorFile(Exception ex)
        {
            string strFile = Path.Combine(LogPath, "ErrorFile.txt");
            StreamWriter sWriter = null;
            try
            {
                sWriter = new StreamWriter(strFile, true, Encoding.Default);
                sWriter.WriteLine("error:" + DateTime.Now.ToString() + ":" + ex.ToString());
            }
            finally
            {
                if (sWriter != null)
                {
                    sWriter.Close();
                    sWriter = null;
                }
            }
        }
        public static void WriteLog(string strinput)
        {
            // Every failure is swallowed, so a logging problem never interrupts setup.
            try
            {
                string strFile = Path.Combine(LogPath, "LogFile.txt");
                StreamWriter sWriter = null;
                try
                {
                    sWriter = new StreamWriter(strFile, true, Encoding.Default);
                    // hh is a 12-hour clock with no AM/PM marker, so 14:05 and 02:05 both print as
                    // 02:05.
                    sWriter.WriteLine(DateTime.Now.ToString("yy-MM-dd hh:mm:ss") + ":" + strinput);
                }
                finally
                {
                    if (sWriter != null)
                    {
                        sWriter.Close();
                        sWriter = null;
                    }
                }
            }
            catch { }
        }
        public static string ReadLog()
        {
            string strFile = Path.Combine(LogPath, "LogFile.txt");
            string strresult = "";
            StreamReader sWriter = null;
            try
            {
                // A missing log file gives an empty string. It is read with the same
                // Encoding.Default the writers use.
                if (File.Exists(strFile))
                {
                    sWriter = new StreamReader(strFile, Encoding.Default);
                    strresult = sWriter.ReadToEnd();
                }
            }
            finally
            {
                if (sWriter != null)
                {
                    sWriter.Close();
                    sWriter = null;
                }
            }
            return strresult;
        }


    }
}
