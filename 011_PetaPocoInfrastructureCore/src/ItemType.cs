/*
 * Returns dish type rows joined with each dish in that type, tagged with the caller's shop id and
 * a fixed store '0000'. ItemTypeModel is a lazily created shared instance that forwards to
 * ItemTypeRepository. The query keeps only types whose ch_tableno is '2', then optionally narrows
 * to one type number and to dishes downloaded to any of the given stores. Each row carries the
 * dish's price, note, new flag, weekday flags and pk flag.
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
    /// 商品大类业务逻辑(单例模式)
    /// </summary>
    public class ItemTypeModel
    {
        /// <summary>
        /// One repository per model instance, reused by every call on the shared instance.
        /// </summary>
        private readonly Repositories.ItemTypeRepository _ItemTypeRepository = new Repositories.ItemTypeRepository();

        #region 单例
        
        public ItemTypeModel()
        {
        }

        /// <summary>
        /// volatile lets threads that read the field without the lock see only a fully built
        /// instance.
        /// </summary>
        private static volatile ItemTypeModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static ItemTypeModel GetInstance
        {
            get
            {
                // The outer null test avoids the lock after creation. The inner one keeps a thread
                // that waited on the lock from building a second instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new ItemTypeModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 商品大类
        /// </summary>
        public List<ItemType> GetItemType(string shopId, string type, string branchs)
        {
            return _ItemTypeRepository.GetItemType(shopId, type, branchs);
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
    /// 操作POS数据的ItemType 类(单例类)
    /// </summary>
    public class ItemTypeRepository : SingleRepository<ItemType>
    {

        #region 原子业务逻辑

        /// <summary>
        /// 商品大类
        /// </summary>
        public List<ItemType> GetItemType(string shopId,string type,  string branchs)
        {
            var sql = Sql.Builder.Append("SELECT ");
            sql.Append("@0 as shopid ", new object[] { shopId });
            sql.Append(",x2.ch_typeno as item_type_no ");
            sql.Append(",x2.vch_typename as item_type_name ");
            sql.Append(",x2.ch_upno as item_type_uplevel ");
            // The store is fixed at '0000' for every row, even when a store list narrows the
            // dishes.
            sql.Append(",'0000' as branch_no ");
            sql.Append(",x3.vch_dishname as item_name ");
            sql.Append(",x3.num_dprice as num_dprice ");
            sql.Append(",x3.vch_memo as vch_memo ");
            // ch_isnew 'Y' becomes '1'; any other value, including null, becomes '-1'.
            sql.Append(",case ch_isnew WHEN 'Y' THEN '1' else '-1' end as ch_isnew ");
            sql.Append(",x3.[ch_sunflag] [Sun]   ");
            sql.Append(",x3.[ch_monflag] [Mon]   ");
            sql.Append(",x3.[ch_tuesflag] [Tue]   ");
            sql.Append(",x3.[ch_wedflag] [Wed]   ");
            sql.Append(",x3.[ch_thrusflag] [Thu]   ");
            sql.Append(",x3.[ch_friflag] [Fri]   ");
            sql.Append(",x3.[ch_satflag] [Sat]   ");
            sql.Append(",x3.ch_pkflag pk from cybr_bt_dish_type as x2 ");
            // The inner join repeats the type columns once per dish, and a type with no dishes
            // yields no row.
            sql.Append("JOIN cybr_bt_dish as x3 on x3.ch_typeno= x2.ch_typeno ");
            sql.Append("WHERE x2.ch_tableno= '2' ");
            if (!string.IsNullOrEmpty(type))
            {
                // A null or empty type skips this clause and returns all types with ch_tableno
                // '2'.
                sql.Append("and x2.ch_typeno = @0 ", new object[] { type });
            }
            if (!string.IsNullOrEmpty(branchs))
            {
                // A dish passes if at least one listed store has a download record for it.
                // Grouping by dish keeps the subquery to one row per dish, so a dish sent to
                // several stores is still returned once.
                sql.Append("and x3.ch_dishno in (" +
                           "select ch_dishno from t_hq_dish_download where ch_branchno in (@0)" +
                           "group by ch_dishno)", new object[] { SplitBranchs(branchs) });
            }

            return base.Query(sql).ToList();
        }

        /// <summary>
        /// Commas separate store numbers; spaces and single quotes around each are trimmed, and
        /// empty pieces are dropped, e.g. "'01',,'02'" gives [01, 02].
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
