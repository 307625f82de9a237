/*
 * Shows the main window as a single instance per install folder, using a named mutex to detect a
 * copy already running.
 */
using System;
using System.Windows.Forms;
using JalviNo.Dinner.WCT3.Client.Protector;

namespace JalviNo.Dinner.WCT3.Client.Protector
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            //不允许多次启动
            bool runtime;
            // Backslashes are reserved in kernel object names. runtime is true only if this
            // process created the mutex.
            var mutex = new System.Threading.Mutex(true, AppDomain.CurrentDomain.BaseDirectory.Replace(@"\", "_") + "_JalviNo.Dinner.WCT3.Client.Protector", out runtime);
            if (runtime)
            {
                mutex.ReleaseMutex();
            }
            else
            {
                return;
            }
           
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            MainForm mf = new MainForm();
            Application.Run(mf);
            // Keeps the mutex from being collected while the form runs, so its name stays
            // registered.
            GC.KeepAlive(mutex);
        }

    }
}
