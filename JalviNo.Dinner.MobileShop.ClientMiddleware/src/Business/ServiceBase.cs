using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using JalviNo.Dinner.MobileShop.ClientMiddleware.Common;
using JalviNo.Dinner.MobileShop.ClientService;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using Newtonsoft.Json;

namespace JalviNo.Dinner.MobileShop.ClientMiddleware.Business
{
    /// <summary>
    /// 门店服务基类：每个方法调用门店库（SQL Server）的同名存储过程 pr_mobile_方法名，
    /// 参数为调用的参数（对象、列表以 json 传入）；云端方法 POST 到服务器的 api/MobileShop/方法名。
    /// </summary>
    public abstract class ServiceBase
    {
        /// <summary>
        /// 结果集作为 Data
        /// </summary>
        protected APIResult Query(object param, [CallerMemberName] string name = null)
        {
            return Run(name, param, cmd =>
            {
                var table = new DataTable();
                using (var reader = cmd.ExecuteReader())
                {
                    table.Load(reader);
                }
                return new APIResult { State = true, Data = table, DataCount = table.Rows.Count };
            });
        }

        /// <summary>
        /// 第一行第一列作为 Data
        /// </summary>
        protected APIResult Scalar(object param, [CallerMemberName] string name = null)
        {
            return Run(name, param, cmd => new APIResult { State = true, Data = Convert.ToString(cmd.ExecuteScalar()) });
        }

        protected APIResult Cloud(object param, [CallerMemberName] string name = null)
        {
            try
            {
                string url = ClientContext.ServerRoot.TrimEnd('/') + "/api/MobileShop/" + name;
                return JsonConvert.DeserializeObject<APIResult>(APIUtil.PostRequest(url, JsonConvert.SerializeObject(param)));
            }
            catch (Exception ex)
            {
                MobileCofingContext.Current.WriteLog(name + " 云端调用失败", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }

        private static APIResult Run(string name, object param, Func<SqlCommand, APIResult> read)
        {
            try
            {
                using (var conn = new SqlConnection(MobileCofingContext.Current.ConnectionString))
                using (var cmd = new SqlCommand("pr_mobile_" + name, conn) { CommandType = CommandType.StoredProcedure })
                {
                    foreach (var p in param.GetType().GetProperties())
                    {
                        object value = p.GetValue(param, null);
                        if (value != null && !(value is string) && !value.GetType().IsValueType)
                        {
                            value = JsonConvert.SerializeObject(value);
                        }
                        cmd.Parameters.AddWithValue("@" + p.Name, value ?? DBNull.Value);
                    }
                    conn.Open();
                    return read(cmd);
                }
            }
            catch (Exception ex)
            {
                MobileCofingContext.Current.WriteLog(name + " 门店数据库调用失败", ex);
                return new APIResult { State = false, Msg = ex.Message };
            }
        }
    }
}
