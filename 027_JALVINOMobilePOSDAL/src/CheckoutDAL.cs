/*
 * Settles mobile POS bills, cancels failed settlements and checks member point payments against
 * SQL Server. Check takes the BaseDAL lock and rejects bills already in cyhq_u_master or with no
 * orders. It then reads the temporary dish rows for the bill and table and turns the request and
 * those rows into OrderMasterModel and CheckoutMasterModel through a JSON round trip. The private
 * checkout method fills in member, dish, voucher and pay-mode data and hands both models to
 * OrderMasterDAL.SaveOrderAndCheckout. Cancel takes the same lock and deletes the bill's temporary
 * rows in one transaction, and MemberPointPayCheck works out how much of an amount a member's
 * points can cover.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JALVINO.Tool.DB;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Model.ServiceModel;
using JALVINO.MobilePOS.ServiceModel;
using EVMETOR.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    /// 结算相关数据源
    /// </summary>
    public class CheckoutDAL : BaseDAL
    {
        /// <summary>
        /// Every direct query in this class goes through this one helper instance.
        /// </summary>
        private SqlHelper _helper;

        /// <summary>
        /// 构造实例
        /// </summary>
        /// <returns></returns>
        public CheckoutDAL()
            : base()
        {
            if (this._helper == null)
            {
                // The helper is built from MobilePosConfig.Current.ConnectionString, so
                // configuration must be loaded before a CheckoutDAL is constructed.
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }


        /// <summary>
        /// 结算
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Check<T>(T request) where T : Request<SettleAccountCheck>
        {
            // This response object is used only to build the string that Check returns, through
            // ToFailed or ToSuccess.
            var response = new Response<DefaultRequest>();

            #region 获取分布式锁

            //同时只允许处理一个请求
            if (!this.GetLock())
            {
                // This return comes before the try block, so the finally block does not run and no
                // release happens for a lock that was never taken.
                return response.ToFailed(BaseDAL._systemBusyMsg);
            }

            // Every return after the lock is taken sits inside this try, so the finally block
            // releases the lock on each path.
            try
            {
                #region 验证单号是否已经结算，注意单号有可能结过账了

                // A row in cyhq_u_master for this bill number means the bill has already been
                // settled. A null bill number is sent as an empty string.
                string sql = "select 1 from cyhq_u_master where ch_billno = @billNo";
                var hasAccounted = this._helper.ExcuteForSingle(sql, new SqlParameter[]
                {
                    new SqlParameter("@billNo", request.Data.master.ch_billno ?? string.Empty)
                });
                // Only a DBNull.Value result counts as "no row". Any other value, including null,
                // takes the already-settled branch.
                if (hasAccounted != DBNull.Value)
                {
                    return response.ToFailed("此单已结算！");
                }

                // An empty orders list stops the settlement here. A null list would throw and be
                // reported through the catch block.
                if (request.Data.orders.Count == 0)
                {
                    return response.ToFailed("此单还未点菜！");
                }

                #endregion 验证单号是否已经结算，注意单号有可能结过账了

                // The dish lines come from the database's temporary order rows for this bill and
                // table, and each line is stamped with the request's operator ID.
                var lstOrderDishs = this.GetOrderDishsByBillNoAndTableNo(request.Data.master.ch_billno, request.Data.master.ch_tableno, request.Data.orders, request.Data.master.vch_operID);

                OrderMasterModel orderMaster;
                CheckoutMasterModel checkoutMaster;
                // ToModels also writes the operation time and computer name back into
                // request.Data.master before it builds the models.
                ToModels(request, lstOrderDishs, out orderMaster, out checkoutMaster);

                var sqlTable =
                    "select int_person  from cyhq_u_table where ch_billno=@billNo and ch_tableno=@tableNo and ch_branchno = @branchNo";
                var tablePreson = this._helper.ExcuteForSingle(sqlTable, new SqlParameter[]
                {
                    new SqlParameter("@billNo", request.Data.master.ch_billno ?? string.Empty),
                    new SqlParameter("@tableNo", request.Data.master.ch_tableno ?? string.Empty),
                    new SqlParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo ?? string.Empty)
                });
                var tablesPerson = 0;
                if (tablePreson != null && !string.IsNullOrEmpty(tablePreson.ToString()))
                {
                    tablesPerson = Convert.ToInt32(tablePreson);
                }

                string msg = string.Empty;
                // Passes fixed values for the print flag, the hold-table number and the guest
                // count. msg receives any error text produced while saving.
                var checkResult = this.checkout(orderMaster, checkoutMaster, "N", "Q000", 1,
                                                request.Data.master.vch_operID, ref msg);

                if (checkResult)
                {
                    return response.ToSuccess("结算成功！");
                }
                else
                {
                    // The failure text is the settlement-failed message followed by whatever the
                    // save put into msg.
                    return response.ToFailed("结算失败！" + msg);
                }
            }
            catch (Exception ex)
            {
                this.ReleaseLock();
                // The full exception text, including the stack trace, goes back to the caller in
                // the response message.
                return response.ToFailed("结算异常： " + ex.ToString());
            }
            finally
            {
                // Runs after every return inside the try block, so the lock is released whether
                // settlement succeeds, fails or throws.
                this.ReleaseLock();
            }

            #endregion  获取分布式锁
        }



        /// <summary>
        /// 结算请求及点菜明细转为订单主表、结算主表实体
        /// </summary>
        public static void ToModels(Request<SettleAccountCheck> request, List<object> lstOrderDishs, out OrderMasterModel orderMaster, out CheckoutMasterModel checkout)
        {
            // The time is stored as a formatted string. DtOperdate and DtDate below are both
            // derived from this string, and the caller's request object is changed as well.
            request.Data.master.dt_operdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // This value is later overwritten by the checkout method before saving.
            request.Data.master.vch_computer = "MobilePOS";

            var details = new List<object>();
            // With no payment lines, one placeholder detail is added: pay mode "00", zero rate and
            // amounts, and FlowID 1. The checkout therefore still carries one detail. A null
            // payDetails list would throw here.
            if (request.Data.payDetails.Count == 0)
            {
                details.Add(new
                {
                    PayModeNo = "00",
                    OperID = request.Data.master.vch_operID,
                    Rate = 0M,
                    Payamount = 0M,
                    Change = 0M,
                    ch_realpayflag = "N",
                    Hqflag = "D",
                    FlowID = 1,
                    DtOperdate = request.Data.master.dt_operdate,
                    Computer = request.Data.master.vch_computer
                });
            }
            else
            {
                // Each incoming payment becomes an anonymous object whose property names are meant
                // to match CheckoutDetail members after the JSON round trip. The master's member
                // number and the request's DeviceName are copied onto every detail, and the
                // voucher number, count and id are nested under voucher.
                request.Data.payDetails.ForEach(d => details.Add(new
                    {
                        PayModeNo = d.ch_paymodeno, Rate = d.num_rate, Payamount = d.num_payamount, Change = d.num_change, ChangeRmb = d.num_change_rmb,
                        AmountDiff = d.num_amount_diff, RealAmount = d.num_realamount, Face = d.num_face, memberno = request.Data.master.vch_memberno,
                        CardRemain = d.num_card_remain, CardPoint = d.num_card_point, Point = d.num_point, Hqflag = d.ch_hqflag, OperID = d.vch_operID,
                        DtOperdate = request.Data.master.dt_operdate, Computer = request.Data.master.vch_computer, Errordeal = d.ch_errordeal,
                        TicketNo = d.vch_no, Cardno = d.vch_cardno, d.vch_voucherno,
                        Alitoken = d.vch_alitoken,
                        OfflineWxpayflag = d.ch_offline_wxpayflag,
                        num_discount = d.num_realamount, DeviceName=request.DeviceName, 
                        #region 套餐
                        voucher = new{
                            no = d.vch_no,
                            count = d.int_count,
                            id = d.vch_voucherno
                        },
                        #endregion 套餐
                    }));
            }

            #region 订单

            // The order master carries exactly one table, and every dish line read from the
            // database hangs under it. The checkout method relies on this when it uses Tables[0]
            // and FirstOrDefault.
            var ordermaster = new
            {
                Billno = request.Data.master.ch_billno,
                OperID = request.Data.master.vch_operID,
                Tables = new List<object>() 
            { 
                new
                {
                    TableNo = request.Data.master.ch_tableno,
                    OperID = request.Data.master.vch_operID,
                    DtOperdate = request.Data.master.dt_operdate,
                    Cancel = "N",
                    State = "1",//是否是开单状态 1:点菜状态 9开单状态
                    OrderDishes = lstOrderDishs,//点菜明细
                    Cost = request.Data.master.num_cost//台位费
                },
            }
            };


            #endregion 订单

            // Due and num_amount are both cost minus present minus discount. For example, cost
            // 120, present 10 and discount 5 give 105. num_paid is the full cost, and member_flag
            // is "Y" only when the member number is not blank.
            var checkoutMaster = new
            {
                Billno = request.Data.master.ch_billno,
                Tableno = request.Data.master.ch_tableno,
                Cost = request.Data.master.num_cost,
                Discount = request.Data.master.num_discount,
                Present = request.Data.master.num_present,
                Due = request.Data.master.num_cost - request.Data.master.num_present - request.Data.master.num_discount,
                num_amount = request.Data.master.num_cost - request.Data.master.num_present - request.Data.master.num_discount,
                ch_mode = "Y",//消费方式：1：消费金额 Y:当前消费方式1,2不支持

                OperID = request.Data.master.vch_operID,
                DtOperdate = request.Data.master.dt_operdate,
                DtDate = Convert.ToDateTime(request.Data.master.dt_operdate).Date,
                Cancel = request.Data.master.vch_cancel,
                DtCancel = request.Data.master.dt_cancel,
                Computer = request.Data.master.vch_computer,

                Gift = request.Data.master.num_gift,
                num_paid = request.Data.master.num_cost,

                Bustype = request.Data.master.ch_bustype,
                Giftflag = request.Data.master.ch_giftflag,
                Upflag = request.Data.master.ch_upflag,
                MemberNo = request.Data.master.vch_memberno,
                MemberBind = request.DeviceName,
                member_flag = string.IsNullOrWhiteSpace(request.Data.master.vch_memberno) ? "N" : "Y",
                Unpayno = request.Data.master.ch_unpayno,
                Details = details,
            };

            // Json.NET serializes the anonymous objects and reads them back into the typed models.
            // Properties with no matching member are dropped. The converter writes dates as
            // yyyy-MM-dd HH:mm:ss, which keeps DtDate consistent with the string times.
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter();
            timeConverter.DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            var jsonString = JsonConvert.SerializeObject(ordermaster, timeConverter);
            orderMaster = JsonConvert.DeserializeObject<OrderMasterModel>(jsonString);
            jsonString = JsonConvert.SerializeObject(checkoutMaster, timeConverter);
            checkout = JsonConvert.DeserializeObject<CheckoutMasterModel>(jsonString);
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="orderMaster">订单主表实体</param>
        /// <param name="checkout">结算主表实体</param>
        /// <param name="printFlag">打印标记：Y:打印，N:不打印</param>
        /// <param name="TableNo">停单台号编号</param>
        /// <param name="tablePreson">餐台人数</param>
        /// <returns></returns>
        private bool checkout(OrderMasterModel orderMaster, CheckoutMasterModel checkout, string printFlag, string TableNo, int tablePreson, string operId, ref string msg)
        {
            // vipMemberModel starts as an empty instance and is replaced only when a member lookup
            // runs. Because SingleOrDefault is used, the lookup can set it to null, and it throws
            // if more than one member matches.
            var vipDal = new VipMemberDAL();
            msg = string.Empty;
            VipMemberModel vipMemberModel = new VipMemberModel();

            #region 获取会员折扣

            // The member lookup runs only when the checkout has a member number. The result is
            // attached to the checkout for discount handling during the save.
            if (!string.IsNullOrEmpty(checkout.MemberNo))
            {
                vipMemberModel = vipDal.GetMultMember(checkout.MemberNo, JALVINO.MobilePOS.Common.MobilePosConfig.Current.SetupBranchNo,
                   true).SingleOrDefault();

                checkout.VipMember = vipMemberModel;
            }

            #endregion 获取会员折扣

            // Both flags are forced to "N" whatever the request sent. The allowance set just below
            // is the sum of NumAllowance over every dish line of the single table.
            checkout.Upflag = "N";
            checkout.Giftflag = "N";

            #region 把直接免单菜折扣加上

            //条件：已存下单菜的免单记录。
            checkout.Allowance = orderMaster.Tables[0].OrderDishes.Sum(o => o.NumAllowance);

            #endregion 把直接免单菜折扣加上

            // Business "1" is set on every settlement from this path, together with the fixed
            // origin "MB" on the table.
            orderMaster.Business = "1";

            // The table's person count comes from the tablePreson argument, which Check always
            // passes as 1. The table's operator is taken from the order master.
            orderMaster.Tables.FirstOrDefault().Person = Convert.ToInt32(tablePreson);
            orderMaster.Tables.FirstOrDefault().OperID = orderMaster.OperID;
            orderMaster.Tables.FirstOrDefault().ChOrigin = "MB";
            var dishDal = new DishDAL();
            int i = 1;
            // The full dish list is loaded once. Each order line then gets the Dish entry with the
            // same ChDishno, or null when none matches.
            var dishs = dishDal.GetAllDishes(false, true);


            // Lines are renumbered in list order, overwriting IntId and IntFlowID read from the
            // database. For example, three lines become 1, 2 and 3.
            orderMaster.Tables.FirstOrDefault().OrderDishes.ToList().ForEach(o =>
            {
                o.Dish = dishs.ToList().Find(x => x.ChDishno == o.ChDishno);
                o.IntId = i;
                o.IntFlowID = i;
                i++;
            });

            #region 处理菜品券
            //菜品是否有抵扣
            var check = orderMaster.Tables[0].OrderDishes.ToList().Exists(x => x.VchMemo != null && x.VchMemo.Contains("菜品券"));
            // Voucher matching runs only when some line's memo contains the dish-voucher marker
            // text. The tickets are read for checkout.MemberNo.
            if (check)
            {
                var dishTicketList = vipDal.GetDishTicketsByMemNo(checkout.MemberNo);
                // With no tickets returned, VipDishTicket stays unset on every line.
                if (dishTicketList != null && dishTicketList.Count > 0)
                {
                    foreach (var item in orderMaster.Tables[0].OrderDishes)
                    {
                        if (!string.IsNullOrEmpty(item.VchMemo))
                        {
                            // When the memo has a dash after its first character, the text after
                            // the last dash must equal the ticket's int_id. For example, a memo
                            // ending in "-7" picks the ticket whose DishfavNo appears in the memo
                            // and whose int_id is 7.
                            if (item.VchMemo.LastIndexOf("-") > 0)
                            {
                                var intId = item.VchMemo.Substring(item.VchMemo.LastIndexOf("-") + 1);
                                var dishTicket = dishTicketList.Find(x => item.VchMemo.Contains(x.DishfavNo) && x.int_id.ToString() == intId);
                                item.VipDishTicket = dishTicket;

                            }
                            else
                            {
                                // Without a dash, the first ticket whose DishfavNo appears
                                // anywhere in the memo is used. Find returns null when nothing
                                // matches.
                                var dishTicket = dishTicketList.Find(x => item.VchMemo.Contains(x.DishfavNo));
                                item.VipDishTicket = dishTicket;

                            }

                        }
                    }
                }
            };
            #endregion 处理菜品券

            var payModeDAL = new MobilePayModeDAL();

            // Each detail is matched to a pay-mode record, and the whole pay-mode list is loaded
            // again for every detail. In every branch FlowID becomes the detail count plus one, so
            // with two details each one gets 3.
            checkout.Details.ToList().ForEach(checkoutDetail =>
            {
                #region 付款方式

                PayModeModel payMode = null;
                var longList = payModeDAL.GetMobilePosPayMode().ToList<PayModeModel>();
                // Pay mode "WW1" is treated as the "WW" record. Any other code must match
                // Paymodeno exactly and is not trimmed. SingleOrDefault throws if two records
                // share a code.
                if (checkoutDetail.PayModeNo.Trim().Equals("WW1"))
                {
                    payMode = longList.Where(p => p.Paymodeno.Equals("WW")).SingleOrDefault();
                }
                else
                {
                    payMode =
                    longList.Where(p => p.Paymodeno.Equals(checkoutDetail.PayModeNo)).SingleOrDefault();

                }
                if (payMode.Paymodeno.Equals("00"))
                {
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    checkoutDetail.PayMode = payMode;
                    checkoutDetail.PayModeNo = payMode.Paymodeno;
                    checkoutDetail.Rate = payMode.Rate;
                    checkoutDetail.Upflag = "N";
                }
                else if (payMode.Paymodeno.Equals("88"))
                {
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    checkoutDetail.PayMode = payMode;
                    checkoutDetail.PayModeNo = payMode.Paymodeno;
                    checkoutDetail.Rate = payMode.Rate;
                    checkoutDetail.Upflag = "N";

                    // For general tickets, the branch's tickets are read and the one whose trimmed
                    // Genticketno equals the detail's TicketNo is chosen. Kind starts as that
                    // ticket's ControlFlag.
                    var ticketDAL = new GenTicketDAL();
                    var genTickets = ticketDAL.GetAll(JALVINO.MobilePOS.Common.MobilePosConfig.Current.SetupBranchNo);
                    var genTicket = genTickets.Where(t => t.Genticketno.Trim().Equals(checkoutDetail.TicketNo))
                                    .SingleOrDefault();

                    //购物券数据处理
                    checkoutDetail.TicketNo = genTicket.Genticketno.Trim();
                    checkoutDetail.Kind = genTicket.ControlFlag;
                    // A ticket whose Validflag is not "Y" gets Kind "3", its face amount and
                    // MemberNo "1". ControlFlag "1" copies the incoming real ticket number and
                    // uses it as MemberNo. ControlFlag "2" copies the incoming real quantity and
                    // stores it as text in MemberNo. Any other flag keeps ControlFlag as Kind and
                    // sets no face amount.
                    if (genTicket.Validflag != "Y")
                    {
                        checkoutDetail.Kind = "3";
                        checkoutDetail.Face = (decimal)genTicket.Faceamt;
                        checkoutDetail.MemberNo = "1";
                    }
                    else if (genTicket.ControlFlag == "1")
                    {
                        genTicket.RealTicketNo = checkoutDetail.GenTicket.RealTicketNo;
                        checkoutDetail.Face = (decimal)genTicket.Faceamt;
                        checkoutDetail.MemberNo = genTicket.RealTicketNo;
                        checkoutDetail.BusAmt = genTicket.Busamt;
                        checkoutDetail.VoucherName = genTicket.TicketName;
                    }
                    else if (genTicket.ControlFlag == "2")
                    {
                        genTicket.RealTicketQty = checkoutDetail.GenTicket.RealTicketQty;
                        checkoutDetail.Face = (decimal)genTicket.Faceamt;
                        checkoutDetail.MemberNo = genTicket.RealTicketQty.ToString();
                        checkoutDetail.BusAmt = genTicket.Busamt;
                        checkoutDetail.VoucherName = genTicket.TicketName;
                    }
                    // The looked-up ticket, now carrying the copied real number or quantity,
                    // replaces the GenTicket object that came in with the request.
                    checkoutDetail.GenTicket = genTicket;
                }
                else if (payMode.Paymodeno.Equals("WP"))
                {
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    checkoutDetail.PayMode = payMode;
                    checkoutDetail.PayModeNo = payMode.Paymodeno;
                    checkoutDetail.Rate = payMode.Rate;
                    checkoutDetail.Upflag = "N";
                    checkoutDetail.ChangeRmb = 0;//暂时没有外币汇率的处理，根据付款方式的币种进行相关运算
                }
                else if (payMode.Paymodeno.Equals("UU"))
                {
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    checkoutDetail.PayMode = payMode;
                    checkoutDetail.PayModeNo = payMode.Paymodeno;
                    checkoutDetail.Rate = payMode.Rate;
                    checkoutDetail.Upflag = "N";
                    checkoutDetail.ChangeRmb = 0;//暂时没有外币汇率的处理，根据付款方式的币种进行相关运算
                }
                else if (payMode.Paymodeno.Equals("02"))
                {
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    // Mode "02" sets the face amount to the pay amount and takes the card and
                    // member numbers from the member found earlier, so it depends on that lookup
                    // having set Memberno.
                    checkoutDetail.Face = checkoutDetail.Payamount;
                    checkoutDetail.PayMode = payMode;
                    checkoutDetail.PayModeNo = payMode.Paymodeno;
                    checkoutDetail.Rate = payMode.Rate;
                    checkoutDetail.Upflag = "N";
                    checkoutDetail.Cardno = vipMemberModel.Cardno != null ? vipMemberModel.Cardno.Trim() : "";
                    checkoutDetail.MemberNo = vipMemberModel.Memberno.Trim();
                    checkoutDetail.Hqflag = "Y";
                }
                else if (payMode.Paymodeno.Equals("03"))
                {
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    checkoutDetail.PayMode = payMode;
                    checkoutDetail.PayModeNo = payMode.Paymodeno;
                    checkoutDetail.Rate = payMode.Rate;
                    checkoutDetail.Upflag = "N";
                    // Mode "03" zeroes the difference and both change fields, and records the card
                    // number as the member number.
                    checkoutDetail.AmountDiff = 0;
                    checkoutDetail.Change = 0;
                    checkoutDetail.ChangeRmb = 0;
                    checkoutDetail.MemberNo = checkoutDetail.Cardno;
                }
                else if (payMode.Paymodeno.Equals("YY"))
                {
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    checkoutDetail.PayMode = payMode;
                    checkoutDetail.PayModeNo = payMode.Paymodeno;
                    checkoutDetail.Rate = payMode.Rate;
                    checkoutDetail.Upflag = "N";
                }
                else if (payMode.Paymodeno.Equals("WW"))
                {
                    // Mode "WW" reloads the "WW" record, stamps the current time, and uses the
                    // ticket number as the voucher name. It also makes the detail's card number
                    // the checkout's member number and looks the member up again, replacing
                    // VipMember.
                    var payModeDb = payModeDAL.GetMobilePosPayMode().ToList<PayModeModel>().Where(p => p.Paymodeno.Equals("WW")).SingleOrDefault();
                    checkoutDetail.DtOperdate = DateTime.Now;
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    checkoutDetail.PayMode = payModeDb;
                    checkoutDetail.ChangeRmb = 0;
                    checkoutDetail.PayModeNo = payModeDb.Paymodeno;
                    checkoutDetail.Rate = payModeDb.Rate;
                    checkoutDetail.Upflag = "N";
                    checkoutDetail.Computer = "移动POS:MobilePOS";
                    checkoutDetail.TicketNo = checkoutDetail.TicketNo;
                    checkoutDetail.VoucherName = checkoutDetail.TicketNo;
                    checkoutDetail.Memo = "";
                    checkoutDetail.MemberNo = checkoutDetail.Cardno;
                    checkout.MemberNo = checkoutDetail.Cardno;
					
                    vipMemberModel = vipDal.GetMultMember(checkout.MemberNo, JALVINO.MobilePOS.Common.MobilePosConfig.Current.SetupBranchNo, true).SingleOrDefault();
                    checkout.VipMember = vipMemberModel;
                }
                else if (payMode.Paymodeno.Equals("Z3"))
                {
                    // Mode "Z3" is stored under the "02" pay-mode record. The status model records
                    // the point amount and points against the operator and branch.
                    var payModeDb = payModeDAL.GetMobilePosPayMode().ToList<PayModeModel>().Where(p => p.Paymodeno.Equals("02")).SingleOrDefault();
                    var status = new MemberStatusChangedModel()
                    {
                        OperID = operId,
                        Branchno = MobilePosConfig.Current.SetupBranchNo,
                        Memo = "积分转储值",
                        Num_Amount = checkoutDetail.Payamount,
                        Point = checkoutDetail.Point
                    };
                    checkoutDetail.DtOperdate = DateTime.Now;
                    // Face, Payamount, RealAmount and PayRealAmount all take the requested pay
                    // amount. Kind becomes "D" and the memo records the points used.
                    checkoutDetail.Face = status.Num_Amount;
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    checkoutDetail.PayMode = payModeDb;
                    checkoutDetail.Payamount = status.Num_Amount;
                    checkoutDetail.RealAmount = status.Num_Amount;
                    checkoutDetail.PayRealAmount = status.Num_Amount;
                    checkoutDetail.PayModeNo = payModeDb.Paymodeno;
                    checkoutDetail.Rate = payModeDb.Rate;
                    checkoutDetail.Kind = "D";
                    checkoutDetail.Upflag = "N";
                    checkoutDetail.Memo = "积分付款:" + status.Point;
                    checkoutDetail.Cardno = checkoutDetail.Cardno;
                    checkoutDetail.MemberNo = checkoutDetail.Cardno;
                    checkoutDetail.StatusModel = status;
                    // As with "WW", the card number becomes the checkout's member number and the
                    // member is looked up again for VipMember.
                    checkout.MemberNo = checkoutDetail.Cardno;

                    vipMemberModel = vipDal.GetMultMember(checkout.MemberNo, JALVINO.MobilePOS.Common.MobilePosConfig.Current.SetupBranchNo, true).SingleOrDefault();
                    checkout.VipMember = vipMemberModel;
                }
                else
                {
                    // Any other mode just takes the record's code and rate.
                    checkoutDetail.FlowID = checkout.Details.Count + 1;
                    checkoutDetail.PayMode = payMode;
                    checkoutDetail.PayModeNo = payMode.Paymodeno;
                    checkoutDetail.Rate = payMode.Rate;
                    checkoutDetail.Upflag = "N";
                }

                #endregion 付款方式
            });

            // The computer tag is set on the master, every detail and every dish line after
            // pay-mode handling. This overwrites the values set in ToModels and in the "WW"
            // branch.
            checkout.Computer = "移动POS:MobilePOS";

            foreach (var checkoutDetail in checkout.Details)
            {
                checkoutDetail.Computer = "移动POS:MobilePOS";

            }

            foreach (var orderTable in orderMaster.Tables)
            {
                foreach (var orderDish in orderTable.OrderDishes)
                {
                    orderDish.VchComputer = "移动POS:MobilePOS";
                }
            }

            // A bill number starting with "T" gets its first character replaced with "B"
            // everywhere it is stored: order master, checkout, table, each dish line and each
            // line's memos. For example, "T0001" becomes "B0001". This happens before the save, so
            // all saved rows share one number.
            if (orderMaster.Billno.StartsWith("T"))
            {
                var billno = orderMaster.Billno;
                billno = "B" + billno.Substring(1);
                orderMaster.Billno = billno;
                checkout.Billno = billno;
                orderMaster.Tables[0].Billno = billno;
                orderMaster.Tables[0].OrderDishes.ToList().ForEach(x =>
                {
                    x.ChBillno = billno;
                    if (x.Memo != null)
                    {
                        x.Memo.ToList().ForEach(t => t.ChBillno = billno);
                    }
                });
            }

            var orderMasterDal = new OrderMasterDAL();
            // The save receives both models by reference and reports errors through msg. Its
            // boolean result decides the success or failure message in Check.
            var result = orderMasterDal.SaveOrderAndCheckout("0", ref orderMaster, ref checkout, ref msg);
            return result;
        }

        /// <summary>
        /// 根据单号和台号获取点菜动态数据
        /// </summary>
        /// <param name="billNo"></param>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        private List<object> GetOrderDishsByBillNoAndTableNo(string billNo, string tableNo, List<PosOrderDish> orderDish, string operID)
        {

            #region 菜品列表

            // The inner join with cybr_bt_dish supplies the dish name, so temporary lines whose
            // dish number has no dish record are not returned.
            string sqlOrderDish =
                    @"select 
                                            a.ch_branchno,
                                             a.[ch_billno],
                                             a.[ch_tableno],
                                             a.[int_id],--点菜序号
                                             a.ch_dishNo,
                                             b.vch_dishname,
                                             a.[vch_spec],
                                             a.[num_num],
                                             a.[num_back],
                                             a.int_discount,
                                             a.[num_price],
                                             a.[num_price_add],
                                             a.[num_price_add_suit],--套餐--明细换菜加价金额
                                             a.[ch_suitflag],
                                             a.[ch_suitno],
                                             a.[ch_presentflag],
                                             a.[num_price_org],
                                             a.[dt_operdate],
                                             a.[vch_computer],
                                            a.ch_consult,a.num_allowance,a.vch_memberno,a.ch_allowanceflag,a.ch_mcountflag
                                             From cyhq_u_orderdish_tmp a,cybr_bt_dish b
                                             where a.[ch_dishno]=b.[ch_dishno] and a.ch_billno=@billNo and a.ch_tableno=@tableNo and ch_branchno = @branchNo ";

            // The result table's rows are read by column name below, so the selected aliases must
            // stay as written.
            var orderDishes = this._helper.FillTable(sqlOrderDish, new SqlParameter[]
            {
                new SqlParameter("@billNo", billNo ?? string.Empty),
                new SqlParameter("@tableNo", tableNo ?? string.Empty),
                new SqlParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo ?? string.Empty)
            });

            #endregion 菜品列表


            #region 菜品备注处理

            // The memo rows come from the same bill, table and branch as the dish rows. They are
            // attached to dish lines later by int_id.
            string sqlOrderDishMemo =
                    "SELECT * FROM cyhq_u_orderdish_memo_tmp where ch_billno=@billNo and ch_tableno=@tableNo  and ch_branchno = @branchNo";
            var orderDishMemos = this._helper.FillTable(sqlOrderDishMemo, new SqlParameter[]
            {
                new SqlParameter("@billNo", billNo ?? string.Empty),
                new SqlParameter("@tableNo", tableNo ?? string.Empty),
                new SqlParameter("@branchNo", MobilePosConfig.Current.SetupBranchNo ?? string.Empty)
            });

            // Each memo row becomes an anonymous object, with null numeric columns read as 0 and
            // text columns trimmed.
            var orderDishMemo = new List<dynamic>();
            foreach (DataRow row in orderDishMemos.Rows)
            {
                orderDishMemo.Add(new
                    {
                        ChBillno = row["ch_billno"].ToString().Trim(),
                        ChTableno = row["ch_tableno"].ToString().Trim(),
                        IntId = Convert.ToInt32(row["int_id"]),
                        IntPmId = Convert.ToInt32(row["int_pm_id"]),
                        VchPrintMemo = row["vch_print_memo"].ToString().Trim(),
                        NumPriceAdd = row.IsNull("num_price_add") ? 0 : Convert.ToDecimal(row["num_price_add"]),
                        NumNum = row.IsNull("num_num") ? 0 : Convert.ToDecimal(row["num_num"]),
                        NumBack = row.IsNull("num_back") ? 0 : Convert.ToDecimal(row["num_back"]),
                        ChHand = row["ch_hand"].ToString().Trim(),
                        ChQtyflag = row["ch_qtyflag"].ToString().Trim(),
                        ChNo = row["ch_no"].ToString().Trim(),
                        ChUpflag = row["ch_upflag"].ToString().Trim(),
                        ChMaterialflag = row["ch_materialflag"].ToString().Trim()
                    });
            }

            #endregion 菜品备注处理

            #region 请求数据处理

            List<dynamic> model = new List<dynamic>();
            // These locals are reassigned for every row before they are used, so no value carries
            // over between dish lines.
            decimal num_num = 0, num_back = 0, num_price = 0, num_price_add = 0, num_price_add_suit = 0, num_price_org = 0;
            int int_discount = 0; decimal num_allowance = 0;
            foreach (DataRow row in orderDishes.Rows)
            {
                num_num = row.IsNull("num_num") ? 0 : Convert.ToDecimal(row["num_num"]);
                num_back = row.IsNull("num_back") ? 0 : Convert.ToDecimal(row["num_back"]);
                num_price = row.IsNull("num_price") ? 0 : Convert.ToDecimal(row["num_price"]);
                num_price_add = row.IsNull("num_price_add") ? 0 : Convert.ToDecimal(row["num_price_add"]);
                num_price_add_suit = row.IsNull("num_price_add_suit") ? 0 : Convert.ToDecimal(row["num_price_add_suit"]);
                num_price_org = row.IsNull("num_price_org") ? 0 : Convert.ToDecimal(row["num_price_org"]);
                int_discount = row.IsNull("int_discount") ? 0 : Convert.ToInt32(row["int_discount"]);
                num_allowance = row.IsNull("num_allowance") ? 0 : Convert.ToDecimal(row["num_allowance"]);
                // Each dish row becomes an anonymous object named for the order dish model.
                // DiscountAmt is 0 when int_discount is 100; otherwise it is ((num - back) × price
                // + price_add) × (1 - discount/100). For example, 3 ordered, 1 returned, price 20,
                // add-on 5 and discount 80 give 45 × 0.2 = 9. int_weight is 0 for present-flag "Y"
                // lines, a missing operation time becomes the current time, and Memo holds the
                // memo objects with the same int_id.
                model.Add(new
                {
                    ChBillno = row["ch_billno"].ToString().Trim(),
                    ChTableno = row["ch_tableno"].ToString().Trim(),
                    IntId = Convert.ToInt32(row["int_id"]),//点菜序号
                    ChDishno = row["ch_dishNo"].ToString().Trim(),
                    ChDishName = row["vch_dishname"].ToString(),
                    VchSpec = row.IsNull("vch_spec") ? "" : row["vch_spec"].ToString(),
                    NumNum = row.IsNull("num_num") ? 0 : Convert.ToDecimal(row["num_num"]),
                    NumBack = row.IsNull("num_back") ? 0 : Convert.ToDecimal(row["num_back"]),
                    NumPrice = num_price,
                    NumPriceAdd = num_price_add,
                    NumPriceAddSuit = num_price_add_suit,
                    NumPriceOrg = num_price_org,
                    NumAllowance = num_allowance,
                    IntDiscount = int_discount,
                    ChSuitflag = row["ch_suitflag"].ToString(),
                    ChSuitno = row["ch_suitno"].ToString(),
                    ChPresentflag = row["ch_presentflag"].ToString(),
                    DiscountAmt = int_discount == 100 ? 0 : ((num_num - num_back) * num_price + num_price_add) * (1 - int_discount * 0.01M),
                    DtOperdate = DBNull.Value.Equals(row["dt_operdate"]) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToDateTime(row["dt_operdate"]).ToString("yyyy-MM-dd HH:mm:ss"),
                    VchComputer = row["vch_computer"].ToString(),
                    int_weight = row["ch_presentflag"].ToString() == "Y" ? 0 : 1,
                    VchOperID = operID,
                    vch_operid2 = string.Empty,
                    vch_operid3 = string.Empty,
                    ChConsult = row["ch_consult"].ToString(),
                    VchMemberno = row["vch_memberno"] == null ? "" : row["vch_memberno"].ToString(),
                    Memo = orderDishMemo.Where(x => x.IntId == Convert.ToInt32(row["int_id"])).ToList(),
                    ChAllowanceflag = row["ch_allowanceflag"].ToString(),
                    ChMcountflag = row["ch_mcountflag"].ToString(),
                    CheckoutDetail = new List<object>()
                }
                );
            }

            #endregion 请求数据处理

            // The list is returned as List<object> and later placed under the single table in
            // ToModels.
            return model;
        }

        /// <summary>
        /// 取消结账
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Cancel<T>(T request) where T : Request<SettleAccountCancel>
        {
            // Both values are filled by pr_mobile_kc_dishdelete, which sets status to "Y" or "N"
            // and a matching message.
            var status = string.Empty;
            var errMsg = string.Empty;

            //执行取消功能
            this.pr_mobile_kc_dishdelete(request, ref status, ref errMsg);
            // The code is SUCCESS only when status is "Y", compared case-insensitively. errMsg is
            // returned as the message in both cases.
            var responseCancel = new Response<DefaultResponse>()
            {
                Code = status.ToUpper().Equals("Y") ? JALVINO.MobilePOS.ServiceModel.Codes.SUCCESS : JALVINO.MobilePOS.ServiceModel.Codes.FAILED,
                Message = errMsg
            };
            return responseCancel.ToJson();
        }

        /// <summary>
        /// 结账取消处理
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <param name="status"></param>
        /// <param name="errMsg"></param>
        private void pr_mobile_kc_dishdelete<T>(T request, ref string status, ref string errMsg) where T : Request<SettleAccountCancel>
        {
            Response<DefaultRequest> response = new Response<DefaultRequest>();

            #region 获取分布式锁

            //同时只允许处理一个请求
            if (!this.GetLock())
            {
                // If the lock is not taken, the method reports the busy message and returns
                // without releasing anything.
                status = "N";
                errMsg = BaseDAL._systemBusyMsg;
                return;
            }
            #endregion  获取分布式锁

            // All statements run in one transaction, in list order. billNo, tableNo and optId are
            // trimmed, so they must not be null.
            List<DataModel> dataModels = new List<DataModel>();
            // Log rows are removed by matching their order flow against the int_flowId values of
            // cyhq_u_orderdish rows for this bill, table and branch.
            dataModels.Add(new DataModel()
            {
                SqlString = "delete from cyhq_u_orderdish_log where ch_branchno = @BacnhNo and  int_orderflow in (select int_flowId from cyhq_u_orderdish where ch_billno = @billNo and ch_tableno = @tableNo and ch_branchno = @BacnhNo);",
                Parameters = new SqlParameter[] { 
                    new SqlParameter("@billNo",request.Data.billNo.Trim()),
                    new SqlParameter("@tableNo",request.Data.tableNo.Trim()),
                    new SqlParameter("@BacnhNo",MobilePosConfig.Current.SetupBranchNo),
                }
            });
            // A journal row records this cancellation with a fixed log text, the bill, the
            // operator and the current time, with an empty computer name.
            dataModels.Add(new DataModel()
            {
                SqlString = "InSert Into t_sys_journal_tmp (vch_module, vch_function, vch_description, vch_billtype, vch_billno, vch_operid, dt_operdate, vch_computer,ch_branchno) Values ('前台营业日志','点菜',@ls_log,'前台营业单',@billNo,@operId,@dt_curr,'',@BranchNo)",//审计功能
                Parameters = new SqlParameter[] { 
                    new SqlParameter("@ls_log","快餐结账失败，取消点菜。"),
                    new SqlParameter("@billNo",request.Data.billNo.Trim()),
                    new SqlParameter("@operId",request.Data.optId.Trim()),
                    new SqlParameter("@dt_curr",DateTime.Now),
                    new SqlParameter("@BranchNo",MobilePosConfig.Current.SetupBranchNo)
                }
            });
            // The master temporary row is removed by bill and branch only. The table, dish and
            // memo temporary rows below are also matched on table number.
            dataModels.Add(new DataModel()
            {
                SqlString = "DELETE FROM cyhq_u_master_tmp where ch_billno = @billNo and ch_branchno = @BacnhNo;",
                Parameters = new SqlParameter[] { 
                    new SqlParameter("@billNo",request.Data.billNo.Trim()),
                    new SqlParameter("@BacnhNo",MobilePosConfig.Current.SetupBranchNo)
                }
            });
            dataModels.Add(new DataModel()
            {
                SqlString = "DELETE FROM cyhq_u_table_tmp where ch_billno = @billNo and ch_tableno = @tableNo and ch_branchno = @BacnhNo; ",
                Parameters = new SqlParameter[] { 
                    new SqlParameter("@billNo",request.Data.billNo.Trim()),
                    new SqlParameter("@tableNo",request.Data.tableNo.Trim()),
                    new SqlParameter("@BacnhNo",MobilePosConfig.Current.SetupBranchNo)
                }
            });
            dataModels.Add(new DataModel()
            {
                SqlString = "DELETE FROM cyhq_u_orderdish_tmp where ch_billno = @billNo and ch_tableno = @tableNo and ch_branchno = @BacnhNo; ",
                Parameters = new SqlParameter[] { 
                    new SqlParameter("@billNo",request.Data.billNo.Trim()),
                    new SqlParameter("@tableNo",request.Data.tableNo.Trim()),
                    new SqlParameter("@BacnhNo",MobilePosConfig.Current.SetupBranchNo)
                }
            });
            dataModels.Add(new DataModel()
            {
                SqlString = "DELETE FROM cyhq_u_orderdish_memo_tmp where ch_billno = @billNo and ch_tableno = @tableNo and ch_branchno = @BacnhNo; ",
                Parameters = new SqlParameter[] { 
                    new SqlParameter("@billNo",request.Data.billNo.Trim()),
                    new SqlParameter("@tableNo",request.Data.tableNo.Trim()),
                    new SqlParameter("@BacnhNo",MobilePosConfig.Current.SetupBranchNo)
                }
            });
            try
            {
                // If any statement fails, the exception sets status "N" with the full exception
                // text.
                this._helper.ExcuteByTransaction(dataModels);

                status = "Y";
                errMsg = "操作成功!";
            }
            catch (Exception ex)
            {
                status = "N";
                errMsg = "取消异常：" + ex.ToString();
            }
            finally
            {
                // The lock is released whether the transaction succeeds or throws.
                this.ReleaseLock();
            }
        }

        /// <summary>
        /// 会员积分抵扣检查接口
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string MemberPointPayCheck<T>(T request) 
            where T : Request<SettleAccountMemberPointPayCheck>
        {
            Response<MemberPointPayCheckResponse> response = new Response<MemberPointPayCheckResponse>();
            try
            {
                VipMemberDAL memberDal = new VipMemberDAL();
                // The check takes no lock and only reads data. When several members match, the
                // first one is used.
                var member = memberDal.GetMultMember(request.Data.vch_memberno, MobilePosConfig.Current.SetupBranchNo, true).FirstOrDefault();
                if (member == null)
                {
                    return response.ToFailed("查无此会员！");
                }

                // Only members whose State is "1" can pay with points.
                if (member.State != "1")
                {
                    return response.ToFailed("该会员卡状态不正常，不能使用！");
                }

                var data = new MemberPointPayCheckResponse();
                // PointChange is the number of points per unit of money. For example, 500 points
                // at 10 per unit cover at most 50.
                var maxAmount = member.Point / member.MType.PointChange.TryDec();

                data.remain_point = member.Point;
                data.vch_memberno = request.Data.vch_memberno;
                // A request within the limit uses amount × rate points: 30 at a rate of 10 costs
                // 300 points. A request of 80 against a limit of 50 is capped at 50 and uses all
                // 500 points.
                if (maxAmount >= request.Data.pay_amount)
                {
                    data.pay_point = request.Data.pay_amount * member.MType.PointChange.TryDec();
                    data.pay_amount = request.Data.pay_amount;
                }
                else
                {
                    data.pay_point = member.Point;
                    data.pay_amount = maxAmount;
                }
                response.Code = Codes.SUCCESS;
                response.Data = data;
            }
            catch (Exception ex)
            {
                // Any exception gives FAILED with only ex.Message, unlike Check and Cancel, which
                // return the full exception text.
                response.Code = Codes.FAILED;
                response.Message = ex.Message;
            }

            // The response is serialized the same way whether the check succeeded or failed.
            return response.ToJson();
        }
    }
}
