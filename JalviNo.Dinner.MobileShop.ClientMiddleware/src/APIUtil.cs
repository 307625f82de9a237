using System.Net;
using System.Text;

namespace JalviNo.Dinner.MobileShop.ClientService
{
    /// <summary>
    /// 云端接口调用
    /// </summary>
    public static class APIUtil
    {
        public static string GetRequest(string url)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(url);
            }
        }

        public static string PostRequest(string url, string json)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(url, json);
            }
        }
    }
}
