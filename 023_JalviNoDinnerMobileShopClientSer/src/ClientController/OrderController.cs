/*
 * Serves the restaurant client's order, checkout, refund, dish-adjustment and voucher requests as
 * Web API actions, and returns every outcome as an APIResult whose State, Msg and Data carry
 * success, reason text and payload. Most actions pass their arguments straight to the order
 * service that the constructor resolves. Some also fill in a default message naming the service
 * method when the service reports failure with a blank Msg. The order-placing actions fetch a bill
 * number and/or a starting dish internal id from that service first. They then turn the incoming
 * order into offline dish rows and memo rows through OnlineModelConvertOffline or
 * OnlineDishConvertOffline, and send those lists back to the service as JSON. The two converters
 * append to lists the caller owns and number dish rows upward from the internal id they are given.
 */
using JalviNo.Dinner.MobileShop.ClientMiddleware.Common;

using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model.Pad;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.SocketInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using JalviNo.SocketBase;
using JALVINO.BCP;

namespace JalviNo.Dinner.MobileShop.ClientService.ClientController
{
    /// <summary>
    /// 订单Controller(ApiController有自己独立的类型层次结构：它定义在System.Web.Http命名空间中，不依赖于System.Web中复杂的类型层次结构，不需要对HttpContext的实现，可以完全独立于标准的ASP.NET管道，进行HTTP请求的处理)
    /// <remarks>
    /// 使用wapi
    /// </remarks>
    /// </summary>
    public class OrderController : ApiController, ISocketOrder, ISocketServiceBase
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced. Every action except GetClientData
        /// calls through it, and each result the caller receives is the APIResult this service
        /// returns or one built from it.
        /// </summary>
        private NetworkMiddleware.Interface.IOrderServices orderService;//订单操作接口
        /// <summary>
        /// Used only by GetOrder, to look up the member that matches an sxid before the order is
        /// fetched.
        /// </summary>
        private NetworkMiddleware.Interface.IMemberServices memberServices;//会员操作接口
        /// <summary>
        /// ASP.NET Web API normally builds a new controller for each request, so both services are
        /// resolved from ServiceFactory again on every call.
        /// </summary>
        public OrderController()
        {
            orderService = ServiceFactory.CreateService<NetworkMiddleware.Interface.IOrderServices>();
            memberServices = ServiceFactory.CreateService<NetworkMiddleware.Interface.IMemberServices>();
        }

        /// <summary>
        /// Echoes the caller's string alongside the server's local time, using DateTime's default
        /// string form, and always reports State=true. A null strParam simply concatenates as
        /// nothing.
        /// </summary>
        public APIResult GetClientData(string strParam)
        {
            return new APIResult
            {
                State = true,
                Data = "ServerDate:"+strParam+" and ClientDate:" + DateTime.Now.ToString()
            };
        }

        /// <summary>
        /// Fetches an order and attaches the matching member when one can be found. The member
        /// lookup sits in its own try with an empty catch, so a lookup failure of any kind still
        /// lets the order fetch go ahead with an empty member string. Only a failure outside that
        /// inner block, such as in orderService.GetOrder, is logged and turned into State=false.
        /// </summary>
        [HttpGet]
        public APIResult GetOrder(string evmetor_uuid, string billno, string evmetor_tno, string kind, string sxid, string phoneno, bool isdiscount)
        {
            try
            {
                // Nothing assigns this again, so a successful result always carries an empty Msg.
                string message = "";
                var memberData = new APIResult();
                MemberInfo member = null;
                try
                {
                    if (!string.IsNullOrEmpty(sxid))
                    {
                        // Runs only when sxid is non-empty. The lookup passes the sxid with the
                        // literal key shown, and a successful result is expected to carry a JSON
                        // array of MemberInfo in Data.
                        memberData = memberServices.GetMember(evmetor_uuid, sxid, "MemberNo");
                        if (memberData.State && memberData.Data != null)
                        {
                            // Data is turned into text with the ToStr extension and parsed as a
                            // list. A payload that is not a JSON array throws here, the empty
                            // catch absorbs the exception, and member stays null.
                            var memberList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MemberInfo>>(((object)memberData.Data).ToStr());
                            if (memberList.Count > 0)
                            {
                                // When several members match, only the first one in the returned
                                // order is used.
                                member = memberList.FirstOrDefault();
                            }
                        }
                    }
                }
                catch
                {
                }
                // An empty string reaches the order service whenever no sxid was given, the lookup
                // failed, or the list came back empty.
                string memberInfo = member == null ? "" : member.ToStr();
                // The bill number, table number, kind and discount flag pass through unchanged,
                // and the service's result is wrapped as Data of a new successful APIResult.
                var result = orderService.GetOrder(evmetor_uuid, billno, evmetor_tno, kind, memberInfo, isdiscount);
                return new APIResult { State = true, Data = result, Msg = message };
            }
            catch (Exception exp)
            {
                // The exception is logged with its message and then falls through to the generic
                // failure result below.
                ClientLogger.global_logger.Error("GetOrderError:" + exp.Message, exp);
            }
            // Reached only when the outer try threw, because every path inside it returns.
            return new APIResult { State = false, Msg = "获取线下订单失败！" };
        }

        /// <summary>
        /// 请求离线订单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [HttpPost, HttpGet]
        public APIResult RequestOfflineData(RequestBase<ScanCodeOrderMasterModel> param)
        {
            // A null body gets a fixed failure with a retry hint, and the service is never called.
            if (param == null)
            {
                ClientLogger.Info("【###】RequestOfflineData接口的参数为空");
                return new APIResult { State = false, Msg = "【RequestOfflineData】下单失败，可能原因是您的内部网络不稳定，请重试！" };
            }
            // The whole request is logged before any processing, so the raw order is on record
            // even when a later step fails.
            ClientLogger.Info($"【#001】RequestOfflineData 下单数据{param.ToStr()}");

            ScanCodeOrderMasterModel order = param.Data;
            string sxid = param.sxid;
            string phoneno = param.phoneno;
            string tableno = param.evmetor_tno;

            // operId stays empty for the whole method and is passed that way to GetMemberInfo.
            string operId = "";
            APIResult memberResult=null;
            // 手机号非空则查询会员信息
            if (!string.IsNullOrEmpty(phoneno))
            {
                // Member information is looked up only when a phone number was sent. Otherwise
                // memberResult stays null, and both the MemberInfo below and memberJson fall back
                // to empty.
                memberResult = orderService.GetMemberInfo(sxid, phoneno, "", operId);
            }
            var orderUid = System.Guid.NewGuid().ToString();
            // With no member data, an empty string is deserialized. Json.NET yields null for empty
            // input, which the next check replaces with a blank MemberInfo so that
            // member.IsTempMember can be read safely later.
            MemberInfo member = Newtonsoft.Json.JsonConvert.DeserializeObject<MemberInfo>((memberResult != null && memberResult.Data != null) ? ((object)memberResult.Data).ToString() : "");
            if (member == null)
            {
                member = new MemberInfo();
            }
            // Asks for a bill number for the table, with "0" as the second argument where Confirm
            // passes "1", and with an empty third argument. What those values select lies inside
            // the order service.
            var billnoResult = orderService.GetBillNo(tableno, "0", "");
            if (billnoResult == null || !billnoResult.State)
            {
                var message = billnoResult.Msg;
                // A blank service message is replaced with a fixed text so the caller always
                // receives a reason.
                if (string.IsNullOrWhiteSpace(message))
                {
                    message = "获取线下开单号失败";
                }
                return new APIResult
                {
                    State = false,
                    Msg = message
                };
            }
            // The bill number is Data's string form. It is stamped on every dish row and memo row
            // the converter produces.
            var billno = ((object)billnoResult.Data).ToString();
            var list = new List<cybr_u_tmp_orderdish>();
            var memos = new List<cybr_u_orderdish_memo>();
            // Fetches the internal id that the first dish row of this bill and table will take.
            // Each later row takes the next integer.
            var intIdResult = orderService.GetOrderIntId(billno, tableno);
            if (intIdResult == null || !intIdResult.State)
            {
                // Same default-message rule as for the bill number, with a text that names the
                // internal-id step instead.
                var message = intIdResult.Msg;
                if (string.IsNullOrWhiteSpace(message))
                {
                    message = "获取线下菜品IntId失败";
                }
                return new APIResult
                {
                    State = false,
                    Msg = message
                };
            }
            // Data must be text that Convert.ToInt32 can parse. Anything else throws here, and
            // because this method has no catch, the exception leaves the action.
            var intId = Convert.ToInt32(((object)intIdResult.Data).ToString());
            // Fills list and memos from the order. For example, with intId 12 and three kept
            // dishes, the rows get ids 12, 13 and 14, and each memo row carries the id of its
            // dish.
            OnlineModelConvertOffline(order, tableno, billno, intId, list, memos);
            // The two lists are serialized separately and travel to the service as separate JSON
            // arguments.
            var orderJson = Newtonsoft.Json.JsonConvert.SerializeObject(list);
            var memosJson = Newtonsoft.Json.JsonConvert.SerializeObject(memos);
            // The member payload is forwarded as raw text, without a round trip through
            // MemberInfo, so any fields MemberInfo lacks are kept.
            string memberJson = (memberResult != null && memberResult.Data != null) ? ((object)memberResult.Data).ToStr() : "";
            // 只加入正式会员信息
            if (member.IsTempMember == "1")
            {
                // Only the exact string "1" clears it. Any other value keeps the member JSON, and
                // when no member was found the JSON is already empty.
                memberJson = "";
            }
            // The fifth argument is always empty, and the operator id comes from the order body
            // rather than from the request envelope.
            var result = orderService.RequestOfflineDataV2(param.evmetor_uuid, orderJson, memosJson,
                memberJson, "", param.Data.operId, tableno);
            // A null service result gets its own fixed message, separate from a result that
            // reports failure.
            if (result == null)
            {
                return new APIResult
                {
                    State = false,
                    Msg = "请求线下数据失败"
                };
            }
            if (result.State == false)
            {
                // Writes the default message into the service's own result object and then copies
                // it into a new APIResult, so only State and Msg reach the caller.
                if (string.IsNullOrWhiteSpace(result.Msg))
                {
                    result.Msg = "[IOrderServices：RequestOfflineDataV2]接口报错";
                }
                return new APIResult
                {
                    State = false,
                    Msg = result.Msg
                };
            }
            else
            {
                // A successful call that returns no Data is still reported to the caller as a
                // failure.
                if (result.Data != null)
                {
                    // Data is expected to be a JSON array of ReturnOrderDetailInfo. An empty array
                    // skips the pay-number and ticket steps and is returned as a success with an
                    // empty list.
                    var ret = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ReturnOrderDetailInfo>>(((object)result.Data).ToStr());
                    if (ret.Count > 0)
                    {
                        // Only the first returned row is checked for, and given, a pay number.
                        // Later rows keep whatever payno the service sent.
                        if (string.IsNullOrEmpty(ret.First().payno))
                        {
                            MobileCofingContext.Current.WriteLog("获取线下PayNo", null);
                            // "0" is passed as the only argument. A null result aborts with a
                            // failure even though the order request itself has already succeeded.
                            var payNoResult = orderService.GetPayNo("0");
                            if (payNoResult == null)
                            {
                                MobileCofingContext.Current.WriteLog("获取线下支付号失败！", null);
                                return new APIResult { State = false, Msg = "获取线下支付号失败" };
                            }
                            // If the pay-number call succeeds but carries no Data, the bill number
                            // is used as the pay number.
                            ret.First().payno = payNoResult.Data != null ? ((object)payNoResult.Data).ToString() : billno;
                            MobileCofingContext.Current.WriteLog("PayNo:" + ret.First().payno, null);
                        }
                        // 处理线下老接口兼容性问题
                        MobileCofingContext.Current.WriteLog("处理可用券金额兼容", null);
                        // Every row with a null ticket_amt takes the string form of its num_amt,
                        // so callers can read ticket_amt without checking for null. Rows that
                        // already have a value are left alone.
                        ret.ForEach(de =>
                        {
                            if (de.ticket_amt == null)
                            {
                                de.ticket_amt = de.num_amt.ToString();
                            }
                        });
                        MobileCofingContext.Current.WriteLog("处理可用券金额兼容结束", null);
                    }
                    // The deserialized rows, including any payno filled in above, are returned as
                    // Data.
                    return new APIResult
                    {
                        State = true,
                        Data = ret
                    };
                }
                else
                {
                    return new APIResult
                    {
                        State = false,
                        Msg = "请求线下数据失败"
                    };
                }
            }
        }

