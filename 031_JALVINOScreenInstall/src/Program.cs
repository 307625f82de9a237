/*
 * Starts the installer with visual styles, using FrmCheck as the main form.
 */
using System;
using System.Windows.Forms;

namespace JALVINO.Screen.Install
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FrmCheck());
        }
    }
}
