/*
 * Starts the program by showing FrmSFDemo modally and then ending the process once that form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace EVMETOR.AlroTro
{
    static class Program
    {
        private static System.Threading.Mutex mutex;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            FrmSFDemo frm = new FrmSFDemo();
            frm.ShowDialog();
            // Exit ends the process even if foreground threads, such as the reconnect loop in
            // WebSocketClient, are still running.
            Environment.Exit(0);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }
    }
}
