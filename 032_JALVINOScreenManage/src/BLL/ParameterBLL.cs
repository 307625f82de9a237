/*
 * Reads single system parameters and the registration row from the screen database, opening one
 * connection per call.
 */
using Dapper;
using JALVINO.Screen.Model;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace JALVINO.Screen.BLL
{
    public class ParameterBLL
    {
        /// <summary>
        /// 系统参数 t_screen_parameter
        /// </summary>
        public string GetParameter(string parameter)
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // Returns null when no row matches the parameter name.
                return conn.ExecuteScalar<string>("select vch_value from t_screen_parameter where vch_parameter = @parameter", new { parameter });
            }
        }

        /// <summary>
        /// 注册信息 sp_screen_register：列名为键（RegisterKey, RegisterCode ...）
        /// </summary>
        public Dictionary<string, object> GetRegisterInfo()
        {
            using (SqlConnection conn = new SqlConnection(Config.Current.ConnectionString))
            {
                // QueryFirst throws if the procedure returns no rows. Dapper's dynamic row is read
                // as a column-name dictionary and copied into a plain Dictionary.
                var row = (IDictionary<string, object>)conn.QueryFirst("sp_screen_register", commandType: CommandType.StoredProcedure);
                return new Dictionary<string, object>(row);
            }
        }
    }
}
