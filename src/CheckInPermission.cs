using fastJSON;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Description: Classe CheckInPermission que possui a listagem de gates permitidos a uma certa Pessoa e periodo de tempo
/// Module: CheckIn Beta
/// </summary>
public class CheckInPermission
{
    #region variables

    /// <summary>
    /// Identificador temporário do objeto
    /// </summary>
    private string _id = "";

    /// <summary>
    /// Usuário portador e possuidor da permissão
    /// </summary>
    private CheckInUser _user;

    /// <summary>
    /// Data e hora de validade inicial da permissão
    /// </summary>
    private DateTime _start = DateTime.MinValue;

    /// <summary>
    /// Data e hora de de validade final da permissão
    /// </summary>
    private DateTime _end = DateTime.MinValue;

    /// <summary>
    ///Contém os dias da semana em que a permissão deve ser válida
    /// </summary>
    private int _dayMask;

    /// <summary>
    /// Lista de gates a quais o usuário tem acesso
    /// </summary>
    private List<CheckInGate> _gates;
    /// <summary>
    /// Variavel que indica se sera usado intervalo diario entre a data de inicio e fim
    /// </summary>
    private bool _isDailyInterval;
    #endregion

    #region constructor

    /// <summary>
    /// Construtor da classe com informações necessárias 
    /// </summary>
    /// <param name="user">Usuário selecionado</param>
    /// <param name="start">Datetime inicial</param>
    /// <param name="end">Datetime final</param>
    /// <param name="dayMask">Máscara de dias da semana</param>
    /// <param name="isDailyInterval">Indica se o intervalo é diário</param>
    /// <param name="gates">Lista de gates</param>
    public CheckInPermission(CheckInUser user, DateTime start, DateTime end, int dayMask, bool isDailyInterval, List<CheckInGate> gates)
    {
        this._user = user;
        this._start = start;
        this._end = end;
        this._dayMask = dayMask;
        this._isDailyInterval = isDailyInterval;
        this._gates = gates;
    }

    /// <summary>
    /// Construtor da classe simples que apenas inicia a lista de gates
    /// </summary>
    public CheckInPermission()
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
    /// User propriety, gets and sets a value to the _user
    /// </summary>
    public CheckInUser User
    {
        get { return this._user; }
        set { this._user = value; }
    }

    /// <summary>
    /// Start propriety, gets and sets a value to the _start
    /// </summary>
    public DateTime Start
    {
        get { return this._start; }
        set { this._start = value; }
    }
    
    /// <summary>
    /// End propriety, gets and sets a value to the _end
    /// </summary>
    public DateTime End
    {
        get { return this._end; }
        set { this._end = value; }
    }
    
    /// <summary>
    /// DayMask propriety, gets and sets a value to the _dayMask
    /// </summary>
    public int DayMask
    {
        get { return this._dayMask; }
        set { this._dayMask = value; }
    }
    
    /// <summary>
    /// Gates propriety, gets and sets a value to the _gates
    /// </summary>
    public List<CheckInGate> Gates
    {
        get { return this._gates; }
        set { this._gates = value; }
    }

    /// <summary>
    /// isDailyInterval propriety, gets and sets the information if _start and _end dates are in daily interval
    /// </summary>
    public bool isDailyInterval
    {
        get { return this._isDailyInterval; }
        set { this._isDailyInterval = value; }
    }
    #endregion

    #region methods

    /// <summary>
    /// Serializes a CheckInPermission to a JSON string
    /// </summary>
    /// <param name="permissions" type="CheckInPermission">The CheckInPermission list to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(List<CheckInPermission> permissions)
    {
        string json = "[";

        foreach (var permission in permissions)
        {
            // Dates use the invariant short "g" pattern, which has no seconds, so seconds are lost
            // on a round trip; 10:15:42 comes back as 10:15.
            json += "{" +
                    "\"id\":\"" + CheckInUser.EscapeJson(permission.ID) + "\"," +
                    "\"user\":" + CheckInUser.ToJSON(permission.User) + "," +
                    "\"start\":\"" + permission.Start.ToString("g", CultureInfo.InvariantCulture) + "\"," +
                    "\"end\":\"" + permission.End.ToString("g", CultureInfo.InvariantCulture) + "\"," +
                    "\"dayMask\":\"" + permission.DayMask + "\"," +
                    "\"isDailyInterval\":\"" + permission.isDailyInterval.ToString() + "\"," +
                    "\"gates\":" + CheckInGate.ToJSON(permission.Gates) + 
                   "},";
        }

        if (permissions.Count > 0)
        {
            json = json.Substring(0, json.Length - 1);
        }

        json += "]";
        return json;
    }

