/*
 * Starts the desktop client: installs global exception logging, saves database settings given on
 * the command line or else refuses to run beside another live copy, resolves an operating mode,
 * then initialises Bootup and starts it for the configured product. The mode is fixed for one
 * product, read from config/operatingmode.bin, or chosen in a dialog when that file is absent;
 * anything but "0", "1" or "2" exits without starting.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using JalviNo.Dinner.WCT3.ClientService;
using JALVINO.BCP;
using JalviNo.Dinner.KB.ClientMiddleWare;
using JalviNo.Dinner.KB.ClientMiddleWare.Config;
using System.IO;
using JalviNo.Dinner.SocketMiddleware.Interface;
using JalviNo.Dinner.WCT3.ClientService.Local;
using JalviNo.Dinner.KB.ClientService;
using System.Net.Http;
using Newtonsoft.Json;
using JALVINO.Client.Socket;
using JALVINO.Client.Socket.Messages;
using JALVINO.Client.Socket.Handlers;
using System.Configuration;
using System.Web.Http.SelfHost;
using System.Web.Http;

namespace JalviNo.Dinner.WCT3.Client
{
	internal static class Program
	{
		/// <summary>
		///     应用程序的主入口点。
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			// CatchException sends UI-thread exceptions to Application.ThreadException instead of
			// the default error dialog; Windows Forms requires this call before any control is
			// created.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			Application.ThreadException += Application_ThreadException;
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

			// Exactly five arguments are taken as data source, catalog, password, user ID and
			// product code; they are saved and the single-instance check is skipped.
			if (args.Length == 5)
			{
				var config = new DataBaseConfig
				{
					DataSource = args[0],
					InitialCatalog = args[1],
					Password = args[2],
					UserID = args[3],
					ProductCode = args[4]
				};
				Bootup.SaveDBConfig(config);

				Bootup._bootupFromSetup = true;
			}
			else
			{
				// With any other argument count, another live copy running from the same folder
				// makes this one exit.
				if (ProtectorUtil.IsCurruntExeBeOpened())
				{
					Application.Exit();
					return;
				}
			}

			bool isTest = ConfigurationManager.AppSettings["IsTest"] == "true";
			var productCode = ConfigurationManager.AppSettings["Product"];

			string operatingModeStr = "";
			// isssq10 skips both the file and the dialog and always uses mode "0".
			if (productCode == "isssq10")
			{
				operatingModeStr = "0";
			}
			else
			{
				string operatingModeFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/operatingmode.bin");
				if (!File.Exists(operatingModeFile))
				{
					// If the dialog is not confirmed the string stays empty, which leads to
					// Application.Exit below.
					OperatingModeDialog operatingModeDialog = new OperatingModeDialog();
					operatingModeDialog.ShowDialog();
					if (operatingModeDialog.DialogResult == DialogResult.OK)
					{
						operatingModeStr = operatingModeDialog.operatingMode;
					}
				}
				else
				{
					// Contents are compared verbatim, so a trailing newline or space makes the
					// mode check below fail.
					operatingModeStr = File.ReadAllText(operatingModeFile);
				}
			}

			if (operatingModeStr == "0" || operatingModeStr == "1" || operatingModeStr == "2")
			{
				// The string is already one of 0 to 2, so the conversion cannot throw, and the
				// cast maps it by numeric value onto OperatingMode.
				int operatingMode = Convert.ToInt32(operatingModeStr);
				Bootup.Init(isTest, (OperatingMode)operatingMode);
				ClientContext.Current.SingleHelper = true;

				// A missing or unrecognised Product setting falls through to the final branch.
				if (productCode == "issplazav5")
				{
					Bootup.SetProduct(ProductCode.美食广场5);
					Bootup.Start("3", true);
				}
				else if (productCode == "isshsk9")
				{
					Bootup.SetProduct(ProductCode.汇食客9);
					Bootup.Start("1", true);
				}
				else if (productCode == "isssq10")
				{
					Bootup.SetProduct(ProductCode.商旗10);
					Bootup.Start("3", true);
				}
				else
				{
					Bootup.SetProduct(ProductCode.星食客3);
					Bootup.Start("1", true);
				}
			}
			else
			{
				Application.Exit();
			}
		}
        

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ClientLogger.Info("UnhandledException helper exit");
            ClientLogger.Info("try to parse exception object");
            // The try keeps a logging failure from skipping Environment.Exit(0), which ends the
            // process with exit code 0 after each unhandled exception.
            try
            {
                ClientLogger.Info("IsTerminating:" + e.IsTerminating);
                if (e.ExceptionObject != null)
                {
                    ClientLogger.Info("ExceptionObject:" + e.ExceptionObject.ToString());
                }
                else
                {
                    ClientLogger.Info("ExceptionObject is null");
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Info("parse exception fail:" + ex.Message);
            }

            System.Environment.Exit(0);
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // UI-thread exceptions are logged by message only, and the application keeps running.
            ClientLogger.Info("MainThreadException logger start");
            ClientLogger.Info("ThreadException:" + e.Exception.Message);
            ClientLogger.Info("MainThreadException logger end");
        }


        static void CopyAppFile()
        {
            try
            {
                if (Environment.OSVersion.Version.Major <= 5)
                {
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wintrust-xp.dll"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wintrust.dll"), true);
                }
                else
                {
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wintrust-nw.dll"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wintrust.dll"), true);
                }
            }
            catch
            { }
        }
    }
}
