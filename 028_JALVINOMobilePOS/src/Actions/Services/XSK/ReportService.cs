/*
 * Answers the mobile POS report and bill queries. Query sends each request to one handler by its
 * ReportName, and every handler returns a JSON string built with ToSuccess or ToFailed. Most
 * handlers take the service lock through GetLock and release it before returning. The date-based
 * reports get their window by calling ReportTimestamp and parsing its JSON back. When
 * XSKHelper.IsOnLine() is true, the parameters go to XSKHelper.GetReportData and the local
 * database is not read; otherwise SQL written with ifnull is rewritten to coalesce, or swapped for
 * PostgreSQL-style text, whenever MobilePosConfig.Current.ClientType is not "0". The summary
 * report builds item/value tables in QrySumtoday or QryYesterday, and the bill detail queries fill
 * each dish line's notes through GetOrderMemoMaterial.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EVMETOR.Core;
using JALVINO.MobilePOS.Business;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.ServiceModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace JALVINO.MobilePOS.Actions.Services.XSK
{
    /// <summary>
    /// 报表服务
    /// </summary>
    [ProductFlag(ProductCodes.JALVINO)]
    public class ReportService : ServiceBase, IReportService
    {
        /// <summary>
        /// Single entry point for every report in this service: the request's ReportName picks one
        /// handler, and that handler's JSON string is returned unchanged. The generic constraint
        /// only requires a Request&lt;ReportQuery&gt;, so any subtype is passed straight to
        /// handlers typed on the base request.
        /// </summary>
        public string Query<T>(T request) where T : Request<ReportQuery>
        {
            // Matching is exact and case-sensitive, so a name that differs only in case falls to
            // default; a null ReportName also lands in default, because a switch on a null string
            // matches no case.
            switch (request.Data.ReportName)
            {
                case "ServerTime": //服务器时间
                    // The server time needs no parameters, so the request is not passed on.
                    return GetServerTime();
                case "ReportTimestamp": //营业日期时间段
                    return ReportTimestamp(request);
                case "ReportDishSale": //菜品营业情况报表
                    return ReportDishSale(request);
                case "ReportDishReturn": //退菜情况报表
                    return ReportDishReturn(request);
                case "ReportCheckout": //收银情况报表
                    return ReportCheckout(request);
                case "ReportComprehensive": //营业情况综合查询
                    return ReportComprehensive(request);
                case "BusinessBillQuery": //营业单据查询
                    return BusinessBillQuery(request);
                case "BusinessBillDetailQuery": //营业单据明细查询
                    return BusinessBillDetailQuery(request);
                case "PrintBillDataQuery": //查询账单数据
                    return PrintBillDataQuery(request);
                case "SettlementInfoQuery": //查询账单数据
                    return SettlementInfoQuery(request);
                case "QueryTableState": //查询台况数据
                    return QueryTableState(request);
                case "BillPrintFooter": //结账单打印尾语
                    return BillPrintFooter(request);
                // The name "BillTotoalAmtQuery" is served by QueryBillTotoalAmtQuery, which takes
                // no service lock and reports failures with the exception message only.
                case "BillTotoalAmtQuery": //查询总单金额
                    return QueryBillTotoalAmtQuery(request);
                default:
                    // An unknown name gives a failed response rather than an exception, so callers
                    // must inspect the response code.
                    return new Response<DefaultRequest>().ToFailed("未知的报表");
             }
        }

        /// <summary>
        /// 获取系统时间
        /// </summary>
        /// <returns>成功：服务器时间； 失败：(-1+具体异常信息)</returns>
        public string GetServerTime()
        {
            // The time travels as text in DefaultResponse.Content rather than as a typed value.
            var response = new Response<DefaultResponse> { Data = new DefaultResponse() };
            try
            {
                // Uses the server's local clock with 24-hour hours and whole seconds; for example,
                // seven minutes past two in the afternoon is written as 14:07:00.
                response.Data.Content = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                var data = response.Data;
                return response.ToSuccess("服务器时间查询成功", data);
            }
            catch (Exception ex)
            {
                // The failure text carries ex.ToString(), which includes the exception type and
                // stack trace.
                return response.ToFailed("服务器时间查询失败：" + ex.ToString());
            }
        }

        /// <summary>
        /// 营业日时间段
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ReportTimestamp(Request<ReportQuery> request)
        {
            // Resolves the reporting window from datetype: "t" runs from the end of the last day
            // close up to now, "y" spans the last closed business day, and "b" covers the caller's
            // whole dates. Most other reports call this method and parse its JSON back as
            // Response<List<ReportTimestampQueryResponse>>, taking the first entry. The list shape
            // passed to ToSuccess below must therefore stay as it is, even though this response is
            // declared over a single item.
            var response = new Response<ReportTimestampQueryResponse>();

            string adt1 = string.Empty;
            string adt2 = string.Empty;
            // Read once, so the "t" end bound and the midnight fallback come from the same clock
            // reading.
            DateTime operdate = DateTime.Now;
            
            try
            {
                var parms = request.Data.ReportParms;
                string begdate = "";
                string enddate = "";
                string datetype = "";
                // Parameter names are compared ignoring case under the current culture. If a name
                // appears twice, the later value wins. Parameters other than these three are
                // ignored.
                foreach (var item in parms)
                {
                    if (item.Name.Equals("adt1", StringComparison.CurrentCultureIgnoreCase)) begdate = item.StrData;
                    if (item.Name.Equals("adt2", StringComparison.CurrentCultureIgnoreCase)) enddate = item.StrData;
                    if (item.Name.Equals("datetype", StringComparison.CurrentCultureIgnoreCase)) datetype = item.StrData;
                }

                // datetype is lowercased, so "T" and "t" behave alike. An empty or unrecognised
                // value matches none of the branches and leaves both bounds as empty strings.
                if (datetype.ToLower() == "t")
                {
                    adt2 = operdate.ToString("yyyy-MM-dd HH:mm:ss");
                    // The start is the end time of the most recent day close, so "today" here
                    // means everything since the last close rather than since midnight.
                    var dateend = _dbHelper.ExecuteQueryAsSingle("Select Max(dt_end) from cybr_u_day_sumup;");
                    // With no close recorded, the maximum is empty and the window starts at
                    // midnight of the current day; a request at 10:30 then gets 00:00:00 through
                    // 10:30 of that day.
                    if (string.IsNullOrEmpty(dateend.ToString()))
                        adt1 = operdate.ToString("yyyy-MM-dd") + " 00:00:00";
                    else
                        adt1 = string.IsNullOrEmpty(dateend.ToString()) ? operdate.ToString("yyyy-MM-dd") + " 00:00:00" : dateend.ToString();

                }
                else if (datetype.ToLower() == "y")
                {
                    // The two maxima are taken independently, so they describe one close only
                    // while the latest begin and the latest end belong to the same row.
                    var tb = _dbHelper.ExecuteQueryAsDataTable("Select Max(dt_begin),Max(dt_end)from cybr_u_day_sumup");
                    // An aggregate query returns a single row even on an empty table, so this
                    // guard only matters if the helper returns no table rows at all.
                    if (tb.Rows.Count > 0)
                    {
                        // A blank begin means no close has been recorded; the window then becomes
                        // the whole previous calendar day, 00:00:00 to 23:59:59.
                        if (string.IsNullOrWhiteSpace(tb.Rows[0][0].ToString()))
                        {
                            adt1 = operdate.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00:00";
                            adt2 = operdate.AddDays(-1).ToString("yyyy-MM-dd") + " 23:59:59";
                        }
                        else
                        {
                            // The stored values are passed on as their ToString text, so their
                            // layout depends on the provider and the current culture; callers turn
                            // them back into dates with Convert.ToDateTime or pass them on as
                            // text.
                            adt1 = tb.Rows[0][0].ToString();
                            adt2 = tb.Rows[0][1].ToString();
                        }

                    }
                }
                else if (datetype.ToLower() == "b")
                {
                    // Custom range where adt1 and adt2 are bare dates: D1 and D2 become D1
                    // 00:00:00 through D2 23:59:59, so both end days are included in full. Nothing
                    // is validated here; a malformed date only fails when a caller converts the
                    // bound.
                    adt1 = begdate + " 00:00:00";
                    adt2 = enddate + " 23:59:59";
                }
                // Always a one-element list, which callers read with FirstOrDefault.
                var data = new List<ReportTimestampQueryResponse>
                {
                    new ReportTimestampQueryResponse{
                        dt_begin = adt1,
                        dt_end = adt2
                    }
                };

                return response.ToSuccess("营业日时间查询成功", data);
            }
            catch (Exception ex)
            {
                // The failure message carries the full exception text, including the stack trace.
                return response.ToFailed("营业日时间查询失败!" + ex.ToString());
            }
        }

        /// <summary>
        /// 菜品营业情况报表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ReportDishSale(Request<ReportQuery> request)
        {
            // Dish sales report. For checked-out bills (ch_state 'Y') whose dt_operdate is in the
            // ReportTimestamp window, it sums net quantity and discounted amount. Rows are grouped
            // by dish series ("d"), dish type ("x") or single dish and spec (anything else), and
            // can be filtered by a code pattern in ch_no.
            var response = new Response<List<ReportDishSaleQueryResponse>>();
            try
            {
                #region 业务逻辑

                // When the lock is not obtained, the method returns the busy message straight away
                // and runs no query.
                if (!GetLock())
                {
                    return new Response<List<ReportDishSaleQueryResponse>>().ToFailed(_systemBusyMsg);
                }

                var parms = request.Data.ReportParms;
                // The window comes from calling ReportTimestamp on the same request and parsing
                // its JSON, so datetype, adt1 and adt2 are interpreted there, not here.
                var times = JsonConvert.DeserializeObject<Response<List<ReportTimestampQueryResponse>>>(ReportTimestamp(request));
                var time = times.Data.FirstOrDefault();
                string begdate = "";
                string enddate = "";
                string datetype = "";
                string reptype = "";
                string ch_no = "";
                // adt1, adt2 and datetype are read here too, but begdate and enddate are
                // overwritten from the ReportTimestamp result right after the loop; only reptype
                // and ch_no take effect.
                foreach (var item in parms)
                {
                    if (item.Name.Equals("adt1", StringComparison.CurrentCultureIgnoreCase)) begdate = item.StrData;
                    if (item.Name.Equals("adt2", StringComparison.CurrentCultureIgnoreCase)) enddate = item.StrData;
                    if (item.Name.Equals("datetype", StringComparison.CurrentCultureIgnoreCase)) datetype = item.StrData;
                    if (item.Name.Equals("reptype", StringComparison.CurrentCultureIgnoreCase)) reptype = item.StrData;
                    if (item.Name.Equals("ch_no", StringComparison.CurrentCultureIgnoreCase)) ch_no = item.StrData;
                }
                // Both bounds are reformatted to yyyy-MM-dd HH:mm:ss before being written into the
                // SQL text. A bound that cannot be parsed, such as the empty strings left by an
                // unknown datetype, throws into the catch.
                begdate = Convert.ToDateTime(time.dt_begin).ToString("yyyy-MM-dd HH:mm:ss");
                enddate = Convert.ToDateTime(time.dt_end).ToString("yyyy-MM-dd HH:mm:ss");

                List<ReportDishSaleQueryResponse> data = null;
                // Online mode: BeginDate, EndDate, RepType, ChNo and ReportName go to the remote
                // report source, and its reply replaces the local query completely.
                if (XSKHelper.IsOnLine())
                {
                    JObject obj = new JObject();
                    obj.Add("BeginDate", begdate);
                    obj.Add("EndDate", enddate);
                    obj.Add("RepType", reptype);
                    obj.Add("ChNo", ch_no);
                    obj.Add("ReportName", request.Data.ReportName);
                    var result = XSKHelper.GetReportData(obj);
                    // Serialising the reply and parsing it again converts it into the typed list.
                    // A reply whose shape does not fit ReportDishSaleQueryResponse throws here and
                    // is reported through the catch.
                    data = JsonConvert.DeserializeObject<List<ReportDishSaleQueryResponse>>(JsonConvert.SerializeObject(result));
                    // The lock is released before this early return, just as it is on the local
                    // path.
                    ReleaseLock();
                    return response.ToSuccess("菜品营业情况报表查询成功", data);
                }

                // reptype is lowercased. "d" groups by series, "x" by type, and every other value,
                // empty included, by dish.
                switch (reptype.ToLower())
                {
                    case "d"://统计大类
                        {
                            // Per series, num is ordered minus returned quantity, and amount is
                            // ((qty - back) * price + add-on price) * int_discount * 0.01. For
                            // example, 3 ordered, 1 returned, price 20, add-on 5 and discount 90
                            // give (2*20+5)*0.9 = 40.5. The where clause leaves out presented
                            // lines, as does the matching manager query mentioned in the SQL
                            // comment.
                            string sql = @"Select b.ch_seriesno as ch_no,	    --大类编码
    		                                           s.vch_seriesname as ch_name,			-- 大类名称 
    		                                           sum(num_num - num_back) as num ,		--消费数量
    		                                           sum(case ch_presentflag when 'Y' then 0 ELSE ((num_num - num_back) * num_price + num_price_add) * int_discount * 0.01 end) as amount --金额
    		                                           from cybr_u_orderdish a,cybr_bt_dish b,cybr_u_checkout_master c ,cybr_bt_dish_series s
    		                                           where trim(a.ch_dishno) = trim(b.ch_dishno) AND trim(b.ch_seriesno) = trim(s.ch_seriesno) 
    		                                           and trim(a.ch_payno) = trim(c.ch_payno) and c.ch_state = 'Y'  
    		                                           and ifnull(a.ch_presentflag,'')<>'Y' -- 与经理查询一致，不含赠送
    		                                           and b.ch_seriesno like @ch_no and c.dt_operdate >='{0}' and c.dt_operdate <= '{1}'
    		                                           GROUP BY b.ch_seriesno,s.vch_seriesname ";
                            // An empty ch_no becomes '%', so LIKE matches every code. A code
                            // without wildcards matches only that code, and a caller may send its
                            // own % pattern.
                            string param = ch_no == "" ? "%" : ch_no;
                            // Only the two dates are written into the text; the code filter stays
                            // a bound @ch_no parameter.
                            sql = string.Format(sql, begdate, enddate);
                            // For any ClientType other than "0", every ifnull in the text becomes
                            // coalesce. The same swap is applied before nearly every query in this
                            // class, so new SQL should keep using ifnull with two arguments.
                            if (MobilePosConfig.Current.ClientType != "0")
                            {
                                sql = sql.Replace("ifnull", "coalesce");
                            }
                            // The helper's result is cast with as, so a return type other than
                            // List<ReportDishSaleQueryResponse> leaves data null and the success
                            // response carries no list.
                            data = _dbHelper.ExecuteQueryAsList<ReportDishSaleQueryResponse>(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@ch_no", param, ParameterDirection.Input, null) }) as List<ReportDishSaleQueryResponse>;
                        }
                        break;
                    case "x"://统计小类
                        {
                            // Same quantity and amount formulas as the series query, joined
                            // through cybr_bt_dish_type and grouped by ch_typeno.
                            string sql = @"Select  b.ch_typeno as ch_no,			--小类编码
    		                                              t.vch_typename as ch_name,				--小类名称 
    		                                               sum(num_num - num_back) as num,		--消费数量
    		                                               sum(case ch_presentflag when 'Y' then 0 ELSE ((num_num - num_back) * num_price + num_price_add) * int_discount * 0.01 end) as amount --金额
    		                                              from cybr_u_orderdish a,cybr_bt_dish b,cybr_u_checkout_master c ,cybr_bt_dish_type t
    		                                              where trim(a.ch_dishno) = trim(b.ch_dishno) AND trim(b.ch_typeno)=trim(t.ch_typeno) 
    		                                              and trim(a.ch_payno) = trim(c.ch_payno) and c.ch_state = 'Y' and ifnull(a.ch_presentflag,'')<>'Y'
    		                                              AND b.ch_typeno LIKE @ch_no and c.dt_operdate >= '{0}' and c.dt_operdate <='{1}'
    		                                              GROUP BY b.ch_typeno,t.vch_typename";
                            string param = ch_no == "" ? "%" : ch_no;
                            sql = string.Format(sql, begdate, enddate);
                            if (MobilePosConfig.Current.ClientType != "0")
                            {
                                sql = sql.Replace("ifnull", "coalesce");
                            }
                            data = _dbHelper.ExecuteQueryAsList<ReportDishSaleQueryResponse>(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@ch_no", param, ParameterDirection.Input, null) }) as List<ReportDishSaleQueryResponse>;
                        }
                        break;
                    default://统计菜品
                        {
                            // The name gets the spec in parentheses when the right-trimmed spec is
                            // not empty. Grouping includes vch_spec, so one dish sold in two specs
                            // yields two rows.
                            string sql = @"SELECT a.ch_dishno as ch_no,				--菜品编码
    		                                               b.vch_dishname || CASE WHEN RTRIM(a.vch_spec)>'' then '('||a.vch_spec||')' ELSE '' end as ch_name,			--菜品名称
    		                                               sum(num_num - num_back) as num ,		--消费数量
    		                                               sum(case ch_presentflag when 'Y' then 0 ELSE ((num_num - num_back) * num_price + num_price_add) * int_discount * 0.01 end) as amount --金额
    		                                              from cybr_u_orderdish a,cybr_bt_dish b,cybr_u_checkout_master c  
    		                                              where trim(a.ch_dishno) = trim(b.ch_dishno) and trim(a.ch_payno) = trim(c.ch_payno) and c.ch_state = 'Y' 
    		                                              AND b.ch_dishno LIKE @ch_no and c.dt_operdate >='{0}' and c.dt_operdate <= '{1}'
    		                                              and ifnull(ch_presentflag,'')<>'Y'
    		                                              GROUP BY a.ch_dishno,b.vch_dishname ,a.vch_spec";
                            string param = ch_no == "" ? "%" : ch_no;
                            sql = string.Format(sql, begdate, enddate);
                            if (MobilePosConfig.Current.ClientType != "0")
                            {
                                sql = sql.Replace("ifnull", "coalesce");
                            }
                            data = _dbHelper.ExecuteQueryAsList<ReportDishSaleQueryResponse>(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@ch_no", param, ParameterDirection.Input, null) }) as List<ReportDishSaleQueryResponse>;
                        }
                        break;
                }
                // The lock is released before the success response is built.
                ReleaseLock();
                return response.ToSuccess("菜品营业情况报表查询成功", data);
                #endregion
            }
            catch (Exception ex)
            {
                ReleaseLock();
                // The message carries the full exception text.
                return response.ToFailed("菜品营业情况报表查询失败!" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// 退菜情况报表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ReportDishReturn(Request<ReportQuery> request)
        {
            // Returned-dish report over v_u_orderdish lines with num_back > 0 on checked-out
            // bills, excluding presented lines. Rows are grouped by dish and spec in both
            // branches. The branches differ only in what ch_no filters: "d" matches the line's
            // vch_operID, and any other reptype matches the vch_impower of a cybr_u_orderdish_log
            // entry of ch_type '1' for that line.
            var response = new Response<List<ReportDishReturnQueryResponse>>();
            try
            {
                #region 业务逻辑

                // A busy lock ends the call with the busy message and no query.
                if (!GetLock())
                {
                    return new Response<List<ReportDishReturnQueryResponse>>().ToFailed(_systemBusyMsg);
                }

                var parms = request.Data.ReportParms;

                string begdate = "";
                string enddate = "";
                string datetype = "";
                string reptype = "";
                string ch_no = "";
                // The window comes from ReportTimestamp, as in the dish sales report, so adt1 and
                // adt2 read in the loop are overwritten below.
                var times = JsonConvert.DeserializeObject<Response<List<ReportTimestampQueryResponse>>>(ReportTimestamp(request));
                var time = times.Data.FirstOrDefault();
                foreach (var item in parms)
                {
                    if (item.Name.Equals("adt1", StringComparison.CurrentCultureIgnoreCase)) begdate = item.StrData;
                    if (item.Name.Equals("adt2", StringComparison.CurrentCultureIgnoreCase)) enddate = item.StrData;
                    if (item.Name.Equals("datetype", StringComparison.CurrentCultureIgnoreCase)) datetype = item.StrData;
                    if (item.Name.Equals("reptype", StringComparison.CurrentCultureIgnoreCase)) reptype = item.StrData;
                    if (item.Name.Equals("ch_no", StringComparison.CurrentCultureIgnoreCase)) ch_no = item.StrData;
                }

                // Reformatted to yyyy-MM-dd HH:mm:ss for the BETWEEN test, which includes both
                // ends.
                begdate = Convert.ToDateTime(time.dt_begin).ToString("yyyy-MM-dd HH:mm:ss");
                enddate = Convert.ToDateTime(time.dt_end).ToString("yyyy-MM-dd HH:mm:ss");

                List<ReportDishReturnQueryResponse> data = null;
                // Online mode sends the same five fields as the dish sales report, including this
                // report's name, and returns the remote list directly.
                if (XSKHelper.IsOnLine())
                {
                    JObject obj = new JObject();
                    obj.Add("BeginDate", begdate);
                    obj.Add("EndDate", enddate);
                    obj.Add("RepType", reptype);
                    obj.Add("ChNo", ch_no);
                    obj.Add("ReportName", request.Data.ReportName);
                    var result = XSKHelper.GetReportData(obj);
                    data = JsonConvert.DeserializeObject<List<ReportDishReturnQueryResponse>>(JsonConvert.SerializeObject(result));
                    ReleaseLock();
                    return response.ToSuccess("菜品营业情况报表查询成功", data);
                }
                // reptype is lowercased; only "d" selects the operator filter, and every other
                // value selects the log-based filter.
                switch (reptype.ToLower())
                {
                    case "d":
                        {
                            // The amount for each returned line is looked up again. A scalar
                            // subquery finds the line by bill, table and int_id in
                            // cybr_u_orderdish and cybr_u_tmp_orderdish (union all). It takes
                            // returned quantity times price, adds the returned add-ons from
                            // cybr_u_orderdish_memo, applies the line discount and rounds to 2
                            // places. For example, 2 returned at 15 with returned add-ons worth 3
                            // and discount 80 give (2*15+3)*0.8 = 26.40.
                            string sql = @"Select a.ch_dishno as ch_no,b.vch_dishname||CASE WHEN trim(a.vch_spec)>'' then '('||a.vch_spec||')' ELSE '' end as ch_name,
 		                                         sum(a.num_back) as num ,
 		                                          sum(round((case a.ch_presentflag when 'Y' then 0 else (
                                                 SELECT  m.num_back * m.num_price + ifnull((Select sum(num_back * num_price_add)
	                                              from cybr_u_orderdish_memo 
	                                              where ch_billno = m.ch_billno and ch_tableno = m.ch_tableno and int_id = m.int_id),0)
                                              	FROM (select ch_billno,ch_tableno,int_id,num_back,num_price from cybr_u_orderdish union all select ch_billno,ch_tableno,int_id,num_back,num_price from cybr_u_tmp_orderdish) as m 
                                                WHERE trim(m.ch_billno) = trim(a.ch_billno) and trim(m.ch_tableno) = trim(a.ch_tableno) AND m.int_id = a.int_id
                                                  ) * a.int_discount * 0.01 end ),2)) as amount 
 		                                         from v_u_orderdish a,cybr_bt_dish b ,cybr_u_checkout_master c 
 		                                         where trim(a.ch_dishno) = trim(b.ch_dishno) and a.num_back > 0 
 		                                         and a.ch_presentflag <> 'Y'  and trim(a.ch_payno) = trim(c.ch_payno) and c.ch_state = 'Y' 
 		                                         and c.dt_operdate between '{0}' and '{1}' AND a.vch_operID LIKE @ch_no
 		                                         group by a.ch_dishno,b.vch_dishname,a.vch_spec";
                            // An empty ch_no becomes '%', which matches every operator id that is
                            // not null.
                            string param = ch_no == "" ? "%" : ch_no;
                            sql = string.Format(sql, begdate, enddate);
                            // Same dialect swap as elsewhere, written with string.Equals; it fires
                            // for every ClientType other than "0", null included.
                            if (!string.Equals(MobilePosConfig.Current.ClientType, "0"))
                            {
                                sql = sql.Replace("ifnull", "coalesce");
                            }
                            data = _dbHelper.ExecuteQueryAsList<ReportDishReturnQueryResponse>(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@ch_no", param, ParameterDirection.Input, null) }) as List<ReportDishReturnQueryResponse>;
                        }
                        break;
                    default://统计员工
                        {
                            // Same amount formula as the "d" branch. The filter is an EXISTS on
                            // cybr_u_orderdish_log joined by int_orderflow = int_flowid, with
                            // ch_type '1' and vch_impower LIKE @ch_no. Even with ch_no empty, a
                            // line is therefore counted only if it has at least one such log entry
                            // with a non-null vch_impower.
                            string sql = @"Select a.ch_dishno as ch_no, b.vch_dishname||CASE WHEN trim(a.vch_spec)>'' then '('||a.vch_spec||')' ELSE '' end as ch_name,
 		                                         sum(a.num_back) as num ,
 		                                         sum(round((case a.ch_presentflag when 'Y' then 0 else (
                                                  SELECT  m.num_back * m.num_price + ifnull((Select sum(num_back * num_price_add)
	                                              from cybr_u_orderdish_memo 
	                                              where ch_billno = m.ch_billno and ch_tableno = m.ch_tableno and int_id = m.int_id),0)
                                                 FROM (select ch_billno,ch_tableno,int_id,num_back,num_price from cybr_u_orderdish union all select ch_billno,ch_tableno,int_id,num_back,num_price from cybr_u_tmp_orderdish) as m 
                                                WHERE trim(m.ch_billno) = trim(a.ch_billno) and trim(m.ch_tableno) = trim(a.ch_tableno) AND m.int_id = a.int_id
                                                 ) * a.int_discount * 0.01 end ),2)) as amount
 		                                         from v_u_orderdish a,cybr_bt_dish b ,cybr_u_checkout_master c 
 		                                         where trim(a.ch_dishno) = trim(b.ch_dishno) and a.num_back > 0 
 		                                         and a.ch_presentflag <> 'Y'  and trim(a.ch_payno) = trim(c.ch_payno) and c.ch_state = 'Y' 
 		                                         and c.dt_operdate between '{0}' and '{1}'  
 		                                         AND EXISTS(select 1 from cybr_u_orderdish_log l where l.int_orderflow = a.int_flowid and l.ch_type = '1' AND l.vch_impower LIKE @ch_no)
 		                                         group by a.ch_dishno,b.vch_dishname,a.vch_spec ";
                            var param = ch_no == "" ? "%" : ch_no;
                            sql = string.Format(sql, begdate, enddate);
                            if (!string.Equals(MobilePosConfig.Current.ClientType, "0"))
                            {
                                sql = sql.Replace("ifnull", "coalesce");
                            }
                            data = _dbHelper.ExecuteQueryAsList<ReportDishReturnQueryResponse>(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@ch_no", param, ParameterDirection.Input, null) }) as List<ReportDishReturnQueryResponse>;
                        }
                        break;
                }
                ReleaseLock();
                // The lock is released before the success response is built.
                return response.ToSuccess("退菜情况报表查询成功", data);
                #endregion
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("退菜情况报表查询失败!" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// 收银情况报表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ReportCheckout(Request<ReportQuery> request)
        {
            // Cashier report over checkout detail rows of checked-out bills, where the detail
            // row's own dt_operdate must be in the window. reptype "p" groups by payment mode and
            // every other value groups by operator. The rows are read into a DataTable and mapped
            // by hand with TryStr, TryInt and TryDec, because the "0" branch returns amount and
            // face as padded text.
            var response = new Response<List<ReportCheckoutQueryResponse>>();
            try
            {
                #region 业务逻辑

                // A busy lock returns the busy message before anything is read.
                if (!GetLock())
                {
                    return new Response<List<ReportCheckoutQueryResponse>>().ToFailed(_systemBusyMsg);
                }
                var parms = request.Data.ReportParms;

                string begdate = "";
                string enddate = "";
                string datetype = "";
                string reptype = "";
                string ch_no = "";
                var times = JsonConvert.DeserializeObject<Response<List<ReportTimestampQueryResponse>>>(ReportTimestamp(request));
                var time = times.Data.FirstOrDefault();
                foreach (var item in parms)
                {
                    if (item.Name.Equals("adt1", StringComparison.CurrentCultureIgnoreCase)) begdate = item.StrData;
                    if (item.Name.Equals("adt2", StringComparison.CurrentCultureIgnoreCase)) enddate = item.StrData;
                    if (item.Name.Equals("datetype", StringComparison.CurrentCultureIgnoreCase)) datetype = item.StrData;
                    if (item.Name.Equals("reptype", StringComparison.CurrentCultureIgnoreCase)) reptype = item.StrData;
                    if (item.Name.Equals("ch_no", StringComparison.CurrentCultureIgnoreCase)) ch_no = item.StrData;
                }

                begdate = Convert.ToDateTime(time.dt_begin).ToString("yyyy-MM-dd HH:mm:ss");
                enddate = Convert.ToDateTime(time.dt_end).ToString("yyyy-MM-dd HH:mm:ss");

                // Starts as an empty list, so a window with no payments still returns an empty
                // array rather than null.
                List<ReportCheckoutQueryResponse> data = new List<ReportCheckoutQueryResponse>();
                // Online mode sends the same five fields as the dish reports.
                if (XSKHelper.IsOnLine())
                {
                    JObject obj = new JObject();
                    obj.Add("BeginDate", begdate);
                    obj.Add("EndDate", enddate);
                    obj.Add("RepType", reptype);
                    obj.Add("ChNo", ch_no);
                    obj.Add("ReportName", request.Data.ReportName);
                    var result = XSKHelper.GetReportData(obj);
                    data = JsonConvert.DeserializeObject<List<ReportCheckoutQueryResponse>>(JsonConvert.SerializeObject(result));
                    ReleaseLock();
                    return response.ToSuccess("收银情况报表查询成功", data);
                }

                string sql = string.Empty;
                // Lowercased comparison, so "P" also selects the per-payment-mode grouping.
                if (reptype.ToLower().Equals("p"))
                {
                    if (MobilePosConfig.Current.ClientType != "0")
                    {
                        // num counts detail rows rather than distinct bills, and amount sums
                        // num_realamount. face sums num_face, except for modes with ch_type '4':
                        // there a face at least as large in magnitude as the paid amount is kept,
                        // and a smaller one is multiplied by vch_voucherno read as a number (null
                        // counts as 0). For example, face 10, paid 30 and voucher number 3 give
                        // 30.
                        sql = string.Format(@"SELECT 
   		                                      a.ch_paymodeno as ch_no, 
   		                                      c.vch_paymode as ch_name,
   		                                      count(a.ch_payno) as num,
   		                                      cast(sum(a.num_realamount*1.00) as decimal) as amount,
   		                                      cast(COALESCE(sum(case when c.ch_type <> '4' then a.num_face*1.00 
   		                                      when abs(a.num_face*1.00) >= abs(a.num_payamount*1.00 ) then a.num_face else a.num_face*1.00* cast(COALESCE(vch_voucherno,'0') as decimal ) end),0) as decimal) as face
   		                                      from cybr_u_checkout_detail a,cybr_u_checkout_master b, cybr_bt_paymode c 
   		                                      where trim(a.ch_payno) = trim(b.ch_payno) and b.ch_state = 'Y' 
   		                                      and trim(a.ch_paymodeno)  = trim(c.ch_paymodeno) AND a.vch_operID LIKE @ch_no
   		                                      and a.dt_operdate between '{0}' and '{1}'
   		                                      group by a.ch_paymodeno,c.vch_paymode", begdate, enddate);
                    }
                    else
                    {
                        // Same aggregation wrapped in an outer select that pads amount and face as
                        // text. A value with no decimal point gets ".00" appended, so 12 becomes
                        // 12.00; one whose value times 100 ends in the character 0 gets one more
                        // "0".
                        sql = string.Format(@"
                        select ch_no,ch_name,num,
                          (case when amount not like '%.%' then amount || '.00' when substr(amount * 100, length(amount * 100)) = '0' then amount || '0'  
                         else amount end ) amount ,
                          (case when face not like '%.%' then face || '.00' when substr(face * 100, length(face * 100)) = '0' then face || '0' 
                          else face end ) face from
                                        (SELECT 
   		                                      a.ch_paymodeno as ch_no, 
   		                                      c.vch_paymode as ch_name,
   		                                      count(a.ch_payno) as num,
   		                                      cast(sum(a.num_realamount*1.00) as decimal) as amount,
   		                                      cast(ifnull(sum(case when c.ch_type <> '4' then a.num_face*1.00 
   		                                      when abs(a.num_face*1.00) >= abs(a.num_payamount*1.00 ) then a.num_face else a.num_face*1.00* cast(ifnull(vch_voucherno,'0') as decimal ) end),0) as decimal) as face
   		                                      from cybr_u_checkout_detail a,cybr_u_checkout_master b, cybr_bt_paymode c 
   		                                      where trim(a.ch_payno) = trim(b.ch_payno) and b.ch_state = 'Y' 
   		                                      and trim(a.ch_paymodeno)  = trim(c.ch_paymodeno) AND a.vch_operID LIKE @ch_no
   		                                      and a.dt_operdate between '{0}' and '{1}'
   		                                      group by a.ch_paymodeno,c.vch_paymode) tb ", begdate, enddate);
                    }
                }
                else
                {
                    // Per operator, ch_name is the employee name from cybr_sys_emp, falling back
                    // to the operator id when there is none. In this grouping vch_voucherno is
                    // cast to int rather than decimal.
                    if (MobilePosConfig.Current.ClientType != "0")
                    {
                        sql = string.Format(@"SELECT  a.vch_operID as ch_no,
 		                                              COALESCE((select vch_empname from cybr_sys_emp where vch_empno = a.vch_operID), a.vch_operID) as ch_name, 
 		                                              count(a.ch_payno)as num,
 		                                              cast(sum(a.num_realamount) as decimal) as amount,
 		                                              cast(COALESCE(sum(case when c.ch_type <> '4' then a.num_face
 		                                              when abs(a.num_face) >= abs(a.num_payamount ) then a.num_face else a.num_face * cast(COALESCE(vch_voucherno,'0') as int) end),0) as decimal) as face
 		                                             from cybr_u_checkout_detail a,cybr_u_checkout_master b, cybr_bt_paymode c 
 		                                             where trim(a.ch_payno) = trim(b.ch_payno) and b.ch_state = 'Y' AND a.vch_operID LIKE @ch_no
 		                                             and trim(a.ch_paymodeno)  = trim(c.ch_paymodeno) and a.dt_operdate between '{0}' and '{1}'
 		                                             group by a.vch_operID", begdate, enddate);
                    }
                    else
                    {
                        // Same per-operator aggregation with ifnull, wrapped in the same
                        // two-decimal text padding as the payment-mode branch.
                        sql = string.Format(@"
                                     select ch_no,ch_name,num,
  (case when amount not like '%.%' then amount || '.00' when substr(amount * 100, length(amount * 100)) = '0' then amount || '0'  
 else amount end ) amount ,
  (case when face not like '%.%' then face || '.00' when substr(face * 100, length(face * 100)) = '0' then face || '0' 
  else face end ) face from
                                        (SELECT  a.vch_operID as ch_no,
 		                                              ifnull((select vch_empname from cybr_sys_emp where vch_empno = a.vch_operID), a.vch_operID) as ch_name, 
 		                                              count(a.ch_payno)as num,
 		                                              cast(sum(a.num_realamount) as decimal) as amount,
 		                                              cast(ifnull(sum(case when c.ch_type <> '4' then a.num_face
 		                                              when abs(a.num_face) >= abs(a.num_payamount ) then a.num_face else a.num_face * cast(ifnull(vch_voucherno,'0') as int) end),0) as decimal) as face
 		                                             from cybr_u_checkout_detail a,cybr_u_checkout_master b, cybr_bt_paymode c 
 		                                             where trim(a.ch_payno) = trim(b.ch_payno) and b.ch_state = 'Y' AND a.vch_operID LIKE @ch_no
 		                                             and trim(a.ch_paymodeno)  = trim(c.ch_paymodeno) and a.dt_operdate between '{0}' and '{1}'
 		                                             group by a.vch_operID) tb ", begdate, enddate);
                    }
                }

                // @ch_no, with '%' for an empty value, filters vch_operID in both groupings, so
                // even the payment-mode report can be limited to one operator.
                var tb = _dbHelper.ExecuteQueryAsDataTable(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@ch_no", ch_no == "" ? "%" : ch_no, ParameterDirection.Input, null) });
                foreach (DataRow r in tb.Rows)
                {
                    // Each row is converted field by field, so the padded text from the "0" branch
                    // becomes decimals again in the response.
                    data.Add(new ReportCheckoutQueryResponse
                    {
                        ch_no = r["ch_no"].TryStr(),
                        ch_name = r["ch_name"].TryStr(),
                        num = r["num"].TryInt(),
                        amount = r["amount"].TryDec(),
                        face = r["face"].TryDec()
                    });
                }
                ReleaseLock();
                return response.ToSuccess("收银情况报表查询成功", data);
                #endregion
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("收银情况报表查询失败!" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// 营业情况综合查询
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ReportComprehensive(Request<ReportQuery> request)
        {
            // Business summary. Returns item/value rows built by QrySumtoday when datetype is "t"
            // (the default when empty) and by QryYesterday for any other value, or the remote
            // result in online mode.
            var response = new Response<List<ReportComprehensiveQueryResponse>>();
            try
            {
                var parms = request.Data.ReportParms;
                var times = JsonConvert.DeserializeObject<Response<List<ReportTimestampQueryResponse>>>(ReportTimestamp(request));
                var time = times.Data.FirstOrDefault();

                string begdate = "";
                string enddate = "";
                string datetype = "";
                foreach (var item in parms)
                {
                    if (item.Name.Equals("adt1", StringComparison.CurrentCultureIgnoreCase)) begdate = item.StrData;
                    if (item.Name.Equals("adt2", StringComparison.CurrentCultureIgnoreCase)) enddate = item.StrData;
                    if (item.Name.Equals("datetype", StringComparison.CurrentCultureIgnoreCase)) datetype = item.StrData;
                }
                // The bounds are the plain ToString of the window values, not reformatted as in
                // the dish reports; they only feed the online request.
                begdate = time.dt_begin.ToString();
                enddate = time.dt_end.ToString();

                var data = new List<ReportComprehensiveQueryResponse>();
                   
                // This comparison and the one below are case-sensitive, so "T" goes to
                // QryYesterday, where ReportTimestamp lowercases it and computes a "t" window.
                if (string.IsNullOrWhiteSpace(datetype))
                {
                    datetype = "t";
                }

                if (XSKHelper.IsOnLine())
                {
                    JObject obj = new JObject();
                    obj.Add("BeginDate", begdate);
                    obj.Add("EndDate", enddate);
                    // This report sends DateType instead of RepType and ChNo.
                    obj.Add("DateType",datetype);
                    obj.Add("ReportName", request.Data.ReportName);
                    var result = XSKHelper.GetReportData(obj);
                    data = JsonConvert.DeserializeObject<List<ReportComprehensiveQueryResponse>>(JsonConvert.SerializeObject(result));
                    ReleaseLock();
                    return response.ToSuccess("营业情况综合查询成功", data);
                }
                if (datetype == "t")
                {
                    // QrySumtoday fills this three-column table and returns it sorted by int_id.
                    // The key is then dropped, so only item and num_num remain for the mapping.
                    var ndt = new DataTable();
                    ndt.Columns.Add(new DataColumn("int_id"));
                    ndt.Columns.Add(new DataColumn("item"));
                    ndt.Columns.Add(new DataColumn("num_num"));
                    var temp = QrySumtoday(ndt);
                    temp.Columns.Remove("int_id");
                    data = temp.ToList<ReportComprehensiveQueryResponse>() as List<ReportComprehensiveQueryResponse>;
                }
                else
                {
                    var ndt = new DataTable();
                    ndt.Columns.Add(new DataColumn("int_id"));
                    ndt.Columns.Add(new DataColumn("item"));
                    ndt.Columns.Add(new DataColumn("num_num"));
                    // QryYesterday works on the same empty table and also needs the request,
                    // because it computes its window through ReportTimestamp; here int_id is not
                    // removed before mapping.
                    var temp = QryYesterday(ndt, request);
                    data = temp.ToList<ReportComprehensiveQueryResponse>() as List<ReportComprehensiveQueryResponse>;
                }
                ReleaseLock();
                return response.ToSuccess("营业情况综合查询成功", data);
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("营业情况综合查询失败!" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// 查询账单数据
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string BusinessBillQuery(Request<ReportQuery> request)
        {
            // Lists checked-out bills whose dt_operdate is in [begin, end) together with cost,
            // discount, present, blot-out, receivable and allowance. Blot-out sums detail rows of
            // paymode 'XX' and allowance those of 'YY'. Unlike the other reports, the dates are
            // bound as parameters.
            var response = new Response<List<BusinessBillQueryResponse>>();
            try
            {
                #region 业务逻辑

                // A busy lock returns the busy message; no bill rows are read.
                if (!GetLock())
                {
                    return new Response<List<ReportCheckoutQueryResponse>>().ToFailed(_systemBusyMsg);
                }

                var parms = request.Data.ReportParms;
                var times = JsonConvert.DeserializeObject<Response<List<ReportTimestampQueryResponse>>>(ReportTimestamp(request));
                var time = times.Data.FirstOrDefault();
                string begdate = "";
                string enddate = "";
                string datetype = "";
                foreach (var item in parms)
                {
                    if (item.Name.Equals("adt1", StringComparison.CurrentCultureIgnoreCase)) begdate = item.StrData;
                    if (item.Name.Equals("adt2", StringComparison.CurrentCultureIgnoreCase)) enddate = item.StrData;
                    if (item.Name.Equals("datetype", StringComparison.CurrentCultureIgnoreCase)) datetype = item.StrData;
                }

                // Raw ToString of the window values; they are bound as parameter values, so their
                // text must be one the database can compare with, or cast to, a timestamp.
                begdate = time.dt_begin.ToString();
                enddate = time.dt_end.ToString();
                List<BusinessBillQueryResponse> data = new List<BusinessBillQueryResponse>();
                // Online mode sends only the two bounds and the report name.
                if (XSKHelper.IsOnLine())
                {
                    JObject obj = new JObject();
                    obj.Add("BeginDate", begdate);
                    obj.Add("EndDate", enddate);
                    obj.Add("ReportName", request.Data.ReportName);
                    var result = XSKHelper.GetReportData(obj);
                    data = JsonConvert.DeserializeObject<List<BusinessBillQueryResponse>>(JsonConvert.SerializeObject(result));
                    ReleaseLock();
                    return response.ToSuccess("收银情况报表查询成功", data);
                }

                var sql = string.Empty;
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    // num_ys is cost - discount - present - blot-out, with each null counted as 0;
                    // for example, cost 100, discount 10, present 5 and blot-out 0.5 give 84.5.
                    // This branch casts both bound parameters to timestamp before comparing.
                    sql = @"SELECT 
                                                 ch_payno,	-- 单号
                                                 ch_tableno,	-- 桌号
                                                 dt_operdate,	-- 日期 
                                                 num_cost,		-- 金额(消费额)
                                                 num_discount,  -- 折扣
                                                 num_present,   -- 赠送
                                                 case when ch_state = 'Y' then COALESCE((select sum(d.num_payamount) 
                                                 from cybr_u_checkout_detail d where d.ch_payno = b.ch_payno and d.ch_paymodeno = 'XX'),0.00) else 0 end as num_blotout, -- 抹零
                                                  case when ch_state = 'Y' then COALESCE( num_cost ,0) - COALESCE(num_discount,0) - COALESCE(num_present,0) 
                                                  else 0 END
                                                 - (case when ch_state = 'Y' then COALESCE((select sum(d.num_payamount) 
                                                 from cybr_u_checkout_detail d where d.ch_payno = b.ch_payno and d.ch_paymodeno = 'XX'),0.00) else 0 END) as num_ys, -- 应收
                                                 (case when ch_state = 'Y' then COALESCE((select sum(d.num_payamount) from cybr_u_checkout_detail d 
                                                 where trim(d.ch_payno) = trim(b.ch_payno) and d.ch_paymodeno = 'YY'),0.00) else 0 end) as nm_free -- 折让
                                                 FROM cybr_u_checkout_master b
                                                 where b.ch_state = 'Y' 
                                                 and b.dt_operdate >= cast(@begdate as timestamp) 
                                                 and b.dt_operdate < cast(@enddate as timestamp)";
                }
                else
                {
                    // Same columns with ifnull. dt_operdate is returned as stored, and the bounds
                    // are compared as given, with the end exclusive.
                    sql = @"SELECT 
                                                 ch_payno,	-- 单号
                                                 ch_tableno,	-- 桌号
                                                 --strftime('%Y-%m-%d %H:%M:%S',dt_operdate) as dt_operdate,	-- 日期 
                                                 dt_operdate,
                                                 num_cost,		-- 金额(消费额)
                                                 num_discount,  -- 折扣
                                                 num_present,   -- 赠送
                                                 case when ch_state = 'Y' then ifnull((select sum(d.num_payamount) 
                                                 from cybr_u_checkout_detail d where d.ch_payno = b.ch_payno and d.ch_paymodeno = 'XX'),0.00) else 0 end as num_blotout, -- 抹零
                                                  case when ch_state = 'Y' then ifnull( num_cost ,0) - ifnull(num_discount,0) - ifnull(num_present,0) 
                                                  else 0 END
                                                 - (case when ch_state = 'Y' then ifnull((select sum(d.num_payamount) 
                                                 from cybr_u_checkout_detail d where d.ch_payno = b.ch_payno and d.ch_paymodeno = 'XX'),0.00) else 0 END) as num_ys, -- 应收
                                                 (case when ch_state = 'Y' then ifnull((select sum(d.num_payamount) from cybr_u_checkout_detail d 
                                                 where trim(d.ch_payno) = trim(b.ch_payno) and d.ch_paymodeno = 'YY'),0.00) else 0 end) as nm_free -- 折让
                                                 FROM cybr_u_checkout_master b
                                                 where b.ch_state = 'Y' 
                                                 and b.dt_operdate >= @begdate 
                                                 and b.dt_operdate < @enddate";
                }
                // Both bounds are bound parameters here, so no date text is inserted into the SQL.
                data = _dbHelper.ExecuteQueryAsList<BusinessBillQueryResponse>(sql, CommandType.Text, new DbParameter[]
                {
                    _dbHelper.CreateParameter("@begdate", begdate, ParameterDirection.Input, null),
                    _dbHelper.CreateParameter("@enddate", enddate, ParameterDirection.Input, null)
                }) as List<BusinessBillQueryResponse>;
                ReleaseLock();
                // The lock is released before the list is returned.
                return response.ToSuccess("营业单据查询成功", data);
                #endregion
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("营业单据查询失败!" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// 营业单据明细查询
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string BusinessBillDetailQuery(Request<ReportQuery> request)
        {
            // Detail of one settled payment, identified by payno: its dish lines with tags,
            // quantities, prices and notes, plus its payment rows. In online mode the remote reply
            // is expected to hold "dishes" and "payes" arrays.
            var response = new Response<BusinessBillQueryDetailResponse>();
            try
            {
                #region 业务逻辑

                if (!GetLock())
                {
                    return new Response<BusinessBillQueryDetailResponse>().ToFailed(_systemBusyMsg);
                }

                var parms = request.Data.ReportParms;
                string payno = "";
                // Only payno is read. When it is missing it stays empty, and both queries then
                // match no rows unless a stored payno trims to empty.
                foreach (var item in parms)
                {
                    if (item.Name.Equals("payno", StringComparison.CurrentCultureIgnoreCase)) payno = item.StrData;
                }

                var data = new BusinessBillQueryDetailResponse();
                if (XSKHelper.IsOnLine())
                {
                    JObject obj = new JObject();
                    obj.Add("PayNo", payno);
                    obj.Add("ReportName", request.Data.ReportName);
                    var result = XSKHelper.GetReportData(obj);
                    // The reply is reshaped through a dictionary of lists. A missing "dishes" or
                    // "payes" key makes the indexer throw KeyNotFoundException, which the catch
                    // reports.
                    var list = JsonConvert.DeserializeObject<Dictionary<string, IList<Object>>>(JsonConvert.SerializeObject(result));
                    data.dishes = JsonConvert.DeserializeObject<List<BusinessBillQueryDishDetail>>(JsonConvert.SerializeObject(list["dishes"]));
                    data.payes = JsonConvert.DeserializeObject<List<BusinessBillQueryPayDetail>>(JsonConvert.SerializeObject(list["payes"]));
                    ReleaseLock();
                    return response.ToSuccess("收银情况报表查询成功", data);
                }
                string sql = string.Empty;

                // ch_dishname is the dish name prefixed by bracketed tags, one for each set flag
                // column, in fixed order, with a non-empty spec appended in parentheses. num_amt
                // is ((qty - back) * price + add-on) * int_discount * 0.01, or 0 for presented
                // lines. vch_print_memo is an empty placeholder filled row by row below.
                sql = @"SELECT a.ch_dishno ,	
                                      ch_billno,ch_tableno,int_id,
                                       case when ch_pageflag= 'Y' then '[打包]' else '' end  || case when ch_mcountflag = 'C' then '[兑]' else '' end ||
                                      case when ch_hungflag= 'Y' then '[挂]'   else '' end  || case when ch_presentflag = 'Y' and a.ch_dishflag = 'Y' then '[换]' else '' end
                                      || case when ch_presentflag = 'Y'  and  a.ch_dishflag = 'N' and ch_mcountflag = 'N' then '[赠]' else '' end
                                      || case when ch_specialflag = 'Y'  then '[特]' else '' end || case when ch_faviurable= '4' then '[券]' else '' end
                                      || case when ch_allowanceflag= 'Y' then '[让]' else '' end || case when a.ch_suitflag = 'Y' then '[套]' else '' end || vch_dishname 
                                      || case when ifnull( a.vch_spec,'')  = ''then '' else  '(' || a.vch_spec || ')' end as ch_dishname ,
                                      num_num - num_back as num_num  ,		-- 数量
                                      CASE when num_num - num_back = 0 then num_price 		-- 单价 
                                      else num_price  end as num_price,
                                      case when ch_presentflag ='Y' then 0 else ((num_num - num_back) * num_price	
                                      + num_price_add) * int_discount * 0.01 end  as num_amt,-- 金额 
                                       '' as vch_print_memo 	-- 做法
                                      FROM v_u_orderdish a,cybr_bt_dish b
                                      WHERE trim(a.ch_dishno) = trim(b.ch_dishno) AND (trim(a.ch_payno) = @payno )   
                                      ORDER BY int_id";
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }
                // The bill, table and int_id columns come back only so each row's notes can be
                // looked up.
                var tb = _dbHelper.ExecuteQueryAsDataTable(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@payno", payno, ParameterDirection.Input, null) });
                foreach(DataRow rs in tb.Rows)
                {
                    // Each row's notes come from GetOrderMemoMaterial with flag "3", which lists
                    // every memo entry with a nonzero ordered-minus-returned quantity. Bill and
                    // table are trimmed first, to match the trimmed comparison inside that method.
                    rs["vch_print_memo"] = GetOrderMemoMaterial(rs["ch_billno"].ToString().Trim(), rs["ch_tableno"].ToString().Trim(), Convert.ToInt32(rs["int_id"]), "3");
                }
                // The three lookup columns are removed after use, so the table's columns line up
                // with BusinessBillQueryDishDetail for the mapping.
                tb.Columns.Remove("ch_billno");
                tb.Columns.Remove("ch_tableno");
                tb.Columns.Remove("int_id");

                var list1 = tb.ToList<BusinessBillQueryDishDetail>();

                // Payment rows are returned only if a checked-out master with this payno exists,
                // and modes missing from cybr_bt_paymode are dropped by the inner join.
                sql = @"SELECT      d.ch_paymodeno,		-- 付款方式编码
 	                                        	  b.vch_paymode,			-- 付款方式名称
                                                  d.num_realamount ,	-- 实际付款额
                                                  d.num_payamount,		-- 付款面额
                                                  d.vch_voucherno,		-- 会员号
                                                  d.vch_no,				-- 票号
                                                  d.vch_cardno,			-- 会员卡号
                                                  d.num_card_remain,	-- 前会员余额
                                                  d.num_card_point,		-- 前会员剩余积分
                                                  d.num_point,			-- 本次积分
                                                  d.num_change,d.num_change_rmb          
                                             FROM cybr_u_checkout_detail d, cybr_bt_paymode B
                                            WHERE ( trim(d.ch_payno) =@payno )    
 	                                        and trim(d.ch_paymodeno) = trim(B.ch_paymodeno)
 	                                        and exists ( select 1 from cybr_u_checkout_master where ch_state = 'Y' and ch_payno =@payno )";

                var list2 = _dbHelper.ExecuteQueryAsList<BusinessBillQueryPayDetail>(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@payno", payno, ParameterDirection.Input, null) });

                // Both lists are cast with as, so a different list type from the helpers would
                // leave the field null.
                data.dishes = list1 as List<BusinessBillQueryDishDetail>;
                data.payes = list2 as List<BusinessBillQueryPayDetail>;
                ReleaseLock();
                return response.ToSuccess("营业单据明细查询成功", data);
                #endregion
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("营业单据明细查询失败!" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// 查询账单数据
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string PrintBillDataQuery(Request<ReportQuery> request)
        {
            // Collects what is needed to print one settled bill, identified by the bill number in
            // Code. The master row carries totals, opening time, guests, opening memo and cashier,
            // and member points are added to it; dish lines and payments come from two further
            // queries. All three queries are bound to @code and combined into one
            // PrintBillDataQueryResponse.
            var response = new Response<PrintBillDataQueryResponse>();
            try
            {
                #region 业务逻辑

                // A busy lock returns the busy message before any bill data is read.
                if (!GetLock())
                {
                    return new Response<PrintBillDataQueryResponse>().ToFailed(_systemBusyMsg);
                }

                var parms = request.Data.ReportParms;
                string code = "";

                //编号
                foreach (var item in parms)
                {
                    // Only Code is read; any other parameter is ignored.
                    if (item.Name.Equals("Code", StringComparison.CurrentCultureIgnoreCase)) code = item.StrData;
                }
                //账单数据
                var sql = string.Empty;
                // The master SQL is built in three pieces, because only the opening-time column
                // differs per dialect. Each appended piece starts with a newline, so the trailing
                // "--" comment of the previous piece cannot swallow it, and each piece must end
                // with a comma for the next column. Amounts are multiplied by 1.00 to force
                // decimal arithmetic.
                sql = @" SELECT ch_billno,
                                    ch_payno,	-- 结算单号
                                    ch_tableno,	-- 桌号
                                    dt_operdate as dt_operdate,	-- 日期
                                    num_cost*1.00 as num_cost,		-- 金额(消费额)
                                    num_discount*1.00 as num_discount,  -- 折扣
                                    num_present*1.00 as num_present,   -- 赠送
                                    case when ch_state = 'Y' then ifnull((select sum(d.num_payamount*1.00) 
                                    from cybr_u_checkout_detail d where trim(d.ch_payno) = trim(b.ch_payno) and d.ch_paymodeno = 'XX'),0.00) else 0.00 end as num_blotout, -- 抹零                                    

                                    (case when ch_state = 'Y' then ifnull( num_cost*1.00 ,0.00) - ifnull(num_discount*1.00,0.00) - ifnull(num_present*1.00,0.00)   else 0.00 END)-                                 
                                     (case when ch_state = 'Y' then ifnull((select sum(d.num_payamount*1.00) 
                                    from cybr_u_checkout_detail d where trim(d.ch_payno) = trim(b.ch_payno) and d.ch_paymodeno = 'XX'),0.00) else 0.00 END) as num_ys, -- 应收                                    

                                     (case when ch_state = 'Y' then ifnull((select sum(d.num_payamount*1.00) from cybr_u_checkout_detail d 
                                      where trim(d.ch_payno) = trim(b.ch_payno) and d.ch_paymodeno = 'YY'),0.00) else 0.00 end) as num_free, -- 折让                                      

                                     '' as vch_waiter,		-- 服务员
                                    (SELECT vch_name FROM cybr_bt_bustype WHERE trim(b.ch_bustype) = trim(cybr_bt_bustype.ch_bustype)) as ch_bustype,	-- 	市别   ";
                                                if (MobilePosConfig.Current.ClientType != "0")
                                                {
                                                    // PostgreSQL-style branch: the opening time is the
                                                    // operdate of one cybr_u_master row of the bill,
                                                    // formatted as text, or the current time when there
                                                    // is none.
                                                    sql += @"
                                to_char(COALESCE((select  cybr_u_master.dt_operdate from cybr_u_master where trim(cybr_u_master.ch_billno) = trim(b.ch_billno) limit 1),now()),'yyyy-mm-dd hh24:mi:ss') as dt_kdprint,	-- 开单时间  ";
                                                }
                                                else
                                                {
                                                    // Other dialect: the same lookup falls back to an
                                                    // empty string instead of the current time.
                                                    sql += @"
                            ifnull((select  cybr_u_master.dt_operdate from cybr_u_master where trim(cybr_u_master.ch_billno) = trim(b.ch_billno) limit 1),'') as dt_kdprint,	-- 开单时间  ";
                                                }

                                                // Guests are summed from v_u_table by payment number
                                                // when any row carries it, and by bill number
                                                // otherwise. The opening memo is taken from the row
                                                // matching table, bill and payment. The whole text
                                                // is then swapped to coalesce for non-"0" clients
                                                // below.
                                                sql += @" 
                                    (case when (select 1 from v_u_table where trim(ch_payno) = trim(b.ch_payno) limit 1) = 1 then ifnull((select sum(v_u_table.int_person)  
                                    from v_u_table where trim(v_u_table.ch_payno) = trim(b.ch_payno)),0) else ifnull((select sum(v_u_table.int_person)  from v_u_table where trim(v_u_table.ch_billno) = trim(b.ch_billno)),0) end) as   num_person,   --    人  数                                    

                                     ifnull((select  vch_memo from v_u_table where ch_tableno = b.ch_tableno and ch_billno = b.ch_billno and ch_payno = b.ch_payno limit 1), '') as vch_memo, -- 开单备注                                     

                                    b.vch_operID as vch_operID,	-- 收银员
                                    b.vch_memberno as ch_hq,
                                    b.ch_hq as ch_hq
                                    FROM cybr_u_checkout_master b
                                    where b.ch_billno = @code and ch_state = 'Y'";
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }
                // Only the first checked-out master row is used. If none matches, data is null and
                // the member step below throws, which the outer catch turns into a failed
                // response.
                var data = _dbHelper.ExecuteQueryAsList<BusinessBillQueryResponse>(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@code", code, ParameterDirection.Input, null) }).FirstOrDefault();
               
                #region 会员积分
                // The member number is read again for this row's exact bill and payment, with null
                // turned into an empty string, and stored in both member fields.
                data.vch_member = ExecuteQueryAsSingleToString(string.Format("select coalesce(vch_memberno,'') from cybr_u_checkout_master where ch_billno ='{0}' and ch_payno = '{1}'", data.ch_billno, data.ch_payno), CommandType.Text, null).ToString();
                data.vch_memberno = data.vch_member ?? string.Empty;
                data.num_card_point = 0;
                data.num_point = 0;
                // Points are looked up only when the bill carries a member number; otherwise both
                // point fields stay 0.
                if (!string.IsNullOrEmpty(data.vch_memberno))
                {
                    // Any exception in the points lookup is swallowed, so the bill still prints
                    // with both point fields left at whatever was set before the failure, 0 if
                    // nothing was parsed.
                    try
                    {
                      // XSKHelper.GetMemberPoint answers with a JSON object of strings; an empty
                      // answer or an empty object leaves both fields at 0.
                      string newresult = XSKHelper.GetMemberPoint(data.vch_memberno, data.ch_payno);
                      if (!string.IsNullOrEmpty(newresult))
                      {
                          var newdata = JsonConvert.DeserializeObject<Dictionary<string, string>>(newresult);
                          if (newdata.Count > 0)
                          {
                              string newnum_point = "0";
                              // TryGetValue sets the out value to null when the key is absent, and
                              // Convert.ToDecimal of a null string is 0, so a missing num_point
                              // means 0 points.
                              newdata.TryGetValue("num_point", out newnum_point);
                              data.num_point = Convert.ToDecimal(newnum_point);   // 本次积分
                              string newnum_card_point = "0";
                              newdata.TryGetValue("num_card_point", out newnum_card_point);
                              // num_card_point is turned from the card total into the balance
                              // before this bill; for example, a total of 1200 with 50 earned
                              // gives 1150.
                              data.num_card_point = Convert.ToDecimal(newnum_card_point) - data.num_point; //剩余积分        
                          }
                      }
                    }
                    catch { }
                }
                #endregion

                // Dish lines of the bill that already carry a payment number. The aliases are
                // crossed: num_amt holds the unit price including add-ons spread over the net
                // quantity, and num_price holds the discounted line amount. For example, 2 at 10
                // with add-ons 4 and discount 100 give num_amt 12 and num_price 24. When
                // everything was returned, num_amt is price plus the whole add-on.
                sql = @"SELECT a.ch_dishno ,	
                                         case when ch_pageflag= 'Y' then '[打包]' else '' end  || case when ch_mcountflag = 'C' then '[兑]' else '' end ||
                                         case when ch_hungflag= 'Y' then '[挂]'   else '' end  || case when ch_presentflag = 'Y' and a.ch_dishflag = 'Y' then '[换]' else '' end
                                         || case when ch_presentflag = 'Y'  and  a.ch_dishflag = 'N' and ch_mcountflag = 'N' then '[赠]' else '' end
                                         || case when ch_specialflag = 'Y'  then '[特]' else '' end || case when ch_faviurable= '4' then '[券]' else '' end
                                         || case when ch_allowanceflag= 'Y' then '[让]' else '' end || case when a.ch_suitflag = 'Y' then '[套]' else '' end || vch_dishname 
                                         || case when ifnull( a.vch_spec,'')  = ''then '' else  '(' || a.vch_spec || ')' end as ch_dishname,
                                         num_num*1.00 - num_back*1.00 as num_num ,		-- 数量
                                         CASE when num_num*1.00 - num_back*1.00 = 0.00 then  num_price + num_price_add else num_price + num_price_add/(num_num - num_back) end as num_amt,-- 单价
                                         case when ch_presentflag ='Y' then 0.00 else ((num_num*1.00 - num_back*1.00) * num_price*1.00	-- 金额 
                                         + num_price_add*1.00) * int_discount * 0.01 end as num_price,
                                         '' as vch_print_memo, 	-- 做法
                                         a.ch_billno,
                                         ch_tableno,
                                         int_id
                                         FROM v_u_orderdish a,cybr_bt_dish b
                                         WHERE trim(a.ch_dishno) = trim(b.ch_dishno) AND ( trim(a.ch_billno) =@code ) and ifnull(ch_payno,'')!=''  
                                         ORDER BY int_id
                                         ";
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }
                var tb = _dbHelper.ExecuteQueryAsDataTable(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@code", code, ParameterDirection.Input, null) });
                foreach (DataRow rs in tb.Rows)
                {
                    // Double quotes in the name are replaced alternately: the 1st, 3rd, ... quote
                    // becomes '[' and the 2nd, 4th, ... becomes ']'. So Fish "hot" prints as Fish
                    // [hot], and an odd number of quotes leaves a final '[' open. The counter
                    // restarts for every row.
                    var arr = rs["ch_dishname"].TryStr().ToCharArray();
                    int index = 0;
                    StringBuilder sb = new StringBuilder();
                    foreach (char item in arr)
                    {
                        if (item == '"')
                        {
                            if (index % 2 == 0)
                            {
                                sb.Append(item.ToString().Replace('\"', '['));
                            }
                            else
                            {
                                sb.Append(item.ToString().Replace('\"', ']'));
                            }
                            index++;
                        }
                        else
                        {
                            sb.Append(item.ToString());
                        }
                    }
                    rs["ch_dishname"] = sb.ToString();
                    // Notes are filled the same way as in BusinessBillDetailQuery, before the
                    // lookup columns are removed.
                    rs["vch_print_memo"] = GetOrderMemoMaterial(rs["ch_billno"].ToString().Trim(), rs["ch_tableno"].ToString().Trim(), Convert.ToInt32(rs["int_id"].ToString()), "3");

                }
                tb.Columns.Remove("ch_billno");
                tb.Columns.Remove("ch_tableno");
                tb.Columns.Remove("int_id");

                var list1 = tb.ToList<BusinessBillQueryDishDetail>();

                // Payments of every checked-out payment of the bill. The left join keeps detail
                // rows whose mode is not in cybr_bt_paymode, with vch_paymode then null. For mode
                // '88', vch_no shows the voucher number instead of the ticket number.
                sql = @"SELECT m.ch_payno,	-- 结算单号
	                                      d.ch_paymodeno,		-- 付款方式编码
 	                                      b.vch_paymode,		-- 付款方式名称
                                          d.num_realamount ,	-- 实际付款额
                                          d.num_payamount,		-- 付款面额
                                          d.vch_voucherno,		-- 会员号
                                          case when d.ch_paymodeno = '88' then d.vch_voucherno else d.vch_no end  vch_no,-- 票号
                                          d.vch_cardno,			-- 会员卡号
                                          d.num_card_remain,	-- 前会员余额
                                          d.num_card_point,		-- 前会员剩余积分
                                          d.num_point,			-- 本次积分
                                          num_change,num_change_rmb
                                        FROM cybr_u_checkout_master m, cybr_u_checkout_detail d left join cybr_bt_paymode B ON d.ch_paymodeno = B.ch_paymodeno 
                                        WHERE trim(m.ch_payno) = trim(d.ch_payno) AND trim(m.ch_billno) =@code AND m.ch_state = 'Y'";

                var list2 = _dbHelper.ExecuteQueryAsList<BusinessBillQueryPayDetail>(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@code", code, ParameterDirection.Input, null) });

                // Data is assembled only after all three queries succeed; any earlier exception
                // returns a failure with no partial data.
                response.Data = new PrintBillDataQueryResponse();

                response.Data.master = data;
                response.Data.dishes = list1 as List<BusinessBillQueryDishDetail>;
                response.Data.payes = list2 as List<BusinessBillQueryPayDetail>;
                ReleaseLock();
                return response.ToSuccess("查询账单数据成功", response.Data);
                #endregion
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("查询账单数据失败!" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// 查询账单数据
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string SettlementInfoQuery(Request<ReportQuery> request)
        {
            // Builds the settlement view of an open bill, BillNo on TableNo, from the temporary
            // order tables: dish lines with their state, main-material add-ons, print memos and a
            // fee summary. When cardId is given, a member discount for the bill is requested from
            // DisCountsService before any of these are read.
            var response = new Response<SettlementInfo>();
            // Data is created up front so the sections below can assign their fields directly.
            response.Data = new SettlementInfo();
            try
            {
                #region 业务逻辑

                // A busy lock returns the busy message before the member step or any query runs.
                if (!GetLock())
                {
                    return new Response<SettlementInfo>().ToFailed(_systemBusyMsg);
                }

                var parms = request.Data.ReportParms;
                string tableno = string.Empty;
                string code = "";
                string chainFlag = string.Empty;
                string cardId = string.Empty;

                //编号
                foreach (var item in parms)
                {
                    // Parameter names are compared ignoring case; TableNo and BillNo feed every
                    // query through @tableno and @billno.
                    if (item.Name.Equals("TableNo", StringComparison.CurrentCultureIgnoreCase)) tableno = item.StrData;
                    if (item.Name.Equals("BillNo", StringComparison.CurrentCultureIgnoreCase)) code = item.StrData;
                    if (item.Name.Equals("chainFlag", StringComparison.CurrentCultureIgnoreCase)) chainFlag = item.StrData;
                    if (item.Name.Equals("cardId", StringComparison.CurrentCultureIgnoreCase)) cardId = item.StrData;
                }
                // Any exception in the member step is swallowed by the empty catch that follows,
                // and the settlement data is still read and returned.
                try
                {
                    // Member path: the trimmed cardId is looked up through MemberService with
                    // paymode "Z2", and chainFlag is set to "Y" whatever the caller sent.
                    if (!string.IsNullOrEmpty(cardId))
                    {
                        var eRequest = new Request<MemberQuery> { Data = new MemberQuery() };
                        eRequest.Data.Content = cardId.Trim();
                        chainFlag = "Y";
                        eRequest.Data.ch_paymodeno = "Z2";
                        var memberResultData = JsonConvert.DeserializeObject<Response<MemberQueryResponse>>(new MemberService().Query(eRequest));
                        if (memberResultData.Code == Codes.FAILED)
                        {
                            // A failed member lookup returns a failure serialised from
                            // Response<PersonalCenterMyBillResult>, not the SettlementInfo type;
                            // the finally block still releases the lock.
                            return new Response<PersonalCenterMyBillResult> { Code = Codes.FAILED, Message = memberResultData.Message }.ToJson();
                        }
                        // The discount request copies the member's number, type, attributes,
                        // favourable and price kinds, discount and project from the lookup result,
                        // with operator "0000" and the caller's device id.
                        var disCountsMemberRequest = new Request<DisCountsMember>
                        {
                            DeviceId = request.DeviceId,
                            Data = new DisCountsMember
                            {
                                as_memberno = memberResultData.Data.info.vch_memberno,
                                as_hqflag = chainFlag,
                                ch_typeno = memberResultData.Data.info.ch_typeno,
                                ch_attribute = memberResultData.Data.info.ch_attribute.ToString(),
                                ch_favourable = memberResultData.Data.info.ch_favourable.ToString(),
                                ch_pricekind = memberResultData.Data.info.ch_pricekind.ToString(),
                                int_discount = (int)memberResultData.Data.info.int_discount,
                                ch_projectno = memberResultData.Data.info.ch_projectno,
                                operId = "0000",
                                device = request.DeviceId
                            }
                        };
                        // The discount is tied to the bill and table being settled.
                        disCountsMemberRequest.Data.billno = code;
                        disCountsMemberRequest.Data.tableno = tableno;
                        // ClientType "0" calls DisCountsService.Member and any other value calls
                        // MemberPG, with the same request in both cases.
                        if (MobilePosConfig.Current.ClientType == "0")
                        {
                            JsonConvert.DeserializeObject<Response<GeneralSqlRetItem>>(new DisCountsService().Member(disCountsMemberRequest));
                        }
                        else
                        {
                            JsonConvert.DeserializeObject<Response<GeneralSqlRetItem>>(new DisCountsService().MemberPG(disCountsMemberRequest));
                        }
                        if (memberResultData.Code == Codes.FAILED)
                        {
                            return new Response<PersonalCenterMyBillResult> { Code = Codes.FAILED, Message = memberResultData.Message }.ToJson();
                        }
                    }
                }
                catch { }

                // A factory rather than one array, so each of the four queries gets its own new
                // @billno and @tableno parameter objects.
                Func<DbParameter[]> billParameters = () => new DbParameter[]
                {
                    _dbHelper.CreateParameter("@billno", code, ParameterDirection.Input, null),
                    _dbHelper.CreateParameter("@tableno", tableno, ParameterDirection.Input, null)
                };

                #region 菜品
                // Label for hung lines, read from the cp_hung_alias system parameter; a blank or
                // unset value falls back to the built-in default label.
                string hungAlias = ExecuteQueryAsSingleToString("select vch_value from cybr_sys_parameter where vch_parameter = 'cp_hung_alias'", CommandType.Text, null).ToString();
                if (string.IsNullOrWhiteSpace(hungAlias))
                {
                    hungAlias = "挂起";
                }


                // Three unioned sets of lines on the bill and table with a nonzero net quantity.
                // Hung lines get state "已" followed by the alias. Non-hung lines that have a
                // cybr_u_out_log entry for the same bill, table and int_id get '已出品'. Non-hung
                // lines without one get '已落单'. UNION also removes rows that are exact duplicates.
                var sql = string.Format(@"select
	                                    a.int_id as int_id, a.ch_dishno as ch_dishno ,((case when a.ch_suitflag = 'Y' then '' when a.ch_hungflag = 'Y' then '[挂]' 
                                                                when a.ch_presentflag = 'Y' then '' when a.ch_specialflag = 'Y' then '[特]' when a.ch_faviurable= 'Y' then '[券]' else '' end) 
                                                                || b.vch_dishname) as vch_dishname, a.vch_spec as vch_spec ,c.ch_unitno as ch_unitno, c.vch_unitname as vch_unitname ,(a.num_num - a.num_back) num,
                                                                CASE WHEN a.num_num*1.00 - a.num_back*1.00 = 0 THEN a.num_price*1.00 ELSE a.num_price*1.00 + a.num_changamt*1.00/(a.num_num*1.00 - a.num_back*1.00) end as num_price
                                                                , a.num_price_add, a.ch_suitflag , a.ch_suitno,
                                                                case when a.ch_presentflag = 'Y' then ( case when ifnull(a.ch_consult,'') IN ('0','B') then 'Y' else 'A' end) else 'N' end ch_presentflag,
                                                                a.ch_hungflag  ,'已{0}' as state,
                                                                'N' weigh,
                                                                case when exists ( Select 1 from t_stbr_dish_material aa,t_stbr_material bb 
                                                                where ( aa.ch_materialno = bb.ch_materialno) and ( aa.ch_master = 'Y' ) and 
                                                                (aa.ch_dishno = a.ch_dishno) and bb.ch_material_sales_unitno is not null and 
                                                                Not LTrim( Rtrim( bb.ch_material_sales_unitno ) ) = '' ) 
                                                                then 'Y' else 'N' end doubunit,
                                                                '' as ch_seat,'' as ch_seatdishno
                                                                from	cybr_u_tmp_orderdish a, cybr_bt_dish b, cybr_bt_dish_unit c
                                                                where	trim(a.ch_billno) = trim(@billno) and trim(a.ch_tableno) = trim(@tableno) and trim(b.ch_dishno) = trim(a.ch_dishno)
                                                                and trim(c.ch_unitno) = trim(b.ch_unitno)  and a.ch_hungflag = 'Y' and a.num_num - a.num_back <> 0
                                                                union
                                                                select	a.int_id, a.ch_dishno ,((case when a.ch_suitflag = 'Y' then '' when a.ch_hungflag = 'Y' then '[挂]' 
                                                                when a.ch_presentflag = 'Y' then '' when a.ch_specialflag = 'Y' then '[特]' when a.ch_faviurable= 'Y' then '[券]' else '' end) 
                                                                || b.vch_dishname) as vch_dishname, a.vch_spec ,c.ch_unitno, c.vch_unitname ,(a.num_num - a.num_back) num,
                                                                CASE WHEN a.num_num*1.00 - a.num_back*1.00 = 0 THEN a.num_price*1.00 ELSE a.num_price*1.00 + a.num_changamt*1.00/(a.num_num*1.00 - a.num_back*1.00) end as num_price
                                                                , a.num_price_add, a.ch_suitflag , a.ch_suitno,
                                                                case when a.ch_presentflag = 'Y' then ( case when ifnull(a.ch_consult,'') IN ('0','B') then 'Y' else 'A' end) else 'N' end ch_presentflag,
                                                                a.ch_hungflag  , '已出品' as state,
                                                                'N' weigh,
                                                                case when exists ( Select 1 from t_stbr_dish_material aa,t_stbr_material bb 
                                                                where ( aa.ch_materialno = bb.ch_materialno) and ( aa.ch_master = 'Y' ) and 
                                                                (aa.ch_dishno = a.ch_dishno) and bb.ch_material_sales_unitno is not null 
                                                                and Not Trim( trim( bb.ch_material_sales_unitno ) ) = '' ) 
                                                                then 'Y' else 'N' end doubunit,
                                                                '' as ch_seat,'' as ch_seatdishno
                                                                from	cybr_u_tmp_orderdish a, cybr_bt_dish b, cybr_bt_dish_unit c 
                                                                where	trim(a.ch_billno) = trim(@billno) and trim(a.ch_tableno) = trim(@tableno) and trim(b.ch_dishno) = trim(a.ch_dishno)
                                                                and trim(c.ch_unitno) = trim(b.ch_unitno)  and a.ch_hungflag <> 'Y'  and a.num_num - a.num_back <> 0 
                                                                --and EXISTS ( SELECT 1 FROM cybr_u_out_log where int_barcode = a.int_flowID )
                                                                and EXISTS ( SELECT 1 FROM cybr_u_out_log WHERE ch_billno = a.ch_billno  and ch_tableno = a.ch_tableno and int_id = a.int_id )
                                                                union
                                                                select	a.int_id, a.ch_dishno ,((case when a.ch_suitflag = 'Y' then '' when a.ch_hungflag = 'Y' then '[挂]' 
                                                                when a.ch_presentflag = 'Y' then '' when a.ch_specialflag = 'Y' then '[特]' when a.ch_faviurable= 'Y' then '[券]' else '' end) 
                                                                || b.vch_dishname)vch_dishname, a.vch_spec ,c.ch_unitno, c.vch_unitname ,(a.num_num - a.num_back) num,
                                                                CASE WHEN a.num_num*1.00 - a.num_back*1.00 = 0 THEN a.num_price*1.00 ELSE a.num_price*1.00 + a.num_changamt*1.00/(a.num_num*1.00 - a.num_back*1.00) end as num_price
                                                                , a.num_price_add, a.ch_suitflag , a.ch_suitno,
                                                                case when a.ch_presentflag = 'Y' then  ( case when ifnull(a.ch_consult,'') IN ('0','B') then 'Y' else 'A' end) else 'N' end ch_presentflag ,
                                                                a.ch_hungflag  , '已落单' as state,
                                                                'N' weigh, 
                                                                case when exists ( Select 1 from t_stbr_dish_material aa,t_stbr_material bb 
                                                                where ( aa.ch_materialno = bb.ch_materialno) and ( aa.ch_master = 'Y' ) and 
                                                                (aa.ch_dishno = a.ch_dishno) and bb.ch_material_sales_unitno is not null 
                                                                and Not Trim( trim( bb.ch_material_sales_unitno ) ) = '' ) 
                                                                then 'Y' else 'N' end doubunit,
                                                                '' as ch_seat,'' as ch_seatdishno
                                                                from	cybr_u_tmp_orderdish a, cybr_bt_dish b, cybr_bt_dish_unit c 
                                                                where	trim(a.ch_billno) = trim(@billno) and trim(a.ch_tableno) = trim(@tableno) and trim(b.ch_dishno) = trim(a.ch_dishno)
                                                                and c.ch_unitno = b.ch_unitno  and a.ch_hungflag <> 'Y'  and a.num_num - a.num_back <> 0
                                                                --and not EXISTS ( SELECT 1 FROM cybr_u_out_log where int_barcode = a.int_flowID )
                                                                and not EXISTS ( SELECT 1 FROM cybr_u_out_log WHERE ch_billno = a.ch_billno  and ch_tableno = a.ch_tableno and int_id = a.int_id )
                                    ", hungAlias);
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }
                // num_price spreads num_changamt over the net quantity: price 10, change amount 6
                // and 3 left give 12. ch_presentflag becomes 'Y' for presented lines whose
                // ch_consult is '0' or 'B' (null counts as empty), 'A' for other presented lines,
                // and 'N' otherwise. doubunit is 'Y' when the dish's main material has a non-blank
                // sales unit.
                response.Data.dish = _dbHelper.ExecuteQueryAsList<t_u_tmp_orderdish>(sql, CommandType.Text, billParameters()) as List<t_u_tmp_orderdish>;
                // Add-on materials: memo entries of lines with a positive net quantity whose
                // cybr_cp_material row has ch_materialflag 'Z', with null counted as 'N'. The unit
                // name is looked up through t_stbr_material, and ch_addflag is always 'Y'.
                sql = @"Select	c.int_id,a.vch_print_memo as vch_materialname, m.ch_materialno,
                                    ( select vch_material_unitname from t_stbr_material_unit where ch_material_unitno = b.ch_material_unitno ) ch_material_unitno,
                                    'Y' as ch_addflag
                                    from	cybr_u_tmp_orderdish_memo a,cybr_u_tmp_orderdish c,cybr_cp_material m left join t_stbr_material b ON m.ch_materialno = b.ch_materialno 
                                    where	trim(c.ch_billno) =@billno and trim(c.ch_tableno) =@tableno and  c.num_num - c.num_back > 0 and 
                                    trim(a.ch_billno) = trim(c.ch_billno) and trim(a.ch_tableno) = trim(c.ch_tableno) and a.int_id = c.int_id and
                                    trim(a.ch_no) =trim(m.ch_no)  and ifnull(ch_materialflag,'N')='Z'";
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }
                response.Data.material = _dbHelper.ExecuteQueryAsList<t_u_tmp_orderdish_material_info>(sql, CommandType.Text, billParameters()) as List<t_u_tmp_orderdish_material_info>;
                // Both GetPosMode branches run the same query: every memo entry with a positive
                // net quantity and an int_id other than 0, with its material flag returned as
                // ch_type.
                if (!XSKHelper.GetPosMode())
                {
                    sql = @"select a.int_id , a.ch_no ,a.vch_print_memo ,(a.num_num - a.num_back) num ,a.num_price_add,  a.ch_materialflag as ch_type from cybr_u_orderdish_memo a  
                                    where trim(a.ch_billno) =@billno and trim(a.ch_tableno) =@tableno and  a.num_num - a.num_back > 0 and int_id <> 0 ";
                }
                else
                {
                    sql = @"select a.int_id , a.ch_no ,a.vch_print_memo ,(a.num_num - a.num_back) num ,a.num_price_add,  a.ch_materialflag as ch_type from cybr_u_orderdish_memo a  
                                    where trim(a.ch_billno) =@billno and trim(a.ch_tableno) =@tableno and  a.num_num - a.num_back > 0 and int_id <> 0 ";
                }
                response.Data.cpmemo = _dbHelper.ExecuteQueryAsList<t_u_tmp_orderdish_print_memo>(sql, CommandType.Text, billParameters()) as List<t_u_tmp_orderdish_print_memo>;
                #endregion

                // Fee summary in a single row. cost is net quantity times price plus add-ons.
                // discount is the part taken off by int_discount on non-presented lines, so a line
                // worth 200 at 90 gives 20. present is the full value of presented lines. service
                // and lowcost come back as 0, and blotout and receivable are filled in below.
                sql = @"SELECT  
                                   (select sum ( ( num_num - ifnull( num_back,0))* num_price + num_price_add )
                                    from cybr_u_tmp_orderdish
                                    where ch_billno =@billno and ch_tableno = @tableno)as cost,    --消费金额
                                   (select sum ( case when ch_presentflag = 'Y' then 0 else( ( num_num - num_back ) *  num_price + num_price_add ) * ( 1 - int_discount * 0.01) end)
                                    from cybr_u_tmp_orderdish
                                    where trim(ch_billno) =@billno and trim(ch_tableno) = @tableno)as discount,--折扣金额
                                   (select sum ( case when ch_presentflag = 'Y' then ((num_num - num_back) * num_price + num_price_add) else 0 end)
                                     from cybr_u_tmp_orderdish
                                      where trim(ch_billno) = @billno and trim(ch_tableno) =@tableno)as present,	--赠送金额
                                   0 as [service], --服务费
                                   0 as lowcost, --低销差
                                   0 as blotout, --抹零金额
                                   0 as receivable  --应收金额";
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }
                var tb = _dbHelper.ExecuteQueryAsDataTable(sql, CommandType.Text, billParameters());
                // Each aggregate subquery yields one value, so the list holds exactly one row.
                var list = tb.ToList<SettlementPayInfo>();
               foreach (var item in list)
                {
                    // The blot-out is computed from the amount after gifts and discounts; for
                    // example, cost 230, present 10 and discount 20 give a base of 200.
                    decimal blotout = GetBlotout(item.cost - item.present - item.discount);   // 抹零
                    item.blotout = blotout;
                    // Receivable is the same base minus the blot-out, so a blot-out b on that base
                    // leaves 200 - b.
                    decimal receivable = item.cost - item.present - item.discount - item.blotout;//应收
                    item.receivable = receivable;
                }
                // With the single summary row, FirstOrDefault simply takes it.
                response.Data.feeInfo = list.FirstOrDefault();
                ReleaseLock();

                return response.ToSuccess("查询账单数据成功", response.Data);
                #endregion
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("查询账单数据失败:" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }

        }

        /// <summary>
        /// 查询台况数据
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string QueryTableState(Request<ReportQuery> request)
        {
            // Table status list for the floor plan: every permanent table (ch_temp 'N') that has
            // no bill, plus every one holding an open, unpaid bill in cybr_u_tmp_table with state
            // '1'.
            var response = new Response<List<cybr_bt_table>>();
            try
            {
                #region 业务逻辑

                // A busy lock returns the busy message before the mode check.
                if (!GetLock())
                {
                    return new Response<List<cybr_bt_table>>().ToFailed(_systemBusyMsg);
                }

                //用于控制移动点菜是否在柜台模式中生效
                if (!XSKHelper.GetPosMode())
                {
                    // Released before the mode failure, because this return happens after the lock
                    // was taken.
                    ReleaseLock();
                    return response.ToFailed("柜台模式下此功能无效");
                }

                string sql = string.Empty;
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    // PostgreSQL-style branch. Free tables get state '1' and time '0'. Occupied
                    // tables get state '5' when the table's ch_state is 'P' and '2' otherwise, and
                    // time_len is the hours since opening as text with up to two decimals.
                    // main_table is the bill's main table number from cybr_u_master.
                    sql = @"select * from (
                            SELECT
                                 A.CH_TABLENO AS CH_TABLENO,   
                                 A.VCH_TABLENAME AS VCH_TABLENAME,
                                 A.CH_TYPENO AS CH_TYPENO,
                                 A.CH_AREANO AS CH_AREANO,  
                                 '0' AS TIME_LEN,
                                 '1' AS STATE,
                                 A.INT_PERSON AS INT_PERSON,
                                 '' AS MAIN_TABLE,
                                 'N'::text AS BOOKFLAG,
                                 ''::text AS BOOKINFO
                                 FROM	CYBR_BT_TABLE A, CYBR_BT_TABLE_TYPE B
                                 WHERE	A.CH_TYPENO = B.CH_TYPENO AND  COALESCE(A.CH_BILLNO,'')='' AND A.CH_TEMP = 'N') tb1
                                 UNION
                                select * from (
                                 SELECT	
                                 A.CH_TABLENO,
                                 A.VCH_TABLENAME, 
                                 A.CH_TYPENO,  
                                 A.CH_AREANO,
                                 to_char(cast(extract(epoch FROM (now() - C.DT_OPERDATE )) / (60*60) as numeric),'fm99999999.99') AS TIME_LEN, 
                                 CASE A.CH_STATE WHEN 'P' THEN '5' ELSE '2' END AS  STATE,
                                 C.INT_PERSON,
                                 (SELECT COALESCE(CH_MAIN_TABLENO,'') FROM CYBR_U_MASTER WHERE CYBR_U_MASTER.CH_BILLNO = C.CH_BILLNO ) AS MAIN_TABLE,
                                 'N'::text AS BOOKFLAG,
                                 ''::text AS BOOKINFO     
                                 FROM	CYBR_U_TMP_TABLE C,CYBR_BT_TABLE A, CYBR_BT_TABLE_TYPE B
                                 WHERE	C.CH_TABLENO = A.CH_TABLENO AND C.CH_BILLNO = A.CH_BILLNO
                                 AND A.CH_TYPENO = B.CH_TYPENO AND 
                                 C.CH_STATE = '1' AND  
                                 ( COALESCE(C.CH_PAYNO,'') = ''  ) AND COALESCE(A.CH_BILLNO,'')<>'' AND A.CH_TEMP = 'N'
                                 ORDER BY A.CH_TYPENO,A.CH_TABLENO ) tb2 ";
                }
                else
                {
                    // Other dialect with the same columns and rules. Here time_len is
                    // julianday(dt_operdate) minus the julianday of the current local minute,
                    // times 24*60, so it is a minute count rather than hours. The final ORDER BY
                    // sorts the whole union by type and table.
                    sql = @"SELECT
                             a.ch_tableno as ch_tableno,   
                             a.vch_tablename as vch_tablename,
                             a.ch_typeno as ch_typeno,
                             a.ch_areano as ch_areano,  
                             '0' as time_len,
                             '1' as state,
                             a.int_person as int_person,
                             '' as main_table,
                             'N' as bookflag,
                             ''as bookinfo
                             FROM	cybr_bt_table a, cybr_bt_table_type b
                             Where	a.ch_typeno = b.ch_typeno AND  ifnull(a.ch_billno,'')='' AND a.ch_temp = 'N'
                             union
                             SELECT	a.ch_tableno,   
                             a.vch_tablename, 
                             a.ch_typeno,  
                             a.ch_areano,                              
                             cast((julianday( datetime(dt_operdate) )-   julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime'))))*24*60 as varchar) as time_len,
                             CASE A.ch_state WHEN 'P' THEN '5' ELSE '2' END as  state,
                             c.int_person,
                             (select ifnull(ch_main_tableno,'') from cybr_u_master where cybr_u_master.ch_billno = c.ch_billno ) as main_table,
                             'N' as bookflag,'' as bookinfo                             
                             FROM	cybr_u_tmp_table c,cybr_bt_table a, cybr_bt_table_type b
                             Where	c.ch_tableno = a.ch_tableno and c.ch_billno = a.ch_billno
                             and a.ch_typeno = b.ch_typeno AND 
                             c.ch_state = '1' and  
                             ( ifnull(ch_payno,'') = ''  ) AND ifnull(a.ch_billno,'')<>'' and a.ch_temp = 'N'
                             order by a.ch_typeno,a.ch_tableno    ";
                }
                // No parameters; the query depends only on current table and bill state.
                var data = _dbHelper.ExecuteQueryAsList<cybr_bt_table>(sql) as IList<cybr_bt_table>;

                ReleaseLock();
                return response.ToSuccess("查询台况数据成功", data);
                #endregion
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("查询台况数据失败!" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// 结账单打印尾语
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string BillPrintFooter(Request<ReportQuery> request)
        {
            // Receipt footer text: the values of system variables ipad_pos_footer0 through
            // ipad_pos_footer9 are joined in that order with no separator. A missing variable adds
            // nothing, so with only 0 and 2 set the footer is value0 followed by value2.
            var response = new Response<string>();

            try
            {
                // A busy lock returns the busy message before any variable is read.
                if (!GetLock())
                {
                    return new Response<string>().ToFailed(_systemBusyMsg);
                }

                string footer = string.Empty;
                int i;
                for (i = 0; i < 10; i++)
                {
                    // One query per variable, with an id built from fixed text and the loop
                    // counter 0 to 9.
                    var text = _dbHelper.ExecuteQueryAsSingle(string.Format("select sys_var_value from t_sys_system where sys_var_id ='{0}'", ("ipad_pos_footer" + i.ToString())));
                    // A null result adds an empty string; any other value is appended through
                    // ToString.
                    footer = footer + (text == null ? string.Empty : text.ToString());
                }
                ReleaseLock();
                return response.ToSuccess("查询结账单打印尾语", footer);
            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("查询结账单打印尾语!" + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// Formats the memo entries of one order line as text pieces "memo（qty*price);" joined end
        /// to end. For example, memo X with quantity 2 and add-on price 3.5 gives X（2*3.50);. flag
        /// chooses the quantity: "1" uses ordered, "2" uses minus returned, and anything else uses
        /// ordered minus returned. Entries whose chosen quantity is 0 are left out, and no entries
        /// give an empty string. Both callers in this class pass "3".
        /// </summary>
        private string GetOrderMemoMaterial(string billno, string tableno, int id, string flag)
        {
            string memo = string.Empty;   //做法
            decimal ch_price = 0;  //金额
            decimal num = 0;   //数量
            var rsStr = string.Empty;
            // flag "1" falls back to "3" when v_u_orderdish has no row for this line with num_back
            // = 0, that is, once part of the line was returned or the line is not found.
            if (flag == "1")
            {
                var obj = _dbHelper.ExecuteQueryAsSingle(string.Format("select 1 from v_u_orderdish where ch_billno = '{0}' and ch_tableno = '{1}' and int_id = {2} and num_back = 0", billno, tableno, id));
                if (obj == null)
                {
                    flag = "3";
                }
            }
            // Bill and table are compared trimmed on the memo side, so callers pass trimmed
            // values; the flag is written into the CASE as a quoted literal.
            var tb = _dbHelper.ExecuteQueryAsDataTable(string.Format(@"select vch_print_memo,num_price_add,(case '{3}' when '1' then num_num when '2' then 0 - num_back else num_num - num_back end) as num 
                                                                          --,ch_type
		                                                                  from cybr_u_orderdish_memo 
		                                                                  where trim(ch_billno) ='{0}' and trim(ch_tableno) = '{1}' and int_id = {2} --and ch_type in ('1','2');", billno, tableno, id, flag));
            foreach (DataRow rs in tb.Rows)
            {
                memo = rs["vch_print_memo"].ToString();
                ch_price = Convert.ToDecimal(rs["num_price_add"]);
                num = Convert.ToDecimal(rs["num"]);
                if (num != 0)
                {
                    // The quantity is printed without decimals and the add-on price with two, so a
                    // 3.5 add-on appears as 3.50.
                    rsStr = rsStr + memo + "（" + num.ToString("0") + "*" + ch_price.ToString("0.00") + ");";
                }
            }
            return rsStr;
        }

        //本日营业情况
        public DataTable QrySumtoday(DataTable temp)
        {
            // Builds today's summary rows into temp. Figures run from midnight of the date on
            // which the latest day close ended (today if none) with no upper bound. Each row has
            // an int_id sort key: 100 for the heading, 101-107 for table, guest and spending
            // figures, 200 and 201.. for receivable per dish series, 300/301.. and 400/401.. for
            // the two income groups, and 500/501.. for member recharge. The table is returned
            // sorted by that key.
            var begDate = _dbHelper.ExecuteQueryAsSingle("select max(dt_end) from cybr_u_day_sumup");
            //营业日期
            if (begDate == null)
            {
                // A null maximum, meaning no close has been recorded, falls back to today's date.
                begDate = DateTime.Now.ToString("yyyy-MM-dd");
            }
            if (string.IsNullOrEmpty(begDate.ToString()))
            {
                // An empty maximum also falls back to today's date.
                begDate = DateTime.Now.ToString("yyyy-MM-dd");
            }
            if (begDate != null)
            {
                // Only the date part is kept, so the window starts at midnight of the day the last
                // close ended rather than at the close time; a close ending at 02:00 counts sales
                // from 00:00 of that day.
                begDate = Convert.ToDateTime(begDate).ToString("yyyy-MM-dd");
            }

            // The heading row has an empty value and sorts first under key 100.
            DataRow dr = temp.NewRow();
            dr["int_id"] = "100";
            dr["item"] = "营业分析:";
            dr["num_num"] = "";
            temp.Rows.Add(dr);

            int tables = 0;
            int persons = 0;
            // Capacity: the number of permanent tables and their total seats, used as denominators
            // for the two rates.
            string sql = "select count(1) as table_count,ifnull(sum(int_person),0) as person_count from cybr_bt_table where ch_temp = 'N'";
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            var dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                tables = Convert.ToInt32(dt.Rows[0]["table_count"]);
                persons = Convert.ToInt32(dt.Rows[0]["person_count"]);
            }

            //今日已开台数/已开翻台数
            var tableno = 0;
            var person = 0;
            // Opened tables and guests: cybr_u_table rows whose payment belongs to a checked-out
            // bill since begDate.
            sql = string.Format(@"select count(a.ch_tableno) as tableno,ifnull(sum( a.int_person),0) as person
 	                                                                from cybr_u_table a  
 	                                                                where exists (select 1 from cybr_u_checkout_master b where b.ch_state = 'Y'
 	                                                                and a.ch_payno = b.ch_payno	and b.dt_operdate >='{0}')", begDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                tableno = Convert.ToInt32(dt.Rows[0]["tableno"]);
                person = Convert.ToInt32(dt.Rows[0]["person"]);
            }
            decimal cost = 0;   //--消费金额
            decimal service = 0;   //--服务费
            decimal low = 0;   //--低销差
            decimal present = 0;  //赠送
            decimal discount = 0;     //折扣金额
            decimal count = 0;//单数
            // Totals over checked-out bills since begDate. service and low are the constant 0 in
            // this query, and count is the number of bills.
            sql = string.Format(@"select	
 	                                    ifnull(sum(ifnull(b.num_cost,0)),0) as cost,
 	                                    0 as service,
 	                                    0 as low,
 	                                    ifnull(sum(ifnull(b.num_present,0)),0) as present,
 	                                    ifnull(sum(ifnull(b.num_discount,0)),0) as discount,
 	                                    count(1) as count
 	                                from cybr_u_checkout_master b
 	                                where b.ch_state = 'Y'
 	                                and b.dt_operdate >='{0}'", begDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                cost = Convert.ToDecimal(dt.Rows[0]["cost"]);
                service = Convert.ToDecimal(dt.Rows[0]["service"]);
                low = Convert.ToDecimal(dt.Rows[0]["low"]);
                present = Convert.ToDecimal(dt.Rows[0]["present"]);
                discount = Convert.ToDecimal(dt.Rows[0]["discount"]);
                count = Convert.ToDecimal(dt.Rows[0]["count"]);
            }
            //已开台数
            dr = temp.NewRow();
            dr["int_id"] = "101";
            dr["item"] = "**开台数";
            // The opened-table count is stored as an integer in a column added without a type.
            dr["num_num"] = Convert.ToInt32(tableno);
            temp.Rows.Add(dr);
            //开台率
            dr = temp.NewRow();
            dr["int_id"] = "102";
            dr["item"] = "**开台率";
            // The rate uses integer division before conversion: 7 opened out of 40 tables gives
            // 700/40 = 17, shown as 17%. With no tables it shows "0" without a percent sign.
            dr["num_num"] = tables == 0 ? "0" : (Convert.ToInt32(tableno * 100 / tables)).ToString() + "%";
            temp.Rows.Add(dr);

            //已开人数
            dr = temp.NewRow();
            dr["int_id"] = "103";
            dr["item"] = "**总人数";
            dr["num_num"] = Convert.ToInt32(person);
            temp.Rows.Add(dr);
            //上座率
            dr = temp.NewRow();
            dr["int_id"] = "104";
            dr["item"] = "**上座率";
            // Seat rate, computed the same way: 45 guests on 120 seats give 4500/120 = 37, shown
            // as 37%.
            dr["num_num"] = persons == 0 ? "0" : (Convert.ToInt32(person * 100 / persons)).ToString() + "%";
            temp.Rows.Add(dr);
            //人均消费
            dr = temp.NewRow();
            dr["int_id"] = "105";
            dr["item"] = "**人均消费";
            // Spend per guest is (cost - present - discount + service + low) / guests to two
            // decimals; 1000 - 50 - 150 over 20 guests gives 40.00.
            dr["num_num"] = person == 0 ? "0" : ((cost - present - discount + service + low) / person).ToString("0.00");
            temp.Rows.Add(dr);
            //开账单数
            dr = temp.NewRow();
            dr["int_id"] = "106";
            dr["item"] = "**开账单数";
            // The bill count is printed with two decimals, so 12 bills show as 12.00.
            dr["num_num"] = count.ToString("0.00");
            temp.Rows.Add(dr);
            //客单价
            dr = temp.NewRow();
            dr["int_id"] = "107";
            dr["item"] = "**客单价";
            // Spend per bill uses the same net amount, divided by the number of bills.
            dr["num_num"] = count == 0 ? "0" : ((cost - present - discount + service + low) / count).ToString("0.00");
            temp.Rows.Add(dr);
            //应收统计
            decimal s = 0;   //总计
            // Receivable per dish series. Presented lines contribute only their add-ons, because
            // their quantity factor becomes 0, and lines with zero net quantity are skipped.
            sql = string.Format(@"Select  c.ch_seriesno,d.vch_seriesname,
 		                                 ifnull(sum(a.num_num - a.num_back),0) as num,
 		                                 ifnull(sum(((case a.ch_presentflag when 'Y' then 0 else (a.num_num - a.num_back ) end) * a.num_price + ifnull(a.num_price_add,0)) * a.int_discount * 0.01),0) as cost  
 		                                 from cybr_u_orderdish a,cybr_u_checkout_master b,cybr_bt_dish c,cybr_bt_dish_series d
 		                                 where trim(a.ch_payno) = trim(b.ch_payno) and trim(a.ch_dishno) = trim(c.ch_dishno) and trim(c.ch_seriesno) = trim(d.ch_seriesno)
 		                                 and b.dt_operdate >='{0}'
 		                                 and trim(a.ch_dishno) = trim(c.ch_dishno) and b.ch_state = 'Y' and a.num_num - a.num_back <> 0
 		                                 Group by c.ch_seriesno,d.vch_seriesname", begDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            var dt1 = _dbHelper.ExecuteQueryAsDataTable(sql);
            // Series rows get keys 201, 202, ... in query order. Because the key column holds
            // text, the final sort stays numeric only while every key has three digits, that is,
            // up to 99 series per section.
            int i = 200;   //起始行号
            foreach (DataRow r in dt1.Rows)
            {
                i = i + 1;
                dr = temp.NewRow();
                dr["int_id"] = i;
                dr["item"] = "**" + r["vch_seriesname"];
                dr["num_num"] = Convert.ToDecimal(r["cost"]).ToString("0.00");
                temp.Rows.Add(dr);
                s = s + Convert.ToDecimal(r["cost"]);
            }
            // Added only when service is nonzero; the query above returns 0, so this row is not
            // produced with the current SQL.
            if (service != 0)
            {
                dr = temp.NewRow();
                dr["int_id"] = i + 1;
                dr["item"] = "**服务费";
                dr["num_num"] = service.ToString("0.00");
                temp.Rows.Add(dr);
                s = s + service;
            }
            if (low != 0)
            {
                dr = temp.NewRow();
                dr["int_id"] = i + 1;
                dr["item"] = "**低消";
                dr["num_num"] = low.ToString("0.00");
                temp.Rows.Add(dr);
                s = s + low;
            }
            dr = temp.NewRow();
            // The section total takes key 200, which sorts above its detail rows.
            dr["int_id"] = "200";
            dr["item"] = "**应收统计";
            dr["num_num"] = s.ToString("0.00");
            temp.Rows.Add(dr);

            //收入统计
            i = 300;   //起始行号
            s = 0;
            // Pay modes whose ch_incomeflag is not 'Y' (null counts as not 'Y'), summed by real
            // amount, with the section total under key 300.
            sql = string.Format(@"SELECT	
                                    c.ch_paymodeno,
                                    c.vch_paymode,
                                    sum(a.num_realamount*1.00) as amount	  
                                    FROM	cybr_u_checkout_detail a,cybr_u_checkout_master b,cybr_bt_paymode c
                                    WHERE	trim(a.ch_payno) = trim(b.ch_payno) 
                                    and trim(a.ch_paymodeno) = trim(c.ch_paymodeno)
                                    and b.ch_state = 'Y' and ifnull(c.ch_incomeflag,'') <> 'Y'
                                    and b.dt_operdate >='{0}'
                                    group  BY c.ch_paymodeno,c.vch_paymode", begDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            foreach (DataRow r in dt.Rows)
            {
                i = i + 1;
                dr = temp.NewRow();
                dr["int_id"] = i;
                dr["item"] = "**" + r["vch_paymode"];
                dr["num_num"] = Convert.ToDecimal(r["amount"]).ToString("0.00");
                temp.Rows.Add(dr);
                s = s + Convert.ToDecimal(r["amount"]);
            }
            dr = temp.NewRow();
            dr["int_id"] = "300";
            dr["item"] = "**虚收统计";
            dr["num_num"] = s.ToString("0.00");
            temp.Rows.Add(dr);

            i = 400;   //起始行号
            s = 0;
            // Pay modes flagged ch_incomeflag 'Y', with the section total under key 400; each mode
            // falls in exactly one of the two sections.
            sql = string.Format(@"SELECT	
                                c.ch_paymodeno,
                                c.vch_paymode,
                                sum(a.num_realamount*1.00) as amount	  
                                FROM	cybr_u_checkout_detail a,cybr_u_checkout_master b,cybr_bt_paymode c
                                WHERE	trim(a.ch_payno) = trim(b.ch_payno) 
                                and trim(a.ch_paymodeno) =trim(c.ch_paymodeno)
                                and b.ch_state = 'Y' and ifnull(c.ch_incomeflag,'') = 'Y'
                                and b.dt_operdate >='{0}'  
                                group  BY c.ch_paymodeno,c.vch_paymode ", begDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            foreach (DataRow r in dt.Rows)
            {
                i = i + 1;
                dr = temp.NewRow();
                dr["int_id"] = i;
                dr["item"] = "**" + r["vch_paymode"];
                dr["num_num"] = Convert.ToDecimal(r["amount"]).ToString("0.00");
                temp.Rows.Add(dr);
                s = s + Convert.ToDecimal(r["amount"]);
            }
            dr = temp.NewRow();
            dr["int_id"] = "400";
            dr["item"] = "**实收统计";
            dr["num_num"] = s.ToString("0.00");
            temp.Rows.Add(dr);

            i = 500;//起始行号
            s = 0;
            // Member recharges come from XSKHelper.GetMemberRecharge with the start date and an
            // empty end time. The returned table must supply vch_paymode and amount columns.
            var obj = new JObject();
            obj.Add("starTtime", JToken.FromObject(begDate));
            obj.Add("endTime", JToken.FromObject(""));
            var dt2 = XSKHelper.GetMemberRecharge(obj);
            foreach (DataRow r in dt2.Rows)
            {
                i = i + 1;
                dr = temp.NewRow();
                dr["int_id"] = i;
                dr["item"] = "**" + r["vch_paymode"];
                dr["num_num"] = Convert.ToDecimal(r["amount"]).ToString("0.00");
                temp.Rows.Add(dr);
                s = s + Convert.ToDecimal(r["amount"]);
            }
            //会员充值
            dr = temp.NewRow();
            dr["int_id"] = "500";
            dr["item"] = "**会员充值";
            dr["num_num"] = s.ToString("0.00");
            temp.Rows.Add(dr);
            // Rows were appended with totals after their details. Sorting the default view on
            // int_id and copying it with ToTable gives the final order. int_id was added without a
            // type, so it is a string column and the sort is textual.
            var dv = temp.DefaultView;
            dv.Sort = "int_id asc";

            return dv.ToTable();
        }

        /// <summary>
        /// Returns the running total of the oldest open bill on a table, for printing a whole-bill
        /// amount, as an anonymous object with enable, message, cmd_name and cashBill. Only the
        /// first report parameter is read, as the table number. It writes a log line at each normal
        /// exit and takes no service lock. When the feature is off or the table has no open bill,
        /// it answers with a success carrying enable "N" rather than a failure.
        /// </summary>
        public string QueryBillTotoalAmtQuery(Request<ReportQuery> request)
        {
            var response = new Response<DefaultRequest>();
            try
            {
                // The whole request is logged as JSON before any check.
                WriteLog("查询总单金额请求参数：" + JsonConvert.SerializeObject(request));
                var parms = request.Data.ReportParms;
                string tableno = string.Empty;
                string sql = string.Empty;
                string msg = "整单金额";
                string billno = string.Empty;
                decimal ch_price = 0.00m;  //金额
                // The first parameter is taken whatever its name; with no parameters the table
                // number stays empty and the next check fails.
                if (parms.Count > 0)
                {
                    tableno = parms[0].StrData;
                }
                if (string.IsNullOrEmpty(tableno))
                {
                    return new Response<DefaultRequest>().ToFailed("餐桌编号不能为空！");
                }
                // Feature switch: the total is offered only when system parameter zd_totalamt has
                // the value '1'.
                sql = string.Format(@"select 1 FROM cybr_sys_parameter WHERE vch_parameter = 'zd_totalamt' AND vch_value = '1'");
                object objenable = _dbHelper.ExecuteQueryAsSingle(sql);
                // No matching row means the switch is off; the answer is still a success, with
                // enable "N" and cashBill 0.
                if (objenable == null)
                {
                    WriteLog("查询总单金额返回：没有开启隐藏功能，不用打印");
                    return response.ToSuccess("查询总单金额成功", (new
                    {
                        enable = "N",
                        message = tableno + "没有开启隐藏功能，不用打印",
                        cmd_name = "整单金额",
                        cashBill = 0.00m
                    }));
                }
                // An empty result is treated as the switch being off as well.
                if (string.IsNullOrEmpty(objenable.ToString()))
                {
                    WriteLog("查询总单金额返回：没有开启隐藏功能，不用打印");
                    return response.ToSuccess("查询总单金额成功", (new
                    {
                        enable = "N",
                        message = tableno + "没有开启隐藏功能，不用打印",
                        cmd_name = "整单金额",
                        cashBill = 0.00m
                    }));
                }
                // cmd_name defaults to the built-in label and is replaced by the configured
                // zd_totalamt_name when that value is not empty.
                sql = @"SELECT ifnull(vch_value,'整单金额') FROM cybr_sys_parameter WHERE vch_parameter = 'zd_totalamt_name'";
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }
                object objmsg = _dbHelper.ExecuteQueryAsSingle(sql);
                if (objmsg != null && !string.IsNullOrEmpty(objmsg.ToString()))
                {
                    msg = objmsg.ToString();
                }

                // Oldest open bill on the table: a cybr_u_tmp_table row with state '1' and no
                // payment number, ordered by opening time.
                sql = @"select  ch_billno  from cybr_u_tmp_table where ch_tableno = @tableno and ch_state = '1' and ifnull( ch_payno,'') = ''  ORDER BY dt_operdate LIMIT 1";
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }
                object objbillno = _dbHelper.ExecuteQueryAsSingle(sql, CommandType.Text, new DbParameter[] { _dbHelper.CreateParameter("@tableno", tableno, ParameterDirection.Input, null) });
                if (objbillno != null)
                {
                    billno = objbillno.ToString();
                }
                // No open bill gives enable "N", with the configured label kept in cmd_name.
                if (string.IsNullOrEmpty(billno))
                {
                    WriteLog("查询总单金额返回：台未开台或者不存在");
                    return response.ToSuccess("查询总单金额成功", (new
                    {
                        enable = "N",
                        message = "台未开台或者不存在",
                        cmd_name = msg,
                        cashBill = 0.00m
                    }));
                }
                // Sum over non-presented lines of ((qty - back) * price + add-on) * int_discount *
                // 0.01, rounded to 2 places, or 0.00 when there are none. For example, a 45.00
                // line plus a 12.30 line at discount 90 (11.07) give 56.07.
                sql = @"select ifnull(round(sum(((num_num - num_back) * num_price + num_price_add ) * int_discount * 0.01),2),0.00)
	                                   from v_u_orderdish
	                                   where ch_billno = @billno and ch_tableno = @tableno and ch_presentflag <> 'Y'	";
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }
                object objbillTotoalAmt = _dbHelper.ExecuteQueryAsSingle(sql, CommandType.Text, new DbParameter[]
                {
                    _dbHelper.CreateParameter("@billno", billno, ParameterDirection.Input, null),
                    _dbHelper.CreateParameter("@tableno", tableno, ParameterDirection.Input, null)
                });

                // A null or empty total leaves cashBill at 0.00.
                if (objbillTotoalAmt != null && !string.IsNullOrEmpty(objbillTotoalAmt.ToString()))
                {
                    ch_price = Convert.ToDecimal(objbillTotoalAmt);
                }
                WriteLog("查询总单金额返回：成功" + msg);
                return response.ToSuccess("查询总单金额成功", (new
                {
                    enable = "Y",
                    message = "成功",
                    cmd_name = msg,
                    cashBill = ch_price
                }));

            }
            catch (Exception ex)
            {
                // Only the exception message is returned, and no log line is written for failures.
                return new Response<DefaultRequest>().ToFailed(ex.Message);
            }
        }

        //昨日营业情况
        private DataTable QryYesterday(DataTable temp, Request<ReportQuery> request)
        {
            // Builds the same item rows as QrySumtoday, but every figure is bounded by the
            // ReportTimestamp window, with the end exclusive (dt_operdate >= begin and < end). The
            // table and seat rates are further divided by hl.
            var times = JsonConvert.DeserializeObject<Response<List<ReportTimestampQueryResponse>>>(ReportTimestamp(request));
            var time = times.Data.FirstOrDefault();
            // Both bounds are reformatted to yyyy-MM-dd HH:mm:ss; an empty or unparsable bound
            // throws, and ReportComprehensive reports it as a failure.
            string begDate = Convert.ToDateTime(time.dt_begin).ToString("yyyy-MM-dd HH:mm:ss");
            string endDate = Convert.ToDateTime(time.dt_end).ToString("yyyy-MM-dd HH:mm:ss");


            string begDate1 = string.Empty;

            //营业日期
            var begDate2 = _dbHelper.ExecuteQueryAsSingle("Select Max(dt_date) From cybr_u_day_sumup");
            // When the maximum dt_date comes back null, temp is returned with no rows.
            if (begDate2 == null)
            {
                return temp;
            }
            // begDate2 and begDate1 end up as the same formatted text of the latest business date.
            begDate2 = Convert.ToDateTime(begDate2).ToString("yyyy-MM-dd HH:mm:ss");
            begDate1 = begDate2.ToString();

            var dr = temp.NewRow();
            dr["int_id"] = "100";
            dr["item"] = "营业分析:";
            dr["num_num"] = "";
            temp.Rows.Add(dr);

            int tables = 0;
            int persons = 0;
            var sql = "select count(1) as table_count,ifnull(sum(int_person),0) as person_count from cybr_bt_table where ch_temp = 'N'";
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            // Capacity is read exactly as in QrySumtoday, not limited to the window.
            var dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                tables = Convert.ToInt32(dt.Rows[0]["table_count"]);
                persons = Convert.ToInt32(dt.Rows[0]["person_count"]);
            }

            int tableNo = 0;
            int person = 0;
            // Opened tables and guests within the window, with payment numbers compared trimmed.
            sql = string.Format(@"select count(a.ch_tableno) as tableNo,ifnull(sum( a.int_person) ,0) as person
 	                                                                from cybr_u_table a  
 	                                                                where exists (select 1 from cybr_u_checkout_master b where b.ch_state = 'Y'
 	                                                                and trim(a.ch_payno) = trim(b.ch_payno)	and b.dt_operdate >='{0}' and b.dt_operdate<'{1}')", begDate, endDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                tableNo = Convert.ToInt32(dt.Rows[0]["tableNo"]);
                person = Convert.ToInt32(dt.Rows[0]["person"]);
            }
            decimal cost = 0;   //--消费金额
            decimal service = 0;   //--服务费
            decimal low = 0;   //--低销差
            decimal present = 0;//赠送
            decimal discount = 0;     //折扣金额
            decimal count = 0;//单数
            // Bill totals within the window; service and low are again the constant 0.
            sql = string.Format(@"select	
 	                                    ifnull(sum(ifnull(b.num_cost,0)),0) as cost,
 	                                    0 as service,
 	                                    0 as low,
 	                                    ifnull(sum(ifnull(b.num_present,0)),0) as present,
 	                                    ifnull(sum(ifnull(b.num_discount,0)),0) as discount,
 	                                    count(1) as count
 	                                from cybr_u_checkout_master b
 	                                where b.ch_state = 'Y'
 	                                and b.dt_operdate >='{0}' and b.dt_operdate<'{1}'", begDate, endDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                cost = Convert.ToDecimal(dt.Rows[0]["cost"]);
                service = Convert.ToDecimal(dt.Rows[0]["service"]);
                low = Convert.ToDecimal(dt.Rows[0]["low"]);
                present = Convert.ToDecimal(dt.Rows[0]["present"]);
                discount = Convert.ToDecimal(dt.Rows[0]["discount"]);
                count = Convert.ToDecimal(dt.Rows[0]["count"]);
            }

            decimal hl = 0;
            // Both bounds are the same latest dt_date, so hl counts the day-close rows dated
            // exactly that day; 2 if that day was closed twice.
            sql = string.Format("select count(1) from cybr_u_day_sumup where dt_date between '{0}' and '{1}'", begDate2, begDate1);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            var obj = _dbHelper.ExecuteQueryAsSingle(sql);
            if (obj != null)
            {
                hl = Convert.ToDecimal(obj);
            }
            //已开台数
            dr = temp.NewRow();
            dr["int_id"] = "101";
            dr["item"] = "**开台数";
            dr["num_num"] = Convert.ToInt32(tableNo);
            temp.Rows.Add(dr);
            //开台率
            dr = temp.NewRow();
            dr["int_id"] = "102";
            dr["item"] = "**日开台率";
            // Rate per close: the integer part of tableNo * 100 / tables is taken first, then
            // divided by hl as a decimal and rounded by Convert.ToInt32, which rounds halves to
            // even. For example, 90 opened, 40 tables and hl 2 give 9000/40 = 225, then 112.5,
            // shown as 112%. hl 0 shows "0".
            dr["num_num"] = (tables * hl) == 0 ? "0" : (Convert.ToInt32(tableNo * 100 / tables / hl)).ToString() + "%";
            temp.Rows.Add(dr);


            //已开人数
            dr = temp.NewRow();
            dr["int_id"] = "103";
            dr["item"] = "**总人数";
            dr["num_num"] = Convert.ToInt32(person);
            temp.Rows.Add(dr);
            //上座率
            dr = temp.NewRow();
            dr["int_id"] = "104";
            dr["item"] = "**日上座率";
            // Seat rate per close, computed the same way from guests, total seats and hl.
            dr["num_num"] = (persons * hl) == 0 ? "0" : (Convert.ToInt32(person * 100 / persons / hl)).ToString() + "%";
            temp.Rows.Add(dr);
            //人均消费
            dr = temp.NewRow();
            dr["int_id"] = "105";
            dr["item"] = "**人均消费";
            dr["num_num"] = person == 0 ? "0" : ((cost - present - discount + service + low) / person).ToString("0.00");
            temp.Rows.Add(dr);
            //开账单数
            dr = temp.NewRow();
            dr["int_id"] = "106";
            dr["item"] = "**开账单数";
            dr["num_num"] = count.ToString("0.00");
            temp.Rows.Add(dr);
            //客单价
            dr = temp.NewRow();
            dr["int_id"] = "107";
            dr["item"] = "**客单价";
            dr["num_num"] = count == 0 ? "0" : ((cost - present - discount + service + low) / count).ToString("0.00");
            temp.Rows.Add(dr);
            //应收统计
            decimal s = 0;   //总计
            // Receivable per dish series within the window, with presented lines counting only
            // their add-ons, as in QrySumtoday.
            sql = string.Format(@"Select  c.ch_seriesno,d.vch_seriesname,
 		                                 ifnull(sum(a.num_num - a.num_back),0) as num,
 		                                 ifnull(sum(((case a.ch_presentflag when 'Y' then 0 else (a.num_num - a.num_back ) end) * a.num_price + ifnull(a.num_price_add,0)) * a.int_discount * 0.01),0) as cost  
 		                                 from cybr_u_orderdish a,cybr_u_checkout_master b,cybr_bt_dish c,cybr_bt_dish_series d
 		                                 where trim(a.ch_payno) = trim(b.ch_payno) and trim(a.ch_dishno) = trim(c.ch_dishno) and trim(c.ch_seriesno) = trim(d.ch_seriesno)
 		                                 and b.dt_operdate >='{0}' and b.dt_operdate <'{1}'
 		                                 and trim(a.ch_dishno) = trim(c.ch_dishno) and b.ch_state = 'Y' and a.num_num - a.num_back <> 0
 		                                 Group by c.ch_seriesno,d.vch_seriesname", begDate, endDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            var dt1 = _dbHelper.ExecuteQueryAsDataTable(sql);
            int i = 200;   //起始行号
            foreach (DataRow r in dt1.Rows)
            {
                i = i + 1;
                dr = temp.NewRow();
                dr["int_id"] = i;
                dr["item"] = "**" + r["vch_seriesname"];
                dr["num_num"] = Convert.ToDecimal(r["cost"]).ToString("0.00");
                temp.Rows.Add(dr);
                s = s + Convert.ToDecimal(r["cost"]);
            }
            if (service != 0)
            {
                dr = temp.NewRow();
                dr["int_id"] = i + 1;
                dr["item"] = "**服务费";
                dr["num_num"] = service.ToString("0.00");
                temp.Rows.Add(dr);
                s = s + service;
            }
            if (low != 0)
            {
                dr = temp.NewRow();
                dr["int_id"] = i + 1;
                dr["item"] = "**低消";
                dr["num_num"] = low.ToString("0.00");
                temp.Rows.Add(dr);
                s = s + low;
            }
            dr = temp.NewRow();
            dr["int_id"] = "200";
            dr["item"] = "**应收统计";
            dr["num_num"] = s.ToString("0.00");
            temp.Rows.Add(dr);

            //收入统计
            i = 300;   //起始行号
            s = 0;
            // Pay modes whose ch_incomeflag is not 'Y' within the window, totalled under key 300.
            sql = string.Format(@"SELECT	
                                        c.ch_paymodeno,
                                        c.vch_paymode,
                                        sum(a.num_realamount*1.00) as amount	  
                                        FROM	cybr_u_checkout_detail a,cybr_u_checkout_master b,cybr_bt_paymode c
                                        WHERE	trim(a.ch_payno) = trim(b.ch_payno)
                                        and trim(a.ch_paymodeno) = trim(c.ch_paymodeno)
                                        and b.ch_state = 'Y' and ifnull(c.ch_incomeflag,'') <> 'Y'
                                        and b.dt_operdate >='{0}' and b.dt_operdate <'{1}'
                                        group  BY c.ch_paymodeno,c.vch_paymode", begDate, endDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            foreach (DataRow r in dt.Rows)
            {
                i = i + 1;
                dr = temp.NewRow();
                dr["int_id"] = i;
                dr["item"] = "**" + r["vch_paymode"];
                dr["num_num"] = Convert.ToDecimal(r["amount"]).ToString("0.00");
                temp.Rows.Add(dr);
                s = s + Convert.ToDecimal(r["amount"]);
            }
            dr = temp.NewRow();
            dr["int_id"] = "300";
            dr["item"] = "**虚收统计";
            dr["num_num"] = s.ToString("0.00");
            temp.Rows.Add(dr);

            i = 400;   //起始行号
            s = 0;
            // Pay modes flagged 'Y' within the window, totalled under key 400.
            sql = string.Format(@"SELECT	
                                        c.ch_paymodeno,
                                        c.vch_paymode,
                                        sum(a.num_realamount*1.00) as amount	  
                                        FROM	cybr_u_checkout_detail a,cybr_u_checkout_master b,cybr_bt_paymode c
                                        WHERE	trim(a.ch_payno) = trim(b.ch_payno) 
                                        and trim(a.ch_paymodeno) = trim(c.ch_paymodeno) 
                                        and b.ch_state = 'Y' and ifnull(c.ch_incomeflag,'') = 'Y'
                                        and b.dt_operdate >='{0}'  and b.dt_operdate <'{1}'
                                        group  BY c.ch_paymodeno,c.vch_paymode", begDate, endDate);
            if (MobilePosConfig.Current.ClientType != "0")
            {
                sql = sql.Replace("ifnull", "coalesce");
            }
            dt = _dbHelper.ExecuteQueryAsDataTable(sql);
            foreach (DataRow r in dt.Rows)
            {
                i = i + 1;
                dr = temp.NewRow();
                dr["int_id"] = i;
                dr["item"] = "**" + r["vch_paymode"];
                dr["num_num"] = Convert.ToDecimal(r["amount"]).ToString("0.00");
                temp.Rows.Add(dr);
                s = s + Convert.ToDecimal(r["amount"]);
            }
            dr = temp.NewRow();
            dr["int_id"] = "400";
            dr["item"] = "**实收统计";
            dr["num_num"] = s.ToString("0.00");
            temp.Rows.Add(dr);

            i = 500;   //起始行号
            s = 0;

            var obj1 = new JObject();
            // Unlike QrySumtoday, the recharge lookup receives both the start and the end of the
            // window.
            obj1.Add("starTtime", JToken.FromObject(begDate));
            obj1.Add("endTime", JToken.FromObject(endDate));
            var dt2 = XSKHelper.GetMemberRecharge(obj1);
            foreach (DataRow r in dt2.Rows)
            {
                i = i + 1;
                dr = temp.NewRow();
                dr["int_id"] = i;
                dr["item"] = "**" + r["vch_paymode"];
                dr["num_num"] = Convert.ToDecimal(r["amount"]).ToString("0.00");
                temp.Rows.Add(dr);
                s = s + Convert.ToDecimal(r["amount"]);
            }
            //会员充值
            dr = temp.NewRow();
            dr["int_id"] = "500";
            dr["item"] = "**会员充值";
            dr["num_num"] = s.ToString("0.00");
            temp.Rows.Add(dr);
            // Same textual sort on int_id as in QrySumtoday, with the same three-digit limit on
            // keys.
            var dv = temp.DefaultView;
            dv.Sort = "int_id asc";

            return dv.ToTable();
        }


        /// <summary>
        /// Appends a timestamped line to a per-day text file in a log folder under the current
        /// working directory, creating the folder and file when needed. Every exception is
        /// swallowed, so logging cannot make a caller fail.
        /// </summary>
        private void WriteLog(string text)
        {
            try
            {
                string path = System.IO.Directory.GetCurrentDirectory() + "\\移动Pos日志";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                // One file per calendar day, named by the yyyy-MM-dd of the current local time.
                String mFileName2 = System.IO.Directory.GetCurrentDirectory() + "\\移动Pos日志\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                if (!System.IO.File.Exists(mFileName2))
                {
                    System.IO.File.Create(mFileName2).Close();
                }
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(mFileName2)) //打开日志文件，如果不存在，则创建
                {
                    // Each entry is the local time to the second, a colon, and the text.
                    sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ":" + text);
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
