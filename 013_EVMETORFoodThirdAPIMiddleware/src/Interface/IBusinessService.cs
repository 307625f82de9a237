/*
 * Declares business queries: two take a RequestBusinessParamModel filter and return bill or
 * refunded-order lists wrapped in ThAPIResult.
 */
using EVMETOR.Food.ThirdAPI.Middleware.Model;
using EVMETOR.Food.ThirdAPI.Middleware.Model.Business;
using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Interface
{
    public interface IBusinessService
    {
        /// <summary>
        /// Returns a plain string, not a ThAPIResult like the other two members.
        /// </summary>
        string GetSystemValByVarId(string varID);

        /// <summary>
        /// 获取门店账单
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>门店账单</returns>
        ThAPIResult<IEnumerable<ThirdOrderMasterModel>> GetMasterInfo(RequestBusinessParamModel param);

        /// <summary>
        /// 获取退单信息
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>退单信息</returns>
        ThAPIResult<IEnumerable<ThirdRefundedOrderModel>> GetRefundedOrderInfo(RequestBusinessParamModel param);
    }
}
