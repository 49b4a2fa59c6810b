using System.Xml;

namespace syvelin
{
    /// <summary>Small helpers over System.Xml for the XML values that some components carry.</summary>
    public static class syvelinXml
    {
        /// <summary>The parsed document, or null when the text is not well-formed XML.</summary>
        public static XmlDocument Parse(string xml)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException)
            {
                return null;
            }
            return doc;
        }

        public static string GetNodeName(XmlNode node)
        {
            return node.Name;
        }

        /// <summary>The value of a text or CDATA node; an absent node gives the empty string.</summary>
        public static string GetNodeValue(XmlNode node)
        {
            return node == null ? "" : node.Value;
        }

        /// <summary>The attribute's value, or null when the node has no such attribute.</summary>
        public static string GetAttributeValue(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes == null ? null : node.Attributes[name];
            return attribute == null ? null : attribute.Value;
        }
    }
}
