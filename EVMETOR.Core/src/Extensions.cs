/*
 * Provides loose conversions for values read from the database or configuration, plus helpers for
 * flags, time windows, attributes and time-ordered GUIDs. ToList works out once which column feeds
 * each writable property, using ColumnNames for the candidate names. It then passes every non-null
 * cell through ChangeType, which TryConvert also uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace EVMETOR.Core
{
    /// <summary>
    /// 类型转换与数据映射的扩展方法
    /// </summary>
    public static class Extensions
    {
        public static int TryInt(this object obj, int def = 0)
        {
            if (obj == null || obj == DBNull.Value) return def;
            if (obj is int i) return i;
            if (int.TryParse(obj.ToString().Trim(), out int v)) return v;
            // Text that is not a whole number is parsed as decimal in the current culture and
            // truncated toward zero: with '.' as the decimal point, "12.7" gives 12 and "-3.9"
            // gives -3.
            if (decimal.TryParse(obj.ToString().Trim(), out decimal d)) return (int)d;
            return def;
        }

        public static string TryStr(this object obj, string def = "")
        {
            // Only null and DBNull fall back to def; an empty string is returned as is.
            return obj == null || obj == DBNull.Value ? def : obj.ToString();
        }

        public static decimal TryDec(this object obj, decimal def = 0m)
        {
            if (obj == null || obj == DBNull.Value) return def;
            if (obj is decimal d) return d;
            return decimal.TryParse(obj.ToString().Trim(), out decimal v) ? v : def;
        }

        public static DateTime? TryDateTime(this object obj)
        {
            if (obj == null || obj == DBNull.Value) return null;
            if (obj is DateTime dt) return dt;
            // Parsing uses the current culture, and unparseable text gives null rather than a
            // default date.
            return DateTime.TryParse(obj.ToString(), out DateTime v) ? v : (DateTime?)null;
        }

        /// <summary>
        /// 字符串转换为指定类型，转换失败时返回默认值
        /// </summary>
        public static T TryConvert<T>(this string value)
        {
            try
            {
                // Any exception from ChangeType, such as "abc" requested as int, gives default(T),
                // which is 0 for int or null for a reference type.
                return (T)ChangeType(value, typeof(T));
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// 标志位是否为真："Y"、"1"、"true"
        /// </summary>
        public static bool IsTrue(this string flag)
        {
            if (string.IsNullOrWhiteSpace(flag)) return false;
            var f = flag.Trim();
            return f.Equals("Y", StringComparison.OrdinalIgnoreCase) || f == "1" || f.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 时刻（只比较时分秒）是否在 begin 与 end 之间，两端都包含；end 早于 begin 时视为跨过零点
        /// </summary>
        public static bool IsBetweenTime(this DateTime time, DateTime begin, DateTime end)
        {
            TimeSpan t = time.TimeOfDay, b = begin.TimeOfDay, e = end.TimeOfDay;
            // When end is earlier than begin, the window wraps midnight: with begin 22:00 and end
            // 02:00, 23:30 and 01:30 are accepted but 12:00 is rejected.
            return b <= e ? t >= b && t <= e : t >= b || t <= e;
        }

        public static T GetCustomAttribute<T>(this MemberInfo member, bool inherit, bool throwIfMissing) where T : Attribute
        {
            // Only the first matching attribute is used; without throwIfMissing, a missing
            // attribute gives null.
            var attr = member.GetCustomAttributes(typeof(T), inherit).OfType<T>().FirstOrDefault();
            if (attr == null && throwIfMissing)
                throw new InvalidOperationException(string.Format("{0} 未定义 {1}", member.Name, typeof(T).Name));
            return attr;
        }

        /// <summary>
        /// 生成按时间递增的 GUID：后 6 个字节为当前时间，便于数据库按插入顺序排序
        /// </summary>
        public static Guid SequentialGUID(this Guid guid)
        {
            byte[] bytes = guid.ToByteArray();
            // Dividing the ticks by 10000 gives milliseconds. Reversing puts the most significant
            // byte first on a little-endian machine, and copying from index 2 keeps the low six
            // bytes of that count, which are written into GUID bytes 10 to 15.
            byte[] ticks = BitConverter.GetBytes(DateTime.UtcNow.Ticks / 10000L);
            Array.Reverse(ticks);
            Array.Copy(ticks, 2, bytes, 10, 6);
            return new Guid(bytes);
        }

        /// <summary>
        /// DataTable 转为实体列表：列名与属性名（或 DataMember/Column 名）相同即赋值，不区分大小写
        /// </summary>
        public static IList<T> ToList<T>(this DataTable table) where T : new()
        {
            var list = new List<T>();
            if (table == null) return list;
            var columns = new Dictionary<PropertyInfo, DataColumn>();
            foreach (var p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
            {
                // A property takes the first column whose name matches its own name, its Column
                // name or its DataMember name, ignoring case; properties with no match are left
                // untouched.
                var col = table.Columns.Cast<DataColumn>().FirstOrDefault(c => ColumnNames(p).Any(n => n.Equals(c.ColumnName, StringComparison.OrdinalIgnoreCase)));
                if (col != null) columns[p] = col;
            }
            foreach (DataRow row in table.Rows)
            {
                var item = new T();
                foreach (var pc in columns)
                {
                    var value = row[pc.Value];
                    // A NULL cell is skipped, so the property keeps whatever value new T() gave
                    // it.
                    if (value == DBNull.Value) continue;
                    pc.Key.SetValue(item, ChangeType(value, pc.Key.PropertyType), null);
                }
                list.Add(item);
            }
            return list;
        }

        internal static IEnumerable<string> ColumnNames(PropertyInfo p)
        {
            yield return p.Name;
            var column = p.GetCustomAttributes(typeof(ColumnAttribute), true).OfType<ColumnAttribute>().FirstOrDefault();
            if (column != null && column.Name != null) yield return column.Name;
            var member = p.GetCustomAttributes(typeof(DataMemberAttribute), true).OfType<DataMemberAttribute>().FirstOrDefault();
            if (member != null && member.Name != null) yield return member.Name;
        }

        internal static object ChangeType(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            // Empty text for a non-string target counts as missing: "" into int gives 0, and into
            // int? gives null.
            if (value == null || value == DBNull.Value || (value is string s && s.Length == 0 && target != typeof(string)))
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            // Comparing against the underlying type lets an int value fill an int? property
            // unchanged.
            if (target.IsInstanceOfType(value)) return value;
            if (target.IsEnum) return value is string es ? Enum.Parse(target, es, true) : Enum.ToObject(target, value);
            if (target == typeof(Guid)) return new Guid(value.ToString());
            // Text for a bool goes through IsTrue, so "Y" gives true and "N" gives false instead
            // of failing.
            if (target == typeof(bool) && value is string bs) return bs.IsTrue();
            var converter = TypeDescriptor.GetConverter(target);
            if (value is string str && converter.CanConvertFrom(typeof(string))) return converter.ConvertFromInvariantString(str.Trim());
            // Remaining cases, such as a long value for an int property, use Convert.ChangeType
            // with the invariant culture.
            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
