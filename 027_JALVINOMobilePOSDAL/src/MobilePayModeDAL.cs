/*
 * Keeps the mobile POS copy of payment modes, cybr_bt_mobilePos_paymode, in step with
 * cybr_bt_paymode and lets callers switch single modes on or off. Each call to GetMobilePosPayMode
 * first runs TranfserPayModeData. That method records the enabled modes, rebuilds the table inside
 * one SQL transaction and re-enables those modes; only then are the rows selected with aliased
 * column names. Reading the list therefore always rewrites the table.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Models;
using JALVINO.Tool.DB;
using System.Data;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.DAL
{
   public class MobilePayModeDAL
    {
        private SqlHelper _helper;

        public MobilePayModeDAL()
        {
            if (this._helper == null)
            {
                // The field has no initializer, so the helper is always created here.
                this._helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }
        /// <summary>
        /// 取得pos当前的付款方式基础资料数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetMobilePosPayMode()
        {
            TranfserPayModeData();
            // ValidflagPos is '1' only when ch_validflag_pos is 'Y', so NULL and any other value
            // give '0'; the listed mode numbers are never returned.
            string sql = string.Format("select " +
            "[ch_paymodeno] AS Paymodeno,[vch_paymode] AS Paymode,[ch_type] AS Type,[num_rate] AS Rate,[ch_shortcut] AS Shortcut,[num_maxface] AS Maxface," +
            "[ch_pointflag] AS Pointflag,[ch_check] AS bCheck,[ch_ticketno] AS Ticketno,[ch_validflag] AS Validflag,[ch_hang] AS Hang,[ch_member] AS Member," +
            "[ch_bus] AS Bus,[ch_incomeflag] AS Incomeflag,[ch_ctrl] AS Ctrl,[ch_free] AS Free,[ch_receivedflag] AS Receivedflag,case when isnull(ch_validflag_pos,'N') = 'Y' then '1' else '0' end AS ValidflagPos " +
            "From " +
            "cybr_bt_mobilePos_paymode where ch_paymodeno not in('01','Z1','89','90','91','ZZ','YY','UF','Z4','XX')");

            return _helper.FillTable(sql);
        }

        /// <summary>
        /// 修改pos支付方式的启用状态
        /// </summary>
        /// <param name="payNo"></param>
        /// <param name="IsDo"></param>
        public bool UpdateMobilePosPayModeSate(string payNo, string IsDo)
        {
            try
            {
                // Both flags get the same value; the column is trimmed but payNo is not. No
                // matching row still returns true, and any exception returns false.
                _helper.Excute("update cybr_bt_mobilePos_paymode set ch_validflag_pos=@IsDo,ch_validflag=@IsDo where LTrim(RTrim(ch_paymodeno))=@payNo",
                    new SqlParameter[] { new SqlParameter("@IsDo", IsDo ?? string.Empty), new SqlParameter("@payNo", payNo ?? string.Empty) });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// The enabled set is captured twice: in db before the batch, and in #enabledPayMode inside
        /// it. The batch sets xact_abort, so any runtime error rolls the whole transaction back,
        /// and tablockx with holdlock locks the table until commit. Because the table has just been
        /// emptied, the NOT EXISTS subquery finds nothing and every cybr_bt_paymode row is copied.
        /// </summary>
        private void TranfserPayModeData()
        {
            //转存所有开启的支付方式
            DataTable db = _helper.FillTable(@"select * from cybr_bt_mobilePos_paymode where LTrim(RTrim(ch_validflag_pos))='Y' and LTrim(RTrim(ch_validflag))='Y'");

            //删除所有支付方式数据，从支付方式表重新导入数据，并恢复开启状态（同一事务内完成）
            string sql = string.Format(@"set xact_abort on;
                                       begin tran;
                                       select ch_paymodeno into #enabledPayMode from cybr_bt_mobilePos_paymode with (tablockx, holdlock) where LTrim(RTrim(ch_validflag_pos))='Y' and LTrim(RTrim(ch_validflag))='Y';
                                       delete from cybr_bt_mobilePos_paymode;
                                       insert into cybr_bt_mobilePos_paymode(ch_paymodeno,vch_paymode, ch_type, num_rate,ch_shortcut,num_maxface,ch_pointflag,ch_check,ch_ticketno,ch_validflag,
                                       ch_hang,ch_member,ch_bus,ch_incomeflag ,ch_ctrl,ch_free , ch_receivedflag ,ch_validflag_pos)
                                       select ch_paymodeno,vch_paymode, ch_type, num_rate, ch_shortcut,num_maxface,ch_pointflag,ch_check,ch_ticketno,ch_validflag,
                                       ch_hang,ch_member,ch_bus,ch_incomeflag ,ch_ctrl,ch_free ,ch_receivedflag ,ch_validflag_pos From cybr_bt_paymode as a 
                                       where not exists(select ch_paymodeno From cybr_bt_mobilePos_paymode where LTrim(RTrim(ch_paymodeno))=LTrim(RTrim(a.ch_paymodeno)) and LTrim(RTrim(a.ch_validflag))='Y' or LTrim(RTrim(ch_paymodeno)) in('WP','DZ','UU'));
                                       update cybr_bt_mobilePos_paymode set ch_validflag_pos='Y',ch_validflag='Y' where LTrim(RTrim(ch_paymodeno)) in(select LTrim(RTrim(ch_paymodeno)) from #enabledPayMode);
                                       drop table #enabledPayMode;
                                       commit tran;");
            _helper.Excute(sql);

            //初始化pos上可以使用的支付方式
            foreach (DataRow dr in db.Rows)
            {
                // Re-applies the enabled flags captured before the batch; the bool result is
                // ignored, so a failed update goes unreported.
                UpdateMobilePosPayModeSate(dr["ch_paymodeno"].ToString().Trim(), "Y");
            }
        }

    }
}
