using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.IO;
using System.Linq;
using EVMETOR.Core;
using EVMETOR.Core.Data;
using Xunit;

namespace Enterprise.Tests.Core
{
    public class CoreTests
    {
        public class Row
        {
            public string ch_dishno { get; set; }
            public decimal Price { get; set; }
            public int? Qty { get; set; }
            public DateTime When { get; set; }
        }

        [Fact]
        public void ToListMapsColumnsByNameSkippingDbNullAndConverting()
        {
            var table = new DataTable();
            // The column names differ from the properties only in case, and price and when are
            // strings. So ToList must match names case-insensitively and convert the values.
            table.Columns.Add("CH_DISHNO");
            table.Columns.Add("price", typeof(string));
            table.Columns.Add("qty", typeof(long));
            table.Columns.Add("when", typeof(string));
            table.Rows.Add("001", "12.50", 3L, "2026-12-01 10:00:00");
            // An all-DBNull row leaves every property at its default, so ch_dishno and Qty stay
            // null.
            table.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);

            var list = table.ToList<Row>();

            Assert.IsType<List<Row>>(list);
            Assert.Equal("001", list[0].ch_dishno);
            Assert.Equal(12.5m, list[0].Price);
            Assert.Equal(3, list[0].Qty);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), list[0].When);
            Assert.Null(list[1].ch_dishno);
            Assert.Null(list[1].Qty);
        }

        [Fact]
        public void TryConversionsFallBackOnBadInput()
        {
            // The fallback is the argument when one is given. Otherwise it is zero for numbers, an
            // empty string for TryStr and null for TryDateTime.
            Assert.Equal(7, "abc".TryInt(7));
            Assert.Equal(0, DBNull.Value.TryInt());
            Assert.Equal(0m, "x1".TryDec());
            Assert.Null("not a date".TryDateTime());
            Assert.Equal("", ((object)null).TryStr());
            Assert.Equal(0, "bad".TryConvert<int>());
            Assert.True("y".IsTrue());
            Assert.False("N".IsTrue());
        }

        [Fact]
        public void IsBetweenTimeIncludesBothEndsAndCrossesMidnight()
        {
            // Only the time of day counts: begin and end fall in 2000, while the tested times fall
            // in 2026. Because begin (22:00) is later than end (02:00), the range wraps past
            // midnight: 22:00 is inside, 01:00 is inside and 12:00 is outside.
            var begin = new DateTime(2000, 1, 1, 22, 0, 0);
            var end = new DateTime(2000, 1, 1, 2, 0, 0);
            Assert.True(new DateTime(2026, 5, 5, 22, 0, 0).IsBetweenTime(begin, end));
            Assert.True(new DateTime(2026, 5, 5, 1, 0, 0).IsBetweenTime(begin, end));
            Assert.False(new DateTime(2026, 5, 5, 12, 0, 0).IsBetweenTime(begin, end));
        }

        [Fact]
        public void PGSqlHelperRunsParameterisedQueriesAndRollsBack()
        {
            using (var db = new PGSqlHelper("Host=127.0.0.1;Username=postgres;Password=postgres;Database=postgres"))
            {
                // @a is bound to 41, so the query returns 42.
                Assert.Equal(42, db.ExecuteQueryAsSingle("SELECT @a + 1", CommandType.Text, new[] { db.CreateParameter("@a", 41) }).TryInt());
                db.BeginTransaction();
                db.ExecuteNonQuery(new Dictionary<string, System.Data.Common.DbParameter[]> { { "CREATE TABLE core_tx_probe(id int)", null } });
                // PostgreSQL DDL is transactional, so aborting removes the table and pg_tables
                // then has no row for it.
                db.AbortTransaction();
                Assert.Equal(0, db.ExecuteQueryAsSingle("SELECT count(*) FROM pg_tables WHERE tablename='core_tx_probe'").TryInt());
            }
        }

        /// <summary>
        /// The Table and Column attributes give the SQL names order_item, ch_billno and num_qty
        /// that the mapping uses.
        /// </summary>
        [Table("order_item")]
        public class OrderItem
        {
            [Column("ch_billno")]
            public string BillNo { get; set; }
            [Column("num_qty")]
            public decimal Qty { get; set; }
        }

        [Fact]
        public void LocalRepositoryInsertsAnEntityThroughItsMapping()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            try
            {
                var repo = new LocalRepository<OrderItem>(file, "");
                repo.DatabaseHelper.ExecuteNonQuery(new Dictionary<string, System.Data.Common.DbParameter[]> { { "CREATE TABLE order_item(ch_billno text, num_qty numeric)", null } });
                var item = new OrderItem { BillNo = "B001", Qty = 2.5m };
                // The OrderItem mapping is looked up by the type's full name after the repository
                // exists, and its InsertSql supplies the statement. GetParametersFromEntity then
                // builds the matching parameters from item.
                var insert = EVMETOR.Core.Data.Mapping.EntityMappingCollection.Mappings[typeof(OrderItem).FullName].InsertSql;
                repo.DatabaseHelper.ExecuteNonQuery(new Dictionary<string, System.Data.Common.DbParameter[]> { { insert, repo.GetParametersFromEntity(item, insert) } });

                // Reading back through the mapper puts ch_billno and num_qty onto BillNo and Qty,
                // so both values round-trip.
                var read = repo.DatabaseHelper.ExecuteQueryAsListWithMapper<OrderItem>("SELECT * FROM order_item").Single();
                Assert.Equal("B001", read.BillNo);
                Assert.Equal(2.5m, read.Qty);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
