/*
 * Sends store-side service calls to one of four backends and turns each reply into an APIResult
 * with State, Msg and Data. Query and Scalar build the stored procedure name from the calling
 * method's name through CallerMemberName. Proc takes an explicit procedure name. Query, Proc and
 * Scalar all go through Run, which binds the parameter object and hands the table from Fetch to a
 * shaping delegate. Pos copies store settings into MobilePosConfig before it runs a POS data-layer
 * delegate, and Cloud posts the parameters as JSON. All four catch exceptions, log them under the
 * method or procedure name and return State false with the exception message, so callers check
 * State instead of catching.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.ServiceModel;
using JalviNo.Dinner.MobileShop.ClientMiddleware.Common;
using JalviNo.Dinner.MobileShop.ClientService;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalviNo.Dinner.MobileShop.ClientMiddleware.Business
{
    /// <summary>
    /// 门店服务基类：套件已有同用途查询的方法交给它（Pos：移动POS数据层 027；Proc：026 的会员存储过程），
    /// 其余方法调用门店库（SQL Server）的存储过程 pr_mobile_方法名（本仓库不定义），
    /// 参数为调用的参数（对象、列表以 json 传入）；云端方法 POST 到服务器的 api/MobileShop/方法名。
    /// </summary>
    public abstract class ServiceBase
    {
        /// <summary>
        /// 结果集作为 Data
        /// </summary>
        protected APIResult Query(object param, [CallerMemberName] string name = null)
        {
            // The procedure name follows the calling method: CheckDownloadList calling Query runs
            // pr_mobile_CheckDownloadList, so renaming a public method also changes the procedure
            // it calls.
            return Proc("pr_mobile_" + name, param);
        }

        protected APIResult Proc(string proc, object param)
        {
            // Data is the DataTable itself, so callers cast it back, as CheckDownloadList does.
            // DataCount is its row count.
            return Run(proc, param, table => new APIResult { State = true, Data = table, DataCount = table.Rows.Count });
        }

        /// <summary>
        /// 第一行第一列作为 Data；无值时 State 为 false，由调用方给出失败信息
        /// </summary>
        protected APIResult Scalar(object param, [CallerMemberName] string name = null)
        {
            // Only the first cell of the first row is read. No rows, or a DBNull first cell, gives
            // State false with no Msg. Otherwise the cell goes through Convert.ToString, so an int
            // 5 becomes "5".
            return Run("pr_mobile_" + name, param, table => table.Rows.Count == 0 || table.Rows[0][0] is DBNull
                ? new APIResult { State = false }
                : new APIResult { State = true, Data = Convert.ToString(table.Rows[0][0]) });
        }

        /// <summary>
        /// 移动POS数据层（027）在同一门店库上的查询：它从 MobilePosConfig 取连接串与门店号；
        /// DownloadDAL 的回答是 Response json，其 Data 作为 Data
        /// </summary>
        protected static APIResult Pos(Func<object> read, [CallerMemberName] string name = null)
        {
            try
            {
                // MobilePosConfig.Current is shared by every caller and is overwritten on each
                // call, so the POS layer always reads the values MobileCofingContext holds at that
                // moment.
                MobilePosConfig.Current.ConnectionString = MobileCofingContext.Current.ConnectionString;
                MobilePosConfig.Current.SetupBranchNo = MobileCofingContext.Current.BranchNo;
                object data = read();
                // Any non-string result, including null as Regist returns, is passed through with
                // State true. Only strings are read as Response json.
                if (!(data is string json))
                {
                    return new APIResult { State = true, Data = data };
                }
                var response = JsonConvert.DeserializeObject<Response<JToken>>(json);
                // State is true only when Code equals Codes.SUCCESS. Data stays a JToken, so
                // callers cast it, for example to JArray in Login.
                return new APIResult { State = response.Code == Codes.SUCCESS, Msg = response.Message, Data = response.Data };
            }
            catch (Exception ex)
            {
                MobileCofingContext.Current.WriteLog(name + " 门店数据库调用失败", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        protected APIResult Cloud(object param, [CallerMemberName] string name = null)
        {
            try
            {
                // TrimEnd('/') keeps a root that ends in a slash from producing a double slash
                // before api.
                string url = ClientContext.ServerRoot.TrimEnd('/') + "/api/MobileShop/" + name;
                // The server's reply is deserialized straight into APIResult, so its State, Code,
                // Msg and Data reach the caller unchanged.
                return JsonConvert.DeserializeObject<APIResult>(APIUtil.PostRequest(url, JsonConvert.SerializeObject(param)));
            }
            catch (Exception ex)
            {
                MobileCofingContext.Current.WriteLog(name + " 云端调用失败", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        private APIResult Run(string proc, object param, Func<DataTable, APIResult> read)
        {
            try
            {
                // Connection and command are disposed even when Fetch or read throws. Fetch, not
                // Run, opens the connection.
                using (var conn = new SqlConnection(MobileCofingContext.Current.ConnectionString))
                using (var cmd = new SqlCommand(proc, conn) { CommandType = CommandType.StoredProcedure })
                {
                    // Each public property becomes a parameter named after it: new {
                    // param.DeviceId, param.Version } yields @DeviceId and @Version, so procedure
                    // parameter names must match. A null param throws here and comes back as State
                    // false.
                    foreach (var p in param.GetType().GetProperties())
                    {
                        object value = p.GetValue(param, null);
                        // Strings and value types, such as int, decimal, DateTime or a nullable
                        // that has a value, are bound as they are. Any other object is sent as
                        // JSON text, so a List<PartRefundDishModel> becomes a JSON array string.
                        if (value != null && !(value is string) && !value.GetType().IsValueType)
                        {
                            value = JsonConvert.SerializeObject(value);
                        }
                        // DBNull.Value makes a null property go to SQL as NULL instead of leaving
                        // the parameter unsupplied.
                        cmd.Parameters.AddWithValue("@" + p.Name, value ?? DBNull.Value);
                    }
                    // Exceptions thrown by the shaping delegate are logged with the procedure name
                    // too.
                    return read(Fetch(cmd));
                }
            }
            catch (Exception ex)
            {
                MobileCofingContext.Current.WriteLog(proc + " 门店数据库调用失败", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        /// <summary>
        /// 执行存储过程，结果集读入表
        /// </summary>
        protected virtual DataTable Fetch(SqlCommand cmd)
        {
            // Overrides must open cmd.Connection themselves, because Run hands over an unopened
            // connection.
            var table = new DataTable();
            cmd.Connection.Open();
            using (var reader = cmd.ExecuteReader())
            {
                // DataTable.Load fills the table from the first result set only. An empty result
                // set leaves zero rows, which Scalar reports as State false.
                table.Load(reader);
            }
            return table;
        }
    }
}
