using syvelin;
using fastJSON;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Description: Model de GardenModel que salva as informações nescessárias para ativar o Garden Computer
/// </summary>
public class GardenModel
{
    #region variables

    /// <summary>
    /// _maskDays salva as informações dos dias da semana a ser executada a rotina de computed-story
    /// </summary> 
    private int _maskDays;

    /// <summary>
    /// _zoneSelected salva a Zona que sera ativada no Garden
    /// </summary> 
    private int _zoneSelected = -1;

    /// <summary>
    /// _enabled informa se a rotina esta ativada 
    /// </summary> 
    private bool _enabled = true;

    /// <summary>
    /// _duration salva a duração da computed-story 
    /// </summary> 
    private TimeSpan _duration = TimeSpan.MinValue;

    #endregion

    #region constructor

    /// <summary>
    /// General construtor for GardenModel class
    /// </summary>
    public GardenModel(int zoneSelected,int maskDays, bool enabled, TimeSpan duration)
    {
        this._zoneSelected = zoneSelected;
        this._maskDays = maskDays;
        this._enabled = enabled;
        this._duration = duration;
    }

    #endregion

    #region properties

    /// <summary>
    /// zone propriety, gets and sets a value to _zoneSelected
    /// </summary>
    public int zone
    {
        get { return this._zoneSelected; }
        set { this._zoneSelected = value; }
    }
    /// <summary>
    /// maskDays propriety, gets and sets a value to the _maskDays
    /// </summary>
    public int maskDays
    {
        get { return this._maskDays; }
        set { this._maskDays = value; }
    }

    /// <summary>
    /// enabled propriety, gets and sets a value to the _enabled
    /// </summary>
    public bool enabled
    {
        get { return this._enabled; }
        set { this._enabled = value; }
    }

    /// <summary>
    /// duration propriety, gets and sets a value to the _duration
    /// </summary>
    public TimeSpan duration
    {
        get { return this._duration; }
        set { this._duration = value; }
    }
    #endregion

    #region methods

    /// <summary>
    /// Serializes a List of GardenModel to a JSON string
    /// </summary>
    /// <param name="data" type="List<GardenModel>">GardenModel list to be serialized to JSON</param>
    /// <returns name="string" type="string">JSON string</returns>
    public static string ToJSON(List<GardenModel> data)
    {
        string json = "[";

        foreach (GardenModel s in data)
        {
            // Every field is written as a quoted string, and FromJSON turns each back with
            // TryParse.
            json += "{ " +
                        "\"zoneSelected\":\"" + s.zone.ToString() + "\"," +
                        "\"maskDays\":\"" + s.maskDays.ToString() + "\"," +
                        "\"enabled\":\"" + s.enabled.ToString() + "\"," +
                        "\"duration\":\"" + s.duration.ToString() + "\"" +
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
    /// Converts a JSON string to a List of GardenModel object
    /// </summary>
    /// <param name="json" type="string">JSON string</param>
    /// <returns name="Routine" type="List<GardenModel>">List of GardenModel object</returns>
    public static List<GardenModel> FromJSON(string json)
    {
        List<GardenModel> output = new List<GardenModel>();

        try
        {
            if (!string.IsNullOrEmpty(json))
            {
                List<object> l = syvelinJson.ParseAsArray(json);

                if (l != null)
                {
                    foreach (Dictionary<string, object> d in l)
                    {
                        // An entry must have all four keys, or it is skipped.
                        if (d != null && d.ContainsKey("zoneSelected") && d.ContainsKey("maskDays") && d.ContainsKey("enabled") && d.ContainsKey("duration"))
                        {
                            int zoneSelected = -1;
                            int maskDay = 0;
                            bool enabled = true;
                            TimeSpan duration = TimeSpan.MinValue;
                            
                            // All four parses must succeed or the whole entry is dropped, so a bad
                            // duration discards a valid zone and day mask.
                            if (int.TryParse(d["zoneSelected"].ToString(),out zoneSelected) && int.TryParse(d["maskDays"].ToString(), out maskDay) && bool.TryParse(d["enabled"].ToString(),out enabled) && TimeSpan.TryParse(d["duration"].ToString(),out duration))
                            {
                                output.Add(
                                             new GardenModel(zoneSelected,maskDay, enabled, duration)
                                          );
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Parse errors are logged and not rethrown, so callers get a partial or empty list.
            syvelin.Console.WriteLine("Error on parse GardenModel from json: " + e.Message);
        }

        return output;
    }
    #endregion
}
