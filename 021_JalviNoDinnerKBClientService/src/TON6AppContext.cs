using System.Runtime.InteropServices;
using System.Text;

namespace JalviNo.Dinner.KB.ClientService
{
    /// <summary>
    /// P/Invoke into issWCT.dll with ANSI strings. Results are written into sbBuffer, and size
    /// should not exceed its capacity. The DLL must be loadable when first called.
    /// </summary>
    public class TON6AppContext
    {
        /// <summary>
        /// 字符串加密
        /// </summary>
        /// <param name="source"></param>
        /// <param name="sbBuffer"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        [DllImport("issWCT.dll", EntryPoint = "StringEncrypt", CharSet = CharSet.Ansi)]
        public static extern bool StringEncrypt(string source, StringBuilder sbBuffer, int size);
        /// <summary>
        /// 字符串解密
        /// </summary>
        /// <param name="source"></param>
        /// <param name="sbBuffer"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        [DllImport("issWCT.dll", EntryPoint = "StringDecrypt", CharSet = CharSet.Ansi)]
        public static extern bool StringDecrypt(string source, StringBuilder sbBuffer, int size);
    }
}
