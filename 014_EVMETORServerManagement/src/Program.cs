/*
 * Starts the Windows Forms application on an STA thread with FrmMain as the main form. Before
 * that, it hooks an app-domain handler that logs any unhandled exception, shows its message and
 * ends the process.
 */
using EVMETOR.Middleware;
using System;
using System.Windows.Forms;

namespace EVMETOR.ServerManagement
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // 全局异常捕获
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.EnableVisualStyles();
            // This must run before any window is created, which is why it comes before FrmMain is
            // constructed.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }

        // 全局异常捕获方法
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The empty catch swallows any failure while logging or showing the message, so the
            // handler itself never throws.
            try
            {
                System.Exception ex = e.ExceptionObject as Exception;
                Logger.Log(ex.ToString());
                MessageBox.Show(ex.Message);
                Environment.Exit(0);
            }
            catch
            {

            }
        }
    }
}
