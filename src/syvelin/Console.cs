/*
 * Writes each log line to standard output first, then forwards it over UDP when ForwardTo has
 * created a client. ForwardTo closes any earlier client before replacing the host, port and client
 * under s_lock. Sending takes the same lock, so a line never goes out with a half-changed target.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace syvelin
{
    /// <summary>
    /// The project's log: every line goes to standard output and, once ForwardTo has named a
    /// debug console, also as one UDP datagram to udpHost:udpPort.
    /// </summary>
    public static class Console
    {
        static readonly object s_lock = new object();
        static UdpClient s_udp = null;
        static string s_udpHost = "";
        static int s_udpPort = 0;

        public static string udpHost { get { return s_udpHost; } }
        public static int udpPort { get { return s_udpPort; } }

        public static void ForwardTo(string host, int port)
        {
            lock (s_lock)
            {
                if (s_udp != null) s_udp.Close();
                s_udpHost = host;
                s_udpPort = port;
                s_udp = new UdpClient();
            }
        }

        public static void WriteLine(object value)
        {
            // A null value is logged as an empty line, which is forwarded as just "\n".
            string line = value == null ? "" : value.ToString();
            System.Console.WriteLine(line);
            lock (s_lock)
            {
                if (s_udp == null) return;
                try
                {
                    byte[] data = Encoding.UTF8.GetBytes(line + "\n");
                    s_udp.Send(data, data.Length, s_udpHost, s_udpPort);
                }
                catch (Exception e)
                {
                    // A failed send is reported on standard output and is never thrown to the
                    // caller.
                    System.Console.WriteLine("Console forward failed: " + e.Message);
                }
            }
        }
    }
}
