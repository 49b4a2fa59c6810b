/*
 * Builds one login row that slides sideways. A base button forms the background. On it sits a
 * gesturable slide item that carries the name, image and a favourite star, with a shade mesh just
 * behind it. An Edit button and an inactive border are also children of the base. A left swipe
 * animates the slide item left by the edit button's width, which reveals Edit; a right swipe
 * slides it back. Clicks on the slide item, the star and Edit are passed to the assignable
 * callbacks. setData fills the row and builds its LoginDataModel, and rowStyle switches between
 * flat and rounded looks.
 */
using UnityEngine;
using System;

public class syvelinGui3dEveLoginRowPro : MonoBehaviour
{
	public syvelinIGui3dEveLoginRowProController syvelinController { get { return _controller; } }


    private syvelinGui3dEveLoginRowProController _controller = new syvelinGui3dEveLoginRowProController();


	void Awake()
	{
		useGUILayout = false;
		
		_controller.onAwake(this);
	}
	
	
	void OnDestroy()
	{
        _controller.onDestroy();		
	}
}

public class syvelinGui3dEveLoginRowProController : syvelinIGui3dEveLoginRowProController, syvelinIGui3dBaseController
{
    #region var    
    private syvelinIGui3dButtonProController _star;

    private syvelinIGui3dButtonProController _slideItem;
    private syvelinIGui3dButtonProController _editButton;
    private syvelinIGui3dLineBorderProController _border;

    private LoginDataModel _data;
    /// <summary>
    /// True while a Show or Hide animation runs. update_presentation then skips its layout block so
    /// it does not snap the slide item while it moves.
    /// </summary>
    private bool isOnAnimation = false;
    
    private string _name; 
	private string _ip;	
	private string _username;
	private string _password; 
    private Texture2D _image;
    private Color32 _nameColor;
    private Color32 _imageColor;
    /// <summary>
    /// True while the slide item covers the Edit button, false once Show has moved it aside. Rows
    /// start in the covered state.
    /// </summary>
    private bool isHide = true;
    private float _zHeight = 0;

    private syvelinGui3dEveLoginRowProEvent _onShowAnimation;
    private syvelinGui3dEveLoginRowProEvent _onHideAnimation;
    private syvelinGui3dEveLoginRowProEvent _onEditClicked;
    private syvelinGui3dEveLoginRowProEvent _onLogin;
    private syvelinGui3dEveLoginRowFavoriteProEvent _onFavoriteClick; 
    
    private ELoginRowStyle _rowStyle = ELoginRowStyle.Normal;

    private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();
    private syvelinGui3dMesh _shade = new syvelinGui3dMesh(0);
    #endregion

    #region get/set
    public LoginDataModel data { get { return _data; } }
    /// <summary>
    /// The row is identified by the display name passed to setData.
    /// </summary>
    public string ID { get { return _name; } }
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    /// <summary>
    /// The slide item's local z as recorded by update_presentation, or 0 until the first layout.
    /// </summary>
    public float zHeight { get { return (_zHeight); } }
    
    public void Update() { update_presentation(); }

    public syvelinGui3dEveLoginRowProEvent onShowAnimation { get { return _onShowAnimation; } set { _onShowAnimation = value; } }
    public syvelinGui3dEveLoginRowProEvent onHideAnimation { get { return _onHideAnimation; } set { _onHideAnimation = value; } }
    public syvelinGui3dEveLoginRowProEvent onEditClicked { get { return _onEditClicked; } set { _onEditClicked = value; } }
    public syvelinGui3dEveLoginRowProEvent onLogin { get { return _onLogin; } set { _onLogin = value; } }
    public syvelinGui3dEveLoginRowFavoriteProEvent onFavoriteClick { get { return _onFavoriteClick; } set { _onFavoriteClick = value; } }
    
    
    /// <summary>
    /// Setting the style applies it at once through setRowStyle, which ends with a full layout
    /// pass.
    /// </summary>
    public ELoginRowStyle rowStyle { get { return _rowStyle; } set { _rowStyle = value; setRowStyle(); } }
    #endregion

    #region method
    /// <summary>
    /// Creates and wires every child. The slide item, the star and the shade's z are later placed
    /// relative to the base, so the base is woken first.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        Vector3 oPos = new Vector3(0, 0, 0);
        
