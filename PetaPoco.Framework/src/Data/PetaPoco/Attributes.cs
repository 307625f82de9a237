/*
 * Re-declares NPoco's mapping attributes in this namespace so entity classes can mark table,
 * primary key, column and result-only columns from here. Each subclass only hands its argument to
 * the NPoco base.
 */
namespace PetaPoco.Framework.Data.PetaPoco
{
    /// <summary>实体对应的表</summary>
    public class TableNameAttribute : NPoco.TableNameAttribute
    {
        public TableNameAttribute(string tableName) : base(tableName) { }
    }

    /// <summary>实体的主键列</summary>
    public class PrimaryKeyAttribute : NPoco.PrimaryKeyAttribute
    {
        public PrimaryKeyAttribute(string primaryKey) : base(primaryKey) { }
    }

    /// <summary>属性对应的列</summary>
    public class ColumnAttribute : NPoco.ColumnAttribute
    {
        /// <summary>
        /// The parameterless form leaves the column name to NPoco, which maps to the property name.
        /// </summary>
        public ColumnAttribute() { }

        public ColumnAttribute(string name) : base(name) { }
    }

    /// <summary>只在查询结果中出现的列，不参与写入</summary>
    public class ResultColumnAttribute : NPoco.ResultColumnAttribute
    {
    }
}
