/*
 * Starts the mobile POS main window, which opens its HTTP service on a free loopback port, and
 * drives that service with zlib-compressed bodies like the ones devices send. Native libraries are
 * loaded from the assembly directory first. The window runs under a
 * WindowsFormsSynchronizationContext on the test thread, so Send pumps that thread's messages
 * while a pool thread makes the request. The test checks the plain test route, the refusal of an
 * unregistered device, the error for an unknown action class and a 404 for a missing APK.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.MobilePOS
{
    [Collection("MobilePos")]
    public class MobilePosServiceTests
    {
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string file, int mode);

        /// <summary>Mono looks for the native stand-ins beside the assemblies, but the test runner runs shadow copies: load them first.</summary>
        internal static void LoadNativeStandIns()
        {
            // Each library must load; a null handle from dlopen fails the assertion before the
            // window is created.
            foreach (var lib in new[] { "libzlibwapi.so", "libissxskp2015.so" })
                Assert.NotEqual(IntPtr.Zero, dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lib), 2 | 0x100));
        }

        /// <summary>zlib format (RFC 1950): header, deflate data, Adler-32.</summary>
        private static byte[] Zlib(string text)
        {
            var data = Encoding.UTF8.GetBytes(text);
            // Computes Adler-32 over the uncompressed bytes, with a starting at 1, b at 0 and both
            // kept modulo 65521. For "{}" (bytes 123 and 125), a goes 124 then 249 and b goes 124
            // then 373, giving (373 << 16) | 249.
            uint a = 1, b = 0;
            foreach (var x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
            var output = new MemoryStream();
            // Writes the two-byte zlib header before the raw deflate stream that DeflateStream
            // produces.
            output.Write(new byte[] { 0x78, 0x9C }, 0, 2);
            // leaveOpen is true, so disposing the DeflateStream flushes the last block but leaves
            // output open for the trailer.
            using (var deflate = new DeflateStream(output, CompressionMode.Compress, true)) deflate.Write(data, 0, data.Length);
            var adler = (b << 16) | a;
            // Writes the checksum trailer most significant byte first.
            output.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
            return output.ToArray();
        }

        /// <summary>The service runs its calls on the window's thread, so this one pumps messages while waiting.</summary>
        private static string Send(string url, byte[] body, out HttpStatusCode status)
        {
            // The request runs on a pool thread. Blocking this thread on it would stop the
            // window's message loop that runs the service's calls, and the request would never
            // finish.
            var call = Task.Run(() =>
            {
                using (var client = new WebClient())
                {
                    // the devices send their zlib body as application/octet-stream (Mono's WCF cannot take a POST without a content type)
                    client.Headers.Add("Content-Type", "application/octet-stream");
                    try
                    {
                        // A null body sends a GET; any other body is uploaded with WebClient's
                        // default POST.
                        var answer = body == null ? client.DownloadData(url) : client.UploadData(url, body);
                        return Tuple.Create(HttpStatusCode.OK, Encoding.UTF8.GetString(answer));
                    }
                    catch (WebException ex) when (ex.Response is HttpWebResponse response)
                    {
                        return Tuple.Create(response.StatusCode, (string)null);
                    }
                }
            });
            while (!call.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            status = call.Result.Item1;
            return call.Result.Item2;
        }

        [Fact]
        public void ServiceAnswersTestRefusesUnregisteredDevicesAndMissingApks()
        {
            MobilePos.UseSqlServer();
            // Binding to port 0 lets the system pick a free port, which is released at once so the
            // service can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var url = "http://127.0.0.1:" + port + "/";
            MobilePosConfig.Current.ServicePort = port;
            LoadNativeStandIns();
            // the window opens the service as it loads, on its thread's message loop as in the program
            var testContext = SynchronizationContext.Current;
            // The form's service posts its work to this context, so the previous context is saved
            // here and restored in finally.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var form = new FrmMain();
            form.Show();
            try
            {
                HttpStatusCode status;
                Assert.Equal(0, (int)JObject.Parse(Send(url + "test", null, out status))["Code"]);

                // The path after api names an action class and a method: Download with Dish
                // reaches the device check, which refuses dev1 with Code 1 and the registration
                // message.
                var refused = JObject.Parse(Send(url + "api/Download/Dish", Zlib("{\"DeviceId\":\"dev1\",\"Data\":{}}"), out status));
                Assert.Equal(1, (int)refused["Code"]);
                Assert.Contains("您未能完成设备登记", (string)refused["Message"]);

                // The second path segment is looked up as a class in JALVINO.MobilePOS.Actions,
                // and the error message names the full type name it tried.
                var unknown = JObject.Parse(Send(url + "api/NoSuchClass/Dish", Zlib("{}"), out status));
                Assert.Contains("JALVINO.MobilePOS.Actions.NoSuchClass", (string)unknown["Message"]);

                // A missing APK gives a 404, which Send reports as the status with a null body.
                Send(url + "GetApk?fileName=none.apk", null, out status);
                Assert.Equal(HttpStatusCode.NotFound, status);
            }
            finally
            {
                form.Close();
                SynchronizationContext.SetSynchronizationContext(testContext);
            }
        }
    }
}
