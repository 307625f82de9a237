/*
 * Tests the MobilePOS order, checkout and base data-access classes where no database answers.
 * OrderDAL is checked for its validation messages and for how it reports a failed connection.
 * OrderDAL and OrderMasterDAL are checked for the command lists they build, which are read through
 * SqlString and named parameters and never executed. CheckoutDAL.ToModels is checked for how it
 * maps a settlement request into models, along with the amount extensions on dish lists and the
 * lock that BaseDAL instances share. Most tests call MobilePos.UseSqlServer first so the classes
 * see a SQL Server configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALVINO.MobilePOS.DAL;
using JALVINO.MobilePOS.Model.ServiceModel;
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.Tool.DB;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.MobilePOS
{
    [Collection("MobilePos")]
    public class OrderDALTests
    {
        /// <summary>
        /// Single throws when the command has no parameter of that name or has two of them. Each
        /// lookup therefore also asserts that the parameter occurs exactly once.
        /// </summary>
        private static object Param(DataModel cmd, string name)
        {
            return cmd.Parameters.Single(p => p.ParameterName == name).Value;
        }

        [Fact]
        public void OrderActionsRefuseBadRequestsAndReportTheFailedConnection()
        {
            MobilePos.UseSqlServer();
            var dal = new OrderDAL();
            Func<string, JObject> json = JObject.Parse;

            // Each bad request is answered with its own message: an empty table number, an empty
            // dish list, a return quantity above the ordered one (2 against 1), and a move whose
            // dish info is not valid.
            Assert.Equal("台号不能为空！", (string)json(dal.ConfirmOrder(new Request<OrderActionConfirmOrder> { Data = new OrderActionConfirmOrder() }))["Message"]);
            Assert.Equal("没有点菜！", (string)json(dal.ConfirmOrder(new Request<OrderActionConfirmOrder> { Data = new OrderActionConfirmOrder { TableNo = "A1", Dishes = new List<OrderDish>() } }))["Message"]);
            Assert.Equal("退菜数量不正确！", (string)json(dal.ReturnDish(new Request<OrderActionReturnDish> { Data = new OrderActionReturnDish { TableNo = "A1", OrderQty = 1, ReturnQty = 2 } }))["Message"]);
            Assert.Equal("转菜参数不正确！", (string)json(dal.ChangeDishToOtherTable(new Request<OrderActionChangeDishToOtherTable> { Data = new OrderActionChangeDishToOtherTable { SourceTableNo = "A1", DestinationTableNo = "A2", DishInfo = "x" } }))["Message"]);

            // A valid call-table request goes on to the database. The failed connection comes back
            // as Code 1, with the message prefix followed by the error.
            var failed = json(dal.CallTable(new Request<OrderActionCallTable> { Data = new OrderActionCallTable { TableNo = "A1" } }));
            Assert.Equal(1, (int)failed["Code"]);
            Assert.StartsWith("整台起菜失败：", (string)failed["Message"]);
        }

        [Fact]
        public void OrderCommandsNumberDishesInTheBillAndKeepValuesAsParameters()
        {
            MobilePos.UseSqlServer();
            var order = new OrderActionConfirmOrder
            {
                TableNo = "A1",
                OperId = "1001",
                Dishes = new List<OrderDish>
                {
                    new OrderDish { DishNo = "D01'", Qty = 2, SalePrice = 12.5m, Memos = new List<OrderDishMemo> { new OrderDishMemo { MakeId = "01", MakeMemo = "少辣", Qty = 1, Price = 1 } } }
                },
                billmemos = new List<OrderDishMemo> { new OrderDishMemo { MakeMemo = "打包" } }
            };

            // The two builders are joined in the order they run for a new bill: the open-bill
            // commands, then a command for each dish, each dish memo and the bill memo.
            var cmds = OrderDAL.OpenBillCommands("T99992612010001", "A1", "1001", "01", DateTime.Now).Concat(OrderDAL.OrderCommands("T99992612010001", order, DateTime.Now)).ToList();

            // One dish with one memo plus one bill memo gives five commands. Two come from opening
            // the bill, then the dish line, its memo and the bill memo.
            Assert.Equal(5, cmds.Count);
            Assert.All(cmds, c => Assert.Equal("0001", Param(c, "@branchNo")));
            Assert.Equal("01", Param(cmds[0], "@busType"));
            // The dish number contains a quote, yet it appears only as @dishNo and not in the SQL
            // text. Values are bound as parameters, not concatenated into the statement.
            Assert.DoesNotContain("D01", cmds[2].SqlString);
            Assert.Equal("D01'", Param(cmds[2], "@dishNo"));
            Assert.Equal(2m, Param(cmds[2], "@qty"));
            Assert.Equal("N", Param(cmds[2], "@presentFlag"));
            // The memo insert finds its dish line through max(int_id), so it must run after the
            // dish insert.
            Assert.Contains("max(int_id)", cmds[3].SqlString);
            Assert.Equal("少辣", Param(cmds[3], "@memo"));
            // The bill memo is written against the table with a dish id of 0.
            Assert.Contains("@tableNo, 0,", cmds[4].SqlString);
        }

        [Fact]
        public void ChangeDishCommandsGiveMovedDishesNewIdsInTheTargetBill()
        {
            MobilePos.UseSqlServer();
            // Dishes 3 and 5 are moved with 7 as the last id. Each gets two commands, memo first
            // and dish second, and the new ids are 8 and 9 in order.
            var cmds = OrderDAL.ChangeDishCommands("T1", "A1", "T2", "A2", new[] { 3, 5 }, 7);

            Assert.Equal(4, cmds.Count);
            Assert.Equal(new object[] { 8, 8, 9, 9 }, cmds.Select(c => Param(c, "@newId")));
            Assert.Equal(new object[] { 3, 3, 5, 5 }, cmds.Select(c => Param(c, "@intId")));
            Assert.StartsWith("update cyhq_u_orderdish_memo_tmp", cmds[0].SqlString);
        }

        [Fact]
        public void SaveCommandsWriteTheBillAndClearTheTemporaryOne()
        {
            MobilePos.UseSqlServer();
            var order = new OrderMasterModel { Billno = "B99992612010001", OperID = "1001" };
            var dish = new OrderDishModel { ChTableno = "A1", IntId = 1, ChDishno = "D01", NumNum = 2, NumPrice = 12.5m };
            dish.Memo = new List<OrderDishMemoModel> { new OrderDishMemoModel { IntId = 1, IntPmId = 1, VchPrintMemo = "少辣" } };
            order.Tables = new List<OrderTableModel> { new OrderTableModel { TableNo = "A1", Person = 2, OrderDishes = new List<OrderDishModel> { dish } } };
            var checkout = new CheckoutMasterModel { Payno = "P99992612010001", Tableno = "A1", Cost = 25 };
            checkout.Details = new List<CheckoutDetailModel> { new CheckoutDetailModel { PayModeNo = "00", RealAmount = 25 } };

            // The operation time and the business date are passed separately: @dt_operdate gets
            // the first and @dt_date the second.
            var cmds = OrderMasterDAL.SaveCommands(order, checkout, new DateTime(2026, 12, 1, 20, 0, 0), new DateTime(2026, 12, 1));

            // Splitting "insert into cyhq_u_master (" on spaces and '(' puts the table name at
            // index 2. That lets the first six commands be checked table by table, in order.
            Assert.Equal(new[] { "cyhq_u_master", "cyhq_u_table", "cyhq_u_orderdish", "cyhq_u_orderdish_memo", "cyhq_u_checkout_master", "cyhq_u_checkout_detail" },
                cmds.Take(6).Select(c => c.SqlString.Split(' ', '(')[2]));
            // The dish row is linked to the checkout's pay number, not to the bill number.
            Assert.Equal("P99992612010001", Param(cmds[2], "@ch_payno"));
            Assert.Equal(2, Param(cmds[1], "@int_person"));
            Assert.Equal(25m, Param(cmds[5], "@num_realamount"));
            Assert.Equal(new DateTime(2026, 12, 1), Param(cmds[4], "@dt_date"));
            Assert.Equal(new DateTime(2026, 12, 1, 20, 0, 0), Param(cmds[2], "@dt_operdate"));
            // The last four commands act on the temporary bill. Its number is the bill number with
            // the leading B replaced by T: B99992612010001 becomes T99992612010001.
            Assert.All(cmds.Skip(6), c => Assert.Equal("T99992612010001", Param(c, "@billNo")));
            Assert.Equal(10, cmds.Count);
        }

        [Fact]
        public void SettlementRequestArrivesInTheOrderAndCheckoutModels()
        {
            var request = new Request<SettleAccountCheck> { Data = new SettleAccountCheck
            {
                master = new PosPayMaster { ch_billno = "T99992612010001", ch_tableno = "A1", num_cost = 30, num_discount = 2, vch_operID = "1001" },
                payDetails = new List<PosPayDetail> { new PosPayDetail { ch_paymodeno = "WP", num_payamount = 28, num_realamount = 28 } }
            } };
            OrderMasterModel order;
            CheckoutMasterModel checkout;

            // One request fills both outputs. The bill number goes to both models, the master's
            // table becomes the order's only table, and the pay detail becomes the checkout's only
            // detail.
            CheckoutDAL.ToModels(request, new List<object>(), out order, out checkout);

            Assert.Equal("T99992612010001", order.Billno);
            Assert.Equal("A1", order.Tables.Single().TableNo);
            Assert.Equal("T99992612010001", checkout.Billno);
            Assert.Equal(30m, checkout.Cost);
            // Due is the cost of 30 less the discount of 2.
            Assert.Equal(28m, checkout.Due);
            Assert.Equal("WP", checkout.Details.Single().PayModeNo);
            Assert.Equal(28m, checkout.Details.Single().RealAmount);
        }

        [Fact]
        public void PresentSetItemWithoutItsSetLineCountsNothing()
        {
            var item = new OrderDishModel { ChDishno = "D02", ChSuitflag = "Y", ChSuitno = "S01", ChPresentflag = "Y", NumNum = 1, NumPrice = 6m };
            var gift = new OrderDishModel { ChDishno = "D03", ChPresentflag = "Y", NumNum = 1, NumPrice = 5m };

            // The present set item has a set number but no matching set line among the dishes. It
            // is skipped, so only the plain gift's 1 x 5 counts.
            Assert.Equal(5m, new List<OrderDishModel> { item, gift }.CalcuatePresentAmount());
        }

        [Fact]
        public void SetItemWithoutSetNumberCountsNothingInTheDiscountedAndGiftTotals()
        {
            var item = new OrderDishModel { ChDishno = "D02", ChSuitflag = "Y", ChPresentflag = "Y", NumNum = 1, NumPrice = 6m, IntDiscount = 100 };
            var dish = new OrderDishModel { ChDishno = "D01", NumNum = 2, NumPrice = 10m, IntDiscount = 90 };
            var dishes = new List<OrderDishModel> { item, dish };

            // The set item has no set number and is left out of all three totals. The cost is the
            // dish's 2 x 10 = 20, CalcuateCostAmountWithoutDiscount gives 20 at 90 = 18, and the
            // gift total is 0.
            Assert.Equal(20m, dishes.CalcuateCostAmount());
            Assert.Equal(18m, dishes.CalcuateCostAmountWithoutDiscount());
            Assert.Equal(0m, dishes.CalcuatePresentAmount());
        }

        [Fact]
        public void PromotionTakesOffOnlyTheAllowanceOfItsOwnLines()
        {
            var dish = new OrderDishModel { ChDishno = "D01", NumNum = 2, NumPrice = 50m, Dish = new DishModel { ChTypeno = "T1" } };
            var drink = new OrderDishModel { ChDishno = "W01", NumNum = 1, NumPrice = 10m, ChAllowanceflag = "Y", NumAllowance = 10m, Dish = new DishModel { ChTypeno = "T2" } };
            var order = new OrderMasterModel { Tables = new List<OrderTableModel> { new OrderTableModel { OrderDishes = new List<OrderDishModel> { dish, drink } } } };
            // ExcludeTypes lists T2, the drink's type, and the drink is the only line with an
            // allowance.
            var checkout = new CheckoutMasterModel { Promotion = new PromotionModel { Fav = "N", ExcludeTypes = new List<PromotionTypeModel> { new PromotionTypeModel { Typeno = "T2" } } } };

            // the drink's type is excluded, so its allowance does not lower the dish's 100
            Assert.Equal(100m, order.CalcuatePromotionSum(checkout));
        }

        [Fact]
        public void CancellingASettlementReleasesTheLockEvenWhenItFails()
        {
            MobilePos.UseSqlServer();
            var dal = new CheckoutDAL();
            var request = new Request<SettleAccountCancel> { Data = new SettleAccountCancel { billNo = "T1", tableNo = "A1", optId = "1001" } };

            // The first Cancel fails on the connection. The second then reaches the same cancel
            // error, rather than being held back by the lock, which shows the failed call released
            // it.
            dal.Cancel(request);
            var second = JObject.Parse(dal.Cancel(request));

            Assert.StartsWith("取消异常：", (string)second["Message"]);
        }

        [Fact]
        public void BaseDalLockAdmitsOneRequestUntilReleased()
        {
            MobilePos.UseSqlServer();
            var first = new BaseDAL();
            var second = new BaseDAL();

            // The lock is shared across BaseDAL instances. A second instance is refused while the
            // first holds it and admitted once it is released, and the test releases it at the end
            // so later tests can take it.
            Assert.True(first.GetLock());
            Assert.False(second.GetLock());
            first.ReleaseLock();
            Assert.True(second.GetLock());
            second.ReleaseLock();
        }
    }
}
