/*
 * Provides device registration, operator login, download checks, order-notice address lookup and
 * member lookup on top of ServiceBase. Regist and Login go through Pos into the mobile POS data
 * layer. CheckDownloadList and QueryOrderNoticeServerAddress run pr_mobile_ procedures named after
 * themselves. MemberServices.GetMember chooses between the named member procedure and
 * pr_mobile_GetMember.
 */
using System.Data;
using System.Linq;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.DAL;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Interface;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;
using Newtonsoft.Json.Linq;
using PosRequest = JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>;

namespace JalviNo.Dinner.MobileShop.ClientMiddleware.Business
{
    /// <summary>
    /// 设备注册、登录、下载清单：门店库存储过程；注册交给移动POS的设备登记（027 MobileDeviceDAL.AddMobileDevice），登录交给移动POS的操作员下载
    /// </summary>
    public class SystemOperServices : ServiceBase, ISystemOperServices
    {
        public APIResult Regist(Request<DefaultRequest> param)
        {
            // A blank or whitespace device id is rejected before the store database is touched.
            if (string.IsNullOrWhiteSpace(param.DeviceId))
            {
                return new APIResult { State = false, Msg = "设备号不能为空" };
            }
            return Pos(() =>
            {
                // 已注册的设备不再添加：027 在移动POS启动时载入的设备表中查找
                var dal = new MobileDeviceDAL();
                MobilePosConfig.Current.RegistedDevices = dal.GetMobileDevices();
                dal.AddMobileDevice(param.DeviceId, param.DeviceType, param.DeviceName);
                // Returning null makes Pos report State true with Data null. Success therefore
                // means that neither DAL call threw, and a throw from either becomes State false
                // with the message.
                return null;
            });
        }

        /// <summary>
        /// 登录参数在 Data.Content 的 json 中（id、pwd、uuid、appversion）；
        /// 操作员及其密码来自移动POS的操作员下载（027 DownloadDAL.OperatorInfo）
        /// </summary>
        public APIResult Login(Request<DefaultRequest> param)
        {
            // The parse runs before Pos and outside its try, so malformed Content json reaches the
            // caller as an exception, not as State false.
            var content = JObject.Parse(param.Data.Content);
            var result = Pos(() => new DownloadDAL().OperatorInfo(new PosRequest { DeviceId = (string)content["uuid"] }));
            if (!result.State)
            {
                // A POS failure is returned unchanged, so the caller sees the POS layer's Msg.
                return result;
            }
            // Data is treated as a JSON array of operator rows. The stored id is trimmed before
            // comparison, so "001  " matches "001", while the password must match exactly. The
            // first matching row wins.
            var oper = ((JArray)result.Data).FirstOrDefault(o => ((string)o["vch_operID"]).Trim() == (string)content["id"] && (string)o["vch_password"] == (string)content["pwd"]);
            return oper == null
                ? new APIResult { State = false, Msg = "工号或密码错误" }
                : new APIResult { State = true, Data = new { vch_operID = ((string)oper["vch_operID"]).Trim(), vch_operator = (string)oper["vch_operator"] } };
        }

        /// <summary>
        /// 与设备缓存版本不同的数据类型，Data 为类型名列表；相同时 Data 为空
        /// </summary>
        public APIResult CheckDownloadList(Request<DefaultRequest> param)
        {
            var result = Query(new { param.DeviceId, param.Version });
            if (result.State)
            {
                // The first column of each row becomes a type name. For example, rows "Dishs" and
                // "Tables" give a two-item list, while no rows give Data null with State still
                // true. DataCount keeps the row count set by Proc.
                var types = ((DataTable)result.Data).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
                result.Data = types.Count == 0 ? null : types;
            }
            return result;
        }

        public APIResult QueryOrderNoticeServerAddress(string uuid, string operId)
        {
            // Binds @uuid and @operId. The result table comes back as Data.
            return Query(new { uuid, operId });
        }
    }

    /// <summary>
    /// 会员查询：按会员号时为 026 GetMember(memberno) 的存储过程 pr_wct_get_memberinfo，其余门店库存储过程
    /// </summary>
    public class MemberServices : ServiceBase, IMemberServices
    {
        public APIResult GetMember(string uuid, string id, string kind)
        {
            // kind is compared exactly and case-sensitively with "MemberNo". The unused lookup
            // keys are passed as empty strings, not nulls, so they reach SQL as '' rather than
            // NULL. Any other kind runs pr_mobile_GetMember with @uuid, @id and @kind.
            return kind == "MemberNo" ? Proc("pr_wct_get_memberinfo", new { openid = "", mobile = "", memberno = id, sxid = "" }) : Query(new { uuid, id, kind });
        }
    }
}
