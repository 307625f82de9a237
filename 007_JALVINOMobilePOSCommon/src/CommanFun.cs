/*
 * Shared helpers for loading SQL text from per-key XML files, splitting a SQL Server name,
 * building a connection string, and writing an appended call log with size rotation and a 100-file
 * cap. ServerApi wraps the exports of a native library. Its public helpers allocate or pin
 * buffers, call the import, check the returned status, and turn the filled buffer back into
 * strings, bytes or a decimal. Depending on the helper, a failed status becomes either a sentinel
 * return (null or an empty string) or an ApplicationException. HashDemoDishGets is one
 * synchronized table shared by every caller in the process.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using WebLibrary;

namespace JALVINO.MobilePOS.Common
{
    /// <summary>
    /// 公共方法类
    /// </summary>
    public class CommanFun
    {
        /// <summary>
        /// Serializes WriteWebCallLogs so that the rotation, append and cleanup steps on the shared
        /// log folder do not interleave between threads.
        /// </summary>
        static object _lock_log = new object();
        /// <summary>
        /// 展示厅菜品数据
        /// </summary>
        public static Hashtable HashDemoDishGets = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// 获取数据库语句
        /// </summary>
        /// <param name="sqlKey">Xml文件名</param>
        /// <returns></returns>
        public static string GetSqlToXml(string sqlKey)
        {
            // The path is relative, so it resolves against the process's current directory, not
            // the executable's folder. For sqlKey GetDish it is ./SqlXml/GetDish.xml.
            string file_url = "./SqlXml/" + sqlKey + ".xml";
            if (System.IO.File.Exists(file_url))
            {
                #region 解析数据库语句
                //加载Config.xml文件
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(file_url);
                // The file must have a root element named template with a child sqltemplate. If
                // either is absent, SelectSingleNode returns null and the next line throws
                // NullReferenceException.
                System.Xml.XmlNode root = doc.SelectSingleNode("template");//创建对象
                return root.SelectSingleNode("sqltemplate").InnerText;
                #endregion
            }
            // A missing file yields an empty string rather than an exception, so callers must
            // check for empty before using the text.
            return "";
        }


        /// <summary>
        /// Splits host[\instance][,port] into the bare host and a suffix that keeps its leading
        /// separator. For example, db01\SQL,1433 gives hostName db01 and instNamePort \SQL,1433;
        /// db01,1433 gives db01 and ,1433; db01 gives db01 and an empty suffix.
        /// </summary>
        public static void SplitServerName(string serverName, ref string hostName, ref string instNamePort)
        {
            instNamePort = string.Empty;
            hostName = serverName;

            //去掉逗号部分
            int pos = hostName.IndexOf(",");
            // The test is pos > 0, so a leading comma is not stripped: ,1433 keeps hostName ,1433
            // and gets an empty suffix.
            if (pos > 0)
            {
                hostName = hostName.Substring(0, pos);
            }

            // The comma part is removed first, so the backslash is searched only in what precedes
            // the port.
            pos = hostName.IndexOf("\\");
            if (pos > 0)
            {
                hostName = hostName.Substring(0, pos);
            }

            // The suffix is taken from the original serverName, so any backslash, even at index 0,
            // starts the suffix, and any port after it is included.
            pos = serverName.IndexOf("\\");
            if (pos >= 0)
                instNamePort = serverName.Substring(pos);
            else
            {
                // Reached only when there is no backslash; the suffix is then just the comma and
                // the port.
                pos = serverName.IndexOf(",");
                if (pos > 0)
                    instNamePort = serverName.Substring(pos);
            }
        }

        /// <summary>
        /// dbserver,dbname,dbuser,dbpass，im4连接的数据库 [网站使用]
        /// </summary>
        public static string GetConnectString(string AppId, string dbServer, string dbName, string dbUser, string dbPass)
        {
            // Connect Timeout is 10 seconds. Application Name carries AppId and Workstation ID is
            // this machine's DNS host name, so the server can tell which program and machine
            // opened the connection.
            string strConn = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};Connect Timeout=10;Application Name={4};Workstation ID={5}",
            dbServer, dbName, dbUser, dbPass, AppId, System.Net.Dns.GetHostName());
            return strConn;
        }
       
        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteWebCallLogs(string msg)
        {
            lock (_lock_log)
            {
                #region 写日志
                //定义文件夹路径字符串
                string filefolder = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\WebCallLog";
                if (!System.IO.Directory.Exists(filefolder))
                {
                    System.IO.Directory.CreateDirectory(filefolder);
                }

                // One file per day: a fixed prefix plus yyyy-MM-dd. Rotated files share the same
                // prefix, so the cleanup pattern below matches both kinds.
                string filepath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\WebCallLog\\接口调用参数和返回值Info-" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                System.IO.StreamWriter sw = null;
                // 创建一个 StreamWriter 的实例。
                try
                {
                    if (System.IO.File.Exists(filepath))
                    {
                        System.IO.FileInfo info = new System.IO.FileInfo(filepath);
                        // 1048576 bytes is one MiB, so rotation happens once the file reaches 2
                        // MiB (2,097,152 bytes).
                        var size = ((float)info.Length) / 1048576.0f;
                        if (size >= 2)
                        {
                            // The rotated copy is stamped to the second (yyyyMMddHHmmss). Copy
                            // with overwrite and then Delete frees the daily name, so the append
                            // below starts a new file.
                            string tempFile = string.Format("{0}\\Log\\WebCallLog\\接口调用参数和返回值Info-{1}.txt", AppDomain.CurrentDomain.SetupInformation.ApplicationBase
                            , DateTime.Now.ToString("yyyyMMddHHmmss"));
                            System.IO.File.Copy(filepath, tempFile, true);
                            System.IO.File.Delete(filepath);
                        }
                    }

                    // Opens in append mode with UTF-8, creating the file when it was just rotated
                    // or did not exist yet.
                    using (sw = new System.IO.StreamWriter(filepath, true, Encoding.UTF8))
                    {
                        // 向文本文件写入内容。
                        sw.WriteLine(string.Format("#####时间：{0}, 内容：{1}  \r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), msg));
                    }


                    //删除多余日志
                    System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log\\WebCallLog");
                    // Lists daily and rotated files together, oldest creation time first.
                    List<System.IO.FileInfo> files = dir.GetFiles("接口调用参数和返回值Info*.txt").OrderBy(p => p.CreationTime).ToList();
                    if (files != null && files.Count > 100)
                    {
                        // Keeps the newest 100 files. With 103 files, Take(3) picks the three
                        // oldest for deletion.
                        List<System.IO.FileInfo> fileToDelList = files.Take(files.Count - 100).ToList();
                        foreach (System.IO.FileInfo fileInfo in fileToDelList)
                        {
                            fileInfo.Delete();
                        }
                    }
                }
                catch
                {

                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Close();
                        sw = null;
                    }
                }
                #endregion

            }
        }

    }


    /// <summary>
    /// DllImport declarations for one native library, with strings marshalled as ANSI. Most
    /// wrappers below pass a buffer sized by the caller and read back what the native side wrote
    /// into it.
    /// </summary>
    public class ServerApi
    {
        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern int InitInfo(string lpszDbHost, string lpszDbName, string lpszDbUser, string lpszDbPass, StringBuilder sbBuffer, int size);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern int InitXSK(string lpRegCode, StringBuilder sbBuffer, int size);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern void UnInit();

        /// <summary>
        /// EntryPoint maps the managed name GetLockInfo to the export GDF. doGetLockInfo reads the
        /// buffer as '|'-separated fields.
        /// </summary>
        [DllImport("issxskp2015.dll", EntryPoint = "GDF", CharSet = CharSet.Ansi)]
        public static extern bool GetLockInfo(StringBuilder buffer, int nLen);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern int CUIR(int flag, string lpRegCode);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern bool IsRegisted();

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern bool IsDemo();

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern int checkEncrypt(string devId, string data, StringBuilder sbBuffer, int len);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern void GetUserInfo(StringBuilder sbBuffer, int len);

        /// <summary>
        /// Passing ref array[0] hands the native code the address of the array's first byte. size
        /// is in/out: the wrappers pass the capacity and then use the returned value as the number
        /// of bytes written.
        /// </summary>
        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern bool commEncrypt(ref byte source, int len, ref byte buffer, ref int size);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern int commDecrypt(ref byte source, int len, ref byte buffer, ref int size);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        private static extern int of_new_encrypt(string instr, StringBuilder outstr);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        private static extern int of_new_decrypt(string instr, StringBuilder outstr);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        private static extern int of_encrypt(string str, ref byte buffer, int size);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        private static extern int of_decrypt(string str, ref byte buffer, int size);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern int AddDevice(string devId, string devType, string devName, string version);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        public static extern void RemoveDevice(string devId);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        private static extern int IsscyEncrypt(string lpszSrc, StringBuilder sbBuffer, int size);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        private static extern int IsscyDecrypt(string lpszSrc, StringBuilder sbBuffer, int size);

        /// <summary>
        /// Takes a raw pointer, so the caller must pin the buffer itself; AmountEncrypt does so.
        /// </summary>
        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        private static extern int of_amt_encrypt(double amt, IntPtr ip, int size);

        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        private static extern double of_amt_decrypt(string str);

        /// <summary>
        /// Also pointer-based; httpCommData pins both arrays around this call.
        /// </summary>
        [DllImport("issxskp2015.dll", CharSet = CharSet.Ansi)]
        private static extern int httpCommDecrypt(IntPtr pData, int dataLength, StringBuilder sbDevice, IntPtr ipBuffer, int bffersize);



        /// <summary>
        /// 数据加密库函数
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] commEncryptString(string data)
        {
            // The UTF-8 bytes are passed. An empty string gives a zero-length array, and
            // bysource[0] then throws IndexOutOfRangeException.
            byte[] bysource = Encoding.UTF8.GetBytes(data);
            int len = bysource.Length;

            // buflen goes in as the 1024-byte capacity and comes back as the encrypted length,
            // which sizes the returned copy; a returned 48 yields a 48-byte array.
            int buflen = 1024;
            byte[] tmp = new byte[buflen];
            bool bres = commEncrypt(ref bysource[0], len, ref tmp[0], ref buflen);
            // A native failure is reported as null, not as an exception.
            if (!bres) return null;
            byte[] bybuffer = new byte[buflen];
            Array.Copy(tmp, 0, bybuffer, 0, buflen);
            return bybuffer;
        }

        /// <summary>
        /// 加密字节串
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static byte[] commEncryptBytes(byte[] source)
        {
            // Same flow as commEncryptString, but with bytes supplied by the caller; source must
            // be non-empty for source[0] to exist.
            int length = source.Length;

            int buflen = 1024;
            byte[] tmp = new byte[buflen];
            bool bres = commEncrypt(ref source[0], length, ref tmp[0], ref buflen);
            if (!bres) return null;
            byte[] bybuffer = new byte[buflen];
            Array.Copy(tmp, 0, bybuffer, 0, buflen);
            return bybuffer;
        }

        /// <summary>
        /// Decrypts into at most 2048 bytes. length comes back as the decrypted byte count and data
        /// is built from it. The native status is returned unchanged, and data is filled whatever
        /// it is.
        /// </summary>
        public static int commDecryptString(byte[] source, int len, ref string data)
        {
            int length = 2048;
            byte[] buffer = new byte[length];

            int ret = commDecrypt(ref source[0], len, ref buffer[0], ref length);
            // Output shorter than two bytes counts as no data; longer output has trailing NULs
            // trimmed.
            if (length >= 2)
            {
                data = Encoding.UTF8.GetString(buffer, 0, length).ToString().TrimEnd(new char[] { '\0' });
            }
            else
            {
                data = string.Empty;
            }
            return ret;
        }

        public static int httpCommData(byte[] source, int length, out string strDevice, out string jsonData)
        {
            // The output capacity is the input length plus 4 bytes.
            int buflen = length + 4;
            byte[] outbuffer = new byte[buflen];

            // The arrays are pinned by a GCHandle while their addresses are passed to the
            // native call.
            GCHandle hin = GCHandle.Alloc(source, GCHandleType.Pinned);
            GCHandle hout = GCHandle.Alloc(outbuffer, GCHandleType.Pinned);
            IntPtr inptr = Marshal.UnsafeAddrOfPinnedArrayElement(source, 0);
            IntPtr outptr = Marshal.UnsafeAddrOfPinnedArrayElement(outbuffer, 0);

            // Receives the device identifier, up to 256 characters.
            StringBuilder sbDevice = new StringBuilder(256);

            strDevice = string.Empty;
            jsonData = string.Empty;
            int ret;
            try
            {
                ret = httpCommDecrypt(inptr, length, sbDevice, outptr, buflen);
            }
            finally
            {
                // The handles are freed before outbuffer is read. Reading the managed array
                // afterwards is still valid; only its address is no longer fixed.
                hin.Free();
                hout.Free();
            }
            // 0 and 1 both count as success and fill the out parameters. Every other code throws,
            // so this method only ever returns 0 or 1.
            if (ret == 0 || ret == 1)
            {
                // The whole buffer is decoded and trailing NULs are trimmed, because the native
                // call does not report the output length.
                jsonData = Encoding.UTF8.GetString(outbuffer).TrimEnd(new char[] { '\0' });
                strDevice = sbDevice.ToString();
            }
            else if (ret == 2) //调用初始化库失败或不在系统列表中
            {
                throw new ApplicationException("您未能完成设备登记,操作终止!\n请联系系统管理员!");
            }
            else if (ret == 3)//不能解密
            {
                throw new ApplicationException("解密数据失败!");
            }
            else if (ret == 4)//json解析
            {
                throw new ApplicationException("JSON解析失败!");
            }
            else if (ret == 5)
            {
                throw new ApplicationException("服务停止!检测到在其他计算机运行了《无线点菜服务程序》，只允许一台计算机运行!");
            }
            else//其他错误
            {
                throw new ApplicationException("设备号异常!");
            }
            return ret;
        }

        /// <summary>
        /// Both outputs stay empty if the native call returns false or the text has fewer than two
        /// '|' fields. An empty field becomes 00000000, so K1|S9 gives K1 and S9, and |S9 gives
        /// 00000000 and S9.
        /// </summary>
        public static void doGetLockInfo(out string lockKeyId, out string lockSerialNo)
        {
            lockKeyId = string.Empty;
            lockSerialNo = string.Empty;

            StringBuilder sb = new StringBuilder(512);
            if (GetLockInfo(sb, 512))
            {
                string[] data = sb.ToString().Split(new char[] { '|' });
                if (data.Length >= 2)
                {
                    lockKeyId = string.IsNullOrEmpty(data[0]) ? "00000000" : data[0];
                    lockSerialNo = string.IsNullOrEmpty(data[1]) ? "00000000" : data[1];
                }
            }
        }

        /// <summary>
        /// 检查企业是否注册
        /// </summary>
        /// <param name="regcode"></param>
        /// <param name="flag">0检查锁编号1开启系统本次登记2系统初始化</param>
        /// <returns></returns>
        public static bool checkRegCode(int flag, string regcode, string lockSerialNo, out int regQnty)
        {
            regQnty = 0;
            // regQnty receives the raw native result; only a positive value counts as registered.
            regQnty = CUIR(flag, regcode);
            if (regQnty <= 0) return false;

            return true;
        }

        /// <summary>
        /// Any negative native result becomes an empty string. The output is limited to the
        /// 512-character builder.
        /// </summary>
        public static string pb_new_encrypt(string instr)
        {
            StringBuilder sbsource = new StringBuilder(512);
            if (of_new_encrypt(instr, sbsource) < 0) return string.Empty;

            return sbsource.ToString().TrimEnd(new char[] { '\0' });
        }

        /// <summary>
        /// Mirror of pb_new_encrypt for decryption, with the same empty-string result on a negative
        /// return.
        /// </summary>
        public static string pb_new_decrypt(string instr)
        {
            StringBuilder sbsource = new StringBuilder(512);
            if (of_new_decrypt(instr, sbsource) < 0) return string.Empty;

            return sbsource.ToString().TrimEnd(new char[] { '\0' });
        }

        public static string of_encrypt(string str)
        {
            // The buffer is twice the character count plus one, for example 7 bytes for abc. A
            // non-zero return throws, and the bytes are read back with the system ANSI code page.
            int length = str.Length * 2 + 1;
            byte[] bybuffer = new byte[length];
            int ret = of_encrypt(str, ref bybuffer[0], length);
            if (ret != 0) throw new ApplicationException("of_encrypt 异常！");
            return Encoding.Default.GetString(bybuffer).TrimEnd(new char[] { '\0' });
        }

        /// <summary>
        /// Same sizing, error check and decoding as of_encrypt.
        /// </summary>
        public static string of_decrypt(string str)
        {
            int l_buf = str.Length * 2 + 1;
            byte[] bybuffer = new byte[l_buf];

            int ret = of_decrypt(str, ref bybuffer[0], l_buf);
            if (ret != 0) throw new ApplicationException("of_decrypt 异常！");
            return Encoding.Default.GetString(bybuffer).TrimEnd(new char[] { '\0' });
        }

        /// <summary>
        /// 象食科支付客户端加密解密
        /// </summary>
        public static string IsscyEncrypt(string lpszSrc)
        {
            // The capacity is the GB2312 byte count rounded up to a multiple of 8, doubled, plus
            // one: 10 bytes gives 16, then 32, then 33.
            int len = System.Text.Encoding.GetEncoding("GB2312").GetByteCount(lpszSrc);
            len = (len + 7) / 8 * 8 * 2 + 1;
            StringBuilder sb = new StringBuilder(len);
            int ret = IsscyEncrypt(lpszSrc, sb, len);
            if (ret != 0) throw new ApplicationException("IsscyEncrypt异常!");
            return sb.ToString().TrimEnd(new char[] { '\0' });
        }


        /// <summary>
        /// 象食科支付客户端加密解密
        /// </summary>
        public static string IsscyDecrypt(string lpszSrc)
        {
            // The decryption capacity is twice the GB2312 byte count of the input; 33 bytes gives
            // 66.
            int len = System.Text.Encoding.GetEncoding("GB2312").GetByteCount(lpszSrc);
            len *= 2;
            StringBuilder sb = new StringBuilder(len);
            int ret = IsscyDecrypt(lpszSrc, sb, len);
            if (ret != 0) throw new ApplicationException("IsscyDecrypt异常!");
            return sb.ToString().TrimEnd(new char[] { '\0' });
        }


        /// <summary>
        /// 充值金额加密
        /// </summary>
        /// <param name="amt"></param>
        /// <returns></returns>
        public static string AmountEncrypt(decimal amt)
        {
            // A fixed 256-byte buffer is pinned for the pointer-based export and released in
            // finally even if the call throws.
            int length = 256;
            byte[] bybuffer = new byte[length];
            GCHandle hbuf = GCHandle.Alloc(bybuffer, GCHandleType.Pinned);
            IntPtr ip = Marshal.UnsafeAddrOfPinnedArrayElement(bybuffer, 0);

            // The decimal is converted to double for the native call, so digits beyond double
            // precision are rounded away.
            double value = (double)amt;

            int ret;
            try
            {
                ret = of_amt_encrypt(value, ip, length);
            }
            finally
            {
                hbuf.Free();
            }
            // Any non-zero status throws. The text is decoded with the ANSI code page and trailing
            // NULs are removed.
            if (ret != 0) throw new ApplicationException("充值金额加密发生异常！");

            return Encoding.Default.GetString(bybuffer).TrimEnd(new char[] { '\0' });
        }
        /// <summary>
        /// 充值金额解密
        /// </summary>
        /// <param name="str"></param>
        /// <returns>decimal</returns>
        public static decimal AmountDecrypt(string str)
        {
            // The native side signals failure by returning -99999999 rather than a status code.
            double res = of_amt_decrypt(str);
            if (res == -99999999) throw new ApplicationException("充值金额解密发生异常！");

            // Casting to decimal throws OverflowException for NaN or out-of-range values.
            // Math.Round uses banker's rounding, so 12.345 becomes 12.34 and 12.355 becomes 12.36.
            decimal value = Math.Round((decimal)res, 2);
            return value;
        }
    }
}
