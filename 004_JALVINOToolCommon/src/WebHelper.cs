/*
 * Sends one synchronous HTTP request with an optional UTF-8 body and returns the whole response
 * body read as UTF-8 text.
 */
using System.IO;
using System.Net;
using System.Text;

namespace JALVINO.Tool.Common
{
    public class WebHelper
    {
        /// <summary>
        /// 调用接口，返回应答内容
        /// </summary>
        public static string InovkeQueryNew(string data, string url, string method, string contentType)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method.ToUpper();
            request.ContentType = contentType;
            // A body is written only when there is data and the method is not GET. The method was
            // upper-cased first, so "get" also skips the body.
            if (!string.IsNullOrEmpty(data) && request.Method != "GET")
            {
                byte[] buffer = Encoding.UTF8.GetBytes(data);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                }
            }
            // GetResponse throws a WebException for error status codes, so callers never receive
            // an error body as the return value.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
