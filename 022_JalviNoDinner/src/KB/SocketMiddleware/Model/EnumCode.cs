/*
 * Error codes; ErrorToCode stores the value as Code and the member name as Msg.
 */
namespace JalviNo.Dinner.KB.SocketMiddleware.Model
{
    /// <summary>错误代码</summary>
    public enum EnumCode
    {
        传入参数不能为空 = -10000,
        获取用户unionid失败 = -10001,
        用户unionid未绑定会员 = -10002,
        用户账号不存在 = -10003,
        验证码错误 = -10004,
        用户密码错误 = -10005,
        获取用户授权Token失败 = -10006,
        NotNull = 0
    }
}
