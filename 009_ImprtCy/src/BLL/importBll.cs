/*
 * Moves data between files and SQL Server tables: tab-separated text and .xls files are read into
 * DataTables, and DataTables are turned into batches of literal INSERT statements with optional
 * truncation and table-specific setup and follow-up statements. Each batch is built as a
 * List<string> and handed to importDal.InsertData in one call, so nothing is sent to the database
 * until the whole list is complete. InsertString appends into a caller's list and is used by the
 * two-table overload for the sale and pay flow tables. Export goes the other way, writing a
 * DataTable to a GB2312 text file or to an Excel workbook through interop. The backup calls pass
 * straight through to importDal.
 */
namespace ImprtCy.BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Reflection;
    using Excel = Microsoft.Office.Interop.Excel;
    using System.Data.OleDb;
    using ImprtCy.Dal;

    /// <summary>
    /// Holds only static methods, so no instance state is kept between calls.
    /// </summary>
    public class importBll
    {
        /// <summary>
        /// Builds one SQL batch for tablename from insertdt and returns whatever
        /// importDal.InsertData returns for it. The order is: optional delete or truncate,
        /// IDENTITY_INSERT ON for the tables that receive explicit identity values, one INSERT per
        /// row, then per-table follow-up statements. Every column of insertdt becomes a target
        /// column, so its names must match the table's columns.
        /// </summary>
        public static
        #region 导入导出
        int InsertData(DataTable insertdt, string tablename, bool DelOld)
        {
            List<string> list = new List<string>();
            string delSql = string.Empty;
            StringBuilder strField = new StringBuilder();
            StringBuilder strValue = new StringBuilder();
            int num = 0;
            // When DelOld is set, old rows are removed first: cybr_bt_dish keeps only the rows
            // whose ch_dishno is in the listed set, and every other table is truncated.
            if (DelOld)
            {
                if (tablename.Equals("cybr_bt_dish"))
                {
                    delSql = " DELETE  from " + tablename + "  WHERE ch_dishno NOT IN ('88888','DIS0000','DIS0001','DIS0002','lsc99')  ";
                }
                else
                {
                    delSql = " Truncate Table " + tablename + " ";
                }
                list.Add(delSql);
            }
            foreach (DataColumn column in insertdt.Columns)
            {
                // The column list is built once and reused for every row, with each name
                // bracket-quoted by QuoteColumnName.
                strField.AppendFormat("{0},", QuoteColumnName(column.ColumnName.Trim()));
            }
            // These tables get explicit values for their identity column from insertdt, which SQL
            // Server rejects unless IDENTITY_INSERT is ON for the session.
            switch (tablename)
            {
                case "t_pm_sheet_detail":
                case "t_wm_sheet_detail":
                case "t_rm_saleflow":
                case "t_rm_payflow":
                case "t_im_flow":
                case "t_stbr_dish_material":
                    list.Add(" set IDENTITY_INSERT " + tablename + " ON ");
                    break;
            }
            object cellValue;
            foreach (DataRow row in insertdt.Rows)
            {
                // strValue is shared across rows and must be cleared here, or each INSERT would
                // carry the earlier rows' values as well.
                strValue.Clear();
                // For t_bd_item_info, when GetTableSystem returns false, num counts rows, so only
                // the first 100 rows get an INSERT: with 250 rows, rows 101 to 250 are dropped.
                // For every other table num stays 0 and all rows are inserted. GetTableSystem runs
                // once per row here.
                if (tablename == "t_bd_item_info" && !GetTableSystem())
                {
                    num++;
                }
                if (num <= 100)
                {
                    foreach (DataColumn column in insertdt.Columns)
                    {
                        if (column.DataType == typeof(DateTime))
                        {
                            // A null from ConverToDateTime becomes SQL null; otherwise the value
                            // is written as a quoted 'yyyy-MM-dd HH:mm:ss' literal.
                            cellValue = SICommFunc.ConverToDateTime(row[column.ColumnName]);
                            if (cellValue == null)
                                strValue.Append("null,");
                            else
                            {
                                DateTime time = (DateTime)cellValue;
                                strValue.AppendFormat("'{0}',", time.ToString("yyyy-MM-dd HH:mm:ss"));
                            }
                        }
                        else if (column.DataType == typeof(decimal))
                        {
                            // Numeric columns are written unquoted, using the ToString() of the
                            // converted value.
                            strValue.AppendFormat("{0},", SICommFunc.ConverToDecimal(row[column.ColumnName]).ToString());
                        }
                        else if (column.DataType == typeof(int))
                        {
                            strValue.AppendFormat("{0},", SICommFunc.ConverToInt(row[column.ColumnName]).ToString());
                        }
                        else if (column.DataType == typeof(float))
                        {
                            strValue.AppendFormat("{0},", SICommFunc.ConverToFloat(row[column.ColumnName]).ToString());
                        }
                        else if (column.DataType == typeof(double))
                        {
                            strValue.AppendFormat("{0},", SICommFunc.ConverToDouble(row[column.ColumnName]).ToString());
                        }
                        else
                        {
                            // approve_flag is inserted as 0 for both sheet master tables; the
                            // follow-up UPDATE further down then sets APPROVE_FLAG to '1' on every
                            // row of that table.
                            if ((tablename == "t_pm_sheet_master") && (column.ColumnName == "approve_flag"))
                            {
                                cellValue = 0;
                            }
                            else if (((tablename == "t_wm_sheet_master") && (column.ColumnName == "approve_flag")))
                            {
                                cellValue = 0;
                            }
                            else
                            {
                                cellValue = SICommFunc.ConverToString(row[column.ColumnName]);
                            }                                
                            // Text is single-quoted with inner quotes doubled, so it's becomes
                            // 'it''s'.
                            if (cellValue == null)
                                strValue.Append("null,");
                            else
                                strValue.AppendFormat("'{0}',", cellValue.ToString().Replace("'", "''"));
                        }
                    }
                    // Trailing commas are trimmed from both lists before the row's INSERT is added
                    // to the batch.
                    delSql = " INSERT INTO " + tablename + "(" + strField.ToString().TrimEnd(new char[] { ',' }) + ")   values(" + strValue.ToString().TrimEnd(new char[] { ',' }) + ")";
                    list.Add(delSql);
                }
            }
            // Follow-up statements run after all INSERTs in the same batch: t_pm_sheet_master also
            // truncates t_fm_recpay_flow, both sheet masters are marked approved with GETDATE()
            // and CONFIRM_MAN '1001', cybr_bt_dish gets a fixed ch_time1 to ch_time2 range on
            // every row, and the five flow and detail tables listed switch IDENTITY_INSERT OFF.
            switch (tablename)
            {
                case "t_pm_sheet_master":
                    list.Add(" Truncate Table t_fm_recpay_flow ");
                    list.Add("UPDATE [dbo].[T_PM_SHEET_MASTER] SET  APPROVE_FLAG='1',  WORK_DATE=GETDATE(),  CONFIRM_MAN='1001'");
                    break;

                case "t_wm_sheet_master":
                    list.Add("UPDATE [dbo].[t_wm_sheet_master] SET  APPROVE_FLAG='1',  WORK_DATE=GETDATE(),  CONFIRM_MAN='1001'");
                    break;

                case "cybr_bt_dish":
                    list.Add("UPDATE cybr_bt_dish SET ch_time2 = '2050-01-01 23:59:59',ch_time1 = '2000-01-01 00:00:01'");
                    break;

                case "t_pm_sheet_detail":
                case "t_wm_sheet_detail":
                case "t_rm_saleflow":
                case "t_rm_payflow":
                case "t_im_flow":
                    list.Add(" set IDENTITY_INSERT " + tablename + " OFF");
                    break;
            }
            return importDal.InsertData(list);
        }
        #endregion

        #region 数据表插入转移(会费转移)
        /// <summary>
        /// Replaces t_rm_saleflow from insertdt or t_rm_payflow from insertdt2, chosen by tname;
        /// the other table argument is not read. Each branch truncates, enables IDENTITY_INSERT,
        /// appends the rows through InsertString and disables it again. Any other tname sends an
        /// empty batch to importDal.InsertData.
        /// </summary>
        public static int InsertData(DataTable insertdt, DataTable insertdt2, string tname)
        {
            List<string> list = new List<string>();
            string delSql = string.Empty;
            string fieldName = string.Empty;
            string sql = string.Empty;
            DbHelper dh = new DbHelper();
            if (tname == "t_rm_saleflow")
            {
                delSql = " Truncate Table   t_rm_saleflow";
                list.Add(delSql);
                list.Add(" set IDENTITY_INSERT t_rm_saleflow ON ");
                InsertString(insertdt, "t_rm_saleflow", list);
                list.Add(" set IDENTITY_INSERT t_rm_saleflow OFF");
            }
            else if (tname == "t_rm_payflow")
            {
                delSql = " Truncate Table  t_rm_payflow";
                list.Add(delSql);
                list.Add(" set IDENTITY_INSERT t_rm_payflow ON ");
                InsertString(insertdt2, "t_rm_payflow", list);
                list.Add(" set IDENTITY_INSERT t_rm_payflow OFF");
            }
            return importDal.InsertData(list);
        }
        /// <summary>
        /// Appends one INSERT per row of insertdt to listCommandInfo and always returns true;
        /// nothing is executed here. Values follow the same type rules as the single-table
        /// InsertData, except that dates are written as 'yyyy/MM/dd HH:mm:ss'.
        /// </summary>
        public static bool InsertString(DataTable insertdt, string tablename, List<string> listCommandInfo)
        {
            string values = string.Empty;
            string fieldName = string.Empty;
            string sql = string.Empty;
            object cellValue;
            foreach (DataColumn column in insertdt.Columns)
            {
                fieldName = fieldName + QuoteColumnName(column.ColumnName.Trim()) + ",";
            }
            // Drops the trailing comma; a table with no columns makes Substring throw
            // ArgumentOutOfRangeException, since the length is then -1.
            fieldName = fieldName.Substring(0, fieldName.Length - 1);
            foreach (DataRow row in insertdt.Rows)
            {
                values = string.Empty;
                foreach (DataColumn column in insertdt.Columns)
                {
                    if (column.DataType == typeof(DateTime))
                    {
                        cellValue = SICommFunc.ConverToDateTime(row[column.ColumnName]);
                        if (cellValue == null)
                            values = values + "null,";
                        else
                        {
                            DateTime time = (DateTime)cellValue;
                            values = values + "'" + time.ToString("yyyy/MM/dd HH:mm:ss") + "',";
                        }
                    }
                    else if (column.DataType == typeof(decimal))
                    {
                        values = values + SICommFunc.ConverToDecimal(row[column.ColumnName]).ToString() + ",";
                    }
                    else if (column.DataType == typeof(int))
                    {
                        values = values + SICommFunc.ConverToInt(row[column.ColumnName]).ToString() + ",";
                    }
                    else if (column.DataType == typeof(float))
                    {
                        values = values + SICommFunc.ConverToFloat(row[column.ColumnName]).ToString() + ",";
                    }
                    else if (column.DataType == typeof(double))
                    {
                        values = values + SICommFunc.ConverToDouble(row[column.ColumnName]).ToString() + ",";
                    }
                    else
                    {
                        cellValue = SICommFunc.ConverToString(row[column.ColumnName]);
                        if (cellValue == null)
                            values = values + "null,";
                        else
                            values = values + "'" + cellValue.ToString().Replace("'", "''") + "',";
                    }
                }
                // Removes the trailing comma from this row's values in the same way.
                values = values.Substring(0, values.Length - 1);
                sql = " INSERT INTO " + tablename + "(" + fieldName + ")   values(" + values + ")";
                listCommandInfo.Add(sql);
            }
            return true;
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any ']' inside it: a]b becomes [a]]b].
        /// </summary>
        private static string QuoteColumnName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }
        #endregion
        #region 删除物料日记账
        /// <summary>
        /// Empties t_im_flow and t_im_barcode_stock in one batch, using importDal.InsertData as the
        /// executor, and returns its result.
        /// </summary>
        public static int DeleteIMFlow()
        {
            List<string> list = new List<string>();
            string delSql = string.Empty;
            DbHelper dh = new DbHelper();
            delSql = " Truncate Table  t_im_flow";
            list.Add(delSql);
            delSql = " Truncate Table t_im_barcode_stock";
            list.Add(delSql);
            return importDal.InsertData(list);
        }
        #endregion

        #region 判断是否是客户系统
        /// <summary>
        /// 判断是否是客户系统
        /// </summary>
        /// <returns></returns>
        public static bool GetTableSystem()
        {
            // Any returned row counts as true; InsertData uses a false result to cap
            // t_bd_item_info at 100 rows.
            DataTable ds = importDal.GetTableSystem();
            if (ds.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 文件导入导出
        /// <summary>
        /// Appends one row to importDt for each tab-separated line of a GB2312 file and returns
        /// that same table. Reading stops at end of file or at the first empty or whitespace-only
        /// line, so later lines are never read. Errors are shown in a message box rather than
        /// thrown, and rows already added stay in the table.
        /// </summary>
        public static DataTable GetTextData(DataTable importDt, string fileName)
        {
            try
            {
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("GB2312")))
                    {
                        string line = string.Empty;

                        while (!string.IsNullOrWhiteSpace(line = reader.ReadLine()))
                        {
                            // Fields map to columns by position; fields beyond the column count
                            // are ignored.
                            object[] fields = line.Split(new char[] { '\t' });
                            object[] rowValues = new object[importDt.Columns.Count];
                            // Columns with no matching field get defaults: DateTime.Now, zero for
                            // numeric types, and an empty string otherwise. For columns (string,
                            // int, DateTime) and the line "A\t5", the row becomes "A",
                            // ConverToInt("5") and DateTime.Now.
                            for (int i = 0; i < importDt.Columns.Count; i++)
                            {
                                if (importDt.Columns[i].DataType == typeof(DateTime))
                                {
                                    if (i >= fields.Length)
                                    {
                                        rowValues[i] = DateTime.Now;
                                    }
                                    else
                                    {
                                        rowValues[i] = SICommFunc.ConverToDateTime(fields[i]);
                                    }
                                }
                                else if (importDt.Columns[i].DataType == typeof(decimal))
                                {
                                    if (i >= fields.Length)
                                    {
                                        rowValues[i] = SICommFunc.ConverToDecimal(0);
                                    }
                                    else
                                    {
                                        rowValues[i] = SICommFunc.ConverToDecimal(fields[i]);
                                    }
                                }
                                else if (importDt.Columns[i].DataType == typeof(int))
                                {
                                    if (i >= fields.Length)
                                    {
                                        rowValues[i] = SICommFunc.ConverToInt(0);
                                    }
                                    else
                                    {
                                        rowValues[i] = SICommFunc.ConverToInt(fields[i]);
                                    }
                                }
                                else if (importDt.Columns[i].DataType == typeof(float))
                                {
                                    if (i >= fields.Length)
                                    {
                                        rowValues[i] = SICommFunc.ConverToFloat(0);
                                    }
                                    else
                                    {
                                        rowValues[i] = SICommFunc.ConverToFloat(fields[i]);
                                    }
                                }
                                else if (importDt.Columns[i].DataType == typeof(double))
                                {
                                    if (i >= fields.Length)
                                    {
                                        rowValues[i] = SICommFunc.ConverToDouble(0);
                                    }
                                    else
                                    {
                                        rowValues[i] = SICommFunc.ConverToDouble(fields[i]);
                                    }
                                }
                                else
                                {
                                    if (i >= fields.Length)
                                    {
                                        rowValues[i] = string.Empty;
                                    }
                                    else
                                    {
                                        // An empty char array passed to TrimStart and TrimEnd
                                        // trims whitespace, so text fields lose their leading and
                                        // trailing spaces.
                                        rowValues[i] = fields[i] != null ? fields[i].ToString().TrimStart(new char[0]).TrimEnd(new char[0]) : fields[i];
                                    }
                                }
                            }
                            importDt.Rows.Add(rowValues);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
            return importDt;
        }

        /// <summary>
        /// 生成Txt文件
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="saveFileName"></param>
        /// <returns></returns>
        public static bool SetTxtData(DataTable dt, string saveFileName)
        {
            // The file is created here if absent, because FileMode.Truncate below throws when the
            // file does not exist; together the two opens replace any old content.
            FileStream fileStream = new FileStream(saveFileName, FileMode.OpenOrCreate, FileAccess.Write);
            fileStream.Close();
            using (FileStream fs = new FileStream(saveFileName, FileMode.Truncate, FileAccess.Write))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                string myStr = string.Empty;
                // Each cell's ToString() is followed by a tab, so every line ends with a trailing
                // tab; with no columns the line is empty and is skipped.
                for (int iRow = 0; iRow < dt.Rows.Count; iRow++)
                {
                    myStr = string.Empty;
                    for (int iCol = 0; iCol < dt.Columns.Count; iCol++)
                    {
                        //excel中'\t '是分列
                        myStr += dt.Rows[iRow][iCol].ToString() + "\t" ;
                    }
                    if (!string.IsNullOrEmpty(myStr))
                        sw.WriteLine(myStr);//行
                }
                sw.Flush();
                sw.Close();
                fs.Close();
            }
            // Returns true whenever no exception escapes; I/O errors propagate to the caller.
            return true;
        }

        /// <summary>
        /// 生成Excel
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="saveFileName"></param>
        /// <returns></returns>
        public static bool SetXlsData(DataTable dt, string saveFileName)
        {
            // This creates Excel through its interop coclass. If Excel is not registered,
            // the constructor throws rather than returning null.
            Excel.Application objApp = new Excel.Application();
            if (objApp == null)
            {
                MessageBox.Show("无法创建Excel对象，可能您的机子未安装Excel", "");
                return false;
            }

            // A new workbook with one worksheet is created. The first row gets placeholder headers
            // NO0, NO1 and so on instead of the DataTable's column names, and data starts on row 2
            // because Excel cells are 1-based.
            Excel.Workbooks workbooks = objApp.Workbooks;
            Excel.Workbook workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            Excel.Worksheet worksheet = workbook.Worksheets[1];

            //写入标题
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                worksheet.Cells[1, i + 1] = "NO" + i.ToString();
            }
            //写入数值
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // String columns get the text format "@" before the value is written, so a
                    // value like 007 keeps its leading zeros instead of being turned into a
                    // number.
                    if (dt.Columns[i].DataType == typeof(string))
                    {
                        Excel.Range range = worksheet.Range[worksheet.Cells[r + 2, i + 1], worksheet.Cells[r + 2, i + 1]];
                        range.NumberFormatLocal = "@";
                    }
                    worksheet.Cells[r + 2, i + 1] = dt.Rows[r][i].ToString() + "";
                }
                // Processes pending window messages after each row so the form stays responsive
                // during a long export.
                System.Windows.Forms.Application.DoEvents();
            }

            worksheet.Columns.EntireColumn.AutoFit();
            //保存 
            if (saveFileName != "")
            {
                // With an empty saveFileName nothing is written. xlExcel8 saves in the Excel
                // 97-2003 .xls format. A failed save shows a message, and the method still returns
                // true.
                try
                {
                    workbook.Saved = true;
                    workbook.SaveAs(saveFileName, Excel.XlFileFormat.xlExcel8, Type.Missing,
                                     Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange
                                     , Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message, "");
                }
            }
            // Excel is quit whether or not the save succeeded; GC.Collect reclaims the interop
            // wrappers that no longer have references.
            objApp.Quit();
            GC.Collect();
            return true;
        }

        /// <summary>
        /// Reads Sheet1 of an .xls file through the Jet 4.0 OLE DB provider and returns it as a
        /// DataTable. HDR=YES takes column names from the first row, and IMEX=1 reads mixed-type
        /// columns as text. A missing file, a missing Sheet1 or an absent provider throws to the
        /// caller.
        /// </summary>
        public static DataTable GetXlsData(string filepath)
        {
            // 列名前如果有数字，读取出来是null值  
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";" +
                "Extended Properties=\"Excel 8.0;HDR=YES;IMEX=1;\"";
            OleDbConnection OleConn = new OleDbConnection(strConn);
            String sql = "SELECT * FROM [Sheet1$]";//获取Excel指定Sheet表中的信息（可通过Excel底部Sheet1、3等来更改）

            OleConn.Open();//打开数据库连接
            OleDbDataAdapter OleDaExcel = new OleDbDataAdapter(sql, OleConn);
            DataSet OleDsExcle = new DataSet();
            OleDaExcel.Fill(OleDsExcle, "[Sheet1$]");//填充数据集

            OleConn.Close();//关闭数据库连接
            return OleDsExcle.Tables[0];
        }
        #endregion
        #region 备份
        /// <summary>
        /// Passes straight through to importDal.DataBaseBackUp and returns its result.
        /// </summary>
        public static bool DataBaseBackUp(string filePath, string DbName)
        {
            return importDal.DataBaseBackUp(filePath, DbName);
        }
        #endregion
        #region 自动备份并删除超过备份天数的数据库
        /// <summary>
        /// Passes straight through to importDal.Automaticbackup, forwarding Time unchanged, and
        /// returns its result.
        /// </summary>
        public static bool Automaticbackup(string filePath, string DbName, string Time)
        {
            return importDal.Automaticbackup(filePath, DbName, Time);
        }
        #endregion
    }
}
