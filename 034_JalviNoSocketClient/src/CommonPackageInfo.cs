/*
 * Makes the shared base package usable as a SuperSocket package; both constructors pass their
 * arguments straight to the base.
 */
using System.IO;
using JalviNo.SocketBase;

namespace JalviNo.SocketClient
{
    public class CommonPackageInfo : BasePackageInfo, SuperSocket.ProtoBase.IPackageInfo
    {
        /// <summary>
        /// GZip is off unless the caller asks for it.
        /// </summary>
        public CommonPackageInfo(CallMethod callType, string data, bool useGZip = false)
            : base(callType, data, useGZip)
        {
        }
        public CommonPackageInfo(Stream data)
            : base(data)
        { }
    }
}
