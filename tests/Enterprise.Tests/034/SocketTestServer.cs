/*
 * Listens on a loopback port chosen by the system and accepts a single client on the first Read. A
 * PackageReceiver turns the byte stream into packages. Read must come before Send, because Send
 * writes to the client that Read accepted.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using JALVINO.Client.Socket;
using JalviNo.SocketBase;
using JalviNo.SocketClient;

namespace Enterprise.Tests.SocketClient
{
    /// <summary>A socket server end for tests: accepts one client and reads or writes framed packages.</summary>
    public sealed class SocketTestServer : System.IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly PackageReceiver receiver = new PackageReceiver();
        private readonly Queue<CommonPackageInfo> pending = new Queue<CommonPackageInfo>();
        private TcpClient client;

        public SocketTestServer() { listener.Start(); }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public CommonPackageInfo Read()
        {
            // The 10-second receive timeout makes a missing reply fail the test with an
            // IOException rather than block forever.
            if (client == null) { client = listener.AcceptTcpClient(); client.ReceiveTimeout = 10000; }
            var buffer = new byte[4096];
            // Reads until at least one whole package arrives; extra packages from the same read
            // wait in pending for later calls.
            while (pending.Count == 0)
            {
                int n = client.GetStream().Read(buffer, 0, buffer.Length);
                foreach (var p in receiver.Receive(buffer, 0, n)) pending.Enqueue(p);
            }
            return pending.Dequeue();
        }

        public void Send(CallMethod type, string data)
        {
            byte[] frame = new BasePackageInfo(type, data).ToBytes();
            client.GetStream().Write(frame, 0, frame.Length);
        }

        public void Dispose() { client?.Close(); listener.Stop(); }
    }
}
