/*
 * Runs a synchronous call under a Polly wait-and-retry policy, so transient HTTP failures are
 * retried with growing delays. The policy decides to retry on either of two signals: an exception
 * that is, or contains, an HttpRequestException, or a result that is an HTTP response object whose
 * status is in one of two lists. A result of any other type is never retried on its value. Callers
 * that return deserialized objects therefore get retries only from exceptions.
 */
using Polly;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;

namespace JalviNo.Dinner.KB.ClientMiddleWare.Utility
{
    public class PollyInvoker
    {
        /// <summary>
        /// Matched against HttpResponseMessage.StatusCode, which is an HttpStatusCode enum.
        /// </summary>
        static HttpStatusCode[] httpStatusCodesWorthRetrying = {
       HttpStatusCode.RequestTimeout, // 408
       HttpStatusCode.InternalServerError, // 500
       HttpStatusCode.BadGateway, // 502
       HttpStatusCode.ServiceUnavailable, // 503
       HttpStatusCode.GatewayTimeout // 504
        };

        /// <summary>
        /// Stored as ints because System.Web.HttpResponse.StatusCode is an int; these codes apply
        /// only to HttpResponse results.
        /// </summary>
        static int[] ResponsehttpStatusCodesWorthRetrying = {
       (int)HttpStatusCode.RequestTimeout, // 408
       (int)HttpStatusCode.InternalServerError, // 500
       (int)HttpStatusCode.BadGateway, // 502
       (int)HttpStatusCode.Forbidden, // 403
       (int)HttpStatusCode.GatewayTimeout // 504
        };

        /// <summary>
        /// Runs func up to four times: once, then after waits of 1, 2 and 4 seconds. Only
        /// HttpRequestException (also when wrapped in an AggregateException) or a retryable
        /// status on the result triggers a retry; other exceptions pass straight through.
        /// </summary>
        public static T Invoke<T>(Func<T> func)
        {
            var result = Policy
                        .Handle<HttpRequestException>()
                        .Or<AggregateException>(ex => ex.Flatten().InnerExceptions.Any(e => e is HttpRequestException))
                        .OrResult<T>(r =>
                        {
                            // The is check is false for a null result, so a null from func is
                            // returned at once without a retry.
                            if (r is HttpResponseMessage)
                            {
                                var res = r as HttpResponseMessage;
                                return httpStatusCodesWorthRetrying.Contains(res.StatusCode);
                            }
                            if (r is HttpResponse)
                            {
                                var res = r as HttpResponse;
                                return ResponsehttpStatusCodesWorthRetrying.Contains(res.StatusCode);
                            }
                            return false;
                        })
                            .WaitAndRetry(new[]
                {
                TimeSpan.FromSeconds(1),
                TimeSpan.FromSeconds(2),
                TimeSpan.FromSeconds(4)
            }).Execute(func);
            return result;
        }
    }
}
