/*
 * Converts between XmlDocument and XDocument by streaming one through a reader into the other.
 */
using System.Xml;
using System.Xml.Linq;

namespace Fenmerex.WP.Common.Utils
{
    public static class XmlExtensions
    {
        public static XDocument ToXDocument(this XmlDocument xmlDocument)
        {
            using (var nodeReader = new XmlNodeReader(xmlDocument))
            {
                // Skips ahead to the root element, so comments and processing instructions before
                // it are not copied into the XDocument.
                nodeReader.MoveToContent();
                return XDocument.Load(nodeReader);
            }
        }

        public static XmlDocument ToXmlDocument(this XDocument xDocument)
        {
            var xmlDocument = new XmlDocument();
            // The reader is disposed only after Load has read the whole tree.
            using (var xmlReader = xDocument.CreateReader())
            {
                xmlDocument.Load(xmlReader);
            }
            return xmlDocument;
        }
    }
}
