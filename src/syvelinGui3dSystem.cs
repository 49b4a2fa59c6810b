/*
 * Holds the static settings and the factory layer of a 3D GUI built from Unity GameObjects:
 * colors, font and border values, layer ids, and a family of Create3d methods. Each of those
 * methods makes a GameObject under a common parent, gives it a flat BoxCollider, adds one widget
 * component and puts it on the GUI layer. Init must run first, because every factory parents its
 * object to the stored parent. BuildSharedResources must come next, before any message box, modal
 * region or shared widget accessor is used. It creates a hidden full-screen modal region and
 * message box, looks up an optional blur camera, applies the skin colors and creates one hidden
 * instance of each of several shared widgets. The show and hide methods toggle those shared
 * objects, switching the blur camera off while the modal region is up, and the
 * SetBlurredBackground methods map the blur camera's texture onto items.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;
using syvelinSystem = syvelin.Unity.Gui.System;

public class syvelinGui3dSystem
{
    /// <summary>
    /// Unity layer indices run from 0 to 31, so this is the highest one; it is handed out read-only
    /// through layerNoBlurID.
    /// </summary>
    private static int           _layerNoBlurID                 = 31;
	/// <summary>
	/// Every Create3d factory assigns this layer to its item, and viewport cameras fall back to it
	/// once the ids from _viewportID run out. It also bounds that range: viewports may take ids
	/// down to _layerID - _maxViewports, that is 30 - 20 = 10.
	/// </summary>
	private static int           _layerID                       = 30;
	/// <summary>
	/// Set by Init. Widgets and cameras are parented to its transform, except the camera made by
	/// CreateMainCameraBlur. Until Init runs it is null, and any factory that reads
	/// _parent.transform throws.
	/// </summary>
	private static GameObject    _parent                        = null;
	/// <summary>
	/// Either the syvelinGui3dCameraBlur found on the scene object named blur_camera or the one
	/// made by CreateMainCameraBlur. While it is null, SetBlurredBackground only sets mask values
	/// and the modal region toggles no camera.
	/// </summary>
	private static syvelinGui3dCameraBlur _mainCameraBlur           = null;

	/// <summary>
	/// Shared full-screen background made in BuildSharedResources. It starts inactive and is shown
	/// by ShowModalRegionUnder.
	/// </summary>
	private static syvelinGui3dBackground _modalRegion              = null;
    /// <summary>
    /// Set again on each ShowModalRegionUnder call. When true, a click on the region hides it
    /// before the focus callback runs.
    /// </summary>
    private static bool          _modalRegionExitOnFocus        = false;
    /// <summary>
    /// One-shot handler for the next click on the modal region. onFocusModalRegion clears it after
    /// calling it, and each ShowModalRegionUnder call replaces it, null included.
    /// </summary>
    private static syvelinModalRegionFocusCallback _modalRegionCallback = null;

    /// <summary>
    /// One message box is reused by every ShowMessageBox call, so a second call overwrites the
    /// first call's text, labels and callback.
    /// </summary>
    private static syvelinGui3dMessageBox _messageBox               = null;
	/// <summary>
	/// Screen anchor used each time ShowMessageBox aligns the box. SetSkin sets it to BottomCenter
	/// for both skins it handles.
	/// </summary>
	private static syvelinAlignUtility.EMode _messageBoxAlign       = syvelinAlignUtility.EMode.Center;

    private static Color         _colorEmpty                    = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Black at 80% opacity. BuildSharedResources paints the modal region with it once, so a later
    /// change through modalRegionColor does not reach a region that is already built.
    /// </summary>
    private static Color         _modalRegionColor              = new Color(0.0f, 0.0f, 0.0f, 0.8f);
    
	private static Color         _fontColor                     = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	private static Color         _selectionFontColor            = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private static Color         _cursorColor                   = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	
	/// <summary>
	/// Default fill for new backgrounds, lists, tab lists, texts, buttons and sliders: white at 80%
	/// opacity. SetSkin rewrites it for the handled skins, so a value set through backgroundColor
	/// before BuildSharedResources is lost.
	/// </summary>
	private static Color         _backgroundColor               = new Color(1.0f, 1.0f, 1.0f, 0.8f);
	private static Color         _backgroundColorWidget 		= new Color(1.0f, 1.0f, 1.0f, 0.8f);
	private static float         _cornerRadiusWidget			= 0.02f;
	private static int           _cornerResolutionWidget		= 6;

	private static float         _downThresholdTime             = 0.5f;
	private static float         _fadeTime                      = 1.0f;
	
    /// <summary>
    /// The six shared controllers below are created once, hidden, by BuildSharedResources and read
    /// through the shared* properties. They are null before that.
    /// </summary>
    private static syvelinIGui3dTunerWeekController _sharedTunerWeek = null;
    private static syvelinIGui3dEventProController _sharedEventPro = null;
    private static syvelinIGui3dTimerProController _sharedTimerPro = null;
    private static syvelinIGui3dYearCalendarProController _sharedYearCalendarPro = null;
    private static syvelinIGui3dYearTimerCalendarProController _sharedYearTimerCalendarPro = null;
    private static syvelinIGui3dLoaderProController _sharedLoaderPro = null;

    private static FontStyle     _fontStylePlaceholder          = FontStyle.Italic;
    /// <summary>
    /// Color32 channels are bytes, so 150 of 255 gives a grey of about 0.59 per channel. The static
    /// and placeholder text colors start equal but are separate fields.
    /// </summary>
    private static Color         _fontColorStatic               = new Color32(150, 150, 150, 255);
    private static Color         _fontColorPlaceholder          = new Color32(150, 150, 150, 255);
    private static float         _fontSize                      = 0.05f;
    private static float         _fontResolution                = 0.5f;
    private static char          _fontPasswordChar              = '●';

    /// <summary>
    /// Mask tint and weight that SetBlurredBackground puts on item meshes. SetSkin resets both for
    /// the handled skins, with the weight set to 0.
    /// </summary>
    private static Color         _blurMaskColor                 = Color.white;
    private static float         _blurMaskColorWeight           = 0.1f;

    /// <summary>
    /// The field, border, slider and corner values from here down have no setter in this class, so
    /// their initializers are the only place they are defined.
    /// </summary>
    private static Color         _fieldColor                    = new Color(0.0f, 0.0f, 0.0f, 0.8f);
    private static Color         _innerBorderColor              = new Color(0.0f, 0.0f, 1.0f, 1.0f);
    private static Color         _borderColor                   = new Color(0.0f, 0.0f, 1.0f, 0.0f);
    private static Color         _sliderColor                   = new Color(1.0f, 1.0f, 0.0f, 0.8f);
    private static float         _borderSize                    = 0.01f;
    private static float         _cornerRadius                  = 0.01f;
    private static int           _cornerResolution              = 0;

	/// <summary>
	/// Null until Init runs.
	/// </summary>
	public static GameObject    parent                  { get { return _parent; } }

	public static syvelinAlignUtility.EMode messageBoxAlign	        { get { return _messageBoxAlign;} set { _messageBoxAlign = value; } }

	public static Color colorEmpty                      { get { return _colorEmpty; } set { _colorEmpty = value; } }
	public static Color modalRegionColor                { get { return _modalRegionColor; } set { _modalRegionColor = value; } }

	public static Color fontColor                  		{ get { return _fontColor; } set { _fontColor = value; } }
	public static Color selectionFontColor         	    { get { return _selectionFontColor; } set { _selectionFontColor = value; } }
    public static Color cursorColor                    	{ get { return _cursorColor; } set { _cursorColor = value; } }
    public static Color backgroundColor             	{ get { return _backgroundColor; } set { _backgroundColor = value; } }
    public static Color backgroundColorWidget          	{ get { return _backgroundColorWidget; } set { _backgroundColorWidget = value; } }
    public static float cornerRadiusWidget              { get { return _cornerRadiusWidget; } set { _cornerRadiusWidget = value; } }
    public static int cornerResolutionWidget            { get { return _cornerResolutionWidget; } set { _cornerResolutionWidget = value; } }

	/// <summary>
	/// Textures are read from the current skin on every access rather than cached, so a skin swap
	/// in syvelinSystem shows up on the next read.
	/// </summary>
	public static Texture2D defaultCursorTexture	{ get { return syvelinSystem.skin.listCursorTexture; } }
	public static Texture2D defaultCircleShadowTexture	{ get { return syvelinSystem.skin.shadowCircleTexture; } }
	/// <summary>
	/// Reads through this class's skin property, which returns the same syvelinSystem.skin as the
	/// two properties above.
	/// </summary>
	public static Texture2D colorMapTexture			{ get { return skin.colorMapTexture; } }
	
	/// <summary>
	/// Read-only here, unlike fadeTime below, which callers can change at run time.
	/// </summary>
	public static float downThresholdTime	        { get { return _downThresholdTime; } }
	public static Vector2 pixelTollerance		    { get { return syvelinSystem.pixelTollerance; } }
    public static float fadeTime                    { get { return _fadeTime; } set { _fadeTime=value; } }

    /// <summary>
    /// Stores the GameObject of the given behaviour as the parent for everything this class
    /// creates. Calling it again moves only objects created afterwards; earlier ones keep their old
    /// parent.
    /// </summary>
    public static void Init(MonoBehaviour monoBehaviour)
    {
        _parent = monoBehaviour.gameObject;
    }
	
	//--------------------------
	public static syvelinIGui3dTunerWeekController    sharedTunerWeek           { get { return _sharedTunerWeek; } }
	public static syvelinIGui3dEventProController     sharedEventPro            { get { return _sharedEventPro; } }
    public static syvelinIGui3dTimerProController     sharedTimerPro            { get { return _sharedTimerPro; } }
    public static syvelinIGui3dYearCalendarProController sharedYearCalendarPro  { get { return _sharedYearCalendarPro; } }
    public static syvelinIGui3dYearTimerCalendarProController sharedYearTimerCalendarPro { get { return _sharedYearTimerCalendarPro; } }
    public static syvelinIGui3dLoaderProController    sharedLoaderPro            { get { return _sharedLoaderPro; } }

	/// <summary>
	/// Builds the shared objects in a fixed order. The modal region comes first because the
	/// screen-change handler registered below reads it. The message box comes next, then the blur
	/// camera lookup, then SetSkin, and then the hidden shared widgets. Calling this twice creates
	/// a second set of objects and registers a second screen handler, while the static fields point
	/// only at the newest set.
	/// </summary>
	public static void BuildSharedResources() 
	{   
        // Create3dBackground sets the background color and the GUI layer. The next lines replace
        // the color with the modal tint, hide the region and route its clicks to
        // onFocusModalRegion.
        _modalRegion                          = Create3dBackground();
        _modalRegion.name                     = "_modalRegion";
        _modalRegion.syvelinController.item.mesh.color = _modalRegionColor;
        _modalRegion.gameObject.SetActive(         false);
        _modalRegion.syvelinController.item.selectionCallbacks.onClickedCallback = onFocusModalRegion;
        
        _messageBox                           = Create3dMessageBox();
        _messageBox.name                      = "_messageBox";
        // Only z is taken from the main camera: its z plus 1. For example, a camera at z -10 puts
        // the box at z -9. ShowMessageBox realigns the box on screen each time it is shown.
        _messageBox.transform.position        = new Vector3(0.0f, 0.0f, syvelinSystem.mainCamera.camera.transform.position.z+1.0f);
        // Runs one controller update while the object is still active, before it is hidden.
        _messageBox.syvelinController.Update();
        _messageBox.gameObject.SetActive(false);
        
        // GameObject.Find matches only active objects by name. When none is found, a disabled
        // placeholder is parented under _parent and _mainCameraBlur stays null, which switches the
        // blur paths off elsewhere.
        var blurCameraGameObject = GameObject.Find("blur_camera");
        if (blurCameraGameObject == null) {
            blurCameraGameObject = new GameObject("blur_camera_dummy");
            blurCameraGameObject.SetActive(  false);
            blurCameraGameObject.transform.parent = _parent.transform;
        }   
        else if ( blurCameraGameObject != null) {
            // The found object is expected to carry a syvelinGui3dCameraBlur, which is moved to
            // the main camera's position.
            _mainCameraBlur = blurCameraGameObject.GetComponent<syvelinGui3dCameraBlur>();
            _mainCameraBlur.transform.position = syvelinSystem.mainCamera.camera.transform.position;
        }

        // On each screen change, re-anchors the modal region at the screen's top-left, keeping its
        // current z. It also resizes the region to the main camera's world view size, so the
        // region still covers the view after a resolution change.
        syvelin.Unity.syvelinSystem.onScreenChangedCallback        += () => 
        {
            Vector3 vDelta = syvelinSystem.mainCamera.worldViewDelta;
            Vector3 vPos   = _modalRegion.gameObject.transform.position;
            // Computes a TopLeft-aligned position from the region's collider bounds and the main
            // camera. The z it returns is replaced on the next line.
            Vector3 vPixel = syvelinAlignUtility.ObjectBoundsToScreen(syvelinAlignUtility.EMode.TopLeft, syvelinSystem.mainCamera.camera, vPos, _modalRegion.GetComponent<Collider>().bounds);
            vPixel.z       = vPos.z;
            _modalRegion.gameObject.transform.position = vPixel;

            // The item stays flat. With a world view of, say, 3.6 by 2 units, the region becomes
            // 3.6 x 2 x 0.
            vDelta.z        = 0.0f;
            _modalRegion.syvelinController.item.size       = vDelta;
        };
        
        // Uses the skin enum currently held by syvelinSystem. This runs before any ShowMessageBox,
        // so the alignment the skin sets applies from the first show.
        SetSkin(syvelinSystem.skin.eSkin);
        
		// Each shared widget is created, given a fixed name and hidden. The same pattern repeats
		// for each of the shared widgets below.
		_sharedTunerWeek                      = Create3dTunerWeek().syvelinController;
		_sharedTunerWeek.item.gameObject.name = "_sharedTunerWeek";
		_sharedTunerWeek.item.isActive        = false;
        
        _sharedEventPro                      = Create3dEventPro().syvelinController;
		_sharedEventPro.item.name            = "_sharedEventPro";
		_sharedEventPro.item.isActive        = false;
        
        _sharedTimerPro                      = Create3dTimerPro().syvelinController;
		_sharedTimerPro.item.name            = "_sharedTimerPro";
		_sharedTimerPro.item.isActive        = false;

  		// Links the shared timer to the shared event controller, so the event widget must already
  		// exist when this runs.
  		_sharedTimerPro.SetEventController(_sharedEventPro);
  		
  		_sharedYearCalendarPro               = Create3dYearCalendarPro().syvelinController;
		_sharedYearCalendarPro.item.name     = "_sharedYearCalendarPro";
		_sharedYearCalendarPro.item.isActive = false;
  		
  		_sharedYearTimerCalendarPro               = Create3dYearTimerCalendarPro().syvelinController;
		_sharedYearTimerCalendarPro.item.name     = "_sharedYearTimerCalendarPro";
		_sharedYearTimerCalendarPro.item.isActive = false;
  		
  		// The loader is independent of the others and could be created at any point in this
  		// sequence.
  		_sharedLoaderPro               = Create3dLoaderPro().syvelinController;
		_sharedLoaderPro.item.name     = "_sharedLoaderPro";
		_sharedLoaderPro.item.isActive = false;
    }

    public static syvelinIGui3dSkinPro skin { get { return syvelinSystem.skin; } }
    
    /// <summary>
    /// For the two handled skins, overwrites message alignment, background colors, selection font
    /// color and blur mask settings. Any other enum value leaves every field as it was. Only the
    /// Quadera case also resets the base font color. Fields are written directly, so values set
    /// earlier through the public setters are replaced.
    /// </summary>
    private static void SetSkin(syvelinEGui3dSkinPro eSkin)
    {
        switch (eSkin)
		{
            case syvelinEGui3dSkinPro.Quadera:
            {
                // Goes through the property setter, which simply writes _messageBoxAlign.
                messageBoxAlign                    =  syvelinAlignUtility.EMode.BottomCenter;

				_backgroundColor                   =  new Color(1f, 1f, 1f, 0.8f);
				_backgroundColorWidget             =  new Color(1f, 1f, 1f, 0.8f);

				_fontColor                         =  new Color(0.0f, 0.0f, 0.0f, 1.0f);
				_selectionFontColor                =  new Color(1f, 1f, 1f, 1f);

				_blurMaskColor                     =  Color.white;
				_blurMaskColorWeight               =  0.0f;

                break;
            }
            case syvelinEGui3dSkinPro.Eve:
            {
                messageBoxAlign                    =  syvelinAlignUtility.EMode.BottomCenter;

				_backgroundColor                   =  new Color(1f, 1f, 1f, 0.8f);
				_backgroundColorWidget             =  new Color(1f, 1f, 1f, 0.8f);

				_selectionFontColor                =  new Color(1.0f, 1.0f, 1.0f, 1.0f);

				_blurMaskColor                     = Color.black;
				_blurMaskColorWeight               = 0.0f;
                
				_blurMaskColor                     = Color.white;
				_blurMaskColorWeight               = 0.0f;
                
                break;
            }
        }
    }
    
    //--------------------------
    public static void ShowMessageBox(string strBody, bool bShowModalRegion = false, int buttonMask = 0, string left = "", string center = "", string right = "", syvelinMessageBoxOnButtonCallback buttonCallback = null)
    {
        _messageBox.gameObject.SetActive(true);
        syvelinIGui3dMessageBoxController oController = _messageBox.syvelinController;

        oController.enableButtonsMask = buttonMask;
        oController.text.text         = strBody;

        oController.buttonLeft.text.text   = left;
        oController.buttonCenter.text.text = center;
        oController.buttonRight.text.text  = right;

        // The size is fixed, so long body text is not measured here.
        oController.item.size = new Vector3(1.5f, 0.3f, 0.0f);
        oController.item.AlignToScreen(_messageBoxAlign);
        // Every show starts with button index 0 selected, whatever was selected before.
        oController.selectedButton = 0;

        // Replaces any callback from an earlier show; passing null leaves the box with none.
        oController.onButtonCallback = buttonCallback;
        
        oController.Update();
        
        // The region goes under the box with bHideOnFocus false, so a click beside the box keeps
        // it up. It is also non-transparent, and no focus callback is set, which clears any
        // earlier one.
        if (bShowModalRegion != false)
        {
           ShowModalRegionUnder(_messageBox.syvelinController.item, false);
        }
    }
    
    //--------------------------
    public static void HideMessageBox(bool bHideModalRegion = false)
    {
        _messageBox.gameObject.SetActive(false);
        _messageBox.syvelinController.onButtonCallback = null;

        if (bHideModalRegion != false)
        {
            HideModalRegion();
        }
    }

    //--------------------------
    public static void ShowModalRegionUnder(syvelinIGui3dItem oItem, bool bHideOnFocus = true, bool bTrasparent = false, syvelinModalRegionFocusCallback callback = null)
    {
        if (_mainCameraBlur != null)
        {
            _mainCameraBlur.gameObject.SetActive(false);
        }

        _modalRegionExitOnFocus                    = bHideOnFocus;
        _modalRegion.gameObject.SetActive(         true);
        // The flag is passed through as given; the region's color stays the modal tint set in
        // BuildSharedResources.
        _modalRegion.syvelinController.item.mesh.isTrasparent = bTrasparent;

        Vector3 vDelta      = syvelinSystem.mainCamera.worldViewDelta;
        // Unlike the screen-change handler, this starts from the region's current transform
        // position rather than a stored copy.
        Vector3 vPixel      = syvelinAlignUtility.ObjectBoundsToScreen(syvelinAlignUtility.EMode.TopLeft, syvelinSystem.mainCamera.camera, _modalRegion.transform.position, _modalRegion.GetComponent<Collider>().bounds);
        // For example, an item at z -9 puts the region at z -8.999, a small offset so the two
        // never share a depth.
        vPixel.z            = oItem.gameObject.transform.position.z+0.001f;
        _modalRegion.gameObject.transform.position = vPixel;

        vDelta.z = 0.0f;
        _modalRegion.syvelinController.item.size       = vDelta;

        // Stored even when null, which cancels a callback left by an earlier show.
        _modalRegionCallback       = callback;
    }

	/// <summary>
	/// Turns the blur camera back on and deactivates the region. It is called directly by callers
	/// and HideMessageBox, and from onFocusModalRegion, and repeated calls only repeat the same
	/// activation changes.
	/// </summary>
	public static void HideModalRegion()
	{
        if (_mainCameraBlur != null)
        {
            _mainCameraBlur.gameObject.SetActive(true);
        }

		_modalRegion.gameObject.SetActive(false);
	}

	/// <summary>
	/// Click handler of the modal region. If the last show asked for hide-on-focus, the region is
	/// hidden first. The stored callback then runs at most once, and later clicks on a region left
	/// up call nothing.
	/// </summary>
	static void onFocusModalRegion(syvelinSelectionManager.SelectionData oData)
	{
		if ( true == _modalRegionExitOnFocus )
		{
			HideModalRegion(); 
		}

		if ( _modalRegionCallback != null )
		{
			_modalRegionCallback(); 
		}
		// This runs after the callback returns. If the callback itself calls ShowModalRegionUnder
		// with a new callback, that new callback is cleared here too.
		_modalRegionCallback = null;
	}


    //--------------------------
    public static Font font { get { return skin.font; } }
    /// <summary>
    /// Font and font material come from the current skin on each read. The other font values below
    /// are fixed initializers.
    /// </summary>
    public static Material fontMaterial { get { return skin.fontMaterial; } }

    public static FontStyle fontStylePlaceholder { get { return _fontStylePlaceholder; } }
    public static Color fontColorStatic { get { return _fontColorStatic; } }
    public static Color fontColorPlaceholder { get { return _fontColorPlaceholder; } }
    public static float fontSize { get { return _fontSize; } }
    public static float fontResolution { get { return _fontResolution; } }
    public static char fontPasswordChar { get { return _fontPasswordChar; } }

    public static Color blurMaskColor { get { return _blurMaskColor; } set { _blurMaskColor=value; } }
    public static float blurMaskColorWeight { get { return _blurMaskColorWeight; } set { _blurMaskColorWeight=value; } }

    /// <summary>
    /// Layer that every factory in this class assigns to its item.
    /// </summary>
    public static int layerID { get { return _layerID; } }        
    public static int layerNoBlurID { get { return _layerNoBlurID; } }        

    public static Material materialRgbaUV { get { return skin.rgbaUvMaterial; } }
    public static float borderSize { get { return _borderSize; } }
    public static Color borderColor { get { return _borderColor; } }
    public static float cornerRadius { get { return _cornerRadius; } }
    public static int cornerResolution { get { return _cornerResolution; } }

    public static Color innerBorderColor { get { return _innerBorderColor; } }
    public static Color fieldColor { get { return _fieldColor; } }
    /// <summary>
    /// View extents come straight from the main camera on each read, so they follow screen changes.
    /// </summary>
    public static Vector3 viewDelta { get { return syvelinSystem.mainCamera.worldViewDelta; } }
	public static Vector3 viewMin { get { return syvelinSystem.mainCamera.worldViewMin; } }
	public static Vector3 viewMax { get { return syvelinSystem.mainCamera.worldViewMax; } }

    public static float mainCameraDepth { get { return syvelinSystem.mainCamera.camera.depth; } }
    //--------------------------
	public static syvelinSelectionManager mainSelectionManager      { get { return syvelinSystem.mainCameraSelectionManager; } }
	/// <summary>
	/// Treats the item's position as its min corner and position plus size as its max corner. It
	/// projects both through the main camera and returns them as a screen-space box. For example,
	/// an item at (0, 0, 1) with size (1, 0.5, 0) yields bounds between the screen points of (0, 0,
	/// 1) and (1, 0.5, 1). Each z is the distance from the camera, as WorldToScreenPoint returns
	/// it.
	/// </summary>
	public static Bounds ItemToPixel(syvelinIGui3dItem oItem)
	{
		Bounds oResult                  = new Bounds();
		Camera oCamera                  = syvelinSystem.mainCamera.camera;

		Vector3   bMin                  = oItem.transform.position;
		Vector3   bMax                  = bMin + oItem.size;

		oResult.SetMinMax(oCamera.WorldToScreenPoint(bMin), oCamera.WorldToScreenPoint(bMax));
		return oResult;
	}

	/// <summary>
	/// Reverse of ItemToPixel. ScreenToWorldPoint reads each point's z as the distance in front of
	/// the camera, so pixel bounds with z 0 map onto the camera's own plane.
	/// </summary>
	public static Bounds PixelToItem(Bounds pixelBounds)
	{
		Bounds oResult                  = new Bounds();
		Camera oCamera                  = syvelinSystem.mainCamera.camera;
		
		oResult.SetMinMax(oCamera.ScreenToWorldPoint(pixelBounds.min), oCamera.ScreenToWorldPoint(pixelBounds.max));
		return oResult;
	}

    //--------------------------
    public static void SetBlurredBackground(syvelinIGui3dItem oItem)
    {                                                                       //!!!dont store!!!
        if ( oItem!=null && _mainCameraBlur != null )
        {
            Vector2 textureOffset;
            Vector2 textureSize;
            _mainCameraBlur.syvelinController.ComputeTextureBounds(oItem, out textureOffset, out textureSize);

            // The mask comes from the skin-controlled defaults; the overload below takes them as
            // arguments instead.
            oItem.mesh.maskColor            = _blurMaskColor;
            oItem.mesh.maskColorWeight      = _blurMaskColorWeight;
            oItem.mesh.color                = Color.white;
            
            oItem.mesh.textureRender        = _mainCameraBlur.syvelinController.texture;
            oItem.mesh.textureOffset        = textureOffset;
            oItem.mesh.textureSize          = textureSize;
        }
        else
        {
            oItem.mesh.maskColor            = _blurMaskColor;
            oItem.mesh.maskColorWeight      = _blurMaskColorWeight;
        }
    }

    /// <summary>
    /// Same as the one-argument form, but with the caller's mask color and weight. When there is no
    /// blur camera it applies the system mask values, not the ones passed in.
    /// </summary>
    public static void SetBlurredBackground(syvelinIGui3dItem oItem, Color maskColor, float maskColorWeight)
    {                                                                       //!!!dont store!!!
        if ( oItem!=null && _mainCameraBlur != null )
        {
            Vector2 textureOffset;
            Vector2 textureSize;
            _mainCameraBlur.syvelinController.ComputeTextureBounds(oItem, out textureOffset, out textureSize);

            oItem.mesh.maskColor            = maskColor;
            oItem.mesh.maskColorWeight      = maskColorWeight;
            oItem.mesh.color                = Color.white;

            oItem.mesh.textureRender        = _mainCameraBlur.syvelinController.texture;
            oItem.mesh.textureOffset        = textureOffset;
            oItem.mesh.textureSize          = textureSize;
        }
        else
        {
            oItem.mesh.maskColor            = _blurMaskColor;
            oItem.mesh.maskColorWeight      = _blurMaskColorWeight;
        }
    }

	//--------------------------
    private static syvelinGui3dCameraBlur CreateMainCameraBlur()
    {
        if ( null == _mainCameraBlur )
        {
            var oBlurCamera                                     = Factory.CreateCamera(null);
            var oGameObject                                     = oBlurCamera.gameObject;
                oBlurCamera.transform.position                  = new Vector3(0.0f, 0.0f, -10.0f);
                oBlurCamera.orthographic                        = true;
                oBlurCamera.orthographicSize                    = 1.0f;
                // Clearing only depth keeps what lower-depth cameras already drew instead of
                // filling the view with the background color.
                oBlurCamera.clearFlags                          = CameraClearFlags.Depth;
                oBlurCamera.backgroundColor                     = Color.black;
                oBlurCamera.rect                                = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
                oBlurCamera.depth                               = 1.0f;
                oBlurCamera.useOcclusionCulling                 = false;

            _mainCameraBlur                                     = oGameObject.AddComponent<syvelinGui3dCameraBlur>();
            return _mainCameraBlur;
        }
        else
        {
            return _mainCameraBlur;
        }
    }


	//--------------------------
	public static Camera Create3dOrthographicCamera()
	{
		var nLayerID                                       = _layerID;
		// With _layerID 30 and _maxViewports 20, the test is _viewportID >= 10. Once _viewportID
		// has dropped to 9, it fails and nLayerID stays 30.
		if ( _viewportID >= _layerID-_maxViewports ) 
		{
			nLayerID                                       = _viewportID;
			_viewportID--;
		}

		Camera oCamera                                     = Factory.CreateCamera(_parent.transform);
		oCamera.transform.position                         = Vector3.zero;
		oCamera.orthographic                               = true;
		oCamera.orthographicSize                           = 1.0f;
		oCamera.clearFlags                                 = CameraClearFlags.Depth;
		oCamera.backgroundColor                            = Color.black;
		oCamera.rect                                       = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		// Copies the main GUI camera's depth at creation time; later changes to that depth are not
		// followed.
		oCamera.depth                                      = syvelinSystem.mainCamera.camera.depth;
		oCamera.useOcclusionCulling                        = false;

		if ( nLayerID > -1 )
		{
			oCamera.gameObject.layer                       = nLayerID;
			// For example, layer 29 gives mask 1<<29 = 0x20000000. The &= ~mask on the main camera
			// then clears only that bit and keeps its other layers.
			oCamera.cullingMask                            = 1<<nLayerID;
			if ( Camera.main != null )
			{
				// Camera.main is the first enabled camera tagged MainCamera. When there is none,
				// no mask is changed.
				Camera.main.cullingMask                   &= ~oCamera.cullingMask;
			}
		}
		return oCamera;
	}
	
	//--------------------------
	public static syvelinGui3dTabList Create3dTabList(bool bViewport = false)
	{
		var nLayerID                                       = _layerID;
		if ( bViewport == true )
		{
			if ( _viewportID >= _layerID-_maxViewports ) 
			{
				nLayerID                                   = _viewportID;
				_viewportID--;
			}
		}
		
		GameObject oGameObject                             = new GameObject("syvelinGui3dTabList");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		// Unit-sized collider that is flat in z. Every factory below starts from the same 1 by 1
		// by 0 box.
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dTabList oTabList                           = oGameObject.AddComponent<syvelinGui3dTabList>();
		oTabList.syvelinIGui3dItem.mesh.color                  = _backgroundColor;
		oTabList.syvelinIGui3dItem.layer                       = nLayerID;
		return oTabList;
	}
	
	//--------------------------
	public static syvelinGui3dList Create3dList(bool bViewport = false)
	{
		var nLayerID                                       = _layerID;
		if ( bViewport == true )
		{
			if ( _viewportID >= _layerID-_maxViewports ) 
			{
				nLayerID                                   = _viewportID;
				_viewportID--;
			}
		}

		GameObject oGameObject                             = new GameObject("syvelinGui3dList");
		oGameObject.transform.parent                       = _parent.transform;

		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dList oList                                 = oGameObject.AddComponent<syvelinGui3dList>();
		oList.syvelinIGui3dItem.mesh.color                     = _backgroundColor;
		oList.syvelinIGui3dItem.layer                          = nLayerID;

		if ( bViewport != false )
		{
			// Parented under _parent like the widgets, so it shares their root. Its name marks it
			// as a list crop camera among the children.
			Camera oCamera                                 = Factory.CreateCamera(_parent.transform);
			oCamera.name                                   = "syvelinGui3dListCameraCrop";
			oCamera.transform.position                     = Vector3.zero;
			oCamera.orthographic                           = true;
			oCamera.orthographicSize                       = 1.0f;
			oCamera.clearFlags                             = CameraClearFlags.Depth;
			oCamera.backgroundColor                        = Color.black;
			oCamera.rect                                   = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
			oCamera.depth                                  = syvelinSystem.mainCamera.camera.depth;
			oCamera.useOcclusionCulling                    = false;

			// Once viewport ids have run out, nLayerID is 30 here, so the crop camera is set to
			// the shared GUI layer.
			if ( nLayerID > -1 )
			{
				oCamera.gameObject.layer                   = nLayerID;
				oCamera.cullingMask                        = 1<<nLayerID;
				if ( Camera.main != null )
				{
					Camera.main.cullingMask               &= ~oCamera.cullingMask;
				}
			}

			oList.syvelinIGui3dListController.AttachCropCamera(oCamera);
		}
		return oList;
	}

	//--------------------------
	public static syvelinGui3dBackground Create3dBackground()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dBackground");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dBackground oBackground                     = oGameObject.AddComponent<syvelinGui3dBackground>();
		oBackground.syvelinController.item.mesh.color          = _backgroundColor;
		oBackground.syvelinController.item.layer               = layerID;
		return oBackground;
	}
	
	//--------------------------
	public static syvelinGui3dText Create3dText()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dText");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dText oText                                 = oGameObject.AddComponent<syvelinGui3dText>();
		oText.syvelinController.item.mesh.color                = backgroundColor;
		
		syvelinIGui3dMeshText oTextMesh                        = oText.syvelinController.text;
        oTextMesh.fontSize                                 = fontSize;
        oTextMesh.fontResolution                           = fontResolution;
        oTextMesh.color                                    = fontColor;
        oTextMesh.colorPlaceholder                         = fontColorPlaceholder;
        oTextMesh.textPlaceholder                          = "";
        oTextMesh.text                                     = "";
        oTextMesh.Update();
        
        oText.syvelinController.item.layer                     = layerID;
        return oText;
	}

	//--------------------------
	public static syvelinGui3dButton Create3dButton()
	{
	    GameObject oGameObject                              = new GameObject("syvelinGui3dButton");
		oGameObject.transform.parent                        = _parent.transform;
	
		BoxCollider oBoxCollider                            = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                   = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dButton oButton                              = oGameObject.AddComponent<syvelinGui3dButton>();
		oButton.syvelinController.item.mesh.color               = _backgroundColor;
		
		var oTextMesh                                       = oButton.syvelinController.text;
		oTextMesh.anchor                                    = TextAnchor.MiddleCenter;
        oTextMesh.editable                                  = false;
        oTextMesh.password                                  = false;
        oTextMesh.fontSize                                  = fontSize;
        oTextMesh.fontResolution                            = fontResolution;
        oTextMesh.color                                     = fontColor;
        oTextMesh.colorPlaceholder                          = fontColorPlaceholder;
        oTextMesh.textPlaceholder                           = "";
        oTextMesh.text                                      = "";

        oTextMesh.Update();
        oButton.syvelinController.item.layer                    = layerID;
        return oButton;
	}
	
	//--------------------------
	public static syvelinGui3dSlider Create3dSlider()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dSlider");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dSlider oSlider                             = oGameObject.AddComponent<syvelinGui3dSlider>();
		oSlider.syvelinController.item.mesh.color              = backgroundColor;
		oSlider.syvelinController.item.layer                   = layerID;
		return oSlider;
	}
	
	//--------------------------
	public static syvelinGui3dDimmer Create3dDimmer()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dDimmer");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dDimmer oSlider                             = oGameObject.AddComponent<syvelinGui3dDimmer>();
		oSlider.syvelinController.item.layer                   = layerID;
		return oSlider;
	}
	
	//--------------------------
	public static syvelinGui3dMessageBox Create3dMessageBox()
	{
	    GameObject oGameObject                               = new GameObject("syvelinGui3dmessageBox");
		oGameObject.transform.parent                         = _parent.transform;
	
		BoxCollider oBoxCollider                             = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                    = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dMessageBox oMessageBox                       = oGameObject.AddComponent<syvelinGui3dMessageBox>();
		oMessageBox.syvelinController.item.layer                 = layerID;
		return oMessageBox;
	}
	
	//--------------------------
	public static syvelinGui3dVideoStream Create3dVideoStream()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dVideoStream");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dVideoStream oVideoStream                   = oGameObject.AddComponent<syvelinGui3dVideoStream>();
		oVideoStream.syvelinController.item.layer              = layerID;
		return oVideoStream;
	}
	
	//--------------------------
	public static syvelinGui3dTuner Create3dTuner()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dTuner");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dTuner oTuner                               = oGameObject.AddComponent<syvelinGui3dTuner>();
		oTuner.syvelinController.item.layer                    = layerID;
		return oTuner;
	}
	
	//--------------------------
	public static syvelinGui3dTunerWeek Create3dTunerWeek()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dTunerWeek");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);

		syvelinGui3dTunerWeek oTunerWeek                       = oGameObject.AddComponent<syvelinGui3dTunerWeek>();
		oTunerWeek.syvelinController.item.layer                = layerID;
		return oTunerWeek;
	}
	
	//--------------------------
	public static syvelinGui3dButtonsBox Create3dButtonsBox()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dButtonsBox");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dButtonsBox oButtonsBox                     = oGameObject.AddComponent<syvelinGui3dButtonsBox>();
		oButtonsBox.syvelinController.item.layer               = layerID;
		return oButtonsBox;
	}
	
	//--------------------------
	public static syvelinGui3dBarGraph Create3dBarGraph()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dBarGraph");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dBarGraph oBarGraph                         = oGameObject.AddComponent<syvelinGui3dBarGraph>();
		oBarGraph.syvelinController.item.layer                 = layerID;
		return oBarGraph;
	}
	
	//--------------------------
	public static syvelinGui3dColor Create3dColor()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dColor");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dColor oColor                               = oGameObject.AddComponent<syvelinGui3dColor>();
		oColor.syvelinController.item.layer                    = layerID;
		return oColor;
	}

	//--------------------------
	public static syvelinGui3dLogin Create3dLogin()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dLogin");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dLogin oLogin                               = oGameObject.AddComponent<syvelinGui3dLogin>();
		oLogin.syvelinController.item.layer                    = layerID;
		return oLogin;
	}
	
	
	//--------------------------
	public static syvelinGui3dLogin2 Create3dLogin2()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dLogin2");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dLogin2 oLogin2                             = oGameObject.AddComponent<syvelinGui3dLogin2>();
		oLogin2.syvelinController.item.layer                   = layerID;
		return oLogin2;
	}
	
	//--------------------------
	public static syvelinGui3dLogin2Item Create3dLogin2Item()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dLogin2Item");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dLogin2Item oLogin2Item                     = oGameObject.AddComponent<syvelinGui3dLogin2Item>();
		oLogin2Item.syvelinController.item.layer               = layerID;
		return oLogin2Item;
	}

	//--------------------------
	public static syvelinGui3dLogin2ItemView Create3dLogin2ItemView()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dLogin2ItemView");
		oGameObject.transform.parent                       = _parent.transform;
	
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dLogin2ItemView oLogin2ItemView             = oGameObject.AddComponent<syvelinGui3dLogin2ItemView>();
		oLogin2ItemView.syvelinController.item.layer           = layerID;
		return oLogin2ItemView;
	}

	//--------------------------
	public static syvelinGui3dChart Create3dChart()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dChartController");
		oGameObject.transform.parent                       = _parent.transform;
		
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dChart oChart                               = oGameObject.AddComponent<syvelinGui3dChart>();
		oChart.syvelinController.item.layer                    = layerID;

		return oChart;
	}
	
    //--------------------------
    public static syvelinGui3dBar Create3dBar()
    {
         GameObject oGameObject                               =  new GameObject("syvelinGui3dBar");
        oGameObject.transform.parent                         =  _parent.transform;
    
        BoxCollider oBoxCollider                             =  oGameObject.AddComponent<BoxCollider>();
        oBoxCollider.size                                    =  new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dBar oBar                                     =  oGameObject.AddComponent<syvelinGui3dBar>();
        oBar.syvelinController.item.layer                        =  layerID;

        return oBar;
    }

	//--------------------------
	public static syvelinGui3dWebCameraImage Create3dWebCameraImage()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dWebCameraImage");
		oGameObject.transform.parent                       = _parent.transform;
		
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dWebCameraImage oItem						= oGameObject.AddComponent<syvelinGui3dWebCameraImage>();
		oItem.syvelinController.item.layer                      = layerID;
		
		return oItem;
	}

	//--------------------------
	public static syvelinGui3dClima Create3dClima()
	{
		GameObject oGameObject                             = new GameObject("syvelinGui3dClima");
		oGameObject.transform.parent                       = _parent.transform;
		
		BoxCollider oBoxCollider                           = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                  = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dClima oItem								  = oGameObject.AddComponent<syvelinGui3dClima>();
		oItem.syvelinController.item.layer                     = layerID;
		
		return oItem;
	}

	//--------------------------
	public static syvelinGui3dLineBorderPro Create3dLineBorderPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dLineBorderPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dLineBorderPro oLineBorderPro                   = oGameObject.AddComponent<syvelinGui3dLineBorderPro>();
		oLineBorderPro.syvelinController.item.layer                = layerID;

		return oLineBorderPro;
	}

	//--------------------------
	public static syvelinGui3dButtonPro Create3dButtonPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dButtonPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dButtonPro oLineBorderPro                   = oGameObject.AddComponent<syvelinGui3dButtonPro>();
		oLineBorderPro.syvelinController.item.layer                = layerID;

		return oLineBorderPro;
	}

	//--------------------------
	public static syvelinGui3dButtonMatrixPro Create3dButtonMatrixPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dButtonMatrixPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dButtonMatrixPro oLineBorderPro                   = oGameObject.AddComponent<syvelinGui3dButtonMatrixPro>();
		oLineBorderPro.syvelinController.item.layer                = layerID;

		return oLineBorderPro;
	}

	//--------------------------
	public static syvelinGui3dTitleBarPro Create3dTitleBarPro()
	{
		GameObject oGameObject                                   = new GameObject("syvelinGui3dTitleBarPro");
		oGameObject.transform.parent                             = _parent.transform;
		
		BoxCollider oBoxCollider                                 = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                        = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dTitleBarPro oTitleBarPro                         = oGameObject.AddComponent<syvelinGui3dTitleBarPro>();
		oTitleBarPro.syvelinController.item.layer                    = layerID;

		return oTitleBarPro;
	}

	//--------------------------
	public static syvelinGui3dWindowPro Create3dWindowPro()
	{
		GameObject oGameObject                                   = new GameObject("syvelinGui3dWindowPro");
		oGameObject.transform.parent                             = _parent.transform;
		
		BoxCollider oBoxCollider                                 = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                        = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dWindowPro oTitleBarPro                           = oGameObject.AddComponent<syvelinGui3dWindowPro>();
		oTitleBarPro.syvelinController.item.layer                    = layerID;

		return oTitleBarPro;
	}

	//--------------------------
	public static syvelinGui3dNumericPadPro Create3dNumericPadPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dNumericPad");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dNumericPadPro oItem                            = oGameObject.AddComponent<syvelinGui3dNumericPadPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}

	//--------------------------
	public static syvelinGui3dDaysPro Create3dDaysPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dDaysPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dDaysPro oItem                                  = oGameObject.AddComponent<syvelinGui3dDaysPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}

	//--------------------------
	public static syvelinGui3dEventPro Create3dEventPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dEventPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dEventPro oItem                                 = oGameObject.AddComponent<syvelinGui3dEventPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}
	
	//--------------------------
	public static syvelinGui3dEventSummaryPro Create3dEventSummaryPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dEventPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dEventSummaryPro oItem                          = oGameObject.AddComponent<syvelinGui3dEventSummaryPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}
	
	//--------------------------
	public static syvelinGui3dTabPro Create3dTabPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dTabPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dTabPro oItem                                   = oGameObject.AddComponent<syvelinGui3dTabPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}


	//--------------------------
	public static syvelinGui3dMessageBoxPro Create3dMessageBoxPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dMessageBoxPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dMessageBoxPro oItem                            = oGameObject.AddComponent<syvelinGui3dMessageBoxPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}
	
	//--------------------------
	public static syvelinGui3dLoaderPro Create3dLoaderPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dLoaderPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dLoaderPro oItem                                = oGameObject.AddComponent<syvelinGui3dLoaderPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}
	
	//--------------------------
	public static syvelinGui3dTimerPro Create3dTimerPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dTimerPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dTimerPro oItem                                 = oGameObject.AddComponent<syvelinGui3dTimerPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}
	
	//--------------------------
	public static syvelinGui3dYearCalendarPro Create3dYearCalendarPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dYearCalendarPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dYearCalendarPro oItem                          = oGameObject.AddComponent<syvelinGui3dYearCalendarPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}
	
	//--------------------------
	public static syvelinGui3dYearTimerCalendarPro Create3dYearTimerCalendarPro()
	{
		GameObject oGameObject                                 = new GameObject("syvelinGui3dYearTimerCalendarPro");
		oGameObject.transform.parent                           = _parent.transform;
		
		BoxCollider oBoxCollider                               = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                      = new Vector3(1.0f, 1.0f, 0.0f);
		
		syvelinGui3dYearTimerCalendarPro oItem                     = oGameObject.AddComponent<syvelinGui3dYearTimerCalendarPro>();
		oItem.syvelinController.item.layer                         = layerID;

		return oItem;
	}
	
	//--------------------------
	public static syvelinGui3dEveItemPro Create3dEveItemPro()
	{
        GameObject oGameObject                                   = new GameObject("syvelinGui3dEveItemPro");
		oGameObject.transform.parent                             = _parent.transform;
		
        BoxCollider oBoxCollider                                 = oGameObject.AddComponent<BoxCollider>();
		oBoxCollider.size                                        = new Vector3(1.0f, 1.0f, 0.0f);
		
        syvelinGui3dEveItemPro oItem                                 = oGameObject.AddComponent<syvelinGui3dEveItemPro>();
		oItem.syvelinController.item.layer                           = layerID;

		return oItem;
	}
	
    //--------------------------
    public static syvelinGui3dMenuPro Create3dMenuPro()
    {
        GameObject oGameObject                               =  new GameObject("syvelinGui3dMenuPro");
        oGameObject.transform.parent                         =  _parent.transform;
        
        BoxCollider oBoxCollider                             =  oGameObject.AddComponent<BoxCollider>();
        oBoxCollider.size                                    =  new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dMenuPro oItem                                 =  oGameObject.AddComponent<syvelinGui3dMenuPro>();
        oItem.syvelinController.item.layer                       =  layerID;

        return oItem;
    }
    
    //--------------------------
    public static syvelinGui3dScrollBarPro Create3dScrollBarPro()
    {
        GameObject oGameObject                               =  new GameObject("syvelinGui3dScrollBarPro");
        oGameObject.transform.parent                         =  _parent.transform;
        
        BoxCollider oBoxCollider                             =  oGameObject.AddComponent<BoxCollider>();
        oBoxCollider.size                                    =  new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dScrollBarPro oItem                           =  oGameObject.AddComponent<syvelinGui3dScrollBarPro>();
        oItem.syvelinController.item.layer                       =  layerID;

        return oItem;
    }

    //--------------------------
    public static syvelinGui3dDeviceInputPro Create3dDeviceInputPro()
    {
        GameObject oGameObject                               =  new GameObject("syvelinGui3dDeviceInputPro");
        oGameObject.transform.parent                         =  _parent.transform;
        
        BoxCollider oBoxCollider                             =  oGameObject.AddComponent<BoxCollider>();
        oBoxCollider.size                                    =  new Vector3(1.0f, 1.0f, 0.0f);
        
        syvelinGui3dDeviceInputPro oItem                         =  oGameObject.AddComponent<syvelinGui3dDeviceInputPro>();
        oItem.syvelinController.item.layer                       =  layerID;

        return oItem;
    }

	/// <summary>
	/// Caps how many layers below _layerID the viewport code may take: with 20 and a layer id of
	/// 30, the lowest viewport layer is 10.
	/// </summary>
	private  static int  _maxViewports = 20;
	/// <summary>
	/// Next viewport layer to hand out, counting down from 29. Create3dOrthographicCamera,
	/// Create3dTabList and Create3dList all draw from this one pool of 20 layers, and nothing in
	/// this class resets it or counts it back up.
	/// </summary>
	private static int   _viewportID = 29;

};
