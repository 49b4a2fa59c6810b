/*
 * Binds one climate node from the scene graph to its 3D row and, when the row asks for it, to a
 * full-screen popup of controls. The constructor wires the row and leaves the popup to the row's
 * popup-click event. That click builds the popup from whichever sub-nodes the climate node has:
 * power scenarios, on/off switch, timed thermostat, the mode, fan, vane and season combos, the set
 * point and the temperature. Each widget is linked to its node in both directions. Widget changes
 * call SetValue on the node, and node changes come back through onValueChangeCallback handlers
 * that either refresh a widget (Graphics) or forward the node through the Eve client (Model).
 * Popup close callbacks and Destroy remove those node subscriptions, and a scene reload destroys
 * any open popup objects.
 */
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Controller for one climate node. It holds the node, the client that dispatches values, the row,
/// and the popups. The popups stay null until the row's popup click builds them and go back to null
/// when they are closed, reloaded or destroyed.
/// </summary>
public class climaMVController : IBaseMVController {
    
    /// <summary>
    /// Model behind the row and popups. The handlers below read it without a null check, which is
    /// why Destroy detaches them before clearing this field.
    /// </summary>
    private Clima _climaNode;
    /// <summary>
    /// Client used by every Model branch of the node handlers to send the changed node through
    /// DispatchNodeValue.
    /// </summary>
    private IEveClientController _eve;
    private syvelinIGui3dEveRowClimaProController _climaRow;
    /// <summary>
    /// Shell of the climate popup. It is non-null only while that popup exists; a scene reload,
    /// Destroy or a close callback sets it back to null.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popUpGfx;
    /// <summary>
    /// Shell of the weekly temperature editor, which is opened from the chronothermostat row inside
    /// the climate popup. It is non-null only while the editor exists.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popUpChronoThermostatGfx;
    /// <summary>
    /// Content placed inside _popUpGfx. The node handlers write to it, so they are attached while
    /// it is built and detached in its close callback before it is set to null.
    /// </summary>
    private syvelinIGui3dEveClimaProController _climaPopUp;
    /// <summary>
    /// Content of the weekly editor. onPopUpValueChangeCallback writes to it and is attached only
    /// while the editor is open.
    /// </summary>
    private syvelinIGui3dEveChronothermostatProController _chronothermostatGfxPopUp;
    /// <summary>
    /// Optional. It is used only to refresh the current node after the edit UI removes this node.
    /// </summary>
    private msSceneController _msSceneController;
    /// <summary>
    /// Header icon for both popups: its texture, color and texture transform are copied to the
    /// climate popup and to the weekly editor.
    /// </summary>
    private Icon _tmpIcon;
    /// <summary>
    /// Keeps the exact delegate added to onReloadScene, so Destroy can remove that same instance.
    /// </summary>
    private mSceneControllerEvent _onReloadScene;

    /// <summary>
    /// Scratch color shared by every combo loop in the popup builder. Each item overwrites it
    /// before AddItem, so no value carries over between items.
    /// </summary>
    private UnityEngine.Color32 iconColor = UnityEngine.Color.clear;

    public IEveClientController Eve {
        get {
            return _eve;
        }
    }

    /// <summary>
    /// Returns the node's reference, or the string "-1" when no node is set, as after Destroy.
    /// </summary>
    public string referenceID {
        get {
            if (_climaNode != null) {
                return _climaNode.reference;
            }
            return "-1";
        }
    }

    public syvelinIGui3dEveRowClimaProController ClimaRow {
        get {
            return _climaRow;
        }
        set {
            _climaRow = value;
        }
    }

