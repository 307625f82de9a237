/*
 * Reads a member's point records and their count from t_hq_m_point. Both queries share one inner
 * select that turns ch_type into a readable label, so the count covers exactly the rows
 * GetPointList can page through.
 */
namespace PetaPoco.Infrastructure.Core.Repositories {
    using PetaPoco;             // PetaPoco ORM 
    using PetaPoco.Framework.Data.PetaPoco;       // Utilities 
    using System.Collections.Generic;       // for List<T> 
    using System.Linq;
    using PetaPoco.Infrastructure.Core;
    using System.Data.SqlClient;

    public class MemberPointRepository : SingleRepository<MemberPoint>  {

        /// <summary>
        /// 查询积分记录
        /// </summary>
        public List<MemberPoint> GetPointList(string MemberNo, int startIndex, int endIndex) {

            // Rows are numbered from 1 by the yyyy-mm-dd Operdate string, newest first. Row
            // between startIndex and endIndex is inclusive, so 21 and 30 give the third page of
            // ten.
            Sql sql = Sql.Builder.Append("SELECT * FROM ( ");
            sql.Append("SELECT ROW_NUMBER() OVER ( ");
            sql.Append("order by Operdate desc ");
            sql.Append(")AS Row, T.* ");
            sql.Append("from ( ");
            // Fragments such as SELECT and the CASE lines end without a space, so the statement
            // relies on the builder placing a separator between appended pieces.
            sql.Append("select * from (  SELECT");
            // ch_type values other than 1, 2, 4, 5, 6, 8 and 9 match no WHEN and get a NULL
            // TypeName, but the row is still listed.
            sql.Append("(CASE a.ch_type");
            sql.Append("WHEN '1' THEN '优惠积分'");
            sql.Append("WHEN '2' THEN '充值付款积分'");
            sql.Append("WHEN '4' THEN '兑换礼品'");
            sql.Append("WHEN '5' THEN '手工充积分'");
            sql.Append("WHEN '6' THEN '手工减积分'");
            sql.Append("WHEN '8' THEN '积分转储值'");
            sql.Append("WHEN '9' THEN '升级扣积分'");
            sql.Append("END ) AS TypeName ,");
            sql.Append("a.num_point AS Point ,");
            sql.Append("CONVERT(VARCHAR(10),a.dt_operdate,120) AS Operdate");
            sql.Append("FROM t_hq_m_point a");
            sql.Append("LEFT JOIN dbo.t_hq_branch_info b ON a.ch_branchno = b.ch_branchno");
            // MemberNo is given with this Append because @0 binds only to the arguments of the
            // call it appears in.
            sql.Append("WHERE( a.vch_memberno = @0 ) ) as a", MemberNo);
            sql.Append(") T ");
            sql.Append(") TT ");
            sql.Append("WHERE TT.Row between '" + startIndex + "' and '" + endIndex + "' ");

            return Query(sql).ToList();
        }

        /// <summary>
        /// 查询积分记录数
        /// </summary>
        public string GetRecordCount(string MemberNo) {

            Sql sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ");
            sql.Append("select * from (  SELECT");
            sql.Append("(CASE a.ch_type");
            sql.Append("WHEN '1' THEN '优惠积分'");
            sql.Append("WHEN '2' THEN '充值付款积分'");
            sql.Append("WHEN '4' THEN '兑换礼品'");
            sql.Append("WHEN '5' THEN '手工充积分'");
            sql.Append("WHEN '6' THEN '手工减积分'");
            sql.Append("WHEN '8' THEN '积分转储值'");
            sql.Append("WHEN '9' THEN '升级扣积分'");
            sql.Append("END ) AS TypeName ,");
            sql.Append("a.num_point AS Point ,");
            sql.Append("a.dt_operdate AS Operdate");
            sql.Append("FROM t_hq_m_point a");
            sql.Append("LEFT JOIN dbo.t_hq_branch_info b ON a.ch_branchno = b.ch_branchno");
            sql.Append("WHERE( a.vch_memberno = @0 ) ) as a", MemberNo);
            sql.Append(") T ");

            return Scalar(sql);
        }

    }
} 
