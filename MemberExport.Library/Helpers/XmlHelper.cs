using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace MemberExport.Library.Helpers
{
    public static class XmlHelper
    {
        /// <summary>
        /// Loads the XML document.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public static XDocument LoadXmlDocument(string fileName)
        {
            XDocument document = null;
            // Read sharing lets other readers keep the file open while it loads; the stream is
            // closed before returning.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                document = XDocument.Load(stream);
            }
            return document;
        }

        /// <summary>
        /// Null when the node has no such attribute.
        /// </summary>
        public static string GetAttributeValueFromNode(XmlNode node, string attributeName)
        {
            return node.Attributes?[attributeName]?.Value;
        }
    }
}
