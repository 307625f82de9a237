/*
 * Wraps System.Version so version strings can be parsed leniently and then compared by value.
 */
using System;

namespace EVMETOR.DownLoad
{
    /// <summary>
    /// 程序版本号
    /// </summary>
    public class AppVersion
    {
        public Version Version { get; private set; }

        /// <summary>
        /// 无法解析时为 0.0.0.0（throwOnError 为 true 时抛出）
        /// </summary>
        public static AppVersion TryParse(string version, bool throwOnError)
        {
            Version v;
            if (!System.Version.TryParse(version, out v))
            {
                if (throwOnError) throw new FormatException("版本号格式错误:" + version);
                v = new Version(0, 0, 0, 0);
            }
            return new AppVersion() { Version = v };
        }

        /// <summary>
        /// Compares the wrapped Version values. The null-conditionals let two nulls compare equal,
        /// and null never equals a parsed version.
        /// </summary>
        public static bool operator ==(AppVersion a, AppVersion b)
        {
            return Equals(a?.Version, b?.Version);
        }

        public static bool operator !=(AppVersion a, AppVersion b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return Version.ToString();
        }
    }
}
