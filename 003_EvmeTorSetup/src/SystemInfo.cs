/*
 * Gathers facts about the host for setup checks: CPU id and clock speed, memory totals, OS name,
 * version, bitness and service pack, and whether it runs in a virtual machine. Most readers query
 * WMI through static searchers via GetValue, which takes a property from the first object
 * returned, while the CPU and memory structures come from kernel32 calls. The check methods return
 * a display value and set msg to a pass, warning or fail label based on fixed thresholds.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Management;
using System.Security.Principal;
using System.Net.NetworkInformation; //用于MAC操作类
using System.Net.Sockets;

namespace EvmeTor.Setup
{
    public class SystemInfo
    {
        private const int CHAR_COUNT = 128;

        [DllImport("kernel32")]
        private extern static void GetWindowsDirectory(
            System.Text.StringBuilder WinDir,
            int count);

        [DllImport("kernel32")]
        private extern static void GetSystemDirectory(
            System.Text.StringBuilder SysDir,
            int count);


        [DllImport("kernel32")]
        private extern static void GetSystemInfo(ref CpuInfo cpuInfo);

        [DllImport("kernel32")]
        private extern static void GlobalMemoryStatus(ref MemoryInfo memInfo);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        /// <summary>
        /// The searchers are static and created once, so every instance shares the same queries;
        /// each GetValue call runs its query again through Get.
        /// </summary>
        private static ManagementObjectSearcher PhysicalMemory = new ManagementObjectSearcher("select * from Win32_PhysicalMemory");
        private static ManagementObjectSearcher AvailMemory = new ManagementObjectSearcher("select * from Win32_PhysicalMemory");
        private static ManagementObjectSearcher Processor = new ManagementObjectSearcher("select * from Win32_Processor");
        private static ManagementObjectSearcher Os = new ManagementObjectSearcher("select * from Win32_OperatingSystem");
        private static ManagementObjectSearcher VideoController = new ManagementObjectSearcher("select * from Win32_VideoController");
        private static ManagementObjectSearcher CompSys = new ManagementObjectSearcher("select * from Win32_ComputerSystem");

        public SystemInfo()
        {
        }

        /// <summary>
        /// Returns the ProcessorId of the first processor WMI lists, or null when it lists none.
        /// </summary>
        public string GetCpuId()
        {
            ///Win32_Processor类WMI(Windows Management Instrumentation)它代表了驱动Win32的Processor设备
            ///在WindowsNT上面你可以有多个Processor
            ManagementClass mc = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = mc.GetInstances();
            string strCpuID = null;
            foreach (ManagementObject mo in moc)
            {
                strCpuID = mo.Properties["ProcessorId"].Value.ToString();
                break;
            }
            return strCpuID;
        }
        /// <summary>
        /// CpuInfo and MemoryInfo are filled in place by kernel32 through ref, so their field
        /// layout must match the native structures.
        /// </summary>
        public CpuInfo GetCpuInfo()
        {
            CpuInfo ci = new CpuInfo();
            SystemInfo.GetSystemInfo(ref ci);
            return ci;
        }

        public MemoryInfo GetMemoryInfo()
        {
            MemoryInfo mi = new MemoryInfo();
            SystemInfo.GlobalMemoryStatus(ref mi);
            return mi;
        }

        /// <summary>
        /// 物理内存大小
        /// </summary>
        /// <returns></returns>
        public string PhyMemory(ref string msg)
        {
            decimal i = 0;
            WindowsName(ref msg);
            {
                // TotalVisibleMemorySize is in KB, so this gives MB. For example, 16,000,000 KB is
                // 15,625 MB, which is at least 15,257, so the check passes. The warning bound
                // 15257 / 2 uses integer division, giving 7,628 MB.
                i = Convert.ToDecimal(GetValue(Os, "TotalVisibleMemorySize")) / 1024;
                if (i >= 15257)
                    msg = "已通过";
                else if (i >= 15257 / 2)
                    msg = "警告";
                else
                    msg = "未通过";
            }
            // Converts MB to GB, and Convert.ToInt64 rounds to the nearest whole number: 15,625 MB
            // is about 15.26 GB, shown as "15G".
            i /= (1024.00M);
            return string.Format("{0}G", Convert.ToInt64(i));
        }

        /// <summary>
        /// 可用物理内存大小
        /// </summary>
        /// <returns></returns>
        public string AvailableMemory(ref string msg)
        {
            decimal i = 0;
            WindowsName(ref msg);
            {
                // FreePhysicalMemory is also in KB. More than 1,024 MB free passes, and anything
                // less is a warning, never a failure.
                i = Convert.ToDecimal(GetValue(Os, "FreePhysicalMemory")) / 1024;
                if (i > 1024)
                    msg = "已通过";
                else
                    msg = "警告";
            }
            i /= (1024.00M);
            return string.Format("{0}G", Convert.ToInt64(i));
        }

        /// <summary>
        /// CPU主频
        /// </summary>
        /// <returns></returns>
        public string ProcessorClockSpeed(ref string msg)
        {
            // CurrentClockSpeed is in MHz, so 2,400 becomes 2.4 and is shown as "2.400GHz".
            // Anything above 1 GHz passes.
            decimal i = Convert.ToDecimal(GetValue(Processor, "CurrentClockSpeed")) / 1000;
            if (i > 1)
                msg = "已通过";
            else
                msg = "警告";
            return string.Format("{0}GHz", i.ToString("f3"));
        }

        /// <summary>
        /// 操作系统名
        /// </summary>
        /// <returns></returns>
        public string WindowsName(ref string msg)
        {
            // The WMI Name holds the caption followed by '|'-separated system paths, and only the
            // caption before the first '|' is kept. Passing needs "2008 R2" or "2012 R2" in it;
            // any other OS gets a warning.
            string winName = GetValue(Os, "Name").ToString().Split('|')[0];
            if (winName.Contains("2008 R2") || winName.Contains("2012 R2"))
                msg = "已通过";
            else
                msg = "警告";
            return winName;
        }

        /// <summary>
        /// 判断是否是虚拟机系统
        /// vmwarebase.dll, vboxmrxnp.dll分别为VMWare和VirtualBox的特征模块，可以依次查找系统中是否存在相应的模块。
        /// 还可以查看磁盘容量，Wmi查看。注册表相关信息查看，虚拟机会虚拟相关注册表信息。
        /// </summary>
        /// <returns></returns>
        public bool IsVirtualMachine()
        {
            // GetModuleHandle only finds modules loaded into the calling process, so these two
            // checks succeed only when such a DLL is mapped into this process.
            if (SystemInfo.GetModuleHandle("vmwarebase.dll") != IntPtr.Zero)
                return true;

            if (SystemInfo.GetModuleHandle("vboxmrxnp.dll") != IntPtr.Zero)
                return true;

            // Next comes the WMI check: a manufacturer containing "Microsoft Corporation" with a
            // model containing "Virtual Machine" counts as virtual. WMI errors are logged and the
            // result falls back to false.
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem"))
                {
                    foreach (ManagementObject managementObject in searcher.Get())
                    {
                        if ((managementObject["Manufacturer"]?.ToString() ?? "").Contains("Microsoft Corporation") &&
                            managementObject["Model"]?.ToString()?.Contains("Virtual Machine") == true)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SILogger.WriteLog("IsVirtualMachine 发生异常！" + ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// WIN32或WIN64
        /// </summary>
        /// <returns></returns>
        public string Win32Or64Bit()
        {
            // Returns the WMI SystemType text, such as "x64-based PC", rather than a bitness flag.
            return (GetValue(CompSys, "SystemType").ToString());
        }

        /// <summary>
        /// Windows版本号
        /// </summary>
        /// <returns></returns>
        public string WindowsVersion()
        {
            return Environment.OSVersion.Version.ToString();
        }

        /// <summary>
        /// Windows Service Pack
        /// </summary>
        /// <returns></returns>
        public string ServicePack()
        {
            // Returns an empty string when no service pack is reported.
            if (!string.IsNullOrEmpty(Environment.OSVersion.ServicePack))
                return Environment.OSVersion.ServicePack;
            return "";
        }

        /// <summary>
        /// Returns the named property from the first object the query yields, passing a null value
        /// through as is. An empty result throws NotSupportedException.
        /// </summary>
        public static object GetValue(ManagementObjectSearcher searcher, string propName)
        {
            foreach (ManagementObject os in searcher.Get())
            {
                return os[propName];
            }
            throw new NotSupportedException();
        }
    }
}
