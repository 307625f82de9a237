/*
 * Frames socket messages: a package holds a call type, a text payload and whether that payload is
 * GZip-compressed. ToBytes builds the full frame. ReadBodyLength decodes the four-byte length at
 * the start of a frame, and the stream constructor rebuilds a package from the body that follows
 * it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace JalviNo.SocketBase
{
    /// <summary>
    /// 调用类型
    /// </summary>
    public enum CallMethod : byte
    {
        /// <summary>客户端登录，数据为客户端key</summary>
        Login = 1,
        /// <summary>心跳</summary>
        Heartbeat = 2,
        /// <summary>服务端禁止客户端，数据为原因</summary>
        Ban = 3,
        /// <summary>服务调用，数据为 ServiceCall 的 json</summary>
        Request = 4,
        /// <summary>调用结果，数据为 ServiceResult 的 json</summary>
        Response = 5
    }

    /// <summary>
    /// Socket 数据包：帧 = 4 字节包体长度(大端) + 包体；包体 = 调用类型(1 字节) + 压缩标志(1 字节) + UTF8 数据(可 GZip)
    /// </summary>
    public class BasePackageInfo
    {
        public const int HeaderSize = 4;

        public CallMethod CallType { get; private set; }

        public string Data { get; private set; }

        public bool UseGZip { get; private set; }

        public BasePackageInfo(CallMethod callType, string data, bool useGZip = false)
        {
            CallType = callType;
            // A null payload becomes empty, so ToBytes can always encode it.
            Data = data ?? "";
            UseGZip = useGZip;
        }

        /// <summary>
        /// 由包体还原数据包
        /// </summary>
        public BasePackageInfo(Stream data)
        {
            // The stream must be positioned at the body, after the four length bytes.
            CallType = (CallMethod)data.ReadByte();
            UseGZip = data.ReadByte() == 1;
            Stream body = UseGZip ? new GZipStream(data, CompressionMode.Decompress) : data;
            // Disposing the reader also disposes the stream that was passed in.
            using (var reader = new StreamReader(body, Encoding.UTF8))
            {
                Data = reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 生成发送的帧
        /// </summary>
        public byte[] ToBytes()
        {
            var body = new MemoryStream();
            body.WriteByte((byte)CallType);
            body.WriteByte((byte)(UseGZip ? 1 : 0));
            byte[] bytes = Encoding.UTF8.GetBytes(Data);
            if (UseGZip)
            {
                // leaveOpen keeps body usable afterwards. Disposing the GZip stream flushes its
                // compressed tail, so body.Length is final only after this block.
                using (var zip = new GZipStream(body, CompressionMode.Compress, true))
                {
                    zip.Write(bytes, 0, bytes.Length);
                }
            }
            else
            {
                body.Write(bytes, 0, bytes.Length);
            }
            int length = (int)body.Length;
            byte[] frame = new byte[HeaderSize + length];
            // Big-endian: a 300-byte body gives the header bytes 00 00 01 2C.
            frame[0] = (byte)(length >> 24);
            frame[1] = (byte)(length >> 16);
            frame[2] = (byte)(length >> 8);
            frame[3] = (byte)length;
            // GetBuffer can be longer than the written data, so only length bytes are copied.
            Array.Copy(body.GetBuffer(), 0, frame, HeaderSize, length);
            return frame;
        }

        /// <summary>
        /// 读取帧头中的包体长度
        /// </summary>
        public static int ReadBodyLength(byte[] buffer, int offset)
        {
            // Reverses the header encoding of ToBytes and needs four bytes starting at offset.
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }
}
