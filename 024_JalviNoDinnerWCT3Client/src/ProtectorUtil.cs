/*
 * Manages a companion Protector executable in the application folder and detects another live copy
 * of this client. Close and Run stop or launch the Protector unless the auto_restart setting is
 * "0", swallowing errors; IsCurruntExeBeOpened scans processes by name, matches the full path, and
 * uses isProcessAlive to ignore hung copies.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using JalviNo.Dinner.WCT3.ClientService;
using JalviNo.Dinner.KB.ClientService;

namespace JalviNo.Dinner.WCT3.Client
{
    public class ProtectorUtil
    {
        public static void Close()
        {
            if (ConfigurationManager.AppSettings["auto_restart"] == "0") return;

            try
            {
                  string rootPath = AppDomain.CurrentDomain.BaseDirectory;

                  string exePath = Path.Combine(rootPath, "JalviNo.Dinner.WCT3.Client.Protector.exe");

                ClientLogger.Info("exePath:" + exePath);
                // Processes are matched by name first, then by full path so a Protector from
                // another folder is left alone; only the first match is killed.
                var processes = Process.GetProcessesByName("JalviNo.Dinner.WCT3.Client.Protector");

                foreach (var item in processes)
                {
                    // Reading MainModule can throw for a process that has exited or cannot be
                    // inspected; such entries are skipped.
                    try
                    {
                        ClientLogger.Info(item.MainModule.FileName);
                        if (item.MainModule.FileName == exePath)
                        {
                            item.Kill();

                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                }
              

            }
            catch (Exception ex)
            {
            }
        }

        public static void Run()
        {
            if (ConfigurationManager.AppSettings["auto_restart"] == "0") return;

            try
            {
                string rootPath = AppDomain.CurrentDomain.BaseDirectory;

                string exePath = Path.Combine(rootPath, "JalviNo.Dinner.WCT3.Client.Protector.exe");

                // Failures such as a missing executable are swallowed, so the caller is not told
                // whether the Protector started.
                Process.Start(exePath);
            }
            catch (Exception ex)
            {
            }
        }

        public static bool IsCurruntExeBeOpened()
        {
            string rootPath = AppDomain.CurrentDomain.BaseDirectory;
            string exePath = Path.Combine(rootPath, "JalviNo.Dinner.WCT3.Client.exe");

            var processes= Process.GetProcessesByName("JalviNo.Dinner.WCT3.Client");

            foreach (var item in processes)
            {
                try
                {
                    // This process matches by name and path too, so its own Id is excluded.
                    if (item.MainModule.FileName == exePath && item.Id!=Process.GetCurrentProcess().Id)
                    {
                        // A copy judged hung by isProcessAlive does not count, so a new instance
                        // may start beside it.
                        if(isProcessAlive(item))
                        {
                             
                            return true;
                        }
                    }
                }
                catch(Exception ex)
                {
                }

            }

            return false;
        }


        public static bool isProcessAlive(Process p)
        {
            if (p.Responding)
            {
                int threadCount = p.Threads.Count;
                // 假死线程计数器
                int faultThreadCount = 0;


                // 循环处理线程组里的每一个线程
                foreach (ProcessThread pt in p.Threads)
                {
                    //wait状态的线程，检查其等待原因，如果是假死（Suspended）
                    if (pt.ThreadState == System.Diagnostics.ThreadState.Wait)
                    {
                        if (pt.WaitReason == ThreadWaitReason.Suspended)
                            faultThreadCount++;
                    }
                }

                // 如果线程数大于1且除一个线程外全部假死，为疑似死机，返回假
                if (threadCount > 1 && threadCount == (faultThreadCount + 1))
                {
                    // Example: with 5 threads of which 4 wait Suspended, 5 == 4 + 1 so this
                    // returns false; with 3 suspended it returns true. A one-thread process never
                    // reaches here because threadCount must exceed 1.
                    return false;
                }
                return true;
            }
            // p.Responding p无响应，返回假
            return false;
        }
    }
}
