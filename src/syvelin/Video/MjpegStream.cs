/*
 * Connects to an HTTP address, sends one GET request and splits the multipart answer into frames
 * on a background thread. Setting source parses host, port, path and credentials, and Start then
 * creates a socket and a thread that runs read_stream against those fields. Each frame goes first
 * to onDataCallback on the reader thread and then into a queue that other threads drain with
 * DequeueFrame or PeekFrame, with m_safeAccess guarding the queue. Stop clears m_running and
 * closes the socket, which makes the reader's blocking read fail and ends the thread without
 * reporting an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace syvelin.Video
{
    /// <summary>
    /// Reads a multipart (multipart/x-mixed-replace) MJPEG stream over HTTP on its own thread and
    /// queues the body of every part as one frame.
    /// </summary>
    public class MjpegStream : IMjpegStream
    {
        public delegate void PtrOnDataCallback(IMjpegStream sender, byte[] data, int startIndex, int length);
        public delegate void PtrOnErrorCallback(IMjpegStream sender, object info);

        /// <summary>
        /// Nothing here caps its length; frames stay until they are dequeued or cleared.
        /// </summary>
        private readonly Queue<byte[]> m_queueFrames = new Queue<byte[]>();
        private readonly object m_safeAccess = new object();
        private Thread m_thread = null;
        private Socket m_so = null;
        /// <summary>
        /// Volatile because the reader thread polls it while other threads clear it.
        /// </summary>
        private volatile bool m_running = false;

        private string m_strSource = "";
        private string m_strHost = "";
        private ushort m_usPort = 80;
        private string m_strUrl = "/";
        private string m_strUser = "";
        private string m_strPassword = "";

        public PtrOnErrorCallback onErrorCallback { get; set; }
        public PtrOnDataCallback onDataCallback { get; set; }

        public string host { get { return m_strHost; } }
        public ushort port { get { return m_usPort; } }
        public string url { get { return m_strUrl; } }
        public string user { get { return m_strUser; } }
        public string password { get { return m_strPassword; } }

        /// <summary>The stream address, http://[user[:password]@]host[:port]/path.</summary>
        public string source
        {
            get { return m_strSource; }
            set
            {
                m_strSource = value;
                Uri uri = new Uri(value);
                m_strHost = uri.Host;
                m_usPort = (ushort)uri.Port;
                m_strUrl = uri.PathAndQuery;
                string[] userInfo = Uri.UnescapeDataString(uri.UserInfo).Split(new char[] { ':' }, 2);
                m_strUser = userInfo[0];
                m_strPassword = userInfo.Length > 1 ? userInfo[1] : "";
            }
        }

        public string Dump() { return "[" + this + "][" + m_strHost + ":" + m_usPort + "][" + m_strUser + "][" + m_strUrl + "]"; }

        public byte[] DequeueFrame()
        {
            lock (m_safeAccess) return m_queueFrames.Count > 0 ? m_queueFrames.Dequeue() : null;
        }

        public byte[] PeekFrame()
        {
            lock (m_safeAccess) return m_queueFrames.Count > 0 ? m_queueFrames.Peek() : null;
        }

        public void DeleteAllFrames()
        {
            lock (m_safeAccess) m_queueFrames.Clear();
        }

        /// <summary>Stops any running read and connects again to the current source.</summary>
        public void Start(AddressFamily addressFamily = AddressFamily.InterNetwork)
        {
            Stop();
            m_running = true;
            m_so = new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);
            // The thread gets its own socket reference, so a later Start or Stop that replaces
            // m_so does not change which socket this reader uses.
            Socket so = m_so;
            m_thread = new Thread(() => read_stream(so)) { IsBackground = true, Name = "MjpegStream" };
            m_thread.Start();
        }

        public void Stop()
        {
            m_running = false;
            if (m_so != null)
            {
                m_so.Close();
                m_so = null;
            }
            // Skipping the join when Stop runs on the reader thread itself, for example from a
            // callback, keeps the thread from waiting on itself; otherwise Stop waits at most one
            // second.
            if (m_thread != null && m_thread != Thread.CurrentThread) m_thread.Join(1000);
            m_thread = null;
            DeleteAllFrames();
        }

        private void read_stream(Socket so)
        {
            try
            {
                so.Connect(m_strHost, m_usPort);
                using (NetworkStream net = new NetworkStream(so))
                using (BufferedStream stream = new BufferedStream(net))
                {
                    string request = "GET " + m_strUrl + " HTTP/1.0\r\nHost: " + m_strHost + ":" + m_usPort + "\r\nUser-Agent: Mozilla/5.0\r\n";
                    if (!string.IsNullOrEmpty(m_strUser))
                        request += "Authorization: Basic " + Convert.ToBase64String(Globals.encoding.GetBytes(m_strUser + ":" + m_strPassword)) + "\r\n";
                    byte[] req = Globals.encoding.GetBytes(request + "\r\n");
                    stream.Write(req, 0, req.Length);
                    stream.Flush();

                    string header = read_header(stream);
                    // The status code is the second space-separated word of the first line, so any
                    // code but 200, redirects included, stops the stream.
                    if (!header.StartsWith("HTTP/") || header.Split(' ')[1] != "200")
                        throw new syvelinException(EError.Failed, "MJPEG request refused: " + header.Split('\r')[0]);
                    int b = header.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
                    if (b < 0) throw new syvelinException(EError.Failed, "Not a multipart stream: " + m_strSource);
                    // For a header value boundary="frame" this cuts at CR or ';', strips the
                    // quotes and gives --frame, so parts are then separated by CRLF plus --frame.
                    string boundary = header.Substring(b + 9).Split('\r', ';')[0].Trim().Trim('"');
                    if (!boundary.StartsWith("--")) boundary = "--" + boundary;
                    byte[] delimiter = Globals.encoding.GetBytes("\r\n" + boundary);

                    // Skip the preamble up to the first boundary line.
                    read_until(stream, Globals.encoding.GetBytes(boundary));
                    // Each pass reads one part, its header and then its body, and leaves the
                    // stream just after the next boundary text; that line's own CRLF is read by
                    // read_header as a leading blank line and skipped.
                    while (m_running)
                    {
                        string partHeader = read_header(stream);
                        int length = content_length(partHeader);
                        byte[] frame;
                        // With a Content-Length the body is read exactly and the bytes up to the
                        // next delimiter are discarded; without one, the body is everything before
                        // the delimiter. A negative length takes the second path.
                        if (length >= 0)
                        {
                            frame = new byte[length];
                            int read = 0;
                            while (read < length)
                            {
                                int n = stream.Read(frame, read, length - read);
                                if (n <= 0) throw new EndOfStreamException();
                                read += n;
                            }
                            read_until(stream, delimiter);
                        }
                        else
                        {
                            frame = read_until(stream, delimiter);
                        }
                        // The callback runs on the reader thread before the frame is queued, and
                        // it gets the same array that is queued.
                        if (onDataCallback != null) onDataCallback(this, frame, 0, frame.Length);
                        lock (m_safeAccess) m_queueFrames.Enqueue(frame);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors after Stop come from the closed socket and stay silent. Either way the
                // thread ends here, and only a new Start connects again.
                if (m_running && onErrorCallback != null) onErrorCallback(this, Utility.SynthesizeException(e));
            }
        }

        /// <summary>Reads header lines up to the blank line that ends them (leading blank lines are skipped).</summary>
        private static string read_header(Stream stream)
        {
            string header = "";
            while (true)
            {
                // Each line comes back without its CRLF, so an empty result is a blank line.
                string line = Globals.encoding.GetString(read_until(stream, new byte[] { 13, 10 }));
                if (line.Length == 0)
                {
                    if (header.Length > 0) return header;
                    continue;
                }
                header += line + "\r\n";
            }
        }

        private static int content_length(string header)
        {
            foreach (string line in header.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                int length;
                if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase) && int.TryParse(line.Substring(colon + 1).Trim(), out length))
                    return length;
            }
            return -1;
        }

        /// <summary>Returns the bytes before the next occurrence of pattern and consumes the pattern too.</summary>
        private static byte[] read_until(Stream stream, byte[] pattern)
        {
            MemoryStream data = new MemoryStream();
            // The check runs before each read, so an empty pattern returns at once. Reading one
            // byte at a time consumes nothing past the pattern: the bytes abc, CR, LF with pattern
            // CR LF return abc.
            while (!ends_with(data, pattern))
            {
                int c = stream.ReadByte();
                if (c < 0) throw new EndOfStreamException();
                data.WriteByte((byte)c);
            }
            byte[] all = data.ToArray();
            Array.Resize(ref all, all.Length - pattern.Length);
            return all;
        }

        private static bool ends_with(MemoryStream data, byte[] pattern)
        {
            // Compares only the last pattern.Length bytes within Length, since GetBuffer can
            // return a longer array.
            int start = (int)data.Length - pattern.Length;
            if (start < 0) return false;
            byte[] buffer = data.GetBuffer();
            for (int i = 0; i < pattern.Length; i++)
                if (buffer[start + i] != pattern[i]) return false;
            return true;
        }
    }
}
