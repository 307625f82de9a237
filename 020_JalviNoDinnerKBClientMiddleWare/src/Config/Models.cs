/*
 * Defines plain configuration shapes: shop identity, database login parts, payment certificate
 * settings, an account pair, and one row type mapped with Dapper.Contrib. Only DataBaseConfig has
 * behaviour: it assembles a connection string from its fields.
 */
using Dapper.Contrib.Extensions;
using System;

namespace JalviNo.Dinner.KB.ClientMiddleWare.Config
{
    public class ShopConfig
    {
        public string ShopId { get; set; }

        public string ShopName { get; set; }
    }

    [Serializable]
    public class DataBaseConfig
    {
        public string DataSource { get; set; }

        public string UserID { get; set; }

        public string Password { get; set; }

        public string InitialCatalog { get; set; }

        public string ProductCode { get; set; }

        /// <summary>
        /// Inserts the fields into fixed keys and adds MARS, pooling and a pool cap of 512. For
        /// example, DataSource "." and InitialCatalog "kb" give "Data Source=.;Initial
        /// Catalog=kb;MultipleActiveResultSets=True;..." with the user and password following.
        /// </summary>
        public string GetConnectionString()
        {
            return  string.Format("Data Source={0};Initial Catalog={1};MultipleActiveResultSets=True;User ID={2};Password={3};Pooling=true;Max Pool Size = 512;", this.DataSource, this.InitialCatalog, this.UserID, this.Password);
        }
    }

    public class RedPacketConfigModel
    {
        public string merchantName { set; get; }

        public string mchId { set; get; }

        public string tenpayKey { set; get; }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string certPath { set; get; }

        public string certKey { set; get; }
    }

    public class WCTAccount
    {
        public string wx_account_wct { set; get; }

        public string wx_password_wct { set; get; }
    }

    /// <summary>
    /// Dapper.Contrib reads and writes this type against the kb_helper_cfg table.
    /// </summary>
    [Table("kb_helper_cfg")]
    public class KBConfig
    {
        /// <summary>
        /// ExplicitKey tells Dapper.Contrib that the caller supplies this key on insert, so the
        /// database does not generate it.
        /// </summary>
        [ExplicitKey]
        public string AliUserId { set; get; }

        public string UserName { set; get; }

        public string Pass { set; get; }
    }

}
