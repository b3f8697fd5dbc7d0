namespace MemberExport.Library.Extensions
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.XPath;

    public static class StringExtensions
    {
        /// <summary>
        /// Unparsable or null text gives 0.
        /// </summary>
        public static int ToInt(this string value)
        {
            int result;
            int.TryParse(value, out result);
            return result;
        }

        /// <summary>
        /// Anything but "true" or "false" (any case) gives false.
        /// </summary>
        public static bool ToBoolean(this string value)
        {
            bool result;
            bool.TryParse(value, out result);
            return result;
        }

        /// <summary>
        /// Splits on the delimiter; entries are trimmed and empty ones dropped.
        /// </summary>
        public static List<string> ToDelimitedList(this string value, string delimiter)
        {
            return (value ?? string.Empty).Split(new[] { delimiter }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .ToList();
        }

        /// <summary>
        /// The numbers of a comma separated list; entries that are no number are dropped.
        /// </summary>
        public static List<int> ToNumericList(this string value)
        {
            int number;
            return value.ToDelimitedList(",").Where(x => int.TryParse(x, out number)).Select(int.Parse).ToList();
        }

        /// <summary>
        /// The path is an XPath relative to the root element; "/name" is the root itself.
        /// </summary>
        public static XElement SelectSingleNode(this XDocument document, string path)
        {
            return document.Root.XPathSelectElement(path);
        }

        public static XElement CreateNode(this XDocument document, string name)
        {
            return new XElement(name);
        }

        public static string GetAttributeValue(this XElement element, string name)
        {
            return element.Attribute(name)?.Value;
        }
    }
}