        _baseItem.onAwake(behaviour);

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};
        
        _baseItem.item.transform.localPosition = oPos;
        // Pulls the base text 0.001 nearer along z so it is not drawn at the same depth as the
        // base mesh.
        _baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f);
        _baseItem.text.text = "";
        _baseItem.item.mesh.texture = null; 
        // The base background is black for every skin except airHome, which gets a clear
        // background. setRowStyle repeats this rule for the default style.
        if(syvelin.Unity.Gui.System.skin.eSkin != syvelinEGui3dSkinPro.airHome)
            _baseItem.item.mesh.color = Color.black;
        else
            _baseItem.item.mesh.color = Color.clear;
        _baseItem.item.mesh.Update();
        _baseItem.text.Update();

        // The slide item is the visible face of the row. Its transform is the parent of the shade
        // and the star, so both move with it when it slides.
        _slideItem = syvelin.Unity.Gui.System.CreateButton();
        _slideItem.item.transform.parent = _baseItem.item.transform;
        _slideItem.item.name = "_slideItem";	
	    _slideItem.text.text = "";
	    _slideItem.text.Update();
	    _slideItem.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};
	    _slideItem.item.isGesturable = true;
	    // A left gesture reveals Edit only when it is covered, and a right gesture covers it only
	    // when it is shown. Repeated swipes in one direction therefore start no second animation.
	    _slideItem.item.onGestureCallback += delegate (syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture)
        {
            if(eGesture == syvelinGestureCallbacks.EGesture.Left)
            {
                if(isHide == true)
                    Show();
            }
            else if(eGesture == syvelinGestureCallbacks.EGesture.Right)
            {
                if(isHide == false)
                    Hide();
            }
            else{}                       
	    };
        // A tap on the slide item is reported as a login request for this row.
        _slideItem.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) 
        { 
            if(_onLogin != null) 
                _onLogin(this);
        };
        
        // The shade needs its own GameObject under the slide item. It is initialised there and
        // sized to the row.
        var oShade = new GameObject("_shade");
        oShade.transform.parent = _slideItem.item.transform;
        oShade.transform.localPosition = oPos;
        _shade.Init(oShade);
        _shade.texture = syvelin.Unity.Gui.System.skin.shadowCircleTexture;
        if(syvelin.Unity.Gui.System.skin.eSkin != syvelinEGui3dSkinPro.airHome)
            _shade.color = Color.black;
        else
            _shade.color = Color.clear;
        _shade.size = item.size;
        _shade.Update();
        
        _star = syvelin.Unity.Gui.System.CreateButton();
        _star.item.transform.parent = _slideItem.item.transform;
        _star.item.name = "_star";        
        _star.text.text = "";
        _star.text.Update();
        // Because the star is a toggle, its selected state has already flipped when this runs. The
        // new value is stored in _data and passed on. setData must have run first, since it is
        // what creates _data.
        _star.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) 
        { 
            _data.isFavorite = _star.selected;
            if(_onFavoriteClick != null)
                _onFavoriteClick(this, _star.selected);
        };
        // Both states take the "starred" region from the icons atlas: x and y give its size, z and
        // w its offset. Only the source texture differs, icons when not selected and iconsSelected
        // when selected.
        _star.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if(eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
            {
                _star.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                var pos = syvelin.Unity.Gui.System.skin.icons.Get("starred");
                _star.item.mesh.textureSize = new Vector2(pos.x, pos.y);
                _star.item.mesh.textureOffset = new Vector2(pos.z, pos.w);
                _star.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _star.item.mesh.Update();
            }
            else if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                _star.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                var pos = syvelin.Unity.Gui.System.skin.icons.Get("starred");
                _star.item.mesh.textureSize = new Vector2(pos.x, pos.y);
                _star.item.mesh.textureOffset = new Vector2(pos.z, pos.w);
                _star.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _star.item.mesh.Update();
            }
            else{}
        };
        // Toggle mode makes each click flip the star's selected state instead of just firing a
        // click.
        _star.toggle = true;
	    
        // The Edit button is a child of the base, not of the slide item. It stays put at the row's
        // right edge while the slide item moves over it.
        _editButton = syvelin.Unity.Gui.System.CreateButton();
        _editButton.item.transform.parent = _baseItem.item.transform;
        _editButton.item.name = "_editButton";	
	    _editButton.text.text = msUtility.Translate("Edit").ToUpper();
	    _editButton.text.Update();
	    _editButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};
	    _editButton.item.mesh.texture = null;
	    _editButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveRedJalrovex;
	    _editButton.item.mesh.Update();
	    _editButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) 
        { 
            if(_onEditClicked != null) 
                _onEditClicked(this);
        };
        
        // The border matches the row's size and depth on every layout but stays inactive, because
        // both row styles set it inactive.
        _border = syvelin.Unity.Gui.System.CreateLineBorder();
        _border.item.name = "_border";
        _border.item.transform.parent = _baseItem.item.transform;
        _border.radius = 0;
        _border.cornersMask = (1);
        _border.lineColor = syvelin.Unity.Gui.System.skin.textColor;
        _border.Update();
        _border.item.isActive = false;	
		
		// oPos.z is zero here, so zHeight reads 0 until update_presentation records the slide
		// item's real depth.
		_zHeight = oPos.z;
    }
    
    public void onDestroy()
	{
	    _shade.Term();
		_baseItem.onDestroy();
	}
	
	private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The chained assignment copies the new layer to the slide item, star, Edit button, shade
        // and base, so one camera culling mask covers the whole row.
        _slideItem.item.layer = _star.item.layer = _editButton.item.layer = _shade.gameObject.layer = _baseItem.item.layer = oObj.layer;
    }
    
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    
    private void onTransparencyChanged(float transparency)
    {
        _slideItem.item.transparency = _star.item.transparency = _editButton.item.transparency = _shade.transparency = _baseItem.item.transparency = transparency;
    }
    
    /// <summary>
    /// Lays out the row from the base item's size. While an animation runs, only the depth record,
    /// the Edit font and the border are refreshed.
    /// </summary>
    private void update_presentation()
    {
        // Edit transparency follows the resting state: 1 while covered and 0 while revealed. These
        // are the values Show and Hide end on.
        if(isOnAnimation == false)
        {
            if(isHide == true)
                _editButton.item.transparency = 1;
            else            
                _editButton.item.transparency = 0;
                
            _baseItem.item.mesh.Update();
                
            _slideItem.item.size = _baseItem.item.size;
            _slideItem.text.fontSize = msUtility.CalculateHeightRow(0)* 0.3f;
            _slideItem.text.anchor = TextAnchor.MiddleCenter;
            _slideItem.text.containerSize = _baseItem.item.size;
            _slideItem.item.mesh.Update();
            
            _shade.size = _baseItem.item.size;
            _shade.Update();
            
            // The star is a square one third of the row's height.
            _star.item.size = new Vector3(_slideItem.item.size.y / 3, _slideItem.item.size.y / 3);
            
            // Edit is a square of the row's height unless the row is taller than it is wide; then
            // it takes the full row size. Example: base (5, 1) gives an Edit size of (1, 1).
            if(_baseItem.item.size.y < _baseItem.item.size.x)
                _editButton.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
            else
                _editButton.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
            _editButton.item.mesh.Update();
                
            // Each z step puts a layer in front of the one before it. The slide item sits 0.004 in
            // front of the base, the shade 0.001 behind the slide item, the star 0.002 in front of
            // it, and Edit 0.001 in front of the base. Example with base (5, 1): the star lands at
            // (4.667, -0.333) and Edit at (4, 0).
            if(isHide == true)
            {
                _slideItem.item.transform.localPosition = new Vector3(0, 0, _baseItem.item.transform.localPosition.z - 0.004f);
                _shade.gameObject.transform.localPosition = new Vector3(0, 0, _slideItem.item.transform.localPosition.z - 0.001f);
                _star.item.transform.localPosition = new Vector3(_slideItem.item.size.x - _star.item.size.x, -(_baseItem.item.size.y - _star.item.size.y) / 2, _slideItem.item.transform.localPosition.z - 0.002f);
                _editButton.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _editButton.item.size.x, 0, _baseItem.item.transform.localPosition.z - 0.001f);                
            }
            else
            {
                // When revealed, the slide item is shifted left by Edit's width: -1 in the (5, 1)
                // example. This is where Show's animation ends.
                _slideItem.item.transform.localPosition = new Vector3(-_editButton.item.size.x, 0, _baseItem.item.transform.localPosition.z - 0.004f);
                _shade.gameObject.transform.localPosition = new Vector3(0, 0, _slideItem.item.transform.localPosition.z - 0.001f);
                _star.item.transform.localPosition = new Vector3(_slideItem.item.size.x - _star.item.size.x, -(_baseItem.item.size.y - _star.item.size.y) / 2, _slideItem.item.transform.localPosition.z - 0.002f);
                _editButton.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _editButton.item.size.x, 0, _baseItem.item.transform.localPosition.z - 0.001f);                
            }
        }
        
        // Recorded outside the animation guard, so mid-slide calls still report the slide item's
        // current z.
        _zHeight = _slideItem.item.transform.localPosition.z;
	
	    _editButton.text.fontSize = msUtility.CalculateFontSize(_editButton.item.size, msUtility.EFontSize.small, 1f);
	    _editButton.text.Update();
		
		_border.item.size = _baseItem.item.size;
        // The border is pushed 0.02 beyond the shade along z, past the 0.001 to 0.004 steps
        // between the other layers.
        _border.item.transform.localPosition = new Vector3(0, 0, _shade.gameObject.transform.localPosition.z - 0.02f);
        _border.Update();
    }
    
    /// <summary>
    /// Stores the fields and shows the name in its colour over the image tinted with imageColor.
    /// The star is set from isFavorite, and a new LoginDataModel replaces any earlier one.
    /// </summary>
    public void setData(	string name, 
						string ip, 
						string username, 
						string password, 
						Texture2D image,
						Color32 nameColor, 
						Color32 imageColor, 
						bool isFavorite,
						bool isNotificationEnabled,
                        bool isEditable,
                        bool autoResolveIP
						)
    {
        _name = name;
        _ip = ip;
        _username = username;
        _password = password;
        _image = image;                
        // A null image falls back to the skin's login button background, but only for display. The
        // data model below receives the image argument as given.
        if(image != null)
            _image = image;
        else
            _image = syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin;
        
        _nameColor = nameColor;
        _imageColor = imageColor;
        
        _slideItem.text.text = _name;
        _slideItem.text.color = _nameColor;
        _slideItem.item.mesh.texture = _image;
        _slideItem.item.mesh.color = _imageColor;
        _slideItem.Update();
        _star.selected = isFavorite;
        
        // The model is built from the raw arguments in the order its constructor takes them.
        _data = new LoginDataModel(name, ip, password, username, imageColor, nameColor, image, isFavorite, isNotificationEnabled, isEditable, autoResolveIP);
    }
    
    /// <summary>
    /// Slides the slide item left over 0.05 s with an OutExpo ease to reveal Edit. It does nothing
    /// if Edit is already revealed.
    /// </summary>
    private void Show()
    {
        if(isHide == true)
        {
            isOnAnimation = true;
            // Each call adds a new animation component to the row's GameObject to drive this one
            // slide.
            var oAnimation = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;
            // isHide flips before the animation starts, so a gesture arriving mid-slide is already
            // judged against the new state.
            isHide = !isHide;
            oAnimation.duration = 0.05f;
            oAnimation.easeType = syvelinAnimatorEase.EType.OutExpo;
            oAnimation.start = _slideItem.item.transform.localPosition;
            // The end point is measured from the current position, not from a fixed layout.
            // Example: from x = 0 with Edit 1 wide, the slide ends at x = -1.
            oAnimation.end = new Vector3(_slideItem.item.transform.localPosition.x - _editButton.item.size.x, _slideItem.item.transform.localPosition.y, _slideItem.item.transform.localPosition.z);
            oAnimation.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {    
                if(_onShowAnimation != null)
                    _onShowAnimation(this);   
                // onShowAnimation fires on the first frame, before the slide item's corner mask is
                // switched to 9 for the shown state.
                _slideItem.item.mesh.cornerMask = 9;
                _slideItem.item.mesh.Update();                 
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                // Edit transparency runs from 1 down to 0 along the same eased value, ending on
                // the value update_presentation uses for the revealed state.
                _editButton.item.transparency = 1 - easeDelta;
            };
            oAnimation.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                _editButton.item.transparency = 1 - easeDelta;
            };
            oAnimation.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                _editButton.item.transparency = 1 - easeDelta;
                // Layout is blocked until here. After this, update_presentation places the slide
                // item at the revealed position it already reached.
                isOnAnimation = false;
            };
            oAnimation.Start(0);
        }
    }
    
    /// <summary>
    /// Mirror of Show. It slides right by Edit's width with Edit transparency rising from 0 to 1,
    /// fires onHideAnimation first, and sets corner mask 15. It does nothing unless Edit is
    /// revealed.
    /// </summary>
    public void Hide()
    {
        if(isHide == false)
        {
            isOnAnimation = true;
            var oAnimation = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;
            isHide = !isHide;
            oAnimation.duration = 0.05f;
            oAnimation.easeType = syvelinAnimatorEase.EType.OutExpo;
            oAnimation.start = _slideItem.item.transform.localPosition;
            // Example: from x = -1 with Edit 1 wide, the slide ends at x = 0, the covered
            // position.
            oAnimation.end = new Vector3(_slideItem.item.transform.localPosition.x + _editButton.item.size.x, _slideItem.item.transform.localPosition.y, _slideItem.item.transform.localPosition.z);
            oAnimation.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {    
                if(_onHideAnimation != null)
                    _onHideAnimation(this); 
                _slideItem.item.mesh.cornerMask = 15;
                _slideItem.item.mesh.Update();                 
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                _editButton.item.transparency = easeDelta;
            };
            oAnimation.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                _editButton.item.transparency = easeDelta;
            };
            oAnimation.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                _slideItem.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                _editButton.item.transparency = easeDelta;
                isOnAnimation = false;
            };
            oAnimation.Start(0);
        }
    }
    
    /// <summary>
    /// Restyles the base, slide item and Edit meshes for the chosen style, then lays the row out
    /// again so sizes and positions match.
    /// </summary>
    private void setRowStyle()
    {
        switch(_rowStyle)
        {
            // The small style rounds the meshes with radius 0.02 at resolution 10. It makes the
            // base clear and turns off the shade.
            case ELoginRowStyle.Small:
                _baseItem.item.mesh.color = Color.clear;
                _baseItem.item.mesh.cornerMask = 15;
                _baseItem.item.mesh.cornerRadius = 0.02f;
                _baseItem.item.mesh.cornerResolution = 10;
                _baseItem.item.mesh.Update();
                
                _slideItem.item.mesh.color = syvelin.Unity.Gui.System.skin.eveItemLoginRow;
                _slideItem.item.mesh.cornerMask = 15;
                _slideItem.item.mesh.cornerRadius = 0.02f;
                _slideItem.item.mesh.cornerResolution = 10;
                _slideItem.item.mesh.Update();
                
                _shade.gameObject.SetActive(false);
                
                _editButton.item.mesh.cornerMask = 6;
                _editButton.item.mesh.cornerRadius = 0.02f;
                _editButton.item.mesh.cornerResolution = 10;
                _editButton.item.mesh.Update();
                
                _border.item.isActive = false;
            break;
            
            // Every style other than Small gets square corners, with mask, radius and resolution
            // all 0, and the shade turned back on. The base colour follows the same airHome rule
            // as onAwake.
            default:
                if(syvelin.Unity.Gui.System.skin.eSkin != syvelinEGui3dSkinPro.airHome)
                    _baseItem.item.mesh.color = Color.black;
                else
                    _baseItem.item.mesh.color = Color.clear;
                _baseItem.item.mesh.cornerMask = 0;
                _baseItem.item.mesh.cornerRadius = 0;
                _baseItem.item.mesh.cornerResolution = 0;
                _baseItem.item.mesh.Update();
                
                _slideItem.item.mesh.color = syvelin.Unity.Gui.System.skin.eveItemLoginRow;
                _slideItem.item.mesh.cornerMask = 0;
                _slideItem.item.mesh.cornerRadius = 0;
                _slideItem.item.mesh.cornerResolution = 0;
                _slideItem.item.mesh.Update();
                
                _shade.gameObject.SetActive(true);
                
                _editButton.item.mesh.cornerMask = 0;
                _editButton.item.mesh.cornerRadius = 0;
                _editButton.item.mesh.cornerResolution = 0;
                _editButton.item.mesh.Update();
                
                _border.item.isActive = false;
            break;
        }

        update_presentation();
    }
    #endregion
}
