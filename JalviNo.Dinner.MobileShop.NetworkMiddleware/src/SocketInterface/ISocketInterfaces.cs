/*
 * Declares the device-facing service contracts. IConfig covers registering and logging in a
 * device, full and incremental data downloads, shop upload notices, announcements and the
 * order-notice server address. ISocketOrder covers reading and confirming orders, returning,
 * presenting and moving dishes, discounts, payment, refunds, receipt printing, clearing a table
 * and redeeming group tickets and vouchers. Both extend ISocketServiceBase, and every method
 * returns APIResult, so outcome and payload come back in one type whatever the operation; these
 * declarations fix only names, parameter order and defaults.
 */
using System.Collections.Generic;
using JALVINO.BCP;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;

namespace JalviNo.Dinner.MobileShop.NetworkMiddleware.SocketInterface
{
    /// <summary>
    /// 设备配置（HTTP 与 Socket 共用）
    /// </summary>
    public interface IConfig : ISocketServiceBase
    {
        APIResult GetAppEposConfig();
        /// <summary>
        /// deviceType defaults to null, so a call through this interface with only uuid and name
        /// passes null for it.
        /// </summary>
        APIResult Regist(string uuid, string name, string deviceType = null);
        APIResult Login(string uuid, string id, string pwd, string appversion);
        APIResult CheckDownloadList(string uuid, string clientCacheVersion);
        /// <summary>
        /// pageCnt is 0 when omitted; IncrementDownloadData takes a time_stamp in place of a page
        /// count.
        /// </summary>
        APIResult DownloadData(string uuid, string dataType, int pageCnt = 0);
        APIResult NotifyShopUploadData(string uuid, string deviceType, string requestMode);
        APIResult GetAnnouncementInfoByCondition(string deviceType, string productId, string productVersion);
        APIResult IncrementDownloadData(string uuid, string dataType, string time_stamp);
        APIResult QueryOrderNoticeServerAddress(string uuid, string operId);
    }

