/*
 * Downloads images over HTTP by opening a new TCP connection for each image, sending an HTTP/1.0
 * GET built from the source string, and queuing each response body as a byte array. Setting source
 * parses it and builds the request. Start then allocates the receive buffer and begins the
 * asynchronous chain of connect, send and receive, whose callbacks run on socket threads and share
 * this instance's buffer and counters. A response ends when Content-Length body bytes have arrived
 * or when the server closes the connection; the body is then enqueued and restart reconnects for
 * the next image. Callers poll the queue with DequeueFrame or PeekFrame under one mutex, and Stop
 * closes the socket, clears the queue and drops the buffer.
 */
using System;
using System.Net;
using System.Net.Sockets;

using System.Collections.Generic;
using System.Threading;

namespace syvelin.Video
{
  public class ImageStream : IImageStream
  {
    /// <summary>
    /// Receive buffer of 1 MiB, allocated by Start. Each response is written from index 0, header
    /// first, so its size limits header plus body together. Stop sets it to null.
    /// </summary>
    private            Byte[]                               m_buffer;
    /// <summary>
    /// Offset of the response in m_buffer; the code here only ever sets it to 0.
    /// </summary>
    private            Int32                                m_bufferBegin;
    /// <summary>
    /// Number of bytes written into m_buffer for the current response, which is also the offset for
    /// the next receive.
    /// </summary>
    private            Int32                                m_bufferEnd;
    private            Int32                                m_receivedBytes;
    private            Int32                                m_remainingBytes;
    /// <summary>
    /// Body length parsed from the header. A value of 0 means missing, unparsable or not yet known,
    /// and the body is then read until the server closes.
    /// </summary>
    private            Int32                                m_contentLength;
    /// <summary>
    /// Index where the body starts, just past the blank line, once the header is found; -1 after a
    /// failed search.
    /// </summary>
    private            Int32                                m_endHttpResponse;
    private            Socket                               m_so;

    /// <summary>
    /// Complete request text from build_http_get, sent again on every connection.
    /// </summary>
    private            String                               m_http_request  = "";
    /// <summary>
    /// Header text. It stays empty until the blank line is found, and while it is empty the receive
    /// handler keeps searching for it.
    /// </summary>
    private            String                               m_http_response = "";
    /// <summary>
    /// Upper limit for each receive while the body length is unknown; also the size of the first
    /// receive.
    /// </summary>
    private     readonly int                                m_bufferChunkSize = 1024;
    /// <summary>
    /// Completed bodies, oldest first. Socket callbacks write it and callers read it, so every
    /// access is wrapped in WaitOne and ReleaseMutex on m_safeAccess.
    /// </summary>
    private     readonly Queue<byte[]>                      m_queueFrames   = new Queue<byte[]>();
    private     readonly Mutex                              m_safeAccess    = new Mutex();
    /// <summary>
    /// The data callback receives the shared receive buffer from offset 0, header bytes included.
    /// The next response overwrites the same array, so a handler must copy what it needs during the
    /// call.
    /// </summary>
    public  delegate void                                   PtrOnDataCallback(IImageStream sender, Byte[] data, Int32 startIndex, Int32 length);
    /// <summary>
    /// info is either an exception or a text message.
    /// </summary>
    public  delegate void                                   PtrOnErrorCallback(IImageStream sender, Object info);
    /// <summary>
    /// Stored so restart reconnects with the same family that was passed to Start.
    /// </summary>
    private            AddressFamily                        m_addressFamily = AddressFamily.InterNetwork;

    private            String                               m_strHost        = "";
    private            UInt16                               m_usPort         = 80;
    private            String                               m_strSource      = "";
    private            String                               m_strUrl         = "";
    private            String                               m_strUser        = "";
    private            String                               m_strPassword    = "";

    private            PtrOnErrorCallback                   m_onErrorCallback;
    public             PtrOnErrorCallback                   onErrorCallback { get { return m_onErrorCallback; } 
                                                                               set { m_onErrorCallback = value; }  }

    private            PtrOnDataCallback                    m_onDataCallback;
    public             PtrOnDataCallback                    onDataCallback  { get { return m_onDataCallback; } 
                                                                               set { m_onDataCallback = value; }  }

