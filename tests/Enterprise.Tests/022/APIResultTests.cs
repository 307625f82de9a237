/*
 * APIResult.Parse reads State and Data from JSON and returns null for HTML or an empty string.
 * ErrorToCode sets State to false and Code to the enum's value, -10005 here, and leaves Data
 * unchanged.
 */
using System.Collections.Generic;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using Xunit;

namespace Enterprise.Tests.KBSocketMiddleware
{
    public class APIResultTests
    {
        [Fact]
        public void ParseReadsTheServerListAndGivesNullForBadInput()
        {
            var servers = APIResult<List<SocketServer>>.Parse("{\"State\":true,\"Data\":[{\"Ip\":\"127.0.0.1\",\"port\":2012}]}");
            Assert.True(servers.State);
            Assert.Equal(2012, servers.Data[0].port);
            Assert.Null(APIResult<List<SocketServer>>.Parse("<html>502</html>"));
            Assert.Null(APIResult.Parse(""));

            var result = new APIResult { Data = "kept" };
            result.ErrorToCode(EnumCode.用户密码错误);
            Assert.False(result.State);
            Assert.Equal(-10005, result.Code);
            Assert.Equal("kept", result.Data);
        }
    }
}
