/*
 * Serves an external ordering and checkout interface for a restaurant POS. Query handlers read
 * tables, sell-out limits, order state and settled records straight from the store database. Order
 * data flows from GetTableOrderInfo through GetOrder and ReturnOrder. ReturnOrder rebuilds the
 * temp order with GetOrderTempMasterByBillNo_WCT3, applies the nearest marketing discount, prices
 * each line and, for a checkout view, caches the order under ThirdAPI_{billno}_{tableno}.
 * OrderConfirm and DoCheckout serialise work per table, or per bill and table, through
 * reference-counted lock objects held in static dictionaries shared by every instance. ConfirmNew
 * builds and saves an order through GetMasterModel and ConfirmNewFinish, while FinishPay reads the
 * cache back before saving order and payment together; printing and screen refresh follow each
 * successful save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

using EVMETOR.Food.ThirdAPI.Middleware;
using EVMETOR.Food.ThirdAPI.Middleware.Model.Business;
using EVMETOR.Middleware.Services.Vip;
using EVMETOR.Middleware.Services.BaseData;
using EVMETOR.Middleware.Services.Sys;
using EVMETOR.Middleware.Services.Pos;
using EVMETOR.Middleware.Entities.BaseData;
using EVMETOR.Middleware.Models.BaseData;
using Newtonsoft.Json;
using EVMETOR.Core;
using EVMETOR.Core.Utils;
using EVMETOR.Core.Data;
using EVMETOR.Core.Data.Mapping;
using EVMETOR.Middleware;
using JALVINO.MobilePOS.Model.ServiceModel;
using EVMETOR.Core.Mvc.RestfulWebService;
using EVMETOR.Client.Common;
using EVMETOR.Client.Common.Business;
using EVMETOR.Middleware.Models.Sys;
using EVMETOR.Middleware.Entities.Pos;
using EVMETOR.Middleware.Models.Pos;
using EVMETOR.Client.Common.KitchenPrintClass;
using EVMETOR.Client.Common.SetModels;
using EVMETOR.Client.Common.Business.BaseData;
using System.Windows;
using EVMETOR.Middleware.Models.SellOff;
using EVMETOR.Client.Common.Const;
using AutoMapper;
using Tasks = System.Threading.Tasks;

namespace EVMETOR.ThirdAPI
{
    public class ThirdAPIService : ISISSFoodThirdAPI
    {
        /// <summary>
        /// Temp-order service proxy, created per instance. OpenTable uses it to open a table, and
        /// ConfirmNew uses it to read the dishes already on a bill when checking minimum spend.
        /// </summary>
        IOrderTempService _tableTempService = ServiceProxy.Create<IOrderTempService>();

        /// <summary>
        /// Static monitor used only by GetBillNo, so every instance waits on the same object.
        /// Bill-number generation and lookup run one at a time, each waiting at most 15 seconds.
        /// </summary>
        private static object _locker_third = new object();

        /// <summary>
        /// Maps a table number to the object OrderConfirm locks, so confirmations for one table run
        /// one after another while other tables proceed. The dictionary object itself is the lock
        /// that guards this map and _wctlock_refs. Each value is a new Guid string, used only for
        /// its identity as a monitor and never compared by content.
        /// </summary>
        private static Dictionary<string, string> _wctlocks = new Dictionary<string, string>();

        /// <summary>
        /// Same scheme for DoCheckout, keyed by "billno_tableno". Checkouts of one bill on one
        /// table are serialised, and the dictionary is the lock for itself and
        /// _wct_checkout_lock_refs.
        /// </summary>
        private static Dictionary<string, string> _wct_checkout_locks = new Dictionary<string, string>();

        /// <summary>
        /// Number of OrderConfirm requests currently holding or waiting on each table's lock
        /// object. When ReleaseLockRef brings it to zero, the entry and its lock object are
        /// removed.
        /// </summary>
        private static Dictionary<string, int> _wctlock_refs = new Dictionary<string, int>();

        /// <summary>
        /// Number of DoCheckout requests currently holding or waiting on each checkout key's lock
        /// object. It is kept in step with _wct_checkout_locks through AddLockRef and
        /// ReleaseLockRef.
        /// </summary>
        private static Dictionary<string, int> _wct_checkout_lock_refs = new Dictionary<string, int>();

        /// <summary>
        /// Counts one more request on key's lock object; called under the lock of its dictionary.
        /// </summary>
        private static void AddLockRef(Dictionary<string, int> refs, string key)
        {
            // A missing key leaves count at its default of 0, so the first request for a key
            // stores 1 and each later one adds one.
            int count;
            refs.TryGetValue(key, out count);
            refs[key] = count + 1;
        }

        /// <summary>
        /// Ends a request on key's lock object; the last one removes the object, so a request
        /// still waiting keeps locking the same object as the one that holds it.
        /// </summary>
        private static void ReleaseLockRef(Dictionary<string, string> locks, Dictionary<string, int> refs, string key)
        {
            // Takes the same dictionary lock the callers hold while adding, so the count and the
            // entry change together and never race a lookup. Example: two requests for table A
            // give a count of 2. The first to finish leaves 1 and the entry stays. The second
            // brings it to 0 and removes both entries, so the next request for A creates a new
            // lock object.
            lock (locks)
            {
                if (--refs[key] == 0)
                {
                    locks.Remove(key);
                    refs.Remove(key);
                }
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal in the SQL
            // text built by formatting. Example: O'Neil becomes O''Neil. Null passes through as
            // null, and string formatting then renders it as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 检查连接状态
        /// <summary>
        /// 检查连接状态
        /// </summary>
        /// <param name="branchno">门店编号</param>
        /// <param name="code">校验码</param>
        /// <returns></returns>
        public ThAPIResult CheckConn(string branchno, TestSocketData data)
        {
            // Reports a working connection in every case; neither branchno nor data is read.
            var result = new ThAPIResult();

            result.State = true;
            result.Msg = "连接正常";

            return result;
        }
        #endregion

        #region 查询门店营业模式
        /// <summary>
        /// 查询门店营业模式
        /// </summary>
        /// <returns></returns>
        public ThAPIResult GetSaleMode(string branchno)
        {
            // Returns the configured sale mode text unchanged; branchno is not read.
            var result = new ThAPIResult();
            result.State = true;
            result.Data = ClientConfig.Current.SaleMode;
            return result;
        }
        #endregion

        #region 查询门店沽清信息
        /// <summary>
        /// 查询门店沽清信息
        /// </summary>
        /// <returns></returns>
        public ThAPIResult GetDishWarnInfo(string branchno, string dish_no, string dish_spec)
        {
            // Lists active sell-out limits, with the dish name taken from the dish table. Database
            // errors are caught, logged with the full exception, and returned as State false with
            // the message.
            var result = new ThAPIResult();
            try
            {
                string sql = "";
                // Only rows in state '1' are returned. COALESCE shows the dish number as the name
                // when the dish table has no matching row. The branch number is written into every
                // row as a constant column and is not used as a filter.
                sql = string.Format(@" select '{0}' as branch_no,
                                                    a.ch_dishno as dish_no, 
		                                            COALESCE(b.vch_dishname, a.ch_dishno) as dish_name, 
		                                            a.vch_spec as dish_spec,
		                                            a.num_warn as num_warn, 
		                                            a.num_sale as num_sale, 
		                                            a.num_awoke as num_awoke,
		                                            a.vch_operid as oper_id,
		                                            a.dt_operdate as dt_begin,
		                                            a.dt_end as dt_end,
                                                    a.vch_memo as note
                                            from cybr_u_dish_warn a
                                                    left join cybr_bt_dish b on a.ch_dishno = b.ch_dishno
                                            where a.ch_state = '1' ", EscapeSql(branchno));

                // Filters are added only when given. The dish number is compared after trimming
                // both the column and the input, so padded codes still match.
                if (!string.IsNullOrWhiteSpace(dish_no))
                {
                    sql += string.Format(" and trim(a.ch_dishno) = '{0}' ", EscapeSql(dish_no.Trim()));
                }

                if (!string.IsNullOrWhiteSpace(dish_spec))
                {
                    // The spec is compared exactly as sent, without trimming.
                    sql += string.Format(" and a.vch_spec = '{0}' ", EscapeSql(dish_spec));
                }

                var list = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsList<ThirdDishWarnModel>(sql);

                result.State = true;
                result.Data = list;
            }
            catch (Exception ex)
            {
                Logger.WriteThirdApiLog("GetDishWarnInfo 异常！" + ex.ToString());

                result.State = false;
                result.Msg = "获取沽清信息失败！" + ex.Message;
            }
            return result;
        }
        #endregion

        #region 查询门店餐桌信息
        /// <summary>
        /// 查询门店餐桌信息
        /// </summary>
        /// <returns></returns>
        public ThAPIResult GetTableInfo(string branchno, string tableno)
        {
            var result = new ThAPIResult();
            try
            {
                // Every table row is returned. The LEFT JOIN adds the temp-table row only when it
                // carries the same bill and table number, so a table with no open bill shows 0
                // diners, an empty note and 0 cost.
                string sql = @" select a.ch_tableno as table_no, a.vch_tablename as table_name, a.ch_typeno as table_type_no, a.ch_areano as table_area_no, a.int_person as seat_cnt, COALESCE(b.int_person,0) as dinner_person ,
                                        a.ch_lockflag as lock_flag, a.dt_opertime as dt_opentime,COALESCE(b.vch_memo,'') as note, COALESCE(b.num_cost, 0) as num_cost,a.ch_billno as bill_no     
                                from cybr_bt_table a
                                     LEFT JOIN cybr_u_tmp_table b ON b.ch_billno = a.ch_billno 
                                                                    AND b.ch_tableno = a.ch_tableno 
                                 where 1=1 ";


                // Without a table number, all tables are listed.
                if (!string.IsNullOrWhiteSpace(tableno))
                {
                    sql += string.Format(" and a.ch_tableno = '{0}' ", EscapeSql(tableno));
                }

                var list = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsList<ThirdDinnerTableModel>(sql);

                result.State = true;
                result.Data = list;
            }
            catch (Exception ex)
            {
                Logger.WriteThirdApiLog("GetTableInfo 异常！" + ex.ToString());

                result.State = false;
                result.Msg = "获取餐桌信息失败！" + ex.Message;
            }
            return result;
        }
        #endregion

        #region 查询是否存在餐桌账单

        /// <summary>
        /// 查询餐桌订单明细
        /// </summary>
        /// <param name="branchno">门店编号</param>
        /// <param name="tableno">餐桌号</param>
        /// <param name="member_no">会员卡号</param>
        /// <param name="type">查询类型：view查看，checkout结账</param>
        /// <returns></returns>
        public ThAPIResult GetTableOrderInfo(string branchno, string tableno, string member_no, string type)
        {
            var result = new ThAPIResult();
            try
            {
                #region 查询参数检查
                // The table number is the only required input; branchno, member_no and type may be
                // empty.
                if (string.IsNullOrWhiteSpace(tableno))
                {
                    result.State = false;
                    result.Msg = "查询条件中缺少【餐桌号】！";
                    return result;
                }
                #endregion

                #region 先查询餐桌的订单信息，存在则直接调用返回订单接口
                ThirdTableOrderModel table_order = new ThirdTableOrderModel();
                // The table's current bill number decides whether it is open; an empty value means
                // no open bill.
                string sql = string.Format("select ch_billno from cybr_bt_table where ch_tableno = '{0}'", EscapeSql(tableno));
                string billno = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsSingle(sql).TryStr();

                // An unopened table is a normal answer. State stays true, table_status is "0" and
                // Details is null, so callers must read table_status rather than State.
                if (string.IsNullOrWhiteSpace(billno))
                {
                    result.State = true;
                    table_order.branch_no = branchno;
                    table_order.table_no = tableno;
                    table_order.bill_no = "";
                    table_order.table_status = "0";  //开台状态： 1开台 2无单据但已设置为开台状态（由管理后台设置的开台状态可能出现这种情况）
                    table_order.Details = null;
                    result.Data = table_order;
                    result.Msg = "餐桌未开台！";
                    return result;
                }
                // Only the exact text "checkout" turns on the checkout checks and the order cache;
                // any other type, including null, is treated as a view.
                bool is_for_checkout = type == "checkout";

                // GetOrder catches its own exceptions, so the catch below mainly covers the bill
                // lookup.
                result = GetOrder(billno, tableno, member_no, is_for_checkout);
                return result;
                #endregion

            }
            catch (Exception ex)
            {
                result.State = false;
                result.Msg = "获取订单明细失败！" + ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Checks the table, then builds the line list with ReturnOrder. When there is at least one
        /// line, the list is wrapped in a ThirdTableOrderModel marked open with status "1". When
        /// ReturnOrder fails, its Data is already a ThirdTableOrderModel rather than a list, so the
        /// cast yields null and the failing result passes through unchanged.
        /// </summary>
        private ThAPIResult GetOrder(string billno, string tableno, string member_no, bool is_for_checkout)
        {
            Logger.WriteThirdApiLog($"[#001]GetOrder--GetOrder: 查询线下订单tableno:{tableno}  member_no:{member_no} is_for_checkout:{is_for_checkout} ");
            var result = new ThAPIResult();
            try
            {
                result = CheckTableState(tableno, is_for_checkout);
                if (!result.State)
                {
                    return result;
                }

                // kind "1" and an empty table memo are passed, and member_no is replaced by null.
                // is_for_checkout becomes isShowYH, which makes ReturnOrder write the cache that
                // FinishPay later reads.
                result = ReturnOrder(billno, "1", tableno, null, "", is_for_checkout);
                if (result.State && result.Data != null)
                {
                    var dg = result.Data as List<ThirdReturnOrderDetailInfo>;
                    if (dg != null && dg.Count > 0)
                    {
                        var table_order = new ThirdTableOrderModel();
                        table_order.branch_no = ClientConfig.Current.BranchNo;
                        table_order.table_no = tableno;
                        // The bill number comes from the first line. Every line, including the
                        // promotion line, carries the bill passed to ReturnOrder.
                        table_order.bill_no = dg[0].ch_billno;
                        table_order.table_status = "1";
                        table_order.Details = dg;
                        // num_cost sums every line, including a negative promotion line if one was
                        // added. Example: lines of 40.5 and 20 plus a promotion line of -5 give
                        // 55.5.
                        table_order.num_cost = dg.Sum(d => d.num_amt);
                        result.Data = table_order;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Logger.WriteThirdApiLog("获取订单数据GetOrder", ex);
                return new ThAPIResult()
                {
                    State = false,
                    Msg = ex.Message
                };
            }
        }
        #endregion

        #region 校验餐桌状态
        /// <summary>
        /// Checks anything only in shop mode "1" and only for checkout; otherwise it returns State
        /// true without querying. Three checks run in order, and the first hit returns State false.
        /// First, another table of kind '3' shares this table's bill. Second, a temp-table row of
        /// this table has a non-empty way number. Third, the table's lock flag is Y.
        /// </summary>
        private ThAPIResult CheckTableState(string tableno, bool is_for_checkout)
        {
            var result = new ThAPIResult();
            result.State = true;
            try
            {
                Logger.WriteThirdApiLog($"CheckTableState : tableno:{tableno}  is_for_checkout :{is_for_checkout}");
                if (ThirdAPIContext.Current.ShopMode == "1" && is_for_checkout)
                {
                    var dbhelper = ThirdAPIContext.Current.DbHelper;
                    #region 检查是否存在并台
                    // Counts tables of kind '3' that hold the same bill as this table; any count
                    // above zero refuses online checkout.
                    var count_ = Convert.ToInt32(dbhelper.ExecuteQueryAsSingle($"SELECT COUNT(1) FROM cybr_bt_table WHERE ch_kind='3' AND ch_billno IN (SELECT ch_billno FROM cybr_bt_table WHERE ch_tableno='{EscapeSql(tableno)}')"));
                    if (count_ > 0)
                    {
                        Logger.WriteThirdApiLog($"【CheckTableState #001】 当前餐桌【{tableno}】存在并台，不允许线上结账，请呼叫服务员结账！");
                        return new ThAPIResult() { State = false, Msg = "存在并台，不允许线上结账，请呼叫服务员结账" };
                    }
                    #endregion

                    #region 检查餐桌是否存在搭台
                    // Any temp-table row for this table with a way number refuses online checkout.
                    var count = Convert.ToInt32(dbhelper.ExecuteQueryAsSingle($"SELECT COUNT(1) FROM cybr_u_tmp_table WHERE ch_tableno='{EscapeSql(tableno)}' AND ch_wayno IS NOT NULL AND ch_wayno <>''"));
                    if (count > 0)
                    {
                        Logger.WriteThirdApiLog($"【CheckTableState #002】 当前餐桌【{tableno}】存在搭台，不允许线上结账，请呼叫服务员结账！");
                        return new ThAPIResult() { State = false, Msg = "存在搭台，不允许线上结账，请呼叫服务员结账" };
                    }
                    #endregion

                    string sql = $"select ch_lockflag from cybr_bt_table where ch_tableno = '{EscapeSql(tableno)}' ";
                    var obj = dbhelper.ExecuteQueryAsSingle(sql);
                    // The lock flag is compared after ToUpper, so 'y' and 'Y' both block.
                    if (obj.TryStr().ToUpper() == "Y")
                    {
                        Logger.WriteThirdApiLog($"【CheckTableState #003】 当前餐桌【{tableno}】已被锁定，请呼叫服务员处理！");
                        return new ThAPIResult() { State = false, Msg = $"当前餐桌【{tableno}】已被锁定，请呼叫服务员处理！" };
                    }
                }

                return result;

            }
            catch (Exception ex)
            {
                // Errors become State false with the exception message, and FinishPay and GetOrder
                // stop on that.
                Logger.WriteThirdApiLog($"CheckTableState返回异常 : {ex.ToString()}");
                return new ThAPIResult()
                {
                    State = false,
                    Msg = ex.Message
                };
            }
        }
        #endregion

        #region 获取开单号
        /// <summary>
        /// 获取开单号
        /// </summary>
        /// <param name="checkout_type"></param>
        /// <returns></returns>
        public ThAPIResult GetBillNo(string checkout_type, string tableno)
        {
            // State starts false. When the 15-second wait on _locker_third times out, the body is
            // skipped and the method returns State false with no message.
            var result = new ThAPIResult() { State = false };
            string billno = "";
            bool deal_lock = false;
            try
            {
                Logger.WriteThirdApiLog("【G001】GetBillNo，超时时间15秒 ");
                // deal_lock is set only if the monitor was taken, and the finally block exits the
                // monitor only in that case.
                Monitor.TryEnter(_locker_third, 15000, ref deal_lock);
                if (deal_lock)
                {
                    //快餐获取单号
                    if (checkout_type == "0")
                    {
                        // Type "0" (fast food) always gets a new number with a yyMMdd date part
                        // and ignores tableno.
                        billno = new CommonService().GenerateNewNum(SheetType.TABLEBILLNO, "yyMMdd");
                        result.State = true;
                        result.Data = billno;

                        return result;
                    }


                    // Any other type reads the table's current bill. COALESCE turns a null bill
                    // into '', so the emptiness check below catches both, and limit 1 keeps only
                    // the first joined row.
                    DataTable dt = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsDataTable($@"SELECT COALESCE(a.ch_billno,''),COALESCE(b.int_person,1) FROM cybr_bt_table a
                                                                        LEFT JOIN cybr_u_tmp_table b ON  b.ch_billno =a.ch_billno AND a.ch_tableno=b.ch_tableno 
                                                                        WHERE a.ch_tableno ='{EscapeSql(tableno)}' limit 1");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        billno = dt.Rows[0][0].ToString();
                    }

                    // An unopened table returns State false with a message. FinishPay reacts to
                    // this for type "1" by opening the table.
                    if (string.IsNullOrEmpty(billno))
                    {
                        Logger.WriteThirdApiLog($"GetBillNo  餐桌[{ tableno }]未开台");
                        return new ThAPIResult()
                        {
                            State = false,
                            Msg = $"餐桌[{ tableno }]未开台！"
                        };

                    }
                    else
                    {
                        result.State = true;
                        result.Data = billno;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteThirdApiLog($"GetBillNo 返回异常 : {ex.ToString()}");
                return new ThAPIResult()
                {
                    State = false,
                    Msg = ex.Message
                };
            }
            finally
            {
                if (deal_lock)
                {
                    Logger.WriteThirdApiLog("【G002】GetBillNo 解锁");
                    Monitor.Exit(_locker_third);
                }
            }
            // Only paths that leave the try block normally reach this log; the early returns
            // inside it skip it.
            Logger.WriteThirdApiLog($"GetBillNo 返回: {JsonConvert.SerializeObject(result)}");
            return result;
        }

        /// <summary>
        /// 微餐厅3 由BillNo获取订单数据
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private OrderTempMasterModel GetOrderTempMasterByBillNo_WCT3(DiningTableModel table)
        {
            // Rebuilds the full temp order of one bill from the local repository. The master row
            // and this table's temp-table row are created when missing, so later code always finds
            // both. Dish definitions, memos, balance amounts, table names, spec prices and member
            // prices are then attached. Null is returned only when the table model has no bill
            // number.
            var commservice = new CommonService();

            #region Init

            // Every query in this method goes through this repository's DatabaseHelper, not
            // ThirdAPIContext's helper.
            var orderDbMapper = new LocalRepository<OrderTempMaster>(ClientConfig.Current.ItemDataFile, ClientConfig.Current.LoalDbPassword);
            var helper = new DiningTableService();
            // All tables and table types are loaded up front for the name and type lookups in the
            // loop below.
            var tables = helper.GetAllTables();
            var types = helper.GetAllTableType();

            #endregion

            #region Query

            // A null return here is what ReturnOrder reports as #103.
            if (string.IsNullOrWhiteSpace(table.Billno))
            {
                return null;
            }
            var tableBillNo = table.Billno;
            var orderSql = $"SELECT * FROM cybr_u_tmp_master where trim(ch_billno)='{EscapeSql(tableBillNo)}'";
            // Only the first master row of the trimmed bill is used; no row leads to the insert
            // branch below.
            var currentOrderTempMaster = Mapper.Map<OrderTempMasterModel>(orderDbMapper.DatabaseHelper.ExecuteQueryAsListWithMapper<OrderTempMaster>(orderSql).FirstOrDefault());

            if (currentOrderTempMaster == null)
            {
                Logger.WriteThirdApiLog($"GetOrderTempMasterByBillNo_WCT3 #002");
                currentOrderTempMaster = new OrderTempMasterModel { Billno = table.Billno };
                // Business is "1" when the sale mode is "pos" in any case and "2" otherwise;
                // GetMasterModel uses the same rule.
                if (ClientConfig.Current.SaleMode.ToLower() == "pos")
                {
                    currentOrderTempMaster.Business = "1";
                }
                else
                {
                    currentOrderTempMaster.Business = "2";
                }
                currentOrderTempMaster.Busmode = "1";  //餐桌
                currentOrderTempMaster.Bustype = commservice.DetermineBusyType(null, null);//确定下当前时间是何时段的
                currentOrderTempMaster.OperID = Singleton<OperatorModel>.Instance.VchOperID;
                // ReturnOrder always passes Opertime as the current time, so a newly created
                // master gets the time of the request.
                currentOrderTempMaster.OperDate = table.Opertime == null ? DateTime.Now : Convert.ToDateTime(table.Opertime.TryDateTime());
                currentOrderTempMaster.State = "1";

                //add cybr_u_tmp_master
                var orderTempMaster = Mapper.Map<OrderTempMaster>(currentOrderTempMaster);
                // The insert uses the SQL registered for the entity type, with parameters read
                // from the mapped entity. An unregistered type makes the dictionary indexer throw.
                var dict = EntityMappingCollection.Mappings[typeof(OrderTempMaster).FullName];
                var param = orderDbMapper.GetParametersFromEntity(orderTempMaster, dict.InsertSql);
                var saveSql = new Dictionary<string, DbParameter[]> { { dict.InsertSql, param } };
                orderDbMapper.DatabaseHelper.ExecuteNonQuery(saveSql);
            }

            var tableSql = $"SELECT * FROM cybr_u_tmp_table where trim(ch_billno)='{EscapeSql(tableBillNo)}' ";
            var orderTempTable = orderDbMapper.DatabaseHelper.ExecuteQueryAsListWithMapper<OrderTempTable>(tableSql);

            // A row is created only when no row exists for this exact table number; rows of other
            // tables on the same bill do not count.
            if (orderTempTable == null || orderTempTable.Count == 0 || orderTempTable.FirstOrDefault(x => x.TableNo == table.Tableno) == null)
            {
                Logger.WriteThirdApiLog($"GetOrderTempMasterByBillNo_WCT3 #004");
                // With an empty table number nothing is inserted, and the list stays without this
                // table.
                if (!string.IsNullOrEmpty(table.Tableno))
                {
                    // New temp-table rows start with one diner, zero cost, zero deposit, print
                    // count 0 and upload flag N.
                    var tempTable = new OrderTempTable
                    {
                        Billno = table.Billno,
                        Person = 1,
                        TableNo = table.Tableno,
                        Print = 0,
                        Cost = 0,
                        Deposit = 0,
                        Upflag = "N",
                        OperID = Singleton<OperatorModel>.Instance.VchOperID,
                        DtOperdate = table.Opertime == null ? DateTime.Now : table.Opertime.Value,
                        State = "1",
                        BillnoMemo = table.Memo,
                    };
                    if (orderTempTable == null)
                    {
                        orderTempTable = new List<OrderTempTable>();
                    }
                    orderTempTable.Add(tempTable);

                    var orderfz_Item = Mapper.Map<OrderTempTable>(tempTable);
                    var dict = EntityMappingCollection.Mappings[typeof(OrderTempTable).FullName];
                    var param = orderDbMapper.GetParametersFromEntity(orderfz_Item, dict.InsertSql);
                    var saveSql = new Dictionary<string, DbParameter[]> { { dict.InsertSql, param } };
                    orderDbMapper.DatabaseHelper.ExecuteNonQuery(saveSql);
                }
            }

            var orderTempTables = Mapper.Map<List<OrderTempTableModel>>(orderTempTable);//此处获取模型
            var orderSql0 = $"SELECT * FROM cybr_u_tmp_orderdish where trim(ch_billno)='{EscapeSql(tableBillNo)}' ";
            var orderDishTypes = orderDbMapper.DatabaseHelper.ExecuteQueryAsListWithMapper<OrderTempDish>(orderSql0).ToList();
            var currentOrderDish = Mapper.Map<List<OrderDishModel>>(orderDishTypes);

            var orderDish = currentOrderDish.Select(o => o.ChDishno);
            var dishsString = string.Join(",", orderDish.Select(x => "'" + x.Trim() + "'").ToArray());
            // Every dish definition is loaded once. Each line is then matched by number, trimmed
            // and lower-cased on both sides.
            var entities = new DishService().GetAllDishes(false, false);
            var memoStr = $"SELECT * FROM cybr_u_tmp_orderdish_memo where trim(ch_billno)='{EscapeSql(tableBillNo)}'";
            IList<OrderDishMemoModel> tmpTableOrderDishMemosNew = Mapper.Map<IList<OrderDishMemoModel>>(orderDbMapper.DatabaseHelper.ExecuteQueryAsListWithMapper<OrderTempDishMemo>(memoStr));
            foreach (var item in currentOrderDish)
            {
                // A line whose dish is not found locally is logged as out of sync and keeps Dish
                // as null.
                var entity = entities.Where(d => d.ChDishno.Trim().ToLower().Equals(item.ChDishno.Trim().ToLower())).FirstOrDefault();
                if (entity == null)
                {
                    Logger.Error("GetOrderTempMasterByBillNo_WCT3 #005 线上线下品项不一致，请同步后再操作！" + $"单号：{tableBillNo}  菜品：{ item.ChDishno }");
                }
                item.Dish = entity;

                if (tmpTableOrderDishMemosNew != null && tmpTableOrderDishMemosNew.Count > 0)
                {
                    // A memo belongs to a line when both the line id and the table number match.
                    item.Memo = tmpTableOrderDishMemosNew.Where(x => x.IntId == item.IntId && x.ChTableno == item.ChTableno).ToList();
                    if (item.Memo != null && item.Memo.Count > 0)
                    {
                        item.Memo.ToList().ForEach(m =>
                        {
                            // DishMemoCntOriginal keeps the net memo quantity, ordered minus
                            // returned, as loaded.
                            m.DishMemoCntOriginal = m.NumNum - m.NumBack;
                        });
                    }
                }

                //差异金额
                var numPriceAdd = orderDishTypes.FirstOrDefault(p =>
                  p.ChBillno.Equals(item.ChBillno) &&
                  p.ChTableno.Trim().Equals(item.ChTableno.Trim()) &&
                  p.IntId.Equals(item.IntId)).NumPriceAdd;
                // ImBalance is the line's stored add-on amount minus what its memos, suit
                // surcharge and allowance account for. Example: NumPriceAdd 6, one memo with
                // NumNum 2, NumBack 0 and NumPriceAdd 2, suit surcharge 0 and allowance 0 give 6 −
                // 4 = 2.
                item.ImBalance = numPriceAdd -
                    (item.Memo.Sum(m => (m.NumNum - m.NumBack) * m.NumPriceAdd) + item.NumPriceAddSuit - item.NumAllowance);

                // Null original-dish and spec fields become empty strings so later trims and
                // comparisons never meet null.
                item.ChOrdishno = item.ChOrdishno ?? string.Empty;
                item.VchSpec = item.VchSpec ?? string.Empty;
                item.VchOrdishSpec = item.VchOrdishSpec ?? string.Empty;
                // DishCntOriginal keeps the line's net quantity as loaded. Example: 5 ordered and
                // 2 returned give 3.
                item.DishCntOriginal = item.NumNum - item.NumBack;
            }

            // Way names are loaded so shared tables can be labelled "name(way)".
            var tableWayInfo = orderDbMapper.DatabaseHelper.ExecuteQueryAsList<TableWay>("Select * from cybr_bt_way");
            // Spec prices come from two sources, each limited to rows downloaded for the
            // configured branch. The dish's own spec gets IntMaterialRate 100 and IsDefault 'Y'.
            // Extra specs from cybr_bt_dish_spec get IsDefault 'N', with a null material rate read
            // as 100.
            var orderDishSpecsSql = $@"select trim(a.ch_dishno) as ChDishno,
                                             a.vch_spec as VchSpec,
                                             a.num_price1 as NumPrice1,
                                             a.num_m_price1 as NumMPrice1 ,
                                             100 as IntMaterialRate  ,
                                             a.num_outprice as NumOutprice,
                                             'Y' as IsDefault
                                             from cybr_bt_dish a
                                             left join t_hq_dish_download b on trim(a.ch_dishno)=trim(b.ch_dishno) and trim(ifnull(a.vch_spec,''))=trim(ifnull(b.vch_spec,''))
                                             where ifnull(a.vch_spec,'') <> '' and  trim(b.ch_branchno)='{ClientConfig.Current.BranchNo}'
                                      union all
                                      select  trim(a.ch_dishno) as ChDishno,
                                              a.vch_spec as VchSpec,
                                              a.num_price1 as NumPrice1,
                                              a.num_m_price1 as NumMPrice1,
                                              ifnull(a.int_material_rate,100) as IntMaterialRate  ,
                                              a.num_outprice as NumOutprice ,
                                              'N' as IsDefault
                                              from cybr_bt_dish_spec as a 
                                              left join t_hq_dish_download b on trim(a.ch_dishno)=trim(b.ch_dishno) and trim(ifnull(a.vch_spec,''))=trim(ifnull(b.vch_spec,''))
                                              where   trim(b.ch_branchno)='{ClientConfig.Current.BranchNo}'";


            // ifnull is SQLite syntax, so for other databases the text is rewritten to coalesce.
            if (!ClientConfig.Current.IsSqlite)
            {
                orderDishSpecsSql = orderDishSpecsSql.Replace("ifnull", "coalesce");
            }
            var listspecs = orderDbMapper.DatabaseHelper.ExecuteQueryAsList<DishSpecModel>(orderDishSpecsSql);

            if (orderTempTables != null)
            {
                foreach (var order in orderTempTables)
                {
                    // Only the requested table is filled in and added; other tables of the same
                    // bill are skipped.
                    if (order.TableNo.Trim() != table.Tableno.Trim())
                    {
                        continue;
                    }

                    var tableModel = tables.ToList().Find(x => x.Tableno == order.TableNo.Trim());
                    if (tableModel != null)
                    {
                        order.TableName = tableModel.Tablename;
                        if (!string.IsNullOrEmpty(order.WayNo))
                        {
                            var tableWay = tableWayInfo.ToList().Find(x => x.WayNo == order.WayNo);
                            if (tableWay != null)
                            {
                                // With a known way, the name becomes for example "A01(2)" for
                                // table A01 and way name 2.
                                order.TableName = tableModel.Tablename + "(" + tableWay.WayName + ")";
                            }
                        }
                        else
                        {
                            // A null or empty way number is stored as '' for every table without
                            // one.
                            order.WayNo = "";
                        }

                        if (types != null && types.Count > 0)
                        {
                            order.TableType = types.FirstOrDefault(t => t.Typeno == tableModel.Typeno);
                        }
                    }

                    //获取菜品的最大flowId
                    orderSql0 = $"select max(ifnull(int_id,0)) from cybr_u_orderdish where trim(ch_billno)='{EscapeSql(tableBillNo)}' and ch_tableno = '{EscapeSql(order.TableNo)}' ";

                    if (!ClientConfig.Current.IsSqlite)
                    {
                        orderSql0 = orderSql0.Replace("ifnull", "coalesce");
                    }
                    var maxIntid = orderDbMapper.DatabaseHelper.ExecuteQueryAsSingle(orderSql0);

                    // PrePayDishCount takes the highest line id already in the formal orderdish
                    // table for this bill and table.
                    order.PrePayDishCount = maxIntid.TryInt();
                    order.OrderDishes = currentOrderDish.ToList().FindAll(x => x.ChTableno == order.TableNo.Trim()).ToList();
                    order.OrderDishes = order.OrderDishes.OrderBy(x => x.IntId).ToList();
                    order.OrderDishes.ToList().ForEach(x =>
                    {
                        x.TableName = order.TableName;
                        // Member pricing is marked on when the trimmed flag is Y or the raw flag
                        // is exactly P.
                        x.IfMemberPrice = (x.ChSpecialflagM ?? "").Trim() == "Y" || x.ChSpecialflagM == "P";

                        if (string.IsNullOrEmpty(x.VchSpec))
                        {
                            // Without a spec, the member price is the dish's member price, the
                            // regular price when that is 0, or 0 when the dish is unknown.
                            // Example: NumMPrice1 0 and NumPrice1 28 give 28.
                            x.NumMPrice = x.Dish == null ? 0 : (x.Dish.NumMPrice1 == 0 ? x.Dish.NumPrice1 : Convert.ToDecimal(x.Dish.NumMPrice1));
                            if (x.NumNum > 0)
                            {
                                // Division binds first, giving NumPriceOrg − NumChangamt / NumNum.
                                // Example: original price 30, change amount 10 and quantity 2 give
                                // 25. Lines with a quantity of 0 or less skip this, so there is no
                                // division by zero.
                                x.NumOrgChangePrice = x.NumPriceOrg.TryDec() - x.NumChangamt.TryDec() / x.NumNum;
                                if (x.NumPriceAddSuit.TryDec() > 0)
                                {
                                    // Per-unit suit surcharge, set only when the total is
                                    // positive. Example: 12 over 3 units gives 4.
                                    x.NumPerPriceAddSuit = x.NumPriceAddSuit.TryDec() / x.NumNum;
                                }
                            }
                        }
                        else
                        {
                            // A spec line uses the spec's member price when it exists and is not
                            // 0; otherwise it uses the same fallback as a line without a spec.
                            var spec = listspecs.ToList().Find(d => d.ChDishno.Trim() == x.ChDishno.Trim() && x.VchSpec == d.VchSpec);
                            if (spec == null || spec.NumMPrice1.HasValue == false || Convert.ToDecimal(spec.NumMPrice1) == 0)
                            {
                                if (x.Dish == null)
                                {
                                    x.NumMPrice = 0;
                                }
                                else
                                {
                                    x.NumMPrice = x.Dish.NumMPrice1 == 0 ? x.Dish.NumPrice1 : Convert.ToDecimal(x.Dish.NumMPrice1);
                                }
                            }
                            else
                            {
                                x.NumMPrice = Convert.ToDecimal(spec.NumMPrice1);
                            }

                            if (x.NumNum > 0)
                            {
                                x.NumOrgChangePrice = x.NumPriceOrg.TryDec() - x.NumChangamt.TryDec() / x.NumNum;
                                if (x.NumPriceAddSuit.TryDec() > 0)
                                {
                                    x.NumPerPriceAddSuit = x.NumPriceAddSuit.TryDec() / x.NumNum;
                                }
                            }
                        }
                    });
                    // The master's table list is filled only here and in the else branch below.
                    currentOrderTempMaster.Tables.Add(order);
                }
            }
            else
            {
                // When the mapped table list is null, a single pseudo-table Q000 carries every
                // dish of the bill.
                currentOrderTempMaster.Tables.Add(new OrderTempTableModel
                {
                    Billno = currentOrderTempMaster.Billno,
                    TableNo = "Q000",
                    TableName = "Q000",
                    OperID = currentOrderTempMaster.OperID,
                    DtOperdate = currentOrderTempMaster.OperDate,
                    OrderDishes = currentOrderDish.ToList(),
                    WayNo = "",
                });
            }
            #endregion
            // The whole rebuilt order is written to the log as JSON.
            Logger.WriteThirdApiLog($"GetOrderTempMasterByBillNo_WCT3 {table.Tableno}_{table.Billno} :{JsonConvert.SerializeObject(currentOrderTempMaster)}");
            return currentOrderTempMaster;
        }
        #endregion

        #region 查询订单

        /// <summary>
        /// 查询订单并返回详细信息
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public ThAPIResult ReturnOrder(string billno, string kind, string tableno, string member_no, string tableMemo = "", bool isShowYH = false)
        {
            // Builds the priced line list for one bill and table. It checks that dishes exist,
            // reads diners, memo and open time in shop mode "1", rebuilds the order, applies the
            // nearest discount project, adds any promotion deduction, and emits one line per dish.
            // Early exits return State false with a ThirdTableOrderModel in Data, while success
            // returns a List<ThirdReturnOrderDetailInfo>, so callers must handle both Data types.
            var result = new ThAPIResult() { State = false };
            ThirdTableOrderModel table_order = new ThirdTableOrderModel();
            table_order.bill_no = billno;
            table_order.table_no = tableno;

            try
            {
                // The stopwatch only feeds the timing entries in the log; it is restarted after
                // each checkpoint.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                Logger.WriteThirdApiLog($"[#003]ReturnOrder: 查询线下订单billno:{billno}  kind:{kind} tableno:{tableno} member_no:{member_no} isShowYH（结账时为true）:{isShowYH} ");

                // All work here runs as operator "0000", and the rebuilt order's operator is
                // overwritten with it below.
                OperatorModel operator_model = new OperatorModel();    //系统默认操作员，“0000”
                operator_model.VchOperID = "0000";

                // now_settime becomes the promotion line's kd_date; in shop mode "1" it is
                // replaced by the table's opening time.
                var now_settime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                stopwatch.Stop();
                Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-001 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                stopwatch.Restart();

                var dbhelper = ThirdAPIContext.Current.DbHelper;

                // The must-order dish list for the configured branch sets dish_must on matching
                // lines below.
                var dishMustList = CommonService.GetWct3MustDishList(ClientConfig.Current.BranchNo);

                stopwatch.Stop();
                Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-002 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                stopwatch.Restart();

                stopwatch.Restart();

                var result_list = new List<ThirdReturnOrderDetailInfo>();

                #region 查询点菜信息
                // Only the existence of one temp dish row for the bill is checked. No rows returns
                // #101, which the message reads as the bill being already settled.
                var sql = $"SELECT 1 FROM cybr_u_tmp_orderdish where ch_billno = '{EscapeSql(billno)}'";
                var obj = dbhelper.ExecuteQueryAsSingle(sql);
                var exist_dish = obj.TryStr("");
                if (string.IsNullOrEmpty(exist_dish))
                {
                    table_order.Details = null;
                    result.State = false;
                    result.Data = table_order;
                    result.Msg = "#101 未找到需要结账的菜品信息，请确认是否已经结账！";
                    return result;
                }
                #endregion
                // One diner is the default when the shop mode is not "1".
                int dinner_person = 1;   //兼容 多购，visous 结账时 不传入就餐人数
                string tablememo = "";
                if (ThirdAPIContext.Current.ShopMode == "1")
                {
                    #region 查询台账上的就餐人数

                    // Reads diners, note and opening time of this bill on this table; no row
                    // returns #102.
                    sql = $@"  Select  int_person, vch_memo, dt_operdate
	                                            from cybr_u_tmp_table 
	                                            where ch_billno = '{EscapeSql(billno)}' AND ch_tableno = '{EscapeSql(tableno)}' limit 1";

                    var dt_person_memo = dbhelper.ExecuteQueryAsDataTable(sql);
                    if (dt_person_memo == null || dt_person_memo.Rows.Count == 0)
                    {
                        table_order.Details = null;
                        result.State = false;
                        result.Data = table_order;
                        result.Msg = "#102 未找到开台信息，请确认是否已经结账！";
                        return result;
                    }

                    dinner_person = dt_person_memo.Rows[0]["int_person"].TryInt();
                    tablememo = dt_person_memo.Rows[0]["vch_memo"].TryStr();
                    // The stored opening time is parsed and reformatted. A value DateTime.Parse
                    // cannot read throws and ends in the catch below.
                    now_settime = DateTime.Parse(dt_person_memo.Rows[0]["dt_operdate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    Logger.WriteThirdApiLog("ReturnOrder 开单时间：" + now_settime);

                    #endregion
                }


                stopwatch.Stop();
                Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-003 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                stopwatch.Restart();
                // Opertime is set to now and matters only if the temp master or temp-table row has
                // to be created.
                DiningTableModel table_model = new DiningTableModel() { Tableno = tableno, Billno = billno, Opertime = System.DateTime.Now, Memo = tableMemo };
                var order = GetOrderTempMasterByBillNo_WCT3(table_model); //order为Null代表没有点菜的情况
                stopwatch.Stop();
                Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-004 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                stopwatch.Restart();

                #region 获取营业单
                if (order == null)
                {
                    table_order.Details = null;
                    result.State = false;
                    result.Data = table_order;
                    result.Msg = "#103 未找到订单点菜信息，请确认是否已经结账！";
                    return result;
                }
                // The rebuilt order's operator is forced to "0000" before conversion.
                order.OperID = operator_model.VchOperID;
                VipMemberModel vipModel = null;

                // The checkout model here only feeds discount and promotion calculation; nothing
                // in this method saves it.
                var checkout = new CheckoutMasterModel()
                {
                    OperID = operator_model.VchOperID,
                    DtOperdate = DateTime.Now,
                    Discount = 0,
                    Present = 0,
                    PayDiscount = 0,
                    State = "Y",
                    Computer = Computer.Instance.ComputerName,
                    PosNo = ClientConfig.Current.PosNo,
                    Gift = 0,
                    Giftflag = "N",
                    Upflag = "N",
                    DtDate = ClientConfig.Current.CurrentSettime,
                    IsExitChcekout = false
                };
                stopwatch.Stop();
                Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-005 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                stopwatch.Restart();

                // vipModel is null at this point, so the nearest marketing discount project is
                // applied to the order's lines in place. The cached order written below therefore
                // already carries it.
                if (vipModel == null)
                {
                    this.InitUseMarketingDisProject(order, checkout, operator_model.VchOperID);
                    stopwatch.Stop();
                    Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-006-2 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                    stopwatch.Restart();
                }

                // The temp order is converted into an order master, and the promotion and the
                // lines below are read from this converted object.
                var orderMaster = Wct3BusinessService.OrderTmpTOMaster(order);

                stopwatch.Stop();
                Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-007 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                stopwatch.Restart();

                if (vipModel != null)
                {
                    checkout.VipMember = vipModel;
                }
                var cashierSetting = SysSettingModel.CashierSettingModel.GetCashierSetting(ClientConfig.Current.PosNo);
                // The calculation works on a clone whose first table has the lines flagged
                // IsTikTokDish removed. Those lines therefore do not enter checkout.Calcuate,
                // while orderMaster keeps them.
                var calculateOrder = ClientConfig.Current.CloneSingle<OrderMasterModel>(orderMaster);

                calculateOrder.Tables[0].OrderDishes = calculateOrder.Tables[0].OrderDishes.Where(d => !d.IsTikTokDish).ToList();
                checkout.Calcuate(calculateOrder);

                #region 活动减免
                string msg = "";
                PromotionProModel meetDisProject = null;
                // CalcPromotionAmt returns the deduction and, by ref, a description and the
                // matching project.
                var amount = Wct3BusinessService.CalcPromotionAmt(orderMaster, checkout, ref msg, ref meetDisProject);

                // A positive deduction becomes an extra line of type "1" with dish number MMCX,
                // zero quantity and num_amt set to the negative amount, for example 8 becomes -8.
                // num_price shows the project's Amount, or 0 when no project was returned.
                if (amount > 0)
                {
                    result_list.Add(new ThirdReturnOrderDetailInfo()
                    {
                        ch_billno = billno,
                        issuccess = "Y",
                        ret_message = "OK",
                        ch_tableno = tableno,
                        num_num = 0,
                        num_price = meetDisProject == null ? 0 : meetDisProject.Amount,
                        num_price_add = 0,
                        int_discount = 0,
                        num_amt = -1 * amount,
                        num_amt_org = 0,
                        dishmemo = "",
                        int_person = dinner_person,
                        vch_billmemo = "",
                        ch_type = "1",
                        kd_date = now_settime,
                        ch_dishno = "MMCX",
                        ch_dishname = msg,
                        ch_seriesno = "",
                        vch_seriesname = "",
                        vch_spec = "",
                        ch_typeno = "",
                        vch_typename = "",
                    });
                }
                #endregion

                stopwatch.Stop();
                Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-008 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                stopwatch.Restart();
                decimal zje = 0;
                // Only the first table's dishes become lines.
                foreach (var item in orderMaster.Tables[0].OrderDishes)
                {
                    var kd_date = item.DtOperdate.ToString("yyyy-MM-dd HH:mm:ss");
                    // The original amount is the net quantity times the original price, and 0 for
                    // lines whose suit flag is Y. Example: 3 ordered, 1 returned and an original
                    // price of 25 give 50.
                    decimal item_org_amt = (item.NumNum - item.NumBack) * Convert.ToDecimal(item.NumPriceOrg);  //原价金额

                    if (!string.IsNullOrWhiteSpace(item.ChSuitflag) && item.ChSuitflag.Equals("Y", StringComparison.CurrentCultureIgnoreCase))
                    {
                        item_org_amt = 0;
                    }

                    zje += item.CalcuateDiscount() + item.CalcuateMemberPriceYHAmt();
                    // num_amt is 0 for lines flagged IsTikTokDish and for gifts. Otherwise it is
                    // ((NumNum − NumBack) × NumPrice + NumPriceAdd) × IntDiscount × 0.01. Example:
                    // 3 ordered, 1 returned, price 20, add-on 5 and discount 90 give (40 + 5) ×
                    // 0.9 = 40.5. Gifts show price 0, the [赠] name prefix and disfav "0", with
                    // their full value in present_amt. Series and type fields are read from
                    // item.Dish.
                    var add_item = new ThirdReturnOrderDetailInfo()
                    {
                        ch_billno = billno,
                        issuccess = "Y",
                        ret_message = "OK",
                        ch_tableno = tableno,

                        int_id = item.IntId,
                        num_num = (item.NumNum - item.NumBack),
                        num_price = item.ChPresentflag.IsTrue() ? 0 : item.NumPrice,
                        num_price_add = item.NumPriceAdd,
                        int_discount = item.IntDiscount,
                        present_amt = item.ChPresentflag.IsTrue() ? (item.NumNum - item.NumBack) * item.NumPrice : 0,
                        num_amt = item.IsTikTokDish || item.ChPresentflag.IsTrue() ? 0 : ((item.NumNum - item.NumBack) * item.NumPrice + item.NumPriceAdd) * item.IntDiscount * 0.01M,
                        num_amt_org = item_org_amt,   //原价金额
                        dishmemo = "",
                        int_person = dinner_person,
                        vch_billmemo = tablememo,
                        ch_type = "2",
                        kd_date = kd_date,
                        ch_dishno = item.ChDishno,
                        ch_dishname = (item.ChPresentflag.IsTrue() ? "[赠]" : "") + item.ChDishName,
                        ch_seriesno = item.Dish.ChSeriesno,
                        vch_seriesname = item.Dish.ChSeriesName,
                        vch_spec = item.VchSpec,
                        ch_typeno = item.Dish.ChTypeno,
                        vch_typename = item.Dish.ChTypeName,
                        disfav = item.ChPresentflag.IsTrue() ? "0" : "1"
                    };

                    #region 菜品备注/加料的信息

                    // Memo print texts are joined with commas and the trailing comma is removed;
                    // memos A and B give "A,B".
                    if (item.Memo != null)
                    {
                        foreach (var memo in item.Memo)
                        {
                            add_item.dishmemo += (memo.VchPrintMemo + ",");
                        }
                        add_item.dishmemo = add_item.dishmemo.TrimEnd(',');
                    }
                    #endregion

                    #region 是否要点菜
                    add_item.dish_must = false;
                    // A line is marked must-order when the list has the same trimmed dish number
                    // and the same trimmed spec, with a null spec counting as empty.
                    if (dishMustList != null)
                    {
                        var dishinfo = dishMustList.FirstOrDefault(o =>
                            o.ChDishno.Trim() == item.ChDishno.Trim() &&
                            (o.VchSpec == null ? string.Empty : o.VchSpec.Trim()) == (item.VchSpec == null ? string.Empty : item.VchSpec.Trim()));
                        if (dishinfo != null)
                            add_item.dish_must = true;
                    }
                    #endregion

                    #region 是否允许点券点菜
                    // ticket_amt repeats num_amt as text unless the dish type's DzqFlag is "N", in
                    // which case it is "0".
                    if (item.Dish.TypeModel.DzqFlag != "N")
                    {
                        add_item.ticket_amt = add_item.num_amt.ToString();
                    }
                    else
                    {
                        add_item.ticket_amt = "0";
                    }
                    #endregion

                    result_list.Add(add_item);
                }

                stopwatch.Stop();
                Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-009 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                stopwatch.Restart();


                result.State = true;
                result.Data = result_list;

                // The cache file is written only on success with isShowYH set, which happens when
                // GetTableOrderInfo was called with type "checkout". FinishPay reads the same file
                // name for checkout type "2" and checks it against the live dishes. The single &
                // evaluates both bools but gives the same result as &&.
                if (result.State & isShowYH)
                {
                    #region [添加到缓存的订单任务]
                    var filename = $"ThirdAPI_{billno}_{tableno}";
                    Logger.WriteThirdApiLog($"ThirdAPI ReturnOrder CreateOrderTask ：{filename}");
                    // The cache holds the rebuilt temp order with the discount project already
                    // applied, not the line list.
                    var wct3OrderTask = new WCT3OrderTaskModel { OrderTempMaster = order };
                    EvmetorFileAccess.CreateWCT3OrderTask(filename, wct3OrderTask);
                    #endregion
                }
                stopwatch.Stop();
                Logger.WriteThirdApiLog($"ReturnOrder ### 耗时-012 ### 【{stopwatch.Elapsed.TotalSeconds}秒】");
                stopwatch.Restart();
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception leaves State false with the exception message; Data stays unset.
                Logger.WriteThirdApiLog("WCT ReturnOrder查询线下订单时发生异常！", ex);
                result.State = false;
                result.Msg = ex.Message;
            }
            Logger.WriteThirdApiLog("WCT ReturnOrder查询线下订单返回结果:" + JsonConvert.SerializeObject(result));
            return result;
        }
        /// <summary>
        /// 初始化加载营销折扣方案
        /// </summary>
        /// <param name="order"></param>
        /// <param name="checkOut"></param>
        private void InitUseMarketingDisProject(OrderTempMasterModel order, CheckoutMasterModel checkOut, string operId)
        {
            // Applies the nearest marketing discount project, in place, to each eligible line of
            // every table. GetDiscountProOrderDishes chooses the lines, and each line takes the
            // project detail with the largest Discount for its dish's type number. When the
            // project's Dishflag is set, only dishes whose own ChDiscount flag is true are
            // changed. A changed line gets its price reset from NumPriceOrg1 unless it is a suit
            // item, takes the new discount, loses member pricing, and has its logs replaced by one
            // discount entry.
            OperatorModel oper = new OperatorModel() { VchOperID = operId };
            var service = ServiceProxy.Create<IDiscountProjectService>();
            // With no project in effect nothing changes, including the checkout's DiscountType.
            DiscountProjectModel selectedProjectDiscount = service.GetNearestMarketingDisProject();
            if (selectedProjectDiscount == null)
            {
                return;
            }

            foreach (var table in order.Tables)
            {

                this.GetDiscountProOrderDishes(table.OrderDishes).ToList().ForEach(d =>
                {
                    // Details are ordered by Discount descending and then filtered by trimmed type
                    // number, so the first match carries the largest Discount value. Example:
                    // details of 90 and 85 for one type pick 90.
                    var detail = selectedProjectDiscount.Details
                      .OrderByDescending(x => x.Discount)
                      .Where(x => x.TypeNo.Trim().Equals(d.Dish.ChTypeno.Trim()))
                      .FirstOrDefault();

                    if (detail != null)
                    {
                        if (checkOut != null)
                        {
                            // Any matching line marks the checkout's discount type as "B".
                            checkOut.DiscountType = "B";
                        }

                        if (selectedProjectDiscount.Dishflag.IsTrue())
                        {
                            if (d.Dish.ChDiscount.IsTrue())
                            {
                                if (!d.ChSuitflag.IsTrue())
                                {
                                    d.NumPrice = d.NumPriceOrg1.TryDec();
                                }
                                d.IntDiscount = detail.Discount;
                                d.ChSpecialflagM = "N";
                                d.vch_reason = string.Empty;
                                d.vch_impower = oper.VchOperID;
                                // With Dishflag set, the project name carries the discount value,
                                // so name X and discount 90 give "X90". Without Dishflag the name
                                // is used alone.
                                d.ProjectName = selectedProjectDiscount.ProjectName + detail.Discount.ToString();

                                if (d.Logs == null)
                                {
                                    d.Logs = new List<OrderDishLogModel>();
                                }
                                // Earlier logs on the line are cleared, so only this discount
                                // entry remains.
                                d.Logs.Clear();
                                d.Logs.Add(new OrderDishLogModel()
                                {
                                    OrderDishId = d.UUID,
                                    Operdate = DateTime.Now,
                                    OperID = operId,
                                    Upflag = "N",
                                    Memo = "折扣方案:" + selectedProjectDiscount.ProjectName,
                                    Impower = operId,
                                    Reason = string.Empty,
                                    Type = ((int)OrderDishLogType.折扣).ToString(),
                                });
                            }
                        }
                        else
                        {
                            if (!d.ChSuitflag.IsTrue())
                            {
                                d.NumPrice = d.NumPriceOrg1.TryDec();
                            }
                            d.IntDiscount = detail.Discount;
                            d.ChSpecialflagM = "N";
                            d.vch_reason = string.Empty;
                            d.vch_impower = oper.VchOperID;
                            d.ProjectName = selectedProjectDiscount.ProjectName;
                            if (d.Logs == null)
                            {
                                d.Logs = new List<OrderDishLogModel>();
                            }
                            d.Logs.Clear();
                            d.Logs.Add(new OrderDishLogModel()
                            {
                                OrderDishId = d.UUID,
                                Operdate = DateTime.Now,
                                OperID = operId,
                                Upflag = "N",
                                Memo = "折扣方案:" + selectedProjectDiscount.ProjectName,
                                Impower = operId,
                                Reason = string.Empty,
                                Type = ((int)OrderDishLogType.折扣).ToString(),
                            });
                        }
                    }

                });
            }
        }
        /// <summary>
        /// Keeps the lines an ordinary discount may apply to. A line must not be flagged
        /// IsTikTokDish, its dish must allow discount, and it must not be a gift. Its ChConsult
        /// must be outside "12", it must not be favourable, its special flag must be N or Y in any
        /// case, and it must carry no allowance, no member price and no suit flag. The Where chain
        /// is lazy, so the filters run only when the result is enumerated.
        /// </summary>
        public IEnumerable<OrderDishModel> GetNormalOrderDishes(IEnumerable<OrderDishModel> orderDishes)
        {
            Func<OrderDishModel, bool> where1 = orderDish => !orderDish.IsTikTokDish;
            Func<OrderDishModel, bool> where2 = orderDish => orderDish.Dish.ChDiscount.IsTrue();
            Func<OrderDishModel, bool> where3 = orderDish => !orderDish.ChPresentflag.IsTrue();
            // "12".IndexOf(x) < 0 drops ChConsult values "1", "2" and "12". An empty string is
            // found at index 0, so it is dropped too.
            Func<OrderDishModel, bool> where4 = orderDish => "12".IndexOf(orderDish.ChConsult) < 0;
            Func<OrderDishModel, bool> where5 = orderDish => !orderDish.ChFaviurable.IsTrue();
            Func<OrderDishModel, bool> where6 = orderDish => "N".Equals(orderDish.ChSpecialflag, StringComparison.CurrentCultureIgnoreCase) || "Y".Equals(orderDish.ChSpecialflag, StringComparison.CurrentCultureIgnoreCase);
            Func<OrderDishModel, bool> where7 = orderDish => !orderDish.ChAllowanceflag.IsTrue();
            Func<OrderDishModel, bool> where8 = orderDish => !orderDish.IfMemberPrice;
            Func<OrderDishModel, bool> where9 = orderDish => !orderDish.ChSuitflag.IsTrue();

            return orderDishes.Where(where1).Where(where2).Where(where3).Where(where4).Where(where5).Where(where6).Where(where7).Where(where8).Where(where9);
        }

        /// <summary>
        /// Removes lines flagged IsTikTokDish and lines marked isPlusPrice; the filter is lazy like
        /// the others.
        /// </summary>
        public IEnumerable<OrderDishModel> FilterPlusPrice(IEnumerable<OrderDishModel> orderDishes)
        {
            Func<OrderDishModel, bool> where1 = orderDish => !orderDish.IsTikTokDish;
            Func<OrderDishModel, bool> where2 = orderDish => !orderDish.isPlusPrice;

            return orderDishes.Where(where1).Where(where2);
        }

        /// <summary>
        /// Same rules as GetNormalOrderDishes without the dish-level discount and allowance tests,
        /// for price-based offers.
        /// </summary>
        public IEnumerable<OrderDishModel> GetNormalOrderDishesForPriceYH(IEnumerable<OrderDishModel> orderDishes)
        {
            Func<OrderDishModel, bool> where1 = orderDish => !orderDish.IsTikTokDish;
            Func<OrderDishModel, bool> where3 = orderDish => !orderDish.ChPresentflag.IsTrue();
            Func<OrderDishModel, bool> where4 = orderDish => "12".IndexOf(orderDish.ChConsult) < 0;
            Func<OrderDishModel, bool> where5 = orderDish => !orderDish.ChFaviurable.IsTrue();
            Func<OrderDishModel, bool> where6 = orderDish => "N".Equals(orderDish.ChSpecialflag, StringComparison.CurrentCultureIgnoreCase) || "Y".Equals(orderDish.ChSpecialflag, StringComparison.CurrentCultureIgnoreCase);
            Func<OrderDishModel, bool> where8 = orderDish => !orderDish.IfMemberPrice;
            Func<OrderDishModel, bool> where9 = orderDish => !orderDish.ChSuitflag.IsTrue();

            return orderDishes.Where(where1).Where(where3).Where(where4).Where(where5).Where(where6).Where(where9).Where(where8);
        }

        /// <summary>
        /// Stricter variant. The special flag must be N. A suit item passes only when its dish has
        /// DiscountStatus. A line is dropped when any non-suit line names it as ParentFlowid, a
        /// test that scans the whole input for each candidate.
        /// </summary>
        public IEnumerable<OrderDishModel> GetNewNormalOrderDishes(IEnumerable<OrderDishModel> orderDishes)
        {
            Func<OrderDishModel, bool> where1 = orderDish => !orderDish.IsTikTokDish;
            Func<OrderDishModel, bool> where2 = orderDish => orderDish.Dish.ChDiscount.IsTrue();
            Func<OrderDishModel, bool> where3 = orderDish => !orderDish.ChPresentflag.IsTrue();
            Func<OrderDishModel, bool> where4 = orderDish => "12".IndexOf(orderDish.ChConsult) < 0;
            Func<OrderDishModel, bool> where5 = orderDish => !orderDish.ChFaviurable.IsTrue();
            Func<OrderDishModel, bool> where6 = orderDish => "N".Equals(orderDish.ChSpecialflag, StringComparison.CurrentCultureIgnoreCase);
            Func<OrderDishModel, bool> where7 = orderDish => !orderDish.ChAllowanceflag.IsTrue();
            Func<OrderDishModel, bool> where8 = orderDish => !orderDish.ChSuitflag.IsTrue() || orderDish.Dish.DiscountStatus;//套餐

            Func<OrderDishModel, bool> where9 = orderDish => orderDishes.Count(d => !d.ChSuitflag.IsTrue() && d.ParentFlowid == orderDish.IntId) == 0;//子菜是实价菜
            Func<OrderDishModel, bool> where10 = orderDish => !orderDish.IfMemberPrice;

            return orderDishes.Where(where1).Where(where2).Where(where3).Where(where4).Where(where5).Where(where6).Where(where7).Where(where8).Where(where9).Where(where10);
        }

        /// <summary>
        /// Picks the lines a discount project may touch, testing each line on its own. Dish numbers
        /// DIS0000, DIS0001 and DIS0002 and lines flagged IsTikTokDish are skipped first. A line
        /// then passes only if it is not a gift and not favourable, has ChConsult outside "12",
        /// special flag N and no allowance, has ParentFlowid null or at most 1, has a dish not
        /// marked ChCurflag, and is not named as parent by any non-suit line. Every accepted line
        /// is logged.
        /// </summary>
        public IEnumerable<OrderDishModel> GetDiscountProOrderDishes(IEnumerable<OrderDishModel> orderDishes)
        {
            var discountProOrderDishes = new List<OrderDishModel>();

            foreach (var item in orderDishes)
            {
                if (!item.ChDishno.Equals("DIS0000") && !item.ChDishno.Equals("DIS0001")
                && !item.ChDishno.Equals("DIS0002") && !item.IsTikTokDish)
                {
                    var orderDishesTemp = new List<OrderDishModel> { item };

                    Func<OrderDishModel, bool> where3 = orderDish => !orderDish.ChPresentflag.IsTrue();
                    Func<OrderDishModel, bool> where4 = orderDish => "12".IndexOf(orderDish.ChConsult) < 0;
                    Func<OrderDishModel, bool> where5 = orderDish => !orderDish.ChFaviurable.IsTrue();
                    Func<OrderDishModel, bool> where6 = orderDish => "N".Equals(orderDish.ChSpecialflag, StringComparison.CurrentCultureIgnoreCase);
                    Func<OrderDishModel, bool> where7 = orderDish => !orderDish.ChAllowanceflag.IsTrue();
                    // ParentFlowid null, 0 or 1 passes; 2 or more fails.
                    Func<OrderDishModel, bool> where8 = orderDish => orderDish.ParentFlowid == null || orderDish.ParentFlowid <= 1;  //半份，即次份
                    Func<OrderDishModel, bool> where10 = orderDish => orderDish.Dish == null || !orderDish.Dish.ChCurflag.IsTrue();    //特价菜不参与活动

                    // Looks through the full input list, not the one-item list, for non-suit lines
                    // that name this line as their parent.
                    Func<OrderDishModel, bool> where9 = orderDish => orderDishes.Count(d => !d.ChSuitflag.IsTrue() &&
                                                                                    d.ParentFlowid == orderDish.IntId) == 0;//子菜是实价菜

                    var dishselect = orderDishesTemp.Where(where3).Where(where4).Where(where5).Where(where6).Where(where7).Where(where8).Where(where10).Where(where9).FirstOrDefault();
                    if (dishselect != null)
                    {
                        discountProOrderDishes.Add(dishselect);
                        Logger.WriteThirdApiLog("折扣方案算特价:" + JsonConvert.SerializeObject(dishselect));
                    }
                }
            }

            return discountProOrderDishes;
        }

        #endregion

        #region 确认落单
        /// <summary>
        /// 确认落单
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public ThAPIResult OrderConfirm(string branchno, ThirdConfirmOrderParamModel order)
        {
            // Confirms an order for one table, accepted only in shop mode "1". Confirmations are
            // serialised per table number, and the order sound is played afterwards when enabled.
            Logger.WriteThirdApiLog("OrderConfirm param：" + JsonConvert.SerializeObject(order));
            var result = new ThAPIResult() { State = true };
            // Any shop mode other than "1" is refused before any lock is taken.
            if (ThirdAPIContext.Current.ShopMode != "1")
            {
                result.State = false;
                result.Msg = "营业模式匹配错误，当前门店为快餐，无法执行正餐落单处理！";
                return result;
            }

            string tableno = order.table_no;
            string table_lock;
            // Under the dictionary's lock, the table's lock object is created on first use and its
            // reference count raised. The reference is taken before the try, and the finally block
            // always releases it whether or not the monitor was obtained, so ReleaseLockRef can
            // drop the object once no request holds or waits on it.
            lock (_wctlocks)
            {
                if (!_wctlocks.ContainsKey(tableno))
                {
                    Logger.WriteThirdApiLog($"【C001】Confirm落单，餐桌号：{tableno}");
                    _wctlocks.Add(tableno, Guid.NewGuid().ToString()); //init
                }
                table_lock = _wctlocks[tableno];
                AddLockRef(_wctlock_refs, tableno);
            }

            var deal_lock = false;
            try
            {
                // Waits up to 15 seconds for other confirmations on the same table.
                Monitor.TryEnter(table_lock, 15000, ref deal_lock);
                if (deal_lock)
                {
                    Logger.WriteThirdApiLog($"【C002】Confirm落单，加锁，超时时间15秒，餐桌号：{tableno}");
                    result = this.ConfirmNew(order);
                    if (!result.State)
                    {
                        Logger.WriteThirdApiLog($"【C003】Confirm落单，加锁，超时时间15秒，餐桌号：{tableno}");
                        return result;
                    }

                    //读取语音播报的设置
                    var sysParamService = ServiceProxy.Create<ISysParameterService>();
                    // After a successful confirm, the sound plays only when sys_IsSMOrderSound is
                    // "true", trimmed and in any case.
                    var alert = sysParamService.GetSysParmsValue("sys_IsSMOrderSound");

                    if (!string.IsNullOrWhiteSpace(alert) && "true" == alert.Trim().ToLower())
                    {
                        this.VoiceAlert();   //播报
                    }
                }
                else
                {
                    // A timeout answers that the table is busy; the request can be retried.
                    result.State = false;
                    result.Msg = $"餐桌【{tableno}】正在处理中，请稍后重试！";
                }
            }
            catch (Exception ex)
            {
                Logger.WriteThirdApiLog("微餐厅3：Confirm落单时发生异常！", ex);
                result.State = false;
                result.Msg = ex.Message;
            }
            finally
            {
                if (deal_lock)
                {
                    Logger.WriteThirdApiLog($"【C004】Confirm落单执行完成，解锁，餐桌号：{tableno}");
                    Monitor.Exit(table_lock);
                }
                ReleaseLockRef(_wctlocks, _wctlock_refs, tableno);
            }

            return result;
        }

        /// <summary>
        /// Validates and places one order. The table must exist. With a bill number, the request's
        /// uid must not be confirmed already, the table must not be locked, and it must still hold
        /// that bill. Without one, the table is opened and its new bill is used. The order is then
        /// built, checked against sell-out limits and minimum spend, saved through
        /// ConfirmNewFinish, and its uid recorded so that a repeat of the same request is refused.
        /// </summary>
        private ThAPIResult ConfirmNew(ThirdConfirmOrderParamModel confirm_order)
        {
            string billno = confirm_order.bill_no;
            string tableno = confirm_order.table_no;
            int dinner_person = confirm_order.dinner_person;
            string member_no = confirm_order.member_no;
            string uid = confirm_order.uid;
            string note = confirm_order.note;
            var listDish = confirm_order.dish_lst;
            try
            {
                var dbhelper = ThirdAPIContext.Current.DbHelper;

                #region 落单前检查：ChState 餐桌状态， operId，开台状态   premper, uid

                // The current operator appears only in the locked-table message; the order itself
                // is saved as "0000".
                var operId = Singleton<OperatorModel>.Instance == null ? "" : Singleton<OperatorModel>.Instance.VchOperID;

                var obj = dbhelper.ExecuteQueryAsSingle($@"Select count(0) from cybr_bt_table where  ch_tableno = '{EscapeSql(tableno)}' ");
                if (obj.TryInt() <= 0)
                {
                    var mess = $"#1 餐桌【{tableno}】不存在，无法下单！";
                    Logger.WriteThirdApiLog($"【ConfirmNew #001】落单失败: '{billno}','{tableno}', 结果：retcode:{false}:message:{mess}");
                    return new ThAPIResult()
                    {
                        State = false,
                        Msg = mess
                    };
                }


                if (!string.IsNullOrWhiteSpace(billno))  //处理并发加菜问题
                {
                    // A false result means this bill, table and uid were already confirmed. The
                    // record is written by SaveWCTPush after a successful save below, under the
                    // key "billno-tableno-uid".
                    if (!Wct3BusinessService.ExsitWCTOrderConfirmPush(billno.Trim(), tableno.Trim(), uid))
                    {
                        return new ThAPIResult()
                        {
                            State = false,
                            Msg = "此订单已经落单,不需要再次落单！"
                        };
                    }

                    var locked = dbhelper.ExecuteQueryAsSingle($@"Select ch_lockflag from cybr_bt_table where ch_billno = '{EscapeSql(billno)}' AND ch_tableno = '{EscapeSql(tableno)}'").TryStr().ToUpper();
                    if (locked == "Y")
                    {
                        var mess = $"#2 服务员【{operId}】正在操作该餐桌，请重试或问询服务员！";
                        Logger.WriteThirdApiLog($"【ConfirmNew #002】落单失败: '{billno}','{tableno}', 结果：retcode:{false}:message:{mess}");
                        return new ThAPIResult()
                        {
                            State = false,
                            Msg = mess
                        };
                    }

                    obj = dbhelper.ExecuteQueryAsSingle($@"   select coalesce(a.ch_billno, '')
                                                                                        from cybr_bt_table a 
                                                                                        where  trim(a.ch_tableno) = '{EscapeSql(tableno.Trim())}' ");

                    // The table's current bill must equal the one sent; a difference means the
                    // table was reopened after the client read it.
                    if (!string.IsNullOrWhiteSpace(billno) && obj.TryStr() != billno)
                    {
                        var mess = $"#3 下单传如单号与当前操作的单号不一致，当前餐桌可能已被重新开台，请联系服务员确认！";
                        Logger.WriteThirdApiLog($"【ConfirmNew #002-1】落单失败: '{billno}','{tableno}', 结果：retcode:{false}:message:{mess}  " +
                                                $"当前餐桌上获取到的billno:{obj} ");
                        return new ThAPIResult()
                        {
                            State = false,
                            Msg = mess
                        };
                    }
                }
                else
                {
                    // With no bill number, the table is opened here with the requested diners, and
                    // the new bill number is taken from Data.
                    var result = this.OpenTable(tableno, dinner_person, operId);
                    if (!result.State)
                    {
                        return result;
                    }
                    billno = result.Data.TryStr();
                }
                #endregion


                // The order is built as operator "0000" from the client's dish list, with every
                // line on one table.
                var order = GetMasterModel(billno, tableno, listDish, note, "0000");

                #region 沽清检查

                var dishList = order.Tables[0].OrderDishes;

                if (dishList != null && dishList.Count > 0)
                {
                    // Sell-out rules are looked up by dish number only and then matched to lines
                    // by DishNoAndSpec.
                    IList<DishWarnModel> dishWarnModels = ServiceProxy.Create<IDishWarnService>().GetDishWarnForDishes(dishList.Select(o => new DishModel { ChDishno = o.ChDishno }).ToList());
                    if (dishWarnModels != null && dishWarnModels.Count > 0)
                    {
                        StringBuilder sbWarnMessage = new StringBuilder();
                        foreach (var item in dishWarnModels)
                        {
                            var currentDishList = dishList.Where(d => d.DishNoAndSpec == item.DishNoAndSpec);
                            if (currentDishList != null && currentDishList.Count() > 0)
                            {
                                decimal curOrderItemCnt = 0;
                                currentDishList.ToList().ForEach(d =>
                                {
                                    curOrderItemCnt += d.NumNum - d.NumBack;
                                });
                                // A rule fails when this order's net quantity plus the amount
                                // already sold exceeds the limit. Example: limit 10 and 8 sold, so
                                // ordering 3 gives 11 > 10 and is refused, while ordering 2 gives
                                // 10 and passes. Every failing dish is listed in one message.
                                if (curOrderItemCnt + item.NumSale > item.NumWarn)
                                {
                                    sbWarnMessage.AppendFormat("品项:{0}，沽清数量为:{1}，已售:{2}，本次销售:{3}，无法继续销售；", item.DishNameAndSpec, item.NumWarn, item.NumSale, curOrderItemCnt);
                                }
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(sbWarnMessage.ToString()))
                        {
                            return new ThAPIResult() { State = false, Msg = sbWarnMessage.ToString() };
                        }
                    }
                }

                #endregion


                try
                {
                    // A member number is attached to the first table only.
                    if (!string.IsNullOrWhiteSpace(member_no) && order != null && order.Tables.Count > 0)
                    {
                        order.Tables[0].MemberNo = member_no;
                    }

                    // Dishes already on this bill and table count toward the minimum-spend test
                    // together with the new order's cost.
                    var currentOrderDish = _tableTempService.GetOrderDishesInfoByBillnoAndTableno(billno, tableno);
                    decimal costAmt = 0;

                    if (currentOrderDish != null && currentOrderDish.Count > 0)
                    {
                        costAmt = currentOrderDish.CalcuateCostAmount();   //算上此次需要下单的金额
                    }

                    var sql = $@"	Select coalesce(b.minimum_consumption, 0) as minimum_consumption
	                                                                                            from cybr_bt_table a
		                                                                                            inner join cybr_bt_table_type b on a.ch_typeno = b.ch_typeno
 	                                                                                            where a.ch_tableno = '{EscapeSql(tableno)}' ";

                    var minimumConsumption = dbhelper.ExecuteQueryAsSingle(sql).TryDec();

                    // A positive minimum from the table type applies. Example: minimum 200,
                    // existing 120 and new 50 give 170 < 200, so the order is refused. A total of
                    // 0 is never refused.
                    if (minimumConsumption > 0)
                    {
                        var orderDishCost = order.Tables[0].Cost + costAmt;
                        if (orderDishCost > 0 && orderDishCost < minimumConsumption)
                        {
                            var mess0 = $"餐桌【{tableno}】有最低消费【{minimumConsumption.ToString("#0.00")}】，当前落单菜品消费金额【{orderDishCost.ToString("#0.00")}】小于最低消费，不允许下单！";
                            Logger.WriteThirdApiLog(mess0);
                            return new ThAPIResult()
                            {
                                State = false,
                                Msg = mess0
                            };
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors in this check are logged and the order continues without it.
                    Logger.ErrorLog($"[billno:{billno}] [tableno:{tableno}]  检查低消发生异常！", ex);
                }

                // Diners and operator are set on the table just before saving.
                order.Tables[0].Person = dinner_person;
                order.Tables[0].OperID = "0000";
                var resultModel = this.ConfirmNewFinish(order);
                Logger.WriteThirdApiLog("finish" + resultModel.State.ToString() + "  " + resultModel.Msg);
                if (resultModel.State)
                {
                    // Records the bill-table-uid key, so ExsitWCTOrderConfirmPush refuses the same
                    // request later.
                    Wct3BusinessService.SaveWCTPush($"{billno.Trim()}-{tableno.Trim()}-{uid}", "OrderConfirm", "");
                    return resultModel;
                }
                else
                {
                    return resultModel;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteThirdApiLog("【ConfirmNew #003】ConfirmNew 落单失败！" + ex.ToString());
                return new ThAPIResult()
                {
                    State = false,
                    Msg = ex.Message
                };
            }
        }

        #endregion

        #region 落单post数据
        /// <summary>
        /// 确认点菜完成，启动打印
        /// </summary>
        /// <param name="order"></param>
        public ThAPIResult ConfirmNewFinish(OrderTempMasterModel order)
        {
            // Saves the regular lines of the first table as temp order dishes in one PostgreSQL
            // transaction, prints them after commit, and asks the table screen to refresh. Lines
            // flagged IsTikTokDish or IsMTTicketDish are left out of the save. With no regular
            // lines nothing is saved and the result is State true.
            var result = new ThAPIResult() { State = false };

            var kitchen_state = true;  //厨打
            var save_state = true; //保存

            #region 落单判断
            var order_list = order.Tables[0].OrderDishes
                .Where(p => !(p.IsTikTokDish) && !p.IsMTTicketDish);
            var order_dish_tiktok = order.Tables[0].OrderDishes
                .Where(p => (p.IsTikTokDish));
            var order_dish_mt_dytickets = order.Tables[0].OrderDishes
                .Where(p => (p.IsMTTicketDish));
            // The order is copied through JSON, so replacing the copy's dish list does not change
            // the caller's order.
            string order_json = JsonConvert.SerializeObject(order);
            if (order_list != null && order_list.Count() > 0)
            {
                var save_model = new ThAPIResult() { State = false };
                // kitchen_state turns false for the save and back to true only after a successful
                // commit. save_state stays true, so the result follows the save alone.
                kitchen_state = false;
                var sav_order = JsonConvert.DeserializeObject<OrderTempMasterModel>(order_json);
                sav_order.Tables[0].OrderDishes = order_list.ToList();
                using (var posdb = new PGSqlHelper(GlobalConfig.Current.PGSQLConnectionStrings))
                {
                    try
                    {
                        posdb.BeginTransaction();
                        string errMsg = string.Empty;
                        var toperid = ThirdAPIContext.Current.OperOriginal;
                        foreach (var item in sav_order.Tables)
                        {
                            foreach (var item_dish in item.OrderDishes)
                            {
                                // Every saved line records ThirdAPIContext's OperOriginal as its
                                // computer.
                                item_dish.VchComputer = toperid;
                            }
                        }
                        // SaveTmpOrder returns false with errMsg on a business failure; the
                        // transaction is then aborted and that message returned.
                        var flag = Wct3BusinessService.SaveTmpOrder(posdb, sav_order, ref errMsg, "0");

                        save_model.State = flag;
                        save_model.Msg = errMsg;

                        if (flag)
                        {
                            posdb.CompleteTransaction();
                            try
                            {
                                // Printing runs only after commit. A print error is logged and
                                // does not fail the order.
                                Print(sav_order);
                            }
                            catch (Exception pe)
                            {
                                Logger.WriteThirdApiLog("ConfirmNewFinish Print", pe);
                            }
                        }
                        else
                            posdb.AbortTransaction();
                    }
                    catch (Exception e)
                    {
                        posdb.AbortTransaction();
                        Logger.WriteThirdApiLog("pr_wct_finish", e);
                        save_model.State = false;
                        save_model.Msg = e.Message;
                    }
                    Logger.WriteThirdApiLog($"正餐落单 ConfirmNewFinish 【#001】：落单结果：{JsonConvert.SerializeObject(save_model)}！");
                    if (!save_model.State)
                        return save_model;
                    else
                        kitchen_state = true;
                }
            }
            #endregion


            #region 加料触发后刷新界面

            try
            {
                // The refresh callback is optional, and its errors are logged and ignored.
                if (Wct3BusinessService.RefreshFrmTable != null)
                {
                    Logger.LogSystem("正餐落单 ConfirmNewFinish 【#004】：扫码点餐落单/暂结 后刷新餐桌界面！");
                    Wct3BusinessService.RefreshFrmTable();
                }
            }
            catch (Exception ex)
            {
                Logger.LogSystem("正餐落单 ConfirmNewFinish 【#005】：扫码点餐落单/暂结 后刷新餐桌界面时发生异常！");
                Logger.ErrorLog("正餐落单 ConfirmNewFinish 【#005】：扫码点餐落单/暂结 后刷新餐桌界面时发生异常！", ex);
            }

            #endregion
            if (kitchen_state & save_state)
            {
                result.State = true;
            }
            else
            {
                result.State = false;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Turns the client's dish list into a new temp order with one table. Each line keeps the
        /// client's id, prices and flags. The special flag and ticket codes decide the consult,
        /// gift, special and WirlessNo values, and the local dish definition supplies the member
        /// price. Lines marked P or H are tied to the nearest earlier normal line, memos become
        /// OrderDishMemoModel entries, and the table cost is calculated at the end.
        /// </summary>
        private OrderTempMasterModel GetMasterModel(string billno, string tableno, List<ThirdConfirmOrderDishModel> listDish, string note, string operId = "")
        {
            var now_settime = ClientConfig.Current.CurrentSettime.ToString("yyyy-MM-dd HH:mm:ss");
            string busytype = new CommonService().DetermineBusyType(null, null);

            var currentOrderTempMaster = new OrderTempMasterModel();
            currentOrderTempMaster.Billno = billno;
            currentOrderTempMaster.State = "1";
            // Business follows the same "pos" rule used when a temp master is created.
            currentOrderTempMaster.Business = ClientConfig.Current.SaleMode.ToLower() == "pos" ? "1" : "2";
            currentOrderTempMaster.OperID = operId;
            currentOrderTempMaster.Bustype = busytype;
            currentOrderTempMaster.OperDate = DateTime.Now;
            var currentTable = new OrderTempTableModel()
            {
                Billno = billno,
                TableNo = tableno,
                State = "1",
                OperID = currentOrderTempMaster.OperID,
                DtOperdate = DateTime.Now,
                OrderDishes = new List<OrderDishModel>(),
                Waiter = currentOrderTempMaster.OperID
            };
            DateTime kdtime = DateTime.Now;
            var dishList = ServiceProxy.Create<IDishService>().GetAllDishes(false, false) as IList<DishModel>;

            // With IsTest set, dishes 02004 and 0301008 get random ticket codes and then go
            // through the ticket branches below.
            if (ClientConfig.Current.IsTest) //测试代码
            {
                Random rad = new Random();
                var tt = listDish.Find(x => x.dishno == "02004");
                var dd = listDish.Find(x => x.dishno == "0301008");
                if (tt != null)
                {
                    tt.meituancode = rad.Next(1000000, 9999999) + "^10^5.9^5.9^spoineasdnaeeeenkwwo";
                }
                if (dd != null)
                {
                    dd.dytickets = rad.Next(1000000, 9999999) + "^321^" + rad.Next(10000000, 99999999) + "^0301008^10^7^7.9^7.9";
                }
            }


            // A null or empty list still returns an order with one table and no dishes.
            if (listDish != null && listDish.Count() > 0)
            {
                foreach (var dish in listDish)
                {
                    var zuofaFlag = "0";
                    var presentFlag = "N";
                    // Special "P" with a positive price becomes consult "A"; with a price of 0 or
                    // less it becomes a gift.
                    if (dish.special == "P")
                    {
                        //allowanceflag
                        if (dish.price > 0)
                        {
                            zuofaFlag = "A";
                        }
                        else
                        {
                            presentFlag = "Y";
                        }
                    }

                    // Any ticket code forces special to "N", so a ticketed line never gets consult
                    // "3" below; the P handling above has already run.
                    if (!string.IsNullOrWhiteSpace(dish.dytickets) || !string.IsNullOrEmpty(dish.meituancode))
                    {
                        dish.special = "N";
                    }

                    if (dish.special == "Y")
                    {
                        zuofaFlag = "3";
                    }

                    var currentTableDish = new OrderDishModel
                    {
                        ChBillno = billno,
                        ChTableno = tableno,
                        IntId = dish.id,
                        IntOldid = dish.id,
                        ChDishno = dish.dishno,
                        VchOperID = currentOrderTempMaster.OperID,
                        VchComputer = ThirdAPIContext.Current.OperOriginal,
                        PosNo = ClientConfig.Current.PosNo,
                        VchSpec = dish.spec ?? "",
                        NumNum = dish.num,
                        NumPrice = dish.price,
                        NumPriceOrg = dish.price_org,
                        NumPriceOrg1 = dish.price,
                        NumPriceAddSuit = dish.amt_change,//套餐加价差价
                        NumPriceAdd = dish.amt_add,//加价加多少钱
                        ChSuitflag = dish.suitflag,//是否为套餐
                        ChSuitno = dish.suitno,//套餐编号
                        ChPresentflag = presentFlag,
                        ChConsult = zuofaFlag,//0正常 A折扣 1商量
                        ChDishflag = dish.dishflag,//从属关系
                        DtOperdate = kdtime,
                        ChSpecialflag = dish.special,
                        IntDiscount = 100,
                        ChSaveflag = "0",
                        is_tea_fee = dish.waterfree.IsTrue() ? "1" : "0",
                        Memo = new List<OrderDishMemoModel>()
                    };

                    // Ticket lines record "TikTokInfo:" or "MT_WCT:" plus the code in WirlessNo
                    // and, unless they are suit items, are priced at the original price. Without a
                    // ticket, a non-zero price below a non-zero original price marks the line
                    // special "Y"; for example 18 against 20.
                    if (!string.IsNullOrWhiteSpace(dish.dytickets))
                    {
                        string wirlessNo = string.Format("TikTokInfo:{0}", dish.dytickets);
                        currentTableDish.WirlessNo = wirlessNo;
                        if (!currentTableDish.ChSuitflag.IsTrue())
                        {
                            currentTableDish.NumPrice = dish.price_org;
                        }
                        currentTableDish.ChSpecialflag = "N"; //接官做特价的情况
                    }

                    else if (!string.IsNullOrEmpty(dish.meituancode))
                    {
                        string wirlessNo = string.Format("MT_WCT:{0}", dish.meituancode);
                        currentTableDish.WirlessNo = wirlessNo;
                        if (!currentTableDish.ChSuitflag.IsTrue())
                        {
                            currentTableDish.NumPrice = dish.price_org;
                        }
                        currentTableDish.ChSpecialflag = "N"; //接官做特价的情况
                    }
                    else if (dish.price != decimal.Zero && dish.price_org != decimal.Zero && dish.price < dish.price_org && currentTableDish.ChSpecialflag.Trim().ToUpper() != "Y")
                    {
                        //添加计算过集点优惠的菜 并非特价
                        currentTableDish.ChSpecialflag = "Y";
                    }

                    // More than one definition with the same trimmed number makes SingleOrDefault
                    // throw; none gives null.
                    var dish_info = dishList.Where(d => d.ChDishno.Trim().Equals(currentTableDish.ChDishno.Trim())).SingleOrDefault();

                    #region 会员价
                    if (dish_info == null)
                    {
                        currentTableDish.NumMPrice = currentTableDish.NumPriceOrg;
                    }
                    else
                    {
                        // The member price falls back to the original price when the dish is
                        // unknown or its member price is 0.
                        currentTableDish.NumMPrice = dish_info.NumMPrice1 == decimal.Zero ? currentTableDish.NumPriceOrg : dish_info.NumMPrice1;
                    }
                    #endregion


                    currentTableDish.Dish = dish_info;
                    // NumPriceOrg1 was first set to the client's price and is replaced here by the
                    // original price. InitUseMarketingDisProject later resets NumPrice from this
                    // value.
                    currentTableDish.NumPriceOrg1 = currentTableDish.NumPriceOrg;

                    // Lines with special "P" or "H" take as parent the id of the closest earlier
                    // line with special "N". Example: ids 1 (N), 2 (P) and 3 (H) give parent 1 to
                    // both 2 and 3.
                    if (currentTableDish.ChSpecialflag == "P" || currentTableDish.ChSpecialflag == "H")
                    {
                        var tmpSuitDish = listDish.ToList().FindAll(x => x.id < dish.id && x.special == "N").OrderByDescending(x => x.id).FirstOrDefault();
                        if (tmpSuitDish != null)
                            currentTableDish.ParentFlowid = tmpSuitDish.id;
                    }

                    // The bill note is assigned on every pass, so the table keeps the same note.
                    currentTable.BillnoMemo = note;


                    if (dish.memo_lst != null && dish.memo_lst.Count > 0)
                    {
                        foreach (var memo in dish.memo_lst)
                        {
                            // Memo type "2" is material, with ChMaterialflag Y and IsMemo false;
                            // any other type is a plain memo.
                            currentTableDish.Memo.Add(new OrderDishMemoModel()
                            {
                                ChBillno = billno,
                                ChTableno = tableno,
                                ChHand = "N",
                                ChMaterialflag = memo.type == "2" ? "Y" : "N",
                                ChNo = memo.no,
                                NumNum = memo.num,
                                ChUpflag = "N",
                                IntId = memo.id,
                                IntPmId = memo.int_pm_id,
                                IsMemo = memo.type == "2" ? false : true,
                                ChQtyflag = memo.qtyflag,
                                NumPriceAdd = memo.price,
                                VchPrintMemo = memo.print_memo,
                                MemoTypeNo = memo.type,
                            });
                        }
                    }
                    currentTable.OrderDishes.Add(currentTableDish);
                }
            }
            // Cost is calculated once all lines are in, and ConfirmNew reads it as the new order's
            // cost.
            currentTable.CalcuateCostAmount();
            currentOrderTempMaster.Tables.Add(currentTable);
            return currentOrderTempMaster;
        }
        #region 语音播报
        /// <summary>
        /// Plays sound\SMAlert.wav from the application folder when the file exists; failures are
        /// only logged.
        /// </summary>
        private void VoiceAlert()
        {
            try
            {
                var soundpath = Application.StartupPath + "\\sound\\SMAlert.wav";
                if (File.Exists(soundpath))
                {
                    WavPlayer.sndPlay(soundpath);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteThirdApiLog("ThirdApi扫码订单语音提醒出错", ex);
            }
        }
        #endregion
        /// <summary>
        /// Prints a confirmed order. The front order sheet prints when the printer starts and
        /// WOTablePrint is on, then kitchen, dish-out, label and dish-out command output are sent
        /// from a deep copy. IsAddDishPrint decides whether the titles name an addition or a new
        /// order.
        /// </summary>
        public void Print(OrderTempMasterModel order)
        {
            Logger.WriteThirdApiLog("Print #1" + JsonConvert.SerializeObject(order));

            // In ConfirmNewFinish this runs after the commit, so the counts it reads already
            // include these dishes.
            var isAddDish = IsAddDishPrint(order);

            List<OrderDishModel> listPrintDish = new List<OrderDishModel>();

            order.Tables[0].OrderDishes.ToList().ForEach(x =>
            {
                listPrintDish.Add(x);
            });

            // InitPrinter is called with "2" here, for the order sheet, and with "1" for bills in
            // PosPrint.
            if (GPosDevice.InitPrinter(false, true, false, order.Tables[0].TableNo, "2"))
            {
                Logger.WriteThirdApiLog("Print #2.0");
                //是否本机打印大厅订单
                var generalSettingInfo = ServiceProxy.Create<ISysParameterService>().GetGeneralSetting(ClientConfig.Current.PosNo);
                if (generalSettingInfo.WOTablePrint)
                {
                    Logger.WriteThirdApiLog("Print #2.1");
                    GPosDevice.PrintOrderDish(order, listPrintDish, isAddDish ? "加菜单" : "点菜单");
                }
            }
            Logger.WriteThirdApiLog("Print #3");

            var currentOrder = new OrderMasterModel();
            currentOrder.Billno = order.Billno;
            var orderTables = Mapper.Map<List<OrderTableModel>>(order.Tables);

            currentOrder.Tables = orderTables;
            foreach (var table in orderTables) //厨打
            {
                // Each mapped table takes the print list when a temp table with the same number
                // and way number exists; the list holds the first table's dishes.
                OrderTempTableModel theOrder = order.Tables.ToList().Find(x => x.TableNo == table.TableNo && x.WayNo == table.WayNo);

                if (theOrder != null)
                {
                    table.OrderDishes = listPrintDish;

                    table.WayName = theOrder.WayName;
                    table.TableName = theOrder.TableName;
                    table.Memo = theOrder.Memo;
                }
            }

            //分组后前台赋值，order需要深复制一个，避免与前台操作的订单corder共用引用问题
            var orderSerializable = SerializationHelper.SerializeObjectToBytes(currentOrder);
            // The byte round trip gives the printers a copy unconnected to the objects the caller
            // still holds.
            var orderTemp = SerializationHelper.DeserializeObjectFromBytes<OrderMasterModel>(orderSerializable);

            Logger.WriteThirdApiLog("时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "，单号：" + orderTemp.Billno + ", 执行【厨打，出品，标签】打印。");

            // Kitchen, dish-out, label and command outputs all receive the same copy.
            GKitchenLabelPrinter.KitchenPrint(orderTemp, isAddDish ? "加菜厨打" : "厨打单");
            GKitchenLabelPrinter.DishOutPrint(orderTemp, isAddDish ? "加菜出品" : "出品单");
            GKitchenLabelPrinter.LabelPrint(orderTemp);
            GKitchenLabelPrinter.DishOutCommand(orderTemp, isAddDish);

        }

        #region private



        /// <summary>
        /// Can be true only in sale mode TABLE, in any case. An order counts as an addition when
        /// the bill has more temp dish rows than this order carries, or any row already in the
        /// formal orderdish table. Example: a first confirmation of 2 dishes finds 2 rows, not more
        /// than 2, and prints as an order. A second confirmation of 1 dish finds 3 rows and prints
        /// as an addition. Errors fall back to false.
        /// </summary>
        private bool IsAddDishPrint(OrderTempMasterModel order)
        {
            var dbhelper = ThirdAPIContext.Current.DbHelper;
            //查询营业的记录数
            try
            {
                if (ClientConfig.Current.SaleMode.ToUpper() == "TABLE")
                {
                    string sql = $"SELECT count(0) FROM cybr_u_tmp_orderdish where ch_billno = '{EscapeSql(order.Billno)}'";
                    if (dbhelper.ExecuteQueryAsSingle(sql).TryInt() > order.Tables[0].OrderDishes.Count)
                    {
                        return true;
                    }

                    sql = $"SELECT count(0) FROM cybr_u_orderdish where ch_billno = '{EscapeSql(order.Billno)}'";
                    //掉入正式的营业表内也算是加菜加料的单据
                    if (dbhelper.ExecuteQueryAsSingle(sql).TryInt() > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("IsAddDishPrint 异常！", ex);
            }
            return false;
        }
        #endregion

        #region 结算下单
        /// <summary>
        /// 结算
        /// </summary>
        /// <returns></returns>
        public ThAPIResult DoCheckout(string branchno, ThirdPayInfoModel pay_model)
        {
            // Settles a bill from external payment details. It validates the input, picks the
            // checkout type, serialises on bill and table, and calls FinishPay. On success it
            // returns the saved record and starts the refresh and printing in the background.
            Logger.WriteWCT3Log($"DoCheckout #001 收到一个结账请求 -- branchno：{branchno}， pay_model：{JsonConvert.SerializeObject(pay_model)}", null);

            var result = new ThAPIResult() { State = false };
            #region 检查必传参数
            // At least one payment detail is required.
            if (pay_model == null
                || pay_model.pay_details == null
                || pay_model.pay_details.Count == 0)
            {
                result.State = false;
                result.Msg = "#201 结算信息丢失，无法写入营业数据！";
                return result;
            }

            string billnoold = pay_model.bill_no;
            // Checkout type "0" applies in shop mode "0" and requires table Q000. Otherwise the
            // type is "1" when the request carries dishes and "2" for a bill already on the table.
            string checkout_type = "2";   //类型 0 快餐    1有单据无开台   2有单据有开台
            if (ThirdAPIContext.Current.ShopMode == "0")
            {
                checkout_type = "0";
                if (pay_model.table_no != "Q000")
                {
                    result.State = false;
                    result.Msg = "#202 当前为快餐模式，餐桌号请传入Q000！";
                    return result;
                }
            }
            else if (pay_model.dish_lst != null && pay_model.dish_lst.Count > 0)
            {
                checkout_type = "1";
            }

            var tableno = pay_model.table_no;
            var payno = pay_model.pay_no;
            var member_no = pay_model.member_no;
            var present_amt = pay_model.present_amt;
            var discount_amt = pay_model.discount_amt;

            // Checkouts of the same bill and table are serialised on this key, while other bills
            // proceed.
            var lock_key = $"{billnoold}_{tableno}";
            var lock_key_p = $"{billnoold}-{payno}";
            #endregion

            string checkout_lock;
            // Same create-then-count scheme as OrderConfirm, on the checkout dictionaries.
            lock (_wct_checkout_locks)
            {
                if (!_wct_checkout_locks.ContainsKey(lock_key))
                {
                    Logger.WriteWCT3Log($"【CheckOutSum #001】 KEY：{lock_key}", null);
                    _wct_checkout_locks.Add(lock_key, Guid.NewGuid().ToString()); //init
                }
                checkout_lock = _wct_checkout_locks[lock_key];
                AddLockRef(_wct_checkout_lock_refs, lock_key);
            }

            var deal_lock = false;
            try
            {
                // A timeout leaves State false with no message, and the push record below is
                // skipped.
                Monitor.TryEnter(checkout_lock, 15000, ref deal_lock);
                if (deal_lock)
                {
                    Logger.WriteWCT3Log($"【CheckOutSum #002】结账加锁，超时时间15秒，KEY：{lock_key}", null);
                    var operatorModel = new OperatorModel() { VchOperID = "0000" };
                    CheckoutMasterModel checkoutMaster = new CheckoutMasterModel();
                    OrderMasterModel currentOrder = new OrderMasterModel()
                    {
                        OperDate = DateTime.Now,
                        OperID = operatorModel.VchOperID,
                        Billno = billnoold
                    };
                    VipMemberModel vip_model = null;
                    #region 重置刷新单据
                    // Discount and gift amounts come from the request; FinishPay recomputes
                    // Discount from the lines.
                    checkoutMaster = new CheckoutMasterModel()
                    {
                        Billno = billnoold,
                        Payno = payno,
                        Tableno = tableno,
                        MemberNo = member_no,
                        Hq = "Y",
                        VipMember = vip_model,
                        OperID = operatorModel.VchOperID,
                        DtOperdate = DateTime.Now,
                        Discount = discount_amt,
                        Present = present_amt,
                        PayDiscount = 0,
                        State = "Y",
                        Computer = ThirdAPIContext.Current.OperOriginal,   //这里未获取到IP,需要自行取机器名。
                        PosNo = ClientConfig.Current.PosNo,
                        Gift = 0,
                        Giftflag = "N",
                        Upflag = "N",
                        DtDate = ClientConfig.Current.CurrentSettime
                    };
                    #endregion

                    // FinishPay may rebuild currentOrder and change checkoutMaster's bill; both
                    // come back by ref for printing.
                    result = FinishPay(checkout_type, pay_model, ref checkoutMaster, ref currentOrder);

                    Logger.WriteWCT3Log($"【CheckOutSum #010】结账完成：{result.State}");
                    if (result.State)
                    {
                        #region 查询营业数据

                        // On success Data becomes the saved record from GetMasterInfo, replacing
                        // FinishPay's "food number|bill" text. If that lookup fails, Data is kept
                        // and only the message changes.
                        payno = checkoutMaster.Payno;

                        var res_order = GetMasterInfo(payno);
                        if (res_order.State)
                        {
                            result.Data = res_order.Data;
                            result.Msg = res_order.Msg;
                        }
                        else
                        {
                            result.Msg = res_order.Msg;
                        }
                        #endregion

                        // Refresh and printing run on background tasks, so the response does not
                        // wait for them.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                //刷新界面
                                if (Wct3BusinessService.RefreshFrmTable != null)
                                {
                                    Logger.LogSystem("【CheckOutSum #011】微餐厅3 扫码点餐结账后刷新 餐桌界面");
                                    Wct3BusinessService.RefreshFrmTable();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.ErrorLog("【CheckOutSum #012】微餐厅3：扫码点餐结账后刷新 餐桌界面 异常！", ex);
                            }
                        });

                        // The print task works on JSON copies made now, so later changes to these
                        // objects do not reach it.
                        var checkout_json = JsonConvert.SerializeObject(checkoutMaster);
                        var ordermaster_json = JsonConvert.SerializeObject(currentOrder);

                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                var printCheckout = JsonConvert.DeserializeObject<CheckoutMasterModel>(checkout_json);
                                var printOrder = JsonConvert.DeserializeObject<OrderMasterModel>(ordermaster_json);
                                PosPrint(printOrder, printCheckout);

                                if (checkout_type == "0")
                                {
                                    KC_PrintTotal(printOrder);
                                }

                                // For a bill paid in several checkouts, with IsPrintTotalPrePay
                                // set, a combined bill is printed. IsPrintMultBill is a shared
                                // setting raised only around that print.
                                if (printOrder.IsMultPay
                                    && CommFunc.GetCashierSetting(ClientConfig.Current.PosNo).IsPrintTotalPrePay)
                                {
                                    var service = ServiceProxy.Create<IOrderMasterService>();
                                    var totalOrderMaster = service.GetOrderMasterModelByBillNo(printOrder.Billno);
                                    var multCheckout = service.GetCheckOutMaster(printCheckout.Payno);
                                    ClientConfig.Current.IsPrintMultBill = true;
                                    if (GPosDevice.InitPrinter(false, true, false, totalOrderMaster.Tables[0].TableNo, "1"))
                                    {
                                        multCheckout.Tableno = String.Empty;
                                        GPosDevice.PrintData(totalOrderMaster, multCheckout, "结账总单");
                                    }
                                    ClientConfig.Current.IsPrintMultBill = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.ErrorLog("【CheckOutSum #013】微餐厅3：扫码点餐结账后刷新 打印时发生 异常！", ex);
                            }
                        });
                    }

                    // The result is recorded under "bill-payno" on success and failure alike, but
                    // not when the lock wait timed out.
                    Wct3BusinessService.SaveWCTPush($"{billnoold}-{payno}", "CheckOutSum", JsonConvert.SerializeObject(result));
                }


            }
            catch (Exception ex)
            {
                Logger.ErrorLog("【CheckOutSum #015】 结账处理发生异常！", ex);
                result.State = false;
                result.Msg = "结账失败！原因：" + ex.Message;
            }
            finally
            {
                if (deal_lock)
                {
                    Logger.WriteWCT3Log($"【CheckOutSum #016】结账执行完成，解锁，KEY：{lock_key}");
                    Monitor.Exit(checkout_lock);
                }
                ReleaseLockRef(_wct_checkout_locks, _wct_checkout_lock_refs, lock_key);
            }

            return result;
        }

        /// <summary>
        /// Settles one bill. It works out the bill number for the checkout type, checks the table,
        /// and loads the order from the cache, the live temp order or the request's dish list. It
        /// then builds currentOrder and the payment details, checks the paid total for type "2",
        /// and saves order and checkout together. On success it runs the gift, log and CostRedSend
        /// follow-ups, and for types "0" and "1" the sound alert and kitchen printing.
        /// </summary>
        private ThAPIResult FinishPay(string checkout_type, ThirdPayInfoModel pay_model, ref CheckoutMasterModel _checkout, ref OrderMasterModel currentOrder)
        {
            Logger.WriteWCT3Log($"FinishPay #001 开始结账：Billno[{pay_model.bill_no}] Tableno[{pay_model.table_no}]");
            var result = new ThAPIResult() { State = false };

            var tip = "";
            var tableno = pay_model.table_no;
            var bill_no = currentOrder.Billno;
            var person_num = pay_model.dinner_person;
            var member_no = pay_model.member_no;
            var dbhelper = ThirdAPIContext.Current.DbHelper;
            var operatorModel = new OperatorModel() { VchOperID = "0000" };
            try
            {
                var currentBillNo = "";
                #region 订单号
                // Type "0" gets a new number. Type "1" uses the table's bill, or opens the table
                // when it has none. Type "2" uses the request's bill number. GetBillNo waits on
                // its own lock while the checkout lock is held.
                if (checkout_type == "0")
                {
                    var res_billno = GetBillNo("0", tableno);
                    currentBillNo = res_billno.Data.TryStr();
                }
                else if (checkout_type == "1")
                {
                    var res_billno = GetBillNo("1", tableno);
                    currentBillNo = res_billno.Data.TryStr();
                    //未开台，线下消费转线上后，执行开台
                    if (!res_billno.State || string.IsNullOrWhiteSpace(currentBillNo))
                    {
                        result = OpenTable(tableno, person_num, operatorModel.VchOperID);
                        if (!result.State)
                        {
                            return result;
                        }
                        currentBillNo = result.Data.TryStr();
                    }
                }
                else
                {
                    currentBillNo = pay_model.bill_no;
                }

                if (string.IsNullOrWhiteSpace(currentBillNo))
                {
                    result.State = false;
                    result.Msg = "未获取到开单号，无法结账！";
                    return result;
                }
                #endregion

                #region  获取餐桌信息并校验

                DiningTableModel table = null;
                if (checkout_type == "0")
                {
                    // Fast food has no table row, so a model is made from the request's table
                    // number.
                    table = new DiningTableModel { Tableno = _checkout.Tableno, Billno = currentBillNo };
                }
                else
                {
                    table = ServiceProxy.Create<IDiningTableService>().GetTableByNo(_checkout.Tableno);
                }

                Logger.WriteWCT3Log("FinishPay #002 model:" + JsonConvert.SerializeObject(table));

                if (table == null)
                {
                    tip = $"餐桌号[{_checkout.Tableno}]不存在！";
                    Logger.WriteWCT3Log("FinishPay #002 " + tip);
                    result.State = false;
                    result.Msg = tip;
                    return result;
                }
                // Runs the same checkout checks as GetTableOrderInfo with type "checkout".
                result = CheckTableState(table.Tableno, true);
                if (!result.State)
                {
                    result.State = false;
                    return result;
                }

                _checkout.Billno = currentBillNo;
                currentOrder.Billno = currentBillNo;
                #endregion

                #region 查询点菜信息
                var orderTempService = ServiceProxy.Create<IOrderTempService>();
                OrderTempMasterModel order = null;

                bool IsExistUnfinishWCTTask = false;
                // Type "2" prefers the cache written by ReturnOrder.
                if (checkout_type == "2")  //有单据有开台，优先取线上下单时记录的缓存信息
                {
                    #region 优先取线上下单时记录的缓存信息
                    var filename = $"ThirdAPI_{table.Billno}_{table.Tableno}";
                    Logger.WriteWCT3Log("FinishPay #005-0: 尝试从缓存文件中获取订单数据 filename:" + filename);
                    var wct3OrderTask = (WCT3OrderTaskModel)EvmetorFileAccess.GetWCT3OrderTask(filename);
                    // The cached bill is compared with the table's bill from the second character
                    // on, so the first character may differ.
                    if (wct3OrderTask != null && wct3OrderTask.OrderTempMaster != null && wct3OrderTask.OrderTempMaster.Billno.Substring(1) == table.Billno.Substring(1))
                    {
                        Logger.WriteWCT3Log("FinishPay #005-2: 从缓存文件中获取订单数据");
                        order = wct3OrderTask.OrderTempMaster;

                        //还应该检测点菜数据是否一致，避免快速结账之后，再点菜引起的错误
                        OrderTempMasterModel orderTempMasterModel_db = null;
                        // The live temp order is still loaded, so dishes changed or removed after
                        // the cached view can be detected.
                        orderTempMasterModel_db = orderTempService.GetWCTOrderTempByBillNo(_checkout.Billno);
                        Logger.WriteWCT3Log($"FinishPay #005-3: orderTempMasterModel_db :{JsonConvert.SerializeObject(orderTempMasterModel_db)}");
                        if (orderTempMasterModel_db == null || orderTempMasterModel_db.Tables == null || orderTempMasterModel_db.Tables.Count <= 0)
                        {
                            tip = $"#005-3 餐桌[{_checkout.Tableno}]获取单据信息失败，可能已经结账完成，请问询服务员！";
                            Logger.WriteWCT3Log("FinishPay " + tip);
                            result.Msg = tip;
                            result.State = false;
                            return result;
                        }

                        var db_dish_list = orderTempMasterModel_db.Tables[0].OrderDishes;
                        if (db_dish_list == null || db_dish_list.Count <= 0)
                        {
                            tip = $"#005-4 餐桌[{_checkout.Tableno}]获取点菜信息失败，可能已经结账完成，请问询服务员！";
                            Logger.WriteWCT3Log("FinishPay " + tip);
                            result.Msg = tip;
                            result.State = false;
                            return result;
                        }
                        //比较营业的菜品应该是缓存内的菜品的子集才正确
                        var check_dish_info = "";
                        var current_dish_lit = order.Tables[0].OrderDishes;
                        if (current_dish_lit != null && current_dish_lit.Count > 0)
                        {
                            // Each cached line except DIS0009 needs a live line with the same
                            // bill, table, id, dish and spec, and quantity; any without one is
                            // listed by name. Lines present only in the live order do not cause a
                            // failure.
                            current_dish_lit.ToList().ForEach(d =>
                            {
                                if (d.ChDishno.ToUpper() == "DIS0009") return;
                                if (db_dish_list.ToList().FirstOrDefault(x =>
                                       x.ChBillno == d.ChBillno &&
                                       x.ChTableno == d.ChTableno &&
                                       x.IntId == d.IntId &&
                                       x.DishNoAndSpec == d.DishNoAndSpec &&
                                       x.Qty == d.Qty) == null)
                                {
                                    check_dish_info += (d.DishNameAndSpec + ";");
                                }

                            });
                        }

                        if (!string.IsNullOrWhiteSpace(check_dish_info))
                        {
                            tip = $"#005-5 餐桌[{_checkout.Tableno}]菜品信息[{check_dish_info}]有变化，请退出后尝试重新结账！";
                            Logger.WriteWCT3Log("FinishPay " + tip);
                            result.Msg = tip;
                            result.State = false;
                            return result;
                        }
                        // Marks that the cached order, which already carries the discount project,
                        // is in use, so the project is not applied again below.
                        IsExistUnfinishWCTTask = true;
                        #endregion
                    }
                    else //实时从DB中获取
                    {
                        Logger.WriteWCT3Log("FinishPay #006: 从数据库中实时获取订单数据");
                        // Without a usable cache the live temp order is read, and a missing one
                        // returns #006.
                        order = orderTempService.GetWCTOrderTempByBillNo(currentBillNo);
                        if (order == null)
                        {
                            tip = $"#006 餐桌[{tableno}]获取点菜信息失败，可能已经结账完成，请问询服务员！";
                            Logger.WriteWCT3Log("FinishPay " + tip);
                            result.Msg = tip;
                            result.State = false;
                            return result;
                        }
                    }
                }
                else
                {
                    // Types "0" and "1" build the order from the dishes sent with the payment.
                    order = GetMasterModel(currentBillNo, tableno, pay_model.dish_lst, "", operatorModel.VchOperID);
                }
                #endregion

                order.OperID = operatorModel.VchOperID;

                //缓存不存在 且 会员不存在时，执行折扣方案
                if (_checkout.VipMember == null && checkout_type == "2" && !IsExistUnfinishWCTTask)
                {
                    // The discount project is applied only for type "2" on a live order with no
                    // member.
                    this.InitUseMarketingDisProject(order, _checkout, operatorModel.VchOperID);
                }

                var cashierSetting = CommFunc.GetCashierSetting(ClientConfig.Current.PosNo);
                currentOrder = new OrderMasterModel()
                {
                    OperDate = DateTime.Now,
                    OperID = operatorModel.VchOperID
                };
                currentOrder.Billno = order.Billno;
                // Business is "1" for fast food and "2" otherwise.
                currentOrder.Business = checkout_type == "0" ? "1" : "2";
                currentOrder.Busmode = order.Busmode; //是哪种方式点得菜
                currentOrder.Bustype = order.Bustype; //是哪个时段的
                currentOrder.MainTableno = order.MainTableno;
                currentOrder.OperID = operatorModel.VchOperID;
                currentOrder.OperDate = order.OperDate;
                currentOrder.State = order.State;
                currentOrder.Workno = order.Workno;
                currentOrder.FlowNo = order.FlowNo;


                var payService = ServiceProxy.Create<IPayModeService>();

                var orderService = ServiceProxy.Create<IOrderMasterService>();

                var allPayModes = payService.GetAllPayMode();

                // The order must contain the requested table, though the dishes are taken from its
                // first table.
                var orderTable = order.Tables.FirstOrDefault(x => x.TableNo == tableno);
                if (orderTable == null)
                {
                    tip = $"餐桌[{tableno}]获取点菜信息失败！";
                    Logger.WriteWCT3Log("FinishPay #010 " + tip);
                    result.Msg = tip;
                    result.State = false;
                    return result;
                }
                var orderDish = order.Tables[0].OrderDishes;
                var tableService = new DiningTableService();
                var dishService = new DishService();
                // Diners below 1 count as 1. Cost sums ((NumNum − NumBack) × NumPrice +
                // NumPriceAdd) over the lines; for example 2 × 15 + 3 gives 33 for one line.
                currentOrder.Tables.Add(new OrderTableModel()
                {
                    TableNo = tableno,
                    TableType = tableService.GetTableTypeByTableno(tableno),
                    ServiceDishModel = dishService.GetSigleDish("DIS0009"),
                    Person = person_num < 1 ? 1 : person_num,
                    OperID = operatorModel.VchOperID,
                    DtOperdate = DateTime.Now,
                    Upflag = "N",
                    State = "1",
                    ChOrigin = "TA",
                    OrderDishes = orderDish,
                    Cost = orderDish.Sum(o => ((o.NumNum - o.NumBack) * o.NumPrice + o.NumPriceAdd)).TryDec(),
                    Memo = order.Tables[0].Memo,  //菜品备注
                    BillnoMemo = order.Tables[0].BillnoMemo,  //单据备注
                    Billno = orderTable.Billno,
                    Deposit = orderTable.Deposit,//订金
                    MarkId = orderTable.MarkId,
                    TableName = orderTable.TableName,
                    Waiter = orderTable.Waiter,
                    WayName = orderTable.WayName,
                    WayNo = orderTable.WayNo,
                    Workno = orderTable.Workno,
                });
                currentOrder.Tables[0].OrderDishes.ToList()
                    .ForEach(x =>
                {
                    x.PosNo = ClientConfig.Current.PosNo;
                });

                var discountPrices = new Dictionary<string, decimal>();

                // Discount is recomputed from the lines and replaces the request's discount_amt.
                decimal discount = 0;
                foreach (var o in orderDish)
                {
                    discount += o.CalcuateDiscount();
                }

                _checkout.Cost = order.Tables[0].OrderDishes.CalcuateCostAmount();
                _checkout.Discount = discount;

                // The amount due is cost − gifts − discount − wipe − allowance. Example: cost 100,
                // gifts 0, discount 10, and wipe and allowance 0 give 90.
                var invoice = _checkout.Cost - _checkout.Present - _checkout.Discount - _checkout.Wipe - _checkout.Allowance;
                _checkout.Due = invoice;
                _checkout.Invoice = invoice;
                if (_checkout.Bustype == null) { _checkout.Bustype = currentOrder.Bustype; }

                #region  是否使用多方式结账
                // Any earlier confirmed checkout with non-zero cost for this bill marks a split
                // payment; a null result counts as 0.
                var sqlmult = $"select count(1) from cybr_u_checkout_master where ch_billno = '{EscapeSql(currentOrder.Billno)}' and ch_state = 'Y' and num_cost != 0 ";
                var isMult = dbhelper.ExecuteQueryAsSingle(sqlmult);
                if (isMult == null) isMult = 0;

                if (Convert.ToInt32(isMult) > 0)
                    currentOrder.IsMultPay = true;
                #endregion

                #region   实收检查
                foreach (var pay in pay_model.pay_details)
                {
                    string paymode_no = pay.paymode_no;
                    string note = pay.note;

                    // For pay modes ZA, ZW and ZN, the note is replaced by the code and the
                    // external trade number.
                    if (paymode_no == "ZA" || paymode_no == "ZW" || paymode_no == "ZN")
                    {
                        note = paymode_no + "-" + pay.out_trade_no;
                    }

                    var paymodeTemp = allPayModes.Where(p => p.Paymodeno.Equals(paymode_no)).FirstOrDefault();

                    // Every pay mode code must exist, and one unknown code fails the whole
                    // checkout.
                    if (paymodeTemp == null)
                    {
                        tip = $"餐桌[{_checkout.Tableno}]结账未查询到收银方式[{paymode_no}]，请问询服务员！";
                        Logger.WriteWCT3Log("FinishPay #011 " + tip);
                        result.Msg = tip;
                        result.State = false;
                        return result;
                    }

                    CheckoutDetailModel currentCheckoutDetail = new CheckoutDetailModel();
                    currentCheckoutDetail.DtOperdate = DateTime.Now;
                    currentCheckoutDetail.Face = pay.real_amt;
                    currentCheckoutDetail.Payno = _checkout.Payno;
                    // Flow ids count from 1 in the order of the request's payment list.
                    currentCheckoutDetail.FlowID = _checkout.Details.Count + 1;
                    currentCheckoutDetail.OperID = operatorModel.VchOperID;
                    currentCheckoutDetail.PayMode = paymodeTemp;

                    currentCheckoutDetail.Payamount = pay.real_amt;
                    currentCheckoutDetail.RealAmount = pay.real_amt;
                    currentCheckoutDetail.ChangeRmb = 0;
                    currentCheckoutDetail.PayModeNo = paymode_no;
                    currentCheckoutDetail.Rate = paymodeTemp.Rate;
                    currentCheckoutDetail.Upflag = "N";
                    currentCheckoutDetail.Computer = ThirdAPIContext.Current.OperOriginal;   //这里未获取到IP，需要自行取设备名
                    currentCheckoutDetail.PosNo = ClientConfig.Current.PosNo;
                    currentCheckoutDetail.Memo = note;
                    currentCheckoutDetail.VoucherName = "";
                    currentCheckoutDetail.Kind = "U";
                    currentCheckoutDetail.MemberNo = member_no;
                    currentCheckoutDetail.Cardno = member_no;
                    // PayRealAmount is set only for member payments. Electronic vouchers also
                    // record the voucher number and the business amount.
                    currentCheckoutDetail.PayRealAmount = pay.is_member_pay.IsTrue() ? pay.received_amt : 0.00M;
                    currentCheckoutDetail.NumReceived = pay.received_amt;
                    if (pay.is_electronic_voucher_pay.IsTrue())
                    {
                        currentCheckoutDetail.TicketNo = pay.electronic_voucher_no;
                        currentCheckoutDetail.VoucherName = pay.electronic_voucher_no;
                        currentCheckoutDetail.BusAmt = pay.received_amt;
                    }
                    _checkout.Details.Add(currentCheckoutDetail);
                }

                decimal pay_detail_amt = _checkout.Details.Sum(d => d.RealAmount);
                // For type "2" the paid total must equal the amount due exactly, with no rounding;
                // the message shows the amount due rounded to 2 places. Example: due 90 with
                // payments of 50 and 40 passes, while 89.99 fails.
                if (checkout_type == "2" && invoice != pay_detail_amt)
                {
                    tip = $"餐桌[{tableno}]结账扫码结账金额[{pay_detail_amt}]与实际应收金额[{Math.Round(invoice, 2, MidpointRounding.AwayFromZero)}]不一致，请问询服务员！";
                    Logger.WriteWCT3Log("FinishPay #014 " + tip);
                    result.Msg = tip;
                    result.State = false;
                    return result;
                }
                #endregion

                string is_retry = pay_model.is_retry;


                // The pickup number uses the last 4 characters of the bill, cut to the last
                // FlowNoDec characters when that is smaller, and FlowNoDec 0 counts as 4. Example:
                // a bill ending 0123 with FlowNoDec 3 gives A123.
                var foodFlg = _checkout.Billno.Substring(_checkout.Billno.Length - 4, 4);



                var billSetting = CommFunc.GetBillSetting(ClientConfig.Current.PosNo);
                if (billSetting.FlowNoDec == 0)
                {
                    billSetting.FlowNoDec = 4;
                }

                if (foodFlg.Length > billSetting.FlowNoDec)
                {
                    foodFlg = foodFlg.Substring(foodFlg.Length - billSetting.FlowNoDec, billSetting.FlowNoDec);
                }

                _checkout.GetFoodNo = "A" + foodFlg;
                currentOrder.GetFoodNo = _checkout.GetFoodNo;


                var sysParamService = ServiceProxy.Create<ISysParameterService>();


                #region 特殊会员选择发卡金额
                sysParamService.GetGeneralSetting(ClientConfig.Current.PosNo);
                #endregion

                if (checkout_type == "1")
                {
                    // Type "1" is saved as a pre-payment, which PosPrint titles as a provisional
                    // bill.
                    currentOrder.IsPrePay = true;
                }

                var errorMessage = string.Empty;
                bool flag = false;
                foreach (var item in _checkout.Details)
                {
                    item.Computer = ThirdAPIContext.Current.OperOriginal;   //这里未获取到IP，需要自行取设备名
                }

                if (checkout_type == "0")
                {
                    foreach (var dishTable in currentOrder.Tables)
                    {
                        foreach (var item in dishTable.OrderDishes)
                        {
                            item.VchComputer = ThirdAPIContext.Current.OperOriginal;   //这里未获取到IP，需要自行取设备名
                        }
                    }
                }
                
                // Order and checkout are saved by one service call, and both models come back by
                // ref.
                flag = orderService.SaveOrderAndCheckout("0", ref currentOrder, ref _checkout, ref errorMessage);
                Logger.WriteWCT3Log($"FinishPay #014 SaveOrderAndCheckout结账结果：{flag}  errMsg:{errorMessage}");

                if (flag)
                {
                    // PrepareTempOrder runs only after a successful save.
                    Wct3BusinessService.PrepareTempOrder(currentOrder);
                }

                // Data is set before the outcome is checked, so a failed save also returns "food
                // number|bill".
                result.Data = _checkout.GetFoodNo + "|" + _checkout.Billno;
                if (flag)
                {
                    result.State = true;
                    result.Msg = "成功";

                    //消费送礼
                    Logger.WriteWCT3Log("FinishPay #015 消费送礼：" + JsonConvert.SerializeObject(_checkout));
                    // Follow-ups use the amount due and the saved models. An exception in any of
                    // them ends in the catch and reports State false, although the save has
                    // already succeeded.
                    CommonService.CostSendGiftGiving(_checkout.Due.ToString(), "1", "2", currentOrder, _checkout);

                    var mess = "微餐厅3埋单金额：" + _checkout.Due.ToString() + ",结算单号：" + _checkout.Payno;
                    CommonService.SaveSystemLog("前台营业日志", "埋单", mess, "消费单", _checkout.Billno, operatorModel.VchOperID, operatorModel.VchOperID);
                    foreach (var item in _checkout.Details)
                    {
                        mess = $"使用收银方式{item.PayMode.Paymode}付款：{item.RealAmount.ToString()}";
                        CommonService.SaveSystemLog("前台营业日志", "收银", mess, "消费单", _checkout.Billno, operatorModel.VchOperID, "");
                    }
                    string memberClassNo = string.Empty;
                    if (_checkout.VipMember != null)
                    {
                        memberClassNo = _checkout.VipMember.Memberno;
                    }
                    CommonService.CostRedSend(ClientConfig.Current.BranchNo, _checkout.Payno, memberClassNo, currentOrder.OperID);
                    Logger.WriteWCT3Log("FinishPay #016 " + mess);

                    // Kitchen printing here covers only types "0" and "1", whose dishes arrive
                    // with the payment. It runs in a background task on a serialized copy.
                    if (checkout_type == "0" || checkout_type == "1")
                    {
                        var soundSetting = sysParamService.GetSysParmsValue("sys_IsSMOrderSound");

                        if (!string.IsNullOrWhiteSpace(soundSetting) && string.Compare(soundSetting.Trim(), "True", true) == 0)
                        {
                            //语音提示
                            VoiceAlert();
                        }

                        #region 异步执行
                        var serialOrder = SerializationHelper.SerializeObjectToBytes(currentOrder);
                        var printOrder = SerializationHelper.DeserializeObjectFromBytes<OrderMasterModel>(serialOrder);
                        Task.Factory.StartNew(() =>
                        {
                            GKitchenLabelPrinter.KitchenPrint(printOrder, "厨打单");
                            GKitchenLabelPrinter.DishOutPrint(printOrder, "出品单");
                            GKitchenLabelPrinter.LabelPrint(printOrder);
                            GKitchenLabelPrinter.DishOutCommand(printOrder, false);
                        });

                        #endregion
                    }
                }
                else
                {
                    // The failure is written to the system log with the service's error message
                    // and returned as the result message.
                    Logger.WriteWCT3Log("FinishPay #017 微餐厅3埋单异常：" + errorMessage);
                    string mess = "微餐厅3埋单异常：" + errorMessage;
                    CommonService.SaveSystemLog("前台营业日志", "埋单", mess, "消费单", _checkout.Billno, operatorModel.VchOperID, operatorModel.VchOperID);
                    result.State = false;
                    result.Msg = mess;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteWCT3Log("FinishPay #018 结账异常:" + ex.Message);
                Logger.ErrorLog("FinishPay #018 结账异常！", ex);

                result.State = false;
                result.Msg = ex.Message;

            }
            return result;
        }

        /// <summary>
        /// 计算当前菜品实际需要的消费金额
        /// </summary>
        /// <param name="orderDishes"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private decimal CalcCurDishCostAmt(IList<OrderDishModel> orderDishes, OrderDishModel item)
        {
            // Gives the cost of one line. A suit item is costed with its suit's quantity: the list
            // is searched from the end for a line whose number equals the item's suit number and
            // whose suit flag is "P", and 0 is returned if none is found. Example: suit quantity 2
            // with none returned, item price 5, add-on 1 and allowance 0 give 11. Any error also
            // gives 0.
            try
            {
                if (item.ChSuitflag.IsTrue())  //为子菜的情况，特殊处理
                {
                    OrderDishModel suitDish = null;
                    for (int i = (orderDishes.Count - 1); i >= 0; i--)
                    {
                        if (orderDishes[i].ChDishno.Trim().Equals(item.ChSuitno.Trim()) && orderDishes[i].ChSuitflag.Equals("P"))
                        {
                            suitDish = orderDishes[i];
                            break;
                        }
                    }
                    if (suitDish != null) return (suitDish.NumNum - suitDish.NumBack) * item.NumPrice + item.NumPriceAdd + item.NumAllowance;
                    return 0;
                }
                else
                    return (item.NumNum - item.NumBack) * item.NumPrice + item.NumPriceAdd + item.NumAllowance;
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("CalcCurDishCostAmt 发生异常！", ex);
                return 0;
            }
        }
        #region(原PosPrint)
        /// <summary>
        /// Prints the customer bill only when bill printing or scan-code printing is on. For a
        /// member checkout, each payment line gets the card balance, decrypted and formatted to two
        /// decimals. With dishes present and the printer started, PrintBillNum copies are printed,
        /// titled as provisional for pre-payments.
        /// </summary>
        private static void PosPrint(OrderMasterModel Order, CheckoutMasterModel _checkout)
        {
            var deviceSetting = GSysParams.GetSysXmlParms("DeviceSetting") as DeviceSetting;
            var posSetting = CommFunc.GetCashierSetting(ClientConfig.Current.PosNo);

            if (!posSetting.BillPrint && !deviceSetting.SweepCodePrint)
            {
                return;
            }

            var dishes = Order.Tables[0].OrderDishes;
            _checkout.Details.ToList().ForEach(item =>
            {
                if (_checkout.VipMember != null)
                {
                    var vipService = ServiceProxy.Create<IVipMember>(ClientConfig.Current.ServerAddress);
                    var vipAmount = vipService.GetCardCuramount(_checkout.VipMember.Memberno);
                    item.CardAccountAmt = SIEncrypt.MdecryptForVip(vipAmount.Amount).ToString("0.00");
                }
            });
            if (dishes == null || dishes.Count < 1)
            {
                return;
            }
            if (GPosDevice.InitPrinter(false, true, false, Order.Tables[0].TableNo, "1"))
            {
                for (int i = 0; i < posSetting.PrintBillNum; i++)
                {
                    // The table number is cleared on the checkout before each copy is printed.
                    _checkout.Tableno = string.Empty;
                    foreach (var item in Order.Tables[0].OrderDishes)
                    {
                        // Gifts priced at 0 show their original price on the bill. This changes
                        // the order passed in, which in DoCheckout is a JSON copy.
                        if (item.NumPrice == 0 && item.ChPresentflag == "Y")
                        {
                            item.NumPrice = item.NumPriceOrg;
                        }
                    }
                    GPosDevice.PrintData(Order, _checkout, Order.IsPrePay ? "暂结单" : "扫码结账单");//"结账单","消费单","扫码结账单"
                }
            }
        }
        #endregion

        /// <summary>
        /// Prints a counter order sheet when KcPrintTotal is set; errors are logged.
        /// </summary>
        private static void KC_PrintTotal(OrderMasterModel printOrder)
        {
            try
            {
                var orderdishSetting = CommFunc.GetOrderDishSetting(ClientConfig.Current.PosNo);
                if (orderdishSetting != null && orderdishSetting.KcPrintTotal)
                {
                    if (GPosDevice.InitPrinter(false, true, false, printOrder.Tables[0].TableNo, "2"))
                        GPosDevice.KcPrintOrderDish(printOrder, "柜台点菜单");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);//打印异常
            }


        }
        /// <summary>
        /// 快餐到正餐开台
        /// </summary>
        /// <returns></returns>
        private ThAPIResult OpenTable(string tableno, int person_num, string operid)
        {
            // Opens a table through the temp-order service and returns the new bill number in
            // Data. The table row is read by trimmed number and copied into a DiningTableModel
            // with kind "1" and state "N". A temp-table model carries diners, operator and a memo
            // naming the source. The service writes the bill number into the model passed by ref.
            var result = new ThAPIResult();
            try
            {
                var dbhelper = ThirdAPIContext.Current.DbHelper;
                var sql = string.Format("select ch_tableno,ch_temp,int_id,vch_tablename,ch_typeno,ch_areano,int_person,ch_billno,ch_lockflag,ch_state,dt_opertime,ch_kind,ch_wayno,ch_lockman from cybr_bt_table where trim(ch_tableno) = '{0}' ",
                    EscapeSql(tableno));

                var dt = dbhelper.ExecuteQueryAsDataTable(sql);
                // An unknown table fails with #2.
                if (dt == null || dt.Rows.Count <= 0)
                {
                    result.State = false;
                    result.Msg = "#2 开台失败，未获取到餐桌信息！";
                    return result;
                }

                var now_settime = DateTime.Now;

                #region  开台主表
                var tableFormerModel = new DiningTableModel();
                tableFormerModel.Tableno = tableno;
                tableFormerModel.Wayno = "";
                tableFormerModel.CurrentPerson = person_num;
                tableFormerModel.Opertime = now_settime;
                tableFormerModel.Kind = "1";
                tableFormerModel.State = "N";
                tableFormerModel.Tablename = dt.Rows[0]["vch_tablename"].TryStr();
                tableFormerModel.Id = dt.Rows[0]["int_id"].TryInt();
                tableFormerModel.Typeno = dt.Rows[0]["ch_typeno"].TryStr();
                tableFormerModel.Areano = dt.Rows[0]["ch_areano"].TryStr();
                tableFormerModel.Person = dt.Rows[0]["int_person"].TryInt();
                tableFormerModel.Lockflag = dt.Rows[0]["ch_lockflag"].TryStr();
                tableFormerModel.Lockman = dt.Rows[0]["ch_lockman"].TryStr();
                #endregion
                #region  开台tmp细表
                var orderFormerModelfz = new OrderTempTableModel();
                // The memo records OperOriginal followed by the open marker.
                orderFormerModelfz.Memo = ThirdAPIContext.Current.OperOriginal + "【开台】";
                orderFormerModelfz.Person = person_num;
                orderFormerModelfz.TableNo = tableno;
                orderFormerModelfz.Workno = "";
                orderFormerModelfz.OperID = operid;
                orderFormerModelfz.DtOperdate = now_settime;
                orderFormerModelfz.MarkId = "";
                orderFormerModelfz.Waiter = "";
                orderFormerModelfz.BanquetTypeNo = "";
                #endregion

                Logger.WriteWCT3Log($"【G001-4】执行开台 tableno:{tableno}");
                string errorMessage = "";
                // A service error message, when given, is appended to the failure text.
                if (!_tableTempService.OpenTable(orderFormerModelfz, false, ref tableFormerModel, ref errorMessage))
                {
                    var emsg = $"餐桌【{tableno}】开台失败！";
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        emsg += "原因：" + errorMessage;
                    }
                    return new ThAPIResult() { State = false, Msg = emsg };

                }

                result.State = true;
                // Data holds the bill number the service assigned; callers such as ConfirmNew and
                // FinishPay read it as text.
                result.Data = tableFormerModel.Billno;
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("OpenTable 发生异常！", ex);
                result.State = false;
                result.Msg = $"餐桌【{tableno}】开台失败！" + ex.Message;
            }
            return result;
        }
        #endregion

        #region 查询订单状态
        /// <summary>
        /// 查询订单状态
        /// </summary>
        /// <returns></returns>
        public ThAPIResult GetOrderState(string branchno, string billno)
        {
            // Answers in Code. "0" means no master for the bill in either table. "1" means a table
            // still holds the bill. "2" means no checkout, or none readable. "3" means Data lists
            // one ThirdOrderMasterModel per distinct pay number. State is true in all four cases;
            // only an exception gives State false.
            Logger.WriteThirdApiLog($"GetOrderState #001 收到一个请求 -- branchno：{branchno}， billno：{billno}");

            var result = new ThAPIResult();

            try
            {
                #region 校验单号是否存在
                // UNION removes duplicates, so a bill found in both masters still counts once;
                // only a count above 0 is tested.
                var sql = $@" select count(0)
                                            from
                                            (
	                                            select ch_billno from cybr_u_master where ch_billno = '{EscapeSql(billno)}'
	                                            union 
	                                            select ch_billno from cybr_u_tmp_master where ch_billno = '{EscapeSql(billno)}'
                                            )A ";
                var obj = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsSingle(sql);
                var cnt = obj.TryInt();
                if (cnt <= 0)
                {
                    result.State = true;
                    result.Code = "0";
                    result.Msg = $"#002 未查到单号【{billno}】关联的单据！";
                    return result;
                }
                #endregion

                #region 校验餐桌是否存在
                sql = $@"SELECT count(0)
                                             FROM   cybr_bt_table
                                             WHERE  ch_billno = '{EscapeSql(billno)}' ";
                obj = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsSingle(sql);
                cnt = obj.TryInt();
                if (cnt > 0)
                {
                    result.State = true;
                    result.Code = "1";
                    result.Msg = $"#003 单号【{billno}】关联的单据未结账清台！";
                    return result;
                }
                #endregion

                #region 餐桌不存在的情况
                // Code "1" is overwritten by every later return; it remains only if an exception
                // follows.
                result.Code = "1";
                sql = $@"SELECT c.ch_payno as pay_no
                                        FROM    cybr_u_checkout_master c
                                        WHERE c.ch_billno = '{EscapeSql(billno)}' ";
                var dt = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsDataTable(sql);

                if (dt == null || dt.Rows == null || dt.Rows.Count <= 0)
                {
                    result.State = true;
                    result.Code = "2";
                    result.Msg = $"#004 未获取到单号【{billno}】关联的结账信息！";
                    return result;
                }
                // Pay numbers are de-duplicated in their first-seen order.
                List<string> payno_list = new List<string>();
                foreach (DataRow dr in dt.Rows)
                {
                    var pay_no = dr["pay_no"].TryStr();
                    if (!payno_list.Contains(pay_no))
                    {
                        payno_list.Add(pay_no);
                    }
                }

                var list = new List<ThirdOrderMasterModel>();
                foreach (var payno in payno_list)
                {
                    // Pay numbers whose GetMasterInfo fails are skipped; if none succeed, the code
                    // is "2".
                    var res_order = GetMasterInfo(payno);
                    if (res_order.State)
                    {
                        list.Add(res_order.Data);
                    }
                }

                if (list.Count <= 0)
                {
                    result.State = true;
                    result.Code = "2";
                    result.Msg = $"#005 未获取到单号【{billno}】关联的结账信息！";
                    return result;
                }
                result.State = true;
                result.Code = "3";
                result.Data = list;
                #endregion
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("#006 GetOrderState 发生异常！", ex);
                result.State = false;
                result.Msg = "获取订单状态失败！";
            }
            finally
            {
                Logger.WriteThirdApiLog($"GetOrderState #007   branchno：{branchno}， billno：{billno} 返回 -- {JsonConvert.SerializeObject(result)} ");
            }
            return result;
        }

        /// <summary>
        /// 根据付款编号获取营业数据
        /// </summary>
        /// <param name="payno"></param>
        /// <returns></returns>
        private ThAPIResult<ThirdOrderMasterModel> GetMasterInfo(string payno)
        {
            // Loads one settled checkout by pay number: the master row, its dish lines and its
            // payment lines, with branch numbers and totals filled in. Exactly one master row is
            // required, and zero or several fail with #001.
            var result = new ThAPIResult<ThirdOrderMasterModel>();
            string pay_no = payno;
            try
            {
                #region 获取主表信息

                string sql_master = $@"SELECT  c.ch_payno as pay_no,
                                                            c.ch_billno as bill_no,
                                                            c.ch_state as state,
                                                            c.ch_tableno as table_no,
                                                            coalesce(t.int_person, 1) AS dinner_person_cnt ,
                                                            c.vch_posno as pos_no,
                                                            c.vch_operID as oper_id,
                                                            c.dt_operdate as dt_operdate
                                                    FROM    cybr_u_checkout_master c
                                                            LEFT JOIN cybr_u_table t ON c.ch_tableno = t.ch_tableno
                                                                                        AND c.ch_payno = t.ch_payno
                                                    WHERE c.ch_payno = '{EscapeSql(pay_no)}' ";
                var res_master = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsList<ThirdOrderMasterModel>(sql_master);
                if (res_master == null || res_master.Count != 1)
                {
                    Logger.WriteThirdApiLog("GetMasterInfo #001 获取营业数据失败！");
                    result.State = false;
                    result.Msg = $"#001 获取[{pay_no}]的营业数据失败！";
                    result.Data = null;
                    return result;
                }
                var model_master = res_master[0];
                model_master.branch_no = ClientConfig.Current.BranchNo;
                #endregion

                #region 获取菜品信息
                // real_amt per dish is 0 for gifts, otherwise ((num − back) × price + add-on) ×
                // discount × 0.01. Example: 2 × 15 + 0 at discount 80 gives 24.
                string sql_dish = $@"  SELECT  a.ch_payno as pay_no,
                                                            c.ch_billno as bill_no,
                                                            a.int_id as int_id,
                                                            trim(a.ch_dishno) as dish_no,
                                                            coalesce(b.vch_dishname, a.ch_dishno) as dish_name,
                                                            a.vch_spec as dish_spec,
                                                            a.num_num - a.num_back AS dish_qty ,
                                                            CASE WHEN a.ch_presentflag = 'Y' THEN 0
                                                                    ELSE ( ( a.num_num - a.num_back ) * a.num_price + a.num_price_add )
                                                                        * a.int_discount * 0.01
                                                            END AS real_amt ,
                                                            a.vch_operID as oper_id,
                                                            a.dt_operdate as dt_operdate
                                                    FROM    cybr_u_orderdish a
                                                            INNER JOIN cybr_u_checkout_master c ON a.ch_payno = c.ch_payno
                                                            LEFT JOIN cybr_bt_dish b ON TRIM(a.ch_dishno) = TRIM(b.ch_dishno)
                                                    WHERE   c.ch_payno = '{EscapeSql(pay_no)}' ";
                var res_dish = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsList<ThirdOrderDishModel>(sql_dish);
                #endregion

                #region 获取支付信息
                // The UUID is cast to text for the model.
                string sql_paydetail = $@"SELECT  a.ch_payno as pay_no,
                                                                c.ch_billno as bill_no,
                                                                a.int_flowID as flow_id,
                                                                CAST(a.UUID AS varchar(36)) as uuid,
                                                                a.ch_paymodeno as paymode_no,
                                                                coalesce(b.vch_paymode, a.ch_paymodeno) AS paymode_name ,
                                                                a.num_realamount as real_amt,
                                                                coalesce(a.num_received, 0) as received_amt ,
                                                                a.vch_operID as oper_id,
                                                                a.dt_operdate as dt_operdate
                                                        FROM    cybr_u_checkout_detail a
                                                                INNER JOIN cybr_u_checkout_master c ON a.ch_payno = c.ch_payno
                                                                LEFT JOIN cybr_bt_paymode b ON a.ch_paymodeno = b.ch_paymodeno
                                                        WHERE   c.ch_payno = '{EscapeSql(pay_no)}' ";
                var res_paydetail = ThirdAPIContext.Current.DbHelper.ExecuteQueryAsList<ThirdPayDetailModel>(sql_paydetail);
                #endregion

                #region 赋值统一校验
                model_master.order_dish_list = res_dish;
                model_master.pay_detail_list = res_paydetail;
                bool odstate = true;
                bool pdstate = true;

                if (model_master.order_dish_list == null || model_master.order_dish_list.Count() <= 0)
                {
                    odstate = false;
                    Logger.WriteThirdApiLog($"GetMasterInfo #003 [pay_no:{model_master.pay_no}] 未获取到本单菜品明细...");
                }
                else
                {
                    model_master.order_dish_list.ToList().ForEach(d =>
                    {
                        d.branch_no = ClientConfig.Current.BranchNo;
                    });
                }

                if (model_master.pay_detail_list == null || model_master.pay_detail_list.Count() <= 0)
                {
                    pdstate = false;
                    Logger.WriteThirdApiLog($"GetMasterInfo #004 [pay_no:{model_master.pay_no}][branch_no:{model_master.branch_no}] 未获取到本单支付明细...");
                }
                else
                {
                    model_master.pay_detail_list.ToList().ForEach(p =>
                    {
                        p.branch_no = ClientConfig.Current.BranchNo;
                    });
                    // The master's real_amt and received_amt are sums over the payment lines.
                    model_master.real_amt = model_master.pay_detail_list.Sum(p => p.real_amt);
                    model_master.received_amt = model_master.pay_detail_list.Sum(p => p.received_amt);
                }
                //1 正常，2本单支付明细为空，3本单菜品明细为空，4 菜品明细和支付明细同时为空 
                if (odstate && pdstate)
                {
                    model_master.order_download_status = "1";
                }
                else if (!odstate && !pdstate)
                {
                    model_master.order_download_status = "4";
                }
                else if (!odstate)
                {
                    model_master.order_download_status = "3";
                }
                else
                {
                    model_master.order_download_status = "2";
                }
                #endregion

                // Missing dish or payment lines do not fail the call; they show only in
                // order_download_status.
                result.State = true;
                result.Data = model_master;
            }
            catch (Exception ex)
            {
                Logger.ErrorLog("#005 GetMasterInfo 发生异常！", ex);
                result.State = false;
                result.Msg = $"#005 获取[{pay_no}]的营业数据失败！原因：{ex.Message}";
            }
            finally
            {
                Logger.WriteThirdApiLog("#006 GetMasterInfo return:" + JsonConvert.SerializeObject(result));
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Acknowledges every notification with State true; notify is not read.
        /// </summary>
        public ThAPIResult NotifyBranch(string branchno, NotifyModel notify)
        {
            var result = new ThAPIResult() { State = true };
            return result;
        }
    }
}
