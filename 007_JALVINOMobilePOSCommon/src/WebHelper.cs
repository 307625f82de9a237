/*
 * Sends one HTTP request with HttpWebRequest and returns the response body as text, with
 * backslashes and surrounding quotes stripped. Failures while getting or reading the response are
 * logged and returned as an error string instead of an exception.
 */
using System;
using System.Text;
using System.IO;
using System.Net;

namespace JALVINO.MobilePOS.Common
{
    public  class WebHelper
    {        
        /// <summary>
        ///请求远程接口
        /// </summary>
        /// <param name="url"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public static string InovkeQuery(string argument, string url, string method)
        {
            string args = argument;
            byte[] payload;//要post的数据

            payload = System.Text.Encoding.UTF8.GetBytes(args);
            //设置参数    
            string requestURL = url;
            HttpWebRequest request = WebRequest.Create(requestURL) as HttpWebRequest;
            request.Method = method;
            request.KeepAlive = true;
            // The body length travels only in this custom header; GET requests send no body.
            request.Headers.Add("ContentLength", payload.Length.ToString());
            if (method.ToLower() == "get")
            {
                request.ContentType = "application/text";
            }
            else
            {
                request.ContentType = "application/json";
                // The body is written before the try block, so errors while opening or writing the
                // request stream propagate to the caller.
                using (Stream stream = request.GetRequestStream())
                using (StreamWriter output = new StreamWriter(stream))
                    output.Write(args);
            }
            string result = "";
            try
            {
                //发送请求并获取相应回应数据
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                //直到request.GetResponse()程序才开始向目标网页发送Post请求
                Stream responseStream = response.GetResponseStream();
                result = "";
                using (StreamReader sr = new StreamReader(responseStream))
                {
                    result = sr.ReadToEnd();
                }
                // Unwraps a quoted JSON string: the text "{\"a\":1}" with its outer quotes becomes
                // {"a":1}. Every backslash is removed, including any inside the data itself.
                result = result.Replace("\\", "");
                if (result.StartsWith("\"")) result = result.Substring(1);
                if (result.EndsWith("\"")) result = result.Substring(0, result.Length - 1);
            }
            catch (Exception ex)
            {
                 // Only the URL is logged, not ex. The caller receives a fixed prefix followed by
                 // ex.Message.
                 Logger.Error(new Exception("url:" + url + " 远程连接报错！"));
                result = "调用失败：" + ex.Message;
            }

            return result;
        }

    }
}
