/*
 * Declares the store order operations as one APIResult-returning method per action. They cover
 * reading orders and bill numbers, confirming, paying, returning, presenting, making out, moving
 * and discounting dishes, printing, refunds, offline upload, group-buy tickets, SMS codes,
 * feedback and device authorization. Each Share method takes the same inputs as its base method
 * plus a way number and a bill number. Orders, memos and members travel either as JSON strings
 * such as orderJson and memosJson or as the Model types.
 */
using System.Collections.Generic;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;

namespace JalviNo.Dinner.MobileShop.NetworkMiddleware.Interface
{
    /// <summary>
    /// 门店订单操作
    /// </summary>
    public interface IOrderServices
    {
        APIResult GetOrder(string uuid, string billno, string tableno, string kind, string memberInfo, bool isdiscount);
        APIResult GetMemberInfo(string sxid, string phoneno, string memberno, string operId);
        APIResult GetBillNo(string tableno, string flag, string billno);
        /// <summary>
        /// This is GetBillNo's parameter list with wayno added.
        /// </summary>
        APIResult ShareGetBillNo(string tableno, string wayno, string flag, string billno);
        APIResult GetOrderIntId(string billno, string tableno);
        /// <summary>
        /// Order, memos and member arrive as three separate JSON strings, with payno and tableno
        /// alongside.
        /// </summary>
        APIResult RequestOfflineDataV2(string uuid, string orderJson, string memosJson, string memberJson, string payno, string operId, string tableno);
        APIResult GetPayNo(string flag);
        APIResult Confirm(string uuid, string orderJson, string memosJson, int personnum, string empno, string uid, string operId, string isMultiTableOper);
        /// <summary>
        /// Each parameter has a same-named field in MemberPayRequest and each field a parameter,
        /// but the order differs, so values must be mapped by name, not by position.
        /// </summary>
        APIResult MemberPay(string sxid, string phoneno, string afterpay, decimal amount, string ticketno, decimal ticketamt, decimal num_buyprice,
            decimal sk, string intducid, decimal intducamt, string intductype, decimal intducnum, string memberno, string operId,
            decimal miandanAmount, string voucherTicketNo, decimal voucherTicketAmount, PayData data, string miandanReason, string isPrePay);
        /// <summary>
        /// Takes a subset of MemberPay's inputs: no amount, memberno, miandan, voucher or isPrePay
        /// values.
        /// </summary>
        APIResult CachePayOrder(string sxid, string phoneno, string afterpay, string ticketno, decimal ticketamt, decimal num_buyprice,
            decimal sk, string intducid, decimal intducamt, string intductype, decimal intducnum, string operId, PayData data);
        /// <summary>
        /// Every parameter matches a field of PayInfo. PayInfo also carries ticket, discount, tno
        /// and tablewayno fields that this method does not take.
        /// </summary>
        APIResult PayCallback(string sxid, string phoneno, string payCode, decimal total_cost, decimal mlje, string pay_way, string afterpay,
            string operId, decimal miandanAmount, string voucherTicketNo, decimal voucherTicketAmount, string otherPayInfo, PayData data,
            string miandanReason, string isPrePay);
        /// <summary>
        /// qty is an int while returnQty is a decimal, so a partial quantity can only be expressed
        /// through returnQty.
        /// </summary>
        APIResult ReturnDish(string uuid, string operId, string tableNo, string dishIntId, string dishNo, int qty, decimal returnQty, string reason);
        APIResult ShareReturnOrderDish(string uuid, string operId, string tableNo, string billNo, string wayNo, string dishIntId, string dishNo, int qty, decimal returnQty, string reason);
        APIResult PresentDish(string uuid, string tableNo, string dishIntId, string dishNo, string presentFlag, string memo, string operId);
        APIResult SharePresentDish(string uuid, string tableNo, string billNo, string wayNo, string dishIntId, string dishNo, string presentFlag, string memo, string operId);
        APIResult DishMakeOut(string uuid, string tableNo, string dishNo, string dishIntId, string operId);
        APIResult ShareDishMakeOut(string uuid, string tableNo, string wayNo, string billNo, string dishNo, string dishIntId, string operId);
        /// <summary>
        /// num is a string here, as in ChangeDishItem. BatchChangeDish carries several such items
        /// for one pair of tables.
        /// </summary>
        APIResult ChangeDish(string uuid, string originalTableNo, string newTableNo, string dishIntId, string dishNo, string num, string operId);
        APIResult ShareChangeDish(string uuid, string originalTableNo, string originalWayNo, string originalBillNo, string newTableNo,
            string newWayNo, string newBillNo, string dishIntId, string dishNo, string num, string operId);
        APIResult BatchChangeDish(BatchChangeDishModel model);
        APIResult GetSaleInformation(string billno, string tableno, string cardno);
        /// <summary>
        /// QueryPayInfoModel holds GetSaleInformation's billno, tableno and cardno plus a ticketno.
        /// </summary>
        APIResult GetSaleInformation_UseTicket(RequestBase<QueryPayInfoModel> param);
        APIResult PreCheckOutPrint(string billno, string tableno, string operId);
        APIResult RePrintCheckoutOrder(string payno);
        APIResult RePrintZD(string billno, string tableno, string operId);
        APIResult RefundOrder(string payno, string refundType);
        /// <summary>
        /// Each item names its own payno, so nothing in the signature limits one call to a single
        /// payment.
        /// </summary>
        APIResult PartRefundOrder(List<PartRefundDishModel> dishList);
        APIResult CheckoutClearTable(string tableno);
        APIResult GetPadQrCodePayCheck(string tableno);
        /// <summary>
        /// operValue is a decimal while isSave is a string flag.
        /// </summary>
        APIResult FixDishDiscount(string uuid, string operType, decimal operValue, string isSave, string tableNo, string dishIntId, string dishNoAndSpec, string reason, string operId);
        APIResult ShareFixDishDiscount(string uuid, string operType, decimal operValue, string isSave, string tableNo, string wayNo, string billNo,
            string dishIntId, string dishNoAndSpec, string reason, string operId);
        APIResult GetJalvinoPayHistoryOrder(string uuid);
        APIResult GetUnionPayHistoryOrder(string uuid);
        /// <summary>
        /// Takes the flattened ConvertOfflineOrderModel, not OfflineOrderModel with its nested
        /// order.
        /// </summary>
        APIResult UploadOfflineOrders(List<ConvertOfflineOrderModel> orderList);
        APIResult QueryTcDishTicket(string ticketBarcode);
        /// <summary>
        /// Each TCTicketModel carries the same three values that TiktokGroupTicketPay takes as
        /// separate parameters.
        /// </summary>
        APIResult TcDishTicketPay(List<TCTicketModel> dataList);
        APIResult TiktokGroupTicketPay(string ticket_code, string table_no, string billno);
        /// <summary>
        /// The dishes and their memos arrive as JSON strings inside the model.
        /// </summary>
        APIResult TiktokGroupTicketPayForMultDishes(TiktokGroupMultParamModel paramModel);
        APIResult QueryTiktokVouchers(string ticket_code);
        APIResult TiktokVouchersVerify(TiktokVoucherParamModel paramModel);
        APIResult MeituanGroupTicketPayForMultDishes(MTGroupMultParamModel paramModel);
        APIResult QueryMeiTuanVoucherInfo(string coupon_code, string coupon_type);
        /// <summary>
        /// Takes the same inputs as TiktokGroupTicketPay plus a dish number and a spec.
        /// </summary>
        APIResult MeituanGroupTicketPay(string ticket_code, string table_no, string billno, string dish_no, string dish_spec);
        APIResult GetSmsVerificationCode(string member_no, string hand_tel, string oper_id);
        APIResult SaveFeedbackInfo(DiningFeedbackInfo paramModel);
        APIResult CheckDeviceAuthorizationInfo(string uuid);
    }
}
