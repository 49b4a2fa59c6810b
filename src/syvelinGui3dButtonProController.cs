/*
 * Turns pointer events on a syvelinGui3dItem into a push or toggle button whose background and
 * text colours follow a small display state. onAwake builds the item and a text child and
 * subscribes private handlers to the item's selection and change callbacks. Each handler adjusts
 * the display state through set_state or set_rest_state where needed and then raises the matching
 * public callback. _eGfxState keeps the last applied state so Draw can repeat it.
 * update_presentation runs on Update and on screen and size changes, and it replaces any pressed
 * or long-down look with the resting or disabled one.
 */
using UnityEngine;

/// <summary>
/// Push or toggle button on a syvelinGui3dItem with a text on top. Each input event is reported
/// through its own callback. When no onGfxStateCallback is set, the colours come from
/// syvelin.Unity.Gui.System.skin; when one is set, the colouring is left to that callback.
/// </summary>
public class syvelinGui3dButtonProController : syvelinIGui3dButtonProController, syvelinIGui3dBaseController
{
    private MonoBehaviour            _behaviour;
    private syvelinGui3dItem         _baseItem;
    private syvelinGui3dMeshText     _textItem;
    /// <summary>
    /// Local z of the text relative to the item, -0.001 after onAwake; controllers built on this
    /// one place their own parts at further negative steps from it.
    /// </summary>
    private float                    _zHeight;
    private bool                     _toggle;
    private bool                     _selected;
    private syvelinGui3dButtonProEvent _onDownCallback;
    private syvelinGui3dButtonProEvent _onLongDownCallback;
    private syvelinGui3dButtonProEvent _onClickedCallback;
    private syvelinGui3dButtonProEvent _onLostClickCallback;
    private syvelinGui3dButtonProEvent _onUpCallback;
    private syvelinGui3dButtonProEvent _onSelectCallback;
    private syvelinGui3dButtonProEvent _onDisableCallback;
    private syvelinGui3dButtonProGfxEvent _onGfxStateCallback;

    public enum EGfxState
    {
        Selected,
        NotSelected,
        LongDown,
        Disable,
    }

    /// <summary>
    /// Last state passed to set_state, starting at NotSelected; Draw re-applies it, for example
    /// after onGfxStateCallback is set or cleared.
    /// </summary>
    private EGfxState _eGfxState = EGfxState.NotSelected;

    public syvelinIGui3dItem     item    { get { return _baseItem; } }
    public syvelinIGui3dMeshText text    { get { return _textItem; } }
    public float                 zHeight { get { return _zHeight; } }
    public void Update() { update_presentation(); }

    public string label
    {
        get { return _textItem.text; }
        set
        {
            // The text mesh is rebuilt only when the string changes, so assigning the same label
            // every frame does no mesh work.
            if (_textItem.text != value)
            {
                _textItem.text = value;
                _textItem.Update();
            }
        }
    }

    public bool toggle
    {
        get { return _toggle; }
        set { _toggle = value; }
    }

    public bool selected
    {
        get { return _selected; }
        set
        {
            // onSelect runs only on a real change, so assigning the current value raises no
            // onSelectCallback. A push button stores and reports the flag but its colours do not
            // change.
            if (_selected != value)
            {
                _selected = value;
                onSelect();
            }
        }
    }

    public bool disable
    {
        get { return !_baseItem.isInteractive; }
        set
        {
            // disable is the inverse of the item's isInteractive, and onDisable runs only when
            // that flag actually flips.
            if (_baseItem.isInteractive != !value)
            {
                _baseItem.isInteractive = !value;
                onDisable();
            }
        }
    }

    public bool longDown
    {
        get { return _baseItem.selectionCallbacks.enableLongDown; }
        set
        {
            _baseItem.selectionCallbacks.enableLongDown = value;
            // Clearing the delegate before adding to it drops every earlier subscriber, so setting
            // true twice still leaves a single onLongDown handler and setting false leaves none.
            _baseItem.selectionCallbacks.onLongDownCallback = null;
            if (value)
            {
                _baseItem.selectionCallbacks.onLongDownCallback += onLongDown;
            }
        }
    }

    public void Draw() { set_state(_eGfxState); }

    public syvelinGui3dButtonProEvent onDownCallback         { get { return _onDownCallback; } set { _onDownCallback = value; } }
    public syvelinGui3dButtonProEvent onLongDownCallback     { get { return _onLongDownCallback; } set { _onLongDownCallback = value; } }
    public syvelinGui3dButtonProEvent onClickedCallback      { get { return _onClickedCallback; } set { _onClickedCallback = value; } }
    public syvelinGui3dButtonProEvent onLostClickCallback    { get { return _onLostClickCallback; } set { _onLostClickCallback = value; } }
    public syvelinGui3dButtonProEvent onUpCallback           { get { return _onUpCallback; } set { _onUpCallback = value; } }
    public syvelinGui3dButtonProEvent onSelectCallback       { get { return _onSelectCallback; } set { _onSelectCallback = value; } }
    public syvelinGui3dButtonProEvent onDisableCallback      { get { return _onDisableCallback; } set { _onDisableCallback = value; } }
    public syvelinGui3dButtonProGfxEvent onGfxStateCallback  { get { return _onGfxStateCallback; } set { _onGfxStateCallback = value; } }

