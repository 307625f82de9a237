/*
 * Covers member point history. MemberPointModel is a lazily created shared instance forwarding to
 * MemberPointRepository. GetPointList pages through the member's class 'I' business-log rows,
 * newest first, and GetRecordCount counts the same filtered set. Each row is left-joined to the
 * deposit table by flow id, and that join decides how earned points are shown.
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
    /// 积分记录业务逻辑(单例模式)
    /// </summary>
    public class MemberPointModel
    {
        /// <summary>
        /// Each model instance owns one repository; the shared instance uses it for all calls.
        /// </summary>
        private readonly Repositories.MemberPointRepository _MemberPointRepository = new Repositories.MemberPointRepository();

        #region 单例
        
        public MemberPointModel()
        {
        }

        /// <summary>
        /// volatile makes the completed instance visible to lock-free readers of the field.
        /// </summary>
        private static volatile MemberPointModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static MemberPointModel GetInstance
        {
            get
            {
                // Double check around the lock, so concurrent first calls create only one
                // instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new MemberPointModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 积分记录
        /// </summary>
        public List<MemberPoint> GetPointList(string MemberNo, int startIndex, int endIndex)
        {
            return _MemberPointRepository.GetPointList(MemberNo, startIndex, endIndex);
        }


        /// <summary>
        /// 获取积分记录总数
        /// </summary>
        public string GetRecordCount(string MemberNo)
        {
            return _MemberPointRepository.GetRecordCount(MemberNo);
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
    /// 操作POS数据的MemberPoint 类(单例类)
    /// </summary>
    public class MemberPointRepository : SingleRepository<MemberPoint>
    {

        #region 原子业务逻辑

        /// <summary>
        /// 积分记录
        /// </summary>
        public List<MemberPoint> GetPointList(string MemberNo,int startIndex, int endIndex)
        {
             // 支持分页查询
            var sql = Sql.Builder.Append("SELECT * FROM ( ");
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            sql.Append("order by dt_date desc ");
            // Selecting * here returns the Row column together with all columns of T.
            sql.Append(")AS Row, * ");
            // In the inner select, a positive int_earn with no matching deposit row is shown
            // negated as text, so 50 becomes '-50'. Earnings tied to a deposit row, and values of
            // zero or below, pass through unchanged.
            sql.Append("from ( ");

            // 积分记录减去返还的部分
            sql.Append("SELECT a.dt_date,case when a.int_earn>0 AND b.int_flowid IS NULL THEN '-'+ISNULL(convert(varchar(10),a.int_earn),'0') ELSE a.int_earn END as int_earn,a.int_pay,a.vch_branchno,a.vch_memo FROM dbo.t_hq_m_bus_log as a LEFT JOIN t_hq_m_deposit as b on a.int_flowid=b.int_flowid where a.vch_memberno=@0 and a.ch_class='I' ", new object[] { MemberNo });

            sql.Append(") T ");
            sql.Append(") TT ");
            // Inclusive range counted from 1: startIndex 1 and endIndex 10 return the ten newest
            // point entries.
            sql.Append("WHERE TT.Row between '" + startIndex + "' and '" + endIndex + "' ");
            return base.Query(sql).ToList();
        }

        /// <summary>
        /// 获取积分记录总数
        /// </summary>
        public string GetRecordCount(string MemberNo)
        {
            // Counts the rows GetPointList numbers. The left join adds rows only when several
            // deposit rows share one flow id.
            var sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ");

            // 积分记录减去返还的部分
            sql.Append("SELECT a.dt_date,case when a.int_earn>0 AND b.int_flowid IS NULL THEN '-'+ISNULL(convert(varchar(10),a.int_earn),'0') ELSE a.int_earn END as int_earn,a.int_pay,a.vch_branchno,a.vch_memo FROM dbo.t_hq_m_bus_log as a LEFT JOIN t_hq_m_deposit as b on a.int_flowid=b.int_flowid where a.vch_memberno=@0 and a.ch_class='I' ", new object[] { MemberNo });

            sql.Append(") T ");
            return base.Scalar(sql);
        }

        #endregion
    }
}
