/*
 * Wraps the kernel32 profile functions to read and write values in INI files, addressed by section
 * and key.
 */
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace JalviNo.Dinner.MobileShop.ClientService.Util
{
    public class IniFileHelper
    {
        [DllImport("kernel32")]        
        private static extern long WritePrivateProfileString(string strSection, string strKey, string strVal, string strFilePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string strSection, string strKey, string strDef, StringBuilder retVal, int iSize, string strfilePath);

        /// <summary>
        /// 向INI文件写入值
        /// </summary>
        /// <param name="section">section</param>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        /// <param name="filePath">INI文件路径</param>
        /// <returns></returns>
        public static long SetLocalSysParam(string section, string key, string value, string filePath)
        {
            // Passes the arguments straight through and returns the API's raw result without
            // checking it.
            return WritePrivateProfileString(section, key, value, filePath);
        }

        /// <summary>
        /// 从INI文件读取值
        /// </summary>
        /// <param name="section">节名</param>
        /// <param name="key">键名</param>
        /// <param name="def">找不到时返回的默认值</param>
        /// <param name="filePath">INI文件路径</param>
        /// <returns></returns>
        public static string GetLocalSysParam(string section, string key, string def, string filePath)
        {
            //如果ini文件不存在直接返回默认值
            if (!File.Exists(filePath))
            {
                // A missing file returns def without calling the API.
                return def;
            }

            // 0x7FFF is 32,767 characters, the capacity the API is told it may fill, so a longer
            // value is cut to fit.
            StringBuilder retn = new StringBuilder(0x7FFF);
            GetPrivateProfileString(section, key, def, retn, 0x7FFF, filePath);
            // The buffer holds either the stored value or def, so a missing section or key also
            // yields def.
            return retn.ToString();
        }
    }
}
