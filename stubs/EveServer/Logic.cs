// Stand-in for the home-automation server: the logic side the client talks to, answered from the
// server's own state.
// - EdenLogic (src/syvelin/Eden/EdenLogic*.cs): CharString JSON {"src","fid","msg":{"mid","cmd","args"}} on
//   the shell, week-timer and remote-scenario ids. Each command is acked {"src","fid"}; a reply reuses the
//   command's mid. Timers are kept per timer id and component (pid), remote scenarios per id.
// - Logic data tunnel (LDT, on the logicdatatunnel component's id; the envelope of the client's
//   LogicDataTunnelProtocol): answered per plugin (Timer days_get/days_set, ForceTimer and TimerCalendar
//   get/set, CheckIn users/permissions/zones, UPnP graph/browse/player commands, LogicPing with the version;
//   others echoed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace EveServer
{
    sealed partial class Server
    {
        const string Src = "server@eve", LogicId = "EVELogic", BroadcastId = "EVEBroadcastMessage";
        static readonly Random rnd = new Random();

        readonly Dictionary<uint, Dictionary<string, JsonObject>> timers = new Dictionary<uint, Dictionary<string, JsonObject>>();
        readonly Dictionary<uint, JsonArray> scenarios = new Dictionary<uint, JsonArray>();
        readonly Dictionary<uint, string> scenarioValue = new Dictionary<uint, string>();
        readonly Dictionary<string, string> ldtStore = new Dictionary<string, string>();   // plugin|ref|key -> JSON text
        readonly Dictionary<string, Dictionary<string, string>> players = new Dictionary<string, Dictionary<string, string>>();

        static string B64(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }

        #region EdenLogic
        void Logic(Conn c, uint id, string text)
        {
            JsonObject root;
            try { root = JsonNode.Parse(text).AsObject(); } catch (Exception) { Log("bad logic frame " + text); return; }
            if (!(root["msg"] is JsonObject msg)) return;                       // an ack of ours
            Reply(c, Frame.Str(Scope.Response, id, "{\"src\":\"" + Src + "\",\"fid\":\"" + root["fid"] + "\"}"));
            string mid = msg["mid"]?.ToString(), cmd = (string)msg["cmd"];
            var args = msg["args"] as JsonObject ?? new JsonObject();
            string pid = args["pid"]?.ToString() ?? "";
            if (!timers.TryGetValue(id, out var byPid)) timers[id] = byPid = new Dictionary<string, JsonObject>();
            switch (cmd)
            {
                case "timer_set":
                    byPid[pid] = (JsonObject)args.DeepClone();
                    Broadcast(LogicFrame(id, null, "timer_set", args), c);             // the other clients learn it
                    break;
                case "timer_get":
                    Reply(c, LogicFrame(id, mid, cmd, byPid.TryGetValue(pid, out var t) ? t : new JsonObject
                        { ["tid"] = id.ToString(), ["name"] = "", ["enable"] = "0", ["pid"] = pid, ["events"] = new JsonArray() }));
                    break;
                case "timer_getall":
                    Reply(c, LogicFrame(id, mid, cmd, new JsonObject { ["timers"] = new JsonArray(byPid.Values.Select(x => (JsonNode)x.DeepClone()).ToArray()) }));
                    foreach (var x in byPid.Values) Reply(c, LogicFrame(id, null, "timer_set", x));
                    break;
                case "timer_remove":
                    byPid.Remove(pid);
                    Reply(c, LogicFrame(id, mid, cmd, args));
                    break;
                case "remotescenario_set":
                    scenarios[id] = (args["records"] as JsonArray ?? new JsonArray()).DeepClone().AsArray();
                    Reply(c, LogicFrame(id, mid, cmd, args));
                    break;
                case "remotescenario_get":
                    var steps = new JsonArray((scenarios.TryGetValue(id, out var r) ? r : new JsonArray())
                        .Where(x => x?["pid"] != null).Select(x => x.DeepClone()).ToArray());
                    Reply(c, LogicFrame(id, mid, cmd, new JsonObject { ["scenario"] = steps }));
                    break;
                case "remotescenario_value_get":
                    Reply(c, LogicFrame(id, mid, cmd, new JsonObject { ["value"] = scenarioValue.TryGetValue(id, out var v) ? v : "0" }));
                    break;
                case "remotescenario_value_set":
                    string value = args["value"]?.ToString() ?? "0";
                    scenarioValue[id] = value;
                    Broadcast(LogicFrame(id, mid, cmd, new JsonObject { ["value"] = value }));
                    if (value != "0" && scenarios.TryGetValue(id, out var rec)) Play(id, rec.DeepClone().AsArray());
                    break;
                default:
                    if (opt.Verbose) Log("logic " + cmd + " acked");
                    break;
            }
        }

        // A logic frame of ours: a reply when mid is given, else a new command.
        static Frame LogicFrame(uint id, string mid, string cmd, JsonObject args)
        {
            var o = new JsonObject
            {
                ["src"] = Src,
                ["fid"] = rnd.Next().ToString(),
                ["msg"] = new JsonObject { ["mid"] = mid ?? rnd.Next().ToString(), ["cmd"] = cmd, ["args"] = args.DeepClone() }
            };
            return Frame.Str(Scope.Response, id, o.ToJsonString(Project.J));
        }

        // Plays a recorded scenario: each step's value is applied after its duration, then the scenario stops.
        void Play(uint id, JsonArray steps)
        {
            new Thread(() =>
            {
                foreach (var s in steps.Where(x => x?["pid"] != null))
                {
                    int.TryParse(s["ms_duration"]?.ToString(), out int ms);
                    Thread.Sleep(Math.Max(ms, 100));
                    lock (gate)
                        try
                        {
                            uint pid = uint.Parse(s["pid"].ToString());
                            byte type = values.TryGetValue(pid, out Value old) ? old.Type : Project.ValueType(project.TypeOf(pid));
                            if (type != T.UnKnown) Store(pid, Value.Parse(type, s["value"]?.ToString() ?? ""));
                        }
                        catch (Exception e) { Log("scenario step " + s.ToJsonString(Project.J) + ": " + e.Message); }
                }
                lock (gate)
                {
                    scenarioValue[id] = "0";
                    Broadcast(LogicFrame(id, null, "remotescenario_value_set", new JsonObject { ["value"] = "0" }));
                }
            }) { IsBackground = true }.Start();
        }
        #endregion

        #region Logic data tunnel
        // A request {"plugin","command":"Request","source","destination","componentReference","parameters"}
        // (parameter values base64) is answered with a Response from EVELogic to its source, carrying the
        // same parameter names; UPnP player changes go to every client.
        void Ldt(Conn c, string text)
        {
            JsonObject o;
            try { o = JsonNode.Parse(text).AsObject(); } catch (Exception) { Log("bad LDT frame " + text); return; }
            if ((string)o["command"] != "Request") return;
            string plugin = (string)o["plugin"], reference = (string)o["componentReference"] ?? "";
            var answer = new Dictionary<string, string>();
            bool toAll = false;
            foreach (var kv in o["parameters"] as JsonObject ?? new JsonObject())
            {
                string key = kv.Key, val = Unb64(kv.Value?.ToString() ?? ""), slot = plugin + "|" + reference + "|";
                switch (plugin + ":" + key)
                {
                    case "Timer:days_set": ldtStore[slot + "days"] = val; break;
                    case "Timer:days_get": answer[key] = ldtStore.TryGetValue(slot + "days", out var d) ? d : "[]"; break;
                    case "ForceTimer:set": case "TimerCalendar:set": ldtStore[slot + "list"] = val; break;
                    case "ForceTimer:get": case "TimerCalendar:get": answer[key] = ldtStore.TryGetValue(slot + "list", out var l) ? l : "[]"; break;
                    default:
                        if (plugin == "CheckIn") CheckIn(key, val, answer);
                        else if (plugin == "UPnP") toAll |= UPnP(key, val, answer);
                        else answer[key] = val;                                   // Form, LogicPing, RGBLight...: echoed
                        break;
                }
            }
            if (plugin == "LogicPing") answer["version"] = opt.Version;          // the logic is alive, at the server's version
            if (answer.Count == 0) return;
            var f = Frame.Str(Scope.Response, project.LdtId, Envelope(plugin, toAll ? BroadcastId : (string)o["source"], reference, answer));
            if (toAll) Broadcast(f); else Reply(c, f);
        }

        static string Envelope(string plugin, string destination, string reference, Dictionary<string, string> parameters)
        {
            var p = new JsonObject();
            foreach (var kv in parameters) p[kv.Key] = B64(kv.Value);
            return new JsonObject { ["plugin"] = plugin, ["command"] = "Response", ["source"] = LogicId, ["destination"] = destination,
                ["componentReference"] = reference, ["parameters"] = p }.ToJsonString(Project.J);
        }

        // A message of the server's own (PowerMeter readings, Message) to every client.
        void LdtPush(string plugin, string reference, string key, string value)
        {
            Broadcast(Frame.Str(Scope.Response, project.LdtId, Envelope(plugin, BroadcastId, reference, new Dictionary<string, string> { [key] = value })));
        }

        static string Unb64(string v)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(v)); } catch (FormatException) { return v; }
        }

        // Check-in: users and permissions kept as lists of objects with an "id"; zones from the scene.
        void CheckIn(string key, string val, Dictionary<string, string> answer)
        {
            string[] k = key.Split(new[] { '_' }, 2);
            if (k.Length < 2) return;
            string list = k[1] == "permissions" ? "permissions" : k[1] == "zones" ? "zones" : "users";
            var items = JsonNode.Parse(ldtStore.TryGetValue("CheckIn|" + list, out var s) ? s : "[]").AsArray();
            if (k[0] == "get") { answer[key] = items.ToJsonString(Project.J); return; }
            var sent = JsonNode.Parse(val);                   // one object, or a list of them (permissions)
            foreach (var one in sent is JsonArray a ? a.Select(x => x.ToJsonString()).ToList() : new List<string> { val })
            {
                var item = JsonNode.Parse(one).AsObject();
                string id = item["id"]?.ToString();
                if (string.IsNullOrEmpty(id)) item["id"] = id = (items.Count + 1).ToString();
                var old = items.FirstOrDefault(x => x?["id"]?.ToString() == id);
                if (old != null) items.Remove(old);
                if (k[0] != "delete") items.Add(item);
            }
            ldtStore["CheckIn|" + list] = items.ToJsonString(Project.J);
            answer["get_" + list] = items.ToJsonString(Project.J);
        }

        // UPnP: device graph, browse, services and radios from StandIn.upnp; player commands change the
        // player's state, whose info then goes to every client. Returns true when the answer is for all.
        bool UPnP(string key, string val, Dictionary<string, string> answer)
        {
            JsonObject args = null;
            try { args = JsonNode.Parse(val) as JsonObject; } catch (Exception) { }
            args = args ?? new JsonObject();
            var up = project.StandIn["upnp"] as JsonObject ?? new JsonObject();
            string udn = args["udn"]?.ToString() ?? "";
            switch (key)
            {
                case "upnpgraph": answer[key] = Devices(up); return false;
                case "browse": answer[key] = (up["folders"]?[udn + "|" + args["id"]] ?? new JsonArray()).ToJsonString(Project.J); return false;
                case "services": answer[key] = (up["services"] ?? new JsonArray()).ToJsonString(Project.J); return false;
                case "searchradio": answer[key] = (up["radios"] ?? new JsonArray()).ToJsonString(Project.J); return false;
                case "playerinfo": answer[key] = PlayerInfo(udn); answer["udn"] = udn; return false;
            }
            if (!players.TryGetValue(udn, out var p)) return false;
            switch (key)
            {
                case "play": p["playState"] = "playing"; break;
                case "pause": p["playState"] = "paused"; break;
                case "stop": p["playState"] = "stopped"; break;
                case "volume": p["volumeValue"] = args["value"]?.ToString() ?? p["volumeValue"]; break;
                case "mute": p["muteValue"] = args["value"]?.ToString() ?? p["muteValue"]; break;
                case "playurl":                                                  // the played item's entry in the library
                    string url = args["url"]?.ToString() ?? "";
                    var item = (up["folders"] as JsonObject ?? new JsonObject()).SelectMany(f => f.Value.AsArray()).FirstOrDefault(e => (string)FolderData(e)?["item_uri"] == url);
                    p["trackName"] = item?["name"]?.ToString() ?? url; p["artistName"] = (string)FolderData(item)?["artist"] ?? "";
                    p["trackDuration"] = (string)FolderData(item)?["duration"] ?? "00:00:00"; p["playState"] = "playing"; break;
                case "playermode": p["playMode"] = args["playerMode"]?.ToString() ?? p["playMode"]; break;
                default: if (key.StartsWith("playmode")) p["playMode"] = key.Substring(8); else if (key != "nexttrack" && key != "previoustrack") return false; break;
            }
            answer["playerinfo"] = PlayerInfo(udn);
            answer["udn"] = udn;
            return true;
        }

        // A library entry's folder_data as an object (none for a folder's empty one).
        static JsonObject FolderData(JsonNode entry)
        {
            try { return JsonNode.Parse((string)entry?["folder_data"]) as JsonObject; } catch (Exception) { return null; }
        }

        // Devices as the client's graph reads them; a "model" object is sent base64-encoded.
        static string Devices(JsonObject up)
        {
            var list = (up["devices"] ?? new JsonArray()).DeepClone().AsArray();
            foreach (var d in list)
                if (d?["model"] is JsonObject m) d["model"] = B64(m.ToJsonString(Project.J));
            return list.ToJsonString(Project.J);
        }

        string PlayerInfo(string udn)
        {
            if (!players.TryGetValue(udn, out var p)) return "[]";
            return new JsonArray(p.Select(kv => (JsonNode)new JsonObject { [kv.Key] = kv.Value }).ToArray()).ToJsonString(Project.J);
        }

        // Server state from the StandIn block: players of the UPnP graph, check-in users, and which writes
        // refresh which charts.
        readonly Dictionary<uint, List<uint>> chartsByPulse = new Dictionary<uint, List<uint>>();
        void LoadStandIn()
        {
            players.Clear();
            var up = project.StandIn["upnp"] as JsonObject;
            foreach (var d in (up?["devices"] as JsonArray) ?? new JsonArray())
                if ((string)d["device_type"] == "player")
                    players[(string)d["udn"]] = new Dictionary<string, string>
                    {
                        ["trackPosition"] = "00:00:00", ["trackDuration"] = "00:00:00", ["playMode"] = "normal", ["playState"] = "stopped",
                        ["volumeValue"] = "30", ["muteValue"] = "False", ["trackName"] = "", ["artistName"] = "", ["albumArtURI"] = ""
                    };
            var ci = project.StandIn["checkin"] as JsonObject;
            foreach (var list in new[] { "users", "permissions" })
                if (ci?[list] != null && !ldtStore.ContainsKey("CheckIn|" + list)) ldtStore["CheckIn|" + list] = ci[list].ToJsonString(Project.J);
            var zones = new JsonArray();
            foreach (var kv in project.Components.Where(x => (string)x.Value["type"] == "access_control_zone"))
            {
                var gates = new JsonArray();
                foreach (uint g in Ids(project.Gui(kv.Key, "gui/gates")))
                    gates.Add(new JsonObject { ["id"] = g.ToString(), ["eve_id"] = g.ToString(), ["name"] = (string)project.Components[g]["name"] });
                zones.Add(new JsonObject { ["id"] = kv.Key.ToString(), ["eve_id"] = kv.Key.ToString(), ["name"] = (string)kv.Value["name"], ["gates"] = gates });
            }
            ldtStore["CheckIn|zones"] = zones.ToJsonString(Project.J);
            chartsByPulse.Clear();
            foreach (var kv in project.Components)
                if (uint.TryParse(kv.Value["gui/remoterefreshpulse"]?.ToString(), out uint pulse))
                {
                    if (!chartsByPulse.ContainsKey(pulse)) chartsByPulse[pulse] = new List<uint>();
                    chartsByPulse[pulse].Add(kv.Key);
                }
        }

        // UIds named by a linked-components key: a JSON array (or its text) of {"UId"} objects.
        IEnumerable<uint> Ids(string json)
        {
            if (string.IsNullOrEmpty(json)) yield break;
            JsonArray a = null;
            try { a = JsonNode.Parse(json) as JsonArray; } catch (Exception) { }
            foreach (var x in a ?? new JsonArray())
                if (project.Components.ContainsKey(uint.Parse(x["UId"].ToString()))) yield return uint.Parse(x["UId"].ToString());
        }

        // After a stored write: a chart's refresh pulse set to 1 sends the chart's data, and for a power
        // meter's energy chart also the energy reading through the tunnel.
        void OnStored(uint id, Value v)
        {
            if (!chartsByPulse.TryGetValue(id, out var charts) || v.Data.Length == 0 || v.Data[0] == 0) return;
            foreach (uint chart in charts)
            {
                if (values.TryGetValue(chart, out Value data)) Broadcast(new Frame(Scope.Response, chart, data));
                foreach (var pm in project.Components.Where(x => (string)x.Value["type"] == "powermeter" && project.Gui(x.Key, "gui/energychart") == chart.ToString()))
                    if (uint.TryParse(project.Gui(pm.Key, "gui/activeenergy"), out uint energy) && values.TryGetValue(energy, out Value ev))
                        LdtPush("PowerMeter", pm.Key.ToString(), "energyValue", ev.ToString());
            }
        }
        #endregion
    }
}