        /// <summary>
        /// 确认落单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [HttpPost, HttpGet]
        public APIResult Confirm(RequestBase<ScanCodeOrderMasterModel> param)
        {
            // Confirm rejects a null request and also a request without order data, each with its
            // own numbered message, before anything reaches the service.
            if (param == null)
            {
                ClientLogger.Info("【###】Confirm接口的参数为空");
                return new APIResult { State = false, Msg = "【Confirm #001】下单失败，可能原因是您的内部网络不稳定，请重试！" };
            }
            if (param.Data == null)
            {
                ClientLogger.Info("【###】Confirm接口的参数中的落单菜品信息为空");
                return new APIResult { State = false, Msg = "【Confirm #002】下单失败，可能原因是您的内部网络不稳定，请重试！" };
            }
            // The full request is logged once both null checks pass.
            ClientLogger.Info($"【#001】Confirm 下单数据{param.ToStr()}");

            ScanCodeOrderMasterModel order = param.Data;
            string sxid = param.sxid;
            string phoneno = param.phoneno;
            string evmetor_tno = param.evmetor_tno;
            // A non-empty wayno selects the shared bill-number call below, and the converter
            // copies the same wayno onto every dish row.
            string wayno = order.wayno;
            // Stays "0" and appears only in the success log line.
            var is_share_service = "0";
            // A GUID is filled in when the client sent no UID, so orderService.Confirm always
            // receives a non-empty value. The order object itself is modified in place.
            if (string.IsNullOrEmpty(order.UID))
            {
                order.UID = System.Guid.NewGuid().ToString();
            }
            var member = new MemberInfo();
            // Stays empty and appears only inside the log messages.
            var message = "";
            try
            {
                // A non-blank original value is passed to the bill-number call as the requested
                // bill number. A blank one becomes an empty string.
                var billNoNew =string.IsNullOrWhiteSpace(order.original)?"":order.original;
                APIResult billnoResult = new APIResult { State = false };
                // 共享模式
                if (!string.IsNullOrWhiteSpace(wayno))
                {

                    // Shared mode passes the wayno along with "1".
                    billnoResult = orderService.ShareGetBillNo(evmetor_tno, wayno, "1", billNoNew);
                }
                else
                {
                    // Same call as RequestOfflineData's, but with "1" as the second argument.
                    billnoResult = orderService.GetBillNo(evmetor_tno, "1", billNoNew);
                }
                if (billnoResult == null || !billnoResult.State)
                {
                    // Unlike RequestOfflineData, the service's own message is dropped here and a
                    // fixed text is returned.
                    return new APIResult { State = false, Msg = "获取线下开单号失败" };
                }
                // Throws if the service reported success with null Data. The catch below then
                // returns the exception message.
                string billno = ((object)billnoResult.Data).ToString();
                ClientLogger.Info("Confirm billno " + billno);
                var intIdResult = orderService.GetOrderIntId(billno, evmetor_tno);
                if (intIdResult == null || !intIdResult.State)
                {
                    return new APIResult { State = false, Msg = "获取线下菜品IntId失败" };
                }
                // A non-numeric internal id throws here and ends up in the catch below.
                var intId = Convert.ToInt32(((object)intIdResult.Data).ToString());
                ClientLogger.Info($"Confirm intId {intId}");

                // 菜品及备注信息
                var list = new List<cybr_u_tmp_orderdish>();
                var memos = new List<cybr_u_orderdish_memo>();
                // The converter uses this table number, the bill number just obtained, and
                // internal ids starting at intId.
                OnlineModelConvertOffline(order, evmetor_tno, billno, intId, list, memos);
                ClientLogger.Info("下单数据转化成功");
                var orderJson = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                var memosJson = Newtonsoft.Json.JsonConvert.SerializeObject(memos);
                // 避免传入员工号为空
                if (string.IsNullOrEmpty(order.empno))
                {
                    // Changes the request's order object, so the "0000" default is what the
                    // service receives.
                    order.empno = "0000";
                }
                ClientLogger.Info("begin call Confirm");
                
                // A missing personnum is sent as 1. The multi-table flag comes from the client,
                // whereas ConfirmPreOrdering always sends "0".
                var result = orderService.Confirm(param.evmetor_uuid, orderJson, memosJson, order.personnum ?? 1, order.empno, order.UID, order.operId, order.is_multi_table_oper);
               
                // Both outcomes are logged with the table and bill number, so one log line ties a
                // confirmation to its bill.
                if (!result.State)
                {
                    ClientLogger.Info($"Confirm 下单失败{message}__{evmetor_tno}_{billno}:{result.Msg}");
                }
                else
                {
                    ClientLogger.Info($"Confirm 下单成功{message}__{evmetor_tno}_{billno}:{is_share_service}");
                }
                // The default message names the service method so that an empty failure can be
                // traced to it.
                if (result.State == false && string.IsNullOrWhiteSpace(result.Msg))
                {
                    result.Msg = "[IOrderServices：Confirm]接口报错";
                }
                // The service's APIResult is returned as is, including any Data it carries.
                return result;
            }
            catch (Exception exp)
            {
                // Any exception from the steps above, including the number conversions, is logged
                // with its Source and returned as the failure message.
                ClientLogger.Info("Confirm 下单失败 " + exp.Message + " " + exp.Source);
                return new APIResult { State = false, Msg = exp.Message };
            }
        }

