/*
 * Process-wide holders for the shared SqlConnection and for the server and database names, plus
 * lenient converters from object values to common types.
 */
using System;
using System.Data.SqlClient;

namespace ImprtCy
{
    /// <summary>
    /// 公共信息：数据库连接、程序信息、数据转换
    /// </summary>
    public static class SICommFunc
    {
        /// <summary>
        /// These are static and mutable. Program sets them once at startup, and importDal reads the
        /// connection from them.
        /// </summary>
        public static DbInfo db = new DbInfo();
        public static AppInfo appinfo = new AppInfo();

        public class DbInfo
        {
            public SqlConnection SqlConn;
        }

        public class AppInfo
        {
            /// <summary>数据库名</summary>
            public string DbName;
            /// <summary>数据库服务器</summary>
            public string ServiceName;
        }

        /// <summary>
        /// 无法转换时返回null
        /// </summary>
        public static DateTime? ConverToDateTime(object obj)
        {
            DateTime d;
            // A boxed DateTime is returned as is. Anything else is parsed from its string form, so
            // null, DBNull or text such as "abc" gives null.
            if (obj is DateTime) return (DateTime)obj;
            return DateTime.TryParse(Convert.ToString(obj), out d) ? d : (DateTime?)null;
        }

        public static decimal ConverToDecimal(object obj)
        {
            decimal d;
            // The TryParse result is ignored, so on failure d stays 0. Null, DBNull, "" and "12a"
            // all give 0, and the int, float and double converters behave the same way.
            decimal.TryParse(Convert.ToString(obj), out d);
            return d;
        }

        public static int ConverToInt(object obj)
        {
            int d;
            int.TryParse(Convert.ToString(obj), out d);
            return d;
        }

        public static float ConverToFloat(object obj)
        {
            float d;
            float.TryParse(Convert.ToString(obj), out d);
            return d;
        }

        public static double ConverToDouble(object obj)
        {
            double d;
            double.TryParse(Convert.ToString(obj), out d);
            return d;
        }

        /// <summary>
        /// 空值返回null
        /// </summary>
        public static string ConverToString(object obj)
        {
            return obj == null || obj is DBNull ? null : obj.ToString();
        }
    }
}
