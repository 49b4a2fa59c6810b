/// <summary>
/// Settings and autologin account read from autologin.json. Every field is the file's text; an
/// empty field means "not set", and the caller then falls back to PlayerPrefs.
/// </summary>
public class customAppSettings
{
    public string displaySize = "";
    public string displayOrientation = "";
    public string arabic = "";
    public string language = "";
    public string useEffect = "";
    public string powerConsumption = "";
    public string forceScreenAlwayson = "";
    public string logoutWhenInBackground = "";
    public string useAutoResolveIP = "";

    public string name = "";
    public string ip = "";
    public string port = "";
    public string user = "";
    public string password = "";
}
