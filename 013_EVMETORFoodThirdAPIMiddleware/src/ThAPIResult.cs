namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 统一返回结果
    /// </summary>
    public class ThAPIResult
    {
        /// <summary>
        /// 验证状态
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// 错误码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 错误消息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public object Data { get; set; }
    }

    /// <summary>
    /// 统一返回结果
    /// </summary>
    public class ThAPIResult<T>
    {
        /// <summary>
        /// 验证状态
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// 错误码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 错误消息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public T Data { get; set; }
    }
}
