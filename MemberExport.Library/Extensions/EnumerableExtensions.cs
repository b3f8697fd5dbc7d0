/*
 * True only for a non-null sequence with at least one item.
 */
namespace MemberExport.Library
{
    using System.Collections.Generic;
    using System.Linq;

    public static class EnumerableExtensions
    {
        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }
    }
}
