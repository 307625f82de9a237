using System.Data;
using System.Linq;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Interface;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;
using Newtonsoft.Json.Linq;

namespace JalviNo.Dinner.MobileShop.ClientMiddleware.Business
{
    /// <summary>
    /// 设备注册、登录、下载清单：门店库存储过程
    /// </summary>
    public class SystemOperServices : ServiceBase, ISystemOperServices
    {
        public APIResult Regist(Request<DefaultRequest> param)
        {
            if (string.IsNullOrWhiteSpace(param.DeviceId))
            {
                return new APIResult { State = false, Msg = "设备号不能为空" };
            }
            return Query(new { param.DeviceId, param.DeviceName, param.DeviceType });
        }

        /// <summary>
        /// 登录参数在 Data.Content 的 json 中（id、pwd、uuid、appversion）
        /// </summary>
        public APIResult Login(Request<DefaultRequest> param)
        {
            var content = JObject.Parse(param.Data.Content);
            return Query(new { id = (string)content["id"], pwd = (string)content["pwd"], uuid = (string)content["uuid"], appversion = (string)content["appversion"] });
        }

        /// <summary>
        /// 与设备缓存版本不同的数据类型，Data 为类型名列表；相同时 Data 为空
        /// </summary>
        public APIResult CheckDownloadList(Request<DefaultRequest> param)
        {
            var result = Query(new { param.DeviceId, param.Version });
            if (result.State)
            {
                var types = ((DataTable)result.Data).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
                result.Data = types.Count == 0 ? null : types;
            }
            return result;
        }

        public APIResult QueryOrderNoticeServerAddress(string uuid, string operId)
        {
            return Query(new { uuid, operId });
        }
    }

    /// <summary>
    /// 会员查询：门店库存储过程
    /// </summary>
    public class MemberServices : ServiceBase, IMemberServices
    {
        public APIResult GetMember(string uuid, string id, string kind)
        {
            return Query(new { uuid, id, kind });
        }
    }
}
