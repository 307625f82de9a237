/*
 * Runs mobile POS ordering actions against a table's open bill, which lives in the temporary
 * cyhq_u_*_tmp tables. Most actions go through OnOpenBill: it checks the table number, finds the
 * bill with GetOpenBillNo, and builds the SQL commands from that bill number. Execute then runs
 * the commands in one transaction and returns a response string whose content is the bill number.
 * ConfirmOrder also opens a new bill when the table has none. The static builders only return
 * DataModel commands, so nothing is written until Execute runs them. Every statement is filtered
 * by the configured branch number.
 */
using JALVINO.Tool.DB;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.ServiceModel;
using EVMETOR.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    /// 点菜相关数据源（推车模式：点菜数据保存在 cyhq_u_*_tmp 表，结账时转入正式表）
    /// </summary>
    public class OrderDAL
    {
        /// <summary>
        /// Each OrderDAL gets its own SqlHelper on the configured connection string.
        /// </summary>
        private SqlHelper _helper;

        public OrderDAL()
        {
            if (this._helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        private static string BranchNo
        {
            // A missing branch number becomes an empty string. Queries therefore compare against
            // '' instead of passing NULL, which an = comparison never matches.
            get { return MobilePosConfig.Current.SetupBranchNo ?? string.Empty; }
        }

        private static SqlParameter P(string name, object value)
        {
            // A null argument is sent as SQL NULL instead of leaving the parameter with no value.
            return new SqlParameter(name, value ?? DBNull.Value);
        }

        private static DataModel Cmd(string sql, params SqlParameter[] parameters)
        {
            return new DataModel() { SqlString = sql, Parameters = parameters };
        }

        /// <summary>
        /// 取餐台当前未结账的单号
        /// </summary>
        private string GetOpenBillNo(string tableNo)
        {
            // A bill counts as open while it has a row in cyhq_u_table_tmp.
            // OrderMasterDAL.SaveCommands deletes those rows at checkout. If there are several
            // rows, the newest dt_operdate wins.
            var billNo = _helper.ExcuteForSingle("select top 1 ch_billno from cyhq_u_table_tmp where ch_tableno = @tableNo and ch_branchno = @branchNo order by dt_operdate desc",
                new SqlParameter[] { P("@tableNo", tableNo), P("@branchNo", BranchNo) });
            // DBNull maps to null, which every caller treats as "no open bill". The number is
            // trimmed because ch_billno is compared and returned as text.
            return billNo == DBNull.Value ? null : billNo.ToString().Trim();
        }

        /// <summary>
        /// 在一个事务中执行，返回结果json
        /// </summary>
        private string Execute(string action, List<DataModel> cmds, string billNo, string operId, string description)
        {
            var response = new Response<DefaultResponse>();
            try
            {
                // All commands commit or fail together. On failure the error is logged and a
                // failure response is returned, with no system log entry.
                _helper.ExcuteByTransaction(cmds);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
                return response.ToFailed(action + "失败：" + ex.Message);
            }
            // ConfirmOrder and DishMakeOut pass a null description, so those actions write no
            // system log entry.
            if (description != null)
            {
                new CommonDAL().SaveSystemLog("前台营业日志", action, description, "前台营业单", billNo, operId, operId);
            }
            // The bill number is returned in Content so that the caller learns it, including a
            // number that ConfirmOrder has just generated.
            return response.ToSuccess(action + "成功", new DefaultResponse() { Content = billNo });
        }

        /// <summary>
        /// 对餐台的未结账单执行操作
        /// </summary>
        private string OnOpenBill(string action, string tableNo, Func<string, List<DataModel>> build, string operId, string description)
        {
            // A blank table number is rejected before any database access.
            if (string.IsNullOrWhiteSpace(tableNo))
            {
                return new Response<DefaultResponse>().ToFailed("台号不能为空！");
            }
            try
            {
                var billNo = GetOpenBillNo(tableNo);
                if (billNo == null)
                {
                    return new Response<DefaultResponse>().ToFailed("该台没有未结账的单！");
                }
                // The build delegate is called only after the bill number is known. Its commands
                // all run in the same transaction.
                return Execute(action, build(billNo), billNo, operId, description);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
                return new Response<DefaultResponse>().ToFailed(action + "失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Picks out one dish line by bill, table, branch and line number. The leading space lets
        /// it be appended directly after a set clause.
        /// </summary>
        private const string DishWhere = " where ch_billno = @billNo and ch_tableno = @tableNo and ch_branchno = @branchNo and int_id = @intId";

        private static DataModel DishUpdate(string set, string billNo, string tableNo, int intId, params SqlParameter[] values)
        {
            var parameters = new List<SqlParameter> { P("@billNo", billNo), P("@tableNo", tableNo), P("@branchNo", BranchNo), P("@intId", intId) };
            parameters.AddRange(values);
            return Cmd("update cyhq_u_orderdish_tmp set " + set + DishWhere, parameters.ToArray());
        }

        /// <summary>
        /// 起菜（叫起的菜品）
        /// </summary>
        public string CallDish<T>(T request) where T : Request<OrderActionCallDish>
        {
            var d = request.Data;
            // Clears the hang flag on one line so the dish is released to be made.
            return OnOpenBill("起菜", d.TableNo, billNo => new List<DataModel> { DishUpdate("ch_hungflag = 'N'", billNo, d.TableNo, d.IntId) },
                d.OperId, string.Format("台号:{0},序号:{1},菜品:{2}", d.TableNo, d.IntId, d.DishNo));
        }

        /// <summary>
        /// 整台起菜
        /// </summary>
        public string CallTable<T>(T request) where T : Request<OrderActionCallTable>
        {
            var d = request.Data;
            // Only lines still flagged 'Y' are changed, so a table with nothing on hold updates no
            // rows and still reports success.
            return OnOpenBill("整台起菜", d.TableNo, billNo => new List<DataModel>
            {
                Cmd("update cyhq_u_orderdish_tmp set ch_hungflag = 'N' where ch_billno = @billNo and ch_tableno = @tableNo and ch_branchno = @branchNo and ch_hungflag = 'Y'",
                    P("@billNo", billNo), P("@tableNo", d.TableNo), P("@branchNo", BranchNo))
            }, d.OperId, "台号:" + d.TableNo);
        }

        /// <summary>
        /// 下单：没有未结账单时新开单，点菜及做法写入临时表
        /// </summary>
        public string ConfirmOrder<T>(T request) where T : Request<OrderActionConfirmOrder>
        {
            var d = request.Data;
            var response = new Response<DefaultResponse>();
            if (string.IsNullOrWhiteSpace(d.TableNo))
            {
                return response.ToFailed("台号不能为空！");
            }
            if (d.Dishes == null || d.Dishes.Count == 0)
            {
                return response.ToFailed("没有点菜！");
            }
            try
            {
                var now = DateTime.Now;
                var cmds = new List<DataModel>();
                // An existing open bill is reused, so repeated orders from one table add lines to
                // the same bill.
                var billNo = GetOpenBillNo(d.TableNo);
                if (billNo == null)
                {
                    // New bill numbers use the "T" series. At checkout SaveCommands maps a "B"
                    // number back to "T" to find these temporary rows.
                    billNo = new BillNoDAL().GenerateNewNum(BranchNo, "T");
                    if (string.IsNullOrEmpty(billNo))
                    {
                        return response.ToFailed("生成单号失败！");
                    }
                    // The master and table inserts come before the dish inserts in the same
                    // transaction. If any insert fails, no half-opened bill is left behind.
                    cmds.AddRange(OpenBillCommands(billNo, d.TableNo, d.OperId, new CommonDAL().GetBusType(now), now));
                }
                cmds.AddRange(OrderCommands(billNo, d, now));
                // The description is null here, so orders write no system log entry.
                return Execute("下单", cmds, billNo, d.OperId, null);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
                return response.ToFailed("下单失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 开单：主单及餐台
        /// </summary>
        public static List<DataModel> OpenBillCommands(string billNo, string tableNo, string operId, string busType, DateTime now)
        {
            // Creates the master row and the table row with state '1', one person and a print
            // count of 0. The table row is what GetOpenBillNo later finds.
            return new List<DataModel>
            {
                Cmd(@"insert into cyhq_u_master_tmp(ch_branchno, ch_billno, ch_state, vch_operID, dt_operdate, ch_main_tableno, ch_busmode, ch_bustype)
                      values(@branchNo, @billNo, '1', @operId, @operDate, @tableNo, '1', @busType)",
                    P("@branchNo", BranchNo), P("@billNo", billNo), P("@operId", operId), P("@operDate", now), P("@tableNo", tableNo), P("@busType", busType)),
                Cmd(@"insert into cyhq_u_table_tmp(ch_branchno, ch_billno, ch_tableno, ch_state, int_person, vch_operID, dt_operdate, int_print)
                      values(@branchNo, @billNo, @tableNo, '1', 1, @operId, @operDate, 0)",
                    P("@branchNo", BranchNo), P("@billNo", billNo), P("@tableNo", tableNo), P("@operId", operId), P("@operDate", now))
            };
        }

        /// <summary>
        /// 点菜及做法：序号在单内递增，做法跟随刚写入的菜品序号
        /// </summary>
        public static List<DataModel> OrderCommands(string billNo, OrderActionConfirmOrder order, DateTime now)
        {
            const string nextId = "(select isnull(max(int_id), 0) from cyhq_u_orderdish_tmp where ch_billno = @billNo and ch_branchno = @branchNo)";
            var cmds = new List<DataModel>();
            foreach (var dish in order.Dishes)
            {
                // int_flowID is the maximum plus one across the whole branch, not per bill. The
                // original price equals the sale price, nothing is returned yet, the discount is
                // 100, and flags default to 'N'.
                cmds.Add(Cmd(@"insert into cyhq_u_orderdish_tmp(ch_branchno, int_flowID, ch_billno, ch_tableno, int_id, ch_dishno, vch_spec, num_num, num_back, num_price, num_price_org,
                                   num_price_add, int_discount, ch_suitflag, ch_suitno, ch_specialflag, ch_presentflag, ch_hungflag, vch_operID, dt_operdate, vch_computer, num_price_add_suit)
                               select @branchNo, (select isnull(max(int_flowID), 0) + 1 from cyhq_u_orderdish_tmp where ch_branchno = @branchNo), @billNo, @tableNo, " + nextId + @" + 1,
                                   @dishNo, @spec, @qty, 0, @price, @price, @addPrice, 100, @suitFlag, @suitNo, @specialFlag, @presentFlag, @hungFlag, @operId, @operDate, '移动POS:MobilePOS', @suitAddPrice",
                    P("@branchNo", BranchNo), P("@billNo", billNo), P("@tableNo", order.TableNo), P("@dishNo", dish.DishNo), P("@spec", dish.Spec ?? string.Empty),
                    P("@qty", dish.Qty), P("@price", dish.SalePrice), P("@addPrice", dish.AddPrice), P("@suitFlag", dish.SuitFlag ?? "N"), P("@suitNo", dish.SuitNo),
                    P("@specialFlag", dish.SpecialPriceFlag ?? "N"), P("@presentFlag", dish.PresentFlag ?? "N"), P("@hungFlag", dish.SuspendFlag ?? "N"),
                    P("@operId", order.OperId), P("@operDate", now), P("@suitAddPrice", dish.SuitAddPrice)));
                cmds.AddRange(MemoCommands(billNo, order.TableNo, nextId, dish.Memos));
            }
            // Bill-level memos are stored with line number 0, which ties them to no dish.
            cmds.AddRange(MemoCommands(billNo, order.TableNo, "0", order.billmemos));
            return cmds;
        }

        /// <summary>
        /// intId is SQL text, either a subquery or a literal, and is spliced into the insert.
        /// int_pm_id is the maximum plus one within the bill. A null memo list produces no
        /// commands.
        /// </summary>
        private static IEnumerable<DataModel> MemoCommands(string billNo, string tableNo, string intId, IList<OrderDishMemo> memos)
        {
            return (memos ?? new List<OrderDishMemo>()).Select(memo => Cmd(@"insert into cyhq_u_orderdish_memo_tmp(ch_branchno, ch_billno, ch_tableno, int_id, int_pm_id, vch_print_memo, num_price_add, num_num, num_back, ch_hand, ch_qtyflag, ch_no)
                    select @branchNo, @billNo, @tableNo, " + intId + @", (select isnull(max(int_pm_id), 0) + 1 from cyhq_u_orderdish_memo_tmp where ch_billno = @billNo and ch_branchno = @branchNo),
                        @memo, @price, @qty, 0, 'N', @type, @makeId",
                P("@branchNo", BranchNo), P("@billNo", billNo), P("@tableNo", tableNo), P("@memo", memo.MakeMemo), P("@price", memo.Price),
                P("@qty", memo.Qty), P("@type", memo.Type), P("@makeId", memo.MakeId)));
        }

        /// <summary>
        /// 取餐台的点菜明细
        /// </summary>
        public string GetOrderDishes<T>(T request) where T : Request<OrderActionGetOrderDishes>
        {
            var response = new Response<List<t_u_tmp_orderdish>>();
            if (string.IsNullOrWhiteSpace(request.Data.TableNo))
            {
                return response.ToFailed("台号不能为空！");
            }
            try
            {
                var billNo = GetOpenBillNo(request.Data.TableNo);
                if (billNo == null)
                {
                    return response.ToFailed("该台没有未结账的单！");
                }
                // The quantity shown is ordered minus returned. The inner join leaves out lines
                // whose dish number is no longer in cybr_bt_dish.
                var table = _helper.FillTable(@"select a.int_id, LTrim(RTrim(a.ch_dishno)) as ch_dishno, b.vch_dishname, a.vch_spec, a.num_num - a.num_back as num, a.num_price,
                        a.num_price_add, a.ch_suitflag, a.ch_suitno, a.ch_presentflag, a.ch_hungflag, a.ch_orderstate as state
                        from cyhq_u_orderdish_tmp a join cybr_bt_dish b on LTrim(RTrim(a.ch_dishno)) = LTrim(RTrim(b.ch_dishno))
                        where a.ch_billno = @billNo and a.ch_tableno = @tableNo and a.ch_branchno = @branchNo order by a.int_id",
                    new SqlParameter[] { P("@billNo", billNo), P("@tableNo", request.Data.TableNo), P("@branchNo", BranchNo) });
                return response.ToSuccess("查询成功", table.ToList<t_u_tmp_orderdish>());
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
                return response.ToFailed("查询点菜失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 退菜
        /// </summary>
        public string ReturnDish<T>(T request) where T : Request<OrderActionReturnDish>
        {
            var d = request.Data;
            // The check uses the OrderQty sent by the client, not the stored quantity. With
            // OrderQty 3, a ReturnQty of 3 passes and 4 is rejected.
            if (d.ReturnQty <= 0 || d.ReturnQty > d.OrderQty)
            {
                return new Response<DefaultResponse>().ToFailed("退菜数量不正确！");
            }
            return OnOpenBill("退菜", d.TableNo, billNo => new List<DataModel>
            {
                DishUpdate("num_back = num_back + @qty, vch_operID = @operId", billNo, d.TableNo, d.IntId, P("@qty", d.ReturnQty), P("@operId", d.OperId))
            }, d.OperId, string.Format("台号:{0},序号:{1},菜品:{2},退菜数量:{3},原因:{4}", d.TableNo, d.IntId, d.DishNo, d.ReturnQty, d.Reason));
        }

        /// <summary>
        /// 赠送/取消赠送
        /// </summary>
        public string PresentDish<T>(T request) where T : Request<OrderActionPresentDish>
        {
            var d = request.Data;
            // Any value that IsTrue does not accept is stored as 'N', which cancels the present.
            var flag = d.PresentFlag.IsTrue() ? "Y" : "N";
            return OnOpenBill("赠送", d.TableNo, billNo => new List<DataModel> { DishUpdate("ch_presentflag = @flag", billNo, d.TableNo, d.IntId, P("@flag", flag)) },
                d.OperId, string.Format("台号:{0},序号:{1},菜品:{2},赠送:{3},{4}", d.TableNo, d.IntId, d.DishNo, flag, d.Memo));
        }

        /// <summary>
        /// 转菜：DishInfo 为逗号分隔的点菜序号；菜品在目标台的单内取新序号
        /// </summary>
        public string ChangeDishToOtherTable<T>(T request) where T : Request<OrderActionChangeDishToOtherTable>
        {
            var d = request.Data;
            var response = new Response<DefaultResponse>();
            // Splits on ',' or '|' and trims each part. Parts that fail TryInt become 0 and are
            // dropped along with other non-positive values, so "3, 5|x" gives [3, 5].
            var ids = (d.DishInfo ?? string.Empty).Split(new[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim().TryInt(0)).Where(x => x > 0).ToList();
            if (string.IsNullOrWhiteSpace(d.DestinationTableNo) || ids.Count == 0)
            {
                return response.ToFailed("转菜参数不正确！");
            }
            try
            {
                // The destination table's bill is checked here. The source table's bill is checked
                // by OnOpenBill below.
                var destBillNo = GetOpenBillNo(d.DestinationTableNo);
                if (destBillNo == null)
                {
                    return response.ToFailed("目标台没有未结账的单！");
                }
                // The destination's highest line number is read before the transaction starts. New
                // numbers are assigned upward from it.
                var maxId = _helper.ExcuteForSingle("select isnull(max(int_id), 0) from cyhq_u_orderdish_tmp where ch_billno = @billNo and ch_branchno = @branchNo",
                    new SqlParameter[] { P("@billNo", destBillNo), P("@branchNo", BranchNo) }).TryInt(0);
                return OnOpenBill("转菜", d.SourceTableNo, billNo => ChangeDishCommands(billNo, d.SourceTableNo, destBillNo, d.DestinationTableNo, ids, maxId),
                    d.OperId, string.Format("{0}转到{1},序号:{2}", d.SourceTableNo, d.DestinationTableNo, d.DishInfo));
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
                return response.ToFailed("转菜失败：" + ex.Message);
            }
        }

        public static List<DataModel> ChangeDishCommands(string billNo, string tableNo, string destBillNo, string destTableNo, IList<int> ids, int maxId)
        {
            var cmds = new List<DataModel>();
            foreach (var id in ids)
            {
                maxId++;
                foreach (var table in new[] { "cyhq_u_orderdish_memo_tmp", "cyhq_u_orderdish_tmp" })
                {
                    cmds.Add(Cmd("update " + table + " set ch_billno = @destBillNo, ch_tableno = @destTableNo, int_id = @newId" + DishWhere,
                        P("@destBillNo", destBillNo), P("@destTableNo", destTableNo), P("@newId", maxId),
                        P("@billNo", billNo), P("@tableNo", tableNo), P("@branchNo", BranchNo), P("@intId", id)));
                }
            }
            return cmds;
        }

        /// <summary>
        /// 催菜
        /// </summary>
        public string SetDishUrgent<T>(T request) where T : Request<OrderActionSetDishUrgent>
        {
            var d = request.Data;
            // Sets the urge flag on one line.
            return OnOpenBill("催菜", d.TableNo, billNo => new List<DataModel> { DishUpdate("ch_hand = 'Y'", billNo, d.TableNo, d.IntId) },
                d.OperId, string.Format("台号:{0},序号:{1},菜品:{2}", d.TableNo, d.IntId, d.DishNo));
        }

        /// <summary>
        /// 整台催菜
        /// </summary>
        public string SetTableUrgent<T>(T request) where T : Request<OrderActionSetTableUrgent>
        {
            var d = request.Data;
            return OnOpenBill("整台催菜", d.TableNo, billNo => new List<DataModel>
            {
                Cmd("update cyhq_u_orderdish_tmp set ch_hand = 'Y' where ch_billno = @billNo and ch_tableno = @tableNo and ch_branchno = @branchNo and num_num > num_back",
                    P("@billNo", billNo), P("@tableNo", d.TableNo), P("@branchNo", BranchNo))
            }, d.OperId, "台号:" + d.TableNo);
        }

        /// <summary>
        /// 打印账单：记录餐台的打单次数
        /// </summary>
        public string PrintBill<T>(T request) where T : Request<OrderActionPrintBill>
        {
            var d = request.Data;
            return OnOpenBill("打印账单", d.TableNo, billNo => new List<DataModel>
            {
                Cmd("update cyhq_u_table_tmp set int_print = isnull(int_print, 0) + 1 where ch_billno = @billNo and ch_tableno = @tableNo and ch_branchno = @branchNo",
                    P("@billNo", billNo), P("@tableNo", d.TableNo), P("@branchNo", BranchNo))
            }, d.OperId, string.Format("台号:{0},类型:{1}", d.TableNo, d.PrintType));
        }

        public string PrintBillOld<T>(T request) where T : Request<OrderActionPrintBill>
        {
            // Behaves exactly as PrintBill.
            return PrintBill(request);
        }

        /// <summary>
        /// 称重确认
        /// </summary>
        public string ConfirmWeight<T>(T request) where T : Request<OrderActionConfirmWeight>
        {
            var d = request.Data;
            if (d.Weight <= 0)
            {
                return new Response<DefaultResponse>().ToFailed("重量不正确！");
            }
            // Sets the ordered quantity so that ordered minus returned equals the weight. With
            // num_back 0.5 and a weight of 1.2, num_num becomes 1.7 and the net quantity is 1.2.
            return OnOpenBill("称重", d.TableNo, billNo => new List<DataModel> { DishUpdate("num_num = num_back + @weight", billNo, d.TableNo, d.IntId, P("@weight", d.Weight)) },
                d.OperId, string.Format("台号:{0},序号:{1},重量:{2}", d.TableNo, d.IntId, d.Weight));
        }

        /// <summary>
        /// 出菜（划菜）
        /// </summary>
        public string DishMakeOut<T>(T request) where T : Request<OrderActionDishMakeOut>
        {
            var d = request.Data;
            // The served flag appears as state in GetOrderDishes. The description is null, so no
            // system log entry is written.
            return OnOpenBill("出菜", d.TableNo, billNo => new List<DataModel> { DishUpdate("ch_orderstate = 'Y'", billNo, d.TableNo, d.IntId) },
                d.OperId, null);
        }
    }
}
