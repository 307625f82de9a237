using EVMETOR.Food.ThirdAPI.Middleware.Model;
using EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData;
using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Interface
{
    /// <summary>
    /// Base-data queries for external ordering systems. Every call takes a RequestParamModel, so
    /// branch_no and paging (1-based, 20 rows by default) apply in the same way to branches, dish
    /// types, memos, dishes, set meals, table types, table areas, tables and payment methods. Set
    /// meals come back nested as ThirdSuitInfoModel with their suit_details, not as flat per-dish
    /// rows. Results are wrapped in ThAPIResult, so check that wrapper before reading the list.
    /// </summary>
    public interface IBaseDataService
    {
        /// <summary>
        /// 获取门店列表
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>门店列表</returns>
        ThAPIResult<IEnumerable<ThirdBranchModel>> GetBranchList(RequestParamModel param);

        /// <summary>
        /// 获取菜品类型列表
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>菜品类型列表</returns>
        ThAPIResult<IEnumerable<ThirdDishTypeModel>> GetDishTypeList(RequestParamModel param);

        /// <summary>
        /// 获取备注信息列表
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>备注信息列表</returns>
        ThAPIResult<IEnumerable<ThirdDishMemoModel>> GetDishMemoList(RequestParamModel param);

        /// <summary>
        /// 获取菜品列表
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>菜品列表</returns>
        ThAPIResult<IEnumerable<ThirdDishModel>> GetDishList(RequestParamModel param);

        /// <summary>
        /// 获取套菜列表
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>套菜列表</returns>
        ThAPIResult<IEnumerable<ThirdSuitInfoModel>> GetDishSuitList(RequestParamModel param);

        /// <summary>
        /// 获取桌位类型列表
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>桌位类型列表</returns>
        ThAPIResult<IEnumerable<ThirdTableTypeModel>> GetTableTypeList(RequestParamModel param);

        /// <summary>
        /// 获取桌位区域列表
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>桌位区域列表</returns>
        ThAPIResult<IEnumerable<ThirdTableAreaModel>> GetTableAreaList(RequestParamModel param);

        /// <summary>
        /// 获取台位列表
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>台位列表</returns>
        ThAPIResult<IEnumerable<ThirdTableModel>> GetTableList(RequestParamModel param);

        /// <summary>
        /// 获取支付方式列表
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns>支付方式列表</returns>
        ThAPIResult<IEnumerable<ThirdPaymodeModel>> GetPaymodeList(RequestParamModel param);
    }
}
