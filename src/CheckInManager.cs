using fastJSON;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Description: Classe CheckInManager que define os recursos de um grupo Manager
/// Module: CheckIn Beta
/// </summary>
public class CheckInManager
{
    #region variables

    /// <summary>
    /// Temporary ID of manager, generated when a marker is scanned.
    /// </summary>
    private string _id = "";

    /// <summary>
    /// _eve_id: The unique ID of Manager provided by API.
    /// </summary>
    private string _eve_id = "";

    /// <summary>
    /// name: The name of Manager provided when created in the platform
    /// </summary>
    private string _name = "";

    /// <summary>
    /// List of zones the manager is allowed to enter
    /// </summary>
    private List<CheckInZone> _zones;

    /// <summary>
    /// List of users the manager have created 
    /// </summary>
    private List<CheckInUser> _users;

    /// <summary>
    /// List of permissions the manager has created
    /// </summary>
    private List<CheckInPermission> _permissions;

    #endregion

    #region constructor

    /// <summary>
    /// Class constructor with params
    /// </summary>
    /// <param name="eve_id">Manager ID</param>
    /// <param name="name">Manager Name</param>
    /// <param name="zones">Zones allowed by manager</param>
    /// <param name="users">Users created by Manager</param>
    /// <param name="permissions">Permissions created by Manager</param>
    public CheckInManager(string eve_id, string name, List<CheckInZone> zones, List<CheckInUser> users, List<CheckInPermission> permissions)
    {
        this._eve_id = eve_id;
        this._name = name;
        this._zones = zones;
        this._users = users;
        this._permissions = permissions;
    }

    /// <summary>
    /// Class constructor, initalizes the Lists of zones, users and permissions
    /// </summary>
    public CheckInManager()
    {
        this._zones = new List<CheckInZone>();
        this._users = new List<CheckInUser>();
        this._permissions = new List<CheckInPermission>();
    }

    #endregion

    #region properties

    /// <summary>
    /// ID propriety, gets and sets a value to the _id
    /// </summary>
    public string ID
    {
        get { return this._id; }
        set { this._id = value; }
    }

    /// <summary>
    /// eve_id propriety, gets and sets a value to the manager eve_id
    /// </summary>
    public string eve_id
    {
        get { return this._eve_id; }
        set { this._eve_id = value; }
    }

    /// <summary>
    /// name propriety, gets and sets a value to the manager name from the platform
    /// </summary>
    public string name
    {
        get { return this._name; }
        set { this._name = value; }
    }

    /// <summary>
    /// zones propriety, gets and sets a value to Manager Zones
    /// </summary>
    public List<CheckInZone> zones
    {
        get { return this._zones; }
        set { this._zones = value; }
    }

    /// <summary>
    /// users propriety, gets and sets a value to Manager Users
    /// </summary>
    public List<CheckInUser> users
    {
        get { return this._users; }
        set { this._users = value; }
    }

    /// <summary>
    /// permissions propriety, gets and sets a value to Manager Permissions
    /// </summary>
    public List<CheckInPermission> permissions
    {
        get { return this._permissions; }
        set { this._permissions = value; }
    }

    #endregion

    #region methods

    /// <summary>
    /// Serializes a list of CheckInManagers to a JSON string
    /// </summary>
    /// <param name="managers" type="List<CheckInManager>">The CheckInManager list to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(List<CheckInManager> managers)
    {
        // Each object is appended with a trailing comma; the one after the last is trimmed below
        // so the array stays valid.
        string json = "[";

        foreach (var managRevolse in managers)
        {
            json += "{" +
                    "\"id\":\"" + CheckInUser.EscapeJson(managRevolse.ID) + "\"," +
                    "\"eve_id\":\"" + CheckInUser.EscapeJson(managRevolse.eve_id) + "\"," +
                    "\"name\":\"" + CheckInUser.EscapeJson(managRevolse.name) + "\"," +
                    "\"zones\":" + CheckInZone.ToJSON(managRevolse.zones) + "," +
                    "\"users\":" + CheckInUser.ToJSON(managRevolse.users) + "," +
                    "\"permissions\":" + CheckInPermission.ToJSON(managRevolse.permissions) +
                   "},";
        }

        // Skipped on an empty list, because trimming then would remove the opening bracket and
        // give "]" instead of "[]".
        if (managers.Count > 0)
        {
            json = json.Substring(0, json.Length - 1);
        }

        json += "]";
        return json;
    }

