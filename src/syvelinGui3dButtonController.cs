/*
 * Controller for a push button. The base item carries the collider and texture, with a text mesh
 * child at z -0.01. onAwake subscribes to the item's screen, size, layer and transparency changes,
 * which keep the text fitted, on the same layer and equally transparent. It also subscribes to the
 * item's down, up, lost-click and clicked selection events. Each selection event is re-raised
 * through an optional callback with this controller as argument, and the selection data is
 * dropped. Update picks the mesh texture from the selected flag.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dButtonController : syvelinIGui3dButtonController {
    ////
    // Private member
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;

    /// <summary>
    /// Single delegate fields behind get/set properties. Assigning replaces any earlier handler,
    /// while += on the property reads, combines and writes back.
    /// </summary>
    private syvelinButtonOnDownCallback _onDownCallback;
    private syvelinButtonOnUpCallback _onUpCallback;
    private syvelinButtonOnLostCallback _onLostCallback;
    private syvelinButtonOnClickedCallback _onClickedCallback;
    private bool _bSelected;
    private Texture2D _texture;
    private Texture2D _textureSelected;

    public syvelinIGui3dItem item { 
        get { return _baseItem; }
    }
    public syvelinIGui3dMeshText text {
        get { return _textItem; }
    }
    public float zHeight { 
        get { return 0.0f; }
    }
    public syvelinButtonOnDownCallback onDownCallback { 
        get { return _onDownCallback; } 
        set { _onDownCallback = value; }
    }
    public syvelinButtonOnUpCallback onUpCallback { 
        get { return _onUpCallback; } 
        set { _onUpCallback = value; }
    }
    public syvelinButtonOnLostCallback onLostCallback { 
        get { return _onLostCallback; } 
        set { _onLostCallback = value; }
    }
    public syvelinButtonOnClickedCallback onClickedCallback { 
        get { return _onClickedCallback; } 
        set { _onClickedCallback = value; }
    }
    /// <summary>
    /// Setting selected only stores the flag; the texture switches at the next Update.
    /// </summary>
    public bool selected {
        get { return _bSelected; }
        set { _bSelected = value; }        
    }
    public Texture2D texture {
        get { return _texture; }
        set { _texture = value; }
    }
    public Texture2D textureSelected {
        get { return _textureSelected; }
        set { _textureSelected = value; }
    }

    /// <summary>
    /// A null texture for the current state leaves the mesh texture unchanged. Example: selected
    /// true with textureSelected null keeps whatever was last set, such as _texture.
    /// </summary>
    public void Update() { 
        if (_bSelected) {
            if (_textureSelected != null) { 
                _baseItem.mesh.texture = _textureSelected;
            }
        } else if (_texture != null) {
            _baseItem.mesh.texture = _texture;            
        }
    }

    ////
    // syvelinIGui3dBaseController Interface
    public void onAwake(GameObject oObj) {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.selectionCallbacks.onDownCallback += onB_Down;
        _baseItem.selectionCallbacks.onUpCallback += onB_Up;
        _baseItem.selectionCallbacks.onLostClickCallback += onB_LostClick;
        _baseItem.selectionCallbacks.onClickedCallback += onB_Clicked;
        
        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
    }

    public void onDestroy() {
        _baseItem.Term();
    }

    /// <summary>
    /// Screen and size changes both refit the text box to the item's current size.
    /// </summary>
    private void onScreenChanged(float w, float h) {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }
    
    private void onLayerChanged(GameObject oObj, int previousLayer) {
        _textItem.gameObject.layer = oObj.layer;
    }
    
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }

    private void onTransparencyChanged(float transparency) { 
        // Transparency changes of the base item are mirrored onto the text so both fade together.
        _textItem.transparency = transparency;
    }


    ////
    // Delegate methods
    

    private void onB_Down(syvelinSelectionManager.SelectionData oData) {
        // Callbacks are optional; an unset one is skipped, so that event is simply ignored.
        if(_onDownCallback != null) {
            _onDownCallback(this);
        }
    }

    private void onB_Up(syvelinSelectionManager.SelectionData oData) {
        if(_onUpCallback != null) {
            _onUpCallback(this);
        }
    }

    private void onB_LostClick(syvelinSelectionManager.SelectionData oData) {
        if(_onLostCallback != null) {
            _onLostCallback(this);
        }
    }

    private void onB_Clicked(syvelinSelectionManager.SelectionData oData) {
        if(_onClickedCallback != null) {
            _onClickedCallback(this);
        }
    }
}
