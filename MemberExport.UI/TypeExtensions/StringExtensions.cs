/*
 * Adds a string helper that upper-cases the first character.
 */
using System.Linq;

namespace MemberExport.UI.TypeExtensions
{
    public static class StringExtensions
    {
        public static string CapitalizeFirstCharacter(this string s)
        {
            // Null and blank strings are returned unchanged.
            if (string.IsNullOrWhiteSpace(s)) return s;
            // For example "name" becomes "Name"; the rest stays as given.
            return s.First().ToString().ToUpper() + s.Substring(1);
        }
    }
}
