/// <summary>
/// Immutable name and value pair read from an XML tag; only code in the same assembly can create
/// one.
/// </summary>
class NanoXMLAttribute
{
    private string name;
    private string value;

    public string Name
    {
        get { return this.name; }
    }

    public string Value
    {
        get { return this.value; }
    }

    internal NanoXMLAttribute(string name, string value)
    {
        this.name = name;
        this.value = value;
    }
}
