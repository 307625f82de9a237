// Plain stand-in for the head office's services that 016 (ThirdAPIService) calls through ServiceProxy:
// POST /{Interface}/{Method} with the arguments as a JSON array, answered {"Result":…,"Args":[…]}. It answers
// as a head office that holds no data for this store: no dishes, dish warnings, pay modes or earlier dishes
// of a bill (empty lists); no discount scheme, system parameter, general setting, table, open bill, order,
// checkout or member (null); it refuses to open a table and to save an order with its checkout (false, the
// reason in the last argument, errorMessage), so nothing is opened or paid. Each call is printed; other paths
// (the ThirdAPI WebSocket too) answer 404, a refused call without its arguments 400.
// Usage: mono HeadOffice.exe PORT
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace HeadOffice
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var lists = new[] { "IDishService/GetAllDishes", "IDishWarnService/GetDishWarnForDishes", "IPayModeService/GetAllPayMode",
                "IOrderTempService/GetOrderDishesInfoByBillnoAndTableno" };
            var none = new[] { "IDiscountProjectService/GetNearestMarketingDisProject", "ISysParameterService/GetSysParmsValue",
                "ISysParameterService/GetGeneralSetting", "IDiningTableService/GetTableByNo", "IOrderTempService/GetWCTOrderTempByBillNo",
                "IOrderMasterService/GetOrderMasterModelByBillNo", "IOrderMasterService/GetCheckOutMaster", "IVipMember/GetCardCuramount" };
            var refusals = new[] { "IOrderTempService/OpenTable", "IOrderMasterService/SaveOrderAndCheckout" };
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("head office stand-in on 127.0.0.1:" + args[0]);
            while (true)
            {
                var context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string call = context.Request.Url.AbsolutePath.Trim('/');
                Console.WriteLine(context.Request.HttpMethod + " " + call + " " + body);
                string answer = "{\"Result\":null}";
                try
                {
                    if (lists.Contains(call)) answer = "{\"Result\":[]}";
                    else if (refusals.Contains(call))
                    {
                        var given = JArray.Parse(body);
                        given[given.Count - 1] = "head office stand-in: " + (call.EndsWith("/OpenTable")
                            ? "it holds no table of this store, none is opened" : "nothing is saved or paid");
                        answer = new JObject { { "Result", false }, { "Args", given } }.ToString();
                    }
                    else if (!none.Contains(call)) context.Response.StatusCode = 404;
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
