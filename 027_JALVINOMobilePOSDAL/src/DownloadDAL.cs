/*
 * Serves the download side of a mobile point-of-sale service: each public method reads one kind of
 * master data or setting from the POS SQL Server database and returns it as the string built by a
 * Response<T> wrapper, or a failure string with the full exception text. All queries go through
 * one SqlHelper built from MobilePosConfig.Current.ConnectionString, and named settings are read
 * through a MobileDeviceDAL held by the instance. Branch-scoped queries take the branch number
 * from MobilePosConfig.Current.SetupBranchNo. Several lists are emptied when ServerApi.IsDemo() is
 * true, and the dish list is also capped per device through a counter in
 * CommanFun.HashDemoDishGets, the only state shared between calls. SuitDetail returns rows in
 * batches keyed by flow id, so a caller repeats it with the largest id received.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using JALVINO.MobilePOS.Common;
using JALVINO.Tool.DB;
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.Tool.Common;
using System.Linq;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    /// Every public method catches all exceptions itself and returns a string in both cases, so
    /// callers never see an exception from this class. The request argument is read only where a
    /// method needs the device id, the Is_Distributed flag or the request payload.
    /// </summary>
    public class DownloadDAL
    {
        /// <summary>
        /// Query helper for the POS database. It is set once in the constructor and used by every
        /// query in this class.
        /// </summary>
        private SqlHelper _helper;
        /// <summary>
        /// Source of named system settings (GetSystemSetting, GetSystemSettingCybr,
        /// GetSysParmsValue). It is created along with each DownloadDAL instance.
        /// </summary>
        private MobileDeviceDAL _mobileDeviceDAL = new MobileDeviceDAL();

        public DownloadDAL()
        {
            // The field has no initializer, so this check is always true here and every
            // DownloadDAL builds its own SqlHelper from the configured connection string.
            if (_helper == null)
            {
                //变量默认为POS的查询数据库
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        /// <summary>
        /// Wraps a value as a named SQL parameter, sending an empty string in place of null. For
        /// example, an unset branch number is compared as '' in the query instead of the parameter
        /// going out with no value.
        /// </summary>
        private static SqlParameter CreateParameter(string name, object value)
        {
            return new SqlParameter(name, value ?? string.Empty);
        }


        /// <summary>
        /// 下传支付方式
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadPayModes<T>(T request) where T : Request<DefaultRequest>
        {
            // Each download method has the same shape: build a typed Response, fill it inside try,
            // and on any exception return ToFailed. The caller always gets a string, whether the
            // call succeeds or fails.
            var response = new Response<List<Cybr_bt_paymode>>();
            try
            {
                //ch_validflag_pos 移动POS是否启用
                //ch_paymodeno = 'YY' 优免也下传
                string sql = string.Format(@"SELECT ch_paymodeno,	-- 编码
                  vch_paymode,		-- 名称
                  case when ch_paymodeno = 'YY' then '5' else ch_type end as ch_type,			-- 类型：现金	1/会员支付	2/第三方支付	3/代金劵	4/折让	5/其他	6/
                  num_rate,			-- 汇率
                  ch_shortcut,		-- 快捷健
                  'N' as ch_ctr,			-- 启用组合键(Y/N)
                  ch_ctrl,			-- 是否授权控制(Y/N)
                  num_maxface,		-- 最大找零面额
                  ch_pointflag,		-- 是否参与积分(Y/N)
                  ch_check,			-- 代金券是否校验(Y/N)
                  ch_ticketno,		-- 票券类型
                  ch_validflag,		-- 前台是否启用(Y/N)
                  ch_bus,			-- 供应商结算(Y/N)
                  ch_hang,			-- 挂账结算(Y/N)
                  ch_member,			-- 会员充值(Y/N)
                  ch_incomeflag ch_payee,			-- 是否实收(Y/N)
                  ch_free,			-- 是否全部折让(Y/N)
                  ch_receivedflag	-- 是否餐厅收入(Y/N)
                FROM cybr_bt_mobilePos_paymode      
                WHERE  ch_paymodeno like '%' AND num_rate=1  
                and (( isnull(ch_validflag_pos,'N') = 'Y' and ch_type <> '5' ) or ch_paymodeno in( 'YY','XX' ) )   and ch_paymodeno <> 'KZ'
               

                 ");
                // Reads cybr_bt_mobilePos_paymode with a null parameter list. The 'YY' row is
                // reported with type '5' whatever type is stored, ch_ctr is always 'N', and
                // ch_incomeflag is returned under the name ch_payee. Rows must have num_rate 1. A
                // row then passes when its POS flag (NULL counts as 'N') is 'Y' and its type is
                // not '5', or when its code is 'YY' or 'XX'; code 'KZ' never passes. Example: a
                // row with ch_validflag_pos 'Y' and ch_type '5' is dropped unless its code is 'YY'
                // or 'XX'. The like '%' term only drops rows whose code is NULL.
                var dataList = _helper.FillTable(sql, null).ToList<Cybr_bt_paymode>();
                // The list is sent as is; an empty table gives a success response with no rows.
                return response.ToSuccess("下传支付方式成功", dataList);
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type, message and stack trace, so the
                // failure text returned carries the full detail.
                return response.ToFailed("下传支付方式列表失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载移动支付参数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadMoblePayments<T>(T request) where T : Request<DefaultRequest>
        {
            // Builds a fixed list of payment-channel entries from cybr_sys_parameter values and
            // paymode flags. The list is always returned complete; any value not found is sent as
            // an empty string.
            var response = new Response<List<MobilePayment>>();
            try
            {

                string softDogId = string.Empty;


                // Each query block below selects one row made only of scalar subqueries, so the
                // result always has exactly one row. A missing parameter gives NULL in its column,
                // which DataRow reads as DBNull and ToString turns into an empty string. isnull
                // only covers a row that exists with a NULL value. A parameter name stored twice
                // makes its subquery fail, and the catch then returns the failure response.
                string wxsql = @"select 
	                                                               (select  isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'wxpay_appid') as wxpay_appid,
	                                                               (select  isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'wxpay_mch_id') as wxpay_mch_id,
	                                                               (select  isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'wxpay_sub_mch_id')as wxpay_sub_mch_id,
	                                                               (select  isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'wxpay_key') as wxpay_key"; ;
                var wxpaydt = this._helper.FillTable(wxsql, null);
                string wxpay_appid = string.Empty;
                string wxpay_mch_id = string.Empty;
                string wxpay_sub_mch_id = string.Empty;
                string wxpay_key = string.Empty;

                // Always true for this one-row query. The guard only keeps the empty defaults if
                // the helper hands back an empty table.
                if (wxpaydt.Rows.Count > 0)
                {
                    wxpay_appid = wxpaydt.Rows[0]["wxpay_appid"].ToString();
                    wxpay_mch_id = wxpaydt.Rows[0]["wxpay_mch_id"].ToString();
                    wxpay_sub_mch_id = wxpaydt.Rows[0]["wxpay_sub_mch_id"].ToString();
                    wxpay_key = wxpaydt.Rows[0]["wxpay_key"].ToString();
                }

                // Only alipay_partner and alipay_md5key are read here. Both must be non-empty for
                // the ZFB channel to be enabled in the Enabled entry.
                string zfbsql = @"select 
                        (select  isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'alipay_partner') as alipay_partner,
	                                                           (select  isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'alipay_md5key') as alipay_md5key";

                var zfbdt = this._helper.FillTable(zfbsql, null);
                string alipay_partner = string.Empty;
                string alipay_md5key = string.Empty;
                if (zfbdt.Rows.Count > 0)
                {
                    alipay_partner = zfbdt.Rows[0]["alipay_partner"].ToString();
                    alipay_md5key = zfbdt.Rows[0]["alipay_md5key"].ToString();
                }

                // alipay_key and alipay_public_key are read from vch_file, not vch_value like the
                // other parameters. Both are split into 16-character pieces when the ZFB2 entry is
                // built.
                string alsql = @"select 
	                    (select isnull(vch_value,'')  FROM cybr_sys_parameter WHERE vch_parameter = 'alipay_appid') as  alipay_appid,
	                    (select isnull(vch_file,'')   FROM cybr_sys_parameter WHERE vch_parameter = 'alipay_key') as alipay_key,
	                    (select isnull(vch_file,'')   FROM cybr_sys_parameter WHERE vch_parameter = 'alipay_public_key') as alipay_public_key,
	                    (select isnull(vch_value,'')  FROM cybr_sys_parameter WHERE vch_parameter = 'alipay_store_id') as alipay_store_id";
                var aldt = this._helper.FillTable(alsql, null);
                string alipay_appid = string.Empty;
                string alipay_key = string.Empty;
                string alipay_public_key = string.Empty;
                string alipay_store_id = string.Empty;
                if (aldt.Rows.Count > 0)
                {
                    alipay_appid = aldt.Rows[0]["alipay_appid"].ToString();
                    alipay_key = aldt.Rows[0]["alipay_key"].ToString();
                    alipay_public_key = aldt.Rows[0]["alipay_public_key"].ToString();
                    alipay_store_id = aldt.Rows[0]["alipay_store_id"].ToString();
                }

                // The three iboxpay values alone decide P4 of the Enabled entry; there is no
                // paymode flag for this channel.
                string ibsql = @"select 
	                            (select isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'iboxpay_AppCode') as iboxpay_AppCode,
	                            (select isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'iboxpay_MchtNo') as  iboxpay_MchtNo,
	                            (select isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'iboxpay_md5key') as iboxpay_md5key";
                var ibdt = this._helper.FillTable(ibsql, null);
                string iboxpay_AppCode = string.Empty;
                string iboxpay_MchtNo = string.Empty;
                string iboxpay_md5key = string.Empty;
                if (ibdt.Rows.Count > 0)
                {
                    iboxpay_AppCode = ibdt.Rows[0]["iboxpay_AppCode"].ToString();
                    iboxpay_MchtNo = ibdt.Rows[0]["iboxpay_MchtNo"].ToString();
                    iboxpay_md5key = ibdt.Rows[0]["iboxpay_md5key"].ToString();
                }

                // sle_shopid and sle_vendorshopid feed only the DZDP entry and play no part in the
                // Enabled entry.
                string dzdpsql = @"	select 
	                            (select isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter = 'sle_shopid') as sle_shopid,
	                            (select isnull(vch_value,'') FROM cybr_sys_parameter WHERE vch_parameter ='sle_vendorshopid') as sle_vendorshopid ";

                var dzdpdt = _helper.FillTable(dzdpsql, null);
                string sle_shopid = string.Empty;
                string sle_vendorshopid = string.Empty;
                if (dzdpdt.Rows.Count > 0)
                {
                    sle_shopid = dzdpdt.Rows[0]["sle_shopid"].ToString();
                    sle_vendorshopid = dzdpdt.Rows[0]["sle_vendorshopid"].ToString();
                }
                // validflag_cash is the constant '0'. The other two flags read the 'UU' and 'WP'
                // rows of cybr_bt_paymode: '0' when ch_validflag is NULL or 'N', otherwise '1'. If
                // the paymode row is missing, the subquery gives NULL and the flag becomes an
                // empty string, not '0'. The Enabled entry then decides on the credentials alone.
                string enablelsql = @"	select 
	             '0' as validflag_cash,  --现金，固定不可用	
	            (SELECT  case WHEN isnull(ch_validflag,'N') = 'N' THEN '0' ELSE '1' end  FROM cybr_bt_paymode WHERE ch_paymodeno = 'UU') as validflag_zfb,	
	            (SELECT   case WHEN isnull(ch_validflag,'N') = 'N' THEN '0' ELSE '1' end  FROM cybr_bt_paymode WHERE ch_paymodeno = 'WP') as validflag_wxzf";

                var enabledt = this._helper.FillTable(enablelsql, null);
                string validflag_cash = string.Empty;
                string validflag_zfb = string.Empty;
                string validflag_wxzf = string.Empty;
                if (enabledt.Rows.Count > 0)
                {
                    validflag_cash = enabledt.Rows[0]["validflag_cash"].ToString();
                    validflag_zfb = enabledt.Rows[0]["validflag_zfb"].ToString();
                    validflag_wxzf = enabledt.Rows[0]["validflag_wxzf"].ToString();
                }

                string sisspay_id_hq = string.Empty;

                // Only a null result from ExcuteForSingle leaves sisspay_id_hq empty; any other
                // value is converted with ToString.
                string sql = string.Format(@"select vch_value FROM cybr_sys_parameter WHERE vch_parameter='sisspay_id_hq'");
                object val = _helper.ExcuteForSingle(sql);
                if (val != null)
                {
                    sisspay_id_hq = val.ToString();
                }
                #region POS参数需要有合利宝的信息
                string validflag_poshlb = "0";
                // validflag_poshlb becomes '1' when at least one of the mobile POS pay modes 'ZA',
                // 'ZW' or 'ZN' has ch_validflag 'Y'. When none does, or the table is empty or
                // null, it stays '0'.
                string sqlStr = @"SELECT 1 FROM cybr_bt_mobilePos_paymode WHERE (ch_paymodeno = 'ZA' or ch_paymodeno = 'ZW' or ch_paymodeno = 'ZN') and isnull(ch_validflag,'N') = 'Y'";
                DataTable dt1 = _helper.FillTable(sqlStr);
                if (dt1 != null && dt1.Rows.Count > 0)
                {
                    validflag_poshlb = "1";
                }

                #endregion

                // Each entry is identified by Code and carries up to nine positional string
                // values, P1 to P9. Positions an entry does not use are sent as empty strings, so
                // every entry has the same shape.
                List<MobilePayment> list = new List<MobilePayment>();
                // The Enabled entry sums up which channels can be used. P2 is '1' only if
                // alipay_partner and alipay_md5key are both non-empty and validflag_zfb is not
                // '0'. P3 needs all four wxpay values and validflag_wxzf not '0'. P4 needs all
                // three iboxpay values. The ?: applies to the whole || chain, so any one missing
                // value gives '0'. Example: partner and md5key set with validflag_zfb '1' give P2
                // '1'; the same with an empty md5key gives '0'.
                list.Add(new MobilePayment()
                {
                    Code = "Enabled",
                    P1 = validflag_cash,
                    P2 = string.IsNullOrEmpty(alipay_partner) || string.IsNullOrEmpty(alipay_md5key)
                || validflag_zfb == "0" ? "0" : "1",
                    P3 = string.IsNullOrEmpty(wxpay_appid) || string.IsNullOrEmpty(wxpay_key)
                || string.IsNullOrEmpty(wxpay_mch_id) || string.IsNullOrEmpty(wxpay_sub_mch_id) || validflag_wxzf == "0" ? "0" : "1",
                    P4 = string.IsNullOrEmpty(iboxpay_AppCode) || string.IsNullOrEmpty(iboxpay_MchtNo) || string.IsNullOrEmpty(iboxpay_md5key) ? "0" : "1",
                    P5 = validflag_poshlb,                        //是否启用合利宝
                    P6 = string.Empty,
                    P7 = string.Empty,
                    P8 = string.Empty,
                    P9 = string.Empty
                });
                // ZFB carries the version string, a fixed endpoint, and the partner and md5key as
                // read. It does not check them; usability is signalled only by the Enabled entry.
                list.Add(new MobilePayment()
                {
                    Code = "ZFB",
                    P1 = "1.0",
                    P2 = "pay.example:18911",
                    P3 = alipay_partner,
                    P4 = alipay_md5key,
                    P5 = string.Empty,
                    P6 = string.Empty,
                    P7 = string.Empty,
                    P8 = string.Empty,
                    P9 = string.Empty
                });

                // ZFB2 spreads each long key over two fields. The first 16 characters go in P4
                // (alipay_key) or P5 (alipay_public_key), and the rest in P7 or P8, so P4+P7 and
                // P5+P8 rebuild the full values. Example: a 40-character alipay_key puts
                // characters 0–15 in P4 and the remaining 24 in P7. A key of 16 or fewer
                // characters stays whole in P4, and P7 is empty.
                list.Add(new MobilePayment()
                {
                    Code = "ZFB2",
                    P1 = "2.0",
                    P2 = "pay.example:18911",
                    P3 = alipay_appid,
                    P4 = alipay_key.Length > 16 ? alipay_key.Substring(0, 16) : alipay_key,
                    P5 = alipay_public_key.Length > 16 ? alipay_public_key.Substring(0, 16) : alipay_public_key,
                    P6 = alipay_store_id,
                    P7 = alipay_key.Length > 16 ? alipay_key.Substring(16, alipay_key.Length - 16) : "",
                    P8 = alipay_public_key.Length > 16 ? alipay_public_key.Substring(16, alipay_public_key.Length - 16) : "",
                    P9 = ""
                });


                // The wxpay values go out in the order appid, mch_id, sub_mch_id, key, in P3 to
                // P6, unchanged and unchecked.
                list.Add(new MobilePayment()
                {
                    Code = "WXZF",
                    P1 = "1.0",
                    P2 = "pay.example:18916",
                    P3 = wxpay_appid,
                    P4 = wxpay_mch_id,
                    P5 = wxpay_sub_mch_id,
                    P6 = wxpay_key,
                    P7 = "",
                    P8 = "",
                    P9 = ""
                });

                // IBOX has no endpoint in P2; its three iboxpay values sit in P3 to P5.
                list.Add(new MobilePayment()
                {
                    Code = "IBOX",
                    P1 = "1.0",
                    P2 = "",
                    P3 = iboxpay_AppCode,
                    P4 = iboxpay_MchtNo,
                    P5 = iboxpay_md5key,
                    P6 = "",
                    P7 = "",
                    P8 = "",
                    P9 = ""
                });

                // DZDP sends the two sle_ values with its own fixed endpoint and version.
                list.Add(new MobilePayment()
                {
                    Code = "DZDP",
                    P1 = "1.0",
                    P2 = "pay.example:18711",
                    P3 = sle_shopid,
                    P4 = sle_vendorshopid,
                    P5 = "",
                    P6 = "",
                    P7 = "",
                    P8 = "",
                    P9 = ""
                });
                // SoftDogId carries the local softDogId in P1; every other position is empty.
                list.Add(new MobilePayment()
                {
                    Code = "SoftDogId",
                    P1 = softDogId,
                    P2 = "",
                    P3 = "",
                    P4 = "",
                    P5 = "",
                    P6 = "",
                    P7 = "",
                    P8 = "",
                    P9 = ""
                });

                //增加分支店号返回
                list.Add(new MobilePayment()
                {
                    Code = "BranchNo",
                    P1 = MobilePosConfig.Current.SetupBranchNo,
                    P2 = string.Empty,
                    P3 = string.Empty,
                    P4 = string.Empty,
                    P5 = string.Empty,
                    P6 = string.Empty,
                    P7 = string.Empty,
                    P8 = string.Empty,
                    P9 = string.Empty
                });

                // SISSPAY carries sisspay_id_hq in P3, which is empty when the parameter row is
                // missing or the helper returns null.
                list.Add(new MobilePayment()
                {
                    Code = "SISSPAY",
                    P1 = "1.0",
                    P2 = "payapi.example:18111",
                    P3 = sisspay_id_hq,
                    P4 = string.Empty,
                    P5 = string.Empty,
                    P6 = string.Empty,
                    P7 = string.Empty,
                    P8 = string.Empty,
                    P9 = string.Empty
                });

                // Entries are added in a fixed order: Enabled first, then the channel entries ZFB,
                // ZFB2, WXZF, IBOX and DZDP, then SoftDogId, BranchNo and SISSPAY.
                return response.ToSuccess("下载移动支付参数成功", list);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载移动支付参数失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载员工票券信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadCybrUGenTicket<T>(T request) where T : Request<DefaultRequest>
        {
            // Returns generated tickets that are currently valid and usable at this branch.
            var response = new Response<List<PayTicketQuery>>();
            try
            {
                // A ticket is returned when all of these hold: its validity has started
                // (dt_begin_valid at or before the current time), its end is not before today's
                // midnight, ch_overflag is not 'Y' (NULL counts as 'N'), ch_state is 'Y', and it
                // has at least one use record for this branch in cybr_u_gen_ticket_use. Comparing
                // the end against midnight keeps a ticket whose dt_end_valid is today at 00:00
                // valid for the whole day.
                var sql = @"SELECT  *
FROM    dbo.cybr_u_gen_ticket
WHERE   @now >= dt_begin_valid
        AND @today <= dt_end_valid
        AND ISNULL(ch_overflag, 'N') != 'Y'
		AND ch_state = 'Y'
        AND ch_genticketno IN ( SELECT DISTINCT
                                        ch_genticketno
                                FROM    dbo.cybr_u_gen_ticket_use
                                WHERE   ch_branchno = @branchNo )";


                // Both times are sent as formatted strings from the server clock, and SQL Server
                // converts them for the comparisons. @today is the current date with the time
                // forced to 00:00:00, and @now carries the time to the second.
                var dt = _helper.FillTable(sql, new SqlParameter[]
                {
                    CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo),
                    CreateParameter("@today", System.DateTime.Now.ToString("yyyy-MM-dd 00:00:00")),
                    CreateParameter("@now", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                });

                IList<PayTicketQuery> data = dt.ToList<PayTicketQuery>();

                return response.ToSuccess("下载票券信息成功", data);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载票券信息失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// Parses request.Data.Content as a decimal and returns it through GetBlotout. A
        /// non-numeric string makes Convert.ToDecimal throw, which becomes the failure response. A
        /// null Content converts to 0, which is returned as success.
        /// </summary>
        public string WipeZeroAmount<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<string>();
            try
            {
                decimal data = GetBlotout(Convert.ToDecimal(request.Data.Content));

                return response.ToSuccess("获取抹零成功", data);
            }
            catch (Exception ex)
            {
                return response.ToFailed("获取抹零失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns the amount it is given, so the value sent back equals the parsed input; for
        /// example, 123.45 comes back as 123.45.
        /// </summary>
        private decimal GetBlotout(decimal amount)
        {
            return amount;
        }

        /// <summary>
        /// 下传系统参数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadSystemParameter<T>(T request) where T : Request<DefaultRequest>
        {
            // Builds a flat list of sys_var_id/sys_var_value pairs. Some values are constants,
            // some come from MobileDeviceDAL settings with a default, and some are computed from
            // database rows. Every value is a string.
            var response = new Response<List<t_sys_system>>();
            try
            {
                var data = new List<t_sys_system>();
                // The database entry is a fixed name; it is not taken from the connection string.
                data.Add(new t_sys_system
                {
                    sys_var_id = "database",
                    sys_var_value = "isscyms3",
                });

                //话务名称
                string callalias = _mobileDeviceDAL.GetSystemSettingCybr<string>("callalias", string.Empty);
                // A null callalias result is sent as an empty string, so the entry always has a
                // value.
                data.Add(new t_sys_system
                {
                    sys_var_id = "callalias",
                    sys_var_value = callalias == null ? string.Empty : callalias
                });
                //落地名称（小票标题不参与打印）
                string hungalias = _mobileDeviceDAL.GetSystemSettingCybr<string>("hungalias", string.Empty);
                // hungalias gets the same null-to-empty mapping as callalias.
                data.Add(new t_sys_system
                {
                    sys_var_id = "hungalias",
                    sys_var_value = hungalias == null ? string.Empty : hungalias
                });
                //是否启用设备切换台下菜
                data.Add(new t_sys_system
                {
                    sys_var_id = "ipad_chafing_dish",
                    sys_var_value = "0",
                });
                //开台是否输入人数
                string evaluate = _mobileDeviceDAL.GetSystemSetting<string>("ipad_evaluate", string.Empty);
                // An empty or missing ipad_evaluate setting is sent as '0', so the client always
                // gets a digit.
                if (string.IsNullOrEmpty(evaluate))
                {
                    evaluate = "0";
                }
                data.Add(new t_sys_system
                {
                    sys_var_id = "ipad_evaluate",
                    sys_var_value = evaluate,
                });
                //开台后是否直接跳到订单页面
                string ipad_order_and_pay = "0";
                //是否直接跳到点菜页面
                string order_firston_str = "0";
                // ipad_order_and_pay and ipad_order_firston are always sent as '0'; neither is
                // read from settings.
                data.Add(new t_sys_system
                {
                    sys_var_id = "ipad_order_and_pay",
                    sys_var_value = ipad_order_and_pay,
                });
                data.Add(new t_sys_system
                {
                    sys_var_id = "ipad_order_firston",
                    sys_var_value = order_firston_str,
                });

                // '00' is the value passed as the default when ipad_order_multspec is not
                // configured.
                string soldOutType = _mobileDeviceDAL.GetSystemSetting<string>("ipad_order_multspec", "00");
                data.Add(new t_sys_system
                {
                    sys_var_id = "ipad_order_multspec",
                    sys_var_value = soldOutType,
                });

                // MemberFlag inverts the request's Is_Distributed. '0' or '1' give '0', and any
                // other value, including null or empty, gives '1'. Example: Is_Distributed '2'
                // sends MemberFlag '1'.
                string isDistributed = request.Is_Distributed == "0" || request.Is_Distributed == "1" ? "0" : "1";

                data.Add(new t_sys_system
                {
                    sys_var_id = "MemberFlag",
                    sys_var_value = isDistributed,
                });

                // The setting value goes out unchanged as enableInputCardNo, with '1' passed as
                // the default.
                string CheckCeaning = _mobileDeviceDAL.GetSystemSetting<string>("enable_input_cardno", "1");
                data.Add(new t_sys_system
                {
                    sys_var_id = "enableInputCardNo",
                    sys_var_value = CheckCeaning
                });

                //-------------------------------------------POS参数--------------------------------------------
                string cardnoScanType = _mobileDeviceDAL.GetSystemSetting<string>("cardno_scan_type", "0");
                // cardno_scan_type goes out unchanged under a different id, with '0' passed as the
                // default.
                data.Add(new t_sys_system
                {
                    sys_var_id = "ScanFromWxMember",    //会员编号扫描获取的类型：0--微信二维码扫描 1--ipad相机扫描
                    sys_var_value = cardnoScanType
                });



                //-------------------------------------------POS参数--------------------------------------------

                //13.开台快捷号（dt_bienature = mob_fixed_quicknum）
                string mob_fixed_quicknum = "0";
                // mbl_fixed_quicknum is '1' only when sys_MustCheckPh holds 'true' in any letter
                // case, with surrounding spaces ignored. A missing row, an empty value or any
                // other text leaves '0'. Example: ' True ' gives '1', and 'yes' gives '0'.
                object obj = _helper.ExcuteForSingle("select top 1 vch_value From cybr_sys_parameter where vch_parameter='sys_MustCheckPh'");
                if (obj != null && !string.IsNullOrEmpty(obj.ToString()) && obj.ToString().Trim().ToUpper().Equals("TRUE"))
                {
                    mob_fixed_quicknum = "1";
                }
                data.Add(new t_sys_system
                {
                    sys_var_id = "mbl_fixed_quicknum",
                    sys_var_value = mob_fixed_quicknum
                });
                //8.单位名称（公司名称）
                string company = "名称";
                // Branch info is matched on the trimmed branch number, so a padded ch_branchno
                // still matches.
                DataTable dt = this._helper.FillTable(@"select vch_company,vch_address,vch_tel from t_hq_branch_info where LTrim(RTrim(ch_branchno)) = @branchNo", new SqlParameter[] { CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo) });
                Cybr_sys_company cybr_sys_company = null;
                // If several rows match, each pass replaces cybr_sys_company, so the last row
                // wins. With no rows it stays null and the placeholder company name is kept.
                foreach (DataRow dr in dt.Rows)
                {
                    cybr_sys_company = new Cybr_sys_company();
                    // DataRow indexers return DBNull for NULL columns, never null. These checks
                    // therefore always pass, and a NULL column becomes an empty string through
                    // DBNull.ToString().
                    if (dr["vch_company"] != null)
                    {
                        cybr_sys_company.vch_company = dr["vch_company"].ToString();
                    }
                    if (dr["vch_address"] != null)
                    {
                        cybr_sys_company.vch_address =dr["vch_address"].ToString();
                    }
                    if (dr["vch_tel"] != null)
                    {
                        cybr_sys_company.vch_tel = dr["vch_tel"].ToString();
                    }

                }
                // vch_company is filled from the row, so a matching row with a NULL company sends
                // an empty CompanyName. Only a missing row, or a null property, leaves the
                // placeholder.
                if (cybr_sys_company != null)
                {
                    string companyName = cybr_sys_company.vch_company;
                    if (companyName == null)
                    {
                        companyName = "名称";
                    }
                    company = companyName;
                }
                data.Add(new t_sys_system
                {
                    sys_var_id = "CompanyName",
                    sys_var_value = company
                });


                // mobile_wxbill_cancel is always sent as 'Y'; no setting is read for it.
                data.Add(new t_sys_system
                {
                    sys_var_id = "mobile_wxbill_cancel",
                    sys_var_value = "Y"
                });

                //9.是否打印套菜明细
                string suitFoodFormat = _mobileDeviceDAL.GetSystemSettingCybr<string>("sys_SuitFoodFormat", "0");
                // The mapping is inverted: sys_SuitFoodFormat '1' sends mbl_print_suitdetail '0'.
                // Any other value, including the default '0', sends '1'.
                data.Add(new t_sys_system
                {
                    sys_var_id = "mbl_print_suitdetail",
                    sys_var_value = (suitFoodFormat != "1") ? "1" : "0"
                });
                //打印:是否启动打印总计
                string printTotaling = _mobileDeviceDAL.GetSystemSettingCybr<string>("sys_PrintTotal", "1");
                // sys_PrintTotal is reduced to '1' or '0'. Blank or whitespace gives '0'.
                // Otherwise it gives '1' when the IsTrue() extension accepts the value or it
                // equals 'true' ignoring case, and '0' for anything else.
                if (!string.IsNullOrWhiteSpace(printTotaling))
                {
                    if (printTotaling.IsTrue() || printTotaling.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                        printTotaling = "1";
                    else
                        printTotaling = "0";
                }
                else
                {
                    printTotaling = "0";
                }
                data.Add(new t_sys_system
                {
                    sys_var_id = "mbl_orderdish_print",
                    sys_var_value = printTotaling
                });
                //10.是否启用 原因改变 1启用
                bool other_cause_flag = this._mobileDeviceDAL.GetSysParmsValue("sys_EnableOtherOperatorReason");
                // other_cause_flag is sent as '1' when sys_EnableOtherOperatorReason reads true,
                // else '0'. The same variable is reused below for each reason parameter.
                data.Add(new t_sys_system
                {
                    sys_var_id = "other_cause_flag",
                    sys_var_value = !other_cause_flag ? "0" : "1"
                });

                //11.原因
                string other_cause = "";
                // other_cause is an eight-character string of '1' and '0', one position per
                // parameter, in this fixed order: Gift, Discount, ReturnDish, ReturnOrder,
                // FreeOrder, EscapeOrder, PreSellout, OnlineOrderCancel. The expression (!flag) ==
                // false equals flag, so a set parameter writes '1'. Example: only the Gift and
                // Discount reasons set gives '11000000'. Changing the order changes what each
                // position means.
                other_cause_flag = this._mobileDeviceDAL.GetSysParmsValue("sys_GiftOperatorReason");
                other_cause += (!other_cause_flag) == false ? "1" : "0";
                other_cause_flag = this._mobileDeviceDAL.GetSysParmsValue("sys_DiscountOperatorReason");
                other_cause += (!other_cause_flag) == false ? "1" : "0";
                other_cause_flag = this._mobileDeviceDAL.GetSysParmsValue("sys_ReturnDishOperatorReason");
                other_cause += (!other_cause_flag) == false ? "1" : "0";
                other_cause_flag = this._mobileDeviceDAL.GetSysParmsValue("sys_ReturnOrderOperatorReason");
                other_cause += (!other_cause_flag) == false ? "1" : "0";
                other_cause_flag = this._mobileDeviceDAL.GetSysParmsValue("sys_FreeOrderOperatorReason");
                other_cause += (!other_cause_flag) == false ? "1" : "0";
                other_cause_flag = this._mobileDeviceDAL.GetSysParmsValue("sys_EscapeOrderOperatorReason");
                other_cause += (!other_cause_flag) == false ? "1" : "0";
                other_cause_flag = this._mobileDeviceDAL.GetSysParmsValue("sys_PreSelloutOperatorReason");
                other_cause += (!other_cause_flag) == false ? "1" : "0";
                other_cause_flag = this._mobileDeviceDAL.GetSysParmsValue("sys_OnlineOrderCancelReason");
                other_cause += (!other_cause_flag) == false ? "1" : "0";
                // The finished eight-character other_cause string is added as one entry.
                data.Add(new t_sys_system
                {
                    sys_var_id = "other_cause",
                    sys_var_value = other_cause
                });
                //12.反结帐的数据来源(7)
                data.Add(new t_sys_system
                {
                    sys_var_id = "mobile_salekind",
                    sys_var_value = "7"
                });


                // The list goes out in the order the entries were added above.
                return response.ToSuccess("下载系统参数成功", data);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载系统参数失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下传会员参数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadMemberParameter<T>(T request) where T : Request<DefaultRequest>
        {
            // Returns the vip_ic_password setting in two copies under different parameter names.
            var response = new Response<List<t_m_parameter>>();
            try
            {
                // Returns the vip_ic_password row twice: once under its own name and once
                // relabelled zb_vip_ic_password, both with the same value. An empty or NULL value
                // is replaced by 'FFFFFF'. UNION keeps both rows because their vch_parameter
                // columns differ. When t_m_parameter has no such row, the list is empty.
                string sql = string.Format(@"Select 'zb_vip_ic_password' as vch_parameter,
case when vch_value='' or vch_value is null then 'FFFFFF' ELSE vch_value END as vch_value,
vch_explain from t_m_parameter where vch_parameter ='vip_ic_password'
union
Select 'vip_ic_password' as vch_parameter,
case when vch_value='' or vch_value is null then 'FFFFFF' ELSE vch_value END as vch_value,
vch_explain from t_m_parameter where vch_parameter ='vip_ic_password'");

                var dataList = _helper.FillTable(sql).ToList<t_m_parameter>();
                return response.ToSuccess("下载会员参数成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载会员参数失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载操作员权限
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadOperPur<T>(T request) where T : Request<DefaultRequest>
        {
            // Returns operator/right pairs from stored rights plus a set of rights granted to all
            // operators.
            var response = new Response<List<Cybr_sys_oper_purview>>();
            try
            {
                // The first SELECT takes stored rights in the listed codes and renames each one
                // through the CASE; for example, '0901' becomes '0702' and '0701' becomes 'x001'.
                // The UNION parts then give every operator in cybr_sys_operator a fixed set of
                // codes, whatever rights are stored. UNION removes duplicate operator/code pairs.
                // '0510' and '0701' are renamed when stored and also granted unrenamed to
                // everyone, so an operator who holds them gets both forms.
                string sql = @"	--0715赠送 0752 挂起
	                              
                                 SELECT     vch_operID ,
                                            CASE WHEN ch_purviewno = '0701' THEN 'x001'
                                                 WHEN ch_purviewno = '0702' THEN 'x002'
                                                 WHEN ch_purviewno = '0703' THEN 'x004'
                                                 WHEN ch_purviewno = '0704' THEN 'x003'
			                                     WHEN ch_purviewno = '0510' THEN 'x005'
                                                 --WHEN ch_purviewno = '0756' THEN '5310'
                                                 WHEN ch_purviewno = '0901' THEN '0702'--点菜
                                                 WHEN ch_purviewno = '0902' THEN '0703'--结账
                                                 WHEN ch_purviewno = '0400' THEN '0704'
                                                 WHEN ch_purviewno = '3304' THEN '0772'--会员充值
                                                 WHEN ch_purviewno = '0904' THEN '0715'--菜品赠送
                                                 WHEN ch_purviewno = '0926' THEN '0717'--退项
                                                 WHEN ch_purviewno = '0915' THEN '5310'--品项沽清
                                                 WHEN ch_purviewno = '0401' THEN '0707'--消台
                                                 WHEN ch_purviewno = '0934' THEN '0752'--挂起
                                                 WHEN ch_purviewno = '0935' THEN '0713'--叫起
                                                 WHEN ch_purviewno = '0925' THEN '0741'--删除品项
                                                 WHEN ch_purviewno = '0933' THEN '0796'--修改开台信息
                                                 ELSE ch_purviewno
                                            END ch_purviewno
                                 FROM    cybr_sys_oper_purview where ch_purviewno IN ('0701','0702','0703','0704','0510','0901','0902','0400','3304','0904','0926','0915','0401','0934','0935','0925','0933')

                                 union 
	                             select vch_operid, '0510' from cybr_sys_operator 

                                 union 
	                             select vch_operid, '0701' from cybr_sys_operator                                     

	                             union 
	                             select vch_operid, '0788' from cybr_sys_operator 
	                             union 
	                             select vch_operid, '0725' from cybr_sys_operator 
                                 union 
	                             select vch_operid, '0721' from cybr_sys_operator 
                                 union 
	                             select vch_operid, '0705' from cybr_sys_operator
                                 --union 
	                             --select vch_operid, '0707' from cybr_sys_operator 
                                 union 
	                             select vch_operid, '0710' from cybr_sys_operator 
                                 union 
	                             select vch_operid, '0711' from cybr_sys_operator 
                                 --union 
	                             --select vch_operid, '0713' from cybr_sys_operator 
                                 union 
	                             select vch_operid, '0714' from cybr_sys_operator 
                                 --union 
	                             --select vch_operid, '0715' from cybr_sys_operator 
                                 --union 
	                             --select vch_operid, '0717' from cybr_sys_operator 
	                             union 
	                             select vch_operid, '5014' from cybr_sys_operator 
	                             union 
	                             select vch_operid, '5013' from cybr_sys_operator 
	                             --union 
	                             --select vch_operid, '5310' from cybr_sys_operator 
	                             --union 
	                             --select vch_operid, '0752' from cybr_sys_operator 
	                             union 
	                             select vch_operid, '5307' from cybr_sys_operator 
	                             union 
	                             select vch_operid, '0750' from cybr_sys_operator 
                                 union 
	                             select vch_operid, '5322' from cybr_sys_operator   --5322快餐营业权限
                                ";
                // ToList maps the two result columns vch_operID and ch_purviewno; the result can
                // list one operator many times, once per right.
                var data = _helper.FillTable(sql).ToList<Cybr_sys_oper_purview>();

                return response.ToSuccess("下载操作员权限成功", data);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载操作员权限失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载菜品做法类别
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMemoType<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<DishMemoType>>();
            try
            {
                // Reads all memo types, with no branch or device filter.
                var dt = _helper.FillTable("SELECT ch_typeno,vch_typename FROM cybr_cp_memo_type");
                var dishMemoType = dt.ToList<DishMemoType>();
                // In demo mode the list is emptied after the query, so the response still reports
                // success but carries no rows.
                if (ServerApi.IsDemo()) { dishMemoType.Clear(); }
                return response.ToSuccess("下载做法类别成功", dishMemoType);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载做法类别失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载菜品做法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMemo<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<DishMemo>>();
            try
            {
                // ch_no is returned with leading and trailing spaces removed; the other columns
                // are sent as stored.
                var dt = _helper.FillTable("SELECT LTRIM(RTRIM(ch_no)) as ch_no,vch_print_memo,num_price,ch_typeno,ch_qtyflag FROM cybr_cp_memo");
                var dishMemo = dt.ToList<DishMemo>();
                // Demo mode empties this list as well.
                if (ServerApi.IsDemo()) { dishMemo.Clear(); }
                return response.ToSuccess("下载做法成功", dishMemo);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载做法失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载私有做法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMemoPrivate<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<DishMemoPrivate>>();
            try
            {
                // Only rows of cybr_cp_dish_memo whose ch_type is '做法' are returned. Dish and memo
                // codes are trimmed, and a NULL price is sent as 0.
                string sql11 = @"SELECT LTRIM(RTRIM(ch_dishno)) AS ch_dishno,LTRIM(RTRIM(ch_memono)) as ch_memono,vch_memo,isnull(num_price,0) as num_price FROM cybr_cp_dish_memo  where ch_type = '做法' ";

                var dt = _helper.FillTable(sql11);
                var privateDishMemo = dt.ToList<DishMemoPrivate>();
                // Demo mode empties the private memo list too.
                if (ServerApi.IsDemo()) { privateDishMemo.Clear(); }
                return response.ToSuccess("下载私有做成功", privateDishMemo);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载私有做法失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载菜品加料类别
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMaterialType<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<DishMaterialType>>();
            try
            {
                // The type number and name are returned under the aliases clsNo and clsName.
                var dt = _helper.FillTable("SELECT cybr_cp_material_type.ch_typeno as clsNo,cybr_cp_material_type.vch_typename as clsName FROM cybr_cp_material_type ");
                var dishMaterialType = dt.ToList<DishMaterialType>();
                // Demo mode empties the material type list.
                if (ServerApi.IsDemo()) { dishMaterialType.Clear(); }
                return response.ToSuccess("下载加料类别成功", dishMaterialType);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载加料类别失败： " + ex.ToString());
            }
        }
        /// <summary>
        /// 下载菜品加料
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMaterial<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<DishMaterial>>();
            try
            {
                // Materials are sent in the shape of material entries. ch_no, print text and type
                // become material number, name and series. unitno and ch_weight are always empty,
                // and num_price*1.00 is sent as ch_spell_price.
                var dt = _helper.FillTable("SELECT ch_no as ch_materialno,vch_print_memo as vch_materialname,ch_typeno as ch_material_seriesno,'' as unitno, num_price*1.00 as ch_spell_price,'' as ch_weight FROM cybr_cp_material");
                var dishMaterial = dt.ToList<DishMaterial>();
                // Demo mode empties the material list.
                if (ServerApi.IsDemo()) { dishMaterial.Clear(); }
                return response.ToSuccess("下载加料成功", dishMaterial);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载加料失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下传私有加料
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DownloadDishMaterialPrivate<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<DishMaterialPrivate>>();
            try
            {
                // The list is created empty and no query runs, so this method succeeds with an
                // empty list whether demo mode is on or not.
                var dishMaterialPrivate = new List<DishMaterialPrivate>();
                if (ServerApi.IsDemo()) { dishMaterialPrivate.Clear(); }
                return response.ToSuccess("下载私有加料成功", dishMaterialPrivate);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载私有加料失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载菜品
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Dish<T>(T request) where T : Request<DownloadDish>
        {
            // Returns the downloadable dishes for this branch with current prices. The query and
            // the series source depend on two settings and the request.
            var response = new Response<List<Cybr_bt_dish>>();
            try
            {
                // isMobilePOS comes from the request payload; 'Y' selects the query path even when
                // ipad_chafing_dish is not 'Y'.
                string isMobilePOS = request.Data.isMobilePOS;
                 

                string sql = string.Empty;
                var parameters = new List<SqlParameter>();



                // The dish queries below run only when ipad_chafing_dish is 'Y' or the request
                // sets isMobilePOS to 'Y'. In any other case no query text is assigned and only
                // @ipaduid is prepared.
                string dish_seafood = _mobileDeviceDAL.GetSystemSetting<string>("ipad_chafing_dish", string.Empty);
                if (dish_seafood != "Y" && isMobilePOS != "Y")
                {
                    parameters.Add(new SqlParameter("@ipaduid", request.DeviceId));

                }
                else
                {
                    // UsePadDishSeries picks the catalogue. Any value but 'Y' reads series and
                    // type from cybr_bt_dish; 'Y' reads them from t_ipad_bt_dish. All three
                    // queries return only dishes that are not stopped, are marked for download
                    // (ch_downflag 'Y') and are listed for this branch in t_hq_dish_download.
                    string usePadDishSeries = _mobileDeviceDAL.GetSystemSetting<string>("UsePadDishSeries", string.Empty);
                    if (!usePadDishSeries.Equals("Y"))//切换菜品
                    {
                        // With a series number, the result is limited to that series, matched on
                        // trimmed codes. An empty or null clsNo returns the branch's whole
                        // downloadable catalogue.
                        if (!string.IsNullOrEmpty(request.Data.clsNo))
                        {
                            // The LEFT JOIN picks one price flow row per branch, trimmed dish code
                            // and spec: the one with the latest dt_audit among sheets in state
                            // 'Y'. When that row exists, its new prices replace the base prices;
                            // otherwise num_price1 and num_m_price1 are used. num_price2/3 and
                            // num_m_price2/3 are copies of the first value. Example: base price 20
                            // with a latest audited flow of 22 gives 22 in all three num_price
                            // columns. isMultSpec is 'Y' when the dish has any cybr_bt_dish_spec
                            // row.
                            sql = @"SELECT DISTINCT LTrim(RTrim(dish.ch_dishno)) as ch_dishno, dish.vch_dishname, isnull(dish.vch_spec,'') as vch_spec , dish.ch_unitno, dish.vch_spell,

                        (CASE WHEN tb.num_new_price1 IS NULL THEN dish.num_price1*1.00 ELSE tb.num_new_price1*1.00 END) as num_price1, 
                        (CASE WHEN tb.num_new_price1 IS NULL THEN dish.num_price1*1.00 ELSE tb.num_new_price1*1.00 END) as num_price2, 
                        (CASE WHEN tb.num_new_price1 IS NULL THEN dish.num_price1*1.00 ELSE tb.num_new_price1*1.00 END) as num_price3, 
                        (CASE WHEN tb.num_new_m_price1 IS NULL THEN dish.num_m_price1*1.00 ELSE tb.num_new_m_price1*1.00 END) as num_m_price1, 
                        (CASE WHEN tb.num_new_m_price1 IS NULL THEN dish.num_m_price1*1.00 ELSE tb.num_new_m_price1*1.00 END) as num_m_price2, 
                        (CASE WHEN tb.num_new_m_price1 IS NULL THEN dish.num_m_price1*1.00 ELSE tb.num_new_m_price1*1.00 END) as num_m_price3, 

            dish.ch_seriesno, dish.ch_typeno, dish.ch_electscale as Ch_editnumflag, dish.ch_suitflag, dish.ch_curflag, dish.ch_discount, '' as ch_eatflag, '' as ch_spellflag,
		  (CASE when exists(SELECT 1 FROM cybr_bt_dish_spec a WHERE LTrim(RTrim(a.ch_dishno)) = LTrim(RTrim(dish.ch_dishno))) THEN 'Y' ELSE 'N' END) as isMultSpec, '' as best_flag 
		FROM cybr_bt_dish dish  INNER JOIN t_hq_dish_download d ON LTrim(RTrim(dish.ch_dishno)) = LTrim(RTrim(d.ch_dishno))
		LEFT JOIN (
                (select s.*
                from (
                    select v.*, row_number() over (partition by ch_branchno,LTrim(RTrim(ch_dishno)),isnull(vch_spec,'') order by dt_audit desc) as order_num
                    from (SELECT pb.ch_branchno,LTrim(RTrim(pd.ch_dishno)) as ch_dishno,pd.vch_spec,pd.num_new_price1,pd.num_new_m_price1,pm.dt_audit
                FROM t_dish_priceflow_master pm INNER JOIN t_dish_priceflow_detail pd ON pm.ch_sheetno = pd.ch_sheetno
                INNER JOIN t_dish_priceflow_branch pb ON pm.ch_sheetno = pb.ch_sheetno WHERE ch_state = 'Y' ) v) s
                where s.order_num = 1)) tb ON d.ch_branchno = tb.ch_branchno AND LTrim(RTrim(dish.ch_dishno)) = LTrim(RTrim(tb.ch_dishno)) AND ISNULL(dish.vch_spec,'') = ISNULL(tb.vch_spec,'')
        where dish.ch_stopflag != 'Y' and dish.ch_downflag  = 'Y' and LTrim(RTrim(dish.ch_seriesno)) = @clsNo and d.ch_branchno = @branchNo";
                            // The series number is trimmed here to match the trimmed ch_seriesno
                            // in the query.
                            parameters.Add(CreateParameter("@clsNo", request.Data.clsNo.Trim()));
                            parameters.Add(CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo));
                        }
                        else
                        {
                            // Uses the same pricing and filters as the series query, but has no
                            // series filter and adds vch_subno. Here ch_dishno is returned as
                            // stored, not trimmed.
                            sql = @"SELECT DISTINCT
		               dish.ch_dishno,dish.vch_subno, dish.vch_dishname, isnull(dish.vch_spec,'') as vch_spec, dish.ch_unitno, dish.vch_spell,

                        (CASE WHEN tb.num_new_price1 IS NULL THEN dish.num_price1*1.00 ELSE tb.num_new_price1*1.00 END) as num_price1, 
                        (CASE WHEN tb.num_new_price1 IS NULL THEN dish.num_price1*1.00 ELSE tb.num_new_price1*1.00 END) as num_price2, 
                        (CASE WHEN tb.num_new_price1 IS NULL THEN dish.num_price1*1.00 ELSE tb.num_new_price1*1.00 END) as num_price3, 
                        (CASE WHEN tb.num_new_m_price1 IS NULL THEN dish.num_m_price1*1.00 ELSE tb.num_new_m_price1*1.00 END) as num_m_price1, 
                        (CASE WHEN tb.num_new_m_price1 IS NULL THEN dish.num_m_price1*1.00 ELSE tb.num_new_m_price1*1.00 END) as num_m_price2, 
                        (CASE WHEN tb.num_new_m_price1 IS NULL THEN dish.num_m_price1*1.00 ELSE tb.num_new_m_price1*1.00 END) as num_m_price3, 

                        dish.ch_seriesno,  dish.ch_typeno, dish.ch_electscale as Ch_editnumflag, dish.ch_suitflag, dish.ch_curflag, dish.ch_discount, '' as ch_eatflag, '' as ch_spellflag,
		               (CASE when exists(SELECT 1 FROM cybr_bt_dish_spec a WHERE LTrim(RTrim(a.ch_dishno)) = LTrim(RTrim(dish.ch_dishno))) THEN 'Y' ELSE 'N' END) as isMultSpec, '' as best_flag
		            FROM cybr_bt_dish dish  INNER JOIN t_hq_dish_download d ON LTrim(RTrim(dish.ch_dishno)) = LTrim(RTrim(d.ch_dishno))
		                LEFT JOIN (
                        (select s.*
                        from (
                            select v.*, row_number() over (partition by ch_branchno,LTrim(RTrim(ch_dishno)),isnull(vch_spec,'') order by dt_audit desc) as order_num
                            from (SELECT pb.ch_branchno,pd.ch_dishno,pd.vch_spec,pd.num_new_price1,pd.num_new_m_price1,pm.dt_audit
                        FROM t_dish_priceflow_master pm INNER JOIN t_dish_priceflow_detail pd ON pm.ch_sheetno = pd.ch_sheetno
                        INNER JOIN t_dish_priceflow_branch pb ON pm.ch_sheetno = pb.ch_sheetno WHERE ch_state = 'Y' ) v) s
                        where s.order_num = 1)) tb ON d.ch_branchno = tb.ch_branchno AND LTrim(RTrim(dish.ch_dishno)) = LTrim(RTrim(tb.ch_dishno)) AND ISNULL(dish.vch_spec,'') = ISNULL(tb.vch_spec,'')
		            where dish.ch_stopflag != 'Y' 
		              and dish.ch_downflag  = 'Y' and d.ch_branchno = @branchNo";
                            parameters.Add(CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo));
                        }
                    }
                    else
                    {
                        // Series and type come from the t_ipad_bt_dish row (p) in place of the
                        // dish row. clsNo is compared to p.ch_seriesno as sent, with no trimming.
                        // ch_dishno is trimmed and vch_subno is included.
                        sql = @"SELECT 
		               LTrim(RTrim(dish.ch_dishno)) as ch_dishno,dish.vch_subno,dish.vch_dishname, isnull(dish.vch_spec,'') as vch_spec, dish.ch_unitno, dish.vch_spell,

                        (CASE WHEN tb.num_new_price1 IS NULL THEN dish.num_price1*1.00 ELSE tb.num_new_price1*1.00 END) as num_price1, 
                        (CASE WHEN tb.num_new_price1 IS NULL THEN dish.num_price1*1.00 ELSE tb.num_new_price1*1.00 END) as num_price2, 
                        (CASE WHEN tb.num_new_price1 IS NULL THEN dish.num_price1*1.00 ELSE tb.num_new_price1*1.00 END) as num_price3, 
                        (CASE WHEN tb.num_new_m_price1 IS NULL THEN dish.num_m_price1*1.00 ELSE tb.num_new_m_price1*1.00 END) as num_m_price1, 
                        (CASE WHEN tb.num_new_m_price1 IS NULL THEN dish.num_m_price1*1.00 ELSE tb.num_new_m_price1*1.00 END) as num_m_price2, 
                        (CASE WHEN tb.num_new_m_price1 IS NULL THEN dish.num_m_price1*1.00 ELSE tb.num_new_m_price1*1.00 END) as num_m_price3, 

                        p.ch_seriesno,  p.ch_typeno,dish.ch_electscale as Ch_editnumflag, dish.ch_suitflag, dish.ch_curflag, dish.ch_discount, '' as ch_eatflag, '' as ch_spellflag,
		               (CASE when exists(SELECT 1 FROM cybr_bt_dish_spec a WHERE LTrim(RTrim(a.ch_dishno)) = LTrim(RTrim(dish.ch_dishno))) THEN 'Y' ELSE 'N' END) as isMultSpec, '' as best_flag
		            FROM cybr_bt_dish dish  INNER JOIN t_hq_dish_download d ON LTrim(RTrim(dish.ch_dishno)) = LTrim(RTrim(d.ch_dishno))
		              inner join t_ipad_bt_dish p on LTrim(RTrim(p.ch_dishno)) = LTrim(RTrim(dish.ch_dishno))
		                LEFT JOIN (
                        (select s.*
                        from (
                            select v.*, row_number() over (partition by ch_branchno,LTrim(RTrim(ch_dishno)),isnull(vch_spec,'') order by dt_audit desc) as order_num
                            from (SELECT pb.ch_branchno,pd.ch_dishno,pd.vch_spec,pd.num_new_price1,pd.num_new_m_price1,pm.dt_audit
                        FROM t_dish_priceflow_master pm INNER JOIN t_dish_priceflow_detail pd ON pm.ch_sheetno = pd.ch_sheetno
                        INNER JOIN t_dish_priceflow_branch pb ON pm.ch_sheetno = pb.ch_sheetno WHERE ch_state = 'Y' ) v) s
                        where s.order_num = 1)) tb ON d.ch_branchno = tb.ch_branchno AND LTrim(RTrim(dish.ch_dishno)) = LTrim(RTrim(tb.ch_dishno)) AND ISNULL(dish.vch_spec,'') = ISNULL(tb.vch_spec,'')
		            where dish.ch_stopflag != 'Y' 
		              and dish.ch_downflag  = 'Y'
		              and p.ch_seriesno = @clsNo and d.ch_branchno = @branchNo";
                        parameters.Add(CreateParameter("@clsNo", request.Data.clsNo));
                        parameters.Add(CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo));
                    }

                    parameters.Add(new SqlParameter("@ipaduid", request.DeviceId));
                }

                // The branch that ran has set both the query text and the parameters it names.
                var dt = _helper.FillTable(sql, parameters.ToArray());

                var dishList = (dt.ToList<Cybr_bt_dish>());

                // Demo mode caps the dishes a device can receive at 10 in total across calls,
                // counted by device id in CommanFun.HashDemoDishGets. Example: a device that
                // already got 7 may receive 3 more. A list of 50 is cut from the end down to 3,
                // and the stored count becomes 10; after that every call returns an empty list.
                if (ServerApi.IsDemo())
                {
                    object hashCountObj = CommanFun.HashDemoDishGets[request.DeviceId];
                    // A null entry, as for a device with no count yet, counts as 0 dishes sent.
                    int hashCount = hashCountObj != null ? Convert.ToInt32(hashCountObj) : 0;
                    if (hashCount >= 10) { dishList.Clear(); }
                    else
                    {
                        int afterCount = 10 - hashCount;
                        // Removes items from the end, so the first afterCount dishes of the query
                        // result are kept in query order.
                        while (dishList.Count > afterCount)
                        {
                            var countInner = dishList.Count;
                            dishList.RemoveAt(countInner - 1);
                        }
                        // The stored count grows by the number of dishes actually sent, not the
                        // number found.
                        hashCount = hashCount + dishList.Count;
                        CommanFun.HashDemoDishGets[request.DeviceId] = hashCount;
                    }
                }
                else if (!ServerApi.IsRegisted())
                {
                    // Outside demo mode, a server that is not registered sends an empty list while
                    // still reporting success.
                    dishList.Clear();
                }
                return response.ToSuccess("下传菜品数据成功", dishList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下传菜品数据失败： " + ex.ToString());
            }
        }
        /// <summary>
        /// 下载菜品大类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishCls<T>(T request) where T : Request<DefaultRequest>
        {
            // Returns the dish series (major classes) a device should show, chosen by
            // ipad_chafing_dish, UsePadDishSeries and the device's rows in t_ipad_down_detail.
            var response = new Response<List<Cybr_bt_dish_series>>();
            try
            {
                MobileDeviceDAL mobileDeviceDAL = new MobileDeviceDAL();

                string usePadDishSeries = _mobileDeviceDAL.GetSystemSetting<string>("UsePadDishSeries", string.Empty);
                string ipad_chafing_dish = _mobileDeviceDAL.GetSystemSetting<string>("ipad_chafing_dish", string.Empty);
                // There are two layouts. When ipad_chafing_dish is '1', the device's own series
                // list is used if it has rows for the current series kind; otherwise the whole
                // table is sent. In any other case, the pad-series path filters by device with no
                // fallback, and the standard path falls back to the whole table.
                if (ipad_chafing_dish == "1")
                {
                    // intType picks the kind of assignment in t_ipad_down_detail: 1 for pad series
                    // (t_ipad_dish_series) and 0 for standard series (cybr_bt_dish_series).
                    int intType = usePadDishSeries == "Y" ? 1 : 0;

                    //切换菜品    
                    string serno = _helper.ExcuteForSingle("select count(1) from t_ipad_down_detail where iPadUid =@ipaduid and intType = @intType", new SqlParameter[] { CreateParameter("@ipaduid", request.DeviceId), CreateParameter("@intType", intType) }).ToString();
                    // count(1) always returns one value, so ToString and int.Parse get a number. A
                    // positive count means this device has its own series list for that kind.
                    if (int.Parse(serno.ToString()) > 0)
                    {
                        string sql = string.Empty;
                        if (intType == 0)
                        {
                            // Device rows are matched on exact iPadUid and ch_seriesno here,
                            // without the trimming used in the branches further down.
                            sql = @"select a.ch_seriesno, a.vch_seriesname 
		                                        from cybr_bt_dish_series a
		                                        join t_ipad_down_detail b on
		                                        b.iPadUid =@ipaduid 
		                                        and b.ch_seriesno = a.ch_seriesno
		                                        and b.intType =@intType";
                        }
                        else
                        {
                            sql = @"select a.ch_seriesno, a.vch_seriesname 
                                                  from t_ipad_dish_series a
                                                  join t_ipad_down_detail b on 
                                                  b.iPadUid = @ipaduid 
                                                  and b.ch_seriesno = a.ch_seriesno
                                                  and b.intType =@intType";
                        }



                        response.Data = _helper.FillTable(sql, new SqlParameter[] { CreateParameter("@ipaduid", request.DeviceId), CreateParameter("@intType", intType) }).ToList<Cybr_bt_dish_series>() as List<Cybr_bt_dish_series>;
                    }
                    else if (usePadDishSeries == "Y")
                    {
                        // No device rows for pad series: every t_ipad_dish_series row is sent.
                        response.Data = (_helper.FillTable("SELECT ch_seriesno,vch_seriesname FROM t_ipad_dish_series").ToList<Cybr_bt_dish_series>() as List<Cybr_bt_dish_series>);
                    }
                    else
                    {
                        // No device rows for standard series: every cybr_bt_dish_series row is
                        // sent.
                        response.Data = (_helper.FillTable("SELECT ch_seriesno,vch_seriesname FROM cybr_bt_dish_series").ToList<Cybr_bt_dish_series>() as List<Cybr_bt_dish_series>);
                    }
                }
                else if (usePadDishSeries == "Y")
                {
                    // Pad series with ipad_chafing_dish not '1': only series assigned to the
                    // device with intType 1 are returned, compared on trimmed values. A device
                    // with no such rows gets an empty list, not the full table.
                    response.Data = (_helper.FillTable("SELECT ch_seriesno,vch_seriesname FROM t_ipad_dish_series where LTrim(RTrim(ch_seriesno)) in(select LTrim(RTrim(ch_seriesno)) From t_ipad_down_detail where LTrim(RTrim(ipadUid))=@ipaduid and intType=1)", new SqlParameter[] { CreateParameter("@ipaduid", request.DeviceId) }).ToList<Cybr_bt_dish_series>() as List<Cybr_bt_dish_series>);
                }
                else
                {
                    // This lookup only decides whether the device has any standard-series rows
                    // (intType 0). If it has, the next query filters on the same condition;
                    // otherwise every cybr_bt_dish_series row is sent.
                    DataTable witch = _helper.FillTable("select LTrim(RTrim(ch_seriesno)) From t_ipad_down_detail where LTrim(RTrim(ipadUid))=@ipaduid and intType=0", new SqlParameter[] { CreateParameter("@ipaduid", request.DeviceId) });
                    if (witch.Rows.Count > 0)
                    {
                        response.Data = (_helper.FillTable("SELECT ch_seriesno,vch_seriesname FROM cybr_bt_dish_series where LTrim(RTrim(ch_seriesno)) in(select LTrim(RTrim(ch_seriesno)) From t_ipad_down_detail where LTrim(RTrim(ipadUid))=@ipaduid and intType=0)", new SqlParameter[] { CreateParameter("@ipaduid", request.DeviceId) }).ToList<Cybr_bt_dish_series>() as List<Cybr_bt_dish_series>);
                    }
                    else
                    {
                        response.Data = (_helper.FillTable(string.Format(@"SELECT ch_seriesno,vch_seriesname FROM cybr_bt_dish_series")).ToList<Cybr_bt_dish_series>() as List<Cybr_bt_dish_series>);
                    }
                }

                var dataList = response.Data;
                // response.Data is passed back into ToSuccess, so whichever branch ran decides the
                // list.
                return response.ToSuccess("下载菜品大类成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜品大类失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载菜品小类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishSubCls<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_dish_type>>();
            try
            {
                // Subclasses come from t_ipad_dish_type when UsePadDishSeries is 'Y', the same
                // series source switch DishCls uses, and from cybr_bt_dish_type otherwise. No
                // device or branch filter applies.
                string usePadDishSeries = _mobileDeviceDAL.GetSystemSetting<string>("UsePadDishSeries", string.Empty);
                if (usePadDishSeries == "Y")
                {
                    response.Data = (_helper.FillTable("select ch_typeno,vch_typename,ch_seriesno from t_ipad_dish_type").ToList<Cybr_bt_dish_type>() as List<Cybr_bt_dish_type>);
                }
                else
                {
                    response.Data = (_helper.FillTable("select ch_typeno,vch_typename,ch_seriesno from cybr_bt_dish_type").ToList<Cybr_bt_dish_type>() as List<Cybr_bt_dish_type>);
                }

                return response.ToSuccess("下载菜品小类成功", response.Data);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜品小类失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载菜品规格
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishMultSpec<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_dish_spec>>();
            try
            {
                // Each spec row sends num_price1 in all three num_price columns and num_m_price1
                // in all three num_m_price columns. NULL prices become 0. A NULL spec becomes an
                // empty string, the same empty-spec form the dish queries return for
                // isnull(vch_spec,'').
                string sql = "SELECT LTrim(RTrim(ch_dishno)) as ch_dishno,isnull(vch_spec,'') AS vch_spec,isnull(num_price1*1.00,0) as num_price1,isnull(num_price1*1.00,0) as num_price2,isnull(num_price1*1.00,0) as num_price3,isnull(num_m_price1*1.00,0) as num_m_price1,isnull(num_m_price1*1.00,0) as num_m_price2,isnull(num_m_price1*1.00,0) as num_m_price3 FROM cybr_bt_dish_spec";

                var dataList = (_helper.FillTable(sql).ToList<Cybr_bt_dish_spec>());

                return response.ToSuccess("下载菜品规格成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜品规格失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载菜品单位
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishUnit<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_dish_unit>>();
            try
            {
                // A NULL num_default is sent as 1.00; the other unit columns are sent as stored.
                string sql = "SELECT ch_unitno,vch_unitname,ch_numtype,isnull(num_default,1.00) as num_default FROM cybr_bt_dish_unit";

                var dataList = (_helper.FillTable(sql).ToList<Cybr_bt_dish_unit>());

                return response.ToSuccess("下载菜品单位成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜品单位失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载套菜道菜
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string SuitItem<T>(T request) where T : Request<DownloadSuitItem>
        {
            // Returns the items of every suit whose dish is in the requested series.
            var response = new Response<List<Cybr_bt_dish_suititem>>();
            try
            {
                string usePadDishSeries = _mobileDeviceDAL.GetSystemSetting<string>("UsePadDishSeries", string.Empty);

                string sql = string.Empty;
                SqlParameter[] parameters;


                // With UsePadDishSeries 'Y', suits are found through t_ipad_bt_dish by series
                // only, with no branch filter. Otherwise they are found through cybr_bt_dish by
                // trimmed series and limited to suits downloadable at this branch. Both paths keep
                // only items with int_suititem above 0 and sort by suit, then item number.
                if (usePadDishSeries == "Y")
                {
                    sql = @"select a.ch_suitno, a.int_suititem, a.vch_suititemname
	                                          from cybr_bt_dish_suititem a
	                                          join t_ipad_bt_dish b on LTrim(RTrim(b.ch_dishno)) = LTrim(RTrim(a.ch_suitno))
	                                          where b.ch_seriesno =@clsNo and a.int_suititem>0
	                                         order by a.ch_suitno asc, a.int_suititem asc";
                    // A null clsNo is sent as an empty string by CreateParameter, so it matches
                    // only a series stored as empty.
                    parameters = new SqlParameter[] { CreateParameter("@clsNo", request.Data.clsNo) };
                }
                else
                {
                    sql = @"select DISTINCT a.ch_suitno, a.int_suititem, a.vch_suititemname
	                                          from cybr_bt_dish_suititem a
	                                          INNER join cybr_bt_dish b on LTrim(RTrim(b.ch_dishno)) = LTrim(RTrim(a.ch_suitno))
                                               INNER JOIN t_hq_dish_download d ON LTrim(RTrim(b.ch_dishno)) = LTrim(RTrim(d.ch_dishno)) 
	                                          where LTrim(RTrim(b.ch_seriesno)) =@clsNo AND d.ch_branchno=@branchNo and a.int_suititem>0
	                                         order by a.ch_suitno asc, a.int_suititem asc";
                    parameters = new SqlParameter[] { CreateParameter("@clsNo", request.Data.clsNo), CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo) };
                }

                var dataList = _helper.FillTable(sql, parameters).ToList<Cybr_bt_dish_suititem>();

                return response.ToSuccess("下载套菜道菜成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载套菜道菜失败： " + ex.ToString());
            }
        }
        /// <summary>
        /// 下载套菜明细
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string SuitDetail<T>(T request) where T : Request<DownloadSuitDetail>
        {
            // Returns suit detail rows for this branch in batches ordered by flow id.
            var response = new Response<List<Cybr_bt_dish_suit>>();
            try
            {

	            // Returns at most 100 suit detail rows with int_flowID above MaxFlowId, in
	            // ascending int_flowID order. A caller can pass the largest int_flowID it received
	            // to get the next batch, until an empty list comes back. The join to the suit item
	            // table is on ch_suitno only, so each detail row repeats once per item of its
	            // suit; DISTINCT folds the copies back into one. A NULL or zero num_price_add is
	            // sent as 0.00.
	            string sql = @"SELECT DISTINCT TOP 100 s.int_flowID,s.ch_suitno,s.int_suititem,LTrim(RTrim(s.ch_dishno)) as ch_dishno,isnull(s.vch_spec,'') as vch_spec,s.num_num,
                                 case when isnull(s.num_price_add*1.00,0)=0 then 0.00 else isnull(s.num_price_add*1.00,0)  end  as num_price_add,
                                     s.ch_default
                                     from cybr_bt_dish_suit s INNER JOIN cybr_bt_dish_suititem i ON i.ch_suitno = s.ch_suitno
                                     INNER JOIN t_hq_dish_download d ON LTrim(RTrim(i.ch_suitno)) = LTrim(RTrim(d.ch_dishno)) 
                                     where s.int_flowId >@maxFlowId AND s.int_suititem>0 AND d.ch_branchno=@branchNo
                                     order by int_flowID asc ";

                // The branch filter comes through t_hq_dish_download on the suit's dish code, so
                // only suits downloadable at this branch appear.
                var dataList = (_helper.FillTable(sql, new SqlParameter[] { CreateParameter("@maxFlowId", request.Data.MaxFlowId), CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo) }).ToList<Cybr_bt_dish_suit>());

                return response.ToSuccess("下载套菜明细成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载套菜明细失败： " + ex.ToString());
            }
        }
        /// <summary>
        /// 下载菜牌
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishMenu<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_dish_type_self>>();
            try
            {
                // Menus with ch_stopflag NULL or 'N' are sent; any other value hides the menu.
                string sql = @"select ch_menuno,vch_menuname from cybr_bt_dish_type_self where isnull(ch_stopflag,'N') = 'N'";

                var dataList = (_helper.FillTable(sql).ToList<Cybr_bt_dish_type_self>());

                return response.ToSuccess("下载菜牌成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜牌失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载菜牌明细
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishMenuDetail<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_dish_self>>();
            try
            {
                // Detail rows always carry an empty vch_spec, and DISTINCT drops repeated
                // menu/dish pairs.
                string sql = @"SELECT DISTINCT ch_menuno,LTrim(RTrim(ch_dishno)) as ch_dishno,'' AS vch_spec from cybr_bt_dish_self";

                var dataList = (_helper.FillTable(sql).ToList<Cybr_bt_dish_self>());

                return response.ToSuccess("下载菜牌明细成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜牌明细失败： " + ex.ToString());
            }
        }
        /// <summary>
        /// 下载菜品吃法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishEatInfo<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_dish_eat>>();
            try
            {
                // No query runs; the response always succeeds with an empty eat-method list.
                List<Cybr_bt_dish_eat> dishEatList = new List<Cybr_bt_dish_eat>();

                return response.ToSuccess("下载菜品吃法成功", dishEatList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜品吃法失败： " + ex.ToString());
            }
        }
        /// <summary>
        /// 下载桌台类别
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string TableType<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_table_type>>();
            try
            {
                // No query runs; the table type list is always empty.
                List<Cybr_bt_table_type> dishTableTypeList = new List<Cybr_bt_table_type>();

                return response.ToSuccess("下载桌台类别成功", dishTableTypeList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载桌台类别失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载桌台区域
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string TableArea<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_table_area>>();
            try
            {
                // No query runs; the table area list is always empty.
                List<Cybr_bt_table_area> dishTableAreaList = new List<Cybr_bt_table_area>();

                return response.ToSuccess("下载桌台区域成功", dishTableAreaList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载桌台区域失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载桌台信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string TableInfo<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<cybr_bt_table>>();
            try
            {
                // No query runs; the table list is always empty.
                List<cybr_bt_table> dishTableList = new List<cybr_bt_table>();

                return response.ToSuccess("下载桌台信息成功", dishTableList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载桌台信息失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载操作员信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string OperatorInfo<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_sys_operator>>();
            try
            {
                // Only operators assigned to this branch in cybr_sys_oper_branch are returned. Ids
                // and branch numbers are compared after removing trailing spaces.
                IList<Cybr_sys_operator> data = _helper.FillTable(@"SELECT a.vch_operID,a.vch_operator,a.vch_password from cybr_sys_operator a ,
                                                cybr_sys_oper_branch b   
                                                WHERE RTRIM(a.vch_operID)=RTRIM(b.vch_operID) AND RTRIM(b.ch_branchno)=@branchNo", new SqlParameter[] { CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo) }).ToList<Cybr_sys_operator>();
                // When no operator is assigned to the branch, one fixed fallback operator is sent
                // instead of an empty list. Its password is sent exactly as written in code,
                // without IsscyDecrypt.
                if (data.Count == 0)
                {
                    data.Add(new Cybr_sys_operator()
                    {
                        vch_operID = "1001",
                        vch_operator = "1001",
                        vch_password = "1001"
                    });
                }
                else
                {
                    // Each stored password is trimmed, passed through ServerApi.IsscyDecrypt and
                    // written back onto the same object before the list is sent.
                    foreach (var i in data)
                    {
                        string pwd = i.vch_password.Trim();
                        i.vch_password = ServerApi.IsscyDecrypt(pwd);
                    }
                }

                return response.ToSuccess("下载操作员成功", data);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载操作员失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下载退菜原因
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ReturnDishReason<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<cybr_bt_reason>>();
            try
            {
                // Returns the rows of the three reason types '退项原因', '赠送原因' and '折扣原因'. '退项原因' is
                // relabelled '退菜原因' in the output; the other two keep their type name.
                IList<cybr_bt_reason> data = _helper.FillTable(@"SELECT  vch_reason ,
                                                                        CASE WHEN vch_type = '退项原因' THEN '退菜原因'
                                                                             ELSE vch_type
                                                                        END AS vch_type
                                                                FROM    cybr_bt_reason
                                                                WHERE   vch_type = '退项原因'
                                                                        OR vch_type = '赠送原因'
                                                                        OR vch_type = '折扣原因'
                                                                ORDER BY vch_type").ToList<cybr_bt_reason>();
                return response.ToSuccess("下载【退菜原因，赠送原因，折扣原因】成功", data);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载【退菜原因，赠送原因，折扣原因】失败： " + ex.ToString());
            }
        }

        public string DishIntro<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<t_ipad_dish_introduction>>();
            try
            {
                // No query runs; the dish introduction list is always empty.
                List<t_ipad_dish_introduction> dish_introductionList = new List<t_ipad_dish_introduction>();

                return response.ToSuccess("下载菜品介绍成功", dish_introductionList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜品介绍失败： " + ex.ToString());
            }
        }


        /// <summary>
        /// 下载时价信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishSpecPrice<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_dish_special>>();
            try
            {
                // Prices come from cyhq_bt_dish_special. A NULL spec becomes empty and NULL prices
                // become 0, with num_price1 and num_m_price1 copied into the 2 and 3 columns.
                string sql = string.Format(@"select a.int_flowID,
                                           LTrim(RTrim(a.ch_dishno)) as ch_dishno, 
                                           isnull(a.vch_spec,'')   as vch_spec,
                                           isnull(a.num_price1,0) as num_price1,
                                           isnull(a.num_price1,0) as num_price2,
                                           isnull(a.num_price1,0) as num_price3,
                                           isnull(a.num_m_price1,0) as num_m_price1,
                                           isnull(a.num_m_price1,0) as num_m_price2,
                                           isnull(a.num_m_price1,0) as num_m_price3,");

              // CONVERT style 23 formats the dates as yyyy-mm-dd, and style 24 formats the times
              // as hh:mi:ss.
              sql +=  @"CONVERT(varchar(100), dt_begin, 23) as dt_begin,
                        CONVERT(varchar(100), dt_end, 23) as dt_end,
                        CONVERT(varchar(100), dt_starttime, 24) as dt_starttime,
                        CONVERT(varchar(100), dt_endtime, 24) as dt_endtime,";

              // weekDay joins the seven day flags, Sunday to Saturday, into one string. A special
              // is kept only if its ch_state is NULL or 'N', its spec matches a v_bt_dish row, it
              // ends at or after now, it is assigned to this branch, and it has no ch_m_typeno.
              // Among specials for the same dish and spec that pass the state, end and type tests,
              // only the one with the latest dt_operdate counts. That subquery does not check the
              // branch, so when the newest one belongs only to another branch, this branch
              // receives no special for that dish.
              sql += @" (a.ch_sun + a.ch_mon + a.ch_tues + a.ch_wed + a.ch_thurs + a.ch_friday + a.ch_sat) as weekDay
                                           from cyhq_bt_dish_special a 
                                            INNER JOIN v_bt_dish b ON LTrim(RTrim(a.ch_dishno)) = LTrim(RTrim(b.ch_dishno))
                                            INNER JOIN cyhq_bt_dish_special_branch s ON a.int_flowID = s.int_flowid
                                           WHERE isnull( a.ch_state,'N') = 'N'
                                           and (isnull(a.vch_spec,'') = isnull(b.vch_spec,'') )
                                           and (dt_end >=@now)
                                            AND s.ch_branchno = @branchNo
                                           and (isnull(a.ch_m_typeno,'')='' or a.ch_m_typeno = '' )
                                           AND a.int_flowID = ( select top 1 c.int_flowID from cyhq_bt_dish_special c
                                           WHERE LTrim(RTrim(a.ch_dishno)) = LTrim(RTrim(c.ch_dishno)) and (isnull(a.vch_spec,'') = isnull(c.vch_spec,'')  )
                                           and (c.dt_end >=@now and isnull( c.ch_state,'N') = 'N')
                                           and (isnull(c.ch_m_typeno,'')='' or c.ch_m_typeno = '' ) ORDER BY c.dt_operdate DESC) ";

                // @now is the server clock to the second, and the branch comes from the configured
                // SetupBranchNo.
                var dataList = (_helper.FillTable(sql, new SqlParameter[] { CreateParameter("@now", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo) }).ToList<Cybr_bt_dish_special>());

                return response.ToSuccess("下载菜品特价成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜品特价失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 下传菜品买赠
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string DishBuyPresent<T>(T request) where T : Request<DefaultRequest>
        {
            var response = new Response<List<Cybr_bt_dish_present>>();
            try
            {
                //判断是否存在开始时间和结束时间
                var val = _helper.ExcuteForSingle(@" SELECT COUNT(1) FROM    syscolumns WHERE   id = OBJECT_ID('cyhq_bt_dish_present') AND name = 'dt_begintime'");
                //是否存在字段，0或1
                bool exist = (val.ToString() == "0") ? false : true;

                string sql = string.Empty;
                // Checking syscolumns for dt_begintime lets one method serve tables with or
                // without the time columns. Either branch returns the same columns, so the result
                // has one shape.
                if (exist)
                {
                    // Dates use style 23 and times style 24, and weekDay joins the seven day flags
                    // Sunday to Saturday, as in DishSpecPrice.
                    sql = @"SELECT LTrim(RTrim(ch_dishno)) as ch_dishno, 	
                            isnull(vch_spec,'') as vch_spec,   	
                            ch_presentno,   	
                            isnull(vch_pre_spec,'') as vch_pre_spec,	
                            num_base, 	
                            num_num,
                            CONVERT(varchar(100), dt_begin, 23) as dt_begin,
                            CONVERT(varchar(100), dt_end, 23) as dt_end,
                            CONVERT(varchar(100), dt_begintime, 24) as dt_begintime,
                            CONVERT(varchar(100), dt_endtime, 24) as dt_endtime,
                            a.ch_sun + a.ch_mon + a.ch_tues + a.ch_wed + a.ch_thurs + a.ch_friday + a.ch_sat as [weekDay]";

                    // Only promotions assigned to this branch that have not ended are sent.
                    // Promotions that have not started yet are included with their dt_begin.
                    sql += @" FROM cyhq_bt_dish_present a inner join cyhq_bt_dish_present_branch b on  a.int_flowID = b.int_flowid
                                        WHERE dt_end>=@now and b.ch_branchno = @branchNo";
                }
                else
                {
                    sql = @"SELECT 
                                          LTrim(RTrim(ch_dishno)) as ch_dishno, 	
                                          isnull(vch_spec,'') as vch_spec,   	
                                          ch_presentno,   	
                                          isnull(vch_pre_spec,'') as vch_pre_spec,	
                                          num_base, 	
                                          num_num,
                                          CONVERT(varchar(100), dt_begin, 23) as dt_begin,
                                          CONVERT(varchar(100), dt_end, 23) as dt_end,";

                    // Without the time columns, these are sent as fixed values: weekday 'YYYYYYY',
                    // begin time 00:00:00 and end time 23:59:59.
                    sql += @" 'YYYYYYY' as [weekday], 
                                          '00:00:00' as dt_begintime, 
                                          '23:59:59' as dt_endtime  
                                          FROM cyhq_bt_dish_present  a inner join cyhq_bt_dish_present_branch b on  a.int_flowID = b.int_flowid
                                          WHERE dt_end >=@now and b.ch_branchno = @branchNo";
                }

                // Both query forms take the same two parameters, so one call serves either branch.
                var dataList = (_helper.FillTable(sql, new SqlParameter[] { CreateParameter("@now", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), CreateParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo) }).ToList<Cybr_bt_dish_present>());

                // Demo mode empties the promotion list after the query, and the response still
                // reports success.
                if (ServerApi.IsDemo()) { dataList.Clear(); }

                return response.ToSuccess("下载菜品买赠成功", dataList);
            }
            catch (Exception ex)
            {
                return response.ToFailed("下载菜品买赠失败： " + ex.ToString());
            }
        }
    }
}
