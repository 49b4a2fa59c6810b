/*
 * Turns JSON text into plain dictionaries, lists and scalars in one pass, so callers can read
 * values without keeping a JsonDocument alive. Parse and ParseAsArray convert the whole text
 * through ParseValue and ToObject and then cast the root; the Get helpers cast or stringify values
 * that are already converted.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace syvelin
{
    /// <summary>
    /// JSON reader over System.Text.Json: objects become Dictionary&lt;string, object&gt;, arrays
    /// List&lt;object&gt;, numbers long or double, plus string, bool and null.
    /// </summary>
    public static class syvelinJson
    {
        public static Dictionary<string, object> Parse(string json)
        {
            // Null when the root is not an object; text that is not valid JSON throws from
            // JsonDocument.Parse.
            return GetNode(ParseValue(json));
        }

        public static List<object> ParseAsArray(string json)
        {
            return GetArray(ParseValue(json));
        }

        public static Dictionary<string, object> GetNode(object value)
        {
            return value as Dictionary<string, object>;
        }

        public static Dictionary<string, object> GetNodeAt(List<object> array, int index)
        {
            return array[index] as Dictionary<string, object>;
        }

        public static List<object> GetArray(object value)
        {
            return value as List<object>;
        }

        public static string GetValueAsString(object value)
        {
            // Invariant culture keeps 0.5 as "0.5" in any locale; a null value gives the empty
            // string.
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static object ParseValue(string json)
        {
            // Conversion finishes inside the using block because JsonElement values cannot be used
            // once their document is disposed.
            using (JsonDocument doc = JsonDocument.Parse(json))
                return ToObject(doc.RootElement);
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> node = new Dictionary<string, object>();
                    // A repeated key keeps its last value.
                    foreach (JsonProperty p in e.EnumerateObject()) node[p.Name] = ToObject(p.Value);
                    return node;
                case JsonValueKind.Array:
                    List<object> array = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) array.Add(ToObject(item));
                    return array;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // 3 gives a long; 3.5, or an integer outside the long range, gives a double.
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
