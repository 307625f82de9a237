// Stands in for Microsoft.Office.Interop.Excel (Excel through COM): only the members that 009_ImprtCy calls.
// The workbook is an NPOI HSSFWorkbook and SaveAs writes it as .xls.
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet = -4167 }
    public enum XlFileFormat { xlExcel8 = 56 }
    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        /// <summary>
        /// Does nothing here, whereas Excel's Quit closes the Excel process.
        /// </summary>
        public void Quit() { }
    }

    public class Workbooks
    {
        public Workbook Add(object Template) { return new Workbook(); }
    }

    public class Workbook
    {
        readonly HSSFWorkbook _book = new HSSFWorkbook();
        public Workbook() { Worksheets = new Sheets(new Worksheet(_book.CreateSheet("Sheet1"))); }
        public Sheets Worksheets { get; }
        public bool Saved { get; set; }

        /// <summary>
        /// The file format and the other SaveAs arguments are ignored, so this always writes an
        /// .xls through NPOI.
        /// </summary>
        public void SaveAs(object Filename, params object[] rest)
        {
            using (var fs = new FileStream((string)Filename, FileMode.Create, FileAccess.Write))
                _book.Write(fs);
        }
    }

    public class Sheets
    {
        readonly Worksheet[] _sheets;
        public Sheets(params Worksheet[] sheets) { _sheets = sheets; }
        /// <summary>1-based, as in Excel.</summary>
        public Worksheet this[object Index] { get { return _sheets[(int)Index - 1]; } }
    }

    public class Worksheet
    {
        internal readonly ISheet Sheet;
        /// <summary>One cell style per number format: an .xls holds about 4000 styles.</summary>
        internal readonly Dictionary<string, ICellStyle> Styles = new Dictionary<string, ICellStyle>();
        public Worksheet(ISheet sheet) { Sheet = sheet; }
        public Range Cells { get { return new Range(this, 0, 0, -1, -1); } }
        public Range Columns { get { return Cells; } }
        public Spans Range { get { return new Spans(); } }

        /// <summary>Range[cell, cell]: the block between two cells.</summary>
        public class Spans
        {
            public Range this[object Cell1, object Cell2] { get { return new Range((Range)Cell1, (Range)Cell2); } }
        }
    }

    /// <summary>A block of cells, 0-based and inclusive; -1 ends open.</summary>
    public class Range
    {
        readonly Worksheet _ws;
        readonly int _r1, _c1, _r2, _c2;
        internal Range(Worksheet ws, int r1, int c1, int r2, int c2) { _ws = ws; _r1 = r1; _c1 = c1; _r2 = r2; _c2 = c2; }
        internal Range(Range x, Range y) : this(x._ws, x._r1, x._c1, y._r2, y._c2) { }

        /// <summary>[row, column], 1-based: one cell.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = _r1 + (int)RowIndex - 1, c = _c1 + (int)ColumnIndex - 1;
                return new Range(_ws, r, c, r, c);
            }
            set { ((Range)this[RowIndex, ColumnIndex]).Value = value; }
        }

        ICell Cell(int r, int c)
        {
            IRow row = _ws.Sheet.GetRow(r) ?? _ws.Sheet.CreateRow(r);
            return row.GetCell(c) ?? row.CreateCell(c);
        }

        /// <summary>Like Excel, text that reads as a number becomes a number unless the cell is formatted as text ("@").</summary>
        public object Value
        {
            // Only the top-left cell of the range is written here, whereas Excel fills every cell
            // of the range.
            set
            {
                ICell cell = Cell(_r1, _c1);
                string s = value == null ? "" : value.ToString();
                double d;
                if (cell.CellStyle.GetDataFormatString() != "@" && double.TryParse(s, out d)) cell.SetCellValue(d);
                else cell.SetCellValue(s);
            }
        }

        public string NumberFormatLocal
        {
            set
            {
                IWorkbook book = _ws.Sheet.Workbook;
                ICellStyle style;
                if (!_ws.Styles.TryGetValue(value, out style))
                {
                    _ws.Styles[value] = style = book.CreateCellStyle();
                    style.DataFormat = book.CreateDataFormat().GetFormat(value);
                }
                // An open-ended range (Cells, Columns, EntireColumn) ends at -1, so these loops
                // set no cell here, whereas Excel formats the whole of those columns.
                for (int r = _r1; r <= _r2; r++)
                    for (int c = _c1; c <= _c2; c++) Cell(r, c).CellStyle = style;
            }
        }

        public Range EntireColumn { get { return new Range(_ws, 0, _c1, -1, _c2); } }

        public void AutoFit()
        {
            int last = 0;
            foreach (IRow row in _ws.Sheet) last = System.Math.Max(last, row.LastCellNum);
            for (int c = _c1; c <= (_c2 < 0 ? last - 1 : _c2); c++) _ws.Sheet.AutoSizeColumn(c);
        }
    }
}
