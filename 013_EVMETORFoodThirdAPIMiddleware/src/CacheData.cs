namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 计价秤缓存
    /// </summary>
    [HiddenApi]
    public class CacheData
    {
        /// <summary>
        /// 缓存数据
        /// </summary>
        public string Data { get; set; }
    }
}