    /// <summary>
    /// Joins ToString of the instance with the parsed host, port, user, password and path, the
    /// password in plain text.
    /// </summary>
    public             String  Dump()                       { return "[" + this + "][" + m_strHost + ":" + m_usPort + "][" + m_strUser + "][" + m_strPassword + "][" + m_strUrl + "]"; }

    public             String                               host        { get { return m_strHost; } }
    public             UInt16                               port        { get { return m_usPort; } }
    /// <summary>
    /// Setting the source reparses it and rebuilds the request at once. Start connects to the
    /// parsed host and port, so this must be set first.
    /// </summary>
    public             String                               source      { get { return m_strSource; }
                                                                        set { m_strSource = value; build_http_get(); } }
    public             String                               url         { get { return m_strUrl; } }
    public             String                               user        { get { return m_strUser; } }
    public             String                               password    { get { return m_strPassword; } }

    /// <summary>
    /// Removes and returns the oldest body, or null when the queue is empty; exceptions are printed
    /// and also give null. The mutex is released only when WaitOne reported ownership.
    /// </summary>
    public             Byte[]  DequeueFrame()
                               {
                                 Byte[]       result = null;
                                 try
                                 {
                                   if (m_queueFrames != null)
                                   {
                                     Boolean hasMutex = m_safeAccess.WaitOne();
                                     if (m_queueFrames.Count > 0)
                                     {
                                       result = m_queueFrames.Dequeue();
                                     }
                                     if (hasMutex) m_safeAccess.ReleaseMutex();
                                   }
                                 }
                                 catch (Exception excp)
                                 {
                                   Console.WriteLine(excp);
                                 }
                                 return          result;
                               }

    /// <summary>
    /// Empties the queue under the mutex; a disposed mutex is ignored silently.
    /// </summary>
    public             void    DeleteAllFrames()
                               {
                                 try
                                 {
                                   if (m_queueFrames != null)
                                   {
                                     Boolean hasMutex = m_safeAccess.WaitOne();
                                              m_queueFrames.Clear();
                                     if (hasMutex) m_safeAccess.ReleaseMutex();
                                   }
                                 }
                                 catch (ObjectDisposedException)
                                 {
                                 }
                                 catch (Exception excp)
                                 {
                                   Console.WriteLine(excp);
                                 }
                               }

    /// <summary>
    /// Returns the oldest body without removing it. The same array stays queued, so a later
    /// DequeueFrame returns that same object.
    /// </summary>
    public             Byte[]  PeekFrame()
                               {
                                 Byte[]       result = null;
                                 try
                                 {
                                   if (m_queueFrames != null)
                                   {
                                     Boolean hasMutex = m_safeAccess.WaitOne();
                                     if (m_queueFrames.Count > 0)
                                     {
                                       result = m_queueFrames.Peek();
                                     }
                                     if (hasMutex) m_safeAccess.ReleaseMutex();
                                   }
                                 }
                                 catch (Exception excp)
                                 {
                                   Console.WriteLine(excp);
                                 }
                                 return          result;
                               }
    
    /// <summary>
    /// Resets everything through Stop, allocates a new buffer and starts an asynchronous connect;
    /// the rest of the fetch continues in on_connection_callback.
    /// </summary>
    public             void    Start(AddressFamily  addressFamily = AddressFamily.InterNetwork)
                               {
                                 try
                                 {
                                   try
                                   {
                                     // Closes any running connection and clears the queue first. A
                                     // failure here is only printed and the start goes on.
                                     Stop();
                                   }
                                   catch (Exception excp)
                                   {
                                     Console.WriteLine(excp);
                                   }

                                   // Allocated again because Stop leaves m_buffer null.
                                   m_buffer      = new Byte[1024 * 1024];
                                   m_addressFamily = addressFamily;
                                   m_so          = new Socket(m_addressFamily, SocketType.Stream, ProtocolType.Tcp);
                                   // Lingering with a zero timeout makes Close reset the
                                   // connection at once instead of waiting for unsent data, which
                                   // matters because a connection is closed after every image.
                                   m_so.LingerState = new LingerOption(true, 0);
                                   m_so.BeginConnect(m_strHost, m_usPort, on_connection_callback, this);
                                 }
                                 catch (ObjectDisposedException)
                                 {
                                 }
                                 catch (Exception excp)
                                 {
                                   // Only errors thrown synchronously by Start reach here; they
                                   // pass through Utility.SynthesizeException before going to the
                                   // error callback.
                                   if (m_onErrorCallback != null) m_onErrorCallback(this, Utility.SynthesizeException(excp));
                                 }
                               }
    
