/*
 * Covers member top-up history and the cost amount. MemberDepositModel is a lazily created shared
 * instance forwarding to MemberDepositRepository. GetRechargeLog pages through the member's mode
 * '1' deposit rows, newest first, and excludes rows whose memo is '保本金额'. GetRecordCount counts
 * the same set. GetMemberAmount reads vch_costamount from the current-amount table.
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
    /// 充值记录业务逻辑(单例模式)
    /// </summary>
    public class MemberDepositModel
    {
        /// <summary>
        /// Each model instance builds one repository; the shared instance uses it for every call.
        /// </summary>
        private readonly Repositories.MemberDepositRepository _MemberDepositRepository = new Repositories.MemberDepositRepository();

        #region 单例
        
        public MemberDepositModel()
        {
        }

        /// <summary>
        /// volatile ensures threads reading the field without the lock see a complete instance.
        /// </summary>
        private static volatile MemberDepositModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static MemberDepositModel GetInstance
        {
            get
            {
                // Double check: creation happens once, inside the lock, even when several threads
                // arrive together.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new MemberDepositModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 充值记录
        /// </summary>
        public List<MemberDeposit> GetRechargeLog(string MemberNo, int startIndex, int endIndex)
        {
            return _MemberDepositRepository.GetRechargeLog(MemberNo, startIndex, endIndex);
        }


        /// <summary>
        /// 获取用户保本金额
        /// </summary>
        public string GetMemberAmount(string MemberNo)
        {
            return _MemberDepositRepository.GetMemberAmount(MemberNo);
        }


        /// <summary>
        /// 获取充值记录总数
        /// </summary>
        public string GetRecordCount(string MemberNo)
        {
            return _MemberDepositRepository.GetRecordCount(MemberNo);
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
    /// 操作POS数据的MemberDeposit 类(单例类)
    /// </summary>
    public class MemberDepositRepository : SingleRepository<MemberDeposit>
    {

        #region 原子业务逻辑

        /// <summary>
        /// 充值记录
        /// </summary>
        public List<MemberDeposit> GetRechargeLog(string MemberNo, int startIndex, int endIndex)
        {
            // 支持分页查询
            var sql = Sql.Builder.Append("SELECT * FROM ( ");
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            sql.Append("order by dt_date desc ");
            sql.Append(")AS Row, T.* ");
            sql.Append("from ( ");
            // Only this member's mode '1' deposits are listed; the member number is bound as @0.
            sql.Append("SELECT int_flowid,money,integral,dt_operdate,dt_date,ch_deposit_mode,vch_memo FROM dbo.t_hq_m_deposit where vch_memberno=@0 and ch_deposit_mode='1' ", new object[] { MemberNo });
            // vch_memo != x is unknown for a null memo, so the explicit is null test keeps rows
            // without a memo. Only rows whose memo is exactly '保本金额' are dropped.
            sql.Append("and (vch_memo is null or vch_memo != '保本金额') ");
            sql.Append(") T ");
            sql.Append(") TT ");
            // Inclusive range from 1: startIndex 21 and endIndex 30 give rows 21 to 30 of the
            // newest-first order.
            sql.Append("WHERE TT.Row between '" + startIndex + "' and '" + endIndex + "' ");
            return base.Query(sql).ToList();
        }



        /// <summary>
        /// 获取用户保本金额
        /// </summary>
        public string GetMemberAmount(string MemberNo)
        {
            // Reads vch_costamount as text for the member; the stored-value repository reads
            // vch_realamount from the same table.
            var sql = Sql.Builder.Append("SELECT vch_costamount FROM dbo.t_hq_m_curamount where vch_memberno = @0",new object[]{MemberNo});
            return base.Scalar(sql);
        }


        /// <summary>
        /// 获取充值记录总数
        /// </summary>
        public string GetRecordCount(string MemberNo)
        {
            // Wraps the numbered query used for paging, without the row range. The count therefore
            // equals the number of rows GetRechargeLog can return across all pages.
            var sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ");
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            sql.Append("order by dt_date desc ");
            sql.Append(")AS Row, T.* ");
            sql.Append("from ( ");
            sql.Append("SELECT int_flowid,money,integral,dt_operdate,dt_date,ch_deposit_mode,vch_memo FROM dbo.t_hq_m_deposit where vch_memberno=@0 and ch_deposit_mode='1' ", new object[] { MemberNo });
            sql.Append("and (vch_memo is null or vch_memo != '保本金额') ");
            sql.Append(") T ");
            sql.Append(") TT ");
            return base.Scalar(sql);
        }


        #endregion
    }
}