    /// <summary>
    /// Serializes a CheckInPermission to a JSON string
    /// </summary>
    /// <param name="permission" type="CheckInPermission">The CheckInPermission to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(CheckInPermission permission)
    {
        string json = "{";

        json += "\"id\":\"" + CheckInUser.EscapeJson(permission.ID) + "\"," +
                "\"user\":" + CheckInUser.ToJSON(permission.User) + "," +
                "\"start\":\"" + permission.Start.ToString("g", CultureInfo.InvariantCulture) + "\"," +
                "\"end\":\"" + permission.End.ToString("g", CultureInfo.InvariantCulture) + "\"," +
                "\"dayMask\":\"" + permission.DayMask + "\"," +
                "\"isDailyInterval\":\"" + permission.isDailyInterval.ToString() + "\"," +
                "\"gates\":" + CheckInGate.ToJSON(permission.Gates);

        json += "}";
        return json;
    }

    /// <summary>
    /// Converts a JSON string to a list of CheckInPermissions
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInPermission" type="CheckInPermission">List<CheckInPermission> from the JSON data</returns>
    public static List<CheckInPermission> ToCheckInPermissions(string json)
    {
        List<CheckInPermission> output = new List<CheckInPermission>();

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                List<object> j = syvelin.syvelinJson.ParseAsArray(json);

                if (j != null)
                {
                    foreach (Dictionary<string, object> o in j.OfType<Dictionary<string, object>>())
                    {
                        // Reset for each element, so an object missing a key gets the default value.
                        string id = "";
                        CheckInUser user = null;
                        DateTime start = DateTime.MinValue;
                        DateTime end = DateTime.MinValue;
                        int dayMask = 0;
                        bool isDailyInterval = false;
                        List<CheckInGate> gates = null;

                        try
                        {
                        if (o.ContainsKey("id"))
                        {
                            id = Convert.ToString(o["id"]);
                        }
                        if (o.ContainsKey("user"))
                        {
                            // A nested user that fails to parse becomes an empty CheckInUser
                            // instead of null.
                            user = CheckInUser.ToCheckInUser(JSON.ToJSON(o["user"]));
                        }
                        if (o.ContainsKey("start"))
                        {
                            // Parse and not TryParse: one bad date throws, and the catch drops
                            // only this permission.
                            start = DateTime.Parse(o["start"].ToString(), CultureInfo.InvariantCulture);
                        }
                        if (o.ContainsKey("end"))
                        {
                            end = DateTime.Parse(o["end"].ToString(), CultureInfo.InvariantCulture);
                        }
                        if (o.ContainsKey("dayMask"))
                        {
                            dayMask =int.Parse(o["dayMask"].ToString());
                        }
                        if (o.ContainsKey("isDailyInterval"))
                        {
                            isDailyInterval = bool.Parse(o["isDailyInterval"].ToString());
                        }
                        if (o.ContainsKey("gates"))
                        {
                            gates = CheckInGate.ToCheckInGates(JSON.ToJSON(o["gates"]));
                        }

                        output.Add(new CheckInPermission(user, start, end, dayMask, isDailyInterval, gates) { ID = id });
                        }
                        catch (Exception)
                        {
                        }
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
    /// Converts a JSON string to a CheckInPermission object
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInPermission" type="CheckInPermission">CheckInPermission from the JSON data</returns>
    public static CheckInPermission ToCheckInPermission(string json)
    {
        // Empty input or a parse failure returns this default, with MinValue dates, a zero day
        // mask and an empty gate list.
        CheckInPermission output = new CheckInPermission();

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                Dictionary<string, object> j = syvelin.syvelinJson.Parse(json);

                if (j != null)
                {
                    string id = "";
                    CheckInUser user = null;
                    DateTime start = DateTime.MinValue;
                    DateTime end = DateTime.MinValue;
                    int dayMask = 0;
                    bool isDailyInterval = false;
                    List<CheckInGate> gates = null;

                    if (j.ContainsKey("id"))
                    {
                        id = j["id"].ToString();
                    }
                    if (j.ContainsKey("user"))
                    {
                        user = CheckInUser.ToCheckInUser(JSON.ToJSON(j["user"]));
                    }
                    if (j.ContainsKey("start"))
                    {
                        start = DateTime.Parse(j["start"].ToString(), CultureInfo.InvariantCulture);
                    }
                    if (j.ContainsKey("end"))
                    {
                        end = DateTime.Parse(j["end"].ToString(), CultureInfo.InvariantCulture);
                    }
                    if (j.ContainsKey("dayMask"))
                    {
                        dayMask = int.Parse(j["dayMask"].ToString());
                    }
                    if (j.ContainsKey("isDailyInterval"))
                    {
                        isDailyInterval = bool.Parse(j["isDailyInterval"].ToString());
                    }
                    if (j.ContainsKey("gates"))
                    {
                        gates = CheckInGate.ToCheckInGates(JSON.ToJSON(j["gates"]));
                    }

                    output = new CheckInPermission(user, start, end, dayMask, isDailyInterval, gates) { ID = id };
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
