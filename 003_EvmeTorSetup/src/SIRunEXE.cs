/*
 * Starts external programs and shell commands, checks whether a process with a given name is
 * running, and ends processes by name by passing each process id to the ntsd debugger. Run and
 * KillProcessByName return without waiting for what they start, while RunCmd blocks until its
 * cmd.exe exits.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace EvmeTor.Setup
{
    public class SIRunEXE
    {
        [DllImport("runwait.dll")]
        public extern static uint RunWait(string command, uint style);

        /// <summary>
        /// Starts filename with args and returns at once. A Win32Exception from Process.Start, such
        /// as one for a missing file, is rethrown as a plain Exception whose text includes the
        /// original exception.
        /// </summary>
        public static void Run(string filename, string args)
        {
            ProcessStartInfo proc = new ProcessStartInfo(filename);
            proc.Arguments = args;
            try
            {
                Process.Start(proc);
            }
            catch (System.ComponentModel.Win32Exception win32Exception)
            {
                throw new Exception(String.Format("系统找不到指定的程序文件。\r{0}", win32Exception));
            }
        }

        public static void RunCmd(string cmdStr)
        {
            // cmd.exe使用方法：http://baike.baidu.com/view/1078482.htm
            ProcessStartInfo startInfo = new ProcessStartInfo();

            // The command goes in through standard input rather than as an argument. Writing
            // "exit" after it is what lets cmd.exe end, so WaitForExit can return.
            startInfo.FileName = "cmd.exe";
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.CreateNoWindow = true;

            try
            {
                Process processCmd = Process.Start(startInfo);
                // Both output streams are redirected, so they are read asynchronously here. No
                // handlers are attached, so the text is discarded, but reading it keeps the child
                // from stalling on a full pipe.
                processCmd.BeginOutputReadLine();
                processCmd.BeginErrorReadLine();
                processCmd.StandardInput.WriteLine(cmdStr);
                processCmd.StandardInput.WriteLine("exit");
                processCmd.WaitForExit();
                processCmd.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static Process[] GetProcessesByName(string processName)
        {
            return Process.GetProcessesByName(processName);
        }

        /// <summary>
        /// True when at least one process has this name. As with Process.GetProcessesByName, the
        /// name is given without the ".exe" extension.
        /// </summary>
        public static bool CheckExistByProcessName(string processName)
        {
            Process[] proessList = GetProcessesByName(processName);
            return proessList.Length == 0 ? false : true;
        }

        public static void KillProcessByName(string processName)
        {
            try
            {
                Process[] proessList = GetProcessesByName(processName);
                Process p2 = new Process();
                foreach (Process process in proessList)
                {
                    // Each matching process id is passed to ntsd with the debugger command q. The
                    // loop does not wait for ntsd to finish, and any failure is rethrown with only
                    // its message.
                    p2.StartInfo.FileName = "ntsd";
                    p2.StartInfo.Arguments = " -c q -p " + process.Id.ToString();
                    p2.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p2.Start();
                    p2.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

    }
}
