/*
 * Carries the scan-to-order (WCT3) orders from the store side into the database and into local
 * files. SaveTmpOrder turns an OrderTempMasterModel into a batch of insert and update statements
 * keyed by their SQL text. It uses the entity mappings to build each insert and runs the batch
 * together through PGSqlHelper.ExecuteNonQuery. Push deduplication rests on marker files under
 * Data/WCTPush: SaveWCTPush writes one per key and ExsitWCTOrderConfirmPush tests for one, so the
 * key built there must match the key passed to SaveWCTPush. PrepareTempOrder removes the bill's
 * task files that EvmetorFileAccess keeps under Data/WCT3Task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using AutoMapper;
using EVMETOR.Core;
using EVMETOR.Core.Data;
using EVMETOR.Core.Data.Mapping;
using EVMETOR.Middleware.Entities.Pos;
using EVMETOR.Middleware.Models.Pos;
using JALVINO.MobilePOS.Model.ServiceModel;

namespace EVMETOR.Client.Common.Business
{
    /// <summary>
    /// 微餐厅3（扫码点餐）门店端业务
    /// </summary>
    public static class Wct3BusinessService
    {
        /// <summary>刷新餐桌界面，由宿主程序设置</summary>
        public static Action RefreshFrmTable { get; set; }

        public static OrderMasterModel OrderTmpTOMaster(OrderTempMasterModel order)
        {
            // Maps the master fields only; the tables are rebuilt one by one below.
            var master = Mapper.Map<OrderMasterModel>(order);
            master.Tables = order.Tables.Select(t =>
            {
                var table = Mapper.Map<OrderTableModel>(t);
                // Dishes and table type are assigned from the source table after mapping, so the
                // result table refers to the same dish list object as the input.
                table.OrderDishes = t.OrderDishes;
                table.TableType = t.TableType;
                return table;
            }).ToList();
            return master;
        }

        /// <summary>
        /// 满减活动金额（结账单上的活动方案）
        /// </summary>
        public static decimal CalcPromotionAmt(OrderMasterModel order, CheckoutMasterModel checkout, ref string msg, ref PromotionProModel meetDisProject)
        {
            // msg and meetDisProject are set only when the sum is positive; on zero or a negative
            // sum they keep whatever the caller passed in.
            decimal amount = order.CalcuatePromotionSum(checkout);
            if (amount > 0)
            {
                msg = checkout.Promotion.Salename;
                meetDisProject = new PromotionProModel { Amount = amount };
            }
            return amount;
        }

        /// <summary>
        /// 同一推送（uid）只落单一次：未落单过返回 true，已落单（落单成功后由 SaveWCTPush 记下）返回 false
        /// </summary>
        public static bool ExsitWCTOrderConfirmPush(string billno, string tableno, string uid)
        {
            // The key layout is billno-tableno-uid, so for billno B1, table A2 and uid u9 the
            // marker file is B1-A2-u9.txt.
            return !File.Exists(PushFile(string.Format("{0}-{1}-{2}", billno, tableno, uid)));
        }

        public static void SaveWCTPush(string key, string method, string data)
        {
            // The method goes on the first line and the data after it; an existing file with the
            // same key is overwritten.
            File.WriteAllText(PushFile(key), method + Environment.NewLine + data);
        }

        private static string PushFile(string key)
        {
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "WCTPush");
            // CreateDirectory does nothing when the folder already exists, so callers need no
            // separate check.
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, key + ".txt");
        }

        /// <summary>
        /// 结账后清除该单的订单任务缓存
        /// </summary>
        public static void PrepareTempOrder(OrderMasterModel order)
        {
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "WCT3Task");
            if (!Directory.Exists(dir)) return;
            // Matches any task file whose name contains _billno_, for example x_B1_y.json for
            // billno B1.
            foreach (var file in Directory.GetFiles(dir, string.Format("*_{0}_*.json", order.Billno)))
                File.Delete(file);
        }

        /// <summary>
        /// 落单：写入未结账单据（主表、餐桌不存在时新增），点菜及其备注，已有餐桌加上本次消费金额，在 db 已开始的事务中
        /// </summary>
        public static bool SaveTmpOrder(PGSqlHelper db, OrderTempMasterModel order, ref string errMsg, string kind)
        {
            var commands = new Dictionary<string, DbParameter[]>();
            // The master row is inserted only when no row with this bill number exists yet, so
            // repeated orders on one bill add their tables and dishes under the same master.
            if (db.ExecuteQueryAsSingle("select count(1) from cybr_u_tmp_master where ch_billno = @b", CommandType.Text, new[] { db.CreateParameter("@b", order.Billno) }).TryInt() == 0)
                Add(db, commands, Mapper.Map<OrderTempMaster>(order));
            foreach (var table in order.Tables)
            {
                var exists = db.ExecuteQueryAsSingle("select count(1) from cybr_u_tmp_table where ch_billno = @b and ch_tableno = @t", CommandType.Text,
                    new[] { db.CreateParameter("@b", order.Billno), db.CreateParameter("@t", table.TableNo) }).TryInt() > 0;
                // A new table gets an insert. An existing table only has its num_cost raised by
                // this batch's dish cost, with a null cost counted as 0, and is left alone when
                // the batch has no dishes.
                if (!exists)
                {
                    var entity = Mapper.Map<OrderTempTable>(table);
                    entity.Billno = order.Billno;
                    Add(db, commands, entity);
                }
                else if (table.OrderDishes.Count > 0)
                    Add(commands, "update cybr_u_tmp_table set num_cost = coalesce(num_cost, 0) + @c where ch_billno = @b and ch_tableno = @t",
                        db.CreateParameter("@c", table.OrderDishes.CalcuateCostAmount()), db.CreateParameter("@b", order.Billno), db.CreateParameter("@t", table.TableNo));
                foreach (var dish in table.OrderDishes)
                {
                    // Every dish and each of its memos becomes its own insert; a null Memo list
                    // counts as no memos.
                    Add(db, commands, Mapper.Map<OrderTempDish>(dish));
                    foreach (var memo in dish.Memo ?? new List<OrderDishMemoModel>())
                        Add(db, commands, Mapper.Map<OrderTempDishMemo>(memo));
                }
            }
            // The batch is empty only when the master and every table already exist and no table
            // carries dishes.
            if (commands.Count == 0)
            {
                errMsg = "没有需要落单的菜品！";
                return false;
            }
            // Runs all statements in one transaction. If db already has one open, the statements
            // join it and commit or rollback stays with the caller; otherwise a failure rolls the
            // whole batch back and rethrows.
            db.ExecuteNonQuery(commands);
            return true;
        }

        private static void Add(PGSqlHelper db, Dictionary<string, DbParameter[]> commands, object entity)
        {
            var mapping = EntityMappingCollection.Mappings[entity.GetType().FullName];
            // Creates one parameter per mapped column, named @ plus the column key, so each
            // matches a placeholder in InsertSql.
            Add(commands, mapping.InsertSql, mapping.Columns.Select(c => db.CreateParameter("@" + c.Key, c.Value.GetValue(entity, null))).ToArray());
        }

        private static void Add(Dictionary<string, DbParameter[]> commands, string sql, params DbParameter[] parameters)
        {
            // 同一语句多次执行时，键后补空格以区分
            while (commands.ContainsKey(sql)) sql += " ";
            // Dictionary keys must be unique, and two dish inserts share the same SQL. The second
            // one is therefore stored with one trailing space and the third with two, and all of
            // them still run.
            commands.Add(sql, parameters);
        }
    }
}