        /// <summary>
        /// 确认落单,预约点餐
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [HttpPost, HttpGet]
        public APIResult ConfirmPreOrdering(RequestBase<ScanCodeOrderMasterModel> param)
        {
            // No bill number is requested on this path. param.reserveId is used directly as the
            // bill number for the internal-id lookup and for every row.
            ScanCodeOrderMasterModel order = param.Data;
            string sxid = param.sxid;
            string phoneno = param.phoneno;
            string evmetor_tno = param.evmetor_tno;

            // wayno and is_share_service stay empty here, and they appear only in the failure log
            // line.
            string wayno = "";
            if (string.IsNullOrEmpty(order.UID))
            {
                order.UID = System.Guid.NewGuid().ToString();
            }

            var is_share_service = "";
       
            string operId = "";
            APIResult memberResult = null;
            if (!string.IsNullOrEmpty(phoneno))
            {
                memberResult = orderService.GetMemberInfo(sxid, phoneno, "", operId);
            }
            var result = new APIResult();
            var uid = System.Guid.NewGuid().ToString();
            // Same empty-to-null handling as in RequestOfflineData: a missing member becomes a
            // blank MemberInfo.
            var member = Newtonsoft.Json.JsonConvert.DeserializeObject<MemberInfo>((memberResult != null && memberResult.Data != null) ? ((object)memberResult.Data).ToString() : "");
            if (member == null)
            {
                member = new MemberInfo();
            }
            var billNo = param.reserveId;

            // The internal id is looked up for the reserved bill at this table. A failure returns
            // a fixed message, and the service's own text is not used.
            var intIdResult = orderService.GetOrderIntId(billNo, evmetor_tno);
            if (intIdResult == null || !intIdResult.State)
            {
                return new APIResult { State = false, Msg = "获取线下菜品IntId失败" };
            }
            // This method has no try/catch, so a non-numeric id, or any other exception, leaves
            // the action uncaught.
            var intId = Convert.ToInt32(((object)intIdResult.Data).ToString());

            var list = new List<cybr_u_tmp_orderdish>();
            var memos = new List<cybr_u_orderdish_memo>();
            // Converts the order with the reserved bill number, so the rows attach to that bill
            // rather than to a newly opened one.
            OnlineModelConvertOffline(order, evmetor_tno, billNo, intId, list, memos);
            var orderJson = Newtonsoft.Json.JsonConvert.SerializeObject(list);
            var memosJson = Newtonsoft.Json.JsonConvert.SerializeObject(memos);

            // 避免传入员工号为空
            if (string.IsNullOrEmpty(order.empno))
            {
                order.empno = "0000";
            }
            // "0" is always sent as the multi-table flag, regardless of what the order body holds.
            result = orderService.Confirm(param.evmetor_uuid, orderJson, memosJson, order.personnum ?? 1, order.empno, order.UID, order.operId, "0");
            if (!result.State)
            {
                // Failures go to the MobileCofingContext log rather than ClientLogger, and
                // successes are not logged on this path.
                MobileCofingContext.Current.WriteLog($"Confirm 下单失败{is_share_service}_{wayno}_{evmetor_tno}_{billNo}:{result.Msg}", null);
            }
            if (result.State == false && string.IsNullOrWhiteSpace(result.Msg))
            {
                result.Msg = "[IOrderServices：Confirm]接口报错";
            }
            return result;
        }

