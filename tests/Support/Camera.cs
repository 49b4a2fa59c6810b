// Test support: a stand-in IP camera on 127.0.0.1 — /mjpeg serves a multipart MJPEG stream of
// width x height frames, any other path one JPEG snapshot of snapshotWidth x snapshotHeight.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

sealed class CameraStandIn : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free loopback port; Port reads the bound port back from
    /// LocalEndpoint after Start.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly byte[] frame, snapshot;
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
    public string Url(string path) => "http://127.0.0.1:" + Port + path;

    public CameraStandIn(int width, int height, int snapshotWidth, int snapshotHeight)
    {
        // Both images are encoded once here, and the same bytes are sent on every request.
        frame = Jpeg(width, height);
        snapshot = Jpeg(snapshotWidth, snapshotHeight);
        listener.Start();
        new Thread(() =>
        {
            // Each client gets its own background thread, so an endless MJPEG stream does not hold
            // up other requests; Stop in Dispose makes AcceptTcpClient throw, which ends this
            // loop.
            try { while (true) { var c = listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } }
            catch (SocketException) { }
        }) { IsBackground = true }.Start();
    }

    static byte[] Jpeg(int w, int h)
    {
        var rgb = new byte[w * h * 3];
        // Only the first byte of each RGB triple is set, so every pixel is the same colour; the
        // tests compare only the decoded width.
        for (int i = 0; i < rgb.Length; i += 3) rgb[i] = 200;
        using var ms = new MemoryStream();
        new StbImageWriteSharp.ImageWriter().WriteJpg(rgb, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, 90);
        return ms.ToArray();
    }

    void Serve(TcpClient c)
    {
        try
        {
            using (c)
            using (var s = c.GetStream())
            {
                // Only the request line is read and any headers are ignored; a connection that
                // closes without sending a line gives "" and gets the snapshot.
                var request = new StreamReader(s, Encoding.ASCII).ReadLine() ?? "";
                void Send(string text, byte[] body = null) { var b = Encoding.ASCII.GetBytes(text); s.Write(b, 0, b.Length); if (body != null) s.Write(body, 0, body.Length); }
                // The path is the second space-separated token: "GET /mjpeg HTTP/1.1" gives
                // "/mjpeg", while any other path, including "/mjpeg?x", gets the single snapshot.
                if (request.Split(' ').Length > 1 && request.Split(' ')[1] == "/mjpeg")
                {
                    Send("HTTP/1.0 200 OK\r\nContent-Type: multipart/x-mixed-replace; boundary=frame\r\n\r\n");
                    // A frame goes out every 100 ms until the client disconnects; the failing
                    // write then throws IOException, which ends this thread.
                    while (true)
                    {
                        Send("--frame\r\nContent-Type: image/jpeg\r\nContent-Length: " + frame.Length + "\r\n\r\n", frame);
                        Send("\r\n");
                        Thread.Sleep(100);
                    }
                }
                Send("HTTP/1.0 200 OK\r\nContent-Type: image/jpeg\r\nContent-Length: " + snapshot.Length + "\r\n\r\n", snapshot);
                Thread.Sleep(50);
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
    }

    public void Dispose() { listener.Stop(); }
}
