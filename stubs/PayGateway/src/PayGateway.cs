// 替身：微信付款的 V2 支付网关（/api/V2MicroPay、/api/V2OrderQuery、/api/V2Refund），只在 127.0.0.1 上以 HTTPS 应答。
// 它没有网关的 RSA 私钥，解不开请求里的 k/v：付款与退款答 HTTP 500；查单答 TradeState（默认 USERPAYING，即未付款）。
// 另可在 relayPort（门店支付中转，wxpay_serverip 的 18916 端口）以 HTTP 应答中转的 /wxpay/ 路由：
// 撤销（reverse）、退款（refund3）一律拒绝，退款查询（refundquery）答退款不存在，网络测试（nettest）答通。
// 只有测试自己的调用才会把 TradeState 改成别的。证书用 Mono 的 makecert 自签，放在 HttpListener 读取的目录里。
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace PayGateway
{
    public class PayGateway : IDisposable
    {
        public string TradeState = "USERPAYING";
        public int QueryCount;
        private readonly HttpListener listener = new HttpListener();

        public PayGateway(int port, int relayPort = 0)
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            string cer = Path.Combine(dir, port + ".cer");
            if (!File.Exists(cer))
            {
                Directory.CreateDirectory(dir);
                Process.Start(new ProcessStartInfo("makecert", "-r -n CN=127.0.0.1 -sv \"" + Path.Combine(dir, port + ".pvk") + "\" \"" + cer + "\"") { UseShellExecute = false, RedirectStandardOutput = true }).WaitForExit();
            }
            listener.Prefixes.Add("https://127.0.0.1:" + port + "/");
            if (relayPort > 0) listener.Prefixes.Add("http://127.0.0.1:" + relayPort + "/wxpay/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string answer = "cannot decrypt the request: no gateway private key";
                ctx.Response.StatusCode = 500;
                if (ctx.Request.Url.AbsolutePath == "/api/V2OrderQuery")
                {
                    Interlocked.Increment(ref QueryCount);
                    ctx.Response.StatusCode = 200;
                    answer = "{\"return_code\":\"SUCCESS\",\"result_code\":\"SUCCESS\",\"trade_state\":\"" + TradeState
                        + "\",\"out_trade_no\":\"" + Regex.Match(body, "\"out_trade_no\":\"([^\"]*)\"").Groups[1].Value + "\"}";
                }
                else if (ctx.Request.Url.AbsolutePath == "/wxpay/nettest")
                {
                    ctx.Response.StatusCode = 200;
                    answer = "{\"return_code\":\"SUCCESS\",\"return_msg\":\"OK\"}";
                }
                else if (Regex.IsMatch(ctx.Request.Url.AbsolutePath, "^/wxpay/(reverse|refund3|refundquery)$"))
                {
                    ctx.Response.StatusCode = 200;
                    bool query = ctx.Request.Url.AbsolutePath == "/wxpay/refundquery";
                    answer = "{\"return_code\":\"SUCCESS\",\"result_code\":\"FAIL\",\"recall\":\"N\",\"err_code\":\""
                        + (query ? "REFUNDNOTEXIST\",\"err_code_des\":\"no refund\"}" : "NOTALLOWED\",\"err_code_des\":\"stand-in: reversal and refund refused\"}");
                }
                byte[] b = Encoding.UTF8.GetBytes(answer);
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18917;
            int relayPort = args.Length > 1 ? int.Parse(args[1]) : 18916;
            new PayGateway(port, relayPort);
            Console.WriteLine("pay gateway stand-in on https://127.0.0.1:" + port + ", pay relay on http://127.0.0.1:" + relayPort + "/wxpay/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
