// Plain stand-in for the local POS program's /MircroOrderService routes, which 001's ProxyOrderService
// posts to. The POS is a host program that is not in this repository; this answers each route on
// 127.0.0.1 so the service's calls can run: the orders posted are kept per table (one row per dish
// line), GetTableOrderConsumerInfo lists them, FinishOrderOnBranch answers "true" and clears the table
// only when the amount is the table's total, and the branch config carries only the port.
// Usage: mono LocalPos.exe PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LocalPos
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var tables = new Dictionary<string, JArray>();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/MircroOrderService/");
            listener.Start();
            Console.WriteLine("local POS stand-in on 127.0.0.1:" + args[0]);
            while (true)
            {
                var context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string route = context.Request.Url.AbsolutePath.Substring("/MircroOrderService/".Length);
                Console.WriteLine(route + " " + body);
                string answer;
                JArray rows;
                try
                {
                    JToken request = body.Length == 0 ? JValue.CreateNull() : JToken.Parse(body);
                    switch (route)
                    {
                        case "GetOrderToBranch":
                            string table = request.Type == JTokenType.Object ? (string)request["tableno"] : null;
                            if (string.IsNullOrEmpty(table)) { answer = "\"false\""; break; }
                            if (!tables.TryGetValue(table, out rows)) tables[table] = rows = new JArray();
                            foreach (JToken d in request["Details"] ?? new JArray())
                            {
                                decimal num = (decimal?)d["ordernum"] ?? 0, price = (decimal?)d["saleprice"] ?? 0;
                                rows.Add(new JObject { { "ch_branchno", request["branchno"] }, { "ch_billno", request["billno"] },
                                    { "ch_tableno", table }, { "int_id", rows.Count + 1 }, { "ch_dishno", d["itemno"] },
                                    { "ch_dishname", d["item_name"] }, { "vch_spec", d["item_spec"] }, { "num_num", num },
                                    { "num_price", price }, { "num_amt", num * price }, { "orderno", request["orderno"] },
                                    { "dishmemo", d["vch_dish_memo"] }, { "int_person", (int?)request["personnum"] ?? 0 },
                                    { "vch_billmemo", request["memo"] } });
                            }
                            answer = "\"ok\"";
                            break;
                        case "GetBranchConfig": answer = "{\"port\":\"" + args[0] + "\"}"; break;
                        case "GetTableOrderConsumerInfo":
                            answer = tables.TryGetValue((string)request ?? "", out rows) ? rows.ToString() : "[]";
                            break;
                        case "FinishOrderOnBranch":
                            string tableNo = (string)request["tableNo"] ?? "";
                            bool paid = tables.TryGetValue(tableNo, out rows) && rows.Sum(r => (decimal)r["num_amt"]) == (decimal)request["amount"];
                            if (paid) tables.Remove(tableNo);
                            answer = paid ? "\"true\"" : "\"false\"";
                            break;
                        default: context.Response.StatusCode = 404; answer = "\"unknown route\""; break;
                    }
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 400;
                    answer = JsonConvert.ToString(e.Message);
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
