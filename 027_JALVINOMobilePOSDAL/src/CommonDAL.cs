/*
 * Answers point-of-sale questions from a SQL Server database through the SqlHelper held in
 * _helper: which meal period (市别) covers a time, whether an operator holds a permission, the
 * current business date and parameter values, and it writes audit rows to t_sys_journal. Every
 * query parameter passes through CreateParameter, so values reach the database as text. The
 * meal-period methods share one rule: a period lasts from its own start time to the next start
 * time, and the latest period runs past midnight to the earliest start time of the next day.
 * WriteUploadData copies one bill and its checkout into daily tab-separated files, one file per
 * table, and writes a header row only when it creates a file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Model.ServiceModel;
using JALVINO.Tool.DB;
using EVMETOR.Core;

namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    /// Data access for shared lookups; each instance keeps its own helper, so a CheckConnection
    /// call on one instance does not affect other instances.
    /// </summary>
    public class CommonDAL
    {
        /// <summary>
        /// Shared by every query method; it is set in the constructor and replaced by
        /// CheckConnection.
        /// </summary>
        private SqlHelper _helper;

        /// <summary>
        /// Builds the helper from the connection string configured at the moment of construction. A
        /// later change to the configuration reaches this instance only through CheckConnection.
        /// </summary>
        public CommonDAL()
        {
            // _helper is an instance field that starts as null, so on a new object this branch
            // always runs.
            if (_helper == null)
            {

                this._helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        /// <summary>
        /// Every parameter in this class is built here, so all values travel as strings and the
        /// database converts them to the column type. Convert.ToString turns a null object into an
        /// empty string, so a missing value is sent as '' rather than as DBNull.
        /// </summary>
        private static SqlParameter CreateParameter(string name, object value)
        {
            // Numbers and dates become text in the current culture's format; SQL Server then
            // parses that text when it compares it with the column.
            return new SqlParameter(name, Convert.ToString(value));
        }

        /// <summary>
        /// 检查连接
        /// </summary>
        /// <returns></returns>
        public bool CheckConnection()
        {
            // Rebuilds the helper from the current configuration before testing it, so a changed
            // connection string takes effect for every later query on this instance.
            _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            return _helper.CheckConnection();
        }

        /// <summary>
        /// 获取当前市别的营业时间
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        public void GetBusTypeTime(DateTime dateTime, out DateTime beginTime, out DateTime endTime)
        {
            // Rows come back with the latest dt_begin first; the searches below take the first
            // match and rely on this order to pick the latest start time that is not after the
            // given time.
            var sql = $"SELECT dt_begin, ch_bustype, vch_name FROM cybr_bt_bustype ORDER BY dt_begin DESC";
            var dt = this._helper.FillTable(sql);
            // A table with no rows leaves no period to match, so the method throws rather than
            // return made-up bounds.
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new InvalidOperationException("系统没有定义市别!");
            }

            // Compares time of day only, ignoring the date part stored in dt_begin. Example with
            // starts 06:00, 11:00 and 17:00 (read back as 17:00, 11:00, 06:00): at 14:30 the first
            // row not after 14:30 is 11:00.
            var rtime = dt.Rows.OfType<DataRow>().Where(r => Convert.ToDateTime(r["dt_begin"]).TimeOfDay <= dateTime.TimeOfDay).FirstOrDefault();

            // No start time is at or before the given time, so the time falls after midnight but
            // before the earliest start. It therefore belongs to the latest period, which began
            // the previous day.
            if (rtime == null)
            {
                //NOTE:不存在表明凌晨 为前一市别
                rtime = dt.Select("", "dt_begin desc").FirstOrDefault();
                //开始时间为前一天当前市别的开始时间
                beginTime = dateTime.AddDays(-1).Date.Add(Convert.ToDateTime(rtime["dt_begin"]).TimeOfDay);
                //结束时间为当天第一个市别的开始时间
                endTime = dateTime.Date.Add(Convert.ToDateTime(dt.Select("", "dt_begin asc").FirstOrDefault()["dt_begin"]).TimeOfDay);
            }
            else
            {
                // Example: at 14:30 with starts 06:00, 11:00 and 17:00, beginTime is 11:00 on the
                // same day.
                beginTime = dateTime.Date.Add(Convert.ToDateTime(rtime["dt_begin"]).TimeOfDay);
                // Takes the earliest start that is strictly later than the given time; that start
                // ends the current period. At 14:30 this is 17:00.
                var dataRow = dt.Rows.OfType<DataRow>().Where(r => Convert.ToDateTime(r["dt_begin"]).TimeOfDay > dateTime.TimeOfDay).OrderBy(r => Convert.ToDateTime(r["dt_begin"])).FirstOrDefault();

                // No later start on the same day means the time is in the latest period. Example:
                // at 20:00 the period began at 17:00 and ends at 06:00 the next day. For the case
                // with no match at all, at 03:00 the period begins at 17:00 the previous day and
                // ends at 06:00 the same day.
                if (dataRow == null)
                {
                    //不存在表示是最后一个市别,结束时间为次日第一个市别开始时间
                    endTime = dateTime.AddDays(1).Date.Add(Convert.ToDateTime(dt.Select("", "dt_begin asc").FirstOrDefault()["dt_begin"]).TimeOfDay);
                }
                else
                {
                    // The end bound is the next period's start on the same calendar day as the
                    // given time.
                    endTime = dateTime.Date.Add(Convert.ToDateTime(dataRow["dt_begin"]).TimeOfDay);
                }
            }
        }

        /// <summary>
        /// 获取当前市别的营业时间
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        public void GetBusTypeTime(out DateTime beginTime, out DateTime endTime)
        {
            // Uses the local clock, so the result depends on the machine's time zone and time
            // setting.
            this.GetBusTypeTime(DateTime.Now, out beginTime, out endTime);
        }

        /// <summary>
        /// Returns the ch_bustype code of the meal period that covers the given time. It uses the
        /// same search as GetBusTypeTime: the latest start that is not after the time of day, or
        /// the latest start of all when the time falls before every start. It falls back to "00"
        /// when the row has no code.
        /// </summary>
        public string GetBusType(DateTime dateTime)
        {
            string busType = string.Empty;
            // Selects the same rows as GetBusTypeTime, so both methods find the same period for
            // the same time.
            var sql = $"SELECT dt_begin, ch_bustype, vch_name FROM cybr_bt_bustype ORDER BY dt_begin DESC";
            var dt = this._helper.FillTable(sql);
            // An empty period table throws instead of returning "00"; callers must handle the
            // exception.
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new InvalidOperationException("系统没有定义市别!");
            }

            // Sorts again in memory by full dt_begin, newest first, after filtering on time of
            // day. Example with starts 06:00, 11:00 and 17:00: at 12:00 the result is the 11:00
            // row.
            var rtime = dt.Select("", "dt_begin desc").Where(r => Convert.ToDateTime(r["dt_begin"]).TimeOfDay <= dateTime.TimeOfDay).OrderByDescending(r => Convert.ToDateTime(r["dt_begin"])).FirstOrDefault();

            // Before the earliest start (for example 03:00 with the starts above), the time is
            // placed in the latest period, the 17:00 row.
            if (rtime == null)
            {
                //NOTE:不存在表明凌晨 为前一市别
                rtime = dt.Select("", "dt_begin desc").OrderByDescending(r => Convert.ToDateTime(r["dt_begin"])).FirstOrDefault();
            }

            // A DBNull code converts to an empty string, and the next check then turns it into
            // "00" as well.
            busType = rtime == null ? "00" : rtime["ch_bustype"].ToString();
            if (string.IsNullOrEmpty(busType))
            {
                busType = "00";
            }
            return busType;
        }

        /// <summary>
        /// 校验权限
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="purviewno"></param>
        /// <returns></returns>
        public bool CheckHasPermission(string operId, string purviewno)
        {
            // The stored operator ID is trimmed on both sides before the comparison, but the
            // operId argument is used as given. A caller passing a padded ID therefore gets no
            // match.
            string sql = "select count(1)  from cybr_sys_oper_purview where LTrim(RTrim(vch_operID)) = @operId and ch_purviewno = @purviewno";

            // Any matching row grants the permission; duplicate rows still give true.
            return Convert.ToInt32(this._helper.ExcuteForSingle(sql, new[] { CreateParameter("@operId", operId), CreateParameter("@purviewno", purviewno) })) > 0;
        }

        /// <summary>
        /// 获取营业日期
        /// </summary>
        /// <returns></returns>
        public DateTime GetSettlementDate()
        {
            // The variable first holds SQL text; its name does not describe its content.
            var result = string.Empty;
            // MAX over no matching rows returns NULL, which is the sign that no day has been
            // closed yet for this branch.
            result = "SELECT  MAX(dt_date) FROM    cyhq_u_day_sumup  where ch_branchno = @branchno";
            // The branch comes from configuration, so the business date is tracked per installed
            // branch.
            var obj = this._helper.ExcuteForSingle(result, new[] { CreateParameter("@branchno", MobilePosConfig.Current.SetupBranchNo) });

            // 如果第一次使用，营业日期设为 单据日期 的最小日期  
            if (obj == null || string.IsNullOrEmpty(obj.ToString()))
            {
                // isnull maps "no rows" to the 1900-01-01 marker, so the result can always be
                // converted to a DateTime.
                var sql = "select isnull(Min(dt_operdate),'1900-01-01') from cyhq_u_checkout_detail  where ch_branchno = @branchno";

                var d1 = Convert.ToDateTime(this._helper.ExcuteForSingle(sql, new[] { CreateParameter("@branchno", MobilePosConfig.Current.SetupBranchNo) }));

                sql = "select isnull(Min(dt_operdate),'1900-01-01') from cyhq_u_checkout_master  where ch_branchno = @branchno";
                var d2 = Convert.ToDateTime(this._helper.ExcuteForSingle(sql, new[] { CreateParameter("@branchno", MobilePosConfig.Current.SetupBranchNo) }));

                // A year of 1900 means the table had no rows for the branch, so today stands in
                // for it. If both tables are empty, the business date becomes today.
                if (d1.Year == 1900)
                {
                    d1 = DateTime.Now;
                }

                if (d2.Year == 1900)
                {
                    d2 = DateTime.Now;
                }

                // Keeps the earlier of the two dates. Example: detail at 10:00 on day D and master
                // at 09:00 on day D+1 give day D.
                var d = d1;
                if (d > d2)
                    d = d2;
                // Drops the time of day so the result is a calendar date.
                return d.Date;
            }
            // Once a day has been closed, the business date is the day after the latest closed
            // day: latest dt_date D gives D + 1.
            return obj.TryDateTime().Value.AddDays(1);
        }

        /// <summary>
        /// 判断市别
        /// </summary>
        /// <param name="busTypeList"></param>
        /// <returns></returns>
        public string DetermineBusyType(IList<BusTypeModel> busTypeList = null, DateTime? date = null)
        {
            // Without a list, every period is loaded through BusTypeDAL. The wrap-around logic
            // assumes that list is ordered by start time.
            if (busTypeList == null)
            {
                var bll = new BusTypeDAL();
                busTypeList = bll.GetAll();
            }

            string busyTypeNo = string.Empty;
            for (int i = 0; i < busTypeList.Count; i++)
            {
                BusTypeModel item = busTypeList[i];
                // The index wraps to 0 on the last entry, so the latest period ends where the
                // first period begins. Example with starts 06:00, 11:00 and 17:00: the spans are
                // 06:00 to 11:00, 11:00 to 17:00, and 17:00 to 05:59:59.
                BusTypeModel nextItem = busTypeList[i == busTypeList.Count - 1 ? 0 : i + 1];

                // Only the wrap-around bound is moved back one second, so a time equal to the
                // first period's start is not also counted in the last period.
                if (i == busTypeList.Count - 1) //最后一个市别,时间减一秒
                {
                    // This changes Begin on the object taken from the list at index 0.
                    nextItem.Begin = nextItem.Begin.AddSeconds(-1);
                }

                // A missing date defaults to the local clock. The check sits inside the loop but
                // only assigns on the first pass, so every iteration compares the same moment.
                if (date == null) date = DateTime.Now;

                // The first span that contains the date wins; later entries are not checked once a
                // match breaks the loop.
                if (date.Value.IsBetweenTime(item.Begin, nextItem.Begin))
                {
                    busyTypeNo = item.Bustype;
                    break;
                }
            }

            return busyTypeNo;
        }

        #region 写日志
        /// <summary>
        /// 保存日志
        /// </summary>
        /// <param name="title">操作标题</param>
        /// <param name="function">事件功能名称</param>
        /// <param name="description">描述</param>
        /// <param name="billtype">单据类型</param>
        /// <param name="billno">单据号</param>
        /// <param name="operid">操作人员</param>
        /// <param name="powerid">权限编号</param>
        public void SaveSystemLog(string title, string function, string description, string billtype, string billno, string operid, string powerid)
        {
            // Every failure, including a database error or a null description, is logged here and
            // not passed to the caller. Logging an action therefore never stops that action.
            try
            {
                var sql = @"INSERT INTO t_sys_journal
                                    ( vch_module ,
                                      vch_function ,
                                      vch_description ,
                                      vch_billtype ,
                                      vch_billno ,
                                      vch_operid ,
                                      vch_powerid ,
                                      dt_operdate ,
                                      vch_computer
                                    )
                            VALUES  ( @module , -- vch_module - varchar(20)
                                      @function , -- vch_function - varchar(20)
                                      @description , -- vch_description - varchar(100)
                                      @billtype , -- vch_billtype - varchar(20)
                                      @billno , -- vch_billno - varchar(20)
                                      @operid , -- vch_operid - varchar(6)
                                      @powerid , -- vch_powerid - varchar(6)
                                      @operdate , -- dt_operdate - datetime
                                      '移动POS'  -- vch_computer - varchar(20)
                                    )";

                // vch_computer is fixed to the literal '移动POS' in the SQL, so every row written
                // here is marked as coming from this client.
                this._helper.Excute(sql, new[]
                {
                    CreateParameter("@module", title),
                    CreateParameter("@function", function),
                    CreateParameter("@description", (description.Length > 500 ? description.Substring(0, 500) : description).Replace('\'', ' ')),
                    CreateParameter("@billtype", billtype),
                    CreateParameter("@billno", billno),
                    CreateParameter("@operid", operid),
                    CreateParameter("@powerid", powerid),
                    CreateParameter("@operdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                });
            }
            catch (Exception ex)
            {
                // The exception goes to the shared Logger; no journal row exists for this call.
                Logger.Error(ex, true);
            }
        }
        #endregion

        #region 保存上传数据

        /// <summary>
        /// Writes the bill header, its tables, ordered dishes, dish memos, checkout header and
        /// checkout payments to six daily files, in that order. Each section opens, writes and
        /// closes its own file inside its own try/finally, so a failure in one section does not
        /// stop the ones after it. The master, table, dish and checkout-master rows come from the
        /// objects passed in, while memo and payment rows are read back from the database.
        /// </summary>
        public void WriteUploadData(OrderMasterModel order, CheckoutMasterModel checkout)
        {
            #region 初始化

            // All six files go under BillDataLog in the application's base folder, in a subfolder
            // named yyyyMMdd from the local clock.
            var path = AppDomain.CurrentDomain.BaseDirectory + @"\BillDataLog\" + DateTime.Now.ToString("yyyyMMdd");
            FileStream fs = null;
            StreamWriter sw = null;
            StringBuilder sb = null;

            #region 文件定义

            // File names repeat the date, for example cybr_u_master plus yyyyMMdd plus .txt, so
            // each day gets a new set of files.
            var m_head = $@"{path}\cybr_u_master{DateTime.Now.ToString("yyyyMMdd")}.txt";
            var t_head = $@"{path}\cybr_u_table{DateTime.Now.ToString("yyyyMMdd")}.txt";
            var o_head = $@"{path}\cybr_u_orderdish{DateTime.Now.ToString("yyyyMMdd")}.txt";
            var op_head = $@"{path}\cybr_u_orderdish_memo{DateTime.Now.ToString("yyyyMMdd")}.txt";
            var c_head = $@"{path}\cybr_u_checkout_master{DateTime.Now.ToString("yyyyMMdd")}.txt";
            var d_head = $@"{path}\cybr_u_checkout_detail{DateTime.Now.ToString("yyyyMMdd")}.txt";

            #endregion

            //创建日志文件夹
            try
            {
                // If the folder cannot be created, the method returns before touching any file,
                // and nothing is logged.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
                return;
            }
            #endregion

            #region cybr_u_master 表
            // tmp later holds the uuid scalar from the database; the initial object is replaced
            // before use.
            var tmp = new object();
            try
            {
                // A new file gets a tab-separated header row naming the columns, each followed by
                // a tab. The data rows below use the same column order, so header and data must be
                // changed together.
                if (!File.Exists(m_head))
                {
                    sb = new StringBuilder();
                    sb.Append($"ch_billno\t");
                    sb.Append($"ch_state\t");
                    sb.Append($"ch_workno\t");
                    sb.Append($"vch_operID\t");
                    sb.Append($"dt_operdate\t");
                    sb.Append($"vch_cancel\t");
                    sb.Append($"dt_cancel\t");
                    sb.Append($"int_hangbillno\t");
                    sb.Append($"vch_disproject\t");
                    sb.Append($"ch_main_tableno\t");
                    sb.Append($"ch_busmode\t");
                    sb.Append($"ch_bustype\t");
                    sb.Append($"ch_upflag\t");
                    sb.Append($"int_flowNo\t");
                    sb.Append($"ch_business\t");
                    sb.Append($"UUID\t");
                    // Inside this branch the file does not exist yet, so the attribute reset is
                    // only reached if the file appears in the meantime. The same reset runs in the
                    // append path below.
                    if (File.Exists(m_head))
                    {
                        if (File.GetAttributes(m_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(m_head, FileAttributes.Normal);
                        }
                    }

                    // FileMode.Append creates the file when missing and otherwise writes at its
                    // end. The stream opened for the header is then reused for the data row.
                    fs = new FileStream(m_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                    sw.WriteLine(sb.ToString());
                    sb = null;
                }

                // fs is still null only when the file already existed. In that case the file's
                // attributes are reset to Normal, clearing read-only and similar flags that would
                // block writing, before it is opened for append.
                if (fs == null)
                {
                    if (File.Exists(m_head))
                    {
                        if (File.GetAttributes(m_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(m_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(m_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                }



                // The UUID column is read from cyhq_u_master for this bill and the configured
                // branch. A bill with no stored row gets an empty UUID.
                tmp = this._helper.ExcuteForSingle("select top 1 uuid from cyhq_u_master where ch_billno = @billno and ch_branchno = @branchno", new[] { CreateParameter("@billno", order.Billno), CreateParameter("@branchno", MobilePosConfig.Current.SetupBranchNo) });

                sb = new StringBuilder();
                sb.AppendFormat("{0}\t", order.Billno);
                sb.AppendFormat("{0}\t", order.State);
                sb.AppendFormat("{0}\t", order.Workno);
                sb.AppendFormat("{0}\t", order.OperID);
                // Only the operation date is formatted explicitly; the other date fields are
                // written with their default string form.
                sb.AppendFormat("{0}\t", order.OperDate.ToString("yyyy-MM-dd HH:mm:ss"));
                sb.AppendFormat("{0}\t", order.Cancel);
                sb.AppendFormat("{0}\t", order.DtCancel);
                sb.AppendFormat("{0}\t", order.Hangbillno);
                sb.AppendFormat("{0}\t", order.Disproject);
                sb.AppendFormat("{0}\t", order.MainTableno);
                sb.AppendFormat("{0}\t", order.Busmode);
                sb.AppendFormat("{0}\t", order.Bustype);
                sb.AppendFormat("{0}\t", order.Upflag);
                sb.AppendFormat("{0}\t", order.FlowNo);
                sb.AppendFormat("{0}\t", order.Business);
                sb.AppendFormat("{0}\t", tmp == null ? "" : tmp.ToString());

                // Writes exactly one master row per call.
                sw.WriteLine(sb);
                sb = null;
            }
            catch (Exception ex)
            {
                // Only this section reports failures to the Logger; the later sections read the
                // message and drop it.
                Logger.Error(ex, true);
            }
            finally
            {
                // Closing here, and setting both variables back to null, is what lets the next
                // section's fs == null test open a fresh stream for its own file. Without the
                // reset, the next section would write into this closed stream.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }

                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }

            #endregion

            #region cybr_u_table 表
            // The table section writes one row for each entry of order.Tables. An empty list
            // writes only the header, if the file is new.
            try
            {
                if (!File.Exists(t_head))
                {
                    sb = new StringBuilder();
                    sb.Append($"ch_billno\t");
                    sb.Append($"ch_tableno\t");
                    sb.Append($"ch_state\t");
                    sb.Append($"int_person\t");
                    sb.Append($"vch_memo\t");
                    sb.Append($"vch_operID\t");
                    sb.Append($"dt_operdate\t");
                    sb.Append($"vch_cancel\t");
                    sb.Append($"dt_cancel\t");
                    sb.Append($"int_print\t");
                    sb.Append($"num_cost\t");
                    sb.Append($"ch_payno\t");
                    sb.Append($"num_deposit\t");
                    sb.Append($"ch_continue\t");
                    sb.Append($"ch_workno\t");
                    sb.Append($"ch_wayno\t");
                    sb.Append($"ch_upflag\t");
                    sb.Append($"UUID\t");


                    if (File.Exists(t_head))
                    {
                        if (File.GetAttributes(t_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(t_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(t_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                    sw.WriteLine(sb.ToString());
                    sb = null;
                }

                if (fs == null)
                {
                    if (File.Exists(t_head))
                    {
                        if (File.GetAttributes(t_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(t_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(t_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                }

                foreach (var item in order.Tables)
                {
                    // The UUID of each table row is read from cybr_u_table by bill, table number
                    // and branch, one query per table.
                    object tmpId = this._helper.ExcuteForSingle("select top 1 uuid from cybr_u_table where ch_billno = @billno and  ch_tableno = @tableno and ch_branchno = @branchno", new[] { CreateParameter("@billno", item.Billno), CreateParameter("@tableno", item.TableNo), CreateParameter("@branchno", MobilePosConfig.Current.SetupBranchNo) });
                    sb = new StringBuilder();
                    sb.AppendFormat("{0}\t", item.Billno);
                    sb.AppendFormat("{0}\t", item.TableNo);
                    sb.AppendFormat("{0}\t", item.State);
                    sb.AppendFormat("{0}\t", item.Person);
                    sb.AppendFormat("{0}\t", item.Memo);
                    sb.AppendFormat("{0}\t", item.OperID);
                    sb.AppendFormat("{0}\t", item.DtOperdate);
                    sb.AppendFormat("{0}\t", item.Cancel);
                    sb.AppendFormat("{0}\t", item.DtCancel);
                    sb.AppendFormat("{0}\t", item.Print);
                    sb.AppendFormat("{0}\t", item.Cost);
                    sb.AppendFormat("{0}\t", item.PayNo);
                    sb.AppendFormat("{0}\t", item.Deposit);
                    sb.AppendFormat("{0}\t", item.Continue);
                    sb.AppendFormat("{0}\t", item.Workno);
                    sb.AppendFormat("{0}\t", item.WayNo);
                    sb.AppendFormat("{0}\t", item.Upflag);
                    // A missing row yields a null scalar, which is written through TryStr.
                    sb.AppendFormat("{0}\t", tmpId.TryStr());

                    sw.WriteLine(sb.ToString());
                    sb = null;
                }
            }
            catch (Exception ex)
            {
                // The failure is not logged, and the rest of this table's rows are skipped; the
                // finally block still closes the file.
                var aa = ex.Message;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }

                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }


            #endregion

            #region cybr_u_orderdish 表
            // The dish section writes one row for every dish of every table, in table order, then
            // in dish order within each table.
            try
            {
                if (!File.Exists(o_head))
                {
                    sb = new StringBuilder();
                    sb.Append($"ch_billno\t");
                    sb.Append($"ch_tableno\t");
                    sb.Append($"int_id\t");
                    sb.Append($"ch_dishno\t");
                    sb.Append($"vch_spec\t");
                    sb.Append($"num_num\t");
                    sb.Append($"num_back\t");
                    sb.Append($"num_price\t");
                    sb.Append($"num_price_org\t");
                    sb.Append($"num_price_add\t");
                    sb.Append($"int_discount\t");
                    sb.Append($"vch_memberno\t");
                    sb.Append($"ch_consult\t");
                    sb.Append($"ch_suitflag\t");
                    sb.Append($"ch_suitno\t");
                    sb.Append($"ch_specialflag\t");
                    sb.Append($"ch_faviurable\t");
                    sb.Append($"ch_presentflag\t");
                    sb.Append($"ch_hungflag\t");
                    sb.Append($"vch_operID\t");
                    sb.Append($"dt_operdate\t");
                    sb.Append($"vch_computer\t");
                    sb.Append($"ch_payno\t");
                    sb.Append($"wirless_no\t");
                    sb.Append($"vch_orspe\t");
                    sb.Append($"ch_ordishno\t");
                    sb.Append($"ch_saveflag\t");
                    sb.Append($"ch_alreadypay\t");
                    sb.Append($"parent_flowid\t");
                    sb.Append($"ch_upflag\t");
                    sb.Append($"int_suititem\t");
                    sb.Append($"num_price_add_suit\t");
                    sb.Append($"ch_dishflag\t");
                    sb.Append($"vch_table_print\t");
                    sb.Append($"ch_hand\t");
                    sb.Append($"ch_orderstate\t");
                    sb.Append($"dt_orderdate\t");
                    sb.Append($"vch_chktext\t");
                    sb.Append($"num_amount\t");
                    sb.Append($"ch_specialflag_m\t");
                    sb.Append($"ch_mcountflag\t");
                    sb.Append($"num_mcount\t");
                    sb.Append($"ch_allowanceflag\t");
                    sb.Append($"ch_allowanceno\t");
                    sb.Append($"num_allowance\t");
                    sb.Append($"int_oldid\t");
                    sb.Append($"num_changamt\t");
                    sb.Append($"num_price_org1\t");
                    sb.Append($"ch_pageflag\t");
                    sb.Append($"UUID\t");
                    sb.Append($"vch_posno\t");
                    sb.Append($"vch_reason\t");
                    sb.Append($"ch_kitchenPrintFlag\t");

                    if (File.Exists(o_head))
                    {
                        if (File.GetAttributes(o_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(o_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(o_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                    sw.WriteLine(sb.ToString());
                    sb = null;
                }

                if (fs == null)
                {
                    if (File.Exists(o_head))
                    {
                        if (File.GetAttributes(o_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(o_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(o_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                }

                // A bill whose tables have no dishes leaves this file with at most a header row.
                foreach (var table in order.Tables)
                {
                    foreach (var item in table.OrderDishes)
                    {
                        this._helper.ExcuteForSingle("select top 1 uuid from cyhq_u_orderdish  where ch_billno = @billno and ch_tableno = @tableno and int_id = @id and ch_dishno = @dishno and ch_branchno = @branchno", new[] { CreateParameter("@billno", item.ChBillno), CreateParameter("@tableno", item.ChTableno), CreateParameter("@id", item.IntId), CreateParameter("@dishno", item.ChDishno), CreateParameter("@branchno", MobilePosConfig.Current.SetupBranchNo) });
                        sb = new StringBuilder();
                        sb.AppendFormat("{0}\t", item.ChBillno);
                        sb.AppendFormat("{0}\t", item.ChTableno);
                        sb.AppendFormat("{0}\t", item.IntId);
                        sb.AppendFormat("{0}\t", item.ChDishno);
                        sb.AppendFormat("{0}\t", item.VchSpec);
                        sb.AppendFormat("{0}\t", item.NumNum);
                        sb.AppendFormat("{0}\t", item.NumBack);
                        sb.AppendFormat("{0}\t", item.NumPrice);
                        sb.AppendFormat("{0}\t", item.NumPriceOrg);
                        sb.AppendFormat("{0}\t", item.NumPriceAdd);
                        sb.AppendFormat("{0}\t", item.IntDiscount);
                        sb.AppendFormat("{0}\t", item.VchMemberno);
                        sb.AppendFormat("{0}\t", item.ChConsult);
                        sb.AppendFormat("{0}\t", item.ChSuitflag);
                        sb.AppendFormat("{0}\t", item.ChSuitno);
                        sb.AppendFormat("{0}\t", item.ChSpecialflag);
                        sb.AppendFormat("{0}\t", item.ChFaviurable);
                        sb.AppendFormat("{0}\t", item.ChPresentflag);
                        sb.AppendFormat("{0}\t", item.ChHungflag);
                        sb.AppendFormat("{0}\t", item.VchOperID);
                        sb.AppendFormat("{0}\t", item.DtOperdate);
                        sb.AppendFormat("{0}\t", item.VchComputer);
                        sb.AppendFormat("{0}\t", item.ChPayno);
                        sb.AppendFormat("{0}\t", item.WirlessNo);
                        sb.AppendFormat("{0}\t", item.VchOrspe);
                        sb.AppendFormat("{0}\t", item.ChOrdishno);
                        sb.AppendFormat("{0}\t", item.ChSaveflag);
                        sb.AppendFormat("{0}\t", item.ChAlreadypay);
                        sb.AppendFormat("{0}\t", item.ParentFlowid);
                        sb.AppendFormat("{0}\t", item.ChUpflag);
                        sb.AppendFormat("{0}\t", item.IntSuititem);
                        sb.AppendFormat("{0}\t", item.NumPriceAddSuit);
                        sb.AppendFormat("{0}\t", item.ChDishflag);
                        sb.AppendFormat("{0}\t", item.VchTablePrint);
                        sb.AppendFormat("{0}\t", item.ChHand);
                        sb.AppendFormat("{0}\t", item.ChOrderstate);
                        sb.AppendFormat("{0}\t", item.DtOrderdate);
                        sb.AppendFormat("{0}\t", item.VchChktext);
                        sb.AppendFormat("{0}\t", item.NumAmount);
                        sb.AppendFormat("{0}\t", item.ChSpecialflagM);
                        sb.AppendFormat("{0}\t", item.ChMcountflag);
                        sb.AppendFormat("{0}\t", item.NumMcount);
                        sb.AppendFormat("{0}\t", item.ChAllowanceflag);
                        sb.AppendFormat("{0}\t", item.ChAllowanceno);
                        sb.AppendFormat("{0}\t", item.NumAllowance);
                        sb.AppendFormat("{0}\t", item.IntOldid);
                        sb.AppendFormat("{0}\t", item.NumChangamt);
                        sb.AppendFormat("{0}\t", item.NumPriceOrg1);
                        sb.AppendFormat("{0}\t", item.ChPageflag);
                        // Unlike the other sections, the UUID written here is the one carried on
                        // the dish model itself.
                        sb.AppendFormat("{0}\t", item.UUID);
                        sb.AppendFormat("{0}\t", item.PosNo);
                        sb.AppendFormat("{0}\t", item.vch_reason);
                        sb.AppendFormat("{0}\t", item.ChKitchenPrintFlag);

                        sw.WriteLine(sb.ToString());
                        sb = null;
                    }
                }
            }
            catch (Exception ex)
            {
                var aa = ex.Message;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }

                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }

            #endregion

            #region cybr_u_orderdish_memo 表
            // Memo rows are not taken from the order object; they are queried from
            // cyhq_u_orderdish_memo by bill number and branch. Only memos already saved to the
            // database appear in the file.
            try
            {
                if (!File.Exists(op_head))
                {
                    sb = new StringBuilder();
                    sb.Append($"ch_billno\t");
                    sb.Append($"ch_tableno\t");
                    sb.Append($"int_id\t");
                    sb.Append($"int_pm_id\t");
                    sb.Append($"vch_print_memo\t");
                    sb.Append($"num_price_add\t");
                    sb.Append($"num_num\t");
                    sb.Append($"num_back\t");
                    sb.Append($"ch_hand\t");
                    sb.Append($"ch_qtyflag\t");
                    sb.Append($"ch_no\t");
                    sb.Append($"ch_upflag\t");
                    sb.Append($"ch_materialflag\t");
                    sb.Append($"UUID\t");

                    if (File.Exists(op_head))
                    {
                        if (File.GetAttributes(op_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(op_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(op_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                    sw.WriteLine(sb.ToString());
                    sb = null;
                }

                if (fs == null)
                {
                    if (File.Exists(op_head))
                    {
                        if (File.GetAttributes(op_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(op_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(op_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                }

                // Each column alias matches a property of OrderDishMemoModel, and the ToList call
                // maps the rows onto the model by those names.
                var sql = @"SELECT [ch_branchno] as ChBranchNo
      ,[ch_billno] as ChBillno
      ,[ch_tableno] as ChTableno
      ,[int_id] as IntId
      ,[int_pm_id] as IntPmId
      ,[vch_print_memo] as VchPrintMemo
      ,[num_price_add] as NumPriceAdd
      ,[num_num] as NumNum
      ,[num_back] as NumBack
      ,[ch_hand] as ChHand
      ,[ch_qtyflag] as ChQtyflag
      ,[ch_upflag] as ChUpflag
      ,[ch_materialflag] as ChMaterialflag
      ,[ch_no] as ChNo
      ,[UUID] as UUID
  FROM [cyhq_u_orderdish_memo] where ch_billno=@billno and ch_branchno = @branchno";

                // A bill with no memo rows writes nothing beyond a possible header.
                var dataSource = this._helper.FillTable(sql, new[] { CreateParameter("@billno", order.Billno), CreateParameter("@branchno", MobilePosConfig.Current.SetupBranchNo) }).ToList<OrderDishMemoModel>();

                foreach (var item in dataSource)
                {
                    sb = new StringBuilder();
                    sb.AppendFormat("{0}\t", item.ChBillno);
                    sb.AppendFormat("{0}\t", item.ChTableno);

                    sb.AppendFormat("{0}\t", item.IntId);
                    sb.AppendFormat("{0}\t", item.IntPmId);
                    sb.AppendFormat("{0}\t", item.VchPrintMemo);
                    sb.AppendFormat("{0}\t", item.NumPriceAdd);
                    sb.AppendFormat("{0}\t", item.NumNum);
                    sb.AppendFormat("{0}\t", item.NumBack);
                    sb.AppendFormat("{0}\t", item.ChHand);
                    sb.AppendFormat("{0}\t", item.ChQtyflag);
                    // ch_no is written before ch_upflag, following the header order rather than
                    // the order of the SELECT list.
                    sb.AppendFormat("{0}\t", item.ChNo);
                    sb.AppendFormat("{0}\t", item.ChUpflag);
                    sb.AppendFormat("{0}\t", item.ChMaterialflag);
                    sb.AppendFormat("{0}\t", item.UUID);

                    sw.WriteLine(sb.ToString());
                    sb = null;
                }
            }
            catch (Exception ex)
            {
                var aa = ex.Message;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }

                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }

            #endregion

            #region cybr_u_checkout_master
            // Writes one row for the checkout passed in, followed by the payment rows of the same
            // pay number.
            try
            {
                if (!File.Exists(c_head))
                {
                    sb = new StringBuilder();
                    sb.Append($"ch_payno\t");
                    sb.Append($"ch_billno\t");
                    sb.Append($"ch_tableno\t");
                    sb.Append($"num_cost\t");
                    sb.Append($"num_discount\t");
                    sb.Append($"num_present\t");
                    sb.Append($"num_pay_discount\t");
                    sb.Append($"num_allowance\t");
                    sb.Append($"ch_state\t");
                    sb.Append($"vch_operID\t");
                    sb.Append($"dt_operdate\t");
                    sb.Append($"vch_cancel\t");
                    sb.Append($"dt_cancel\t");
                    sb.Append($"vch_computer\t");
                    sb.Append($"num_gift\t");
                    sb.Append($"num_invoice\t");
                    sb.Append($"ch_bustype\t");
                    sb.Append($"ch_giftflag\t");
                    sb.Append($"ch_upflag\t");
                    sb.Append($"dt_date\t");
                    sb.Append($"vch_memberno\t");
                    sb.Append($"ch_hq\t");
                    sb.Append($"ch_unpayno\t");
                    sb.Append($"UUID\t");
                    sb.Append($"vch_posno\t");
                    if (File.Exists(c_head))
                    {
                        if (File.GetAttributes(c_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(c_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(c_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                    sw.WriteLine(sb.ToString());
                    sb = null;
                }

                if (fs == null)
                {
                    if (File.Exists(c_head))
                    {
                        if (File.GetAttributes(c_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(c_head, FileAttributes.Normal);
                        }
                    }


                    fs = new FileStream(c_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                }

                // The UUID lookup filters by bill and pay number only; unlike the other lookups,
                // it has no branch condition.
                object tmpId = this._helper.ExcuteForSingle("select top 1 uuid from cybr_u_checkout_master where ch_billno = @billno and  ch_payno = @payno", new[] { CreateParameter("@billno", checkout.Billno), CreateParameter("@payno", checkout.Payno) });

                sb = new StringBuilder();
                sb.AppendFormat("{0}\t", checkout.Payno);
                sb.AppendFormat("{0}\t", checkout.Billno);
                sb.AppendFormat("{0}\t", checkout.Tableno);
                sb.AppendFormat("{0}\t", checkout.Cost);
                sb.AppendFormat("{0}\t", checkout.Discount);
                sb.AppendFormat("{0}\t", checkout.Present);
                sb.AppendFormat("{0}\t", checkout.PayDiscount);
                sb.AppendFormat("{0}\t", checkout.Allowance);
                sb.AppendFormat("{0}\t", checkout.State);
                sb.AppendFormat("{0}\t", checkout.OperID);
                sb.AppendFormat("{0}\t", checkout.DtOperdate);
                sb.AppendFormat("{0}\t", checkout.Cancel);
                sb.AppendFormat("{0}\t", checkout.DtCancel);
                sb.AppendFormat("{0}\t", checkout.Computer);
                sb.AppendFormat("{0}\t", checkout.Gift);
                sb.AppendFormat("{0}\t", checkout.Invoice);
                sb.AppendFormat("{0}\t", checkout.Bustype);
                sb.AppendFormat("{0}\t", checkout.Giftflag);
                sb.AppendFormat("{0}\t", checkout.Upflag);
                sb.AppendFormat("{0}\t", checkout.DtDate);
                sb.AppendFormat("{0}\t", checkout.MemberNo);
                sb.AppendFormat("{0}\t", checkout.Hq);
                sb.AppendFormat("{0}\t", checkout.Unpayno);
                // The UUID column comes before vch_posno here, matching the header order.
                sb.AppendFormat("{0}\t", tmpId.TryStr());
                sb.AppendFormat("{0}\t", checkout.PosNo);

                sw.WriteLine(sb.ToString());
                sb = null;
            }
            catch (Exception ex)
            {
                var aa = ex.Message;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }

                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }

            #endregion

            #region cybr_u_checkout_detail

            // Payment rows are read from cyhq_u_checkout_detail by pay number and branch, so only
            // payments already saved appear in the file.
            try
            {

                if (!File.Exists(d_head))
                {
                    sb = new StringBuilder();
                    sb.Append($"ch_payno\t");
                    sb.Append($"ch_paymodeno\t");
                    sb.Append($"num_rate\t");
                    sb.Append($"num_payamount\t");
                    sb.Append($"num_change\t");
                    sb.Append($"num_change_rmb\t");
                    sb.Append($"num_amount_diff\t");
                    sb.Append($"num_realamount\t");
                    sb.Append($"num_face\t");
                    sb.Append($"vch_voucherno\t");
                    sb.Append($"num_card_remain\t");
                    sb.Append($"num_card_point\t");
                    sb.Append($"num_point\t");
                    sb.Append($"num_payrealamount\t");
                    sb.Append($"ch_hqflag\t");
                    sb.Append($"vch_operID\t");
                    sb.Append($"dt_operdate\t");
                    sb.Append($"vch_computer\t");
                    sb.Append($"ch_upflag\t");
                    sb.Append($"ch_errordeal\t");
                    sb.Append($"vch_no\t");
                    sb.Append($"vch_vouchername\t");
                    sb.Append($"num_buyamt\t");
                    sb.Append($"vch_cardno\t");
                    sb.Append($"vch_memo\t");
                    sb.Append($"ch_kind\t");
                    sb.Append($"vch_alitoken\t");
                    sb.Append($"ch_offline_wxpayflag\t");
                    sb.Append($"UUID\t");
                    sb.Append($"vch_posno\t");

                    if (File.Exists(d_head))
                    {
                        if (File.GetAttributes(d_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(d_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(d_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                    sw.WriteLine(sb.ToString());
                    sb = null;
                }

                if (fs == null)
                {
                    if (File.Exists(d_head))
                    {
                        if (File.GetAttributes(d_head) != FileAttributes.Normal)
                        {
                            File.SetAttributes(d_head, FileAttributes.Normal);
                        }
                    }

                    fs = new FileStream(d_head, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs);
                }

                // The aliases name the CheckoutDetailModel properties filled by ToList.
                // vch_voucherno is aliased to MemberNo, so the vch_voucherno column of the file
                // carries that value.
                var sql = @"SELECT [int_flowID] as FlowID
      ,[ch_payno] as Payno
      ,[ch_paymodeno] as PayModeNo
      ,[num_rate] as Rate
      ,[num_payamount] as Payamount
      ,[num_change] as Change
      ,[num_change_rmb] as ChangeRmb
      ,[num_amount_diff] as AmountDiff
      ,[num_realamount] as RealAmount
      ,[num_face] as Face
      ,[vch_voucherno] as MemberNo
      ,[num_card_remain] as CardRemain
      ,[num_card_point] as CardPoint
      ,[num_point] as Point
      ,[ch_hqflag] as Hqflag
      ,[vch_operID] as OperID
      ,[dt_operdate] as DtOperdate
      ,[vch_computer] as Computer
      ,[ch_upflag] as Upflag
      ,[ch_errordeal] as Errordeal
      ,[vch_no] as TicketNo
      ,[vch_cardno] as Cardno
      ,[vch_memo] as Memo
      ,[ch_kind] as Kind
      ,[vch_alitoken] as Alitoken
      ,[num_payrealamount] as PayRealAmount
      ,[ch_offline_wxpayflag] as OfflineWxpayflag
      ,[UUID] as UUID
      ,[vch_posno] as PosNo
  FROM [cyhq_u_checkout_detail] where ch_payno=@payno and ch_branchno = @branchno";

                // Rows come back in the database's own order; the query has no ORDER BY.
                var dataSource = this._helper.FillTable(sql, new[] { CreateParameter("@payno", checkout.Payno), CreateParameter("@branchno", MobilePosConfig.Current.SetupBranchNo) }).ToList<CheckoutDetailModel>();

                foreach (var item in dataSource)
                {
                    sb = new StringBuilder();
                    sb.AppendFormat("{0}\t", item.Payno);
                    sb.AppendFormat("{0}\t", item.PayModeNo);
                    sb.AppendFormat("{0}\t", item.Rate);
                    sb.AppendFormat("{0}\t", item.Payamount);
                    sb.AppendFormat("{0}\t", item.Change);
                    sb.AppendFormat("{0}\t", item.ChangeRmb);
                    sb.AppendFormat("{0}\t", item.AmountDiff);
                    sb.AppendFormat("{0}\t", item.RealAmount);
                    sb.AppendFormat("{0}\t", item.Face);
                    sb.AppendFormat("{0}\t", item.MemberNo);
                    sb.AppendFormat("{0}\t", item.CardRemain);
                    sb.AppendFormat("{0}\t", item.CardPoint);
                    sb.AppendFormat("{0}\t", item.Point);
                    sb.AppendFormat("{0}\t", item.PayRealAmount);
                    sb.AppendFormat("{0}\t", item.Hqflag);
                    sb.AppendFormat("{0}\t", item.OperID);
                    sb.AppendFormat("{0}\t", item.DtOperdate);
                    sb.AppendFormat("{0}\t", item.Computer);
                    sb.AppendFormat("{0}\t", item.Upflag);
                    sb.AppendFormat("{0}\t", item.Errordeal);
                    sb.AppendFormat("{0}\t", item.TicketNo);
                    // The header's vch_vouchername and num_buyamt columns are filled from
                    // VoucherName and BusAmt. The SELECT above does not read those columns, so
                    // these properties keep whatever value the model gives them by default.
                    sb.AppendFormat("{0}\t", item.VoucherName);
                    sb.AppendFormat("{0}\t", item.BusAmt);
                    sb.AppendFormat("{0}\t", item.Cardno);
                    sb.AppendFormat("{0}\t", item.Memo);
                    sb.AppendFormat("{0}\t", item.Kind);
                    sb.AppendFormat("{0}\t", item.Alitoken);
                    sb.AppendFormat("{0}\t", item.OfflineWxpayflag);
                    sb.AppendFormat("{0}\t", item.UUID);
                    sb.AppendFormat("{0}\t", item.PosNo);

                    sw.WriteLine(sb.ToString());
                    sb = null;
                }
            }
            catch (Exception ex)
            {
                var aa = ex.Message;
            }
            finally
            {
                // This is the last section, but the same reset pattern keeps it consistent with
                // the others.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }

                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }

            #endregion
        }

        #endregion

        #region 设置参数
        /// <summary>
        /// 设置参数
        /// </summary>
        public string GetParameterByName(string parameter)
        {
            // Looks up a single configuration value by its name in cybr_sys_parameter. If several
            // rows share the name, the scalar call returns whichever row the database returns
            // first.
            var sql = "select vch_value from cybr_sys_parameter where vch_parameter = @parameter";
            object objSignSystem = this._helper.ExcuteForSingle(sql, new[] { CreateParameter("@parameter", parameter) });

            // A stored NULL comes back as DBNull, whose ToString is an empty string, so the caller
            // cannot tell it apart from a missing parameter.
            if (objSignSystem != null)
            {
                return objSignSystem.ToString();
            }

            // A missing parameter returns an empty string, never null, so callers can test with
            // string.IsNullOrEmpty.
            return string.Empty;
        }
        #endregion
    }
}
