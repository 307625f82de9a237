/*
 * Member operations for the XSK product: each public method takes a request wrapper, calls an
 * XSKHelper function with the member number or deposit fields, parses the JSON text it returns
 * with Newtonsoft.Json into response models, and returns the result. Most methods return it as a
 * JSON string built by Response helpers. The three deposit queries and Deposit wrap the helper
 * call in the ServiceBase lock, and every exit after GetLock succeeds calls ReleaseLock.
 * DishTicket matches the member's dish tickets against the current bill's order lines, which it
 * reads with SQL. TicketInfo reuses Ticket by parsing Ticket's JSON back into a typed response.
 */
namespace JALVINO.MobilePOS.Actions.Services.XSK
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using ServiceModel;
    using System.Data;
    using System.Data.SqlClient;
    using Business;

    /// <summary>
    /// 会员相关服务。
    /// </summary>
    [ProductFlag(ProductCodes.XSK)]
    public class MemberService : ServiceBase, IMemberService
    {
        /// <summary>
        /// 会员查询。
        /// </summary>
        public string Query<T>(T request)
            where T : Request<MemberQuery>
        {
            // The response is created before the try so the catch block can build its failure from
            // it. Query takes no lock.
            Response<MemberQueryResponse> response = new Response<MemberQueryResponse>();
            try
            {
                // The helper answers with JSON text, and the literal text "null" is how a null
                // value serializes. So null, empty and "null" all lead to the not-found failure.
                string str = XSKHelper.MemberQuery(request.Data.Content);
                if (string.IsNullOrEmpty(str) || str.Equals("null"))
                {
                    return response.ToFailed("查无此会员！");
                }
                // Data is assigned and then passed again to ToSuccess, which builds the returned
                // string from it.
                response.Data = Newtonsoft.Json.JsonConvert.DeserializeObject<MemberQueryResponse>(str);
                return response.ToSuccess("操作成功", response.Data);
            }
            catch (Exception ex)
            {
                // ex.ToString() puts the exception type and stack trace, not just the message,
                // into the text returned to the caller.
                return response.ToFailed("会员查询失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 会员券集合。
        /// </summary>
        public Response<List<MemberTicketInfoResponse>> TicketInfo(Request<MemberTicket> request)
        {
            // Ticket returns JSON from ToJson, and this line parses it back into a typed Response.
            // The typed result therefore carries whatever Code, Message and Data that JSON holds.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Response<List<MemberTicketInfoResponse>>>(Ticket(request));
        }

        /// <summary>
        /// 查询充值赠送。
        /// </summary>
        /// <typeparam name="T">请求类型。</typeparam>
        /// <param name="request">请求内容。</param>
        /// <returns>响应内容。</returns>
        public string QueryDepositPresent<T>(T request)
             where T : Request<MemberQueryDepositPresent>
        {
            Response<List<MemberQueryDepositPresentResponse>> response = new Response<List<MemberQueryDepositPresentResponse>>();
            // Data starts as an empty list, so the response holds a list even before the helper's
            // result replaces it.
            response.Data = new List<MemberQueryDepositPresentResponse>();
            try
            {
                if (!GetLock())
                {
                    // The busy reply uses a fresh response whose type holds a single item rather
                    // than a list. The lock was not taken, so nothing is released here.
                    return new Response<MemberQueryDepositPresentResponse>().ToFailed(_systemBusyMsg);
                }
                // Only ch_memberno from the request reaches the helper.
                string str = XSKHelper.QueryDepositPresent(request.Data.ch_memberno);
                // Unlike Query, this checks only for null and the exact text "null", so an empty
                // string goes on to deserialization.
                if (str == null || str.Equals("null"))
                {
                    ReleaseLock();
                    return response.ToFailed("查无充值赠送！");
                }
                List<MemberQueryDepositPresentResponse> tmp = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MemberQueryDepositPresentResponse>>(str);
                response.Data = tmp;
                // The lock is released before the success JSON is built, so serialization runs
                // outside it.
                ReleaseLock();
                return response.ToSuccess("操作成功",response.Data);

            }
            catch (Exception ex)
            {
                // Any exception thrown after the lock was taken, such as a JSON parse error, is
                // released here before the failure text is returned.
                ReleaseLock();
                return response.ToFailed("查询充值赠送失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 查询其他赠送。
        /// </summary>
        /// <typeparam name="T">请求类型。</typeparam>
        /// <param name="request">请求内容。</param>
        /// <returns>响应内容。</returns>
        public string QueryDepositOther<T>(T request)
            where T : Request<MemberQueryDepositOther>
        {
            Response<List<MemberQueryDepositOtherResponse>> response = new Response<List<MemberQueryDepositOtherResponse>>();
            response.Data = new List<MemberQueryDepositOtherResponse>();
            try
            {
                // Same lock pattern as QueryDepositPresent: a busy reply with no release, then
                // ReleaseLock on each later return and in the catch.
                if (!GetLock())
                {
                    return new Response<MemberQueryDepositOtherResponse>().ToFailed(_systemBusyMsg);
                }
                // The member number is the only input. A null or "null" reply becomes the
                // no-other-amount-present failure.
                string str = XSKHelper.QueryDepositOther(request.Data.ch_memberno);
                if (str == null || str.Equals("null"))
                {
                    ReleaseLock();
                    return response.ToFailed("查无其它金额赠送！");
                }
                List<MemberQueryDepositOtherResponse> tmp = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MemberQueryDepositOtherResponse>>(str);
                response.Data = tmp;
                ReleaseLock();
                return response.ToSuccess("操作成功", response.Data);

            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("查询其它金额赠送失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 查询会员充值流水。
        /// </summary>
        /// <typeparam name="T">请求类型。</typeparam>
        /// <param name="request">请求内容。</param>
        /// <returns>响应内容。</returns>
        public string QueryDepositFlow<T>(T request)
            where T : Request<MemberQueryDepositFlow>
        {
            Response<List<MemberQueryDepositFlowResponse>> response = new Response<List<MemberQueryDepositFlowResponse>>();
            response.Data = new List<MemberQueryDepositFlowResponse>();
            try
            {
                // Same lock handling as the other deposit queries.
                if (!GetLock())
                {
                    return new Response<MemberQueryDepositFlowResponse>().ToFailed(_systemBusyMsg);
                }
                // This fetches the member's deposit history as JSON and deserializes it into the
                // flow response list.
                string str = XSKHelper.QueryDepositFlow(request.Data.ch_memberno);
                if (str == null || str.Equals("null"))
                {
                    ReleaseLock();
                    return response.ToFailed("查无充值流水！");
                }
                List<MemberQueryDepositFlowResponse> tmp = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MemberQueryDepositFlowResponse>>(str);
                response.Data = tmp;
                ReleaseLock();
                return response.ToSuccess("操作成功", response.Data);

            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("查询会员充值流水失败： " + ex.ToString());
            }
        }

        /// <summary>
        /// 会员充值。
        /// </summary>
        /// <typeparam name="T">请求类型。</typeparam>
        /// <param name="request">请求内容。</param>
        /// <returns>响应内容。</returns>
        public string Deposit<T>(T request)
            where T : Request<MemberDeposit>
        {
            Response<DepositResult> response = new Response<DepositResult>();
            response.Data = new DepositResult();
            try
            {
                // The deposit runs under the shared lock, which is released on each later return
                // and in the catch.
                if (!GetLock())
                {
                    return new Response<DepositResult>().ToFailed(_systemBusyMsg);
                }
                // Member number, voucher name and number, pay mode, real amount and two operator
                // ids go to the helper in this order. Voucher and operator values come from
                // request.Data.paid, so a null paid object throws and ends in the catch, which
                // releases the lock.
                string str = XSKHelper.Deposit(request.Data.memberno, request.Data.paid.vch_vouchername, request.Data.paid.vch_voucherno, request.Data.paid.ch_paymodeno, request.Data.realamt, request.Data.paid.vch_operID, request.Data.redoperid);
                // Only a null reply counts as a transport failure here. Any other text is handed
                // to the deserializer.
                if (str == null)
                {
                    ReleaseLock();
                    return response.ToFailed("充值失败");
                }
                DepositResult depositResult = Newtonsoft.Json.JsonConvert.DeserializeObject<DepositResult>(str);
                // The helper reports its own failure through retcode "N", and its msg is appended
                // to the failure text. Any other retcode, including null, is treated as success.
                if (depositResult.retcode == "N")
                {
                    ReleaseLock();
                    return response.ToFailed("充值失败:" + depositResult.msg);
                }
                response.Data = depositResult;
                ReleaseLock();
                return response.ToSuccess("操作成功", response.Data);

            }
            catch (Exception ex)
            {
                ReleaseLock();
                return response.ToFailed("充值失败： " + ex.ToString());
            }

        }

        /// <summary>
        /// 菜品券，包含购买和兑换券功能。
        /// </summary>
        /// <typeparam name="T">请求类型。</typeparam>
        /// <param name="request">请求内容。</param>
        /// <returns>响应内容。</returns>
        public  string DishTicket<T>(T request)
            where T : Request<MemberDishTicket>
        {
            Response<List<MemberDishTicketInfoResponse>> response = new Response<List<MemberDishTicketInfoResponse>>();
            response.Data = new List<MemberDishTicketInfoResponse>();
            try
            {
                //查询会员菜品券信息
                var memberTicketPack = XSKHelper.GetDishTicketByMemberNo(request.Data.ch_memberno);
                // A member with no dish tickets gets a success reply with an empty Data list, not
                // a failure.
                if (string.IsNullOrEmpty(memberTicketPack))
                {
                    return response.ToSuccess("未查询到菜品券信息");
                }
                List<VipDishTicketModel> dishTickets = Newtonsoft.Json.JsonConvert.DeserializeObject<List<VipDishTicketModel>>(memberTicketPack);
                // An empty JSON array is also a success with no data.
                if (dishTickets.Count == 0)
                {
                    return response.ToSuccess("未查询到菜品券信息");
                }

                // Null bill and table numbers become empty strings, so the SQL parameters always
                // have a value. The table number is matched with LIKE, so a caller may pass a
                // pattern.
                string billno = request.Data.billno ?? string.Empty;
                string tableno = request.Data.tableno ?? string.Empty;

                //查询点菜信息
                string sql = @" SELECT   
                                              d.int_flowID AS flowid, --  点菜流水
                                              D.ch_billno AS billno,     --点单号
                                              d.ch_tableNo AS tableno,    --餐桌
                                              d.int_id AS id,        --点菜序号			
                                              d.ch_dishNo AS dishno,       --菜品编号
                                              F.vch_dishname AS dishname,	 --菜品名称
                                              ifnull(d.vch_spec,'') AS spec,		 --规格	
                                              d.num_num - d.num_back AS num, --菜品数量	
                                              d.ch_suitflag AS suitflag,         --P  主套菜
                                              d.ch_consult AS consult,       
                                              d.int_discount AS discount,            --折扣		
                                              (( d.num_num - d.num_back ) * d.num_Price ) AS costamt, --销售金额  
                                              d.dt_operdate AS operdate,   --点菜日期
                                              dt_operdate AS opertime,--点菜时间
                                              vch_memo as memo
                                              from cybr_u_tmp_orderdish D,cybr_bt_dish F 
                                              where   D.ch_billno = @billno
                                              and  D.ch_tableno like @tableno
                                              AND rtrim(d.ch_dishno) = rtrim(F.ch_dishno)
                                              and ch_consult <> 'A'
                                              and ch_consult <> '4'
                                              and ch_presentflag = 'N' 
                                              and ch_consult <> '1'
                                              and ch_consult <> '2'
                                              and ch_consult <> '3' 
                                              and ch_consult <> 'E'
                                              and ch_consult <> 'F'
                                          
                                              and d.ch_suitflag <> 'Y'
                                              and d.num_num - d.num_back >0";

                // The query returns the bill's order lines minus the listed consult codes,
                // presented items and suit lines flagged 'Y'. Both num and costamt are net of
                // returned quantity: 3 ordered, 1 returned, price 10 gives num 2 and costamt 20,
                // and lines whose net is zero or less are dropped. Only client type "0" keeps
                // ifnull; every other type rewrites each occurrence to coalesce.
                if (MobilePosConfig.Current.ClientType != "0")
                {
                    sql = sql.Replace("ifnull", "coalesce");
                }

                // Bill and table numbers are bound as parameters instead of being spliced into the
                // SQL text.
                var dt = _dbHelper.ExecuteQueryAsDataTable(sql, CommandType.Text, new[] { _dbHelper.CreateParameter("@billno", billno), _dbHelper.CreateParameter("@tableno", tableno) });
                // The DataTable is serialized by Json.NET into an array of row objects and read
                // back as order-dish models. Each column alias must therefore match a property
                // name for its value to carry over.
                var orderDishes =
                    Newtonsoft.Json.JsonConvert.DeserializeObject<List<MemberDishTicketOderdish>>(
                        Newtonsoft.Json.JsonConvert.SerializeObject(dt));

                //计算每张菜品券可兑换的菜品数量
                dishTickets.ForEach(dishTicket =>
                {
                    //根据兑换日期获取符合条件的正菜
                    var dishList = orderDishes.Where(
                        x => x.dishno.Trim() == dishTicket.DishNo.Trim()
                        && (string.IsNullOrEmpty(x.spec) ? "" : x.spec.Trim()) == (string.IsNullOrEmpty(dishTicket.Spec) ? "" : dishTicket.Spec)
                        && string.Compare(DateTime.Now.ToString("yyyy-MM-dd"), dishTicket.BeginDate.ToString("yyyy-MM-dd")) >= 0
                        && string.Compare(DateTime.Now.ToString("yyyy-MM-dd"), dishTicket.EndDate.ToString("yyyy-MM-dd")) <= 0
                        ).ToList();

                    // A line matches a ticket when the trimmed dish numbers are equal and the
                    // specs are equal. On specs, null or empty counts as "", and the order side is
                    // trimmed but the ticket side is not. Today must also fall within
                    // BeginDate..EndDate, both ends included. The window is checked by comparing
                    // yyyy-MM-dd strings, which order the same way as the dates, so time of day
                    // plays no part and BeginTime/EndTime only feed the output. ToList never
                    // returns null, so this check depends on Count.
                    if (dishList != null && dishList.Count > 0)
                    {
                        // Each ticket with at least one matching line adds one entry, and the same
                        // order line can appear under several tickets.
                        MemberDishTicketInfoResponse dishTicketInfo = new MemberDishTicketInfoResponse();
                        dishTicketInfo.memberno = dishTicket.MemberNo;
                        dishTicketInfo.dishfavname = dishTicket.DishfavName;
                        dishTicketInfo.tickey_type = dishTicket.TickeType;
                        dishTicketInfo.sdate = dishTicket.BeginDate.ToString("yyyy-MM-dd");
                        dishTicketInfo.edate = dishTicket.EndDate.ToString("yyyy-MM-dd");
                        // Convert.ToDateTime parses the ticket's begin time. If that fails, the
                        // exception falls to the outer catch and fails the whole request.
                        dishTicketInfo.stime = Convert.ToDateTime(dishTicket.BeginTime).ToString("HH:mm");
                        dishTicketInfo.etime = Convert.ToDateTime(dishTicket.EndTime).ToString("HH:mm");
                        dishTicketInfo.ticketname = dishTicket.TicketName;
                        // operdate is today's date, not the date the dishes were ordered.
                        dishTicketInfo.operdate = System.DateTime.Now.ToString("yyyy-MM-dd");
                        dishTicketInfo.dishfavno = dishTicket.DishfavNo;
                        dishTicketInfo.int_id = dishTicket.int_id;
                        dishTicketInfo.amt = dishTicket.Amount;
                        // Each matched order line is copied into a Ticket_dishno with seat fixed
                        // to "S" and weight fixed to "N". Its quantity and amount are the net
                        // values from the query.
                        var newList = dishList.Select(x =>
                            new Ticket_dishno()
                            {
                                flowid = x.flowid,
                                billno = x.billno,
                                tableno = x.tableno,
                                id = x.id,
                                DishNo = x.dishno,
                                DishName = x.dishname,
                                Spec = x.spec,
                                Num = x.num,
                                suitflag = x.suitflag,
                                seat = "S",
                                consult = x.consult,
                                weight = "N",
                                discount = x.discount,
                                costamt = x.costamt
                            }).ToList();
                        dishTicketInfo.Dishes = newList;
                        response.Data.Add(dishTicketInfo);
                    }
                });

                //组装返回结果
                response.Code = Codes.SUCCESS;
                // Success is set by hand and sent with ToJson. Data may be an empty list when no
                // ticket matched the bill.
                response.Message = "操作成功";
                return response.ToJson();
            }
            catch (Exception ex)
            {
                // The catch covers parsing, SQL and time conversion errors. No lock is held in
                // this method.
                return response.ToFailed("查询会员菜品券失败： " + ex.ToString());
            }
        }

        public  Response<List<MemberDishTicketInfoResponse>> DishTicketInfo(Request<MemberDishTicket> request)
        {
            return new Response<List<MemberDishTicketInfoResponse>>();
        }


        /// <summary>
        /// 会员券，包含会员券查询和兑换功能。
        /// </summary>
        /// <typeparam name="T">请求内容。</typeparam>
        /// <param name="request">请求内容。</param>
        /// <returns>响应内容。</returns>
        public string Ticket<T>(T request)
            where T : Request<MemberTicket>
        {
            // The response starts as a success, so an empty member number or an empty helper reply
            // returns success with Data left unset.
            Response<List<MemberTicketInfoResponse>> response = new Response<List<MemberTicketInfoResponse>>() { Code = Codes.SUCCESS, Message = "操作成功" };
            try
            {
                //查询会员券
                if (!string.IsNullOrEmpty(request.Data.ch_memberno))
                {
                    // The member's tickets come back from the helper as a JSON array of ticket
                    // info objects.
                    var  result = XSKHelper.GetTicket(request.Data.ch_memberno);
                    if (!string.IsNullOrEmpty(result))
                    {
                        List<MemberTicketInfoResponse> tmp = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MemberTicketInfoResponse>>(result);
                        
                        response.Data = tmp;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, the failure carries only ex.Message, not the full
                // exception text.
                response.Code = Codes.FAILED;
                response.Message = ex.Message;
            }

            // This is the single exit for success and failure, which is the JSON that TicketInfo
            // parses back.
            return response.ToJson();
        }
    }
}