    /// <summary>
    /// Must run before any other member is used. The host object needs a BoxCollider for the
    /// item's hit area.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject parentGameObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // The host's BoxCollider becomes the item's hit area; GetComponent returns null when the
        // host has none.
        _baseItem.Init(parentGameObj, parentGameObj.GetComponent<BoxCollider>(), this, 0);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback  += onLayerChanged;
        _baseItem.onSizeChangedCallback   += onSizeChanged;
        _baseItem.onTransparencyCallback  += onTransparencyChanged;
        _baseItem.selectionCallbacks.onDownCallback      += onDown;
        _baseItem.selectionCallbacks.onClickedCallback   += onClicked;
        _baseItem.selectionCallbacks.onLostClickCallback += onLostClick;
        _baseItem.selectionCallbacks.onUpCallback        += onUp;

        _baseItem.mesh.color   = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        // The text is placed a small step off the item's plane along z, and the same offset is
        // recorded in _zHeight.
        Vector3 textPosition = new Vector3(0, 0, -0.001f);
        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = parentGameObj.transform;
        _textItem.gameObject.transform.localPosition = textPosition;
        _zHeight = textPosition.z;
    }

    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h) { update_presentation(); }
    private void onLayerChanged(GameObject oObj, int previousLayer) { _textItem.gameObject.layer = oObj.layer; }
    private void onTransparencyChanged(float transparency) { _textItem.transparency = transparency; }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { update_presentation(); }

    /// <summary>
    /// For a toggle the press previews the state the click will produce; selected itself only
    /// flips in onClicked.
    /// </summary>
    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        // Example: a selected toggle shows NotSelected while it is held, and an unselected toggle
        // or any push button shows Selected.
        set_state(_toggle && _selected ? EGfxState.NotSelected : EGfxState.Selected);

        if (_onDownCallback != null)
        {
            _onDownCallback(this);
        }
    }

    private void onLongDown(syvelinSelectionManager.SelectionData oData)
    {
        // With onGfxStateCallback set, the callback receives the resting state and then LongDown;
        // without it, the skin colours end at the long-down values.
        set_rest_state();
        set_state(EGfxState.LongDown);

        if (_onLongDownCallback != null)
        {
            _onLongDownCallback(this);
        }
    }

    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_toggle)
        {
            // The flip goes through the selected property, which runs onSelect, so for a toggle
            // onSelectCallback fires before onClickedCallback; a push button raises only
            // onClickedCallback.
            selected = !selected;
        }

        if (_onClickedCallback != null)
        {
            _onClickedCallback(this);
        }
    }

    private void onLostClick(syvelinSelectionManager.SelectionData oData)
    {
        set_rest_state();

        if (_onLostClickCallback != null)
        {
            _onLostClickCallback(this);
        }
    }

    private void onUp(syvelinSelectionManager.SelectionData oData)
    {
        set_rest_state();

        if (_onUpCallback != null)
        {
            _onUpCallback(this);
        }
    }

    private void onSelect()
    {
        // A push button keeps whatever look the pointer handlers set; only a toggle recolours to
        // match its new selection.
        if (_toggle)
        {
            set_rest_state();
        }

        if (_onSelectCallback != null)
        {
            _onSelectCallback(this);
        }
    }

    private void onDisable()
    {
        if (_baseItem.isInteractive)
        {
            set_rest_state();
        }
        else
        {
            set_state(EGfxState.Disable);
        }

        if (_onDisableCallback != null)
        {
            _onDisableCallback(this);
        }
    }

    /// <summary>
    /// The resting look: the current selection for a toggle, NotSelected for a push button.
    /// </summary>
    private void set_rest_state()
    {
        set_state(_toggle && _selected ? EGfxState.Selected : EGfxState.NotSelected);
    }

    private void set_state(EGfxState eState)
    {
        _eGfxState = eState;

        // An external gfx callback takes over completely: the state is still stored, but no skin
        // colours are applied and the text mesh is not rebuilt here.
        if (_onGfxStateCallback != null)
        {
            _onGfxStateCallback(this, eState);
            return;
        }

        switch (eState)
        {
        case EGfxState.Selected:
            _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
            _textItem.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
            break;
        case EGfxState.NotSelected:
            _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
            _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
            break;
        case EGfxState.LongDown:
            // Multiplying a Color by a float scales every component, alpha included, so a white
            // (1,1,1,1) background becomes (0.5,0.5,0.5,0.5), which is both darker and more
            // transparent.
            _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
            _textItem.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
            break;
        case EGfxState.Disable:
            _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
            _textItem.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
            break;
        }
        _textItem.Update();
    }

    /// <summary>
    /// Re-syncs the text to the item's size and re-applies the resting look.
    /// </summary>
    private void update_presentation()
    {
        // The text container follows the item's size, so the MiddleCenter anchor keeps the label
        // centred after a resize.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // Every call ends on the resting or Disable look, so an Update during a press clears the
        // pressed or long-down colours.
        if (_baseItem.isInteractive)
        {
            set_rest_state();
        }
        else
        {
            set_state(EGfxState.Disable);
        }
    }
}
