/*
 * Converts a date to a string by replacing each character of its yyyy-MM-dd text with a character
 * from the deduplicated key. It converts such a string back to date text by finding each
 * character's position in the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JALVINO.Tool.Common
{
    public class CryptionHelper
    {
        private static string dateKey = "Eanhbkfijehgslprlfj=2kjnhgnhxnj";

        private static List<string> ParsingKey()
        {
            List<string> pLs = new List<string>();
            for (int i = 0; i < dateKey.Length; i++)
            {
                pLs.Add(dateKey.Substring(i, 1));
            }
            // Dropping repeats gives each character a single position, so the index lookup in
            // decryption returns the index used in encryption.
            pLs = pLs.Distinct().ToList();
            return pLs;
        }
        /// <summary>
        /// 日期加密
        /// </summary>
        public static string DateEncryption(DateTime dt)
        {
            List<string> pLs = ParsingKey();
            var dtString = dt.ToString("yyyy-MM-dd");
            List<string> dpLs = new List<string>();
            for (int i = 0; i < dtString.Length; i++)
            {
                dpLs.Add(dtString.Substring(i, 1));
            }
            int index = 0;
            string val = string.Empty;
            for (int i = 0; i < dpLs.Count; i++)
            {
                // Digits select key positions 0-9 and the dash selects position 10, e.g.
                // 2024-01-05 uses positions 2,0,2,4,10,0,1,10,0,5.
                index = dpLs[i] == "-" ? 10 : Convert.ToInt32(dpLs[i]);
                val += pLs[index];
            }
            return val;
        }

        public static string DateDecryption(string val)
        {
            List<string> kLs = ParsingKey();
            //返回结果
            string res = string.Empty;
            //遍历待解密字串
            for (int i = 0; i < val.Length; i++)
            {
                //根据key查找索引
                int index = kLs.FindIndex(a => a.Equals(val[i].ToString()));
                // Position 10 becomes the dash, and a character not in the key yields -1.
                res += index == 10 ? "-" : index.ToString();
            }
            return res;
        }
    }
}
