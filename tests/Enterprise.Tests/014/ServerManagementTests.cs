/*
 * Tests the server management tool: screen switching in FrmMain, alarm settings saved and loaded
 * again through ServiceUtility, SMS gateway replies, shop repair and a failing self-check in
 * UCHome3. ServiceUtility holds static state that these tests set directly, such as _configPath,
 * _messagesetting, _listSiteInfo and sm. The static constructor moves _configPath to a unique temp
 * file before any test can save. Pump keeps the WinForms message loop running so background work
 * and timers can report back.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using EVMETOR.ServerManagement;
using EVMETOR.ServerManagement.Models;
using EVMETOR.ServerManagement.UC;
using Xunit;

namespace Enterprise.Tests.ServerManagement
{
    public class ServerManagementTests
    {
        static ServerManagementTests()
        {
            ServiceUtility._configPath = Path.Combine(Path.GetTempPath(), "sm_config_" + Guid.NewGuid().ToString("N") + ".xml");
        }

        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        private static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        private static void Pump(int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(20); }
        }

        [Fact]
        public void FourButtonsSwapTheScreens()
        {
            using (var frm = new FrmMain())
            {
                frm.Show();
                // Gives the form time to place its home screen as the first control in panMain.
                Pump(300);
                var panMain = (Panel)Field(frm, "panMain");
                Assert.IsType<UCHome1>(panMain.Controls[0]);
                foreach (var step in new[] { Tuple.Create("btnCommonService_Click", typeof(UCCommon)), Tuple.Create("btnShopService_Click", typeof(UCShops)),
                    Tuple.Create("btnWarn_Click", typeof(UCMessage)), Tuple.Create("btnHome_Click", typeof(UCHome1)) })
                {
                    Call(frm, step.Item1, null, EventArgs.Empty);
                    // The shop list loads in the background behind the waiting window: wait for it to close.
                    var end = DateTime.Now.AddSeconds(20);
                    // The do-while pumps at least once, so a screen that opens no waiting window
                    // still gets its handler's work processed.
                    do Pump(100); while (DateTime.Now < end && Application.OpenForms.Cast<Form>().Any(f => f is WaitingFrm));
                    Assert.IsType(step.Item2, panMain.Controls[0]);
                    Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is WaitingFrm);
                }
            }
        }

        [Fact]
        public void AlarmSettingsSaveEncryptedAndLoadUnderTheSameKey()
        {
            // Starts from no file so the save writes a fresh config; File.Delete does nothing when
            // the file is absent.
            File.Delete(ServiceUtility._configPath);
            var uc = new UCMessage();
            ((TextBox)Field(uc, "txtIntal")).Text = "10";
            ((TextBox)Field(uc, "txtuserid")).Text = "smsuser";
            ((TextBox)Field(uc, "txtpass")).Text = "pw123";
            ((TextBox)Field(uc, "txtTel")).Text = "13800000001,13800000002";
            Call(uc, "SaveConfig");
            Assert.Equal("pw123", ServiceUtility._messagesetting.link_net_pass);
            // The in-memory setting keeps the password readable, while the file holds it in
            // another form.
            Assert.DoesNotContain("pw123", File.ReadAllText(ServiceUtility._configPath));

            // Loading from the file again must decrypt the password with the same key and parse
            // the interval text to 10.
            ServiceUtility.InitMessage();
            Assert.Equal("pw123", ServiceUtility._messagesetting.link_net_pass);
            Assert.Equal("13800000001,13800000002", ServiceUtility._messagesetting.link_net_tel);
            Assert.Equal(10, ServiceUtility._messagesetting.interval);
            Assert.False(ServiceUtility._messagesetting.Status);
        }

        [Fact]
        public void MessagePostReadsTheGatewayCode()
        {
            // A port from 18000 to 18999 lowers the chance of a clash with a port already in use.
            var port = 18000 + new Random().Next(1000);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string query = null;
            // Replies go out in order: the first call gets a success code, the second a failure
            // code.
            var replies = new[] { "0/12345", "-3" };
            var server = new Thread(() =>
            {
                foreach (var reply in replies)
                {
                    var ctx = listener.GetContext();
                    query = ctx.Request.RawUrl;
                    var bytes = Encoding.ASCII.GetBytes(reply);
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
            server.Start();
            try
            {
                ServiceUtility._messagesetting = new MessageSettingModel
                {
                    link_net_ref = "http://127.0.0.1:" + port + "/?",
                    link_net_user = "smsuser",
                    link_net_pass = "pw123",
                    link_net_tel = "13800000001",
                    link_net_messname = "【店】"
                };
                string err = null;
                Assert.True(ServiceUtility.MessagePost("商户[A]异常", ref err));
                Assert.Equal("短信发送成功！", err);
                // query still holds the first request here; the content is the message with the
                // signature name appended, encoded in gb2312. Case is ignored because
                // percent-escape hex digits may be upper or lower case.
                Assert.Contains("content=" + HttpUtility.UrlEncode("商户[A]异常【店】", Encoding.GetEncoding("gb2312")), query, StringComparison.OrdinalIgnoreCase);
                Assert.False(ServiceUtility.MessagePost("x", ref err));
                // The code -3 becomes the wrong-password failure text.
                Assert.Equal("短信发送失败：当前密码错误", err);
            }
            finally
            {
                server.Join(5000);
                listener.Stop();
            }
        }

        [Fact]
        public void ShopRepairNeedsTheDatabaseThenStartsThePoolOnServicePortLess100()
        {
            var shop = new ShopViewModel { DbName = "shopdb", ConnectionString = "Data Source=127.0.0.1;Initial Catalog=shopdb;User ID=u;Password=p;Connect Timeout=2" };
            // With no database reachable, the status records a database error, and repair refuses
            // with a message naming the database.
            shop.GetCurrentVersion();
            Assert.StartsWith("数据库异常：", shop.SqlStatus);
            string msg = null;
            Assert.False(ServiceUtility.ShopRepair(shop, ref msg));
            Assert.Contains("shopdb", msg);

            var pool = ServiceUtility.sm.ApplicationPools.Add("shopA");
            pool.Stop();
            ServiceUtility._listSiteInfo = new System.Collections.Generic.List<SiteInfo> { new SiteInfo { Name = "shopA", Port = "8000" } };
            // Service port 8100 minus 100 gives 8000, the port of site shopA, so repair starts the
            // stopped pool of that name.
            var ok = new ShopViewModel { SqlStatus = "正常", BSStatus = "无法连接到远程服务器", ServiceStatus = "正常", ServicePort = "8100" };
            Assert.True(ServiceUtility.ShopRepair(ok, ref msg));
            Assert.Equal(Microsoft.Web.Administration.ObjectState.Started, pool.State);
        }

        [Fact]
        public void CheckThatThrowsIsNotReportedAsDone()
        {
            // Here ServiceController.GetServices is not implemented, so the soft-lock check throws.
            var closer = new System.Windows.Forms.Timer { Interval = 200 };
            // Every 200 ms, closes any open MessageBoxForm so a modal error box does not stall the
            // pumped loop.
            closer.Tick += (s, e) => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.Close(); };
            using (var frm = new Form())
            {
                var uc = new UCHome3();
                frm.Controls.Add(uc);
                frm.Show();
                closer.Start();
                uc.StartCheck();
                var worker = (System.ComponentModel.BackgroundWorker)Field(uc, "_backgroundWorker");
                var end = DateTime.Now.AddSeconds(30);
                // Waits up to 30 seconds for the background check to finish, then pumps a little
                // longer so its completion handler can update the label.
                do Pump(100); while (DateTime.Now < end && worker.IsBusy);
                Pump(300);
                closer.Stop();
                Assert.Equal("检测失败", ((Label)Field(uc, "lbCurrentCheck")).Text);
            }
        }
    }
}
