using fastJSON;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Description: Classe CheckInZone que refere-se a Zonas que possuem conjuntos de Gates
/// Module: CheckIn Beta
/// </summary>
public class CheckInZone
{
    #region variables

    /// <summary>
    /// Temporary ID of CheckInZone
    /// </summary>
    private string _id = "";

    /// <summary>
    /// _eve_id: The unique ID of CheckInZone provided by API.
    /// </summary>
    private string _eve_id = "";

    /// <summary>
    /// name: The name of the Zone provided when created in the platform
    /// </summary>
    private string _name = "";

    /// <summary>
    /// List of gates the zone is allowing
    /// </summary>
    private List<CheckInGate> _gates;

    #endregion

    #region constructor

    /// <summary>
    /// Class constructor with params
    /// </summary>
    /// <param name="eve_id">Zone ID</param>
    /// <param name="name">Zone Name</param>
    /// <param name="gates">Gates allowed by Zone</param>
    public CheckInZone(string eve_id, string name, List<CheckInGate> gates)
    {
        this._eve_id = eve_id;
        this._name = name;
        this._gates = gates;
    }

    /// <summary>
    /// Class with no params, just initializes the Gates list
    /// </summary>
    public CheckInZone()
    {
        this._gates = new List<CheckInGate>();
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
    /// eve_id propriety, gets and sets a value to the event eve_id
    /// </summary>
    public string eve_id
    {
        get { return this._eve_id; }
        set { this._eve_id = value; }
    }

    /// <summary>
    /// name propriety, gets and sets a value to the zone name from the platform
    /// </summary>
    public string name
    {
        get { return this._name; }
        set { this._name = value; }
    }

    /// <summary>
    /// Gates propriety, gets and sets a value to Zone Gates
    /// </summary>
    public List<CheckInGate> gates
    {
        get { return this._gates; }
        set { this._gates = value; }
    }

    #endregion

    #region methods

    /// <summary>
    /// Serializes a CheckInZone to a JSON string
    /// </summary>
    /// <param name="zones" type="CheckInZone">The CheckInZone list to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(List<CheckInZone> zones)
    {
        string json = "[";

        foreach (var zone in zones)
        {
            json += "{" +
                    "\"id\":\"" + CheckInUser.EscapeJson(zone.ID) + "\"," +
                    "\"eve_id\":\"" + CheckInUser.EscapeJson(zone.eve_id) + "\"," +
                    "\"name\":\"" + CheckInUser.EscapeJson(zone.name) + "\"," +
                    "\"gates\":" + CheckInGate.ToJSON(zone.gates) +
                   "},";
        }

        if (zones.Count > 0)
        {
            json = json.Substring(0, json.Length - 1);
        }

        json += "]";
        return json;
    }

    /// <summary>
    /// Serializes a CheckInZone to a JSON string
    /// </summary>
    /// <param name="zone" type="CheckInZone">The CheckInZone to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(CheckInZone zone)
    {
        // Gates are serialized through CheckInGate.ToJSON, which throws if the gate list is null.
        string json = "{";
        
        json += "\"id\":\"" + CheckInUser.EscapeJson(zone.ID) + "\"," +
                "\"eve_id\":\"" + CheckInUser.EscapeJson(zone.eve_id) + "\"," +
                "\"name\":\"" + CheckInUser.EscapeJson(zone.name) + "\"," +
                "\"gates\":" + CheckInGate.ToJSON(zone.gates);

        json += "}";
        return json;
    }

    /// <summary>
    /// Converts a JSON string to a list of CheckInZones
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInZone" type="CheckInZone">List<CheckInZone> from the JSON data</returns>
    public static List<CheckInZone> ToCheckInZones(string json)
    {
        List<CheckInZone> output = new List<CheckInZone>();

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                List<object> j = syvelin.syvelinJson.ParseAsArray(json);

               if (j != null)
                {
                    foreach (Dictionary<string, object> o in j.OfType<Dictionary<string, object>>())
                    {
                        // Declared inside the loop, so fields left out of one zone keep their defaults.
                        string id = "";
                        string eve_id = "";
                        string name = "";
                        List<CheckInGate> gates = null;
                        if (o.ContainsKey("id"))
                        {
                            id = Convert.ToString(o["id"]);
                        }
                        if (o.ContainsKey("eve_id"))
                        {
                            eve_id = Convert.ToString(o["eve_id"]);
                        }
                        if (o.ContainsKey("name"))
                        {
                            name = Convert.ToString(o["name"]);
                        }
                        if (o.ContainsKey("gates"))
                        {
                            gates = CheckInGate.ToCheckInGates(JSON.ToJSON(o["gates"]));
                        }

                        // gates stays null when this zone has no "gates" key; a null list then
                        // makes ToJSON throw.
                        output.Add(new CheckInZone(eve_id, name, gates) { ID = id });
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
    /// Converts a JSON string to a CheckInZone object
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInZone" type="CheckInZone">CheckInZone from the JSON data</returns>
    public static CheckInZone ToCheckInZone(string json)
    {
        // The parameterless constructor gives an empty gate list, which is returned when the input
        // is empty or invalid.
        CheckInZone output = new CheckInZone();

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
                    List<CheckInGate> gates = null;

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
                    if (j.ContainsKey("gates"))
                    {
                        gates = CheckInGate.ToCheckInGates(JSON.ToJSON(j["gates"]));
                    }

                    output = new CheckInZone(eve_id, name, gates) { ID = id };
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
