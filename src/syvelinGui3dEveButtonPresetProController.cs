/*
 * Runs a 3D GUI button built on the GameObject of the MonoBehaviour passed to onAwake: a base item
 * that handles input, a shade mesh under the item's transform, and a text mesh. onAwake builds
 * these parts and must run before any property or method that touches them; onDestroy releases
 * them. Input events from the base item's selection callbacks pass through the private handlers,
 * which pick a visual state from toggle, selected and interactivity, apply it through set_state,
 * then call the matching public callback. update_presentation lays out text and shade from the
 * base item's size and position and re-derives the state, and runs on screen and size changes, on
 * Update and when useShade is set.
 */
using UnityEngine;

/// <summary>
/// When no onGfxStateCallback is set, the colours come from syvelin.Unity.Gui.System.skin. When
/// one is set, the colouring is left entirely to that callback.
/// </summary>
public class syvelinGui3dEveButtonPresetProController : syvelinIGui3dEveButtonPresetProController
{
    private string               _id = "";
    private UnityEngine.MonoBehaviour _behaviour;
    private syvelinGui3dItem         _baseItem;
    /// <summary>
    /// Mesh parented under the base item's transform and sized to it; hidden through isEmpty in
    /// update_presentation when _useShade is false.
    /// </summary>
    private syvelinGui3dMesh         _shade;
    private syvelinGui3dMeshText     _textItem;
    /// <summary>
    /// Set once in onAwake to the text's z offset of -0.001; update_presentation later moves the
    /// text without changing this value.
    /// </summary>
    private float                _zHeight;
    /// <summary>
    /// When true, a click flips selected and the visuals follow selected; when false, the button
    /// goes back to NotSelected on up or lost click.
    /// </summary>
    private bool                 _toggle;
    private bool                 _selected;
    private bool                 _useShade        = true;
    private syvelinGui3dButtonPresetProEvent _onDownCallback;
    private syvelinGui3dButtonPresetProEvent _onLongDownCallback;
    private syvelinGui3dButtonPresetProEvent _onClickedCallback;
    private syvelinGui3dButtonPresetProEvent _onLostClickCallback;
    private syvelinGui3dButtonPresetProEvent _onUpCallback;
    private syvelinGui3dButtonPresetProEvent _onSelectCallback;
    private syvelinGui3dButtonPresetProEvent _onDisableCallback;
    private syvelinGui3dButtonPresetProGfxEvent _onGfxStateCallback;

    public enum EGfxState
    {
        Selected,
        NotSelected,
        LongDown,
        Disable,
    }

    /// <summary>
    /// Last state given to set_state, so Draw can apply it again.
    /// </summary>
    private EGfxState _eGfxState = EGfxState.NotSelected;

    public syvelinGui3dMesh     secondImage     { get { return _shade; } set { _shade = value; } }
    public string           ID              { get { return _id; } set { _id = value; } }
    /// <summary>
    /// The setter resets RGB to white, so any tint on the shade is lost: a value of 0.5 gives
    /// colour (1, 1, 1, 0.5).
    /// </summary>
    public float            shadeAlpha      { get { return _shade.color.a; } set { _shade.color = new UnityEngine.Color(1, 1, 1, value); _shade.Update(); } }
    public bool             useShade        
    { 
        get { return _useShade; } 
        // Setting runs a full update_presentation, which also applies the state colours again.
        set 
        { 
            _useShade = value;
            update_presentation();
        } 
    }

    public syvelinIGui3dItem    item            { get { return _baseItem;} }
    public syvelinIGui3dMeshText text           { get { return _textItem;} }
    public float            zHeight         { get { return _zHeight;} }
    public void Update() { update_presentation(); }