    public             void    Stop()
                               {
                                 try
                                 {
                                   #region Close socket ...
                                   try
                                   {
                                     if (m_so != null)
                                     {
                                       try
                                       {
                                           // Shutdown throws on a socket that never connected.
                                           // That is ignored so Close still runs.
                                           m_so.Shutdown(SocketShutdown.Both);
                                       }
                                       catch
                                       {
                                       }
                                       m_so.Close();
                                     }
                                   }
                                   catch (SocketException)
                                   {
                                   }
                                   catch (ObjectDisposedException)
                                   {
                                   }
                                   catch (Exception excp)
                                   {
                                     Console.WriteLine(excp);
                                   }
                                   #endregion
                                   // Clearing the header text and counters makes the next response
                                   // be parsed from scratch.
                                   m_http_response    = "";
                                   m_bufferBegin      = 0;
                                   m_bufferEnd        = 0;
                                   m_receivedBytes    = 0;
                                   m_remainingBytes   = 0;
                                   m_contentLength    = 0;
                                   m_endHttpResponse  = 0;

                                   Boolean hasMutex   = m_safeAccess.WaitOne();
                                            m_queueFrames.Clear();
                                   if (hasMutex)      m_safeAccess.ReleaseMutex();
                                 }
                                 catch (SocketException)
                                 {
                                 }
                                 catch (ObjectDisposedException)
                                 {
                                 }
                                 catch (Exception excp)
                                 {
                                   Console.WriteLine(excp);
                                 }
                                 finally
                                 {
                                   // Runs even when an earlier step throws. Start allocates a new
                                   // buffer.
                                   m_buffer = null;
                                   GC.Collect();
                                 }
                               }

    /// <summary>
    /// Closes and resets like Stop but keeps the queue and the buffer, then reconnects with the
    /// stored address family. The receive handler calls it after each response, so images keep
    /// arriving until Stop. A synchronous failure here is swallowed or printed and never reaches
    /// the error callback.
    /// </summary>
    private            void    restart()
                               {
                                 try
                                 {
                                   #region Close socket ...
                                   try
                                   {
                                     if (m_so != null)
                                     {
                                       try
                                       {
                                        m_so.Shutdown(SocketShutdown.Both);
                                       }
                                       catch
                                       {
                                       }
                                       m_so.Close();
                                     }
                                   }
                                   catch (SocketException)
                                   {
                                   }
                                   catch (ObjectDisposedException)
                                   {
                                   }
                                   catch (Exception excp)
                                   {
                                     Console.WriteLine(excp);
                                   }
                                   #endregion
                                   m_http_response   = "";
                                   m_bufferBegin     = 0;
                                   m_bufferEnd       = 0;
                                   m_receivedBytes   = 0;
                                   m_remainingBytes  = 0;
                                   m_contentLength   = 0;
                                   m_endHttpResponse = 0;
                                   m_so = new Socket(m_addressFamily, SocketType.Stream, ProtocolType.Tcp);
                                   m_so.LingerState  = new LingerOption(true, 0);
                                   m_so.BeginConnect(m_strHost, m_usPort, on_connection_callback, this);
                                 }
                                 catch (SocketException)
                                 {
                                 }
                                 catch (ObjectDisposedException)
                                 {
                                 }
                                 catch (Exception excp)
                                 {
                                   Console.WriteLine(excp);
                                 }
                                 finally
                                 {
                                   GC.Collect();
                                 }
                               }

