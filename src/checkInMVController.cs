/*
 * Links a check-in scene node to its list row. Clicking the row builds a full-screen pop-up that
 * holds a check-in editor. Editor actions become LogicDataTunnelProtocol requests, tagged with the
 * node's reference and sent through the logic data tunnel manager. Replies come back through the
 * scene's logicDataTunnel onValueChangeCallback, where they are filtered, decoded and passed to
 * the editor. The constructor subscribes to edit-mode changes, scene reloads and tunnel callbacks,
 * so Destroy must be called to remove those handlers and close any open pop-up. The current edit
 * mode also sets the row's timer flag and, in EditUI mode, offers removal of the node.
 */
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SceneGraph = syvelin.Eden.SceneGraph;
using Gui = syvelin.Unity.Gui.System;
/// <summary>
/// Each instance serves one check-in node and one row, and keeps at most one pop-up and editor
/// alive at a time.
/// </summary>
public class checkInMVController : IBaseMVController
{
    // Controlador EVE
    private SceneGraph.CheckIn _checkInNode;
    /// <summary>
    /// Only stored, exposed through Eve and cleared in Destroy.
    /// </summary>
    private IEveClientController _eve;
    private syvelinIGui3dEveRowCheckInProController _checkInRow;
    /// <summary>
    /// The pop-up shell and the editor inside it are set together when the row is clicked. Both go
    /// back to null when the pop-up closes, and the pop-up is also cleared on scene reload and in
    /// Destroy. Handlers check these fields for null because replies can arrive after the pop-up is
    /// gone.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popUpGfx;
    private syvelinIGui3dEveCheckInProController _checkInPopUp;
    /// <summary>
    /// Optional. When present, it is asked to refresh its current node after this node is removed
    /// in EditUI mode.
    /// </summary>
    private msSceneController _msSceneController;
    /// <summary>
    /// Supplies texture id, colours and texture transform for the pop-up header icon, so it must be
    /// non-null by the time the row is clicked.
    /// </summary>
    private SceneGraph.Icon _tmpIcon;
    /// <summary>
    /// The reload lambda is kept so Destroy can unsubscribe it; an anonymous lambda could not be
    /// removed again.
    /// </summary>
    private mSceneControllerEvent _onReloadScene;

    public IEveClientController Eve
    {
        get { return _eve; }
    }

    public string referenceID
    {
        // Returns "-1" when no node is set, which is the case after Destroy.
        get { return _checkInNode != null ? _checkInNode.reference:"-1"; }
    }

