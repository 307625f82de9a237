/*
 * Adds runtime state to ClientConfig, set by the host while running, alongside the values Load
 * reads from the config file.
 */
using System;
using EVMETOR.Core.Utils;

namespace EVMETOR
{
    /// <summary>
    /// 客户端运行状态（由宿主程序设置）
    /// </summary>
    public partial class ClientConfig
    {
        /// <summary>
        /// Returns the same value as ServerWebAddr.
        /// </summary>
        public string ServerAddress { get { return ServerWebAddr; } }

        /// <summary>当前营业日期</summary>
        public DateTime CurrentSettime { get; set; } = DateTime.Today;

        public bool IsTest { get; set; }

        /// <summary>正在打印结账总单</summary>
        public bool IsPrintMultBill { get; set; }

        /// <summary>第三方API WebSocket 的连接状态</summary>
        public string ThirdAPIWebSocketStatus { get; set; }

        /// <summary>深复制</summary>
        public T CloneSingle<T>(T obj)
        {
            // Copies by serializing to bytes and reading them back, so the result is a new object
            // graph rather than obj itself.
            return SerializationHelper.DeserializeObjectFromBytes<T>(SerializationHelper.SerializeObjectToBytes(obj));
        }
    }
}
