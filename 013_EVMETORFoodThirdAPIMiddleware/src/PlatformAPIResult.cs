namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 平台统一返回结果
    /// </summary>
    public class PlatformAPIResult
    {
        /// <summary>
        /// 状态：true成功、false失败
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string Message { get; set; }
    }
}
