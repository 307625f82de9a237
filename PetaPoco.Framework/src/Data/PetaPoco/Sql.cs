/*
 * Wraps NPoco's Sql builder so Builder and Append return this library's Sql type, keeping chained
 * calls typed as Sql. ITransaction is the contract Database.GetTransaction returns.
 */
namespace PetaPoco.Framework.Data.PetaPoco
{
    /// <summary>
    /// SQL 语句构造：每段的 @0、@1 各自编号，段与段之间以换行连接
    /// </summary>
    public class Sql : NPoco.Sql
    {
        public new static Sql Builder
        {
            get { return new Sql(); }
        }

        public new Sql Append(string sql, params object[] args)
        {
            base.Append(sql, args);
            return this;
        }
    }

    public interface ITransaction : System.IDisposable
    {
        void Complete();
    }
}
