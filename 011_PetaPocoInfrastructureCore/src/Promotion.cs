/*
 * Lists promotion periods tagged with the caller's shop id. PromotionModel is a lazily created
 * shared instance forwarding to PromotionRepository, which reads start and end dates, daily times
 * and store number from the promotion table. Without a store list every promotion row is returned;
 * with one, only rows whose BranchNo is in it. No state or stop flag is checked here.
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
    /// 促销活动业务逻辑(单例模式)
    /// </summary>
    public class PromotionModel
    {
        /// <summary>
        /// One repository per model instance; the shared instance reuses it.
        /// </summary>
        private readonly Repositories.PromotionRepository _PromotionRepository = new Repositories.PromotionRepository();

        #region 单例
        
        public PromotionModel()
        {
        }

        /// <summary>
        /// volatile ensures threads outside the lock see the instance only after construction
        /// completes.
        /// </summary>
        private static volatile PromotionModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static PromotionModel GetInstance
        {
            get
            {
                // The first check avoids the lock after creation; the second keeps a waiting
                // thread from creating a duplicate.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new PromotionModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑



        /// <summary>
        /// 促销活动
        /// </summary>
        public List<Promotion> GetPromotion(string shopId, string branchs)
        {
            return _PromotionRepository.GetPromotion(shopId, branchs);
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
    /// 操作POS数据的Promotion 类(单例类)
    /// </summary>
    public class PromotionRepository : SingleRepository<Promotion>
    {

        #region 原子业务逻辑

        /// <summary>
        /// 促销活动
        /// </summary>
        public List<Promotion> GetPromotion(string shopId, string branchs)
        {
            var sql = Sql.Builder.Append("select ");
            // The shop id is bound as @0 and returned as a constant column on every row.
            sql.Append("@0 as shopid, ", new object[] { shopId });
            sql.Append("StartDate,EndDate,StartTime,EndTime,BranchNo from cybr_bt_promotion ");
            if (!string.IsNullOrEmpty(branchs))
            {
                // The WHERE clause is added only with a store list, since the base query has none.
                // The list expands to one parameter per store number.
                sql.Append("where BranchNo in (@0) ", new object[] { SplitBranchs(branchs) });
            }
            return base.Query(sql).ToList();
        }

        /// <summary>
        /// Splits on commas, trims spaces and then single quotes, and drops empty pieces: " '01'
        /// ,'02'," gives [01, 02].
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
