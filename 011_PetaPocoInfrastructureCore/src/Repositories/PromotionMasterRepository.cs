/*
 * Returns the header of each active gift sheet and promotion sheet for a shop as PromotionMaster
 * rows, one row per sheet and branch. The first select maps gift sheets into a common shape with
 * fixed values: NumAmt '0', PrompotionType '1' and State 'Y'. The second select maps promotion
 * masters with PrompotionType '2'. UNION ALL joins the two by column position, so both must keep
 * the same column order.
 */
namespace PetaPoco.Infrastructure.Core.Repositories
{
    using System.Collections.Generic;
    using System.Linq;

    using PetaPoco.Framework.Data.PetaPoco;
    using PetaPoco.Infrastructure.Core.Models;

    public class PromotionMasterRepository : SingleRepository<PromotionMaster>
    {
        /// <summary>
        /// The branch filter is appended to each select separately, once before "union all" and
        /// once after, so both halves are limited. A null or empty branchs returns all branches.
        /// </summary>
        public List<PromotionMaster> GetPromotionMaster(string shopId, string branchs)
        {
            // For gift sheets, a single operator and date fill both the auditor and the operator
            // columns, and ch_state, which must be 'N' here, is reported as StopFlag.
            var sql = Sql.Builder.Append("select ")
                .Append("@0 as ShopId, ", shopId)
                .Append("b.ch_branchno as BranchNo,convert(varchar,a.int_flowID) as SheetNo,a.ch_dishno as ItemNo, ")
                .Append("a.vch_spec as ItemSpec,'0' as NumAmt,'1' as PrompotionType,a.dt_begin as DBegin, ")
                .Append("a.dt_end as DEnd,a.dt_begintime as SBegin,a.dt_endtime as SEnd, ")
                .Append("'Y' as State,a.vch_operid as Auditor,a.dt_operdate as AuditDate,a.vch_operid as OperatorId, ")
                .Append("a.dt_operdate as OperateDate,a.ch_state as StopFlag,b.ch_trans as Trans, ")
                .Append("a.ch_sun as Sun,a.ch_mon as Mon,a.ch_tues as Tue,a.ch_wed as Wed, ")
                .Append("a.ch_thurs as Thu,a.ch_friday as Fri,a.ch_sat as Sat ")
                .Append("from cyhq_bt_dish_present as a ")
                .Append("left join cyhq_bt_dish_present_branch as b on a.int_flowid = b.int_flowid ")
                .Append("where a.ch_state='N' ");
            if (!string.IsNullOrEmpty(branchs))
            {
                sql = sql.Append("and b.ch_branchno in (@0)", SplitBranchs(branchs));
            }
            // Promotion masters are included only when approved (ch_state 'Y') and not stopped
            // (ch_stop 'N').
            sql = sql.Append("union all ")
                .Append("select ")
                .Append("@0 as ShopId, ", shopId)
                .Append("b.ch_branchno as BranchNo,a.ch_sheetno as SheetNo,a.ch_dishno as ItemNo, ")
                .Append("a.vch_spec as ItemSpec,a.num_amt as NumAmt,'2' as PrompotionType,a.dt_begin as DBegin, ")
                .Append("a.dt_end as DEnd,a.dt_begintime as SBegin,a.dt_endtime as SEnd, ")
                .Append("a.ch_state as State,a.vch_audit as Auditor,a.dt_operdate as AuditDate,a.vch_operid as OperatorId, ")
                .Append("a.dt_operdate as OperateDate,a.ch_stop as StopFlag,a.ch_trans as Trans, ")
                .Append("a.ch_sun as Sun,a.ch_mon as Mon,a.ch_tues as Tue,a.ch_wed as Wed, ")
                .Append("a.ch_thurs as Thu,a.ch_friday as Fri,a.ch_sat as Sat ")
                .Append("from t_bt_dish_promotion_master as a ")
                .Append("left join t_bt_dish_promotion_branch as b on a.ch_sheetno = b.ch_sheetno ")
                .Append("where a.ch_state='Y' and a.ch_stop='N' ");
            if (!string.IsNullOrEmpty(branchs))
            {
                sql = sql.Append("and b.ch_branchno in (@0)", SplitBranchs(branchs));
            }
            return Query(sql).ToList();
        }

        /// <summary>
        /// Splits on commas, trims each part, and removes one pair of surrounding single quotes
        /// with doubled quotes collapsed.
        /// </summary>
        private static List<string> SplitBranchs(string branchs)
        {
            var list = new List<string>();
            foreach (var part in branchs.Split(','))
            {
                var item = part.Trim();
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                list.Add(item);
            }
            return list;
        }
    }
}
