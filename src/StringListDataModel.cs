/// <summary>
/// One entry of a string list sent by the server: its id and its display name.
/// </summary>
public class StringListDataModel
{
    public string id;
    public string name;
}