    /// <summary>
    /// The setter only replaces the field. The click and option handlers were attached in the
    /// constructor to the row passed in, so a row assigned here receives none of them.
    /// </summary>
    public syvelinIGui3dEveRowCheckInProController ClimaRow
    {
        get { return _checkInRow; }
        set
        {
           
            _checkInRow = value;
        }
    }
    /// <summary>
    /// Recupera el objeto base de la aplicación del Listado. El mismo se usa para el manejo de eventos de la lista.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            // Returns the same row object as ClimaRow, typed as its base controller for list event
            // handling.
            return _checkInRow;
        }
    }
    /// <summary>
    /// Replacing the node changes which reference outgoing requests carry and which incoming
    /// responses are accepted.
    /// </summary>
    public SceneGraph.CheckIn ClimaNode
    {
        get { return _checkInNode; }
        set {

            _checkInNode = value;
        }
    }
    public SceneGraph.Base nodeBase
    {
        get { return _checkInNode; }
    }

    /// <summary>
    /// Read by Destroy. The close delegate built in the constructor reads the constructor parameter
    /// of the same value instead.
    /// </summary>
    private bool _closeLayerOnBack = true;

    private Color32 iconColor = Color.clear;
    /// <summary>
    /// If either the row or the node is null, only the edit-mode and reload handlers are attached.
    /// In that case no pop-up can be opened and no tunnel replies are handled. m_resources is not
    /// stored; it is captured by the row click handler.
    /// </summary>
    public checkInMVController(SceneGraph.CheckIn checkInNode,
        IEveClientController eve,
        syvelinIGui3dEveRowCheckInProController checkInRow,
        ResourcesManager m_resources,
        SceneGraph.Icon tmpIcon,
        bool closeLayerOnBack = true,
        msSceneController msSceneController = null)
    {
        _checkInNode = checkInNode;
        _eve = eve;
        _checkInRow = checkInRow;
        _tmpIcon = tmpIcon;
        _msSceneController = msSceneController;
        _closeLayerOnBack = closeLayerOnBack;

        
    
        //Handlers for editors controllers
        msUtility.onChangeEditMode += onChangeEditMode;
        // The pop-up object is destroyed when the scene reloads so it does not survive into the
        // next scene. The lambda is kept so that Destroy can remove it again.
        global::msSceneController.onReloadScene += _onReloadScene = () => {
            if (_popUpGfx != null)
            {
                GameObject.Destroy(_popUpGfx.item.gameObject);
                _popUpGfx = null;
            }

        };
        // Applies the current mode at once, so the row's timer flag is right before the first
        // change event arrives.
        onChangeEditMode(msUtility.editMode);

        //Inicializa los operadores
        if (_checkInRow != null && _checkInNode != null)
        {
            // Destroy removes this same method from the tunnel of the node held at that time, so
            // the two must refer to the same scene's tunnel.
            syvelin.Eden.SceneGraph.LogicDataTunnel logicDataTunnel = _checkInNode.scene.logicDataTunnel;
            logicDataTunnel.onValueChangeCallback += onResponseFromLogicResponse;

            // Copied once; later changes to the node's boldText are not reflected.
            _checkInRow.baseItemRow.boldText = _checkInNode.boldText;

            // Every click builds a new pop-up and editor, overwrites both fields and attaches
            // fresh handlers to them. All later handlers reach the pop-up through these fields
            // rather than through their sender argument.
            _checkInRow.onCheckInPopUpClick += delegate (syvelinIGui3dEveRowCheckInProController sender)
            {
                //Creates the POP UP
                _popUpGfx = msFactory.CreatePopUp();
                _popUpGfx.iconTexture = m_resources.GetTexture2D(_tmpIcon.srcId);
                _popUpGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _popUpGfx.item.AlignToScreen(msScreen.AlignmentMode);
                // Keeps the x and y that AlignToScreen produced and changes only the depth.
                _popUpGfx.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y, -0.05f);
                // With click-to-close off, the pop-up closes only through the back, close and
                // Destroy paths below.
                _popUpGfx.closeOnClick = false;
				// Si el icono tiene colores seleccionados los utilizo para el popup
				if (_tmpIcon.enableColors) {
					// Low profile palette.
					_popUpGfx.iconColor = new Color32 (_tmpIcon.color.r, _tmpIcon.color.g, _tmpIcon.color.b, _tmpIcon.color.a);
				} else {
					//Normal colors
					_popUpGfx.iconColor = Color.white;
				}

                // Texture Transform del ícono.
                _popUpGfx.iconTextureOffset = new Vector2(_tmpIcon.textureTransform.offset[0], _tmpIcon.textureTransform.offset[1]);
                // The offset and size arrays are read as two elements each, x then y.
                _popUpGfx.iconTextureSize = new Vector2(_tmpIcon.textureTransform.size[0], _tmpIcon.textureTransform.size[1]);
                _popUpGfx.title = _checkInNode.name;

                _checkInPopUp = msFactory.CreateCheckIn();
                // The editor is one row shorter than the pop-up and sits one row lower, leaving
                // room for the header. For example, a 1000-high pop-up with a 100-high row gives a
                // 900-high editor placed 100 lower, and 0.001 lower in z than the pop-up.
                _checkInPopUp.item.size = new Vector3(_popUpGfx.item.size.x, _popUpGfx.item.size.y - msUtility.CalculateHeightRow(0f));
                _checkInPopUp.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0f), _popUpGfx.item.transform.localPosition.z - 0.001f);
                _checkInPopUp.item.name = "_checkInPopUp";
                _popUpGfx.list.AddItem(_checkInPopUp);

                // Back is forwarded to the editor only while it exists; a back press after the
                // editor is cleared does nothing.
                _popUpGfx.onClickBack += (s) => {
                    if (_checkInPopUp != null)
                    {
                        _checkInPopUp.Back();
                    }
                    
                };

                // Assigned with = rather than +=, so Destroy can detach it. It hides the popup
                // layer only when closeLayerOnBack is set, and always clears both fields so late
                // tunnel replies are ignored.
                _popUpGfx.onClosePopUp = delegate (syvelinIGui3dEvePopUpProController s) {

                    if (closeLayerOnBack)
                    {
                        Gui.HideLayerPopUp();
                    }
                    _checkInPopUp = null;
                    _popUpGfx = null;
                };
                // The single option button means something different on each editor page. In any
                // state other than these three, pressing it does nothing.
                _popUpGfx.onClickOptionButton += (s) => {
                    if (_checkInPopUp != null)
                    {
                        switch (_checkInPopUp.state)
                        {
                            case ECheckInState.UsersPage:
                                _checkInPopUp.AddNewUser();
                                break;
                            case ECheckInState.PermissionsPage:
                                _checkInPopUp.AddNewPermission();
                                break;
                            case ECheckInState.UserAccessCodes:
                                _checkInPopUp.AddNewAccessCode();
                                break;
                        }
                    }
                };

                // When the editor asks to close, the whole pop-up is closed, which leads on to
                // onClosePopUp.
                _checkInPopUp.onClose = delegate (syvelinIGui3dEveCheckInProController s)
                {
                    _popUpGfx.ClosePopUp(false);

                };

                // The three enable handlers are identical: each shows the option button with the
                // skin's "add" icon. The Vector4 from Get packs the offset in x,y and the size in
                // z,w.
                _checkInPopUp.onEnableNewUserOption += (s) =>
                 {
                    _popUpGfx.showOptionButton = true;

                    IconModel tmpIcon = new IconModel();

                    Texture2D tmpImage = Gui.skin.icons.texture;
                    Vector4 tmpIconRect = Gui.skin.icons.Get("add");
                    Vector3 tmpSize = new Vector3(tmpIconRect.z, tmpIconRect.w);
                    Vector3 tmpOffset = new Vector3(tmpIconRect.x, tmpIconRect.y);
                    Color32 tmpColor = Color.white;
                    Texture2D tmpImageSelect = Gui.skin.iconsSelected.texture;
                    Vector4 tmpIconRectSelect = Gui.skin.iconsSelected.Get("add");
                    Vector3 tmpSizeSelect = new Vector3(tmpIconRect.z, tmpIconRect.w);
                    Vector3 tmpOffsetSelect = new Vector3(tmpIconRect.x, tmpIconRect.y);
                    Color32 tmpColorSelect = Color.white;
                    tmpIcon.Init(tmpImage, tmpOffset, tmpSize, tmpColor, tmpImageSelect, tmpOffsetSelect, tmpSizeSelect, tmpColorSelect, EEditMode.Normal);

                    _popUpGfx.setOptionIcon(tmpIcon);
                };

                // Each disable handler hides the button and calls Update on the pop-up so the
                // change takes effect.
                _checkInPopUp.onDisableNewUserOption += (s) =>
                {
                    _popUpGfx.showOptionButton = false;
                    _popUpGfx.Update();
                };
                // Every edit sends one request whose only parameter key names the operation, with
                // the item serialized to JSON as its value. The request carries the CheckIn
                // plugin, the Request command, this instance id, the EVE logic id and the node
                // reference.
                _checkInPopUp.onAddNewUser += (s,user) =>
                {
                     Dictionary<string, string> param = new Dictionary<string, string>();

                     param.Add("add_user", CheckInUser.ToJSON(user));
                     LogicDataTunnelProtocol logicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.CheckIn, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _checkInNode.reference, param);
                     msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
                };
                _checkInPopUp.onUpdateUser += (s, user) =>
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();

                    param.Add("update_user", CheckInUser.ToJSON(user));
                    LogicDataTunnelProtocol logicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.CheckIn, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _checkInNode.reference, param);
                    msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
                };
                _checkInPopUp.onDeleteUser += (s,user) =>
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();

                    param.Add("delete_user", CheckInUser.ToJSON(user));
                    LogicDataTunnelProtocol logicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.CheckIn, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _checkInNode.reference, param);
                    msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
                };
                _checkInPopUp.onEnableNewPermissionOption += (s) =>
                {
                    _popUpGfx.showOptionButton = true;

                    IconModel tmpIcon = new IconModel();

                    Texture2D tmpImage = Gui.skin.icons.texture;
                    Vector4 tmpIconRect = Gui.skin.icons.Get("add");
                    Vector3 tmpSize = new Vector3(tmpIconRect.z, tmpIconRect.w);
                    Vector3 tmpOffset = new Vector3(tmpIconRect.x, tmpIconRect.y);
                    Color32 tmpColor = Color.white;
                    Texture2D tmpImageSelect = Gui.skin.iconsSelected.texture;
                    Vector4 tmpIconRectSelect = Gui.skin.iconsSelected.Get("add");
                    Vector3 tmpSizeSelect = new Vector3(tmpIconRect.z, tmpIconRect.w);
                    Vector3 tmpOffsetSelect = new Vector3(tmpIconRect.x, tmpIconRect.y);
                    Color32 tmpColorSelect = Color.white;
                    tmpIcon.Init(tmpImage, tmpOffset, tmpSize, tmpColor, tmpImageSelect, tmpOffsetSelect, tmpSizeSelect, tmpColorSelect, EEditMode.Normal);

                    _popUpGfx.setOptionIcon(tmpIcon);
                };

                _checkInPopUp.onDisableNewPermissionOption += (s) =>
                {
                    _popUpGfx.showOptionButton = false;
                    _popUpGfx.Update();
                };
                _checkInPopUp.onEnableNewUserAccessCodesOption += (s) =>
                {
                    _popUpGfx.showOptionButton = true;

                    IconModel tmpIcon = new IconModel();

                    Texture2D tmpImage = Gui.skin.icons.texture;
                    Vector4 tmpIconRect = Gui.skin.icons.Get("add");
                    Vector3 tmpSize = new Vector3(tmpIconRect.z, tmpIconRect.w);
                    Vector3 tmpOffset = new Vector3(tmpIconRect.x, tmpIconRect.y);
                    Color32 tmpColor = Color.white;
                    Texture2D tmpImageSelect = Gui.skin.iconsSelected.texture;
                    Vector4 tmpIconRectSelect = Gui.skin.iconsSelected.Get("add");
                    Vector3 tmpSizeSelect = new Vector3(tmpIconRect.z, tmpIconRect.w);
                    Vector3 tmpOffsetSelect = new Vector3(tmpIconRect.x, tmpIconRect.y);
                    Color32 tmpColorSelect = Color.white;
                    tmpIcon.Init(tmpImage, tmpOffset, tmpSize, tmpColor, tmpImageSelect, tmpOffsetSelect, tmpSizeSelect, tmpColorSelect, EEditMode.Normal);

                    _popUpGfx.setOptionIcon(tmpIcon);
                };

                _checkInPopUp.onDisableNewUserAccessCodesOption += (s) =>
                {
                    _popUpGfx.showOptionButton = false;
                    _popUpGfx.Update();
                };

                // Permission keys use the plural form ("add_permissions"), unlike the user keys
                // ("add_user").
                _checkInPopUp.onAddNewPermission += (s, permission) =>
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();

                    param.Add("add_permissions", CheckInPermission.ToJSON(permission));
                    LogicDataTunnelProtocol logicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.CheckIn, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _checkInNode.reference, param);
                    msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
                };
				_checkInPopUp.onUpdatePermission += (s, permission) =>
				{
					Dictionary<string, string> param = new Dictionary<string, string>();

					param.Add("update_permissions",  CheckInPermission.ToJSON(permission));
					LogicDataTunnelProtocol logicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.CheckIn, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _checkInNode.reference, param);
					msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
				};
                _checkInPopUp.onDeletePermission += (s, permission) =>
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();

                    param.Add("delete_permissions", CheckInPermission.ToJSON(permission));
                    LogicDataTunnelProtocol logicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.CheckIn, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _checkInNode.reference, param);
                    msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
                };

                // The layer is shown and the editor updated first, then users, permissions and
                // zones are requested. Replies fill the editor in onResponseFromLogicResponse and
                // are dropped if the editor has been cleared by then.
                Gui.ShowLayerPopUp(_popUpGfx);
                _checkInPopUp.Update();
                GetUsersFromLogic();
                GetPermissionsFromLogic();
                GetZonesFromLogic();
            };

            // Row component clicks lead to onBuildOptions, which acts only in EditUI mode.
            _checkInRow.onClickComponentCallback += onBuildOptions;
        }
    }

    /// <summary>
    /// Removes the static subscriptions first, so a reload or mode change arriving later never
    /// reaches this instance.
    /// </summary>
    public void Destroy()
    {
        //Handlers for editors controllers
        msUtility.onChangeEditMode -= onChangeEditMode;
        global::msSceneController.onReloadScene -= _onReloadScene;

        if (_checkInNode != null)
        {
            if (_popUpGfx != null)
            {
                // The close delegate is detached first. Its steps, hiding the layer when
                // _closeLayerOnBack is set and clearing both fields, are done here directly.
                _popUpGfx.onClosePopUp = null;
                _popUpGfx.ClosePopUp(false);
                if (_closeLayerOnBack)
                {
                    Gui.HideLayerPopUp();
                }

                _checkInPopUp = null;
                _popUpGfx = null;
            }
            // Uses the node held at this moment, so the node must still be set for the tunnel
            // handler to be removed.
            syvelin.Eden.SceneGraph.LogicDataTunnel logicDataTunnel = _checkInNode.scene.logicDataTunnel;
            logicDataTunnel.onValueChangeCallback -= onResponseFromLogicResponse;
        }

        // After this, referenceID returns "-1".
        _eve = null;
        _checkInNode = null;
        _checkInRow = null;
    }

    public void UpdatePresentation()
    {
        
    }

    /// <summary>
    /// Timer-like modes (Timer, EditUI, ForceTimer, Favorites, TimerCalendar) turn the row's timer
    /// flag on. Info, Normal and Recording turn it off. Any other mode leaves the flag as it was.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        switch (mode)
        {
            default:
                break;
            case EEditMode.Info:
                {
                    if (_checkInRow != null)
                        _checkInRow.isTimerMode = false;
                }
                break;
            case EEditMode.Normal:
                {
                    if (_checkInRow != null)
                        _checkInRow.isTimerMode = false;
                }
                break;
            case EEditMode.Recording:
                {
                    if (_checkInRow != null)
                        _checkInRow.isTimerMode = false;
                }
                break;
            case EEditMode.Timer:
            case EEditMode.EditUI:
            case EEditMode.ForceTimer:
            case EEditMode.Favorites:
            case EEditMode.TimerCalendar:
                {
                    if (_checkInRow != null)
                        _checkInRow.isTimerMode = true;
                }
                break;
        }
    }

    /// <summary>
    /// In EditUI mode a new edit controller is built for this node and row on each click. Its
    /// remove action detaches the node from its parent and refreshes the scene controller when one
    /// was given.
    /// </summary>
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            default:
                break;

            case EEditMode.EditUI:
                var editUIController = new editUIMVController(_checkInNode, _checkInRow, true);
                editUIController.onRemoveClicked = delegate (editUIMVController sender)
                {
                    _checkInNode.parent.RemoveChild(_checkInNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
        }
    }

    /// <summary>
    /// The three request helpers share one shape: a single "get_*" key with an empty value, sent
    /// with the node reference. They are called only from the click handler, which exists only when
    /// the node was non-null at construction.
    /// </summary>
    private void GetUsersFromLogic()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();

        param.Add("get_users", "");
        LogicDataTunnelProtocol logicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.CheckIn, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _checkInNode.reference, param);
        msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
    }

    private void GetPermissionsFromLogic()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();

        param.Add("get_permissions", "");
        LogicDataTunnelProtocol logicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.CheckIn, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _checkInNode.reference, param);
        msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
    }

    private void GetZonesFromLogic()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();

        param.Add("get_zones", "");
        LogicDataTunnelProtocol logicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.CheckIn, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _checkInNode.reference, param);
        msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
    }

    // --------------------------------------------------------------------

    /// <summary>
    /// Gestiona la respuesta del Logic
    /// </summary>
    /// <param name="sender_base"></param>
    /// <param name="eChanger"></param>
    private void onResponseFromLogicResponse(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        // Only notifications with EChangerNone are treated as tunnel replies; all other change
        // kinds are ignored.
        if (eChanger == syvelin.Eden.SceneGraph.EChanger.EChangerNone)
        {
            var json = sender_base.scene.logicDataTunnel.json;
            // The tunnel's current JSON is parsed for this instance id. A null result fails the
            // check below and is skipped.
            LogicDataTunnelProtocol logicDataTunnelProtocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(json, msUtility.InstanceID());

            try
            {
                // A reply is accepted only when it names this node's reference, the CheckIn plugin
                // and the Response command, so replies meant for other components sharing the
                // tunnel are skipped.
                if (logicDataTunnelProtocol!=null && 
                    logicDataTunnelProtocol.componentReference == _checkInNode.reference &&
                    logicDataTunnelProtocol.plugin == ELogicDataTunnelPluginType.CheckIn &&
                    logicDataTunnelProtocol.command == ELogicDataTunnelCommandType.Response)
                {
                    // One reply may carry several keys, and each is handled in turn. Keys other
                    // than the three "get_*" names, including replies to add, update or delete
                    // requests, are ignored.
                    foreach (var key in logicDataTunnelProtocol.parameters.Keys)
                    {
                        switch(key)
                        {
                            case "get_users":
                                {
                                    // Values arrive Base64-encoded and are decoded before being
                                    // parsed into users.
                                    List<CheckInUser> users = CheckInUser.ToCheckInUsers(LogicDataTunnelProtocol.DecodeBase64(logicDataTunnelProtocol.parameters[key]));

                                    if (_checkInPopUp != null)
                                    {
                                        _checkInPopUp.SetUsers(users);
                                    }
                                }
                                break;
                            case "get_permissions":
                                {
                                    // Gates from all of the node's zones are gathered so the gate
                                    // references in the reply can be resolved.
                                    List<AccessControlGate> gates = new List<AccessControlGate>();
                                    foreach (AccessControlZone zone in _checkInNode.zones)
                                    {
                                        gates.AddRange(zone.gates);
                                    }

                                    List<CheckInPermission> permissions = CheckInPermission.ToCheckInPermissions(LogicDataTunnelProtocol.DecodeBase64(logicDataTunnelProtocol.parameters[key]));
                                    foreach (CheckInPermission permission in permissions)
                                    {
                                        foreach (CheckInGate gate in permission.Gates)
                                        {
                                            // A reply gate's name holds a gate reference. On a
                                            // match, name becomes the gate's display name and ID
                                            // becomes the reference. For example, reply name "g7"
                                            // matching a gate with reference "g7" named "Front"
                                            // gives name "Front" and ID "g7". Only the first match
                                            // is used, and unmatched gates keep their name.
                                            List<AccessControlGate> tmpGates = gates.Where(x => x.reference == gate.name).ToList();
                                            if (tmpGates!=null && tmpGates.Count>0)
                                            {
                                                gate.name = tmpGates[0].name;
                                                gate.ID = tmpGates[0].reference;
                                            }
                                        }
                                    }

                                    // The parsed lists are discarded when the editor has already
                                    // been closed.
                                    if (_checkInPopUp != null)
                                    {
                                        _checkInPopUp.SetPermissions(permissions);
                                    }
                                }
                                break;
                            case "get_zones":
                                {
                                    List<CheckInZone> zones = CheckInZone.ToCheckInZones(LogicDataTunnelProtocol.DecodeBase64(logicDataTunnelProtocol.parameters[key]));

                                    if (_checkInPopUp != null)
                                    {
                                        _checkInPopUp.SetZones(zones);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while parsing or applying a reply is logged by message only, and
                // the keys not yet handled in that reply are skipped.
                Debug.Log(ex.Message);
            }
        }
    }
}
