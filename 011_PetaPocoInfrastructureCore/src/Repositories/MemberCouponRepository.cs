/*
 * Reads one member's coupons from two sources: amount-off tickets and dish-specific discount
 * tickets. UNION ALL combines them into one shape: number, title, date range text, date_c, usage
 * text, money, scope text and an isGeneral flag. One pair of methods covers coupons valid today
 * and the other pair covers coupons whose end date has passed. In each pair, one method returns a
 * page of rows numbered with ROW_NUMBER and the other returns the unpaged count, so a caller can
 * page from 1 up to that count. Only rows with ch_flag 'N' are included.
 */
namespace PetaPoco.Infrastructure.Core.Repositories
{
    using System.Collections.Generic;
    using System.Linq;

    using PetaPoco.Framework.Data.PetaPoco;
    using PetaPoco.Infrastructure.Core.Models;

    public class MemberCouponRepository : SingleRepository<MemberCoupon>
    {
        /// <summary>
        /// Returns rows startIndex through endIndex, both inclusive, of the currently valid
        /// coupons. Rows are numbered from 1 in ascending date_c, so coupons that end soonest come
        /// first; 1 and 10 give the first ten, and 11 and 20 give the next ten. The indexes are
        /// written into the SQL text, while MemberNo is bound as a parameter.
        /// </summary>
        public List<MemberCoupon> GetCouponLog(string MemberNo,int startIndex,int endIndex)
        {
            // A coupon is valid when today lies between its begin date and end date, inclusive.
            // CONVERT to VARCHAR(10) with style 120 keeps only yyyy-mm-dd, so the time of day is
            // ignored and the text compares in date order. date_c adds the day, hour and minute
            // differences from now to dt_end, each scaled to minutes. An end exactly one day away
            // gives 1440 + 1440 + 1440 = 4320. For dish tickets, a ch_type other than 0, 1 or 2
            // leaves useDes null, because the CASE has no ELSE.
            var sql = Sql.Builder.Append("SELECT * FROM ( ")
                .Append("SELECT ROW_NUMBER() OVER ( ")
                .Append("order by date_c ")
                .Append(")AS Row, T.* ")
                .Append("from ( ")
                .Append("select a.ch_ticketno as no,b.vch_ticketname as title,CONVERT(VARCHAR(10), a.dt_begin, 102)+'~' + CONVERT(VARCHAR(10), a.dt_end, 120) as date, ")
                .Append("CONVERT(INT,DATEDIFF(Day, getdate(), a.dt_end)*24*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Hour,getdate(), a.dt_end)*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Minute, getdate(), a.dt_end)) as date_c, ")
                .Append("'满'+ CONVERT(varchar(10),a.num_amt) + '减' + CONVERT(varchar(10),a.num_ticket) as useDes,a.num_ticket as money,'全场通用' as scopeInfo,'true' as isGeneral ")
                .Append("from t_m_member_ticket as a left join t_m_member_ticket_master as b ")
                .Append("on a.ch_ticketno = b.ch_ticketno where a.vch_memberno = @0 AND ch_flag = 'N' ", MemberNo)                
                .Append("AND CONVERT(VARCHAR(10), a.dt_begin, 120) <= CONVERT(VARCHAR(10), GETDATE(), 120) ")
		        .Append("AND CONVERT(VARCHAR(10), a.dt_end, 120) >= CONVERT(VARCHAR(10), GETDATE(), 120)")
                .Append("UNION ALL ")
                .Append("SELECT a.ch_ticketno as no,b.vch_ticketname as title,CONVERT(VARCHAR(10), a.dt_begin, 102)+'~' + CONVERT(VARCHAR(10), a.dt_end, 120) as date, ")
                .Append("CONVERT(INT,DATEDIFF(Day, getdate(), a.dt_end)*24*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Hour,getdate(), a.dt_end)*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Minute, getdate(), a.dt_end)) as date_c, ")
                .Append("(CASE b.ch_type ")
                .Append("WHEN '0' THEN b.vch_ticketname ")
                .Append("WHEN '1' THEN b.vch_ticketname ")
                .Append("WHEN '2' THEN b.vch_ticketname + ',折让:' + CONVERT(VARCHAR(10),b.num_amount) + '元' ")
                .Append("END ) AS useDes,b.num_amount as money,'按指定商品使用' as scopeInfo,'false' as isGeneral ")
                .Append("FROM t_m_member_dishfav_detail as a left join cybr_bt_dishfav_master as b ")
                .Append("on a.ch_ticketno = b.ch_ticketno ")
                .Append("where a.vch_memberno = @0 AND ch_flag = 'N' ", MemberNo)
                .Append("AND CONVERT(VARCHAR(10), a.dt_begin, 120) <= CONVERT(VARCHAR(10), GETDATE(), 120) ")
                .Append("AND CONVERT(VARCHAR(10), a.dt_end, 120) >= CONVERT(VARCHAR(10), GETDATE(), 120) ")
                .Append(") T ")
                .Append(") TT ")
                .Append("WHERE TT.Row between "+startIndex+" and "+endIndex+" ");
            return Query(sql).ToList();
        }

