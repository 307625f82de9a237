/*
 * APIResult is the common reply envelope of State, an EnumCode, Msg and an untyped Data, filled by
 * ErrorToCode on failure or Success on success.
 */
namespace JalviNo.ProxyMiddleWare.Model
{
    public class APIResult
    {
        /// <summary>
        /// true 成功 false 失败
        /// </summary>
        public bool State { get; set; }
        /// <summary>
        /// 错误码
        /// </summary>
        public EnumCode Code { set; get; }
        /// <summary>
        /// 消息
        /// </summary>
        public string Msg { get; set; }
        /// <summary>
        /// 携带数据
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Msg takes the enum member's name through ToString, so for -10004 it becomes that
        /// member's name; Data is left untouched, so any earlier payload stays.
        /// </summary>
        public void ErrorToCode(EnumCode code)
        {
            this.State = false;
            this.Code = code;
            this.Msg = code.ToString();
        }

        /// <summary>
        /// Sets Code to the member with value 0 and clears Msg.
        /// </summary>
        public void Success(object obj)
        {
            this.State = true;
            this.Code = EnumCode.服务端不允许为空;
            this.Msg = null;
            this.Data = obj;
        }
    }
    /// <summary>
    /// 错误码
    /// </summary>
    public enum EnumCode
    {
        传入参数不能为空 = -10000,
        获取用户OpenID失败 = -10001,
        用户OpenID未绑定会员 = -10002,
        用户手机号不存在 = -10003,
        验证码错误 = -10004,
        用户注册失败 = -10005,
        服务端不允许为空 = 0,
        微信异常 = -400,
        提示 = -9999,
        调试 = -9998,
        用户不存在或密码错误 = -1004,
        充值金额不正确 = -1005,
    }
}
