/*
 * Client connection to an Eve server. Start takes host, port, credentials and a connection name,
 * while Stop and Pause control the session. Read-only properties expose addresses, server identity
 * and database MD5 values. The commands, logic and scene objects give further access, and settable
 * delegate properties receive info, error, reconnect, scene and Jalrovex events. Query and
 * dispatch methods act on parameters, scene nodes and timers.
 */
using System.Collections.Generic;
using static syvelin.Eden.SceneGraph;

namespace syvelin.Eden
{
    public interface IEveClientController
    {
        /// <summary>
        /// This is a ushort, so it can be at most 65535.
        /// </summary>
        ushort              maxFramesPerUpdate              { get; }
        string              connectionName                  { get; }
        string              urlServer                       { get; }
        string              localDb                         { get; }
        string              logicName                       { get; }
        int                 logicFramesCount                { get; }
        string              hostAddress                     { get; }
        string              userName                        { get; }
        string              userPassword                    { get; }
        string              localAddress                    { get; }
        string              remoteAddress                   { get; }
        string              currentAddress                  { get; }
        string              licenseID                       { get; }
        string              serverSerial                    { get; }
        string              serverName                      { get; }
        string              serverVersion                   { get; }
        string              serverTimeStamp                 { get; }
        string              serverDbMd5                     { get; }
        string              clientDbMd5                     { get; }
        string              clientWorkingDirectory          { get; }
        EPriorityLevel      clientPriority                  { get; }
        bool                isReady                         { get; }
        bool                isIpV6                          { get; }

        /// <summary>
        /// Apart from the callback properties, only autoResolveIp and syncDb have setters in this
        /// interface.
        /// </summary>
        bool                autoResolveIp                   { get; set; }
        bool                syncDb                          { get; set; }

        IEveCommands        commands                        { get; }
        IEdenLogic          logic                           { get; }
        Scene               scene                           { get; }

        /// <summary>
        /// The info and error callbacks share the PtrEveClientInfo delegate type.
        /// </summary>
        PtrEveClientInfo        onInfoCallback              { get; set; }
        PtrEveClientInfo        onErrorCallback             { get; set; }
        PtrEveClientReconnect   onReconnectCallback         { get; set; }
        PtrEveClientSceneLoading onSceneLoadingCallback     { get; set; }
        PtrEveClientScene       onSceneReadyCallback        { get; set; }
        PtrJalrovexCom            onJalrovexComCallback         { get; set; }

        /// <summary>
        /// Takes a server serial string, the same kind of value that serverSerial exposes.
        /// </summary>
        void                GetJalrovexServerData             ( string strServerSerial );

        void                QueryAllParametersValue         ();
        /// <summary>
        /// Takes UIDs as strings in a list, whereas IEveCommands.QueryParameterValue takes a single
        /// uint.
        /// </summary>
        void                QueryParametesValue             ( List<string> aUid );
        void                QueryLogicParameter             ( Base oNode );
        void                DispatchNodeValue               ( Base oNode );
        void                DispatchTimer                   ( SceneWeekTimer oTimer );

        /// <summary>
        /// usPort is a ushort, so it holds port numbers from 0 to 65535.
        /// </summary>
        void                Start                           ( string strHost, ushort usPort, string strUserName, string strPassword, string strName );
        void                Stop                            ();
        void                Pause                           ( bool bPause );
    }
}
