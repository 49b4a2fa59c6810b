/*
 * Parses an XML string by stepping over the prolog: whitespace, comments, <? ?> declarations,
 * whose attributes go into declarations, and other <! ...> markup. It then hands the index,
 * positioned just after the root element's '<', to NanoXMLNode.
 */
using System.Collections.Generic;

class NanoXMLDocument : NanoXMLBase
{
    private NanoXMLNode rootNode;
    private List<NanoXMLAttribute> declarations
        = new List<NanoXMLAttribute>();

    public NanoXMLDocument(string xmlString)
    {
        int i = 0;

        while (true)
        {
            NanoXMLBase.SkipSpaces(xmlString, ref i);

            if (xmlString[i] != '<')
            {
                throw new XMLParsingException("Unexpected token");
            }
            i++;

            if (xmlString[i] == '?')
            {
                i++;
                NanoXMLBase.ParseAttributes(
                    xmlString, ref i, this.declarations, '?', '>'
                );
                // ParseAttributes stops on the '?', so two increments step over "?>".
                i++;
                i++;
            }
            else if (xmlString[i] == '!')
            {
                while (xmlString[i] != '>')
                {
                    i++;
                }
                i++;
            }
            else
            {
                break;
            }
        }

        rootNode = new NanoXMLNode(xmlString, ref i);
    }

    public NanoXMLNode RootNode
    {
        get { return this.rootNode; }
    }

    public IEnumerable<NanoXMLAttribute> Declarations
    {
        get { return this.declarations; }
    }
}
