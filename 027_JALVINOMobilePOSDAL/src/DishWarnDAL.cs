/*
 * Stub handlers for sold-out dishes in this mode: add and cancel are refused with a fixed failure
 * message, and query reports success with an empty list. Each method builds a Response and returns
 * the string that ToFailed or ToSuccess produces; none of them reads the request argument.
 */
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.Tool.DB;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.DAL
{
    public class DishWarnDAL
    {
        
        SqlHelper _helper;
        public DishWarnDAL()
        {
            if (_helper == null)
            {
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        /// <summary>
        /// 移除沽清菜品.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Cancel<T>(T request)
            where T : Request<DishWarnCancel>
        {
            Response<DefaultResponse> response = new Response<DefaultResponse>();
            // The call fails the same way whatever the request contains.
            return response.ToFailed("推车模式下此功能无效");
        }

        /// <summary>
        /// 添加沽清菜品.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Add<T>(T request)
            where T : Request<DishWarnAdd>
        {
            Response<DefaultResponse> response = new Response<DefaultResponse>();
            // Add is refused in the same way as Cancel.
            return response.ToFailed("推车模式下此功能无效");
        }

        /// <summary>
        /// 查找所有可下载的沽清菜品.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public string Query<T>(T request)
            where T : Request<DefaultRequest>
        {
            Response<List<DishWarnItem>> response = new Response<List<DishWarnItem>>();
            // The query succeeds with an empty list, so clients see no sold-out dishes instead of
            // an error.
            return response.ToSuccess("查询沽清成功", new List<DishWarnItem>());
        }
    }
}
