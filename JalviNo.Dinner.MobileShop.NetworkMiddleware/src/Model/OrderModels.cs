/*
 * Data-transfer types for orders, dishes, payments, refunds, group-buy tickets, offline upload and
 * base-data upload. They hold properties only, with no behavior. If one of these objects goes
 * through ServiceBase.Run, its property names become parameter names. Strings and value types are
 * then bound directly, a nullable decimal with no value becomes SQL NULL, and nested objects or
 * lists become JSON text.
 */
using System;
using System.Collections.Generic;

namespace JalviNo.Dinner.MobileShop.NetworkMiddleware.Model
{
    /// <summary>
    /// 点单记录（在代理中间件的点单记录上增加门店点菜字段）
    /// </summary>
    public class ScanCodeOrderMasterModel : JalviNo.ProxyMiddleWare.Model.ScanCodeOrderMasterModel
    {
        /// <summary>
        /// new hides the base class's Details, so code holding this type sees details with the
        /// extra store fields, while code holding the base type still sees the base property.
        /// </summary>
        public new List<ScanCodeOrderDetailModel> Details { get; set; }
        public string wayno { get; set; }
        public string UID { get; set; }
        public string original { get; set; }
        public string empno { get; set; }
        public string operId { get; set; }
        /// <summary>
        /// Flags here are strings, not bools, as with Confirm's isMultiTableOper parameter.
        /// </summary>
        public string is_multi_table_oper { get; set; }
        public string is_need_repeat_check { get; set; }
        public string confirm_order_type { get; set; }
        /// <summary>
        /// lsc_suit_spec and lsc_suit_price, like original, is_need_repeat_check,
        /// confirm_order_type and wayno, reappear with the same names in cybr_u_tmp_orderdish.
        /// </summary>
        public string lsc_suit_spec { get; set; }
        public decimal? lsc_suit_price { get; set; }
    }

    /// <summary>
    /// 点单菜品
    /// </summary>
    public class ScanCodeOrderDetailModel : JalviNo.ProxyMiddleWare.Model.ScanCodeOrderDetailModel
    {
        /// <summary>
        /// Every property of this class reappears with the same name in cybr_u_tmp_orderdish except
        /// int_discount.
        /// </summary>
        public string dy_tgq_no { get; set; }
        public string mt_tgq_no { get; set; }
        public string ordishno { get; set; }
        public string ordishspec { get; set; }
        public string hangUp { get; set; }
        public string isweighing { get; set; }
        public string weigh { get; set; }
        public string memo { get; set; }
        public decimal? memo_price_add { get; set; }
        public string dish_sd_memo { get; set; }
        public decimal? dish_sd_memo_price { get; set; }
        public string seriesNo { get; set; }
        public string typeNo { get; set; }
        /// <summary>
        /// The matching field in cybr_u_tmp_orderdish is named discount.
        /// </summary>
        public decimal? int_discount { get; set; }
        public string ch_consult { get; set; }
        public string reason { get; set; }
        public string printProjectId { get; set; }
        public string isProduced { get; set; }
        public string fixedYH { get; set; }
        public string eat_way_flag { get; set; }
        public string eat_way_main_dishno { get; set; }
        public string presentFlag { get; set; }
    }

    /// <summary>
    /// 线下点菜临时表
    /// </summary>
    public class cybr_u_tmp_orderdish
    {
        /// <summary>
        /// Each row flattens one dish: the per-dish fields of ScanCodeOrderDetailModel, several
        /// order-level fields of ScanCodeOrderMasterModel, and the keys billno, tableno and wayno.
        /// </summary>
        public int id { get; set; }
        public string billno { get; set; }
        public string tableno { get; set; }
        public string wayno { get; set; }
        public string dishno { get; set; }
        public string dishname { get; set; }
        public string spec { get; set; }
        public string ordishno { get; set; }
        public string ordishspec { get; set; }
        /// <summary>
        /// num, price, price_org, amt_change and amt_add are non-nullable, so they read 0 when
        /// absent rather than null.
        /// </summary>
        public decimal num { get; set; }
        public decimal price { get; set; }
        public decimal price_org { get; set; }
        public decimal amt_change { get; set; }
        public decimal amt_add { get; set; }
        public string change_dish { get; set; }
        public string suitflag { get; set; }
        public string suitno { get; set; }
        public string special { get; set; }
        public string dishflag { get; set; }
        /// <summary>
        /// operdate is non-nullable and is bound directly as a value type if passed through Run.
        /// </summary>
        public DateTime operdate { get; set; }
        public string hangUp { get; set; }
        public string isweighing { get; set; }
        public string weigh { get; set; }
        public string memo { get; set; }
        public decimal? memo_price_add { get; set; }
        public string dish_sd_memo { get; set; }
        public decimal? dish_sd_memo_price { get; set; }
        public string seriesNo { get; set; }
        public string typeNo { get; set; }
        /// <summary>
        /// This holds the value that the detail model calls int_discount.
        /// </summary>
        public decimal? discount { get; set; }
        public string ch_consult { get; set; }
        public string reason { get; set; }
        public string printProjectId { get; set; }
        public string isProduced { get; set; }
        public string fixedYH { get; set; }
        public string eat_way_flag { get; set; }
        public string eat_way_main_dishno { get; set; }
        public string presentFlag { get; set; }
        public string vch_print_memo { get; set; }
        public string dy_tgq_no { get; set; }
        public string mt_tgq_no { get; set; }
        public string is_need_repeat_check { get; set; }
        public string original { get; set; }
        public string confirm_order_type { get; set; }
        public string lsc_suit_spec { get; set; }
        public decimal? lsc_suit_price { get; set; }
    }

