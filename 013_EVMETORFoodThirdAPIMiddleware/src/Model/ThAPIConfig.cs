/*
 * Holds the API's runtime settings, an alive flag and a WebSocket URL, which stay false and null
 * after construction.
 */
namespace EVMETOR.Food.ThirdAPI.Middleware.Model
{
    [HiddenApi]
    public class ThAPIConfig
    {
        #region 属性

        /// <summary>
        /// API运行状态
        /// </summary>
        public bool IsAPIAlive { get; set; }

        public string WebSocketUrl { get; set; }

        #endregion 属性

        #region 构造函数

        public ThAPIConfig()
        {

        }

        #endregion 构造函数
    }
}
