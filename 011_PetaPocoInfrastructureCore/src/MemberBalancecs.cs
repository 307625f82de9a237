/*
 * Reads a member's current amounts in one object. MemberBalancecsModel is a lazily created shared
 * instance that forwards to MemberBalancecsRepository. The repository selects the member number,
 * vch_amount and vch_realamount from the current-amount table by member number, and maps the row
 * through the base Single method.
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
    /// 会员余额业务逻辑(单例模式)
    /// </summary>
    public class MemberBalancecsModel
    {
        /// <summary>
        /// Each model instance owns one repository; the shared instance uses it for all calls.
        /// </summary>
        private readonly Repositories.MemberBalancecsRepository _MemberBalancecsRepository = new Repositories.MemberBalancecsRepository();

        #region 单例
        
        public MemberBalancecsModel()
        {
        }

        /// <summary>
        /// volatile lets lock-free readers see only a fully constructed instance.
        /// </summary>
        private static volatile MemberBalancecsModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static MemberBalancecsModel GetInstance
        {
            get
            {
                // Double check: the lock is taken only while the field is null, and only one
                // thread creates the instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new MemberBalancecsModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 获取会员储值余额或者赠送余额
        /// </summary>
        public MemberBalancecs GetMemberBalancecs(string memberNo)
        {
            return _MemberBalancecsRepository.GetMemberBalancecs(memberNo);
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
    /// 操作POS数据的MemberBalancecs 类(单例类)
    /// </summary>
    public class MemberBalancecsRepository : SingleRepository<MemberBalancecs>
    {

        #region 原子业务逻辑


        /// <summary>
        /// 获取会员储值余额或者赠送余额
        /// </summary>
        public MemberBalancecs GetMemberBalancecs(string memberNo)
        {
            // Reads both amount columns in one query, unlike the amount and deposit repositories,
            // which each read one column as a string. The member number is bound as @0.
            var sql = Sql.Builder.Append("SELECT vch_memberno,vch_amount,vch_realamount FROM dbo.t_hq_m_curamount where vch_memberno = @0", new object[] { memberNo });
            
            // The result when the member has no current-amount row is decided by the base Single
            // method.
            return base.Single(sql);
        }


        #endregion
    }
}
