/*
 * Returns what a table owes on its open bill. One query sums the bill's lines in the cybr_u_tmp_*
 * tables into cost, discount and present. The method then subtracts those, takes off the amount
 * that GetBlotout returns, and sets the result as the amount to pay.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVMETOR.Core;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions.Services.XSK
{
    /// <summary>
    /// 个人中心服务
    /// </summary>
    [ProductFlag(ProductCodes.XSK)]
    public class PersonalCenterService : ServiceBase, IPersonalCenterService
    {
        /// <summary>
        /// 餐台当前未结账单的金额
        /// </summary>
        public string MyBill<T>(T request) where T : Request<PersonalCenterMyBill>
        {
            var response = new Response<PersonalCenterMyBillResult>();
            if (string.IsNullOrWhiteSpace(request.Data.TableNo))
            {
                return response.ToFailed("餐桌编号不能为空！");
            }
            try
            {
                // A line's value is (ordered − returned) × price + added price. Cost sums every
                // line. Discount takes (100 − int_discount)% of each line that is not a present,
                // and Present sums the present lines. For example, 2 × 30 + 5 at 90 gives a value
                // of 65 and a discount of 6.5. A bill counts as open when its state is '1' and it
                // has no payment number. The left join makes a table with no dishes return zeros.
                var sql = @"select t.ch_billno as BillNo, coalesce(b.vch_tablename, t.ch_tableno) as TableName,
                                coalesce(sum((d.num_num - d.num_back) * d.num_price + d.num_price_add), 0) as Cost,
                                coalesce(sum(case when d.ch_presentflag = 'Y' then 0 else ((d.num_num - d.num_back) * d.num_price + d.num_price_add) * (100 - d.int_discount) * 0.01 end), 0) as Discount,
                                coalesce(sum(case when d.ch_presentflag = 'Y' then (d.num_num - d.num_back) * d.num_price + d.num_price_add else 0 end), 0) as Present
                            from cybr_u_tmp_table t
                            left join cybr_bt_table b on b.ch_tableno = t.ch_tableno
                            left join cybr_u_tmp_orderdish d on d.ch_billno = t.ch_billno and d.ch_tableno = t.ch_tableno
                            where t.ch_tableno = @tableno and t.ch_state = '1' and coalesce(t.ch_payno, '') = ''
                            group by t.ch_billno, b.vch_tablename, t.ch_tableno";
                var bill = _dbHelper.ExecuteQueryAsList<PersonalCenterMyBillResult>(sql, CommandType.Text,
                    new DbParameter[] { _dbHelper.CreateParameter("@tableno", request.Data.TableNo) }).FirstOrDefault();
                // No row means the table has no open, unpaid bill.
                if (bill == null)
                {
                    return response.ToFailed("台未开台或者不存在");
                }
                // Continuing the example above with no presents: 65 − 0 − 6.5 = 58.5. NeedPayment
                // is 58.5 minus whatever GetBlotout returns for that amount.
                var amount = bill.Cost - bill.Present - bill.Discount;
                bill.Blotout = GetBlotout(amount);
                bill.NeedPayment = amount - bill.Blotout;
                return response.ToSuccess("操作成功", bill);
            }
            catch (Exception ex)
            {
                // The error message goes back to the caller and is not logged.
                return response.ToFailed("查询账单失败：" + ex.Message);
            }
        }
    }
}
