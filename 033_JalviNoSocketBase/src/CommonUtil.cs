/*
 * Compares two dotted numeric version strings part by part, returning -1, 0 or 1 in the manner of
 * a comparer.
 */
using System;

namespace JalviNo.SocketBase
{
    public class CommonUtil
    {
        /// <summary>
        /// 版本号比较 
        /// </summary>
        /// <param name="versionFrom">原值</param>
        /// <param name="versionTo">判断值</param>
        /// <returns>1=原值较大，0=相等，-1=小于</returns>
        public static int VersionCompare(string versionFrom, string versionTo)
        {
            // Each part goes through int.Parse, which throws on a non-numeric part such as "2a" or
            // on an empty part from input like "1..2".
            string[] verionFroms = versionFrom.Split('.');
            string[] versionTos = versionTo.Split('.');

            // Versions with different part counts treat missing parts as 0, so 1.2 and 1.2.0 report
            // 0.
            if (verionFroms.Length > 0 && versionTos.Length > 0)
            {
                // The first differing part decides the result, so comparing 1.10 with 1.9 compares
                // 10 with 9 and returns 1.
                for (int i = 0; i < Math.Max(verionFroms.Length, versionTos.Length); i++)
                {
                    int iVersionFrom = i < verionFroms.Length ? int.Parse(verionFroms[i]) : 0;
                    int iVersionTo = i < versionTos.Length ? int.Parse(versionTos[i]) : 0;

                    if (iVersionFrom != iVersionTo)
                    {
                        if (iVersionFrom < iVersionTo)
                        {
                            return -1;
                        }
                        else if (iVersionFrom > iVersionTo)
                        {
                            return 1;
                        }
                    }
                }
            }
            // Reached when every part matches after missing parts count as 0.
            return 0;
        }
    }
}
