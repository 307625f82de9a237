/*
 * Holds small settings and operator data; CashierSettingModel is nested inside SysSettingModel, so
 * callers name it SysSettingModel.CashierSettingModel.
 */
namespace EVMETOR.Middleware.Models.Sys
{
    /// <summary>
    /// 操作员
    /// </summary>
    public class OperatorModel
    {
        public string VchOperID { get; set; }
    }

    /// <summary>
    /// 常规设置
    /// </summary>
    public class GeneralSettingModel
    {
        /// <summary>本机打印大厅订单</summary>
        public bool WOTablePrint { get; set; }
    }

    public class SysSettingModel
    {
        /// <summary>
        /// 收银设置
        /// </summary>
        public class CashierSettingModel
        {
            public bool IsPrintTotalPrePay { get; set; }
            public bool BillPrint { get; set; }
            public int PrintBillNum { get; set; } = 1;

            public static CashierSettingModel GetCashierSetting(string posNo)
            {
                // Returns fresh defaults for any posNo: both print flags false and PrintBillNum 1.
                return new CashierSettingModel();
            }
        }
    }
}
