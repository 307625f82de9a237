/*
 * Tests the screen installer's form logic by calling its private methods through reflection:
 * copying an unzipped package into a site directory, writing the site config, and running the
 * system check. The copy test builds a small tree, zips and unzips it, then reads the form's
 * private _installed list to see which paths each copy recorded. The config test sets the static
 * InstallConfig.Current before calling SaveConfig, which reads it. The check test uses a WinForms
 * timer to close the message box that the check shows, while the test thread pumps messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using JALVINO.Screen.Install;
using JALVINO.Screen.Install.InsHelper;
using JALVINO.Screen.Install.Model;
using Xunit;

namespace Enterprise.Tests.ScreenInstall
{
    public class ScreenInstallTests
    {
        /// <summary>
        /// Finds a non-public instance method of FrmInstall by name and invokes it on target. It
        /// returns the method's result, or null for a void method.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            return typeof(FrmInstall).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void PackageIsUnzippedAndCopiedWithTheSiteRules()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string src = Path.Combine(root, "src");
            Directory.CreateDirectory(Path.Combine(src, "js"));
            File.WriteAllText(Path.Combine(src, "Login.html"), "login");
            File.WriteAllText(Path.Combine(src, "Web.config"), "<configuration/>");
            File.WriteAllText(Path.Combine(src, "WebLibrary.dll"), "x");
            File.WriteAllText(Path.Combine(src, "js", "Web.config"), "<configuration/>");
            File.WriteAllText(Path.Combine(src, "js", "a.js"), "var a;");
            string zip = Path.Combine(root, "Data.zip");
            // The zip of src is recursive, so js/ keeps its folder inside the archive.
            new FastZip().CreateZip(zip, src, true, null);
            try
            {
                string unzip = Path.Combine(root, "Data");
                ZipHelper.UnZipFile(zip, unzip, "");
                using (var frm = new FrmInstall())
                {
                    string site = Path.Combine(root, "site");
                    // With the last argument true, the top-level Web.config is copied, while
                    // js/Web.config and WebLibrary.dll are not.
                    Call(frm, "CopyDir", unzip, site, true);
                    Assert.True(File.Exists(Path.Combine(site, "Login.html")));
                    Assert.True(File.Exists(Path.Combine(site, "Web.config")));
                    Assert.True(File.Exists(Path.Combine(site, "js", "a.js")));
                    Assert.False(File.Exists(Path.Combine(site, "js", "Web.config")));
                    Assert.False(File.Exists(Path.Combine(site, "WebLibrary.dll")));
                    var installed = (List<string>)typeof(FrmInstall).GetField("_installed", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
                    // The first two entries are the site root and js. Adding the three copied
                    // files (Login.html, Web.config and a.js) makes five entries.
                    Assert.Equal(new[] { site, Path.Combine(site, "js") }, installed.GetRange(0, 2));
                    Assert.Equal(5, installed.Count);

                    string existing = Path.Combine(root, "existing");
                    Directory.CreateDirectory(existing);
                    File.WriteAllText(Path.Combine(existing, "Login.html"), "old");
                    // The list is cleared so the second copy's entries are checked on their own.
                    installed.Clear();
                    // With false, even the top-level Web.config is not copied, and a file that
                    // already existed at the target is not recorded in _installed.
                    Call(frm, "CopyDir", unzip, existing, false);
                    Assert.False(File.Exists(Path.Combine(existing, "Web.config")));
                    Assert.DoesNotContain(Path.Combine(existing, "Login.html"), installed);
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ConfigHoldsTheSiteSettingsWithAnEncryptedPassword()
        {
            string site = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(site);
            // SaveConfig reads InstallConfig.Current and writes JALVINO.Screen.config into
            // WebSite.PhysicalPath, so these fields are set first.
            InstallConfig.Current.ProductName = "HSK9";
            InstallConfig.Current.WebSite = new WebSiteModel { PhysicalPath = site };
            InstallConfig.Current.DbInfo = new DbInfoModel { DbAddress = "127.0.0.1", DbName = "screen", LoginName = "sa", Password = "secret", Weburl = "http://127.0.0.1:8080" };
            try
            {
                using (var frm = new FrmInstall())
                    Call(frm, "SaveConfig");
                var doc = new XmlDocument();
                doc.Load(Path.Combine(site, "JALVINO.Screen.config"));
                Assert.Equal("screen", doc.SelectSingleNode("/Configuration/DbName").InnerText);
                Assert.Equal("HSK9", doc.SelectSingleNode("/Configuration/ProductName").InnerText);
                string pwd = doc.SelectSingleNode("/Configuration/Password").InnerText;
                // The password is stored DES-encrypted, and LockHelper.DESDecrypt gives back the
                // original text.
                Assert.NotEqual("secret", pwd);
                Assert.Equal("secret", JALVINO.Tool.Common.LockHelper.DESDecrypt(pwd));
            }
            finally
            {
                Directory.Delete(site, true);
            }
        }

        [Fact]
        public void CheckThatThrowsDoesNotPass()
        {
            // Here the CPU probe needs kernel32, so every run ends in the error path.
            int boxes = 0;
            // This Windows Forms timer ticks on this thread only while messages are pumped. Every
            // 200 ms it closes any open form whose type is named MessageBoxForm and counts it.
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) { f.Close(); boxes++; } };
            using (var frm = new FrmCheck())
            {
                closer.Start();
                frm.Show();
                // Pumps messages for up to 20 seconds, or until the first box has been closed.
                for (var end = DateTime.Now.AddSeconds(20); boxes == 0 && DateTime.Now < end; )
                    Application.DoEvents();
                closer.Stop();
                // Exactly one box is shown and isPass stays false, so the failed check does not
                // pass.
                Assert.Equal(1, boxes);
                Assert.False((bool)typeof(FrmCheck).GetField("isPass", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm));
            }
        }
    }
}