    /// <summary>
    /// Serializes a CheckInManager to a JSON string
    /// </summary>
    /// <param name="manager" type="CheckInManager">The CheckInManager to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(CheckInManager manager)
    {
        string json = "{";

        json += "\"id\":\"" + CheckInUser.EscapeJson(manager.ID) + "\"," +
                "\"eve_id\":\"" + CheckInUser.EscapeJson(manager.eve_id) + "\"," +
                "\"name\":\"" + CheckInUser.EscapeJson(manager.name) + "\"," +
                "\"zones\":" + CheckInZone.ToJSON(manager.zones) + "," +
                "\"users\":" + CheckInUser.ToJSON(manager.users) + "," +
                "\"permissions\":" + CheckInPermission.ToJSON(manager.permissions);

        json += "}";
        return json;
    }

    /// <summary>
    /// Converts a JSON string to a List of CheckInManagers
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInManager" type="List<CheckInManager>">List<CheckInManager> from the JSON data</returns>
    public static List<CheckInManager> ToCheckInManagers(string json)
    {
        // Malformed input does not throw; parsing errors are swallowed and whatever managers were
        // added so far are returned.
        List<CheckInManager> output = new List<CheckInManager>();

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                List<object> j = syvelin.syvelinJson.ParseAsArray(json);

                if (j != null)
                {
                    foreach (Dictionary<string, object> o in j)
                    {
                        // Reset for each object, so a key missing from one object gives empty or null.
                        string id = "";
                        string eve_id = "";
                        string name = "";
                        List<CheckInZone> zones = null;
                        List<CheckInUser> users = null;
                        List<CheckInPermission> permissions = null;

                        if (o.ContainsKey("id"))
                        {
                            id = o["id"].ToString();
                        }
                        if (o.ContainsKey("eve_id"))
                        {
                            eve_id = o["eve_id"].ToString();
                        }
                        if (o.ContainsKey("name"))
                        {
                            name = o["name"].ToString();
                        }
                        if (o.ContainsKey("zones"))
                        {
                            // Each nested value is re-serialized with fastJSON and parsed again by
                            // the child type, which handles its own errors.
                            zones = CheckInZone.ToCheckInZones(JSON.ToJSON(o["zones"]));
                        }
                        if (o.ContainsKey("users"))
                        {
                            users = CheckInUser.ToCheckInUsers(JSON.ToJSON(o["users"]));
                        }
                        if (o.ContainsKey("permissions"))
                        {
                            permissions = CheckInPermission.ToCheckInPermissions(JSON.ToJSON(o["permissions"]));
                        }

                        // A manager built here keeps null lists when a key is absent, unlike the
                        // parameterless constructor, which creates empty lists.
                        output.Add(new CheckInManager(eve_id, name, zones, users, permissions) { ID = id });
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        return output;
    }

    /// <summary>
    /// Converts a JSON string to a CheckInManager object
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInManager" type="CheckInManager">CheckInManager from the JSON data</returns>
    public static CheckInManager ToCheckInManager(string json)
    {
        // Returned as it is, with empty strings and empty lists, when the input is null, empty or
        // fails to parse.
        CheckInManager output = new CheckInManager();

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                Dictionary<string, object> j = syvelin.syvelinJson.Parse(json);

                if (j != null)
                {
                    string id = "";
                    string eve_id = "";
                    string name = "";
                    List<CheckInZone> zones = null;
                    List<CheckInUser> users = null;
                    List<CheckInPermission> permissions = null;

                    if (j.ContainsKey("id"))
                    {
                        id = j["id"].ToString();
                    }
                    if (j.ContainsKey("eve_id"))
                    {
                        eve_id = j["eve_id"].ToString();
                    }
                    if (j.ContainsKey("name"))
                    {
                        name = j["name"].ToString();
                    }
                    if (j.ContainsKey("zones"))
                    {
                        zones = CheckInZone.ToCheckInZones(JSON.ToJSON(j["zones"]));
                    }
                    if (j.ContainsKey("users"))
                    {
                        users = CheckInUser.ToCheckInUsers(JSON.ToJSON(j["users"]));
                    }
                    if (j.ContainsKey("permissions"))
                    {
                        permissions = CheckInPermission.ToCheckInPermissions(JSON.ToJSON(j["permissions"]));
                    }

                    output = new CheckInManager(eve_id, name, zones, users, permissions) { ID = id };
                }
            }
            catch (Exception)
            {
            }
        }

        return output;
    }
    #endregion
}
