using System.Linq;

namespace MemberExport.UI.TypeExtensions
{
    public static class StringExtensions
    {
        public static string CapitalizeFirstCharacter(this string s)
        {
            // Null, blank and one-character strings are returned unchanged.
            if (string.IsNullOrWhiteSpace(s) || s.Length < 2) return s;
            return s.First().ToString().ToUpper() + s.Substring(1);
        }
    }
}
