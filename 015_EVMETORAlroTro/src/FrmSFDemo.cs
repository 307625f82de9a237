/*
 * Test host that embeds a plugin's native window into panelPlugin and drives the plugin through
 * SFAIAppContext.Current. On load it hands three callbacks to SFAIHelper, then calls Init and
 * Start on the context. Embedding asks the context for the plugin handle and polls on a pool
 * thread until the context reports the plugin open with a non-zero handle. It then reparents that
 * window on the UI thread with user32 calls that hide it, change its parent, show it and strip its
 * caption. Each button forwards one fixed request to the context, and SendLog writes messages to a
 * logger and the log box.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
namespace EVMETOR.AlroTro {
    public partial class FrmSFDemo : Form {
        /// <summary>
        /// These user32 imports let the form reparent, show, hide and restyle a window known only
        /// by its handle.
        /// </summary>
        [DllImport("user32.dll ")]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpszClass, string lpszWindow);
        /// <summary>
        /// These values are passed as nCmdShow to ShowWindow; in Win32, 0 hides the window, 3 shows
        /// it maximized and 5 shows it at its current size and position.
        /// </summary>
        const int SHOWWINDOW = 0;
        const int RESTORE = 3;
        const int SHOWWINDOW_INACTIVE = 5;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int ShowWindow(IntPtr hwnd, int nCmdShow);
        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        /// <summary>
        /// Holds the last visibility sent by btnSetPluginVisible_Click; because it starts as true,
        /// the first click sends false.
        /// </summary>
        private bool _isShow = true;

        public FrmSFDemo() {
            InitializeComponent();
        }

        private void btnSend_Click(object sender, EventArgs e) {
            // The target is the left table cell, so the embedded window fills the area beside the
            // 376-pixel button column.
            SetFormParent(panelPlugin.Handle);
        }


        private void FrmSFDemo_Load(object sender, EventArgs e) {
            // The callbacks are stored in SFAIHelper before the context is initialized and
            // started; SendLog relies on this form's handle, which exists by the time Load runs.
            SFAIHelper.GetAllDish = GetAllDish;
            SFAIHelper.SendLog = SendLog;
            SFAIHelper.SendSaleDishes = SendSaleDishes;
            SFAIAppContext.Current.Init();
            SFAIAppContext.Current.Start();

        }

        private void btnTest_Click(object sender, EventArgs e) {//模拟启动插件
            // Show raises FrmPlugin's Load on first display, and that handler writes the handle
            // into _SFHandle, so the check below sees the new value.
            FrmPlugin frmPlugin = new FrmPlugin();
            frmPlugin.Show();
            // Zero means no handle was recorded, so nothing is embedded. This path does not set
            // IsParentSuccess, so FrmSFDemo_FormClosed does not release a window embedded this
            // way.
            if (SFAIAppContext.Current._SFHandle == 0) {
                return;
            }
            SetParentShow((IntPtr)SFAIAppContext.Current._SFHandle, panelPlugin.Handle);

        }
        /// <summary>
        /// 插件方法，接收识菜结果
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string SendSaleDishes(string data) {
            // The incoming data is not read; every call logs "ok" and returns it.
            SendLog("ok");
            return "ok";
        }
        public string SendLog(string msg) {

            // The logger gets the message on the calling thread, but the text box update is queued
            // to the UI thread with BeginInvoke. Background callers such as the SetFormParent task
            // can therefore use this method, provided the form's handle already exists.
            LoggerAI.Log(msg);
            this.BeginInvoke(new MethodInvoker(() => {
                this.listViewLog.AppendText(msg + Environment.NewLine);

                this.listViewLog.ScrollToCaret();
            }));
            // Callers get an empty string whatever the message was.
            return "";
        }


        public string GetAllDish() {
            // Builds a fixed list of three dishes and serializes it with Json.NET as a JSON array
            // of objects with code, name, price and type. Code "10001" is the one the single-dish
            // buttons query and remove.
            List<SendDish> dishList = new List<SendDish>();
            SendDish sendDish = new SendDish();
            sendDish.code = "10001";
            sendDish.name = "黄瓜";
            sendDish.price = 1.2;
            sendDish.type = "素菜";
            dishList.Add(sendDish);

            SendDish sendDish1 = new SendDish();
            sendDish1.code = "10002";
            sendDish1.name = "西红柿";
            sendDish1.price = 1.2;
            sendDish1.type = "素菜";
            dishList.Add(sendDish1);

            SendDish sendDish2 = new SendDish();
            sendDish2.code = "10003";
            sendDish2.name = "豆角";
            sendDish2.price = 1.2;
            sendDish2.type = "素菜";
            dishList.Add(sendDish2);
            return JsonConvert.SerializeObject(dishList);

        }



        public static void ResizeWindow(IntPtr intPtr) {
            // The window is hidden and then shown with command 3, which in Win32 displays it
            // maximized.
            ShowWindow(intPtr, SHOWWINDOW);//隐藏App3窗口
            ShowWindow(intPtr, RESTORE);//显示App3窗口--并恢复原来的大小
        }
        /// <summary>
        /// 查找窗口
        /// </summary>
        /// <param name="formName"></param>
        /// <param name="intPtr"></param>
        /// <returns></returns>
        public static bool FindWindow(string formName, ref IntPtr intPtr) {
            //最多查找100次
            for (int i = 0; i < 100; i++) {
                // A null class name matches any window class, so only the title is compared. Each
                // miss sleeps 100 ms on the calling thread, so a failed search blocks for about 10
                // seconds (100 × 100 ms) and then returns false with intPtr set to zero.
                IntPtr iHwnd = FindWindow(null, formName);
                if (iHwnd == IntPtr.Zero) {
                    //未找到则等待0.1秒后再查找
                    Thread.Sleep(100);
                    continue;
                }
                intPtr = iHwnd;
                return true;
            }
            intPtr = IntPtr.Zero;
            return false;
        }
        /// <summary>
        /// 插件窗体 显示到 收银窗体上
        /// </summary>
        /// <param name="intPtr"></param>
        /// <param name="hWndNewParent"></param>
        public static void SetParentShow(IntPtr intPtr, IntPtr hWndNewParent) {
            // The window is hidden while its parent changes. After a 100 ms pause it is shown with
            // command 3, so it fills the new parent's client area, and then it loses its caption
            // and border. The pause blocks the calling thread, which is the UI thread when
            // SetFormParent calls this method.
            ShowWindow(intPtr, SHOWWINDOW);//隐藏App3窗口
            SetParent(intPtr, hWndNewParent);//将App3窗口嵌入窗口FrmMain
            Thread.Sleep(100);
            ShowWindow(intPtr, RESTORE);//显示App3窗口
            RemoveWindowTitle(intPtr);
        }
        /// <summary>
        /// 插件窗体 还原为默认
        /// </summary>
        /// <param name="intPtr"></param>
        public static void SetParentZero(IntPtr intPtr) {
            // This reverses SetParentShow. A zero parent makes the window top-level again, command
            // 5 shows it at its current size and position, and the caption and border bits are set
            // back.
            ShowWindow(intPtr, SHOWWINDOW);//隐藏App3窗口
            SetParent(intPtr, IntPtr.Zero);//还原窗体
            Thread.Sleep(100);
            ShowWindow(intPtr, SHOWWINDOW_INACTIVE);//显示App3窗口

            ShowWindowTitle(intPtr);


        }
        /// <summary>
        /// 去掉窗口标题 右上角X 按钮
        /// </summary>
        /// <param name="vHandle"></param>
        public static void RemoveWindowTitle(IntPtr vHandle) {
            #region        //取消窗体边框和标题

            // Index -16 reads the window style (GWL_STYLE). Clearing the caption and border bits
            // removes the title bar and its close button, and every other style bit is kept.
            int vStyle = GetWindowLong(vHandle, -16);
            vStyle &= ~(0x00C00000 | 0x00800000); //WS_CAPTION  //WS_BORDER;
            SetWindowLong(vHandle, -16, vStyle);

            #endregion
        }
        /// <summary>
        /// 显示窗口标题 带X
        /// </summary>
        /// <param name="vHandle"></param>
        public static void ShowWindowTitle(IntPtr vHandle) {
            #region        //恢复窗体边框和标题

            // This sets the same two bits back without touching the other style bits; setting bits
            // that are already present changes nothing.
            int vStyle = GetWindowLong(vHandle, -16);
            vStyle |= (0x00C00000 | 0x00800000);
            SetWindowLong(vHandle, -16, vStyle);

            #endregion
        }


        public void SetFormParent(IntPtr hWndNewParent) {
            // The call requests the plugin handle from the context. The pool task then checks
            // IsOpen and _SFHandle up to 10 times, one second apart, so without a handle it gives
            // up after about 10 seconds and logs nothing.
            SFAIAppContext.Current.GetFormHandle();
            Task.Factory.StartNew(() => {
                //循环查找10次
                for (int i = 0; i < 10; i++) {
                    if (SFAIAppContext.Current.IsOpen && SFAIAppContext.Current._SFHandle != 0) {
                        // IsParentSuccess is shared context state, read by the continuation below
                        // and by FrmSFDemo_FormClosed; this form sets it and never clears it.
                        SFAIAppContext.Current.IsParentSuccess = true;
                        SendLog($"接收到插件窗体句柄:{SFAIAppContext.Current._SFHandle} ");
                        break;
                    }
                    Thread.Sleep(1000);
                }
            }).ContinueWith(t => {
                // The continuation runs on a pool thread whether or not a handle arrived. When the
                // flag is set, the reparenting and logging are queued to the UI thread with
                // BeginInvoke, using the hWndNewParent captured from the call.
                if (SFAIAppContext.Current.IsParentSuccess) {
                    this.BeginInvoke(new MethodInvoker(() => {
                        SetParentShow((IntPtr)SFAIAppContext.Current._SFHandle, hWndNewParent);
                        SendLog($"指定插件窗体句柄:{SFAIAppContext.Current._SFHandle} 到收银系统子窗体:{(int)hWndNewParent} 完成");
                    }));
                }
            });
        }

        private void btnClearLog_Click(object sender, EventArgs e) {
            this.listViewLog.Text = "";
        }

        private void btnClosePlugin_Click(object sender, EventArgs e) {
            /***************4-1-17退出AI识菜*****************/
            SFAIAppContext.Current.SetPluginClose();
        }

        private void btnGetPluginPara_Click(object sender, EventArgs e) {
            /***************4-1-18获取AI识菜窗口参数*****************/
            SFAIAppContext.Current.GetPluginPara();
        }

        /// <summary>
        /// Passes null instead of a dish object.
        /// </summary>
        private void btnAddDish_Click(object sender, EventArgs e) {
            /***************4-1-19添加菜品模型*****************/
            SFAIAppContext.Current.AddDish(null);
        }

        /// <summary>
        /// Code 10001 is the first dish that GetAllDish returns.
        /// </summary>
        private void btnGetOneDish_Click(object sender, EventArgs e) {
            /***************4-1-20查询模型库中单个菜品记录*****************/
            SFAIAppContext.Current.GetOneDish("10001");
        }

        private void btnGetAllDish_Click(object sender, EventArgs e) {
            /***************4-1-21获取λ模型库中所有菜品记录****************/
            SFAIAppContext.Current.GetAllDish();
        }

        private void btnRemoveOneDish_Click(object sender, EventArgs e) {
            /***************4-1-22从模型库中删除一个菜品****************/
            SFAIAppContext.Current.RemoveOneDish("10001");
        }

        private void btnRemoveAllDish_Click(object sender, EventArgs e) {
            /***************4-1-23清除模型库****************/
            SFAIAppContext.Current.RemoveAllDish();
        }

        private void btnResetIdentify_Click(object sender, EventArgs e) {
            /***************4-1-24重新执行手(划)菜提取识菜流程****************/
            SFAIAppContext.Current.ResetIdentify();
        }

        private void btnSetPluginVisible_Click(object sender, EventArgs e) {
            /***************4-1-25设置识菜用控件是否显示****************/
            _isShow = !_isShow;
            SFAIAppContext.Current.SetPluginVisible(_isShow);
        }

        private void btnSetPluginShowChild_Click(object sender, EventArgs e) {
            /***************4-1-26点击构建菜品模型按钮打开构建菜品模型窗口****************/
            SendParaOtherFrm para = new SendParaOtherFrm();
            // The value "dish_management" is the fixed choice sent to open the plugin's child
            // window.
            para.show = "dish_management";
            SFAIAppContext.Current.SetPluginShowChild(para);

        }

        /// <summary>
        /// Sends a height, width, x and y of 200 each.
        /// </summary>
        private void btnSetPluginPosition_Click(object sender, EventArgs e) {
            /***************4-1-27控制AI识菜窗体位置****************/
            SendSFPosition sendSFPosition = new SendSFPosition();
            sendSFPosition.h = 200;
            sendSFPosition.w = 200;
            sendSFPosition.x = 200;
            sendSFPosition.y = 200;
            SFAIAppContext.Current.SetPluginPosition(sendSFPosition);
        }

        /// <summary>
        /// Undoes SetParentShow for the handle last stored in the context and logs that handle.
        /// </summary>
        private void btnCloseFrm_Click(object sender, EventArgs e) {
            SetParentZero((IntPtr)SFAIAppContext.Current._SFHandle);
            SendLog($"解除插件窗体句柄:{SFAIAppContext.Current._SFHandle} 的嵌入");
        }

        private void FrmSFDemo_FormClosed(object sender, FormClosedEventArgs e) {
            // Only embeddings made through SetFormParent set IsParentSuccess, so only those
            // windows are returned to top-level when the demo closes.
            if (SFAIAppContext.Current.IsParentSuccess) {
                btnCloseFrm_Click(null, null);
            }
        }

        public string FindPathFromRegist() {
            string filepath = "";
            string uninstall = "{F4DE7BF4-E0D9-4979-AF37-516DCACF5BB1}_is1";
            // The 32-bit registry view is read first and the 64-bit view second, so a value found
            // in the 64-bit view overwrites the first one. In each view InstallLocation is
            // preferred, with "Inno Setup: App Path" as the fallback. An empty string is returned
            // when neither key yields a value.
            using (Microsoft.Win32.RegistryKey uninstall_key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + uninstall)) {
                if (uninstall_key != null) {
                    object oDimCapVer_string = uninstall_key.GetValue("InstallLocation");
                    if (oDimCapVer_string == null) {
                        oDimCapVer_string = uninstall_key.GetValue("Inno Setup: App Path");
                    }
                    if (oDimCapVer_string != null) {
                        filepath = oDimCapVer_string.ToString();
                    }
                }
            }
            using (Microsoft.Win32.RegistryKey uninstall_key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + uninstall)) {
                if (uninstall_key != null) {
                    object oDimCapVer_string = uninstall_key.GetValue("InstallLocation");
                    if (oDimCapVer_string == null) {
                        oDimCapVer_string = uninstall_key.GetValue("Inno Setup: App Path");
                    }
                    if (oDimCapVer_string != null) {
                        filepath = oDimCapVer_string.ToString();
                    }
                }
            }
            return filepath;
        }
        public string FindPathFromProcess() {
            string filepath = "";
            // A WMI query finds processes with that image name and writes each match's id and path
            // to the console. With several matches the path of the last one enumerated is
            // returned; with none, an empty string.
            System.Management.ManagementObjectSearcher searcher =
              new System.Management.ManagementObjectSearcher("SELECT ProcessId, ExecutablePath " +
              "FROM Win32_Process WHERE Name = 'yx-dish.exe'");

            foreach (System.Management.ManagementObject obj in searcher.Get()) {
                Console.WriteLine("Process ID: {0}", obj["ProcessId"]);
                Console.WriteLine("Executable Path: {0}",
                  obj["ExecutablePath"]);
                string pid = obj["ProcessId"].ToString();
                filepath = obj["ExecutablePath"].ToString();
            }
            return filepath;
        }

        private void btnGetPath_Click(object sender, EventArgs e) {
            // The path comes from the context, not from the two finders in this form, and the
            // message shows it followed by a space.
            var path=SFAIAppContext.Current.GetPluginExePath();
            MessageBox.Show($"{path} ");
        }
    }
}
