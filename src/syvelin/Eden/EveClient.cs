/*
 * Runs one client session against a server and keeps a local copy of the server's configuration
 * database in step with it. Start opens the connection through TcpClientEve. When the connection
 * opens, the client asks for the server's identity and database MD5. The responses arrive in
 * _onFrameCallback: the serial picks the local file names, and an MD5 change leads either to a
 * download into "<serial>.tmp" or straight to _onSceneReady. A finished download is moved to
 * "<serial>.eden" and its MD5 is recorded, then the scene graph is built from it and its logic
 * references are registered. After that, incoming frames update scene nodes, and the static
 * DispatchNodeValue turns node values into outgoing parameter sends.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using static syvelin.Storage.Data;
namespace syvelin.Eden
{
// EveClient
//======================================================================================================================
public class EveClient : IEveClientController
{
  #region members
  /// <summary>
  /// Defaults to IPv4 and is passed to m_eve.Start. isIpV6 reads the transport's own address
  /// family, not this field.
  /// </summary>
  private volatile AddressFamily m_addressFamily = AddressFamily.InterNetwork;
  private TcpClientEve           m_eve           = new TcpClientEve(false, true);
  private EdenLogic              m_logic         = null;
  private int                    m_currentIndexIP= 0;
  /// <summary>
  /// Stop empties this graph through Destroy. _onSceneReady refills it from the local database
  /// file.
  /// </summary>
  private SceneGraph             m_sceneGraph    = new SceneGraph();
  /// <summary>
  /// When false, the client neither downloads the database nor builds the scene, so the host never
  /// gets the scene-ready callback. The MD5 bookkeeping still runs.
  /// </summary>
  private bool                   m_syncDb        = true;

  /// <summary>
  /// Set from the one-byte response to the client level query. Reset to Level_UnKnown whenever
  /// init_members runs.
  /// </summary>
  private EPriorityLevel         m_clientPriority        = EPriorityLevel.Level_UnKnown;
  private ushort                 m_maxFramesPerUpdate    = 5;

  private string m_connectionName    = "Connection Name";
  private bool   m_autoResolveIp     = true;
  private string m_hostAddress       = "";
  private string m_userName          = "";
  private string m_userPassword      = "";
  private string m_localAddress      = "";
  private string m_remoteAddress     = "";
  private string m_licenseID         = "";
  private string m_serverName        = "";
  private string m_serverSerial      = "";
  private string m_serverVersion     = "";
  private string m_serverTimeStamp   = "";
  /// <summary>
  /// The database MD5 last reported by the server. It is empty after Stop, so the first MD5
  /// response of a session always counts as a change.
  /// </summary>
  private string m_serverDbMd5       = "";
  /// <summary>
  /// The MD5 of the local database file, as kept in the saved local record. It is cleared when the
  /// file is missing, and set to m_serverDbMd5 after a successful download.
  /// </summary>
  private string m_clientDbMd5       = "";

  /// <summary>
  /// Set only in Start, from the user data directory. Every database and temporary file path is
  /// built from this directory plus the server serial.
  /// </summary>
  private string m_clientWorkingDirectory = "";
  #endregion
  #region constructor & destructor
  public EveClient()
  {
    Init();
  }
  /// <summary>
  /// The finalizer tears the session down through Term. Exceptions are only written to the console,
  /// because the host callbacks may no longer be meaningful here.
  /// </summary>
  ~EveClient()
  {
    try
    {
      Term();
    }
    catch(Exception ex)
    {
      Console.WriteLine("Stop");
      Console.WriteLine(ex);
    }
  }
  #endregion
  #region private methods
  /// <summary>
  /// Creates a fresh transport and subscribes to its completion, error, frame, download and
  /// reconnect events. It then builds the logic layer on top of that transport and subscribes to
  /// its ack and command events.
  /// </summary>
  private void Init()
  {
    try
    {
      m_eve = new TcpClientEve(false, true);
      m_eve.onCompletedCallback += _onCompletedCallback;
      m_eve.onErrorCallback     += _onErrorCallback;
      m_eve.onFrameCallback     += _onFrameCallback;
      m_eve.onDonwloadConfigurationCallback += _onDownloadConfigurationCallback;
      m_eve.onReconnectCallback += _onReconnectCallback;
      m_logic = new EdenLogic(m_eve);
      m_logic.onAckCallback     += _onLogicAckCallback;
      m_logic.onCommandCallback += _onLogicCommandCallback;
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Stops the session and removes every transport event. It then drops the logic, transport and
  /// scene graph references, so the instance cannot be used afterwards.
  /// </summary>
  private void Term()
  {
    try
    {
      Stop();
      m_eve.DeleteAllEvents();
      if(m_logic!=null)
      {
        m_logic.ClearAllParameters();
        m_logic.ClearAllMessages();
        m_logic.onAckCallback     -= _onLogicAckCallback;
        m_logic.onCommandCallback -= _onLogicCommandCallback;
      }
      m_logic = null;
      m_eve = null;
      m_sceneGraph = null;
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Sends a logic message to the scene's shell node, but only while the transport is ready.
  /// UInt32.Parse throws when the shell reference is not numeric, and that error is reported
  /// through the error callback.
  /// </summary>
  private void SendShellCommand(string cmd, string jsonArgs, bool bWantsReturn=false, string tag="", int msExpiringFrameTime=0)
  {
    try
    {
      if(isReady)
        m_logic.SendMessage(UInt32.Parse(m_sceneGraph.scene.shell.reference), cmd, jsonArgs, bWantsReturn, tag, msExpiringFrameTime);
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Resets the session identity, the MD5 values and the working directory to their defaults. It
  /// also clears the logic layer and drops it, so Start has to build a new one.
  /// </summary>
  private void init_members()
  {
    m_connectionName    = "Connection Name";

    m_hostAddress       = "";
    m_userName          = "";
    m_userPassword      = "";
    m_localAddress      = "";
    m_remoteAddress     = "";
    m_licenseID         = "";
    m_serverName        = "";
    m_serverSerial      = "";
    m_serverVersion     = "";
    m_serverTimeStamp   = "";
    m_serverDbMd5       = "";
    m_clientPriority    = EPriorityLevel.Level_UnKnown;

    m_clientDbMd5       = "";

    m_clientWorkingDirectory = "";

    // The logic layer is emptied before it is dropped, so no queued messages or parameters carry
    // over into the next session.
    if(m_logic!=null)
    {
      m_logic.ClearAllMessages();
      m_logic.ClearAllParameters();
      m_logic = null;
    }
  }
  private void query_logic_parameter(SceneGraph.Base node)
  {
    try
    {
      QueryLogicParameter(m_logic, node);
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Fires all six identity queries in a row, without waiting for any of them. Each answer comes
  /// back later as a Response frame in _onFrameCallback, in whatever order the server replies.
  /// </summary>
  private void query_init_data()
  {
    try
    {
      if(isReady)
      {
        m_eve.QueryServerSerial();
        m_eve.QueryClientLevel();
        m_eve.QueryServerTimeStamp();
        m_eve.QueryDbMd5();
        m_eve.QueryServerVersion();
        m_eve.QueryServerLicenseID();
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Starts a database download into "&lt;workdir&gt;&lt;sep&gt;&lt;serial&gt;.tmp" and sends the
  /// current client MD5 along with it.
  /// </summary>
  private void query_download_db()
  {
    try
    {
      // If the server MD5 is not known yet, this asks for it again and aborts with an error. When
      // the answer arrives, it differs from the empty value, so _onServerDbMd5Changed runs and may
      // call this method again.
      if(string.IsNullOrEmpty(m_serverDbMd5))
      {
        m_eve.QueryDbMd5();
        throw new Exception("Server DB Md5 is null");
      }

      String downloadConfigurationFilename = m_clientWorkingDirectory + Globals.DirectorySeparatorChar + m_serverSerial + ".tmp";
      // Any leftover temporary file from an earlier attempt is deleted first, so the download
      // starts from an empty file.
      if(Utility.FileExists(downloadConfigurationFilename)) {
		Utility.FileDelete(downloadConfigurationFilename);
	  }
      m_eve.QueryDownloadConfiguration(downloadConfigurationFilename, m_clientDbMd5);
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }

  /// <summary>
  /// Checks whether "&lt;workdir&gt;&lt;sep&gt;&lt;serial&gt;.eden" exists. Any exception counts as
  /// "missing" and is only logged.
  /// </summary>
  private bool db_exists()
  {
    bool bDbExists = false;
    try
    {
      bDbExists = Utility.FileExists(m_clientWorkingDirectory + Globals.DirectorySeparatorChar + m_serverSerial + ".eden");
    }
    catch(Exception ex)
    {
      bDbExists = false;
      Console.WriteLine(ex);
    }
    return bDbExists;
  }

  /// <summary>
  /// The server serial becomes part of local file names, so it must be a single plain name. For
  /// example, "SN42" passes, while null, "..", "a/b", or any name with a character invalid in file
  /// names is rejected.
  /// </summary>
  private static bool is_file_name(string name)
  {
    return name != null
        && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0
        && name.IndexOf(System.IO.Path.DirectorySeparatorChar) < 0
        && name.IndexOf(System.IO.Path.AltDirectorySeparatorChar) < 0
        && name != "." && name != "..";
  }
  #endregion
  #region callback handlers
  /// <summary>
  /// Handles connection state changes from the transport. Only Opened counts as success, and it
  /// starts the identity queries. Every other state goes to the host's error callback with the info
  /// text.
  /// </summary>
  private void _onCompletedCallback(TcpClientEve sender, TcpClient.EState eState, object info)
  {
    try
    {
      switch(eState)
      {
      case TcpClient.EState.Opened:
        {
          _onInfo("Connection OK");
          query_init_data();
          break;
        }
      case TcpClient.EState.Error1:
      case TcpClient.EState.Error2:
        {
          _onError(eState, info.ToString());
          break;
        }
      default:
        {
          _onError(eState, info.ToString());
          break;
        }
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  private void _onErrorCallback(TcpClientEve sender, TcpClient.EType eType, TcpClient.EState eState, object oInfo)
  {
  }
  /// <summary>
  /// Routes each incoming frame by its parameter ID. Identity and MD5 responses update the session
  /// fields, a reload asks for the MD5 again, and a ready notice turns into a value query. Any
  /// other ID goes to the logic parser and then to every scene node registered under that ID.
  /// </summary>
  private void _onFrameCallback(TcpClientEve sender, IFrame iFrame)
  {
    try
    {
      switch(iFrame.parameterID)
      {
      case (uint)EEveCommand.CmdQueryClientLevel:
        {
          if (iFrame.scope == EProtocolDataFrameScope.Response) {
            m_clientPriority = (EPriorityLevel)iFrame.GetAsUChar();
          }
          break;
        }
      case (uint)EEveCommand.CmdQueryServerVersion:
        {
          if (iFrame.scope == EProtocolDataFrameScope.Response) {
            m_serverVersion = iFrame.GetAsString();
          }
          break;
        }
      case (uint)EEveCommand.CmdQueryServerTimeStamp:
        {
          if (iFrame.scope == EProtocolDataFrameScope.Response) {
            m_serverTimeStamp = iFrame.GetAsString();
          }
          break;
        }
      case (uint)EEveCommand.CmdQueryServerSerial:
        {
          if (iFrame.scope == EProtocolDataFrameScope.Response)
          {
            String receivedSerial = iFrame.GetAsString();
            // A serial that fails is_file_name throws here, so m_serverSerial keeps its previous
            // value.
            if (!is_file_name(receivedSerial))
              throw new syvelinException(EError.Failed, "Invalid server serial");
            // Only a serial that differs from the stored one starts the database check. For
            // example, "SN42" received twice runs _onSerialServerChanged once.
            if (receivedSerial != m_serverSerial) 
            {
              m_serverSerial = receivedSerial;
              _onSerialServerChanged();
            }
          }
          break;
        }
      case (uint)EEveCommand.CmdQueryServerName:
        {
          if (iFrame.scope == EProtocolDataFrameScope.Response) {
            m_serverName = iFrame.GetAsString();
          }
          break;
        }
      case 1010032:
        {
          if (iFrame.scope == EProtocolDataFrameScope.Response) {
            m_licenseID = iFrame.GetAsString();
          }
          break;
        }
      case (uint)EEveCommand.CmdQueryDbMd5:
        {
          if (iFrame.scope == EProtocolDataFrameScope.Response)
          {
            String receivedDbMd5 = iFrame.GetAsString();
            // A new MD5 starts the database synchronisation. An unchanged MD5 is taken as a
            // reconnection to the same server, so the host's reconnect callback is raised instead
            // and the scene is left alone.
            if (receivedDbMd5 != m_serverDbMd5)
            {
              m_serverDbMd5 = receivedDbMd5;
              _onServerDbMd5Changed();
            }
            else{
              _onReconnect();
            }
          }
          break;
        }
      case (uint)EEveCommand.CmdSystemReload:
        {
          // After a reload, the client asks for the MD5 again. If the server's database changed,
          // the answer takes the "changed" branch below and leads to a new download.
          m_eve.QueryDbMd5();
          break;
        }
      case (uint)EEveCommand.CmdQueryParameterReady:
        {
          _onParameterReady(iFrame.GetAsString());
          break;
        }
      case (uint)EEveCommand.CmdQuantumFrame:
        {
          _onQuantumFrame(iFrame);
          break;
        }
      default:
        {
          // The logic layer sees the frame first. The scene nodes are then updated from the same
          // frame.
          m_logic.Parse(iFrame);
          try
          {
            SceneGraph.Scene scene = m_sceneGraph.scene;
            string uid = iFrame.parameterID.ToString();
            // Component keys are parameter IDs written as decimal strings, so the uint ID is
            // turned into a string to look them up.
            if(scene.components.ContainsKey(uid))
            {
              List<SceneGraph.Base> nodes = scene.components[uid];
              for(int i=0; i<nodes.Count; ++i)
              {
                nodes[i].SetValue(iFrame);
              }             
            }
          }
          catch(Exception ex)
          {
            // A node failure is logged together with a dump of the frame, and is not sent to the
            // error callback. Nodes after the failing one in the same list are skipped for this
            // frame.
            Console.WriteLine(ex+"\n"+ iFrame.Dump(32));
          }
          break;
        }
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  private void _onReconnectCallback(TcpClientEve sender)
  {
  }

  /// <summary>
  /// Writes the ack to the console only for one specific parameter ID. syvelinException instances
  /// carrying EError.OK are not treated as failures.
  /// </summary>
  private void _onLogicAckCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, int fid)
  {
    try
    {
      if(parameterID == 999999)
        Console.WriteLine("onLogicAckCallback:"+source);
    }
    catch(syvelinException ex)
    {
      if(ex.errorNumber != EError.OK)
        Console.WriteLine(ex);
    }
    catch(Exception ex)
    {
      Console.WriteLine(ex);
    }
  }
  /// <summary>
  /// Writes the logic command to the console only for the same single parameter ID. It filters
  /// exceptions the same way the ack handler does.
  /// </summary>
  private void _onLogicCommandCallback(IEdenLogicParser sender, IEdenLogicFrame source, string senderCommand, uint parameterID, int mid, string strCommandType, Dictionary<string, object> jsonArgs)
  {
    try
    {
      if(parameterID == 999999)
        Console.WriteLine("onLogicCommandCallback:"+source);
    }
    catch(syvelinException ex)
    {
      if(ex.errorNumber != EError.OK)
        Console.WriteLine(ex);
    }
    catch(Exception ex)
    {
      Console.WriteLine(ex);
    }
  }

  /// <summary>
  /// Pauses or resumes the transport. It does nothing if the transport has already been released.
  /// </summary>
  private void _onPause(bool bPause)
  {
    try
    {
      if(m_eve!=null)
      {
        if(bPause)
        {
          m_eve.Pause();
        }
        else
        {
            // On resume, the transport first discards the events it marks as unuseful, then
            // resumes processing.
            m_eve.DeleteUnusefulEvents();
            m_eve.Resume();
        }
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  private void _onQuantumFrame(IFrame frame)
  {
  }
  /// <summary>
  /// Expects a JSON object with "ready" and "id". For example, {"ready":1,"id":17} leads to a value
  /// query for parameter 17. A ready value other than 1, or an id of 0, leads to nothing.
  /// Non-numeric values throw and are reported through the error callback.
  /// </summary>
  private void _onParameterReady(string data)
  {
    try
    {
      Dictionary<string, object> args = syvelinJson.Parse(data);
      if(args!=null)
      {
        if(args.ContainsKey("ready") && args.ContainsKey("id") && Int32.Parse(syvelinJson.GetValueAsString(args["ready"]))==1)
        {
          UInt32 uid = UInt32.Parse(syvelinJson.GetValueAsString(args["id"]));
          if(uid > 0)
            m_eve.QueryParameterValue(uid);
        }

        args.Clear();
        args = null;
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Runs when a new server serial arrives. With no saved MD5 record for this serial, it starts a
  /// download (if syncing is on). Otherwise it only copies the saved MD5 into m_clientDbMd5, and
  /// the actual comparison waits for the MD5 response.
  /// </summary>
  private void _onSerialServerChanged()
  {
    try
    {
      GetJalrovexServerData(m_serverSerial);
      Setting.LocalDbMb5 localDbMb5 = Setting.LoadLocalDbMd5(m_serverSerial);
      if(localDbMb5 == null)
      {
        if(m_syncDb)
          query_download_db();
      }
      else
      {
        if(!m_clientDbMd5.Equals(localDbMb5.MD5, StringComparison.CurrentCultureIgnoreCase))
          m_clientDbMd5 = localDbMb5.MD5;
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Decides whether the local database can be used as it is. With no saved record, it downloads.
  /// If the record's MD5 differs from the server MD5, it downloads. If they match but the .eden
  /// file is missing, it clears the client MD5 and downloads. Only when they match and the file
  /// exists does it build the scene directly.
  /// </summary>
  private void _onServerDbMd5Changed()
  {
    try
    {
      Setting.LocalDbMb5 localDbMb5 = Setting.LoadLocalDbMd5(m_serverSerial);
      if (localDbMb5 == null)
      {
        if(m_syncDb)
          query_download_db();
      }
      else
      {
        // The saved record is taken as the truth for the local MD5, so later comparisons and
        // download requests use the value on disk.
        if(!m_clientDbMd5.Equals(localDbMb5.MD5, StringComparison.CurrentCultureIgnoreCase))
          m_clientDbMd5 = localDbMb5.MD5;

        if(!m_serverDbMd5.Equals(localDbMb5.MD5, StringComparison.CurrentCultureIgnoreCase))
        {
          if(m_syncDb)
            query_download_db();
        }
        else
        {
          if(!db_exists())
          {
            // Clearing the client MD5 means the completed download will not match the server MD5,
            // so _onDownloadConfigurationCallback installs the file.
            m_clientDbMd5 = "";
            if(m_syncDb)
              query_download_db();
          }
          else
          {
            if(m_syncDb)
              _onSceneReady();
          }
        }
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }

  private PtrEveClientInfo         m_onInfoCallback          = null;
  private PtrEveClientInfo         m_onErrorCallback         = null;
  private PtrEveClientReconnect    m_onReconnectCallback     = null;
  private PtrEveClientSceneLoading m_onSceneLoadingCallback  = null;
  private PtrEveClientScene        m_onSceneReadyCallback    = null;
  private PtrJalrovexCom             m_onJalrovexComCallback     = null;
  /// <summary>
  /// Each host notifier does nothing when the host has not set the matching callback.
  /// </summary>
  private void _onInfo(string strInfo)
  {
    if(m_onInfoCallback!=null)
      m_onInfoCallback(this, m_eve.state, strInfo);
  }
  private void _onError(TcpClient.EState eState, string strInfo)
  {
    if(m_onErrorCallback!=null)
      m_onErrorCallback(this, eState, strInfo);
  }
  private void _onReconnect()
  {
    if(m_onReconnectCallback!=null)
      m_onReconnectCallback(this);
  }
  /// <summary>
  /// Progress updates go to the scene-loading callback. At the end of the download, an error is
  /// reported to the host; on success, the temporary file replaces the database and the new MD5 is
  /// recorded.
  /// </summary>
  private void _onDownloadConfigurationCallback(TcpClientEve sender, TcpClientEve.IDownloadConfiguration iDonwload)
  {
    try
    {
      if(iDonwload.isEnd)
      {
        if(iDonwload.error == EError.Ok)
        {
          // If the client MD5 already equals the server MD5, the finished download is not
          // installed and no scene-ready step follows.
          if(!m_clientDbMd5.Equals(m_serverDbMd5, StringComparison.CurrentCultureIgnoreCase))
          {
            String eveFilename = m_clientWorkingDirectory + Globals.DirectorySeparatorChar + m_serverSerial + ".eden";
            // The old database is deleted before the move, so the move never runs into an existing
            // .eden file.
            if(Utility.FileExists(eveFilename))
            {
				Utility.FileDelete(eveFilename);
            }
			Utility.FileMove(m_clientWorkingDirectory + Globals.DirectorySeparatorChar + m_serverSerial + ".tmp", eveFilename);
            Setting.LocalDbMb5 localDbMb5 = new Setting.LocalDbMb5();
            // The saved record takes the MD5 that the transport reports for the downloaded file,
            // keyed by the server serial. _onSerialServerChanged and _onServerDbMd5Changed read it
            // back in later sessions.
            localDbMb5.MD5    = iDonwload.clientMd5File;
            localDbMb5.SERVER = m_serverSerial;
            Setting.SaveLocalDbMd5(localDbMb5);
            // From here on, the client MD5 matches the server MD5, so a repeated end-of-download
            // event for the same download does not install the file again.
            m_clientDbMd5 = m_serverDbMd5;

            _onDbChanged();
          }
        }
        else
        {
          _onError(m_eve.state, iDonwload.errorInfo);
        }        
      }
      else
      {
        if(m_onSceneLoadingCallback!=null)
          m_onSceneLoadingCallback(this, iDonwload);
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// After a fresh download the scene is rebuilt and logic references are registered through
  /// _onSceneReady.
  /// </summary>
  private void _onDbChanged()
  {
    try
    {
      _onSceneReady();
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Parses the local database into the scene graph. It then registers with the logic layer the
  /// numeric reference of every logic component, every week timer and the shell, and finally raises
  /// the host's scene-ready callback.
  /// </summary>
  private void _onSceneReady()
  {
    try
    {
      m_sceneGraph.ParseFromDb(localDb, userName, serverVersion);

      uint id = 0;
      foreach(KeyValuePair<string, List<SceneGraph.Base>> entry in m_sceneGraph.scene.logicComponents)
      {
        for(int i=0; i< entry.Value.Count; ++i)
        {
          // References that are not unsigned integers are skipped silently, so those nodes are
          // never registered with the logic layer.
          string referenceID = entry.Value[i].reference;

          id = 0;
          if(UInt32.TryParse(referenceID, out id))
            m_logic.AddReference(id);
        }
      }
      foreach(KeyValuePair<string, SceneGraph.Base> entry in m_sceneGraph.scene.weekTimers)
      {
        id = 0;
        if(UInt32.TryParse(entry.Value.reference, out id))
            m_logic.AddReference(id);
      }
      if(UInt32.TryParse(m_sceneGraph.scene.shell.reference, out id))
        m_logic.AddReference(id);

      if(m_onSceneReadyCallback != null)
        m_onSceneReadyCallback(this);
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  #endregion
  #region public methods
  public void GetJalrovexServerData(string strServerSerial)
  {
  }
  /// <summary>
  /// Needs a ready transport and a parsed scene; otherwise it reports "System is not ready". Plain
  /// components are queried directly by numeric key, while logic components and week timers are
  /// queried through logic messages.
  /// </summary>
  public void QueryAllParametersValue()
  {
    try
    {
      if(isReady)
      {
        SceneGraph.Scene scene = m_sceneGraph.scene;
        //component queries
        foreach (KeyValuePair<string, List<SceneGraph.Base>> entry in scene.components)
        {
          UInt32 id = 0;
          // The key equal to CmdEdenMessage is left out, and so are keys that are not numeric.
          if(UInt32.TryParse(entry.Key, out id) && id != (uint)EEveCommand.CmdEdenMessage)
            m_eve.QueryParameterValue(id);
        }

        //logic queries
        foreach (KeyValuePair<string, List<SceneGraph.Base>> entry in scene.logicComponents)
        {
          for(int i=0; i < entry.Value.Count; ++i)
            query_logic_parameter(entry.Value[i]);
        }

        //weektimer queries
        foreach (KeyValuePair<string, SceneGraph.Base> entry in scene.weekTimers)
        {
          query_logic_parameter(entry.Value);
        }
      }
      else
      {
        throw new syvelinException(EError.Failed, "System is not ready");
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Each uid is looked up in this order: logic components first, then week timers, then a plain
  /// numeric parameter. For example, "42" found in neither map leads to QueryParameterValue(42). A
  /// uid that is not numeric and matches nothing is ignored.
  /// </summary>
  public void QueryParametesValue(List<string> aUid)
  {
    try
    {
      if(isReady)
      {
        SceneGraph.Scene scene = m_sceneGraph.scene;
        for(int i=0; i<aUid.Count; ++i)
        {
          //logic query check
          if(scene.logicComponents.ContainsKey(aUid[i]))
          {
            List<SceneGraph.Base> items = scene.logicComponents[aUid[i]];
            for(int j = 0; j < items.Count; ++j)
              query_logic_parameter(items[j]);
          }
          else if(scene.weekTimers.ContainsKey(aUid[i]))
          {
            query_logic_parameter(scene.weekTimers[aUid[i]]);
          }
          else
          {
            UInt32 id = 0;
            if(UInt32.TryParse(aUid[i], out id))
              m_eve.QueryParameterValue(id);
          }
        }
      }
      else
      {
        throw new syvelinException(EError.Failed, "System is not ready");
      }
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// The instance version passes the session's transport and logic layer, so RemoteScenario nodes
  /// can send their logic commands. The static version already logs its own errors, so this catch
  /// is seldom reached.
  /// </summary>
  public void DispatchNodeValue(SceneGraph.Base oNode)
  {
    try
    {
      DispatchNodeValue(m_eve, m_logic, oNode);
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Sends the timer through the session's logic layer. Errors are logged by the static version and
  /// are not sent to the host.
  /// </summary>
  public void DispatchTimer(SceneWeekTimer oTimer)
  {
    try
    {
      DispatchTimer(m_logic, oTimer);
    }
    catch (Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  #endregion
  #region IEveClientController

  public bool autoResolveIp {
    get {
      return m_autoResolveIp;
    }
    set {
      m_autoResolveIp = value;
    }
  }

  public IEveCommands     commands
  {
    get { return m_eve; }
  }
  public IEdenLogic       logic
  {
    get { return m_logic; }
  }
  public SceneGraph.Scene scene
  {
    get { return m_sceneGraph.scene; }
  }
  public bool             syncDb
  {
    get { return m_syncDb; }
    set { m_syncDb = value; }
  }

  public ushort           maxFramesPerUpdate
  {
    get { return m_maxFramesPerUpdate; }
  }
  public string           connectionName
  {
    get { return m_connectionName; }
  }
  public string           urlServer
  {
    get { return "http://www.vendor.example/info/eve.php"; }
  }
  /// <summary>
  /// The path of the local database: the working directory, the separator and
  /// "&lt;serial&gt;.eden". It is the same file that the download step writes to.
  /// </summary>
  public string           localDb
  {
    get { return m_clientWorkingDirectory + Globals.DirectorySeparatorChar + m_serverSerial + ".eden"; }
  }
  public string           logicName
  {
    get { return EdenLogicProtocol.name; }
  }

  /// <summary>
  /// Returns 0 while no logic layer exists, for example between Stop and the next Start.
  /// </summary>
  public int              logicFramesCount
  {
    get
    {
      int iCount = 0;
      if(m_logic != null)
        iCount = m_logic.framesCount;
      return iCount;
    }
  }
  public string           hostAddress
  {
    get { return m_hostAddress; }
  }
  public string           userName
  {
    get { return m_userName; }
  }
  public string           userPassword
  {
    get { return m_userPassword; }
  }
  public string           localAddress
  {
    get { return m_localAddress; }
  }
  public string           remoteAddress
  {
    get { return m_remoteAddress; }
  }
  /// <summary>
  /// The host that the transport's command connection is actually using. hostAddress holds the
  /// value passed to Start.
  /// </summary>
  public string           currentAddress
  {
    get { return m_eve.commandClient.host; }
  }
  public string           licenseID
  {
    get { return m_licenseID; }
  }
  /// <summary>
  /// Most query and send methods check this first and do nothing, or report an error, while it is
  /// false.
  /// </summary>
  public bool             isReady
  {
    get { return m_eve.isReady; }
  }
  public bool             isIpV6
  {
    get { return m_eve.addressFamily == AddressFamily.InterNetworkV6; }
  }

  public string           serverName
  {
    get { return m_serverName; }
  }
  public string           serverSerial
  {
    get { return m_serverSerial; }
  }
  public string           serverVersion
  {
    get { return m_serverVersion; }
  }
  public string           serverTimeStamp
  {
    get { return m_serverTimeStamp; }
  }
  public string           serverDbMd5
  {
    get { return m_serverDbMd5; }
  }
  public string           clientDbMd5
  {
    get { return m_clientDbMd5; }
  }
  public string           clientWorkingDirectory
  {
    get { return m_clientWorkingDirectory; }
  }
  public EPriorityLevel   clientPriority
  {
    get { return m_clientPriority; }
  }

  public PtrEveClientInfo           onInfoCallback
  {
    get { return m_onInfoCallback; }
    set { m_onInfoCallback = value; }
  }
  public PtrEveClientInfo           onErrorCallback
  {
    get { return m_onErrorCallback; }
    set { m_onErrorCallback = value; }
  }
  public PtrEveClientReconnect      onReconnectCallback
  {
    get { return m_onReconnectCallback; }
    set { m_onReconnectCallback = value; }
  }
  public PtrEveClientSceneLoading   onSceneLoadingCallback
  {
    get { return m_onSceneLoadingCallback; }
    set { m_onSceneLoadingCallback = value; }
  }
  public PtrEveClientScene          onSceneReadyCallback
  {
    get { return m_onSceneReadyCallback; }
    set { m_onSceneReadyCallback = value; }
  }
  public PtrJalrovexCom               onJalrovexComCallback
  {
    get { return m_onJalrovexComCallback; }
    set { m_onJalrovexComCallback = value; }
  }

  /// <summary>
  /// Stop runs first and resets the session, which also drops the logic layer, so a new logic layer
  /// is built and subscribed every time. The connection settings are stored before the transport
  /// starts, so the callbacks can read them.
  /// </summary>
  public void Start(string strHost, ushort usPort, string strUserName, string strPassword, string strName="Connection Name")
  {
    try
    {
      Stop();
      if(m_logic==null)
      {
        m_logic = new EdenLogic(m_eve);
        m_logic.onAckCallback     += _onLogicAckCallback;
        m_logic.onCommandCallback += _onLogicCommandCallback;
      }

      // This is a static protocol name, shared by every client in the process. For example, user
      // "admin" becomes "admin@everemote".
      EdenLogicProtocol.name = strUserName + "@everemote";

      m_clientWorkingDirectory = Globals.DirectoryUserData;

      m_connectionName = strName;
      m_hostAddress = strHost;
      m_userName    = strUserName;
      m_userPassword= strPassword;
      m_eve.Start(m_hostAddress, usPort, m_userName, m_userPassword, m_addressFamily);
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Closes the transport, empties the scene graph and clears all session state. Any download or
  /// scene build still in progress loses the serial and working directory it relies on.
  /// </summary>
  public void Stop()
  {
    try
    {
      m_eve.Stop();
      m_sceneGraph.Destroy();

      init_members();
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Passes the request to _onPause and reports any exception through the host's error callback.
  /// </summary>
  public void Pause(bool bPause)
  {
    try
    {
      _onPause(bPause);
    }
    catch(Exception ex)
    {
      _onError(m_eve.state, ex.ToString());
    }
  }
  /// <summary>
  /// Unlike the other public methods, errors here only go to the console.
  /// </summary>
  public void QueryLogicParameter(SceneGraph.Base oNode)
  {
    try
    {
      query_logic_parameter(oNode);
    }
    catch(Exception ex)
    {
      Console.WriteLine(ex);
    }
  }

  #endregion
  #region Static

  /// <summary>
  /// This overload has no logic layer, so RemoteScenario nodes send nothing. All other node types
  /// behave as in the full version.
  /// </summary>
  public static void DispatchNodeValue(TcpClientEve eve, SceneGraph.Base node)
  {
    try
    {
      DispatchNodeValue(eve, null, node);
    }
    catch(Exception ex)
    {
      Console.WriteLine(ex);
    }
  }
  /// <summary>
  /// RemoteScenario nodes get two queries, both asking for a reply: their value and their
  /// definition. WeekTimer nodes get one "timer_getall" message without a reply. Other node types
  /// and non-numeric references send nothing.
  /// </summary>
  internal static void QueryLogicParameter(EdenLogic logic, SceneGraph.Base node)
  {
    try
    {
      switch(node.eType)
      {
      case syvelin.Eden.SceneGraph.EType.RemoteScenario:
        {
          SceneGraph.RemoteScenario rs = node as SceneGraph.RemoteScenario;
          uint logicRegisterUid = 0;
          if(UInt32.TryParse(rs.reference, out logicRegisterUid))
          {
            logic.SendMessage(logicRegisterUid, "remotescenario_value_get", "{}", true);
            logic.SendMessage(logicRegisterUid, "remotescenario_get", "{}", true);
          }
          break;
        }
      case syvelin.Eden.SceneGraph.EType.WeekTimer:
        {
          SceneGraph.WeekTimer wt = node as SceneGraph.WeekTimer;
          uint logicRegisterUid = 0;
          if(UInt32.TryParse(wt.reference, out logicRegisterUid))
          {
            logic.SendMessage(logicRegisterUid, "timer_getall", "{}", false);
          }
          break;
        }
      }
    }
    catch(Exception ex)
    {
      Console.WriteLine(ex);
    }
  }
  /// <summary>
  /// Sends the timer's text form as the arguments of "timer_set", addressed to the timer's tid. No
  /// reply is requested.
  /// </summary>
  internal static void DispatchTimer(EdenLogic logic, SceneWeekTimer oTimer)
  {
    try
    {
      logic.SendMessage(oTimer.tid, "timer_set", oTimer.ToString(), false);
    }
    catch(Exception ex)
    {
      Console.WriteLine(ex);
    }
  }
  /// <summary>
  /// Sends a node's current value to its parameter, using the wire type that belongs to the node
  /// type: a string, a byte, a float, a uint or a byte array. Node types without a case here are
  /// logged as unsupported. Errors are only written to the console.
  /// </summary>
  internal static void DispatchNodeValue(TcpClientEve eve, EdenLogic logic, SceneGraph.Base node)
  {
    try
    {
      // The flag is set only by the default case. The throw that follows is caught at the end of
      // this method, so an unsupported type only produces a console message.
      bool bComputeCaseDefault = false;
      switch(node.eType)
      {
      case syvelin.Eden.SceneGraph.EType.Info:
        {
          SceneGraph.Info   o = node as SceneGraph.Info;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsString(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Switch:
        {
          SceneGraph.Switch o = node as SceneGraph.Switch;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsByte(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Pulse:
        {
          SceneGraph.Pulse o = node as SceneGraph.Pulse;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsByte(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Lock:
        {
          SceneGraph.Lock o = node as SceneGraph.Lock;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsByte(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Shutter:
        {
          SceneGraph.Shutter o = node as SceneGraph.Shutter;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsByte(uid, (byte)o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Combo:
        {
          SceneGraph.Combo o = node as SceneGraph.Combo;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsByte(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Slider:
        {
          SceneGraph.Slider o = node as SceneGraph.Slider;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsFloat(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Tuner:
        {
          SceneGraph.Tuner o = node as SceneGraph.Tuner;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsFloat(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Thermostat:
        {
          SceneGraph.Thermostat o = node as SceneGraph.Thermostat;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsFloat(uid, o.value);

          break;
        }
      case syvelin.Eden.SceneGraph.EType.TimedThermostat:
        {
          SceneGraph.TimedThermostat o = node as SceneGraph.TimedThermostat;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
          {
            // The array is 673 bytes long. The first byte is the mode, and the next 672 bytes are
            // copied from temperatures; Buffer.BlockCopy counts these lengths in bytes.
            Byte[] result = new Byte[673];
            result[0] = o.mode;
            Buffer.BlockCopy(o.temperatures, 0, result, 1, 672);
            eve.SendParameterValueAsArray(uid, result);
          }
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Scenario:
        {
          SceneGraph.Scenario o = node as SceneGraph.Scenario;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsByte(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.RGBLight:
        {
          SceneGraph.RGBLight o = node as SceneGraph.RGBLight;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsUint(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.ColorPreset:
        {
          SceneGraph.ColorPreset o = node as SceneGraph.ColorPreset;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsUint(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Seeker:
        {
          SceneGraph.Seeker o = node as SceneGraph.Seeker;
          uint uid = 0;
          string sRef = "";
          byte playValue = 0;

          // The four seeker values pick the previous or next node's reference, and send 1 for play
          // or 0 for stop. Any other value leaves sRef empty, so TryParse fails and nothing is
          // sent.
          switch(o.value)
          {
          case SceneGraph.ESeekerValue.PrevPlay: sRef = o.prev.reference; playValue = 1; break;
          case SceneGraph.ESeekerValue.PrevStop: sRef = o.prev.reference; playValue = 0; break;
          case SceneGraph.ESeekerValue.NextPlay: sRef = o.next.reference; playValue = 1; break;
          case SceneGraph.ESeekerValue.NextStop: sRef = o.next.reference; playValue = 0; break;
          }
          if(UInt32.TryParse(sRef, out uid))
            eve.SendParameterValueAsByte(uid, playValue);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.DatePicker:
        {
          SceneGraph.DatePicker o = node as SceneGraph.DatePicker;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
          {
            // Dates are formatted with the invariant culture as zero-padded day/month/year, with
            // time added as 24-hour hh:mm:ss unless dateOnly is set. The text does not change with
            // the device's locale.
            if(o.dateOnly)
              eve.SendParameterValueAsString(uid, o.value.ToString("dd/MM/yyyy", DateTimeFormatInfo.InvariantInfo));
            else
              eve.SendParameterValueAsString(uid, o.value.ToString("dd/MM/yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
          }
          break;
        }
      case syvelin.Eden.SceneGraph.EType.TimeInterval:
        {
          SceneGraph.TimeInterval o = node as SceneGraph.TimeInterval;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsString(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.RemoteScenario:
        {
          SceneGraph.RemoteScenario o = node as SceneGraph.RemoteScenario;
          // Only Stop, Play and StopAndSave send the node's logic command, and only when a logic
          // layer was passed in. Other recorder states send nothing.
          switch(o.value)
          {
          case ESceneRecorderState.Stop:
          case ESceneRecorderState.Play:
          case ESceneRecorderState.StopAndSave:
            {
              uint uid = 0;
              if(UInt32.TryParse(o.reference, out uid))
              {
                if(logic != null)
                  logic.SendMessage(uid, o.logicCommand.command, o.logicCommand.args, o.logicCommand.wantsReturn);
              }
            }
            break;
          }
          break;
        }
      case syvelin.Eden.SceneGraph.EType.WeekTimerCalendar:
        {
          SceneGraph.WeekTimerCalendar o = node as SceneGraph.WeekTimerCalendar;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsString(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.LogicDataTunnel:
        {
          SceneGraph.LogicDataTunnel o = node as SceneGraph.LogicDataTunnel;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsString(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Dynamic:
        {
          SceneGraph.Dynamic o = node as SceneGraph.Dynamic;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsString(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.TimerEditor:
        {
          SceneGraph.TimerEditor o = node as SceneGraph.TimerEditor;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsString(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Dimmer:
        {
          SceneGraph.Dimmer o = node as SceneGraph.Dimmer;
          uint uid = 0;
          // A dimmer sends power only when a Switch changed it last, and intensity only when a
          // Slider changed it last. A single dispatch therefore sends at most the half that the
          // user changed.
          if(UInt32.TryParse(o.power.reference, out uid) && o.lastChanger is SceneGraph.Switch)
          {
            eve.SendParameterValueAsByte(uid, o.GetPowerValue());
          }

          uid = 0;
          if(UInt32.TryParse(o.intensity.reference, out uid) && o.lastChanger is SceneGraph.Slider)
          {
            eve.SendParameterValueAsFloat(uid, o.GetIntensityValue());
          }
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Favorites:
        {
          SceneGraph.Favorites o = node as SceneGraph.Favorites;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
            eve.SendParameterValueAsString(uid, o.value);
          break;
        }
      case syvelin.Eden.SceneGraph.EType.Irrigation:
        {
          SceneGraph.Irrigation o = node as SceneGraph.Irrigation;
          uint uid = 0;
          if(UInt32.TryParse(o.reference, out uid))
                        eve.SendParameterValueAsString(uid, o.value);
          break;
      }
      case syvelin.Eden.SceneGraph.EType.PinPad:
      {
        SceneGraph.PinPad o = node as SceneGraph.PinPad;
        uint uid = 0;
        if(UInt32.TryParse(o.reference, out uid))
        {
          eve.SendParameterValueAsString(uid, o.value);
        }
        break;
      }
      case syvelin.Eden.SceneGraph.EType.EventList:
      {
        SceneGraph.EventList o = node as SceneGraph.EventList;
        uint uid = 0;
        if(UInt32.TryParse(o.reference, out uid))
        {
          eve.SendParameterValueAsString(uid, o.value);
        }
        break;
      }
    default:
        {
          bComputeCaseDefault = true;
          break;
        }
      }

      if(bComputeCaseDefault)
      {
        throw new syvelinException(EError.Failed, "Node "+node.eType.ToString()+ " not suppoerted!");
      }
    }
    catch(Exception ex)
    {
      Console.WriteLine(ex);
    }
  }
  #endregion
}
}
