/*
 * Static scanning helpers for the NanoXML parser, each advancing a caller-owned index i through
 * the string. SkipSpaces passes whitespace and <!-- --> comments. GetValue reads up to a
 * terminator. ParseAttributes combines the two to read a tag name followed by its quoted
 * attributes.
 */
using System.Collections.Generic;

class NanoXMLBase
{
    protected static bool IsSpace(char c)
    {
        return (c == ' ' || c == '\t' || c == '\n' || c == '\r');
    }

    /// <summary>
    /// Example: for "  &lt;!--x--&gt;a" starting at 0, i stops at 10 on 'a'. After the comment
    /// body, i += 2 lands on '&gt;' and the shared i++ steps past it.
    /// </summary>
    protected static void SkipSpaces(string str, ref int i)
    {
        while (i < str.Length)
        {
            if (!NanoXMLBase.IsSpace(str[i]))
            {
                if (str[i] != '<'
               || i + 4 >= str.Length
               || str[i + 1] != '!'
               || str[i + 2] != '-'
               || str[i + 3] != '-')
                    break;

                i += 4;
                while (i + 2 < str.Length &&
                      (str[i] != '-' || str[i + 1] != '-'))
                    i++;
                i += 2;
            }
            i++;
        }
    }

    protected static string GetValue(string str, ref int i, char endChar, char endChar2, bool stopOnSpace)
    {
        int start = i;
        // i is left on the terminator, not past it. If no terminator appears before the end,
        // str[i] throws IndexOutOfRangeException.
        while ((!stopOnSpace || !NanoXMLBase.IsSpace(str[i])) && (str[i] != endChar && str[i] != endChar2))
        {
            i++;
        }
        return str.Substring(start, i - start);
    }

    protected static bool IsQuote(char c)
    {
        return (c == '"' || c == '\'');
    }

    /// <summary>
    /// Returns the tag name and leaves i on endChar or endChar2. An attribute value without a
    /// surrounding ' or " raises XMLParsingException.
    /// </summary>
    protected static string ParseAttributes(
        string str,
        ref int i,
        List<NanoXMLAttribute> attributes,
        char endChar, char endChar2
    )
    {
        NanoXMLBase.SkipSpaces(str, ref i);
        string name = GetValue(str, ref i, endChar, endChar2, true);

        NanoXMLBase.SkipSpaces(str, ref i);
        while (str[i] != endChar && str[i] != endChar2)
        {
            string attribName = GetValue(str, ref i, '=', '\0', true);

            NanoXMLBase.SkipSpaces(str, ref i);
            i++; //=
            NanoXMLBase.SkipSpaces(str, ref i);

            char quote = str[i];

            if (!IsQuote(quote))
            {
                throw new XMLParsingException(
                    "Unexpected token after " + attribName
                );
            }

            i++;
            string attribValue = GetValue(str, ref i, quote, '\0', false);
            i++;

            attributes.Add(new NanoXMLAttribute(attribName, attribValue));

            NanoXMLBase.SkipSpaces(str, ref i);
        }
        return name;
    }
}
