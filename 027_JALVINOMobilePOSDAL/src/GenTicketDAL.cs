/*
 * Loads the headquarters vouchers that are currently valid for one branch, together with their
 * extra detail rows. GetAll selects active vouchers that are not closed and whose numbers appear
 * in cybr_u_gen_ticket_use for the branch. It then calls GetTicketAddtionAll once for the same
 * branch and gives each voucher the detail rows with the same Genticketno. Both methods log any
 * exception and return an empty list, so a failed query looks the same to callers as a branch with
 * no vouchers.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Model.ServiceModel;
using JALVINO.Tool.DB;
using EVMETOR.Core;
namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    ///总部抵用劵
    /// </summary>
    public class GenTicketDAL
    {

        private SqlHelper _helper;

        public GenTicketDAL()
        {
            // The field has no initializer, so this check always passes and every instance opens
            // its own helper on the configured connection string.
            if (this._helper == null)
                this._helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
        }

        //总部每天下传下去的总部抵用券
        public IList<GenTicketModel> GetAll(string branchNo)
        {
            try
            {
                // {1} is the current time, tested against dt_begin_valid, and {0} is today at
                // midnight, tested against dt_end_valid, so a voucher ending at 09:00 today is
                // still returned at 15:00.
                string sqlText = string.Format(@"SELECT  *
FROM    dbo.cybr_u_gen_ticket
WHERE   '{1}' >= dt_begin_valid
        AND '{0}' <= dt_end_valid
        AND ISNULL(ch_overflag, 'N') != 'Y'
		AND ch_state = 'Y'
        AND ch_genticketno IN ( SELECT DISTINCT
                                        ch_genticketno
                                FROM    dbo.cybr_u_gen_ticket_use
                                WHERE   ch_branchno = @ch_branchno )"
                                    , DateTime.Now.ToString("yyyy-MM-dd 00:00:00")
                                    , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                IList<GenTicketModel> ls = _helper.FillTable(sqlText, new SqlParameter[] { new SqlParameter("@ch_branchno", branchNo ?? string.Empty) }).ToList<GenTicketModel>();

                // Details are fetched once for the whole branch and matched in memory below,
                // rather than queried per voucher.
                var ds = this.GetTicketAddtionAll(branchNo);

                foreach (var item in ls)
                {
                    // PrefixCode is never left null or padded: a blank value becomes an empty
                    // string and anything else is trimmed.
                    if (string.IsNullOrWhiteSpace(item.PrefixCode))
                    {
                        item.PrefixCode = "";
                    }
                    else
                    {
                        item.PrefixCode = item.PrefixCode.Trim();
                    }
                    if (ds != null && ds.Count > 0)
                    { 
                        item.Details = ds.Where(p => p.Genticketno.Equals(item.Genticketno)).ToList();
                    }
                }

                return ls;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
                return new List<GenTicketModel> { };
            }
        }


        //下传箱包总部抵用券单
        public IList<GenTicketAddtionModel> GetTicketAddtionAll(string branchNo)
        {
            // Uses the same validity window as GetAll with the placeholders in the opposite order,
            // but has no ch_overflag test.
            try
            {

                //所有抵用券
                string sqlText = string.Format(@"SELECT  *
FROM    cybr_u_gen_ticketAddtion
WHERE   '{0}' >= dt_begin_valid
        AND '{1}' <= dt_end_valid
        AND ch_state = 'Y'
        AND ch_genticketno IN ( SELECT DISTINCT
                                        ch_genticketno
                                FROM    cybr_u_gen_ticket_use
                                WHERE   ch_branchno = @ch_branchno )"
                                      , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                                          , DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));

                IList<GenTicketAddtionModel> ls = _helper.FillTable(sqlText, new SqlParameter[] { new SqlParameter("@ch_branchno", branchNo ?? string.Empty) }).ToList<GenTicketAddtionModel>();

                return ls;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
                return new List<GenTicketAddtionModel> { };
            }
        }

    }
}
