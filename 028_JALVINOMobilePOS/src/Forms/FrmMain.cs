/*
 * A WinForms window that hosts the mobile POS HTTP service and shows the registered devices above
 * a log list. The constructor builds both lists and routes ActionBase.DisplayMsg into the log. On
 * Load the window opens a WebServiceHost for MobilePosService at localhost on the configured port,
 * then loads the devices. When the window closes, the host is aborted.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Windows.Forms;
using JALVINO.MobilePOS.Actions;
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.WirelessService;

namespace JALVINO.MobilePOS.Forms
{
    /// <summary>
    /// 移动POS服务主窗口：接入设备列表与服务日志
    /// </summary>
    public class FrmMain : Form
    {
        private ListView lvDevices;
        private ListBox lstLog;
        private WebServiceHost host;

        public FrmMain()
        {
            this.Text = "移动POS服务";
            this.Width = 640;
            this.Height = 480;
            lvDevices = new ListView { Dock = DockStyle.Top, Height = 180, View = View.Details, FullRowSelect = true };
            lvDevices.Columns.Add("设备编号", 260);
            lvDevices.Columns.Add("设备名称", 160);
            lvDevices.Columns.Add("设备类型", 120);
            lstLog = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
            this.Controls.Add(lstLog);
            this.Controls.Add(lvDevices);
            // Actions report through this delegate. ShowMessage marshals each call onto the UI
            // thread.
            ActionBase.DisplayMsg = ShowMessage;
            // The service is started before the devices load. Failures in either step are written
            // to the log, not thrown.
            this.Load += (s, e) => { OpenService(); LoadDevices(); };
            // Abort shuts the host down at once, without waiting for requests still in progress. A
            // host that failed to open is also aborted here.
            this.FormClosed += (s, e) => { if (host != null) host.Abort(); };
        }

        /// <summary>
        /// 在服务端口上开启移动POS服务
        /// </summary>
        private void OpenService()
        {
            try
            {
                // WebHttpBinding with an empty relative address puts the endpoint at the base
                // address. If Open fails, for example because the port is taken, the error is
                // logged and the window stays open.
                host = new WebServiceHost(typeof(MobilePosService), new Uri("http://localhost:" + MobilePosConfig.Current.ServicePort + "/"));
                host.AddServiceEndpoint(typeof(IMobilePosService), new WebHttpBinding(), "");
                host.Open();
                ShowMessage(MsgType.Info, "移动POS服务已启动，端口:" + MobilePosConfig.Current.ServicePort);
            }
            catch (Exception ex)
            {
                ShowMessage(MsgType.Error, "移动POS服务启动失败：" + ex.Message);
            }
        }

        private void ShowMessage(MsgType type, string message)
        {
            // Service threads may call this method. BeginInvoke queues the call on the UI thread
            // without blocking the caller.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<MsgType, string>(ShowMessage), type, message);
                return;
            }
            lstLog.Items.Add(string.Format("{0:HH:mm:ss} [{1}] {2}", DateTime.Now, type, message));
            // Scrolls so that the newest entry stays visible.
            lstLog.TopIndex = lstLog.Items.Count - 1;
        }

        /// <summary>
        /// 加载已注册的设备
        /// </summary>
        public void LoadDevices()
        {
            // Uses the same marshaling as ShowMessage, so code on any thread can ask for a
            // refresh.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(LoadDevices));
                return;
            }
            try
            {
                // The list is stored on the shared config so other code can read the registered
                // devices. If loading fails, both the config and the view keep their previous
                // contents.
                MobilePosConfig.Current.RegistedDevices = new MobileDeviceBLL().GetMobileDevices();
            }
            catch (Exception ex)
            {
                ShowMessage(MsgType.Error, "加载设备失败：" + ex.Message);
                return;
            }
            lvDevices.Items.Clear();
            foreach (var device in MobilePosConfig.Current.RegistedDevices)
            {
                // The columns are device id, name and type, in the order they were added in the
                // constructor.
                lvDevices.Items.Add(new ListViewItem(new[] { device.iPadUid, device.iPadName, device.devType }));
            }
        }
    }
}
