/*
 * Lists member coupons split into valid and expired. MemberCouponModel is a lazily created shared
 * instance forwarding to MemberCouponRepository. Each list method has a count method that builds
 * the same filter, so callers can pair a page with its total. Valid coupons end on a later date
 * than today; expired ones end today or earlier, so any coupon with an EndDate falls in exactly
 * one set. An empty member number drops the member filter, and the lists then cover every member's
 * coupons.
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
    /// 优惠券记录业务逻辑(单例模式)
    /// </summary>
    public class MemberCouponModel
    {
        /// <summary>
        /// One repository per model instance, shared by all calls on the instance from GetInstance.
        /// </summary>
        private readonly Repositories.MemberCouponRepository _MemberCouponRepository = new Repositories.MemberCouponRepository();

        #region 单例
        
        public MemberCouponModel()
        {
        }

        /// <summary>
        /// volatile makes the finished instance visible to threads checking the field before the
        /// lock.
        /// </summary>
        private static volatile MemberCouponModel _instance = null;
        private static readonly object LockHelper = new object();


        /// <summary>
        /// 单实例属性
        /// </summary>
        public static MemberCouponModel GetInstance
        {
            get
            {
                // The outer test avoids locking once created. The inner test keeps a second
                // waiting thread from creating another instance.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new MemberCouponModel();
                    }
                }
                return _instance;
            }
        }
        #endregion



        #region 原子业务逻辑


        /// <summary>
        /// 可用优惠券
        /// </summary>
        public List<MemberCoupon> GetCouponLog(string MemberNo, int startIndex, int endIndex)
        {
            return _MemberCouponRepository.GetCouponLog(MemberNo, startIndex, endIndex);
        }


        /// <summary>
        /// 获取优惠券总数
        /// </summary>
        public string GetRecordCount(string MemberNo)
        {
            return _MemberCouponRepository.GetRecordCount(MemberNo);
        }






        /// <summary>
        /// 已过期优惠券
        /// </summary>
        public List<MemberCoupon> GetCouponLog_Expired(string MemberNo, int startIndex, int endIndex)
        {
            return _MemberCouponRepository.GetCouponLog_Expired(MemberNo, startIndex, endIndex);
        }


        /// <summary>
        /// 获取优惠券总数
        /// </summary>
        public string GetRecordCount_Expired(string MemberNo)
        {
            return _MemberCouponRepository.GetRecordCount_Expired(MemberNo);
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
    /// 操作POS数据的MemberCoupon 类(单例类)
    /// </summary>
    public class MemberCouponRepository : SingleRepository<MemberCoupon>
    {

        #region 原子业务逻辑


        /// <summary>
        /// 可用优惠券
        /// </summary>
        public List<MemberCoupon> GetCouponLog(string MemberNo, int startIndex, int endIndex)
        {

             // 支持分页查询
            var sql = Sql.Builder.Append("SELECT * FROM ( ");
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            // Latest EndDate first, so coupons that run longest come first.
            sql.Append("order by EndDate desc ");
            sql.Append(")AS Row, T.* ");
            sql.Append("from ( ");
            // The left join brings in the member id from cm_member_tickets. Without a member
            // filter, coupons with no matching ticket row are kept.
            sql.Append("SELECT a.Amount,a.EndDate,a.BeginDate FROM cybr_m_member_ticket as a left join cm_member_tickets as b on a.ticketNo=b.idNo where a.state = 'Y' ", new object[] { MemberNo });
            
            if (!string.IsNullOrEmpty(MemberNo))
            {
                // Filtering on b.memberId after a left join drops coupons with no matching ticket
                // row, since their memberId is null.
                sql.Append("and b.memberId=@0 ", new object[] { MemberNo });
            }
            // DATEDIFF counts day boundaries from EndDate to now, and a negative value means
            // EndDate falls on a later date. A coupon ending tomorrow gives -1 and is listed; one
            // ending today gives 0 and is not.
            sql.Append("AND DATEDIFF(day, EndDate, GETDATE()) < 0 ");
            sql.Append(") T ");
            sql.Append(") TT ");
            // Inclusive row range from 1: startIndex 1 and endIndex 5 return at most the first
            // five coupons by EndDate.
            sql.Append("WHERE TT.Row between '" + startIndex + "' and '" + endIndex + "' ");
            return base.Query(sql).ToList();
        }


        /// <summary>
        /// 获取优惠券总数
        /// </summary>
        public string GetRecordCount(string MemberNo)
        {
            // Counts the set listed by GetCouponLog for the same member; the extra Phone column
            // does not change the count.
            var sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ");
            sql.Append("SELECT a.Phone,a.Amount,a.EndDate,a.BeginDate FROM cybr_m_member_ticket as a left join cm_member_tickets as b on a.ticketNo=b.idNo where state = 'Y'", new object[] { MemberNo });
            if (!string.IsNullOrEmpty(MemberNo))
            {
                sql.Append("and b.memberId=@0 ", new object[] { MemberNo });
            }
            sql.Append("AND DATEDIFF(day, EndDate, GETDATE()) < 0 ");
            sql.Append(") T ");
            return base.Scalar(sql);
        }




        /// <summary>
        /// 已过期优惠券
        /// </summary>
        public List<MemberCoupon> GetCouponLog_Expired(string MemberNo, int startIndex, int endIndex)
        {

            // 支持分页查询
            var sql = Sql.Builder.Append("SELECT * FROM ( ");
            // Expired coupons are also ordered by latest EndDate first, so the most recently
            // expired appear first.
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            sql.Append("order by EndDate desc ");
            sql.Append(")AS Row, T.* ");
            sql.Append("from ( ");
            sql.Append("SELECT a.Amount,a.EndDate,a.BeginDate FROM cybr_m_member_ticket as a left join cm_member_tickets as b on a.ticketNo=b.idNo where a.state = 'Y' ", new object[] { MemberNo });
            
            if (!string.IsNullOrEmpty(MemberNo))
            {
                sql.Append("and b.memberId=@0 ", new object[] { MemberNo });
            }
            // >= 0 takes coupons ending today or earlier, so a coupon ending today appears here
            // and not among the valid ones.
            sql.Append("AND DATEDIFF(day, EndDate, GETDATE()) >= 0 ");
            sql.Append(") T ");
            sql.Append(") TT ");
            sql.Append("WHERE TT.Row between '" + startIndex + "' and '" + endIndex + "' ");
            return base.Query(sql).ToList();
        }


        /// <summary>
        /// 获取优惠券总数
        /// </summary>
        public string GetRecordCount_Expired(string MemberNo)
        {
            // Counts the set listed by GetCouponLog_Expired, using the same member and date
            // conditions.
            var sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ");
            sql.Append("SELECT a.Amount,a.EndDate,a.BeginDate FROM cybr_m_member_ticket as a left join cm_member_tickets as b on a.ticketNo=b.idNo where state = 'Y' ", new object[] { MemberNo });
            if (!string.IsNullOrEmpty(MemberNo))
            {
                sql.Append("and b.memberId=@0 ", new object[] { MemberNo });
            }
            sql.Append("AND DATEDIFF(day, EndDate, GETDATE()) >= 0 ");
            sql.Append(") T ");
            return base.Scalar(sql);
        }


        #endregion
    }
}
