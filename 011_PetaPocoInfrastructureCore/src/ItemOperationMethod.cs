/*
 * Lists the method and note options attached to dishes, as rows tagged with the caller's shop id.
 * ItemOperationMethodModel is a lazily created shared instance whose two overloads forward to
 * ItemOperationMethodRepository. The two-argument query returns one row per dish memo per store
 * the dish was downloaded to, optionally limited to given stores. The one-argument query ignores
 * stores and labels every row with store '0000'. Both map memo type '加料' to '2' and any other type
 * to '1', and take the quantity flag from the memo table.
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
    /// 商品做法、说明业务逻辑(单例模式)
    /// </summary>
    public class ItemOperationMethodModel
    {
        /// <summary>
        /// One repository per model instance; both overloads of the shared instance use it.
        /// </summary>
        private readonly Repositories.ItemOperationMethodRepository _ItemOperationMethodRepository = new Repositories.ItemOperationMethodRepository();

        #region 单例

        public ItemOperationMethodModel()
        {
        }

        /// <summary>
        /// volatile makes the fully built instance visible to threads that test it without locking.
        /// </summary>
        private static volatile ItemOperationMethodModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static ItemOperationMethodModel GetInstance
        {
            get
            {
                // Double check around the lock: the instance is created once even if several
                // threads arrive while it is still null.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new ItemOperationMethodModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 商品做法、说明
        /// </summary>
        public List<ItemOperationMethod> GetItemOperationMethod(string shopId, string branchs)
        {
            return _ItemOperationMethodRepository.GetItemOperationMethod(shopId, branchs);
        }


        /// <summary>
        /// 商品做法、说明
        /// </summary>
        public List<ItemOperationMethod> GetItemOperationMethod(string shopId)
        {
            return _ItemOperationMethodRepository.GetItemOperationMethod(shopId);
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
    /// 操作POS数据的ItemOperationMethod 类(单例类)
    /// </summary>
    public class ItemOperationMethodRepository : SingleRepository<ItemOperationMethod>
    {

        #region 原子业务逻辑


        /// <summary>
        /// 商品做法、说明
        /// </summary>
        public List<ItemOperationMethod> GetItemOperationMethod(string shopId, string branchs)
        {
            var sql = Sql.Builder.Append("SELECT ");
            sql.Append("@0 as shopid ", new object[] { shopId });
            sql.Append(",a.ch_dishno as item_no ");
            sql.Append(",f.vch_dishname as item_name ");
            sql.Append(",f.ch_branchno as branch_no ");
            sql.Append(",f.ch_typeno as ch_typeno ");
            // ch_typename is always null here; no type-name table is joined.
            sql.Append(",null as ch_typename ");
            sql.Append(",a.ch_memono as ch_memono ");
            sql.Append(",a.vch_memo as vch_memo ");
            sql.Append(",a.num_price as num_price ");
            // A simple CASE treats a null type as not equal to '加料', so null types also become
            // '1'.
            sql.Append(",CASE a.ch_type WHEN '加料' THEN '2' ELSE '1' END ch_type ");
            sql.Append(",a.ch_qtyflag as ch_qtyflag ");
            // The left join keeps dish memos whose memo number has no match in cybr_cp_memo; their
            // ch_qtyflag is null.
            sql.Append("from(select x1.*,x2.ch_qtyflag from cybr_cp_dish_memo x1 left join dbo.cybr_cp_memo x2 on x1.ch_memono=x2.ch_no) as a ");
            sql.Append("join ");
            sql.Append("(");
            sql.Append("select a.ch_dishno,ch_typeno,vch_dishname,b.ch_branchno from cybr_bt_dish as a ");
            sql.Append("join (  ");
            // Grouping by store and dish collapses repeated download records, so a dish appears
            // once per store it was sent to. Because the join is inner, a dish with no download
            // record drops out.
            sql.Append("SELECT ch_branchno,ch_dishno FROM t_hq_dish_download ");
            if (!string.IsNullOrEmpty(branchs))
            {
                // Without branchs, every store in the download table is included.
                sql.Append("where ch_branchno in (@0) ", new object[] { SplitBranchs(branchs) });
            }
            sql.Append("group by ch_branchno,ch_dishno) ");
            sql.Append("as b on a.ch_dishno = b.ch_dishno");
            sql.Append(") ");
            sql.Append("as f on a.ch_dishno = f.ch_dishno");

            return base.Query(sql).ToList();
        }

        /// <summary>
        /// Same splitting rule as the other repositories: "'001', '002'" becomes [001, 002], and
        /// empty pieces are dropped.
        /// </summary>
        private static List<string> SplitBranchs(string branchs)
        {
            return branchs.Split(',')
                .Select(b => b.Trim().Trim('\''))
                .Where(b => b.Length > 0)
                .ToList();
        }


        /// <summary>
        /// 商品做法、说明
        /// </summary>
        public List<ItemOperationMethod> GetItemOperationMethod(string shopId)
        {
            var sql = Sql.Builder.Append("SELECT ");
            sql.Append("@0 as shopid ", new object[] { shopId });
            sql.Append(",x3.ch_dishno as item_no  ");
            sql.Append(",x3.vch_dishname as item_name  ");
            // Every row is labelled store '0000', because this query does not read store
            // downloads.
            sql.Append(",'0000' as branch_no ");
            sql.Append(",x3.ch_typeno as ch_typeno ");
            sql.Append(",null as ch_typename ");
            sql.Append(",x1.ch_memono ");
            sql.Append(",x1.vch_memo ");
            sql.Append(",x1.num_price ");
            sql.Append(",CASE x1.ch_type WHEN '加料' THEN '2' ELSE '1' END ch_type  ");
            sql.Append(",x2.ch_qtyflag ");
            sql.Append("from cybr_cp_dish_memo x1 left join dbo.cybr_cp_memo x2 on x1.ch_memono=x2.ch_no ");
            // The inner join drops memos whose dish number is not in the dish table. The
            // memo-table join stays a left join, as in the store-based overload.
            sql.Append("JOIN cybr_bt_dish AS x3 ON x3.ch_dishno = x1.ch_dishno ");
            
            return base.Query(sql).ToList();
        }

        #endregion
    }
}
