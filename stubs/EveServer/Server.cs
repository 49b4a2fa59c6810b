// Stand-in for the home-automation server: the connections and system queries as the client makes them
// (src/syvelin/Eden/TcpClient.cs, TcpClientEve*.cs, src/syvelin/Unity/EveClientController.cs).
// Each client opens a command socket and then a monitor socket, both authenticated with "user|password"
// XOR 55 (answer: BinaryData [0, uid] ok, [1] max clients, [2] refused). The command socket then only
// carries requests; every reply goes to the monitor socket named by the Relation frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EveServer
{
    sealed class Conn
    {
        public Socket So;
        public NetworkStream St;
        public bool IsMonitor;
        public uint Uid;
        public string User = "";
        public Conn Monitor;                 // command socket: where its replies go
        public bool GreetingSent;            // the --broadcast message went to this client
        readonly object sendLock = new object();

        public void Send(Frame f)
        {
            byte[] b = f.ToBytes();
            try { lock (sendLock) St.Write(b, 0, b.Length); }
            catch (Exception) { Close(); }
        }
        public void Close() { try { So.Close(); } catch (Exception) { } }
    }

    sealed partial class Server
    {
        // System parameter ids (the client's EEdenSystemParameters / EEveCommand numbers).
        const uint Monitor = 1000001, Command = 1000002, Relation = 1000003;
        const uint Reload = 1010003, UserUi = 1010005, Download = 1010006, DbMd5 = 1010007, DbMaxSize = 1010008,
            Level = 1010009, Serial = 1010017, Ready = 1010018, ClientsCount = 1010019, TimeStamp = 1010021,
            Message = 1010022, Version = 1010028, LicenseID = 1010032, UserProject = 1010034, ServerName = 1010036;

        readonly Options opt;
        readonly object gate = new object();
        readonly List<Conn> conns = new List<Conn>();
        Project project;
        Dictionary<uint, Value> values;
        readonly Dictionary<string, string> userUi = new Dictionary<string, string>();
        uint nextUid = 1000;
        volatile bool answering = true;

        public Server(Options o) { opt = o; }

        public void Load()
        {
            var p = Project.Build(opt.Scene, opt.Db);
            lock (gate)
            {
                project = p;
                var init = p.InitialValues();                  // a reload keeps the values already set
                if (values != null) foreach (var kv in values) if (init.ContainsKey(kv.Key)) init[kv.Key] = kv.Value;
                values = init;
                LoadStandIn();
            }
            Log("project " + opt.Scene + " -> " + opt.Db + " (" + p.Bytes.Length + " bytes, md5 " + p.Md5 + ")");
        }

        // Every user of the scene logs in with --password (default "password") unless given with --user.
        public void AddSceneUsers()
        {
            foreach (string u in project.Users)
                if (!opt.Users.ContainsKey(u)) opt.Users[u] = opt.ScenePassword;
        }

        public void Listen()
        {
            var listener = new TcpListener(IPAddress.Loopback, opt.Port);
            listener.Start();
            Log("listening on 127.0.0.1:" + opt.Port);
            new Thread(() =>
            {
                while (true)
                {
                    var so = listener.AcceptSocket();
                    new Thread(() => Serve(so)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        void Serve(Socket so)
        {
            var c = new Conn { So = so, St = new NetworkStream(so) };
            so.SendTimeout = 5000;
            try
            {
                Frame f = Frame.Read(c.St);
                if (f == null || (f.Id != Monitor && f.Id != Command) || f.Type != T.BinaryData) { c.Close(); return; }
                while (!answering) Thread.Sleep(100);
                c.IsMonitor = f.Id == Monitor;
                byte[] cred = (byte[])f.Val.Data.Clone();
                for (int i = 0; i < cred.Length; i++) cred[i] ^= 55;
                string[] up = Encoding.UTF8.GetString(cred).Split(new[] { '|' }, 2);
                c.User = up[0];
                byte[] answer;
                lock (gate)
                {
                    if (!opt.Users.TryGetValue(up[0], out string pw) || up.Length < 2 || pw != up[1]) answer = new byte[] { 2 };
                    else if (opt.MaxClients > 0 && conns.Count(x => x.IsMonitor == c.IsMonitor) >= opt.MaxClients) answer = new byte[] { 1 };
                    else
                    {
                        c.Uid = nextUid++;
                        answer = new byte[5];
                        BitConverter.GetBytes(c.Uid).CopyTo(answer, 1);
                        conns.Add(c);
                    }
                }
                c.Send(new Frame(Scope.Response, f.Id, new Value(T.BinaryData, answer)));
                Log((c.IsMonitor ? "monitor " : "command ") + c.User + (answer[0] == 0 ? " uid " + c.Uid : " refused, code " + answer[0]));
                if (answer[0] != 0) { Thread.Sleep(200); c.Close(); return; }
                while ((f = Frame.Read(c.St)) != null)
                    if (!c.IsMonitor && answering)
                        lock (gate)
                            try { Dispatch(c, f); } catch (Exception e) { Log("bad request " + f + ": " + e.Message); }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            catch (Exception e) { Log("error: " + e); }
            lock (gate) conns.Remove(c);
            c.Close();
            if (c.Uid != 0) Log((c.IsMonitor ? "monitor " : "command ") + c.Uid + " closed");
        }

        // One request from a command socket (called under the gate).
        void Dispatch(Conn c, Frame f)
        {
            if (opt.Verbose) Log("<- " + c.Uid + " " + f);
            if (f.Id == Relation)
            {
                c.Monitor = conns.FirstOrDefault(m => m.IsMonitor && m.Uid == f.UInt);
                return;
            }
            if (f.Id < 1000000)
            {
                if (f.Scope == Scope.Read) { ReadValue(c, f.Id); return; }
                if (f.Id == project.LdtId && f.Type == T.CharString) { Ldt(c, f.Text); return; }
                if (project.LogicIds.Contains(f.Id) && f.Type == T.CharString) { Logic(c, f.Id, f.Text); return; }
                Store(f.Id, f.Val);
                return;
            }
            switch (f.Id)
            {
                case Serial: Reply(c, Frame.Str(Scope.Response, f.Id, opt.Serial)); break;
                case ServerName: Reply(c, Frame.Str(Scope.Response, f.Id, opt.Name)); break;
                case Version: Reply(c, Frame.Str(Scope.Response, f.Id, opt.Version)); break;
                case LicenseID: Reply(c, Frame.Str(Scope.Response, f.Id, opt.License)); break;
                case Level: Reply(c, Frame.UChar(Scope.Response, f.Id, opt.Level)); break;
                case TimeStamp: Reply(c, Frame.Str(Scope.Response, f.Id, opt.TimeStamp ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))); break;
                case DbMd5: Reply(c, Frame.Str(Scope.Response, f.Id, project.Md5)); break;
                case DbMaxSize: Reply(c, new Frame(Scope.Response, f.Id, Value.Small(T.UInt, 64u << 20))); break;
                case ClientsCount: Reply(c, new Frame(Scope.Response, f.Id, Value.Small(T.UInt, (uint)conns.Count(x => !x.IsMonitor)))); break;
                case Ready: Reply(c, Frame.Str(Scope.Response, f.Id, "{\"ready\":1,\"id\":" + f.UInt + "}")); break;
                case Download: SendProject(c, f.Text); break;
                case Message: if (f.Scope != Scope.Read) Broadcast(Frame.Str(Scope.Response, Message, f.Text)); break;
                case UserProject: Reply(c, Frame.Str(Scope.Response, f.Id, project.ProjectJson)); break;
                case UserUi:
                    if (f.Scope == Scope.Read) Reply(c, Frame.Str(Scope.Response, f.Id, userUi.TryGetValue(f.Text == "" ? c.User : f.Text, out string ui) ? ui : ""));
                    else { var o = System.Text.Json.Nodes.JsonNode.Parse(f.Text); userUi[(string)o["key"]] = Encoding.UTF8.GetString(Convert.FromBase64String((string)o["base64"])); }
                    break;
                default: Log("unhandled " + f); break;
            }
        }

        // Download: total size (ULong), the file in BinaryData chunks, then status UChar 0 (done) or 1 (in sync).
        void SendProject(Conn c, string clientMd5)
        {
            if (clientMd5.Equals(project.Md5, StringComparison.OrdinalIgnoreCase)) { Reply(c, Frame.UChar(Scope.Response, Download, 1)); return; }
            byte[] b = project.Bytes;
            Reply(c, new Frame(Scope.Response, Download, Value.Small(T.ULong, (uint)b.Length)));
            for (int i = 0; i < b.Length; i += 65536)
                Reply(c, new Frame(Scope.Response, Download, new Value(T.BinaryData, b.Skip(i).Take(65536).ToArray())));
            Reply(c, Frame.UChar(Scope.Response, Download, 0));
            Log("sent project to " + c.Uid + " (" + b.Length + " bytes)");
        }

        void ReadValue(Conn c, uint id)
        {
            if (values.TryGetValue(id, out Value v)) Reply(c, new Frame(Scope.Response, id, v));
            else if (opt.Verbose) Log("no value for " + id);
            if (!c.GreetingSent && opt.Broadcast != null)
            {
                c.GreetingSent = true;
                int k = opt.Broadcast.IndexOf(':');
                Reply(c, BroadcastFrame(opt.Broadcast.Substring(0, k), opt.Broadcast.Substring(k + 1)));
            }
        }

        // A written value: kept, and sent back as Response to every client.
        void Store(uint id, Value v)
        {
            if (project.TypeOf(id) == "timed-thermostat" && v.Type == T.UChar && values.TryGetValue(id, out Value chrono) && chrono.Type == T.BinaryData)
                chrono.Data[0] = v.Data[0];
            else values[id] = v;
            Broadcast(new Frame(Scope.Response, id, v));
            OnStored(id, v);
        }

        static Frame BroadcastFrame(string level, string text)
        {
            return Frame.Str(Scope.Response, Message, "<message level=\"" + level + "\"><![CDATA[" + text + "]]></message>");
        }

        void Reply(Conn c, Frame f)
        {
            Conn m = c.Monitor ?? conns.LastOrDefault(x => x.IsMonitor && x.User == c.User);
            if (opt.Verbose) Log("-> " + (m == null ? "nobody" : m.Uid.ToString()) + " " + f);
            m?.Send(f);
        }

        void Broadcast(Frame f, Conn except = null)
        {
            if (opt.Verbose) Log("-> all " + f);
            foreach (var m in conns.Where(x => x.IsMonitor && x != except?.Monitor).ToList()) m.Send(f);
        }

        // Control lines from stdin (see README).
        public void Control(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            try
            {
                switch (w[0])
                {
                    case "broadcast": lock (gate) Broadcast(BroadcastFrame(w[1], w.Length > 2 ? w[2] : "")); break;
                    case "reload": Load(); lock (gate) Broadcast(Frame.UChar(Scope.Response, Reload, 0)); break;
                    case "set":
                        lock (gate)
                        {
                            uint id = uint.Parse(w[1]);
                            byte type = values.TryGetValue(id, out Value old) ? old.Type : Project.ValueType(project.TypeOf(id));
                            Store(id, Value.Parse(type == T.UnKnown ? T.CharString : type, w.Length > 2 ? w[2] : ""));
                        }
                        break;
                    case "message": lock (gate) LdtPush("Message", BroadcastId, "message", line.Trim().Substring(8)); break;
                    case "stop": answering = false; Log("not answering"); break;
                    case "start": answering = true; Log("answering"); break;
                    case "kick": lock (gate) foreach (var c in conns.ToList()) c.Close(); break;
                    case "clients": lock (gate) foreach (var c in conns) Log((c.IsMonitor ? "monitor " : "command ") + c.Uid + " " + c.User); break;
                    case "quit": Environment.Exit(0); break;
                    default: Log("commands: broadcast <level> <text> | reload | set <id> <value> | message <text> | stop | start | kick | clients | quit"); break;
                }
            }
            catch (Exception e) { Log("bad command: " + e.Message); }
        }

        public static void Log(string s) { Console.Out.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + s); Console.Out.Flush(); }
    }
}
