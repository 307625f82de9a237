// Plain stand-in for the cloud SDK Aop.Api (not served): only the members 021 calls. A request is posted as a
// form (method, app_id, biz_content, app_auth_token, ...) to the gateway in the appSetting "AopGatewayUrl"
// (the address the caller gives when it is unset); the answer's "<method>_response" object fills the response.
// Nothing is signed. A failed request throws, as a failed network call would.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Aop.Api
{
    public abstract class AopObject
    {
    }

    public abstract class AopResponse
    {
        public string Code { get; set; }
        public string Msg { get; set; }
        public string SubCode { get; set; }
        public string SubMsg { get; set; }
        [JsonIgnore]
        public string Body { get; set; }
        public bool IsError { get { return !string.IsNullOrEmpty(SubCode); } }
    }

    public interface IAopRequest<T> where T : AopResponse
    {
        string GetApiName();
        string BizContent { get; set; }
        AopObject BizModel { get; }
        string NotifyUrl { get; }
    }

    public abstract class AopRequest<T> : IAopRequest<T> where T : AopResponse
    {
        public abstract string GetApiName();
        public string BizContent { get; set; }
        public AopObject BizModel { get; private set; }
        public string NotifyUrl { get; private set; }
        public void SetBizModel(AopObject bizModel) { BizModel = bizModel; }
        public void SetNotifyUrl(string notifyUrl) { NotifyUrl = notifyUrl; }
    }

    public interface IAopClient
    {
        T Execute<T>(IAopRequest<T> request) where T : AopResponse;
        T Execute<T>(IAopRequest<T> request, string accessToken, string appAuthToken) where T : AopResponse;
    }

    public class DefaultAopClient : IAopClient
    {
        internal static readonly JsonSerializerSettings Snake = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
            NullValueHandling = NullValueHandling.Ignore
        };

        private readonly string serverUrl;
        private readonly string appId;
        private readonly string format;
        private readonly string version;
        private readonly string signType;
        private readonly string charset;

        /// <summary>
        /// privateKeyPem, alipayPulicKey and keyFromFile are ignored in this stub, and a non-empty
        /// appSetting AopGatewayUrl replaces serverUrl. The public SDK client posts to the
        /// serverUrl it is given and uses the keys to sign requests and verify answers.
        /// </summary>
        public DefaultAopClient(string serverUrl, string appId, string privateKeyPem, string format, string version,
            string signType, string alipayPulicKey, string charset, bool keyFromFile)
        {
            string configured = ConfigurationManager.AppSettings["AopGatewayUrl"];
            this.serverUrl = string.IsNullOrEmpty(configured) ? serverUrl : configured;
            this.appId = appId;
            this.format = format;
            this.version = version;
            this.signType = signType;
            this.charset = charset;
        }

        public T Execute<T>(IAopRequest<T> request) where T : AopResponse
        {
            return Execute(request, null, null);
        }

        public T Execute<T>(IAopRequest<T> request, string accessToken, string appAuthToken) where T : AopResponse
        {
            // The form lacks the sign field the public SDK adds, and the answer below is parsed
            // without the signature check the SDK performs.
            var form = new Dictionary<string, string>
            {
                { "method", request.GetApiName() },
                { "app_id", appId },
                { "format", format },
                { "charset", charset },
                { "sign_type", signType },
                { "version", version },
                { "timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                { "biz_content", request.BizModel != null ? JsonConvert.SerializeObject(request.BizModel, Snake) : request.BizContent }
            };
            if (!string.IsNullOrEmpty(accessToken)) form.Add("auth_token", accessToken);
            if (!string.IsNullOrEmpty(appAuthToken)) form.Add("app_auth_token", appAuthToken);
            if (!string.IsNullOrEmpty(request.NotifyUrl)) form.Add("notify_url", request.NotifyUrl);

            using (var client = new HttpClient())
            {
                string body = client.PostAsync(serverUrl, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
                JToken node = JObject.Parse(body)[request.GetApiName().Replace('.', '_') + "_response"];
                T response = node == null ? Activator.CreateInstance<T>() : node.ToObject<T>(JsonSerializer.Create(Snake));
                if (node == null)
                {
                    response.SubCode = "invalid-response";
                    response.SubMsg = body;
                }
                response.Body = body;
                return response;
            }
        }
    }
}
