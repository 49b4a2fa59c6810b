// Stand-in for the home-automation server: builds the project file that the client downloads from the
// scene JSON (the format src/syvelin/Eden/SceneGraph*.cs parses). The file is SQLite with the table
// eve_project(type, info, data): one 'objects' row holding the project JSON, one 'image'/'audio' row per
// file the JSON names (info = the path as written, data = the bytes). Initial values come from the
// components' "value" keys and the server-only "StandIn" block, both left out of the served JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace EveServer
{
    sealed class Project
    {
        public static readonly JsonSerializerOptions J = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        public byte[] Bytes;                 // the SQLite file as served
        public string Md5;                   // lowercase hex of Bytes
        public JsonObject StandIn;           // server-only data (values, UPnP, check-in)
        public string ProjectJson;           // the 'objects' JSON
        public List<string> Users = new List<string>();
        public Dictionary<uint, JsonObject> Components = new Dictionary<uint, JsonObject>();
        public uint LdtId;
        public HashSet<uint> LogicIds = new HashSet<uint>();

        public string TypeOf(uint id) { return Components.TryGetValue(id, out var c) ? (string)c["type"] : ""; }
        public string Gui(uint id, string key) { return Components.TryGetValue(id, out var c) && c[key] != null ? c[key].ToString() : ""; }

        static readonly string[] ImageExt = { ".png", ".jpg", ".jpeg", ".gif", ".bmp" }, AudioExt = { ".wav", ".mp3", ".ogg" };

        public static Project Build(string scenePath, string dbPath)
        {
            var p = new Project();
            var root = JsonNode.Parse(File.ReadAllText(scenePath)).AsObject();
            foreach (var key in new[] { "Application", "Components", "Users" })
                if (root[key] == null) throw new InvalidDataException("scene has no " + key);
            p.StandIn = root["StandIn"] as JsonObject ?? new JsonObject();
            root.Remove("StandIn");
            p.LogicIds.Add(999999);
            foreach (var node in root["Components"].AsArray())
            {
                var c = node.AsObject();
                if (!uint.TryParse((string)c["UId"], out uint id)) continue;
                p.Components[id] = (JsonObject)c.DeepClone();
                c.Remove("value");
                string type = (string)c["type"];
                if (type == "logicdatatunnel") p.LdtId = id;
                if (type == "shell") { p.LogicIds.Remove(999999); p.LogicIds.Add(id); }
                if (type == "weektimer" || type == "remoteScenario") p.LogicIds.Add(id);
            }
            foreach (var u in root["Users"].AsArray()) p.Users.Add((string)u["name"]);
            p.ProjectJson = root.ToJsonString(Project.J);

            // Every string in the JSON that names a file beside the scene becomes a resource row.
            var files = new SortedSet<string>();
            string dir = Path.GetDirectoryName(Path.GetFullPath(scenePath));
            Walk(root, s => { if (s.Length < 200 && File.Exists(Path.Combine(dir, s))) files.Add(s); });

            if (File.Exists(dbPath)) File.Delete(dbPath);
            using (var db = new SqliteConnection("Data Source=" + dbPath + ";Pooling=False"))
            {
                db.Open();
                Exec(db, "CREATE TABLE eve_project(type TEXT, info TEXT, data BLOB)");
                Exec(db, "INSERT INTO eve_project(type, info, data) VALUES('objects', @info, @data)", p.ProjectJson, new byte[0]);
                foreach (var f in files)
                {
                    string ext = Path.GetExtension(f).ToLowerInvariant();
                    string kind = ImageExt.Contains(ext) ? "image" : AudioExt.Contains(ext) ? "audio" : null;
                    if (kind != null)
                        Exec(db, "INSERT INTO eve_project(type, info, data) VALUES('" + kind + "', @info, @data)", f, File.ReadAllBytes(Path.Combine(dir, f)));
                }
            }
            p.Bytes = File.ReadAllBytes(dbPath);
            p.Md5 = Convert.ToHexString(MD5.HashData(p.Bytes)).ToLowerInvariant();
            return p;
        }

        static void Exec(SqliteConnection db, string sql, string info = null, byte[] data = null)
        {
            using (var cmd = db.CreateCommand())
            {
                cmd.CommandText = sql;
                if (info != null) cmd.Parameters.AddWithValue("@info", info);
                if (data != null) cmd.Parameters.AddWithValue("@data", data);
                cmd.ExecuteNonQuery();
            }
        }

        static void Walk(JsonNode n, Action<string> onString)
        {
            if (n is JsonObject o) foreach (var kv in o) Walk(kv.Value, onString);
            else if (n is JsonArray a) foreach (var x in a) Walk(x, onString);
            else if (n is JsonValue v && v.TryGetValue(out string s)) onString(s);
        }

        // The value type a component's parameter carries (the types its SetValue(IFrame) accepts).
        public static byte ValueType(string type)
        {
            if (type == null) return T.UnKnown;
            if (type.StartsWith("chart_")) return T.CharString;
            switch (type)
            {
                case "switch": case "pulse": case "lock": case "shutter": case "combo": case "scenario": case "info-color":
                case "info-text": case "remotecontrol": case "clima": case "seeker": case "multimediadevice": case "ipcameraimage":
                    return T.UChar;
                case "slider": case "tuner": case "thermostat": return T.Float;
                case "rgb-light": return T.UInt;
                case "timed-thermostat": return T.BinaryData;
                case "info": case "chart": case "datepicker": case "web": case "ipcamera": case "favorites": case "dynamic":
                case "dynamicwebpage": case "seat": case "pinpad": case "timereditor": case "eventlist": case "time_interval":
                case "weektimercalendar": case "listview": case "irrigation": case "custom_widget": case "textentry":
                    return T.CharString;
            }
            return T.UnKnown;
        }

        // Initial table of values: each component with a value type, then StandIn.values [{id, type, value}].
        public Dictionary<uint, Value> InitialValues()
        {
            var values = new Dictionary<uint, Value>();
            foreach (var kv in Components)
            {
                byte vt = ValueType((string)kv.Value["type"]);
                if (vt == T.UnKnown) continue;
                string v = kv.Value["value"]?.ToString();
                if (vt == T.BinaryData) values[kv.Key] = Chrono(v);
                else values[kv.Key] = v != null ? Value.Parse(vt, v) : vt == T.CharString ? Value.Str("") : Value.Small(vt, 0);
            }
            if (StandIn["values"] is JsonArray extra)
                foreach (var e in extra)
                    values[uint.Parse((string)e["id"])] = Value.Parse(T.Parse((string)e["type"]), e["value"].ToString());
            return values;
        }

        // Timed thermostat: mode byte + 7x24 float set-points, all at the given temperature (default 20).
        static Value Chrono(string temperature)
        {
            float t = temperature == null ? 20f : float.Parse(temperature, System.Globalization.CultureInfo.InvariantCulture);
            var data = new byte[673];
            for (int i = 0; i < 168; i++) BitConverter.GetBytes(t).CopyTo(data, 1 + i * 4);
            return new Value(T.BinaryData, data);
        }
    }
}
