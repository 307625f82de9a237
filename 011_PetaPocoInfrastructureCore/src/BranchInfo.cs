/*
 * Looks up one store's number, name, address and phone by store number. BranchInfoModel is a
 * lazily created shared instance that passes the id to BranchInfoRepository, which runs a
 * parameterised query through the SingleRepository base.
 */
using System;
using System.Linq;
using PetaPoco.Framework; //操作数据的单件类
using PetaPoco.Framework.Data;
using PetaPoco.Framework.Data.PetaPoco;
using System.ComponentModel.DataAnnotations;

namespace PetaPoco.Infrastructure.Core
{
    /// <summary>
    /// 门店信息业务逻辑(单例模式)
    /// </summary>
    public class BranchInfoModel
    {
        /// <summary>
        /// Created with each model instance; the shared instance from GetInstance keeps one
        /// repository for all its calls.
        /// </summary>
        private readonly Repositories.BranchInfoRepository _BranchInfoRepository = new Repositories.BranchInfoRepository();

        #region 单例
        
        public BranchInfoModel()
        {
        }

        /// <summary>
        /// volatile lets threads that skip the lock see the fully constructed instance.
        /// </summary>
        private static volatile BranchInfoModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static BranchInfoModel GetInstance
        {
            get
            {
                // The first null test avoids locking after creation. The second, under the lock,
                // keeps two racing threads from each creating an instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new BranchInfoModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 门店信息
        /// </summary>
        public BranchInfo GetBranchInfo(string branchId)
        {
            return _BranchInfoRepository.GetBranchInfo(branchId);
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
    /// 操作POS数据的BranchInfo 类(单例类)
    /// </summary>
    public class BranchInfoRepository : SingleRepository<BranchInfo>
    {

        #region 原子业务逻辑


        /// <summary>
        /// 门店信息
        /// </summary>
        public BranchInfo GetBranchInfo(string branchId)
        {
            // Only these four columns are selected, so the returned BranchInfo is filled from them
            // alone. branchId is bound as @0 rather than pasted into the text.
            var sql = Sql.Builder.Append("select ch_branchno,vch_company,vch_address,vch_tel from t_hq_branch_info where ch_branchno = @0", new object[]{branchId});
            // What happens when no row or several rows match is decided by the base Single method.
            return base.Single(sql);
        }


        #endregion
    }
}