    /// <summary>
    /// 线下点菜做法/备注
    /// </summary>
    public class cybr_u_orderdish_memo
    {
        /// <summary>
        /// Memo rows carry billno and tableno like the dish rows, and ConvertOfflineOrderModel
        /// sends both lists together.
        /// </summary>
        public int id { get; set; }
        public string billno { get; set; }
        public string tableno { get; set; }
        public string type { get; set; }
        public decimal num { get; set; }
        public int int_pm_id { get; set; }
        public string hand { get; set; }
        public string weigh { get; set; }
        public string no { get; set; }
        public string print_memo { get; set; }
        public decimal price { get; set; }
        public string qtyflag { get; set; }
    }

    /// <summary>
    /// 菜品做法
    /// </summary>
    public class DishBehavior
    {
        public string QtyFlag { get; set; }
        public string BehaviorNo { get; set; }
        public string BehaviorName { get; set; }
        /// <summary>
        /// AddPrice is nullable while Count is a plain int that defaults to 0.
        /// </summary>
        public decimal? AddPrice { get; set; }
        public int Count { get; set; }
        public string ch_type { get; set; }
    }

    public class ReturnOrderDetailInfo
    {
        public string payno { get; set; }
        public string ticket_amt { get; set; }
        public decimal num_amt { get; set; }
    }

    public class MemberInfo
    {
        public string memberNo { get; set; }
        public string memberName { get; set; }
        public string phoneNo { get; set; }
        public string typeno { get; set; }
        /// <summary>
        /// amount is nullable, so a missing balance can be told apart from a zero balance.
        /// IsTempMember is a string flag.
        /// </summary>
        public decimal? amount { get; set; }
        public string IsTempMember { get; set; }
    }

    /// <summary>
    /// 结账请求
    /// </summary>
    public class PayInfo
    {
        public string sxid { get; set; }
        public string phoneno { get; set; }
        public string payCode { get; set; }
        public decimal total_cost { get; set; }
        public decimal mlje { get; set; }
        public string pay_way { get; set; }
        public string afterpay { get; set; }
        public string ticketno { get; set; }
        public decimal ticketamt { get; set; }
        public decimal num_buyprice { get; set; }
        public decimal sk { get; set; }
        public string intducid { get; set; }
        public decimal intducamt { get; set; }
        public string intductype { get; set; }
        public decimal intducnum { get; set; }
        public string operId { get; set; }
        public decimal miandanAmount { get; set; }
        public string miandanReason { get; set; }
        public string voucherTicketNo { get; set; }
        public decimal voucherTicketAmount { get; set; }
        public string otherPayInfo { get; set; }
        /// <summary>
        /// tno and tablewayno sit at the top level, while Data holds its own tablewayno as well.
        /// </summary>
        public string tno { get; set; }
        public string tablewayno { get; set; }
        public string isPrePay { get; set; }
        /// <summary>
        /// This nested object would be bound as JSON text if the whole PayInfo passed through
        /// ServiceBase.Run.
        /// </summary>
        public PayData Data { get; set; }
    }

    public class PayData
    {
        /// <summary>
        /// The same type is the data argument of MemberPay, CachePayOrder and PayCallback.
        /// </summary>
        public string tableno { get; set; }
        public string tablewayno { get; set; }
        public string payno { get; set; }
    }

    /// <summary>
    /// 会员余额支付请求
    /// </summary>
    public class MemberPayRequest
    {
        /// <summary>
        /// Unlike PayInfo, this type has amount and memberno and lacks payCode, total_cost, mlje,
        /// pay_way, otherPayInfo, tno and tablewayno.
        /// </summary>
        public string sxid { get; set; }
        public string phoneno { get; set; }
        public string afterpay { get; set; }
        public decimal amount { get; set; }
        public string ticketno { get; set; }
        public decimal ticketamt { get; set; }
        public decimal num_buyprice { get; set; }
        public decimal sk { get; set; }
        public string intducid { get; set; }
        public decimal intducamt { get; set; }
        public string intductype { get; set; }
        public decimal intducnum { get; set; }
        public string memberno { get; set; }
        public string operId { get; set; }
        public decimal miandanAmount { get; set; }
        public string miandanReason { get; set; }
        public string voucherTicketNo { get; set; }
        public decimal voucherTicketAmount { get; set; }
        public string isPrePay { get; set; }
        public PayData Data { get; set; }
    }

