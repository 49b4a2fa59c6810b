/*
 * Wraps NanoXMLDocument construction so that any exception is logged through syvelin.Console and
 * null is returned instead; callers must check for null.
 */
using System;
using UnityEngine;

class msXMLUtility
{
    //deserialize an XML string
    public static NanoXMLDocument xmlToNanoXMLDocument(string strData)
    {
        NanoXMLDocument document = null;
        try
        {
            document = new NanoXMLDocument(strData);
        }
        catch (XMLParsingException ex)
        {
            syvelin.Console.WriteLine("XML Parsing error: " + ex.Message);
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine("General excaption: " + ex.GetType().Name + " " + ex.Message);
        }
        return document;
    }
}
