/*
 * Backs DatabaseHelper with SQLite through Mono.Data.Sqlite; CreateConnection only builds the
 * connection object without opening it, and CreateParameter maps null to DBNull.Value so the
 * column is written as NULL.
 */
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace EVMETOR.Core.Data
{
    /// <summary>
    /// 本地 SQLite 数据库访问
    /// </summary>
    public class SqliteHelper : DatabaseHelper
    {
        public SqliteHelper(string connectionString) : base(connectionString) { }

        protected override DbConnection CreateConnection()
        {
            return new SqliteConnection(ConnectionString);
        }

        public override DbParameter CreateParameter(string name, object value, ParameterDirection direction = ParameterDirection.Input)
        {
            return new SqliteParameter(name, value ?? System.DBNull.Value) { Direction = direction };
        }
    }
}
