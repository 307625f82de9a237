using System.Collections.Generic;
using System.Data;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Interface;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalviNo.Dinner.MobileShop.ClientMiddleware.Business
{
    /// <summary>
    /// 门店订单操作：门店库存储过程（会员信息为 026 的存储过程）；团购券查询/核验、短信验证码与设备授权走云端
    /// </summary>
    public class OrderServices : ServiceBase, IOrderServices
    {
        public APIResult GetOrder(string uuid, string billno, string tableno, string kind, string memberInfo, bool isdiscount)
        {
            return Query(new { uuid, billno, tableno, kind, memberInfo, isdiscount });
        }

        /// <summary>
        /// 026 GetMember 的存储过程 pr_wct_get_memberinfo（sxid 传入 openid，openid 空传入 sxid）；
        /// 调用方把 Data 当一个会员的 json 读，无会员时 Data 为空
        /// </summary>
        public APIResult GetMemberInfo(string sxid, string phoneno, string memberno, string operId)
        {
            // The sxid argument goes into the procedure's openid slot, and the procedure's own
            // sxid is sent empty, as the 026 caller does.
            var result = Proc("pr_wct_get_memberinfo", new { openid = sxid, mobile = phoneno, memberno, sxid = "" });
            if (result.State)
            {
                // A DataTable serializes to an array of row objects. Only the first row is kept,
                // as one compact json object, while DataCount still holds the full row count.
                result.Data = result.DataCount == 0 ? null : JArray.FromObject(result.Data)[0].ToString(Formatting.None);
            }
            return result;
        }

        /// <summary>
        /// Scalar: Data is the first cell as a string. No row or a NULL first cell gives State
        /// false with no Msg, so the caller supplies the failure text.
        /// </summary>
        public APIResult GetBillNo(string tableno, string flag, string billno)
        {
            return Scalar(new { tableno, flag, billno });
        }

        public APIResult ShareGetBillNo(string tableno, string wayno, string flag, string billno)
        {
            return Scalar(new { tableno, wayno, flag, billno });
        }

        public APIResult GetOrderIntId(string billno, string tableno)
        {
            return Scalar(new { billno, tableno });
        }

        public APIResult RequestOfflineDataV2(string uuid, string orderJson, string memosJson, string memberJson, string payno, string operId, string tableno)
        {
            return Query(new { uuid, orderJson, memosJson, memberJson, payno, operId, tableno });
        }

        public APIResult GetPayNo(string flag)
        {
            return Scalar(new { flag });
        }

        public APIResult Confirm(string uuid, string orderJson, string memosJson, int personnum, string empno, string uid, string operId, string isMultiTableOper)
        {
            return Query(new { uuid, orderJson, memosJson, personnum, empno, uid, operId, isMultiTableOper });
        }

        public APIResult MemberPay(string sxid, string phoneno, string afterpay, decimal amount, string ticketno, decimal ticketamt, decimal num_buyprice, decimal sk, string intducid, decimal intducamt, string intductype, decimal intducnum, string memberno, string operId, decimal miandanAmount, string voucherTicketNo, decimal voucherTicketAmount, PayData data, string miandanReason, string isPrePay)
        {
            return Query(new { sxid, phoneno, afterpay, amount, ticketno, ticketamt, num_buyprice, sk, intducid, intducamt, intductype, intducnum, memberno, operId, miandanAmount, voucherTicketNo, voucherTicketAmount, data, miandanReason, isPrePay });
        }

        public APIResult CachePayOrder(string sxid, string phoneno, string afterpay, string ticketno, decimal ticketamt, decimal num_buyprice, decimal sk, string intducid, decimal intducamt, string intductype, decimal intducnum, string operId, PayData data)
        {
            return Query(new { sxid, phoneno, afterpay, ticketno, ticketamt, num_buyprice, sk, intducid, intducamt, intductype, intducnum, operId, data });
        }

        public APIResult PayCallback(string sxid, string phoneno, string payCode, decimal total_cost, decimal mlje, string pay_way, string afterpay, string operId, decimal miandanAmount, string voucherTicketNo, decimal voucherTicketAmount, string otherPayInfo, PayData data, string miandanReason, string isPrePay)
        {
            return Query(new { sxid, phoneno, payCode, total_cost, mlje, pay_way, afterpay, operId, miandanAmount, voucherTicketNo, voucherTicketAmount, otherPayInfo, data, miandanReason, isPrePay });
        }

        public APIResult ReturnDish(string uuid, string operId, string tableNo, string dishIntId, string dishNo, int qty, decimal returnQty, string reason)
        {
            return Query(new { uuid, operId, tableNo, dishIntId, dishNo, qty, returnQty, reason });
        }

        public APIResult ShareReturnOrderDish(string uuid, string operId, string tableNo, string billNo, string wayNo, string dishIntId, string dishNo, int qty, decimal returnQty, string reason)
        {
            return Query(new { uuid, operId, tableNo, billNo, wayNo, dishIntId, dishNo, qty, returnQty, reason });
        }

        public APIResult PresentDish(string uuid, string tableNo, string dishIntId, string dishNo, string presentFlag, string memo, string operId)
        {
            return Query(new { uuid, tableNo, dishIntId, dishNo, presentFlag, memo, operId });
        }

        public APIResult SharePresentDish(string uuid, string tableNo, string billNo, string wayNo, string dishIntId, string dishNo, string presentFlag, string memo, string operId)
        {
            return Query(new { uuid, tableNo, billNo, wayNo, dishIntId, dishNo, presentFlag, memo, operId });
        }

        public APIResult DishMakeOut(string uuid, string tableNo, string dishNo, string dishIntId, string operId)
        {
            return Query(new { uuid, tableNo, dishNo, dishIntId, operId });
        }

        public APIResult ShareDishMakeOut(string uuid, string tableNo, string wayNo, string billNo, string dishNo, string dishIntId, string operId)
        {
            return Query(new { uuid, tableNo, wayNo, billNo, dishNo, dishIntId, operId });
        }

        public APIResult ChangeDish(string uuid, string originalTableNo, string newTableNo, string dishIntId, string dishNo, string num, string operId)
        {
            return Query(new { uuid, originalTableNo, newTableNo, dishIntId, dishNo, num, operId });
        }

        public APIResult ShareChangeDish(string uuid, string originalTableNo, string originalWayNo, string originalBillNo, string newTableNo, string newWayNo, string newBillNo, string dishIntId, string dishNo, string num, string operId)
        {
            return Query(new { uuid, originalTableNo, originalWayNo, originalBillNo, newTableNo, newWayNo, newBillNo, dishIntId, dishNo, num, operId });
        }

        public APIResult BatchChangeDish(BatchChangeDishModel model)
        {
            return Query(new { model });
        }

        public APIResult GetSaleInformation(string billno, string tableno, string cardno)
        {
            return Query(new { billno, tableno, cardno });
        }

        public APIResult GetSaleInformation_UseTicket(RequestBase<QueryPayInfoModel> param)
        {
            return Query(new { param });
        }

        public APIResult PreCheckOutPrint(string billno, string tableno, string operId)
        {
            return Query(new { billno, tableno, operId });
        }

        public APIResult RePrintCheckoutOrder(string payno)
        {
            return Query(new { payno });
        }

        public APIResult RePrintZD(string billno, string tableno, string operId)
        {
            return Query(new { billno, tableno, operId });
        }

        public APIResult RefundOrder(string payno, string refundType)
        {
            return Query(new { payno, refundType });
        }

        public APIResult PartRefundOrder(List<PartRefundDishModel> dishList)
        {
            // The list reaches @dishList as a json array. An empty list is sent as "[]" and a null
            // list as DBNull.
            return Query(new { dishList });
        }

        public APIResult CheckoutClearTable(string tableno)
        {
            return Query(new { tableno });
        }

        public APIResult FixDishDiscount(string uuid, string operType, decimal operValue, string isSave, string tableNo, string dishIntId, string dishNoAndSpec, string reason, string operId)
        {
            return Query(new { uuid, operType, operValue, isSave, tableNo, dishIntId, dishNoAndSpec, reason, operId });
        }

        public APIResult ShareFixDishDiscount(string uuid, string operType, decimal operValue, string isSave, string tableNo, string wayNo, string billNo, string dishIntId, string dishNoAndSpec, string reason, string operId)
        {
            return Query(new { uuid, operType, operValue, isSave, tableNo, wayNo, billNo, dishIntId, dishNoAndSpec, reason, operId });
        }

        public APIResult GetJalvinoPayHistoryOrder(string uuid)
        {
            return Query(new { uuid });
        }

        public APIResult GetUnionPayHistoryOrder(string uuid)
        {
            return Query(new { uuid });
        }

        public APIResult UploadOfflineOrders(List<ConvertOfflineOrderModel> orderList)
        {
            return Query(new { orderList });
        }

        /// <summary>
        /// Cloud call: posted as {"ticketBarcode": …} to api/MobileShop/QueryTcDishTicket. Renaming
        /// the method or the parameter changes the endpoint or the json field.
        /// </summary>
        public APIResult QueryTcDishTicket(string ticketBarcode)
        {
            return Cloud(new { ticketBarcode });
        }

        public APIResult TcDishTicketPay(List<TCTicketModel> dataList)
        {
            return Query(new { dataList });
        }

        public APIResult TiktokGroupTicketPay(string ticket_code, string table_no, string billno)
        {
            return Query(new { ticket_code, table_no, billno });
        }

        public APIResult TiktokGroupTicketPayForMultDishes(TiktokGroupMultParamModel paramModel)
        {
            return Query(new { paramModel });
        }

        public APIResult QueryTiktokVouchers(string ticket_code)
        {
            return Cloud(new { ticket_code });
        }

        /// <summary>
        /// The body is wrapped as {"paramModel": {…}}, not sent as the bare model.
        /// </summary>
        public APIResult TiktokVouchersVerify(TiktokVoucherParamModel paramModel)
        {
            return Cloud(new { paramModel });
        }

        public APIResult MeituanGroupTicketPayForMultDishes(MTGroupMultParamModel paramModel)
        {
            return Query(new { paramModel });
        }

        public APIResult QueryMeiTuanVoucherInfo(string coupon_code, string coupon_type)
        {
            return Cloud(new { coupon_code, coupon_type });
        }

        public APIResult MeituanGroupTicketPay(string ticket_code, string table_no, string billno, string dish_no, string dish_spec)
        {
            return Query(new { ticket_code, table_no, billno, dish_no, dish_spec });
        }

        /// <summary>
        /// The property names become the json field names posted to the cloud.
        /// </summary>
        public APIResult GetSmsVerificationCode(string member_no, string hand_tel, string oper_id)
        {
            return Cloud(new { member_no, hand_tel, oper_id });
        }

        public APIResult SaveFeedbackInfo(DiningFeedbackInfo paramModel)
        {
            return Query(new { paramModel });
        }

        public APIResult CheckDeviceAuthorizationInfo(string uuid)
        {
            return Cloud(new { uuid });
        }

        /// <summary>
        /// 平板扫码结账检查，Data 带 wct_shopid、branchno
        /// </summary>
        public APIResult GetPadQrCodePayCheck(string tableno)
        {
            // An empty result means the shop has no QR checkout, and it is reported as a failure
            // with its own message.
            var result = Query(new { tableno });
            if (result.State)
            {
                // The cast holds because Query always puts a DataTable in Data when State is true.
                var table = (DataTable)result.Data;
                if (table.Rows.Count == 0)
                {
                    return new APIResult { State = false, Msg = "门店未开通扫码结账" };
                }
                // Only the first row is read and both columns must exist. A NULL value becomes an
                // empty string.
                result.Data = new { wct_shopid = table.Rows[0]["wct_shopid"].ToString(), branchno = table.Rows[0]["branchno"].ToString() };
            }
            return result;
        }
    }
}
