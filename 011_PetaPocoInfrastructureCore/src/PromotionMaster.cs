/*
 * Lists buy-and-give promotion rows together with their stores. PromotionMasterModel is a lazily
 * created shared instance forwarding to PromotionMasterRepository. Its query takes every column of
 * the giving table, adds the store number and the caller's shop id, and keeps only promotions with
 * Stopflag 'N' and State 'Y'.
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
    /// 买赠活动业务逻辑(单例模式)
    /// </summary>
    public class PromotionMasterModel
    {
        /// <summary>
        /// One repository per model instance, reused by every call on the shared instance.
        /// </summary>
        private readonly Repositories.PromotionMasterRepository _PromotionMasterRepository = new Repositories.PromotionMasterRepository();

        #region 单例
        
        public PromotionMasterModel()
        {
        }

        /// <summary>
        /// volatile publishes the finished instance to threads that read the field before the lock.
        /// </summary>
        private static volatile PromotionMasterModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static PromotionMasterModel GetInstance
        {
            get
            {
                // Double check: only the first thread to find the field null inside the lock
                // creates the instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new PromotionMasterModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 买赠活动
        /// </summary>
        public List<PromotionMaster> GetPromotionMaster(string shopId, string branchs)
        {
            return _PromotionMasterRepository.GetPromotionMaster(shopId, branchs);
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
    /// 操作POS数据的PromotionMaster 类(单例类)
    /// </summary>
    public class PromotionMasterRepository : SingleRepository<PromotionMaster>
    {

        #region 原子业务逻辑

        /// <summary>
        /// 买赠活动
        /// </summary>
        public List<PromotionMaster> GetPromotionMaster(string shopId, string branchs)
        {
            var sql = Sql.Builder.Append("select ");
            sql.Append("@0 as shopid ", new object[] { shopId });
            sql.Append(",b.BranchNo,a.* from cybr_bt_promotion_giving as a ");
            // The left join yields one row per store linked to the promotion, so a promotion for
            // three stores appears three times. A promotion with no store link keeps a null
            // BranchNo.
            sql.Append("left join cybr_bt_promotion_branch as b on b.PromotionNo = a.PromotionNo ");
            // The inner join to the promotion header drops giving rows that have no header.
            sql.Append("join cybr_bt_promotion as c on c.PromotionNo = a.PromotionNo ");
            sql.Append("where Stopflag = 'N' and State = 'Y' ");
            if (!string.IsNullOrEmpty(branchs))
            {
                // Filtering b.BranchNo in the WHERE clause drops rows whose store link is null.
                // With a store list, unlinked promotions are therefore excluded.
                sql.Append("and b.BranchNo in (@0)", new object[] { SplitBranchs(branchs) });
            }
            return base.Query(sql).ToList();
        }

        /// <summary>
        /// Comma-separated store numbers are trimmed of spaces and single quotes, and empty pieces
        /// are removed, e.g. "'A','B'," gives [A, B].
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
