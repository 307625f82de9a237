/*
 * Saves a finished bill at checkout. SaveOrderAndCheckout makes sure a payment number exists,
 * builds the statements with SaveCommands and runs them in one transaction. After that it writes a
 * system log entry and calls WriteUploadData. SaveCommands inserts the master row, each table with
 * its dishes and memos, the checkout master and its payment details into the permanent cyhq_u_*
 * tables. It then deletes the bill's temporary rows, so an open bill becomes a settled one in a
 * single step.
 */
using JALVINO.Tool.DB;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Model.ServiceModel;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    /// 账单保存：点菜单与结账单写入正式表（cyhq_u_*），并清除推车模式的临时单
    /// </summary>
    public class OrderMasterDAL
    {
        private SqlHelper _helper;

        public OrderMasterDAL()
        {
            if (this._helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        /// <summary>
        /// 保存点菜单并结账
        /// </summary>
        public bool SaveOrderAndCheckout(string flag, ref OrderMasterModel order, ref CheckoutMasterModel checkout, ref string msg)
        {
            try
            {
                // A payment number from the "P" series is generated only when the caller did not
                // supply one. Because checkout is passed by ref, the caller sees the new number.
                if (string.IsNullOrEmpty(checkout.Payno))
                {
                    checkout.Payno = new BillNoDAL().GenerateNewNum(MobilePosConfig.Current.SetupBranchNo, "P");
                    if (string.IsNullOrEmpty(checkout.Payno))
                    {
                        msg = "生成结账单号失败！";
                        return false;
                    }
                }
                // Every operation time uses one DateTime.Now, and the checkout is dated with the
                // settlement date from CommonDAL.
                _helper.ExcuteByTransaction(SaveCommands(order, checkout, DateTime.Now, new CommonDAL().GetSettlementDate()));
            }
            catch (Exception ex)
            {
                Logger.Error(ex, true);
                msg = ex.Message;
                return false;
            }
            // Logging and the upload record happen only after a successful commit, outside the try
            // block.
            var common = new CommonDAL();
            common.SaveSystemLog("前台营业日志", "结账", "移动POS结账,结账单号:" + checkout.Payno, "前台营业单", order.Billno, checkout.OperID, checkout.OperID);
            common.WriteUploadData(order, checkout);
            return true;
        }

        private static DataModel Insert(string table, params object[] columnValues)
        {
            var columns = new List<string>();
            var parameters = new List<SqlParameter>();
            for (int i = 0; i < columnValues.Length; i += 2)
            {
                columns.Add((string)columnValues[i]);
                parameters.Add(new SqlParameter("@" + columnValues[i], columnValues[i + 1] ?? DBNull.Value));
            }
            return new DataModel()
            {
                SqlString = string.Format("insert into {0}({1}) values({2})", table, string.Join(", ", columns), string.Join(", ", parameters.Select(p => p.ParameterName))),
                Parameters = parameters.ToArray()
            };
        }

        /// <summary>
        /// 保存所需的语句：主单、餐台、点菜、做法、结账主单及明细（结账时间 now，营业日期 businessDate），最后删除临时单（结账时单号由 T 改为 B）
        /// </summary>
        public static List<DataModel> SaveCommands(OrderMasterModel order, CheckoutMasterModel checkout, DateTime now, DateTime businessDate)
        {
            var branchNo = MobilePosConfig.Current.SetupBranchNo ?? string.Empty;
            var cmds = new List<DataModel>
            {
                Insert("cyhq_u_master", "ch_branchno", branchNo, "ch_billno", order.Billno, "ch_state", order.State ?? "1", "ch_workno", order.Workno, "vch_operID", order.OperID,
                    "dt_operdate", now, "ch_main_tableno", checkout.Tableno, "ch_busmode", order.Busmode ?? "1", "ch_bustype", checkout.Bustype ?? order.Bustype ?? "00")
            };
            foreach (var table in order.Tables)
            {
                // A table without a number falls back to the checkout's table. Each table row and
                // dish row is linked to the payment number.
                cmds.Add(Insert("cyhq_u_table", "ch_branchno", branchNo, "ch_billno", order.Billno, "ch_tableno", table.TableNo ?? checkout.Tableno, "ch_state", table.State ?? "1",
                    "int_person", table.Person, "vch_operID", table.OperID ?? order.OperID, "dt_operdate", now, "num_cost", table.Cost, "ch_payno", checkout.Payno));
                foreach (var dish in table.OrderDishes)
                {
                    // A dish with no operation time, meaning default(DateTime), gets the checkout
                    // time instead.
                    cmds.Add(Insert("cyhq_u_orderdish", "ch_branchno", branchNo, "int_flowID", dish.IntFlowID, "ch_billno", order.Billno, "ch_tableno", dish.ChTableno, "int_id", dish.IntId,
                        "ch_dishno", dish.ChDishno, "vch_spec", dish.VchSpec, "num_num", dish.NumNum, "num_back", dish.NumBack, "num_price", dish.NumPrice, "num_price_org", dish.NumPriceOrg,
                        "num_price_add", dish.NumPriceAdd, "num_price_add_suit", dish.NumPriceAddSuit, "int_discount", dish.IntDiscount, "vch_memberno", dish.VchMemberno,
                        "ch_consult", dish.ChConsult, "ch_suitflag", dish.ChSuitflag, "ch_suitno", dish.ChSuitno, "ch_presentflag", dish.ChPresentflag,
                        "vch_operID", dish.VchOperID, "dt_operdate", dish.DtOperdate == default(DateTime) ? now : dish.DtOperdate, "vch_computer", dish.VchComputer, "ch_payno", checkout.Payno));
                    // A null memo list adds nothing.
                    foreach (var memo in dish.Memo ?? new List<OrderDishMemoModel>())
                    {
                        cmds.Add(Insert("cyhq_u_orderdish_memo", "ch_branchno", branchNo, "ch_billno", order.Billno, "ch_tableno", dish.ChTableno, "int_id", memo.IntId, "int_pm_id", memo.IntPmId,
                            "vch_print_memo", memo.VchPrintMemo, "num_price_add", memo.NumPriceAdd, "num_num", memo.NumNum, "num_back", memo.NumBack, "ch_hand", memo.ChHand, "ch_qtyflag", memo.ChQtyflag, "ch_no", memo.ChNo));
                    }
                }
            }
            // dt_date carries the business date, while dt_operdate carries the actual time.
            cmds.Add(Insert("cyhq_u_checkout_master", "ch_branchno", branchNo, "ch_payno", checkout.Payno, "ch_billno", order.Billno, "ch_tableno", checkout.Tableno, "num_cost", checkout.Cost,
                "num_discount", checkout.Discount, "num_present", checkout.Present, "num_pay_discount", checkout.PayDiscount, "num_allowance", checkout.Allowance, "ch_state", checkout.State ?? "1",
                "vch_operID", checkout.OperID, "dt_operdate", now, "vch_computer", checkout.Computer, "num_gift", checkout.Gift, "ch_bustype", checkout.Bustype,
                "ch_giftflag", checkout.Giftflag, "dt_date", businessDate, "vch_memberno", checkout.MemberNo, "ch_unpayno", checkout.Unpayno));
            foreach (var detail in checkout.Details)
            {
                cmds.Add(Insert("cyhq_u_checkout_detail", "ch_branchno", branchNo, "ch_payno", checkout.Payno, "ch_paymodeno", detail.PayModeNo, "num_rate", detail.Rate, "num_payamount", detail.Payamount,
                    "num_change", detail.Change, "num_realamount", detail.RealAmount, "num_face", detail.Face, "num_card_remain", detail.CardRemain,
                    "num_point", detail.Point, "ch_hqflag", detail.Hqflag, "vch_operID", detail.OperID, "dt_operdate", now, "vch_computer", detail.Computer,
                    "vch_no", detail.TicketNo, "vch_cardno", detail.Cardno));
            }
            // A bill number that starts with "B" maps to its temporary twin, so "B0001" becomes
            // "T0001". Any other number is used as it is.
            var tmpBillNo = order.Billno.StartsWith("B") ? "T" + order.Billno.Substring(1) : order.Billno;
            // Child rows are deleted before parents: memos, dishes, table, then master. Because
            // this runs in the same transaction as the inserts, a failed insert leaves the
            // temporary bill in place.
            foreach (var table in new[] { "cyhq_u_orderdish_memo_tmp", "cyhq_u_orderdish_tmp", "cyhq_u_table_tmp", "cyhq_u_master_tmp" })
            {
                cmds.Add(new DataModel()
                {
                    SqlString = "delete from " + table + " where ch_billno = @billNo and ch_branchno = @branchNo",
                    Parameters = new[] { new SqlParameter("@billNo", tmpBillNo), new SqlParameter("@branchNo", branchNo) }
                });
            }
            return cmds;
        }
    }
}
