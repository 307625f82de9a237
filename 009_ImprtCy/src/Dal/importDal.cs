/*
 * Data access for import, export and backup, all run on the one shared SqlConnection in
 * SICommFunc.db. InsertData and Execute need that connection already open, while the adapter in
 * Query opens and closes it by itself. Errors reach callers in three ways: InsertData rethrows
 * them, GetTableAllByName returns null, and the backup methods return false.
 */
namespace ImprtCy.Dal
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// 导入导出、备份的数据访问（SICommFunc.db.SqlConn）
    /// </summary>
    public class importDal
    {
        /// <summary>
        /// 在一个事务中执行全部语句，返回影响行数；出错时回滚并抛出
        /// </summary>
        public static int InsertData(List<string> list)
        {
            int num = 0;
            SqlConnection conn = SICommFunc.db.SqlConn;
            // Every command below is bound to this transaction, so either all statements commit
            // together or none do.
            using (SqlTransaction tran = conn.BeginTransaction())
            {
                try
                {
                    foreach (string sql in list)
                    {
                        using (SqlCommand cmd = new SqlCommand(sql, conn, tran))
                        {
                            // A timeout of zero means no limit, so long statements are not cut
                            // off.
                            cmd.CommandTimeout = 0;
                            // ExecuteNonQuery returns -1 for statements that report no row count,
                            // and Math.Max keeps those from lowering the total. For example,
                            // results 3, -1 and 2 add up to 5.
                            num += Math.Max(cmd.ExecuteNonQuery(), 0);
                        }
                    }
                    tran.Commit();
                }
                catch
                {
                    // The first failing statement undoes all earlier ones in the batch before the
                    // exception is rethrown.
                    tran.Rollback();
                    throw;
                }
            }
            return num;
        }

        /// <summary>
        /// 表的全部数据，出错返回null
        /// </summary>
        public static DataTable GetTableAllByName(string tableName)
        {
            try
            {
                // Any failure, including a missing table, returns null instead of throwing.
                return Query("select * from " + tableName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 表结构（不含数据）
        /// </summary>
        public static DataTable GetTableByName(string tableName)
        {
            // The always-false WHERE clause returns no rows, but Fill still builds the columns.
            // The result is an empty table with the table's schema.
            return Query("select * from " + tableName + " where 1=0");
        }

        /// <summary>
        /// 系统参数表
        /// </summary>
        public static DataTable GetTableSystem()
        {
            return Query("select * from t_sys_system");
        }

        /// <summary>
        /// 手工备份数据库
        /// </summary>
        public static bool DataBaseBackUp(string filePath, string DbName)
        {
            // WITH INIT overwrites any backup sets already in the file. Any error returns false.
            return Execute("BACKUP DATABASE @db TO DISK = @path WITH INIT",
                new SqlParameter("@db", DbName), new SqlParameter("@path", filePath));
        }

        /// <summary>
        /// 自动备份：SQL Server 代理作业，每天在 time (HHmmss) 备份到 filePath
        /// </summary>
        public static bool Automaticbackup(string filePath, string DbName, string time)
        {
            // The BACKUP text is built inside SQL because a job step command is stored as plain
            // text and cannot take parameters. QUOTENAME brackets the database name, and doubled
            // quotes escape the path. A job with the same name is deleted first, so repeated calls
            // replace the schedule instead of failing.
            string sql = @"DECLARE @cmd nvarchar(max) = N'BACKUP DATABASE ' + QUOTENAME(@db) + N' TO DISK = N''' + REPLACE(@path, '''', '''''') + N''' WITH INIT'
IF EXISTS (SELECT 1 FROM msdb.dbo.sysjobs WHERE name = @job) EXEC msdb.dbo.sp_delete_job @job_name = @job
EXEC msdb.dbo.sp_add_job @job_name = @job
EXEC msdb.dbo.sp_add_jobstep @job_name = @job, @step_name = N'backup', @subsystem = N'TSQL', @database_name = N'master', @command = @cmd
EXEC msdb.dbo.sp_add_jobschedule @job_name = @job, @name = N'daily', @freq_type = 4, @freq_interval = 1, @active_start_time = @time
EXEC msdb.dbo.sp_add_jobserver @job_name = @job";
            // time is parsed as an integer, so "023000" becomes 23000. A non-numeric value throws
            // FormatException here, before Execute's catch can turn it into false.
            return Execute(sql, new SqlParameter("@db", DbName), new SqlParameter("@path", filePath),
                new SqlParameter("@job", "AutoBackup_" + DbName), new SqlParameter("@time", int.Parse(time)));
        }

        private static DataTable Query(string sql)
        {
            DataTable dt = new DataTable();
            using (SqlDataAdapter da = new SqlDataAdapter(sql, SICommFunc.db.SqlConn))
            {
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Runs one parameterised command with no timeout. Any exception becomes false, so callers
        /// get no error detail.
        /// </summary>
        private static bool Execute(string sql, params SqlParameter[] parameters)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand(sql, SICommFunc.db.SqlConn))
                {
                    cmd.CommandTimeout = 0;
                    cmd.Parameters.AddRange(parameters);
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