        /// <summary>
        /// Counts the same valid-today rows as GetCouponLog, without paging. COUNT(0) yields zero
        /// when the member has no matching coupon.
        /// </summary>
        public string GetRecordCount(string MemberNo)
        {
            // The inner select must keep the same sources and filters as GetCouponLog, or the
            // count and the page numbers will disagree.
            var sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ")
                .Append("select a.ch_ticketno as no,b.vch_ticketname as title,CONVERT(VARCHAR(10), a.dt_begin, 102)+'~' + CONVERT(VARCHAR(10), a.dt_end, 120) as date, ")
                .Append("CONVERT(INT,DATEDIFF(Day, getdate(), a.dt_end)*24*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Hour,getdate(), a.dt_end)*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Minute, getdate(), a.dt_end)) as date_c, ")
                .Append("'满'+ CONVERT(varchar(10),a.num_amt) + '减' + CONVERT(varchar(10),a.num_ticket) as useDes,a.num_ticket as money,'全场通用' as scopeInfo,'true' as isGeneral ")
                .Append("from t_m_member_ticket as a left join t_m_member_ticket_master as b ")
                .Append("on a.ch_ticketno = b.ch_ticketno where a.vch_memberno = @0 AND ch_flag = 'N' ", MemberNo)
                .Append("AND CONVERT(VARCHAR(10), a.dt_begin, 120) <= CONVERT(VARCHAR(10), GETDATE(), 120) ")
                .Append("AND CONVERT(VARCHAR(10), a.dt_end, 120) >= CONVERT(VARCHAR(10), GETDATE(), 120)")
                .Append("UNION ALL ")
                .Append("SELECT a.ch_ticketno as no,b.vch_ticketname as title,CONVERT(VARCHAR(10), a.dt_begin, 102)+'~' + CONVERT(VARCHAR(10), a.dt_end, 120) as date, ")
                .Append("CONVERT(INT,DATEDIFF(Day, getdate(), a.dt_end)*24*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Hour,getdate(), a.dt_end)*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Minute, getdate(), a.dt_end)) as date_c, ")
                .Append("(CASE b.ch_type ")
                .Append("WHEN '0' THEN b.vch_ticketname ")
                .Append("WHEN '1' THEN b.vch_ticketname ")
                .Append("WHEN '2' THEN b.vch_ticketname + ',折让:' + CONVERT(VARCHAR(10),b.num_amount) + '元' ")
                .Append("END ) AS useDes,b.num_amount as money,'按指定商品使用' as scopeInfo,'false' as isGeneral ")
                .Append("FROM t_m_member_dishfav_detail as a left join cybr_bt_dishfav_master as b ")
                .Append("on a.ch_ticketno = b.ch_ticketno ")
                .Append("where a.vch_memberno = @0 AND ch_flag = 'N' ", MemberNo)
                .Append("AND CONVERT(VARCHAR(10), a.dt_begin, 120) <= CONVERT(VARCHAR(10), GETDATE(), 120) ")
                .Append("AND CONVERT(VARCHAR(10), a.dt_end, 120) >= CONVERT(VARCHAR(10), GETDATE(), 120) ")
                .Append(") T ");
            return Scalar(sql);
        }

        /// <summary>
        /// Pages the coupons whose end date is before today, in the same row shape as GetCouponLog.
        /// date_c is negative for these coupons, and the descending order puts the most recently
        /// expired first. A coupon that ended one day ago gives -4320 and sorts ahead of one that
        /// ended two days ago, which gives -2880 - 2880 - 2880 = -8640.
        /// </summary>
        public List<MemberCoupon> GetCouponLog_Expired(string MemberNo, int startIndex, int endIndex)
        {
            // The comparison with today is strict, so a coupon whose end date is today is not
            // listed here; it still appears in GetCouponLog.
            var sql = Sql.Builder.Append("SELECT * FROM ( ")
                .Append("SELECT ROW_NUMBER() OVER ( ")
                .Append("order by date_c desc")
                .Append(")AS Row, T.* ")
                .Append("from ( ")
                .Append("select a.ch_ticketno as no,b.vch_ticketname as title,CONVERT(VARCHAR(10), a.dt_begin, 102)+'~' + CONVERT(VARCHAR(10), a.dt_end, 120) as date, ")
                .Append("CONVERT(INT,DATEDIFF(Day, getdate(), a.dt_end)*24*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Hour,getdate(), a.dt_end)*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Minute, getdate(), a.dt_end)) as date_c, ")
                .Append("'满'+ CONVERT(varchar(10),a.num_amt) + '减' + CONVERT(varchar(10),a.num_ticket) as useDes,a.num_ticket as money,'全场通用' as scopeInfo,'true' as isGeneral ")
                .Append("from t_m_member_ticket as a left join t_m_member_ticket_master as b ")
                .Append("on a.ch_ticketno = b.ch_ticketno where a.vch_memberno = @0 AND ch_flag = 'N' ", MemberNo)
                .Append("AND CONVERT(VARCHAR(10), GETDATE(), 120) > CONVERT(VARCHAR(10), a.dt_begin, 120) ")
		        .Append("AND CONVERT(VARCHAR(10), GETDATE(), 120) > CONVERT(VARCHAR(10), a.dt_end, 120) ")
                .Append("UNION ALL ")
                .Append("SELECT a.ch_ticketno as no,b.vch_ticketname as title,CONVERT(VARCHAR(10), a.dt_begin, 102)+'~' + CONVERT(VARCHAR(10), a.dt_end, 120) as date, ")
                .Append("CONVERT(INT,DATEDIFF(Day, getdate(), a.dt_end)*24*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Hour,getdate(), a.dt_end)*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Minute, getdate(), a.dt_end)) as date_c, ")
                .Append("(CASE b.ch_type ")
                .Append("WHEN '0' THEN b.vch_ticketname ")
                .Append("WHEN '1' THEN b.vch_ticketname ")
                .Append("WHEN '2' THEN b.vch_ticketname + ',折让:' + CONVERT(VARCHAR(10),b.num_amount) + '元' ")
                .Append("END ) AS useDes,b.num_amount as money,'按指定商品使用' as scopeInfo,'false' as isGeneral ")
                .Append("FROM t_m_member_dishfav_detail as a left join cybr_bt_dishfav_master as b ")
                .Append("on a.ch_ticketno = b.ch_ticketno ")
                .Append("where a.vch_memberno = @0 AND ch_flag = 'N' ", MemberNo)
                .Append("AND CONVERT(VARCHAR(10), GETDATE(), 120) > CONVERT(VARCHAR(10), a.dt_end, 120) ")
                .Append("AND CONVERT(VARCHAR(10), GETDATE(), 120) > CONVERT(VARCHAR(10), a.dt_end, 120) ")
                .Append(") T ")
                .Append(") TT ")
                .Append("WHERE TT.Row between " + startIndex + " and " + endIndex + " ");
            return Query(sql).ToList();
        }


