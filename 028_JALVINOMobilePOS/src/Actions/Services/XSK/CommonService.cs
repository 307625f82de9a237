/*
 * Works out which business shift (市别) a moment belongs to from the start times in cybr_bt_bustype,
 * and hands out new bill numbers. Both GetBusTypeTime and GetBusType read the whole shift table
 * and match the latest start whose time of day is not after the given time. When the time comes
 * before every start, they wrap back to the previous day's last shift. Bill numbers come from the
 * XSKHelper.BillNoCreator delegate, which must be assigned before pr_get_new_billno is called.
 */
using System;
using System.Data;
using System.Data.Common;
using JALVINO.MobilePOS.Business;
using System.Data.SqlClient;
using JALVINO.MobilePOS.Model;
using JALVINO.MobilePOS.BLL;
using System.Linq;

namespace JALVINO.MobilePOS.Actions.Services.XSK
{
    /// <summary>
    /// 业态中涉及到共有属性的服务方法都放在此类下
    /// </summary>
    public class CommonService : ServiceBase
    {
        /// <summary>
        /// 获取指定时间的市别开始和结束时间范围
        /// </summary>
        /// <param name="dateTime">指定的时间</param>
        /// <param name="beginTime">市别开始时间</param>
        /// <param name="endTime">市别结束时间</param>
        public void GetBusTypeTime(DateTime dateTime, out DateTime beginTime, out DateTime endTime)
        {
            // Only the time of day of dt_begin is used; its date part is ignored throughout.
            var dt = _dbHelper.ExecuteQueryAsDataTable("SELECT dt_begin, ch_bustype, vch_name FROM cybr_bt_bustype ORDER BY dt_begin DESC", CommandType.Text, new DbParameter[0]);
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new InvalidOperationException("系统没有定义市别!");
            }
            // Rows come back with the latest dt_begin first, so the first match is the shift
            // already under way; with starts 06:00, 11:00 and 17:00 and a time of 12:30, this
            // picks 11:00.
            DataRow dr1 = dt.Rows.OfType<DataRow>().Where(r => Convert.ToDateTime(r["dt_begin"]).TimeOfDay <= dateTime.TimeOfDay).FirstOrDefault();
            DataRow dr2 = null;
            if (dr1 == null)
            {
                // The time is earlier than every start, so it still belongs to yesterday's last
                // shift; at 03:00 the range is yesterday 17:00 to today 06:00.
                dr1 = dt.Select("", "dt_begin desc").FirstOrDefault();
                beginTime = dateTime.AddDays(-1).Date.Add(Convert.ToDateTime(dr1["dt_begin"]).TimeOfDay);
                endTime = dateTime.Date.Add(Convert.ToDateTime(dt.Select("", "dt_begin asc").FirstOrDefault()["dt_begin"]).TimeOfDay);
            }
            else
            {
                beginTime = dateTime.Date.Add(Convert.ToDateTime(dr1["dt_begin"]).TimeOfDay);
                // The end of the range is the earliest start later than the given time; at 12:30
                // that is 17:00.
                dr2 = dt.Rows.OfType<DataRow>().Where(r => Convert.ToDateTime(r["dt_begin"]).TimeOfDay > dateTime.TimeOfDay).OrderBy(r => Convert.ToDateTime(r["dt_begin"])).FirstOrDefault();
                if (dr2 == null)
                {
                    //没有下一个市别，即最后一个市别，则下一个市别开始时间就是第二天的第一个市别开始时间
                    endTime = dateTime.AddDays(1).Date.Add(Convert.ToDateTime(dt.Select("", "dt_begin asc").FirstOrDefault()["dt_begin"]).TimeOfDay);
                }
                else
                {
                    endTime = dateTime.Date.Add(Convert.ToDateTime(dr2["dt_begin"]).TimeOfDay);
                }
            }
        }

        /// <summary>
        /// 获取当前时间的市别开始和结束时间范围
        /// </summary>
        /// <param name="beginTime">市别开始时间</param>
        /// <param name="endTime">市别结束时间</param>
        public void GetBusTypeTime(out DateTime beginTime, out DateTime endTime)
        {
            // Uses the local clock, so the result follows the server's time zone.
            GetBusTypeTime(DateTime.Now, out beginTime, out endTime);
        }

        /// <summary>
        /// 获取指定时间内的市别代码
        /// </summary>
        /// <param name="dateTime">时间</param>
        /// <returns>市别代码</returns>
        public string GetBusType(DateTime dateTime)
        {
            string rslt = string.Empty;
            DataTable dt = _dbHelper.ExecuteQueryAsDataTable("SELECT dt_begin, ch_bustype, vch_name FROM cybr_bt_bustype ORDER BY dt_begin DESC", CommandType.Text, new DbParameter[0]);
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new InvalidOperationException("系统没有定义市别!");
            }
            // Uses the same matching rule as GetBusTypeTime.
            var dr1 = dt.Select("", "dt_begin desc")
                .Where(r => Convert.ToDateTime(r["dt_begin"]).TimeOfDay <= dateTime.TimeOfDay)
                .OrderByDescending(r=>Convert.ToDateTime(r["dt_begin"]))
                .FirstOrDefault();
            if (dr1 == null)
            {
                // Before the first start of the day, the latest shift is taken, because it runs on
                // from the previous evening.
                dr1 = dt.Select("", "dt_begin desc")
                    .OrderByDescending(r => Convert.ToDateTime(r["dt_begin"]))
                    .FirstOrDefault();
            }
            rslt = dr1 == null ? "00" : dr1["ch_bustype"].ToString();
            // A blank shift code is reported as "00".
            if (string.IsNullOrEmpty(rslt))
            {
                rslt = "00";
            }
            return rslt;
        }

        /// <summary>
        /// 基于事务获取一个新单号
        /// </summary>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public string pr_get_new_billno(IDbTransaction transaction)
        {
            if (XSKHelper.BillNoCreator == null)
            {
                throw new InvalidOperationException("没有定义营业单据单号生成器！");
            }
            // The transaction is passed on, so the generator can read and reserve the number
            // inside the caller's unit of work.
            return XSKHelper.BillNoCreator(transaction);
        }
    }
}
