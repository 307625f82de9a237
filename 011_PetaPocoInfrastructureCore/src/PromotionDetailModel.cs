/*
 * PromotionDetailModel is a lazily created shared instance that forwards promotion-detail
 * requests, with the caller's shop id and store list, to PromotionDetailRepository.
 */
using System.Collections.Generic;
using PetaPoco.Framework; //操作数据的单件类
using PetaPoco.Framework.Data;
using PetaPoco.Framework.Data.PetaPoco;
using System.ComponentModel.DataAnnotations;

namespace PetaPoco.Infrastructure.Core
{
    /// <summary>
    /// 促销明细业务逻辑(单例模式)
    /// </summary>
    public class PromotionDetailModel
    {
        /// <summary>
        /// Each instance builds its own repository; the shared one from GetInstance uses a single
        /// repository for all calls.
        /// </summary>
        private readonly Repositories.PromotionDetailRepository _PromotionDetailRepository = new Repositories.PromotionDetailRepository();

        #region 单例

        public PromotionDetailModel()
        {
        }

        /// <summary>
        /// volatile lets threads read the field without the lock and still see a fully built
        /// instance.
        /// </summary>
        private static volatile PromotionDetailModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static PromotionDetailModel GetInstance
        {
            get
            {
                // The outer check avoids the lock after creation. The inner check, under the lock,
                // stops a second thread from creating another instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new PromotionDetailModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 促销明细
        /// </summary>
        public List<PromotionDetail> GetPromotionDetail(string shopId, string branchs)
        {
            // Both arguments are passed through unchanged; filtering and the shape of the rows are
            // decided by the repository.
            return _PromotionDetailRepository.GetPromotionDetail(shopId, branchs);
        }


        #endregion
    }
}
