// Plain stand-in for the local POS program's /MircroOrderService routes, which 001's ProxyOrderService
// posts to. The POS is a host program that is not in this repository; this answers each route on
// 127.0.0.1 so the service's calls can run: orders are accepted, the table has no consumption yet,
// and the branch config carries only the port. Usage: mono LocalPos.exe PORT
using System;
using System.IO;
using System.Net;
using System.Text;

namespace LocalPos
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/MircroOrderService/");
            listener.Start();
            Console.WriteLine("local POS stand-in on 127.0.0.1:" + args[0]);
            while (true)
            {
                var context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string route = context.Request.Url.AbsolutePath.Substring("/MircroOrderService/".Length);
                Console.WriteLine(route + " " + body);
                string answer;
                switch (route)
                {
                    case "GetOrderToBranch": answer = "\"ok\""; break;
                    case "GetBranchConfig": answer = "{\"port\":\"" + args[0] + "\"}"; break;
                    case "GetTableOrderConsumerInfo": answer = "[]"; break;
                    case "FinishOrderOnBranch": answer = "\"true\""; break;
                    default: context.Response.StatusCode = 404; answer = "\"unknown route\""; break;
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
