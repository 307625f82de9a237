/*
 * Issues daily bill numbers for each branch and order type, keeping a running counter in the
 * base_BillNo table. GenerateNewNum reads today's counter row through GetBillNos. It then either
 * creates the row at 1 or increments it, writes it back with Insert or Modify, and formats the
 * number. A static monitor with a 30-second wait serialises generation within this process. If the
 * wait times out or any exception occurs, an empty string is returned.
 */
namespace JALVINO.MobilePOS.DAL
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using EVMETOR.Core;
    using JALVINO.MobilePOS.Common;
    using JALVINO.MobilePOS.Model.Models;
    using JALVINO.Tool.DB;

    public class BillNoDAL
    {
        private SqlHelper _helper;
        /// <summary>
        /// Static, so every instance shares one monitor around the read-increment-write of the
        /// counter.
        /// </summary>
        private static object _locker = new object();

        public BillNoDAL()
        {
            if (this._helper == null)
            {
                this._helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        private DataTable GetBillNos(string numType, string createDate, string branchNo)
        {
            string cmdText = "select * from base_BillNo where NumType = @NumType and CreateDate=@CreateDate and BranchNo=@BranchNo";
            return this._helper.FillTable(cmdText, new SqlParameter[] { new SqlParameter("@NumType", numType), new SqlParameter("@CreateDate", createDate), new SqlParameter("@BranchNo", branchNo) });
        }

        public string GenerateNewNum(string branchNo, string orderType)
        {
            string str3;
            // The lookup key uses the full yyyyMMdd date, so each new day gets its own row and
            // numbering restarts at 1.
            string str = DateTime.Today.ToString("yyyyMMdd");
            bool lockTaken = false;
            try
            {
                // If the monitor is not acquired within 30 seconds, lockTaken stays false and the
                // method returns an empty string instead of waiting longer.
                Monitor.TryEnter(_locker, 30000, ref lockTaken);
                if (lockTaken)
                {
                    BillNoDAL ldal = new BillNoDAL();
                    DataTable billNos = ldal.GetBillNos(orderType, str, branchNo);
                    // SingleOrDefault throws if several rows match. The catch below turns that
                    // into an empty result.
                    BillNo no = billNos.ToList<BillNo>().SingleOrDefault<BillNo>();
                    if (no == null)
                    {
                        no = new BillNo {
                            BranchNo = branchNo,
                            CreateDate = str,
                            CurrentIndex = 1,
                            NumType = orderType
                        };
                        this.Insert(no);
                    }
                    else
                    {
                        no.CurrentIndex++;
                        this.Modify(no);
                    }
                    // The number is the order type, the literal 9999, today's date as yyMMdd and
                    // the index padded to four digits. For example, type "SO" with index 7 gives
                    // "SO9999", the six date digits, then "0007". PadLeft never truncates, so
                    // index 10000 gives a longer number.
                    string str2 = string.Format("{0}{1}{2}{3}", new object[] { orderType, "9999", DateTime.Today.ToString("yyMMdd"), no.CurrentIndex.ToString().PadLeft(4, '0') });
                    str3 = str2;
                }
                else
                {
                    str3 = "";
                }
            }
            catch (Exception exception)
            {
                Logger.RecordString(string.Format("GenerateNewNum方法执行异常：{0}", exception.ToString()));
                str3 = "";
            }
            finally
            {
                // Exit only when the monitor was actually taken, because exiting a monitor that is
                // not held throws.
                if (lockTaken)
                {
                    Monitor.Exit(_locker);
                }
            }
            return str3;
        }

        private void Insert(BillNo billNo)
        {
            string cmdText = "INSERT INTO base_BillNo(NumType,CreateDate,CurrentIndex,BranchNo) values(@NumType,@CreateDate,@CurrentIndex,@BranchNo)";
            this._helper.Excute(cmdText, new SqlParameter[] { new SqlParameter("@NumType", billNo.NumType), new SqlParameter("@CreateDate", billNo.CreateDate), new SqlParameter("@CurrentIndex", billNo.CurrentIndex), new SqlParameter("@BranchNo", billNo.BranchNo) });
        }

        private void Modify(BillNo billNo)
        {
            string cmdText = "update base_BillNo set CurrentIndex = @CurrentIndex where NumType = @NumType and  CreateDate=@CreateDate and BranchNo = @BranchNo";
            this._helper.Excute(cmdText, new SqlParameter[] { new SqlParameter("@NumType", billNo.NumType), new SqlParameter("@CreateDate", billNo.CreateDate), new SqlParameter("@CurrentIndex", billNo.CurrentIndex), new SqlParameter("@BranchNo", billNo.BranchNo) });
        }
    }
}
