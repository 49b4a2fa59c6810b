using syvelin;
using fastJSON;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Description: Model de ForceTimerModel que salva as informações de Visibilidade de Timer
/// Module: ForceTimer
/// </summary>
public class ForceTimerModel
{
    #region variables

    /// <summary>
    /// StartDate save the start Date of visibility value
    /// </summary>
    private DateTime _startDate = DateTime.MinValue;

    /// <summary>
    /// EndDate save the end Date of visibility value
    /// </summary>
    private DateTime _endDate = DateTime.MinValue;

    /// <summary>
    /// Value save the value of the visibility timer in action
    /// </summary>
    private string _value = "";

    /// <summary>
    /// ComponentID store the ID of component that will be affected by this change, can be empty if the change is made to the interface.
    /// </summary>
    private string _componentID = "";
    #endregion

    #region constructor

    /// <summary>
    /// General construtor for ForceTimerModel class
    /// </summary>
    public ForceTimerModel(DateTime startDate, DateTime endDate, string value, string componentID = "")
    {
        this._startDate = startDate;
        this._endDate = endDate;
        this._value = value;
        this._componentID = componentID;
    }
    #endregion

    #region properties

    /// <summary>
    /// StartDate propriety, gets and sets a value to the _startDate
    /// </summary>
    public DateTime StartDate
    {
        get { return this._startDate; }
        set { this._startDate = value; }
    }

    /// <summary>
    /// EndDate propriety, gets and sets a value to the _endDate
    /// </summary>
    public DateTime EndDate
    {
        get { return this._endDate; }
        set { this._endDate = value; }
    }

    /// <summary>
    /// Value propriety, gets and sets a value to the _value
    /// </summary>
    public string Value
    {
        get { return this._value; }
        set { this._value = value; }
    }

    /// <summary>
    /// ComponentID propriety, gets and sets a value to the _componentID
    /// </summary>
    public string ComponentID
    {
        get { return this._componentID; }
        set { this._componentID = value; }
    }
    #endregion

    #region methods

    /// <summary>
    /// Serializes a list of ForceTimerModel to a JSON string
    /// </summary>
    /// <param name="data" type="List<ForceTimerModel>">ForceTimerModel list to be serialized to JSON</param>
    /// <returns name="string" type="string">JSON string</returns>
    public static string ToJSON(List<ForceTimerModel> data)
    {
        string json = "[";

        // A null list throws here before the null check below is reached.
        foreach (ForceTimerModel ftm in data)
        {
            json += "{ " +
                        "\"startDate\":\"" + ftm.StartDate.ToString(CultureInfo.InvariantCulture) + "\"," +
                        "\"endDate\":\"" + ftm.EndDate.ToString(CultureInfo.InvariantCulture) + "\"," +
                        "\"value\":\"" + ftm.Value + "\"," +
                        "\"componentID\":\"" + ftm.ComponentID + "\"" +
                    "},";
        }

        if (data != null && data.Count > 0)
        {
            json = json.Substring(0, json.Length - 1);
        }

        json += "]";

        return json;
    }

    /// <summary>
    /// Converts a JSON string to a list of ForceTimerModel objects
    /// </summary>
    /// <param name="json" type="string">JSON string</param>
    /// <returns name="Routine" type="System.Collections.Generic.List<ForceTimerModel>">ForceTimerModel object</returns>
    public static List<ForceTimerModel> FromJSON(string json)
    {
        List<ForceTimerModel> output = new List<ForceTimerModel>();

        try
        {
            if (!string.IsNullOrEmpty(json))
            {
                List<object> l = syvelinJson.ParseAsArray(json);

                if (l != null)
                {
                    foreach (Dictionary<string, object> d in l)
                    {
                        // Entries missing startDate, endDate or value are skipped, not rejected;
                        // componentID is optional.
                        if (d != null && d.ContainsKey("startDate") && d.ContainsKey("endDate") && d.ContainsKey("value"))
                        {
                            DateTime startDate = DateTime.MinValue;
                            DateTime endDate = DateTime.MinValue;
                            string value = "";
                            string componentID = "";

                            // If either date fails to parse, only that entry is dropped and the
                            // rest of the list is still read.
                            if (DateTime.TryParse(d["startDate"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate) && DateTime.TryParse(d["endDate"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate))
                            {
                                value = d["value"].ToString();

                                if (d.ContainsKey("componentID") && d["componentID"] != null)
                                {
                                    componentID = d["componentID"].ToString();
                                }
                                
                                output.Add(
                                             new ForceTimerModel(startDate, endDate, value, componentID)
                                          );
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Errors are logged and the entries read before the failure are still returned.
            syvelin.Console.WriteLine("Error on parse ForceTimerModel from json: " + e.Message);
        }

        return output;
    }
    #endregion
}
