/*
 * PollyInvoker.Invoke calls the function again after a 503, so the OK comes on the second call. A
 * 404 is returned after a single call.
 */
using System.Net;
using System.Net.Http;
using JalviNo.Dinner.KB.ClientMiddleWare.Utility;
using Xunit;

namespace Enterprise.Tests.KBClientMiddleWare
{
    public class PollyInvokerTests
    {
        [Fact]
        public void RetriesServerErrorsButNotOtherStatuses()
        {
            int calls = 0;
            var ok = PollyInvoker.Invoke(() => new HttpResponseMessage(++calls == 1 ? HttpStatusCode.ServiceUnavailable : HttpStatusCode.OK));
            Assert.Equal(HttpStatusCode.OK, ok.StatusCode);
            Assert.Equal(2, calls);

            calls = 0;
            var notFound = PollyInvoker.Invoke(() => { calls++; return new HttpResponseMessage(HttpStatusCode.NotFound); });
            Assert.Equal(HttpStatusCode.NotFound, notFound.StatusCode);
            Assert.Equal(1, calls);
        }
    }
}
