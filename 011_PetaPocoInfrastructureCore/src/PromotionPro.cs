/*
 * Lists limited-time and limited-quantity promotion items with their stores. PromotionProModel is
 * a lazily created shared instance forwarding to PromotionProRepository. Its query takes every
 * column of the pro table, adds the store number and the caller's shop id, and keeps only
 * promotions with StopFlag 'N' and State 'Y'. An optional store list narrows the result.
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
    /// 限定商品业务逻辑(单例模式)
    /// </summary>
    public class PromotionProModel
    {
        /// <summary>
        /// Each model instance owns one repository; the shared instance uses it for every call.
        /// </summary>
        private readonly Repositories.PromotionProRepository _PromotionProRepository = new Repositories.PromotionProRepository();

        #region 单例
        
        public PromotionProModel()
        {
        }

        /// <summary>
        /// volatile makes the completed instance visible to threads that check the field without
        /// locking.
        /// </summary>
        private static volatile PromotionProModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static PromotionProModel GetInstance
        {
            get
            {
                // The outer null test skips the lock after creation. The inner one keeps a waiting
                // thread from building a second instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new PromotionProModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑



        /// <summary>
        /// 限时限量集合
        /// </summary>
        public List<PromotionPro> GetPromotionPro(string shopId, string branchs)
        {
            return _PromotionProRepository.GetPromotionPro(shopId, branchs);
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
    /// 操作POS数据的PromotionPro 类(单例类)
    /// </summary>
    public class PromotionProRepository : SingleRepository<PromotionPro>
    {

        #region 原子业务逻辑

        /// <summary>
        /// 限时限量集合
        /// </summary>
        public List<PromotionPro> GetPromotionPro(string shopId, string branchs)
        {
            var sql = Sql.Builder.Append("select ");
            sql.Append("@0 as shopid ", new object[] { shopId });
            // b.BranchNo comes first, then every column of the pro table, so each row pairs one
            // item with one linked store.
            sql.Append(",b.BranchNo,a.* from cybr_bt_promotion_pro as a ");
            // Left join: an item is repeated once per linked store, and an item whose promotion
            // has no store link gets a null BranchNo.
            sql.Append("left join cybr_bt_promotion_branch as b on b.PromotionNo = a.PromotionNo ");
            // The inner join to the promotion header drops items whose promotion number has no
            // header row.
            sql.Append("join cybr_bt_promotion as c on c.PromotionNo = a.PromotionNo ");
            sql.Append("where StopFlag='N' and State='Y' ");
            if (!string.IsNullOrEmpty(branchs))
            {
                // Testing b.BranchNo here removes rows with a null store link. The list expands to
                // one parameter per store number.
                sql.Append("and b.BranchNo in (@0)", new object[] { SplitBranchs(branchs) });
            }
            return base.Query(sql).ToList();
        }

        /// <summary>
        /// Splits on commas, strips spaces and single quotes from each piece, and drops the empty
        /// ones: "'001', ,'002'" gives [001, 002].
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
