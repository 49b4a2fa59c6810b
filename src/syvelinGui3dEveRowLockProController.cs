/*
 * Builds a lock toggle row from three parts, all parented under the row item: a base row, a lock
 * icon button and a masked, editable text field that stays hidden until needed. Clicking the icon
 * either flips isUnlock directly or opens the field for a password, depending on passwordMode and
 * the current state. On keyboard Done, the typed text goes through msUtility.CalculateMD5Hash and
 * is compared with password; a match flips the state and the icon and fires onValueChangeCallback.
 * update_presentation lays the parts out for the row's visual style and applies hide and disable
 * states. onAwake must run first, because most members dereference the icon and field it creates.
 */
using System.Collections.Generic;
using syvelin.Unity;
using syvelinGui3d = syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRowLockProController : syvelinIGui3dEveRowLockProController
{
    public syvelinIGui3dMesh lockMesh
    {
        get
        {
            return _lock.item.mesh;
        }
    }

    /// <summary>
    /// Returns the default model created with the controller, or whatever SetIcon last stored,
    /// which may be null.
    /// </summary>
    public IconModel GetIcon()
    {
        return _iconLock;
    }


    /// <summary>
    /// On Done this is compared with msUtility.CalculateMD5Hash of the typed text, so it must be
    /// stored in that function's output form; the default is an empty string.
    /// </summary>
    public string password
    {
        get
        {
            return _password;
        }

        set
        {
            _password = value;
        }
    }

    /// <summary>
    /// A click flips the state without a password when the mode is Activation and the row is
    /// unlocked, or Deactivation and it is locked; every other combination asks for the password.
    /// </summary>
    public ELockRequestPasswordMode passwordMode
    {
        get
        {
            return _passwordMode;
        }

        set
        {
            _passwordMode = value;
        }
    }



    /// <summary>
    /// Each set, even to the same value, runs co_Manager, which stops every coroutine on the host
    /// behaviour before it decides whether to restart blinking.
    /// </summary>
    public bool isBlinking
    {
        get
        {
            return _isBlinking;
        }

        set
        {
            _isBlinking = value;
            co_Manager();
        }
    }



    /// <summary>
    /// Host MonoBehaviour given to onAwake; the coroutines started here are looked up on it by
    /// name.
    /// </summary>
    private UnityEngine.MonoBehaviour _behaviour;

    /// <summary>
    /// Created with the controller; item, text and the row layout delegate to it.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    private syvelinIGui3dButtonProController _lock;

    private syvelinIGui3dTextProController oText;

    private IconModel _iconLock = new IconModel();

    private ELockRequestPasswordMode _passwordMode;

    private string _password =  "";

    private bool _isBlinking;
    private bool isUnlock;
    private bool _editMode;

    /// <summary>
    /// Handed to ShowOverlayCamera when edit mode opens; the handler added in onAwake hides the
    /// keyboard and clears _editMode.
    /// </summary>
    private OverlayLayerEvent _onCloseEditMode;

    public syvelinGui3dEveRowProController baseItemRow
    {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem.item;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _baseItem.text;
        }
    }

    public syvelinIGui3dBaseController component
    {
        get
        {
            return _lock;
        }
    }
    /// <summary>
    /// While true, update_presentation leaves isInteractive alone, so the value set by
    /// DisableAllInteraction is kept.
    /// </summary>
    private bool _disableAllInteraction;
    /// <summary>
    /// Set once in onAwake to the icon's z offset, -0.001.
    /// </summary>
    private float _zHeight;

    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    public bool isFeedbackBarVisible
    {
        set
        {
            _baseItem.isFeedbackBarVisible = value;
        }

        get
        {
            return _baseItem.isFeedbackBarVisible;
        }
    }

    public bool isArrowSubMenuVisible
    {
        set
        {
            _baseItem.isArrowSubMenuVisible = value;
        }

        get
        {
            return _baseItem.isArrowSubMenuVisible;
        }
    }

    private syvelinGui3dEveRowLockProEvent _onValueChangeCallback;
    public syvelinGui3dEveRowLockProEvent onValueChangeCallback
    {
        get
        {
            return _onValueChangeCallback;
        }

        set
        {
            _onValueChangeCallback = value;
        }
    }

    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get
        {
            return _onClickComponentCallback;
        }

        set
        {
            _onClickComponentCallback = value;
        }
    }

    /// <summary>
    /// Re-runs the full layout on every call.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }


    private bool _isHide = false;
    private bool _isDisable = false;
    private bool _isTimerMode = false;
    /// <summary>
    /// Acts only on a real change: it forwards the value to the base row, then relays out, which
    /// sets isTrasparent on the icon and the field.
    /// </summary>
    public bool IsHide {
        set {
            if (_isHide != value) {
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation();
            }
        }
        get {
            return _isHide;
        }
    }
    /// <summary>
    /// Acts only on a real change; the relayout applies the disabled transparency and interactivity
    /// to the icon and the field.
    /// </summary>
    public bool IsDisable {
        set {
            if (_isDisable != value) {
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
    /// When true, icon clicks skip toggling and password entry and only call
    /// onClickComponentCallback.
    /// </summary>
    public bool isTimerMode { get => _isTimerMode; set => _isTimerMode = value; }

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        // These subscriptions keep the icon and field in step with the row's layout, layer and
        // transparency.
        _baseItem.onAwake(behaviour);
        {
            _baseItem.item.onScreenChangedCallback += onScreenChanged;
            _baseItem.item.onLayerChangedCallback += onLayerChanged;
            _baseItem.item.onSizeChangedCallback += onSizeChanged;
            _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        }

        // Starting value only; the RowStyle layout recomputes overflowScale.
        _baseItem.overflowScale = new Vector3(0.45f, 1);

        // Only the z part is used: the icon's z here, and zHeight at the end of onAwake.
        Vector3 defaultIconPosition = new Vector3(0,0, - 0.001f);

        // Initialize icon
        _lock = syvelinGui3d.System.CreateButton();
        {
            _lock.item.gameObject.transform.parent = _baseItem.item.transform;
            // Keeps the icon's x and y and changes only its depth.
            _lock.item.gameObject.transform.localPosition = new Vector3(_lock.item.gameObject.transform.localPosition.x, _lock.item.gameObject.transform.localPosition.y, defaultIconPosition.z);
            _lock.text.text = "";
            _lock.item.mesh.texture = _iconLock.Icon;
            _lock.item.mesh.scale = new Vector3(0.75f, 0.75f);
            _lock.item.mesh.Update();

            // Copies the default icon's atlas size and offset onto the mesh so that it shows the
            // unlocked-state image.
            Vector4 textAtlas = new Vector4(_iconLock.IconTextureSize.x, _iconLock.IconTextureSize.y,_iconLock.IconTextureOffset.x,_iconLock.IconTextureOffset.y);
            _lock.item.mesh.textureSize = new Vector2(textAtlas.x, textAtlas.y);
            _lock.item.mesh.textureOffset = new Vector2(textAtlas.z, textAtlas.w);
            _lock.onGfxStateCallback = (syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState) => {
            };
            
            _lock.item.mesh.color = (Color)_iconLock.IconTextureColor;
            
        }
        oText = syvelinGui3d.System.CreateText();
        {
            oText.item.name = "inputText";
            oText.item.gameObject.transform.parent = _baseItem.item.transform;
            oText.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            // Input is masked and the field starts inactive; only a click that needs a password
            // activates it.
            oText.text.password = true;
            oText.placeholderValue = "";
            oText.editable = true;
            oText.text.overflow = false;
            oText.Update();
            oText.item.transform.localPosition = new Vector3(0,0,-0.002f);
            oText.item.gameObject.SetActive(false);
            // Only the Done action is handled; other keyboard actions leave the field as it is.
            oText.onKeyboardCallback += (syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController) =>
            {
                if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
                {

                    // Undoes the widening done on click for map-style rows. rightMargin is the
                    // row's bottom-right corner in world space; the width is divided by 3 and the
                    // position recomputed so that this corner stays put. Example with lossyScale
                    // 1: width 3 at x 0 gives a right edge of 1.5; the new width is 1 and the new
                    // x is 1.5 - 0.5 = 1.0. z moves +0.1, reversing the -0.1 applied on open.
                    if(_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle && _baseItem.isMapStyle){
                        _baseItem.item.layer = syvelinGui3d.System.mainLayerID;
                        syvelinGui3d.System.ShowOverlayCamera(false);
                        Vector3 rightMargin = _baseItem.item.transform.position;
                        rightMargin = new Vector3(rightMargin.x + (_baseItem.item.size.x/2 * _baseItem.item.transform.lossyScale.x), rightMargin.y - ((_baseItem.item.size.y/2 ) * _baseItem.item.transform.lossyScale.y));
                        
                        _baseItem.item.size = new Vector3(_baseItem.item.size.x / 3, _baseItem.item.size.y);
                        
                        _baseItem.item.transform.position = new Vector3(rightMargin.x - (_baseItem.item.size.x/2 * _baseItem.item.transform.lossyScale.x), rightMargin.y + (_baseItem.item.size.y/2  * _baseItem.item.transform.lossyScale.y), _baseItem.item.transform.position.z + 0.1f);
                        _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                        update_presentation();
                    }
                    // The field is hidden before the check, so it closes whether or not the
                    // password matches.
                    textController.item.isActive = false;
                    if(this.password == msUtility.CalculateMD5Hash(textController.text.text)){
                        // The icon is chosen from the state before the flip on the next lines: a
                        // locked row gets the selected image.
                        if(!isUnlock){
                            _lock.item.mesh.texture = _iconLock.IconSelected;

                            _lock.item.mesh.textureSize = _iconLock.IconSelectedTextureSize;
                            _lock.item.mesh.textureOffset = _iconLock.IconSelectedTextureOffset;
                            _lock.item.mesh.color = _iconLock.IconSelectedTextureColor;
                            _lock.item.mesh.Update();
                            

                        }else{
                            _lock.item.mesh.texture = _iconLock.Icon;
                            _lock.item.mesh.textureSize = _iconLock.IconTextureSize;
                            _lock.item.mesh.textureOffset = _iconLock.IconTextureOffset;
                            _lock.item.mesh.color = _iconLock.IconTextureColor;
                            _lock.item.mesh.Update();
                        }
                        this.isUnlock = !this.isUnlock;
                        if(_onValueChangeCallback != null){
                            _onValueChangeCallback(this);
                        }
                    }else{
                        // On a mismatch the state is unchanged and the co_BlinkError coroutine is
                        // started by name on the host behaviour.
                        if(_behaviour != null){
                            _behaviour.StartCoroutine("co_BlinkError");
                        }
                    }
                    // Clears the typed text in both cases, so each entry starts empty.
                    textController.textValue = "";
                    textController.text.Update();
                }
            };
            
            // Rounded corners for the field; the IconStyle layout sets the mask and radius to 0,
            // and no layout branch sets them back.
            oText.item.mesh.cornerMask = 15;
            oText.item.mesh.cornerRadius = 0.01f;
            oText.item.mesh.cornerResolution = 10;
            oText.item.mesh.Update();
        }
        // Timer mode sends the click straight to onClickComponentCallback. Otherwise the click
        // either flips the state or starts password entry, following the passwordMode rule.
        _lock.item.selectionCallbacks.onClickedCallback = (syvelinSelectionManager.SelectionData oData) =>
            {

                if(!_isTimerMode)
                {
                    // No password needed: SetValue flips the state and swaps the icon, and the
                    // callback is fired here because SetValue does not fire it.
                    if((_passwordMode == ELockRequestPasswordMode.Activation && isUnlock) || (_passwordMode == ELockRequestPasswordMode.Deactivation && !isUnlock )){
                        SetValue(!this.isUnlock);
                        if(_onValueChangeCallback != null){
                            _onValueChangeCallback(this);
                        }
                    }else{
                        // Shows the field and passes the click data to the field's own click
                        // handler.
                        oText.item.isActive = true;
                        oText.item.selectionCallbacks.onClickedCallback(oData);
                        oText.Update();
                        // For map icon rows the row widens three times, keeping its bottom-right
                        // corner fixed. Example with lossyScale 1: width 1 at x 1.0 has a right
                        // edge of 1.5; width 3 then puts x at 1.5 - 1.5 = 0. The row moves -0.1 in
                        // z, switches to SummaryStyle and moves onto the overlay layer.
                        if(_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle && _baseItem.isMapStyle){
                            Vector3 rightMargin = _baseItem.item.transform.position;
                            rightMargin = new Vector3(rightMargin.x + (_baseItem.item.size.x/2 * _baseItem.item.transform.lossyScale.x), rightMargin.y - ((_baseItem.item.size.y/2 ) * _baseItem.item.transform.lossyScale.y));
                            
                            _baseItem.item.size = new Vector3(_baseItem.item.size.x * 3, _baseItem.item.size.y);
                            
                            _baseItem.item.transform.position = new Vector3(rightMargin.x - (_baseItem.item.size.x/2 * _baseItem.item.transform.lossyScale.x), rightMargin.y + (_baseItem.item.size.y/2  * _baseItem.item.transform.lossyScale.y), _baseItem.item.transform.position.z - 0.1f);
                            _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
                            update_presentation();
                            syvelinGui3d.System.ShowOverlayCamera(true,true,_onCloseEditMode);
                            _baseItem.item.layer = syvelinGui3d.System.overlayLayerID;
                            _editMode = true;
                        }
                    }
                }else{
                    if(_onClickComponentCallback != null){
                        _onClickComponentCallback();
                    }
                }
            };
        // Added after the click handler is registered, but the click handler reads this field only
        // when a click happens, so the handler is in place by then.
        _onCloseEditMode += () => {
            syvelinGui3d.System.HideKeyboard();
            _editMode = false;
        };

        // Exposes the icon's depth offset through zHeight.
        _zHeight = defaultIconPosition.z;
    }

    public void onDestroy()
    {
        syvelinGui3d.System.HideKeyboardWithoutDone();
        // Only the keyboard and the base row are handled here.
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// The icon and field take the row's layer, so they follow it between the main and overlay
    /// layers.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        oText.item.layer = _lock.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {

        if (_isDisable){
            // Example: row transparency 0.2 and disableFactor 0.5 give 1 - 0.8 * 0.5 = 0.6.
            oText.item.transparency   = _lock.item.transparency  = 1 - (1 - transparency) * (1 - syvelinGui3d.System.skin.disableFactor);
        }else{
            oText.item.transparency  = _lock.item.transparency = transparency;
        }
    }

    /// <summary>
    /// Lays out the icon and field for the current visual style, then applies the hide and disable
    /// states and relays out the base row. Screen and size changes, IsHide, IsDisable and every
    /// Update call run it.
    /// </summary>
    private void update_presentation()
    {
        switch (item.eVisualStyle)
        {
            // Row layout: icon size comes from the row width, its x is the row width minus the
            // icon width, and its y matches its bottom to the row's bottom. The field is half the
            // row width minus the icon, and it starts at the row's middle.
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    Vector3 size = _baseItem.item.size;

                    Vector3 lockPosition = _lock.item.gameObject.transform.localPosition;
                    _lock.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x,1);
                    _lock.item.mesh.scale = msUtility.CalculateScale(_lock.item.size,0.75f);
                    _lock.item.mesh.Update();
                    _lock.item.gameObject.transform.localPosition = new Vector3(size.x - _lock.item.size.x, -size.y / 2 + (_lock.item.size.y / 2), lockPosition.z);
                    _lock.Update();

                    oText.item.size = new Vector3(_baseItem.item.size.x / 2 - _lock.item.size.x, msUtility.CalculateHeightRow(0) / 2);
                    oText.item.transform.localPosition = new Vector3(_baseItem.item.size.x/2,-(_baseItem.item.size.y/2 - (oText.item.size.y)/2), -0.01f);

                    // The row label's overflow scale is based on the label's x offset and the icon
                    // width, measured against the row width.
                    List<float> cmps = new List<float>();
                    cmps.Add(_baseItem.text.offset.x);
                    cmps.Add(_lock.item.size.x);
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(cmps, _baseItem.item.size.x);
                    _baseItem.text.Update();

                }
                break;
            // Icon layout: the icon is a square the height of the row at the right end. The field
            // fills the rest, less a quarter icon, and ends where the icon starts; its corners are
            // squared off.
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 size = _baseItem.item.size;

                    Vector3 lockPosition = _lock.item.gameObject.transform.localPosition;
                    _lock.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                    _lock.item.mesh.scale = msUtility.CalculateScale(_lock.item.size,0.75f);
                    _lock.item.mesh.Update();
                    _lock.item.gameObject.transform.localPosition = new Vector3(size.x - _lock.item.size.x, -size.y / 2 + (_lock.item.size.y / 2), lockPosition.z);
                    _lock.Update();

                    oText.item.size= new Vector3(_baseItem.item.size.x - _lock.item.size.x - (_lock.item.size.x/4) ,_baseItem.item.size.y);
                    oText.item.transform.localPosition = new Vector3( _baseItem.item.size.x- _lock.item.size.x - oText.item.size.x,-(_baseItem.item.size.y/2 - (oText.item.size.y)/2),oText.item.transform.localPosition.z);
                    oText.item.mesh.cornerMask = 0;
                    oText.item.mesh.cornerRadius = 0;
                    oText.item.mesh.Update();

                }
                break;
            // Summary layout. For map rows the field spans the width not used by the icon. Without
            // map style, the icon is centred and the field is hidden.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    Vector3 size = _baseItem.item.size;

                    Vector3 lockPosition = _lock.item.gameObject.transform.localPosition;
                    if(_baseItem.isMapStyle){
                        _lock.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x,1);
                        _lock.item.mesh.scale = msUtility.CalculateScale(_lock.item.size,0.75f);
                        _lock.item.mesh.Update();
                        _lock.item.gameObject.transform.localPosition = new Vector3(size.x - _lock.item.size.x, -size.y / 2 + (_lock.item.size.y / 2), lockPosition.z);
                        _lock.Update();


                        oText.item.size = new Vector3(_baseItem.item.size.x - _lock.item.size.x ,_baseItem.item.size.y);
                        oText.item.transform.localPosition = new Vector3( (_baseItem.item.size.x - _lock.item.size.x - oText.item.size.x) /2,-(_baseItem.item.size.y/2 - (oText.item.size.y)/2), -0.01f);

                        // While _editMode is set, the next relayout in this branch switches to
                        // IconStyle and relays out again. It then clears edit mode, returns to the
                        // main layer and hides the overlay and the keyboard. The row width is not
                        // changed here.
                        if(_editMode){
                            item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                            update_presentation();
                            _editMode = false;
                            item.layer = syvelinGui3d.System.mainLayerID;
                            syvelinGui3d.System.ShowOverlayCamera(false);
                            syvelinGui3d.System.HideKeyboardWithoutDone();
                        }
                    }else{
                        _lock.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                        _lock.item.mesh.scale = msUtility.CalculateScale(_lock.item.size,0.75f);
                        _lock.item.mesh.Update();
                        _lock.item.gameObject.transform.localPosition = new Vector3((size.x - _lock.item.size.x) / 2 , -size.y / 2 + (_lock.item.size.y / 2), lockPosition.z);
                        _lock.Update();

                        if(oText.item.isActive){
                            oText.item.isActive = false;
                        }
                    }
                }
                break;
        }

        // Hidden rows keep the icon and field in place but mark both meshes isTrasparent.
        if (_isHide)
        {
            _lock.item.mesh.isTrasparent = true;
            oText.item.mesh.isTrasparent = true;
        }
        else
        {
            _lock.item.mesh.isTrasparent = false;
            oText.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            // Disabled parts get 1 - (1 - row transparency) times (1 - disableFactor): with row
            // transparency 0 and disableFactor 0.5 that is 0.5.
            _lock.item.transparency = 1 - (1 - _baseItem.item.transparency) * (1 - syvelinGui3d.System.skin.disableFactor);
            // Interactivity is left unchanged while DisableAllInteraction is in force.
            if(!_disableAllInteraction){
                _lock.item.isInteractive = false;
            }
            oText.item.transparency = 1 - (1 - _baseItem.item.transparency) * (1 - syvelinGui3d.System.skin.disableFactor);
            if(!_disableAllInteraction){
                oText.item.isInteractive = false;
            }
            _baseItem.IsDisable = _isDisable;
        }
        else
        {
            // When enabled, the icon and field copy the row's transparency exactly.
            _lock.item.transparency = _baseItem.item.transparency;
            if(!_disableAllInteraction){
                _lock.item.isInteractive = true;
            }
            oText.item.transparency = _baseItem.item.transparency;
            if(!_disableAllInteraction){
                oText.item.isInteractive = true;
            }

            _baseItem.IsDisable = _isDisable;
        }
        _baseItem.item.eVisualStyle = item.eVisualStyle; 
        // The base row is relaid out last, after its children are placed.
        _baseItem.Update();
    }

    
    /// <summary>
    /// Returns true once unlocked, by a password match or by SetValue.
    /// </summary>
    public bool GetValue()
    {
        return isUnlock;
    }

    /// <summary>
    /// Sets the state and the matching icon image only; no callback fires.
    /// </summary>
    public void SetValue(bool value)
    {
        isUnlock = value;
        if(value){
            _lock.item.mesh.texture = _iconLock.IconSelected;
            _lock.item.mesh.textureSize = _iconLock.IconSelectedTextureSize;
            _lock.item.mesh.textureOffset = _iconLock.IconSelectedTextureOffset;
            _lock.item.mesh.color = _iconLock.IconSelectedTextureColor;
            _lock.item.mesh.Update();
            

        }else{
            _lock.item.mesh.texture = _iconLock.Icon;
            _lock.item.mesh.textureSize = _iconLock.IconTextureSize;
            _lock.item.mesh.textureOffset = _iconLock.IconTextureOffset;
            _lock.item.mesh.color = _iconLock.IconTextureColor;
            _lock.item.mesh.Update();
        }
    }

    /// <summary>
    /// Stores the model even when it is null; with null the mesh keeps its current look.
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        this._iconLock = icon;
        if(icon != null){
            _lock.item.mesh.texture = _iconLock.Icon;
            _lock.item.mesh.textureSize = _iconLock.IconTextureSize;
            _lock.item.mesh.textureOffset = _iconLock.IconTextureOffset;
            _lock.item.mesh.color = _iconLock.IconTextureColor;
            _lock.item.mesh.Update();

        }
    }

    /// <summary>
    /// Applies at once to the row, icon and field. The flag then stops update_presentation from
    /// changing the icon's and field's interactivity.
    /// </summary>
    public void DisableAllInteraction(bool value)
    {
        _disableAllInteraction = value;
        this.item.isInteractive = !value;
        this._lock.item.isInteractive = !value;
        this.oText.item.isInteractive = !value;
    }

    /// <summary>
    /// Returns "1" when unlocked and "0" when locked.
    /// </summary>
    public string GetValueAsString()
    {
        if (isUnlock)
        {
            return "1";
        }

        return "0";
    }

    /// <summary>
    /// StopAllCoroutines stops every coroutine on the host behaviour, co_BlinkError included.
    /// coBlink restarts only if blinking is on, the row is neither disabled nor hidden, and the row
    /// item is active. Otherwise the row's transparency goes back to 0.
    /// </summary>
    private void co_Manager()
    {

        if (_isBlinking && !_isDisable && !_isHide)
        {
            _behaviour.StopAllCoroutines();

            if (_baseItem.item.isActive)
            {
                _behaviour.StartCoroutine("coBlink");
            }
        }
        else
        {
            _behaviour.StopAllCoroutines();
            _baseItem.item.transparency = 0;
        }



    }
}
