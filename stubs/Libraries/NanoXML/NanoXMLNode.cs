// Stand-in for NanoXMLNode, the one class of the small NanoXML parser that src/ lacks (the rest is in
// src/NanoXML*.cs): one element with its attributes, child elements and text, parsed with the
// helpers of NanoXMLBase as NanoXMLDocument calls it.
using System.Collections.Generic;

class NanoXMLNode : NanoXMLBase
{
    private string name;
    private string value;
    private List<NanoXMLNode> subNodes = new List<NanoXMLNode>();
    private List<NanoXMLAttribute> attributes = new List<NanoXMLAttribute>();

    /// <summary>
    /// i points just after the element's '&lt;'. On return i is just past the element's end
    /// ("/&gt;" or its closing tag). Text is kept raw, as attribute values are; a closing tag with
    /// another name throws XMLParsingException.
    /// </summary>
    internal NanoXMLNode(string str, ref int i)
    {
        name = ParseAttributes(str, ref i, attributes, '>', '/');

        if (str[i] == '/')
        {
            i += 2; // "/>"
            return;
        }
        i++; // '>'

        while (true)
        {
            SkipSpaces(str, ref i);
            if (str[i] != '<')
            {
                value += GetValue(str, ref i, '<', '\0', false);
                continue;
            }
            i++;
            if (str[i] == '/')
            {
                i++;
                string closing = GetValue(str, ref i, '>', '\0', true);
                if (closing != name)
                    throw new XMLParsingException("Unexpected closing tag " + closing + " for " + name);
                while (str[i] != '>')
                    i++;
                i++;
                return;
            }
            subNodes.Add(new NanoXMLNode(str, ref i));
        }
    }

    public NanoXMLNode this[string nodeName]
    {
        get
        {
            foreach (NanoXMLNode node in subNodes)
                if (node.name == nodeName)
                    return node;
            return null;
        }
    }

    public string Name { get { return name; } }
    public string Value { get { return value; } }
    public IEnumerable<NanoXMLNode> SubNodes { get { return subNodes; } }
    public IEnumerable<NanoXMLAttribute> Attributes { get { return attributes; } }
}
