namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 电子秤传入数据
    /// </summary>
    public class TestSocketData
    {
        /// <summary>
        /// 电子秤输出数据
        /// </summary>
        public string Data { get; set; }
    }
}
