/*
 * Hosts a borderless main window whose panMain area swaps between five user controls, chosen by
 * the top buttons, and which can be dragged by its top strip. Load links the home controls' check
 * and back callbacks, shows the home view and starts two timers. The form timer refreshes
 * ServiceUtility's shop list every minute on a background task. A thread-pool timer, armed only
 * while _messagesetting.Status is true, refreshes the list too and posts an alert naming shops
 * whose statuses are not "正常". Message re-arms or stops that timer whenever the message control
 * raises MessagePush.
 */
using EVMETOR.ServerManagement.Models;
using EVMETOR.ServerManagement.UC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using EVMETOR.Middleware;

namespace EVMETOR.ServerManagement
{
    public partial class FrmMain : Form
    {
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;

        /// <summary>
        /// Handler for MouseDown on panTop and tpTop. It releases the mouse capture and sends a
        /// system move command, so Windows runs its own drag loop and the frameless form follows
        /// the pointer.
        /// </summary>
        private void Start_MouseDown(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
            SendMessage(this.Handle, WM_SYSCOMMAND, 0xF012/*SC_MOVE + HTCAPTION*/, 0);
        }

        public List<UCCheckItem> _ListUC = new List<UC.UCCheckItem>();
        public List<ItemViewModel> _ListItemView = new List<ItemViewModel>();

        private System.Threading.Timer _jobTimer = null;

        UCHome1 ucHome1 = new UCHome1();
        UCHome3 ucHome2 = new UCHome3();
        UCCommon ucCommon = new UCCommon();
        UCShops ucShops = new UCShops();
        UCMessage ucMessage = new UCMessage();

        public FrmMain()
        {
            InitializeComponent();
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.FrmMain_MouseWheel);
        }

        private void FrmMain_MouseWheel(object sender, MouseEventArgs e)
        {
            System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
            System.Drawing.Point point2 = this.Location;
            point.Offset(point2.X, this.Location.Y);
            bool mdiForm = panMain.Controls.Contains(ucHome2);
        }

        private void btnCheck_Click(object sender, EventArgs e)
        {
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            try
            {
                ucHome1 = new UCHome1();
                ucHome1.btnCheckDelegate += new BtnCheckClick(StartCheck);
                ucHome2.btnBackDelegate += new BtnBackClick(BackCheck);

                // Shows the first view through the same path as a click. The handler never reads
                // sender or e, so passing nulls is harmless.
                btnHome_Click(null, null);
                ucMessage.MessagePush += new MessageAction(this.Message);

                // The timer is created disarmed, with infinite due time and period. It never fires
                // until Change is called below or in Message.
                _jobTimer = new System.Threading.Timer(PostMessage, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);

                // Overrides the designer's 300000 ms interval. timer1_Tick then refreshes the shop
                // list once every 60 seconds.
                timer1.Interval = 60000;
                timer1.Enabled = true;
                // The Status check below reads _messagesetting, so this call has to run first.
                ServiceUtility.InitMessage();
                if (ServiceUtility._messagesetting.Status)
                {
                    // The setting is in minutes and is turned into milliseconds for both the first
                    // delay and the period. For example, 5 becomes 5 * 60 * 1000 = 300000 ms.
                    _jobTimer.Change(ServiceUtility._messagesetting.interval * 60 * 1000, (ServiceUtility._messagesetting.interval) * 60 * 1000);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.ToString());
                MessageBox.Show("加载发生异常：" + ex.Message);
            }
        }

        public void StartCheck(object obj)
        {
            LoadHome2();
            ucHome2.StartCheck();
        }

        public void BackCheck(object obj)
        {
            LoadHome1();
        }

        public void LoadHome1()
        {
            // Clear detaches the current view without disposing it. The same instance can then be
            // added back later with its state kept. Each Load method follows this pattern.
            panMain.Controls.Clear();
            ucHome1.Dock = DockStyle.Fill;
            panMain.Controls.Add(ucHome1);
        }

        public void LoadHome2()
        {
            panMain.Controls.Clear();
            ucHome2.Dock = DockStyle.Fill;
            ucHome2.Margin = new Padding(20);
            panMain.Controls.Add(ucHome2);
        }

        public void LoadCommon()
        {
            panMain.Controls.Clear();
            ucCommon.Dock = DockStyle.Fill;
            panMain.Controls.Add(ucCommon);
            ucCommon.Load();
        }
        public void LoadShops()
        {
            panMain.Controls.Clear();
            ucShops.Dock = DockStyle.Fill;
            panMain.Controls.Add(ucShops);
            ucShops.Load();
        }