    /// <summary>
    /// The instance arrives as AsyncState. Once connected, it sends the request encoded with
    /// Globals.encoding. Socket and disposed errors, as when Stop closes the socket mid-operation,
    /// are ignored; other errors are printed and passed to the error callback.
    /// </summary>
    private static void on_connection_callback(IAsyncResult ar)
    {
      ImageStream image_stream = (ImageStream)ar.AsyncState;

      try
      {
        image_stream.m_so.EndConnect(ar);

        Byte[] req = Globals.encoding.GetBytes(image_stream.m_http_request);

        image_stream.add_async_result(image_stream.m_so.BeginSend(req, 0, req.Length, SocketFlags.None, on_sent_http_request_callback, image_stream));
      }
      catch (SocketException)
      {
      }
      catch (ObjectDisposedException)
      {
      }
      catch (Exception excp)
      {
        Console.WriteLine(excp);

        if (image_stream.m_onErrorCallback != null)
        image_stream.m_onErrorCallback(image_stream, excp);
      }
    }

    /// <summary>
    /// After the request is sent, resets the buffer offsets and posts the first receive of up to
    /// 1024 bytes at index 0.
    /// </summary>
    private static void on_sent_http_request_callback(IAsyncResult ar)
    {
      ImageStream image_stream = (ImageStream)ar.AsyncState;

      try
      {
        // A send that reports zero bytes is treated as a closed socket; the receive handler's
        // catch of syvelinException is not involved, so this goes to the error callback.
        if (image_stream.m_so.EndSend(ar) == 0)
        {
          throw new syvelinException(EError.Failed, "Socket was closed");
        }

        image_stream.m_bufferBegin = 0;
        image_stream.m_bufferEnd = 0;

        image_stream.add_async_result(image_stream.m_so.BeginReceive(image_stream.m_buffer, image_stream.m_bufferBegin, image_stream.m_bufferChunkSize, SocketFlags.None, on_receive_http_response, image_stream));
      }
      catch (SocketException)
      {
      }
      catch (ObjectDisposedException)
      {
      }
      catch (Exception excp)
      {
        Console.WriteLine(excp);

        if (image_stream.m_onErrorCallback != null)
        image_stream.m_onErrorCallback(image_stream, excp);
      }
    }

