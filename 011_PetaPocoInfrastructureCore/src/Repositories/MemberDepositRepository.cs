/*
 * Reads a member's deposit history, current balance and deposit count with PetaPoco Sql builders.
 * GetRechargeLog and GetRecordCount apply the same filter on deposit modes 1, 2, 5 and 7, so the
 * count sizes the pages the log returns.
 */
namespace PetaPoco.Infrastructure.Core.Repositories {
    using PetaPoco;             // PetaPoco ORM 
    using PetaPoco.Framework.Data.PetaPoco;       // Utilities 
    using System.Collections.Generic;       // for List<T> 
    using System.Linq;
    using PetaPoco.Infrastructure.Core;
    using System.Data.SqlClient;

    public class MemberDepositRepository : SingleRepository<MemberDeposit>  {

        /// <summary>
        /// 查询充值历史
        /// </summary>
        public List<MemberDeposit> GetRechargeLog(string MemberNo,int startIndex,int endIndex) {

            // Rows are numbered from 1 by date, newest first, and Row between startIndex and
            // endIndex is inclusive, so 1 and 10 give the ten latest deposits. give_amount is
            // num_deposit minus num_realamount for each row.
            Sql sql = Sql.Builder.Append("SELECT * FROM ( ");
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            sql.Append("order by dt_operdate desc ");
            sql.Append(")AS Row, T.* ");
            sql.Append("from ( ");
            sql.Append("select num_realamount,num_deposit - num_realamount as give_amount,CONVERT(VARCHAR(10),dt_operdate,120) as dt_operdate from t_hq_m_deposit ");
            sql.Append("where vch_memberno = @0 and (ch_deposit_mode = '1' or ch_deposit_mode = '2' or ch_deposit_mode = '5' or ch_deposit_mode = '7') ", MemberNo);
            sql.Append(") T ");
            sql.Append(") TT ");
            sql.Append("WHERE TT.Row between " + startIndex + " and " + endIndex + " ");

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
        /// 查询记录数
        /// </summary>
        public string GetRecordCount(string MemberNo) {

            // Unlike the log, this inner select keeps the full dt_operdate, which does not change
            // the count.
            Sql sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ");
            sql.Append("select num_realamount,num_deposit - num_realamount as give_amount,dt_operdate from t_hq_m_deposit ");
            sql.Append("where vch_memberno = @0 and (ch_deposit_mode = '1' or ch_deposit_mode = '2' or ch_deposit_mode = '5' or ch_deposit_mode = '7') ", MemberNo);
            sql.Append(") T ");
            return Scalar(sql);
        }
    }
} 
