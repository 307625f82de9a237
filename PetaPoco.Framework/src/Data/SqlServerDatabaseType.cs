namespace PetaPoco.Framework.Data
{
    /// <summary>
    /// SQL Server 的语法约定（参数前缀 @、标识符 [ ]），供 NPoco 生成语句
    /// </summary>
    public class SqlServerDatabaseType : NPoco.DatabaseType
    {
    }
}
