/*
 * Tests the FrmWaitWx payment-wait dialog against a PayGateway on port 18927 that is shared by
 * every test in the class. The constructor resets the gateway's trade state and query counter,
 * accepts any server certificate, and points GParam at the gateway and at a new temp file. Run
 * shows the dialog modally on its own STA thread and drives it from a timer callback. Once that
 * thread ends, the tests check the form's state and the day's ini log.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DalreVo;
using LibBarcodePay;
using Xunit;

namespace Enterprise.Tests.DalreVo
{
    [Collection("WinForms")]
    public class FrmWaitWxTests : IDisposable
    {
        /// <summary>
        /// Static, so one gateway serves every test; its state is reset in the constructor, not
        /// recreated.
        /// </summary>
        private static readonly PayGateway.PayGateway gateway = new PayGateway.PayGateway(18927);

        public FrmWaitWxTests()
        {
            gateway.TradeState = "USERPAYING";
            gateway.QueryCount = 0;
            // The stand-in's certificate is self-signed: this test trusts it for its own requests.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;
            GParam.domain_name = "127.0.0.1:18927";
            GParam.EnableCancelBtnTimeOut = 1;
            // GetTempFileName creates a new empty file, so each test starts with its own
            // last-query file.
            GParam.LastQueryOrderIniFname = Path.GetTempFileName();
        }

        public void Dispose()
        {
            // Setting the callback to null restores default certificate validation for later
            // tests.
            ServicePointManager.ServerCertificateValidationCallback = null;
        }

        private static WxPayInfo NewPay()
        {
            // Ticks make out_trade_no unique, so each test reads its own key in the day ini.
            // total_fee 1250 shows in the log as 12.50, that is 1250 / 100.
            return new WxPayInfo() { wxpay_serverip = "localhost", out_trade_no = "T" + DateTime.Now.Ticks, flow_no = "1", total_fee = 1250, auth_code = "134567890123456789" };
        }

        private static string DayIni(WxPayInfo pay)
        {
            // The log is read from txt/WX plus today's date and .ini, beside the FrmWaitWx
            // assembly. The value under this trade number is returned, or "" if there is none, so
            // a run that crosses midnight looks in a different file.
            string ini = Path.Combine(Path.GetDirectoryName(typeof(FrmWaitWx).Assembly.Location), "txt", "WX" + DateTime.Now.ToString("yyyy-MM-dd") + ".ini");
            return SIIniFile.GetLocalSysParam(GParam.IniSectionName, pay.out_trade_no, "", ini);
        }

        // Mono's WinForms context marshals to the first thread in the process that made a control, which in a test
        // run need not be this one: the workers report back through the dialog itself.
        private class FormContext : SynchronizationContext
        {
            public Form Form;
            /// <summary>
            /// Posted work is run through BeginInvoke on the dialog's own thread, which requires
            /// the form's handle to exist.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) { Form.BeginInvoke(d, state); }
        }

        // Shows the dialog on its own UI thread, as a program's main thread would, and calls onTick every 0.3 s.
        private static FrmWaitWx Run(WxPayInfo pay, WxReturnToProduct rt, Action<FrmWaitWx> onTick)
        {
            FrmWaitWx frm = null;
            Thread ui = new Thread(() =>
            {
                // frm is assigned on the UI thread and read by the caller only after Join, once
                // that thread has finished.
                frm = new FrmWaitWx(pay, pay.ShallowCopy(), MyTradeType.pay, rt);
                FormContext ctx = new FormContext() { Form = frm };
                // The context is installed only once the handle exists, because BeginInvoke fails
                // before that.
                frm.HandleCreated += (s, e) => SynchronizationContext.SetSynchronizationContext(ctx);
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer() { Interval = 300 };
                // After 60 seconds the dialog is closed, so a test whose end condition never
                // arrives fails its assertions rather than hanging.
                DateTime stop = DateTime.Now.AddSeconds(60);
                t.Tick += (s, e) => { if (DateTime.Now > stop) frm.Close(); else onTick(frm); };
                t.Start();
                frm.ShowDialog();
                t.Dispose();
            });
            // WinForms dialogs require a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            return frm;
        }

        [Fact]
        public void PayPollsWhileUnpaidAndEndsWhenTheGatewaySaysPaid()
        {
            WxPayInfo pay = NewPay();
            WxReturnToProduct rt = new WxReturnToProduct();
            // The gateway reports SUCCESS only once it has been queried at least twice, so the
            // dialog must keep polling while the state is USERPAYING.
            FrmWaitWx frm = Run(pay, rt, f => { if (gateway.QueryCount >= 2) gateway.TradeState = "SUCCESS"; });
            Assert.Equal(wxpay_trade_state.SUCCESS, frm.trade_status);
            Assert.Equal("支付成功！", frm.LabelReturnMsg);
            Assert.Equal(pay.out_trade_no, rt.out_trade_no);
            Assert.Contains("12.50,成功", DayIni(pay));
        }

        [Fact]
        public void CancelTwiceWhileUnpaidClosesAsCancelled()
        {
            WxPayInfo pay = NewPay();
            int clicks = 0;
            FrmWaitWx frm = Run(pay, new WxReturnToProduct(), f =>
            {
                Button exit = (Button)f.Controls.Find("btnExit", true)[0];
                // The first click happens as soon as Exit is enabled. The second happens only once
                // btnOK has become visible after the first. clicks caps the total at 2.
                if (exit.Enabled && clicks < 2 && (clicks == 0 || f.Controls.Find("btnOK", true)[0].Visible)) { clicks++; exit.PerformClick(); }
            });
            Assert.Equal(2, clicks);
            Assert.Equal(wxpay_trade_state.USERPAYING, frm.trade_status);
            Assert.Contains(",取消,", DayIni(pay));
        }
    }
}
