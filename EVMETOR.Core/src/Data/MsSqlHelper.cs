/*
 * Gives the DatabaseHelper base its SQL Server pieces: a SqlConnection built from the stored
 * connection string, and SqlParameter objects in which a null value becomes DBNull.Value so the
 * provider sends SQL NULL.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace EVMETOR.Core.Data
{
    /// <summary>
    /// SQL Server 数据库访问
    /// </summary>
    public class MsSqlHelper : DatabaseHelper
    {
        public MsSqlHelper(string connectionString) : base(connectionString) { }

        protected override DbConnection CreateConnection()
        {
            return new SqlConnection(ConnectionString);
        }

        public override DbParameter CreateParameter(string name, object value, ParameterDirection direction = ParameterDirection.Input)
        {
            return new SqlParameter(name, value ?? System.DBNull.Value) { Direction = direction };
        }
    }
}
