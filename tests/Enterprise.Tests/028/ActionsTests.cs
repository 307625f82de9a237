/*
 * Runs MobilePOS actions and XSK services against small databases. These are a SQL Server
 * configuration with no server behind it, SQLite databases built from the statements each test
 * passes to MobilePos.UseSqlite, and a PostgreSQL schema loaded from the sql folder. Requests are
 * made by deserializing JSON into Request<T>. Each endpoint answers a JSON string whose Code is 0
 * on success and 1 on refusal, and the tests read it back with JObject. MobilePosConfig.Current
 * and XSKHelper.CalcuateWipeZero are static and shared, so each test sets what it needs, and the
 * wipe-zero hook is reset in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using EVMETOR.Core.Data;
using JALVINO.MobilePOS.Actions;
using JALVINO.MobilePOS.Actions.Services;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.ServiceModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.MobilePOS
{
    [Collection("MobilePos")]
    public class ActionsTests
    {
        private static T Parse<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        [Fact]
        public void ReportQueryAnswersServerTimeAndUnknownNames()
        {
            MobilePos.UseSqlServer();
            var report = new Report();

            // ServerTime answers the server clock as yyyy-MM-dd HH:mm:ss. The name match is
            // case-sensitive, so lowercase servertime gets the unknown-report answer.
            var time = JObject.Parse(report.Query(Parse<Request<ReportQuery>>("{\"DeviceId\":\"d1\",\"Data\":{\"ReportName\":\"ServerTime\"}}")));
            Assert.Equal(0, (int)time["Code"]);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", (string)time["Data"]["Content"]);

            var unknown = JObject.Parse(report.Query(Parse<Request<ReportQuery>>("{\"Data\":{\"ReportName\":\"servertime\"}}")));
            Assert.Equal(1, (int)unknown["Code"]);
            Assert.Equal("未知的报表", (string)unknown["Message"]);
        }

        [Fact]
        public void ReportTimestampReadsTheLastDayCloseOnSqlite()
        {
            MobilePos.UseSqlite("create table cybr_u_day_sumup(dt_begin text, dt_end text)",
                "insert into cybr_u_day_sumup values('2026-12-01 08:00:00', '2026-12-01 23:00:00')");

            // ReportBLL keeps one ReportDAL for the process, so the XSK service is created here on this database
            var json = new JALVINO.MobilePOS.Actions.Services.XSK.ReportService().Query(Parse<Request<ReportQuery>>(
                "{\"Data\":{\"ReportName\":\"ReportTimestamp\",\"ReportParms\":[{\"Name\":\"datetype\",\"StrData\":\"T\"}]}}"));

            var result = JObject.Parse(json);
            // The answer is passed as the assertion message, so a non-zero Code shows the whole
            // reply.
            Assert.True(0 == (int)result["Code"], json);
            // With date type T, the single close row's dt_end comes back as dt_begin.
            Assert.Equal("2026-12-01 23:00:00", (string)result["Data"][0]["dt_begin"]);
        }

        [Fact]
        public void MyBillSumsTheOpenBillOfTheTable()
        {
            MobilePos.UseSqlite(
                "create table cybr_u_tmp_table(ch_billno text, ch_tableno text, ch_state text, ch_payno text, dt_operdate text)",
                "create table cybr_bt_table(ch_tableno text, vch_tablename text)",
                "create table cybr_u_tmp_orderdish(ch_billno text, ch_tableno text, num_num numeric, num_back numeric, num_price numeric, num_price_add numeric, int_discount int, ch_presentflag text)",
                "insert into cybr_u_tmp_table values('B001', 'A1', '1', null, '2026-12-01')",
                "insert into cybr_u_tmp_table values('B000', 'A1', '1', 'P000', '2026-11-30')",
                "insert into cybr_bt_table values('A1', '大厅1')",
                "insert into cybr_u_tmp_orderdish values('B001', 'A1', 2, 0, 10, 1, 90, 'N')",
                "insert into cybr_u_tmp_orderdish values('B001', 'A1', 1, 0, 8, 0, 100, 'Y')");
            // B000 already has a pay number, so B001 is the table's only open bill. Only B001's
            // dish rows count.
            var request = Parse<Request<PersonalCenterMyBill>>("{\"Data\":{\"TableNo\":\"A1\"}}");
            // The hook is static. Clearing it makes the refusal below independent of whatever set
            // it before.
            JALVINO.MobilePOS.Business.XSKHelper.CalcuateWipeZero = null;

            var result = JObject.Parse(new PersonalCenter().MyBill(request));

            // The wipe-zero rule belongs to the host till (XSKHelper.CalcuateWipeZero); without it the bill is refused.
            Assert.Equal(1, (int)result["Code"]);
            // The hook returns the fractional part of CostAmount, which MyBill takes off the
            // amount to pay.
            JALVINO.MobilePOS.Business.XSKHelper.CalcuateWipeZero = p => (decimal)p["CostAmount"] % 1;
            try
            {
                var data = JObject.Parse(new PersonalCenter().MyBill(request))["Data"];
                Assert.Equal("B001", (string)data["BillNo"]);
                Assert.Equal("大厅1", (string)data["TableName"]);
                // Cost is 2 x 10 plus the line's add-on of 1, plus the gift's 8, giving 29. The
                // discount is 10% of 21 = 2.1, and 29 - 8 - 2.1 = 18.9 loses its 0.9 through the
                // hook to give 18.
                Assert.Equal(29m, (decimal)data["Cost"]);
                Assert.Equal(8m, (decimal)data["Present"]);
                Assert.Equal(2.1m, (decimal)data["Discount"]);
                Assert.Equal(18m, (decimal)data["NeedPayment"]);
            }
            finally
            {
                // The hook is reset even when an assertion fails, so later tests start without it.
                JALVINO.MobilePOS.Business.XSKHelper.CalcuateWipeZero = null;
            }
        }

        [Fact]
        public void CancellingTheWholeBillDiscountResetsMemberSpecialPrices()
        {
            // The line was priced at 8 against an original 10, with a member reason and a matching
            // log row. Dish D1 lists 10, and the table's stored cost is 16 (2 x 8). The remaining
            // tables exist so that the service's statements find them.
            MobilePos.UseSqlite(
                "create table cybr_u_tmp_orderdish(ch_billno text, ch_tableno text, ch_dishno text, int_flowid int, vch_spec text, num_num numeric, num_back numeric, num_price numeric, num_price_add numeric, num_price_org numeric, int_discount int, ch_presentflag text, ch_payno text, ch_consult text, ch_specialflag text, ch_specialflag_m text, ch_faviurable text, ch_alreadypay text, vch_memberno text, vch_reason text)",
                "create table cybr_u_orderdish_log(int_orderflow int, ch_type text, vch_reason text, vch_memo text)",
                "create table cybr_bt_dish(ch_dishno text, ch_curflag text, num_price1 numeric)",
                "create table cybr_bt_dish_spec(ch_dishno text, vch_spec text, num_price1 numeric)",
                "create table cybr_u_tmp_table(ch_billno text, ch_tableno text, num_cost numeric)",
                "create table cybr_u_master(ch_billno text, vch_disproject text)",
                "create table t_sys_journal(vch_module text, vch_function text, vch_description text, vch_billtype text, vch_billno text, vch_operid text, vch_powerid text, dt_operdate text, vch_computer text)",
                "insert into cybr_u_tmp_orderdish values('B001', 'A1', 'D1', 1, '', 2, 0, 8, 0, 10, 100, 'N', null, '0', 'N', 'N', 'N', 'N', 'M1', '会员折扣')",
                "insert into cybr_u_orderdish_log values(1, '2', '会员折扣', '会员特价8')",
                "insert into cybr_bt_dish values('D1', 'N', 10)",
                "insert into cybr_u_tmp_table values('B001', 'A1', 16)",
                "insert into cybr_u_master values('B001', null)");

            var json = new JALVINO.MobilePOS.Actions.Services.XSK.DisCountsService().Whole(Parse<Request<DisCountsWhole>>(
                "{\"Data\":{\"billno\":\"B001\",\"tableno\":\"A1\",\"int_discount\":100,\"vch_operID\":\"1001\"}}"));

            // the unpaid line gets its dish price back, so the bill costs 2 x 10
            Assert.True(0 == (int)JObject.Parse(json)["Code"], json);
            // num_cost is read back from the table, not from the reply. Going from 16 to 20 shows
            // the table total is recomputed after the line prices change.
            Assert.Equal(20m, Convert.ToDecimal(new SqliteHelper(MobilePosConfig.Current.ConnectionString).ExecuteQueryAsSingle("select num_cost from cybr_u_tmp_table")));
        }

        [Fact]
        public void ClearAllFormatEmptiesTheMenuPageLayouts()
        {
            var db = MobilePos.UseSqlite("create table t_ipad_page_layout(pkid int)", "create table t_ipad_page_detail(pkid int)",
                "insert into t_ipad_page_layout values(1)", "insert into t_ipad_page_detail values(1)");

            new JALVINO.MobilePOS.Business.XSK.CookbookFormatService().ClearAllFormat();

            // Summing both counts gives 0 only when both tables are empty. SQLite returns count as
            // a 64-bit integer, hence 0L.
            Assert.Equal(0L, db.ExecuteQueryAsSingle("select (select count(*) from t_ipad_page_layout) + (select count(*) from t_ipad_page_detail)"));
        }

        [Fact]
        public void OperatorRightsComeFromTheOperatorPurviewTable()
        {
            // The stored operator id ends in a space.
            var db = MobilePos.UseSqlite("create table cybr_sys_oper_purview(vch_operID text, ch_purviewno text)",
                "insert into cybr_sys_oper_purview values('1001 ', '0902')");

            // 1001 still matches the stored "1001 ", so the check tolerates that trailing space.
            // Other rights and other operators are refused.
            Assert.True(db.CheckHasPermission("1001", "0902"));
            Assert.False(db.CheckHasPermission("1001", "0901"));
            Assert.False(db.CheckHasPermission("1002", "0902"));
            // Operator 0000 has no row but is granted 0901 anyway.
            Assert.True(db.CheckHasPermission("0000", "0901"));
            // The command overload runs the same check on a command bound to an open transaction,
            // so the check can join work already in progress.
            using (var transaction = db.BeginTransaction())
            {
                var command = transaction.Connection.CreateCommand();
                command.Transaction = transaction;
                Assert.True(command.CheckHasPermission("1001", "0902"));
                Assert.False(command.CheckHasPermission("1002", "0902"));
            }
        }

        [Fact]
        public void ComprehensiveReportOnPostgresThroughTheHostsHooks()
        {
            // SQL Server is configured first, and then only the connection string is replaced with
            // the PostgreSQL one.
            MobilePos.UseSqlServer();
            const string server = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=postgres";
            // Dropping and recreating the schema gives every run an empty schema for schema.sql
            // and xsk.sql to load into.
            using (var db = new PGSqlHelper(server))
                db.ExecuteQueryAsSingle("drop schema if exists mobilepos_test cascade; create schema mobilepos_test");
            // Search Path sends every unqualified table name to the test schema.
            MobilePosConfig.Current.ConnectionString = server + ";Search Path=mobilepos_test";
            var sql = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql");
            // One batch loads the schema, the XSK objects and the rows the report reads.
            new PGSqlHelper(MobilePosConfig.Current.ConnectionString).ExecuteQueryAsSingle(
                File.ReadAllText(Path.Combine(sql, "schema.sql")) + File.ReadAllText(Path.Combine(sql, "xsk.sql")) + @"
insert into cybr_u_day_sumup values ('2026-11-30', '2026-11-30 08:00', '2026-11-30 23:00');
insert into cybr_bt_table (ch_tableno, ch_temp, int_person) values ('A1', 'N', 4), ('A2', 'N', 6);
insert into cybr_bt_dish_series values ('1', '热菜');
insert into cybr_bt_dish (ch_dishno, vch_dishname, ch_seriesno) values ('D1', '鱼', '1');
insert into cybr_bt_paymode (ch_paymodeno, vch_paymode, ch_incomeflag) values ('01', '现金', 'N');
insert into cybr_u_table (ch_payno, ch_tableno, int_person) values ('P1', 'A1', 3);
insert into cybr_u_checkout_master (ch_payno, ch_state, dt_operdate, num_cost, num_discount, num_present) values ('P1', 'Y', '2026-12-01 13:00', 40, 2, 0);
insert into cybr_u_checkout_detail (ch_payno, ch_paymodeno, num_realamount) values ('P1', '01', 38);
insert into cybr_u_orderdish (ch_payno, ch_dishno, num_num, num_back, num_price, num_price_add, int_discount, ch_presentflag) values ('P1', 'D1', 2, 1, 20, 0, 100, 'N');");
            EVMETOR.Host.TillHooks.HandIn();

            var json = new JALVINO.MobilePOS.Actions.Services.XSK.ReportService().Query(Parse<Request<ReportQuery>>(
                "{\"Data\":{\"ReportName\":\"ReportComprehensive\",\"ReportParms\":[{\"Name\":\"datetype\",\"StrData\":\"t\"}]}}"));

            // the host's till is not on line, so the report is read from these rows; it answers no member recharge
            Assert.True((int)JObject.Parse(json)["Code"] == 0, json);
            // Each row is reduced to its item and value, separated by a space, so rows can be
            // matched as plain strings.
            var rows = JObject.Parse(json)["Data"].Select(r => r["item"] + " " + r["num_num"]).ToList();
            // The expected values follow from the rows. One of two tables used gives 1 and 50%,
            // and 38 over 3 persons gives 12.67. The series line is (2 - 1 returned) x 20 = 20.00,
            // and cash sums its real amount of 38.
            Assert.True(rows.Count == 14, json);
            Assert.Contains("**开台数 1", rows);
            Assert.Contains("**开台率 50%", rows);
            Assert.Contains("**人均消费 12.67", rows);
            Assert.Contains("**热菜 20.00", rows);
            Assert.Contains("**现金 38.00", rows);
            Assert.Contains("**会员充值 0.00", rows);

            // the host's till holds no member data: settlement info for a card answers its refusal as JSON
            var settlement = new JALVINO.MobilePOS.Actions.Services.XSK.ReportService().Query(Parse<Request<ReportQuery>>(
                "{\"Data\":{\"ReportName\":\"SettlementInfoQuery\",\"ReportParms\":[{\"Name\":\"TableNo\",\"StrData\":\"A1\"},{\"Name\":\"cardId\",\"StrData\":\"C100\"}]}}"));
            Assert.Equal("查无此会员！", (string)JObject.Parse(settlement)["Message"]);
        }
    }
}
