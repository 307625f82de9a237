/*
 * Runs one SQL statement and returns the first column of the first row, using static connection
 * settings that must be assigned before the call.
 */
using System.Data.SqlClient;

namespace EvmeTor.Setup
{
    /// <summary>
    /// SQL Server 访问（连接信息由调用方先设置）
    /// </summary>
    public static class SIDBHelper
    {
        public static string DataBaseName { get; set; }
        public static string Server { get; set; }
        public static string UserName { get; set; }
        public static string Password { get; set; }

        public static object GetSingle(string sql, params SqlParameter[] parameters)
        {
            // The connection string is rebuilt on every call, so changing DataBaseName, as
            // FrmInstall does, redirects all later calls.
            var connStr = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};", Server, DataBaseName, UserName, Password);
            using (var conn = new SqlConnection(connStr))
            using (var cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                conn.Open();
                // ExecuteScalar returns null when there are no rows and DBNull.Value when the
                // first value is NULL.
                return cmd.ExecuteScalar();
            }
        }
    }
}
