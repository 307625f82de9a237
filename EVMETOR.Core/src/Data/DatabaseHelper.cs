/*
 * Runs SQL through ADO.NET with an optional shared transaction. The _connection and _transaction
 * fields hold the open transaction. Every Execute call uses that connection while it exists and
 * otherwise opens a throwaway connection for the one command. ExecuteNonQuery opens and finishes
 * its own transaction only when none is already open, so callers can wrap several batches in one
 * BeginTransaction. Subclasses only supply the connection and parameter types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace EVMETOR.Core.Data
{
    /// <summary>
    /// 基于 ADO.NET 的数据库访问基类；BeginTransaction 之后的操作都在该事务中执行，
    /// 直到 CompleteTransaction（提交）或 AbortTransaction（回滚）。
    /// </summary>
    public abstract class DatabaseHelper : IDatabaseHelper, IDisposable
    {
        /// <summary>
        /// Set between BeginTransaction and CompleteTransaction or AbortTransaction, and null
        /// otherwise.
        /// </summary>
        private DbConnection _connection;
        private DbTransaction _transaction;

        protected DatabaseHelper(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; private set; }

        protected abstract DbConnection CreateConnection();

        public abstract DbParameter CreateParameter(string name, object value, ParameterDirection direction = ParameterDirection.Input);

        public object ExecuteQueryAsSingle(string sql, CommandType commandType = CommandType.Text, DbParameter[] parameters = null)
        {
            return Execute(sql, commandType, parameters, cmd =>
            {
                var value = cmd.ExecuteScalar();
                // Both an empty result and a SQL NULL come back as null.
                return value == DBNull.Value ? null : value;
            });
        }

        public DataTable ExecuteQueryAsDataTable(string sql, CommandType commandType = CommandType.Text, DbParameter[] parameters = null)
        {
            return Execute(sql, commandType, parameters, cmd =>
            {
                var table = new DataTable();
                using (var reader = cmd.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table;
            });
        }

        public List<T> ExecuteQueryAsList<T>(string sql, CommandType commandType = CommandType.Text, DbParameter[] parameters = null) where T : new()
        {
            // Reads into a DataTable first, then converts it with ToList<T>.
            return (List<T>)ExecuteQueryAsDataTable(sql, commandType, parameters).ToList<T>();
        }

        public IList<T> ExecuteQueryAsListWithMapper<T>(string sql) where T : new()
        {
            return ExecuteQueryAsDataTable(sql).ToList<T>();
        }

        public int ExecuteNonQuery(Dictionary<string, DbParameter[]> commands)
        {
            // Remembers whether this call opened the transaction, so that it only commits or rolls
            // back its own.
            bool own = _transaction == null;
            if (own) BeginTransaction();
            try
            {
                // Each pair runs its SQL key with its parameters, and the return is the sum of
                // affected rows, for example 1 + 1 + 3 = 5.
                int count = commands.Sum(c => Execute(c.Key, CommandType.Text, c.Value, cmd => cmd.ExecuteNonQuery()));
                if (own) CompleteTransaction();
                return count;
            }
            catch
            {
                // Under an outer transaction the exception propagates without a rollback, which is
                // left to the owner of that transaction.
                if (own) AbortTransaction();
                throw;
            }
        }

        public DbTransaction BeginTransaction()
        {
            // Each transaction gets its own connection, which stays open until the transaction
            // closes.
            _connection = CreateConnection();
            _connection.Open();
            _transaction = _connection.BeginTransaction();
            return _transaction;
        }

        public void CompleteTransaction()
        {
            // Does nothing when no transaction is open, so a second call has no effect.
            if (_transaction == null) return;
            _transaction.Commit();
            CloseTransaction();
        }

        public void AbortTransaction()
        {
            if (_transaction == null) return;
            _transaction.Rollback();
            CloseTransaction();
        }

        private void CloseTransaction()
        {
            _transaction.Dispose();
            _connection.Dispose();
            _transaction = null;
            _connection = null;
        }

        private TResult Execute<TResult>(string sql, CommandType commandType, DbParameter[] parameters, Func<DbCommand, TResult> action)
        {
            // Without a transaction, a new connection is created for this call and disposed in the
            // finally block below.
            var connection = _connection ?? CreateConnection();
            try
            {
                if (connection.State != ConnectionState.Open) connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.CommandType = commandType;
                    // This is null when no transaction is open, so the command then runs on its
                    // own.
                    cmd.Transaction = _transaction;
                    // Null entries in the array are skipped.
                    if (parameters != null) cmd.Parameters.AddRange(parameters.Where(p => p != null).ToArray());
                    try
                    {
                        return action(cmd);
                    }
                    finally
                    {
                        // Clears the collection so the same parameter objects can later be
                        // attached to another command.
                        cmd.Parameters.Clear();
                    }
                }
            }
            finally
            {
                if (connection != _connection) connection.Dispose();
            }
        }

        public void Dispose()
        {
            // A transaction still open at dispose time is rolled back, not committed.
            if (_transaction != null) AbortTransaction();
        }
    }
}
