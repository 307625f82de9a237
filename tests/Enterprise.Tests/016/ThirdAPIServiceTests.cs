/*
 * Integration tests for a third-party ordering API that is answered from a store's PostgreSQL
 * tables. Before each test the constructor rebuilds the thirdapi_test schema from schema.sql and
 * the Orders seed rows. It also sets the static ClientConfig, GlobalConfig and ThirdAPIContext
 * that the service code reads. Tests reach the service in one of two ways: as socket messages
 * through Call and APIClient.Handle, or by calling ThirdAPIService and Wct3BusinessService
 * directly. Tests that need a head office start HeadOffice.exe under mono on their own port and
 * kill it in finally. Because the configuration is static, a change such as SaleMode lasts only
 * until the next constructor replaces it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using EVMETOR;
using EVMETOR.Client.Common.Business;
using EVMETOR.Core.Data;
using EVMETOR.Food.ThirdAPI.Client;
using EVMETOR.Food.ThirdAPI.Middleware;
using EVMETOR.Food.ThirdAPI.Middleware.Model.Business;
using EVMETOR.Middleware.Models.Pos;
using EVMETOR.ThirdAPI;
using JALVINO.MobilePOS.Model.ServiceModel;
using Xunit;

namespace Enterprise.Tests.ThirdAPI
{
    public class ThirdAPIServiceTests : IDisposable
    {
        /// <summary>
        /// Search Path makes every unqualified table name in the seed and in the service resolve to
        /// the test schema, so each test run works in its own schema.
        /// </summary>
        private const string Pg = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=postgres;Search Path=thirdapi_test";

        /// <summary>
        /// Seed data. T01 is open on bill B2612130001 for 3 persons, with one line of 2 × 38 = 76.
        /// T02 is free. T03 is locked with a bill. T04 and T05 share bill B2612130004, which is the
        /// merged-table case. Bill B2612130002 is already paid on T02 under pay number P2612130002
        /// for 42 = 38 + 2 × 2.
        /// </summary>
        private const string Orders = @"
insert into cybr_bt_dish_type values ('01','热菜','Y');
insert into cybr_bt_dish (ch_dishno, vch_dishname, ch_typeno, num_price1) values ('0101','宫保鸡丁','01',38),('0102','米饭','01',2);
insert into cybr_bt_table (ch_tableno, vch_tablename, ch_typeno, ch_billno, ch_lockflag, ch_kind) values
  ('T01','一号桌','A','B2612130001','N','1'),('T02','二号桌','A',null,'N','1'),('T03','三号桌','A','B2612130003','Y','1'),
  ('T04','四号桌','A','B2612130004','N','1'),('T05','五号桌','A','B2612130004','N','3');
insert into cybr_u_tmp_master (ch_billno, ch_state) values ('B2612130001','1');
insert into cybr_u_tmp_table (ch_billno, ch_tableno, int_person, num_cost, dt_operdate) values ('B2612130001','T01',3,76,now());
insert into cybr_u_tmp_orderdish (ch_billno, ch_tableno, int_id, ch_dishno, num_num, num_back, num_price, num_price_org, num_price_add, int_discount, dt_operdate)
  values ('B2612130001','T01',1,'0101',2,0,38,38,0,100,now());
insert into cybr_u_master values ('B2612130002');
insert into cybr_bt_paymode values ('ZW','微信');
insert into cybr_u_checkout_master values ('P2612130002','B2612130002','Y','T02','01','0000',now(),42);
insert into cybr_u_checkout_detail values ('P2612130002',1,'6f1c2d8e-0000-4000-8000-000000000001','ZW',42,42,'0000',now());
insert into cybr_u_orderdish values ('B2612130002','T02','P2612130002',1,'0101','',1,0,38,0,100,'N','0000',now()),
  ('B2612130002','T02','P2612130002',2,'0102','',2,0,2,0,100,'N','0000',now());";

        /// <summary>
        /// xUnit creates a new instance for every test, so this reset runs before each one: drop
        /// and recreate the schema, load the tables and seed, then set the configs and initialise
        /// the context on the freshly loaded connection.
        /// </summary>
        public ThirdAPIServiceTests()
        {
            // The search path is stripped from the connection string for this connection, which
            // only drops and recreates the schema.
            using (var db = new PGSqlHelper(Pg.Replace("Search Path=thirdapi_test", "")))
                db.ExecuteQueryAsSingle("drop schema if exists thirdapi_test cascade; create schema thirdapi_test");
            var pg = new PGSqlHelper(Pg);
            // Schema and seed run as one batch, so the inserts always follow the CREATE statements
            // in the same call.
            pg.ExecuteQueryAsSingle(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "schema.sql")) + Orders);
            ClientConfig.Current = new ClientConfig { BranchNo = "0001", PosNo = "01", SaleMode = "TABLE", ServerWebAddr = "http://127.0.0.1:9" };
            GlobalConfig.Current = new GlobalConfig { PGSQLConnectionStrings = Pg };
            ThirdAPIContext.Current.Init(pg);
        }

        /// <summary>
        /// Only the two config singletons are cleared here; the schema and its rows stay until the
        /// next constructor drops them.
        /// </summary>
        public void Dispose()
        {
            ClientConfig.Current = null;
            GlobalConfig.Current = null;
        }

        /// <summary>
        /// Every call uses RequestID "r1", so a test can check that the reply echoes it. The
        /// message is serialised with ToSocketString and handled by APIClient.Handle as a socket
        /// request would be, and the returned string is parsed back into a ClientBackMessage.
        /// </summary>
        private static ClientBackMessage Call(string method, params string[] args)
        {
            var call = new CallClientMessage { RequestID = "r1", CallMethod = method, MethodParams = args.ToList() };
            return new ClientBackMessage(APIClient.Handle(call.ToSocketString()));
        }

        [Fact]
        public void HeadquartersCallsAreAnsweredFromTheStoreDatabase()
        {
            // The paid bill B2612130002 reports Code "3" with its pay number and the total 42.00.
            // The open bill reports "1", and an unknown bill number reports "0".
            var paid = Call("GetOrderState", "0001", "B2612130002");
            Assert.Equal("r1", paid.RequestID);
            Assert.Equal("3", paid.Code);
            Assert.Contains("\"pay_no\":\"P2612130002\"", paid.Data);
            Assert.Contains("\"real_amt\":42.00", paid.Data);
            Assert.Contains("\"order_download_status\":\"1\"", paid.Data);
            Assert.Equal("1", Call("GetOrderState", "0001", "B2612130001").Code);
            Assert.Equal("0", Call("GetOrderState", "0001", "B2612139999").Code);
            Assert.Contains("\"bill_no\":\"B2612130001\"", Call("GetTableInfo", "0001", "T01").Data);

            // An unknown method name yields State "0" and a message naming the method, not an
            // exception.
            var unknown = Call("DropTables", "0001");
            Assert.Equal("0", unknown.State);
            Assert.Contains("DropTables", unknown.Msg);
        }

        [Fact]
        public void TableOrdersAreRefusedWhereTheCodeForbidsThem()
        {
            // Refusals are checked in this order: an empty table number, the free T02 (its Data is
            // still a ThirdTableOrderModel with table_status "0"), the locked T03 at checkout, and
            // T04, whose bill is shared with T05.
            var service = new ThirdAPIService();
            Assert.Contains("缺少【餐桌号】", service.GetTableOrderInfo("0001", "", null, "view").Msg);
            var free = service.GetTableOrderInfo("0001", "T02", null, "view");
            Assert.Equal("餐桌未开台！", free.Msg);
            Assert.Equal("0", ((ThirdTableOrderModel)free.Data).table_status);
            Assert.Contains("已被锁定", service.GetTableOrderInfo("0001", "T03", null, "checkout").Msg);
            Assert.Contains("存在并台", service.GetTableOrderInfo("0001", "T04", null, "checkout").Msg);
            // the discount scheme comes from the server, which is not there: reported, not thrown
            var open = service.GetTableOrderInfo("0001", "T01", null, "view");
            Assert.False(open.State);
            Assert.False(string.IsNullOrEmpty(open.Msg));

            // A checkout without pay_details fails with #201. With SaleMode switched to "pos", the
            // checkout with one pay detail fails with #202.
            Assert.Contains("#201", service.DoCheckout("0001", new ThirdPayInfoModel { table_no = "T01" }).Msg);
            // The mode change stays in force for the rest of this test only; the next constructor
            // sets "TABLE" again.
            ClientConfig.Current.SaleMode = "pos";
            Assert.Contains("营业模式匹配错误", service.OrderConfirm("0001", new ThirdConfirmOrderParamModel { table_no = "T01" }).Msg);
            var fast = new ThirdPayInfoModel { table_no = "T01", pay_details = new List<ThirdPayDetailInfoModel> { new ThirdPayDetailInfoModel() } };
            Assert.Contains("#202", service.DoCheckout("0001", fast).Msg);
        }

        /// <summary>
        /// The head office's services as README starts them, on port: no data for this store, no table opened.
        /// </summary>
        private static Process StartHeadOffice(int port)
        {
            // The address is set before the process starts, so every head-office call the service
            // makes during this test goes to the child.
            ClientConfig.Current.ServerWebAddr = "http://127.0.0.1:" + port;
            // HeadOffice.exe is taken from the test output folder, runs under mono, and gets the
            // port as its only argument. Stdout is redirected so it can be read below.
            var headOffice = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HeadOffice.exe") + "\" " + port)
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the child writes its first line, which serves as its ready signal.
            // ReadLine returns null if the child exits without writing, and the method then
            // returns anyway.
            headOffice.StandardOutput.ReadLine();
            return headOffice;
        }

        [Fact]
        public void AConfirmFailedOnALockedTableIsRetriedOnceAndReachesTheTableOrderAndCost()
        {
            var headOffice = StartHeadOffice(18216);
            try
            {
                var service = new ThirdAPIService();
                // A fresh uid per run makes only this test's repeated confirm count as a
                // duplicate.
                var confirm = new ThirdConfirmOrderParamModel
                {
                    bill_no = "B2612130001", table_no = "T01", dinner_person = 3, uid = Guid.NewGuid().ToString("N"),
                    dish_lst = new List<ThirdConfirmOrderDishModel> { new ThirdConfirmOrderDishModel { id = 2, dishno = "0102", num = 3, price = 2, price_org = 2 } }
                };
                var pg = new PGSqlHelper(Pg);
                // The table is locked with direct SQL so OrderConfirm takes its locked-table
                // branch, and is unlocked again before the next confirm.
                pg.ExecuteQueryAsSingle("update cybr_bt_table set ch_lockflag = 'Y' where ch_tableno = 'T01'");
                Assert.Contains("#2", service.OrderConfirm("0001", confirm).Msg);
                pg.ExecuteQueryAsSingle("update cybr_bt_table set ch_lockflag = 'N' where ch_tableno = 'T01'");
                Assert.True(service.OrderConfirm("0001", confirm).State);
                // Sending the same uid a second time is refused with the "already ordered"
                // message, not added again.
                Assert.Contains("已经落单", service.OrderConfirm("0001", confirm).Msg);
                // T02 is free, so the confirm must open the table first, and this head office
                // refuses to open one.
                Assert.Contains("开台失败", service.OrderConfirm("0001", new ThirdConfirmOrderParamModel { table_no = "T02", dish_lst = confirm.dish_lst }).Msg);

                // Cost after the confirm: the seeded 76 plus 3 × 2 for the new dish line gives 82.
                // Details then holds the original line and the new one, which is 2.
                Assert.Contains("\"num_cost\":82.00", Call("GetTableInfo", "0001", "T01").Data);
                var open = (ThirdTableOrderModel)service.GetTableOrderInfo("0001", "T01", null, "view").Data;
                Assert.Equal("1", open.table_status);
                Assert.Equal(82m, open.num_cost);
                Assert.Equal(2, open.Details.Count);
            }
            finally
            {
                // The child is killed in finally so its port is freed even when an assertion
                // fails.
                headOffice.Kill();
            }
        }

        [Fact]
        public void ConfirmedDishesAreSavedIntoTheOpenBill()
        {
            // The master, table, dish and memo graph is built by hand for the bill that is already
            // open on T01.
            var order = new OrderTempMasterModel { Billno = "B2612130001", State = "1", OperDate = DateTime.Now };
            var table = new OrderTempTableModel { TableNo = "T01", Person = 3, DtOperdate = DateTime.Now };
            var dish = new OrderDishModel { ChBillno = "B2612130001", ChTableno = "T01", IntId = 2, ChDishno = "0102", NumNum = 1, NumPrice = 2, NumPriceOrg = 2, DtOperdate = DateTime.Now };
            dish.Memo.Add(new OrderDishMemoModel { ChBillno = "B2612130001", ChTableno = "T01", IntId = 2, ChNo = "M1", NumNum = 1, VchPrintMemo = "少辣" });
            table.OrderDishes.Add(dish);
            order.Tables.Add(table);

            string err = "";
            using (var db = new PGSqlHelper(Pg))
            {
                db.BeginTransaction();
                // The save runs inside an explicit transaction and is committed before the row
                // counts are read.
                Assert.True(Wct3BusinessService.SaveTmpOrder(db, order, ref err, "0"));
                db.CompleteTransaction();
                Assert.Equal(1, Convert.ToInt32(db.ExecuteQueryAsSingle("select count(*) from cybr_u_tmp_master")));
                Assert.Equal(1, Convert.ToInt32(db.ExecuteQueryAsSingle("select count(*) from cybr_u_tmp_table")));
                Assert.Equal(2, Convert.ToInt32(db.ExecuteQueryAsSingle("select count(*) from cybr_u_tmp_orderdish")));
                Assert.Equal("少辣", db.ExecuteQueryAsSingle("select vch_print_memo from cybr_u_tmp_orderdish_memo where int_id = 2"));

                // With no dishes left, SaveTmpOrder returns false and writes the "no dishes to
                // order" message into err.
                table.OrderDishes.Clear();
                Assert.False(Wct3BusinessService.SaveTmpOrder(db, order, ref err, "0"));
                Assert.Equal("没有需要落单的菜品！", err);
            }
        }

        [Fact]
        public void ACheckoutWithDishesOnAFreeTableOpensTheTableFirst()
        {
            // the head office refuses to open a table
            var headOffice = StartHeadOffice(18217);
            try
            {
                // T02 is free, so a checkout that carries dishes must open the table before
                // paying, and the head office refuses to open one.
                var pay = new ThirdPayInfoModel
                {
                    table_no = "T02", dinner_person = 2,
                    pay_details = new List<ThirdPayDetailInfoModel> { new ThirdPayDetailInfoModel { paymode_no = "ZW", real_amt = 2 } },
                    dish_lst = new List<ThirdConfirmOrderDishModel> { new ThirdConfirmOrderDishModel { id = 1, dishno = "0102", num = 1, price = 2, price_org = 2 } }
                };
                Assert.Contains("开台失败", new ThirdAPIService().DoCheckout("0001", pay).Msg);
            }
            finally
            {
                headOffice.Kill();
            }
        }
    }
}
