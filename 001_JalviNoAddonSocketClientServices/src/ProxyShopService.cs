/*
 * Shop, company and item lookups against the head-office database, together with the ProxyResult
 * helper the services use to wrap their queries. Each APIResult method creates a repository, runs
 * one query through ProxyResult.Run and returns the result. Shop and branch ids that are null or
 * empty are rejected with ProxyResult.Error before any query. GetEvmetorPayId differs: it returns
 * the plain list and logs failures itself.
 */
using JalviNo.Kernel;
using JalviNo.ProxyMiddleWare.Interfaces;
using JalviNo.ProxyMiddleWare.Model;
using PetaPoco.Infrastructure.Core.Repositories;
using System;
using System.Collections.Generic;

namespace JalviNo.AddonSocketClient.Services
{
    /// <summary>
    /// 门店信息：读取总部库的门店、公司数据
    /// </summary>
    public class ProxyShopService : IProxyShopService
    {
        public APIResult GetBranchLog(string keyWord, int startIndex, int endIndex)
        {
            return ProxyResult.Run("门店列表", () => new BranchRepository().GetBranchLog(keyWord, startIndex, endIndex));
        }

        public APIResult GetBranchInfo(string branchId)
        {
            if (string.IsNullOrEmpty(branchId)) return ProxyResult.Error(EnumCode.传入参数不能为空);
            return ProxyResult.Run("门店信息", () => new BranchInfoRepository().GetBranchInfo(branchId));
        }

        public List<string> GetEvmetorPayId()
        {
            try
            {
                return new BranchRepository().GetEvmetorPayId();
            }
            catch (Exception e)
            {
                Logger.Error(e, "门店支付编号");
                // Because this method returns a plain list instead of an APIResult, null is how a
                // failed query reaches the caller.
                return null;
            }
        }

        public APIResult GetCompanyTel()
        {
            return ProxyResult.Run("公司电话", () => new CompanyRepository().GetCompanyTel());
        }
    }

    /// <summary>
    /// 上传数据：门店商品信息（按小类归类，全部门店）
    /// </summary>
    public class ProxyUploadDataService : IProxyUploadDataServicecs
    {
        public APIResult GetItemInfo(string shopId)
        {
            if (string.IsNullOrEmpty(shopId)) return ProxyResult.Error(EnumCode.传入参数不能为空);
            // An empty string and null are passed for the two remaining parameters.
            return ProxyResult.Run("商品信息", () => new ItemInfoRepository().GetItemInfo(shopId, string.Empty, null));
        }
    }

    /// <summary>
    /// 服务结果：异常记录日志后以失败结果返回，不向调用方抛出
    /// </summary>
    internal static class ProxyResult
    {
        /// <summary>
        /// The delegate runs inside the try, so repository construction errors and query errors are
        /// both logged under title and reported with EnumCode.提示 and the exception message.
        /// </summary>
        public static APIResult Run(string title, Func<object> query)
        {
            var result = new APIResult();
            try
            {
                result.Success(query());
            }
            catch (Exception e)
            {
                Logger.Error(e, title);
                result.State = false;
                result.Code = EnumCode.提示;
                result.Msg = e.Message;
            }
            return result;
        }

        public static APIResult Error(EnumCode code)
        {
            var result = new APIResult();
            result.ErrorToCode(code);
            return result;
        }
    }
}
