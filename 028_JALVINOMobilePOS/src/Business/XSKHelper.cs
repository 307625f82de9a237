using System;
using System.Data;
using Newtonsoft.Json.Linq;

namespace JALVINO.MobilePOS.Business
{
    /// <remarks>
    /// 功能项:
    /// A. 账单号生成规则
    /// B. 获取营业日
    /// C. 保存开台或点菜单
    /// D. 转台
    /// E. 做菜/出菜处理
    /// F. 保存/下单(点菜单)
    /// G. 退菜
    /// H. 获取操作模式
    /// I. 券验证查询
    /// J. 取得小票列表
    /// K. 餐厅条码预订打印
    /// L. 厨打
    /// M. 按计价方式计算优惠后的价格
    /// </remarks>
    public static class XSKHelper
    {
        /// <summary>
        /// A. 账单号生成函数
        /// mandatory
        /// </summary>
        /// <remarks>
        /// 参数为sqlTransaction或为null; 返回账单号
        /// </remarks>
        public static Func<IDbTransaction, string> BillNoCreator { set; get; }

        /// <summary>
        /// B. 获取营业日
        /// mandatory
        /// </summary>
        public static Func<DateTime> GetCurrentBusinessDay { set; get; }

        /// <summary>
        /// C. 保存开台或点菜单
        /// 实现: TableActionManagerImpl.TableOpen
        /// mandatory
        /// </summary>
        /// <param name="xOrder">
        /// {
        ///     login: string, // 员工Id
        ///     res: array, //点菜单记录，每个对象结构为OrderData
        ///     TableCode: string, // 台位代码
        ///     TableName: string, // 台位名称，未产生则为""
        /// }
        /// </param>
        /// <returns>
        /// Boolean: 是否成功
        /// </returns>
        public static Func<JObject, bool> OpenTable { set; get; }

        /// <summary>
        /// D. 转台
        /// mandatory
        /// </summary>
        /// <param name="draft">
        /// {
        ///     CurTableCode: string, // 转台前的台位代码
        /// }
        /// </param>
        /// <returns>
        /// CheckMessage
        /// </returns>
        public static Func<JObject, string, string> ChangeTable { set; get; }

        /// <summary>
        /// E. 做菜/出菜处理
        /// mandatory
        /// </summary>
        /// <returns>
        /// CheckMessage
        /// </returns>
        public static Func<JObject, string> DishOutCommand { set; get; }

        /// <summary>
        /// F. 保存/下单(点菜单)
        /// mandatory
        /// </summary>
        /// <param name="xOrder">
        /// {
        ///     login: string, //登录Id
        ///     Detail: array, //数组对象，每个对象为菜
        ///     allow: string, // ？
        /// }
        /// </param>
        /// <param name="opcode">出菜类型: 1: 下单不打印; 0: 下单打印</param>
        /// <returns>
        /// Boolean: 是否成功
        /// </returns>
        public static Func<JObject, string, bool> SaveOrderAndCheckout { set; get; }

        /// <summary>
        /// G. 退菜
        /// mandatory
        /// </summary>
        /// <returns>
        /// CheckMessage
        /// </returns>
        public static Func<JObject, string> ReturnDish { set; get; }

        /// <summary>
        /// H. 获取操作模式
        /// </summary>
        /// <remarks>true for normal, false for simple</remarks>
        public static Func<bool> GetPosMode { set; get; }

        /// <summary>
        /// I. 券验证查询
        /// </summary>
        public static Func<JObject, string> CheckTicket { set; get; }

        /// <summary>
        /// J. 是否显示提示消息
        /// </summary>
        public static Func<bool> ShowMobileServiceMessage { set; get; }

        /// <summary>
        /// K. 取得小票列表
        /// </summary>
        public static Func<string> GetBranchTickets { set; get; }

        /// <summary>
        /// L. 餐厅条码预定
        /// </summary>
        public static Func<JObject, bool> CdtReservePrintBill { set; get; }

        /// <summary>
        /// M. 厨打
        /// </summary>
        public static Func<JObject, bool> KitchenPrint { set; get; }

        /// <summary>
        /// M. 按计价方式计算优惠后的价格
        /// </summary>
        public static Func<JObject, decimal> CalcuateWipeZero { set; get; }

        /// <summary>
        /// N. 会员充值
        /// </summary>
        public static Func<JObject, DataTable> GetMemberRecharge { set; get; }

        /// <summary>
        /// N. 会员参数
        /// </summary>
        public static Func<DataTable> GetMemberParma { set; get; }

        /// <summary>
        /// N. 会员查询
        /// </summary>
        public static Func<string, string> MemberQuery { set; get; }

        /// <summary>
        /// N. 会员券查询
        /// </summary>
        public static Func<string, string> GetTicketsByMemberNo { set; get; }

        /// <summary>
        /// N. 会员储值规则查询
        /// </summary>
        public static Func<string, string> QueryDepositPresent { set; get; }

        /// <summary>
        /// N. 会员储值方式查询
        /// </summary>
        public static Func<string, string> QueryDepositOther { set; get; }

        /// <summary>
        /// N. 会员储值流水查询
        /// </summary>
        public static Func<string, string> QueryDepositFlow { set; get; }

        /// <summary>
        /// N. 会员储值
        /// </summary>
        public static Func<string, string, string, string, decimal, string, string, string> Deposit { set; get; }

        /// <summary>
        /// O. 保存并厨打
        /// </summary>
        public static Func<JObject, string> DishSaveMakeOut { set; get; }

        /// <summary>
        /// P. 会员状态列表
        /// </summary>
        public static Func<JObject, JObject> Member { set; get; }

        /// <summary>
        /// Q. 是否使用手机点餐
        /// </summary>
        public static Func<bool> Is_DoMobilePos { set; get; }
        /// <summary>
        /// Z. 是否演示版
        /// </summary>
        public static Func<bool> IsDemo { set; get; }
        /// <summary>
        /// 是否在线
        /// </summary>
        public static Func<bool> IsOnLine { set; get; }

        /// <summary>
        /// The host till assigns each of these static callbacks; each stays null until set, so
        /// calling one that was never set throws NullReferenceException.
        /// </summary>
        public static Func<JObject, Object> GetReportData { set; get; }

        /// <summary>
        /// S. 换菜
        /// </summary>
        public static Func<JObject, string> ChangeDish { set; get; }

        /// <summary>
        /// T. 并台
        /// </summary>
        public static Func<JObject, string> MergeTable { set; get; }

        /// <summary>
        /// U. 获取分店号
        /// </summary>
        public static Func<string> GetBranchNo { set; get; }
        /// <summary>
        /// U. 获取菜品礼券
        /// </summary>
        public static Func<string, string> GetDishTicketByMemberNo { set; get; }
        /// <summary>
        /// U. 使用菜品礼券
        /// </summary>
        public static Func<string, string> UseDishTicket { set; get; }
        /// <summary>
        /// U. 使用代金券
        /// </summary>
        public static Func<string, string> GetTicket { set; get; }
        /// <summary>
        /// The letter groups in the summaries above do not match the list in the class remarks, so
        /// go by the delegate name and signature rather than the letter.
        /// </summary>
        public static Func<string, string, string> GetMemberPoint { set; get; }
    }
}
