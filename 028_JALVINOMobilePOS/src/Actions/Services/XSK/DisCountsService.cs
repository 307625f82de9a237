/*
 * Applies and recalculates discounts on an open restaurant bill, whose lines sit in
 * cybr_u_tmp_orderdish, and writes prices, discount percentages, special-price flags, table totals
 * and journal rows back to the database. Each public entry point first takes GetLock and fails
 * with _systemBusyMsg when it cannot. It then builds parameters from request.Data and returns a
 * Response converted to a string. Whole, Project, Member and CheckLimit open a transaction from
 * _dbHelper.BeginTransaction, commit on success and roll back on a rejected check or an exception.
 * The private helpers take the caller's IDbCommand and re-price a single line identified by its
 * flow id.
 */
using Newtonsoft.Json;
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.Business;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.ServiceModel;
using EVMETOR.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace JALVINO.MobilePOS.Actions.Services.XSK
{
    /// <summary>
    /// 餐饮折扣服务
    /// </summary>
    [ProductFlag(ProductCodes.XSK)]
    public class DisCountsService : ServiceBase, IDisCountsService
    {
        /// <summary>
        /// 获取计划折扣列表接口
        /// </summary>
        public string GetPlanDiscountList<T>(T request) where T : Request<DefaultRequest>
        {
            // Returns the discount plans that are active right now, each paired with one row per
            // dish type showing that plan's percentage for the type. The date range, weekday flag
            // and time-of-day window are checked in SQL. For each plan found, a second query
            // fetches its per-type details, so N active plans cost N + 1 queries. The result is a
            // success response, or a failure response carrying the full exception text.
            var response = new Response<List<PlanDiscountResponse>>();
            try
            {
                // When the lock cannot be taken, the busy message is returned at once and no query
                // runs.
                if (!GetLock())
                {
                    return new Response<List<PlanDiscountResponse>>().ToFailed(_systemBusyMsg);
                }

                // Both patterns are '%', so the LIKE tests on code and name accept every row. Only
                // the date, weekday and time conditions actually narrow the plans.
                List<DbParameter> parms = new List<DbParameter>()
                    {
                        _dbHelper.CreateParameter("@ch_projectno", "%"),
                        _dbHelper.CreateParameter("@vch_projectname", "%"),

                    };
                string sql = string.Empty;
                // A ClientType other than "0" gets PostgreSQL-style functions (to_char, EXTRACT,
                // COALESCE, now()). Type "0" gets the SQLite equivalents (strftime, time, ifnull).
                // Both queries express the same rules and return the same four columns, one of
                // them a constant 100 named int_service_discount.
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    // The seven day flags are joined Sunday first, and the character at position
                    // DOW + 1 is taken. DOW is 0 for Sunday, so on a Wednesday DOW is 3 and
                    // position 4 reads ch_wed. The time test also covers windows that cross
                    // midnight: when the begin time is later than the end, e.g. 22:00–02:00, 23:30
                    // falls in the range up to 23:59:59 and 01:00 falls in the range from
                    // 00:00:00.
                    sql = string.Format(@"SELECT cybr_bt_project.ch_projectno,    -- 代码
                        cybr_bt_project.vch_projectname,   -- 折扣方案名称
                        cybr_bt_project.ch_dishflag,		-- 参照菜品折扣属性
                        100 int_service_discount  -- 服务费折扣率
                        FROM cybr_bt_project   
                        WHERE trim(ch_projectno) LIKE @ch_projectno AND vch_projectname LIKE @vch_projectname and 
                        to_char(now(),'yyyy-mm-dd')
                        BETWEEN to_char(dt_begin,'yyyy-mm-dd') AND to_char(dt_end,'yyyy-mm-dd')
                        and (substring(COALESCE(ch_sun, 'N')  || COALESCE(ch_mon, 'N') || COALESCE(ch_tues, 'N') || COALESCE(ch_wed, 'N') || COALESCE(ch_thurs, 'N') || COALESCE(ch_friday, 'N') || COALESCE(ch_sat, 'N') from cast(EXTRACT(DOW FROM now())+1 as int) for 1) = 'Y')
                        AND (
                        (to_char((SELECT dt_begintime),'hh24:mi:ss') > to_char((SELECT dt_endtime),'hh24:mi:ss')
                        and (to_char(now(),'hh24:mi:ss') between to_char((SELECT dt_begintime),'hh24:mi:ss') and '23:59:59' 
                        or to_char(now(),'hh24:mi:ss') between '00:00:00' and to_char((SELECT dt_endtime),'hh24:mi:ss') )
                        )
                        OR ( 
                        to_char(now(),'hh24:mi:ss') between to_char((SELECT dt_begintime),'hh24:mi:ss') and to_char((SELECT dt_endtime),'hh24:mi:ss') ))
                       ");
                }
                else
                {
                    // Same rules as the other branch. strftime('%w') is also 0 for Sunday, so
                    // substr(..., %w + 1, 1) reads today's flag. time() compares only the clock
                    // part of dt_begintime and dt_endtime, and overnight windows are handled the
                    // same way.
                    sql = string.Format(@"SELECT cybr_bt_project.ch_projectno,    -- 代码
                    cybr_bt_project.vch_projectname,   -- 折扣方案名称
                    cybr_bt_project.ch_dishflag,		-- 参照菜品折扣属性
                    100 int_service_discount  -- 服务费折扣率
                    FROM cybr_bt_project   
                    WHERE trim(ch_projectno) LIKE @ch_projectno AND vch_projectname LIKE @vch_projectname and 
                    strftime('%Y-%m-%d','now','localtime') 
                    BETWEEN strftime('%Y-%m-%d',dt_begin,'localtime') AND 
                    strftime('%Y-%m-%d',dt_end,'localtime')
                    and substr(ifnull(ch_sun,'N') || ifnull(ch_mon,'N') || ifnull(ch_tues,'N') || ifnull(ch_wed,'N') ||   ifnull(ch_thurs,'N') || ifnull(ch_friday,'N') || ifnull(ch_sat,'N'),(strftime('%w','now','localtime') + 1),1) = 'Y' 
                    AND (
                    (time(dt_begintime) > time(dt_endtime) 
                    and (time('now','Localtime') between time(dt_begintime) and '23:59:59'or time('now','Localtime') between '00:00:00' and time(dt_endtime) )
                    )
                    OR ( 
                    time('now','Localtime') between time(dt_begintime) and time(dt_endtime) ))");
                }


                // Each returned row is mapped onto Cybr_bt_project and becomes the master part of
                // one PlanDiscountResponse.
                var result = _dbHelper.ExecuteQueryAsDataTable(sql, CommandType.Text, parms.ToArray()).ToList<Cybr_bt_project>();
                var resultList = new List<PlanDiscountResponse>();
                PlanDiscountResponse data;
                foreach (var item in result)
                {
                    data = new PlanDiscountResponse();
                    data.master = item;

                    // The query starts from cybr_bt_dish_type and left-joins this plan's details,
                    // so every dish type appears in the list. A type the plan does not cover comes
                    // back with a null int_discount. The series name is fetched by a subquery per
                    // row. Ordering by series and then type groups the types under their series.
                    // The plan code, taken from the first query's result, is formatted into the
                    // SQL text in both places.
                    sql = string.Format(@" Select  ch_projectno='{0}',	-- 方案代码
 	                                         	t.ch_typeno,		-- 菜品小类编码
 	                                         	t.vch_typename,		-- 小类名称
 	                                         	t.ch_seriesno,		-- 大类编码
 	                                         	(SELECT s.vch_seriesname from cybr_bt_dish_series s WHERE t.ch_seriesno=s.ch_seriesno) as  vch_seriesname,	-- 大类名称
 	                                         	d.int_discount as int_discount	-- 折扣值
 	                                            from cybr_bt_dish_type t LEFT JOIN cybr_bt_project_detail d 
 	                                         	ON d.ch_typeno = t.ch_typeno AND trim(d.ch_projectno) ='{0}'	
 	                                            order by t.ch_seriesno,t.ch_typeno", item.ch_projectno);
                    // No parameters are passed, because the plan code is already part of the SQL
                    // text.
                    var result1 = _dbHelper.ExecuteQueryAsList<Cybr_bt_project_detail>(sql, CommandType.Text, null).ToList();
                    data.details = result1;
                    resultList.Add(data);
                }
                // The lock is released before building the success response.
                ReleaseLock();
                // A list with no plans is still reported as a success when no plan is active at
                // this moment.
                return response.ToSuccess("获取方案折扣列表成功", resultList);
            }
            catch (Exception ex)
            {
                // The failure message carries ex.ToString(), so the caller receives the exception
                // type, message and stack trace.
                ReleaseLock();
                return response.ToFailed("获取方案折扣列表失败： " + ex.ToString());
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// 整单折扣接口
        /// [pgsql not support|not need]
        /// </summary>
        public string Whole<T>(T request) where T : Request<DisCountsWhole>
        {
            // Applies one percentage to every discountable line of a bill and table, or cancels
            // existing discounts when the value is exactly 100. A non-"0" client type hands the
            // request to WholePG and returns its result. Both branches end by recomputing the
            // table's num_cost and writing a memo to cybr_u_master, so the stored total always
            // follows whatever discount state was just written. Any percentage below 100 is first
            // checked against the operator's own floor in cybr_sys_operator.
            if (MobilePosConfig.Current.ClientType != "0")
            {
                return WholePG(request);
            }

            var response = new Response<GeneralSqlRetItem>();
            // Without the lock the call fails with the busy message before a transaction is
            // opened.
            if (!GetLock())
            {
                return new Response<List<GeneralSqlRetItem>>().ToFailed(_systemBusyMsg);
            }

            List<DbParameter> parms = new List<DbParameter>();
            parms.Add(_dbHelper.CreateParameter("@billno", request.Data.billno));
            parms.Add(_dbHelper.CreateParameter("@tableno", request.Data.tableno));
            parms.Add(_dbHelper.CreateParameter("@int_discount", request.Data.int_discount));
            // A missing reason becomes an empty string, so the SQL gets a value rather than a null
            // parameter.
            parms.Add(_dbHelper.CreateParameter("@as_reason", request.Data.as_reason ?? string.Empty));
            parms.Add(_dbHelper.CreateParameter("@vch_operID", request.Data.vch_operID));
            parms.Add(_dbHelper.CreateParameter("@device", request.Data.device));

            // The outer try exists only to dispose the transaction. The inner try handles commit,
            // rollback and releasing the lock.
            var transation = _dbHelper.BeginTransaction();
            try
            {
                // One command runs every statement of this method. Its parameters are added once
                // and stay bound while only CommandText changes, so each SQL text below may use
                // any of them.
                var command = transation.Connection.CreateCommand();
                foreach (var parm in parms)
                {
                    command.Parameters.Add(parm);
                }
                try
                {
                    // Exactly 100 means cancel. Member special prices are reloaded from the menu,
                    // discounts reset, discount log rows removed, special prices restored from
                    // num_price_org, and the cancellation is journaled.
                    if (request.Data.int_discount == 100)
                    {
                        // Looks for an unpaid line on this bill whose type '2' log row records a
                        // member special price (reason 会员折扣, memo starting with 会员特价). Dishes
                        // whose menu row has ch_curflag 'Y' are left out. ExecuteScalar returns
                        // null when no row matches, and only a match triggers the price reload
                        // below.
                        command.CommandText = @"select 1 from cybr_u_orderdish_log a,cybr_u_tmp_orderdish b
					    where a.int_orderflow = b.int_flowID and a.ch_type = '2' 
						and trim(b.ch_dishno) not in (select trim(ch_dishno) from cybr_bt_dish where trim(cybr_bt_dish.ch_dishno) = trim(b.ch_dishno) 
												and ifnull(cybr_bt_dish.ch_curflag,'N') = 'Y')
						and a.vch_reason = '会员折扣' and a.vch_memo like '会员特价%'
						and trim(b.ch_billno) = @billno and ifnull(b.ch_payno,'')='' ";
                        var obj_result = command.ExecuteScalar();
                        if (obj_result != null)
                        {
                            // Gathers the unpaid, non-gift, non-zero-price lines with ch_consult
                            // '0'. These are the lines whose price may have been replaced by a
                            // member special price.
                            command.CommandText = @"SELECT ch_tableno ,ch_dishno ,int_flowid,vch_spec 
		                                                            FROM cybr_u_tmp_orderdish      
		                                                            WHERE (cybr_u_tmp_orderdish.ch_billno = @billno ) and
			                                                        ( cybr_u_tmp_orderdish.ch_presentflag = 'N' )  and
			                                                        ( ifnull(cybr_u_tmp_orderdish.ch_payno,'')='' or rtrim(cybr_u_tmp_orderdish.ch_payno) = '') and
			                                                        ( (cybr_u_tmp_orderdish.num_price + cybr_u_tmp_orderdish.num_price_add) <> 0 ) and  ch_consult = '0' ";
                            // The reader stays open while command2 runs the lookups and updates
                            // for each row.
                            using (IDataReader dr = command.ExecuteReader())
                            {
                                // A second command is needed because the first one is busy with
                                // the open reader.
                                var command2 = transation.Connection.CreateCommand();
                                while (dr.Read())
                                {
                                    string ls_tableno = dr["ch_tableno"].ToString().Trim();
                                    string ls_dishno = dr["ch_dishno"].ToString().Trim();
                                    int li_flowid = Convert.ToInt32(dr["int_flowid"]);
                                    string ls_spec = dr["vch_spec"].ToString().Trim();
                                    // The restored price comes first from cybr_bt_dish_spec for
                                    // the line's dish and spec. When no spec row exists, it comes
                                    // from the dish's own num_price1.
                                    command2.CommandText = string.Format(@"Select  num_price1 from cybr_bt_dish_spec where trim(ch_dishno) ='{0}' and ifnull(vch_spec,'') = '{1}'", ls_dishno, ls_spec);
                                    object obj_new_price = command2.ExecuteScalar();
                                    if (obj_new_price == null)
                                    {
                                        command2.CommandText = string.Format(@"Select num_price1  from cybr_bt_dish where trim(ch_dishno) ='{0}'", ls_dishno);
                                        obj_new_price = command2.ExecuteScalar();
                                    }
                                    // Only plain lines are updated: not a gift, ch_consult '0',
                                    // ch_specialflag and ch_faviurable 'N', unpaid and with a
                                    // non-zero price. Lines outside these conditions keep their
                                    // current price.
                                    command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set num_price ={0} 
			                                                           where int_flowid = {1}
		                                                               and ch_presentflag = 'N' and ch_consult = '0' and ch_specialflag = 'N' 
		                                                               and ch_faviurable = 'N' and ifnull(ch_payno,'')='' and (num_price + num_price_add) <> 0",
                                                              Convert.ToDecimal(obj_new_price),
                                                              li_flowid);
                                    command2.ExecuteNonQuery();
                                }
                            }
                        }
                        // Every unpaid ch_consult '0' line of this bill and table that still has a
                        // discount goes back to 100. The member number and reason are also
                        // cleared, so no earlier bill or member discount survives the cancel.
                        command.CommandText = @"Update cybr_u_tmp_orderdish Set int_discount = 100, vch_memberno = null, vch_reason = '' 
                                                                where trim(ch_billno) = @billno and trim(ch_tableno) = @tableno and ifnull(ch_payno,'')='' and int_discount <> 100 and ch_consult = '0'";
                        command.ExecuteNonQuery();

                        // Type '2' log rows of the bill's unpaid lines are deleted. This keeps the
                        // earlier member special-price check from matching these lines on a later
                        // call.
                        command.CommandText = @"Delete  from cybr_u_orderdish_log 
                                                                  where int_orderflow in(select int_flowID From cybr_u_tmp_orderdish where trim(ch_billno) = @billno and trim(ch_tableno) = @tableno and ifnull(ch_payno,'')='')  
                                                                  and ch_type = '2'";
                        command.ExecuteNonQuery();

                        // Lines with both special flags 'Y' that are not already paid get
                        // num_price back from num_price_org and both flags cleared. The same
                        // CommandText then inserts a journal row for the cancellation, so two
                        // statements run in one call.
                        command.CommandText = @"Update cybr_u_tmp_orderdish set num_price = num_price_org,ch_specialflag = 'N', ch_specialflag_m = 'N'
			                where trim(ch_billno) = @billno  and trim(ch_tableno) = @tableno and ifnull(ch_payno,'' ) = '' 
			                and ch_specialflag = 'Y' AND ch_specialflag_m = 'Y'
			                and ifnull ( ch_alreadypay, 'N' ) = 'N';
			                
			                InSert Into t_sys_journal(vch_module, vch_function, vch_description, vch_billtype, vch_billno, vch_operid, vch_powerid, dt_operdate, vch_computer)
			                Values ('结算折扣', '结算', '取消单据折扣', '结算', @billno, @vch_operID, @vch_operID, strftime('%Y-%m-%d','now','localtime'), '移动POS:MobilePOS');";
                        command.ExecuteNonQuery();
                    }
                    else
                    {
                        // Operator 0000 skips the permission check entirely.
                        if (request.Data.vch_operID != "0000")
                        {
                            // The operator's int_discount is the lowest percentage they may give,
                            // and a null value reads as 100. Example: with limit 80, a request of
                            // 70 is refused because 70 < 80, while 85 passes. With a null limit,
                            // any request below 100 is refused.
                            command.CommandText = @"Select ifnull(int_discount,100)  from cybr_sys_operator where vch_operID = @vch_operID";
                            var lodc_pds = command.ExecuteScalar();
                            if (lodc_pds != null)
                            {
                                if (request.Data.int_discount < Convert.ToDecimal(lodc_pds))
                                {
                                    // Nothing has been written in this branch yet, so rolling back
                                    // only ends the transaction before the failure is returned.
                                    transation.Rollback();
                                    ReleaseLock();
                                    return response.ToFailed("折扣权限不够！");
                                }
                            }
                            else
                            {
                                lodc_pds = 100;
                            }
                        }

                        // Only dishes whose menu row has ch_discount 'Y' take the percentage.
                        // Gift, special-price, favourable, paid and zero-price lines keep their
                        // values. The percentage and the current timestamp are formatted into the
                        // text, while bill, table, reason and operator stay parameters. The same
                        // batch deletes the bill's type '2' log rows and writes the journal entry.
                        command.CommandText = string.Format(@"
                                               Update cybr_u_tmp_orderdish Set int_discount = {0}, vch_memberno = null, vch_reason = @as_reason    
                                               where trim(ch_dishno) in ( select trim(ch_dishno) From cybr_bt_dish where  trim(ch_discount) = 'Y' ) and trim(ch_billno) = @billno and trim(ch_tableno) = @tableno
                                               and ch_presentflag = 'N' and ch_consult = '0' and ch_specialflag = 'N' 
                                               and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')=''  and (num_price + num_price_add) <> 0;
                                               
                                               Delete  from cybr_u_orderdish_log 
                                               where int_orderflow in (select int_flowID from cybr_u_tmp_orderdish where trim(ch_billno) = @billno and trim(ch_tableno) = @tableno and ifnull(ch_payno,'')='')  and ch_type = '2';
                                               
                                               InSert Into t_sys_journal(vch_module, vch_function, vch_description, vch_billtype, vch_billno, vch_operid, vch_powerid, dt_operdate, vch_computer)
                                               Values ('结算折扣', '结算', '使用整单折扣，折扣值为：{0}', '结算', @billno, @vch_operID, '', '{1}', '移动POS:MobilePOS')",
                                   request.Data.int_discount,
                                   DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                                   );
                        command.ExecuteNonQuery();
                    }

                    // The bill total is recomputed here for both branches, so it reflects the
                    // discounts just written or cancelled.
                    decimal ldec_num_cost = 0;
                    // Each non-gift line adds ((ordered − returned) × price + add-on) × percentage
                    // / 100. Example: 3 ordered, 1 returned, price 20, add-on 5, discount 80 gives
                    // (2 × 20 + 5) × 0.8 = 36.
                    command.CommandText = @"select sum( ((num_num - num_back) * num_price + num_price_add) * int_discount * 0.01 )
	                                                       from cybr_u_tmp_orderdish
	                                                       where trim(ch_billno) = @billno and trim(ch_tableno) = @tableno and ch_presentflag='N'";
                    object obj_ldec_num_cost_result = command.ExecuteScalar();
                    if (obj_ldec_num_cost_result != null)
                    {
                        ldec_num_cost = Convert.ToDecimal(obj_ldec_num_cost_result);
                    }
                    // The sum is written as num_cost on the bill's row in cybr_u_tmp_table.
                    command.CommandText = string.Format(@"Update cybr_u_tmp_table Set num_cost = {0} where trim(ch_billno) = @billno and trim(ch_tableno) = @tableno", ldec_num_cost);
                    command.ExecuteNonQuery();

                    // The memo is the text 全单 followed by the percentage and 折; for example, 80
                    // gives 全单80折. The cancel branch writes it as well, with 100.
                    string ls_memo = "全单" + request.Data.int_discount.ToString() + "折";
                    command.CommandText = string.Format(@"update cybr_u_master set vch_disproject = '{0}' where trim(ch_billno) = @billno", ls_memo);
                    command.ExecuteNonQuery();

                    // The commit happens only after the total and the memo have been written, so a
                    // failure in either step undoes the discount too.
                    transation.Commit();
                    ReleaseLock();
                    return response.ToSuccess("折扣成功!");
                }
                catch (Exception ex)
                {
                    // Any exception in the steps above rolls back every change made through this
                    // transaction and returns the exception text.
                    transation.Rollback();
                    ReleaseLock();
                    return response.ToFailed("整单折扣失败： " + ex.ToString());
                }
                finally
                {
                    ReleaseLock();
                }
            }
            finally
            {
                // The transaction is disposed whether the inner block returned, failed or was
                // rejected.
                if (transation != null)
                {
                    transation.Dispose();
                }
            }
        }

        /// <summary>
        /// 整单折扣接口 PG版
        /// </summary>
        private string WholePG<T>(T request) where T : Request<DisCountsWhole>
        {
            return null;
        }

        #region 方案折扣接口

        /// <summary>
        /// 方案折扣接口
        /// </summary>
        public string Project<T>(T request) where T : Request<DisCountsProject>
        {
            // Applies a stored discount plan to a bill. It checks that the plan exists and that
            // the operator may use its deepest percentage. It then clears earlier discounts,
            // special prices and discount logs on unpaid lines and sets each line's int_discount
            // from the plan detail for its dish type. Finally it recomputes num_cost per table and
            // records the plan on the bill. A non-"0" client type returns ProjectPG's result
            // instead. @tableno is matched with LIKE, so a pattern can cover several tables of one
            // bill.
            if (MobilePosConfig.Current.ClientType != "0")
            {
                return ProjectPG(request);
            }

            var response = new Response<GeneralSqlRetItem>();
            // Without the lock the call fails with the busy message before a transaction is
            // opened.
            if (!GetLock())
            {
                return new Response<GeneralSqlRetItem>().ToFailed(_systemBusyMsg);
            }

            // All work below goes through this transaction, which is rolled back on a rejected
            // check or an exception and disposed in the finally block.
            var transaction = _dbHelper.BeginTransaction();
            try
            {
                // The four parameters live on this command, and each statement run through it may
                // use any of them.
                var command = transaction.Connection.CreateCommand();
                command.Parameters.Add(_dbHelper.CreateParameter("@ch_projectno", request.Data.ch_projectno));
                command.Parameters.Add(_dbHelper.CreateParameter("@billno", request.Data.billno));
                command.Parameters.Add(_dbHelper.CreateParameter("@tableno", request.Data.tableno));
                command.Parameters.Add(_dbHelper.CreateParameter("@vch_operID", request.Data.vch_operID));
                // An unknown plan code makes ExecuteScalar return null, which rolls back and fails
                // with 折扣方案不存在.
                command.CommandText = @"	SELECT vch_projectname  FROM cybr_bt_project WHERE ch_projectno = @ch_projectno";
                var obj_ls_memo = command.ExecuteScalar();
                if (obj_ls_memo == null)
                {
                    transaction.Rollback();
                    ReleaseLock();
                    return response.ToFailed("折扣方案不存在");
                }

                // Operator 0000 bypasses the limit check.
                if (request.Data.vch_operID != "0000")
                {
                    // The plan's deepest discount is the smallest int_discount among its detail
                    // rows.
                    command.CommandText = @"Select min(int_discount) from cybr_bt_project_detail where ch_projectno = @ch_projectno";
                    var obj_ldc_minDiscount = command.ExecuteScalar();
                    if (obj_ldc_minDiscount == null)
                    {
                        transaction.Rollback();
                        ReleaseLock();
                        return response.ToFailed("折扣方案不存在");
                    }

                    // An operator with no row in cybr_sys_operator is treated as having limit 100.
                    command.CommandText = @"Select int_discount from cybr_sys_operator where vch_operID = @vch_operID";
                    var obj_ldc_limitDiscount = command.ExecuteScalar();
                    if (obj_ldc_limitDiscount == null)
                    {
                        obj_ldc_limitDiscount = 100;
                    }
                    // The operator's limit must not exceed the plan's deepest discount. Example:
                    // limit 80 with a plan minimum of 70 gives 80 > 70, so the call fails. A plan
                    // minimum of 85 passes.
                    if (Convert.ToDecimal(obj_ldc_limitDiscount) > Convert.ToDecimal(obj_ldc_minDiscount))
                    {
                        transaction.Rollback();
                        ReleaseLock();
                        return response.ToFailed("操作员折扣权限不够"); ;
                    }
                }

                // The timestamp is taken once and reused for the activity checks and the journal
                // row, so both refer to the same moment.
                string ld_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // Unpaid ch_consult '0' lines are reset to 100 first, so applying a plan twice, or
                // after another discount, starts from undiscounted lines.
                command.CommandText = @"Update cybr_u_tmp_orderdish Set int_discount = 100
	                                                      where trim(ch_billno) = @billno and trim(ch_tableno) like @tableno
	                                                      and int_discount <> 100 and (ifnull(ch_payno,'')='' or ch_payno = '') and ch_consult = '0';";
                command.ExecuteNonQuery();

                // Lines carrying both special flags get their original price back and the flags
                // cleared, unless they are already paid.
                command.CommandText = @"Update cybr_u_tmp_orderdish set num_price = num_price_org,ch_specialflag = 'N', ch_specialflag_m = 'N'
	                                                    where trim(ch_billno) = @billno and trim(ch_tableno) like @tableno  and ifnull(ch_payno,'')='' 
	                                                    and ch_specialflag = 'Y' AND ch_specialflag_m = 'Y'
	                                                    and ifnull ( ch_alreadypay, 'N' ) = 'N';";
                command.ExecuteNonQuery();

                // Reads the unpaid lines of the bill and table so that their type '2' log rows can
                // be deleted one flow id at a time.
                command.CommandText = @"select int_flowid from cybr_u_tmp_orderdish
	                                                    where trim(ch_billno) = @billno and (ifnull(ch_payno,'')='' or ch_payno = '') and trim(ch_tableno) like @tableno;";
                using (IDataReader dr = command.ExecuteReader())
                {
                    // A second command runs the deletes, because the first one is occupied by the
                    // open reader.
                    var command2 = transaction.Connection.CreateCommand();
                    while (dr.Read())
                    {
                        command2.CommandText = string.Format(@"delete from cybr_u_orderdish_log where int_orderflow ={0} and ch_type = '2';", Convert.ToInt32(dr["int_flowid"]));
                        command2.ExecuteNonQuery();
                    }
                }


                // The date part and the clock part feed the checks below. The clock part is the 8
                // characters from index 11 of the formatted timestamp, i.e. HH:mm:ss.
                var ld_time_cur = Convert.ToDateTime(ld_time).ToString("yyyy-MM-dd");
                var ls_time = Convert.ToDateTime(ld_time).ToString("yyyy-MM-dd HH:mm:ss").Substring(11, 8);
                // Joins each eligible unpaid line to its dish, the dish's type, that type's detail
                // in the requested plan and the plan itself. The plan must be inside its date
                // range, inside its time window (with overnight windows handled as in the plan
                // list) and enabled by today's weekday flag. Gift, consult, special, favourable
                // and zero-price lines are excluded.
                command.CommandText = string.Format(@"Select distinct a.int_flowID,a.ch_dishno,b.ch_discount,c.int_discount,d.ch_dishflag
                                                                ,a.int_discount,a.num_price, a.num_price_org, a.ch_suitflag 
            from cybr_u_tmp_orderdish a, cybr_bt_dish b, cybr_bt_project_detail c, cybr_bt_project d
            Where (trim(a.ch_dishno) = trim(b.ch_dishno) and trim(b.ch_typeno) = trim(c.ch_typeno) and trim(c.ch_projectno) = trim(d.ch_projectno) and trim(c.ch_projectno) = trim(@ch_projectno))
            and (trim(a.ch_billno) = trim(@billno) and trim(a.ch_tableno) like trim(@tableno))
            and (ifnull(a.ch_payno,'')='' or a.ch_payno = '')
            and (a.ch_presentflag = 'N' and trim(a.ch_consult) = '0' and a.ch_specialflag = 'N' and ifnull(a.ch_faviurable,'N') = 'N' and a.ch_specialflag <> 'H' and (a.num_price +a.num_price_add) <> 0)
            and strftime('%Y-%m-%d',d.dt_begin,'localtime') <= '{0}' and strftime('%Y-%m-%d',d.dt_end,'localtime') >= '{0}'
            aND (
            (
            time(dt_begintime) > time(dt_endtime) 
            and  ( 
            '{1}' between time(dt_begintime) and '23:59:59'
            or '{1}' between '00:00:00' and time(dt_endtime) 
            ))
            OR ('{1}' between time(dt_begintime) and time(dt_endtime)))
            and substr(ifnull(d.ch_sun,'N') || ifnull(d.ch_mon,'N') || ifnull(d.ch_tues,'N') || ifnull(d.ch_wed,'N')
            ||  ifnull(d.ch_thurs,'N') || ifnull(d.ch_friday,'N') || ifnull(d.ch_sat,'N'),(strftime('%w','now','localtime') + 1),1) = 'Y'
            Order by a.int_flowID", ld_time_cur, ls_time);
                using (IDataReader dr = command.ExecuteReader())
                {
                    var command2 = transaction.Connection.CreateCommand();
                    // The reason is bound once and used by both updates for each matching line.
                    command2.Parameters.Add(_dbHelper.CreateParameter("@as_reason", request.Data.as_reason.TryStr()));
                    while (dr.Read())
                    {
                        // A line takes the plan percentage in two cases: the plan's ch_dishflag is
                        // 'N', so dish flags are ignored, or it is 'Y' and the dish itself allows
                        // discounts (ch_discount 'Y').
                        if ((dr["ch_dishflag"].ToString().Trim() == "Y" && dr["ch_discount"].ToString().Trim() == "Y") || dr["ch_dishflag"].ToString().Trim() == "N")
                        {
                            // Only values strictly between 0 and 100 are applied, so 0, 100 or
                            // anything out of range leaves the reset value of 100. Applying also
                            // restores num_price from num_price_org, so the percentage works on
                            // the original price.
                            if (Convert.ToInt32(dr["int_discount"]) > 0 && Convert.ToInt32(dr["int_discount"]) < 100)
                            {
                                command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set int_discount ={1}, num_price = num_price_org, vch_reason = @as_reason 
                                                                                where int_flowid ={0} ", dr["int_flowID"], Convert.ToInt32(dr["int_discount"]));
                                command2.ExecuteNonQuery();
                            }

                            // Set-menu lines (ch_suitflag 'Y') get their price forced to 0,
                            // whatever the percentage test decided.
                            if (dr["ch_suitflag"].ToString().Trim() == "Y")
                            {
                                command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set num_price = 0, vch_reason = @as_reason 
                                                                            WHERE int_flowid ={0} and ch_suitflag='Y' AND trim(ch_dishno) ='{1}' ", dr["int_flowID"], dr["ch_dishno"].ToString().Trim());
                                command2.ExecuteNonQuery();
                            }
                        }
                    }
                }

                // Totals are recomputed for each table of the bill that the LIKE pattern matches.
                command.CommandText = @"Select distinct ch_tableno from cybr_u_tmp_orderdish where trim(ch_billno) = @billno and trim(ch_tableno) like @tableno";
                using (IDataReader dr = command.ExecuteReader())
                {
                    var command2 = transaction.Connection.CreateCommand();
                    command2.Parameters.Add(_dbHelper.CreateParameter("@ch_projectno", request.Data.ch_projectno));
                    command2.Parameters.Add(_dbHelper.CreateParameter("@billno", request.Data.billno));
                    command2.Parameters.Add(_dbHelper.CreateParameter("@vch_operID", request.Data.vch_operID));
                    while (dr.Read())
                    {
                        // For one table the query returns four sums: the cost of all lines, the
                        // amount after discount for non-gift lines, a discount part, and the value
                        // of gift lines. Example: a line with 2 net units at 30, no add-on and
                        // discount 90 adds 60 to the cost and 54 to the amount.
                        command2.CommandText = string.Format(@"select 
			                                 sum((num_num - num_back) * num_price + num_price_add) as ldec_cost,
			                                 sum( case when ch_presentflag = 'Y' then 0 else ((num_num - num_back) * num_price + num_price_add) * int_discount * 0.01 end) as ldec_amount,
			                                 sum( case when ch_presentflag = 'Y' then 0 else ( ( num_num - num_back ) *  num_price + num_price_add ) * ( 100 - int_discount) * 001 end ) as ldec_discount,
			                                 sum ( case  when ch_presentflag = 'Y' then ((num_num - num_back) * num_price + num_price_add) else 0  end ) as ldec_present
		                                     from cybr_u_tmp_orderdish
		                                     where trim(ch_billno) = @billno and trim(ch_tableno) ='{0}'", dr["ch_tableno"].ToString().Trim());
                        decimal ldec_amt = 0;
                        using (var dr2 = command2.ExecuteReader())
                        {
                            if (dr2.Read())
                            {
                                decimal ldec_cost = Convert.ToDecimal(dr2["ldec_cost"]);
                                ldec_amt = Convert.ToDecimal(dr2["ldec_amount"]);
                                decimal ldec_dis = Convert.ToDecimal(dr2["ldec_discount"]);
                                decimal ldec_present = Convert.ToDecimal(dr2["ldec_present"]);
                            }
                        }

                        // Only the discounted amount is stored, as that table's num_cost. ldec_amt
                        // stays 0 when the summary row cannot be read.
                        command2.CommandText = string.Format(@"Update cybr_u_tmp_table  Set num_cost = {0} where trim(ch_billno) = @billno and trim(ch_tableno) ='{1}'", ldec_amt, dr["ch_tableno"].ToString().Trim());
                        command2.ExecuteNonQuery();
                    }

                    // One journal row is written for the whole call. The plan code is joined into
                    // the description with the SQL || operator, and the timestamp taken earlier is
                    // used as the date.
                    command2.CommandText = string.Format(@"InSert Into t_sys_journal(vch_module, vch_function, vch_description, vch_billtype, vch_billno, vch_operid, vch_powerid, dt_operdate, vch_computer)
	                                     Values ('结算折扣', '结算','使用折扣方案' || @ch_projectno || '进行折扣', '结算',@billno,@vch_operID, '','{0}', '移动POS:MobilePOS')",
                                ld_time);

                    command2.ExecuteNonQuery();
                    // The plan code is written to vch_disproject in cybr_u_tmp_master for this
                    // bill.
                    command2.CommandText = @"update cybr_u_tmp_master set vch_disproject = @ch_projectno where ch_billno = @billno";
                    command2.ExecuteNonQuery();

                    // The commit comes after every table total has been written, so an exception
                    // anywhere above leaves the bill unchanged.
                    transaction.Commit();
                    ReleaseLock();
                    return response.ToSuccess("折扣成功");
                }
            }
            catch (Exception ex)
            {
                // Any exception rolls back the whole plan application and returns the exception
                // text.
                transaction.Rollback();
                ReleaseLock();
                return response.ToFailed("方案折扣失败： " + ex.ToString());
            }
            finally
            {
                // The finally block releases the lock and disposes the transaction on each exit
                // path of the try.
                ReleaseLock();
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }

        }

        /// <summary>
        /// 方案折扣接口
        /// </summary>
        private string ProjectPG<T>(T request) where T : Request<DisCountsProject>
        {
            return null;
        }
        #endregion

        #region 会员折扣接口
        /// <summary>
        /// 会员折扣接口
        /// </summary>
        public string Member<T>(T request) where T : Request<DisCountsMember>
        {
            // Re-prices every unpaid line of a bill for a member, in the mode given by
            // ch_favourable: '1' member prices, '2' a percentage, '3' a discount plan, and '4'
            // (the default) special prices only. For each line it first undoes earlier member
            // special prices and discount logs, then looks up the dish's current special price and
            // weighs the mode's result against it. In modes '1' and '2' whichever gives the lower
            // price is written. Dish tickets in the request go to XSKHelper.UseDishTicket before
            // any re-pricing. A non-"0" client type returns MemberPG's result instead.
            if (MobilePosConfig.Current.ClientType != "0")
            {
                return MemberPG(request);
            }

            var response = new Response<DefaultResponse>();

            // Without the lock the call fails with the busy message before a transaction is
            // opened.
            if (!GetLock())
            {
                return new Response<DefaultResponse>().ToFailed(_systemBusyMsg);
            }

            var r_send = request.Data;
            var transation = _dbHelper.BeginTransaction();
            try
            {
                var command = transation.Connection.CreateCommand();
                // The command is enlisted in the transaction explicitly, so every statement it
                // runs commits or rolls back together.
                command.Transaction = transation;
                command.CommandType = CommandType.Text;
                command.Parameters.Add(_dbHelper.CreateParameter("@billno", r_send.billno));
                command.Parameters.Add(_dbHelper.CreateParameter("@ch_projectno", r_send.ch_projectno));
                try
                {
                    List<object> dishTicketList = new List<object>();
                    // Tickets are only handed on when the request has at least one.
                    if (request.Data.TicketDishes != null && request.Data.TicketDishes.Count > 0)
                    {
                        // Each ticket becomes an anonymous object holding the bill, member, table,
                        // ticket number, ticket type, flow id, id and amount. The list is
                        // serialized to JSON for XSKHelper.UseDishTicket.
                        request.Data.TicketDishes.ToList().ForEach(ticket => { dishTicketList.Add(new { billno = request.Data.billno, memberno = request.Data.as_memberno, tableno = request.Data.tableno, dishfavno = ticket.dishfavno, type = ticket.tickey_type, flow_id = ticket.flowid, id = ticket.int_id, amt = ticket.amt }); });
                        XSKHelper.UseDishTicket(JsonConvert.SerializeObject(dishTicketList));
                    }

                    // An empty or missing ch_favourable means mode '4'.
                    string ch_favourable;
                    if (!string.IsNullOrEmpty(r_send.ch_favourable))
                    {
                        ch_favourable = r_send.ch_favourable;
                    }
                    else
                    {
                        ch_favourable = "4";
                    }
                    // as_favourablesource carries each mode's argument into the SQL: the price
                    // kind for '1', the percentage for '2' and the plan code for '3'. Mode '4'
                    // leaves it empty.
                    string as_favourablesource = string.Empty;    //折扣
                    // DayOfWeek is 0 for Sunday, so ldn_week runs from 1 (Sunday) to 7 (Saturday).
                    // This matches the Sunday-first order of the ls_sun … ls_sat flags checked in
                    // mode '3'.
                    int ldn_week = Convert.ToInt32(DateTime.Now.DayOfWeek) + 1;
                    int li_discount = 0;
                    r_send.as_hqflag = "Y";
                    if ("1".Equals(ch_favourable))
                    {
                        // Mode '1' uses the request's price kind, or "1" when none is given.
                        string ls_pricekind;
                        if (!string.IsNullOrEmpty(r_send.ch_pricekind))
                        {
                            ls_pricekind = r_send.ch_pricekind;
                        }
                        else
                        {
                            ls_pricekind = "1";
                        }
                        as_favourablesource = ls_pricekind;
                    }
                    if ("2".Equals(ch_favourable))
                    {
                        // Once a dish ticket has been used, the percentage mode falls back to 100.
                        // Otherwise the requested value is capped at 100, so 120 becomes 100 and
                        // 85 stays 85.
                        if (dishTicketList.Count > 0)
                        {
                            li_discount = 100;
                            as_favourablesource = li_discount.ToString();
                        }
                        else
                        {
                            int ld_discount;
                            if (r_send.int_discount <= 100)
                            {
                                ld_discount = Convert.ToInt32(r_send.int_discount);
                            }
                            else
                            {
                                ld_discount = 100;
                            }
                            li_discount = ld_discount;
                            as_favourablesource = li_discount.ToString();
                        }
                    }
                    if ("3".Equals(ch_favourable))
                    {
                        // Mode '3' passes the requested plan code on as the source for the plan
                        // lookups further down.
                        as_favourablesource = r_send.ch_projectno;
                        command.CommandText = @"select vch_projectname from cybr_bt_project where ch_projectno = @ch_projectno";
                        command.ExecuteScalar();
                    }

                    // Every unpaid line with ch_consult '0' or 'Y' goes back to 100 first, so each
                    // mode starts from undiscounted lines.
                    command.CommandText = @"Update cybr_u_tmp_orderdish Set int_discount = 100 where trim(ch_billno) = @billno and ch_consult in ('0','Y') and ifnull ( ch_payno, '' ) = '' and (ch_payno is null or rtrim(ch_payno) = '')";
                    command.ExecuteNonQuery();

                    // The eligible lines are non-gift, unpaid, non-zero in price and have
                    // ch_consult '0' or 'Y'. Each line is handled on its own in the loop below.
                    command.CommandText = @"SELECT ch_tableno ,
                                                                ch_dishno ,
                                                                int_flowID ,
                                                                vch_spec ,
                                                                ch_consult ,
                                                                ch_suitflag ,
                                                                ch_suitno ,
                                                                int_id ,
                                                                ifnull(ch_specialflag,'N') as ch_specialflag
                                                        FROM    cybr_u_tmp_orderdish
                                                        WHERE   ( cybr_u_tmp_orderdish.ch_billno = @billno )
                                                                AND ( cybr_u_tmp_orderdish.ch_presentflag = 'N' )
                                                                AND ( cybr_u_tmp_orderdish.ch_payno IS NULL
                                                                        OR RTRIM(cybr_u_tmp_orderdish.ch_payno) = ''
                                                                    )
                                                                AND ( ( cybr_u_tmp_orderdish.num_price
                                                                        + cybr_u_tmp_orderdish.num_price_add ) <> 0 )
                                                                AND ( ch_consult in ('0','Y') )";
                    using (var dr = command.ExecuteReader())
                    {
                        // command2 is enlisted in the same transaction. It holds the bill, the
                        // member type (@ch_typeno) and the mode source as parameters, while the
                        // dish number, spec and flow id are formatted into each text.
                        var command2 = transation.Connection.CreateCommand();
                        command2.Transaction = transation;
                        command2.CommandType = CommandType.Text;
                        command2.Parameters.Add(_dbHelper.CreateParameter("@billno", r_send.billno));
                        command2.Parameters.Add(_dbHelper.CreateParameter("@ch_typeno", r_send.ch_typeno));
                        command2.Parameters.Add(_dbHelper.CreateParameter("@as_favourablesource", as_favourablesource));
                        while (dr.Read())
                        {
                            string ls_dishno = dr["ch_dishno"].ToString().Trim();     // 菜品编号
                            string ls_spec = dr["vch_spec"].ToString().Trim();        // 规格
                            string ls_flowid = dr["int_flowid"].ToString();           // 菜单流水号

                            // ch_curflag from the dish row later decides how the base price is
                            // found.
                            command2.CommandText = string.Format(@"select ch_curflag  from cybr_bt_dish where trim(ch_dishno) ='{0}'", ls_dishno);
                            //需用curflag判断的条件
                            var dchCurflag = command2.ExecuteScalar();
                            // 特价
                            decimal ldec_tj = 0;
                            // 价格
                            decimal ldec_price = 0;

                            // If this line's log shows a member special price from an earlier run
                            // and the current price differs from num_price_org, the original price
                            // is restored first. Paid lines, set-menu lines and special flags 'P'
                            // or 'H' are left alone.
                            command2.CommandText = string.Format(@"Select 1 from cybr_u_orderdish_log where int_orderflow = {0} and vch_memo like '%会员特价%'", ls_flowid);
                            var obj_result = command2.ExecuteScalar();
                            if (obj_result != null)
                            {
                                command2.CommandText = string.Format(@"Select ifnull(case num_price - num_price_org when 0 then 0 else 1 end,0) from cybr_u_tmp_orderdish where int_flowID = {0} and ifnull ( ch_alreadypay, 'N' ) = 'N'", ls_flowid);
                                var obj_changed = command2.ExecuteScalar();
                                int li_changed = obj_changed != null ? Convert.ToInt32(obj_changed) : 0;
                                if (li_changed > 0)
                                {
                                    command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish set num_price = num_price_org where int_flowID = {0} and ifnull ( ch_alreadypay, 'N' ) = 'N'  and ch_suitflag <> 'Y' and ch_specialflag not in ( 'P','H')", ls_flowid);
                                    command2.ExecuteNonQuery();
                                }
                            }
                            // The line's type '2' log rows are deleted, so the earlier member
                            // special price no longer shows in the log.
                            command2.CommandText = string.Format(@"delete from cybr_u_orderdish_log where int_orderflow = {0} and ch_type = '2'", ls_flowid);
                            command2.ExecuteNonQuery();

                            // 原价
                            decimal ldec_yj = 0;
                            // Checks whether the dish has a special-price row whose daily window
                            // crosses midnight (start time later than end time). The answer picks
                            // which of the two price queries below runs.
                            command2.CommandText = string.Format(@"select 1 from cybr_bt_dish_special 
                    where trim(ch_dishno) = '{0}' and ifnull(vch_spec,'') = '{1}' 
                    AND ifnull(ch_state,'N') <> 'Y' 
                    and time(dt_starttime) > time(dt_endtime) 
                    and ( ifnull(ch_m_typeno,'' ) = trim(@ch_typeno) or (ifnull(ch_m_typeno,'' ) = 'Y')) 
                    and strftime('%Y-%m-%d','now','localtime') between strftime('%Y-%m-%d',dt_begin,'localtime') and strftime('%Y-%m-%d',dt_end,'localtime')", ls_dishno, ls_spec);
                            obj_result = command2.ExecuteScalar();
                            if (obj_result != null)
                            {
                                // Overnight variant: the current time matches when it lies between
                                // the start and midnight, or between midnight and the end. The
                                // special row must be valid today by date and weekday flag and not
                                // disabled, and its ch_m_typeno must be 'Z' plus the member type,
                                // or 'Y' for all members. The newest matching row by int_flowid
                                // wins.
                                command2.CommandText = string.Format(@"Select ifnull(b.num_price1,0)
                            from cybr_bt_dish a,cybr_bt_dish_special b
                            where a.ch_dishno = b.ch_dishno and ifnull(b.vch_spec,'') = '{0}' and 
                            substr(ifnull(b.ch_sun,'N') || ifnull(b.ch_mon,'N') || ifnull(b.ch_tues,'N') || ifnull(b.ch_wed,'N') || 
                            ifnull(b.ch_thurs,'N') || ifnull(b.ch_friday,'N') || ifnull(b.ch_sat,'N'),(strftime('%w','now','localtime') + 1),1) = 'Y' 
                            and trim(a.ch_dishno) = '{1}' 
                            AND ifnull(b.ch_state,'N') <> 'Y'
                            and ( ifnull(ch_m_typeno,'' ) = ('Z' || trim(@ch_typeno)) or (ifnull(ch_m_typeno,'' ) = 'Y'))
                            and (strftime('%Y-%m-%d','now','localtime') between strftime('%Y-%m-%d',b.dt_begin,'localtime') and strftime('%Y-%m-%d',b.dt_end,'localtime'))
                            and ((time('now','localtime') between time(b.dt_starttime) and '23:59:59') or (time('now','localtime') between '00:00:00' and time(b.dt_endtime))) order by b.int_flowid desc limit 1", ls_spec, ls_dishno);
                            }
                            else
                            {
                                // Same-day variant: the same filters apply, but the current time
                                // must lie between the start and the end time.
                                command2.CommandText = string.Format(@"Select ifnull( b.num_price1 ,0)
                            from cybr_bt_dish a,cybr_bt_dish_special b
                            where a.ch_dishno = b.ch_dishno and ifnull(b.vch_spec,'') = '{0}' and 
                            substr(ifnull(b.ch_sun,'N') || ifnull(b.ch_mon,'N') || ifnull(b.ch_tues,'N') || ifnull(b.ch_wed,'N') || 
                            ifnull(b.ch_thurs,'N') || ifnull(b.ch_friday,'N') || ifnull(b.ch_sat,'N'),(strftime('%w','now','localtime') + 1),1) = 'Y' 
                            and trim(a.ch_dishno) = '{1}' 
                            AND ifnull(b.ch_state,'N') <> 'Y'
                            and ( ifnull(ch_m_typeno,'' ) = ('Z' || trim(@ch_typeno)) or (ifnull(ch_m_typeno,'' ) = 'Y'))
                            and (strftime('%Y-%m-%d','now','localtime') between strftime('%Y-%m-%d',b.dt_begin,'localtime') and strftime('%Y-%m-%d',b.dt_end,'localtime'))
                            and (time('now','localtime') between time(b.dt_starttime) and time(b.dt_endtime)) 
                            order by b.int_flowid desc limit 1", ls_spec, ls_dishno);
                            }
                            // ExecuteScalar returns null when no special row matches. That null
                            // decides between the special-price branches and the no-special branch
                            // further down.
                            var obj_special_price = command2.ExecuteScalar();
                            if (obj_special_price != null)
                            {
                                ldec_price = Convert.ToDecimal(obj_special_price);
                            }

                            // Mode '4' only applies the special price: num_price becomes the
                            // special price and both special flags are set. Dishes with ch_curflag
                            // 'Y' are left unchanged.
                            if ("4".Equals(ch_favourable) && obj_special_price != null)
                            {
                                command2.CommandText = string.Format(@"Select 1 from cybr_bt_dish where trim(ch_dishno) = '{0}' and ifnull(ch_curflag,'N') = 'Y'", ls_dishno);
                                if (command2.ExecuteScalar() == null)
                                {
                                    command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set num_price = {0}
                            where int_flowid = {1} 
                            and ch_presentflag = 'N' and ch_consult in ('0','Y') and ch_specialflag in ('N','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                            and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y'", ldec_price, ls_flowid);
                                    command2.ExecuteNonQuery();
                                    // A zero special price needs a flag update without the
                                    // non-zero-price test. After the price update, num_price +
                                    // num_price_add can be 0, and the other statement's filter
                                    // would then skip the line.
                                    if (ldec_price == 0)
                                    {
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                    where int_flowid = {0} 
                                    and ch_presentflag = 'N' and ch_consult in ('0','Y') and ch_specialflag in ('N','Y') 
                                    and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                    and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null", ls_flowid);
                                    }
                                    else
                                    {
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                    where int_flowid = {0} 
                                    and ch_presentflag = 'N' and ch_consult in ('0','Y') and ch_specialflag in ('N','Y')
                                     and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                    and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", ls_flowid);
                                    }
                                    command2.ExecuteNonQuery();
                                }
                            }
                            else if (obj_special_price != null)
                            {
                                // ldec_tj holds the special price, which modes '1' to '3' below
                                // compare with their own result.
                                ldec_tj = ldec_price;
                                if ("2".Equals(ch_favourable))
                                {
                                    // A dish with ch_discount 'N' takes 100, so no percentage
                                    // applies to it. Any other value takes the requested
                                    // percentage.
                                    command2.CommandText = string.Format(@"Select ch_discount from cybr_bt_dish where trim(ch_dishno) = '{0}'", ls_dishno);
                                    var obj_ch_discount = command2.ExecuteScalar();
                                    int li_new_discount = 0;
                                    if ("N".Equals(obj_ch_discount))
                                    {
                                        li_new_discount = 100;
                                    }
                                    else
                                    {
                                        li_new_discount = li_discount;
                                    }
                                    // The base price depends on the dish. A ch_curflag 'Y' dish
                                    // keeps its current line price; otherwise the menu price is
                                    // read.
                                    if ("Y".Equals(dchCurflag))
                                    {
                                        command2.CommandText = string.Format(@"select num_price from cybr_u_tmp_orderdish where int_flowID = {0}", ls_flowid);
                                        ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                    }
                                    else
                                    {
                                        // A row in cybr_u_tmp_togo marks the bill as take-out. In
                                        // that case num_outprice is used when it is set, otherwise
                                        // num_price1. When the dish row gives 0, the spec row is
                                        // read instead.
                                        command2.CommandText = @"select 1 from cybr_u_tmp_togo where ch_billno = @billno";
                                        if (command2.ExecuteScalar() != null)
                                        {
                                            command2.CommandText = string.Format(@"Select case when ifnull( num_outprice,0) = 0 then num_price1 else num_outprice end 
                                        from cybr_bt_dish 
                                        where trim(ch_dishno) = '{0}' 
                                        and ifnull(vch_spec, '') = ifnull ( '{1}' , '')", ls_dishno, ls_spec);
                                            ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                            if (ldec_yj == 0)
                                            {
                                                command2.CommandText = string.Format(@"Select case when ifnull( num_outprice,0) = 0 then num_price1 else num_outprice end
                                                from cybr_bt_dish_spec where trim(ch_dishno) = '{0}' and ifnull(vch_spec, '') = ifnull ( '{1}' , '')", ls_dishno, ls_spec);
                                                ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                            }
                                        }
                                        else
                                        {
                                            command2.CommandText = string.Format(@"Select num_price1  
                                        from cybr_bt_dish
                                        where trim(ch_dishno) = '{0}' and ifnull(vch_spec, '') = ifnull ( '{1}' , '')", ls_dishno, ls_spec);
                                            ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                            if (ldec_yj == 0)
                                            {
                                                command2.CommandText = string.Format(@"Select num_price1
                                                from cybr_bt_dish_spec 
                                                where trim(ch_dishno) = '{0}' and ifnull(vch_spec, '') = ifnull ( '{1}' , '')", ls_dishno, ls_spec);
                                                ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                            }
                                        }
                                    }
                                    // Example: base 50 at 80 gives 40. With a special price of 45,
                                    // 40 < 45, so the percentage is stored and ch_specialflag
                                    // cleared. With a special price of 35, the line is set to 35
                                    // instead and flagged special.
                                    if (ldec_yj * li_new_discount / 100 < ldec_tj)//折扣价小于特价
                                    {
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                                Set int_discount = {0} , ch_specialflag = 'N' 
                                where int_flowid = {1}
                                and ch_presentflag = 'N' and ch_consult in ('0','Y')  and ifnull ( ch_alreadypay, 'N' ) = 'N' 
                                and ch_specialflag not in ( 'P','H') and ifnull(ch_allowanceflag,'N') = 'N'
                                and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", li_new_discount, ls_flowid);
                                        command2.ExecuteNonQuery();
                                    }
                                    else
                                    {
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                                   Set num_price = {0}
                                where int_flowid = {1} 
                                and ch_presentflag = 'N' and ch_consult in ('0','Y')
                                 and ch_specialflag in ('N','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null 
                                and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y'", ldec_tj, ls_flowid);
                                        command2.ExecuteNonQuery();
                                        // As in mode '4', a zero special price uses the flag
                                        // update without the non-zero-price test.
                                        if (ldec_tj == 0)
                                        {
                                            command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                                        Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                        where int_flowid = {0} 
                                        and ch_presentflag = 'N' and ch_consult in ('0','Y') 
                                        and ch_specialflag in ('N','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                        and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null", ls_flowid);
                                        }
                                        else
                                        {
                                            command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                                        Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                        where int_flowid = {0} 
                                        and ch_presentflag = 'N' and ch_consult in ('0','Y') and ch_specialflag in ('N','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                        and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", ls_flowid);
                                        }
                                        command2.ExecuteNonQuery();
                                    }
                                }
                                // Mode '1' with a special price compares the member price against
                                // it.
                                if ("1".Equals(ch_favourable))
                                {
                                    decimal ldec_memberprice = 0;
                                    // Dishes with ch_curflag 'Y' are skipped in this mode and keep
                                    // their current price.
                                    command2.CommandText = string.Format(@"Select 1  from cybr_bt_dish where trim(ch_dishno) = '{0}' and ifnull(ch_curflag,'N') = 'Y'", ls_dishno);
                                    if (command2.ExecuteScalar() != null)
                                    {
                                        continue;
                                    }
                                    // Member and list prices come from the spec row for this exact
                                    // spec, or else from the dish row with the same spec. A
                                    // positive member price then replaces the list price.
                                    command2.CommandText = string.Format(@"Select num_m_price1 , num_price1 from cybr_bt_dish_spec where trim(ch_dishno) = '{0}' and vch_spec = '{1}'", ls_dishno, ls_spec);
                                    int li_found = 0;
                                    using (var dr2 = command2.ExecuteReader(CommandBehavior.SingleRow))
                                    {
                                        if (dr2.Read())
                                        {
                                            ldec_memberprice = Convert.ToDecimal(dr2["num_m_price1"]);
                                            ldec_price = Convert.ToDecimal(dr2["num_price1"]);
                                            li_found = 1;
                                        }
                                    }
                                    if (li_found < 1)
                                    {
                                        command2.CommandText = string.Format(@"Select num_m_price1,num_price1
                            from cybr_bt_dish where trim(ch_dishno) = '{0}' and vch_spec = '{1}'", ls_dishno, ls_spec);
                                        using (var dr2 = command2.ExecuteReader(CommandBehavior.SingleRow))
                                        {
                                            if (dr2.Read())
                                            {
                                                ldec_memberprice = Convert.ToDecimal(dr2["num_m_price1"]);
                                                ldec_price = Convert.ToDecimal(dr2["num_price1"]);
                                            }
                                        }
                                    }
                                    if (ldec_memberprice > 0)
                                    {
                                        ldec_price = ldec_memberprice;
                                    }
                                    // Example: a member price of 38 against a special price of 40
                                    // keeps 38 and marks the line with ch_specialflag 'N' and
                                    // ch_specialflag_m 'Y'. Against a special price of 35, the
                                    // line gets 35 and both flags 'Y'.
                                    if (ldec_price < ldec_tj)
                                    {
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                                Set num_price = {0} 
                                where int_flowid = {1}
                                and ch_consult in ('0','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_specialflag,'N')  in ('N','Y')  
                                and ifnull(ch_allowanceflag,'N') = 'N'
                                and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y'", ldec_price, ls_flowid.Trim());
                                        command2.ExecuteNonQuery();
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                                Set ch_specialflag = 'N',ch_specialflag_m = 'Y'  
                                where int_flowid = {0}
                                and ch_consult in ('0','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' 
                                and ifnull(ch_specialflag,'N')  in ('N','Y')  and ifnull(ch_allowanceflag,'N') = 'N'
                                and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", ls_flowid.Trim());
                                        command2.ExecuteNonQuery();
                                    }
                                    else
                                    {
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                                  Set num_price = {0}
                                where int_flowid = {1}
                                and ch_presentflag = 'N' and ch_consult in ('0','Y') 
                                and ch_specialflag in ('N','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y'", ldec_tj, ls_flowid);
                                        command2.ExecuteNonQuery();
                                        if (ldec_tj == 0)
                                        {
                                            command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                        where int_flowid = {0} 
                                        and ch_presentflag = 'N' and ch_consult in ('0','Y') and ch_specialflag in ('N','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                        and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null", ls_flowid);
                                        }
                                        else
                                        {
                                            command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                        where int_flowid = {0} 
                                        and ch_presentflag = 'N' and ch_consult in ('0','Y') and ch_specialflag in ('N','Y') 
                                        and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                        and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", ls_flowid);
                                        }
                                        command2.ExecuteNonQuery();
                                    }
                                }
                                // Mode '3' with a special price looks up the plan percentage for
                                // the dish.
                                if ("3".Equals(ch_favourable))
                                {
                                    string ls_dishflag = string.Empty, ls_discount = string.Empty, ls_sun = string.Empty, ls_mon = string.Empty, ls_tues = string.Empty;
                                    string ls_wed = string.Empty, ls_thurs = string.Empty, ls_fri = string.Empty, ls_sat = string.Empty;
                                    // Finds the plan detail for the dish's type in the requested
                                    // plan. The plan's end timestamp and end date must not have
                                    // passed, and its daily end time must not yet be reached.
                                    command2.CommandText = string.Format(@"Select c.int_discount,ifnull(d.ch_dishflag,'N') as ch_dishflag,
                        a.ch_discount,ifnull(ch_sun,'N') as ls_sun,ifnull(ch_mon,'N') as ls_mon,
                        ifnull(ch_tues,'N') as ls_tues,ifnull(ch_wed,'N') as ls_wed,ifnull(ch_thurs,'N') as ls_thurs,
                        ifnull(ch_friday,'N') as ls_fri,ifnull(ch_sat,'N') as ls_sat 
                        from cybr_bt_dish a, cybr_bt_dish_type b, cybr_bt_project_detail c, cybr_bt_project d
                        where a.ch_typeno = b.ch_typeno and b.ch_typeno = c.ch_typeno and c.ch_projectno = d.ch_projectno
                          and trim(a.ch_dishno) = '{0}' and trim(d.ch_projectno) = @as_favourablesource and d.dt_end >= strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                          AND strftime('%Y%m%d',d.dt_end,'localtime') >= strftime('%Y%m%d','now','localtime')
                      AND strftime('%H:%M:%f',d.dt_endtime) >= strftime('%H:%M:%f','now','localtime')", ls_dishno);
                                    int li_found = 0;
                                    using (var dr2 = command2.ExecuteReader(CommandBehavior.SingleRow))
                                    {
                                        if (dr2.Read())
                                        {
                                            li_discount = Convert.ToInt32(dr2["int_discount"]);
                                            ls_dishflag = dr2["ch_dishflag"].ToString();
                                            ls_discount = dr2["ch_discount"].ToString();
                                            ls_sun = dr2["ls_sun"].ToString();
                                            ls_mon = dr2["ls_mon"].ToString();
                                            ls_tues = dr2["ls_tues"].ToString();
                                            ls_wed = dr2["ls_wed"].ToString();
                                            ls_thurs = dr2["ls_thurs"].ToString();
                                            ls_fri = dr2["ls_fri"].ToString();
                                            ls_sat = dr2["ls_sat"].ToString();
                                            li_found = 1;
                                        }
                                    }
                                    // The plan percentage is dropped to 100 when the plan honours
                                    // dish flags and this dish is not discountable, or when
                                    // today's weekday flag is 'N'. No matching row also gives 100.
                                    if (li_found > 0)
                                    {
                                        if ("Y".Equals(ls_dishflag) && "N".Equals(ls_discount))
                                        {
                                            li_discount = 100;
                                        }
                                        else if ((ldn_week == 1 && "N".Equals(ls_sun)) || (ldn_week == 2 && "N".Equals(ls_mon)) || (ldn_week == 3 && "N".Equals(ls_tues))
                                            || (ldn_week == 4 && "N".Equals(ls_wed)) || (ldn_week == 5 && "N".Equals(ls_thurs)) || (ldn_week == 6 && "N".Equals(ls_fri))
                                            || (ldn_week == 7 && "N".Equals(ls_sat)))
                                        {
                                            li_discount = 100;
                                        }
                                    }
                                    else
                                    {
                                        li_discount = 100;
                                    }
                                    if (ldec_price < ldec_tj)
                                    {
                                        if (li_discount != 100)
                                        {
                                            command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set int_discount = {0} ,ch_specialflag = 'N'  where int_flowid = {1}
                                    and ch_consult in ('0','Y')  and ifnull ( ch_alreadypay, 'N' ) = 'N' and ch_specialflag not in ( 'P','H') and ifnull(ch_allowanceflag,'N') = 'N'
                                    and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", li_discount, ls_flowid);
                                            command2.ExecuteNonQuery();
                                        }
                                    }
                                    else
                                    {
                                        // This path writes the special price and sets both special
                                        // flags, with the zero-price case handled as in the other
                                        // modes.
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set num_price = {0}
                                where int_flowid = {1} 
                                and ch_presentflag = 'N' and ch_consult in ('0','Y') and ch_specialflag in ('N','Y') 
                                and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y'", ldec_tj, ls_flowid);
                                        command2.ExecuteNonQuery();
                                        if (ldec_tj == 0)
                                        {
                                            command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                        where int_flowid = {0} 
                                        and ch_presentflag = 'N' and ch_consult in ('0','Y') and ch_specialflag in ('N','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                        and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null", ls_flowid);
                                        }
                                        else
                                        {
                                            command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                        where int_flowid = {0} 
                                        and ch_presentflag = 'N' and ch_consult in ('0','Y')
                                         and ch_specialflag in ('N','Y') and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                        and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", ls_flowid);
                                        }
                                        command2.ExecuteNonQuery();
                                    }
                                }
                            }
                            else
                            {
                                // No special price was found, so ldec_tj stays 0. A base price
                                // ldec_yj is still resolved. A ch_curflag 'Y' dish keeps its
                                // current num_price, dish 88888 uses its line's num_price_org, and
                                // other dishes use the take-out or dine-in menu price.
                                if ("Y".Equals(dchCurflag))
                                {
                                    command2.CommandText = string.Format(@"select num_price from cybr_u_tmp_orderdish where int_flowID = {0}", ls_flowid);
                                    ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                }
                                else if (ls_dishno.Equals("88888"))
                                {
                                    command2.CommandText = string.Format(@"select num_price_org from cybr_u_tmp_orderdish where int_flowid = {0}", ls_flowid);
                                    ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                }
                                else
                                {
                                    command2.CommandText = @"select 1 from cybr_u_tmp_togo where ch_billno = @billno";
                                    if (command2.ExecuteScalar() != null)
                                    {
                                        command2.CommandText = string.Format(@"Select case when ifnull( num_outprice,0) = 0 then num_price1 else num_outprice end 
                                    from cybr_bt_dish where trim(ch_dishno) = '{0}' and ifnull(vch_spec, '') = ifnull ( '{1}' , '')", ls_dishno, ls_spec);
                                        ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                        if (ldec_yj == 0)
                                        {
                                            command2.CommandText = string.Format(@"Select case when ifnull( num_outprice,0) = 0 then num_price1 else num_outprice end
                                        from cybr_bt_dish_spec where trim(ch_dishno) = '{0}' and ifnull(vch_spec, '') = ifnull ( '{1}' , '')", ls_dishno, ls_spec);
                                            ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                        }
                                    }
                                    else
                                    {
                                        command2.CommandText = string.Format(@"Select num_price1 
                                    from cybr_bt_dish where trim(ch_dishno) = '{0}' and ifnull(vch_spec, '') = ifnull ( '{1}' , '')", ls_dishno, ls_spec);
                                        ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                        if (ldec_yj == 0)
                                        {
                                            command2.CommandText = string.Format(@"Select num_price1
                                        from cybr_bt_dish_spec where trim(ch_dishno) = '{0}' and ifnull(vch_spec, '') = ifnull ( '{1}' , '')", ls_dishno, ls_spec);
                                            ldec_yj = Convert.ToDecimal(command2.ExecuteScalar());
                                        }
                                    }
                                }
                                // Mode '2' without a special price: a dish with ch_discount 'N'
                                // takes 100, others take the requested percentage.
                                if ("2".Equals(ch_favourable))
                                {
                                    command2.CommandText = string.Format(@"Select ch_discount  from cybr_bt_dish where trim(ch_dishno) = '{0}'", ls_dishno);
                                    var obj_ch_discount = command2.ExecuteScalar();
                                    int li_new_discount = 0;
                                    if ("N".Equals(obj_ch_discount))
                                    {
                                        li_new_discount = 100;
                                    }
                                    else
                                    {
                                        li_new_discount = li_discount;
                                    }
                                    // Because ldec_tj is 0 in this branch the condition always
                                    // holds, so the line gets the base price and the percentage.
                                    // Example: base 30 with percentage 90 stores num_price 30 and
                                    // int_discount 90.
                                    if (ldec_yj * li_new_discount / 100 < ldec_tj || ldec_tj == 0)
                                    {
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                            Set num_price = {0} 
                            where int_flowid = {1}
                            and ch_consult in ('0','Y')  and ifnull ( ch_alreadypay, 'N' ) = 'N' and ch_specialflag not in ( 'P','H') and ifnull(ch_allowanceflag,'N') = 'N'
                            and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y'", ldec_yj, ls_flowid);
                                        command2.ExecuteNonQuery();
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                            Set int_discount = {0},   ch_specialflag = 'N'  
                            where int_flowid = {1}
                            and ch_consult in ('0','Y')  and ifnull ( ch_alreadypay, 'N' ) = 'N' and ch_specialflag not in ( 'P','H') and ifnull(ch_allowanceflag,'N') = 'N'
                            and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", li_new_discount, ls_flowid);
                                        command2.ExecuteNonQuery();
                                    }
                                }
                                // Mode '1' without a special price skips dish 88888 and dishes
                                // with ch_curflag 'Y'.
                                if ("1".Equals(ch_favourable))
                                {
                                    if (ls_dishno.Equals("88888"))
                                    {
                                        continue;
                                    }
                                    command2.CommandText = string.Format(@"Select 1 from cybr_bt_dish where trim(ch_dishno) = '{0}' and ifnull(ch_curflag,'N') = 'Y'", ls_dishno);
                                    if (command2.ExecuteScalar() != null)
                                    {
                                        continue;
                                    }
                                    // The spec row is tried first. The fallback dish-row query
                                    // matches on the dish number alone, without the spec.
                                    command2.CommandText = string.Format(@"Select num_m_price1 , num_price1
                    from cybr_bt_dish_spec where trim(ch_dishno) = '{0}' and vch_spec = '{1}'", ls_dishno, ls_spec);
                                    decimal ldec_memberprice = 0;
                                    int li_found = 0;
                                    using (var dr2 = command2.ExecuteReader(CommandBehavior.SingleRow))
                                    {
                                        if (dr2.Read())
                                        {
                                            ldec_memberprice = Convert.ToDecimal(dr2["num_m_price1"]);
                                            ldec_price = Convert.ToDecimal(dr2["num_price1"]);
                                            li_found = 1;
                                        }
                                    }
                                    if (li_found == 0)
                                    {
                                        command2.CommandText = string.Format(@"Select num_m_price1 , num_price1
                            from cybr_bt_dish where trim(ch_dishno) = '{0}'", ls_dishno);
                                        using (var dr2 = command2.ExecuteReader(CommandBehavior.SingleRow))
                                        {
                                            if (dr2.Read())
                                            {
                                                ldec_memberprice = Convert.ToDecimal(dr2["num_m_price1"]);
                                                ldec_price = Convert.ToDecimal(dr2["num_price1"]);
                                            }
                                        }
                                    }
                                    if (ldec_memberprice > 0)
                                    {
                                        ldec_price = ldec_memberprice;
                                    }
                                    // With ldec_tj at 0 the condition holds, so the member price
                                    // (or the list price when no member price is set) is written
                                    // and ch_specialflag_m is set to 'Y'.
                                    if (ldec_tj > ldec_price || ldec_tj == 0)
                                    {
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                            Set num_price = {0}  
                            where int_flowid = {1}
                            and ch_consult in ('0','Y')  and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_specialflag,'N') in ('N','Y') and ifnull(ch_allowanceflag,'N') = 'N'
                            and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y'", ldec_price, ls_flowid);
                                        command2.ExecuteNonQuery();
                                        command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                            Set ch_specialflag = 'N', ch_specialflag_m = 'Y'  
                            where int_flowid = {0}
                            and ch_consult in ('0','Y')  and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_specialflag,'N') in ('N','Y') and ifnull(ch_allowanceflag,'N') = 'N'
                            and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", ls_flowid);
                                        command2.ExecuteNonQuery();
                                    }
                                }
                                // Mode '3' without a special price: the plan lookup is the same as
                                // in the special-price branch, except that the end timestamp is
                                // not compared.
                                if ("3".Equals(ch_favourable))
                                {
                                    string ls_dishflag = string.Empty, ls_discount = string.Empty, ls_sun = string.Empty, ls_mon = string.Empty, ls_tues = string.Empty;
                                    string ls_wed = string.Empty, ls_thurs = string.Empty, ls_fri = string.Empty, ls_sat = string.Empty;
                                    command2.CommandText = string.Format(@"Select c.int_discount,ifnull(d.ch_dishflag,'N') as ch_dishflag,a.ch_discount,ifnull(ch_sun,'N') as ls_sun,ifnull(ch_mon,'N') as ls_mon,
                            ifnull(ch_tues,'N') as ls_tues,ifnull(ch_wed,'N') as ls_wed,ifnull(ch_thurs,'N') as ls_thurs,
                            ifnull(ch_friday,'N') as ls_fri,ifnull(ch_sat,'N') as ls_sat 
                    from cybr_bt_dish a, cybr_bt_dish_type b, cybr_bt_project_detail c, cybr_bt_project d
                    where a.ch_typeno = b.ch_typeno and b.ch_typeno = c.ch_typeno and c.ch_projectno = d.ch_projectno 
                      and trim(a.ch_dishno) = '{0}' and trim(d.ch_projectno) = @as_favourablesource 
                      AND strftime('%Y%m%d',d.dt_end,'localtime') >= strftime('%Y%m%d','now','localtime')
                     AND strftime('%H:%M:%f',d.dt_endtime) >= strftime('%H:%M:%f','now','localtime')", ls_dishno);
                                    int li_found = 0;
                                    using (var dr2 = command2.ExecuteReader(CommandBehavior.SingleRow))
                                    {
                                        if (dr2.Read())
                                        {
                                            li_discount = Convert.ToInt32(dr2["int_discount"]);
                                            ls_dishflag = dr2["ch_dishflag"].ToString();
                                            ls_discount = dr2["ch_discount"].ToString();
                                            ls_sun = dr2["ls_sun"].ToString();
                                            ls_mon = dr2["ls_mon"].ToString();
                                            ls_tues = dr2["ls_tues"].ToString();
                                            ls_wed = dr2["ls_wed"].ToString();
                                            ls_thurs = dr2["ls_thurs"].ToString();
                                            ls_fri = dr2["ls_fri"].ToString();
                                            ls_sat = dr2["ls_sat"].ToString();
                                            li_found = 1;
                                        }
                                    }
                                    if (li_found > 0)
                                    {
                                        if ("Y".Equals(ls_dishflag) && "N".Equals(ls_discount))
                                        {
                                            li_discount = 100;
                                        }
                                        else if ((ldn_week == 1 && "N".Equals(ls_sun)) || (ldn_week == 2 && "N".Equals(ls_mon)) || (ldn_week == 3 && "N".Equals(ls_tues))
                                            || (ldn_week == 4 && "N".Equals(ls_wed)) || (ldn_week == 5 && "N".Equals(ls_thurs)) || (ldn_week == 6 && "N".Equals(ls_fri))
                                            || (ldn_week == 7 && "N".Equals(ls_sat)))
                                        {
                                            li_discount = 100;
                                        }
                                    }
                                    else
                                    {
                                        li_discount = 100;
                                    }
                                    // With ldec_tj at 0 only the percentage test matters. A result
                                    // other than 100 is written, and 100 leaves the line at the
                                    // reset value.
                                    if (ldec_yj * li_discount / 100 < ldec_tj || ldec_tj == 0)
                                    {
                                        if (li_discount != 100)
                                        {
                                            command2.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set int_discount = {0},   ch_specialflag = 'N' 
                                where int_flowid = {1}
                                and ch_consult in ('0','Y')    and ifnull ( ch_alreadypay, 'N' ) = 'N' and ch_specialflag not in ( 'P','H') and ifnull(ch_allowanceflag,'N') = 'N'
                                and ifnull(ch_faviurable,'N') = 'N' and ch_payno is null and (num_price + num_price_add) <> 0", li_discount, ls_flowid);
                                            command2.ExecuteNonQuery();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The commit comes after every line has been processed, so an exception on any
                    // line undoes the whole member re-pricing.
                    transation.Commit();
                    ReleaseLock();
                    return response.ToSuccess("会员折扣成功");
                }
                catch (Exception ex)
                {
                    // Any exception rolls back all line changes and returns the exception text.
                    transation.Rollback();
                    ReleaseLock();
                    return response.ToFailed("会员折扣失败： " + ex.ToString());
                }
                finally
                {
                    ReleaseLock();
                }
            }
            finally
            {
                // The transaction is disposed on each exit path of the inner block.
                if (transation != null)
                {
                    transation.Dispose();
                }
            }
        }



        /// <summary>
        /// 会员折扣接口
        /// </summary>
        public string MemberPG<T>(T request) where T : Request<DisCountsMember>
        {
            return null;
        }
        #endregion
        #region 折扣额度检查

        /// <summary>
        /// 折扣额度检查
        /// </summary>
        public string CheckLimit<T>(T request) where T : Request<DisCountsCheckLimit>
        {
            // Decides whether an operator may grant a further allowance of num_discount within the
            // operator's num_free quota. With ch_free_mode '2' the amounts already granted since
            // the last day close are counted, with '3' those since the start of that close's
            // month, and any other mode counts nothing already used. Nothing is written; the
            // transaction is only committed or rolled back.
            var response = new Response<DefaultResponse>();

            // Without the lock the call fails with the busy message before a transaction is
            // opened.
            if (!GetLock())
            {
                return new Response<DefaultResponse>().ToFailed(_systemBusyMsg);
            }

            List<DbParameter> parms = new List<DbParameter>();
            parms.Add(_dbHelper.CreateParameter("@operId", request.Data.vch_operID));
            parms.Add(_dbHelper.CreateParameter("@adec_amt", request.Data.num_discount));
            parms.Add(_dbHelper.CreateParameter("@device", request.Data.device));

            var transation = _dbHelper.BeginTransaction();
            try
            {
                // The parameters are added once and reused by each query run through this command.
                var command = transation.Connection.CreateCommand();
                foreach (var parm in parms)
                {
                    command.Parameters.Add(parm);
                }

                // An operator with no row keeps these defaults: quota 0 and mode '1'.
                decimal num_free = 0;
                string ch_free_mode = "1";
                command.CommandText = @"Select num_free,ch_free_mode,int_discount_free from cybr_sys_operator where vch_operID = @operId";
                using (IDataReader dr = command.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        // A blank or null column reads as 0 before parsing.
                        num_free = decimal.Parse(string.IsNullOrWhiteSpace(dr["num_free"].ToString()) ? "0" : dr["num_free"].ToString());
                        ch_free_mode = dr["ch_free_mode"].ToString();
                        int i = int.Parse(string.IsNullOrWhiteSpace(dr["int_discount_free"].ToString()) ? "0" : dr["int_discount_free"].ToString());
                    }
                }
                decimal freeUsed = 0;
                switch (ch_free_mode)
                {
                    case "2":
                        // dt_end of cybr_u_day_sumup marks the start of the counting period.
                        command.CommandText = @"Select dt_end from cybr_u_day_sumup";
                        string obj_freeTime = command.ExecuteScalar().ToString();
                        // Granted amounts are summed from settled checkouts (ch_state 'Y') made
                        // after that time, over pay modes with ch_ctrl 'Y' and ch_type '5'. Each
                        // amount is attributed to the voucher number, or to the operator when the
                        // voucher number is null. A blank dt_end is replaced by a fixed early date
                        // string.
                        command.CommandText = string.Format(@"Select sum(b.num_realamount) as ldec_free  from cybr_u_checkout_master a,cybr_u_checkout_detail b
			                                        where b.ch_paymodeno in ( select ch_paymodeno from cybr_bt_paymode where ch_ctrl = 'Y' and ch_type = '5' )
					                                and a.ch_payno = b.ch_payno and a.ch_state = 'Y'
					                                and a.dt_operdate > '{0}' and ifnull(b.vch_voucherno,b.vch_operid) = @operId;", string.IsNullOrWhiteSpace(obj_freeTime) ? "2007-01-01" : obj_freeTime);
                        var ldec_free = command.ExecuteScalar().ToString().ToString();
                        // SUM over no rows yields NULL, which ToString turns into an empty string,
                        // so nothing counts as used.
                        if (string.IsNullOrWhiteSpace(ldec_free))
                        {
                            break;
                        }
                        else
                        {
                            freeUsed = decimal.Parse(ldec_free);
                        }
                        break;
                    case "3":
                        command.CommandText = @"Select dt_end from cybr_u_day_sumup";
                        string obj_freeTime2 = command.ExecuteScalar().ToString();
                        if (!string.IsNullOrWhiteSpace(obj_freeTime2))
                        {
                            // The first 7 characters give a year-month prefix. It sorts before
                            // every timestamp of that month in the string comparison below, so
                            // counting starts at the beginning of the month.
                            obj_freeTime2 = obj_freeTime2.Substring(0, 7);
                        }
                        else
                        {
                            // Without a day close, counting starts from the current month.
                            obj_freeTime2 = DateTime.Now.ToString("yyyy-MM");
                        }
                        command.CommandText = string.Format(@"Select sum(b.num_realamount) from cybr_u_checkout_master a,cybr_u_checkout_detail b
			                                           where b.ch_paymodeno in ( select ch_paymodeno from cybr_bt_paymode where ch_ctrl = 'Y' and ch_type = '5' )
					                                   and a.ch_payno = b.ch_payno and a.ch_state = 'Y'
					                                   and a.dt_operdate >'{0}' and ifnull(b.vch_voucherno,b.vch_operid) = @operId", obj_freeTime2);
                        var ldec_free2 = command.ExecuteScalar().ToString();
                        if (!string.IsNullOrWhiteSpace(ldec_free2))
                        {
                            freeUsed = decimal.Parse(ldec_free2);
                        }
                        break;
                }

                // Example: quota 200 with 150 already used. A request of 60 totals 210, which
                // exceeds 200, so it fails. A request of 50 totals 200, which does not exceed the
                // quota, so it passes.
                freeUsed = freeUsed + request.Data.num_discount;
                if (num_free < freeUsed)
                {
                    // Operator 0000 may exceed the quota and still gets "ok".
                    if (request.Data.vch_operID == "0000")
                    {
                        transation.Commit();
                        ReleaseLock();
                        return response.ToSuccess("ok");
                    }
                    else
                    {
                        transation.Rollback();
                        ReleaseLock();
                        return response.ToFailed("超出操作员折让额度");
                    }
                }
                else
                {
                    transation.Commit();
                    ReleaseLock();
                    return response.ToSuccess("ok");
                }
            }
            catch (Exception ex)
            {
                // An exception rolls back and returns the exception text with the 折扣额度检查 prefix.
                transation.Rollback();
                ReleaseLock();
                return response.ToFailed("折扣额度检查： " + ex.ToString());
            }
            finally
            {
                ReleaseLock();
                if (transation != null)
                {
                    transation.Dispose();
                }
            }
        }

        #endregion

        #region 固定折扣

        /// <summary>
        /// 固定折扣
        /// </summary>
        private int FixedDiscount(IDbCommand command, decimal ldec_tj, string ls_dishno, string ls_spec, int li_flowid, string billno, int li_discount, string ls_ch_curflag, decimal ldec_yj, int rowCount)
        {
            // Per-line helper for a fixed percentage weighed against a special price ldec_tj. It
            // resolves the dish's percentage and base price, then writes either the percentage or
            // the special price to flow li_flowid through the caller's command. It returns the row
            // count of the last statement it ran; in the special-price path that is the flag
            // update, not the price update.
            int rowCount1 = 0;

            string ls_ch_discount = string.Empty;                               //判断是否参与折扣
            int ls_new_discount = 0;                                          //判断固定菜价
            // A positive rowCount discards the passed base price, so it comes only from the
            // lookups below and stays 0 if they find nothing. With rowCount 0, the caller's value
            // survives any lookup that returns no row.
            if (rowCount > 0)
            {
                ldec_yj = 0;
            }
            command.CommandText = string.Format(@"Select ch_discount from cybr_bt_dish where ch_dishno ='{0}'", ls_dishno);
            var obj_ls_ch_discount = command.ExecuteScalar();
            if (obj_ls_ch_discount != null)
            {
                ls_ch_discount = obj_ls_ch_discount.ToString();
            }

            // ch_discount 'N' on the dish means no percentage, so 100. Any other value, including
            // a missing row, takes li_discount.
            if (ls_ch_discount == "N")
            {
                ls_new_discount = 100;
            }
            else
            {
                ls_new_discount = li_discount;
            }

            // A ch_curflag 'Y' dish uses its current line price. Other dishes use the take-out
            // price when the bill has a cybr_u_tmp_togo row, or the dine-in num_price1 otherwise,
            // each falling back to the spec row when the dish row gives 0.
            if (ls_ch_curflag == "Y")
            {
                command.CommandText = string.Format(@"select  num_price from cybr_u_tmp_orderdish where int_flowID ={0}", li_flowid);
                var obj_ldec_yj = command.ExecuteScalar();
                if (obj_ldec_yj != null)
                {
                    ldec_yj = Convert.ToDecimal(obj_ldec_yj);
                }
            }
            else
            {
                command.CommandText = string.Format(@"select 1 from cybr_u_tmp_togo where ch_billno ='{0}'", billno);
                var obj_togo = command.ExecuteScalar();
                if (obj_togo != null)
                {
                    command.CommandText = string.Format(@"Select  case when ifnull( num_outprice,0) = 0 then num_price1 else num_outprice end 
						                                          from cybr_bt_dish 
						                                          where ch_dishno ='{0}' 
						                                          and ifnull(vch_spec, '') = ifnull ('{1}' , '')", ls_dishno, ls_spec);
                    var obj_ldec_yj_1 = command.ExecuteScalar();
                    if (obj_ldec_yj_1 != null)
                    {
                        ldec_yj = Convert.ToDecimal(obj_ldec_yj_1);
                    }
                    if (ldec_yj == 0)
                    {
                        command.CommandText = string.Format(@"Select  case when ifnull( num_outprice,0) = 0 then num_price1 else num_outprice end
									                           from cybr_bt_dish_spec where ch_dishno ='{0}' and ifnull(vch_spec, '') = ifnull ('{1}' , '')", ls_dishno, ls_spec);
                        obj_ldec_yj_1 = command.ExecuteScalar();
                        if (obj_ldec_yj_1 != null)
                        {
                            ldec_yj = Convert.ToDecimal(obj_ldec_yj_1);
                        }
                    }
                }
                else
                {
                    command.CommandText = string.Format(@"Select num_price1   from cybr_bt_dish where ch_dishno ='{0}' and ifnull(vch_spec, '') = ifnull ('{1}' , '');", ls_dishno, ls_spec);
                    var obj_ldec_yj_2 = command.ExecuteScalar();
                    if (obj_ldec_yj_2 != null)
                    {
                        ldec_yj = Convert.ToDecimal(obj_ldec_yj_2);
                    }

                    if (ldec_yj == 0)
                    {
                        command.CommandText = string.Format(@"Select num_price1 from cybr_bt_dish_spec  where ch_dishno ='{0}' and ifnull(vch_spec, '') = ifnull ('{1}' , '')", ls_dishno, ls_spec);
                        obj_ldec_yj_2 = command.ExecuteScalar();
                        if (obj_ldec_yj_2 != null)
                        {
                            ldec_yj = Convert.ToDecimal(obj_ldec_yj_2);
                        }
                    }
                }
            }
            // Example: base 50 at 90 gives 45. With a special price of 48, 45 < 48, so the
            // percentage is stored. With a special price of 40, the line is set to 40 and flagged
            // special. Only ch_consult '0' lines with ch_specialflag 'N' are touched in the
            // special path.
            if (ldec_yj * ls_new_discount / 100 < ldec_tj)//折扣价小于整单折扣价
            {
                command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
	                                                    Set int_discount ={0} , ch_specialflag = 'N' 
	                                                    where int_flowid ={1}
	                                                    and ch_presentflag = 'N' and ch_consult = '0'  and ifnull ( ch_alreadypay, 'N' ) = 'N' 
	                                                    and ch_specialflag not in ( 'P','H') and ifnull(ch_allowanceflag,'N') = 'N'
	                                                    and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' and (num_price + num_price_add) <> 0", ls_new_discount, li_flowid);
                rowCount1 = command.ExecuteNonQuery();
            }
            else
            {
                command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
	                                                Set num_price ={0}
	                                                where int_flowid ={1} 
	                                                and ch_presentflag = 'N' and ch_consult = '0'
	                                                 and ch_specialflag = 'N' and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
	                                                and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' 
	                                                and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y';", ldec_tj, li_flowid);
                rowCount1 = command.ExecuteNonQuery();
                // A zero special price drops the non-zero-price test from the flag update, because
                // the line may now total 0.
                if (ldec_tj == 0)
                {
                    command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
						                                        Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
						                                        where int_flowid ={0} 
						                                        and ch_presentflag = 'N' and ch_consult = '0' and ch_specialflag = 'N' and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
						                                        and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')=''", li_flowid);
                    rowCount1 = command.ExecuteNonQuery();
                }
                else
                {
                    command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
										                              Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
										                              where int_flowid ={0} 
										                              and ch_presentflag = 'N' and ch_consult = '0' and ch_specialflag = 'N' 
										                              and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
										                              and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')=''  and (num_price + num_price_add) <> 0", li_flowid);
                    rowCount1 = command.ExecuteNonQuery();
                }
            }
            return rowCount1;
        }
        #endregion
        #region 会员折扣
        /// <summary>
        ///  会员折扣
        /// </summary>
        private int MemberDiscount(IDbCommand command, string ch_dishno, string vch_spec, int rowCount, decimal ldec_tj, int li_flowid, decimal ldec_yj)
        {
            // Per-line helper that weighs the member price against special price ldec_tj and
            // writes the result to flow li_flowid. When rowCount is 0, prices come from the spec
            // row for vch_spec; otherwise from the dish row. A positive num_m_price1 replaces
            // num_price1, and both stay 0 when no row is read.
            int rowCount1 = 0;
            decimal ll_memberprice = 0;
            decimal ldec_orgprice = 0;
            if (rowCount == 0)
            {
                command.CommandText = string.Format(@"Select num_m_price1 ,num_price1 from cybr_bt_dish_spec where ch_dishno ='{0}' and vch_spec ='{1}'", ch_dishno, vch_spec);
            }
            else
            {
                command.CommandText = string.Format(@"Select  num_m_price1,num_price1 from cybr_bt_dish where ch_dishno ='{0}';", ch_dishno);
            }
            using (var dr2 = command.ExecuteReader())
            {
                if (dr2.Read())
                {
                    ll_memberprice = Convert.ToDecimal(dr2["num_m_price1"]);
                    ldec_orgprice = Convert.ToDecimal(dr2["num_price1"]);
                }
            }
            if (ll_memberprice > 0)
            {
                ldec_orgprice = ll_memberprice;
            }
            // Example: a member price of 38 against a special price of 40 writes 38 and sets
            // ch_specialflag 'N' and ch_specialflag_m 'Y', with two statements in one command.
            // Against a special price of 35, the line gets 35 and both flags 'Y'.
            if (ldec_orgprice < ldec_tj)
            {
                command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                                                    Set num_price ={0} 
                                                    where int_flowid ={1}
                                                    and ch_consult = '0' and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_specialflag,'N')  = 'N'  
                                                    and ifnull(ch_allowanceflag,'N') = 'N'
                                                    and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y';
                                                    
                                                    Update cybr_u_tmp_orderdish 
                                                    Set ch_specialflag = 'N',ch_specialflag_m = 'Y'  
                                                    where int_flowid ={1}
                                                    and ch_consult = '0' and ifnull ( ch_alreadypay, 'N' ) = 'N' 
                                                    and ifnull(ch_specialflag,'N')  = 'N'  and ifnull(ch_allowanceflag,'N') = 'N'
                                                    and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' and (num_price + num_price_add) <> 0;", ldec_orgprice, li_flowid);
                rowCount1 = command.ExecuteNonQuery();
            }
            else//整单折扣价格大于会员折扣价格
            {
                command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish 
                                                Set num_price ={0}
                                                where int_flowid ={1}
                                                and ch_presentflag = 'N' and ch_consult = '0' 
                                                and ch_specialflag = 'N' and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                                and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' and (num_price + num_price_add) <> 0 and ch_suitflag <>'Y'", ldec_tj, li_flowid);
                rowCount1 = command.ExecuteNonQuery();
                // As in the other helpers, a zero special price uses the flag update without the
                // non-zero-price test.
                if (ldec_tj == 0)
                {
                    command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                                      where int_flowid ={0} 
                                                      and ch_presentflag = 'N' and ch_consult = '0' and ch_specialflag = 'N' and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                                      and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' ", li_flowid);
                }
                else
                {
                    command.CommandText = string.Format(@"
                                                          Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                                          where int_flowid ={0} 
                                                          and ch_presentflag = 'N' and ch_consult = '0' and ch_specialflag = 'N' 
                                                          and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                                          and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' and (num_price + num_price_add) <> 0; ", li_flowid);
                }
                rowCount1 = command.ExecuteNonQuery();
            }
            return rowCount1;
        }
        #endregion
        #region 全单促销
        /// <summary>
        /// 全单促销
        /// </summary>
        private int ProgrammeDiscount(IDbCommand command, string ch_dishno, string vch_spec, int rowCount, decimal ldec_price, decimal ldec_tj, int li_flowid, string ch_projectno, int ldn_week, decimal ldec_yj)
        {
            // Per-line helper for discount plan ch_projectno. It reads the plan detail for the
            // dish's type together with the plan's dish flag, the dish's ch_discount and the
            // weekday flags. It then writes either the plan percentage or the special price
            // ldec_tj to flow li_flowid. rowCount tells whether a matching plan exists; without
            // one the percentage is "100". The row count of the last statement run is returned.
            int rowCount1 = 0;
            string ll_discount = string.Empty;
            string ls_itemdflag = string.Empty;
            string ls_dishdflag = string.Empty;
            string ls_sun = string.Empty;
            string ls_mon = string.Empty;
            string ls_tues = string.Empty;
            string ls_wed = string.Empty;
            string ls_thurs = string.Empty;
            string ls_fri = string.Empty;
            string ls_sat = string.Empty;
            // The dish and plan codes are formatted into the text, and the plan's end date must
            // not have passed.
            command.CommandText = string.Format(@"Select c.int_discount,ifnull(d.ch_dishflag,'N'),
                                                a.ch_discount,ifnull(ch_sun,'N'), ifnull(ch_mon,'N'),
                                               ifnull(ch_tues,'N'),ifnull(ch_wed,'N'),ifnull(ch_thurs,'N'),
                                               ifnull(ch_friday,'N'),ifnull(ch_sat,'N') 
                                               from cybr_bt_dish a, cybr_bt_dish_type b, cybr_bt_project_detail c, cybr_bt_project d
                                               where a.ch_typeno = b.ch_typeno and b.ch_typeno = c.ch_typeno and c.ch_projectno = d.ch_projectno
                                               and a.ch_dishno ='{0}' and d.ch_projectno ='{1}' and d.dt_end >= strftime('%Y-%m-%d','now','localtime')
                                               AND strftime('%Y-%m-%d',d.dt_end,'localtime') >= strftime('%Y-%m-%d','now','localtime')
                                               AND time(d.dt_endtime,'Localtime','-8 hour') >= time(strftime('%Y-%m-%d','now','localtime'),'Localtime','-8 hour')", ch_dishno, ch_projectno);
            using (var dr = command.ExecuteReader())
            {
                if (dr.Read())
                {
                    ll_discount = dr["li_discount"].ToString();//折扣
                    ls_itemdflag = dr["ls_itemdflag"].ToString();//本方案对应的periodic菜品折扣判断
                    ls_dishdflag = dr["ls_dishdflag"].ToString();//本方案对应的periodic菜品折扣判断
                    ls_sun = dr["ls_sun"].ToString();
                    ls_mon = dr["ls_mon"].ToString();
                    ls_tues = dr["ls_tues"].ToString();
                    ls_wed = dr["ls_wed"].ToString();
                    ls_thurs = dr["ls_thurs"].ToString(); ;
                    ls_fri = dr["ls_fri"].ToString();
                    ls_sat = dr["ls_sat"].ToString();
                }
            }
            // When a plan matched, the percentage becomes "100" if the plan honours dish flags and
            // the dish is not discountable, or if any of the seven weekday flags is 'N'.
            if (rowCount > 0)//查询到periodic有符合方案
            {
                if (ls_itemdflag == "Y" && ls_dishdflag == "N")
                {
                    ll_discount = "100";
                }
                if (1 <= ldn_week && ldn_week <= 7 && (ls_sun == "N" || ls_mon == "N" || ls_tues == "N" || ls_wed == "N" || ls_thurs == "N" || ls_fri == "N" || ls_sat == "N"))
                {
                    ll_discount = "100";
                }
            }
            else
            {
                ll_discount = "100";//periodic未查询到方案
            }
            // When ldec_price is below ldec_tj, the percentage is written unless it is "100".
            // Otherwise the special price is written and flagged.
            if (ldec_price < ldec_tj)//折扣价小于整单折扣价
            {
                if (ll_discount != "100")
                {
                    command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set int_discount ='{0}' ,ch_specialflag = 'N'  where int_flowid ={0}
						                                      and ch_consult = '0'  and ifnull ( ch_alreadypay, 'N' ) = 'N' and ch_specialflag not in ( 'P','H') and ifnull(ch_allowanceflag,'N') = 'N'
						                                      and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' and (num_price + num_price_add) <> 0;", ll_discount, li_flowid);
                    rowCount1 = command.ExecuteNonQuery();
                }
            }
            else//整单折扣价格大于方案折扣价格
            {
                command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set num_price ={0}
                                                      where int_flowid ={1} 
                                                      and ch_presentflag = 'N' and ch_consult = '0' and ch_specialflag = 'N' 
                                                      and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                                      and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' and (num_price + num_price_add) <> 0 and ch_suitflag <> 'Y';", ldec_tj, li_flowid);
                rowCount1 = command.ExecuteNonQuery();
                // A zero special price again uses the flag update without the non-zero-price test.
                if (ldec_tj == 0)
                {
                    command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
                                        where int_flowid ={0} 
                                        and ch_presentflag = 'N' and ch_consult = '0' and ch_specialflag = 'N' and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
                                        and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')=''", li_flowid);
                }
                else
                {
                    command.CommandText = string.Format(@"Update cybr_u_tmp_orderdish Set ch_specialflag = 'Y', ch_specialflag_m = 'Y'
						                                        where int_flowid ={0} 
						                                        and ch_presentflag = 'N' and ch_consult = '0'
						                                         and ch_specialflag = 'N' and ifnull ( ch_alreadypay, 'N' ) = 'N' and ifnull(ch_allowanceflag,'N') = 'N'
						                                        and ifnull(ch_faviurable,'N') = 'N' and ifnull(ch_payno,'')='' and (num_price + num_price_add) <> 0 ;", li_flowid);
                }
                rowCount1 = command.ExecuteNonQuery();
            }
            return rowCount1;
        }
        #endregion
    }
}
