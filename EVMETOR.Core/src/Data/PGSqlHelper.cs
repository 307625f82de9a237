/*
 * Plugs PostgreSQL into DatabaseHelper through Npgsql: connections come from the base class's
 * ConnectionString, and parameters replace a null value with DBNull.Value while keeping whatever
 * direction the caller passes.
 */
using System.Data;
using System.Data.Common;
using Npgsql;

namespace EVMETOR.Core.Data
{
    /// <summary>
    /// PostgreSQL 数据库访问
    /// </summary>
    public class PGSqlHelper : DatabaseHelper
    {
        public PGSqlHelper(string connectionString) : base(connectionString) { }

        protected override DbConnection CreateConnection()
        {
            return new NpgsqlConnection(ConnectionString);
        }

        public override DbParameter CreateParameter(string name, object value, ParameterDirection direction = ParameterDirection.Input)
        {
            return new NpgsqlParameter(name, value ?? System.DBNull.Value) { Direction = direction };
        }
    }
}
