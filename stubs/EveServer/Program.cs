// Stand-in for the home-automation server, which commands other machines and is not rebuilt here.
// It speaks the client's frame protocol on 127.0.0.1 only (see README.md): login on two sockets, the
// system queries, the download of a project file built from a scene JSON, a table of values answered and
// echoed, the logic and logic-data-tunnel messages, and the UDP discovery answer. Control lines on stdin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EveServer
{
    sealed class Options
    {
        public ushort Port = 18000;
        public int DiscoveryPort = 17001;
        public string Scene, Db, ScenePassword;
        public Dictionary<string, string> Users = new Dictionary<string, string>();
        public string Serial = "STANDIN0001", Name = "Eve stand-in", Version = "3.2.0.1", License = "LIC-STANDIN-0001";
        public string Type = "eve-server", TimeStamp, Broadcast;
        public byte Level = 1;
        public int MaxClients;
        public bool Verbose;

        public static Options Parse(string[] args)
        {
            var o = new Options();
            string scenePassword = "password", lastUser = null;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i], v = i + 1 < args.Length ? args[i + 1] : "";
                switch (a)
                {
                    case "--port": o.Port = ushort.Parse(v); i++; break;
                    case "--discovery-port": o.DiscoveryPort = int.Parse(v); i++; break;
                    case "--scene": o.Scene = v; i++; break;
                    case "--db": o.Db = v; i++; break;
                    case "--user": o.Users[lastUser = v] = scenePassword; i++; continue;
                    case "--password": if (lastUser != null) o.Users[lastUser] = v; else scenePassword = v; i++; break;
                    case "--serial": o.Serial = v; i++; break;
                    case "--name": o.Name = v; i++; break;
                    case "--version": o.Version = v; i++; break;
                    case "--license": o.License = v; i++; break;
                    case "--level": o.Level = byte.Parse(v); i++; break;
                    case "--timestamp": o.TimeStamp = v; i++; break;
                    case "--type": o.Type = v; i++; break;
                    case "--max-clients": o.MaxClients = int.Parse(v); i++; break;
                    case "--broadcast": o.Broadcast = v.Contains(":") ? v : "1:" + v; i++; break;
                    case "--verbose": o.Verbose = true; break;
                    default: throw new ArgumentException("unknown option " + a);
                }
                lastUser = null;
            }
            if (o.Scene == null) throw new ArgumentException("--scene <json file> is required");
            o.Db = o.Db ?? Path.Combine(Path.GetTempPath(), "eveserver-" + o.Port + ".eden");
            o.ScenePassword = scenePassword;
            return o;
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            Options o;
            try { o = Options.Parse(args); }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message + "\nusage: EveServer --scene <json> [--port 18000] [--user U --password P]... [--password P (scene users)]\n" +
                    "  [--serial S] [--name N] [--version 3.2.0.1] [--license L] [--level N] [--timestamp T] [--max-clients N]\n" +
                    "  [--broadcast level:text] [--discovery-port 17001|0] [--db file] [--verbose]");
                return 2;
            }
            var server = new Server(o);
            server.Load();
            server.AddSceneUsers();
            server.Listen();
            if (o.DiscoveryPort > 0) Discovery(o);
            string line;
            while ((line = Console.In.ReadLine()) != null) server.Control(line);
            Thread.Sleep(Timeout.Infinite);                    // no stdin: run until killed
            return 0;
        }

        // EveSearch (src/syvelin/Eden/EveDevice.cs): "eve-wa-doko-desu-ka" is answered with
        // "eve-kore-wa-desu|type|license|name" to the sender.
        static void Discovery(Options o)
        {
            UdpClient udp;
            try { udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, o.DiscoveryPort)); }
            catch (SocketException e) { Server.Log("no discovery: " + e.Message); return; }
            Server.Log("discovery on udp 127.0.0.1:" + o.DiscoveryPort);
            new Thread(() =>
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = udp.Receive(ref from);
                    if (Encoding.UTF8.GetString(data) != "eve-wa-doko-desu-ka") continue;
                    byte[] answer = Encoding.UTF8.GetBytes("eve-kore-wa-desu|" + o.Type + "|" + o.License + "|" + o.Name);
                    udp.Send(answer, answer.Length, from);
                }
            }) { IsBackground = true }.Start();
        }
    }
}