        public void LoadMessage()
        {
            panMain.Controls.Clear();
            ucMessage.Dock = DockStyle.Fill;
            panMain.Controls.Add(ucMessage);
            ucMessage.Load();
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            // Returns early when either home control is already shown, so a repeated click neither
            // reloads the view nor redraws the tab highlight.
            if (panMain.Controls.Contains(ucHome1) ||
                panMain.Controls.Contains(ucHome2)) return;

            // The selected tab is marked by giving its button's parent panel the highlight image
            // and clearing the image on the other three panels. The other click handlers follow
            // the same pattern.
            btnHome.Parent.BackgroundImage = Properties.Resources.backgroundforbtn;
            btnShops.Parent.BackgroundImage = null;
            btnWarn.Parent.BackgroundImage = null;
            btnCommon.Parent.BackgroundImage = null;

            // When ucHome2 reports IsInit, the check-results view is shown again instead of the
            // start view.
            if (ucHome2.IsInit)
            {
                LoadHome2();
            }
            else
            {
                LoadHome1();
            }
        }

        private void btnCommonService_Click(object sender, EventArgs e)
        {
            if (panMain.Controls.Contains(ucCommon)) return;

            btnCommon.Parent.BackgroundImage = Properties.Resources.backgroundforbtn;
            btnShops.Parent.BackgroundImage = null;
            btnWarn.Parent.BackgroundImage = null;
            btnHome.Parent.BackgroundImage = null;
            LoadCommon();
        }

        private void btnShopService_Click(object sender, EventArgs e)
        {
            if (panMain.Controls.Contains(ucShops)) return;

            btnShops.Parent.BackgroundImage = Properties.Resources.backgroundforbtn;
            btnCommon.Parent.BackgroundImage = null;
            btnWarn.Parent.BackgroundImage = null;
            btnHome.Parent.BackgroundImage = null;
            LoadShops();
        }

        private void picMin_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnWarn_Click(object sender, EventArgs e)
        {
            if (panMain.Controls.Contains(ucMessage)) return;

            btnWarn.Parent.BackgroundImage = Properties.Resources.backgroundforbtn;
            btnShops.Parent.BackgroundImage = null;
            btnCommon.Parent.BackgroundImage = null;
            btnHome.Parent.BackgroundImage = null;
            LoadMessage();
        }

        /// <summary>
        /// Re-reads the settings each time the message control raises MessagePush. A period of -1
        /// (Timeout.Infinite) disarms the timer until the status is turned back on.
        /// </summary>
        public void Message(object obj)
        {
            if (ServiceUtility._messagesetting.Status)
            {
                var interval = ServiceUtility._messagesetting.interval * 60 * 1000;
                _jobTimer.Change(interval, interval);
            }
            else
            {
                _jobTimer.Change(-1, -1);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread each time _jobTimer fires. The continuation starts after
        /// the refresh task ends, and the default ContinueWith options let it run even if that task
        /// faulted.
        /// </summary>
        public void PostMessage(object obj)
        {
            Task.Factory.StartNew(() =>
            {
                ServiceUtility.InitShopList();
            }).ContinueWith(t =>
            {
                if (ServiceUtility._ListShopView.Count == 0) return;
                // A shop is listed when either its head-office site status or its store service
                // status differs from "正常".
                var datalist = ServiceUtility._ListShopView.FindAll(x => x.BSStatus != "正常" || x.ServiceStatus != "正常");
                if (datalist.Count == 0) return;

                string content = string.Empty;
                string s1 = string.Empty;
                for (int j = 0; j < datalist.Count; j++)
                {
                    // At most the first two abnormal shops go into a single message.
                    if (j >= 2) break;
                    s1 = string.Empty;
                    var currshop = datalist[j];
                    if (currshop.BSStatus != "正常")
                    {
                        // Each failed item is added with a leading comma, and Trim(',') removes
                        // the outer commas. For example, ",总部网站,门店服务" becomes "总部网站,门店服务".
                        s1 += string.Format(",总部网站");
                    }
                    if (currshop.ServiceStatus != "正常")
                    {
                        s1 += string.Format(",门店服务");
                    }
                    content += string.Format("商户[{0}]以下项[{1}]出现异常，请立即排查！\r\n", currshop.ShopName, s1.Trim(','));
                }
                var errmsg = string.Empty;
                ServiceUtility.MessagePost(content, ref errmsg);
            });
        }

        /// <summary>
        /// The refresh runs on a task so the UI thread is not blocked. This timer and _jobTimer
        /// both refresh the same static shop list.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                ServiceUtility.InitShopList();
            });
        }
    }
}
