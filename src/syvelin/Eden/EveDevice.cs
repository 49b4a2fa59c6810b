/*
 * Finds servers on the local network over UDP and hands the results to the caller as event objects
 * through a polling queue. EveSearch.Start binds one UDP socket to localPort and starts two
 * background threads that share it. One thread sends a fixed probe text to address:port every five
 * seconds. The other reads incoming datagrams and turns each well-formed reply into an
 * EveEventFound on the shared queue. The caller polls DequeueEvent, and Stop clears the running
 * flag, closes the socket and drops the queue.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace syvelin.Eden
{
    /// <summary>
    /// Общий класс для передачи в очередь событий
    /// </summary>
    public class EveEvent : IEveEvent
    {
        /// <summary>
        /// Kind tag for every event; UnKnown is 0 and is the field's value until a constructor
        /// replaces it.
        /// </summary>
        public enum EType
        {
            UnKnown = 0,
            Completed,
            Error,
            Frame,
            DownloadConfiguration,
            Reconnect,
            Found
        }

        private EType m_eType = EType.UnKnown;

        /// <summary>
        /// The constructor overwrites this initializer, so dateTime is the local time at which the
        /// event object was created.
        /// </summary>
        private DateTime m_dateTime = DateTime.Now;


        public EveEvent(EType eType)
        {
            m_eType = eType;
            m_dateTime = System.DateTime.Now;
        }

        public virtual EType eType { get { return m_eType; } }
        public virtual DateTime dateTime { get { return m_dateTime; } }
        /// <summary>
        /// Every typed accessor returns null here, and each subclass overrides only the one for its
        /// own kind to return this. A consumer can therefore write e.eventFound != null instead of
        /// checking eType or casting.
        /// </summary>
        public virtual EveEventCompleted eventCompleted { get { return null; } }
        public virtual EveEventError eventError { get { return null; } }
        public virtual EveEventFrame eventFrame { get { return null; } }
        public virtual EveEventDownloadConfiguration eventDownloadConfiguration { get { return null; } }
        public virtual EveEventReconnect eventReconnect { get { return null; } }
        public virtual EveEventFound eventFound { get { return null; } }

        /// <summary>
        /// Gives e.g. "[&lt;local time&gt;][Found]"; subclasses append their own fields in further
        /// brackets.
        /// </summary>
        public override string ToString()
        {
            return "[" + m_dateTime + "][" + m_eType + "]";
        }
    }

    /// <summary>
    /// Completion event carrying a TcpClient state and an untyped payload; its tag is always
    /// Completed.
    /// </summary>
    public class EveEventCompleted : EveEvent
    {
        private TcpClient.EState m_eState = TcpClient.EState.Null;
        private System.Object m_oData = null;

        public override EveEventCompleted eventCompleted { get { return this; } }

        /// <summary>
        /// These null overrides repeat the base behaviour; only eventCompleted differs from
        /// EveEvent.
        /// </summary>
        public override EveEventError eventError { get { return null; } }

        public override EveEventFrame eventFrame { get { return null; } }

        public override EveEventDownloadConfiguration eventDownloadConfiguration { get { return null; } }
        public override EveEventReconnect eventReconnect { get { return null; } }
        public override EveEventFound eventFound { get { return null; } }

        public TcpClient.EState eState { get { return m_eState; } }

        public object data { get { return m_oData; } }

        public EveEventCompleted(TcpClient.EState eState, object data) : base(EType.Completed)
        {
            m_eState = eState;
            m_oData = data;
        }

        public override string ToString()
        {
            // A null payload concatenates as an empty string, so it prints as "[]".
            return base.ToString() + "[" + m_eState + "][" + m_oData + "]";
        }
    }

    /// <summary>
    /// Error event recording which kind of TcpClient failed, in which state, with an untyped
    /// payload.
    /// </summary>
    public class EveEventError : EveEvent
    {
        private TcpClient.EType m_eClientType = TcpClient.EType.Null;
        private TcpClient.EState m_eState = TcpClient.EState.Null;
        private System.Object m_oData = null;

        public override EveEventCompleted eventCompleted { get { return null; } }

        public override EveEventError eventError { get { return this; } }

        public override EveEventFrame eventFrame { get { return null; } }
        public override EveEventDownloadConfiguration eventDownloadConfiguration { get { return null; } }
        public override EveEventReconnect eventReconnect { get { return null; } }
        public override EveEventFound eventFound { get { return null; } }


        public TcpClient.EType eClientType { get { return m_eClientType; } }
        public TcpClient.EState eState { get { return m_eState; } }
        public object data { get { return m_oData; } }

        /// <summary>
        /// The eType parameter is TcpClient.EType and is stored as eClientType; the base tag is
        /// always EveEvent.EType.Error.
        /// </summary>
        public EveEventError(TcpClient.EType eType, TcpClient.EState eState, System.Object data) : base(EType.Error)
        {
            m_eClientType = eType;
            m_eState = eState;
            m_oData = data;
        }

        public override string ToString()
        {
            return base.ToString() + "[" + m_eClientType + "][" + m_eState + "][" + m_oData + "]";
        }
    }

    /// <summary>
    /// Carries one received IFrame; the frame reference is stored as passed.
    /// </summary>
    public class EveEventFrame : EveEvent
    {
        private IFrame m_iFrame = null;
        public override EveEventCompleted eventCompleted { get { return null; } }

        public override EveEventError eventError { get { return null; } }

        public override EveEventFrame eventFrame { get { return this; } }
        public override EveEventDownloadConfiguration eventDownloadConfiguration { get { return null; } }
        public override EveEventReconnect eventReconnect { get { return null; } }
        public override EveEventFound eventFound { get { return null; } }

        public IFrame frame { get { return m_iFrame; } }

        public EveEventFrame(IFrame iFrame) : base(EType.Frame)
        {
            m_iFrame = iFrame;
        }

        public override string ToString()
        {
            // Appends the frame's Dump(32) text; if the event was built with a null frame, this
            // call throws NullReferenceException.
            return base.ToString() + m_iFrame.Dump(32);
        }
    }

    public class EveEventDownloadConfiguration : EveEvent
    {
        private TcpClientEve.IDownloadConfiguration m_iDownloadData = null;

        public override EveEventCompleted eventCompleted { get { return null; } }

        public override EveEventError eventError { get { return null; } }

        public override EveEventFrame eventFrame { get { return null; } }
        public override EveEventDownloadConfiguration eventDownloadConfiguration { get { return this; } }
        public override EveEventReconnect eventReconnect { get { return null; } }
        public override EveEventFound eventFound { get { return null; } }

        public TcpClientEve.IDownloadConfiguration downloadData { get { return m_iDownloadData; } }

        /// <summary>
        /// pDownload must not be null because Clone is called on it at once.
        /// </summary>
        public EveEventDownloadConfiguration(TcpClientEve.IDownloadConfiguration pDownload) : base(EType.DownloadConfiguration)
        {
            // The event keeps the object returned by Clone, not pDownload itself.
            m_iDownloadData = pDownload.Clone();
        }

        public override string ToString()
        {
            // Prints the download state in order: end flag, error, error info, server and received
            // byte counts, percentage, then the client file, client MD5 file and server MD5 file.
            return base.ToString() +
                "[" + (m_iDownloadData.isEnd ? "true" : "false") +
                "][" + m_iDownloadData.error + "][" + m_iDownloadData.errorInfo + "]" +
                "[" + m_iDownloadData.serverBytes + "][" + m_iDownloadData.receivedBytes + "][" + m_iDownloadData.percentage + "]" +
                "[" + m_iDownloadData.clientFile + "][" + m_iDownloadData.clientMd5File + "][" + m_iDownloadData.serverMd5File + "]";
        }
    }

    /// <summary>
    /// Reconnect event with no data of its own; only the tag and creation time are kept.
    /// </summary>
    public class EveEventReconnect : EveEvent
    {
        public override EveEventCompleted eventCompleted { get { return null; } }

        public override EveEventError eventError { get { return null; } }

        public override EveEventFrame eventFrame { get { return null; } }
        public override EveEventDownloadConfiguration eventDownloadConfiguration { get { return null; } }
        public override EveEventReconnect eventReconnect { get { return this; } }
        public override EveEventFound eventFound { get { return null; } }

        public EveEventReconnect() : base(EType.Reconnect)
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }

    /// <summary>
    /// One server's answer to the search probe. Built only by EveSearch.thread_receive from a
    /// four-field reply.
    /// </summary>
    public class EveEventFound : EveEvent
    {
        private string m_address = "";
        private string m_type = "";
        private string m_licenseID = "";
        private string m_serverName = "";

        public override EveEventCompleted eventCompleted { get { return null; } }

        public override EveEventError eventError { get { return null; } }

        public override EveEventFrame eventFrame { get { return null; } }
        public override EveEventDownloadConfiguration eventDownloadConfiguration { get { return null; } }
        public override EveEventReconnect eventReconnect { get { return null; } }
        public override EveEventFound eventFound { get { return this; } }

        public string address { get { return m_address; } }
        public string type { get { return m_type; } }
        public string licenseID { get { return m_licenseID; } }
        public string serverName { get { return m_serverName; } }

        /// <summary>
        /// thread_receive passes the sender's IP address as strAddress and reply fields 1, 2 and 3
        /// as the remaining arguments.
        /// </summary>
        public EveEventFound(string strAddress, string strType, string strLicenseID, string strServerName) : base(EType.Found)
        {
            m_address = strAddress;
            m_type = strType;
            m_licenseID = strLicenseID;
            m_serverName = strServerName;
        }

        public override string ToString()
        {
            return base.ToString() + "[" + m_address + "][" + m_type + "]][" + m_licenseID + "][" + m_serverName + "]";
        }
    }

    /// <summary>
    /// поиск Сервера в Локальной Сети 
    /// </summary>
    public static class EveSearch
    {
        /// <summary>
        /// Filled by the receive thread and emptied by DequeueEvent on the caller's side; it is
        /// null before Start and after Stop.
        /// </summary>
        private static Queue<IEveEvent> m_queueEvents = null;

        // сокет udp для цикла
        private static UdpClient udpClient = null;

        // Собственно сам поток
        private static Thread th_receive = null;
        /// <summary>
        /// Both threads loop on running and use the single udpClient.
        /// </summary>
        private static Thread th_sender = null;
        // Поток работает, пока true
        private static bool running = false;

        // Where the search is sent (the broadcast address of the local network) and the local port
        // the answers come back to; a host or test may point them elsewhere.
        public static string address = "255.255.255.255";
        /// <summary>
        /// Destination port for probes.
        /// </summary>
        public static int port = 17001;
        /// <summary>
        /// Local port the socket is bound to; the probes leave from it, so answers sent back to the
        /// source port reach the receive thread.
        /// </summary>
        public static int localPort = 17000;

        // LIFE

        // Создание
        public static void Start()
        {
            try
            {
                // Tears down any earlier search first, so a repeated Start releases the old socket
                // on localPort before the new Bind.
                Stop();
                // Must be true before the threads start, or both loops would exit at once.
                running = true;

                // A fresh queue on every Start, so events left over from an earlier run are gone.
                m_queueEvents = new Queue<IEveEvent>();

                // создаём udp-клиента
                udpClient = new System.Net.Sockets.UdpClient();

                // IPEndPoint(0, localPort) is any local address on localPort. Binding happens
                // before either thread starts, so neither one works with an unbound socket.
                udpClient.Client.Bind(new System.Net.IPEndPoint(0, localPort));

                // Создание и запуск потока
                th_receive = new Thread(thread_receive);
                th_receive.Start();

                th_sender = new Thread(thread_sender);
                th_sender.Start();
            }
            catch
            {
                // Any failure, such as Bind throwing when localPort is taken, ends in Stop:
                // running is false, the socket is closed and the queue is null. The caller is not
                // told and only sees DequeueEvent return null.
                Stop();
            }
        }
        // Уничтожение
        public static void Stop()
        {
            try
            {
                // Thread.Abort does nothing on .NET: the threads end when they see the flag.
                running = false;
                // Убиваем поток
                if (th_receive != null)
                {
                    try
                    {
                        th_receive.Abort();
                    }
                    catch { }
                }

                if (th_sender != null)
                {
                    try
                    {
                        th_sender.Abort();
                    }
                    catch { }
                }

                // Dropping the references lets a later Start create new threads without touching
                // the old ones.
                th_receive = null;
                th_sender = null;

                if (udpClient != null)
                {
                    try
                    {
                        // Closing the socket makes a Receive blocked in thread_receive throw. Its
                        // catch swallows the exception, and the loop then sees running false after
                        // its sleep.
                        udpClient.Close();
                        udpClient.Dispose();
                        udpClient = null;
                    }
                    catch (System.Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }

                // Events not yet dequeued are discarded with the queue.
                if (m_queueEvents != null)
                {
                    m_queueEvents.Clear();
                }
                m_queueEvents = null;
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// достать из очереди событие
        /// </summary>
        /// <returns></returns>
        public static IEveEvent DequeueEvent()
        {
            // Returns null both when the search is stopped and when no event is waiting. It yields
            // one event per call in arrival order, so callers drain it by calling until null.
            if (m_queueEvents != null)
            {
                if (m_queueEvents.Count > 0)
                {
                    return m_queueEvents.Dequeue();
                }
            }
            return null;
        }

        /// <summary>
        /// поток принимателя пакетов
        /// </summary>
        private static void thread_receive()
        {
            // тут нужно присваивать 0 (!), иначе, получение пустой строки!
            System.Net.IPEndPoint sender = new System.Net.IPEndPoint(0, 0);
            // Пока поток работает
            while (running)
            {
                // Это важный блок.... здесь Будет Получение данных, Приём пакетов...
                try
                {
                    if (udpClient != null)
                    {
                        // Receive blocks until a datagram arrives and overwrites sender with the
                        // remote endpoint, whose IP becomes the event's address.
                        byte[] data = udpClient.Receive(ref sender);
                        if (data != null)
                        {
                            if (data.Length > 0)
                            {
                                string message = Encoding.UTF8.GetString(data);
                                if (!string.IsNullOrEmpty(message))
                                {
                                    // A reply is accepted only with exactly four '|'-separated
                                    // fields and the fixed marker first. For example
                                    // "marker|A|B|C" gives Found(ip, "A", "B", "C"), and
                                    // "marker|||" gives three empty strings. An extra '|' makes
                                    // five fields and the reply is ignored.
                                    string[] aStr = message.Split(new char[] { '|' });
                                    if (aStr != null)
                                    {
                                        if (aStr.Length > 0)
                                        {
                                            if (aStr.Length == 4)
                                            {
                                                if (aStr[0] == "eve-kore-wa-desu")
                                                {
                                                    m_queueEvents.Enqueue(new EveEventFound(sender.Address.ToString(), aStr[1], aStr[2], aStr[3]));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                }

                // The one-second pause after each datagram means at most about one reply is
                // handled per second; others wait in the socket's receive buffer. Stop can take up
                // to this long to end the thread.
                System.Threading.Thread.Sleep(1000);
            }
            Console.WriteLine("thread_receive  stopped");
        }

        private static void thread_sender()
        {
            // Пока поток работает
            while (running)
            {
                try
                {
                    byte[] data = null;

                    // The probe is the same fixed text on every pass; servers recognise the search
                    // by this exact content.
                    data = System.Text.Encoding.UTF8.GetBytes("eve-wa-doko-desu-ka");

                    if (udpClient != null)
                    {
                        if (data != null)
                        {
                            if (data.Length > 0)
                            {
                                // Sends to the host string and port currently in the static
                                // fields, so changes to address or port take effect on the next
                                // probe.
                                udpClient.Send(data, data.Length, address, port);
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                }

                // A probe goes out every five seconds, so after Stop the sender ends within one
                // sleep.
                System.Threading.Thread.Sleep(5000);
            }
            Console.WriteLine("thread_sender  stopped");
        }
    }
}
