/*
 * Exercises the WCT3 client's start-up path: it saves the database config, chooses an operating
 * mode and a product, signs a shop in against a local HTTP endpoint and hosts the Web API
 * controllers. The tests share the static ClientContext and the fixed loopback ports 18395 and
 * 18396. For that reason they sit in the "KB" collection, and each test sets the context fields it
 * reads before asserting. The hosting test runs Bootup.Start in a separate AppDomain on an STA
 * thread and talks to it only over HTTP. It then ends that domain's message loop and unloads the
 * domain.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using JalviNo.Dinner.KB.ClientService;
using JalviNo.Dinner.WCT3.Client;
using JalviNo.Dinner.WCT3.Client.CallDialogs;
using Xunit;

namespace Enterprise.Tests.WCT3Client
{
    /// <summary>
    /// The "KB" collection keeps these tests from overlapping other tests that write
    /// ClientContext.Current.
    /// </summary>
    [Collection("KB")]
    public class WCT3ClientTests
    {
        [Fact]
        public void SetupArgumentsModeAndProductSetTheContext()
        {
            // The saved catalog and data source show up in ClientContext after Init, as the later
            // assertions check. The ProductCode given here is replaced by the SetProduct call that
            // follows.
            Bootup.SaveDBConfig(new DataBaseConfig { DataSource = "127.0.0.1", InitialCatalog = "wct3db", UserID = "sa", Password = "x", ProductCode = "isscyms3" });
            Bootup.Init(false, OperatingMode.连锁门店);
            Bootup.SetProduct(ProductCode.美食广场5);

            // Init writes the chosen mode to config/operatingmode.bin as its number in text, so
            // 连锁门店 is stored as "1".
            Assert.Equal("1", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/operatingmode.bin")));
            Assert.Equal("wct3db", ClientContext.Current.InitialCatalog);
            Assert.Contains("Data Source=127.0.0.1;", ClientContext.Current.ConnectionString);
            // SetProduct sets the code string and the product flags together: 美食广场5 gives
            // "issplazav5" with Isplazav5 true, and switching to 星食客3 turns Iscyms3 on.
            Assert.Equal("issplazav5", ClientContext.Current.ProductCode);
            Assert.True(ClientContext.Current.Isplazav5);
            Assert.False(ClientContext.Current.Iscyms3);
            Bootup.SetProduct(ProductCode.星食客3);
            Assert.True(ClientContext.Current.Iscyms3);
        }

        [Fact]
        public void OperatingModeDialogGivesTheChosenModeNumber()
        {
            using (var dialog = new OperatingModeDialog())
            {
                // Show creates the controls and makes them visible. PerformClick does nothing on a
                // button that cannot be selected, so the dialog has to be shown first.
                dialog.Show();
                dialog.Controls.OfType<RadioButton>().Single(r => r.Text == "总部").Checked = true;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
                // Choosing 总部 stores "2" in the dialog's operatingMode field and closes the dialog
                // with OK.
                Assert.Equal("2", dialog.operatingMode);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
        }

        [Fact]
        public void WCTConfigSignsInAndSavesTheShop()
        {
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:18396/");
            http.Start();
            // The fake login server answers a single request. It returns State true with AliUserId
            // S1001 only when the user name and password typed into the form are the last two
            // segments of the login path; any other path gets State false, which leaves the shop
            // id unset. IsBackground lets the process exit if GetContext never returns.
            new Thread(() =>
            {
                var ctx = http.GetContext();
                bool ok = ctx.Request.Url.AbsolutePath == "/api/account/login/wct/secret";
                byte[] body = Encoding.UTF8.GetBytes(ok ? "{\"State\":true,\"Data\":{\"AliUserId\":\"S1001\",\"UserName\":\"wct\"}}" : "{\"State\":false}");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }) { IsBackground = true }.Start();
            // The login request goes to APIUrl, so it is pointed at the listener's prefix before
            // the click.
            ClientContext.Current.APIUrl = "http://127.0.0.1:18396/";
            // An empty ShopConfig is saved first, so a ShopId of S1001 afterwards can only come
            // from this login.
            ConfigMgr.SaveShopConfig(new ShopConfig());
            try
            {
                using (var form = new WCTConfig())
                {
                    form.Show();
                    // The first TextBox in the form's Controls order takes the user name and the
                    // second takes the password.
                    var boxes = form.Controls.OfType<TextBox>().ToArray();
                    boxes[0].Text = "wct";
                    boxes[1].Text = "secret";
                    form.Controls.OfType<Button>().Single(b => b.Text == "登录").PerformClick();
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
                Assert.Equal("S1001", ConfigMgr.GetShopConfig().ShopId);
                Assert.Equal("S1001", ClientContext.Current.ShopId);
            }
            finally
            {
                // Closing the listener frees port 18396 even when an assertion fails.
                http.Close();
            }
        }

        [Fact]
        public void StartServesTheControllersOnLoopbackWithCors()
        {
            // A separate AppDomain with the same setup holds Bootup's statics and its message
            // loop, so AppDomain.Unload can discard them after the test.
            var domain = AppDomain.CreateDomain("wct3", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack runs the static StartHelper inside the new domain. It returns once
                // the server thread has started, not once the server is listening.
                domain.DoCallBack(StartHelper);
                string check = null;
                WebHeaderCollection headers = null;
                // Polls up to 50 times with 200 ms pauses, about 10 seconds, until the controller
                // answers. Connection failures before the server is up raise WebException and are
                // retried.
                for (int i = 0; i < 50 && check == null; i++)
                {
                    try
                    {
                        using (var client = new WebClient())
                        {
                            check = client.DownloadString("http://127.0.0.1:18395/api/Msg/CheckChange");
                            headers = client.ResponseHeaders;
                        }
                    }
                    catch (WebException)
                    {
                        Thread.Sleep(200);
                    }
                }
                // CheckChange returns the JSON string "1", quotes included, and the response
                // carries the wildcard CORS header.
                Assert.Equal("\"1\"", check);
                Assert.Equal("*", headers["Access-Control-Allow-Origin"]);

                // The dish list reads the store's SQL Server, absent here: the call fails.
                var ex = Assert.Throws<WebException>(() => new WebClient().DownloadString("http://127.0.0.1:18395/api/Dish/DishList"));
                // The 500 comes from the failed database connection inside the action.
                // StartHelper's connection string points at port 1 with a 2-second timeout, so the
                // failure comes quickly.
                Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)ex.Response).StatusCode);
                // Application.Exit runs inside the domain and ends the message loop that Start
                // runs there, before the domain is unloaded.
                domain.DoCallBack(Application.Exit);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void StartHelper()
        {
            var thread = new Thread(() =>
            {
                // The connection string is assigned after Init and before Start, so the server
                // starts with the unreachable address.
                Bootup.Init(false, OperatingMode.单店);
                ClientContext.Current.ConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=wct3db;User ID=sa;Password=x;Connect Timeout=2";
                Bootup.Start("1", false);
            });
            // Windows Forms needs a single-threaded apartment for the loop that Start runs. A
            // background thread does not keep the process alive if that loop never exits.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        [Fact]
        public void CorsFilterLeavesAFailedActionToItsOwnError()
        {
            // Builds an executed context that carries an exception and no response, the shape Web
            // API produces when an action throws.
            var failed = new System.Web.Http.Filters.HttpActionExecutedContext(new System.Web.Http.Controllers.HttpActionContext(), new InvalidOperationException("no store database"));
            new CorsActionFilterAttribute().OnActionExecuted(failed);
            // The filter adds no response of its own, so the exception is left in place for Web
            // API to report.
            Assert.Null(failed.Response);
            Assert.Equal("no store database", failed.Exception.Message);
        }
    }
}
