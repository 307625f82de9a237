/*
 * Round-trips a one-row dish table through importBll's tab-separated text export and reader, and
 * writes it as an .xls file that NPOI reads back. Dishes gives one row covering string, decimal,
 * DateTime and int columns, including a dish number with a leading zero.
 */
using System;
using System.Data;
using System.IO;
using ImprtCy.BLL;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Enterprise.Tests.ImprtCy
{
    public class ImportBllTests
    {
        static DataTable Dishes()
        {
            var dt = new DataTable("cybr_bt_dish");
            dt.Columns.Add("ch_dishno", typeof(string));
            dt.Columns.Add("vch_dishname", typeof(string));
            dt.Columns.Add("num_price", typeof(decimal));
            dt.Columns.Add("dt_oper", typeof(DateTime));
            dt.Columns.Add("int_qty", typeof(int));
            dt.Rows.Add("007", "宫保鸡丁", 28.5m, new DateTime(2024, 3, 5, 14, 7, 9), 3);
            return dt;
        }

        [Fact]
        public void TextExportReadsBackIntoTheTableLayout()
        {
            string file = Path.GetTempFileName();
            DataTable dt = Dishes();
            importBll.SetTxtData(dt, file);
            // a short line: the missing fields take their defaults; reading stops at the blank line
            File.AppendAllText(file, "008\t麻婆豆腐\tabc\r\n\r\n009\tx\r\n", System.Text.Encoding.GetEncoding("GB2312"));

            // Clone copies the schema without rows; the added 008 line with an unreadable price
            // gets price and quantity 0, and the blank line stops reading before 009, which leaves
            // 2 rows.
            DataTable read = importBll.GetTextData(dt.Clone(), file);
            Assert.Equal(2, read.Rows.Count);
            // The whole first row, with the DateTime down to the second, survives the round trip.
            Assert.Equal(dt.Rows[0].ItemArray, read.Rows[0].ItemArray);
            Assert.Equal("麻婆豆腐", read.Rows[1]["vch_dishname"]);
            Assert.Equal(0m, read.Rows[1]["num_price"]);
            Assert.Equal(0, read.Rows[1]["int_qty"]);
            File.Delete(file);
        }

        [Fact]
        public void ExcelExportWritesAnXlsWithTextCellsKeptAsText()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            Assert.True(importBll.SetXlsData(Dishes(), file));

            using (var fs = File.OpenRead(file))
            {
                var sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                // Row 0 is a header row and data starts at row 1, where 007 stays a string cell
                // with its leading zeros and the price stays numeric.
                Assert.Equal("NO0", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("007", sheet.GetRow(1).GetCell(0).StringCellValue);
                Assert.Equal("宫保鸡丁", sheet.GetRow(1).GetCell(1).StringCellValue);
                Assert.Equal(28.5, sheet.GetRow(1).GetCell(2).NumericCellValue);
            }
            File.Delete(file);
        }
    }
}
