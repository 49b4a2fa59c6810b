/*
 * Drives a shutter row made of three buttons (left arrow, hand, right arrow) on top of a wrapped
 * base row controller. It stores one of three positions and shows it through button textures,
 * selection and visibility. onAwake must run first: it subscribes to the base item's screen,
 * layer, size and transparency events and creates the buttons under the base item. Outside timer
 * mode, each button's click sets the value and notifies onValueChangeCallback; in timer mode the
 * click only goes to onClickComponentCallback. SetValue, SetIcons, the hide and disable setters,
 * and the screen and size events all end in update_presentation, which lays the buttons out for
 * the item's visual style. Clicks on a non-timer row also call setBaseItemUIView, which swaps a
 * compact IconStyle cell for a three-times-wider SummaryStyle row on the overlay layer and back.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowShutterProController : syvelinIGui3dEveRowShutterProController, syvelinIGui3dBaseController
{
	//! private data
    syvelinIGui3dButtonProController _arrowLeft = null;
    syvelinIGui3dButtonProController _arrowRight = null;
    syvelinIGui3dButtonProController _hand = null;

    /// <summary>
    /// Wrapped row that supplies the item, text and feedback bar; hide, disable and visual style
    /// are pushed down to it, and the buttons are parented under its transform.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    bool _disableAllInteraction = false;
    /// <summary>
    /// Once true, update_presentation no longer writes isTrasparent, transparency or isInteractive
    /// on the buttons; only DisableAllInteraction sets it, and nothing in this class clears it.
    /// </summary>
    bool _preserveInteraction = false;

    /// <summary>
    /// On a timer row, setBaseItemUIView does nothing, and SummaryStyle never collapses back on its
    /// own.
    /// </summary>
    bool _isTimerRow = false;

    /// <summary>
    /// Icon models start empty. The textures set in onAwake come from the skin atlas; these models
    /// are read only when a button gets selected, or when SetValue or SetIcons repaints.
    /// </summary>
    IconModel _arrowLeftIcon = new IconModel();
    IconModel _arrowRightIcon = new IconModel();
    IconModel _handIcon = new IconModel();

    /// <summary>
    /// Flipped by every non-timer click and by the overlay event. When update_presentation finds
    /// SummaryStyle on a non-timer row with this set, it clears it and collapses the row.
    /// </summary>
    bool _editMode = false;
    /// <summary>
    /// In timer mode, clicks skip value changes and expansion and call _onClickComponentCallback
    /// instead; the gfx-state handlers also stop repainting.
    /// </summary>
    bool _isTimerMode = false;

    /// <summary>
    /// Handed to ShowOverlayCamera when the row expands. The handler added in onAwake collapses or
    /// expands the row and flips edit mode, without touching the value.
    /// </summary>
    OverlayLayerEvent _onOverlayEvent = null;
    float _zHeight = 0.0f;

    /// <summary>
    /// Starts as unknown, so GetValue returns -1 until SetValue receives 1, 2 or 3.
    /// </summary>
    EShutterState _actualValue = EShutterState.unknown;

	syvelinGui3dEveRowShutterProEvent _onValueChangeCallback = null;
	syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
	syvelinGui3dEveRowProEvent _onClickedCallback = null;

	public IconModel arrowLeftIcon
    {
        get { return _arrowLeftIcon; }
    }

	public IconModel arrowRightIcon
    {
        get { return _arrowRightIcon; }
    }

	public IconModel handIcon
    {
        get { return _handIcon; }
    }

	public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }

    public bool isTimerRow
    {
        get { return _isTimerRow; }
        set { _isTimerRow = value; }
    }

	public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }

	/// <summary>
	/// Resolves through the base row, so the events this class subscribes to and the visual style
	/// it switches on belong to the wrapped row's item.
	/// </summary>
	public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }

	public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }

	public float zHeight
    {
        get { return _zHeight; }
    }
	//! ++

	//! Exposed methods

	public bool isFeedbackBarVisible
    {
        get { return _baseItem.isFeedbackBarVisible; }
        set { _baseItem.isFeedbackBarVisible = value; }
    }

    public bool isArrowSubMenuVisible
    {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value; }
    }

	public syvelinGui3dEveRowShutterProEvent onValueChangeCallback
    {
        get {
                return _onValueChangeCallback;
        }
        set {
            _onValueChangeCallback = value;
        }
    }

	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get {
                return _onClickComponentCallback;
        }
        set {
            _onClickComponentCallback = value;
        }
    }

	public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get {
                return _onClickedCallback;
        }
        set {
            _onClickedCallback = value;
        }
    }

    /// <summary>
    /// Recomputes the whole layout on every call; no result is cached between calls.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    bool _isHide = false;
    /// <summary>
    /// Acts only on a real change. It pushes the flag to the base row before relaying out, so the
    /// buttons pick up isTrasparent from the new value.
    /// </summary>
    public bool IsHide
    {
        set {
            if (_isHide != value)
            {
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation();
            }
        }

        get {
            return _isHide;
        }
    }

    bool _isDisable = false;
    /// <summary>
    /// Same change-only pattern as IsHide. On relayout, a disabled row dims its buttons with the
    /// skin's disable factor and turns off their interactivity, unless interaction is preserved.
    /// </summary>
    public bool IsDisable
    {
        set {
            if (_isDisable != value)
            {
                _isDisable = value;
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }

        get {
            return _isDisable;
        }
    }

    /// <summary>
    /// The base row is awakened first, because item resolves through it and the buttons are
    /// parented to its transform.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);
        
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // Only z is used: each button is moved -0.001 along local z from the row, and the same
        // value is stored in _zHeight at the end.
        Vector3 screen = new Vector3(0.0f, 0.0f, -0.001f);
        // Packs the atlas size in x,y and the offset in z,w, which is how the next lines unpack
        // it. The handlers below capture and reassign this same local.
        Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("arrow");

        _arrowLeft = syvelin.Unity.Gui.System.CreateButton();
        _arrowLeft.item.name = "_arrowLeft";
        _arrowLeft.item.gameObject.transform.parent = _baseItem.item.transform;
        // Keeps the button's local x and y and replaces only z; update_presentation later moves x
        // and y but carries this z over.
        _arrowLeft.item.gameObject.transform.localPosition = new Vector3(_arrowLeft.item.gameObject.transform.localPosition.x,
                                                                         _arrowLeft.item.gameObject.transform.localPosition.y,
                                                                         screen.z);
        _arrowLeft.text.text = "";
        _arrowLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
        _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
        // When the left arrow becomes selected outside timer mode, this paints it with its
        // selected icon and resets the hand and right arrow to their normal icons. An unselected
        // state repaints nothing here.
        _arrowLeft.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if (!_isTimerMode)
            {
                if (sender.selected)
                {
                    _arrowLeft.item.mesh.texture = _arrowLeftIcon.IconSelected;
                    transformUV = new Vector4(_arrowLeftIcon.IconSelectedTextureSize.x, _arrowLeftIcon.IconSelectedTextureSize.y, _arrowLeftIcon.IconSelectedTextureOffset.x, _arrowLeftIcon.IconSelectedTextureOffset.y);
                    _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                    _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                    _arrowLeft.item.mesh.color = _arrowLeftIcon.IconSelectedTextureColor;

                    _arrowRight.item.mesh.texture = _arrowRightIcon.Icon;
                    transformUV = new Vector4(_arrowRightIcon.IconTextureSize.x, _arrowRightIcon.IconTextureSize.y, _arrowRightIcon.IconTextureOffset.x, _arrowRightIcon.IconTextureOffset.y);
                    _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                    _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                    _arrowRight.item.mesh.color = _arrowRightIcon.IconTextureColor;

                    _hand.item.mesh.texture = _handIcon.Icon;
                    transformUV = new Vector4(_handIcon.IconTextureSize.x, _handIcon.IconTextureSize.y, _handIcon.IconTextureOffset.x, _handIcon.IconTextureOffset.y);
                    _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                    _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                    _hand.item.mesh.color = _handIcon.IconTextureColor;
                }
            }
        };
        // White tint so the atlas texture shows unchanged until an icon model repaints the mesh.
        _arrowLeft.item.mesh.color = Color.white;
        // Order matters. setBaseItemUIView runs first, so SetValue's relayout already sees the new
        // style. The value changes only when a value-change subscriber exists, and _editMode flips
        // last. Example on an IconStyle row with edit mode off: the click expands to SummaryStyle,
        // SetValue(1) lays out three buttons and does not collapse, then edit mode turns on. The
        // next update_presentation in SummaryStyle clears it and collapses the row.
        _arrowLeft.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                setBaseItemUIView();
                sender.selected = !sender.selected;
                if (_onValueChangeCallback != null)
                {
                    SetValue(1);
                    _onValueChangeCallback(this);
                }
                _editMode = !_editMode;
            }
            else
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };

        _arrowRight = syvelin.Unity.Gui.System.CreateButton();
        _arrowRight.item.name = "_arrowRight";
        _arrowRight.item.gameObject.transform.parent = _baseItem.item.transform;
        _arrowRight.item.gameObject.transform.localPosition = new Vector3(_arrowRight.item.gameObject.transform.localPosition.x,
                                                                          _arrowRight.item.gameObject.transform.localPosition.y,
                                                                          screen.z);
        _arrowRight.text.text = "";
        _arrowRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        // Both arrows take the same "arrow" cell from the skin atlas.
        transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("arrow");
        _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
        _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
        // Unlike the left arrow, the right arrow and the hand are set as toggles.
        _arrowRight.toggle = true;
        // Mirror of the left-arrow handler: a selected right arrow gets its selected icon, and the
        // other two get their normal icons.
        _arrowRight.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if (!_isTimerMode)
            {
                if (sender.selected)
                {
                    _arrowRight.item.mesh.texture = _arrowRightIcon.IconSelected;
                    transformUV = new Vector4(_arrowRightIcon.IconSelectedTextureSize.x, _arrowRightIcon.IconSelectedTextureSize.y, _arrowRightIcon.IconSelectedTextureOffset.x, _arrowRightIcon.IconSelectedTextureOffset.y);
                    _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                    _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                    _arrowRight.item.mesh.color = _arrowRightIcon.IconSelectedTextureColor;

                    _arrowLeft.item.mesh.texture = _arrowLeftIcon.Icon;
                    transformUV = new Vector4(_arrowLeftIcon.IconTextureSize.x, _arrowLeftIcon.IconTextureSize.y, _arrowLeftIcon.IconTextureOffset.x, _arrowLeftIcon.IconTextureOffset.y);
                    _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                    _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                    _arrowLeft.item.mesh.color = _arrowLeftIcon.IconTextureColor;

                    _hand.item.mesh.texture = _handIcon.Icon;
                    transformUV = new Vector4(_handIcon.IconTextureSize.x, _handIcon.IconTextureSize.y, _handIcon.IconTextureOffset.x, _handIcon.IconTextureOffset.y);
                    _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                    _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                    _hand.item.mesh.color = _handIcon.IconTextureColor;
                }
            }
        };
        _arrowRight.item.mesh.color = Color.white;
        // Same flow as the left-arrow click, but it stores value 3, which GetValue maps to
        // EShutterState.right.
        _arrowRight.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                setBaseItemUIView();
                sender.selected = !sender.selected;
                if (_onValueChangeCallback != null)
                {
                    SetValue(3);
                    _onValueChangeCallback(this);
                }

                _editMode = !_editMode;
            }
            else
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };

        _hand = syvelin.Unity.Gui.System.CreateButton();
        _hand.item.name = "_hand";
        _hand.item.gameObject.transform.parent = _baseItem.item.transform;
        _hand.item.gameObject.transform.localPosition = new Vector3(_hand.item.gameObject.transform.localPosition.x,
                                                                    _hand.item.gameObject.transform.localPosition.y,
                                                                    screen.z);
        _hand.text.text = "";
        _hand.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("hand");
        _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
        _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
        _hand.toggle = true;
        // A selected hand gets its selected icon, and both arrows go back to their normal icons.
        _hand.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if (!_isTimerMode)
            {
                if (sender.selected)
                {
                    _hand.item.mesh.texture = _handIcon.IconSelected;
                    transformUV = new Vector4(_handIcon.IconSelectedTextureSize.x, _handIcon.IconSelectedTextureSize.y, _handIcon.IconSelectedTextureOffset.x, _handIcon.IconSelectedTextureOffset.y);
                    _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                    _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                    _hand.item.mesh.color = _handIcon.IconSelectedTextureColor;

                    _arrowLeft.item.mesh.texture = _arrowLeftIcon.Icon;
                    transformUV = new Vector4(_arrowLeftIcon.IconTextureSize.x, _arrowLeftIcon.IconTextureSize.y, _arrowLeftIcon.IconTextureOffset.x, _arrowLeftIcon.IconTextureOffset.y);
                    _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                    _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                    _arrowLeft.item.mesh.color = _arrowLeftIcon.IconTextureColor;

                    _arrowRight.item.mesh.texture = _arrowRightIcon.Icon;
                    transformUV = new Vector4(_arrowRightIcon.IconTextureSize.x, _arrowRightIcon.IconTextureSize.y, _arrowRightIcon.IconTextureOffset.x, _arrowRightIcon.IconTextureOffset.y);
                    _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                    _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                    _arrowRight.item.mesh.color = _arrowRightIcon.IconTextureColor;
                }
            }
        };
        _hand.item.mesh.color = Color.white;
        // Same flow as the arrow clicks, with value 2, the centre position.
        _hand.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                setBaseItemUIView();
                sender.selected = !sender.selected;
                if (_onValueChangeCallback != null)
                {
                    SetValue(2);
                    _onValueChangeCallback(this);
                }

                _editMode = !_editMode;
            }
            else
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };

        // Same toggle as a click (expand or collapse, flip edit mode) but without changing the
        // value or notifying subscribers.
        _onOverlayEvent += delegate()
        {
            setBaseItemUIView();
            _editMode = !_editMode;
        };

        _zHeight = screen.z;
    }
	//! ++

	public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    /// <summary>
    /// Any screen size change triggers a full relayout.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Keeps all three buttons on the row's layer, which setBaseItemUIView switches between the
    /// main and overlay layers.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _hand.item.layer = _arrowRight.item.layer = _arrowLeft.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Follows the row's transparency directly when enabled; when disabled it keeps the dimmed
    /// value. It does not check _preserveInteraction.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            // This uses the same disabled formula as update_presentation, so a transparency change
            // keeps the disabled look. Example: transparency 0.2, disableFactor 0.5 gives 0.6.
            _hand.item.transparency = _arrowRight.item.transparency = _arrowLeft.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
            return;
        }
        _hand.item.transparency = _arrowRight.item.transparency = _arrowLeft.item.transparency = transparency;
    }

	//! private methods
    private void update_presentation()
    {
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
            {
                Vector3 realSize = _baseItem.item.size;

                // All three buttons get their size from the same CalculateComponentSize call with
                // the row width and 3. Their mesh scale comes from CalculateScale with 0.75.
                _arrowRight.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 3);
                _arrowRight.item.mesh.scale = msUtility.CalculateScale(_arrowRight.item.size, 0.75f);
                Vector3 pos = _arrowRight.item.gameObject.transform.localPosition;

                // Right-aligned: x is the row width minus the button width. y is -rowHeight/2 +
                // buttonHeight/2; for example, row height 40 and button height 30 give -5.
                _arrowRight.item.gameObject.transform.localPosition = new Vector3(realSize.x - _arrowRight.item.size.x, -realSize.y / 2.0f + _arrowRight.item.size.y / 2.0f, pos.z);

                _arrowRight.item.mesh.Update();

                _hand.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 3);
                _hand.item.mesh.scale = msUtility.CalculateScale(_hand.item.size, 0.75f);
                pos = _hand.item.gameObject.transform.localPosition;

                // Placed directly left of the right arrow.
                _hand.item.gameObject.transform.localPosition = new Vector3(realSize.x - _hand.item.size.x - _arrowRight.item.size.x, -realSize.y / 2.0f + _hand.item.size.y / 2.0f, pos.z);

                _hand.item.mesh.Update();

                _arrowLeft.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 3);
                _arrowLeft.item.mesh.scale = msUtility.CalculateScale(_arrowLeft.item.size, 0.75f);
                pos = _arrowLeft.item.gameObject.transform.localPosition;

                // Row width minus its own width minus twice the hand width. If all three are 30
                // wide on a 300-wide row, that gives right arrow 270, hand 240, left arrow 210.
                _arrowLeft.item.gameObject.transform.localPosition = new Vector3(realSize.x - _arrowLeft.item.size.x - _hand.item.size.x * 2, -realSize.y / 2.0f + _arrowLeft.item.size.y / 2.0f, pos.z);

                _arrowLeft.item.mesh.Update();

                // Collects the horizontal space taken by the text's leading offset and the three
                // buttons. TextOverFlowScale turns this, with the row width, into the base row's
                // overflowScale before the text is updated.
                List<float> avaiableSpace = new List<float>();
                avaiableSpace.Add(_baseItem.text.offset.x);
                avaiableSpace.Add(_arrowLeft.item.size.x);
                avaiableSpace.Add(_hand.item.size.x);
                avaiableSpace.Add(_arrowRight.item.size.x);

                _baseItem.overflowScale = msUtility.TextOverFlowScale(avaiableSpace, _baseItem.item.size.x);

                _baseItem.text.Update();
            }
            break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
            {
                Vector3 realSize = _baseItem.item.size;

                // Only the button matching the stored state is active. With an unknown state, no
                // case matches and the active flags stay as they were.
                switch (GetValueAsEnum())
                {
                    case EShutterState.left:
                    {
                        _arrowLeft.item.isActive = true;
                        _hand.item.isActive = false;
                        _arrowRight.item.isActive = false;

                        break;
                    }

                    case EShutterState.center:
                    {
                        _arrowLeft.item.isActive = false;
                        _hand.item.isActive = true;
                        _arrowRight.item.isActive = false;

                        break;
                    }

                    case EShutterState.right:
                    {
                        _arrowLeft.item.isActive = false;
                        _hand.item.isActive = false;
                        _arrowRight.item.isActive = true;

                        break;
                    }
                }

                // Square buttons sized by the row height, all centred at the same spot. Example: a
                // 60x20 row gives 20x20 buttons at x = (60-20)/2 = 20, y = -10+10 = 0.
                _arrowRight.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                _arrowRight.item.mesh.scale = msUtility.CalculateScale(_arrowRight.item.size, 0.75f);
                Vector3 pos = _arrowRight.item.gameObject.transform.localPosition;

                _arrowRight.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _arrowRight.item.size.x) / 2.0f, -realSize.y / 2.0f + _arrowRight.item.size.y / 2.0f, pos.z);

                _arrowRight.item.mesh.Update();

                _hand.item.size = _arrowRight.item.size;
                _hand.item.mesh.scale = msUtility.CalculateScale(_hand.item.size, 0.75f);

                // Keeps the hand's current local z rather than a value from pos.
                _hand.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _hand.item.size.x) / 2.0f, -realSize.y / 2.0f + _hand.item.size.y / 2.0f, _hand.item.transform.localPosition.z);

                _hand.item.mesh.Update();

                _arrowLeft.item.size = _arrowRight.item.size;
                _arrowLeft.item.mesh.scale = msUtility.CalculateScale(_arrowLeft.item.size, 0.75f);

                _arrowLeft.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _arrowLeft.item.size.x) / 2.0f, -realSize.y / 2.0f + _arrowLeft.item.size.y / 2.0f, _arrowLeft.item.transform.localPosition.z);

                _arrowLeft.item.mesh.Update();
            }
            break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
            {
                // IconStyle may have deactivated two of the buttons, so all three are turned back
                // on before the row is split.
                if (!_arrowLeft.item.isActive || !_hand.item.isActive || !_arrowRight.item.isActive)
                {
                    _arrowLeft.item.isActive = true;
                    _hand.item.isActive = true;
                    _arrowRight.item.isActive = true;
                }

                Vector3 realSize = _baseItem.item.size;

                // Each button is one third of the row width at full height, laid left to right. On
                // a 180-wide row they are 60 wide, at x = 0, 60 and 120.
                _arrowLeft.item.size = new Vector3(_baseItem.item.size.x / 3.0f, _baseItem.item.size.y);
                _arrowLeft.item.mesh.scale = msUtility.CalculateScale(_arrowLeft.item.size, 0.75f);
                Vector3 pos = _arrowLeft.item.gameObject.transform.localPosition;

                _arrowLeft.item.gameObject.transform.localPosition = new Vector3(0, -realSize.y / 2.0f + _arrowLeft.item.size.y / 2.0f, pos.z);

                _arrowLeft.item.mesh.Update();

                _hand.item.size = _arrowLeft.item.size;
                _hand.item.mesh.scale = msUtility.CalculateScale(_hand.item.size, 0.75f);
                pos = _hand.item.gameObject.transform.localPosition;

                // Steps one button width right of the left arrow and takes the same y.
                _hand.item.gameObject.transform.localPosition = new Vector3(_arrowLeft.item.gameObject.transform.localPosition.x + _hand.item.size.x, _arrowLeft.item.gameObject.transform.localPosition.y, pos.z);

                _hand.item.mesh.Update();

                _arrowRight.item.size = _arrowLeft.item.size;
                _arrowRight.item.mesh.scale = msUtility.CalculateScale(_arrowRight.item.size, 0.75f);
                pos = _arrowRight.item.gameObject.transform.localPosition;

                // x steps one width past the hand; y is left at the right arrow's existing value.
                _arrowRight.item.gameObject.transform.localPosition = new Vector3(_hand.item.gameObject.transform.localPosition.x + _arrowRight.item.size.x, _arrowRight.item.gameObject.transform.localPosition.y, pos.z);

                _arrowRight.item.mesh.Update();

                // This is how an expanded non-timer row closes: the first relayout after a click
                // has set edit mode clears it and collapses back to IconStyle.
                if (_isTimerRow == false && _editMode == true)
                {
                    _editMode = false;
                    setBaseItemUIView();
                }
            }
            break;
        }

        // Skipped entirely after any DisableAllInteraction call, so hide, transparency and
        // interactivity are then left to that method and onTransparencyChanged.
        if (!_preserveInteraction)
        {
            // Hidden rows mark the button meshes transparent; visible rows clear the flag.
            if (_isHide)
            {
                _arrowLeft.item.mesh.isTrasparent = true;
                _hand.item.mesh.isTrasparent = true;
                _arrowRight.item.mesh.isTrasparent = true;
            }
            else
            {
                _arrowLeft.item.mesh.isTrasparent = false;
                _hand.item.mesh.isTrasparent = false;
                _arrowRight.item.mesh.isTrasparent = false;
            }

            if (_isDisable)
            {
                // The disabled alpha is (1 - base transparency) * (1 - disableFactor), its transparency
                // 1 minus that. Example: base 0.2 with disableFactor 0.5 gives 0.6.
                _arrowLeft.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
                // isInteractive is written only when _disableAllInteraction is false.
                if (!_disableAllInteraction)
                {
                    _arrowLeft.item.isInteractive = false;
                }
                _hand.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
                if (!_disableAllInteraction)
                {
                    _hand.item.isInteractive = false;
                }
                _arrowRight.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
                if (!_disableAllInteraction)
                {
                    _arrowRight.item.isInteractive = false;
                }

                // Both branches push the disable flag down to the base row as well.
                _baseItem.IsDisable = _isDisable;
            }
            else
            {
                // An enabled row's buttons copy the row's transparency as it is.
                _arrowLeft.item.transparency = _baseItem.item.transparency;
                if (!_disableAllInteraction)
                {
                    _arrowLeft.item.isInteractive = true;
                }
                _hand.item.transparency = _baseItem.item.transparency;
                if (!_disableAllInteraction)
                {
                    _hand.item.isInteractive = true;
                }
                _arrowRight.item.transparency = _baseItem.item.transparency;
                if (!_disableAllInteraction)
                {
                    _arrowRight.item.isInteractive = true;
                }

                _baseItem.IsDisable = _isDisable;
            }
        }

        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();
        return;
    }
	//! ++

	public int GetValue()
    {
        // Numeric codes match those SetValue accepts: 1 left, 2 centre (hand), 3 right. Anything
        // else, including unknown, returns -1.
        switch (_actualValue)
        {
            case EShutterState.right:
            {
                return 3;
            }

            case EShutterState.center:
            {
                return 2;
            }

            case EShutterState.left:
            {
                return 1;
            }

            default:
            {
                return -1;
            }
        }
    }

    public EShutterState GetValueAsEnum()
    {
        return _actualValue;
    }

    /// <summary>
    /// For 1, 2 or 3, sets which button is selected, paints that one with its selected icon and the
    /// other two with normal icons, then stores the state. Other numbers match no case: selection,
    /// textures and state stay unchanged, and only the relayout runs. This method does not notify
    /// onValueChangeCallback; the click handlers do that afterwards.
    /// </summary>
    public void SetValue(int newValue)
    {
        // Placeholder only; each branch overwrites it before reading it.
        Vector4 transformUV = Vector4.zero;

        switch (newValue)
        {
            case 3:
            {
                _arrowRight.selected = true;
                _hand.selected = false;
                _arrowLeft.selected = false;

                _arrowRight.item.mesh.texture = _arrowRightIcon.IconSelected;
                transformUV = new Vector4(_arrowRightIcon.IconSelectedTextureSize.x, _arrowRightIcon.IconSelectedTextureSize.y, _arrowRightIcon.IconSelectedTextureOffset.x, _arrowRightIcon.IconSelectedTextureOffset.y);
                _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowRight.item.mesh.color = _arrowRightIcon.IconSelectedTextureColor;

                _arrowLeft.item.mesh.texture = _arrowLeftIcon.Icon;
                transformUV = new Vector4(_arrowLeftIcon.IconTextureSize.x, _arrowLeftIcon.IconTextureSize.y, _arrowLeftIcon.IconTextureOffset.x, _arrowLeftIcon.IconTextureOffset.y);
                _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowLeft.item.mesh.color = _arrowLeftIcon.IconTextureColor;

                _hand.item.mesh.texture = _handIcon.Icon;
                transformUV = new Vector4(_handIcon.IconTextureSize.x, _handIcon.IconTextureSize.y, _handIcon.IconTextureOffset.x, _handIcon.IconTextureOffset.y);
                _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _hand.item.mesh.color = _handIcon.IconTextureColor;

                // Stored after the repaint. The relayout below reads it in IconStyle to choose the
                // active button.
                _actualValue = EShutterState.right;
            }
            break;

            case 2:
            {
                _arrowRight.selected = false;
                _hand.selected = true;
                _arrowLeft.selected = false;

                _hand.item.mesh.texture = _handIcon.IconSelected;
                transformUV = new Vector4(_handIcon.IconSelectedTextureSize.x, _handIcon.IconSelectedTextureSize.y, _handIcon.IconSelectedTextureOffset.x, _handIcon.IconSelectedTextureOffset.y);
                _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _hand.item.mesh.color = _handIcon.IconSelectedTextureColor;

                _arrowLeft.item.mesh.texture = _arrowLeftIcon.Icon;
                transformUV = new Vector4(_arrowLeftIcon.IconTextureSize.x, _arrowLeftIcon.IconTextureSize.y, _arrowLeftIcon.IconTextureOffset.x, _arrowLeftIcon.IconTextureOffset.y);
                _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowLeft.item.mesh.color = _arrowLeftIcon.IconTextureColor;

                _arrowRight.item.mesh.texture = _arrowRightIcon.Icon;
                transformUV = new Vector4(_arrowRightIcon.IconTextureSize.x, _arrowRightIcon.IconTextureSize.y, _arrowRightIcon.IconTextureOffset.x, _arrowRightIcon.IconTextureOffset.y);
                _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowRight.item.mesh.color = _arrowRightIcon.IconTextureColor;

                _actualValue = EShutterState.center;
            }
            break;

            case 1:
            {
                _arrowRight.selected = false;
                _hand.selected = false;
                _arrowLeft.selected = true;

                _arrowLeft.item.mesh.texture = _arrowLeftIcon.IconSelected;
                transformUV = new Vector4(_arrowLeftIcon.IconSelectedTextureSize.x, _arrowLeftIcon.IconSelectedTextureSize.y, _arrowLeftIcon.IconSelectedTextureOffset.x, _arrowLeftIcon.IconSelectedTextureOffset.y);
                _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowLeft.item.mesh.color = _arrowLeftIcon.IconSelectedTextureColor;

                _arrowRight.item.mesh.texture = _arrowRightIcon.Icon;
                transformUV = new Vector4(_arrowRightIcon.IconTextureSize.x, _arrowRightIcon.IconTextureSize.y, _arrowRightIcon.IconTextureOffset.x, _arrowRightIcon.IconTextureOffset.y);
                _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowRight.item.mesh.color = _arrowRightIcon.IconTextureColor;

                _hand.item.mesh.texture = _handIcon.Icon;
                transformUV = new Vector4(_handIcon.IconTextureSize.x, _handIcon.IconTextureSize.y, _handIcon.IconTextureOffset.x, _handIcon.IconTextureOffset.y);
                _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _hand.item.mesh.color = _handIcon.IconTextureColor;

                _actualValue = EShutterState.left;
            }
            break;
        }

        update_presentation();
    }

    /// <summary>
    /// Replaces the three icon models and repaints the meshes for the given state. It does not
    /// change _actualValue or the selection flags, so GetValue and IconStyle's choice still follow
    /// the last SetValue. With an unknown state, the models are replaced but the meshes keep their
    /// old textures until the next selection or SetValue.
    /// </summary>
    public void SetIcons(IconModel leftIcon, IconModel handIcon, IconModel rightIcon, EShutterState state)
    {
        _arrowLeftIcon = leftIcon;
        _handIcon = handIcon;
        _arrowRightIcon = rightIcon;

        Vector4 transformUV = Vector4.zero;

        switch (state)
        {
            case EShutterState.center:
            {
                _hand.item.mesh.texture = _handIcon.IconSelected;
                transformUV = new Vector4(_handIcon.IconSelectedTextureSize.x, _handIcon.IconSelectedTextureSize.y, _handIcon.IconSelectedTextureOffset.x, _handIcon.IconSelectedTextureOffset.y);
                _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _hand.item.mesh.color = _handIcon.IconSelectedTextureColor;

                _arrowLeft.item.mesh.texture = _arrowLeftIcon.Icon;
                transformUV = new Vector4(_arrowLeftIcon.IconTextureSize.x, _arrowLeftIcon.IconTextureSize.y, _arrowLeftIcon.IconTextureOffset.x, _arrowLeftIcon.IconTextureOffset.y);
                _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowLeft.item.mesh.color = _arrowLeftIcon.IconTextureColor;

                _arrowRight.item.mesh.texture = _arrowRightIcon.Icon;
                transformUV = new Vector4(_arrowRightIcon.IconTextureSize.x, _arrowRightIcon.IconTextureSize.y, _arrowRightIcon.IconTextureOffset.x, _arrowRightIcon.IconTextureOffset.y);
                _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowRight.item.mesh.color = _arrowRightIcon.IconTextureColor;

                // Meshes are refreshed right after the texture change, before the full relayout
                // below.
                _hand.item.mesh.Update();
                _arrowLeft.item.mesh.Update();
                _arrowRight.item.mesh.Update();
            }
            break;

            case EShutterState.left:
            {
                _arrowLeft.item.mesh.texture = _arrowLeftIcon.IconSelected;
                transformUV = new Vector4(_arrowLeftIcon.IconSelectedTextureSize.x, _arrowLeftIcon.IconSelectedTextureSize.y, _arrowLeftIcon.IconSelectedTextureOffset.x, _arrowLeftIcon.IconSelectedTextureOffset.y);
                _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowLeft.item.mesh.color = _arrowLeftIcon.IconSelectedTextureColor;

                _arrowRight.item.mesh.texture = _arrowRightIcon.Icon;
                transformUV = new Vector4(_arrowRightIcon.IconTextureSize.x, _arrowRightIcon.IconTextureSize.y, _arrowRightIcon.IconTextureOffset.x, _arrowRightIcon.IconTextureOffset.y);
                _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowRight.item.mesh.color = _arrowRightIcon.IconTextureColor;

                _hand.item.mesh.texture = _handIcon.Icon;
                transformUV = new Vector4(_handIcon.IconTextureSize.x, _handIcon.IconTextureSize.y, _handIcon.IconTextureOffset.x, _handIcon.IconTextureOffset.y);
                _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _hand.item.mesh.color = _handIcon.IconTextureColor;

                _hand.item.mesh.Update();
                _arrowLeft.item.mesh.Update();
                _arrowRight.item.mesh.Update();
            }
            break;

            case EShutterState.right:
            {
                _arrowRight.item.mesh.texture = _arrowRightIcon.IconSelected;
                transformUV = new Vector4(_arrowRightIcon.IconSelectedTextureSize.x, _arrowRightIcon.IconSelectedTextureSize.y, _arrowRightIcon.IconSelectedTextureOffset.x, _arrowRightIcon.IconSelectedTextureOffset.y);
                _arrowRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowRight.item.mesh.color = _arrowRightIcon.IconSelectedTextureColor;

                _arrowLeft.item.mesh.texture = _arrowLeftIcon.Icon;
                transformUV = new Vector4(_arrowLeftIcon.IconTextureSize.x, _arrowLeftIcon.IconTextureSize.y, _arrowLeftIcon.IconTextureOffset.x, _arrowLeftIcon.IconTextureOffset.y);
                _arrowLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _arrowLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _arrowLeft.item.mesh.color = _arrowLeftIcon.IconTextureColor;

                _hand.item.mesh.texture = _handIcon.Icon;
                transformUV = new Vector4(_handIcon.IconTextureSize.x, _handIcon.IconTextureSize.y, _handIcon.IconTextureOffset.x, _handIcon.IconTextureOffset.y);
                _hand.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                _hand.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                _hand.item.mesh.color = _handIcon.IconTextureColor;

                _hand.item.mesh.Update();
                _arrowLeft.item.mesh.Update();
                _arrowRight.item.mesh.Update();
            }
            break;
        }

        update_presentation();
    }

    /// <summary>
    /// Sets the row and all three buttons to the opposite of value. It sets _preserveInteraction
    /// even when value is false, so from then on update_presentation stops overriding
    /// interactivity, transparency and hide flags.
    /// </summary>
    public void DisableAllInteraction(bool value)
    {
        _disableAllInteraction = value;
        item.isInteractive = !value;
        _arrowLeft.item.isInteractive = !value;
        _arrowRight.item.isInteractive = !value;
        _hand.item.isInteractive = !value;

        _preserveInteraction = true;
    }

    /// <summary>
    /// Swaps a non-timer row between a compact IconStyle cell and a SummaryStyle row three times as
    /// wide, keeping its centre fixed in world space. Timer rows are left alone, and other styles
    /// match neither branch.
    /// </summary>
    void setBaseItemUIView()
    {
        if (!_isTimerRow)
        {
            if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
            {
                _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
                _baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
                Vector3 pos = _baseItem.item.transform.position;
                // Treats the transform position as the top-left corner and finds the centre from
                // it. With x = 10, width 20 and lossy scale 1, the centre x is 20.
                pos = new Vector3(pos.x + _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x, pos.y - _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y);
                _baseItem.item.size = new Vector3(_baseItem.item.size.x * 3.0f, _baseItem.item.size.y);
                // Rebuilds the top-left corner from the unchanged centre. In the example, width 60
                // puts x at 20 - 30 = -10. z moves by -0.1 while expanded, and collapsing undoes
                // it.
                _baseItem.item.transform.position = new Vector3(pos.x - _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x, pos.y + _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y, _baseItem.item.transform.position.z - 0.1f);
                _baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
                // The overlay camera gets _onOverlayEvent, whose handler can collapse the row
                // again.
                syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, _onOverlayEvent);
                _baseItem.Update();
            }
            else
            {
                if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle)
                {
                    // Collapsing returns the map icon to IconStyle.
                    _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                    _baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
                    // The overlay camera is hidden and no callback is passed.
                    syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);

                    Vector3 pos = _baseItem.item.transform.position;
                    pos = new Vector3(pos.x + _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x, pos.y - _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y);
                    // Reverses the expansion: width 60 becomes 20, and with centre x 20, x goes
                    // back to 10, with z restored by +0.1.
                    _baseItem.item.size = new Vector3(_baseItem.item.size.x / 3.0f, _baseItem.item.size.y);
                    _baseItem.item.transform.position = new Vector3(pos.x - _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x, pos.y + _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y, _baseItem.item.transform.position.z + 0.1f);
                    _baseItem.Update();
                }
            }
        }
    }
	//! ++
}
