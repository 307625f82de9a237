/*
 * Shows that PackageReceiver keeps a partial frame between calls. Two frames are concatenated: the
 * second is gzip-flagged, and its data must come back unchanged.
 */
using System.Linq;
using JALVINO.Client.Socket;
using JalviNo.SocketBase;
using JalviNo.SocketClient;
using Xunit;

namespace Enterprise.Tests.SocketClient
{
    public class SocketPackageTests
    {
        [Fact]
        public void ReceiverRebuildsFramesSplitAcrossReads()
        {
            byte[] a = new CommonPackageInfo(CallMethod.Login, "shop_one").ToBytes();
            byte[] b = new CommonPackageInfo(CallMethod.Response, "{\"Data\":\"菜品\"}", true).ToBytes();
            byte[] all = a.Concat(b).ToArray();
            var receiver = new PackageReceiver();

            // Three bytes are not a whole frame, so nothing is returned yet; the rest of the bytes
            // then yields both packages.
            Assert.Empty(receiver.Receive(all, 0, 3));
            var packages = receiver.Receive(all, 3, all.Length - 3);

            Assert.Equal(2, packages.Count);
            Assert.Equal(CallMethod.Login, packages[0].CallType);
            Assert.Equal("shop_one", packages[0].Data);
            Assert.True(packages[1].UseGZip);
            Assert.Equal("{\"Data\":\"菜品\"}", packages[1].Data);
        }
    }
}
