/*
 * Shared helpers for the payment library: a blocking UTF-8 JSON POST, exception text, a topmost
 * message box and reflection-based property copying. They have no shared state apart from reading
 * GParam.httpTimeOut.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace LibBarcodePay
{
    public static class MU
    {
        public static string HttpReq(string url, string body)
        {
            // GParam.httpTimeOut is read at each call, so a change to it affects later requests.
            return HttpReq(url, body, GParam.httpTimeOut);
        }

        /// <summary>
        /// POST JSON，返回响应文本；超时单位为秒
        /// </summary>
        public static string HttpReq(string url, string body, int timeoutSec)
        {
            byte[] data = Encoding.UTF8.GetBytes(body);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=utf-8";
            // Timeout covers getting the request stream and the response, and ReadWriteTimeout
            // covers stream reads and writes. Seconds above 2147483 overflow the int
            // multiplication.
            request.Timeout = timeoutSec * 1000;
            request.ReadWriteTimeout = timeoutSec * 1000;
            request.ContentLength = data.Length;
            using (Stream s = request.GetRequestStream())
            {
                s.Write(data, 0, data.Length);
            }
            // GetResponse throws WebException for error status codes, so callers get an exception
            // instead of the error body.
            using (WebResponse res = request.GetResponse())
            using (StreamReader sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
            {
                return sr.ReadToEnd();
            }
        }

        public static string GED(Exception ex)
        {
            // A null exception gives an empty string; otherwise the full ToString text, including
            // the stack trace.
            return ex == null ? "" : ex.ToString();
        }

        public static void ShowOK_top(string msg)
        {
            // A hidden TopMost owner form keeps the box above other windows; it is disposed once
            // the box closes.
            using (Form top = new Form() { TopMost = true })
            {
                MessageBox.Show(top, msg);
            }
        }

        /// <summary>
        /// 按同名同类型的属性复制
        /// </summary>
        public static void CopyModel<TSrc, TDst>(TSrc src, TDst dst)
        {
            // Uses the public instance properties of the declared type TSrc, not the runtime type.
            // A property is skipped when the target has no property of that name, cannot write it,
            // or has a different type (int vs string, say).
            foreach (PropertyInfo sp in typeof(TSrc).GetProperties())
            {
                PropertyInfo dp = typeof(TDst).GetProperty(sp.Name);
                if (dp != null && dp.CanWrite && sp.CanRead && dp.PropertyType == sp.PropertyType)
                {
                    dp.SetValue(dst, sp.GetValue(src, null), null);
                }
            }
        }
    }
}
