/*
 * Builds and caches the table layout of entity types, so inserts and parameters can be generated
 * from properties. EntityMappingCollection resolves a type by full name from the loaded assemblies
 * and creates its EntityMapping on first request. Later requests return the cached mapping.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;

namespace EVMETOR.Core.Data.Mapping
{
    /// <summary>
    /// 实体与数据表的映射：表名取 Table 特性（否则为类名），列名取 Column 特性（否则为属性名）
    /// </summary>
    public class EntityMapping
    {
        public EntityMapping(Type type)
        {
            var table = type.GetCustomAttributes(typeof(TableAttribute), true).OfType<TableAttribute>().FirstOrDefault();
            TableName = table != null ? table.Name : type.Name;
            // Only public instance properties with both a getter and a setter and without
            // NotMapped become columns, keyed by the last name Extensions.ColumnNames returns. Two
            // properties that land on the same key, ignoring case, make ToDictionary throw.
            Columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && !p.IsDefined(typeof(NotMappedAttribute), true))
                .ToDictionary(p => Extensions.ColumnNames(p).Last(), p => p, StringComparer.OrdinalIgnoreCase);
            // The column list and the placeholder list come from the same key order, so columns a
            // and b in table t give INSERT INTO t (a,b) VALUES (@a,@b).
            InsertSql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", TableName,
                string.Join(",", Columns.Keys), string.Join(",", Columns.Keys.Select(c => "@" + c)));
        }

        public string TableName { get; private set; }

        /// <summary>列名 → 属性</summary>
        public Dictionary<string, PropertyInfo> Columns { get; private set; }

        public string InsertSql { get; private set; }
    }

    /// <summary>
    /// 按实体类型全名取映射，首次使用时生成
    /// </summary>
    public class EntityMappingCollection
    {
        private readonly ConcurrentDictionary<string, EntityMapping> _mappings = new ConcurrentDictionary<string, EntityMapping>();

        public static EntityMappingCollection Mappings { get; } = new EntityMappingCollection();

        public EntityMapping this[string typeFullName]
        {
            get
            {
                return _mappings.GetOrAdd(typeFullName, name =>
                {
                    // Takes the first loaded assembly that defines the full name; a type in an
                    // assembly not yet loaded is not found.
                    var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
                    // The failed lookup throws and nothing is cached, so a later call tries again.
                    if (type == null) throw new KeyNotFoundException(name);
                    return new EntityMapping(type);
                });
            }
        }
    }
}
