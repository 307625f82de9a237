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
            string[] verionFroms = versionFrom.Split('.');
            string[] versionTos = versionTo.Split('.');

            // Versions with different part counts, such as 1.2 and 1.2.0, skip the loop and report
            // 0.
            if (verionFroms.Length == versionTos.Length)
            {
                for (int i = 0; i < verionFroms.Length; i++)
                {
                    // Parts compare as numbers, so 1.10 is newer than 1.9. A non-numeric or empty
                    // part, as in 1..2, makes int.Parse throw.
                    int iVersionFrom = int.Parse(verionFroms[i]);
                    int iVersionTo = int.Parse(versionTos[i]);

                    // The first unequal part decides the result.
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
            return 0;
        }
    }
}