    /// <summary>
    /// 订单操作（HTTP 与 Socket 共用）
    /// </summary>
    public interface ISocketOrder : ISocketServiceBase
    {
        APIResult GetClientData(string strParam);
        APIResult GetOrder(string evmetor_uuid, string billno, string evmetor_tno, string kind, string sxid, string phoneno, bool isdiscount);
        /// <summary>
        /// These three take the scan-to-order envelope, so the order master travels in Data
        /// together with sxid, phoneno, evmetor_tno, evmetor_uuid and reserveId.
        /// </summary>
        APIResult RequestOfflineData(RequestBase<ScanCodeOrderMasterModel> param);
        APIResult Confirm(RequestBase<ScanCodeOrderMasterModel> param);
        APIResult ConfirmPreOrdering(RequestBase<ScanCodeOrderMasterModel> param);
        APIResult MemberPay(MemberPayRequest request);
        APIResult CachePayOrder(PayInfo request);
        APIResult PayOrder(PayInfo payRequest);
        /// <summary>
        /// orderQty and returnQty are decimals, so fractional quantities can be passed, while the
        /// table, dish and operator keys are text.
        /// </summary>
        APIResult ReturnOrderDish(string uuid, string operId, string tableNo, string dishIntId, string dishNo, decimal orderQty, decimal returnQty, string reason);
        /// <summary>
        /// Each Share* method takes its plain counterpart's parameters plus billNo and wayNo, so
        /// the dish is located by bill and way as well as table. ShareDishMakeOut and
        /// ShareFixDishDiscount put wayNo before billNo while the others put billNo first, so
        /// positional arguments must follow each signature. ShareChangeDish needs both pairs, one
        /// for the original table and one for the new table.
        /// </summary>
        APIResult ShareReturnOrderDish(string uuid, string operId, string tableNo, string billNo, string wayNo, string dishIntId, string dishNo, decimal orderQty, decimal returnQty, string reason);
        APIResult PresentDish(string uuid, string tableNo, string dishIntId, string dishNo, string presentFlag, string memo, string operId);
        APIResult SharePresentDish(string uuid, string tableNo, string billNo, string wayNo, string dishIntId, string dishNo, string presentFlag, string memo, string operId);
        APIResult DishMakeOut(string uuid, string tableNo, string dishNo, string dishIntId, string operId);
        APIResult ShareDishMakeOut(string uuid, string tableNo, string wayNo, string billNo, string dishNo, string dishIntId, string operId);
        /// <summary>
        /// num is passed as text here, unlike the decimal quantities of the return calls;
        /// BatchChangeDish takes a whole set of moves in one model.
        /// </summary>
        APIResult ChangeDish(string uuid, string originalTableNo, string newTableNo, string dishIntId, string dishNo, string num, string operId);
        APIResult ShareChangeDish(string uuid, string originalTableNo, string originalWayNo, string originalBillNo,
            string newTableNo, string newWayNo, string newBillNo, string dishIntId, string dishNo, string num, string operId);
        APIResult BatchChangeDish(BatchChangeDishModel model);
        APIResult GetSaleInformation(string billno, string tableno, string cardno);
        APIResult GetSaleInformation_UseTicket(RequestBase<QueryPayInfoModel> param);
        /// <summary>
        /// Pre-checkout printing and bill reprints are keyed by bill and table, while checkout
        /// reprints and full refunds are keyed by payment number alone.
        /// </summary>
        APIResult PreCheckOutPrint(string billno, string tableno, string operId);
        APIResult RePrintCheckoutOrder(string payno);
        APIResult RePrintZD(string billno, string tableno, string operId);
        APIResult RefundOrder(string payno, string refundType);
        /// <summary>
        /// Partial refunds take only a list of dish models, with no payment number parameter.
        /// </summary>
        APIResult PartRefundOrder(List<PartRefundDishModel> dishList);
        APIResult CheckoutClearTable(string tableno);
        APIResult GetPayQrCode(string tableno, string tablename);
        /// <summary>
        /// operValue is the only decimal here; the dish is named both by dishIntId and by a
        /// combined DishNoAndSpec value.
        /// </summary>
        APIResult FixDishDiscount(string uuid, string operType, decimal operValue, string isSave, string tableNo, string dishIntId, string DishNoAndSpec, string reason, string operId);
        APIResult ShareFixDishDiscount(string uuid, string operType, decimal operValue, string isSave, string tableNo,
            string wayNo, string billNo, string dishIntId, string DishNoAndSpec, string reason, string operId);
        APIResult GetJalvinoPayHistoryOrder(string uuid);
        APIResult GetUnionPayHistoryOrder(string uuid);
        APIResult UploadOfflineOrders(List<OfflineOrderModel> orderList);
        APIResult QueryTcDishTicket(string ticketBarcode);
        APIResult TcDishTicketPay(List<TCTicketModel> dataList);
        /// <summary>
        /// Each ticket platform has a single-dish call taking the ticket code with table and bill
        /// numbers, and a multi-dish call taking one parameter model; the Meituan single call also
        /// takes dish number and spec.
        /// </summary>
        APIResult TiktokGroupTicketPay(string ticket_code, string table_no, string billno);
        APIResult TiktokGroupTicketPayForMultDishes(TiktokGroupMultParamModel paramModel);
        APIResult QueryTiktokVouchers(string ticket_code);
        APIResult TiktokVouchersVerify(TiktokVoucherParamModel paramModel);
        APIResult MeituanGroupTicketPayForMultDishes(MTGroupMultParamModel paramModel);
        APIResult QueryMeiTuanVoucherInfo(string coupon_code, string coupon_type);
        APIResult MeituanGroupTicketPay(string ticket_code, string table_no, string billno, string dish_no, string dish_spec);
        APIResult GetSmsVerificationCode(string member_no, string hand_tel, string oper_id);
        APIResult SaveFeedbackInfo(DiningFeedbackInfo paramModel);
        APIResult CheckDeviceAuthorizationInfo(string uuid);
    }
}
