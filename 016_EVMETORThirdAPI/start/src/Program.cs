/*
 * Runs one third-party plugin call from the command line. It applies sql/schema.sql to the
 * PostgreSQL database and sets a fixed operator in Singleton<OperatorModel>. It then initializes
 * ThirdAPIContext with that database helper. Last, it wraps the arguments as a CallClientMessage,
 * passes its socket string to APIClient.Handle and prints the parsed ClientBackMessage. The steps
 * run in a fixed order: schema, operator, Init, then the call.
 */
using System;
using System.IO;
using System.Linq;
using EVMETOR.Core;
using EVMETOR.Core.Data;
using EVMETOR.Food.ThirdAPI.Client;
using EVMETOR.Food.ThirdAPI.Middleware;
using EVMETOR.Middleware.Models.Sys;

namespace EVMETOR.ThirdAPI.Start
{
    /// <summary>
    /// 门店 POS 端加载第三方API插件的部分：建表（schema.sql）、登录操作员、ThirdAPIContext.Init，
    /// 然后把命令行上的调用（方法名 参数...）当作总部发来的一帧交给插件，打印应答
    /// 例：EVMETOR.ThirdAPI.Start.exe GetOrderState 0001 B2612130001
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var db = new PGSqlHelper(GlobalConfig.Current.PGSQLConnectionStrings);
            // The whole schema file is run as one command with no parameters (null), so every run
            // of the program applies it again.
            db.ExecuteNonQuery(new System.Collections.Generic.Dictionary<string, System.Data.Common.DbParameter[]>
            {
                { File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "schema.sql")), null }
            });
            Singleton<OperatorModel>.Instance = new OperatorModel { VchOperID = "0000" };
            ThirdAPIContext.Current.Init(db);
            // The usage check comes after the schema and Init, so even a run with no arguments
            // touches the database.
            if (args.Length == 0)
            {
                Console.WriteLine("用法：EVMETOR.ThirdAPI.Start.exe 方法名 门店编号 [参数...]");
                return 1;
            }
            // args[0] becomes the method name and the remaining arguments, starting with the shop
            // number, become MethodParams in order; the request ID is a new GUID in "N" format (32
            // hex digits, no hyphens).
            var call = new CallClientMessage { RequestID = Guid.NewGuid().ToString("N"), DataKey = "", CallMethod = args[0], MethodParams = args.Skip(1).ToList() };
            var back = new ClientBackMessage(APIClient.Handle(call.ToSocketString()));
            Console.WriteLine("State={0} Code={1} Msg={2}", back.State, back.Code, back.Msg);
            Console.WriteLine(back.Data);
            Console.WriteLine("WebSocket: {0}", ClientConfig.Current.ThirdAPIWebSocketStatus);
            // The exit code is 0 when the reply State is "1" and 2 for any other state; a missing
            // method name returns 1 above.
            return back.State == "1" ? 0 : 2;
        }
    }
}
