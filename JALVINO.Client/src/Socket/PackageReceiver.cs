using System.Collections.Generic;
using System.IO;
using JalviNo.SocketBase;
using JalviNo.SocketClient;

namespace JALVINO.Client.Socket
{
    /// <summary>
    /// 收包：拼接收到的字节，取出完整的帧
    /// </summary>
    public class PackageReceiver
    {
        private byte[] buffer = new byte[0];

        public List<CommonPackageInfo> Receive(byte[] data, int offset, int length)
        {
            var merged = new byte[buffer.Length + length];
            System.Array.Copy(buffer, merged, buffer.Length);
            System.Array.Copy(data, offset, merged, buffer.Length, length);

            var packages = new List<CommonPackageInfo>();
            int pos = 0;
            while (merged.Length - pos >= BasePackageInfo.HeaderSize)
            {
                int bodyLength = BasePackageInfo.ReadBodyLength(merged, pos);
                if (merged.Length - pos - BasePackageInfo.HeaderSize < bodyLength)
                {
                    break;
                }
                packages.Add(new CommonPackageInfo(new MemoryStream(merged, pos + BasePackageInfo.HeaderSize, bodyLength)));
                pos += BasePackageInfo.HeaderSize + bodyLength;
            }
            buffer = new byte[merged.Length - pos];
            System.Array.Copy(merged, pos, buffer, 0, buffer.Length);
            return packages;
        }
    }
}
