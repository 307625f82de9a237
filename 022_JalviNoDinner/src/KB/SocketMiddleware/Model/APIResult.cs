/*
 * Carries the result of a call as a success flag, a numeric code, a message and a payload, in an
 * untyped form and in a generic form with a typed payload. Parse builds either form from JSON and
 * signals failure by returning null. ErrorToCode and Success fill the untyped form in place, with
 * EnumCode supplying both the code and the message. The remaining classes are plain property bags
 * for categories, accounts, dishes, units, app auth tokens and a socket endpoint.
 */
using System;
using Newtonsoft.Json;
namespace JalviNo.Dinner.KB.SocketMiddleware.Model
{
    /// <summary>接口返回结果</summary>
    public class APIResult
    {
        /// <summary>是否成功</summary>
        public bool State { get; set; }
        /// <summary>错误码</summary>
        public int Code { get; set; }
        /// <summary>错误消息</summary>
        public string Msg { get; set; }
        /// <summary>返回值</summary>
        public object Data { get; set; }
        /// <summary>将json转换为Result类</summary>
        public static APIResult Parse(string json)
        {
            // Every exception from deserialization is swallowed, so callers get null both for
            // malformed JSON and for empty input and cannot tell the two apart.
            try
            {
                if ((string.IsNullOrEmpty(json)) == true)
                    return null;
                // Json.NET matches property names case-insensitively by default, so lower-case
                // state, code, msg and data keys still fill these properties. The JSON literal
                // null also yields null here.
                return JsonConvert.DeserializeObject<APIResult>(json);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>错误码转换为结果类</summary>
        public void ErrorToCode(EnumCode code)
        {
            // Data is left untouched, so a result that first went through Success and then failed
            // still carries the earlier payload. Example: EnumCode.用户密码错误 gives State false, Code
            // -10005, and that member's name as Msg.
            this.State = false;
            this.Code = (int)code;
            this.Msg = code.ToString();
        }
        /// <summary>成功，返回数据</summary>
        public void Success(object obj)
        {
            // Code 0 equals EnumCode.NotNull, the only non-negative code, so State true with Code
            // 0 marks success, and any earlier error message is cleared.
            this.State = true;
            this.Code = 0;
            this.Msg = null;
            this.Data = obj;
        }
    }

    /// <summary>
    /// Same shape as APIResult but with a typed Data. It has no ErrorToCode or Success helpers, so
    /// its fields are set directly or through Parse.
    /// </summary>
    public class APIResult<T>
    {
        /// <summary>是否成功</summary>
        public bool State { get; set; }
        /// <summary>错误码</summary>
        public int Code { get; set; }
        /// <summary>错误消息</summary>
        public string Msg { get; set; }
        /// <summary>返回值</summary>
        public T Data { get; set; }
        /// <summary>将json转换为Result类</summary>
        public static APIResult<T> Parse(string json)
        {
            try
            {
                if ((string.IsNullOrEmpty(json)) == true)
                    return null;
                // Data is deserialized straight into T, so a payload that does not fit T throws
                // and, like empty input, ends as null.
                return JsonConvert.DeserializeObject<APIResult<T>>(json);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>菜品分类</summary>
    public class ItemType
    {
        /// <summary>门店ID</summary>
        public string shopid { get; set; }
        /// <summary>门店档位</summary>
        public string branch_no { get; set; }
        /// <summary>分类代码</summary>
        public string type_no { get; set; }
        /// <summary>分类名称</summary>
        public string type_name { get; set; }
        /// <summary>是否可用</summary>
        public string useflag { get; set; }
        /// <summary>排序</summary>
        public string intorder { get; set; }
        public Guid guid { get; set; }
    }

    /// <summary>科贝账户</summary>
    public class Account
    {
        public int Id { get; set; }
        public string AliUserId { get; set; }
        public string UserName { get; set; }
        public string Pass { get; set; }
        public DateTime RegTime { get; set; }
    }

    /// <summary>菜品信息</summary>
    public class DishInfo
    {
        /// <summary>菜品ID</summary>
        public string ch_dishno { get; set; }
        /// <summary>菜品名称</summary>
        public string vch_dishname { get; set; }
        /// <summary>拼音码</summary>
        public string vch_spell { get; set; }
        public string ch_seriesno { get; set; }
        /// <summary>分类代码</summary>
        public string ch_typeno { get; set; }
        /// <summary>单位代码</summary>
        public string ch_unitno { get; set; }
        /// <summary>规格</summary>
        public string vch_spec { get; set; }
        /// <summary>
        /// Prices are kept as strings, so any arithmetic on them needs parsing first.
        /// </summary>
        public string num_price1 { get; set; }
        public string num_m_price1 { get; set; }
        /// <summary>是否套菜</summary>
        public string ch_suitflag { get; set; }
    }

    /// <summary>菜品规格</summary>
    public class DishUnit
    {
        /// <summary>规格ID</summary>
        public string UninNo { get; set; }
        /// <summary>名称</summary>
        public string UninName { get; set; }
        public string NumType { get; set; }
        /// <summary>默认数量</summary>
        public string NumDefault { get; set; }
    }

    /// <summary>小程序授权token</summary>
    public class AppAuthToken
    {
        /// <summary>ID</summary>
        public int id { get; set; }
        /// <summary>用户id</summary>
        public string user_id { get; set; }
        /// <summary>授权方的appid</summary>
        public string auth_app_id { get; set; }
        /// <summary>app_auth_token</summary>
        public string app_auth_token { get; set; }
        /// <summary>刷新Token</summary>
        public string app_refresh_token { get; set; }
        /// <summary>app_auth_token有效时间</summary>
        public string expires_in { get; set; }
        /// <summary>刷新Token有效时间</summary>
        public string re_expires_in { get; set; }
        /// <summary>插入时间</summary>
        public DateTime add_time { get; set; }
    }

    /// <summary>socket服务</summary>
    public class SocketServer
    {
        /// <summary>Ip地址</summary>
        public string Ip {get; set;}
        /// <summary>端口</summary>
        public int port { get; set; }
    }
}
