// Stands in for the head office's update service (the store server's port + 100) that 008's UpgradeUtils reads.
// Serves a folder over HTTP on 127.0.0.1: {product}/LastVersion is the highest {product}/{version} folder;
// every other path is the file under the folder ({product}/{version}/version.xml, the files, Files/{name}).
// Start: EVMETOR.UpdateServer.exe <folder> <port>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace EVMETOR.UpdateServer
{
    public static class UpdateServer
    {
        static void Main(string[] args)
        {
            Start(args[0], int.Parse(args[1]));
            Console.WriteLine("Serving {0} on http://127.0.0.1:{1}/", Path.GetFullPath(args[0]), args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string folder, int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                    Serve(folder, ctx);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(string folder, HttpListenerContext ctx)
        {
            string rel = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
            string path = Path.Combine(folder, rel);
            byte[] body = null;
            if (rel.EndsWith("/LastVersion") && Directory.Exists(Path.GetDirectoryName(path)))
            {
                Version last = Directory.GetDirectories(Path.GetDirectoryName(path)).Select(d =>
                {
                    Version v;
                    return Version.TryParse(Path.GetFileName(d), out v) ? v : null;
                }).Where(v => v != null).Max();
                if (last != null) body = Encoding.UTF8.GetBytes(last.ToString());
            }
            else if (File.Exists(path))
            {
                body = File.ReadAllBytes(path);
            }
            Console.WriteLine("{0} {1}", body == null ? 404 : 200, rel);
            ctx.Response.StatusCode = body == null ? 404 : 200;
            if (body != null) ctx.Response.ContentLength64 = body.Length;
            if (body != null) ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
    }
}
