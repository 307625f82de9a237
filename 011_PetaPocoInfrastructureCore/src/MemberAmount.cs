/*
 * Covers member stored-value data. MemberAmountModel is a lazily created shared instance
 * forwarding to MemberAmountRepository. GetAmountLog pages through the member's class 'A' entries
 * in the business log, newest first. GetRecordCount counts the same filtered set, so a caller can
 * work out page numbers from it. GetMemberAmount reads vch_realamount from the current-amount
 * table.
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
    /// 余额记录业务逻辑(单例模式)
    /// </summary>
    public class MemberAmountModel
    {
        /// <summary>
        /// One repository per model instance; the shared instance reuses it for every call.
        /// </summary>
        private readonly Repositories.MemberAmountRepository _MemberAmountRepository = new Repositories.MemberAmountRepository();

        #region 单例
        
        public MemberAmountModel()
        {
        }

        /// <summary>
        /// volatile publishes the completed instance to threads that read the field outside the
        /// lock.
        /// </summary>
        private static volatile MemberAmountModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static MemberAmountModel GetInstance
        {
            get
            {
                // The outer check avoids the lock after creation; the inner check stops a
                // duplicate created by a thread that waited.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new MemberAmountModel();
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
        public List<MemberAmount> GetAmountLog(string MemberNo, int startIndex, int endIndex)
        {
            return _MemberAmountRepository.GetAmountLog(MemberNo, startIndex, endIndex);
        }


        /// <summary>
        /// 获取会员储值金额
        /// </summary>
        public string GetMemberAmount(string MemberNo)
        {
            return _MemberAmountRepository.GetMemberAmount(MemberNo);
        }


        /// <summary>
        /// 获取消费记录总数
        /// </summary>
        public string GetRecordCount(string MemberNo)
        {
            return _MemberAmountRepository.GetRecordCount(MemberNo);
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
    /// 操作POS数据的MemberAmount 类(单例类)
    /// </summary>
    public class MemberAmountRepository : SingleRepository<MemberAmount>
    {

        #region 原子业务逻辑


        /// <summary>
        /// 充值记录
        /// </summary>
        public List<MemberAmount> GetAmountLog(string MemberNo, int startIndex, int endIndex)
        {
             // 支持分页查询
            var sql = Sql.Builder.Append("SELECT * FROM ( ");
            // Numbers rows newest first by dt_date, so row 1 is the latest entry.
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            sql.Append("order by dt_date desc ");
            sql.Append(")AS Row, T.* ");
            sql.Append("from ( ");
            // Only this member's rows with ch_class 'A' are numbered. GetRecordCount repeats this
            // exact select, so totals match the pages.
            sql.Append("SELECT dt_date,int_earn,int_pay,vch_branchno,vch_memo FROM dbo.t_hq_m_bus_log where vch_memberno=@0 and ch_class='A'", new object[] { MemberNo });
            sql.Append(") T ");
            sql.Append(") TT ");
            // Inclusive range counted from 1. startIndex 1 and endIndex 10 return the ten latest
            // entries, and a start above the total returns an empty list.
            sql.Append("WHERE TT.Row between '" + startIndex + "' and '" + endIndex + "' ");
            return base.Query(sql).ToList();
        }


        /// <summary>
        /// 获取用户储值金额
        /// </summary>
        public string GetMemberAmount(string MemberNo)
        {
            // Returns the realamount column as text. The deposit repository reads vch_costamount
            // from the same table.
            var sql = Sql.Builder.Append("SELECT vch_realamount FROM dbo.t_hq_m_curamount where vch_memberno = @0", new object[] { MemberNo });
            return base.Scalar(sql);
        }


        /// <summary>
        /// 获取消费记录总数
        /// </summary>
        public string GetRecordCount(string MemberNo)
        {
            // Counts the same member and class 'A' rows that GetAmountLog numbers, without the
            // paging wrapper.
            var sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ");
            sql.Append("SELECT dt_date,int_earn,int_pay,vch_branchno,vch_memo FROM dbo.t_hq_m_bus_log where vch_memberno=@0 and ch_class='A'", new object[] { MemberNo });
            sql.Append(") T ");
            return base.Scalar(sql);
        }


        #endregion
    }
}
