using fastJSON;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Description: Classe CheckInUser que define atributos e métodos de um Usuário / Pessoa 
/// Module: CheckIn Beta
/// </summary>
public class CheckInUser
{
    #region variables

    /// <summary>
    /// Temporary ID of CheckInUser
    /// </summary>
    private string _id = "";

    /// <summary>
    /// name: The name of the user
    /// </summary>
    private string _name = "";

    /// <summary>
    /// surname: The surname of the user
    /// </summary>
    private string _surname = "";

    /// <summary>
    /// phone: The phone number of the user
    /// </summary>
    private string _phone = "";

    /// <summary>
    /// email: The email of the user
    /// </summary>
    private string _email = "";

    /// <summary>
    /// accessCodes: The list of access codes the user posseses
    /// </summary>
    private List<string> _accessCodes;

    #endregion

    #region constructor

    /// <summary>
    /// Class constructor with parameters 
    /// </summary>
    /// <param name="name">User Name</param>
    /// <param name="surname">User Surname</param>
    /// <param name="phone">User Phone</param>
    /// <param name="email">User Email</param>
    /// <param name="accessCodes">User Access Codes</param>
    public CheckInUser(string name, string surname, string phone, string email, List<string> accessCodes)
    {
        this._name = name;
        this._surname = surname;
        this._phone = phone;
        this._email = email;
        this._accessCodes = accessCodes;
    }

    /// <summary>
    /// Class constructor
    /// </summary>
    public CheckInUser()
    {
    }

    #endregion

    #region properties

    /// <summary>
    /// ID propriety, gets and sets a value to _id
    /// </summary>
    public string ID
    {
        get { return this._id; }
        set { this._id = value; }
    }

    /// <summary>
    /// name propriety, gets and sets a value to _name
    /// </summary>
    public string name
    {
        get { return this._name; }
        set { this._name = value; }
    }

    /// <summary>
    /// surname propriety, gets and sets a value to _surname
    /// </summary>
    public string surname
    {
        get { return this._surname; }
        set { this._surname = value; }
    }
    
    /// <summary>
    /// phone propriety, gets and sets a value to _phone
    /// </summary>
    public string phone
    {
        get { return this._phone; }
        set { this._phone = value; }
    }
    
    /// <summary>
    /// email propriety, gets and sets a value to _email
    /// </summary>
    public string email
    {
        get { return this._email; }
        set { this._email = value; }
    }

    /// <summary>
    /// accessCodes propriety, gets and sets a value to _accessCodes
    /// </summary>
    public List<string> accessCodes
    {
        get { return this._accessCodes; }
        set { this._accessCodes = value; }
    }
    #endregion

    #region methods

    /// <summary>
    /// Serializes a list of CheckInUsers to a JSON string
    /// </summary>
    /// <param name="users" type="List<CheckInUser>">The CheckInUser list to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(List<CheckInUser> users)
    {
        string json = "[";

        foreach (var user in users)
        {
            json += "{" +
                    "\"id\":\"" + EscapeJson(user.ID) + "\"," +
                    "\"name\":\"" + EscapeJson(user.name) + "\"," +
                    "\"surname\":\"" + EscapeJson(user.surname) + "\"," +
                    "\"phone\":\"" + EscapeJson(user.phone) + "\"," +
                    "\"email\":\"" + EscapeJson(user.email) + "\"," +
                    "\"accessCodes\":[";

            // A null access-code list is written as an empty array, so after a round trip it reads
            // back as an empty list rather than null.
            if (user.accessCodes != null)
            {
                foreach (var accCode in user.accessCodes)
                {
                    json += "\"" + EscapeJson(accCode) + "\",";
                }

                // Removes the comma after the last code only when at least one code was written.
                if (user.accessCodes.Count > 0)
                {
                    json = json.Substring(0, json.Length - 1);
                }
            }

            json += "]},";
        }


        // Guarded for the same reason as the code trim: an empty list must stay "[]".
        if (users.Count > 0)
        {
            json = json.Substring(0, json.Length - 1);
        }

        json += "]";
        return json;
    }

