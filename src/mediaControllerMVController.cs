/*
 * Connects one media controller scene node to its row widget and, when the row's remote-control
 * button is pressed, to a pop-up remote player. The pop-up browses UPnP media servers, an
 * online-services list and radio directories, and sends transport, volume, mute and play-URL
 * commands to the chosen UPnP renderers. Each user action becomes a LogicDataTunnelProtocol
 * request sent through msUtility.logicDataTunnelManager(). Replies arrive later through the
 * onUPnP... handlers, which refill the pop-up's browse and player lists. Shared fields tie each
 * reply to the request before it: the graph snapshot, the browse ID stacks, the selected renderer
 * UDNs and the current services and radio lists. Destroy removes the edit-mode, reload, node and
 * graph hooks and closes any open pop-up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;

/// <summary>
/// The row graphic is passed in and lives as long as the controller. The pop-up, the remote player
/// and every handler attached to them exist only while the pop-up is open.
/// </summary>
public class mediaControllerMVController: IBaseMVController
{
	private MediaController _mediaControllerNode;
	private IEveClientController _eve;
    private syvelinIGui3dEveRowRemoteControlProController _remoteRowGfx;
    private syvelinIGui3dEveRemotePlayerProController _remotePlayerPopUpGfx;
    private syvelinIGui3dEvePopUpProController _popUpGfx;
    private Base _baseNode;
    /// <summary>
    /// Supplies the pop-up icon texture by the icon's srcId.
    /// </summary>
    private ResourcesManager _m_resources;
    /// <summary>
    /// Selects how the back, row-click and item-selected handlers read an index. When true, the
    /// index points into the services or radio lists. When false, it points into the UPnP browse
    /// rows. The services button and any back press in services mode set it to true.
    /// onBrowseButtonClicked sets it to false.
    /// </summary>
    private bool isInServicesMode;
    private msSceneController _msSceneController;
    private Icon _popUpIcon;
    /// <summary>
    /// Assigned only in onUPnPGraphRefresh, so it stays null until the first graph refresh arrives.
    /// Most pop-up handlers test it before doing anything.
    /// </summary>
    private UPnPGraph _upnpGraph;
    /// <summary>
    /// Holds the exact delegate instance that was subscribed, so Destroy can remove that same
    /// instance from the static event.
    /// </summary>
    private mSceneControllerEvent _onReloadScene;
#region PROPERTY
    public MediaController MediaControllerNode
    {
        get
        {
            return _mediaControllerNode;
        }
    }
    public IEveClientController Eve
    {
        get
        {
            return _eve;
        }
    }
    public syvelinIGui3dEveRowRemoteControlProController RemoteGfx
    {
        get
        {
            return _remoteRowGfx;
        }
    }
    public syvelinIGui3dEveRemotePlayerProController RemotePopUpGfx
    {
        get
        {
            return _remotePlayerPopUpGfx;
        }
    }
    /// <summary>
    /// Returns the row graphic as the base controller type that the interface requires.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            return this._remoteRowGfx;
        }
    }

    /// <summary>
    /// Returns "-1" when the controller has no node.
    /// </summary>
    public string referenceID
    {
        get
        {
            if(_mediaControllerNode != null)
                return _mediaControllerNode.reference;
            else
                return "-1";
        }
    }

    /// <summary>
    /// Returns the same node as MediaControllerNode, typed as the scene-graph Base.
    /// </summary>
    public Base nodeBase
    {
        get
        {
            return _mediaControllerNode;
        }
    }
#endregion

    private bool bkgColorA = true;
    /// <summary>
    /// Index into the server-device list of the server being browsed. -1 means the device list
    /// itself is showing. The first row click after onBrowseButtonClicked sets it.
    /// </summary>
    private int _lastBrowseDevID = -1;
    /// <summary>
    /// Row index of the services entry last clicked. It is later passed as the selected index when
    /// a streaming radio URL opens the player.
    /// </summary>
    private int _lastRadioIDSelected = -1;
    /// <summary>
    /// Only player-info replies whose UDN equals this value update the pop-up. Opening the pop-up
    /// sets it to the node's default device.
    /// </summary>
    private string _currentUUIDToRefresh = "";
    /// <summary>
    /// Directory URL that a back press re-requests. It is null when the history has run out.
    /// </summary>
    private string _prevRadioLink = "";
    /// <summary>
    /// History of radio directory URLs, with the current directory last. Choosing the Radio service
    /// resets it to a single empty entry.
    /// </summary>
    private List<string> _radioLinks = new List<string>();
    /// <summary>
    /// Stack of container IDs that back navigation returns to. onBrowseButtonClicked seeds it with
    /// "-1", so a count of 1 means the top level has been reached.
    /// </summary>
    private List<string> _prevBrowseID = new List<string>();
    /// <summary>
    /// Parallel to the browse rows: row i browses _nextBrowseID[i]. In the device list every entry
    /// is "0". In a folder, each entry is the Id of that row's item.
    /// </summary>
    private List<string> _nextBrowseID = new List<string>();
    /// <summary>
    /// Items from the last browse reply, in the same order as the browse rows. It is empty while
    /// the device list is showing.
    /// </summary>
    private List<UPnPFolderItem> _currentItemsInBrowseList = new List<UPnPFolderItem>();
    /// <summary>
    /// UDNs of the renderer devices the user has selected. Every transport, volume, mute, mode and
    /// play-URL command is sent once to each of them.
    /// </summary>
    private List<string> _currentMediaRenderSelected = new List<string>();
    /// <summary>
    /// Services from the last services reply. A Radio click empties it, so further row clicks in
    /// services mode fall through to the radio branch.
    /// </summary>
    private List<msServiceModel> _currentServices = new List<msServiceModel>();
    /// <summary>
    /// Last radio directory listing. It is not replaced when a reply holds a single streaming URL.
    /// </summary>
    private List<msRadioModel> _currentRadios = new List<msRadioModel>();

#region CONSTUCTOR
    /// <summary>
    /// msSceneController is optional and is used only to refresh the current node after a removal
    /// in EditUI mode.
    /// </summary>
    public mediaControllerMVController(MediaController mediaControllerNode, IEveClientController eve, syvelinIGui3dEveRowRemoteControlProController remoteRowGfx, ResourcesManager m_resources, Icon popUpIcon, msSceneController msSceneController = null){

        _mediaControllerNode = mediaControllerNode;
        _eve = eve;
        _remoteRowGfx = remoteRowGfx;
        _m_resources = m_resources;
        _msSceneController = msSceneController;
        _popUpIcon = popUpIcon;

        //EditorMode
        this.onChangeEditMode (msUtility.editMode);

        msUtility.onChangeEditMode += this.onChangeEditMode;

        // Stores the lambda and subscribes it in one expression. On a scene reload it destroys the
        // open pop-up's game object.
        global::msSceneController.onReloadScene+=_onReloadScene=()=>{
            if(_popUpGfx!=null)
                GameObject.Destroy(_popUpGfx.item.gameObject);
        };

        // Row wiring, the tunnel subscriptions and the final ComputeGuiBehaviour call all sit
        // inside this block. If the node, the row or the resources are missing, the controller
        // stays inert.
        if(_mediaControllerNode != null && _remoteRowGfx != null && _m_resources != null)
        {
            //row
            _remoteRowGfx.baseItemRow.boldText = _mediaControllerNode.boldText;

            // A new pop-up and remote player are built on every click. All the handlers below are
            // lambdas that read and write this controller's fields.
            _remoteRowGfx.onRemoteControlPopUpClick+=(sender)=>{

                _popUpGfx = msFactory.CreatePopUp();

                _popUpGfx.iconTexture = m_resources.GetTexture2D(_popUpIcon.srcId);

                // Uses the icon's own RGBA when colours are enabled, otherwise white.
                if (_popUpIcon.enableColors)
                {
                    _popUpGfx.iconColor = new Color32(_popUpIcon.color.r, _popUpIcon.color.g, _popUpIcon.color.b, _popUpIcon.color.a);
                }
                else
                    _popUpGfx.iconColor = Color.white;

                // The offset and size arrays are read as [0] = x and [1] = y.
                _popUpGfx.iconTextureOffset = new Vector2(_popUpIcon.textureTransform.offset[0], _popUpIcon.textureTransform.offset[1]);
                _popUpGfx.iconTextureSize = new Vector2(_popUpIcon.textureTransform.size[0],_popUpIcon.textureTransform.size[1]);

                _popUpGfx.title = _mediaControllerNode.name;

                // The player is named after the node plus "_controller". It is one header row
                // (CalculateHeightRow(0)) shorter than the pop-up and is moved down by that same
                // height. It is also moved 0.001 along z, so it does not sit at exactly the
                // pop-up's depth.
                _remotePlayerPopUpGfx = msFactory.CreateRemotePlayer(_mediaControllerNode.name + "_controller");
                _remotePlayerPopUpGfx.item.size = new Vector3(_popUpGfx.item.size.x, _popUpGfx.item.size.y - msUtility.CalculateHeightRow(0));
                _remotePlayerPopUpGfx.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), _popUpGfx.item.transform.localPosition.z - 0.001f);

                // Back navigation. In services mode it steps back through the radio history. In
                // UPnP mode it goes up one container, or rebuilds the device list once the stack
                // is back to its seed.
                _remotePlayerPopUpGfx.onBrowseBackButtonClicked += ()=>{
                    #region SERVICES
                    if(isInServicesMode){

                        // Drops the current directory, then reads the one before it. Example: with
                        // ["", "urlA"] the first back press leaves [""] and re-requests the
                        // top-level radio list with an empty URL. A second back press empties the
                        // list, _prevRadioLink becomes null, and the services list is requested
                        // instead.
                        if(this._radioLinks.Count > 0) this._radioLinks.RemoveAt(this._radioLinks.Count - 1);
                        this._prevRadioLink = this._radioLinks.Count > 0 ? this._radioLinks[this._radioLinks.Count - 1] : null;
                        if(this._prevRadioLink != null){
                            //Request Radio List
                            Debug.Log("Get Radio");
                            Dictionary<string,string> argS = new Dictionary<string, string>();

                            argS.Add("radioURL", this._prevRadioLink);

                            // Radio and services requests use the broadcast ID for both the source
                            // and target fields, unlike device commands, which target EVELogicID
                            // and the node's reference.
                            LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(
                                                                                      ELogicDataTunnelPluginType.UPnP,
                                                                                      ELogicDataTunnelCommandType.Request,
                                                                                      msUtility.InstanceID(),
                                                                                      LogicDataTunnelProtocol.EVEBroadcastID,
                                                                                      LogicDataTunnelProtocol.EVEBroadcastID,
                                                                                      msUPnPMessage.GetParameters( EmsUPnPCommand.SearchRadio , argS)
                                                                                      );

                            msUtility.logicDataTunnelManager().SendMessage(msg);
                        }else{
                            //Request Services List
                            Debug.Log("Get Services");
                            Dictionary<string,string> argS = new Dictionary<string, string>();

                            LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(
                                                                                      ELogicDataTunnelPluginType.UPnP,
                                                                                      ELogicDataTunnelCommandType.Request,
                                                                                      msUtility.InstanceID(),
                                                                                      LogicDataTunnelProtocol.EVEBroadcastID,
                                                                                      LogicDataTunnelProtocol.EVEBroadcastID,
                                                                                      msUPnPMessage.GetParameters( EmsUPnPCommand.Services , argS)
                                                                                      );

                            msUtility.logicDataTunnelManager().SendMessage(msg);
                        }
                        // Kept true, because both replies are services-mode content.
                        this.isInServicesMode = true;
                    }else{
                        #region UPNP
                        if(this._upnpGraph != null)
                        {
                            List<UPnPGraph.UPnPDevice> lstDeviceUPnP = this._upnpGraph.GetDevicesByType( UPnPGraph.EUPnPDeviceType.Server );

                            // A parent exists only when the stack holds more than the "-1" seed.
                            // Example: the stack is ["-1","0"] inside folder 12. Back browses "0"
                            // and leaves ["-1"]. The next back press sees a count of 1 and calls
                            // onBrowseButtonClicked, which shows the device list.
                            if( lstDeviceUPnP != null && lstDeviceUPnP.Count > this._lastBrowseDevID && _prevBrowseID.Count > 1){
                                try
                                {
                                    UPnPGraph.UPnPMethodBase method = lstDeviceUPnP[this._lastBrowseDevID].GetMethodByType( EUPnPType.Browse );

                                    if( method != null){
                                        Dictionary<string,string> argsEx = new Dictionary<string, string>();

                                        // The top of the stack is read for the request first, then
                                        // popped.
                                        argsEx.Add("id" , this._prevBrowseID[this._prevBrowseID.Count - 1]);
                                        this._prevBrowseID.RemoveAt(this._prevBrowseID.Count - 1);

                                        // The payload is whatever the device's Browse method
                                        // builds from the argument dictionary. The message goes to
                                        // the logic side with the node's reference.
                                        LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                                                                                               ELogicDataTunnelPluginType.UPnP, 
                                                                                                               ELogicDataTunnelCommandType.Request, 
                                                                                                               msUtility.InstanceID(), 
                                                                                                               LogicDataTunnelProtocol.EVELogicID,
                                                                                                               this._mediaControllerNode.reference,
                                                                                                               method.Execute(argsEx)
                                                                                                               );

                                        msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                                    }
                                }catch(Exception e){
                                    Debug.Log(e.StackTrace);
                                }
                            }else{
                                this.onBrowseButtonClicked();
                            }
                        }
                        #endregion UPNP
                    }
                    #endregion SERVICES
                };

                _remotePlayerPopUpGfx.onBrowseButtonClicked += ()=>{
                    this.onBrowseButtonClicked();
                };

                // Opens the player view of the pop-up.
                _remotePlayerPopUpGfx.onMediaControlButtonClicked += ()=>{
                    //Open the control
                    _remotePlayerPopUpGfx.OpenPlayer();

                    if(_upnpGraph != null){
                        List<string> lstPlayerName = new List<string>();
                        int defaultPlayerIndex = -1;

                        for(int i = 0 ; i < this._currentMediaRenderSelected.Count ; i ++){
                            UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( this._currentMediaRenderSelected[i] );

                            if(upnpDevice != null){
                                lstPlayerName.Add( upnpDevice.name );

                                if( this._currentMediaRenderSelected[i] == _mediaControllerNode.udnDefaultDevice ){
                                    defaultPlayerIndex = i;
                                }
                            }
                        }
                        if(defaultPlayerIndex < 0)
                            defaultPlayerIndex = 0;
                    }
                };

                // Rebuilds the player rows without adding the default device.
                _remotePlayerPopUpGfx.onPlayerButtonClicked += ()=>{
                    RefreshPlayerList();
                };

                // id is the index of the clicked browse row. What it refers to depends on
                // isInServicesMode.
                _remotePlayerPopUpGfx.onBrowseRowClicked+=(id)=>{
                    if(isInServicesMode){
                        // The services list is checked first. After any click it has been emptied,
                        // so later clicks in services mode reach the radio branch.
                        if(this._currentServices != null && this._currentServices.Count > id){

                            this._lastRadioIDSelected = id;
                            
                            switch(this._currentServices[id].serviceType){
                                // Choosing Radio restarts the radio history and asks for the
                                // top-level radio list.
                                case msEServiceType.Radio:
                                {
                                    Dictionary<string,string> argS = new Dictionary<string, string>();
                                    
                                    // An empty radioURL requests the top-level radio list.
                                    // The link history restarts at that list, so a back press
                                    // there requests the services list.
                                    argS.Add("radioURL", "");

                                    _prevRadioLink = "";
                                    _radioLinks = new List<string>() { "" };
                                    
                                    LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(
                                        ELogicDataTunnelPluginType.UPnP,
                                        ELogicDataTunnelCommandType.Request,
                                        msUtility.InstanceID(),
                                        LogicDataTunnelProtocol.EVEBroadcastID,
                                        LogicDataTunnelProtocol.EVEBroadcastID,
                                        msUPnPMessage.GetParameters( EmsUPnPCommand.SearchRadio , argS)
                                        );
                                    
                                    msUtility.logicDataTunnelManager().SendMessage(msg);
                                }
                                break;

                                case msEServiceType.DropBox:
                                {

                                }
                                break;

                                case msEServiceType.Drive:
                                {
                                    
                                }
                                break;

                                case msEServiceType.OneDrive:
                                {
                                    
                                }
                                break;

                                case msEServiceType.SoundCloud:
                                {
                                    
                                }
                                break;
                            }

                            // Emptying the list makes the next row click read _currentRadios
                            // instead.
                            this._currentServices = new List<msServiceModel>();
                        }else if( this._currentRadios != null && this._currentRadios.Count > id && !this._currentRadios[id].isStreamingURL){

                            Dictionary<string,string> argS = new Dictionary<string, string>();
                            
                            argS.Add("radioURL", this._currentRadios[id].url);
                            // The new URL is pushed, so a back press returns to the directory that
                            // contained it.
                            this._radioLinks.Add(this._currentRadios[id].url);
                            
                            LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(
                                ELogicDataTunnelPluginType.UPnP,
                                ELogicDataTunnelCommandType.Request,
                                msUtility.InstanceID(),
                                LogicDataTunnelProtocol.EVEBroadcastID,
                                LogicDataTunnelProtocol.EVEBroadcastID,
                                msUPnPMessage.GetParameters( EmsUPnPCommand.SearchRadio , argS)
                                );
                            
                            msUtility.logicDataTunnelManager().SendMessage(msg);
                        }
                    }else{
                        // Negative ids and a missing graph are ignored.
                        if( id >= 0 && this._upnpGraph != null){

                            UPnPFolderItem selectedItem = null;

                            // _currentItemsInBrowseList holds items only inside a folder. At
                            // device level it is empty and selectedItem stays null.
                            if(this._currentItemsInBrowseList.Count > id){
                                selectedItem = this._currentItemsInBrowseList[id];

                                // The parent ID is pushed only when it differs from the stack top.
                                // Repeated clicks inside one folder therefore add one entry, not
                                // one per click.
                                if(this._prevBrowseID.Count >  0 && this._prevBrowseID[this._prevBrowseID.Count - 1] != selectedItem.Parent_id)
                                    this._prevBrowseID.Add( selectedItem.Parent_id );
                            }

                            List<UPnPGraph.UPnPDevice> lstDeviceUPnP = this._upnpGraph.GetDevicesByType( UPnPGraph.EUPnPDeviceType.Server );

                            // While the device list is showing, the clicked row picks which server
                            // is browsed from now on.
                            if(this._lastBrowseDevID < 0) this._lastBrowseDevID = id;
                            
                            // Both the chosen server index and the row index must be in range
                            // before anything is sent.
                            if( lstDeviceUPnP.Count > this._lastBrowseDevID && this._nextBrowseID.Count > id){

                                // A null item means a device row. Its _nextBrowseID entry is "0",
                                // so the server's root container is requested.
                                if(selectedItem == null || selectedItem.Type == EUPnPItemType.Folder){ //Folder
                                    syvelin.Console.WriteLine("FOLDER");
                                    UPnPGraph.UPnPMethodBase method = lstDeviceUPnP[this._lastBrowseDevID].GetMethodByType( EUPnPType.Browse );
                                    
                                    if( method != null){
                                        Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                        
                                        argsEx.Add("id" , this._nextBrowseID[id]);

                                        Debug.Log(this._nextBrowseID[id]);
                                        
                                        LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                            ELogicDataTunnelPluginType.UPnP, 
                                            ELogicDataTunnelCommandType.Request, 
                                            msUtility.InstanceID(), 
                                            LogicDataTunnelProtocol.EVELogicID,
                                            this._mediaControllerNode.reference,
                                            method.Execute(argsEx)
                                            );
                                        
                                        msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                                    }
                                }else if(selectedItem != null && selectedItem.FoldersInfo != null && !string.IsNullOrEmpty( selectedItem.FoldersInfo.ItemURL)){ //File
                                    if(this._currentMediaRenderSelected.Count > 0){
                                        // Each entry of the media control list takes the item's
                                        // image URL, or an empty string when the item has no
                                        // folder info.
                                        _remotePlayerPopUpGfx.OpenPlayer();
                                        
                                        string[] nameItems = new string[0];
                                        string[] locationIcons = new string[0];
                                        
                                        foreach(UPnPFolderItem item in this._currentItemsInBrowseList){
                                            
                                            string iconUrl = "";
                                            
                                            if( item.FoldersInfo != null)
                                                iconUrl = item.FoldersInfo.ImageUrl;
                                            
                                            Array.Resize( ref nameItems, nameItems.Length + 1);
                                            Array.Resize( ref locationIcons, locationIcons.Length + 1);
                                            
                                            nameItems[nameItems.Length - 1] = "";
                                            locationIcons[locationIcons.Length - 1] = iconUrl;
                                        }
                                        
                                        _remotePlayerPopUpGfx.AddItemsInMediaControlList(nameItems , id , locationIcons );
                                    }else{
                                        // Shown when no renderer is selected.
                                        msUtility.showGfxMessage( "No player selected",msUtility.EMessaggeBoxLogType.Normal , null , TextAlignment.Center , true);
                                    }
                                }
                            }
                        }
                    }
                };

                // value true adds the device's UDN and value false removes it. The Contains checks
                // keep each UDN in the list at most once.
                _remotePlayerPopUpGfx.onMediaControllerSelected += (id , value) =>
                {
                    List<UPnPGraph.UPnPDevice> lstDeviceUPnP = this._upnpGraph.GetDevicesByType( UPnPGraph.EUPnPDeviceType.Player );

                    if(_upnpGraph.root.children.Count > id ){

                        UPnPGraph.UPnPDevice device = lstDeviceUPnP[ id ];

                        bool isNotValid = this._currentMediaRenderSelected.Contains(device.udn);

                        if(device != null && value && !this._currentMediaRenderSelected.Contains(device.udn) ){
                            this._currentMediaRenderSelected.Add( device.udn );
                        }else if(device != null && !value && this._currentMediaRenderSelected.Contains(device.udn) ){
                            this._currentMediaRenderSelected.Remove( device.udn  );
                        }
                    }
                };

                // Sends the slider value, as a string, to each selected renderer that has a Volume
                // method. Renderers without one are skipped.
                _remotePlayerPopUpGfx.onVolumeSliderValueChange += ()=>{
                    foreach(string deviceUDN in this._currentMediaRenderSelected){
                        UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );

                        if( upnpDevice != null)
                        {
                            UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.Volume );

                            if( method != null)
                            {
                                Dictionary<string,string> argsEx = new Dictionary<string, string>();

                                argsEx.Add("udn" , upnpDevice.udn);
                                argsEx.Add("value" , _remotePlayerPopUpGfx.volumeSlider.ToString() );
                                
                                LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                    ELogicDataTunnelPluginType.UPnP, 
                                    ELogicDataTunnelCommandType.Request, 
                                    msUtility.InstanceID(), 
                                    LogicDataTunnelProtocol.EVELogicID,
                                    this._mediaControllerNode.reference,
                                    method.Execute(argsEx)
                                    );
                                
                                msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                            }
                        }
                    }
                };

                // Play, Pause and Stop each send an empty-argument request to every selected
                // renderer that has the matching method. Any other state sends nothing.
                _remotePlayerPopUpGfx.onPlayerChangeState += ()=>{
                    switch(_remotePlayerPopUpGfx.playerState){
                        case ERemotePlayerCurrentState.Play:
                        {
                            foreach(string deviceUDN in this._currentMediaRenderSelected){
                                UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );
                                
                                if( upnpDevice != null)
                                {
                                    UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.Play );
                                    
                                    if( method != null)
                                    {
                                        Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                        
                                        LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                            ELogicDataTunnelPluginType.UPnP, 
                                            ELogicDataTunnelCommandType.Request, 
                                            msUtility.InstanceID(), 
                                            LogicDataTunnelProtocol.EVELogicID,
                                            this._mediaControllerNode.reference,
                                            method.Execute(argsEx)
                                            );
                                        
                                        msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                                    }
                                }
                            }
                        }
                        break;

                        case ERemotePlayerCurrentState.Pause:
                        {
                            foreach(string deviceUDN in this._currentMediaRenderSelected){
                                UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );
                                
                                if( upnpDevice != null)
                                {
                                    UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.Pause );
                                    
                                    if( method != null)
                                    {

                                        Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                        
                                        LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                            ELogicDataTunnelPluginType.UPnP, 
                                            ELogicDataTunnelCommandType.Request, 
                                            msUtility.InstanceID(), 
                                            LogicDataTunnelProtocol.EVELogicID,
                                            this._mediaControllerNode.reference,
                                            method.Execute(argsEx)
                                            );
                                        
                                        msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                                    }
                                }
                            }
                        }
                        break;

                        case ERemotePlayerCurrentState.Stop:
                        {
                            foreach(string deviceUDN in this._currentMediaRenderSelected){
                                UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );
                                
                                if( upnpDevice != null)
                                {
                                    UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.Stop );
                                    
                                    if( method != null)
                                    {
                                        Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                        
                                        LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                            ELogicDataTunnelPluginType.UPnP, 
                                            ELogicDataTunnelCommandType.Request, 
                                            msUtility.InstanceID(), 
                                            LogicDataTunnelProtocol.EVELogicID,
                                            this._mediaControllerNode.reference,
                                            method.Execute(argsEx)
                                            );
                                        
                                        msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                                    }
                                }
                            }
                        }
                        break;
                    }
                };

                // Fires when an entry in the player's media control list is chosen.
                _remotePlayerPopUpGfx.onItemSelectedChange+=()=>{

                    if(isInServicesMode){
                        // In services mode the chosen index is read from _currentRadios, and that
                        // entry's URL is requested. A reply holding a single streaming URL is then
                        // played by onUPnPRadioResponse.
                        if(_remotePlayerPopUpGfx.itemSelected >= 0 && this._currentRadios.Count > _remotePlayerPopUpGfx.itemSelected){
                            Dictionary<string,string> argS = new Dictionary<string, string>();
                            
                            argS.Add("radioURL", this._currentRadios[_remotePlayerPopUpGfx.itemSelected].url);
                            
                            LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(
                                ELogicDataTunnelPluginType.UPnP,
                                ELogicDataTunnelCommandType.Request,
                                msUtility.InstanceID(),
                                LogicDataTunnelProtocol.EVEBroadcastID,
                                LogicDataTunnelProtocol.EVEBroadcastID,
                                msUPnPMessage.GetParameters( EmsUPnPCommand.SearchRadio , argS)
                                );
                            
                            msUtility.logicDataTunnelManager().SendMessage(msg);
                        }
                    }else{
                        // In UPnP mode the chosen index is read from the current browse items.
                        if(_remotePlayerPopUpGfx.itemSelected >= 0 && this._currentItemsInBrowseList.Count >= _remotePlayerPopUpGfx.itemSelected && this._upnpGraph != null){
                            Debug.Log("Set File");

                            UPnPFolderItem selectedItem = null;
                            
                            if(this._currentItemsInBrowseList.Count > _remotePlayerPopUpGfx.itemSelected){
                                selectedItem = this._currentItemsInBrowseList[_remotePlayerPopUpGfx.itemSelected];
                                
                                // The parent ID is pushed only when it differs from the stack top,
                                // as in the row-click handler.
                                if(_prevBrowseID[ _prevBrowseID.Count - 1] != selectedItem.Parent_id )
                                    this._prevBrowseID.Add( selectedItem.Parent_id );
                            }
                            
                            // Only items with a non-empty ItemURL are sent. Each selected renderer
                            // with a PlayUrl method gets the URL, its metadata and autoplay
                            // "true".
                            if(selectedItem != null && selectedItem.FoldersInfo != null && !string.IsNullOrEmpty( selectedItem.FoldersInfo.ItemURL)){
                                syvelin.Console.WriteLine("File");
                                syvelin.Console.WriteLine(this._currentMediaRenderSelected.Count);
                                foreach(string tempScanStr in this._currentMediaRenderSelected){
                                    syvelin.Console.WriteLine("s: " + tempScanStr);
                                }
                                foreach(string deviceUDN in this._currentMediaRenderSelected){
                                    UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );
                                    
                                    if( upnpDevice != null)
                                    {
                                        UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.PlayUrl );
                                        
                                        if( method != null)
                                        {
                                            Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                            
                                            argsEx.Add("url" , selectedItem.FoldersInfo.ItemURL);
                                            argsEx.Add("uriMetadata" , selectedItem.FoldersInfo.UriMetadata);
                                            argsEx.Add("autoplay" , "true");
                                            // A failure while building or sending one renderer's
                                            // message is logged, and the loop moves on to the next
                                            // renderer.
                                            try{
                                            LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                                ELogicDataTunnelPluginType.UPnP, 
                                                ELogicDataTunnelCommandType.Request, 
                                                msUtility.InstanceID(), 
                                                LogicDataTunnelProtocol.EVELogicID,
                                                this._mediaControllerNode.reference,
                                                method.Execute(argsEx)
                                                );
                                            
                                            msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                                            }catch(Exception e){

                                                Debug.Log("Ex " + e.Message);
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                };

                // Sends the mute value, as a string, to each selected renderer that has a Mute
                // method.
                _remotePlayerPopUpGfx.onMuteValueChange += ()=>{
                    foreach(string deviceUDN in this._currentMediaRenderSelected){
                        UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );
                        
                        if( upnpDevice != null)
                        {
                            UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.Mute );
                            
                            if( method != null)
                            {
                                Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                
                                argsEx.Add("udn" , upnpDevice.udn);
                                argsEx.Add("value" , _remotePlayerPopUpGfx.muteValue.ToString() );
                                
                                LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                    ELogicDataTunnelPluginType.UPnP, 
                                    ELogicDataTunnelCommandType.Request, 
                                    msUtility.InstanceID(), 
                                    LogicDataTunnelProtocol.EVELogicID,
                                    this._mediaControllerNode.reference,
                                    method.Execute(argsEx)
                                    );
                                
                                msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                            }
                        }
                    }
                };

                // This callback is what sends the periodic PlayerInfo requests.
                _remotePlayerPopUpGfx.onRefreshPlayerInfo+=()=>{
                    this.RefreshPlayerInfo();
                };

                // Sends the player's current mode, as a string, to each selected renderer that has
                // a PlayerMode method.
                _remotePlayerPopUpGfx.onPlayerChangeMode+=()=>{
                    foreach(string deviceUDN in this._currentMediaRenderSelected){
                        UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );
                        
                        if( upnpDevice != null)
                        {
                            UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.PlayerMode );
                            
                            if( method != null)
                            {
                                Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                
                                argsEx.Add("playerMode" , _remotePlayerPopUpGfx.playerMode.ToString() );
                                
                                LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                    ELogicDataTunnelPluginType.UPnP, 
                                    ELogicDataTunnelCommandType.Request, 
                                    msUtility.InstanceID(), 
                                    LogicDataTunnelProtocol.EVELogicID,
                                    this._mediaControllerNode.reference,
                                    method.Execute(argsEx)
                                    );
                                
                                msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                            }
                        }
                    }
                };

                // Sends NextTrack, with no arguments, to each selected renderer that has it.
                _remotePlayerPopUpGfx.onNextButtonClicked+=()=>{
                    foreach(string deviceUDN in this._currentMediaRenderSelected){
                        UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );
                        
                        if( upnpDevice != null)
                        {
                            UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.NextTrack );
                            
                            if( method != null)
                            {
                                Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                
                                LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                    ELogicDataTunnelPluginType.UPnP, 
                                    ELogicDataTunnelCommandType.Request, 
                                    msUtility.InstanceID(), 
                                    LogicDataTunnelProtocol.EVELogicID,
                                    this._mediaControllerNode.reference,
                                    method.Execute(argsEx)
                                    );
                                
                                msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                            }
                        }
                    }
                };

                // Sends PreviousTrack, with no arguments, to each selected renderer that has it.
                _remotePlayerPopUpGfx.onPreviousButtonClicked+=()=>{
                    foreach(string deviceUDN in this._currentMediaRenderSelected){
                        UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );
                        
                        if( upnpDevice != null)
                        {
                            UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.PreviousTrack );
                            
                            if( method != null)
                            {
                                Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                
                                LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                    ELogicDataTunnelPluginType.UPnP, 
                                    ELogicDataTunnelCommandType.Request, 
                                    msUtility.InstanceID(), 
                                    LogicDataTunnelProtocol.EVELogicID,
                                    this._mediaControllerNode.reference,
                                    method.Execute(argsEx)
                                    );
                                
                                msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                            }
                        }
                    }
                };

                // Requests the services list with an empty argument set and enters services mode.
                // The reply is handled by onUPnPServicesResponse.
                _remotePlayerPopUpGfx.onServicesButtonClicked+=()=>{
                    
                    //Request Services List
                    Dictionary<string,string> argS = new Dictionary<string, string>();
                    
                    LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(
                        ELogicDataTunnelPluginType.UPnP,
                        ELogicDataTunnelCommandType.Request,
                        msUtility.InstanceID(),
                        LogicDataTunnelProtocol.EVEBroadcastID,
                        LogicDataTunnelProtocol.EVEBroadcastID,
                        msUPnPMessage.GetParameters( EmsUPnPCommand.Services , argS)
                        );
                    
                    msUtility.logicDataTunnelManager().SendMessage(msg);
                    this.isInServicesMode = true;
                };
                //Refresh timer
                _remotePlayerPopUpGfx.refreshPlayerInfoTime = 2;

                // Ties the transport display to the node's default renderer, whatever else is
                // selected.
                _currentUUIDToRefresh = _mediaControllerNode.udnDefaultDevice;
                
                // The player is added to the pop-up's list before the pop-up is shown.
                _popUpGfx.list.AddItem(_remotePlayerPopUpGfx, null, false);

                syvelin.Unity.Gui.System.ShowLayerPopUp(_popUpGfx);
                // Clears every player handler, then drops both references. Reply handlers check
                // _remotePlayerPopUpGfx for null, so replies that arrive after closing are
                // ignored.
                _popUpGfx.onClosePopUp = (sender)=>{
                    _remotePlayerPopUpGfx.onBrowseBackButtonClicked = null;
                    _remotePlayerPopUpGfx.onBrowseButtonClicked = null;
                    _remotePlayerPopUpGfx.onMediaControlButtonClicked = null;
                    _remotePlayerPopUpGfx.onPlayerButtonClicked = null;
                    _remotePlayerPopUpGfx.onBrowseRowClicked = null;
                    _remotePlayerPopUpGfx.onMediaControllerSelected = null;
                    _remotePlayerPopUpGfx.onVolumeSliderValueChange = null;
                    _remotePlayerPopUpGfx.onPlayerChangeState = null;
                    _remotePlayerPopUpGfx.onItemSelectedChange = null;
                    _remotePlayerPopUpGfx.onMuteValueChange = null;
                    _remotePlayerPopUpGfx.onRefreshPlayerInfo = null;
                    _remotePlayerPopUpGfx.onPlayerChangeMode = null;
                    _remotePlayerPopUpGfx.onNextButtonClicked = null;
                    _remotePlayerPopUpGfx.onPreviousButtonClicked = null;
                    _remotePlayerPopUpGfx.onRefreshPlayerSelectedChange = null;


                    syvelin.Unity.Gui.System.HideLayerPopUp();
                    this._remotePlayerPopUpGfx = null;
                    this._popUpGfx = null;
                };

                // Opens on the device list and preselects the node's default renderer if the graph
                // already holds it.
                this.onBrowseButtonClicked();
                this.RefreshPlayerList(true);
            };

            // A row click leads to onBuildOptions, which acts only in EditUI mode.
            _remoteRowGfx.onClickComponentCallback += this.onBuildOptions;

            _mediaControllerNode.onGuiBehaviourChangeCallback += this.onGuiBehaviourChangeCallback;



        #region UPNP_GRAPH
        // Subscribes once per controller. The replies to every request sent above come back
        // through these handlers.
        if(msUtility.logicDataTunnelManager() != null && msUtility.logicDataTunnelManager() != null){
            msUtility.logicDataTunnelManager().onUPnPGraphRefresh +=this.onUPnPGraphRefresh;

            msUtility.logicDataTunnelManager().onUPnPBrowseResponse += this.onUPnPBrowseResponse;

            msUtility.logicDataTunnelManager().onUPnPPlayerInfoResponse += this.onUPnPPlayerInfoResponse;

            msUtility.logicDataTunnelManager().onUPnPServicesResponse += this.onUPnPServicesResponse;

            msUtility.logicDataTunnelManager().onUPnPRadiosResponse += this.onUPnPRadioResponse;

            // Asks for a fresh graph. Its reply runs onUPnPGraphRefresh, which fills _upnpGraph.
            msUtility.logicDataTunnelManager().RefreshUPnPGraph();
        }
        #endregion
        // Runs after every hook is attached.
        _mediaControllerNode.ComputeGuiBehaviour();
        }
	}
	#endregion

	/// <summary>
	/// Undoes what the constructor and an open pop-up attached, in roughly the reverse order.
	/// </summary>
	public void Destroy(){
		msUtility.onChangeEditMode -= this.onChangeEditMode;
		global::msSceneController.onReloadScene -= _onReloadScene;

        if(_mediaControllerNode != null){
            _mediaControllerNode.onGuiBehaviourChangeCallback -= this.onGuiBehaviourChangeCallback;
        }

        if(_popUpGfx!=null){
            // The close callback is cleared first, so ClosePopUp does not run it. This method does
            // the same cleanup itself.
            _popUpGfx.onClosePopUp = null;

            if(this._remotePlayerPopUpGfx != null){
                this._remotePlayerPopUpGfx.onBrowseBackButtonClicked = null;
                this._remotePlayerPopUpGfx.onBrowseButtonClicked = null;
                this._remotePlayerPopUpGfx.onMediaControlButtonClicked = null;
                this._remotePlayerPopUpGfx.onPlayerButtonClicked = null;
                this._remotePlayerPopUpGfx.onBrowseRowClicked = null;
                this._remotePlayerPopUpGfx.onMediaControllerSelected = null;
                this._remotePlayerPopUpGfx.onVolumeSliderValueChange = null;
                this._remotePlayerPopUpGfx.onPlayerChangeState = null;
                this._remotePlayerPopUpGfx.onItemSelectedChange = null;
                this._remotePlayerPopUpGfx.onMuteValueChange = null;
                this._remotePlayerPopUpGfx.onRefreshPlayerInfo = null;
                this._remotePlayerPopUpGfx.onPlayerChangeMode = null;
                this._remotePlayerPopUpGfx.onNextButtonClicked = null;
                this._remotePlayerPopUpGfx.onPreviousButtonClicked = null;
                this._remotePlayerPopUpGfx.onRefreshPlayerSelectedChange = null;
            }

            // The argument is false here, as passed to this graphic's ClosePopUp.
            _popUpGfx.ClosePopUp( false );

            syvelin.Unity.Gui.System.HideLayerPopUp();

            this._remotePlayerPopUpGfx = null;
            this._popUpGfx = null;
        }

		// Drops the references, so reply handlers that still run find the pop-up null and return.
		_eve = null;
		_remoteRowGfx = null;
		_mediaControllerNode = null;
        _popUpGfx = null;

        #region UPNP_GRAPH
        // Removes only the graph-refresh and player-info subscriptions.
        msUtility.logicDataTunnelManager().onUPnPGraphRefresh -=this.onUPnPGraphRefresh;
        msUtility.logicDataTunnelManager().onUPnPPlayerInfoResponse -= this.onUPnPPlayerInfoResponse;
        #endregion
	}

	#region MVController_EVENT

    /// <summary>
    /// Forwards the per-update call to the row, when there is one.
    /// </summary>
    public void UpdatePresentation(){

        if(_remoteRowGfx != null){
            _remoteRowGfx.Update();
        }
    }
	#endregion
	
	/// <summary>
	/// Info, Normal and Recording turn the row's timer mode off. Timer, EditUI, ForceTimer,
	/// Favorites and TimerCalendar turn it on. Any other value leaves the row unchanged.
	/// </summary>
	private void onChangeEditMode(EEditMode mode){

		switch(mode){
			case EEditMode.Info:

                if(_remoteRowGfx != null)
                    _remoteRowGfx.isTimerMode = false;

				break;
				
			case EEditMode.Normal:

                if(_remoteRowGfx != null)
                    _remoteRowGfx.isTimerMode = false;

				break;
				
			case EEditMode.Recording:

                if(_remoteRowGfx != null)
                    _remoteRowGfx.isTimerMode = false;

            break;

            case EEditMode.Timer:
            case EEditMode.EditUI:
            case EEditMode.ForceTimer:
            case EEditMode.Favorites:
            case EEditMode.TimerCalendar:

                if(_remoteRowGfx != null)
                    _remoteRowGfx.isTimerMode = true;
                
            break;
		}
	}

    /// <summary>
    /// Acts only in EditUI mode. It wraps the node and row in an editUIMVController. Its remove
    /// action detaches the node from its parent and, if a scene controller was given, refreshes the
    /// current node.
    /// </summary>
    private void onBuildOptions(){

        switch(msUtility.editMode){
            case EEditMode.EditUI:
                {
                    editUIMVController el= new editUIMVController(_mediaControllerNode, _remoteRowGfx,true);
                    el.onRemoveClicked += (sender)=>{
                        _mediaControllerNode.parent.RemoveChild(_mediaControllerNode);
                        if(_msSceneController != null )
                            _msSceneController.RefreshCurrentNode();
                    };
                }
                break;
        }
    }

    /// <summary>
    /// Replaces the graph snapshot with the tunnel manager's current one, then rebuilds the player
    /// rows with the default renderer preselected.
    /// </summary>
    private void onUPnPGraphRefresh(){
        _upnpGraph = msUtility.logicDataTunnelManager().UpnpGraph;

        RefreshPlayerList(true);
    }

    /// <summary>
    /// Rebuilds the browse rows from a folder or device reply. Nothing happens while the pop-up is
    /// closed.
    /// </summary>
    private void onUPnPBrowseResponse(object data){

        if(_remotePlayerPopUpGfx != null){
            this._remotePlayerPopUpGfx.ClearItemsInBrowseList();
            this._currentItemsInBrowseList = data as List< UPnPFolderItem >;

            if(this._currentItemsInBrowseList != null){

                // Reset before filling, so row i and _nextBrowseID[i] stay aligned with the item
                // list.
                this._nextBrowseID = new List<string>();

                if(this._currentItemsInBrowseList.Count > 0){

                    foreach(UPnPFolderItem item in this._currentItemsInBrowseList){
                        // Items become File rows, folders become Folder rows, and anything else
                        // becomes Unknown. Each row's item Id is queued for the next browse.
                        if(item.Type == EUPnPItemType.Item){
                            this._remotePlayerPopUpGfx.AddItemInBrowseList( item.Name , ERemotePlayerItemType.File,true );
                        }else if(item.Type == EUPnPItemType.Folder){
                            this._remotePlayerPopUpGfx.AddItemInBrowseList( item.Name , ERemotePlayerItemType.Folder,true );
                        }else{
                            this._remotePlayerPopUpGfx.AddItemInBrowseList( item.Name , ERemotePlayerItemType.Unknown,true );
                        }

                        this._nextBrowseID.Add(item.Id);
                    }
                }else{
                    // An empty folder shows one "Empty" row with false as its last argument, and
                    // adds no _nextBrowseID entry.
                    this._remotePlayerPopUpGfx.AddItemInBrowseList( "Empty" , ERemotePlayerItemType.File, false );
                }
            }
        }
    }

    /// <summary>
    /// RefreshPlayerInfo asks every player, but only the reply for _currentUUIDToRefresh reaches
    /// the pop-up. Replies about other renderers are dropped.
    /// </summary>
    private void onUPnPPlayerInfoResponse(object data){
        UPnPPlayerInfo upnpInfo = data as UPnPPlayerInfo;

        if(upnpInfo != null && _remotePlayerPopUpGfx != null && _mediaControllerNode != null && upnpInfo.UDN == _currentUUIDToRefresh){

            if(_remotePlayerPopUpGfx != null){
                _remotePlayerPopUpGfx.SetPlayerState( upnpInfo.PlayerState );
                _remotePlayerPopUpGfx.SetPlayerMode( upnpInfo.PlayerMode );
                _remotePlayerPopUpGfx.SetVolume(upnpInfo.Volume);
                _remotePlayerPopUpGfx.SetMute(upnpInfo.Mute);
                
                _remotePlayerPopUpGfx.SetPositionAndDuration(upnpInfo.Position, upnpInfo.Duration);
                
                _remotePlayerPopUpGfx.SetTrackInfo(upnpInfo.TrackName , upnpInfo.ArtistName);
                
                _remotePlayerPopUpGfx.SetAlbumImageUrl(upnpInfo.AlbumArtURI);
            }
        }
    }

    /// <summary>
    /// One Service row per entry. The list is stored, so a row index maps back to its service.
    /// </summary>
    private void onUPnPServicesResponse(object data){
        if(data != null && this._remotePlayerPopUpGfx!=null){
            this._remotePlayerPopUpGfx.ClearItemsInBrowseList();
            List<msServiceModel> lst = data as List<msServiceModel>;

            if(lst!=null){
                foreach(msServiceModel model in lst){
                    this._remotePlayerPopUpGfx.AddItemInBrowseList( model.serviceName , ERemotePlayerItemType.Service , true );
                }
            }

            this._currentServices = lst;
        }
    }

    /// <summary>
    /// A reply with exactly one streaming entry is played. Any other list is shown as a radio
    /// directory.
    /// </summary>
    private void onUPnPRadioResponse(object data){
        if(data != null && this._remotePlayerPopUpGfx != null){
            List<msRadioModel> lst = data as List<msRadioModel>;

            if(lst!=null){

                if(lst.Count == 1 && lst[0].isStreamingURL){
                    // The stream URL goes, with autoplay "true", to each selected renderer that
                    // has PlayUrl. A send failure is logged, and the loop moves on to the next
                    // renderer.
                    foreach(string deviceUDN in this._currentMediaRenderSelected){
                        UPnPGraph.UPnPDevice upnpDevice = _upnpGraph.GetDeviceByUDN( deviceUDN );
                        
                        if( upnpDevice != null)
                        {
                            UPnPGraph.UPnPMethodBase method = upnpDevice.GetMethodByType( EUPnPType.PlayUrl );
                            
                            if( method != null)
                            {
                                Dictionary<string,string> argsEx = new Dictionary<string, string>();
                                
                                argsEx.Add("url" , lst[0].url);
                                argsEx.Add("autoplay" , "true");
                                try{
                                    LogicDataTunnelProtocol localMsgWWanUPnP = new LogicDataTunnelProtocol(
                                        ELogicDataTunnelPluginType.UPnP, 
                                        ELogicDataTunnelCommandType.Request, 
                                        msUtility.InstanceID(), 
                                        LogicDataTunnelProtocol.EVELogicID,
                                        this._mediaControllerNode.reference,
                                        method.Execute(argsEx)
                                        );
                                    
                                    msUtility.logicDataTunnelManager().SendMessage(localMsgWWanUPnP);
                                }catch(Exception e){
                                    Debug.Log("Ex " + e.Message);
                                }
                                
                            }
                        }
                    }
                    if(this._currentMediaRenderSelected.Count > 0){
                        _remotePlayerPopUpGfx.OpenPlayer();
                        
                        string[] nameItems = new string[0];
                        string[] locationIcons = new string[0];
                        
                        // Builds the player list from _currentRadios, the directory the stream was
                        // picked from, because this branch does not replace it. The entry at
                        // _lastRadioIDSelected is marked as selected.
                        foreach(msRadioModel item in this._currentRadios){
                            
                            string iconUrl = "";
                            
                            if( !string.IsNullOrEmpty(item.iconURL))
                                iconUrl = item.iconURL;
                            
                            Array.Resize( ref nameItems, nameItems.Length + 1);
                            Array.Resize( ref locationIcons, locationIcons.Length + 1);
                            
                            nameItems[nameItems.Length - 1] = "";
                            locationIcons[locationIcons.Length - 1] = iconUrl;
                        }
                        
                        _remotePlayerPopUpGfx.AddItemsInMediaControlList(nameItems , this._lastRadioIDSelected , locationIcons );
                    }else{
                        // Passes false as the last argument here, where the file branch passes
                        // true.
                        msUtility.showGfxMessage( "No player selected",msUtility.EMessaggeBoxLogType.Normal , null , TextAlignment.Center , false);
                    }
                }else{
                    this._remotePlayerPopUpGfx.ClearItemsInBrowseList();
                    foreach(msRadioModel model in lst){
                        this._remotePlayerPopUpGfx.AddItemInBrowseList( model.name , ERemotePlayerItemType.Service , true );
                    }
                    
                    // Stored, so row and item indexes point into this directory.
                    this._currentRadios = lst;
                }
            }
        }
    }

    /// <summary>
    /// Resets all browse state to the device list. Example: afterwards the stack is ["-1"] and
    /// _nextBrowseID holds one "0" per server, so clicking server 1 browses root "0" on that
    /// server.
    /// </summary>
    private void onBrowseButtonClicked(){

        #region UPNP
        if(this._upnpGraph != null && this._remotePlayerPopUpGfx != null)
        {
            this._remotePlayerPopUpGfx.ClearItemsInBrowseList();

            List<UPnPGraph.UPnPDevice> lstDeviceUPnP = this._upnpGraph.GetDevicesByType( UPnPGraph.EUPnPDeviceType.Server );
            this._prevBrowseID = new List<string>() { "-1" };
            this._nextBrowseID = new List<string>();
            this._currentItemsInBrowseList = new List<UPnPFolderItem>();
            // -1 lets the next row click choose the server.
            this._lastBrowseDevID = -1;

            this._remotePlayerPopUpGfx.CreateBrowseList();

            foreach(UPnPGraph.UPnPDevice device in lstDeviceUPnP){

                if(device!=null){
                    this._remotePlayerPopUpGfx.AddItemInBrowseList( device.name , ERemotePlayerItemType.Device , true );
                    this._nextBrowseID.Add("0");
                }
            }

            // Leaves services mode, so later clicks are read as UPnP rows.
            this.isInServicesMode = false;
        }
        #endregion UPNP
    }

    /// <summary>
    /// Rebuilds the player rows, marking selected ones, then drops selections whose device is gone.
    /// Example: the selection is {A, X}, the graph holds A and B, B is the default, and autoselect
    /// is true. A is marked, B is added and marked, and X is removed, giving {A, B}.
    /// </summary>
    private void RefreshPlayerList(bool autoselectDefaultPlayer = false){
        if(this._upnpGraph != null && this._currentMediaRenderSelected != null && this._remotePlayerPopUpGfx!=null){

            this._remotePlayerPopUpGfx.ClearItemsInPlayerList();

            List<UPnPGraph.UPnPDevice> lstDeviceUPnP = this._upnpGraph.GetDevicesByType( UPnPGraph.EUPnPDeviceType.Player );
            List<string> lstUdnLocal = new List<string>();

            foreach(UPnPGraph.UPnPDevice device in lstDeviceUPnP){
                lstUdnLocal.Add( device.udn );

                bool isValid = false;

                //Scansione se controllo la presenza
                isValid = this._currentMediaRenderSelected.Contains(device.udn);

                // The default renderer is added only on an autoselect refresh. A normal refresh
                // keeps an unticked default unticked.
                if(autoselectDefaultPlayer && !isValid && device.udn == _mediaControllerNode.udnDefaultDevice){
                    isValid = true;

                    if(!this._currentMediaRenderSelected.Contains(device.udn))
                        this._currentMediaRenderSelected.Add(device.udn);
                }

                this._remotePlayerPopUpGfx.AddItemInPlayerList( device.name , isValid);
            }

            // Except gives selected UDNs with no matching player in the current graph.
            List<string> overflowedPlayer = this._currentMediaRenderSelected.Except(lstUdnLocal).ToList();

            //Pulizia Player selezionati list
            foreach( string overflowedString in overflowedPlayer){
                this._currentMediaRenderSelected.Remove( overflowedString );
            }
        }
    }

    /// <summary>
    /// Sends a PlayerInfo request for every player in the graph, not only the selected ones. The
    /// try wraps the whole loop, so one exception stops the remaining requests.
    /// </summary>
    private void RefreshPlayerInfo(){
        if(this._upnpGraph != null){
            List<UPnPGraph.UPnPDevice> lstDeviceUPnP = this._upnpGraph.GetDevicesByType( UPnPGraph.EUPnPDeviceType.Player );
            
            if( lstDeviceUPnP != null && lstDeviceUPnP.Count > 0){
                try
                {
                    foreach(UPnPGraph.UPnPDevice device in lstDeviceUPnP){
                        
                        UPnPGraph.UPnPMethodBase method = device.GetMethodByType( EUPnPType.PlayerInfo );
                        
                        if( method != null){
                            Dictionary<string,string> argsEx = new Dictionary<string, string>();

                            argsEx.Add("udn" , device.udn);
                            
                            LogicDataTunnelProtocol localMsgDevices = new LogicDataTunnelProtocol(
                                ELogicDataTunnelPluginType.UPnP, 
                                ELogicDataTunnelCommandType.Request, 
                                msUtility.InstanceID(), 
                                LogicDataTunnelProtocol.EVELogicID,
                                this._mediaControllerNode.reference,
                                method.Execute(argsEx)
                                );
                            
                            msUtility.logicDataTunnelManager().SendMessage(localMsgDevices);
                        }
                    }
                }catch(Exception e){
                    Debug.Log(e.StackTrace);
                }
            }
        }
    }

    /// <summary>
    /// Copies the node's disabled and hidden flags onto the row.
    /// </summary>
    private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender){
        this._remoteRowGfx.isDisable = sender.isDisable;
        this._remoteRowGfx.isHide = sender.isHide;
    }
}
