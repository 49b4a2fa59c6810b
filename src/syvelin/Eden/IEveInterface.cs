using static syvelin.Storage.Data.Setting;
using System.Net.Sockets;
using TcpClient = syvelin.Eden.TcpClient;
using TcpClientEve = syvelin.Eden.TcpClientEve;


namespace syvelin.Eden
{
    /// <summary>
    /// Raised with the new state whenever recording starts or stops, so listeners can refresh their
    /// view.
    /// </summary>
    public delegate void SceneRecorderEvent(ESceneRecorderState eState);
    /// <summary>
    /// Collects timed actions for a scene and can render them as logic text via ToLogicString.
    /// </summary>
    public interface ISceneRecorder
    {
        bool isRecording { get; }
        string pid { get;  }
        ESceneRecorderPlayMode playMode { get; set; }
        void Start(string uid);
        void Stop();
        void Abort();
        /// <summary>
        /// A duration of -1 is the default; bOverwriteLastValue replaces the last recorded value
        /// instead of appending a new one.
        /// </summary>
        void Add(string uid, string strValue, bool bOverwriteLastValue = false, int duration = -1);
        void Clear();
        /// <summary>
        /// Durations are left out of the text unless withDuration is true.
        /// </summary>
        string ToLogicString(bool withDuration = false);
        /// <summary>
        /// Settable, so assigning replaces earlier handlers instead of adding to them; use += to
        /// keep them.
        /// </summary>
        SceneRecorderEvent onRecordingStateChange { get; set; }
    }

    /// <summary>   Server Tcp client interface. </summary>
    public interface ITcpClient
    {
        /// <summary>   Gets the type of this client </summary>
        /// <value> The type. </value>
        TcpClient.EType type { get; }

        /// <summary>   Gets the user name. </summary>
        /// <value>   The user. </value>
        string user { get;}

        /// <summary>   Gets the password. </summary>
        /// <value> The password. </value>
        string password { get; }

        /// <summary>   Gets the host. </summary>
        /// <value> The host. </value>
        string host { get; }

        /// <summary>   Gets the port. </summary>
        /// <value> The port. </value>
        ushort port { get; }

        /// <summary>   Gets the state of the io link </summary>
        /// <value> The state. </value>
        TcpClient.EState state { get; }

        /// <summary>   Gets the uid of the last message from server  </summary>
        /// <value> The uid of the last message. </value>
        uint uid { get; }

        /// <summary>   Gets the local IP address </summary>
        /// <value> The local address. </value>
        string localAddress { get; }

        /// <summary>   Gets the local port number </summary>
        /// <value> The port. </value>
        ushort localPort { get; }

        /// <summary>   Gets the host ip address of server </summary>
        /// <value> The remote address. </value>
        string remoteAddress { get; }

        /// <summary>   Gets the port number of remote server </summary>
        /// <value> The remote port. </value>
        ushort remotePort { get; }

        /// <summary>   Gets the socket address family. </summary>
        /// <value> The address family. </value>
        AddressFamily addressFamily { get; }
    }


    /// <summary>
    /// Handlers take the controller as sender so one handler can serve several connections.
    /// </summary>
    public delegate void PtrEveClientReconnect(IEveClientController sender);
    /// <summary>
    /// Carries the link state together with a text message describing it.
    /// </summary>
    public delegate void PtrEveClientInfo(IEveClientController sender, TcpClient.EState eState, string strInfo);
    public delegate void PtrEveClientScene(IEveClientController sender);
    /// <summary>
    /// Receives the download description while a scene configuration is being loaded.
    /// </summary>
    public delegate void PtrEveClientSceneLoading(IEveClientController sender, TcpClientEve.IDownloadConfiguration iDonwload);
    /// <summary>
    /// Passes the LoginResolve value produced at login.
    /// </summary>
    public delegate void PtrJalrovexCom(IEveClientController sender, LoginResolve resolve);
}
