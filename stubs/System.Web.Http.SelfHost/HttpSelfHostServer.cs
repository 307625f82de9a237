// Stands in for System.Web.Http.SelfHost.HttpSelfHostServer (package not served): an HttpListener on the
// configuration's BaseAddress turns each request into an HttpRequestMessage for WebApi.Core's HttpServer
// and writes the HttpResponseMessage back.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace System.Web.Http.SelfHost
{
    public class HttpSelfHostServer : HttpServer
    {
        private readonly HttpSelfHostConfiguration _configuration;
        private HttpListener _listener;

        public HttpSelfHostServer(HttpSelfHostConfiguration configuration) : base(configuration)
        {
            _configuration = configuration;
        }

        public Task OpenAsync()
        {
            var prefix = _configuration.BaseAddress.GetLeftPart(UriPartial.Path);
            _listener = new HttpListener();
            _listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            _listener.Start();
            Task.Run(() => Listen(_listener));
            return Task.FromResult(0);
        }

        public Task CloseAsync()
        {
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
            return Task.FromResult(0);
        }

        private async Task Listen(HttpListener listener)
        {
            var invoker = new HttpMessageInvoker(this, false);
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                var _ = Handle(invoker, context);
            }
        }

        private static async Task Handle(HttpMessageInvoker invoker, HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url);
                if (context.Request.HasEntityBody)
                    request.Content = new StreamContent(context.Request.InputStream);
                foreach (string name in context.Request.Headers)
                {
                    var values = context.Request.Headers.GetValues(name);
                    if (!request.Headers.TryAddWithoutValidation(name, values) && request.Content != null)
                        request.Content.Headers.TryAddWithoutValidation(name, values);
                }
                using (var answer = await invoker.SendAsync(request, CancellationToken.None))
                {
                    response.StatusCode = (int)answer.StatusCode;
                    foreach (var header in answer.Headers)
                        response.AddHeader(header.Key, string.Join(",", header.Value));
                    if (answer.Content != null)
                    {
                        var body = await answer.Content.ReadAsByteArrayAsync();
                        foreach (var header in answer.Content.Headers.Where(h => h.Key != "Content-Length"))
                            response.AddHeader(header.Key, string.Join(",", header.Value));
                        response.ContentLength64 = body.Length;
                        await response.OutputStream.WriteAsync(body, 0, body.Length);
                    }
                }
            }
            catch (Exception)
            {
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }
    }
}
