/*
 * Returns a member's deposit history without paging. MemberDepositLogModel is a lazily created
 * shared instance forwarding to MemberDepositLogRepository. The repository returns every column of
 * the member's deposit rows in modes '1', '2', '5' and '9', highest flow id first, leaving out
 * rows whose memo is '保本金额'.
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
    /// 会员充值明细业务逻辑(单例模式)
    /// </summary>
    public class MemberDepositLogModel
    {
        /// <summary>
        /// One repository per model instance, reused by the shared instance.
        /// </summary>
        private readonly Repositories.MemberDepositLogRepository _MemberDepositLogRepository = new Repositories.MemberDepositLogRepository();

        #region 单例

        public MemberDepositLogModel()
        {
        }

        /// <summary>
        /// volatile lets threads that test the field before the lock see only a finished instance.
        /// </summary>
        private static volatile MemberDepositLogModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static MemberDepositLogModel GetInstance
        {
            get
            {
                // The outer check skips the lock after creation; the inner check prevents a second
                // instance from a waiting thread.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new MemberDepositLogModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 会员充值明细
        /// </summary>
        public List<MemberDepositLog> GetMemberDepositLog(string memberNo)
        {
            return _MemberDepositLogRepository.GetMemberDepositLog(memberNo);
        }


        #endregion
    }
}

namespace PetaPoco.Infrastructure.Core.Repositories
{

    /// <summary>
    /// 操作POS数据的MemberDepositLog 类
    /// </summary>
    public class MemberDepositLogRepository : SingleRepository<MemberDepositLog>
    {

        #region 原子业务逻辑


        /// <summary>
        /// 会员充值明细
        /// </summary>
        public List<MemberDepositLog> GetMemberDepositLog(string memberNo)
        {
            var sql = Sql.Builder.Append("SELECT * FROM t_hq_m_deposit ");
            // Unlike the paged recharge log, which takes only mode '1', this includes four modes.
            sql.Append("WHERE vch_memberno = @0 AND ch_deposit_mode IN ('1','2','5','9') ", new object[] { memberNo });
            // Rows with a null memo are kept by the is null test. Sorting by int_flowID descending
            // puts the highest flow id first.
            sql.Append("and (vch_memo IS NULL OR vch_memo != '保本金额') order by int_flowID desc ");
            return base.Query(sql).ToList();
        }


        #endregion
    }
}