    /// <summary>
    /// Serializes a CheckInUser to a JSON string
    /// </summary>
    /// <param name="user" type="CheckInUser">The CheckInUser to be serialized to JSON</param>
    /// <returns name="json" type="string">The JSON string</returns>
    public static string ToJSON(CheckInUser user)
    {
        string json = "{";


        // Throws NullReferenceException when user is null; CheckInPermission.ToJSON passes its
        // User unchecked.
        json += "\"id\":\"" + EscapeJson(user.ID) + "\"," +
                "\"name\":\"" + EscapeJson(user.name) + "\"," +
                "\"surname\":\"" + EscapeJson(user.surname) + "\"," +
                "\"phone\":\"" + EscapeJson(user.phone) + "\"," +
                "\"email\":\"" + EscapeJson(user.email) + "\"," +
                "\"accessCodes\":[";

        if (user.accessCodes != null)
        {
            foreach (var accCode in user.accessCodes)
            {
                json += "\"" + EscapeJson(accCode) + "\",";
            }

            if (user.accessCodes.Count > 0)
            {
                json = json.Substring(0, json.Length - 1);
            }
        }

        json += "]";

        json += "}";
        return json;
    }

    /// <summary>
    /// Converts a JSON string to a List of CheckInUsers
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInUsers" type="List<CheckInUsers>">List<CheckInUsers> from the JSON data</returns>
    public static List<CheckInUser> ToCheckInUsers(string json)
    {
        List<CheckInUser> output = new List<CheckInUser>();

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                List<object> j = syvelin.syvelinJson.ParseAsArray(json);

                if (j != null)
                {
                    // These are reset for each user, so a missing or null field keeps its default value.
                    foreach (Dictionary<string, object> o in j.OfType<Dictionary<string, object>>())
                    {
                        string id = "";
                        string name = "";
                        string surname = "";
                        string phone = "";
                        string email = "";
                        List<string> accessCodes = null;

                        if (o.ContainsKey("id"))
                        {
                            id = Convert.ToString(o["id"]);
                        }
                        if (o.ContainsKey("name"))
                        {
                            name = Convert.ToString(o["name"]);
                        }
                        if (o.ContainsKey("surname"))
                        {
                            surname = Convert.ToString(o["surname"]);
                        }
                        if (o.ContainsKey("phone"))
                        {
                            phone = Convert.ToString(o["phone"]);
                        }
                        if (o.ContainsKey("email"))
                        {
                            email = Convert.ToString(o["email"]);
                        }
                        if (o.ContainsKey("accessCodes"))
                        {
                            List<object> accCodes = syvelin.syvelinJson.GetArray(o["accessCodes"]);

                            if (accCodes != null)
                            {
                                accessCodes = new List<string>();
                                // A code that is not a string (a number) is kept as its text.
                                foreach (object accCode in accCodes)
                                {
                                    accessCodes.Add(Convert.ToString(accCode));
                                }
                            }
                        }

                        output.Add(new CheckInUser(name, surname, phone, email, accessCodes) { ID = id});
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
    /// Converts a JSON string to a CheckInUser object
    /// </summary>
    /// <param name="json" type="string">The JSON string to be converted</param>
    /// <returns name="CheckInUser" type="CheckInUser">CheckInUser from the JSON data</returns>
    public static CheckInUser ToCheckInUser(string json)
    {
        // The parameterless constructor leaves accessCodes null, which is what a failed or empty
        // parse returns.
        CheckInUser output = new CheckInUser();

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                Dictionary<string, object> j = syvelin.syvelinJson.Parse(json);

                if (j != null)
                {
                    string id = "";
                    string name = "";
                    string surname = "";
                    string phone = "";
                    string email = "";
                    List<string> accessCodes = null;

                    if (j.ContainsKey("id"))
                    {
                        id = Convert.ToString(j["id"]);
                    }
                    if (j.ContainsKey("name"))
                    {
                        name = Convert.ToString(j["name"]);
                    }
                    if (j.ContainsKey("surname"))
                    {
                        surname = Convert.ToString(j["surname"]);
                    }
                    if (j.ContainsKey("phone"))
                    {
                        phone = Convert.ToString(j["phone"]);
                    }
                    if (j.ContainsKey("email"))
                    {
                        email = Convert.ToString(j["email"]);
                    }
                    if (j.ContainsKey("accessCodes"))
                    {
                        List<object> accCodes = syvelin.syvelinJson.GetArray(j["accessCodes"]);

                        if (accCodes != null)
                        {
                            accessCodes = new List<string>();
                            foreach (object accCode in accCodes)
                            {
                                accessCodes.Add(Convert.ToString(accCode));
                            }
                        }
                    }

                    output = new CheckInUser(name, surname, phone, email, accessCodes) { ID = id };
                }
            }
            catch (Exception)
            {
            }
        }

        return output;
    }

    /// <summary>
    /// Escapes a string value for use inside a JSON string literal
    /// </summary>
    internal static string EscapeJson(string value)
    {
        if (value == null) return "";
        var sb = new System.Text.StringBuilder();
        foreach (char c in value)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }
    #endregion
}
