using System;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 统一返回结果
    /// </summary>
    /// <typeparam name="TData"></typeparam>
    public class LockOperResult<TData>
    {
        /// <summary>
        /// 返回代码
        /// </summary>
        internal LockOperResultCode Code { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        internal TData Data { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        internal string Message { get; set; }

        /// <summary>
        /// Internal like the other members, so only code in this assembly can read or set it.
        /// </summary>
        internal string Version { get; set; }
    }
}
