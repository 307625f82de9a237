/*
 * Tests the upgrade client: picking the newest version folder from a local update server, fetching
 * its version file and one file, composing UpdateFile paths, parsing and comparing AppVersion
 * values, and FrmDownLoad.CopyFiles failing when a target cannot be written. The server test
 * builds its folder tree under a fresh temp root, serves it on a free loopback port and points
 * UpgradeUtils.UpdateBaseAddress at it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using EVMETOR.DownLoad;
using Xunit;

namespace Enterprise.Tests.DownLoad
{
    public class UpgradeTests
    {
        [Fact]
        public void FetchesTheLastVersionItsListAndItsFilesFromTheUpdateServer()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "client", "1.0.9.0"));
            Directory.CreateDirectory(Path.Combine(root, "client", "1.0.10.0", "Plugins"));
            File.WriteAllText(Path.Combine(root, "client", "1.0.10.0", "version.xml"), "<Update><Files /></Update>");
            File.WriteAllText(Path.Combine(root, "client", "1.0.10.0", "Plugins", "a.ini"), "new");
            // Binding to port 0 lets the OS pick a free port, which is read and then released for
            // the update server.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var server = EVMETOR.UpdateServer.UpdateServer.Start(root, port))
            {
                UpgradeUtils.UpdateBaseAddress = new Uri("http://127.0.0.1:" + port + "/");
                // 1.0.10.0 is newer than 1.0.9.0 though it sorts first as text
                string last = UpgradeUtils.CheckLastServiceVersion("client");
                Assert.Equal("1.0.10.0", last);
                Assert.Equal("<Update><Files /></Update>", UpgradeUtils.GetVersionFile(last, "client"));
                // A bare relative path without version and client raises WebException, while the
                // URL that GetDownloadFileURL builds below succeeds.
                Assert.Throws<WebException>(() => UpgradeUtils.DownloadFileNew("Plugins/a.ini"));

                string local = Path.Combine(root, "temp", "Plugins", "a.ini");
                // WorkerReportsProgress is on because BackgroundWorker.ReportProgress throws
                // InvalidOperationException when it is off.
                new DownloadManager(new BackgroundWorker() { WorkerReportsProgress = true })
                    .DownloadFile(UpgradeUtils.GetDownloadFileURL("Plugins/a.ini", last, "client"), local, "a.ini");
                Assert.Equal("new", File.ReadAllText(local));
            }
            Directory.Delete(root, true);
        }

        [Fact]
        public void UpdateFilePathsFollowTheDirAttribute()
        {
            var root = new UpdateFile() { Name = "a.dll", RelativePath = @"\" };
            root.CombinationFilePath("/tmp/t", "/app");
            // A RelativePath of a lone backslash yields the bare name and a target directly under
            // the app folder.
            Assert.Equal("a.dll", root.DownloadFileName);
            Assert.Equal(Path.Combine("/app", "a.dll"), root.TargetFile);

            var sub = new UpdateFile() { Name = "b.ini", RelativePath = @"\Plugins\" };
            sub.CombinationFilePath("/tmp/t", "/app");
            // Backslash folders become forward-slash prefixes, so \Plugins\ plus b.ini gives
            // Plugins/b.ini, and the temp file sits under the temp folder.
            Assert.Equal("Plugins/b.ini", sub.DownloadFileName);
            Assert.Equal(Path.Combine("/tmp/t", "Plugins/b.ini"), sub.TempFile);
        }

        [Fact]
        public void AppVersionComparesByValueAndFallsBackToZero()
        {
            // Two separately parsed instances compare equal, so == compares version values, not
            // references.
            Assert.True(AppVersion.TryParse("1.2.3.4", false) == AppVersion.TryParse("1.2.3.4", false));
            Assert.True(AppVersion.TryParse("1.2.3.4", false) != AppVersion.TryParse("1.2.3.5", false));
            Assert.Equal("0.0.0.0", AppVersion.TryParse("", false).ToString());
            Assert.Throws<FormatException>(() => AppVersion.TryParse("x", true));
        }

        [Fact]
        public void AFileThatCannotBeOverwrittenFailsTheUpdate()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "temp", "Plugins"));
            Directory.CreateDirectory(Path.Combine(root, "app"));
            // a file where the Plugins folder should be: a.ini cannot be written there
            File.WriteAllText(Path.Combine(root, "app", "Plugins"), "");
            File.WriteAllText(Path.Combine(root, "temp", "Plugins", "a.ini"), "new");
            var file = new UpdateFile() { Name = "a.ini", RelativePath = @"\Plugins\" };
            file.CombinationFilePath(Path.Combine(root, "temp"), Path.Combine(root, "app"));
            using (var frm = new FrmDownLoad() { DownBakFile = Path.Combine(root, "Down") })
            {
                // Invoke copies ref and out results back into the argument array, which is how
                // args[2] receives the error text naming the file that failed.
                var args = new object[] { "1.0.10.0", new List<UpdateFile> { file }, "" };
                Assert.False((bool)typeof(FrmDownLoad).GetMethod("CopyFiles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, args));
                Assert.Contains("a.ini", (string)args[2]);
            }
            Directory.Delete(root, true);
        }
    }
}
