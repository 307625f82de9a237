/*
 * Reads a member's balance history, current balance and history row count from SQL Server through
 * PetaPoco Sql builders. GetAmountLog and GetRecordCount build the same three-part UNION ALL of
 * payments, recharges and bonus amounts. A caller can page the log with the first and size the
 * pager with the second.
 */
namespace PetaPoco.Infrastructure.Core.Repositories {
    using PetaPoco;             // PetaPoco ORM 
    using PetaPoco.Framework.Data.PetaPoco;       // Utilities 
    using System.Collections.Generic;       // for List<T> 
    using System.Linq;
    using PetaPoco.Infrastructure.Core;
    using System.Data.SqlClient;

    public class MemberAmountRepository : SingleRepository<MemberAmount>  {

        /// <summary>
        /// 查询会员消费历史
        /// </summary>
        public List<MemberAmount> GetAmountLog(string MemberNo, int startIndex, int endIndex) {

            // The inner rows are numbered from 1 by date, newest first, and the outer WHERE keeps
            // Row from startIndex to endIndex inclusive. For example, startIndex 11 and endIndex
            // 20 return the second page of ten. Dates are cut to yyyy-mm-dd before ordering, so
            // rows from the same day have no fixed order among themselves.
            Sql sql = Sql.Builder.Append("SELECT * FROM ( ");
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            sql.Append("order by dt_operdate desc ");
            sql.Append(")AS Row, T.* ");
            sql.Append("from ( ");
            sql.Append("select '消费' as typename, num_pay as num_realamount,CONVERT(VARCHAR(10),dt_operdate,120) as dt_operdate from t_hq_m_pay where vch_memberno=@0 ", MemberNo);
            sql.Append("UNION ALL ");
            sql.Append("select '充值' as typename, num_realamount,CONVERT(VARCHAR(10),dt_operdate,120) as dt_operdate from t_hq_m_deposit ");
            // @0 binds to the arguments of its own Append call, so MemberNo is passed again here
            // and at each later @0.
            sql.Append("where vch_memberno = @0 and (ch_deposit_mode = '1' or ch_deposit_mode = '2' ", MemberNo);
            sql.Append("or ch_deposit_mode ='5' or ch_deposit_mode = '7')");
            sql.Append("UNION ALL ");
            // Each deposit with mode 1, 2, 5 or 7 also yields this bonus row of num_deposit minus
            // num_realamount, even when that difference is 0, so one deposit gives two log rows.
            sql.Append("select '赠送' as typename,num_deposit - num_realamount as num_realamount,CONVERT(VARCHAR(10),dt_operdate,120) as dt_operdate from t_hq_m_deposit ");
            sql.Append("where vch_memberno = @0 and (ch_deposit_mode = '1' or ch_deposit_mode = '2' ", MemberNo);
            sql.Append("or ch_deposit_mode ='5' or ch_deposit_mode = '7')");
            sql.Append(") T ");
            sql.Append(") TT ");
            sql.Append("WHERE TT.Row between '" + startIndex + "' and '" + endIndex + "' ");

            return Query(sql).ToList();
        }

        /// <summary>
        /// 查询会员余额
        /// </summary>
        public string GetMemberAmount(string MemberNo) {

            Sql sql = Sql.Builder.Append("select vch_amount from t_hq_m_curamount where vch_memberno = @0", MemberNo);

            return Scalar(sql);
        }

        /// <summary>
        /// 查询会员余额记录数
        /// </summary>
        public string GetRecordCount(string MemberNo) {

            // Counts the same three row sources as GetAmountLog, so the total matches the rows it
            // can page through.
            Sql sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ");
            sql.Append("select '消费' as typename, num_pay as num_realamount,dt_operdate from t_hq_m_pay where vch_memberno=@0 ", MemberNo);
            sql.Append("UNION ALL ");
            sql.Append("select '充值' as typename, num_realamount,dt_operdate from t_hq_m_deposit ");
            sql.Append("where vch_memberno = @0 and (ch_deposit_mode = '1' or ch_deposit_mode = '2' ", MemberNo);
            sql.Append("or ch_deposit_mode ='5' or ch_deposit_mode = '7')");
            sql.Append("UNION ALL ");
            sql.Append("select '赠送' as typename,num_deposit - num_realamount as num_realamount,CONVERT(VARCHAR(10),dt_operdate,120) as dt_operdate from t_hq_m_deposit ");
            sql.Append("where vch_memberno = @0 and (ch_deposit_mode = '1' or ch_deposit_mode = '2' ", MemberNo);
            sql.Append("or ch_deposit_mode ='5' or ch_deposit_mode = '7')");
            sql.Append(") T ");

            return Scalar(sql);
        }
    }
} 
