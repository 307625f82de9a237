/*
 * Chooses the database that holds local entities and builds SQL parameters from an entity's mapped
 * columns.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using EVMETOR.Core.Data.Mapping;

namespace EVMETOR.Core.Data
{
    /// <summary>
    /// 本地 SQLite 数据文件中的实体仓储
    /// </summary>
    public class LocalRepository<TEntity> where TEntity : class
    {
        public LocalRepository(string dataFile, string password)
        {
            var connectionString = "Data Source=" + dataFile + ";Version=3";
            // 本机的 SQLite 不带加密扩展，只有设置了密码才交给驱动
            if (!string.IsNullOrEmpty(password)) connectionString += ";Password=" + password;
            // 没有本地数据文件的门店，业务数据在 PostgreSQL
            var pg = GlobalConfig.Current.PGSQLConnectionStrings;
            // PostgreSQL is used only when dataFile is empty and a PostgreSQL connection string is
            // set; otherwise SQLite is used, even with an empty dataFile.
            DatabaseHelper = string.IsNullOrEmpty(dataFile) && !string.IsNullOrEmpty(pg) ? (IDatabaseHelper)new PGSqlHelper(pg) : new SqliteHelper(connectionString);
        }

        public IDatabaseHelper DatabaseHelper { get; private set; }

        /// <summary>
        /// 按语句中的 @参数 名从实体对应列取值生成参数
        /// </summary>
        public DbParameter[] GetParametersFromEntity(object entity, string sql)
        {
            var columns = EntityMappingCollection.Mappings[entity.GetType().FullName].Columns;
            var parameters = new List<DbParameter>();
            // Collects the distinct @names from the SQL, so "where id=@Id or pid=@Id and
            // name=@Name" yields @Id and @Name.
            foreach (var name in Regex.Matches(sql, @"@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct())
            {
                // The lookup ignores case because the Columns dictionary uses OrdinalIgnoreCase; a
                // name with no mapped column gets no parameter.
                if (columns.TryGetValue(name, out var property))
                    parameters.Add(DatabaseHelper.CreateParameter("@" + name, property.GetValue(entity, null)));
            }
            return parameters.ToArray();
        }
    }
}
