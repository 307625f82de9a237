using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace JalviNo.Kernel
{
    /// <summary>
    /// 本机收银服务的 HTTP 调用：以 JSON 提交，应答按 JSON 读回
    /// </summary>
    public class HttpUtility
    {
        private readonly HttpClient _client;

        public HttpUtility(int port)
        {
            _client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port), Timeout = TimeSpan.FromSeconds(30) };
        }

        public T Post<T>(string route, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            // Waiting on .Result means a timeout or connection failure reaches the caller wrapped
            // in an AggregateException.
            var response = _client.PostAsync(route, content).Result;
            var text = response.Content.ReadAsStringAsync().Result;
            // The body is read before the status check, so a failed reply's text ends up in the
            // message as "<status> <route>: <body>".
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException(string.Format("{0} {1}: {2}", (int)response.StatusCode, route, text));
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
