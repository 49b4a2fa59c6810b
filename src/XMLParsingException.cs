/*
 * Exception raised by the NanoXML parsing code for malformed markup, carrying only a message.
 */
using System;

class XMLParsingException : Exception
{
    public XMLParsingException(string message) : base(message)
    {

    }
}