        /// <summary>
        /// 会员余额支付
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost, HttpGet]
        public APIResult MemberPay(MemberPayRequest request)
        {
            // Every field of the request goes to orderService.MemberPay in the order the service
            // expects. The only local logic is the default failure message below.
            var result = orderService.MemberPay(request.sxid, request.phoneno, request.afterpay,
                request.amount, request.ticketno, request.ticketamt, request.num_buyprice,
                          request.sk, request.intducid, request.intducamt, request.intductype,
                          request.intducnum, request.memberno, request.operId,
                          request.miandanAmount, request.voucherTicketNo, request.voucherTicketAmount, request.Data,
                           request.miandanReason, request.isPrePay);
            // The default is added only when the service failed and left Msg blank. A service
            // message is never overwritten.
            if (result.State == false && string.IsNullOrWhiteSpace(result.Msg))
            {
                result.Msg = "[IOrderServices：MemberPay]接口报错";
            }
            return result;
        }

        /// <summary>
        /// Caches payment data before checkout. It first fills gaps in the nested Data from the
        /// envelope, then forwards everything to the service.
        /// </summary>
        [HttpPost]
        public APIResult CachePayOrder(PayInfo request)
        {
            // A null body gets a fixed failure with a retry hint.
            if (request == null)
            {
                ClientLogger.Info("【###】CachePayOrder接口的参数为空");
                return new APIResult { State = false, Msg = "【CachePayOrder】操作失败，可能原因是您的内部网络不稳定，请重试！" };
            }
            // Logs the request as JSON before it is changed, so the log shows exactly what the
            // client sent.
            ClientLogger.Info($"[CachePayOrder #001] 缓存结算参数：{Newtonsoft.Json.JsonConvert.SerializeObject(request)}");
            if (request.Data != null)
            {
                // An empty table number inside Data is taken from the envelope's tno.
                if (string.IsNullOrEmpty(request.Data.tableno))
                {
                    request.Data.tableno = request.tno;
                }
                // Likewise, an empty tablewayno inside Data is filled from the envelope. PayOrder
                // does not do this step.
                if (string.IsNullOrEmpty(request.Data.tablewayno))
                {
                    request.Data.tablewayno = request.tablewayno;
                }
                if (!string.IsNullOrWhiteSpace(request.Data.payno))
                {
                    // Removes every double-quote character from the pay number. For example, a
                    // payno sent as "\"P01\"" becomes P01.
                    request.Data.payno = request.Data.payno.Replace("\"", "");
                }
            }
            // Data is passed to the service after the adjustments above, together with the ticket,
            // discount and operator fields taken from the envelope.
            var result = orderService.CachePayOrder(request.sxid, request.phoneno, request.afterpay,
                          request.ticketno, request.ticketamt, request.num_buyprice,
                          request.sk, request.intducid, request.intducamt, request.intductype,
                          request.intducnum, request.operId, request.Data);
            if (result.State == false && string.IsNullOrWhiteSpace(result.Msg))
            {
                result.Msg = "[IOrderServices：CachePayOrder]接口报错";
            }
            return result;
        }

        #region 前厅结账
        /// <summary>
        /// 第11.48节  线下结账接口
        /// </summary>
        /// <param name="payRequest"></param>
        /// <returns></returns>
        [HttpPost]
        public APIResult PayOrder(PayInfo payRequest)
        {
            // A null body gets a fixed failure with a retry hint, the same as in CachePayOrder.
            if (payRequest == null)
            {
                ClientLogger.Info("【###】PayOrder接口的参数为空");
                return new APIResult { State = false, Msg = "【PayOrder】操作失败，可能原因是您的内部网络不稳定，请重试！" };
            }
            // The payment request is logged as JSON before any field is adjusted.
            ClientLogger.Info($"[PayOrder #001] 结算参数：{Newtonsoft.Json.JsonConvert.SerializeObject(payRequest)}");
            if (payRequest.Data != null)
            {
                // Only the table number is copied from the envelope into Data here. tablewayno is
                // left as the client sent it.
                if (string.IsNullOrEmpty(payRequest.Data.tableno))
                {
                    payRequest.Data.tableno = payRequest.tno;
                }
                if (!string.IsNullOrWhiteSpace(payRequest.Data.payno))
                {
                    // Quotes are removed from the pay number the same way as in CachePayOrder.
                    payRequest.Data.payno = payRequest.Data.payno.Replace("\"", "");
                }
            }
            // Settlement goes through orderService.PayCallback with the pay code, totals, pay way,
            // free-of-charge amount and voucher fields, plus the adjusted Data.
            var result = orderService.PayCallback(payRequest.sxid, payRequest.phoneno, payRequest.payCode,
                                          payRequest.total_cost, payRequest.mlje, payRequest.pay_way,
                          payRequest.afterpay, payRequest.operId, payRequest.miandanAmount,
                          payRequest.voucherTicketNo, payRequest.voucherTicketAmount, payRequest.otherPayInfo, payRequest.Data,
                          payRequest.miandanReason, payRequest.isPrePay);
            if (result.State == false && string.IsNullOrWhiteSpace(result.Msg))
            {
                result.Msg = "[IOrderServices：PayCallback]接口报错";
            }
            return result;
        }
        #endregion

        #region 退菜/划菜

        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="operId">操作员</param>
        /// <param name="tableNo"></param>
        /// <param name="dishIntId"></param>
        /// <param name="dishNo">菜品编码</param>
        /// <param name="orderQty">订单总数量</param>
        /// <param name="returnQty"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        [HttpGet]
        public APIResult ReturnOrderDish(string uuid, string operId, string tableNo, string dishIntId, string dishNo, decimal orderQty, decimal returnQty, string reason)
        {
            // The order quantity is rounded to an int by Convert.ToInt32, which rounds halves to
            // even, so 2.5 becomes 2 and 3.5 becomes 4. The return quantity stays a decimal.
            int qty = Convert.ToInt32(orderQty);
            // The rounded order quantity and the exact return quantity both go to the service,
            // which applies them to the dish on that table.
            var result = orderService.ReturnDish(uuid, operId, tableNo, dishIntId, dishNo, qty, returnQty, reason);
            if (result.State == false && string.IsNullOrWhiteSpace(result.Msg))
            {
                result.Msg = "[IOrderServices：ReturnDish]接口报错";
            }
            return result;
        }


        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="operId">操作员</param>
        /// <param name="tableNo"></param>
        /// <param name="dishIntId"></param>
        /// <param name="dishNo">菜品编码</param>
        /// <param name="orderQty">订单总数量</param>
        /// <param name="returnQty"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        [HttpGet]
        public APIResult ShareReturnOrderDish(string uuid, string operId, string tableNo,string billNo, string wayNo, string dishIntId, string dishNo, decimal orderQty, decimal returnQty, string reason)
        {

            // Same rounding as ReturnOrderDish. The bill number and wayNo let the service find the
            // dish under a shared bill.
            int qty = Convert.ToInt32(orderQty);
            var result = orderService.ShareReturnOrderDish(uuid, operId, tableNo, billNo,wayNo, dishIntId, dishNo, qty, returnQty, reason);
            if (result.State == false && string.IsNullOrWhiteSpace(result.Msg))
            {
                // Uses the same default text as ReturnOrderDish, so failures from the two actions
                // read the same to the caller.
                result.Msg = "[IOrderServices：ReturnDish]接口报错";
            }
            return result;
        }
        /// <summary>
        /// 赠送
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="tableNo"></param>
        /// <param name="dishIntId"></param>
        /// <param name="dishNo"></param>
        /// <param name="presentFlag"></param>
        /// <param name="operId">操作员</param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult PresentDish(string uuid, string tableNo, string dishIntId, string dishNo, string presentFlag, string memo, string operId)
        {
            // Passed straight through. There is no default failure message on this action or on
            // the other pure pass-through actions.
            return orderService.PresentDish(uuid, tableNo, dishIntId, dishNo, presentFlag, memo, operId);
        }

        /// <summary>
        /// 赠送
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="tableNo"></param> 
        /// <param name="dishIntId"></param>
        /// <param name="dishNo"></param>
        /// <param name="presentFlag"></param>
        /// <param name="operId">操作员</param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult SharePresentDish(string uuid, string tableNo, string billNo, string wayNo, string dishIntId, string dishNo, string presentFlag, string memo, string operId)
        {
            // Shared-bill version of PresentDish. It adds billNo and wayNo and is otherwise passed
            // straight through.
            return orderService.SharePresentDish(uuid, tableNo, billNo, wayNo, dishIntId, dishNo, presentFlag, memo, operId);
        }
        /// <summary>
        /// 划菜
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="tableNo">桌台 桌台与外卖流水中必须有一个是有效的</param>
        /// <param name="dishNo"></param>
        /// <param name="dishIntId"></param>
        /// <param name="operId">操作员</param>
        /// <returns></returns>
        [HttpGet,HttpPost]
        public APIResult DishMakeOut(string uuid, string tableNo, string dishNo, string dishIntId, string operId)
        {
            // Marks a dish by number and internal id on the table. The service's result is
            // returned unchanged.
            return orderService.DishMakeOut(uuid, tableNo, dishNo, dishIntId, operId);

        }

        /// <summary>
        /// 划菜
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="tableNo">桌台 桌台与外卖流水中必须有一个是有效的</param>
        /// <param name="wayNo">外卖流水号 桌台与外卖流水中必须有一个是有效的</param>
        /// <param name="billNo">开单号</param>
        /// <param name="dishNo"></param>
        /// <param name="dishIntId"></param>
        /// <param name="operId">操作员</param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult ShareDishMakeOut(string uuid, string tableNo, string wayNo, string billNo, string dishNo, string dishIntId, string operId)
        {
            // Shared-bill version of DishMakeOut, identifying the bill by table, wayNo and billNo
            // together.
            return orderService.ShareDishMakeOut(uuid, tableNo, wayNo, billNo, dishNo, dishIntId, operId);
        }
        #endregion

        #region 餐饮换菜-独立调单功能

        /// <summary>
        /// 餐饮换菜-独立调单功能
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="originalTableNo">原桌台编号</param>
        /// <param name="newTableNo">新桌台编号</param>
        /// <param name="dishIntId">菜品内码</param>
        /// <param name="dishNo">菜品编号</param>
        /// <param name="num">数量</param>
        /// <param name="operId">操作员</param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult ChangeDish(string uuid, string originalTableNo, string newTableNo, string dishIntId, string dishNo, string num, string operId)
        {
            // Moves a dish quantity from one table to another. num stays a string, and the service
            // is responsible for parsing it.
            return orderService.ChangeDish(uuid, originalTableNo, newTableNo, dishIntId, dishNo, num, operId);
        }

        /// <summary>
        /// 餐饮换菜-独立调单功能
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="originalTableNo">原桌台编号</param>
        /// <param name="newTableNo">新桌台编号</param>
        /// <param name="dishIntId">菜品内码</param>
        /// <param name="dishNo">菜品编号</param>
        /// <param name="num">数量</param>
        /// <param name="operId">操作员</param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult ShareChangeDish(string uuid, string originalTableNo, string originalWayNo, string originalBillNo,
            string newTableNo, string newWayNo, string newBillNo, string dishIntId, string dishNo, string num, string operId)
        {
            // Shared-bill version that identifies both source and destination by table, wayNo and
            // billNo.
            return orderService.ShareChangeDish(uuid, originalTableNo, originalWayNo, originalBillNo, newTableNo,
                newWayNo, newBillNo, dishIntId, dishNo, num, operId);
        }


        /// <summary>
        /// 批量换菜
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public APIResult BatchChangeDish(BatchChangeDishModel model)
        {
            // The whole batch model goes to the service unchanged.
            return orderService.BatchChangeDish(model);
        }
        #endregion

        #region 共用方法

        /// <summary>
        /// Appends one dish row for each kept order detail, plus memo rows for the order memo and
        /// for each dish's behaviors, to lists the caller owns. int_id is passed by value, so the
        /// ids used here never flow back to the caller. Each call starts numbering from the value
        /// it is given.
        /// </summary>
        private static void OnlineModelConvertOffline(ScanCodeOrderMasterModel order, string tableno, string billno, int int_id, List<cybr_u_tmp_orderdish> list, List<cybr_u_orderdish_memo> memos)
        {
            if (order == null)
            {
                ClientLogger.Info("Error:传入Order不能为null");
            }
            // Every dish row from this order carries the order's wayno.
            string wayno = order.wayno;

            // The order-level memo becomes a single memo row added before any dish memo. It has id
            // 0, type "3" and quantity 1, and it is not tied to any dish id.
            if (!string.IsNullOrEmpty(order.memo))
            {
                memos.Add(new cybr_u_orderdish_memo
                {
                    id = 0,
                    billno = billno,
                    tableno = tableno,
                    type = "3",
                    num = 1,
                    int_pm_id = 1,
                    hand = "N",
                    weigh = "N",
                    no = "",
                    print_memo = order.memo,
                    price = 0,
                    qtyflag = "N"
                });

            }

            // Runs through the details in list order. A return inside the lambda skips only the
            // current item, and because the id is taken later, skipped items use up no id.
            order.Details.ForEach(item =>
            {
                // 屏蔽 预约点餐/网上点餐 的单品折扣
                if (item.itemno == "Dis0005")
                {
                    return;
                }
                // Also writes "N" back into the caller's detail item, so the default sticks to the
                // request object.
                if (string.IsNullOrEmpty(item.special))
                {
                    item.special = "N";
                }
                // A missing or zero original price is replaced by the sale price. For example,
                // saleprice 18 with saleprice_org 0 gives price_org 18.
                if (item.saleprice_org == null || item.saleprice_org == 0)
                {
                    item.saleprice_org = item.saleprice;
                }
                // Post-increment gives the first kept dish the incoming int_id, and each later
                // dish the next integer. For example, starting at 5, three dishes get ids 5, 6 and
                // 7. A missing ordernum counts as 1. For set items (suitflag "Y"), amt_change is
                // add_suit × quantity: add_suit 3 and quantity 2 give 6. Other items get 0.
                cybr_u_tmp_orderdish dish = new cybr_u_tmp_orderdish
                {
                    dy_tgq_no = item.dy_tgq_no,
                    mt_tgq_no = item.mt_tgq_no,
                    is_need_repeat_check = order.is_need_repeat_check,
                    original = order.original,
                    confirm_order_type = order.confirm_order_type,
                    lsc_suit_spec = order.lsc_suit_spec,
                    lsc_suit_price = order.lsc_suit_price,
                    id = int_id++,
                    billno = billno,
                    tableno = tableno,
                    wayno = wayno,
                    dishno = item.itemno,
                    dishname = item.item_name,
                    spec = item.item_spec,
                    ordishno = item.ordishno,
                    ordishspec = item.ordishspec,
                    num = (decimal)item.ordernum.GetValueOrDefault(1),
                    price = (decimal)item.saleprice.GetValueOrDefault(),
                    price_org = (decimal)item.saleprice_org.GetValueOrDefault(),
                    amt_change = item.suitflag == "Y" ? (decimal)item.add_suit.GetValueOrDefault() * (decimal)item.ordernum.GetValueOrDefault(1) : 0,
                    change_dish = "",
                    suitflag = string.IsNullOrEmpty(item.suitflag) ? "N" : item.suitflag,
                    suitno = item.suitno,
                    special = item.special,
                    dishflag = "N",
                    operdate = DateTime.Now,
                    hangUp = (item.hangUp),
                    isweighing = string.IsNullOrWhiteSpace(item.isweighing) ? "N" : item.isweighing,
                    weigh = string.IsNullOrWhiteSpace(item.weigh) ? "N" : item.weigh,
                    memo = item.memo,
                    memo_price_add = item.memo_price_add,
                    dish_sd_memo = item.dish_sd_memo,
                    dish_sd_memo_price = item.dish_sd_memo_price,
                    seriesNo = item.seriesNo,
                    typeNo = item.typeNo,
                    discount = item.int_discount,
                    ch_consult = item.ch_consult,
                    reason = item.reason,
                    printProjectId = item.printProjectId,
                    isProduced = item.isProduced,
                    fixedYH = item.fixedYH,
                    eat_way_flag = string.IsNullOrWhiteSpace(item.eat_way_flag) ? "" : item.eat_way_flag,
                    eat_way_main_dishno = string.IsNullOrWhiteSpace(item.eat_way_main_dishno) ? "" : item.eat_way_main_dishno,
                    presentFlag = item.presentFlag,
                };

                // Accumulates the surcharges from all behaviors of this dish, which are added into
                // amt_add at the end.
                decimal dishAmtAdd = 0m;
                // A failure while parsing behaviors is only logged. The dish is still added, with
                // whatever surcharge and memo rows were collected before the failure.
                try
                {
                    // Two formats are accepted: a JSON array, recognized by a leading "[" after
                    // trimming, and otherwise a '|' and '^' delimited string.
                    if (!string.IsNullOrEmpty(item.behaviors))
                    {
                       
                        //判断字符串是否是上线的结构
                        if (item.behaviors.Trim().StartsWith("["))
                        {
                            //上线的菜品做法结构
                            var behavior = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DishBehavior>>(item.behaviors);
                            //菜品的规格
                            string dishspec = "";
                            // Each DishBehavior becomes one memo row linked to this dish through
                            // dish.id.
                            foreach (var t in behavior)
                            {
                                // IndexOf returns the first equal element, so for distinct
                                // behavior objects seq is the behavior's 1-based position in the
                                // array.
                                int seq = behavior.IndexOf(t) + 1;
                                // The memo's quantity follows the dish quantity. For example,
                                // AddPrice 2 on a dish ordered 3 times adds 6 to the surcharge.
                                if (t.QtyFlag == "B")//附加在主菜上的做法
                                {
                                    memos.Add(new cybr_u_orderdish_memo
                                    {
                                        billno = billno,
                                        tableno = tableno,
                                        id = dish.id,
                                        int_pm_id = seq,
                                        type = string.IsNullOrEmpty(t.ch_type) ? "1" : t.ch_type, //type=="1" varchar
                                        no = t.BehaviorNo,//编号               
                                        print_memo = t.BehaviorName,//菜单名
                                        num = (decimal)item.ordernum.GetValueOrDefault(1),
                                        price = (decimal)t.AddPrice.GetValueOrDefault(),
                                        qtyflag = t.QtyFlag,
                                        hand = "N",//手选标记
                                        weigh = "N",//称重标记
                                    });
                                    dishAmtAdd = dishAmtAdd + (decimal)t.AddPrice.GetValueOrDefault() * (decimal)item.ordernum.GetValueOrDefault(1);//做法加价
                                }
                                else if (t.QtyFlag == "K")//买赠
                                {
                                    // The quantity is the dish quantity times Count, and it is
                                    // forced negative whenever the dish quantity is negative. For
                                    // example, ordernum -2 with Count -3 gives 6 before the check
                                    // and -6 after it.
                                    decimal num_memo = (decimal)item.ordernum.GetValueOrDefault(1) * t.Count;
                                    if (item.ordernum.GetValueOrDefault() < 0)
                                    {
                                        num_memo = System.Math.Abs(num_memo) * -1;
                                    }
                                    memos.Add(new cybr_u_orderdish_memo
                                    {
                                        billno = billno,
                                        tableno = tableno,
                                        id = dish.id,
                                        int_pm_id = seq,
                                        type = string.IsNullOrEmpty(t.ch_type) ? "1" : t.ch_type, //type=="1" varchar
                                        no = t.BehaviorNo,//编号               
                                        print_memo = t.BehaviorName,//菜单名
                                        num = num_memo,
                                        price = (decimal)t.AddPrice.GetValueOrDefault(),
                                        qtyflag = t.QtyFlag,
                                        hand = "N",//手选标记
                                        weigh = "N",//称重标记
                                    });
                                    // The surcharge uses the signed quantity, so a negative dish
                                    // quantity gives a negative surcharge.
                                    dishAmtAdd = dishAmtAdd + (decimal)t.AddPrice.GetValueOrDefault() * num_memo;//做法加价
                                }
                                else
                                {
                                    // Any other flag uses Count alone, not scaled by the dish
                                    // quantity. For example, AddPrice 1.5 with Count 2 adds 3
                                    // however many dishes were ordered.
                                    memos.Add(new cybr_u_orderdish_memo
                                    {
                                        billno = billno,
                                        tableno = tableno,
                                        id = dish.id,
                                        int_pm_id = seq,
                                        type = string.IsNullOrEmpty(t.ch_type) ? "1" : t.ch_type, //type=="1" varchar
                                        no = t.BehaviorNo,//编号               
                                        print_memo = t.BehaviorName,//菜单名
                                        num = t.Count,
                                        price = (decimal)t.AddPrice.GetValueOrDefault(),
                                        qtyflag = t.QtyFlag,
                                        hand = "N",//手选标记
                                        weigh = "N",//称重标记
                                    });
                                    dishAmtAdd = dishAmtAdd + (decimal)t.AddPrice.GetValueOrDefault() * t.Count;//做法加价
                                }
                                // Every behavior name is appended with a trailing ";", so
                                // behaviors A and B give "A;B;".
                                dishspec = dishspec + t.BehaviorName + ";";//菜品的规格

                            }

                            // The joined names become the dish's print memo only after the whole
                            // array has been processed.
                            dish.vch_print_memo = dishspec;
                        }
                        else
                        {
                            //本地的菜品做法结构【这里按照改造前的服务端的函数处理，部分需要转化】
                            var tempbehaviors = item.behaviors.Split('|').ToList();
                            string dishspec = "";
                            // Each '|' entry holds, separated by '^', the number, printed name,
                            // integer count, add-on price and quantity flag, in that order.
                            foreach(string tempbehavior in tempbehaviors)
                            {
                                var temp_data = tempbehavior.Split('^');
                                // Entries that do not have exactly five fields are skipped
                                // silently and add nothing to the memo list or the printed names.
                                if (temp_data.Length == 5)
                                {
                                    // IndexOf on strings matches by value, so two identical
                                    // entries both get the seq of the first one.
                                    int seq = tempbehaviors.IndexOf(tempbehavior) + 1;
                                    // A non-integer count throws, and the catch below then drops
                                    // this entry and every later behavior of the dish.
                                    int sed = int.Parse(temp_data[2]);
                                    decimal addprice;
                                    addprice=0;
                                    // TryParse leaves addprice at 0 when the price field does not
                                    // parse, so a bad price adds a free behavior and does not fail
                                    // the dish.
                                    decimal.TryParse(temp_data[3],out addprice);

                                    // In this format type is always "1", whereas the JSON format
                                    // takes ch_type when it is present.
                                    if (temp_data[4] == "B")//附加在主菜上的做法
                                    {
                                        memos.Add(new cybr_u_orderdish_memo
                                        {
                                            billno = billno,
                                            tableno = tableno,
                                            id = dish.id,
                                            int_pm_id = seq,
                                            type = "1", //type=="1" varchar
                                            no = temp_data[0],//编号               
                                            print_memo = temp_data[1],//菜单名
                                            num = (decimal)item.ordernum.GetValueOrDefault(1),
                                            price = (decimal)addprice,
                                            qtyflag = temp_data[4],
                                            hand = "N",//手选标记
                                            weigh = "N",//称重标记
                                        });
                                        // Same rule as the JSON form: the add-on price times the
                                        // dish quantity.
                                        dishAmtAdd = dishAmtAdd + (decimal)addprice * (decimal)item.ordernum.GetValueOrDefault(1);//做法加价
                                        dishspec = dishspec + temp_data[1] + ";";//菜品的规格
                                    }
                                    else if (temp_data[4] == "K")//买赠
                                    {

                                        // The quantity is the dish quantity times the count field,
                                        // with the same forced-negative rule as the JSON branch.
                                        decimal num_memo = (decimal)item.ordernum.GetValueOrDefault(1) * sed;

                                        if (item.ordernum.GetValueOrDefault()<0)
                                        {
                                            num_memo = System.Math.Abs(num_memo) * -1;
                                        }
                                        memos.Add(new cybr_u_orderdish_memo
                                        {
                                            billno = billno,
                                            tableno = tableno,
                                            id = dish.id,
                                            int_pm_id = seq,
                                            type = "1", //type=="1" varchar
                                            no = temp_data[0],//编号               
                                            print_memo = temp_data[1],//菜单名
                                            num = num_memo,
                                            price = addprice,
                                            qtyflag = temp_data[4],
                                            hand = "N",//手选标记
                                            weigh = "N",//称重标记
                                        });
                                        dishAmtAdd = dishAmtAdd + addprice * num_memo;//做法加价

                                        dishspec = dishspec + temp_data[1] + ";";//菜品的规格
                                    }
                                    else
                                    {
                                        // Other flags store the parsed count as the memo quantity,
                                        // unscaled by the dish quantity.
                                        memos.Add(new cybr_u_orderdish_memo
                                        {
                                            billno = billno,
                                            tableno = tableno,
                                            id = dish.id,
                                            int_pm_id = seq,
                                            type = "1", //type=="1" varchar
                                            no = temp_data[0],//编号               
                                            print_memo = temp_data[1],//菜单名
                                            num = sed,
                                            price = addprice,
                                            qtyflag = temp_data[4],
                                            hand = "N",//手选标记
                                            weigh = "N",//称重标记
                                        });
                                        // For example, add-on 2 with count 3 adds 6.
                                        dishAmtAdd = dishAmtAdd + (decimal)addprice * (decimal)sed;//做法加价
                                        dishspec = dishspec + temp_data[1] + ";";//菜品的规格
                                    }
                                }                  
                            }

                            // Only names from well-formed entries reach the print memo.
                            dish.vch_print_memo = dishspec;
                        }
                    }

                }
                catch(Exception exp) {
                    // The raw behavior string is logged with the exception, so the offending input
                    // can be found in the log.
                    ClientLogger.Info("item.behaviors Parse Error：" + item.behaviors,exp);
                }
                // For example, behavior surcharges of 6 plus a set change of 6 give amt_add 12.
                dish.amt_add = dishAmtAdd + dish.amt_change;
                // The dish row is added after its memo rows, so within one dish the memo list is
                // filled before the dish list.
                list.Add(dish);
            });
        }

        /// <summary>
        /// 线上的菜品信息转换为离线的
        /// </summary>
        /// <param name="dishes_json"></param>
        /// <param name="tableno"></param>
        /// <param name="billno"></param>
        /// <param name="int_id"></param>
        /// <param name="list"></param>
        /// <param name="memos"></param>
        private static void OnlineDishConvertOffline(string dishes_json, string tableno, string billno, int int_id, List<cybr_u_tmp_orderdish> list, List<cybr_u_orderdish_memo> memos)
        {
        
            // Does the same per-dish conversion as OnlineModelConvertOffline, but starts from a
            // JSON array of details instead of an order object. A blank input is logged and leaves
            // both lists untouched.
            if (string.IsNullOrWhiteSpace(dishes_json))
            {
                ClientLogger.Info("OnlineDishConvertOffline :dishes_json 为空 不能转化");    
                return;
            }
            // Ids start at 1 when the caller passes zero or less. This is what happens when the
            // voucher actions had no bill or table to look up.
            if (int_id <= 0)
            {
                int_id = 1;
            }

            // There is no order to copy a way number from, so every row gets an empty wayno.
            string wayno = "";
            // A null or empty array adds nothing, and malformed JSON throws to the calling action.
            var detailList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ScanCodeOrderDetailModel>>(dishes_json);
            if (detailList != null && detailList.Count > 0)
            {
                detailList.ForEach(item =>
                {
                    // 屏蔽 预约点餐/网上点餐 的单品折扣
                    if (item.itemno == "Dis0005")
                    {
                        return;
                    }
                    if (string.IsNullOrEmpty(item.special))
                    {
                        item.special = "N";
                    }
                    if (item.saleprice_org == null || item.saleprice_org == 0)
                    {
                        item.saleprice_org = item.saleprice;
                    }
                    // The order-level fields that OnlineModelConvertOffline copies from the order
                    // are fixed here: "0" for repeat check, "1" for original, and empty or zero
                    // for the rest. All per-dish fields are mapped the same way.
                    cybr_u_tmp_orderdish dish = new cybr_u_tmp_orderdish
                    {
                       
                        dy_tgq_no = item.dy_tgq_no,
                        mt_tgq_no = item.mt_tgq_no,
                        is_need_repeat_check ="0",
                       original ="1",
                       confirm_order_type ="",
                       lsc_suit_spec ="",
                       lsc_suit_price = 0,
                         
                        id = int_id++,
                        billno = billno,
                        tableno = tableno,
                        wayno = wayno,
                        dishno = item.itemno,
                        dishname = item.item_name,
                        spec = item.item_spec,
                        ordishno = item.ordishno,
                        ordishspec = item.ordishspec,
                        num = (decimal)item.ordernum.GetValueOrDefault(1),
                        price = (decimal)item.saleprice.GetValueOrDefault(),
                        price_org = (decimal)item.saleprice_org.GetValueOrDefault(),
                        amt_change = item.suitflag == "Y" ? (decimal)item.add_suit.GetValueOrDefault() * (decimal)item.ordernum.GetValueOrDefault(1) : 0,
                        change_dish = "",
                        suitflag = string.IsNullOrEmpty(item.suitflag) ? "N" : item.suitflag,
                        suitno = item.suitno,
                        special = item.special,
                        dishflag = "N",
                        operdate = DateTime.Now,
                        hangUp = (item.hangUp),
                        isweighing = string.IsNullOrWhiteSpace(item.isweighing) ? "N" : item.isweighing,
                        weigh = string.IsNullOrWhiteSpace(item.weigh) ? "N" : item.weigh,
                        memo = item.memo,
                        memo_price_add = item.memo_price_add,
                        dish_sd_memo = item.dish_sd_memo,
                        dish_sd_memo_price = item.dish_sd_memo_price,
                        seriesNo = item.seriesNo,
                        typeNo = item.typeNo,
                        discount = item.int_discount,
                        ch_consult = item.ch_consult,
                        reason = item.reason,
                        printProjectId = item.printProjectId,
                        isProduced = item.isProduced,
                        fixedYH = item.fixedYH,
                        eat_way_flag = string.IsNullOrWhiteSpace(item.eat_way_flag) ? "" : item.eat_way_flag,
                        eat_way_main_dishno = string.IsNullOrWhiteSpace(item.eat_way_main_dishno) ? "" : item.eat_way_main_dishno,
                        presentFlag = item.presentFlag,
                    };

                    // From here to the end of the loop, the behavior handling matches
                    // OnlineModelConvertOffline line for line, so changing one converter's rules
                    // without the other makes their rows differ.
                    decimal dishAmtAdd = 0m;
                    try
                    {
                        if (!string.IsNullOrEmpty(item.behaviors))
                        {
                            //判断字符串是否是上线的结构
                            if (item.behaviors.Trim().StartsWith("["))
                            {
                                //上线的菜品做法结构
                                var behavior = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DishBehavior>>(item.behaviors);
                                //菜品的规格
                                string dishspec = "";
                                foreach (var t in behavior)
                                {
                                    int seq = behavior.IndexOf(t) + 1;
                                    if (t.QtyFlag == "B")//附加在主菜上的做法
                                    {
                                        memos.Add(new cybr_u_orderdish_memo
                                        {
                                            billno = billno,
                                            tableno = tableno,
                                            id = dish.id,
                                            int_pm_id = seq,
                                            type = string.IsNullOrEmpty(t.ch_type) ? "1" : t.ch_type, //type=="1" varchar
                                            no = t.BehaviorNo,//编号               
                                            print_memo = t.BehaviorName,//菜单名
                                            num = (decimal)item.ordernum.GetValueOrDefault(1),
                                            price = (decimal)t.AddPrice.GetValueOrDefault(),
                                            qtyflag = t.QtyFlag,
                                            hand = "N",//手选标记
                                            weigh = "N",//称重标记
                                        });
                                        dishAmtAdd = dishAmtAdd + (decimal)t.AddPrice.GetValueOrDefault() * (decimal)item.ordernum.GetValueOrDefault(1);//做法加价
                                    }
                                    else if (t.QtyFlag == "K")//买赠
                                    {
                                        decimal num_memo = (decimal)item.ordernum.GetValueOrDefault(1) * t.Count;
                                        if (item.ordernum.GetValueOrDefault() < 0)
                                        {
                                            num_memo = System.Math.Abs(num_memo) * -1;
                                        }
                                        memos.Add(new cybr_u_orderdish_memo
                                        {
                                            billno = billno,
                                            tableno = tableno,
                                            id = dish.id,
                                            int_pm_id = seq,
                                            type = string.IsNullOrEmpty(t.ch_type) ? "1" : t.ch_type, //type=="1" varchar
                                            no = t.BehaviorNo,//编号               
                                            print_memo = t.BehaviorName,//菜单名
                                            num = num_memo,
                                            price = (decimal)t.AddPrice.GetValueOrDefault(),
                                            qtyflag = t.QtyFlag,
                                            hand = "N",//手选标记
                                            weigh = "N",//称重标记
                                        });
                                        dishAmtAdd = dishAmtAdd + (decimal)t.AddPrice.GetValueOrDefault() * num_memo;//做法加价
                                    }
                                    else
                                    {
                                        memos.Add(new cybr_u_orderdish_memo
                                        {
                                            billno = billno,
                                            tableno = tableno,
                                            id = dish.id,
                                            int_pm_id = seq,
                                            type = string.IsNullOrEmpty(t.ch_type) ? "1" : t.ch_type, //type=="1" varchar
                                            no = t.BehaviorNo,//编号               
                                            print_memo = t.BehaviorName,//菜单名
                                            num = t.Count,
                                            price = (decimal)t.AddPrice.GetValueOrDefault(),
                                            qtyflag = t.QtyFlag,
                                            hand = "N",//手选标记
                                            weigh = "N",//称重标记
                                        });
                                        dishAmtAdd = dishAmtAdd + (decimal)t.AddPrice.GetValueOrDefault() * t.Count;//做法加价
                                    }
                                    dishspec = dishspec + t.BehaviorName + ";";//菜品的规格

                                }

                                dish.vch_print_memo = dishspec;
                            }
                            else
                            {
                                //本地的菜品做法结构【这里按照改造前的服务端的函数处理，部分需要转化】
                                var tempbehaviors = item.behaviors.Split('|').ToList();
                                // Local-format entries are parsed with the same five-field rule,
                                // and malformed entries are skipped in the same way.
                                string dishspec = "";
                                foreach (string tempbehavior in tempbehaviors)
                                {
                                    var temp_data = tempbehavior.Split('^');
                                    if (temp_data.Length == 5)
                                    {
                                        int seq = tempbehaviors.IndexOf(tempbehavior) + 1;
                                        int sed = int.Parse(temp_data[2]);
                                        decimal addprice ;
                                        addprice = 0;
                                        decimal.TryParse(temp_data[3], out addprice);

                                        if (temp_data[4] == "B")//附加在主菜上的做法
                                        {
                                            memos.Add(new cybr_u_orderdish_memo
                                            {
                                                billno = billno,
                                                tableno = tableno,
                                                id = dish.id,
                                                int_pm_id = seq,
                                                type = "1", //type=="1" varchar
                                                no = temp_data[0],//编号               
                                                print_memo = temp_data[1],//菜单名
                                                num = (decimal)item.ordernum.GetValueOrDefault(1),
                                                price = (decimal)addprice,
                                                qtyflag = temp_data[4],
                                                hand = "N",//手选标记
                                                weigh = "N",//称重标记
                                            });
                                            dishAmtAdd = dishAmtAdd + (decimal)addprice * (decimal)item.ordernum.GetValueOrDefault(1);//做法加价
                                            dishspec = dishspec + temp_data[1] + ";";//菜品的规格
                                        }
                                        else if (temp_data[4] == "K")//买赠
                                        {

                                            decimal num_memo = (decimal)item.ordernum.GetValueOrDefault(1) * sed;

                                            if (item.ordernum.GetValueOrDefault() <0)
                                            {
                                                num_memo = System.Math.Abs(num_memo) * -1;
                                            }

                                            memos.Add(new cybr_u_orderdish_memo
                                            {
                                                billno = billno,
                                                tableno = tableno,
                                                id = dish.id,
                                                int_pm_id = seq,
                                                type = "1", //type=="1" varchar
                                                no = temp_data[0],//编号               
                                                print_memo = temp_data[1],//菜单名
                                                num = num_memo,
                                                price = addprice,
                                                qtyflag = temp_data[4],
                                                hand = "N",//手选标记
                                                weigh = "N",//称重标记
                                            });
                                            dishAmtAdd = dishAmtAdd + addprice * num_memo;//做法加价

                                            dishspec = dishspec + temp_data[1] + ";";//菜品的规格
                                        }
                                        else
                                        {
                                            memos.Add(new cybr_u_orderdish_memo
                                            {
                                                billno = billno,
                                                tableno = tableno,
                                                id = dish.id,
                                                int_pm_id = seq,
                                                type = "1", //type=="1" varchar
                                                no = temp_data[0],//编号               
                                                print_memo = temp_data[1],//菜单名
                                                num = sed,
                                                price = addprice,
                                                qtyflag = temp_data[4],
                                                hand = "N",//手选标记
                                                weigh = "N",//称重标记
                                            });
                                            dishAmtAdd = dishAmtAdd + (decimal)addprice * (decimal)sed;//做法加价
                                            dishspec = dishspec + temp_data[1] + ";";//菜品的规格
                                        }
                                    }
                                }

                                dish.vch_print_memo = dishspec;
                            }
                        }

                    }
                    catch (Exception exp)
                    {
                        ClientLogger.Info("item.behaviors Parse Error：" + item.behaviors,exp);
                    }
                    // amt_add combines the behavior surcharges with the set change, exactly as in
                    // the other converter.
                    dish.amt_add = dishAmtAdd + dish.amt_change;
                    list.Add(dish);
                });
            }

          
        }
        #endregion

        [HttpGet, HttpPost]
        public APIResult GetSaleInformation(string billno, string tableno, string cardno)
        {
            // Forwards the bill, table and card number, and adds the usual default message on a
            // blank failure.
            var result = orderService.GetSaleInformation(billno, tableno, cardno);
            if (result.State == false && string.IsNullOrWhiteSpace(result.Msg))
            {
                result.Msg = "[IOrderServices：GetSaleInformation]接口报错";
            }
            return result;
        }

        /// <summary>
        /// 结账方式(统一下单支付接口joinpay、MasterN结账、分时券结账)
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult GetSaleInformation_UseTicket(RequestBase<QueryPayInfoModel> param)
        {
            // Starts from an empty result so the catch has an object to mark as failed.
            var result = new APIResult();
            try
            {
                // The whole request envelope is passed on, and any exception from the service
                // becomes a failure carrying the exception message.
                result = orderService.GetSaleInformation_UseTicket(param);
                if (result.State == false && string.IsNullOrWhiteSpace(result.Msg))
                {
                    result.Msg = "[IOrderServices：GetSaleInformation_UseTicket]接口报错";
                }
            }
            catch (Exception e)
            {
                ClientLogger.Info("GetSaleInformation_UseTicket", e);
                result.State = false;
                result.Msg = e.Message;
            }
            return result;
        }

        /// <summary>
        /// 重打结账清单
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="tableno"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult PreCheckOutPrint(string billno, string tableno, string operId)
        {
            // Passed straight through, with no default failure message.
            return orderService.PreCheckOutPrint(billno, tableno, operId);
        }

        /// <summary>
        /// 重打结账清单
        /// </summary>
        /// <param name="payno"></param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult RePrintCheckoutOrder(string payno)
        {
            // Reprints by pay number alone, with no table or bill context.
            return orderService.RePrintCheckoutOrder(payno);
        }

        /// <summary>
        /// 重打账单
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="tableno"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        [HttpGet]
        public APIResult RePrintZD(string billno, string tableno, string operId)
        {
            return orderService.RePrintZD(billno, tableno, operId);
        }

        /// <summary>
        /// 反写结账
        /// </summary>
        /// <param name="payno"></param>
        /// <param name="refundType">反写结算类型【1：反写结算（整笔单反写）2：部分退款】</param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult RefundOrder(string payno, string refundType)
        {
            // refundType goes through as the caller sent it. No value is checked here.
            return orderService.RefundOrder(payno, refundType);
        }

        /// <summary>
        /// 反写结账（pad）
        /// </summary>
        /// <param name="dishList"></param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult PartRefundOrder(List<PartRefundDishModel> dishList)
        {
            // The whole dish list is forwarded unchanged.
            return orderService.PartRefundOrder(dishList);
        }

        /// <summary>
        /// 离开结账界面，清台
        /// </summary>
        /// <param name="tableno"></param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult CheckoutClearTable(string tableno)
        {
            // Forwards the table number, and the service's result is returned as is.
            return orderService.CheckoutClearTable(tableno);
        }

        /// <summary>
        /// 获取二维码URL
        /// </summary>
        /// <param name="tableno"></param>
        /// <param name="tablename"></param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult GetPayQrCode(string tableno,string tablename)
        {
            // Starts as failed, so every early exit below that does not set State explicitly still
            // reports failure.
            var result = new APIResult();
            result.State = false;
            try
            {
                // If the table fails the service's pay check, that check's own result is returned
                // to the caller.
                var checkinfo = orderService.GetPadQrCodePayCheck(tableno);
                if (!checkinfo.State)
                {
                    return checkinfo;
                }
                // Reads two string properties by reflection from whatever object Data holds. A
                // missing property or a non-string value throws, and the catch turns it into a
                // failure message.
                string wct_shopid = (string)checkinfo.Data.GetType().GetProperty("wct_shopid").GetValue(checkinfo.Data, null);
                string branchno = (string)checkinfo.Data.GetType().GetProperty("branchno").GetValue(checkinfo.Data, null);
                

                // A blank product code skips URL building and returns the message about failing to
                // identify it.
                var productCode = Util.GlobalSettings.GetProductCode();//产品编码
                if (!string.IsNullOrWhiteSpace(productCode))
                {
                    string Url = "";
                    // The product code is compared case-insensitively, using the current culture,
                    // against the one code checked here. That branch sends tablename as both tno
                    // and tname. Every other code sends tableno as tno.
                    if (productCode.Equals("issmsj3", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The whole query string is URL-encoded, so it travels as the value of a
                        // single param argument.
                        string param = HttpUtility.UrlEncode(string.Format("mno={0}&sno={1}&tno={2}&tname={3}&ispay=1", wct_shopid, branchno, tablename, tablename));
                        // The client ID's leading characters choose between the two hosts for this
                        // product.
                        if (Util.GlobalSettings.GetClientID().StartsWith("32"))
                        {
                            Url = string.Format("http://cy.example/user/wx/AuthrizeUser?product=WCTYDCPRO&&param={0}", param);
                        }
                        else
                        {
                            Url = string.Format("http://user.example/wx/AuthrizeUser?product=WCTYDCPRO&&param={0}", param);
                        }
                    }
                    else
                    {
                        string param = HttpUtility.UrlEncode(string.Format("mno={0}&sno={1}&tno={2}&tname={3}&ispay=1", wct_shopid, branchno, tableno, tablename));
                        // For other product codes, the test flag in ClientContext chooses the
                        // host.
                        if (ClientContext.IsTest)
                        {
                            Url = string.Format("http://cy.example/user/wx/AuthrizeUser?product=WCTDC&&param={0}", param);
                        }
                        else
                        {
                            Url = string.Format("https://user.example//wx/AuthrizeUser?product=WCT3DC&&param={0}", param);
                        }
                    }
                    if (string.IsNullOrWhiteSpace(Url))
                    {
                        result.State = false;
                        result.Msg = $"产品：【{productCode}】暂不支持结账功能！";
                        return result;
                    }
                    // The chosen URL is logged and then returned as Data with State=true.
                    ClientLogger.Info($"【pad】GetPayQrCode: 二维码url{Url}");
                    result.State = true;
                    result.Data = Url;
                    return result;
                }
                result.State = false;
                result.Msg = "识别产品编码失败，请重启门店后重试！";
                return result;
            }
            catch(Exception exp)
            {
                result.State = false;
                // Failures from reflection, the pay check or settings lookup come back as the
                // exception message.
                result.Msg =exp.Message;
                return result;
            }
            
        }

        /// <summary>
        /// 修改菜品折扣
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="opertype">状态【1：按折扣，2：按价格】</param>
        /// <param name="operValue"></param>
        /// <param name="isSave"></param>
        /// <param name="tableNo"></param>
        /// <param name="dishIntId"></param>
        /// <param name="DishNoAndSpec"></param>
        /// <param name="reason"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult FixDishDiscount(string uuid, string operType, decimal operValue, string isSave, string tableNo, string dishIntId, string DishNoAndSpec, string reason, string operId)
        {
            // Passed straight through. operType and operValue are interpreted by the service.
            return orderService.FixDishDiscount(uuid, operType, operValue, isSave, tableNo, dishIntId, DishNoAndSpec, reason, operId);
        }
        /// <summary>
        /// 修改菜品折扣
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="opertype">状态【1：按折扣，2：按价格】</param>
        /// <param name="operValue"></param>
        /// <param name="isSave"></param>
        /// <param name="tableNo"></param>
        /// <param name="dishIntId"></param>
        /// <param name="DishNoAndSpec"></param>
        /// <param name="reason"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult ShareFixDishDiscount(string uuid, string operType, decimal operValue, string isSave, string tableNo,
            string wayNo, string billNo,
            string dishIntId, string DishNoAndSpec, string reason, string operId)
        {
            // Shared-bill version that adds wayNo and billNo, with no other changes.
            return orderService.ShareFixDishDiscount(uuid, operType, operValue, isSave, tableNo,
                wayNo, billNo,
                dishIntId, DishNoAndSpec, reason, operId);
        }

        [HttpGet, HttpPost]
        public APIResult GetJalvinoPayHistoryOrder(string uuid)
        {
            // Forwards the uuid, and the service's result is returned unchanged.
            return orderService.GetJalvinoPayHistoryOrder(uuid);
        }

        [HttpGet, HttpPost]
        public APIResult GetUnionPayHistoryOrder(string uuid)
        {
            // Forwards the uuid to the other history query in the same way.
            return orderService.GetUnionPayHistoryOrder(uuid);
        }

        [HttpGet, HttpPost]
        public APIResult UploadOfflineOrders(List<OfflineOrderModel> orderList)
        {
            // A null list gets a fixed failure. A null entry inside the list is not checked.
            if (orderList == null)
            {
                ClientLogger.Info("【###】UploadOfflineOrders接口的参数为空");
                return new APIResult { State = false, Msg = "【UploadOfflineOrders】操作失败，可能原因是您的内部网络不稳定，请重试！" };
            }

            // Each order is converted with the same starting id, table and empty bill number, so
            // the dish ids restart at 1 for every order in the batch.
            int billIntId = 1;  //流水内码从1开始
            string tableNo = "Q000";  //台号固定为快餐台Q000
            string billNo = "";  //单号固定为空

            var convertOrderList = new List<ConvertOfflineOrderModel>();
            foreach (var model in orderList)
            {
                var dishList = new List<cybr_u_tmp_orderdish>();
                var memos = new List<cybr_u_orderdish_memo>();
                // Each order gets fresh dish and memo lists, so rows never mix between orders.
                OnlineModelConvertOffline(model.order_info.Data, tableNo, billNo, billIntId, dishList, memos);
                // The converted rows travel with the order's branch and payment fields in one
                // model for each order.
                convertOrderList.Add(new ConvertOfflineOrderModel
                {
                    branch_no = model.branch_no,
                    branch_name = model.branch_name,
                    pay_time = model.pay_time,
                    pay_info = model.pay_info,
                    dish_list = dishList,
                    dishmemo_list = memos
                });
            }

            // The whole converted batch goes to the service in one call.
            return orderService.UploadOfflineOrders(convertOrderList);
        }
        #region 提供给外部使用的服务
        /// <summary>
        /// 查询天厨代金券信息
        /// </summary>
        /// <param name="ticketBarcode"></param>
        /// <returns></returns>
        [HttpGet, HttpPost]
        public APIResult QueryTcDishTicket(string ticketBarcode)
        {
            // Looks up the ticket by barcode, with no local handling.
            return orderService.QueryTcDishTicket(ticketBarcode);
        }
        [HttpPost]
        public APIResult TcDishTicketPay(List<TCTicketModel> dataList)
        {
            // The ticket list is forwarded unchanged.
            return orderService.TcDishTicketPay(dataList);
        }
        /// <summary>
        /// 抖音支付
        /// </summary>
        [HttpPost]
        public APIResult TiktokGroupTicketPay(string ticket_code, string table_no, string billno)
        {
            // Forwards the ticket code, table and bill number as given.
            return orderService.TiktokGroupTicketPay(ticket_code, table_no, billno);
        }
        [HttpPost]
        public APIResult TiktokGroupTicketPayForMultDishes([FromBody]TiktokGroupMultParamModel paramModel)
        {
            // Rewrites the incoming dish JSON into offline rows before paying, so the service
            // receives rows numbered against the current bill.
            List<cybr_u_tmp_orderdish> list = new List<cybr_u_tmp_orderdish>();
            List<cybr_u_orderdish_memo> memos = new List<cybr_u_orderdish_memo>();
            // 获取线下菜品IntId
            int int_id = 0;
            // The internal id is looked up only when both the bill and table numbers are
            // non-blank. Otherwise int_id stays 0 and the converter starts numbering at 1.
            if (!string.IsNullOrWhiteSpace(paramModel.billno) && !string.IsNullOrWhiteSpace(paramModel.table_no))
            {
                var intIdResult = orderService.GetOrderIntId(paramModel.billno, paramModel.table_no);
                if (intIdResult == null || !intIdResult.State)
                {
                    return new APIResult { State = false, Msg = "获取线下菜品IntId失败" };
                }
                // A non-numeric id throws, and this action has no catch.
                int_id = Convert.ToInt32(((object)intIdResult.Data).ToString());
                ClientLogger.Info($"Confirm intId {int_id}");
            }
            // The client's dish JSON is converted with the bill and table from the same model.
            OnlineDishConvertOffline(paramModel.dishes_json, paramModel.table_no, paramModel.billno, int_id, list, memos);
            // Both JSON fields on the incoming model are overwritten, so the service sees
            // converted rows, not the client's original details.
            paramModel.dishes_json = Newtonsoft.Json.JsonConvert.SerializeObject(list);
            paramModel.dishes_memo_json = Newtonsoft.Json.JsonConvert.SerializeObject(memos);

            return orderService.TiktokGroupTicketPayForMultDishes(paramModel);
        }
        [HttpGet]
        public APIResult QueryTiktokVouchers(string ticket_code)
        {
            // Forwards the ticket code for a voucher query, with no local handling.
            return orderService.QueryTiktokVouchers(ticket_code);
        }
        /// <summary>
        /// 抖音核销卡券.
        /// </summary>
        /// <param name="paramModel"></param>
        /// <returns></returns>
        [HttpPost]
        public APIResult TiktokVouchersVerify(TiktokVoucherParamModel paramModel)
        {
            // The verify model is forwarded as received.
            return orderService.TiktokVouchersVerify(paramModel);
        }

        #region 美团代金券支付

        /// <summary>
        /// 核销美团代金券，多菜品
        /// </summary>
        /// <param name="paramModel"></param>
        /// <returns></returns>
        [HttpPost]
        public APIResult MeituanGroupTicketPayForMultDishes([FromBody]MTGroupMultParamModel paramModel)
        {
            // Follows the same steps as the other multi-dish voucher action: optional internal-id
            // lookup, conversion, then overwriting the model's two JSON fields.
            List<cybr_u_tmp_orderdish> list = new List<cybr_u_tmp_orderdish>();
            List<cybr_u_orderdish_memo> memos = new List<cybr_u_orderdish_memo>();
            // 获取线下菜品IntId

            int int_id = 0;
            // Without both a bill number and a table number, no lookup happens and the dish ids
            // start at 1.
            if (!string.IsNullOrWhiteSpace(paramModel.billno) && !string.IsNullOrWhiteSpace(paramModel.table_no))
            {
                var intIdResult = orderService.GetOrderIntId(paramModel.billno, paramModel.table_no);
                if (intIdResult == null || !intIdResult.State)
                {
                    return new APIResult { State = false, Msg = "获取线下菜品IntId失败" };
                }
                int_id = Convert.ToInt32(((object)intIdResult.Data).ToString());
                ClientLogger.Info($"Confirm intId {int_id}");
            }
            OnlineDishConvertOffline(paramModel.dishes_json, paramModel.table_no, paramModel.billno, int_id, list, memos);
            paramModel.dishes_json = Newtonsoft.Json.JsonConvert.SerializeObject(list);
            paramModel.dishes_memo_json = Newtonsoft.Json.JsonConvert.SerializeObject(memos);
            // The model, now carrying the converted JSON, goes to the matching voucher service
            // method.
            return orderService.MeituanGroupTicketPayForMultDishes(paramModel);
        }

        /// <summary>
        /// 查询美团券信息
        /// </summary>
        /// <param name="coupon_code"></param>
        /// <param name="coupon_type"></param>
        /// <returns></returns>
        [HttpGet]
        public APIResult QueryMeiTuanVoucherInfo(string coupon_code, string coupon_type)
        {
            // Forwards the coupon code and type as given.
            return orderService.QueryMeiTuanVoucherInfo(coupon_code, coupon_type);
        }

        /// <summary>
        /// 核销美团代金券，单菜品
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public APIResult MeituanGroupTicketPay(string ticket_code, string table_no, string billno, string dish_no, string dish_spec)
        {
            // The single-dish form identifies the dish by number and spec, and no conversion
            // happens.
            return orderService.MeituanGroupTicketPay(ticket_code, table_no, billno, dish_no, dish_spec);
        }

        #endregion

        /// <summary>
        /// 获取短信验证码
        /// </summary>
        /// <param name="member_no">会员卡号</param>
        /// <param name="hand_tel">手机号</param>
        /// <param name="oper_id">操作员</param>
        /// <returns></returns>
        [HttpGet]
        public APIResult GetSmsVerificationCode(string member_no, string hand_tel, string oper_id)
        {
           // Forwards the member number, phone and operator. The service's result is returned
           // unchanged.
           return orderService.GetSmsVerificationCode(member_no, hand_tel, oper_id);
        }

        /// <summary>
        /// 保存餐饮反馈信息
        /// </summary>
        /// <param name="paramModel"></param>
        /// <returns></returns>
        [HttpPost]
        public APIResult SaveFeedbackInfo([FromBody]DiningFeedbackInfo paramModel)
        {
            // The feedback body is forwarded as received.
            return orderService.SaveFeedbackInfo(paramModel);
        }

        /// <summary>
        /// 查询设备授权信息
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        [HttpGet]
        public APIResult CheckDeviceAuthorizationInfo(string uuid)
        {
            // Forwards the device uuid. The service's result is returned unchanged.
            return orderService.CheckDeviceAuthorizationInfo(uuid);
        }
        #endregion
    }
}
