/*
 * Converts an object graph to bytes with BinaryFormatter and back, so a round trip yields an
 * independent deep copy. Every type in the graph must be marked serializable, and the deserialized
 * result is cast to T.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace EVMETOR.Core.Utils
{
    /// <summary>
    /// 对象的二进制序列化（用于深拷贝）
    /// </summary>
    public static class SerializationHelper
    {
        public static byte[] SerializeObjectToBytes(object obj)
        {
            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        public static T DeserializeObjectFromBytes<T>(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
            {
                return (T)new BinaryFormatter().Deserialize(ms);
            }
        }
    }
}
