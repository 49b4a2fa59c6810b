// Test support: the stand-in server as a child process, a fresh user-data folder, and the engine
// stand-in's frame loop stepped until a condition holds (bounded).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

// The engine stand-in, Globals and Setting are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class StandIns
{
    static string Meta(string key) => typeof(StandIns).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == key).Value;

    /// <summary>A fresh engine and a fresh temp folder as the user-data folder of the app and the engine.</summary>
    public static string FreshUserData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "eve-tests-" + Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        FreshProcess();
        UnityEngine.Engine.UserDataFolder = dir;
        syvelin.Globals.DirectoryUserData = dir;
        syvelin.Eden.EveSearch.address = "127.0.0.1"; // the account editor's auto-search asks this machine, not the broadcast address
        return dir;
    }

    static Dictionary<FieldInfo, object> s_firstStatics;

    /// <summary>
    /// A fresh engine, and the program's static fields back to the values they had before its first start in
    /// this process (each start in a test is a new run of the program, as it would be in its own process).
    /// </summary>
    public static void FreshProcess()
    {
        UnityEngine.Engine.Reset();
        if (s_firstStatics != null) { foreach (var kv in s_firstStatics) kv.Key.SetValue(null, kv.Value); return; }
        s_firstStatics = new Dictionary<FieldInfo, object>();
        foreach (Type t in typeof(eveSelector).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) try { s_firstStatics[f] = f.GetValue(null); } catch (TypeInitializationException) { }
    }

    /// <summary>Steps frames (in real time, the network runs on its own threads) until done() or the time-out.</summary>
    public static bool StepUntil(Func<bool> done, double seconds = 20)
    {
        var sw = Stopwatch.StartNew();
        while (!done())
        {
            if (sw.Elapsed.TotalSeconds > seconds) return false;
            UnityEngine.Engine.Step();
            Thread.Sleep(2);
        }
        return true;
    }

    /// <summary>The stand-in server (stubs/EveServer) on a free loopback port, with the sample scene.</summary>
    public sealed class Server : IDisposable
    {
        readonly Process process;
        readonly StringBuilder log = new StringBuilder();
        public readonly ushort Port;
        readonly string db;
        public string Log { get { lock (log) return log.ToString(); } }

        public Server(params string[] extraArgs)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = (ushort)((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            db = Path.Combine(Path.GetTempPath(), "eve-tests-server-" + Port + ".eden");
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            foreach (string a in new[] { Meta("EveServerDll"), "--scene", Meta("SampleScene"), "--port", Port.ToString(), "--discovery-port", "0",
                "--db", db }.Concat(extraArgs))
                psi.ArgumentList.Add(a);
            var listening = new ManualResetEventSlim();
            process = new Process { StartInfo = psi };
            process.OutputDataReceived += (s, e) => { if (e.Data == null) return; lock (log) log.AppendLine(e.Data); if (e.Data.Contains("listening on")) listening.Set(); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            if (!listening.Wait(TimeSpan.FromSeconds(20))) { Dispose(); throw new Exception("stand-in server did not start:\n" + Log); }
        }

        /// <summary>A control line on the server's stdin (see stubs/EveServer/README.md).</summary>
        public void Control(string line) { process.StandardInput.WriteLine(line); process.StandardInput.Flush(); }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit(5000);
            process.Dispose();
            File.Delete(db);
        }
    }
}
