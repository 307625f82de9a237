// Stand-in for the store-helper cloud that 019-026 sign in to (outside this project), for runs on 127.0.0.1:
//  - HTTP on http://127.0.0.1:<httpPort>/: api/Online/Check, api/Online/SocketServer (this program's socket port),
//    api/account/login/{user}/{pass} (accounts from the command line as user:pass:aliUserId; a wrong one is refused),
//    api/account/Token/{userid} (a new random token for a signed-in account), gateway.do: keeps in memory the dish
//    categories, specs (koubei.catering.dish.dictionary.sync) and dishes with their SKUs (koubei.catering.dish.sync) that
//    the helper uploads, answering each with an id of its own; every other method (orders, payment, recipes, sold-out
//    list, shop query) is answered with a failure: it does no order or payment business; nothing is paid.
//  - the socket server on <socketPort>, in the framing of JalviNo.SocketBase.BasePackageInfo: answers Login with "1",
//    bans an older connection when the same key logs in again, answers heartbeats, prints responses. A console line
//    "call <key> <Service> <Method> [json args array]" sends a service call to that client (a key not on line or
//    arguments that are not a JSON array are reported on the console).
// Usage: mono StoreHelperCloud.exe <httpPort> <socketPort> user:pass:aliUserId [...]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JALVINO.Client.Socket;
using JALVINO.Client.Socket.Messages;
using JalviNo.SocketBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StoreHelperCloud
{
    internal static class Program
    {
        static int socketPort;
        static readonly Dictionary<string, string[]> accounts = new Dictionary<string, string[]>();
        static readonly ConcurrentDictionary<string, TcpClient> online = new ConcurrentDictionary<string, TcpClient>();
        static readonly Dictionary<string, JObject> dictionaries = new Dictionary<string, JObject>();
        static readonly Dictionary<string, JObject> dishes = new Dictionary<string, JObject>();
        static int lastId;

        private static void Main(string[] args)
        {
            int httpPort = int.Parse(args[0]);
            socketPort = int.Parse(args[1]);
            foreach (var a in args.Skip(2)) { var p = a.Split(':'); accounts[p[0]] = p; }

            var listener = new TcpListener(IPAddress.Loopback, socketPort);
            listener.Start();
            new Thread(() => { while (true) { var c = listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();

            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            http.Start();
            new Thread(() => { while (true) { var ctx = http.GetContext(); try { Answer(ctx); } catch (Exception ex) { Console.WriteLine(ex.Message); } } }) { IsBackground = true }.Start();
            Console.WriteLine("cloud on http://127.0.0.1:" + httpPort + "/, socket on 127.0.0.1:" + socketPort);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Split(new[] { ' ' }, 5);
                TcpClient client;
                if (parts.Length < 4 || parts[0] != "call") continue;
                if (!online.TryGetValue(parts[1], out client)) { Console.WriteLine("NOT ONLINE " + parts[1]); continue; }
                JArray callArgs;
                try { callArgs = parts.Length > 4 ? JArray.Parse(parts[4]) : new JArray(); }
                catch (JsonException ex) { Console.WriteLine("BAD JSON " + ex.Message); continue; }
                var call = new ServiceCall { Id = Guid.NewGuid().ToString("N"), Service = parts[2], Method = parts[3], Args = callArgs };
                Send(client, CallMethod.Request, JsonConvert.SerializeObject(call));
            }
            Thread.Sleep(Timeout.Infinite);
        }

        static void Answer(HttpListenerContext ctx)
        {
            string[] path = ctx.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string route = string.Join("/", path.Take(3)).ToLower();
            object result;
            string[] account;
            if (route == "api/online/check") result = "1";
            else if (route == "api/online/socketserver") result = new { State = true, Data = new[] { new { Ip = "127.0.0.1", port = socketPort } } };
            else if (route == "api/account/login" && path.Length == 5 && accounts.TryGetValue(path[3], out account) && account[1] == path[4])
                result = new { State = true, Data = new { Id = 1, AliUserId = account[2], UserName = account[0], Pass = account[1], RegTime = DateTime.Now } };
            else if (route == "api/account/login") result = new { State = false, Code = -10005, Msg = "用户密码错误" };
            else if (route == "api/account/token" && path.Length == 4 && accounts.Values.Any(a => a[2] == path[3]))
                result = new { State = true, Data = new { user_id = path[3], app_auth_token = Guid.NewGuid().ToString("N"), expires_in = "3600", add_time = DateTime.Now } };
            else if (route == "api/account/token") result = new { State = false, Code = -10006, Msg = "获取用户授权Token失败" };
            else if (route == "gateway.do")
            {
                var form = new StreamReader(ctx.Request.InputStream).ReadToEnd().Split('&').Select(p => p.Split(new[] { '=' }, 2))
                    .Where(p => p.Length == 2).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p[1]));
                string method, biz;
                form.TryGetValue("method", out method);
                form.TryGetValue("biz_content", out biz);
                result = new JObject { [(method ?? "unknown").Replace('.', '_') + "_response"] = Gateway(method, biz) };
            }
            else { ctx.Response.StatusCode = 404; ctx.Response.Close(); return; }
            Console.WriteLine("HTTP " + ctx.Request.HttpMethod + " /" + string.Join("/", path.Take(4)));
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        /// <summary>Dish categories/specs and dishes are kept by id; an update, a delete or a dish's SKUs need a known id.</summary>
        static JObject Gateway(string method, string biz)
        {
            bool isDictionary = method == "koubei.catering.dish.dictionary.sync";
            if (!isDictionary && method != "koubei.catering.dish.sync")
                return JObject.FromObject(new { code = "40004", msg = "Business Failed", sub_code = "STAND_IN", sub_msg = "网关替身不办理此业务" });
            var content = JObject.Parse(biz ?? "{}");
            string syn = (string)content["syn_type"];
            var store = isDictionary ? dictionaries : dishes;
            var item = (JObject)content[isDictionary ? "kb_dish_dictionary" : "kb_dish_info"] ?? new JObject();
            string id = (string)item[isDictionary ? "dictionary_id" : "dish_id"];
            bool whole = isDictionary || (string)content["biz_type"] == "dish";
            if (syn == "add" && whole) id = (++lastId).ToString();
            else if (id == null || !store.ContainsKey(id))
                return JObject.FromObject(new { code = "40004", msg = "Business Failed", sub_code = "NOT_FOUND", sub_msg = "不存在: " + id });
            if (syn == "del" && whole) store.Remove(id);
            else
            {
                if (syn == "del") item["dish_sku_list"] = new JArray();
                item[isDictionary ? "dictionary_id" : "dish_id"] = id;
                foreach (var sku in item["dish_sku_list"] ?? new JArray())
                    if (string.IsNullOrEmpty((string)sku["sku_id"])) sku["sku_id"] = (++lastId).ToString();
                store[id] = item;
            }
            Console.WriteLine("GATEWAY " + method + " " + syn + " " + id);
            var answer = new JObject { ["code"] = "10000", ["msg"] = "Success" };
            if (isDictionary) answer["dictionary_id"] = id;
            else answer["kb_dish_info"] = item;
            return answer;
        }

        static void Serve(TcpClient client)
        {
            var receiver = new PackageReceiver();
            var buffer = new byte[8192];
            string key = null;
            try
            {
                int read;
                while ((read = client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    foreach (var package in receiver.Receive(buffer, 0, read))
                    {
                        if (package.CallType == CallMethod.Login)
                        {
                            key = package.Data;
                            TcpClient older;
                            if (online.TryGetValue(key, out older) && older != client) Send(older, CallMethod.Ban, "同一门店已在其他地方登录");
                            online[key] = client;
                            Console.WriteLine("LOGIN " + key);
                            Send(client, CallMethod.Login, "1");
                        }
                        else if (package.CallType == CallMethod.Heartbeat) Send(client, CallMethod.Heartbeat, "");
                        else if (package.CallType == CallMethod.Response) Console.WriteLine("RESPONSE " + package.Data);
                    }
                }
            }
            catch (IOException) { }
            if (key != null) ((ICollection<KeyValuePair<string, TcpClient>>)online).Remove(new KeyValuePair<string, TcpClient>(key, client));
            Console.WriteLine("CLOSED " + key);
            client.Close();
        }

        static void Send(TcpClient client, CallMethod type, string data)
        {
            byte[] frame = new BasePackageInfo(type, data).ToBytes();
            lock (client) client.GetStream().Write(frame, 0, frame.Length);
        }
    }
}