    public string label
    {
        get { return _textItem.text; }
        set 
        {
            // The text mesh is only rewritten and rebuilt when the label actually changes.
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
        // No visual refresh here; a new toggle value only shows on the next input event or Update.
        set { _toggle = value; }
    }

    public bool selected
    {
        get { return _selected; }
        set 
        {
            // onSelect and onSelectCallback run only on a real change; setting the same value does
            // nothing.
            if (_selected != value)
            {
                _selected = value;
                onSelect();
            }
        }
    }

    public bool disable
    {
        // Disabled is simply the inverse of the base item's isInteractive flag.
        get { return !_baseItem.isInteractive; }
        set 
        {
            // Only on a change; onDisable reads the new isInteractive to choose Disable or the
            // normal state.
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
            // Clearing before adding keeps repeated true assignments from stacking handlers, but
            // also drops any other handler attached to that delegate.
            _baseItem.selectionCallbacks.onLongDownCallback = null;
            if (value)
            {
                _baseItem.selectionCallbacks.onLongDownCallback += onLongDown;
            }
        }
    }

    /// <summary>
    /// Applies the stored state again without redoing layout.
    /// </summary>
    public void Draw() { update_gfx(); }

    public syvelinGui3dButtonPresetProEvent onDownCallback              { get { return _onDownCallback; } set { _onDownCallback = value; } }
    public syvelinGui3dButtonPresetProEvent onLongDownCallback          { get { return _onLongDownCallback; } set { _onLongDownCallback = value; } }
    public syvelinGui3dButtonPresetProEvent onClickedCallback           { get { return _onClickedCallback; } set { _onClickedCallback = value; } }
    public syvelinGui3dButtonPresetProEvent onLostClickCallback         { get { return _onLostClickCallback; } set { _onLostClickCallback = value; } }
    public syvelinGui3dButtonPresetProEvent onUpCallback                { get { return _onUpCallback; } set { _onUpCallback = value; } }
    public syvelinGui3dButtonPresetProEvent onSelectCallback            { get { return _onSelectCallback; } set { _onSelectCallback = value; } }
    public syvelinGui3dButtonPresetProEvent onDisableCallback           { get { return _onDisableCallback; } set { _onDisableCallback = value; } }
    /// <summary>
    /// When set, set_state passes each state to this callback and applies no skin colours.
    /// </summary>
    public syvelinGui3dButtonPresetProGfxEvent onGfxStateCallback       { get { return _onGfxStateCallback; } set { _onGfxStateCallback = value; } }
               
    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        var parentGameObj = _behaviour.gameObject;
        
        _baseItem = new syvelinGui3dItem();
        // Uses the BoxCollider on the behaviour's own GameObject.
        _baseItem.Init(parentGameObj, parentGameObj.GetComponent<UnityEngine.BoxCollider>(), this, 0);

        // Layer and transparency changes are copied to the shade and text; screen and size changes
        // redo layout.
        _baseItem.onScreenChangedCallback           += onScreenChanged;
        _baseItem.onLayerChangedCallback            += onLayerChanged;
        _baseItem.onSizeChangedCallback             += onSizeChanged;
        _baseItem.onTransparencyCallback            += onTransparencyChanged;
        _baseItem.selectionCallbacks.onDownCallback         += onDown;
        _baseItem.selectionCallbacks.onClickedCallback      += onClicked;
        _baseItem.selectionCallbacks.onLostClickCallback    += onLostClick;
        _baseItem.selectionCallbacks.onUpCallback           += onUp;

        // These starting colours match the NotSelected state.
        _baseItem.mesh.color                        = syvelin.Unity.Gui.System.skin.backgroundColor;

        _baseItem.mesh.texture                      = syvelin.Unity.Gui.System.skin.backgroundTexture;

        GameObject shadeObj                         = new GameObject("_shade");
        shadeObj.transform.parent                   = item.transform;
        _shade                                      = new syvelinGui3dMesh(0);
        _shade.Init(shadeObj);
        _shade.texture                              = syvelin.Unity.Gui.System.skin.evePresetShadeTexture;
        _shade.color                                = UnityEngine.Color.white;
        // Takes the item's size at creation; update_presentation syncs it again later.
        _shade.size                                 = item.size;
        _shade.Update();

        // Text starts 0.001 toward negative z; update_presentation later places it at the base's z
        // minus 0.002.
        UnityEngine.Vector3 textPosition            = new UnityEngine.Vector3(0, 0, -0.001f);
        _textItem                                   = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name                   = "_textItem";
        _textItem.text                              = "Button";
        _textItem.anchor                            = TextAnchor.MiddleCenter;
        _textItem.color                             = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent       = parentGameObj.transform;
        _textItem.gameObject.transform.localPosition     = textPosition;
        // Records the text's initial z offset, exposed through zHeight.
        _zHeight                                    = textPosition.z;
    }

    public void onDestroy()     
    { 
        // The shade and text are released before the base item.
        _shade.Term(); 
        _textItem.Term(); 
        _baseItem.Term(); 
    }

    private void onScreenChanged(float w, float h) { update_presentation(); }
    private void onLayerChanged(GameObject oObj, int previousLayer) { _shade.gameObject.layer = _textItem.gameObject.layer = oObj.layer; }
    private void onTransparencyChanged(float transparency) { _shade.transparency = _textItem.transparency = transparency; }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { update_presentation(); }

    /// <summary>
    /// In toggle mode the press shows the opposite of the current selection as a preview, for
    /// example selected false gives Selected while held; selected itself only changes in onClicked.
    /// </summary>
    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        if (_toggle)
        {
            if (selected == false)
            {
                set_state(EGfxState.Selected);
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
        }
        else
        {
            set_state(EGfxState.Selected);
        }

        if (_onDownCallback != null)
        {
            _onDownCallback(this);
        }
    }

