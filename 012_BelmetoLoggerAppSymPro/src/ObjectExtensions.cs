using System;
using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.SymPro
{
    public static class ObjectExtensions
    {
        public static bool IsNull(this object value)
        {
            return value == null;
        }

        public static bool IsNotNull(this object value)
        {
            return value != null;
        }

        /// <summary>
        /// True when the sequence is not null and holds at least one item that is not null.
        /// </summary>
        public static bool AnyAndNotNull<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any(i => i != null);
        }

        public static bool IsEqualOrAfter(this DateTime value, DateTime other)
        {
            return value >= other;
        }
    }
}
