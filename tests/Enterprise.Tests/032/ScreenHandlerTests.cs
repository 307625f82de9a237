/*
 * Drives the screen-management HTTP handlers in process. A SimpleWorkerRequest subclass supplies a
 * POST body and a cookie, and an HttpContext is built around it with an in-process session. The
 * handler's output is parsed as JSON from its first brace. The handlers read the static
 * Config.Current, so tests call Use to set the product, connection string and web address before
 * calling them. Login tests serve the member service's reply from a local HttpListener, and the
 * config tests write and delete JALVINO.Screen.config in the base directory.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using JALVINO.Screen.Manage.Handlers;
using JALVINO.Screen.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.ScreenManage
{
    // One class: the handlers share the static Config.Current.
    public class ScreenHandlerTests
    {
        // No SQL Server here: a closed port on 127.0.0.1 with a short timeout.
        const string NoServer = "Data Source=127.0.0.1,1;Initial Catalog=xsk3;User ID=sa;Password=sa;Connect Timeout=1;";

        /// <summary>
        /// Presents a form POST. The whole body is preloaded, Content-Length is its UTF-8 byte
        /// count, and only the content type, length and cookie headers are answered; every other
        /// known header is null.
        /// </summary>
        class Request : SimpleWorkerRequest
        {
            readonly byte[] body;
            readonly string cookie;
            public Request(string page, string query, string body, string cookie, TextWriter output)
                : base("/", AppDomain.CurrentDomain.BaseDirectory, page, query, output)
            {
                // A null body becomes empty, so Content-Length is 0 instead of body.Length
                // failing.
                this.body = Encoding.UTF8.GetBytes(body ?? "");
                this.cookie = cookie;
            }
            public override string GetHttpVerbName() { return "POST"; }
            public override byte[] GetPreloadedEntityBody() { return body; }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderContentType) return "application/x-www-form-urlencoded";
                if (index == HeaderContentLength) return body.Length.ToString();
                if (index == HeaderCookie) return cookie;
                return null;
            }
        }

        static HttpSessionStateContainer NewSession()
        {
            // Session id "s" with a 20-minute timeout, cookie mode and in-process state. A test
            // can reuse one container across calls to carry a login from one request to the next.
            return new HttpSessionStateContainer("s", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
        }

        static (JObject json, HttpResponse response) Call(IHttpHandler handler, string query, string body = null, string cookie = null, HttpSessionStateContainer session = null)
        {
            var output = new StringWriter();
            var context = new HttpContext(new Request("Handlers/X.ashx", query, body, cookie, output));
            // A fresh session is attached unless the test passes its own, so handlers always find
            // HttpContext.Session.
            SessionStateUtility.AddHttpSessionStateToContext(context, session ?? NewSession());
            handler.ProcessRequest(context);
            // Flush moves the response into the StringWriter. Anything written before the first
            // '{' is skipped before parsing.
            context.Response.Flush();
            string text = output.ToString();
            // The response is returned as well, so tests can read the cookies the handler set.
            return (JObject.Parse(text.Substring(text.IndexOf('{'))), context.Response);
        }

        static void Use(string product, string connection = NoServer, string weburl = null)
        {
            Config.Current.ProductName = product;
            Config.Current.ConnectionString = connection;
            Config.Current.Weburl = weburl;
        }

        [Fact]
        public async Task LoginAsksTheMemberServiceAndSetsTheCookie()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:18732/");
            listener.Start();
            string asked = null;
            // The task serves exactly one request. It records the path and query it was asked and
            // replies with success.
            var serve = Task.Run(() =>
            {
                var ctx = listener.GetContext();
                asked = ctx.Request.Url.PathAndQuery;
                byte[] reply = Encoding.UTF8.GetBytes("{\"State\":true,\"Msg\":\"\"}");
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            });
            Use("XSK3", weburl: "http://127.0.0.1:18732");
            var session = NewSession();
            // The body is '=' followed by the JSON, so the value sits under an empty form field
            // name.
            var (json, response) = Call(new LoginHandler(), "action=Login", "={\"username\":\"1001\",\"password\":\"123\"}", session: session);
            // Awaiting the task before stopping the listener makes sure asked has been set.
            await serve;
            listener.Stop();
            // The username and password reach the member service as operid and pwd in the query.
            Assert.Equal("/MemberTool/ValidateUserLogin?operid=1001&pwd=123", asked);
            Assert.True((bool)json["Success"]);
            Assert.Equal("/pages/Main.html", (string)json["Data"]);
            Assert.Equal("1001", response.Cookies["username"].Value);

            // The session holds the login: the registration check reads the database.
            (json, _) = Call(new RegisterHandler(), "", "", session: session);
            // Only a session holding the login gets past the login check to the database, which
            // then fails with this message.
            Assert.False((bool)json["Success"]);
            Assert.Equal("查询注册信息失败", (string)json["Message"]);
            Call(new LoginHandler(), "action=Logout", session: session);
            (json, _) = Call(new RegisterHandler(), "", "", session: session);
            // After Logout the same session is answered NoCookie, so logging out removes the login
            // from the session.
            Assert.Equal("NoCookie", (string)json["Data"]);
        }

        [Fact]
        public void LoginRulesWithoutTheMemberService()
        {
            Use("STT8");
            var (json, _) = Call(new LoginHandler(), "action=Login", "={\"username\":\"0000\",\"password\":\"\"}");
            // STT8 refuses the 0000 account before any member-service call.
            Assert.Equal("食通天8不能用0000账号登录！", (string)json["Message"]);

            // XSK3, and STT8 with another account, with no member service listening: the failure comes back as the message.
            foreach (var product in new[] { "XSK3", "STT8" })
            {
                Use(product, weburl: "http://127.0.0.1:1");
                (json, _) = Call(new LoginHandler(), "action=Login", "={\"username\":\"1001\",\"password\":\"\"}");
                Assert.False((bool)json["Success"]);
                // The failed request is caught, and its text follows a fixed prefix in Message.
                Assert.StartsWith("用户名或密码验证时发生异常！", (string)json["Message"]);
            }
        }

        [Fact]
        public void RegisterWithoutLoginKeepsTheUrl()
        {
            Use("XSK3");
            var (json, response) = Call(new RegisterHandler(), "", "={\"url\":\"/pages/Screen.html\"}");
            Assert.Equal("NoCookie", (string)json["Data"]);
            // The posted url is kept in a cookie even though the answer is NoCookie.
            Assert.Equal("/pages/Screen.html", response.Cookies["url"].Value);

            // A username cookie alone is no login.
            (json, _) = Call(new RegisterHandler(), "", "", "username=1001");
            Assert.Equal("NoCookie", (string)json["Data"]);
        }

        [Fact]
        public void HandlersReportTheFailedConnection()
        {
            Use("XSK3");
            var (json, _) = Call(new BranchHandler(), "");
            // Each handler catches the database error and answers its own prefix followed by the
            // error.
            Assert.StartsWith("ProcessRequest查询失败:", (string)json["Message"]);

            (json, _) = Call(new DishHandler(), "action=save", "=[{\"Selected\":true,\"ch_dishno\":\"001\",\"vch_spec\":\"\"}]");
            Assert.StartsWith("SaveDish保存失败:", (string)json["Message"]);

            (json, _) = Call(new ScreenInfoHandler(), "action=search", "={\"searchkey\":\"\"}");
            Assert.StartsWith("Search查询失败:", (string)json["Message"]);

            // An upload with no file answers before the database.
            (json, _) = Call(new ImgHandler(), "action=upload");
            Assert.True((bool)json["Success"]);
            Assert.Equal("没有需要上传的图片", (string)json["Message"]);
        }

        [Fact]
        public void DataHandlerRules()
        {
            // XSK3 and HSK9 are head office without asking the database; other products ask it.
            Use("HSK9");
            var (json, _) = Call(new DataHandler(), "action=SystemIsHQ");
            // HSK9 answers true without a database call, so the failing connection string is never
            // used.
            Assert.True((bool)json["Data"]);
            Use("STT8");
            (json, _) = Call(new DataHandler(), "action=SystemIsHQ");
            Assert.StartsWith("GetSystemIsHQ查询失败:", (string)json["Message"]);

            // A count that is not a number is a failed query, before any database call.
            (json, _) = Call(new DataHandler(), "action=HeadQuartersDishSales", "={\"count\":\"ten\"}");
            Assert.False((bool)json["Success"]);
            // "format" comes from the number-parsing exception's message.
            Assert.Contains("format", (string)json["Message"]);

            // An unknown action answers the empty result.
            (json, _) = Call(new DataHandler(), "action=Nothing");
            Assert.False((bool)json["Success"]);
            // An unknown action leaves the result at its defaults: Success false and no Message.
            Assert.Null((string)json["Message"]);
        }

        [Fact]
        public void InitConfigReadsTheConfigFile()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JALVINO.Screen.config");
            try
            {
                // Deleting first guarantees that the first init sees no file at all.
                File.Delete(path);
                var (json, _) = Call(new LoginHandler(), "action=init");
                Assert.Equal("获取配置文件失败！请联系管理员！", (string)json["Message"]);

                // This file has no ProductName, so it counts as incomplete.
                File.WriteAllText(path, "<Configuration><DbAddress>127.0.0.1,1</DbAddress><DbName>xsk3</DbName><LoginName>sa</LoginName><Password>sa</Password></Configuration>");
                (json, _) = Call(new LoginHandler(), "action=init");
                Assert.Equal("配置文件数据缺失！请联系管理员！", (string)json["Message"]);

                // Complete, but no server: Login reports both failed attempts.
                File.WriteAllText(path, "<Configuration><DbAddress>127.0.0.1,1</DbAddress><DbName>xsk3</DbName><LoginName>sa;Connect Timeout=1</LoginName><Password>sa</Password><ProductName>XSK3</ProductName></Configuration>");
                // Clearing the connection string makes Login build one from the file.
                Use("XSK3", connection: null);
                (json, _) = Call(new LoginHandler(), "action=Login", "={\"username\":\"1001\",\"password\":\"\"}");
                Assert.StartsWith("登录失败:数据库连接失败！", (string)json["Message"]);
                // ProductName read from the file stays in Config.Current after the connection
                // fails.
                Assert.Equal("XSK3", Config.Current.ProductName);
            }
            finally
            {
                // The file is deleted even on failure, so other tests never find it.
                File.Delete(path);
            }
        }

        [Fact]
        public void AFailedConnectionLeavesTheConfigToBeReadAgain()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JALVINO.Screen.config");
            try
            {
                File.WriteAllText(path, "<Configuration><DbAddress>127.0.0.1,1</DbAddress><DbName>xsk3</DbName><LoginName>sa;Connect Timeout=1</LoginName><Password>sa</Password><ProductName>XSK3</ProductName></Configuration>");
                Use("XSK3", connection: null);
                var (json, _) = Call(new LoginHandler(), "action=Login", "={\"username\":\"1001\",\"password\":\"\"}");
                Assert.StartsWith("登录失败:数据库连接失败！", (string)json["Message"]);
                // After the failure the connection string is left empty, so the next request reads
                // the file again instead of reusing a string that could not connect.
                Assert.True(string.IsNullOrEmpty(Config.Current.ConnectionString));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
