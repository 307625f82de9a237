/*
 * Wraps ADO.NET access to SQL Server behind one stored connection string, the only state shared
 * across calls. Each method opens its own connection, builds a command, attaches any caller
 * parameters, runs it and disposes the connection before returning, so calls are independent and
 * need no particular order. Query methods return results through a data adapter as a DataTable, a
 * DataSet or a single value, while ExcuteByTransaction runs a list of DataModel statements
 * together on one connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace JALVINO.Tool.DB
{
    /// <summary>
    /// 数据库操作
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// Stored as given and not checked until a method builds a connection from it.
        /// </summary>
        private string connectionString = string.Empty;

        /// <summary>
        /// 数据库助手构造函数
        /// </summary>
        public SqlHelper(string connStr)
        {
            this.connectionString = connStr;
        }
        
        /// <summary>
        /// 检查连接
        /// </summary>
        public bool CheckConnection()
        {
            // The connection is built outside the try, so only exceptions raised by Open become
            // false.
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                try 
                {
                    sqlConn.Open();

                    return true;
                }
                catch (Exception) 
                {
                    return false;
                }
                
            }
        }

        /// <summary>
        /// 执行语句
        /// </summary>
        public void Excute(string sql, SqlParameter[] parameters = null)
        {
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlCommand sqlCommand = new SqlCommand(sql, sqlConn))
                {
                    // A null or empty array leaves the command without parameters, so plain SQL
                    // text runs without passing anything.
                    if (parameters != null && parameters.Length > 0)
                        sqlCommand.Parameters.AddRange(parameters);

                    // The affected-row count returned here is discarded.
                    sqlCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 查询语句
        /// </summary>
        public DataTable FillTable(string sql, SqlParameter[] parameters = null)
        {
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlCommand sqlCommand = new SqlCommand(sql, sqlConn))
                {

                    if (parameters != null && parameters.Length > 0)
                        sqlCommand.Parameters.AddRange(parameters);

                    SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);

                    DataTable table = new DataTable();
                    // The connection is already open, so Fill uses it as is, and only the first
                    // result set lands in the table.
                    adapter.Fill(table);

                    return table;

                }
            }
        }

        /// <summary>
        /// 查询语句
        /// </summary>
        public DataSet FillDataSet(string sql, SqlParameter[] parameters = null)
        {
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlCommand sqlCommand = new SqlCommand(sql, sqlConn))
                {

                    if (parameters != null && parameters.Length > 0)
                        sqlCommand.Parameters.AddRange(parameters);

                    SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);

                    DataSet dataSet = new DataSet();
                    // Each result set of the batch becomes its own table in the DataSet, in the
                    // order returned.
                    adapter.Fill(dataSet);

                    return dataSet;

                }
            }
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        public object ExcuteForSingle(string sql, SqlParameter[] parameters = null)
        {
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlCommand sqlCommand = new SqlCommand(sql, sqlConn))
                {

                    if (parameters != null && parameters.Length > 0)
                        sqlCommand.Parameters.AddRange(parameters);

                    SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);

                    DataTable table = new DataTable();
                    adapter.Fill(table);
                    // The table is always newly created here, so only the row count decides the
                    // branch.
                    if (table != null && table.Rows.Count > 0) 
                    {
                        // Returns the first column of the first row: a query returning rows
                        // (5,'a') and (7,'b') yields 5.
                        return table.Rows[0][0];
                    }
                    // An empty result yields DBNull.Value, the same value a NULL cell gives, so
                    // the return value alone cannot tell the two apart.
                    return System.DBNull.Value;
                }
            }
        }

        /// <summary>
        /// 使用事务执行sql
        /// </summary>
        /// <param name="sqldatas">要执行的语句及参数</param>
        public void ExcuteByTransaction(List<DataModel> sqldatas)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                // One connection and one transaction cover every statement, so either all of them
                // commit or none do.
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    // A single command object is reused for every statement, which is why its
                    // parameters are cleared after each run.
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        try
                        {

                            // An empty list commits an empty transaction, and a null list throws
                            // inside the try, so it is rolled back and rethrown.
                            foreach (var data in sqldatas)
                            {
                                string sqlString = data.SqlString;
                                SqlParameter[] parms = data.Parameters;
                                if (parms != null && parms.Length > 0)
                                {
                                    foreach (SqlParameter parm in parms)
                                    {
                                        if (
                                        parm.Direction == ParameterDirection.InputOutput ||
                                        parm.Direction == ParameterDirection.Input)
                                        {
                                            // A parameter whose Value is null is not sent to SQL
                                            // Server, so null inputs become DBNull.Value to send
                                            // SQL NULL. This changes the caller's own parameter
                                            // objects, while output and return-value parameters
                                            // are left alone.
                                            if (parm.Value == null)
                                            {
                                                //这个地方是个好玩的，是System.DBNull.Value，而不是null 或系统的DBNull
                                                parm.Value = System.DBNull.Value;
                                            }

                                        }
                                        cmd.Parameters.Add(parm);
                                    }
                                }

                                cmd.Connection = conn;
                                cmd.CommandText = sqlString;
                                if (trans != null)
                                    cmd.Transaction = trans;
                                cmd.CommandType = CommandType.Text;
                                cmd.ExecuteNonQuery();
                                // Clearing stops the next statement from inheriting these
                                // parameters, which could repeat a name such as @id, and detaches
                                // them from this collection.
                                cmd.Parameters.Clear();
                            }
                            trans.Commit();
                        }
                        catch
                        {
                            // A failure in any statement undoes all earlier statements in the
                            // list, and throw rethrows the original exception with its stack
                            // trace.
                            trans.Rollback();
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 执行存储过程
        /// </summary>
        public DataSet ExcutePocedure(string pocename, List<SqlParameter> parms = null)
        {
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlCommand sqlCommand = new SqlCommand(pocename, sqlConn))
                {
                    // Makes the command text a procedure name rather than SQL text, so pocename
                    // must name an existing stored procedure.
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    if (parms != null && parms.Count > 0)
                    {
                        sqlCommand.Parameters.AddRange(parms.ToArray());
                    }

                    SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);

                    DataSet dataSet = new DataSet();
                    // Output parameter values are written back to the caller's SqlParameter
                    // objects, and each returned result set becomes one table.
                    adapter.Fill(dataSet);

                    return dataSet;

                }
            }
        }


    }
}