    /// <summary>
    /// Exposes the row as the generic GUI item that the interface expects. It is the same object as
    /// ClimaRow.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx {
        get {
            return _climaRow;
        }
    }

    public Clima ClimaNode {
        get {
            return _climaNode;
        }
        set {
            _climaNode = value;
        }
    }

    /// <summary>
    /// The same node as ClimaNode, typed as the scene-graph base.
    /// </summary>
    public Base nodeBase {
        get {
            return _climaNode;
        }
    }

    /// <summary>
    /// m_resources is not stored. The click lambda captures it and uses it for every texture lookup
    /// when a popup is built. closeLayerOnBack decides whether closing the climate popup also hides
    /// the popup layer. msSceneController may be null; it is then used only by the edit-UI removal,
    /// which checks it.
    /// </summary>
    public climaMVController(
        Clima climaNode,
        IEveClientController eve,
        syvelinIGui3dEveRowClimaProController climaRow,
		syvelin.Unity.ResourcesManager m_resources,
        Icon tmpIcon,
        bool closeLayerOnBack = true,
        msSceneController msSceneController = null) 
    {
        _climaNode = climaNode;
        _eve = eve;
        _climaRow = climaRow;
        _tmpIcon = tmpIcon;
        _msSceneController = msSceneController;

        // Applies the current edit mode once before subscribing, so the row starts in the right
        // timer state instead of waiting for the next mode change.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        // On a scene reload this handler only destroys the popup objects and clears their two
        // fields. It leaves the node subscriptions and _climaPopUp as they are.
        msSceneController.onReloadScene += _onReloadScene = () => {
            if (_popUpGfx != null) {
                UnityEngine.Object.Destroy(_popUpGfx.item.gameObject);
                _popUpGfx = null;
            }
            if (_popUpChronoThermostatGfx != null) {
                UnityEngine.Object.Destroy(_popUpChronoThermostatGfx.item.gameObject);
                _popUpChronoThermostatGfx = null;
            }
        };

        // Without both a row and a node nothing more is wired: there is no click handler, no
        // GUI-behaviour subscription, and the popup can never open.
        if (_climaRow != null && _climaNode != null) {
            _climaNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

			// Copies the node's bold flag to the row once, at construction.
			_climaRow.baseItemRow.boldText = _climaNode.boldText;

            // Builds a fresh popup on every popup click. The steps run in this order: shell,
            // content, power and switch icons, chronothermostat, combos, close callback, tuner and
            // temperature, then show. Every sub-node is optional and is handled only when it is
            // non-null.
            _climaRow.onClimaPopUpClick += (syvelinIGui3dEveRowClimaProController sender) => {
                _popUpGfx = msFactory.CreatePopUp();
                _popUpGfx.iconTexture = m_resources.GetTexture2D(_tmpIcon.srcId);
                // The shell covers the whole app area and is aligned to the screen before its
                // depth is set.
                _popUpGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _popUpGfx.item.AlignToScreen(msScreen.AlignmentMode);

                // Only the depth is changed, to -0.05; x and y keep the aligned position.
                _popUpGfx.item.transform.localPosition = new UnityEngine.Vector3(
                    _popUpGfx.item.transform.localPosition.x, 
                    _popUpGfx.item.transform.localPosition.y, 
                    -0.05f
                );
                // The header icon takes its own color only when enableColors is set. Otherwise it
                // is tinted white, which leaves the texture unchanged.
                if (_tmpIcon.enableColors) {
                    _popUpGfx.iconColor = new UnityEngine.Color32(
                                _tmpIcon.color.r,
                                _tmpIcon.color.g,
                                _tmpIcon.color.b,
                                _tmpIcon.color.a);
                } else {
                    _popUpGfx.iconColor = UnityEngine.Color.white;
                }
                _popUpGfx.iconTextureOffset = new UnityEngine.Vector2(_tmpIcon.textureTransform.offset[0], _tmpIcon.textureTransform.offset[1]);
                _popUpGfx.iconTextureSize = new UnityEngine.Vector2(_tmpIcon.textureTransform.size[0], _tmpIcon.textureTransform.size[1]);
                _popUpGfx.title = _climaNode.name;

                _climaPopUp = msFactory.CreateClima();
                // The content is one row shorter than the shell and is moved down by that row,
                // leaving the shell's top row uncovered. For example, a 1000-high shell with an
                // 80-high row gives 920-high content whose y is lowered by 80.
                _climaPopUp.item.size = new UnityEngine.Vector3(_popUpGfx.item.size.x, _popUpGfx.item.size.y - msUtility.CalculateHeightRow(0));
                // Depth is the shell's z minus 0.001, so with the shell at -0.05 the content sits
                // at -0.051.
                _climaPopUp.item.transform.localPosition = new UnityEngine.Vector3(
                        _popUpGfx.item.transform.localPosition.x,
                        _popUpGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0),
                        _popUpGfx.item.transform.localPosition.z - 0.001f);

                // Power-on icon. Both states take texture, size and offset from icons[0], so only
                // the color can differ. Without enableColors the states are white and the skin's
                // selection color; with enableColors both take the icon's color.
                IconModel iconOn = null;
                if (_climaNode.powerOnScenario != null)
                {
                    iconOn = new IconModel();
                    UnityEngine.Texture2D tex2dTextureOn = m_resources.GetTexture2D(_climaNode.powerOnScenario.icons[0].srcId);
                    UnityEngine.Texture2D tex2dTexturePressed = m_resources.GetTexture2D(_climaNode.powerOnScenario.icons[0].srcId);

                    UnityEngine.Vector3 v3SizeOn = new UnityEngine.Vector3(_climaNode.powerOnScenario.icons[0].textureTransform.size[0], _climaNode.powerOnScenario.icons[0].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetOn = new UnityEngine.Vector3(_climaNode.powerOnScenario.icons[0].textureTransform.offset[0], _climaNode.powerOnScenario.icons[0].textureTransform.offset[1]);
                    UnityEngine.Vector3 v3SizeOff = new UnityEngine.Vector3(_climaNode.powerOnScenario.icons[0].textureTransform.size[0], _climaNode.powerOnScenario.icons[0].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetOff = new UnityEngine.Vector3(_climaNode.powerOnScenario.icons[0].textureTransform.offset[0], _climaNode.powerOnScenario.icons[0].textureTransform.offset[1]);

                    UnityEngine.Color32 colorOn = UnityEngine.Color.white;
                    UnityEngine.Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                    if (_climaNode.powerOnScenario.icons[0].enableColors) {
                        colorOn = new UnityEngine.Color32(
                            _climaNode.powerOnScenario.icons[0].color.r,
                            _climaNode.powerOnScenario.icons[0].color.g,
                            _climaNode.powerOnScenario.icons[0].color.b,
                            _climaNode.powerOnScenario.icons[0].color.a);
                        colorOff = new UnityEngine.Color32(
                            _climaNode.powerOnScenario.icons[0].color.r,
                            _climaNode.powerOnScenario.icons[0].color.g,
                            _climaNode.powerOnScenario.icons[0].color.b,
                            _climaNode.powerOnScenario.icons[0].color.a);
                    }

                    // The two false flags, the -1 and EEditMode.Normal are passed the same way for
                    // every icon built in this method.
                    iconOn.Init(tex2dTextureOn, v3SizeOn, v3OffsetOn, colorOn, tex2dTexturePressed, v3SizeOff, v3OffsetOff, colorOff, _climaNode.powerOnScenario.usertitle, false, false, -1, EEditMode.Normal);

                    // Two-way link. Node changes reach onSwitchOnChange, and the popup switch
                    // writes 1 when on or 0 when off back to the node. The node side is removed in
                    // the close callback.
                    _climaNode.powerOnScenario.onValueChangeCallback += onSwitchOnChange;
                    _climaPopUp.SwitchOnScenario.onValueChangeCallback += (syvelinIGui3dEveRowScenarioProController senders) => {
                        if (senders.GetValue())
                            _climaNode.powerOnScenario.SetValue(1);
                        else
                            _climaNode.powerOnScenario.SetValue(0);
                    };
                }
                // Power-off icon, built exactly like the power-on icon but from powerOffScenario.
                IconModel iconOff = null;
                if (_climaNode.powerOffScenario != null)
                {
                    iconOff = new IconModel();
                    UnityEngine.Texture2D tex2dTextureOn = m_resources.GetTexture2D(_climaNode.powerOffScenario.icons[0].srcId);
                    UnityEngine.Texture2D tex2dTexturePressed = m_resources.GetTexture2D(_climaNode.powerOffScenario.icons[0].srcId);

                    UnityEngine.Vector3 v3SizeOn = new UnityEngine.Vector3(_climaNode.powerOffScenario.icons[0].textureTransform.size[0], _climaNode.powerOffScenario.icons[0].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetOn = new UnityEngine.Vector3(_climaNode.powerOffScenario.icons[0].textureTransform.offset[0], _climaNode.powerOffScenario.icons[0].textureTransform.offset[1]);
                    UnityEngine.Vector3 v3SizeOff = new UnityEngine.Vector3(_climaNode.powerOffScenario.icons[0].textureTransform.size[0], _climaNode.powerOffScenario.icons[0].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetOff = new UnityEngine.Vector3(_climaNode.powerOffScenario.icons[0].textureTransform.offset[0], _climaNode.powerOffScenario.icons[0].textureTransform.offset[1]);

                    UnityEngine.Color32 colorOn = UnityEngine.Color.white;
                    UnityEngine.Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                    if (_climaNode.powerOffScenario.icons[0].enableColors) {
                        colorOn = new UnityEngine.Color32(
                            _climaNode.powerOffScenario.icons[0].color.r,
                            _climaNode.powerOffScenario.icons[0].color.g,
                            _climaNode.powerOffScenario.icons[0].color.b,
                            _climaNode.powerOffScenario.icons[0].color.a);
                        colorOff = new UnityEngine.Color32(
                            _climaNode.powerOffScenario.icons[0].color.r,
                            _climaNode.powerOffScenario.icons[0].color.g,
                            _climaNode.powerOffScenario.icons[0].color.b,
                            _climaNode.powerOffScenario.icons[0].color.a);
                    }

                    iconOff.Init(tex2dTextureOn, v3SizeOn, v3OffsetOn, colorOn, tex2dTexturePressed, v3SizeOff, v3OffsetOff, colorOff, _climaNode.powerOffScenario.usertitle, false, false, -1, EEditMode.Normal);

                    // Same two-way link as the power-on scenario, through onSwitchOffChange and
                    // the SwitchOffScenario row.
                    _climaNode.powerOffScenario.onValueChangeCallback += onSwitchOffChange;
                    _climaPopUp.SwitchOffScenario.onValueChangeCallback += (syvelinIGui3dEveRowScenarioProController senders) => {
                        if (senders.GetValue())
                            _climaNode.powerOffScenario.SetValue(1);
                        else
                            _climaNode.powerOffScenario.SetValue(0);
                    };
                }

                // On/off switch icon. The texture of both states comes from icons[0], while size,
                // offset and color of the second state come from icons[1], so the switch needs at
                // least two icons. Each state's color falls back separately: white for the first,
                // the selection color for the second.
                IconModel iconSwitch = null;
                bool isOnOffActive = false;
                if (_climaNode.onOffSwitch != null) {
                    iconSwitch = new IconModel();
                    UnityEngine.Texture2D tex2dTextureOn = m_resources.GetTexture2D(_climaNode.onOffSwitch.icons[0].srcId);
                    UnityEngine.Texture2D tex2dTexturePressed = m_resources.GetTexture2D(_climaNode.onOffSwitch.icons[0].srcId);

                    UnityEngine.Vector3 v3SizeOn = new UnityEngine.Vector3(_climaNode.onOffSwitch.icons[0].textureTransform.size[0], _climaNode.onOffSwitch.icons[0].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetOn = new UnityEngine.Vector3(_climaNode.onOffSwitch.icons[0].textureTransform.offset[0], _climaNode.onOffSwitch.icons[0].textureTransform.offset[1]);
                    UnityEngine.Vector3 v3SizeOff = new UnityEngine.Vector3(_climaNode.onOffSwitch.icons[1].textureTransform.size[0], _climaNode.onOffSwitch.icons[1].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetOff = new UnityEngine.Vector3(_climaNode.onOffSwitch.icons[1].textureTransform.offset[0], _climaNode.onOffSwitch.icons[1].textureTransform.offset[1]);

                    UnityEngine.Color32 colorOn = UnityEngine.Color.white;
                    UnityEngine.Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                    if (_climaNode.onOffSwitch.icons[0].enableColors)
                    {
                        colorOn = new UnityEngine.Color32(
                            _climaNode.onOffSwitch.icons[0].color.r,
                            _climaNode.onOffSwitch.icons[0].color.g,
                            _climaNode.onOffSwitch.icons[0].color.b,
                            _climaNode.onOffSwitch.icons[0].color.a);
                    }
                    if (_climaNode.onOffSwitch.icons[1].enableColors)
                    {
                        colorOff = new UnityEngine.Color32(
                            _climaNode.onOffSwitch.icons[1].color.r,
                            _climaNode.onOffSwitch.icons[1].color.g,
                            _climaNode.onOffSwitch.icons[1].color.b,
                            _climaNode.onOffSwitch.icons[1].color.a);
                    }

                    iconSwitch.Init(tex2dTextureOn, v3SizeOn, v3OffsetOn, colorOn, tex2dTexturePressed, v3SizeOff, v3OffsetOff, colorOff, _climaNode.onOffSwitch.usertitle, false, false, -1, EEditMode.Normal);

                    // Same two-way link pattern: the node reports to onSwitchOnOffChange, and the
                    // switch row writes 1 or 0.
                    _climaNode.onOffSwitch.onValueChangeCallback += onSwitchOnOffChange;
                    _climaPopUp.SwitchOnOff.onValueChangeCallback += (syvelinIGui3dEveRowSwitchProController senders) => {
                        if (senders.GetValue())
                            _climaNode.onOffSwitch.SetValue(1);
                        else
                            _climaNode.onOffSwitch.SetValue(0);
                    };
                    // Initial state for SetIcon: a value of 1 gives true and 0 gives false. Any
                    // other value, or a missing switch, keeps the default false.
                    if (_climaNode.onOffSwitch.value == 0)
                    {
                        isOnOffActive = false;
                    } else if (_climaNode.onOffSwitch.value == 1)
                    {
                        isOnOffActive = true;
                    }
                }

                // [START] Chronothermostat Feature
                IconModel iconSwitchChronothermostat = null;
                // Copy, paste and edit icons are created even without a timed thermostat. They are
                // initialized only in the block below, and are passed to SetIcon either way.
                IconModel iconCopy = new IconModel();
                IconModel iconPaste = new IconModel();
                IconModel iconEdit = new IconModel();
                bool isChronothermostatActive = false;

                // The timed thermostat expects at least five icons: 0 and 1 are the two states of
                // its switch, 2 is copy, 3 is paste and 4 is edit.
                if (_climaNode.timedThermostat != null) {
                    iconSwitchChronothermostat = new IconModel();
                    UnityEngine.Texture2D tex2dTextureRow1 = m_resources.GetTexture2D(_climaNode.timedThermostat.icons[0].srcId);
                    UnityEngine.Texture2D tex2dTextureRow2 = m_resources.GetTexture2D(_climaNode.timedThermostat.icons[1].srcId);

                    UnityEngine.Vector3 v3SizeRow1 = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[0].textureTransform.size[0], _climaNode.timedThermostat.icons[0].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetRow1 = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[0].textureTransform.offset[0], _climaNode.timedThermostat.icons[0].textureTransform.offset[1]);
                    UnityEngine.Vector3 v3SizeRow2 = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[1].textureTransform.size[0], _climaNode.timedThermostat.icons[1].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetRow2 = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[1].textureTransform.offset[0], _climaNode.timedThermostat.icons[1].textureTransform.offset[1]);

                    UnityEngine.Color32 colorRow1 = UnityEngine.Color.white;
                    // Unlike the on/off switch, each of the two rows here has its own texture
                    // (icons[0] and icons[1]) as well as its own size, offset and color.
                    UnityEngine.Color32 colorRow2 = syvelin.Unity.Gui.System.skin.selectionColor;
                    if (_climaNode.timedThermostat.icons[0].enableColors) {
                        colorRow1 = new UnityEngine.Color32(
                            _climaNode.timedThermostat.icons[0].color.r,
                            _climaNode.timedThermostat.icons[0].color.g,
                            _climaNode.timedThermostat.icons[0].color.b,
                            _climaNode.timedThermostat.icons[0].color.a);
                    }
                    if (_climaNode.timedThermostat.icons[1].enableColors)
                    {
                        colorRow2 = new UnityEngine.Color32(
                            _climaNode.timedThermostat.icons[1].color.r,
                            _climaNode.timedThermostat.icons[1].color.g,
                            _climaNode.timedThermostat.icons[1].color.b,
                            _climaNode.timedThermostat.icons[1].color.a);
                    }

                    iconSwitchChronothermostat.Init(tex2dTextureRow1, v3SizeRow1, v3OffsetRow1, colorRow1, tex2dTextureRow2, v3SizeRow2, v3OffsetRow2, colorRow2, _climaNode.timedThermostat.usertitle, false, false, -1, EEditMode.Normal);

                    //Icone chronothermostat
                    UnityEngine.Texture2D tex2dTextureCopy = m_resources.GetTexture2D(_climaNode.timedThermostat.icons[2].srcId);
                    UnityEngine.Vector3 v3SizeCopy = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[2].textureTransform.size[0], _climaNode.timedThermostat.icons[2].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetCopy = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[2].textureTransform.offset[0], _climaNode.timedThermostat.icons[2].textureTransform.offset[1]);
                    UnityEngine.Color32 colorCopy = UnityEngine.Color.white;
                    if (_climaNode.timedThermostat.icons[2].enableColors)
                    {
                        colorCopy = new UnityEngine.Color32(
                            _climaNode.timedThermostat.icons[2].color.r,
                            _climaNode.timedThermostat.icons[2].color.g,
                            _climaNode.timedThermostat.icons[2].color.b,
                            _climaNode.timedThermostat.icons[2].color.a);
                    }
                    // Single-state icon: it has no second texture, zero size and offset, a clear
                    // color and an empty title. Paste and edit below are built the same way.
                    iconCopy.Init(tex2dTextureCopy, v3SizeCopy, v3OffsetCopy, colorCopy, null, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, UnityEngine.Color.clear, "", false, false, -1, EEditMode.Normal);

                    UnityEngine.Texture2D tex2dTexturePaste = m_resources.GetTexture2D(_climaNode.timedThermostat.icons[3].srcId);
                    UnityEngine.Vector3 v3SizePaste = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[3].textureTransform.size[0], _climaNode.timedThermostat.icons[3].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetPaste = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[3].textureTransform.offset[0], _climaNode.timedThermostat.icons[3].textureTransform.offset[1]);
                    UnityEngine.Color32 colorPaste = UnityEngine.Color.white;
                    if (_climaNode.timedThermostat.icons[3].enableColors)
                    {
                        colorPaste = new UnityEngine.Color32(
                            _climaNode.timedThermostat.icons[3].color.r,
                            _climaNode.timedThermostat.icons[3].color.g,
                            _climaNode.timedThermostat.icons[3].color.b,
                            _climaNode.timedThermostat.icons[3].color.a);
                    }
                    iconPaste.Init(tex2dTexturePaste, v3SizePaste, v3OffsetPaste, colorPaste, null, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, UnityEngine.Color.clear, "", false, false, -1, EEditMode.Normal);

                    UnityEngine.Texture2D tex2dTextureEdit = m_resources.GetTexture2D(_climaNode.timedThermostat.icons[4].srcId);
                    UnityEngine.Vector3 v3SizeEdit = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[4].textureTransform.size[0], _climaNode.timedThermostat.icons[4].textureTransform.size[1]);
                    UnityEngine.Vector3 v3OffsetEdit = new UnityEngine.Vector3(_climaNode.timedThermostat.icons[4].textureTransform.offset[0], _climaNode.timedThermostat.icons[4].textureTransform.offset[1]);
                    UnityEngine.Color32 colorEdit = UnityEngine.Color.white;
                    if (_climaNode.timedThermostat.icons[4].enableColors)
                    {
                        colorEdit = new UnityEngine.Color32(
                            _climaNode.timedThermostat.icons[4].color.r,
                            _climaNode.timedThermostat.icons[4].color.g,
                            _climaNode.timedThermostat.icons[4].color.b,
                            _climaNode.timedThermostat.icons[4].color.a);
                    }
                    iconEdit.Init(tex2dTextureEdit, v3SizeEdit, v3OffsetEdit, colorEdit, null, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, UnityEngine.Color.clear, "", false, false, -1, EEditMode.Normal);

                    // Initial chronothermostat state: mode 1 means active and 0 inactive. Other
                    // values keep false.
                    if (_climaNode.timedThermostat.mode == 0)
                    {
                        isChronothermostatActive = false;
                    }
                    else if (_climaNode.timedThermostat.mode == 1)
                    {
                        isChronothermostatActive = true;
                    }

                    // The chronothermostat switch row in the climate popup toggles the node
                    // between 1 and 0.
                    _climaPopUp.Chronothermostat.onValueChangeCallback += (syvelinIGui3dEveRowChronothermostatProController senderTimedThermostat) =>
                    {
                        if (senderTimedThermostat.GetValue())
                            _climaNode.timedThermostat.SetValue(1);
                        else
                            _climaNode.timedThermostat.SetValue(0);
                    };

                    // Opening the weekly editor builds a second popup while the climate popup is
                    // still open. Its header uses the tmpIcon parameter captured at construction,
                    // which is the same object stored in _tmpIcon.
                    _climaPopUp.Chronothermostat.onChronothermostatPopUpClick += (syvelinIGui3dEveRowChronothermostatProController senderTimedThermostat) =>
                    {
                        _popUpChronoThermostatGfx = msFactory.CreatePopUp();
                        _popUpChronoThermostatGfx.iconTexture = m_resources.GetTexture2D(tmpIcon.srcId);
                        if (tmpIcon.enableColors)
                        {
                            _popUpChronoThermostatGfx.iconColor = new UnityEngine.Color32(
                                        tmpIcon.color.r,
                                        tmpIcon.color.g,
                                        tmpIcon.color.b,
                                        tmpIcon.color.a);
                        } else
                        {
                            _popUpChronoThermostatGfx.iconColor = UnityEngine.Color.white;
                        }
                        _popUpChronoThermostatGfx.iconTextureOffset = new UnityEngine.Vector2(tmpIcon.textureTransform.offset[0], tmpIcon.textureTransform.offset[1]);
                        _popUpChronoThermostatGfx.iconTextureSize = new UnityEngine.Vector2(tmpIcon.textureTransform.size[0], tmpIcon.textureTransform.size[1]);
                        // The editor's title is the timed thermostat's name, and it is also passed
                        // to CreateChronothermostat below.
                        _popUpChronoThermostatGfx.title = _climaNode.timedThermostat.name;
                        
                        // The editor shell is set to depth -1, further along negative z than the
                        // climate popup at -0.05. Its content goes one more unit to -2.
                        _popUpChronoThermostatGfx.item.transform.localPosition = new UnityEngine.Vector3(
                        _popUpChronoThermostatGfx.item.transform.localPosition.x,
                        _popUpChronoThermostatGfx.item.transform.localPosition.y,
                        -1f);

                        // The content gets the edit, copy, paste and switch icons built above.
                        // Like the climate content, it is one row shorter and one row lower than
                        // its shell.
                        _chronothermostatGfxPopUp = msFactory.CreateChronothermostat(_popUpChronoThermostatGfx.title);
                        _chronothermostatGfxPopUp.SetIcon(iconEdit, iconCopy, iconPaste, iconSwitchChronothermostat);
                        _chronothermostatGfxPopUp.item.size = new UnityEngine.Vector3(_popUpChronoThermostatGfx.item.size.x, _popUpChronoThermostatGfx.item.size.y - msUtility.CalculateHeightRow(0));
                        _chronothermostatGfxPopUp.item.transform.localPosition = new UnityEngine.Vector3(
                                _popUpChronoThermostatGfx.item.transform.localPosition.x,
                                _popUpChronoThermostatGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0),
                                _popUpChronoThermostatGfx.item.transform.localPosition.z - 1f);

                        // The content is added to the shell's list before its limits and values
                        // are set.
                        _popUpChronoThermostatGfx.list.AddItem(_chronothermostatGfxPopUp);

                        // Set config params
                        _chronothermostatGfxPopUp.valueMin = _climaNode.timedThermostat.min;
                        _chronothermostatGfxPopUp.valueMax = _climaNode.timedThermostat.max;
                        _chronothermostatGfxPopUp.valueStep = _climaNode.timedThermostat.step;
                        // The limits are copied first. The state then follows mode: 1 turns it on,
                        // 0 off, and other values leave it untouched. Finally the full temperature
                        // table is loaded.
                        if (_climaNode.timedThermostat.mode == 0)
                        {
                            _chronothermostatGfxPopUp.SetValue(false);
                        } else if (_climaNode.timedThermostat.mode == 1)
                        {
                            _chronothermostatGfxPopUp.SetValue(true);
                        }

                        _chronothermostatGfxPopUp.SetValue(_climaNode.timedThermostat.temperatures);

                        // The editor is shown before its callbacks are assigned. Its widget
                        // callbacks and the node subscription are attached right after this call.
                        syvelin.Unity.Gui.System.ShowLayerPopUp(_popUpChronoThermostatGfx);

                        // Closing the editor destroys its content object. It removes
                        // onPopUpValueChangeCallback from the node when the node and its
                        // thermostat still exist, and clears the popup fields.
                        _popUpChronoThermostatGfx.onClosePopUp = s => {
                            UnityEngine.Object.Destroy(_chronothermostatGfxPopUp.item.gameObject);

                            _chronothermostatGfxPopUp = null;

                            if (_climaNode != null && _climaNode.timedThermostat != null) {
								_climaNode.timedThermostat.onValueChangeCallback -= onPopUpValueChangeCallback;
                            }

                            _popUpChronoThermostatGfx = null;
                            _popUpGfx = null;
                        };

                        // The editor's state toggle writes 1 or 0 to the timed thermostat.
                        _chronothermostatGfxPopUp.onStateChangeCallback = (syvelinIGui3dEveChronothermostatProController sende) => {
                            if (sende.GetStateValue())
                                _climaNode.timedThermostat.SetValue(1);
                            else
                                _climaNode.timedThermostat.SetValue(0);
                        };
                        // A single cell edit sends its day, hour and temperature to the node.
                        _chronothermostatGfxPopUp.onTemperatureChangeCallback = (syvelinIGui3dEveChronothermostatProController send, int day, int hour, float value) => {
                            _climaNode.timedThermostat.SetValue(day, hour, value);
                        };
                        // A bulk edit sends the whole table read from the widget.
                        _chronothermostatGfxPopUp.onTemperaturesChangeCallback = (syvelinIGui3dEveChronothermostatProController sen) => {
                            _climaNode.timedThermostat.SetValue(sen.GetTemperaturesValue());
                        };
                        // This is attached on every open and removed on every close, so node
                        // updates refresh the editor only while it is open.
                        _climaNode.timedThermostat.onValueChangeCallback += onPopUpValueChangeCallback;
                    };

                    // Attached once per climate popup build so the chronothermostat switch row
                    // follows the node. The climate popup's close callback removes it.
                    _climaNode.timedThermostat.onValueChangeCallback += onTimedThermostatChange;
                }

                // -- Chronothermostat Feature

                _climaPopUp.SetIcon(iconOff, iconOn, iconSwitchChronothermostat, iconCopy, iconPaste, iconEdit, iconSwitch, isChronothermostatActive, isOnOffActive);
                // Titles for the combo drop-downs: title for mode, R1 for fan speed, R2 for the
                // vertical vane, R3 for the horizontal vane and R4 for season. A missing combo
                // leaves its title empty.
                string title = "";
                string titleR1 = "";
                string titleR2 = "";
                string titleR3 = "";
                string titleR4 = "";

                #region Combo
                if (_climaNode.mode != null) {
                    // Adds one drop-down item per description, with an empty label and the icon at
                    // the same index, so icons needs at least as many entries as descriptions.
                    // Item index i stands for combo value i.
                    for (int i = 0; i < _climaNode.mode.descriptions.Count; i++) {
                        UnityEngine.Texture2D tex2dTexture = m_resources.GetTexture2D(_climaNode.mode.icons[i].srcId);
                        if (_climaNode.mode.icons[i].enableColors) {
                            iconColor = new UnityEngine.Color32(
                                _climaNode.mode.icons[i].color.r,
                                _climaNode.mode.icons[i].color.g,
                                _climaNode.mode.icons[i].color.b,
                                _climaNode.mode.icons[i].color.a);
                        } else {
                            iconColor = UnityEngine.Color.white;
                        }
                        _climaPopUp.ModeDropDown.AddItem("", iconColor, tex2dTexture, msUtility.textureTransform(_climaNode.mode.icons[i].textureTransform.size, _climaNode.mode.icons[i].textureTransform.offset));
                    }
                    // The selection is set from the node before the change handler is attached, so
                    // this setup step cannot write back to the node.
                    _climaPopUp.ModeDropDown.selectedItem = _climaNode.mode.value;
                    _climaPopUp.ModeDropDown.Update();

                    _climaPopUp.ModeDropDown.onSelectionChangedCallback += (syvelinIGui3dDropDownProController senders) => {
                        // The selected index is cast to byte before SetValue. For example,
                        // choosing the third item sends 2.
                        _climaNode.mode.SetValue((byte) senders.selectedItem);
                    };

                    // Node changes move the selection back through onModeChange.
                    _climaNode.mode.onValueChangeCallback += onModeChange;

                    title = _climaNode.mode.usertitle;
                }

                // Fan speed repeats the mode pattern with its own drop-down, handler and title.
                if (_climaNode.fanSpeed != null) {
                    for (int i = 0; i < _climaNode.fanSpeed.descriptions.Count; i++) {
                        UnityEngine.Texture2D tex2dTexture = m_resources.GetTexture2D(_climaNode.fanSpeed.icons[i].srcId);
                        if (_climaNode.fanSpeed.icons[i].enableColors) {
                            iconColor = new UnityEngine.Color32(
                                _climaNode.fanSpeed.icons[i].color.r,
                                _climaNode.fanSpeed.icons[i].color.g,
                                _climaNode.fanSpeed.icons[i].color.b,
                                _climaNode.fanSpeed.icons[i].color.a);
                        } else {
                            iconColor = UnityEngine.Color.white;
                        }
                        _climaPopUp.FanSpeedDropDown.AddItem("", iconColor, tex2dTexture, msUtility.textureTransform(_climaNode.fanSpeed.icons[i].textureTransform.size, _climaNode.fanSpeed.icons[i].textureTransform.offset));
                    }
                    _climaPopUp.FanSpeedDropDown.selectedItem = _climaNode.fanSpeed.value;
                    _climaPopUp.FanSpeedDropDown.Update();

                    _climaPopUp.FanSpeedDropDown.onSelectionChangedCallback += (syvelinIGui3dDropDownProController senders) => {
                        _climaNode.fanSpeed.SetValue((byte)senders.selectedItem);
                    };

                    _climaNode.fanSpeed.onValueChangeCallback += onFanSpeedChange;

                    titleR1 = _climaNode.fanSpeed.usertitle;
                }

                // The vertical vane position follows the same pattern and fills titleR2.
                if (_climaNode.verticalVanePosition != null) {
                    for (int i = 0; i < _climaNode.verticalVanePosition.descriptions.Count; i++) {
                        UnityEngine.Texture2D tex2dTexture = m_resources.GetTexture2D(_climaNode.verticalVanePosition.icons[i].srcId);
                        if (_climaNode.verticalVanePosition.icons[i].enableColors) {
                            iconColor = new UnityEngine.Color32(
                                _climaNode.verticalVanePosition.icons[i].color.r,
                                _climaNode.verticalVanePosition.icons[i].color.g,
                                _climaNode.verticalVanePosition.icons[i].color.b,
                                _climaNode.verticalVanePosition.icons[i].color.a);
                        } else {
                            iconColor = UnityEngine.Color.white;
                        }
                        _climaPopUp.VerticalVanePositionDropDown.AddItem("", iconColor, tex2dTexture, msUtility.textureTransform(_climaNode.verticalVanePosition.icons[i].textureTransform.size, _climaNode.verticalVanePosition.icons[i].textureTransform.offset));
                    }
                    _climaPopUp.VerticalVanePositionDropDown.selectedItem = _climaNode.verticalVanePosition.value;
                    _climaPopUp.VerticalVanePositionDropDown.Update();

                    _climaPopUp.VerticalVanePositionDropDown.onSelectionChangedCallback += (syvelinIGui3dDropDownProController senders) => {
                        _climaNode.verticalVanePosition.SetValue((byte)senders.selectedItem);
                    };

                    _climaNode.verticalVanePosition.onValueChangeCallback += onVerticalVanePositionChange;

                    titleR2 = _climaNode.verticalVanePosition.usertitle;
                }

                // The horizontal vane position follows the same pattern and fills titleR3.
                if (_climaNode.horizontalVanePosition != null) {
                    for (int i = 0; i < _climaNode.horizontalVanePosition.descriptions.Count; i++) {
                        UnityEngine.Texture2D tex2dTexture = m_resources.GetTexture2D(_climaNode.horizontalVanePosition.icons[i].srcId);
                        if (_climaNode.horizontalVanePosition.icons[i].enableColors) {
                            iconColor = new UnityEngine.Color32(
                                _climaNode.horizontalVanePosition.icons[i].color.r,
                                _climaNode.horizontalVanePosition.icons[i].color.g,
                                _climaNode.horizontalVanePosition.icons[i].color.b,
                                _climaNode.horizontalVanePosition.icons[i].color.a);
                        } else {
                            iconColor = UnityEngine.Color.white;
                        }
                        _climaPopUp.HorizontalVanePositionDropDown.AddItem("", iconColor, tex2dTexture, msUtility.textureTransform(_climaNode.horizontalVanePosition.icons[i].textureTransform.size, _climaNode.horizontalVanePosition.icons[i].textureTransform.offset));
                    }
                    _climaPopUp.HorizontalVanePositionDropDown.selectedItem = _climaNode.horizontalVanePosition.value;
                    _climaPopUp.HorizontalVanePositionDropDown.Update();

                    _climaPopUp.HorizontalVanePositionDropDown.onSelectionChangedCallback += (syvelinIGui3dDropDownProController senders) => {
                        _climaNode.horizontalVanePosition.SetValue((byte)senders.selectedItem);
                    };

                    _climaNode.horizontalVanePosition.onValueChangeCallback += onHorizontalVanePositionChange;

                    titleR3 = _climaNode.horizontalVanePosition.usertitle;
                }

                // Season follows the same pattern and fills titleR4.
                if (_climaNode.season != null) {
                    for (int i = 0; i < _climaNode.season.descriptions.Count; i++) {
                        UnityEngine.Texture2D tex2dTexture = m_resources.GetTexture2D(_climaNode.season.icons[i].srcId);
                        if (_climaNode.season.icons[i].enableColors) {
                            iconColor = new UnityEngine.Color32(
                                _climaNode.season.icons[i].color.r,
                                _climaNode.season.icons[i].color.g,
                                _climaNode.season.icons[i].color.b,
                                _climaNode.season.icons[i].color.a);
                        } else {
                            iconColor = UnityEngine.Color.white;
                        }
                        _climaPopUp.SeasonDropDown.AddItem("", iconColor, tex2dTexture, msUtility.textureTransform(_climaNode.season.icons[i].textureTransform.size, _climaNode.season.icons[i].textureTransform.offset));
                    }
                    _climaPopUp.SeasonDropDown.selectedItem = _climaNode.season.value;
                    _climaPopUp.SeasonDropDown.Update();

                    _climaPopUp.SeasonDropDown.onSelectionChangedCallback += (syvelinIGui3dDropDownProController senders) => {
                        _climaNode.season.SetValue((byte)senders.selectedItem);
                    };

                    _climaNode.season.onValueChangeCallback += onSeasonChange;

                    titleR4 = _climaNode.season.usertitle;
                }

                // The titles are applied once, after all combos, so missing combos pass empty
                // strings.
                _climaPopUp.SetDropDownText(title, titleR1, titleR2, titleR3, titleR4);

                #endregion 

                // The content is added to the shell before the close callback is set and the
                // remaining rows are configured. The shell is shown only at the end.
                _popUpGfx.list.AddItem(_climaPopUp);
                // Removes every node-to-view callback added while building, so a closed popup
                // stops receiving updates.
                _popUpGfx.onClosePopUp = s => {
                    // When the node is already null, as after Destroy, the unsubscription is
                    // skipped but the fields below are still cleared.
                    if (_climaNode != null) {
                        if (_climaNode.powerOnScenario != null) {
                            _climaNode.powerOnScenario.onValueChangeCallback -= onSwitchOnChange;
                        }
                        if (_climaNode.powerOffScenario != null) {
                            _climaNode.powerOffScenario.onValueChangeCallback -= onSwitchOffChange;
                        }
                        if (_climaNode.fanSpeed != null) {
                            _climaNode.fanSpeed.onValueChangeCallback -= onFanSpeedChange;
                        }
                        if (_climaNode.mode != null) {
                            _climaNode.mode.onValueChangeCallback -= onModeChange;
                        }
                        if (_climaNode.season != null) {
                            _climaNode.season.onValueChangeCallback -= onSeasonChange;
                        }
                        // The temperature and set-point handlers are attached later in this
                        // builder, so they are also removed here. Removing a handler that was
                        // never added leaves the event unchanged.
                        if (_climaNode.temperature != null) {
                            _climaNode.temperature.onValueChangeCallback -= onTemperatureChange;
                        }
                        if (_climaNode.setPoint != null) {
                            _climaNode.setPoint.onValueChangeCallback -= onTunerChange;
                        }
                        if (_climaNode.verticalVanePosition != null) {
                            _climaNode.verticalVanePosition.onValueChangeCallback -= onVerticalVanePositionChange;
                        }
                        if (_climaNode.horizontalVanePosition != null) {
                            _climaNode.horizontalVanePosition.onValueChangeCallback -= onHorizontalVanePositionChange;
                        }
                        if (_climaNode.onOffSwitch != null)
                        {
                            _climaNode.onOffSwitch.onValueChangeCallback -= onSwitchOnOffChange;
                        }
                        // onPopUpValueChangeCallback is not removed here; the editor's own close
                        // callback removes it.
                        if (_climaNode.timedThermostat != null)
                        {
                            _climaNode.timedThermostat.onValueChangeCallback -= onTimedThermostatChange;
                        }
                    }

                    // Hides the popup layer only when the constructor was asked to do so, which is
                    // the default.
                    if (closeLayerOnBack) {
                        syvelin.Unity.Gui.System.HideLayerPopUp();
                    }

                    // Clearing these marks the climate popup as closed. The handlers removed above
                    // no longer run, so they never see the null content.
                    _climaPopUp = null;
                    _popUpGfx = null;
                };

                #region Temperature
                //Tuner
                if (_climaNode.setPoint != null) {
                    // The tuner's range and step come from the set point. The initial value is set
                    // before the widget handler is attached, so it is not echoed back to the node.
                    _climaPopUp.Tuner.maxValue = _climaNode.setPoint.max;
                    _climaPopUp.Tuner.minValue = _climaNode.setPoint.min;
                    _climaPopUp.Tuner.increment = _climaNode.setPoint.step;
                    // The unit is a degree sign followed by C.
                    _climaPopUp.Tuner.measurementUnit = "\u00b0" + "C";
                    _climaPopUp.Tuner.SetValue(_climaNode.setPoint.value);

                    _climaPopUp.Tuner.onValueChangeCallback += (syvelinIGui3dEveRowTunerProController senderTuner) => {
                        // The widget value is cast to float before it is written to the set point.
                        _climaNode.setPoint.SetValue((float)senderTuner.GetValue());
                    };

                    _climaNode.setPoint.onValueChangeCallback += onTunerChange;
                } else {
                    // Without a set point the tuner is zeroed with no unit, and no handlers are
                    // attached.
                    _climaPopUp.Tuner.maxValue = 0;
                    _climaPopUp.Tuner.minValue = 0;
                    _climaPopUp.Tuner.increment = 0;
                    _climaPopUp.Tuner.measurementUnit = "";
                    _climaPopUp.Tuner.SetValue(0);
                }

                //Info
                if (_climaNode.temperature != null) {
                    // The label comes from the temperature node's name. The value is formatted
                    // with its TextFormat when that has entries, otherwise the raw value is shown.
                    _climaPopUp.temperatureLabel = _climaNode.temperature.name;
                    if (_climaNode.temperature.TextFormat.Count > 0) {
                        _climaPopUp.TextTemperatureValue.text.text = msUtility.AsTextFormatString(_climaNode.temperature.value, msUtility.AsMSTextFormat(_climaNode.temperature.TextFormat));
                    } else {
                        _climaPopUp.TextTemperatureValue.text.text = _climaNode.temperature.value;
                    }
                    _climaPopUp.TextTemperatureValue.text.Update();

                    // From here on, value changes reach onTemperatureChange; the close callback
                    // removes it again.
                    _climaNode.temperature.onValueChangeCallback += onTemperatureChange;
                } else {
                    // With no temperature node the display is disabled instead of being left
                    // empty.
                    _climaPopUp.isTemperatureEnabled = false;
                }
                #endregion

                // The shell is shown only after every row is configured, and then the content is
                // refreshed.
                syvelin.Unity.Gui.System.ShowLayerPopUp(_popUpGfx);
                _climaPopUp.Update();
            };
            // A plain click goes to onBuildOptions, which acts only in EditUI mode.
            _climaRow.onClickComponentCallback += onBuildOptions;

            // Called after onGuiBehaviourChangeCallback is attached, so any change it reports
            // reaches the row.
            _climaNode.ComputeGuiBehaviour();
        }
    }

    /// <summary>
    /// Reverses the constructor and tears down any open popups. It removes the edit-mode and reload
    /// handlers and every node handler this class may have attached, destroys open popup objects,
    /// and drops its references. Afterwards referenceID returns "-1".
    /// </summary>
    public void Destroy() {
        msUtility.onChangeEditMode -= onChangeEditMode;
        // Removes the same delegate instance that was stored in the constructor.
        msSceneController.onReloadScene -= _onReloadScene;

        if (_climaNode != null) {
            if (_climaNode.powerOnScenario != null) {
                _climaNode.powerOnScenario.onValueChangeCallback -= onSwitchOnChange;
            }
            if (_climaNode.powerOffScenario != null) {
                _climaNode.powerOffScenario.onValueChangeCallback -= onSwitchOffChange;
            }
            if (_climaNode.onOffSwitch != null)
            {
                _climaNode.onOffSwitch.onValueChangeCallback -= onSwitchOnOffChange;
            }
            if (_climaNode.fanSpeed != null) {
                _climaNode.fanSpeed.onValueChangeCallback -= onFanSpeedChange;
            }
            if (_climaNode.mode != null) {
                _climaNode.mode.onValueChangeCallback -= onModeChange;
            }
            if (_climaNode.season != null) {
                _climaNode.season.onValueChangeCallback -= onSeasonChange;
            }
            if (_climaNode.verticalVanePosition != null) {
                _climaNode.verticalVanePosition.onValueChangeCallback -= onVerticalVanePositionChange;
            }
            if (_climaNode.horizontalVanePosition != null) {
                _climaNode.horizontalVanePosition.onValueChangeCallback -= onHorizontalVanePositionChange;
            }
            if (_climaNode.temperature != null) {
                _climaNode.temperature.onValueChangeCallback -= onTemperatureChange;
            }
            if (_climaNode.setPoint != null) {
                _climaNode.setPoint.onValueChangeCallback -= onTunerChange;
            }
            if (_climaNode.timedThermostat != null) {
                // Both thermostat handlers are removed, the editor's and the switch row's, because
                // either popup may still be open.
                _climaNode.timedThermostat.onValueChangeCallback -= onPopUpValueChangeCallback;
                _climaNode.timedThermostat.onValueChangeCallback -= onTimedThermostatChange;
            }
            // The close callback is detached before the shell is destroyed. The subscriptions that
            // callback would remove were already removed above.
            if (_popUpGfx != null) {
                _popUpGfx.onClosePopUp = null;
                UnityEngine.Object.Destroy(_popUpGfx.item.gameObject);
                _popUpGfx = null;
            }
            if (_popUpChronoThermostatGfx != null) {
                UnityEngine.Object.Destroy(_popUpChronoThermostatGfx.item.gameObject);
                _popUpChronoThermostatGfx = null;
            }

            // Removed last, after the popups. The references are then cleared, so the getters
            // return null or "-1".
            _climaNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }

        _eve = null;
        _climaNode = null;
        _climaRow = null;
    }

    /// <summary>
    /// Does nothing; the view is refreshed through the node callbacks instead.
    /// </summary>
    public void UpdatePresentation() { }

    /// <summary>
    /// Pattern shared by the node handlers below. Graphics refreshes the popup widget from the
    /// node; Model sends the node through the Eve client. Both set the feedback bar from
    /// isWaitingResponse. This handler needs _climaPopUp, which is set whenever it is attached,
    /// because the close callback detaches it first.
    /// </summary>
    private void onSwitchOnChange(Base sender, EChanger eChanger) {
        Scenario scenario = sender as Scenario;
        switch(eChanger)  
        {
                case EChanger.Graphics:
                _climaPopUp.SwitchOnScenario.isFeedbackBarVisible = scenario.isWaitingResponse;
                // Only the values 0 and 1 change the switch; any other value leaves it as it was.
                if (_climaNode.powerOnScenario.value == 0)
                {
                    _climaPopUp.SwitchOnScenario.SetValue(false);
                } else if (_climaNode.powerOnScenario.value == 1)
                {
                    _climaPopUp.SwitchOnScenario.SetValue(true);
                }
                break;

            case EChanger.Model:
                // The node is dispatched before the feedback bar is set, so the bar shows
                // isWaitingResponse as it stands after the dispatch.
                _eve.DispatchNodeValue(sender);
                _climaPopUp.SwitchOnScenario.isFeedbackBarVisible = scenario.isWaitingResponse;
                break;
        }
    }

    /// <summary>
    /// Same as onSwitchOnChange, but for the power-off scenario and its row.
    /// </summary>
    private void onSwitchOffChange(Base sender, EChanger eChanger) {
        Scenario scenario = sender as Scenario;
        switch(eChanger)  
        {
                case EChanger.Graphics:
                _climaPopUp.SwitchOffScenario.isFeedbackBarVisible = scenario.isWaitingResponse;
                if (_climaNode.powerOffScenario.value == 0)
                {
                    _climaPopUp.SwitchOffScenario.SetValue(false);
                } else if (_climaNode.powerOffScenario.value == 1)
                {
                    _climaPopUp.SwitchOffScenario.SetValue(true);
                }
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                _climaPopUp.SwitchOffScenario.isFeedbackBarVisible = scenario.isWaitingResponse;
                break;
        }
    }

    /// <summary>
    /// Same pattern for the on/off switch row, with the sender read as a Switch.
    /// </summary>
    private void onSwitchOnOffChange(Base sender, EChanger eChanger) {
        Switch switch_onOff = sender as Switch;
        switch(eChanger)  
        {
                case EChanger.Graphics:
                _climaPopUp.SwitchOnOff.isFeedbackBarVisible = switch_onOff.isWaitingResponse;
                if (_climaNode.onOffSwitch.value == 0)
                {
                    _climaPopUp.SwitchOnOff.SetValue(false);
                } else if (_climaNode.onOffSwitch.value == 1)
                {
                    _climaPopUp.SwitchOnOff.SetValue(true);
                }
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                _climaPopUp.SwitchOnOff.isFeedbackBarVisible = switch_onOff.isWaitingResponse;
                break;
        }
    }

    /// <summary>
    /// Graphics sets the tuner to the thermostat's value; Model forwards the node and updates the
    /// feedback bar.
    /// </summary>
    private void onTunerChange(Base sender, EChanger eChanger) {
        Thermostat thermostat = sender as Thermostat;

        switch(eChanger)  
        {
                case EChanger.Graphics:
                    _climaPopUp.Tuner.isFeedbackBarVisible = thermostat.isWaitingResponse;
                    _climaPopUp.Tuner.SetValue(thermostat.value);
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                _climaPopUp.Tuner.isFeedbackBarVisible = thermostat.isWaitingResponse;
                break;
        }
    }

    /// <summary>
    /// Drives the chronothermostat switch row from mode: 1 turns it on, 0 off, and other values
    /// leave it unchanged.
    /// </summary>
    private void onTimedThermostatChange(Base sender, EChanger eChanger) {
        TimedThermostat timedThermostat = sender as TimedThermostat;

        switch (eChanger)
        {

            case EChanger.Graphics:
                _climaPopUp.Chronothermostat.isFeedbackBarVisible = timedThermostat.isWaitingResponse;
                if (timedThermostat.mode == 0)
                {
                    _climaPopUp.Chronothermostat.SetValue(false);
                } else if (timedThermostat.mode == 1)
                {
                    _climaPopUp.Chronothermostat.SetValue(true);
                }
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                _climaPopUp.Chronothermostat.isFeedbackBarVisible = timedThermostat.isWaitingResponse;
                break;
        }
    }

    /// <summary>
    /// Drives the open weekly editor, loading the table first and then the state. Here any mode
    /// other than 0 counts as active, unlike the switch row. Model only dispatches, since the
    /// editor has no feedback bar. The editor's open and close callbacks attach and detach this
    /// handler.
    /// </summary>
    private void onPopUpValueChangeCallback(Base senders, EChanger eChanger) {
        TimedThermostat timedThermostat = senders as TimedThermostat;
        switch (eChanger)
        {
            case EChanger.Graphics:
                _chronothermostatGfxPopUp.SetValue(timedThermostat.temperatures);
                if (timedThermostat.mode == 0)
                {
                    _chronothermostatGfxPopUp.SetValue(false);
                } else
                {
                    _chronothermostatGfxPopUp.SetValue(true);
                }
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(senders);
                break;
        }
    }

    /// <summary>
    /// Combo handler. Graphics moves the drop-down selection to the node's value and redraws it;
    /// Model only dispatches.
    /// </summary>
    private void onFanSpeedChange(Base sender, EChanger eChanger) {
        Combo combo = sender as Combo;
        switch(eChanger)  
        {
                case EChanger.Graphics:
                _climaPopUp.FanSpeedDropDown.selectedItem = combo.value;
                _climaPopUp.FanSpeedDropDown.Update();
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    /// <summary>
    /// The same combo handler for the vertical vane drop-down.
    /// </summary>
    private void onVerticalVanePositionChange(Base sender, EChanger eChanger) {
        Combo combo = sender as Combo;
        switch(eChanger)  
        {
                case EChanger.Graphics:
                _climaPopUp.VerticalVanePositionDropDown.selectedItem = combo.value;
                _climaPopUp.VerticalVanePositionDropDown.Update();
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    /// <summary>
    /// The same combo handler for the horizontal vane drop-down.
    /// </summary>
    private void onHorizontalVanePositionChange(Base sender, EChanger eChanger) {
        Combo combo = sender as Combo;
        switch(eChanger)  
        {
                case EChanger.Graphics:
                _climaPopUp.HorizontalVanePositionDropDown.selectedItem = combo.value;
                _climaPopUp.HorizontalVanePositionDropDown.Update();
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    /// <summary>
    /// The same combo handler for the mode drop-down.
    /// </summary>
    private void onModeChange(Base sender, EChanger eChanger) {
        Combo combo = sender as Combo;
        switch(eChanger)  
        {
                case EChanger.Graphics:
                _climaPopUp.ModeDropDown.selectedItem = combo.value;
                _climaPopUp.ModeDropDown.Update();
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    /// <summary>
    /// The same combo handler for the season drop-down.
    /// </summary>
    private void onSeasonChange(Base sender, EChanger eChanger) {
        Combo combo = sender as Combo;
        switch(eChanger)  
        {
                case EChanger.Graphics:
                _climaPopUp.SeasonDropDown.selectedItem = combo.value;
                _climaPopUp.SeasonDropDown.Update();
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    /// <summary>
    /// Formats the temperature the same way the builder does: through TextFormat when it has
    /// entries, raw otherwise, then redraws the text.
    /// </summary>
    private void onTemperatureChange(Base sender, EChanger eChanger) {
        syvelin.Eden.SceneGraph.Info info = sender as syvelin.Eden.SceneGraph.Info;
        switch(eChanger)  
        {
                case EChanger.Graphics:
                if (info.TextFormat.Count > 0) {
                    _climaPopUp.TextTemperatureValue.text.text = msUtility.AsTextFormatString(info.value, msUtility.AsMSTextFormat(info.TextFormat));
                } else {
                    _climaPopUp.TextTemperatureValue.text.text = info.value;
                }
                _climaPopUp.TextTemperatureValue.text.Update();
                break;

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    /// <summary>
    /// The row is in timer mode for Timer, EditUI, ForceTimer, Favorites and TimerCalendar, and not
    /// for Info, Normal and Recording. Any other mode leaves the flag unchanged, and without a row
    /// nothing happens.
    /// </summary>
    private void onChangeEditMode(EEditMode mode) {
        switch(mode) {
            case EEditMode.Info:
                if(_climaRow != null) _climaRow.isTimerMode = false;
            break;
            case EEditMode.Normal:
                if(_climaRow != null) _climaRow.isTimerMode = false;
            break;
            case EEditMode.Recording:
                if(_climaRow != null) _climaRow.isTimerMode = false;
            break;
            case EEditMode.Timer:
            case EEditMode.EditUI:
            case EEditMode.ForceTimer:
            case EEditMode.Favorites:
            case EEditMode.TimerCalendar:
                if(_climaRow != null) _climaRow.isTimerMode = true;
            break;
        }
    }

    /// <summary>
    /// Acts only in EditUI mode, where each click creates a new edit controller for this node and
    /// row. Every other mode ignores the click.
    /// </summary>
    private void onBuildOptions() {
        EEditMode editMode = msUtility.editMode;
        switch(editMode){
            case EEditMode.EditUI:
                editUIMVController editUiMVController = new editUIMVController(_climaNode, _climaRow, true);
                editUiMVController.onRemoveClicked = (sender) => {
                    // Removes the node from its parent's children. The scene refresh runs only if
                    // a scene controller was passed to the constructor.
                    _climaNode.parent.RemoveChild(_climaNode);
                    if(_msSceneController != null){
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            break;
        }
    }

    /// <summary>
    /// Mirrors the node's disable and hide flags onto the row. It is subscribed only when a row
    /// exists and is removed in Destroy before the row is cleared.
    /// </summary>
    private void onGuiBehaviourChangeCallback(Base sender) {
        _climaRow.IsDisable = sender.isDisable;
        _climaRow.IsHide = sender.isHide;
    }
}
