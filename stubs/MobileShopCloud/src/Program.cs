// Plain stand-in for the MobileShop cloud server (outside this project) that 023 calls, for runs on 127.0.0.1.
// Every answer is an APIResult json: api/ServerInfo/SaveClientInfo (client registration and trial date) always
// refuses; the tablet menu template and announcement lists are empty; base-data uploads are accepted and dropped;
// every other call (api/MobileShop/*: voucher checks, SMS codes, device authorisation) is refused.
// Usage: mono MobileShopCloud.exe <port>
using System;
using System.IO;
using System.Net;
using System.Text;

namespace MobileShopCloud
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("MobileShop cloud stand-in on port " + args[0]);
            while (true)
            {
                var context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                new StreamReader(context.Request.InputStream).ReadToEnd();
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
                string answer;
                if (path.EndsWith("/GetBaseCategoryMenuSettingDataForPad") || path.EndsWith("/GetAnnouncementInfoByCondition"))
                    answer = "{\"State\":true,\"Data\":[]}";
                else if (path.StartsWith("/api/UploadBaseData/"))
                    answer = "{\"State\":true}";
                else
                    answer = "{\"State\":false,\"Msg\":\"stand-in: refused\"}";
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
