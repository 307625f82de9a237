using Newtonsoft.Json.Linq;

namespace JALVINO.Client.Socket.Messages
{
    /// <summary>
    /// 服务端发来的服务调用：接口名、方法名、参数
    /// </summary>
    public class ServiceCall
    {
        public string Id { get; set; }

        public string Service { get; set; }

        public string Method { get; set; }

        public JArray Args { get; set; }
    }

    /// <summary>
    /// 调用结果
    /// </summary>
    public class ServiceResult
    {
        public string Id { get; set; }

        public object Data { get; set; }

        public string Error { get; set; }
    }
}