        /// <summary>
        /// Counts the expired rows of both sources without paging, for use with the pages from
        /// GetCouponLog_Expired.
        /// </summary>
        public string GetRecordCount_Expired(string MemberNo)
        {
            var sql = Sql.Builder.Append("SELECT COUNT(0) FROM ( ")
                .Append("select a.ch_ticketno as no,b.vch_ticketname as title,CONVERT(VARCHAR(10), a.dt_begin, 102)+'~' + CONVERT(VARCHAR(10), a.dt_end, 120) as date, ")
                .Append("CONVERT(INT,DATEDIFF(Day, getdate(), a.dt_end)*24*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Hour,getdate(), a.dt_end)*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Minute, getdate(), a.dt_end)) as date_c, ")
                .Append("'满'+ CONVERT(varchar(10),a.num_amt) + '减' + CONVERT(varchar(10),a.num_ticket) as useDes,a.num_ticket as money,'全场通用' as scopeInfo,'true' as isGeneral ")
                .Append("from t_m_member_ticket as a left join t_m_member_ticket_master as b ")
                .Append("on a.ch_ticketno = b.ch_ticketno where a.vch_memberno = @0 AND ch_flag = 'N' ", MemberNo)
                .Append("AND CONVERT(VARCHAR(10), GETDATE(), 120) > CONVERT(VARCHAR(10), a.dt_end, 120) ")
                .Append("AND CONVERT(VARCHAR(10), GETDATE(), 120) > CONVERT(VARCHAR(10), a.dt_end, 120)")
                .Append("UNION ALL ")
                .Append("SELECT a.ch_ticketno as no,b.vch_ticketname as title,CONVERT(VARCHAR(10), a.dt_begin, 102)+'~' + CONVERT(VARCHAR(10), a.dt_end, 120) as date, ")
                .Append("CONVERT(INT,DATEDIFF(Day, getdate(), a.dt_end)*24*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Hour,getdate(), a.dt_end)*60)+ ")
                .Append("CONVERT(INT,DATEDIFF(Minute, getdate(), a.dt_end)) as date_c, ")
                .Append("(CASE b.ch_type ")
                .Append("WHEN '0' THEN b.vch_ticketname ")
                .Append("WHEN '1' THEN b.vch_ticketname ")
                .Append("WHEN '2' THEN b.vch_ticketname + ',折让:' + CONVERT(VARCHAR(10),b.num_amount) + '元' ")
                .Append("END ) AS useDes,b.num_amount as money,'按指定商品使用' as scopeInfo,'false' as isGeneral ")
                .Append("FROM t_m_member_dishfav_detail as a left join cybr_bt_dishfav_master as b ")
                .Append("on a.ch_ticketno = b.ch_ticketno ")
                .Append("where a.vch_memberno = @0 AND ch_flag = 'N' ", MemberNo)
                .Append("AND CONVERT(VARCHAR(10), GETDATE(), 120) > CONVERT(VARCHAR(10), a.dt_end, 120) ")
                .Append("AND CONVERT(VARCHAR(10), GETDATE(), 120) > CONVERT(VARCHAR(10), a.dt_end, 120) ")
                .Append(") T ");
            // UNION ALL keeps duplicate rows, so a coupon present in both sources is counted once
            // for each.
            return Scalar(sql);
        }
    }
}
