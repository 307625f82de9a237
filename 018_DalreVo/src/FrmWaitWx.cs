/*
 * Runs one scan-to-pay operation behind a borderless wait dialog and hands the outcome back
 * through public status properties, LabelReturnMsg and the WxReturnToProduct object. Load picks a
 * BackgroundWorker from the trade type: a pay request to V2MicroPay whose encrypted reply part is
 * checked, a refund to V2Refund or a configured refund3 endpoint, a network test, or order
 * queries. Pay results that leave the outcome open switch the mode to payquery and start a query
 * loop that re-runs every five seconds until QueryRstPorc reaches a final state or the operator
 * cancels. A one-second timer forces the window to the front, counts down and enables the cancel
 * button. The cancel button acts differently depending on EnableCancelWhenPay and on whether the
 * operator has already been asked once. Progress is also written to ini files: a last-query-order
 * file that DelLast removes once the outcome is settled, and a daily log of order amount and
 * status.
 */
using LibBarcodePay;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace DalreVo
{
    /// <summary>
    /// Wait dialog for one payment, refund, query or network-test run. The caller picks the mode
    /// through MyTradeType and, after the dialog closes, reads trade_status, refund_status,
    /// NetTestRst and LabelReturnMsg, plus the fields written into the WxReturnToProduct object it
    /// passed in.
    /// </summary>
    public class FrmWaitWx : Form
    {
        private System.ComponentModel.IContainer components;
        private Label lblLoading;
        private System.Windows.Forms.Timer timer1;
        private Label lblMsg;
        private BackgroundWorker bwQuery;
        private BackgroundWorker bwTrans;
        private BackgroundWorker bwRefund;
        private Label lblTick;
        /// <summary>
        /// Outcome of a pay or query run. It stays NOTPAY unless a query result, a successful pay
        /// response or a reversal sets it, so a dialog closed on an early error path reports
        /// NOTPAY.
        /// </summary>
        private wxpay_trade_state _trade_status = wxpay_trade_state.NOTPAY;
        /// <summary>
        /// _copypay is the body sent to the /wxpay/reverse and /wxpay/refundquery endpoints, while
        /// _payinfo supplies the server IP and feeds the V2 request models.
        /// </summary>
        private WxPayInfo _copypay;
        private DateTime dtiStart = DateTime.Now;
        private bool IsProc = false;
        /// <summary>
        /// Number of polling rounds started by bwQuery_DoWork. It is shown in lblLoading while in
        /// payquery mode and logged after each round.
        /// </summary>
        private int queryCount = 0;
        /// <summary>
        /// Starts as PROCESSING, so a refund that fails or throws is reported to the caller as
        /// PROCESSING. Besides the public setter, only bwRefund_RunWorkerCompleted and refundquery
        /// change it.
        /// </summary>
        private wxpay_refund_status _refund_status = wxpay_refund_status.PROCESSING;
        /// <summary>
        /// _flagCountDown keeps the starting value while countDown drops by one per timer1 tick,
        /// floored at 0. Their difference is the number of elapsed seconds that decides when
        /// btnExit is enabled.
        /// </summary>
        private int _flagCountDown = 120;
        private int countDown = 120;

        /// <summary>
        /// Read-only for callers. It is set internally by QueryRstPorc, the pay completion handler,
        /// the reversal paths and bwCancel_RunWorkerCompleted.
        /// </summary>
        public wxpay_trade_state trade_status
        {
            get { return this._trade_status; }
        }

        public wxpay_refund_status refund_status
        {
            get { return this._refund_status; }
            set { this._refund_status = value; }
        }

        /// <summary>
        /// Latest V2OrderQuery answer, handed from bwQuery_DoWork to bwQuery_RunWorkerCompleted. It
        /// is reset to null before each call, so a throwing query is seen as no answer.
        /// </summary>
        private WxPayReturnInfo _queryretinfo = null;
        /// <summary>
        /// Mode chosen by the caller. The pay path switches it to payquery when the result is open,
        /// which makes DisplayLblMsg start showing the query counter.
        /// </summary>
        public MyTradeType _TradeType;

        public bool ManualCancel
        {
            get;
            set;
        }
        private int _btnClick = 0;//顾客确认支付的按钮的点击次数

        private Button btnOK;

        private Button btnExit;

        /// <summary>
        /// Message for the caller describing why the dialog closed. Failure and query paths set it,
        /// while the direct pay-success path leaves it unchanged.
        /// </summary>
        public string LabelReturnMsg
        {
            get;
            set;
        }

        /// <summary>
        /// Receives the payment or refund details (transaction id, amount, openid and so on). It is
        /// filled in place, so the caller sees the values after the dialog closes.
        /// </summary>
        private WxReturnToProduct RT;
        private Panel pnlMain;
        private WxPayInfo _payinfo;
        /// <summary>
        /// Prompt put back into lblMsg when a pay response says the customer is still paying.
        /// </summary>
        private string _preMsg = "等待顾客输入密码确认付款，请提示顾客输入密码";
        /// <summary>
        /// The pay, query and refund workers catch every exception and park it in these fields. The
        /// matching RunWorkerCompleted handler then reads it on the UI thread, so e.Error never
        /// carries these exceptions.
        /// </summary>
        private System.Exception _exTradePay;
        private System.Exception _exTradeQuery;
        private System.Exception _exTradeRefund;
        private System.Exception _exRefundQuery;
        private System.Exception _exTradeClose;
        /// <summary>
        /// First holds the raw V2MicroPay JSON. CreateTrans then replaces it with the re-serialized
        /// response, whose codes may come from the decrypted payload, and
        /// bwTrans_RunWorkerCompleted parses that.
        /// </summary>
        private string strCTRst = string.Empty;
        /// <summary>
        /// Type, message and stack trace of a pay exception, plus those of the inner exception. It
        /// is built only for the log line.
        /// </summary>
        private string reqExStr = "";
        /// <summary>
        /// Raw response of the refund request, parsed by bwRefund_RunWorkerCompleted.
        /// </summary>
        private string strCRefund = string.Empty;
        private System.Windows.Forms.Timer tmrEnableCancelBtn;
        private string _queryingDetMsg = "";

        public bool _stopQueryBw//用于防止FrmInputPwd中Timer短时间内大量处理层层堆叠导致界面卡死
        {
            get;
            set;
        }

        /// <summary>
        /// When set, payquery mode makes a single immediate query and closes whatever the answer,
        /// instead of polling every five seconds.
        /// </summary>
        public bool QueryThenCloseWin { get; set; }

        private System.Windows.Forms.Timer tmrWaitAndClose;
        private BackgroundWorker bwTestBeforePay;
        /// <summary>
        /// True when the network-test request finished without throwing. It is set only in
        /// testbeforepay mode.
        /// </summary>
        public bool NetTestRst { get; set; }
        private BackgroundWorker bwCancel;
        private PictureBox pbxHeaderLogo;
        private BackgroundWorker bwAgainQuery;
        private int _cancel30cnt = 30;//点击取消按钮后30秒内继续显示查询次数，30秒后再取消
        private Label lbl30CancelCnt;
        private Label lbl30CancelTip;

        /// <summary>
        /// Only stores the inputs; nothing runs until Load, which starts the worker for tradeType.
        /// lblTick starts at the 120-second countdown value.
        /// </summary>
        public FrmWaitWx(WxPayInfo inpayinfo, WxPayInfo incopypay, MyTradeType tradeType, WxReturnToProduct INRT)
        {
            this.InitializeComponent();
            this._payinfo = inpayinfo;
            this._copypay = incopypay;
            this.RT = INRT;
            this._TradeType = tradeType;
            lblTick.Text = countDown.ToString();
            _queryingDetMsg = "等待顾客输入密码确认付款，请提示顾客输入密码";
        }

        /// <summary>
        /// Adjusts the layout and labels for the chosen mode, then starts timer1 and one worker.
        /// That worker is bwTrans for pay, bwRefund for refund, bwTestBeforePay for testbeforepay,
        /// and bwQuery for payquery or any other value.
        /// </summary>
        private void FrmInitData_Load(object sender, EventArgs e)
        {
            try
            {
                #region 操作界面窗体位置
                //操作界面窗口窗体
                if (!string.IsNullOrEmpty(GParam.WindowMax) && GParam.WindowMax == "1")
                {
                    this.WindowState = FormWindowState.Maximized;//设置窗口最大化
                    // In a maximized window the panel keeps its designed size, so it is centred by
                    // hand. For a 1920-pixel-wide window and the 551-pixel panel, the offset is
                    // 1369 / 2 = 684.5, formatted with no decimals and parsed back to a whole
                    // pixel.
                    int centerX_savespstore = int.Parse(((decimal)(this.Width - pnlMain.Width) / 2m).ToString("F0"));//使弹出窗体水平居中
                    int centerY_savespstore = int.Parse(((decimal)(this.Height - pnlMain.Height) / 2m).ToString("F0"));//使弹出窗体垂直居中
                    this.pnlMain.Location = new Point(centerX_savespstore, centerY_savespstore);//使弹出窗体居中
                }
                #endregion
                // Each mode only changes the texts and the cancel button here; the worker is
                // chosen further down.
                if (this._TradeType == MyTradeType.pay)
                {
                    lblLoading.Text = "正在创建交易，请稍等";
                }
                if (this._TradeType == MyTradeType.refund)
                {
                    lblLoading.Text = "正在退款，请稍等";
                    btnExit.Visible = false;//退款时不显示取消按钮，不允许退款时被取消
                }
                if (this._TradeType == MyTradeType.payquery)//直接查询
                {
                    this.lblMsg.Text = _queryingDetMsg;
                    this.lblMsg.Visible = true;

                    // A one-shot query has nothing to cancel and closes by itself, so the cancel
                    // button and its 30-second tip are hidden.
                    if (this.QueryThenCloseWin)
                    {
                        lblMsg.Text = "正在查询交易状态！"; lblLoading.Text = "正在查询交易状态！"; btnExit.Visible = false;
                        lbl30CancelCnt.Visible = false; lbl30CancelTip.Visible = false;
                    }
                }
                if (this._TradeType == MyTradeType.testbeforepay)
                {
                    lblLoading.Text = "正在检查网络，请稍等";
                    btnExit.Visible = false;
                }
                // timer1 drives the one-second countdown, the 30-second tip and the cancel-button
                // enabling for the rest of the dialog's life.
                this.timer1.Enabled = true;
                if (this._TradeType == MyTradeType.pay)
                {
                    this.bwTrans.RunWorkerAsync();
                }
                else if (this._TradeType == MyTradeType.refund)
                {
                    this.bwRefund.RunWorkerAsync();
                }
                else if (this._TradeType == MyTradeType.testbeforepay)
                {
                    this.bwTestBeforePay.RunWorkerAsync();
                }
                else
                {
                    this.bwQuery.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown in a top-most message box.
                GLog.WLog("FrmInitData_Load ex:" + ex.Message);
                MU.ShowOK_top("FrmInitData_Load ex:" + ex.Message);
            }
        }

        /// <summary>
        /// Runs every 1000 ms. It pulls the dialog to the foreground, lowers both counters,
        /// refreshes the labels and enables btnExit once enough seconds have passed.
        /// </summary>
        public void timer1_Tick(object sender, EventArgs e)
        {
            //强制窗体置顶的指令
            try
            {
                IntPtr hwnd;
                // Looks up a top-level window by the form caption and activates it. Any failure of
                // the native calls is ignored so the countdown still runs.
                hwnd = SINativeMethods.FindWindow(null, this.Text);
                SINativeMethods.SetForegroundWindow(hwnd);
            }
            catch { }

            // Both counters stop at 0 rather than going negative, so the labels never show
            // negative seconds.
            this.countDown--;
            if (countDown <= 0)
            {
                countDown = 0;
            }
            // The 30-second tip is display only; whether btnExit is enabled is decided by the
            // elapsed-seconds check below.
            this._cancel30cnt--;
            if (this._cancel30cnt <= 0) { this._cancel30cnt = 0; }
            if (!this.IsDisposed)
            {
                this.DisplayLblMsg();
            }

            // Elapsed seconds are 120 minus countDown. With EnableCancelBtnTimeOut of 30, the
            // button is enabled on the tick where countDown reaches 90. Because countDown floors
            // at 0, a timeout above 120 is never reached. The !Enabled check limits the image swap
            // and focus to the tick that enables the button.
            if (Math.Abs(_flagCountDown) - Math.Abs(countDown) >= GParam.EnableCancelBtnTimeOut && !btnExit.Enabled)
            {
                btnExit.Enabled = true;
                btnExit.BackgroundImage = global::DalreVo.Properties.Resources.微信_取消_正常;
                btnExit.Focus();
            }
        }

        /// <summary>
        /// Refreshes the countdown and the 30-second tip every tick. The tip labels are hidden once
        /// the tip counter reaches 0, and the query counter replaces lblLoading only in payquery
        /// mode.
        /// </summary>
        private void DisplayLblMsg()
        {
            lblTick.Text = countDown.ToString();//设置提示秒数
            lbl30CancelCnt.Text = this._cancel30cnt.ToString();
            if (this._cancel30cnt <= 0) { lbl30CancelCnt.Visible = false; lbl30CancelTip.Visible = false; }
            if (_TradeType == MyTradeType.payquery)
            {
                lblLoading.Text = "正在查询交易状态(" + queryCount.ToString() + "次)";
                lblLoading.Visible = true;
            }
        }

        /// <summary>
        /// Asks the host in _payinfo.wxpay_serverip, on port 18916, for the refund status, sending
        /// _copypay and running on the calling thread. The embedded org_xml_wx document is read
        /// only when both return_code and result_code are SUCCESS.
        /// </summary>
        private void refundquery()
        {
            if (this.refund_status == wxpay_refund_status.SUCCES)
            {
                this.timer1.Enabled = false;
                this.Close();
            }

            WebClient wc = new WebClient();
            wc.Headers["Content-Type"] = "application/json";
            wc.Encoding = Encoding.UTF8;

            string strBody = JsonConvert.SerializeObject(this._copypay);

            string ipaddress = _payinfo.wxpay_serverip;
            // Blocks until the server answers.
            string response = wc.UploadString("http://" + ipaddress + ":18916/wxpay/refundquery", "POST", strBody);

            WxPayReturnInfo retinfo = JsonConvert.DeserializeObject<WxPayReturnInfo>(response);
            if (retinfo != null
              && !string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS"
              && !string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS")
            {
                // Default used when the XML is missing, malformed or lacks the element. It matches
                // none of the branches below, so the dialog stays open.
                string org_refund_status = "NOTPAY";
                string res_status = string.Empty;
                try
                {
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(retinfo.org_xml_wx);
                    // The last refund's status sits in a numbered element. With refund_count 1 the
                    // path is xml/refund_status_0; with refund_count 3 it is xml/refund_status_2.
                    int refundIdX = retinfo.refund_count - 1;
                    string node = string.Format(@"xml/refund_status_{0}", refundIdX);
                    XmlNode xmlNode = xml.SelectSingleNode(node);
                    if (xmlNode != null)
                    {
                        org_refund_status = xmlNode.InnerText;
                    }
                }
                catch
                {
                    // ignored
                }
                // Each recognised status sets _refund_status, stops timer1 and closes the dialog.
                if (org_refund_status == "NOTSURE")
                {
                    this.timer1.Enabled = false;
                    this._refund_status = wxpay_refund_status.NOTSURE;
                    lblLoading.Text = "交易已关闭，支付失败！";
                    this.Close();
                    return;
                }
                if (org_refund_status == "CHANGE")
                {
                    this.timer1.Enabled = false;
                    this._refund_status = wxpay_refund_status.CHANGE;
                    lblLoading.Text = "交易已撤销，支付失败！";
                    this.Close();
                    return;
                }
                // PROCESSING shares this branch but is reported as PROCESSING, not as success.
                if (org_refund_status == "SUCCES" || org_refund_status == "PROCESSING")
                {
                    this.timer1.Enabled = false;
                    this._refund_status = wxpay_refund_status.SUCCES;
                    if (org_refund_status == "PROCESSING")
                    {
                        this._refund_status = wxpay_refund_status.PROCESSING;
                    }
                    lblLoading.Text = "支付成功！";
                    this.Close();
                }
            }
            return;
        }

        /// <summary>
        /// 交易撤销，按取消按钮，查询按钮无关
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnESC_Click(object sender, EventArgs e)
        {
            // Asks the operator to confirm, then posts _copypay to /wxpay/reverse on the calling
            // thread. It repeats while the server answers FAIL with recall Y, or while the
            // operator chooses to retry after an exception.
            if (MessageBox.Show("是否撤销交易？" + Environment.NewLine +
                "如果此订单用户支付失败，微信支付系统会将此订单关闭；" + Environment.NewLine + "如果用户支付成功，微信支付系统会将此订单资金退还给用户。", "",
                MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            // Counts recall answers. The first two retry silently; from the third on, each retry
            // needs the operator's Yes. For example, three FAIL/Y answers give two silent retries
            // and then a prompt.
            int loopcnt = 0;

            while (true)
            {
                try
                {
                    string strBody = JsonConvert.SerializeObject(this._copypay);

                    string ipaddress = _payinfo.wxpay_serverip;
                    string response = string.Empty;

                    GLog.WLog("开始撤销");

                    string wxpayURL = "http://" + ipaddress + ":18916/wxpay/reverse";
                    byte[] byteDate = Encoding.UTF8.GetBytes(strBody);
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(wxpayURL);
                    // Both timeouts are GParam.httpTimeOut seconds converted to the milliseconds
                    // HttpWebRequest expects; a value of 10 gives 10000 ms.
                    request.Timeout = GParam.httpTimeOut * 1000;
                    request.ReadWriteTimeout = GParam.httpTimeOut * 1000;
                    request.Method = "POST";
                    request.ContentType = "application/json;charset=utf-8";
                    request.ContentLength = byteDate.Length;

                    using (Stream postStream = request.GetRequestStream())
                    {
                        postStream.Write(byteDate, 0, byteDate.Length);
                    }

                    HttpWebResponse res = request.GetResponse() as HttpWebResponse;
                    // The 800-byte array is replaced by the whole body, which is copied into a
                    // MemoryStream in 1024-byte reads until Read returns 0.
                    byte[] Res = new byte[800];
                    using (Stream resStream = res.GetResponseStream())
                    {
                        int readSize = 1024;
                        int count = 0;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            byte[] buffer = new byte[readSize];
                            do
                            {
                                count = resStream.Read(buffer, 0, readSize);
                                ms.Write(buffer, 0, count);
                            } while (count > 0);
                            Res = ms.ToArray();
                        }
                    }
                    response = System.Text.Encoding.UTF8.GetString(Res);

                    GLog.WLog("撤销结束，结果：" + response);

                    WxPayReturnInfo retinfo = JsonConvert.DeserializeObject<WxPayReturnInfo>(response);
                    // Only a SUCCESS return_code is examined further; any other answer falls
                    // through to the break and the final exit prompt.
                    if (retinfo != null
                        && !string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS")
                    {
                        if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS")
                        {
                            this.timer1.Enabled = false;
                            this._trade_status = wxpay_trade_state.CLOSED;
                            lblLoading.Text = "交易撤销成功";
                            this.Close();
                            return;
                        }
                        // FAIL with recall Y is treated as retryable. FAIL without Y, or any other
                        // result_code, falls to the break.
                        if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "FAIL"
                            && !string.IsNullOrEmpty(retinfo.recall) && retinfo.recall.Trim().ToUpper() == "Y")
                        {
                            loopcnt++;
                            if (loopcnt >= 3 && MessageBox.Show("交易撤销失败，是否重试？" + Environment.NewLine +
                                "是：继续重试撤销。" + Environment.NewLine + "否：退出交易。", "",
                                                           MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                this.timer1.Enabled = false;
                                this.Close();
                                return;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                    // Any exception, timeouts included, asks whether to retry; Yes restarts the
                    // request without touching loopcnt.
                    if (MessageBox.Show("交易撤销失败，是否重试？" + Environment.NewLine + "是：继续重试撤销。" +
                        Environment.NewLine + "否：退出交易。" + ee.Message, "", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        this.timer1.Enabled = false;
                        this.Close();
                        return;
                    }
                    else
                    {
                        continue;
                    }
                }
                // Reached for any answer that is neither a success nor a retryable FAIL.
                break;
            }
            // Answering No leaves the dialog open with timer1 still running.
            if (MessageBox.Show("交易撤销失败，是否退出交易？", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.timer1.Enabled = false;
                this.Close();
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form sees keys before its buttons. Esc and N act as the cancel
        /// button and Y as the OK button, each only when that button is visible and enabled. Alt+F4
        /// is marked as handled.
        /// </summary>
        private void FrmWait_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            GLog.WLog("按下了键：" + e.KeyCode.ToString());
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                if (btnExit.Visible && btnExit.Enabled)
                {
                    btnExit_Click(null, null);
                }
            }
            else
                if (e.Alt == true && e.KeyCode == System.Windows.Forms.Keys.F4)
                {
                    e.Handled = true;
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.N) //忽略最后提示界面的按键直接退出
                {
                    if (btnExit.Visible && btnExit.Enabled)
                    {
                        btnExit_Click(null, null);
                    }
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.Y)//忽略最后提示界面的按键直接查询
                {
                    if (btnOK.Visible && btnOK.Enabled)
                    {
                        btnOK_Click(null, null);
                    }
                }
        }

        /// <summary>
        /// Query with the default GParam.httpTimeOut; the polling loop and btnOK use this overload.
        /// </summary>
        public WxPayReturnInfo QueryCore()
        {
            return this.QueryCore(GParam.httpTimeOut);
        }
        /// <summary>
        /// 查单ZFT
        /// </summary>
        /// <returns></returns>
        public WxPayReturnInfo QueryCore(int httpTimeout)
        {
            string response = string.Empty;

            JsonSerializerSettings JSSettings = new JsonSerializerSettings();
            // Ignore drops properties holding default values from the JSON, so setting auth_code
            // and goods_detail to null below removes them from the body.
            JSSettings.DefaultValueHandling = DefaultValueHandling.Ignore;

            string protocol = "https";
            string domain = GParam.domain_name;
            string apiname = "/api/V2OrderQuery";

            var requestURL = protocol + "://" + domain + apiname;

            // New for every request. The RA and RB strings are 18 characters (prefix plus 16 hex
            // digits of a new GUID) and the K and V strings 16 characters. This query passes them
            // in the model but never reads them back.
            var random_str_a = "RA" + Guid.NewGuid().ToString("N").Substring(0, 16);
            var random_str_b = "RB" + Guid.NewGuid().ToString("N").Substring(0, 16);

            var random_k = "K" + Guid.NewGuid().ToString("N").Substring(0, 15);
            var random_v = "V" + Guid.NewGuid().ToString("N").Substring(0, 15);

            Jalvino.V2Https.f_req_rsp_model frr = new Jalvino.V2Https.f_req_rsp_model();
            frr.k = random_k;
            frr.v = random_v;
            frr.r = random_str_a;
            frr.random_str_b = random_str_b;
            // Two-argument form of V2MakeModel; the pay call also passes MyTradeType.pay.
            var DataInNoEncrypt = WxUtil.V2MakeModel(this._payinfo, frr);
            DataInNoEncrypt.auth_code = null;//查询Api不用的属性
            DataInNoEncrypt.goods_detail = null;

            string strBody = JsonConvert.SerializeObject(DataInNoEncrypt, JSSettings);
            GLog.WLog("发送查询请求");
            // Nothing here catches exceptions, so they reach the caller. The polling worker,
            // bwAgainQuery_DoWork and btnOK_Click catch them; in bwCancel_DoWork they end up in
            // e.Error.
            response = MU.HttpReq(requestURL, strBody, httpTimeout);
            GLog.WLog("收到查询请求结果,json=>\r\n" + response);
            // The answer is returned unchecked for QueryRstPorc to interpret; a null result there
            // means keep waiting.
            WxPayReturnInfo retinfo = JsonConvert.DeserializeObject<WxPayReturnInfo>(response);
            return retinfo;
        }

        /// <summary>
        /// Stops timer1 so no later tick touches labels or calls FindWindow once closing has
        /// started.
        /// </summary>
        private void FrmWaitWx_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.timer1.Enabled = false;
            }
            catch (Exception ex)
            {
                GLog.WLog("FrmWaitWx_FormClosing ex:" + ex.Message);
            }
        }
        #region 线程操作

        /// <summary>
        /// 查询交易状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwQuery_DoWork(object sender, DoWorkEventArgs e)
        {
            // One polling round: count it, wait five seconds unless in one-shot mode, then query
            // unless polling has been stopped in the meantime.
            _exTradeQuery = null;
            try
            {
                queryCount++;
                if (!this.QueryThenCloseWin)//如果是要查询交易状态立刻关闭类型的窗口，就不用等5秒钟
                {
                    Thread.Sleep(5000);
                }
                // Checked after the sleep because the operator can cancel during the five-second
                // wait. Skipping the query then avoids a request whose result would be discarded.
                if (this._stopQueryBw)
                {
                    GLog.WLog("_stopQueryBw bwQuery_DoWork:" + this._stopQueryBw.ToString());
                    return;
                }
                // Cleared first so an exception from QueryCore leaves null, not the previous
                // round's answer.
                _queryretinfo = null;
                _queryretinfo = QueryCore();
            }
            catch (Exception ex)
            {
                _exTradeQuery = ex;
            }
        }

        /// <summary>
        /// Runs on the UI thread after each round and decides whether to finish, close or start the
        /// next round. The restart at the end is what makes bwQuery loop.
        /// </summary>
        private void bwQuery_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            #region 查询交易状态

            // Polling was stopped by a cancel step while this round ran, so its result is ignored
            // and no new round starts.
            if (this._stopQueryBw)
            {
                GLog.WLog("_stopQueryBw bwQuery_RunWorkerCompleted 1:" + this._stopQueryBw.ToString());
                return;
            }

            // An exception only fills LabelReturnMsg. _queryretinfo is null then, so QueryRstPorc
            // returns false and the loop goes on, or closes with this message in one-shot mode.
            if (_exTradeQuery != null)
            {
                Exception ex = _exTradeQuery;
                GLog.WLog("查询交易状态时异常:" + MU.GED(ex));
                LabelReturnMsg = "查询交易状态时异常:" + ex.Message;
                if (ex is WebException)
                {
                    LabelReturnMsg = "查询交易状态时异常,请检查网络:" + ex.Message;
                }
            }

            var retinfo = _queryretinfo;
            // True means a final answer was handled and the dialog is closing. False means a null
            // answer or USERPAYING.
            if (this.QueryRstPorc(retinfo)) return;

            GLog.WLog("已查询次数：" + queryCount.ToString());

            // Same stop check, repeated before another round is queued.
            if (this._stopQueryBw)
            {
                GLog.WLog("_stopQueryBw bwQuery_RunWorkerCompleted 2:" + this._stopQueryBw.ToString());
                return;
            }

            // In one-shot mode a non-final answer (null or USERPAYING) still closes the dialog,
            // and trade_status stays as QueryRstPorc left it.
            if (this.QueryThenCloseWin)
            {
                GLog.WLog("QueryThenCloseWin:" + this.QueryThenCloseWin.ToString());
                this.Close();
                return;
            }

            // Starts the next round. Its DoWork sleeps five seconds first, so rounds run about
            // five seconds plus the request time apart.
            this.bwQuery.RunWorkerAsync();

            #endregion
        }

        /// <summary>
        /// Runs the pay request off the UI thread. Before sending, the last-query-order file is
        /// rewritten with an empty status and the daily log records the order as 创建, so a record
        /// exists while the request is in flight.
        /// </summary>
        private void bwTrans_DoWork(object sender, DoWorkEventArgs e)
        {
            _exTradePay = null;
            try
            {
                WriteLastQueryOrderIni("");
                WriteOrderAndStatsuIni(ReturnToProductStatus.创建);//防止支付过程中抢首单支付记录
                this.CreateTrans();
            }
            catch (Exception ex)
            {
                _exTradePay = ex;
            }
        }

        /// <summary>
        /// Classifies the pay outcome. Connection and name-resolution failures, non-web exceptions
        /// and final business errors close the dialog. Other web exceptions, unreadable responses,
        /// USERPAYING/SYSTEMERROR/BANKERROR and timeout-like return_msg values switch to polling
        /// instead.
        /// </summary>
        private void bwTrans_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_exTradePay != null)
            {
                Exception ex = _exTradePay;
                reqExStr = string.Format("异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n", ex.GetType().Name, ex.Message, ex.StackTrace);
                if (ex.InnerException != null)
                {
                    reqExStr += string.Format("InnerException异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n",
                        ex.InnerException.GetType().Name, ex.InnerException.Message, ex.InnerException.StackTrace);
                }
                GLog.WLog("付款时异常：" + reqExStr);
                #region 调用方改进机制，在发生网络异常时进行查单，一旦查到交易未成功，就撤销交单

                // Only web exceptions get the status check; every other exception type goes to the
                // plain failure close below.
                if (ex is WebException)
                {
                    var wex = (WebException)ex;
                    GLog.WLog("付款时Web异常：" + wex.Message);
                    GLog.WLog("付款时Web异常,Status：" + wex.Status);
                    // Only these two statuses close at once; a timeout, a dropped connection or
                    // any other status falls through to PayExpProc1 and polling.
                    if (wex.Status == WebExceptionStatus.ConnectFailure ||
                        wex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        DelLast();
                        LabelReturnMsg = "支付失败：无法连接服务器，请检查网络连接！" + wex.Message;
                        // A message mentioning TLS gets a hint about the system time and the
                        // router instead.
                        if (wex.Message != null && wex.Message.Contains("TLS"))
                        {
                            LabelReturnMsg = "HTTP通讯异常：1.检查系统时间是否准确。2.尝试重启路由器或猫。EX：" + wex.Message;
                        }
                        GLog.WLog("bwTrans_RunWorkerCompleted:" + LabelReturnMsg);
                        Close();
                        return;
                    }
                    //目前以上的界面关闭情况就是可以确定交易未成功的，无需查询直接退出

                    GLog.WLog("准备异常处理");
                    // The result is settled by polling, and the return skips the close at the end
                    // of this handler.
                    this.PayExpProc1();
                    return;
                }
                #endregion

                // Non-web exceptions end up here, including the ones CreateTrans throws when
                // rsp_aes_data is missing or an echoed random string differs.
                DelLast();
                LabelReturnMsg = "支付失败：可能是网络问题。" + ex.Message;
                GLog.WLog("bwTrans_RunWorkerCompleted:" + LabelReturnMsg);
                Close();
                return;
            }

            WxPayReturnInfo retinfo = null;
            try
            {
                // strCTRst holds the re-serialized response from CreateTrans. A parse failure
                // means the outcome is unknown, so it also falls back to polling.
                retinfo = JsonConvert.DeserializeObject<WxPayReturnInfo>(strCTRst);
            }
            catch (Exception ex)
            {
                string errMsg = "支付失败:无法接收服务器消息。" + ex.Message;
                if (!string.IsNullOrEmpty(strCTRst))
                {
                    errMsg += "RST:" + strCTRst;
                }
                LabelReturnMsg = errMsg;
                GLog.WLog(errMsg);

                this.PayExpProc1();
                return;
            }
            if (retinfo != null)
            {
                // Only SUCCESS return and result codes confirm the payment directly.
                if (!string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS")
                {
                    if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS")
                    {
                        // A confirmed payment removes the last-query-order file and records 成功 in
                        // the daily log before RT is filled and the dialog closes.
                        DelLast();
                        WriteOrderAndStatsuIni(ReturnToProductStatus.成功);

                        GLog.WLog("result_code:" + retinfo.result_code);
                        if (!string.IsNullOrEmpty(retinfo.transaction_id))
                        {
                            RT.transaction_id = retinfo.transaction_id;
                        }
                        RT.time_end = retinfo.time_end;
                        // total_fee is copied only when it converts to a positive integer;
                        // otherwise RT keeps its previous amount.
                        if (SIString.TryInt(retinfo.total_fee) > 0)
                        {
                            RT.total_fee = SIString.TryInt(retinfo.total_fee);
                        }
                        if (!string.IsNullOrEmpty(retinfo.openid))
                        {
                            RT.openid = retinfo.openid;
                        }
                        if (!string.IsNullOrEmpty(retinfo.sub_openid))
                        {
                            RT.sub_openid = retinfo.sub_openid;
                        }
                        this._trade_status = wxpay_trade_state.SUCCESS;
                        this.Close();
                        return;
                    }
                    else
                    {
                        // These three err_code values leave the result open, so the dialog
                        // switches to payquery and starts polling rather than closing.
                        if (!string.IsNullOrEmpty(retinfo.result_code) &&
                            retinfo.result_code.Trim().ToUpper() == "FAIL" &&
                            !string.IsNullOrEmpty(retinfo.err_code))
                        {
                            //如果用户提示正在支付
                            if (retinfo.err_code.Trim().ToUpper() == "USERPAYING" ||
                                retinfo.err_code.Trim().ToUpper() == "SYSTEMERROR" ||
                                retinfo.err_code.Trim().ToUpper() == "BANKERROR")
                            {
                                GLog.WLog("code:" + retinfo.err_code);
                                this._TradeType = MyTradeType.payquery;
                                this.lblMsg.Text = _preMsg;
                                this.lblMsg.Visible = true;

                                if (retinfo.err_code.Trim().ToUpper() == "SYSTEMERROR" ||
                                    retinfo.err_code.Trim().ToUpper() == "BANKERROR")
                                {
                                    lblMsg.Text = retinfo.err_code.Trim() + "正在确认交易状态，请查看客户手机是否付款成功";
                                }

                                // bwQuery is idle here, because in pay mode nothing has started it
                                // before this point.
                                this.bwQuery.RunWorkerAsync();
                                return;
                            }
                        }
                        // Any other FAIL is final. The file is deleted and the message carries
                        // err_code_des and err_code, with AUTHCODEEXPIRE turned into a re-scan
                        // prompt.
                        DelLast();
                        this.LabelReturnMsg = "支付失败:  " + retinfo.err_code_des + " (" + retinfo.err_code + ")";
                        if (!string.IsNullOrEmpty(retinfo.err_code) && retinfo.err_code.ToUpper() == "AUTHCODEEXPIRE")
                        {
                            this.LabelReturnMsg = ("支付失败:条码错误，请重新输入！(" + retinfo.err_code_des + ")");
                        }
                    }
                }
                else
                {
                    // Base message, used when return_msg is empty.
                    this.LabelReturnMsg = "支付失败：未知错误。";
                    if (!string.IsNullOrEmpty(retinfo.return_msg))
                    {
                        GLog.WLog("return_code FAIL:" + retinfo.return_msg);
                        this.LabelReturnMsg = "支付失败:" + retinfo.return_msg;
                        if (retinfo.return_msg == "sub_mch_id参数格式错误")
                        {
                            this.LabelReturnMsg = ("支付失败:子商户参数格式错误，请检查设置！(" + retinfo.return_msg + ")");
                        }
                        if (retinfo.return_msg == "商户号mch_id或sub_mch_id不存在")
                        {
                            this.LabelReturnMsg = ("支付失败:子商户参数错误，请检查设置！(" + retinfo.return_msg + ")");
                        }
                        string ResponseHeaderStr = "ResponseHeader".ToLower();
                        // return_msg values containing responseheader, 超时, or both time and out
                        // (for example "The operation has timed out") are treated as possibly
                        // processed and sent to polling instead of failing.
                        if (retinfo.return_msg.ToLower().Contains(ResponseHeaderStr)
                            || retinfo.return_msg.Contains("超时")
                            || (retinfo.return_msg.ToLower().Contains("time") && retinfo.return_msg.ToLower().Contains("out"))
                            )
                        {
                            GLog.WLog("服务端返回的特殊错误需要查询交易状态.retinfo.return_msg:" + retinfo.return_msg);
                            this.PayExpProc1();
                            return;
                        }
                    }
                    // Other return_code failures are final.
                    DelLast();
                }
            }
            else
            {
                // A null parse result is reported as no connection to the service.
                DelLast();

                this.LabelReturnMsg = "支付失败:未能连接到服务。";
            }
            // Shared close for every final failure above; LabelReturnMsg already holds the reason.
            Close();
            return;
        }

        /// <summary>
        /// 付款ZFT
        /// </summary>
        /// <returns></returns>
        public string CreateTrans()
        {
            // Sends the pay request to the V2MicroPay API and checks the encrypted part of the
            // answer. The result is kept in strCTRst for bwTrans_RunWorkerCompleted as well as
            // returned.
            JsonSerializerSettings JSSettings = new JsonSerializerSettings();
            JSSettings.DefaultValueHandling = DefaultValueHandling.Ignore;

            string protocol = "https";
            string domain = GParam.domain_name;
            string apiname = "/api/V2MicroPay";

            var requestURL = protocol + "://" + domain + apiname;

            // Fresh random strings per request. The decrypted answer must echo both RA and RB
            // strings, and the K and V strings are the decryption inputs for that answer.
            var random_str_a = "RA" + Guid.NewGuid().ToString("N").Substring(0, 16);
            var random_str_b = "RB" + Guid.NewGuid().ToString("N").Substring(0, 16);

            var random_k = "K" + Guid.NewGuid().ToString("N").Substring(0, 15);
            var random_v = "V" + Guid.NewGuid().ToString("N").Substring(0, 15);

            Jalvino.V2Https.f_req_rsp_model frr = new Jalvino.V2Https.f_req_rsp_model();
            frr.k = random_k;
            frr.v = random_v;
            frr.r = random_str_a;
            frr.random_str_b = random_str_b;
            // Pay form of V2MakeModel; sub_appid is then nulled so Ignore omits it from the body.
            var DataInNoEncrypt = WxUtil.V2MakeModel(this._payinfo, frr, MyTradeType.pay);

            DataInNoEncrypt.sub_appid = null;

            string req = JsonConvert.SerializeObject(DataInNoEncrypt, JSSettings);
            GLog.WLog("创建交易，通讯开始");
            // strCTRst first holds the raw response; it is overwritten below once the response has
            // been checked.
            strCTRst = MU.HttpReq(requestURL, req);

            GLog.WLog("创建交易，通讯结束:\r\n" + strCTRst);

            WxPayReturnInfo retinfo1 = JsonConvert.DeserializeObject<WxPayReturnInfo>(strCTRst);
            #region 替代物理通道vV2响应

            // A SUCCESS answer must carry rsp_aes_data. Without it the method throws, which
            // bwTrans_RunWorkerCompleted treats as a non-web failure and closes.
            if (retinfo1 != null && !string.IsNullOrEmpty(retinfo1.return_code) &&
                retinfo1.return_code == "SUCCESS" && string.IsNullOrEmpty(retinfo1.rsp_aes_data))
            {
                throw new Exception("缺少rsp_aes_data！");
            }

            if (retinfo1 != null && !string.IsNullOrEmpty(retinfo1.rsp_aes_data))
            {
                Jalvino.V2Https.rsp_aes_model raesm = null;
                // rsp_aes_data is decrypted with this request's random_k and random_v and parsed.
                // When the decrypted return_code is set, both codes from it replace the outer
                // ones.
                raesm =
                    JsonConvert.DeserializeObject<Jalvino.V2Https.rsp_aes_model>(
                        Jalvino.V2Https.SPayApply_AES.Decrypt(retinfo1.rsp_aes_data, random_k, random_v));
                if (!string.IsNullOrEmpty(raesm.return_code))
                {
                    retinfo1.return_code = raesm.return_code;
                    retinfo1.result_code = raesm.result_code;

                }
                // The decrypted payload must echo both random strings sent with this request; a
                // mismatch throws, and the payment is reported as failed.
                if (raesm != null && raesm.random_str_a != random_str_a) { throw new Exception("随机字符串A不相等！"); }
                if (raesm != null && raesm.random_str_b != random_str_b) { throw new Exception("随机字符串B不相等！"); }
            }

            #endregion

            // Re-serialized with Ignore, so the stored JSON reflects any codes taken from the
            // decrypted payload.
            this.strCTRst = JsonConvert.SerializeObject(retinfo1, JSSettings);

            return this.strCTRst;
        }

        /// <summary>
        /// Fallback for open pay results. It shows a check-the-phone prompt, switches to payquery
        /// so the counter shows, and starts the polling loop. Callers return right after, so the
        /// dialog stays open.
        /// </summary>
        private void PayExpProc1()
        {
            this.lblMsg.Visible = true;
            this.lblMsg.Text = "创建交易时出现网络异常，请查看客户手机是否已付款。" +
                           Environment.NewLine + "正在查询交易状态，请稍候";
            this._TradeType = MyTradeType.payquery;
            this.bwQuery.RunWorkerAsync();
        }
        /// <summary>
        /// Runs the refund request off the UI thread, parking any exception for the completion
        /// handler.
        /// </summary>
        private void bwRefund_DoWork(object sender, DoWorkEventArgs e)
        {
            _exTradeRefund = null;
            try
            {
                this.CreateRefund();
            }
            catch (Exception ex)
            {
                _exTradeRefund = ex;
            }
        }

        /// <summary>
        /// Classifies the refund outcome and always closes the dialog. _refund_status becomes
        /// SUCCES only on SUCCESS/SUCCESS; every other path leaves it unchanged.
        /// </summary>
        private void bwRefund_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_exTradeRefund != null)
            {
                Exception ex = _exTradeRefund;
                if (ex is WebException)
                {
                    WebException wex = (WebException)ex;
                    // A web failure other than connect or name resolution gets the #1 notice,
                    // telling the operator to check the refund status in the merchant back end or
                    // on the customer's phone.
                    if (wex.Status != WebExceptionStatus.ConnectFailure &&
                        wex.Status != WebExceptionStatus.NameResolutionFailure)
                    {
                        string errMsg = "退款状态异常(#1)，请到商户后台或者顾客手机端确认是否退款成功。";
                        LabelReturnMsg = errMsg;
                        GLog.WLog(errMsg);
                        Close();
                        return;
                    }
                }
                // Connection failures and non-web exceptions are shown directly in a top-most box
                // and logged with details.
                MU.ShowOK_top(_exTradeRefund.Message);
                GLog.WLog("bwRefund_RunWorkerCompleted-" + MU.GED(_exTradeRefund));
                Close();
                return;
            }
            try
            {
                WxPayReturnInfo retinfo = JsonConvert.DeserializeObject<WxPayReturnInfo>(strCRefund);
                if (retinfo != null)
                {
                    if (!string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS")
                    {
                        if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS")
                        {
                            // Only on full success are the refund id, transaction id and order
                            // number copied into RT, each only when present.
                            this._refund_status = wxpay_refund_status.SUCCES;//退款成功
                            if (!string.IsNullOrEmpty(retinfo.refund_id))
                                RT.refund_id = retinfo.refund_id;
                            if (!string.IsNullOrEmpty(retinfo.transaction_id))
                                RT.transaction_id = retinfo.transaction_id;
                            if (!string.IsNullOrEmpty(retinfo.out_trade_no))
                                RT.out_trade_no = retinfo.out_trade_no;

                            this.Close();
                            return;
                        }
                        MU.CopyModel<WxPayReturnInfo, WxReturnToProduct>(retinfo, RT);
                        this.LabelReturnMsg = "退款失败:" + retinfo.err_code + " " + retinfo.err_code_des;
                    }
                    else
                    {
                        this.LabelReturnMsg = "退款失败:" + retinfo.return_msg;
                        // return_msg values recognised by WxUtil.ContainsSpecMsg replace the
                        // failure text with the #2 check-elsewhere notice.
                        if (WxUtil.ContainsSpecMsg(retinfo.return_msg))
                        {
                            this.LabelReturnMsg = "退款状态异常(#2)，请到商户后台或者顾客手机端确认是否退款成功。";
                            GLog.WLog(this.LabelReturnMsg);
                        }
                    }
                }
                else
                {
                    this.LabelReturnMsg = "退款失败:未能连接到服务。";
                }
            }
            catch (Exception ex)
            {
                // A parse failure shows the exception and the raw response, then falls through to
                // Close.
                MessageBox.Show(ex.Message + strCRefund);
            }
            this.Close();
            return;
        }

        /// <summary>
        /// 退款ZFT
        /// </summary>
        private void CreateRefund()
        {
            // Builds the V2Refund request, or redirects to the refund3 endpoint when the user-cert
            // ini enables it, and stores the raw answer in strCRefund.
            JsonSerializerSettings JSSettings = new JsonSerializerSettings();
            JSSettings.DefaultValueHandling = DefaultValueHandling.Ignore;

            string protocol = "https";
            string domain = GParam.domain_name;
            string apiname = "/api/V2Refund";

            var requestURL = protocol + "://" + domain + apiname;

            var random_str_a = "RA" + Guid.NewGuid().ToString("N").Substring(0, 16);
            var random_str_b = "RB" + Guid.NewGuid().ToString("N").Substring(0, 16);

            var random_k = "K" + Guid.NewGuid().ToString("N").Substring(0, 15);
            var random_v = "V" + Guid.NewGuid().ToString("N").Substring(0, 15);

            Jalvino.V2Https.f_req_rsp_model frr = new Jalvino.V2Https.f_req_rsp_model();
            frr.k = random_k;
            frr.v = random_v;
            frr.r = random_str_a;
            frr.random_str_b = random_str_b;
            var DataInNoEncrypt = WxUtil.V2MakeModel(this._payinfo, frr);
            DataInNoEncrypt.sub_appid = null;
            // This local strCTRst is separate from the field of the same name, so the stored pay
            // response is left alone.
            string strCTRst = JsonConvert.SerializeObject(DataInNoEncrypt, JSSettings);
            #region 是否子商户退款
            try
            {
                string im_a_user_cert_refund = "0";
                string ip = "";
                // Resolves the ini next to the executing assembly and stores the full path in
                // GParam.WxUserCertIniFname as a side effect.
                GParam.WxUserCertIniFname = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName), GParam.WxUserCertIni);
                if (File.Exists(GParam.WxUserCertIniFname))
                {
                    im_a_user_cert_refund = SIIniFile.GetLocalSysParam(GParam.CfgSectionName, "user_cert", "0", GParam.WxUserCertIniFname);
                    ip = SIIniFile.GetLocalSysParam(GParam.CfgSectionName, "server_ip", "", GParam.WxUserCertIniFname);
                }
                // Both user_cert "1" and a non-empty server_ip are needed. Without the file, the
                // defaults "0" and an empty IP keep the V2Refund request.
                if (im_a_user_cert_refund == "1" && !string.IsNullOrEmpty(ip))
                {
                    // The redirected request goes to GParam.serverPort at the configured IP and
                    // carries a shallow copy of _payinfo instead of the V2 model.
                    requestURL = "http://" + ip + ":" + GParam.serverPort + "/wxpay/refund3";
                    strCTRst = JsonConvert.SerializeObject(_payinfo.ShallowCopy(), JSSettings);
                    GLog.WLog("地址：\r\n" + requestURL);
                }
            }
            catch (Exception ex1)
            {
                // A failure reading the ini is only logged. requestURL and the body keep whatever
                // was set before the failure.
                GLog.WLog("非子商户退款特殊处理 ex:" + ex1.Message);
            }
            #endregion
            GLog.WLog("退款开始");
            // Blocks until the answer arrives; exceptions reach bwRefund_DoWork.
            this.strCRefund = MU.HttpReq(requestURL, strCTRst);
            GLog.WLog("退款结束:" + this.strCRefund);
        }
        #endregion

        #region
        /// <summary>
        /// Cancel has three modes. With btnOK showing, the operator has already been asked once, so
        /// a final query decides between a result and cancelling. With EnableCancelWhenPay 1, the
        /// order is queried and reversed if the customer is still paying. Otherwise the first click
        /// only stops polling and asks the operator.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            GLog.WLog("触发了取消事件");
            if (btnOK.Visible)
            {
                //上一步已停止了继续查询，所以需要再次查询交易状态
                btnExit.Enabled = false;
                lblMsg.Text = "正在确认交易状态，请稍等……";
                // bwAgainQuery cannot already be busy, because btnExit stays disabled until its
                // completion handler re-enables it.
                bwAgainQuery.RunWorkerAsync();
            }
            else if (_payinfo.EnableCancelWhenPay == 1)
            {
                // Polling and the countdown stop before the cancel worker starts, so a round
                // finishing later is ignored by the stop check.
                _stopQueryBw = true;
                timer1.Enabled = false;
                btnExit.Enabled = false;
                lblMsg.Text = "正在关闭交易，请稍等……";
                bwCancel.RunWorkerAsync();
            }
            else
            {
                FirstCancelClick();
            }
        }

        /// <summary>
        /// 马上查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Immediate query on the UI thread. An exception is only logged and leaves retinfo
            // null, which counts as no result.
            WxPayReturnInfo retinfo = null;
            try
            {
                retinfo = QueryCore();
            }
            catch (Exception exq)
            {
                GLog.WLog("btnOK_Click:" + MU.GED(exq));
            }

            // A final answer closes the dialog inside QueryRstPorc.
            var ProcRst = QueryRstPorc(retinfo);
            if (ProcRst) return;

            // No final answer yet: the click counter goes up, and the red text shows how many
            // checks found no success.
            _btnClick++;
            lblLoading.Text = string.Format("没有查到支付成功交易{0}次，可继续按确定查询支付交易", _btnClick.ToString());
            lblLoading.ForeColor = Color.Red;

        }

        /// <summary>
        /// Records the order being paid in the last-query-order ini. DelLast removes the file once
        /// the outcome is settled. It stays on disk on paths that close without DelLast, such as a
        /// cancel confirmed after the final query or an error answer in QueryRstPorc.
        /// </summary>
        public void WriteLastQueryOrderIni(string tradeStatus)
        {
            SIIniFile.SetLocalSysParam(GParam.IniSectionName, "trade_status", tradeStatus, GParam.LastQueryOrderIniFname);
            SIIniFile.SetLocalSysParam(GParam.IniSectionName, "out_trade_no", _payinfo.out_trade_no, GParam.LastQueryOrderIniFname);
            SIIniFile.SetLocalSysParam(GParam.IniSectionName, "flow_no", _payinfo.flow_no, GParam.LastQueryOrderIniFname);
            SIIniFile.SetLocalSysParam(GParam.IniSectionName, "total_fee", _payinfo.total_fee.ToString(), GParam.LastQueryOrderIniFname);
        }

        /// <summary>
        /// Deletes the last-query-order file. Any error is swallowed so the result handling that
        /// follows still runs.
        /// </summary>
        private void DelLast()
        {
            try
            {
                GLog.WLog("D Last");
                File.Delete(GParam.LastQueryOrderIniFname);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes a status line for this order into a daily ini, named WX plus the date, in a txt
        /// folder beside the executable. The key is out_trade_no, so a later status for the same
        /// order is written under the same key.
        /// </summary>
        public void WriteOrderAndStatsuIni(ReturnToProductStatus sta)
        {
            try
            {
                string currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
                string txtDir = Path.Combine(currentDir, "txt");

                if (!Directory.Exists(txtDir))
                {
                    Directory.CreateDirectory(txtDir);
                }
                string iniFn = "WX" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".ini";
                string FullIni = Path.Combine(txtDir, iniFn);
                string order_id = _payinfo.out_trade_no;
                // total_fee is divided by 100 as a decimal, so 1234 becomes 12.34 and, padded to
                // eight characters, "   12.34", followed by the status and a millisecond
                // timestamp.
                decimal amount = ((decimal)_payinfo.total_fee / 100);
                string amtStr = amount.ToString("F2");
                amtStr = amtStr.PadLeft(8, ' ');
                string val = string.Format("{0},{1},{2}", amtStr, sta.ToString(),
                    System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                // Errors, such as an unwritable folder, are logged and otherwise ignored so the
                // payment flow goes on.
                SIIniFile.SetLocalSysParam(GParam.IniSectionName, order_id, val, FullIni);
            }
            catch (Exception ex)
            {
                GLog.WLog("WriteOrderAndStatsuIni ex:" + ex.Message);
            }

        }

        /// <summary>
        /// Turns a query answer into a final state. It returns true after closing the dialog for
        /// every answer except two: a null answer and a USERPAYING trade state, for which it
        /// returns false so the caller keeps waiting.
        /// </summary>
        private bool QueryRstPorc(WxPayReturnInfo retinfo)
        {
            if (retinfo != null)
            {
                if (!string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS")
                {
                    if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS")
                    {
                        // A SUCCESS answer with an empty or blank trade_state is treated as still
                        // paying.
                        string returnTradeState = "USERPAYING";
                        if (!string.IsNullOrEmpty(retinfo.trade_state) && !string.IsNullOrEmpty(retinfo.trade_state.Trim()))
                        {
                            returnTradeState = retinfo.trade_state.Trim().ToUpper();
                        }
                        GLog.WLog("返回的交易状态:" + returnTradeState);
                        // CLOSED, REVOKED and PAYERROR each delete the last-query-order file, stop
                        // timer1 and close with their own message.
                        if (returnTradeState == "CLOSED")
                        {
                            DelLast();
                            this.timer1.Enabled = false;
                            this._trade_status = wxpay_trade_state.CLOSED;
                            LabelReturnMsg = "交易已关闭，支付失败！";
                            this.Close();
                            return true;
                        }
                        if (returnTradeState == "REVOKED")
                        {
                            DelLast();
                            this.timer1.Enabled = false;
                            this._trade_status = wxpay_trade_state.REVOKED;
                            LabelReturnMsg = "交易已被撤销，顾客未付款成功。若要收款，请重新扫码！";
                            this.Close();
                            return true;
                        }
                        if (returnTradeState == "PAYERROR")
                        {
                            DelLast();
                            this.timer1.Enabled = false;
                            this._trade_status = wxpay_trade_state.PAYERROR;
                            LabelReturnMsg = "支付失败，需要重新扫码。(输错密码或其他原因，如银行返回失败。)";
                            this.Close();
                            return true;
                        }
                        // Only here are the paid details copied into RT; amounts that do not
                        // convert to a positive integer are skipped.
                        if (returnTradeState == "SUCCESS")
                        {
                            DelLast();
                            WriteOrderAndStatsuIni(ReturnToProductStatus.成功);
                            this.timer1.Enabled = false;
                            if (!string.IsNullOrEmpty(retinfo.transaction_id))
                                RT.transaction_id = retinfo.transaction_id;
                            RT.out_trade_no = retinfo.out_trade_no;
                            if (SIString.TryInt(retinfo.total_fee) > 0)
                                RT.total_fee = SIString.TryInt(retinfo.total_fee);
                            RT.time_end = retinfo.time_end;
                            if (!string.IsNullOrEmpty(retinfo.openid))
                                RT.openid = retinfo.openid;
                            if (!string.IsNullOrEmpty(retinfo.sub_openid))
                                RT.sub_openid = retinfo.sub_openid;
                            this._trade_status = wxpay_trade_state.SUCCESS;
                            LabelReturnMsg = "支付成功！";
                            this.Close();
                            return true;
                        }
                        // Still paying: the state and message are updated, but timer1 keeps
                        // running and the dialog stays open.
                        if (returnTradeState == "USERPAYING")
                        {
                            this._trade_status = wxpay_trade_state.USERPAYING;
                            LabelReturnMsg = "用户支付中";
                        }
                        else if (returnTradeState == "NOTPAY")
                        {
                            // NOTPAY is final: the customer closed the payment screen, so the
                            // order is closed as failed.
                            DelLast();
                            this.timer1.Enabled = false;
                            _trade_status = wxpay_trade_state.NOTPAY;
                            LabelReturnMsg = "支付失败，客户在手机上关闭了付款界面(密码输入界面点击了关闭)。";
                            this.Close();
                            return true;
                        }
                        else
                        {
                            // Any other state is final, and the raw state text becomes the
                            // message, except REFUND, which gets its own text. NOPAY only sets the
                            // matching status.
                            DelLast();
                            this.timer1.Enabled = false;
                            this.LabelReturnMsg = returnTradeState;
                            if (returnTradeState == "REFUND")
                            {
                                this._trade_status = wxpay_trade_state.REFUND;
                                this.LabelReturnMsg = "这笔交易已退款！";
                            }
                            if (returnTradeState == "NOPAY")
                            {
                                this._trade_status = wxpay_trade_state.NOPAY;//交易未支付
                            }
                            this.Close();
                            return true;
                        }
                    }
                    else
                    {
                        // result_code is not SUCCESS. The error codes become the message,
                        // ORDERNOTEXIST gets a re-scan hint, and the dialog closes without
                        // deleting the last-query-order file.
                        this.LabelReturnMsg = string.Format("err_code:{0};err_code_des:{1};", retinfo.err_code ?? "",
                            retinfo.err_code_des ?? "");
                        if (!string.IsNullOrEmpty(retinfo.err_code) && retinfo.err_code.ToUpper() == "ORDERNOTEXIST")
                        {
                            this.LabelReturnMsg = ("订单不存在，如需支付，请重新扫码！");
                        }
                        this.Close();
                        return true;
                    }
                }
                else
                {
                    // A return_code other than SUCCESS closes the dialog, whether FAIL or any
                    // other value; only FAIL with a return_msg changes the message.
                    if (!string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "FAIL")
                    {
                        if (!string.IsNullOrEmpty(retinfo.return_msg))
                        {
                            LabelReturnMsg = retinfo.return_msg;
                        }
                        this.Close();
                        return true;
                    }
                    this.Close();
                    return true;
                }
            }
            // Only a null answer reaches this point.
            return false;
        }

        /// <summary>
        /// One-shot: re-enables cancel 2000 ms after FirstCancelClick disabled it, so the next
        /// click, which runs the final query, comes at least two seconds later.
        /// </summary>
        private void tmrEnableCancelBtn_Tick(object sender, EventArgs e)
        {
            this.btnExit.Enabled = true;
            this.tmrEnableCancelBtn.Stop();
        }

        /// <summary>
        /// Posts inp to /wxpay/reverse and returns true only on SUCCESS/SUCCESS, which also sets
        /// trade_status to CLOSED. At most two attempts are made: the finally block counts every
        /// pass, including the ones that continue, and the check at the top gives up once two have
        /// run.
        /// </summary>
        public bool CancelProc(WxPayInfo inp)
        {
            int loopCnt = 0;
            while (true)
            {
                try
                {
                    if (loopCnt >= 2) { return false; }
                    string strBody = JsonConvert.SerializeObject(inp);
                    string ipaddress = _payinfo.wxpay_serverip;
                    string response = string.Empty;

                    GLog.WLog("开始撤销");

                    string wxpayURL = "http://" + ipaddress + ":18916/wxpay/reverse";
                    byte[] byteDate = Encoding.UTF8.GetBytes(strBody);
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(wxpayURL);
                    request.Timeout = GParam.httpTimeOut * 1000;
                    request.ReadWriteTimeout = GParam.httpTimeOut * 1000;
                    request.Method = "POST";
                    request.ContentType = "application/json;charset=utf-8";
                    request.ContentLength = byteDate.Length;

                    using (var postStream = request.GetRequestStream())
                    {
                        postStream.Write(byteDate, 0, byteDate.Length);
                    }

                    HttpWebResponse res = request.GetResponse() as HttpWebResponse;
                    byte[] Res = new byte[800];
                    using (var resStream = res.GetResponseStream())
                    {
                        int readSize = 1024, count = 0;
                        using (var ms = new MemoryStream())
                        {
                            byte[] buffer = new byte[readSize];
                            do
                            {
                                count = resStream.Read(buffer, 0, readSize);
                                ms.Write(buffer, 0, count);
                            } while (count > 0);
                            Res = ms.ToArray();
                        }
                    }
                    response = System.Text.Encoding.UTF8.GetString(Res);

                    GLog.WLog("撤销结束，结果：" + response);

                    WxPayReturnInfo retinfo = JsonConvert.DeserializeObject<WxPayReturnInfo>(response);
                    if (retinfo != null
                        && !string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS")
                    {
                        if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS")
                        {
                            this._trade_status = wxpay_trade_state.CLOSED;
                            GLog.WLog("交易撤销成功");
                            return true;
                        }
                        if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "FAIL"
                            && !string.IsNullOrEmpty(retinfo.recall) && retinfo.recall.Trim().ToUpper() == "Y")
                        {
                            // A retryable FAIL spends one of the two attempts.
                            continue;
                        }
                    }
                }
                catch (Exception ee)
                {
                    GLog.WLog("cancel ex:" + MU.GED(ee));
                    // Exceptions are logged and also spend an attempt.
                    continue;
                }
                finally
                {
                    loopCnt++;
                }
                // Any other answer ends the loop without a retry and returns false.
                break;
            }
            return false;
        }

        /// <summary>
        /// Fires once, 3000 ms after a successful reversal, so the revoked message stays readable
        /// before the dialog closes.
        /// </summary>
        private void tmrWaitAndClose_Tick(object sender, EventArgs e)
        {
            tmrWaitAndClose.Stop();
            Close();
        }

        /// <summary>
        /// 检查网络核心线程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwTestBeforePay_DoWork(object sender, DoWorkEventArgs e)
        {
            // The test timeout is raised to at least 3 and stored back in _payinfo, so the caller
            // sees the adjusted value.
            if (_payinfo.TestNetTimeOut < 3)
            {
                _payinfo.TestNetTimeOut = 3;
            }

            TestBeforePay inmodel = new TestBeforePay() { req_time = DateTime.Now.ToString() };

            var strBody = Newtonsoft.Json.JsonConvert.SerializeObject(inmodel);

            var ip = _payinfo.wxpay_serverip;

            var tesiNetUrl = "http://" + ip + ":18916/wxpay/nettest";
            GLog.WLog("检查网络开始");
            // The body is only logged. Success means HttpReq returned without throwing, which the
            // completion handler reads from e.Error.
            var rbody = MU.HttpReq(tesiNetUrl, strBody, _payinfo.TestNetTimeOut);
            GLog.WLog("检查网络结束:" + rbody);
        }

        private void bwTestBeforePay_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any error, a timeout included, counts as no network; the dialog closes either way.
            if (e.Error != null)
            {
                NetTestRst = false;//超时或网络不通
            }
            else
            {
                NetTestRst = true;//不超时或网络通
            }
            this.Close();
        }

        /// <summary>
        /// Runs the cancel check off the UI thread: a query with timeout 6 and, only when the trade
        /// is still USERPAYING, a reversal of _copypay. Result "1" means the order was reversed; a
        /// query exception becomes e.Error.
        /// </summary>
        private void bwCancel_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = "0";
            WxPayReturnInfo retinfo = QueryCore(6);
            if (retinfo != null
                  && !string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS"
                  && !string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS"
                  && !string.IsNullOrEmpty(retinfo.trade_state) && retinfo.trade_state.Trim().ToUpper() == "USERPAYING"
                && CancelProc(_copypay))
            {
                e.Result = "1";
            }
        }

        /// <summary>
        /// btnExit is re-enabled in both cases. On "1" the dialog reports REVOKED and closes
        /// through tmrWaitAndClose. Otherwise it falls to the operator prompt with polling stopped;
        /// this covers errors and a trade already paid or closed.
        /// </summary>
        private void bwCancel_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnExit.Enabled = true;
            if (e.Error == null && e.Result != null && e.Result.ToString() == "1")
            {
                this.lblMsg.Text = "交易已被撤销，顾客不会被扣款！" + Environment.NewLine + "请告知顾客，并与顾客确认！" + Environment.NewLine;
                this._trade_status = wxpay_trade_state.REVOKED;
                LabelReturnMsg = "交易已被撤销，顾客不会被扣款！请告知顾客，并与顾客确认！" + Environment.NewLine + "若要收款，请重新扫码！";
                tmrWaitAndClose.Start();
            }
            else
            {
                // Showing btnOK changes what the next cancel click does: btnExit_Click then runs
                // the final query.
                btnOK.Visible = true;
                btnOK.Focus();
                lblMsg.Text = string.Format("顾客正在支付中，请按以下的场景选择：" + Environment.NewLine + Environment.NewLine + "1、如果确认顾客交易支付成功，请选择确定键，将继续查询" + Environment.NewLine
                     + "当前交易。" + Environment.NewLine + Environment.NewLine +
                      "2、如果确认顾客取消了当前支付交易，请选择取消键，将" + Environment.NewLine + "回到结算界面，请再次按{0}付款或改用其它方式付款。" + Environment.NewLine, GParam._payWayName);
                this.timer1.Enabled = false;
                lblTick.Visible = false;
                this._stopQueryBw = true;
            }
        }

        /// <summary>
        /// Final query with timeout 6; an exception is logged and leaves e.Result null.
        /// </summary>
        private void bwAgainQuery_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                WxPayReturnInfo retinfo = QueryCore(6);
                e.Result = retinfo;
            }
            catch (Exception ex)
            {
                GLog.WLog("bwAgainQuery_DoWork ex:" + MU.GED(ex));
            }
        }

        /// <summary>
        /// A final answer is handled by QueryRstPorc. A missing answer or USERPAYING is taken as
        /// the operator's cancel: it is recorded as 取消 in the daily log, and the dialog closes. Any
        /// exception also closes the dialog.
        /// </summary>
        private void bwAgainQuery_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                btnExit.Enabled = true;
                if (e.Result != null)
                {
                    WxPayReturnInfo retinfo = e.Result as WxPayReturnInfo;
                    var ProcRst = QueryRstPorc(retinfo);
                    if (ProcRst) return;
                }
                WriteOrderAndStatsuIni(ReturnToProductStatus.取消);
                this._stopQueryBw = true;
                this.Close();
            }
            catch (Exception ex)
            {
                GLog.WLog("bwAgainQuery_RunWorkerCompleted ex:" + MU.GED(ex));
                this.Close();
            }
        }

        #endregion

        /// <summary>
        /// First cancel when EnableCancelWhenPay is not 1. It stops polling and the countdown
        /// without querying, shows btnOK, and holds cancel disabled for two seconds while the
        /// operator reads the two choices.
        /// </summary>
        private void FirstCancelClick()
        {
            btnExit.Enabled = false;
            tmrEnableCancelBtn.Start();
            btnOK.Visible = true;
            btnOK.Focus();
            lblMsg.Text = string.Format("顾客正在支付中，请按以下的场景选择：" + Environment.NewLine + Environment.NewLine + "1、如果确认顾客交易支付成功，请选择确定键，将继续" + Environment.NewLine
                 + "查询当前交易。" + Environment.NewLine + Environment.NewLine + "2、如果确认顾客取消了当前支付交易，请选择取消键，将" + Environment.NewLine + "回到结算界面，请再次按{0}付款或改用其它方式付款。" + Environment.NewLine, GParam._payWayName);
            this.timer1.Enabled = false;
            lblTick.Visible = false;
            this._stopQueryBw = true;
        }

        /// <summary>
        /// Disposes the designer container, which owns the three timers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmWaitWx));
            this.lblLoading = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblMsg = new System.Windows.Forms.Label();
            this.bwQuery = new System.ComponentModel.BackgroundWorker();
            this.bwTrans = new System.ComponentModel.BackgroundWorker();
            this.bwRefund = new System.ComponentModel.BackgroundWorker();
            this.lblTick = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pbxHeaderLogo = new System.Windows.Forms.PictureBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tmrEnableCancelBtn = new System.Windows.Forms.Timer(this.components);
            this.tmrWaitAndClose = new System.Windows.Forms.Timer(this.components);
            this.bwTestBeforePay = new System.ComponentModel.BackgroundWorker();
            this.bwCancel = new System.ComponentModel.BackgroundWorker();
            this.bwAgainQuery = new System.ComponentModel.BackgroundWorker();
            this.lbl30CancelCnt = new System.Windows.Forms.Label();
            this.lbl30CancelTip = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxHeaderLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLoading
            // 
            this.lblLoading.AutoSize = true;
            this.lblLoading.BackColor = System.Drawing.Color.Transparent;
            this.lblLoading.Font = new System.Drawing.Font("宋体", 15F);
            this.lblLoading.Location = new System.Drawing.Point(43, 109);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(159, 20);
            this.lblLoading.TabIndex = 1;
            this.lblLoading.Text = "正在创建交易...";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.BackColor = System.Drawing.Color.Transparent;
            this.lblMsg.Font = new System.Drawing.Font("宋体", 15F);
            this.lblMsg.Location = new System.Drawing.Point(26, 160);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(479, 20);
            this.lblMsg.TabIndex = 5;
            this.lblMsg.Text = "等待顾客输入密码确认付款，请提示顾客输入密码...";
            this.lblMsg.Visible = false;
            // 
            // bwQuery
            // 
            this.bwQuery.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwQuery_DoWork);
            this.bwQuery.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwQuery_RunWorkerCompleted);
            // 
            // bwTrans
            // 
            this.bwTrans.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwTrans_DoWork);
            this.bwTrans.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwTrans_RunWorkerCompleted);
            // 
            // bwRefund
            // 
            this.bwRefund.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwRefund_DoWork);
            this.bwRefund.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwRefund_RunWorkerCompleted);
            // 
            // lblTick
            // 
            this.lblTick.AutoSize = true;
            this.lblTick.BackColor = System.Drawing.Color.Transparent;
            this.lblTick.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTick.Location = new System.Drawing.Point(327, 109);
            this.lblTick.Name = "lblTick";
            this.lblTick.Size = new System.Drawing.Size(42, 20);
            this.lblTick.TabIndex = 8;
            this.lblTick.Text = "...";
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.lbl30CancelTip);
            this.pnlMain.Controls.Add(this.lbl30CancelCnt);
            this.pnlMain.Controls.Add(this.pbxHeaderLogo);
            this.pnlMain.Controls.Add(this.btnExit);
            this.pnlMain.Controls.Add(this.btnOK);
            this.pnlMain.Controls.Add(this.lblLoading);
            this.pnlMain.Controls.Add(this.lblMsg);
            this.pnlMain.Controls.Add(this.lblTick);
            this.pnlMain.Location = new System.Drawing.Point(3, 3);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(551, 468);
            this.pnlMain.TabIndex = 11;
            // 
            // pbxHeaderLogo
            // 
            this.pbxHeaderLogo.Image = global::DalreVo.Properties.Resources.微信支付0;
            this.pbxHeaderLogo.Location = new System.Drawing.Point(0, 0);
            this.pbxHeaderLogo.Name = "pbxHeaderLogo";
            this.pbxHeaderLogo.Size = new System.Drawing.Size(551, 71);
            this.pbxHeaderLogo.TabIndex = 33;
            this.pbxHeaderLogo.TabStop = false;
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.BackgroundImage = global::DalreVo.Properties.Resources.微信_取消;
            this.btnExit.Enabled = false;
            this.btnExit.FlatAppearance.BorderSize = 0;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.ForeColor = System.Drawing.Color.Black;
            this.btnExit.Location = new System.Drawing.Point(330, 344);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(88, 40);
            this.btnExit.TabIndex = 9;
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.BackgroundImage = global::DalreVo.Properties.Resources.微信_确定;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.ForeColor = System.Drawing.Color.Black;
            this.btnOK.Location = new System.Drawing.Point(234, 344);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 40);
            this.btnOK.TabIndex = 10;
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Visible = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tmrEnableCancelBtn
            // 
            this.tmrEnableCancelBtn.Interval = 2000;
            this.tmrEnableCancelBtn.Tick += new System.EventHandler(this.tmrEnableCancelBtn_Tick);
            // 
            // tmrWaitAndClose
            // 
            this.tmrWaitAndClose.Interval = 3000;
            this.tmrWaitAndClose.Tick += new System.EventHandler(this.tmrWaitAndClose_Tick);
            // 
            // bwTestBeforePay
            // 
            this.bwTestBeforePay.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwTestBeforePay_DoWork);
            this.bwTestBeforePay.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwTestBeforePay_RunWorkerCompleted);
            // 
            // bwCancel
            // 
            this.bwCancel.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCancel_DoWork);
            this.bwCancel.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCancel_RunWorkerCompleted);
            // 
            // bwAgainQuery
            // 
            this.bwAgainQuery.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwAgainQuery_DoWork);
            this.bwAgainQuery.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwAgainQuery_RunWorkerCompleted);
            // 
            // lbl30CancelCnt
            // 
            this.lbl30CancelCnt.AutoSize = true;
            this.lbl30CancelCnt.BackColor = System.Drawing.Color.Transparent;
            this.lbl30CancelCnt.Font = new System.Drawing.Font("宋体", 12F);
            this.lbl30CancelCnt.Location = new System.Drawing.Point(341, 312);
            this.lbl30CancelCnt.Name = "lbl30CancelCnt";
            this.lbl30CancelCnt.Size = new System.Drawing.Size(24, 16);
            this.lbl30CancelCnt.TabIndex = 34;
            this.lbl30CancelCnt.Text = "30";
            // 
            // lbl30CancelTip
            // 
            this.lbl30CancelTip.AutoSize = true;
            this.lbl30CancelTip.BackColor = System.Drawing.Color.Transparent;
            this.lbl30CancelTip.Font = new System.Drawing.Font("宋体", 12F);
            this.lbl30CancelTip.Location = new System.Drawing.Point(367, 312);
            this.lbl30CancelTip.Name = "lbl30CancelTip";
            this.lbl30CancelTip.Size = new System.Drawing.Size(88, 16);
            this.lbl30CancelTip.TabIndex = 35;
            this.lbl30CancelTip.Text = "秒后可取消";
            // 
            // FrmWaitWx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(551, 468);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmWaitWx";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "处理中";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmWaitWx_FormClosing);
            this.Load += new System.EventHandler(this.FrmInitData_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmWait_KeyDown);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxHeaderLogo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