    private void onLongDown(syvelinSelectionManager.SelectionData oData)
    {
        if (_toggle)
        {
            if (selected)
            {
                set_state(EGfxState.Selected);
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
        }
        else
        {
            set_state(EGfxState.NotSelected);
        }

        // This overwrites the state set just above; with onGfxStateCallback set, that callback
        // sees both states in turn.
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
            // Going through the property calls onSelect, so onSelectCallback fires before
            // onClickedCallback; the set_state below then repeats the state onSelect chose.
            selected = !selected;
            if (selected)
            {
                set_state(EGfxState.Selected);
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
        }

        if (_onClickedCallback != null)
        {
            _onClickedCallback(this);
        }
    }
    
    /// <summary>
    /// Undoes the onDown preview: toggle mode shows the stored selection, otherwise NotSelected.
    /// </summary>
    private void onLostClick(syvelinSelectionManager.SelectionData oData)
    {
        if (_toggle)
        {
            if (selected)
            {
                set_state(EGfxState.Selected);
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
        }
        else
        {
            set_state(EGfxState.NotSelected);
        }

        if (_onLostClickCallback != null)
        {
            _onLostClickCallback(this);
        }
    }

    /// <summary>
    /// Same restoring rule as onLostClick, followed by onUpCallback.
    /// </summary>
    private void onUp(syvelinSelectionManager.SelectionData oData)
    {
        if (_toggle)
        {
            if (selected)
            {
                set_state(EGfxState.Selected);
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
        }
        else
        {
            set_state(EGfxState.NotSelected);
        }

        if (_onUpCallback != null)
        {
            _onUpCallback(this);
        }
    }

    /// <summary>
    /// Outside toggle mode a selection change only calls onSelectCallback, with no change to the
    /// visuals.
    /// </summary>
    private void onSelect()
    {
        if (_toggle)
        {
            if (selected)
            {
                set_state(EGfxState.Selected);
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
        }

        if (_onSelectCallback != null)
        {
            _onSelectCallback(this);
        }
    }

    private void onDisable()
    {
        // Runs after the disable setter has already written isInteractive, so this reads the new
        // value.
        if (_baseItem.isInteractive)
        {
            if (_toggle)
            {
                if (selected)
                {
                    set_state(EGfxState.Selected);
                }
                else
                {
                    set_state(EGfxState.NotSelected);
                }
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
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

    private void set_state(EGfxState eState)
    {  
        // Stored before the branch, so Draw can apply it again even when a callback handles the
        // colours.
        _eGfxState = eState;

        if (_onGfxStateCallback != null)
        {
            _onGfxStateCallback(this, eState);
        }
        else
        {
            switch (eState)
            {
            case EGfxState.Selected:
                {
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
                    _textItem.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
                    _textItem.Update();
                }
                break;

            case EGfxState.NotSelected:
                {
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
                    _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
                    _textItem.Update();
                }
                break;

            case EGfxState.LongDown:
                {
                    // Unity's Color times float scales all four channels, alpha included: a skin
                    // colour of (1, 1, 1, 1) becomes (0.5, 0.5, 0.5, 0.5), darker and half
                    // transparent.
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
                    _textItem.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
                    _textItem.Update();
                }
                break;

            case EGfxState.Disable:
                {
                    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
                    _textItem.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
                    _textItem.Update();
                }
                break;
            }
        }
    }
    
    private void update_gfx()
    {
        set_state(_eGfxState);
    }


    /// <summary>
    /// Re-lays out from the base item. With the base at local z 0, the shade goes to -0.001 and the
    /// text to -0.002, so the shade sits between base and text.
    /// </summary>
    private void update_presentation()
    {
        _textItem.containerSize                     = _baseItem.size;
        _textItem.transform.localPosition       = new Vector3(_textItem.transform.localPosition.x, _textItem.transform.localPosition.y, _baseItem.transform.localPosition.z - (0.002f));
        _textItem.Update();

        // Uses the same state choice as onDisable but calls no disable callback.
        if (_baseItem.isInteractive)
        {
            if (_toggle)
            {
                if (selected)
                {
                    set_state(EGfxState.Selected);
                }
                else
                {
                    set_state(EGfxState.NotSelected);
                }
            }
            else
            {
                set_state(EGfxState.NotSelected);
            }
        }
        else
        {
            set_state(EGfxState.Disable);
        }

        _shade.size                         = _baseItem.size;
        // The shade copies both size and mesh scale so it covers the base mesh exactly.
        _shade.scale                        = _baseItem.mesh.scale;
        _shade.gameObject.transform.localPosition = new Vector3(0, 0, _baseItem.transform.localPosition.z - 0.001f);
        // When useShade is false the shade stays in the hierarchy but is emptied, not destroyed.
        _shade.isEmpty = !_useShade;
        _shade.Update();
    }
}
