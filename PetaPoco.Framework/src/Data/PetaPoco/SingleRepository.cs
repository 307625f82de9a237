/*
 * A typed repository for one entity type T over a Database that is created lazily. It offers
 * fetch, single-row, scalar, DataTable fill and execute calls, all taking an Sql object. The
 * Database is built on first access to Db from the connection string DbFactory reads, and that
 * instance is reused for the repository's lifetime.
 */
using System.Collections.Generic;
using System.Data;

namespace PetaPoco.Framework.Data.PetaPoco
{
    /// <summary>
    /// 单表仓储基类：连接取自配置文件（见 DbFactory）
    /// </summary>
    public class SingleRepository<T>
    {
        private Database _db;

        public Database Db
        {
            get { return _db ?? (_db = new Database(DbFactory.ConnectionString)); }
        }

        public IEnumerable<T> Query(Sql sql)
        {
            return Db.Fetch<T>(sql);
        }

        /// <summary>
        /// 单值查询，结果为文本（无结果时为空串）
        /// </summary>
        public string Scalar(Sql sql)
        {
            var value = Db.ExecuteScalar<object>(sql);
            return value == null ? string.Empty : value.ToString();
        }

        public void Fill(DataTable table, Sql sql)
        {
            // Db.Connection is handed to CreateCommand, so the shared connection is opened first;
            // the finally closes it even when the reader or Load throws.
            Db.OpenSharedConnection();
            try
            {
                using (var cmd = Db.CreateCommand(Db.Connection, CommandType.Text, sql.SQL, sql.Arguments))
                using (var reader = cmd.ExecuteReader())
                {
                    // DataTable.Load takes the reader's columns and rows into the table passed in.
                    table.Load(reader);
                }
            }
            finally
            {
                Db.CloseSharedConnection();
            }
        }

        /// <summary>
        /// 读取唯一一行，没有时抛出异常
        /// </summary>
        public T Single(Sql sql)
        {
            return Db.Single<T>(sql);
        }

        /// <summary>
        /// 执行语句，返回受影响的行数
        /// </summary>
        public int Execute2(Sql sql)
        {
            return Db.Execute(sql);
        }
    }
}
