/*
 * Runs every step on one open connection with no transaction, so a failure leaves the earlier
 * steps applied. The first exception stops all later steps, prints its message and ends with exit
 * code 1; a full run ends with 0.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;

namespace PubConsole
{
    /// <summary>
    /// 促销库初始化：按配置的数据库连接执行 InitSQL 中的建表、升级脚本，并重建存储过程和函数
    /// （SQL Server 2000 使用对应的 2000 版本脚本）
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // settings is null when the entry is missing, and reading ConnectionString then throws
            // outside the try block.
            var settings = ConfigurationManager.ConnectionStrings["PubConsole"];
            Console.WriteLine("脚本版本：" + InitSQL.builDate);
            try
            {
                using (var conn = new SqlConnection(settings.ConnectionString))
                {
                    conn.Open();
                    Console.WriteLine("已连接：" + conn.DataSource + " / " + conn.Database + "（SQL Server " + conn.ServerVersion + "）");
                    // This flag is set from the "08." version prefix and picks the 2000 variants
                    // of the two promote_rec procedure scripts.
                    bool sql2000 = conn.ServerVersion.StartsWith("08.");

                    // Table creation and column changes run before the rule upgrades, and the
                    // procedures and function are recreated only after all of these scripts.
                    Run(conn, "建表", InitSQL.CreateDbSql);
                    Run(conn, "新增字段", InitSQL.AlterDbSql);
                    Run(conn, "新增扩展字段", InitSQL.AlterDbSqlSpec);
                    Run(conn, "促销规则升级", InitSQL.upgradeSQL);
                    Run(conn, "特价规则升级", InitSQL.upgradeSpecSQL);
                    Run(conn, "FW规则", InitSQL.upgradeSpecSQL_FW);
                    Run(conn, "FP规则", InitSQL.upgradeSpecSQL_FP);
                    Run(conn, "折扣率修正", InitSQL.ModDecRate);

                    Recreate(conn, "procedure", "pr_pub_get_promote_new", InitSQL.CreatePromProcSql);
                    Recreate(conn, "procedure", "pr_get_promote_rec", sql2000 ? InitSQL.CreatePromRecProcSql2000 : InitSQL.CreatePromRecProcSql);
                    Recreate(conn, "procedure", "pr_get_promote_rec_11", sql2000 ? InitSQL.CreatePromRecProcSql_11_2000 : InitSQL.CreatePromRecProcSql_11);
                    Recreate(conn, "function", "fn_getplanbranch", InitSQL.CreateFnplanbranch);
                }
                Console.WriteLine("初始化完成");
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("初始化失败：" + ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// 已存在的对象在需要重新执行时（NeedReExec）先删除再创建，否则保留
        /// </summary>
        private static void Recreate(SqlConnection conn, string kind, string name, string createSql)
        {
            // object_id yields NULL for an unknown name, and ExecuteScalar returns that as
            // DBNull.Value. Any other result means the object exists.
            using (var cmd = new SqlCommand("select object_id(@name)", conn))
            {
                cmd.Parameters.AddWithValue("@name", name);
                if (cmd.ExecuteScalar() != DBNull.Value)
                {
                    if (!InitSQL.NeedReExec) return;
                    // kind is spliced into the drop statement, so it must be a T-SQL object
                    // keyword such as procedure or function.
                    Run(conn, "删除 " + name, "drop " + kind + " " + name);
                }
            }
            // This line is reached only when the object was absent or has just been dropped, so
            // the create script never meets an existing object of that name.
            Run(conn, "创建 " + name, createSql);
        }

        private static void Run(SqlConnection conn, string title, string sql)
        {
            // Each script is sent as one command with a 600-second timeout. An error ends the
            // whole run through Main's catch.
            using (var cmd = new SqlCommand(sql, conn) { CommandTimeout = 600 })
            {
                cmd.ExecuteNonQuery();
            }
            Console.WriteLine(title + "：完成");
        }
    }
}
