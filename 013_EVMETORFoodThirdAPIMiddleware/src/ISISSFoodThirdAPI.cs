using EVMETOR.Food.ThirdAPI.Middleware.Model;
using EVMETOR.Food.ThirdAPI.Middleware.Model.Business;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// POS开放API
    /// </summary>
    public interface ISISSFoodThirdAPI
    {
        /// <summary>
        /// 通讯检测
        /// </summary>
        ThAPIResult CheckConn(string branchno, TestSocketData data);

        /// <summary>
        /// 门店服务通知（兼容旧版）
        /// </summary>
        ThAPIResult NotifyBranch(string branchno, NotifyModel notify);

        /// <summary>
        /// 当前销售方式
        /// </summary>
        ThAPIResult GetSaleMode(string branchno);

        /// <summary>
        /// 获取单道菜的沽清信息
        /// </summary>
        ThAPIResult GetDishWarnInfo(string branchno, string dish_no, string dish_spec);

        /// <summary>
        /// 餐台信息
        /// </summary>
        ThAPIResult GetTableInfo(string branchno, string tableno);

        /// <summary>
        /// 餐台信息及订单简要信息
        /// </summary>
        ThAPIResult GetTableOrderInfo(string branchno, string tableno, string member_no, string type);

        /// <summary>
        /// 订单确认
        /// </summary>
        ThAPIResult OrderConfirm(string branchno, ThirdConfirmOrderParamModel order);

        /// <summary>
        /// 餐饮结账
        /// </summary>
        ThAPIResult DoCheckout(string branchno, ThirdPayInfoModel pay_model);

        /// <summary>
        /// 获取订单状态
        /// </summary>
        ThAPIResult GetOrderState(string branchno, string billno);
    }



}
