/*
 * Small extension helpers: invariant-culture formatting, a null test usable in expressions, and a
 * ForEach over any sequence.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace JalviNo.Dinner.WCT3.ClientService.Common
{
    public static class Extensions
    {
        /// <summary>
        /// 按固定区域格式化（小数点为 '.'）
        /// </summary>
        public static string FormatInvariant(this string format, params object[] args)
        {
            // For example, "{0}".FormatInvariant(1.5m) gives "1.5" even where the current culture
            // uses a comma for decimals.
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        public static bool IsNotNull(this object obj)
        {
            return obj != null;
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            // Runs eagerly over the whole sequence; a null sequence throws NullReferenceException.
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
