/*
 * Returns dishes whose stop flag is 'N', with the caller's shop id prepended as a constant column.
 * ItemInfoModel is a lazily created shared instance that forwards to ItemInfoRepository. The
 * repository selects every dish column, optionally narrowed by one type number and by a
 * comma-separated list of store numbers.
 */
using System.Linq;
using System.Collections.Generic;
using PetaPoco.Framework; //操作数据的单件类
using PetaPoco.Framework.Data;
using PetaPoco.Framework.Data.PetaPoco;
using System.ComponentModel.DataAnnotations;

namespace PetaPoco.Infrastructure.Core
{
    /// <summary>
    /// 商品信息业务逻辑(单例模式)
    /// </summary>
    public class ItemInfoModel
    {
        /// <summary>
        /// Created per model instance; the shared instance uses this one repository for all its
        /// calls.
        /// </summary>
        private readonly Repositories.ItemInfoRepository _ItemInfoRepository = new Repositories.ItemInfoRepository();

        #region 单例
        
        public ItemInfoModel()
        {
        }

        /// <summary>
        /// volatile lets threads outside the lock see the instance only once it is fully built.
        /// </summary>
        private static volatile ItemInfoModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static ItemInfoModel GetInstance
        {
            get
            {
                // The outer check avoids the lock after creation. The inner one stops a second
                // creation by a thread that waited on the lock.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new ItemInfoModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 商品信息
        /// </summary>
        public List<ItemInfo> GetItemInfo(string shopId, string type, string branchs)
        {
            return _ItemInfoRepository.GetItemInfo(shopId,type, branchs );
        }


        #region 根据条件查询相关的记录 Where 其中“:param”代表一个有名称的参数     

        #endregion

        #endregion

        #region 复合业务逻辑


        #endregion
    }
}

namespace PetaPoco.Infrastructure.Core.Repositories
{

    /// <summary>
    /// 操作POS数据的ItemInfo 类(单例类)
    /// </summary>
    public class ItemInfoRepository : SingleRepository<ItemInfo>
    {

        #region 原子业务逻辑


        /// <summary>
        /// 商品信息
        /// </summary>
        public List<ItemInfo> GetItemInfo( string shopId,string type, string branchs)
        {
            var sql = Sql.Builder.Append("SELECT @0 as shopid", new object[] { shopId });
            // The leading comma joins the constant shopid column to the dish table's own columns,
            // so each row is shopid followed by all dish fields.
            sql.Append(", * FROM dbo.cybr_bt_dish ");
            sql.Append("WHERE ch_stopflag='N' ");
            if (!string.IsNullOrEmpty(type))
            {
                // A null or empty type means no type filter; otherwise only dishes with exactly
                // this type number are kept.
                sql.Append("and ch_typeno = @0 ", new object[] { type });
            }
            if (!string.IsNullOrEmpty(branchs))
            {
                // The list is expanded into one parameter per store number, so "'A1','B2'" tests
                // ch_branchno against A1 and B2.
                sql.Append("and ch_branchno in (@0)", new object[] { SplitBranchs(branchs) });
            }
            
            return base.Query(sql).ToList() ;
        }

        /// <summary>
        /// Splits on commas, trims spaces and then single quotes from each piece, and drops pieces
        /// that end up empty.
        /// </summary>
        private static List<string> SplitBranchs(string branchs)
        {
            return branchs.Split(',')
                .Select(b => b.Trim().Trim('\''))
                .Where(b => b.Length > 0)
                .ToList();
        }

        #endregion
    }
}
