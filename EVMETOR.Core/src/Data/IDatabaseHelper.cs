/*
 * Database access contract implemented by DatabaseHelper, covering scalar, table and list queries,
 * batched non-queries and parameter creation. Commit and rollback are not part of it, so code
 * holding only this interface can begin a transaction but cannot finish it.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace EVMETOR.Core.Data
{
    /// <summary>
    /// 数据库访问接口
    /// </summary>
    public interface IDatabaseHelper
    {
        object ExecuteQueryAsSingle(string sql, CommandType commandType = CommandType.Text, DbParameter[] parameters = null);

        DataTable ExecuteQueryAsDataTable(string sql, CommandType commandType = CommandType.Text, DbParameter[] parameters = null);

        List<T> ExecuteQueryAsList<T>(string sql, CommandType commandType = CommandType.Text, DbParameter[] parameters = null) where T : new();

        /// <summary>
        /// 按实体映射（Column 特性或属性名）读取实体列表
        /// </summary>
        IList<T> ExecuteQueryAsListWithMapper<T>(string sql) where T : new();

        /// <summary>
        /// 在一个事务中依次执行多条语句（键为语句，值为其参数），返回受影响的行数合计
        /// </summary>
        int ExecuteNonQuery(Dictionary<string, DbParameter[]> commands);

        DbParameter CreateParameter(string name, object value, ParameterDirection direction = ParameterDirection.Input);

        DbTransaction BeginTransaction();
    }
}
