/*
 * Watches for the assistant executable in the watchdog's own directory and restarts it when no
 * running process matches. Each start or failure is logged both to PLogger and to the on-screen
 * list.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace JalviNo.Dinner.WCT3.Client.Protector
{
    /// <summary>
    /// 守护窗口：定时检查同目录的微餐厅助手是否在运行，不在则重新启动（助手正常退出时会先关闭守护程序）
    /// </summary>
    public class MainForm : Form
    {
        private readonly string clientPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JalviNo.Dinner.WCT3.Client.exe");
        private readonly ListBox lstLog = new ListBox { Dock = DockStyle.Fill };
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread; the first check comes 10 seconds after
        /// load, not at load.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 10000 };

        public MainForm()
        {
            PLogger.Init();
            Text = "微餐厅助手守护";
            ClientSize = new Size(420, 200);
            Controls.Add(lstLog);
            timer.Tick += (s, e) => Check();
            Load += (s, e) =>
            {
                Write("守护启动:" + clientPath);
                timer.Start();
            };
        }

        private void Check()
        {
            bool running = Process.GetProcesses().Any(RunsClient);
            if (running)
            {
                return;
            }
            Write("助手未运行，重新启动");
            try
            {
                Process.Start(clientPath);
            }
            catch (Exception ex)
            {
                Write("启动失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 比较完整路径（别的安装目录里的同名助手不算）。Mono 下托管程序的进程名是 mono-sgen：看进程映射的文件里是否有本目录的助手程序
        /// </summary>
        private bool RunsClient(Process p)
        {
            string maps = "/proc/" + p.Id + "/maps";
            try
            {
                // Where /proc exists, the process's mapped files are scanned for a line ending in
                // a space plus the full client path. Elsewhere the check needs the process name to
                // match and then compares MainModule's path ignoring case.
                return File.Exists(maps) ? File.ReadLines(maps).Any(l => l.EndsWith(" " + clientPath))
                    : p.ProcessName == Path.GetFileNameWithoutExtension(clientPath) && string.Equals(p.MainModule.FileName, clientPath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A process that exits or denies access while being read counts as not the client.
                return false;
            }
        }

        private void Write(string message)
        {
            PLogger.Info(message);
            // Newest entries go to the top of the list.
            lstLog.Items.Insert(0, DateTime.Now.ToString("HH:mm:ss ") + message);
        }
    }
}
