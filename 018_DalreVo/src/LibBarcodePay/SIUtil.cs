/*
 * Small shared utilities: a line-based INI reader and writer guarded by one lock, a lenient int
 * parse, two user32 imports and a daily log writer. The INI methods read the whole file, locate a
 * key with Find and, when writing, rewrite the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LibBarcodePay
{
    /// <summary>
    /// INI 文件读写（托管实现，UTF-8）
    /// </summary>
    public static class SIIniFile
    {
        /// <summary>
        /// The lock serializes INI access within this process only; another process can still
        /// change the file between a read and a write.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Returns defValue when the file or the key is missing. The value is everything after the
        /// first '=' of the untrimmed line, so "k=a=b" gives "a=b" and trailing spaces are kept.
        /// </summary>
        public static string GetLocalSysParam(string section, string key, string defValue, string fileName)
        {
            lock (_lock)
            {
                if (!File.Exists(fileName)) return defValue;
                List<string> lines = new List<string>(File.ReadAllLines(fileName, Encoding.UTF8));
                int i = Find(lines, section, key);
                return i < 0 ? defValue : lines[i].Substring(lines[i].IndexOf('=') + 1);
            }
        }

        public static void SetLocalSysParam(string section, string key, string value, string fileName)
        {
            lock (_lock)
            {
                // A missing file starts as an empty list, so the first write creates it with the
                // section header followed by the key.
                List<string> lines = File.Exists(fileName) ? new List<string>(File.ReadAllLines(fileName, Encoding.UTF8)) : new List<string>();
                int i = Find(lines, section, key);
                if (i >= 0)
                {
                    // The line is rewritten as key=value, which drops any indentation the old line
                    // had.
                    lines[i] = key + "=" + value;
                }
                else
                {
                    // A new key goes at the end of its section, before the next line that starts
                    // with '['. With lines [a], x=1, [b], adding y to a inserts at index 2, before
                    // [b]; a missing section is appended at the end of the file.
                    int s = lines.IndexOf("[" + section + "]");
                    if (s < 0) { lines.Add("[" + section + "]"); s = lines.Count - 1; }
                    int end = s + 1;
                    while (end < lines.Count && !lines[end].StartsWith("[")) end++;
                    lines.Insert(end, key + "=" + value);
                }
                // The whole file is rewritten on every set.
                File.WriteAllLines(fileName, lines.ToArray(), Encoding.UTF8);
            }
        }

        /// <summary>
        /// Walks the lines while tracking whether the current section header matches, and returns
        /// the index of the first line in that section that starts with key + "=", or -1. The "="
        /// in the prefix stops key "a" from matching "ab=1", and "a =1" is not matched.
        /// </summary>
        private static int Find(List<string> lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string l = lines[i].Trim();
                // Every header line resets inSection, so a key is only found under its own
                // section, and a later header with the same name is searched again.
                if (l.StartsWith("[")) inSection = l == "[" + section + "]";
                else if (inSection && l.StartsWith(key + "=")) return i;
            }
            return -1;
        }
    }

    public static class SIString
    {
        public static int TryInt(string s)
        {
            int i;
            // Returns 0 both for "0" and for null or unparsable text, so callers cannot tell the
            // two apart.
            return int.TryParse(s, out i) ? i : 0;
        }
    }

    public static class SINativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }

    public static class GLog
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Appends to log/WXyyyy-MM-dd.log, one file per day, with each line prefixed by the time
        /// to the millisecond. Any exception is swallowed, so logging never fails the caller.
        /// </summary>
        public static void WLog(string msg)
        {
            try
            {
                lock (_lock)
                {
                    string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, "WX" + DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff ") + msg + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch { }
        }
    }
}
