// Stand-in for Mono's xsp4 (the ASP.NET host). Debian's xsp4 4.2 does not start on Mono 6.8: it
// needs Mono.Security's TLS types, which that Mono no longer has. Same options (--address, --port,
// --root): an HttpListener hands each request to ASP.NET (System.Web.Hosting) in the site's domain.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Xsp4
{
    public class Program
    {
        static void Main(string[] args)
        {
            string address = "0.0.0.0", port = "8080", root = ".";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--address") address = args[++i];
                else if (args[i] == "--port") port = args[++i];
                else if (args[i] == "--root") root = args[++i];
            }
            root = Path.GetFullPath(root);
            // ASP.NET loads the host type from the site's bin folder
            string exe = typeof(Program).Assembly.Location;
            File.Copy(exe, Path.Combine(root, "bin", Path.GetFileName(exe)), true);
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://{0}:{1}/", address == "0.0.0.0" ? "+" : address, port));
            listener.Start();
            Console.WriteLine("Listening on address: {0}\nRoot directory: {1}\nListening on port: {2}", address, root, port);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(host, ctx));
            }
        }

        static void Serve(Host host, HttpListenerContext ctx)
        {
            try
            {
                HttpListenerRequest req = ctx.Request;
                MemoryStream body = new MemoryStream();
                req.InputStream.CopyTo(body);
                string[][] headers = req.Headers.AllKeys.Select(k => new[] { k, req.Headers[k] }).ToArray();
                Reply reply = host.Process(req.HttpMethod, req.Url.AbsolutePath.TrimStart('/'), req.Url.Query.TrimStart('?'), headers, body.ToArray());
                ctx.Response.StatusCode = reply.Status;
                foreach (string[] h in reply.Headers)
                {
                    if (h[0] == "Content-Length") continue;
                    if (h[0] == "Content-Type") ctx.Response.ContentType = h[1];
                    else ctx.Response.Headers.Add(h[0], h[1]);
                }
                ctx.Response.ContentLength64 = reply.Body.Length;
                ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            ctx.Response.Close();
        }
    }

    [Serializable]
    public class Reply
    {
        public int Status = 200;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    public class Host : MarshalByRefObject
    {
        public Reply Process(string verb, string page, string query, string[][] headers, byte[] body)
        {
            Request wr = new Request(verb, page, query, headers, body);
            HttpRuntime.ProcessRequest(wr);
            wr.Done.WaitOne();
            wr.Reply.Body = wr.Output.ToArray();
            return wr.Reply;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    class Request : SimpleWorkerRequest
    {
        string verb, path, query;
        string[][] headers;
        byte[] body;
        public Reply Reply = new Reply();
        public MemoryStream Output = new MemoryStream();
        public ManualResetEvent Done = new ManualResetEvent(false);

        public Request(string verb, string page, string query, string[][] headers, byte[] body) : base(page, query, TextWriter.Null)
        {
            this.verb = verb;
            this.path = "/" + page;
            this.query = query;
            this.headers = headers;
            this.body = body;
        }

        string Find(string name)
        {
            return headers.Where(h => string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase)).Select(h => h[1]).FirstOrDefault();
        }

        public override string GetHttpVerbName() { return verb; }
        public override string GetUriPath() { return path; }
        public override string GetFilePath() { return path; }
        public override string GetPathInfo() { return ""; }
        public override string GetRawUrl() { return query == "" ? path : path + "?" + query; }
        public override string GetFilePathTranslated() { return HttpRuntime.AppDomainAppPath + path.Substring(1); }
        public override string GetKnownRequestHeader(int index) { return Find(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { return Find(name); }
        public override string[][] GetUnknownRequestHeaders() { return headers; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override void SendStatus(int statusCode, string statusDescription) { Reply.Status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { Reply.Headers.Add(new[] { GetKnownResponseHeaderName(index), value }); }
        public override void SendUnknownResponseHeader(string name, string value) { Reply.Headers.Add(new[] { name, value }); }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                byte[] data = new byte[length];
                Output.Write(data, 0, fs.Read(data, 0, data.Length));
            }
        }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Done.Set(); }
    }
}
