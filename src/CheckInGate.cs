using fastJSON;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Description: Classe CheckInGate que contém as informações basicas de um Gate
/// Module: CheckIn Beta
/// </summary>
public class CheckInGate
{
    #region variables

    /// <summary>
    /// Temporary ID of CheckInGate object
    /// </summary>
    private string _id = "";

    /// <summary>
    /// _eve_id: The unique ID of CheckInGate provided by API.
    /// </summary>
    private string _eve_id = "";

    /// <summary>
    /// name: The name of the Gate provided when created in the platform
    /// </summary>
    private string _name = "";

    #endregion

    #region constructor

    /// <summary>
    /// Class constructor with params
    /// </summary>
    /// <param name="eve_id">Gate ID</param>
    /// <param name="name">Gate Name</param>
    public CheckInGate(string eve_id, string name)
    {
        this._eve_id = eve_id;
        this._name = name;
    }

    /// <summary>
    /// Class constructor, initializes the name with empty string
    /// </summary>
    public CheckInGate()
    {
        // _id and _eve_id keep their field initializers, so all three strings start empty.
        this._name = "";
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
    /// eve_id propriety, gets and sets a value to the gate eve_id
    /// </summary>
    public string eve_id
    {
        get { return this._eve_id; }
        set { this._eve_id = value; }
    }

    /// <summary>
    /// name propriety, gets and sets a value to the gate name from the platform
    /// </summary>
    public string name
    {
        get { return this._name; }
        set { this._name = value; }
    }

    #endregion

    #region methods

    /// <summary>
    /// Serializes a CheckInGate to a JSON string
    /// </summary>
    /// <param name="gates" type="CheckInGate">The CheckInGate list to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(List<CheckInGate> gates)
    {
        string json = "[";

        foreach (var gate in gates)
        {
            // The closing quote of name is placed together with the object's closing brace.
            json += "{" +
                    "\"id\":\"" + CheckInUser.EscapeJson(gate.ID) + "\"," +
                    "\"eve_id\":\"" + CheckInUser.EscapeJson(gate.eve_id) + "\"," +
                    "\"name\":\"" + CheckInUser.EscapeJson(gate.name) +
                    "\"},";
        }

        // Trims the final comma only when at least one gate was written, keeping "[]" for an empty
        // list.
        if (gates.Count > 0)
        {
            json = json.Substring(0, json.Length - 1);
        }

        json += "]";
        return json;
    }

    /// <summary>
    /// Serializes a CheckInGate to a JSON string
    /// </summary>
    /// <param name="gate" type="CheckInGate">The CheckInGate to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(CheckInGate gate)
    {
        string json = "{";

        json += "\"id\":\"" + CheckInUser.EscapeJson(gate.ID) + "\"," +
                "\"eve_id\":\"" + CheckInUser.EscapeJson(gate.eve_id) + "\"," +
                "\"name\":\"" + CheckInUser.EscapeJson(gate.name) + "\"";
        
        json += "}";
        return json;
    }

    /// <summary>
    /// Converts a JSON string to a list of CheckInGates
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInGate" type="CheckInGate">List<CheckInGate> from the JSON data</returns>
    public static List<CheckInGate> ToCheckInGates(string json)
    {
        List<CheckInGate> output = new List<CheckInGate>();

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                List<object> j = syvelin.syvelinJson.ParseAsArray(json);

                if (j != null)
                {
                    foreach (Dictionary<string, object> o in j.OfType<Dictionary<string, object>>())
                    {
                        // Reset for each gate, so a gate missing eve_id or name keeps the default.
                        string id = "";
                        string eve_id = "";
                        string name = "";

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

                        output.Add(new CheckInGate(eve_id, name) { ID = id });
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
    /// Converts a JSON string to a CheckInGate object
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInGate" type="CheckInGate">CheckInGate from the JSON data</returns>
    public static CheckInGate ToCheckInGate(string json)
    {
        // Returned unchanged, with all strings empty, when the input is empty or cannot be parsed.
        CheckInGate output = new CheckInGate();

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

                    output = new CheckInGate(eve_id, name) { ID = id };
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
