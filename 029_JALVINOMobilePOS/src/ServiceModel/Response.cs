/*
 * Builds JSON replies with Newtonsoft.Json. Response<T> carries a Code, Message and typed Data and
 * can serialize itself, or a UTF-8 stream of itself. ToFailed and ToSuccess ignore the instance
 * and serialize a fresh anonymous object instead. Codes fixes 0 as success and 1 as failure, and a
 * new Response reports failure until Code is changed. ResponseExtensions.ReadBytes reads a stream
 * into a byte array of at most a given length.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 网络请求，体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Response<T> where T : class
    {
        /// <summary>
        /// 初始化网络请求相应
        /// </summary>
        public Response()
        {
            //默认失败
            Code = Codes.FAILED;
        }

        /// <summary>
        /// 响应码
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 响应信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 响应数据
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// 返回Json对象
        /// </summary>
        /// <returns></returns>
        public string ToJson()
        {
            // Serializes every public property of this instance; with default settings a null Data
            // is written as "Data": null.
            string json = JsonConvert.SerializeObject(this);
            return json;
        }


        /// <summary>
        /// Only Code 1 and the message are written, whatever this instance holds.
        /// </summary>
        public string ToFailed(string message = "操作失败")
        {
            var errorData = new
            {
                Code = Codes.FAILED,
                Message = message
            };

            string json = JsonConvert.SerializeObject(errorData);
            return json;
        }

        /// <summary>
        /// A call with just a message binds to this overload, not the one below, because C# prefers
        /// the candidate that needs no default argument filled in.
        /// </summary>
        public string ToSuccess(string message = "操作成功")
        {
            var successData = new
            {
                Code = Codes.SUCCESS,
                Message = message
            };
            string json = JsonConvert.SerializeObject(successData);
            return json;
        }

        /// <summary>
        /// Adds a Data member to the success reply; data is serialized as given, and as null when
        /// omitted.
        /// </summary>
        public string ToSuccess(string message = "操作成功", object data = null)
        {
            var successData = new
            {
                Code = Codes.SUCCESS,
                Message = message,
                Data = data
            };

            string json = JsonConvert.SerializeObject(successData);
            return json;
        }

        /// <summary>
        /// 转化为流
        /// </summary>
        /// <returns></returns>
        public System.IO.Stream ToResponseStream()
        {
            // The stream wraps the UTF-8 bytes of ToJson and starts at position 0; the caller owns
            // and disposes it.
            string json = this.ToJson();
            byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(json);

            MemoryStream stream = new MemoryStream(utf8Bytes);
            return stream;
        }
    }

    /// <summary>
    /// 网络请求相应码
    /// </summary>
    public class Codes
    {
        /// <summary>
        /// 成功
        /// </summary>
        public static readonly int SUCCESS = 0;

        /// <summary>
        /// 失败
        /// </summary>
        public static readonly int FAILED = 1;
    }

    /// <summary>
    /// 默认响应类型
    /// </summary>
    public class DefaultResponse
    {
        /// <summary>
        /// 相应内容
        /// </summary>
        public string Content { get; set; }
    }

    /// <summary>
    /// 网络请求响应扩展类
    /// </summary>
    public static class ResponseExtensions
    {
        #region 流转化为字节数组
        /// <summary>
        /// 流转化为字节数组
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static byte[] ReadBytes(this Stream stream)
        {
            // Reads at most 10 240 bytes; anything beyond that is left in the stream.
            return ReadBytes(stream, 1024 * 10);
        }

        /// <summary>
        /// 流转化为字节数组
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static byte[] ReadBytes(this Stream stream, int count)
        {
            // Zero is allowed and returns an empty array without reading.
            if (count < 0) { throw new ArgumentOutOfRangeException("count", "要求非负数"); }

            byte[] buffer = new byte[count];

            int totalReadCount = 0;

            // Starting at -1 lets the loop run at least once; it stops when Read returns 0 at end
            // of stream or when count bytes have arrived.
            int readCount = -1;
            while (readCount != 0 && count > 0)
            {
                // count holds the bytes still wanted, and each read lands after those already in
                // buffer, so partial reads join up in order.
                readCount = stream.Read(buffer, totalReadCount, count);
                count -= readCount;
                totalReadCount += readCount;
            }

            // A short stream leaves the buffer larger than the data, so it is trimmed: count 10
            // 240 with 3 000 bytes available returns 3 000 bytes.
            if (totalReadCount != buffer.Length)
            {
                Array.Resize(ref buffer, totalReadCount);
            }

            return buffer;
        }
        #endregion
    }
}
