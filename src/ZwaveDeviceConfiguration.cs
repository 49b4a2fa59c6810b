/*
 * Reads the configParams section of a Z-Wave device XML document into one record per parameter:
 * number, size, default, localized names and descriptions, type and allowed values.
 * XmlToZwaveDeviceConfiguration walks the child nodes and, for each position, calls separate
 * helpers. Each helper reparses the whole XML and picks the child at that index, so every field of
 * every parameter costs its own parse. Each helper catches its own exceptions, logs the message
 * and returns its default (-1, Unknown, or an empty or partial list), so one bad field does not
 * stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using syvelin;

public class ZwaveDeviceConfiguration
{
    /// <summary>
    /// -1 marks a number, size or default that was not found or that failed to parse.
    /// </summary>
    private int _parameterNumber = -1;
    public int parameterNumber{
        get { return _parameterNumber;}
        set { _parameterNumber = value;}
    }

    private int _size = -1;
    public int size{
        get{ return _size;}
        set{ _size = value; }
    }

    private int _defaultValue = -1;
    public int defaultValue{
        get {return _defaultValue;}
        set {_defaultValue= value;}
    }
    private List<CultureString> _names = new List<CultureString>();
    public List<CultureString> names{
        get { return _names;}
        set{_names = value;}
    }
    private List<CultureString> _descriptions = new List<CultureString>();
    public List<CultureString> descriptions{
        get { return _descriptions;}
        set{_descriptions = value;}
    }
    /// <summary>
    /// Has no initializer, so it holds the enum's zero value until it is set.
    /// </summary>
    private EZwaveParameterType _parameterType;
    public EZwaveParameterType parameterType{
        get { return _parameterType; }
        set { _parameterType = value;}
    }

    private List<ZwaveConfigurationValue> _values = new List<ZwaveConfigurationValue>();
    public List<ZwaveConfigurationValue> values{
        get { return _values;}
        set { _values = value;}
    }

    /// <summary>
    /// Keeps the passed lists by reference, so later changes to those lists show up in this record.
    /// </summary>
    public ZwaveDeviceConfiguration (int parameterNumber , int size , int defaultValue,List<CultureString> name, List<CultureString> description , EZwaveParameterType parameterType)
    {
        _parameterNumber  = parameterNumber;
        _size  = size;
        _defaultValue  = defaultValue;
        _names  = name;
        _descriptions  = description;
        _parameterType =parameterType;
    }

    /// <summary>
    /// Empty instance, used by the parser both to build records and to reach
    /// XmlToZwaveDeviceConfiguration.
    /// </summary>
    public ZwaveDeviceConfiguration ()
    {
    }

    public List<ZwaveDeviceConfiguration> XmlToZwaveDeviceConfiguration(string xml)
    {
        List<ZwaveDeviceConfiguration> list = new List<ZwaveDeviceConfiguration>();
        NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
        // When the configParams lookup yields null, the result is an empty list.
        NanoXMLNode node = doc.RootNode["configParams"];
        if (node!= null)
        {
            // Only the number of children matters here. configIndex, not n, tells each helper
            // which child to read.
            List<NanoXMLNode> nodes = node.SubNodes.ToList<NanoXMLNode>() ;
            int configIndex = 0;
            foreach (NanoXMLNode n in nodes)
            {
                ZwaveDeviceConfiguration zwaveDeviceConfiguration = new ZwaveDeviceConfiguration();
                // Each helper reparses xml and reads child number configIndex, so every parse must
                // return the children in the same order for the fields to line up.
                zwaveDeviceConfiguration.parameterNumber = GetParameterNumber(xml, configIndex);
                zwaveDeviceConfiguration.size = GetSize(xml, configIndex);
                zwaveDeviceConfiguration.defaultValue = GetDefaultValue(xml, configIndex);
                zwaveDeviceConfiguration.names = GetNames(xml, configIndex);
                zwaveDeviceConfiguration.descriptions = GetDescriptions(xml, configIndex);
                zwaveDeviceConfiguration.parameterType = GetParameterType(xml, configIndex);
                zwaveDeviceConfiguration.values = GetConfigurationValue(xml, configIndex);
                list.Add(zwaveDeviceConfiguration);
                configIndex++;
            }
        }
        return list;
    }

    /// <summary>
    /// Collects every child of the parameter's name element as a CultureString. The culture comes
    /// from the node's first attribute, whatever that attribute is called. It does not compare
    /// configIndex with the child count, so an out-of-range index or a missing name element lands
    /// in the catch. It then returns whatever was gathered, usually an empty list.
    /// </summary>
    private List<CultureString> GetNames(string xml, int configIndex)
    {
        List<CultureString> list = new List<CultureString>();
        try {
            NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
            NanoXMLNode node = doc.RootNode["configParams"];
            List<NanoXMLNode> nodeConfigParams = node.SubNodes.ToList<NanoXMLNode>() ;
            List<NanoXMLNode> nodeConfig = nodeConfigParams[configIndex]["name"].SubNodes.ToList<NanoXMLNode>()  ;
            foreach (NanoXMLNode n in nodeConfig)
            {
                CultureString name = new CultureString();
                name.value = n.Value;
                List<NanoXMLAttribute> attributes = n.Attributes.ToList<NanoXMLAttribute>();
                if (attributes.Count >0)
                    name.culture = attributes[0].Value;
                list.Add(name);
            }
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e.Message);
        }
        return list;
    }

    /// <summary>
    /// Mirrors GetNames, but reads the description element instead of name.
    /// </summary>
    private List<CultureString> GetDescriptions(string xml, int configIndex)
    {
        List<CultureString> list = new List<CultureString>();
        try {
            NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
            NanoXMLNode node = doc.RootNode["configParams"];
            List<NanoXMLNode> nodeConfigParams = node.SubNodes.ToList<NanoXMLNode>() ;
            List<NanoXMLNode> nodeConfig = nodeConfigParams[configIndex]["description"].SubNodes.ToList<NanoXMLNode>()  ;
            foreach (NanoXMLNode n in nodeConfig)
            {
                CultureString name = new CultureString();
                name.value = n.Value;
                List<NanoXMLAttribute> attributes = n.Attributes.ToList<NanoXMLAttribute>();
                if (attributes.Count >0)
                    name.culture = attributes[0].Value;
                list.Add(name);
            }
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e.Message);
        }
        return list;
    }

    /// <summary>
    /// Reads the parameter's number attribute as hexadecimal, so number="10" yields 16 and "1A"
    /// yields 26. Returns -1 when the index is out of range or the attribute is absent. A value
    /// that fails to parse is logged and also leaves -1. If the attribute appears more than once,
    /// the last one wins.
    /// </summary>
    private int GetParameterNumber(string xml, int configIndex)
    {
        int ret = -1;
        try {

            NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
            NanoXMLNode node = doc.RootNode["configParams"];
            List<NanoXMLNode> nodeConfigParams = node.SubNodes.ToList<NanoXMLNode>() ;
            if (nodeConfigParams.Count > configIndex && configIndex >= 0)
            {
                foreach (NanoXMLAttribute attribute in nodeConfigParams[configIndex].Attributes.ToList<NanoXMLAttribute>())
                {
                    if (attribute.Name == "number")
                        ret = int.Parse(attribute.Value,System.Globalization.NumberStyles.HexNumber);
                }
            }
        }
        catch(Exception e)
        {
            syvelin.Console.WriteLine( e.Message);
        }
        return ret;
    }

    /// <summary>
    /// Works like GetParameterNumber for the size attribute, also read as hexadecimal; size="4"
    /// gives 4.
    /// </summary>
    private int GetSize(string xml, int configIndex)
    {
        int ret = -1;
        try {

            NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
            NanoXMLNode node = doc.RootNode["configParams"];
            List<NanoXMLNode> nodeConfigParams = node.SubNodes.ToList<NanoXMLNode>() ;
            if (nodeConfigParams.Count > configIndex && configIndex >= 0)
            {
                foreach (NanoXMLAttribute attribute in nodeConfigParams[configIndex].Attributes.ToList<NanoXMLAttribute>())
                {
                    if (attribute.Name == "size")
                        ret = int.Parse(attribute.Value,System.Globalization.NumberStyles.HexNumber);
                }
            }
        }
        catch(Exception e)
        {
              syvelin.Console.WriteLine( e.Message);
        }
        return ret;
    }

    /// <summary>
    /// Reads the default attribute as hexadecimal, so default="FF" gives 255 and default="10" gives
    /// 16, not 10.
    /// </summary>
    private int GetDefaultValue(string xml, int configIndex)
    {
        int ret = -1;
        try {

            NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
            NanoXMLNode node = doc.RootNode["configParams"];
            List<NanoXMLNode> nodeConfigParams = node.SubNodes.ToList<NanoXMLNode>() ;
            if (nodeConfigParams.Count > configIndex && configIndex >= 0)
            {
                foreach (NanoXMLAttribute attribute in nodeConfigParams[configIndex].Attributes.ToList<NanoXMLAttribute>())
                {
                    if (attribute.Name == "default")
                        ret = int.Parse(attribute.Value,System.Globalization.NumberStyles.HexNumber);
                }
            }
        }
        catch(Exception e)
        {
              syvelin.Console.WriteLine( e.Message);
        }
        return ret;
    }

    /// <summary>
    /// Returns Unknown when the index is out of range, the type attribute is missing, or the
    /// conversion throws.
    /// </summary>
    private EZwaveParameterType GetParameterType(string xml, int configIndex)
    {
        EZwaveParameterType ret = EZwaveParameterType.Unknown;
        try {
            NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
            NanoXMLNode node = doc.RootNode["configParams"];
            List<NanoXMLNode> nodeConfigParams = node.SubNodes.ToList<NanoXMLNode>() ;
            if (nodeConfigParams.Count > configIndex && configIndex >= 0)
            {
                foreach (NanoXMLAttribute attribute in nodeConfigParams[configIndex].Attributes.ToList<NanoXMLAttribute>())
                {
                    if (attribute.Name == "type")
                        ret = StringParameterTypeToEZwaveParameterType(attribute.Value) ;
                }
            }
        }
        catch(Exception e)
        {
              syvelin.Console.WriteLine( e.Message);
        }
        return ret;
    }

    /// <summary>
    /// Lowercases the text first, so "RangeMapped" and "rangemapped" both give RangeMapped. Any
    /// other text is logged with an UNK prefix and maps to Unknown.
    /// </summary>
    private EZwaveParameterType StringParameterTypeToEZwaveParameterType (string type)
    {
        switch (type.ToLower())
        {
            case ("rangemapped"):
            {
                return EZwaveParameterType.RangeMapped ;
            }
            case ("constant"):
            {
                return EZwaveParameterType.Constant ;
            }
            case ("bitset"):
            {
                return EZwaveParameterType.Bitset ;
            }
            case ("range"):
            {
                return EZwaveParameterType.Range ;
            }
            case ("bitrange"):
            {
                return EZwaveParameterType.BitRange ;
            }
            default:
            {
                syvelin.Console.WriteLine("UNK " + type);
                return EZwaveParameterType.Unknown ;
            }
        }
    }

    /// <summary>
    /// Builds one ZwaveConfigurationValue for each child named value, in any letter case; other
    /// children are skipped. from and to start at -1 and keep that value when their attribute is
    /// absent.
    /// </summary>
    private List<ZwaveConfigurationValue> GetConfigurationValue(string xml, int configIndex)
    {
        List<ZwaveConfigurationValue> list =  new List<ZwaveConfigurationValue>();
        try {
            NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
            NanoXMLNode node = doc.RootNode["configParams"];
            List<NanoXMLNode> nodeConfigParams = node.SubNodes.ToList<NanoXMLNode>() ;
            if (nodeConfigParams.Count > configIndex && configIndex >= 0)
            {
                foreach (NanoXMLNode valueNode in nodeConfigParams[configIndex].SubNodes.ToList<NanoXMLNode>() )
                {
                    if (valueNode.Name.ToLower() == "value")
                    {
                        ZwaveConfigurationValue confValue = new ZwaveConfigurationValue();
                        foreach (NanoXMLAttribute attribute in valueNode.Attributes.ToList<NanoXMLAttribute>())
                        {
                            if (attribute.Name.ToLower() == "from")
                            {
                                // Text that msUtility.IsHex accepts is read as hexadecimal and
                                // stored in the float. Anything else goes through float.Parse,
                                // which follows the current culture's number format.
                                if (msUtility.IsHex(attribute.Value))
                                    confValue.from = int.Parse(attribute.Value,System.Globalization.NumberStyles.HexNumber);
                                else
                                    confValue.from = float.Parse(attribute.Value);
                            }
                            else if (attribute.Name.ToLower() == "to")
                            {
                                if (msUtility.IsHex(attribute.Value))
                                    confValue.to = int.Parse(attribute.Value,System.Globalization.NumberStyles.HexNumber);
                                else
                                    confValue.to = float.Parse(attribute.Value);
                            }
                        }
                        // A value without a description element gets an empty list rather than
                        // null, so GetConfigurationValueStringByCulture can iterate it.
                        NanoXMLNode descriptionNode = valueNode["description"];
                        List<NanoXMLNode> nodeConfig = descriptionNode != null ? descriptionNode.SubNodes.ToList<NanoXMLNode>() : new List<NanoXMLNode>();
                        List<CultureString> descriptions = new List<CultureString>();
                        foreach (NanoXMLNode n in nodeConfig)
                        {
                            CultureString name = new CultureString();
                            name.value = n.Value;
                            List<NanoXMLAttribute> attributes = n.Attributes.ToList<NanoXMLAttribute>();
                            if (attributes.Count >0)
                                name.culture = attributes[0].Value;
                            descriptions.Add(name);
                        }
                        confValue.descriptions = descriptions;
                        list.Add (confValue);
                    }
                }
            }
        }
        catch(Exception e)
        {
            syvelin.Console.WriteLine( e.Message);
        }
        return list;
    }

    /// <summary>
    /// Returns the first name whose culture equals the argument exactly, case-sensitive, or an
    /// empty string when none matches. For example, with names en:"Size" and nl:"Grootte", "nl"
    /// gives "Grootte" and "fr" gives "".
    /// </summary>
    public string GetNameStringByCulture (string culture)
    {
        string retstring = "";
        foreach (CultureString name in _names)
        {
            if (name.culture == culture)
            {
                retstring = name.value;
                break;
            }
        }
        return retstring;
    }

    /// <summary>
    /// Does the same lookup as GetNameStringByCulture, over the descriptions list.
    /// </summary>
    public string GetDescriptionsStringByCulture (string culture)
    {
        string retstring = "";
        foreach (CultureString name in _descriptions)
        {
            if (name.culture == culture)
            {
                retstring = name.value;
                break;
            }
        }
        return retstring;
    }
}

/// <summary>
/// Text paired with the culture code read from the XML node's first attribute; both parts default
/// to empty strings.
/// </summary>
public class CultureString
{
    private string _culture = "";
    public string culture{
        get { return _culture;}
        set { _culture = value; }
    }
    private string _value = "";
    public string value{
        get { return _value;}
        set { _value = value; }
    }
}

/// <summary>
/// One allowed range of a parameter. from and to hold -1 until set, and hexadecimal inputs are
/// stored as whole numbers in the float fields.
/// </summary>
public class ZwaveConfigurationValue
{
    private float _from = -1;
    public float from{
        get { return _from; }
        set { _from = value; }
    }
    private float _to = -1;
    public float to{
        get { return _to; }
        set { _to = value; }
    }
    /// <summary>
    /// Null until assigned; GetConfigurationValue assigns a list, possibly empty, to every value it
    /// adds.
    /// </summary>
    private List<CultureString> _descriptions;
    public List<CultureString> descriptions{
        get { return _descriptions; }
        set { _descriptions = value; }
    }
    /// <summary>
    /// Returns the first description whose culture matches exactly, or an empty string.
    /// </summary>
    public string GetConfigurationValueStringByCulture (string culture)
    {
        string retstring = "";
        foreach (CultureString name in _descriptions)
        {
            if (name.culture == culture)
            {
                retstring = name.value;
                break;
            }
        }
        return retstring;
    }
}
