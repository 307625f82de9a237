/*
 * Calls the WCT3 member service in two ways, through the socket service-call handler and directly,
 * using a connection string that no SQL Server answers. The dispatch test shows that a database
 * failure comes back inside the service's own APIResult, not as a handler error. The second test
 * pins the calls whose answers depend only on their arguments or on the product code.
 */
using System.Collections.Generic;
using JALVINO.BCP;
using JALVINO.Client.Socket.Handlers;
using JALVINO.Client.Socket.Messages;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using JalviNo.Dinner.SocketMiddleware.Model;
using JalviNo.Dinner.WCT3.ClientService.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.WCT3ClientService
{
    [Collection("KB")]
    public class MemberClientServiceTests
    {
        private const string NoServer = "Data Source=127.0.0.1,1;Initial Catalog=wct3db;User ID=sa;Password=x;Connect Timeout=2";

        [Fact]
        public void SocketCallReachesTheMemberServiceAndReportsTheMissingServer()
        {
            ClientContext.Current.ConnectionString = NoServer;
            ClientContext.Current.ProductCode = "isscyms3";
            var handler = new ServiceCallHandler(ClientServiceContainer.Instance);

            // The handler finds the service and method by name, and the JSON array supplies
            // GetMemberInfo's five arguments in order.
            ServiceResult result = handler.Handle(new ServiceCall { Id = "1", Service = "IMemberClientService", Method = "GetMemberInfo", Args = JArray.Parse("[\"o1\",\"13800000000\",\"\",\"\",\"\"]") });

            // A null Error means dispatch succeeded; the database failure shows up instead as
            // State false with a non-empty message.
            Assert.Null(result.Error);
            var answer = Assert.IsType<APIResult>(result.Data);
            Assert.False(answer.State);
            Assert.False(string.IsNullOrEmpty(answer.Msg));
        }

        [Fact]
        public void ProductRulesAnswerWithoutTheDatabase()
        {
            ClientContext.Current.ConnectionString = NoServer;
            var service = new MemberClientService();

            Assert.Null(service.GetMemberMini("", "", "", "", "B01"));
            Assert.NotNull(service.GetMember("", "", "", ""));

            // With product code issplazav5 these calls succeed with no server: the ticket list is
            // empty and the member list data is null.
            ClientContext.Current.ProductCode = "issplazav5";
            var tickets = service.GetTikets("M1", 10m, "B01", "1");
            Assert.True(tickets.State);
            Assert.Empty((List<Ticket>)tickets.Data);
            var list = service.GetMemberInfoList("o1", "138", "s1");
            Assert.True(list.State);
            Assert.Null(list.Data);
        }
    }
}
