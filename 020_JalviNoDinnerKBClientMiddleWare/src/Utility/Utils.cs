/*
 * Sends authenticated HTTP calls to the online service. Each public method passes its request to
 * AuthActionDo. AuthActionDo makes sure a bearer token exists, fetching or refreshing it through
 * GetToken, then runs the request under PollyInvoker's retry policy. The token and the client that
 * fetches it are static and shared by all callers, while each request method builds its own
 * HttpClient. JalviNoContext.Permission must be set before any call, and JalviNoEnv.Wct_Url must
 * hold an absolute URL before the token client or Get and Post are first used. All calls block on
 * .Result, and a non-200 response gives null rather than an exception.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.UI.WebControls;

namespace JalviNo.Dinner.KB.ClientMiddleWare.Utility
{
    public class Utils
    {
        /// <summary>
        /// Used only for the token endpoint. Its base address is read from Wct_Url at first use and
        /// is not rebuilt if Wct_Url changes later.
        /// </summary>
        static HttpClient _oauthClient = null;


        /// <summary>
        /// The last token received. Null means there is none, which makes the next AuthActionDo
        /// call request a password grant.
        /// </summary>
        static OauthToken _oauthToken = null;


        /// <summary>
        /// Posts a form to the relative path "token" with the grant type, the Permission uid and
        /// pwd, and a refresh token when one is given. On a 200 response the body becomes
        /// _oauthToken, stamped with local now so expires_state counts from this moment.
        /// </summary>
        private static void GetToken(string grantType, string refreshToken = null,bool isretry = false)
        {
            var parameters = new Dictionary<string, string>();
            parameters.Add("grant_type", grantType);
            parameters.Add("username", JalviNoContext.Permission.uid);
            parameters.Add("password", JalviNoContext.Permission.pwd);
            if (!string.IsNullOrEmpty(refreshToken)) { parameters.Add("refresh_token", refreshToken); }

            // The client authenticates with uid and permission joined by a colon, encoded as ASCII
            // and then Base64. For example, uid "a" and permission "b" give "YTpi".
            _oauthClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
            Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(JalviNoContext.Permission.uid + ":" + JalviNoContext.Permission.permission)));
            _oauthClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                var response = _oauthClient.PostAsync("token", new FormUrlEncodedContent(parameters)).Result;
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    _oauthToken = JsonConvert.DeserializeObject<OauthToken>(response.Content.ReadAsStringAsync().Result);
                    _oauthToken.effect_time = DateTime.Now;
                }
                else
                {
                    // On a non-200 status, a nested call (isretry true) throws with the response
                    // body as the message. A first-level call answers 403 or 400 with one password
                    // grant, for example when a refresh token is rejected. Any other status leaves
                    // _oauthToken unchanged: still null after a failed password grant, or still
                    // the expired token after a failed refresh.
                    var result = response.Content.ReadAsStringAsync().Result;
                    if (isretry) { throw new WebException(result); }
                    if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        GetToken("password", null,true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the WebException from the nested call, clears the token
                // so the next call starts again with a password grant. The exception is then
                // rethrown.
                _oauthToken = null;
                throw ex;
            }
        }



        /// <summary>
        /// First checks Permission and creates the token client on first use. It then fetches a
        /// token when there is none, or refreshes it when expired, and runs func through
        /// PollyInvoker. The token is obtained once per call, so every retry inside PollyInvoker
        /// reuses it.
        /// </summary>
        private static T AuthActionDo<T>(Func<T> func, bool withAuthorzation = true)
        {
            if (JalviNoContext.Permission == null)
            {
                throw new ArgumentNullException("参数异常,缺少申请许可关键参数.");
            }
            if (_oauthClient == null)
            {
                // Created lazily so JalviNoEnv.Wct_Url can be set before the first call.
                _oauthClient = new HttpClient
                {
                    BaseAddress = new Uri(JalviNoEnv.Wct_Url),
                    Timeout = TimeSpan.FromSeconds(180)
                };
            }

            if (_oauthToken == null)
            {
                GetToken("password");
            }
            else if (_oauthToken != null && _oauthToken.expires_state)
            {
                GetToken("refresh_token", _oauthToken.refresh_token);
            }

            // Reached when a password grant got a status other than 200, 400 or 403, which does
            // not throw.
            if (_oauthToken == null)
            {
                throw new WebException("许可信息为空,无法调用线上系统服务.");
            }

            return PollyInvoker.Invoke(func);
        }

        /// <summary>
        /// This client has no base address, so apiurl must be an absolute URL.
        /// </summary>
        public static T UniqueGet<T>(string apiurl, object args, bool withIdentity = true) where T : class
        {
            HttpClient client = new HttpClient()
            {
                Timeout = TimeSpan.FromMinutes(3),
            };
            return AuthActionDo(() =>
            {
                // Assigning Authorization replaces any earlier value, so each retry attempt sends
                // a single Bearer header.
                if (withIdentity)
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _oauthToken.access_token);
                var response = client.GetAsync(apiurl).Result;
                // Any status other than 200 gives null at once, because PollyInvoker does not
                // retry on a deserialized or null result.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
                }
                return null;
            });
        }

        /// <summary>
        /// apiUrl may be relative to JalviNoEnv.Wct_Url.
        /// </summary>
        public static T Get<T>(string apiUrl, bool withIdentity = true) where T : class
        {
            // Each call builds its own client with a three-minute timeout, and the relative apiUrl
            // resolves against Wct_Url.
            HttpClient client = new HttpClient()
            {
                Timeout = TimeSpan.FromMinutes(3),
                BaseAddress = new Uri(JalviNoEnv.Wct_Url)
            };
            return AuthActionDo(() =>
            {
                if (withIdentity)
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _oauthToken.access_token);
                var response = client.GetAsync(apiUrl).Result;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
                }
                return null;
            });
        }

        /// <summary>
        /// Sends json unchanged as the body, with Content-Type application/json and charset utf-8.
        /// A relative apiurl resolves against Wct_Url.
        /// </summary>
        public static T Post<T>(string apiurl, string json, bool withIdentity = true) where T : class
        {
            HttpClient client = new HttpClient()
            {
                Timeout = TimeSpan.FromMinutes(3),
                BaseAddress = new Uri(JalviNoEnv.Wct_Url)
            };
            return AuthActionDo(() =>
            {
                if (withIdentity)
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _oauthToken.access_token);
                // The content is built inside the lambda, so each retry attempt sends a new
                // content object.
                var httpContent = new StringContent(json);
                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                httpContent.Headers.ContentType.CharSet = "utf-8";
                var response = client.PostAsync(apiurl, httpContent).Result;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
                }
                return null;
            });
        }

        /// <summary>
        /// Sends args serialized to JSON as the value of one url-encoded form field. The client has
        /// no base address, so apiurl must be absolute.
        /// </summary>
        public static T UniquePost<T>(string apiurl, object args, bool withIdentity = true) where T : class
        {
            Dictionary<string, string> encodingContent = new Dictionary<string, string>()
            {
                { "", JsonConvert.SerializeObject(args)}
            };
            HttpClient client = new HttpClient() { Timeout = TimeSpan.FromMinutes(3) };
            return AuthActionDo(() =>
            {
                if (withIdentity)
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _oauthToken.access_token);
                // The dictionary is built once outside the lambda, but FormUrlEncodedContent is
                // created again on each attempt.
                var response = client.PostAsync(apiurl, new FormUrlEncodedContent(encodingContent)).Result;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
                }
                return null;
            });
        }
    }
}
