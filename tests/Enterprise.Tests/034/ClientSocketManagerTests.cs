/*
 * Plays the server side of a socket session against ClientSocketManager through SocketTestServer.
 * The client logs in with its key, goes online, answers service calls dispatched by interface and
 * method name, and stops when banned. Events are raised off the test thread, so they are collected
 * in a BlockingCollection and taken with a 10-second timeout.
 */
using System.Collections.Concurrent;
using JALVINO.BCP;
using JALVINO.Client;
using JALVINO.Client.Socket.Messages;
using JalviNo.SocketBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.SocketClient
{
    public interface IEchoSocketService : ISocketServiceBase
    {
        string Echo(string text, int times);
    }

    public class EchoSocketService : IEchoSocketService
    {
        /// <summary>
        /// Repeats text the given number of times: Echo("ab", 2) gives "abab".
        /// </summary>
        public string Echo(string text, int times) { return string.Concat(System.Linq.Enumerable.Repeat(text, times)); }
    }

    public class ClientSocketManagerTests
    {
        [Fact]
        public void LogsInRunsServiceCallsAndStopsWhenBanned()
        {
            using (var server = new SocketTestServer())
            {
                var events = new BlockingCollection<string>();
                var manager = new ClientSocketManager("127.0.0.1", server.Port, "2088_one", ClientServiceContainer.Instance) { ClientName = "服务器1" };
                manager.OnlineStateChanged += (s, e) => events.Add(e.ClientName + ":" + e.IsOnline);
                manager.ClientBanned += (s, e) => events.Add("ban:" + e.Reason);
                // Connect sends a Login package carrying the key. The manager goes online only
                // after the server answers Login with "1".
                manager.Connect();

                var login = server.Read();
                Assert.Equal(CallMethod.Login, login.CallType);
                Assert.Equal("2088_one", login.Data);
                server.Send(CallMethod.Login, "1");
                Assert.True(events.TryTake(out var online, 10000));
                Assert.Equal("服务器1:True", online);

                server.Send(CallMethod.Request, JsonConvert.SerializeObject(new ServiceCall { Id = "1", Service = "IEchoSocketService", Method = "Echo", Args = new JArray("ab", 2) }));
                var result = JsonConvert.DeserializeObject<ServiceResult>(server.Read().Data);
                Assert.Equal("abab", result.Data);

                // An unknown service still gets a result that carries the call's Id and an Error
                // naming the service.
                server.Send(CallMethod.Request, JsonConvert.SerializeObject(new ServiceCall { Id = "2", Service = "INoSuchService", Method = "Echo" }));
                result = JsonConvert.DeserializeObject<ServiceResult>(server.Read().Data);
                Assert.Equal("2", result.Id);
                Assert.Contains("INoSuchService", result.Error);

                // A Ban package raises ClientBanned with the package data as the reason.
                server.Send(CallMethod.Ban, "重复登录");
                Assert.True(events.TryTake(out var ban, 10000));
                Assert.Equal("ban:重复登录", ban);
            }
        }
    }
}
