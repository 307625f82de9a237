/*
 * Setup entry point: logs are written to the program folder, and the wizard starts at the
 * install-mode page.
 */
using System;
using System.Windows.Forms;

namespace EvmeTor.Setup
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            SILogger.LogPath = AppDomain.CurrentDomain.BaseDirectory;
            Application.EnableVisualStyles();
            Application.Run(new FrmInstallMode());
        }
    }
}