    /// <summary>
    /// Accumulates one response in m_buffer and posts another receive each time until the response
    /// is complete, then enqueues the body and calls restart. Socket, disposed and syvelinException
    /// errors end the chain silently; other errors are printed and passed to the error callback.
    /// </summary>
    private static void on_receive_http_response(IAsyncResult ar)
    {
      ImageStream image_stream = (ImageStream)ar.AsyncState;

      try
      {
        int bytesReceived = image_stream.m_so.EndReceive(ar);

        if (bytesReceived > 0)
        {
          image_stream.m_bufferEnd += bytesReceived;

          if (String.IsNullOrEmpty(image_stream.m_http_response))
          {
            Byte[] m_endOfLine = new Byte[] { 13, 10, 13, 10 };

            // Searches from 0 over all bytes received so far, because the CR LF CR LF may be split
            // across two receives.
            image_stream.m_endHttpResponse = Utility.Find(image_stream.m_buffer, m_endOfLine, 0, image_stream.m_bufferEnd);

            if (image_stream.m_endHttpResponse > -1)
            {
              image_stream.m_http_response = Globals.encoding.GetString(image_stream.m_buffer, 0, image_stream.m_endHttpResponse);
              // Skips the four terminator bytes so m_endHttpResponse indexes the first body byte.
              image_stream.m_endHttpResponse += 4;

              image_stream.get_content_length();
            }
          }

          if (image_stream.m_contentLength > 0)
          {
            // Summed as Int64 so a very large Content-Length cannot overflow before the
            // comparison. Example: a 200-byte header with Content-Length 50000 gives frameEnd
            // 50200.
            Int64 frameEnd = (Int64)image_stream.m_endHttpResponse + image_stream.m_contentLength;

            // When the response cannot fit, the error is reported and no receive is posted, so
            // fetching stops until Start is called again.
            if (frameEnd > image_stream.m_buffer.Length)
            {
              if (image_stream.m_onErrorCallback != null)
              image_stream.m_onErrorCallback(image_stream, "Content-Length " + image_stream.m_contentLength + " exceeds receive buffer of " + image_stream.m_buffer.Length + " bytes");
              return;
            }

            // Continuing the example, with m_bufferEnd at 1024 this asks for exactly 49176 more
            // bytes. A receive may return fewer, and this handler then runs again.
            int bytesRemaining = (int)(frameEnd - image_stream.m_bufferEnd);

            if (bytesRemaining > 0)
            {
              image_stream.add_async_result(image_stream.m_so.BeginReceive(image_stream.m_buffer, image_stream.m_bufferEnd, bytesRemaining, SocketFlags.None, on_receive_http_response, image_stream));
            }
            else
            {
              // Complete. The data callback gets header and body together; the queue gets a copy
              // of everything after the header up to m_bufferEnd, which includes any bytes
              // received past frameEnd.
              image_stream.m_receivedBytes = image_stream.m_bufferEnd;

              if (image_stream.m_onDataCallback != null)
              image_stream.m_onDataCallback(image_stream, image_stream.m_buffer, image_stream.m_bufferBegin, image_stream.m_receivedBytes);

              Int32          numBytes  = image_stream.m_receivedBytes - image_stream.m_endHttpResponse;
              Byte[]         arrData   = new Byte[numBytes];

              Array.Copy(image_stream.m_buffer, image_stream.m_endHttpResponse, arrData, 0, numBytes);
              Boolean hasMutex = image_stream.m_safeAccess.WaitOne();
              image_stream.m_queueFrames.Enqueue(arrData);
              if (hasMutex) image_stream.m_safeAccess.ReleaseMutex();

              // Each image uses its own connection, so the next one is requested by reconnecting.
              image_stream.restart();
            }
          }
          else
          {
            // Without a known length, reads up to 1024 bytes at a time, limited by the space left
            // in the buffer.
            int bytesFree = Math.Min(image_stream.m_bufferChunkSize, image_stream.m_buffer.Length - image_stream.m_bufferEnd);

            // The buffer is full and no end of response is known yet, so the error is reported and
            // the chain stops.
            if (bytesFree <= 0)
            {
              if (image_stream.m_onErrorCallback != null)
              image_stream.m_onErrorCallback(image_stream, "HTTP response exceeds receive buffer of " + image_stream.m_buffer.Length + " bytes");
              return;
            }

            image_stream.add_async_result(image_stream.m_so.BeginReceive(image_stream.m_buffer, image_stream.m_bufferEnd, bytesFree, SocketFlags.None, on_receive_http_response, image_stream));
          }
        }
        else
        {
          // Zero bytes means the server closed the connection, which ends a response without
          // Content-Length. The header is searched again and the body is everything after it. If
          // no blank line was ever received, nothing is enqueued.
          Byte[] m_endOfLine = new Byte[] { 13, 10, 13, 10 };
          image_stream.m_endHttpResponse = Utility.Find(image_stream.m_buffer, m_endOfLine, 0, image_stream.m_bufferEnd);
          if (image_stream.m_endHttpResponse > -1)
          {
            image_stream.m_http_response = Globals.encoding.GetString(image_stream.m_buffer, 0, image_stream.m_endHttpResponse);
            image_stream.m_endHttpResponse += 4;
            image_stream.get_content_length();

            image_stream.m_receivedBytes = image_stream.m_bufferEnd;

            if (image_stream.m_onDataCallback != null)
            image_stream.m_onDataCallback(image_stream, image_stream.m_buffer, image_stream.m_bufferBegin, image_stream.m_receivedBytes);

            Int32         numBytes   = image_stream.m_receivedBytes - image_stream.m_endHttpResponse;
            Byte[]        arrData    = new Byte[numBytes];
            Array.Copy(image_stream.m_buffer, image_stream.m_endHttpResponse, arrData, 0, image_stream.m_receivedBytes - image_stream.m_endHttpResponse);
            Boolean hasMutex = image_stream.m_safeAccess.WaitOne();
            image_stream.m_queueFrames.Enqueue(arrData);
            if (hasMutex) image_stream.m_safeAccess.ReleaseMutex();
          }

          // Reconnects whether or not a frame was produced.
          image_stream.restart();
        }
      }
      catch (SocketException)
      {
      }
      catch (ObjectDisposedException)
      {
      }
      catch (syvelinException)
      {
      }
      catch (Exception excp)
      {
        Console.WriteLine(excp);
        if (image_stream.m_onErrorCallback != null)
        image_stream.m_onErrorCallback(image_stream, excp);
      }
    }

