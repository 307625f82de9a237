/*
 * Binds NPoco to SQL Server through SqlClient and wraps NPoco's transaction in this library's
 * ITransaction, so callers only see Complete and Dispose.
 */
using System;
using System.Data.SqlClient;
using PetaPoco.Framework.Data.PetaPoco;

namespace PetaPoco.Framework.Data
{
    /// <summary>
    /// SQL Server 数据库，数据访问交给 NPoco
    /// </summary>
    public class Database : NPoco.Database
    {
        public Database(string connectionString)
            : base(connectionString, new SqlServerDatabaseType(), SqlClientFactory.Instance)
        {
        }

        /// <summary>
        /// new hides the base method rather than overriding it, so code holding an NPoco.Database
        /// reference still gets NPoco's own transaction object.
        /// </summary>
        public new ITransaction GetTransaction()
        {
            return new Transaction(base.GetTransaction());
        }

        /// <summary>
        /// Forwards both Complete and Dispose unchanged to the wrapped NPoco transaction.
        /// </summary>
        private class Transaction : ITransaction
        {
            private readonly NPoco.ITransaction _transaction;

            public Transaction(NPoco.ITransaction transaction)
            {
                _transaction = transaction;
            }

            public void Complete()
            {
                _transaction.Complete();
            }

            public void Dispose()
            {
                _transaction.Dispose();
            }
        }
    }
}