    /// <summary>
    /// 批量换菜
    /// </summary>
    public class BatchChangeDishModel
    {
        /// <summary>
        /// One pair of tables applies to every item in dishes, whereas ChangeDish moves one dish
        /// per call.
        /// </summary>
        public string uuid { get; set; }
        public string originalTableNo { get; set; }
        public string newTableNo { get; set; }
        public string operId { get; set; }
        public List<ChangeDishItem> dishes { get; set; }
    }

    public class ChangeDishItem
    {
        public string dishIntId { get; set; }
        public string dishNo { get; set; }
        /// <summary>
        /// num stays a string, matching ChangeDish's num parameter.
        /// </summary>
        public string num { get; set; }
    }

    /// <summary>
    /// 用券查询消费信息
    /// </summary>
    public class QueryPayInfoModel
    {
        public string billno { get; set; }
        public string tableno { get; set; }
        public string cardno { get; set; }
        public string ticketno { get; set; }
    }

    public class PartRefundDishModel
    {
        /// <summary>
        /// Each item carries its own payno, so one list can name dishes from different payments.
        /// </summary>
        public string payno { get; set; }
        public string dishIntId { get; set; }
        public string dishNo { get; set; }
        public decimal num { get; set; }
    }

    /// <summary>
    /// 离线订单
    /// </summary>
    public class OfflineOrderModel
    {
        /// <summary>
        /// This shares its four header fields with ConvertOfflineOrderModel but keeps the order
        /// nested in order_info, and UploadOfflineOrders takes only the converted form.
        /// </summary>
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string pay_time { get; set; }
        public string pay_info { get; set; }
        public RequestBase<ScanCodeOrderMasterModel> order_info { get; set; }
    }

    public class ConvertOfflineOrderModel
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string pay_time { get; set; }
        public string pay_info { get; set; }
        /// <summary>
        /// dish_list and dishmemo_list replace the nested order_info with flat rows of the two
        /// offline tables.
        /// </summary>
        public List<cybr_u_tmp_orderdish> dish_list { get; set; }
        public List<cybr_u_orderdish_memo> dishmemo_list { get; set; }
    }

    public class TCTicketModel
    {
        public string ticket_code { get; set; }
        public string table_no { get; set; }
        public string billno { get; set; }
    }

    public class TiktokGroupMultParamModel
    {
        /// <summary>
        /// dishes_json and dishes_memo_json are already JSON text, so Run would bind them as plain
        /// strings without serializing them again.
        /// </summary>
        public string ticket_code { get; set; }
        public string billno { get; set; }
        public string table_no { get; set; }
        public string dishes_json { get; set; }
        public string dishes_memo_json { get; set; }
    }

    public class MTGroupMultParamModel
    {
        /// <summary>
        /// This has the same shape as TiktokGroupMultParamModel except for coupon_code in place of
        /// ticket_code.
        /// </summary>
        public string coupon_code { get; set; }
        public string billno { get; set; }
        public string table_no { get; set; }
        public string dishes_json { get; set; }
        public string dishes_memo_json { get; set; }
    }

    public class TiktokVoucherParamModel
    {
        /// <summary>
        /// This holds the same three values that TiktokGroupTicketPay takes as separate parameters.
        /// </summary>
        public string ticket_code { get; set; }
        public string billno { get; set; }
        public string table_no { get; set; }
    }

    /// <summary>
    /// 就餐评价
    /// </summary>
    public class DiningFeedbackInfo
    {
        public string billno { get; set; }
        public string table_no { get; set; }
        /// <summary>
        /// score is a string, not a number.
        /// </summary>
        public string score { get; set; }
        public string content { get; set; }
    }

    /// <summary>
    /// 基础数据上传
    /// </summary>
    public class BaseDataParamModel
    {
        public string Code { get; set; }
        public string LockNo { get; set; }
        public string DateTimeTxt { get; set; }
        public string UploadingDataProcess { get; set; }
        /// <summary>
        /// Data is typed as object. Run would bind a string as it is and serialize anything else,
        /// the same rule ToStr applies.
        /// </summary>
        public object Data { get; set; }
    }

    public class BaseDataUploadCountModel
    {
        public string DataType { get; set; }
        /// <summary>
        /// There is one count per data type, listed in BaseDataUploadResultModel.DataTypeCntInfo.
        /// </summary>
        public int DataCount { get; set; }
    }

    public class BaseDataUploadResultModel
    {
        /// <summary>
        /// DateTimeTxt and LockNo have the same names as in BaseDataParamModel.
        /// </summary>
        public string DateTimeTxt { get; set; }
        public string LockNo { get; set; }
        public string ResultFlag { get; set; }
        public List<BaseDataUploadCountModel> DataTypeCntInfo { get; set; }
        public string BranchNo { get; set; }
        public string DeviceType { get; set; }
    }

    public class AnnouncementInfoModel
    {
        /// <summary>
        /// Title and Content are plain strings.
        /// </summary>
        public string Title { get; set; }
        public string Content { get; set; }
    }
}
