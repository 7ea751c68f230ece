using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.SymPro
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True when the sequence is not null and holds at least one item.
        /// </summary>
        public static bool HasItems<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }
    }
}