    private void add_async_result(IAsyncResult ar)
    {
    }

    private void build_http_get()
    {
      try
      {
        m_http_request  = "";

        m_strHost        = "";
        m_usPort         = 80;
        m_strUrl         = "";
        m_strUser        = "";
        m_strPassword    = "";
        String prefix        = "http://";
        // The prefix is matched case-insensitively anywhere in the string, and any text before it
        // is ignored.
        int  prefixPos       = m_strSource.IndexOf(prefix, StringComparison.OrdinalIgnoreCase);
        if (prefixPos == -1)
        {
          // The fields are already reset, so the request stays empty.
          if (m_onErrorCallback != null)
            m_onErrorCallback(this, prefix + " not found in source string " + m_strSource);
          return;
        }

        String source        = m_strSource.Substring(prefixPos + prefix.Length);
        int    urlPos = source.IndexOf('/');

        if (urlPos == -1)
        {
          // With no slash after the host, the root path is requested.
          m_strUrl  = "/";
          m_strHost = source;
        }
        else
        {
          m_strUrl  = source.Substring(urlPos);
          m_strHost = source.Substring(0, urlPos);
        }

        // Credentials come before '@'. The user runs up to the first colon before '@', and the
        // password runs from that colon to '@'; without a colon only a user is set.
        int p = m_strHost.IndexOf('@');

        if (p != -1)
        {
          urlPos = m_strHost.IndexOf(':', 0, p);
          if (urlPos == -1)
          {
            m_strUser = m_strHost.Substring(0, p);
          }
          else
          {
            m_strUser = m_strHost.Substring(0, urlPos);
            m_strPassword = m_strHost.Substring(urlPos + 1, p - urlPos - 1);
          }
          m_strHost = m_strHost.Substring(p + 1);
        }

        urlPos = m_strHost.IndexOf(':');

        if (urlPos != -1)
        {
          // A port that is not numeric or is above 65535, such as "99999", falls back to 80.
          if (!UInt16.TryParse(m_strHost.Substring(urlPos + 1), out m_usPort))
          {
            m_usPort = 80;
          }
          m_strHost = m_strHost.Substring(0, urlPos);
        }
        else
        {
          m_usPort = 80;
        }

        // For the example this gives "GET /img HTTP/1.0" and "Host: host:8080". The final empty
        // line ends the header.
        m_http_request = "GET " + m_strUrl + " HTTP/1.0\r\n";

        m_http_request += "Host: " + m_strHost + ":" + m_usPort + "\r\n";
        m_http_request += "Connection: keep-alive\r\n";
        m_http_request += "User-Agent: Mozilla/5.0\r\n";

        // Basic authorization is added only when both user and password are non-empty; it is the
        // Base64 of "user:pw".
        if (!String.IsNullOrEmpty(m_strUser) && !String.IsNullOrEmpty(m_strPassword))
        {
          String encoded = String.Format("{0}:{1}", m_strUser, m_strPassword);
          encoded = Convert.ToBase64String(Globals.encoding.GetBytes(encoded));
          m_http_request += "Authorization: Basic " + encoded + "\r\n";
        }

        m_http_request += "\r\n";
      }
      catch (Exception excp)
      {
        Console.WriteLine(excp);
      }
    }

    /// <summary>
    /// Finds "content-length:" case-insensitively in the header text and parses the value up to the
    /// next CR. The header text stops before the final CR LF, so when Content-Length is the last
    /// header line no CR follows it, and m_contentLength keeps its previous value.
    /// </summary>
    private void get_content_length()
    {
      String m_search = "content-length:";

      int pos = m_http_response.IndexOf(m_search, StringComparison.CurrentCultureIgnoreCase);

      if (pos > -1)
      {
        pos += m_search.Length;

        int end = m_http_response.IndexOf("\r", pos);

        if (end > -1)
        {
          // TryParse accepts surrounding spaces, so "Content-Length: 1234" gives 1234. Unparsable
          // text gives 0, which makes the body be read until the connection closes.
          if (!Int32.TryParse(m_http_response.Substring(pos, end - pos), out m_contentLength))
          {
            m_contentLength = 0;
          }
        }
      }
    }
  }
}
