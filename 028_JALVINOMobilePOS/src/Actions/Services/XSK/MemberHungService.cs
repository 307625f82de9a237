/*
 * Looks up charge-account members whose number, name, phone, card number or group matches a search
 * text, and returns them with their balances decrypted. The Query method builds one SQL statement
 * and runs it with a single LIKE parameter. When the pay mode is "Z1", it instead reads the
 * headquarters database login from the company table, resolves the server host through DNS and
 * builds a connection string, returning success with empty data. Every return path, including the
 * exception path, calls ReleaseLock first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.ServiceModel;
using EVMETOR.Core;
using EVMETOR.Core.Data;

namespace JALVINO.MobilePOS.Actions.Services.XSK
{
    [ProductFlag(ProductCodes.XSK)]
    public class MemberHungService : ServiceBase, IMemberHungService
    {
        /*查询挂账卡		*/
        public string Query<T>(T request) where T : Request<MemberHungQuery>
        {
            
            Response<List<MemberHungInfo>> result = new Response<List<MemberHungInfo>>();
            try
            {
                // The LEFT JOIN keeps members that have no amount row, leaving their vch_amount
                // null. The comma join to the type table drops members whose type number has no
                // type row. The same @vch_input value is used in all six LIKE tests.
                string sql = @"
 	                            SELECT a.vch_memberno,	-- 编号
	                           	a.vch_member,			-- 挂账人
	                           	a.ch_typeno,   
	                           	a.vch_tel,   
	                           	a.vch_handtel,			-- vch_handtel
	                           	a.dt_birthday,
	                           	a.vch_cardno,
	                           	a.vch_group,			-- 挂账客户 
	                           	a.vch_no,
	                           	a.dt_limit,				-- 有效日期
	                           	a.num_no_limit,			-- 可挂额度
	                           	c.vch_amount			-- 余额,需解密
                               FROM v_m_member_hang a LEFT JOIN t_m_curamount_hang c ON a.vch_memberno = c.vch_memberno,t_m_member_hang_type b
                               WHERE  a.ch_typeno = b.ch_typeno 
	                           and (  ( a.vch_memberno like @vch_input
	                           or  a.vch_member like @vch_input
	                           or ifnull( vch_handtel,'' ) like @vch_input  or ifnull( vch_tel,'') like 	@vch_input		
	                           or ifnull( vch_cardno,'' ) like @vch_input  or ifnull( vch_group,'') like @vch_input ) 	 )";
                // Clients whose type is not "0" use coalesce in place of ifnull.
                if (MobilePosConfig.Current.ClientType != "0")
                    sql = sql.Replace("ifnull", "coalesce");
                List<System.Data.Common.DbParameter> pars = null;

                if (request.Data.ch_paymodeno.Equals("Z1"))//挂账卡
                {
                    // FirstOrDefault takes only the first company row and yields null when the
                    // table is empty.
                    var hqinfo=_dbHelper.ExecuteQueryAsList<HqServerLoginInfo>("select vch_servername,vch_database,vch_logId, vch_logpass from cybr_sys_company", CommandType.Text, null).FirstOrDefault();
                    // A password is not required here; a null password is replaced with an empty
                    // string further down.
                    if (hqinfo == null || string.IsNullOrEmpty(hqinfo.vch_database) || string.IsNullOrEmpty(hqinfo.vch_servername) || string.IsNullOrEmpty(hqinfo.vch_logId))
                    {
                        ReleaseLock();
                        return result.ToFailed("查询挂账卡信息失败：未设置总部数据库连接信息！");
                    }
                    else
                    {
                        string ip = string.Empty;
                        string servName = string.Empty;
                        // Splits the stored server name into a host part and a remaining part; the
                        // remaining part is appended after the resolved address.
                        CommanFun.SplitServerName(hqinfo.vch_servername, ref servName, ref ip);
                        // An unresolvable host makes GetHostAddresses throw, which the outer catch
                        // turns into a failed response.
                        var iparr = Dns.GetHostAddresses(servName);
                        if (iparr.Length <= 0)
                        {
                            ReleaseLock();
                            return result.ToFailed("查询挂账卡信息失败:解析总部数据库地址失败!");
                        }

                        hqinfo.vch_servername = iparr[0].ToString() + ip;
                        hqinfo.vch_logpass = hqinfo.vch_logpass ?? string.Empty;
                        CommanFun.GetConnectString("OrderServer", hqinfo.vch_servername, hqinfo.vch_database, hqinfo.vch_logId, hqinfo.vch_logpass);
                        var data = string.Empty;
                        ReleaseLock();
                        return result.ToSuccess("获挂账卡信息成功", data);
                    }

                }
                // With "%" the LIKE tests match any non-null value, so every member is listed. Any
                // other text is used unchanged, so callers must supply their own wildcards for
                // partial matches.
                if (string.IsNullOrWhiteSpace(request.Data.Content))
                    request.Data.Content = "%";
                //挂账卡获取
                var db = new List<System.Data.Common.DbParameter>();
                db.Add(_dbHelper.CreateParameter("@vch_input", request.Data.Content, ParameterDirection.Input));

                pars = db;
                result.Data = _dbHelper.ExecuteQueryAsList<MemberHungInfo>(sql, CommandType.Text, pars.ToArray()).ToList();

                if (result.Data != null)
                {
                    foreach (var item in result.Data)
                    {
                        // Only stored amounts are decrypted; members without an amount row keep a
                        // null balance.
                        if (item.vch_amount != null)
                            item.vch_amount = ServerApi.of_decrypt(item.vch_amount);
                    }
                }
                ReleaseLock();
                return result.ToSuccess("获挂账卡信息成功", result.Data);
            }
            catch (Exception ex)
            {
                ReleaseLock();
                // The failure message carries the full exception text, including the stack trace.
                return result.ToFailed("获挂账卡信息失败： " + ex.ToString());
            }
        }
    }
}
