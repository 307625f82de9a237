/*
 * Exercises the setup wizard: the host checks in SICheckHelper, the date-based password dialog,
 * the install summary log, the install form and the web port choice. Private handlers and fields
 * are reached by reflection. SetupConfig is static, so each test sets the flags it depends on
 * before it runs. Install shows FrmInstall and pumps messages until its Next button turns on, then
 * reads the log box and the _installed flag.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using EvmeTor.Setup;
using Xunit;

namespace Enterprise.Tests.Setup
{
    public class SetupWizardTests
    {
        private static object Call(object target, string method)
        {
            // Passes a null sender and EventArgs.Empty to match an event-handler signature; a
            // misspelled name makes GetMethod return null, and the Invoke then throws
            // NullReferenceException.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        private static T Field<T>(object target, string name)
        {
            // Finds only fields declared on the object's own type, which is why Install looks up
            // btnNext on BaseType.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        [Fact]
        public void ChecksGradeWhatThisHostHas()
        {
            // Each check overwrites state through ref; the expected values describe a host with
            // the .NET Framework but no SQL Server, IIS or W3SVC service.
            string state = "";
            SICheckHelper.GetNetFrameworkVersion(ref state);
            Assert.Equal("已通过", state);
            Assert.Equal("未安装SQL Server", SICheckHelper.GetSqlServerVersion(ref state));
            Assert.Equal("未通过", state);
            Assert.Equal("未安装IIS", SICheckHelper.GetIISVersion(ref state));
            Assert.Equal("未通过", state);
            Assert.Equal("未安装", SICheckHelper.ServiceIsExisted("W3SVC", ref state));
            Assert.Equal("未通过", state);
            // Reset so that the last assertion shows the antivirus check leaves state empty rather
            // than keeping the earlier failure text.
            state = "";
            Assert.Equal("", SICheckHelper.CheckAntiVirusSoftware(ref state));
            Assert.Equal("", state);
        }

        [Fact]
        public void PasswordIsTodaysDate()
        {
            using (var frm = new FrmPassword())
            {
                frm.Show();
                var txt = Field<TextBox>(frm, "txtSpePwd");
                txt.Text = "20000101";
                Call(frm, "btnOK_Click");
                Assert.NotEqual(DialogResult.OK, frm.DialogResult);
                Assert.True(Field<Label>(frm, "lblErrTips").Visible);
                // The accepted password is today's date formatted as yyyyMMdd.
                txt.Text = DateTime.Today.ToString("yyyyMMdd");
                // Changing the text alone hides the error label, before OK is pressed again.
                Assert.False(Field<Label>(frm, "lblErrTips").Visible);
                Call(frm, "btnOK_Click");
                Assert.Equal(DialogResult.OK, frm.DialogResult);
            }
        }

        [Fact]
        public void SummaryIsSavedOnTheDesktop()
        {
            SetupConfig.IsInstallProduct = true;
            SetupConfig.CustomerName = "测试商户";
            SetupConfig.DBName = "t" + Guid.NewGuid().ToString("N");
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            Directory.CreateDirectory(desktop);
            string file = Path.Combine(desktop, $"汇食客_{SetupConfig.DBName}安装信息.log");
            try
            {
                using (var frm = new FrmSetupInfo())
                    frm.GetType().GetMethod("DisplayMessage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, null);
                string text = File.ReadAllText(file);
                Assert.Contains("安装注册的商户名称：测试商户", text);
                Assert.Contains(SetupConfig.DBName, text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static string Install(out bool installed)
        {
            using (var frm = new FrmInstall(true))
            {
                frm.Show();
                // btnNext is declared on the base form, and GetField on the derived type does not
                // return a base class's private fields.
                var next = (Button)frm.GetType().BaseType.GetField("btnNext", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
                // The Next button turning on marks the end of the install; DoEvents lets the
                // form's UI-thread updates run, and after 30 seconds the log is read as it stands.
                for (var end = DateTime.Now.AddSeconds(30); !next.Enabled && DateTime.Now < end; )
                    Application.DoEvents();
                installed = Field<bool>(frm, "_installed");
                return Field<TextBox>(frm, "txtLog").Text;
            }
        }

        [Fact]
        public void InstallEndsAtTheFailedDatabaseStep()
        {
            SetupConfig.IsInstallDB = SetupConfig.IsInstallProduct = true;
            SetupConfig.IsInstallLicenseService = false;
            SetupConfig.DBName = "t" + Guid.NewGuid().ToString("N");
            bool installed;
            string log = Install(out installed);
            Assert.Contains("安装失败：未发现SQL SERVER安装位置", log);
            // No mention of the package archive shows the product step never ran after the
            // database step failed.
            Assert.DoesNotContain("Data.zip", log);
            Assert.False(installed);
        }

        [Fact]
        public void ProductSiteWithoutAPortTakesTheSuffixedName()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory, package = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(package);
            // A minimal Web.config, zipped flat into Data.zip next to the test assembly, is the
            // package whose Web.config must end up in the site folder.
            File.WriteAllText(Path.Combine(package, "Web.config"), "<configuration><connectionStrings><add name=\"db\" connectionString=\"\" /></connectionStrings><system.web><authentication><forms name=\"x\" /></authentication></system.web></configuration>");
            new ICSharpCode.SharpZipLib.Zip.FastZip().CreateZip(Path.Combine(dir, "Data.zip"), package, false, null);
            SetupConfig.IsInstallDB = SetupConfig.IsInstallLicenseService = false;
            SetupConfig.IsInstallProduct = true;
            SetupConfig.ProductGuid = "EvmeTor.Setup";
            SetupConfig.ServicesID = 0;
            try
            {
                bool installed;
                string log = Install(out installed);
                // With ServicesID 0, both the site folder and the site name become
                // EvmeTor.Setup.{0} under the base directory.
                string site = Path.Combine(dir, "EvmeTor.Setup.{" + SetupConfig.ServicesID + "}");
                Assert.True(File.Exists(Path.Combine(site, "Web.config")), log);
                Assert.Contains("创建站点EvmeTor.Setup.{" + SetupConfig.ServicesID + "}", log);
                Assert.False(installed);
            }
            finally
            {
                Directory.Delete(package, true);
                File.Delete(Path.Combine(dir, "Data.zip"));
                foreach (var site in Directory.GetDirectories(dir, "EvmeTor.Setup.*"))
                    Directory.Delete(site, true);
                SetupConfig.ProductGuid = "EvmeTor.Setup";
                SetupConfig.ServicesID = 0;
            }
        }

        [Fact]
        public void WebPortSkipsAListeningPort()
        {
            // Holding the first returned port open on loopback must push the next call to a higher
            // port.
            int first = SetupConfig.GetInstallWebPort();
            var listener = new TcpListener(IPAddress.Loopback, first);
            listener.Start();
            try
            {
                Assert.True(SetupConfig.GetInstallWebPort() > first);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
