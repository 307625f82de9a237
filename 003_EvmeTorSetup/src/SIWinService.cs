/*
 * Installs, starts, stops and uninstalls Windows services through the .NET installer classes and
 * ServiceController. InstallService either installs the service from its assembly and starts it,
 * or starts one that already exists; a failure is retried once through the four-argument overload.
 * StartService and StopService poll the status once a second for up to 60 tries and throw if the
 * target state is not reached. Existence checks scan the full list of installed services by
 * service name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Threading;

namespace EvmeTor.Setup
{
    class SIWinService
    {
        /// <summary>
        /// 使用代码安装与卸载服务
        /// </summary>
        /// <param name="stateSaver"></param>
        /// <param name="filePath"></param>
        /// <param name="serviceName"></param>
        public static void InstallService(IDictionary stateSaver, string filePath, string serviceName)
        {
            int times = 0;
            try
            {
                // A missing service is installed, which also starts it. An existing service that
                // is neither running nor start-pending is started.
                if (!ServiceIsExisted(serviceName))
                {
                    SILogger.WriteLog("--服务安装，不存在！" + serviceName);
                    InstallWinService(stateSaver, filePath, serviceName);
                }
                else
                {
                    //指定的名称查询系统中该服务
                    ServiceController service = new ServiceController(serviceName);
                    SILogger.WriteLog("--服务存在，启动：" + serviceName);
                    if (service != null && service.Status != ServiceControllerStatus.Running && service.Status != ServiceControllerStatus.StartPending)
                    {
                        SILogger.WriteLog(service.Status.ToString());
                        // 启动服务
                        service.Start();
                        // StartService reads the status again on a new controller. It only starts
                        // and polls when the service is still neither running nor start-pending.
                        StartService(serviceName);
                    }
                }
            }
            catch (Exception ex)
            {
                // times is local and starts at 0, so it is 1 here.
                times++;
                SILogger.WriteLog("--服务存在，启动：" + serviceName);
                // A single retry is made; the original exception is thrown only when no retry is
                // made, and a failed retry throws its own exception.
                if (times < 2)
                {
                    InstallService(stateSaver, filePath, serviceName, times);
                    return;
                }
                throw ex;
            }
        }

        /// <summary>
        /// 使用代码安装与卸载服务_重试(安装服务，启动服务)
        /// </summary>
        /// <param name="stateSaver"></param>
        /// <param name="filePath"></param>
        /// <param name="serviceName"></param>
        /// <param name="tryTimes"></param>
        public static void InstallService(IDictionary stateSaver, string filePath, string serviceName, int tryTimes)
        {
            // The three-argument method passes 1, so a failure here makes times 2. That skips the
            // recursive call and rethrows the exception.
            int times = tryTimes;
            try
            {
                if (!ServiceIsExisted(serviceName))
                {
                    SILogger.WriteLog("--服务安装，不存在！" + serviceName);
                    InstallWinService(stateSaver, filePath, serviceName);
                }
                else
                {
                    //指定的名称查询系统中该服务
                    ServiceController service = new ServiceController(serviceName);
                    SILogger.WriteLog("--服务存在，启动：" + serviceName);
                    if (service != null && service.Status != ServiceControllerStatus.Running && service.Status != ServiceControllerStatus.StartPending)
                    {
                        SILogger.WriteLog(service.Status.ToString());
                        // 启动服务
                        service.Start();
                        StartService(serviceName);
                    }
                }

            }
            catch (Exception ex)
            {
                times++;
                SILogger.WriteLog("--服务存在，启动：" + serviceName + ex.Message);
                if (times < 2)
                {
                    InstallService(stateSaver, filePath, serviceName, times);
                }
                throw ex;
            }
        }


        /// <summary>
        /// 安装服务
        /// </summary>
        /// <param name="stateSaver"></param>
        /// <param name="filePath"></param>
        public static void InstallWinService(IDictionary stateSaver, string filePath, string serviceName)
        {
            // Install followed by Commit, with the same stateSaver, registers the service
            // described by the installers in the assembly at filePath. An exception from either
            // step escapes to the caller.
            using (AssemblyInstaller installer = new AssemblyInstaller(filePath, null))
            {
                installer.UseNewContext = true;
                installer.Path = filePath;
                installer.Install(stateSaver);
                installer.Commit(stateSaver);
            }
            // A fixed 3-second pause after the commit, before the new service is opened by name
            // and started.
            Thread.Sleep(3000);
            //指定的名称查询系统中该服务
            ServiceController service = new ServiceController(serviceName);
            // 启动服务
            service.Start();
            StartService(serviceName);

        }

        /// <summary>
        /// 服务是否已存在
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public static bool ServiceIsExisted(string serviceName)
        {
            using (ServiceController sc = new ServiceController())
            {
                sc.Refresh();
            }
            // ServiceName is compared with ordinal, case-sensitive equality, so a display name or
            // a name in different casing does not match.
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController sc in services)
            {
                if (sc.ServiceName == serviceName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public static void StartService(string serviceName)
        {
            string tipMsg = "启动服务 $s$ 可能需要较长时间，请稍候……";

            if (ServiceIsExisted(serviceName))
            {
                // 指定的名称查询系统中该服务
                ServiceController service = new ServiceController(serviceName);
                // Nothing is done when the service is already running or start-pending, so in that
                // case the call returns without waiting.
                if (service.Status != ServiceControllerStatus.Running && service.Status != ServiceControllerStatus.StartPending)
                {
                    // 启动服务
                    service.Start();

                    // 等待启动完毕 检测是否启动成功
                    for (int i = 0; i < 60; i++)
                    {
                        // Refresh runs before the one-second sleep, so each check sees the status
                        // as of the start of that second. The 60th miss (i == 59) throws with $s$
                        // replaced by the service name, about 60 seconds after Start.
                        service.Refresh();
                        Thread.Sleep(1000);
                        if (service.Status == ServiceControllerStatus.Running)
                        {
                            break;
                        }
                        else
                        {
                            if (i == 59)
                                throw new Exception(tipMsg.Replace("$s$", serviceName));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 停止服务
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public static void StopService(string serviceName)
        {
            string tipMsg = "";

            if (ServiceIsExisted(serviceName))
            {
                // 指定的名称查询系统中该服务
                ServiceController service = new ServiceController(serviceName);
                // Only a running service is stopped. Any other state returns without waiting.
                if (service.Status == ServiceControllerStatus.Running)
                {
                    // 停止服务
                    service.Stop();

                    // 等待停止完毕 检测是否停止成功
                    for (int i = 0; i < 60; i++)
                    {
                        service.Refresh();
                        Thread.Sleep(1000);
                        if (service.Status == ServiceControllerStatus.Stopped)
                        {
                            break;
                        }
                        else
                        {
                            // Throws after 60 one-second checks that never see Stopped.
                            if (i == 59)
                                throw new Exception(tipMsg.Replace("$s$", serviceName));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 卸载服务
        /// </summary>
        /// <param name="stateSaver"></param>
        /// <param name="filePath"></param>
        public static void UnInstallService(IDictionary stateSaver, string filePath, string serviceName = "Star.Food.Task")
        {
            // Uninstalls through the assembly at filePath, and only when a service named
            // serviceName exists; the default name applies when the caller omits it. Every
            // exception is swallowed, so the caller gets no signal that uninstalling failed.
            try
            {
                if (ServiceIsExisted(serviceName))
                {
                    using (AssemblyInstaller installer = new AssemblyInstaller())
                    {
                        installer.UseNewContext = true;
                        installer.Path = filePath;
                        installer.Uninstall(stateSaver);
                        installer.Commit(stateSaver);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
