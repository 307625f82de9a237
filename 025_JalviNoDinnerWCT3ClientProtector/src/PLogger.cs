/*
 * Sets up log4net with one daily-rolling UTF-8 file appender and exposes a single info logger
 * through it. Init must run before Info, or Info calls through a null field and throws.
 */
using System;
using System.Text;
using log4net;
using log4net.Config;
using log4net.Appender;
using log4net.Layout;
using System.IO;

namespace JalviNo.Dinner.WCT3.Client.Protector
{
    public static class PLogger
    {
        //默认Log日志
        private static ILog infolog;

        public static void Init()
        {
            var appenderName = "info";
            var appenderDefine = GetAppenderDefine("protector", appenderName);
            // Attaches the appender to the root logger, so the logger fetched next inherits it and
            // writes to the file.
            BasicConfigurator.Configure(appenderDefine);
            infolog = LogManager.GetLogger("protector" + "_" + appenderName);
        }


        /// <summary>
        /// 日志Appender定义
        /// </summary>
        /// <param name="loggerName"></param>
        /// <param name="appenderName"></param>
        /// <returns></returns>
        private static RollingFileAppender GetAppenderDefine(string loggerName, string appenderName)
        {
            RollingFileAppender appender = new RollingFileAppender();
            var name = String.Format("{0}_{1}", loggerName, appenderName);
            appender.Name = name;
            // A relative path, resolved against the working directory, giving
            // Log\protector\info.log here.
            appender.File = string.Format(@"Log\{0}\{1}.log", loggerName, appenderName);
            appender.Encoding = Encoding.UTF8;
            appender.PreserveLogFileNameExtension = true;
            appender.AppendToFile = true;
            appender.RollingStyle = RollingFileAppender.RollingMode.Date;
            appender.DatePattern = "yyyyMMdd";
            appender.Layout = new PatternLayout("%date【%thread】 - %message%newline");
            // Applies the settings above, so they must all be set before this call.
            appender.ActivateOptions();
            return appender;
        }


        public static void Info(string message)
        {
            infolog.Info(message);
        }
    }
}
