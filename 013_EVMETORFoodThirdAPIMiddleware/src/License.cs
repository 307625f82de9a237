using System;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// Result of a licence operation. The numeric values are fixed, and 0 means success.
    /// </summary>
    public enum LockOperResultCode
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        Success=0,

        /// <summary>
        /// 操作失败
        /// </summary>
        Failed=1,

        /// <summary>
        /// 操作过程异常，可能原因是远程服务出现问题
        /// </summary>
        Exception=2,

        /// <summary>
        /// 已达到最大终端授权数,无法授权
        /// </summary>
        MaxOnline=3,

        /// <summary>
        /// 授权已经过期
        /// </summary>
        AuthorizationExpired=4,

        /// <summary>
        /// 脱机
        /// </summary>
        OffLine=5
    }

    /// <summary>
    /// Kind of licence. The values start at 1, so a default of 0 matches none of the members.
    /// </summary>
    public enum LockType
    {
        /// <summary>
        /// 授权锁.演示版本
        /// </summary>
        Demo=1,

        /// <summary>
        /// 授权锁.正式版本
        /// </summary>
        Formal=2,

        /// <summary>
        /// 授权锁无效
        /// </summary>
        None=3
    }

    /// <summary>
    /// Licence lifecycle state. As with LockType, 0 is not a defined member.
    /// </summary>
    public enum LockState
    {
        /// <summary>
        /// 授权锁.已注册
        /// </summary>
        Registered = 1,

        /// <summary>
        /// 授权锁.授权中
        /// </summary>
        Trial = 2,

        /// <summary>
        /// 授权锁.授权停止
        /// </summary>
        Stopped = 3
    }
}
