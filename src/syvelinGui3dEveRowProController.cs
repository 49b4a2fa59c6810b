/*
 * Drives one 3D GUI row that shows a text label, status bars, an arrow, a timer icon and a bottom
 * line, and can reveal option icons by sliding sideways. onAwake builds a base item on the
 * behaviour's GameObject and creates the child meshes, all at the same small z offset. The layout
 * pass, update_presentation, places those children for the row, icon or summary visual style. It
 * runs again from Update, from screen and size changes, and after SetOptions. In row style,
 * swiping left slides the row left to uncover the options and swiping right slides it back; Show
 * and Hide run these moves and keep the private isHide flag in step. Layer and transparency
 * changes on the base item are copied to every child and option.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowProController : syvelinIGui3dEveRowProController
{
  public bool ignoreTextOffset { get { return _ignoreTextOffset; } set { _ignoreTextOffset = value; } }
  public bool ignoreOptions { get { return _ignoreOptions; } set { _ignoreOptions = value; } }
  public bool forceCircleBackground { get { return _forceCircleBackground; } set { _forceCircleBackground = value; } }
  public bool LetterBoxFeedbackBar { get { return _letterBoxFeedbackBar; } set { _letterBoxFeedbackBar = value; } }
  public bool boldText { get { return _boldText; } set { _boldText = value; } }
  /// <summary>
  /// The getter reads whether the feedback bar is active, so this property and isFeedbackBarVisible
  /// share one state. Setting true shows the bar in red; setting false hides it and restores the
  /// skin feedback colour.
  /// </summary>
  public bool isRequiredField
  {
    get { return _feedbackBar.gameObject.activeSelf; }
    set { _feedbackBar.gameObject.SetActive(value); if (value) { _feedbackBar.color = Color.red; } else { _feedbackBar.color = syvelin.Unity.Gui.System.skin.eveFeedbackColor; } _feedbackBar.Update(); }
  }
  public Vector3 overflowScale
  {
    get { return _textItem.overflowScale; }
    // Besides resizing the text overflow, the setter overwrites the click region with x times 100.
    // For example, an x of 0.4 gives a region of 40, so only the left 40% of the row accepts
    // clicks. Setting PercentualAreaRegion afterwards overrides this.
    set { _textItem.overflowScale = value; _textItem.Update(); _percentualAreaRegion = (_textItem.overflowScale.x) * 100f; }
  }
  public bool isMapStyle { get; set; }
  /// <summary>
  /// The bottom line is switched through the chart's isEmpty flag rather than by deactivating its
  /// GameObject.
  /// </summary>
  public bool disableLines { get { return _lines.isEmpty; } set { _lines.isEmpty = value; } }
  /// <summary>
  /// Sets the render-hidden flag that update_presentation turns into transparency. It is separate
  /// from the private isHide flag, which tracks whether the options are slid out.
  /// </summary>
  public bool IsHide { get { return _isHide; } set { _isHide = value; } }
  /// <summary>
  /// Read only by update_presentation, which then makes the row non-interactive and half
  /// transparent.
  /// </summary>
  public bool IsDisable { get { return _isDisable; } set { _isDisable = value; } }
  public bool enableLongDown { get { return _baseItem.selectionCallbacks.enableLongDown; } set { _baseItem.selectionCallbacks.enableLongDown = value; } }
  public Color32 backgroundColor { get { return _backgroundColor; } set { _backgroundColor = value; } }

  public syvelinIGui3dItem item { get { return _baseItem; } }
  public syvelinIGui3dMeshText text { get { return _textItem; } }
  public float zHeight { get { return _zHeight; } }

  public string label { get { return _textItem.text; } set { _textItem.text = value; } }
  public bool isFeedbackBarVisible { get { return _feedbackBar.gameObject.activeSelf; } set { _feedbackBar.gameObject.SetActive(value); } }
  public bool isConfirmActionBarVisible { get { return _confirmActionBar.gameObject.activeSelf; } set { _confirmActionBar.gameObject.SetActive(value); } }
  /// <summary>
  /// The setter acts only in row style; in other styles the assignment is dropped. The icon and
  /// summary layouts also deactivate the arrow themselves.
  /// </summary>
  public bool isArrowSubMenuVisible { get { return _arrowSubMenu.gameObject.activeSelf; } set { if (item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle) { _arrowSubMenu.gameObject.SetActive(value); } } }

  /// <summary>
  /// This is the percentage of the row width, measured from the left edge, that accepts clicks in
  /// row style. onClicked honours it only when it lies in (0, 100]; any other value makes row-style
  /// clicks fire nothing.
  /// </summary>
  public float PercentualAreaRegion { get { return _percentualAreaRegion; } set { _percentualAreaRegion = value; } }

  public bool withoutBackground { get { return _withoutBackground; } set { _withoutBackground = value; } }
  public bool withTimerBackground { get { return _withTimerBackground; } set { _withTimerBackground = value; } }

  /// <summary>
  /// The getter uses activeInHierarchy, so it reports false while the row itself is inactive, even
  /// after it was set to true.
  /// </summary>
  public bool isTimed { get { return _timerIcon.gameObject.activeInHierarchy; } set { if (_timerIcon != null) { _timerIcon.gameObject.SetActive(value); } } }

  public syvelinGui3dEveRowProEvent onShowOptions { get { return _onShowOptions; } set { _onShowOptions = value; } }
  public syvelinGui3dEveRowProEvent onHideOptions { get { return _onHideOptions; } set { _onHideOptions = value; } }
  public syvelinGui3dEveRowProEvent onClickedCallback { get { return _onClickedCallback; } set { _onClickedCallback = value; } }
  /// <summary>
  /// Any assignment, even null, switches long-down detection on in the base item's selection
  /// callbacks.
  /// </summary>
  public syvelinGui3dEveRowProEvent onLongDownCallback { get { return _onLongDownCallback; } set { _baseItem.selectionCallbacks.enableLongDown = true; _onLongDownCallback = value; } }
  public syvelinGui3dEveRowProSwipeEvent onOptionElementClicked { get { return _onOptionElementClicked; } set { _onOptionElementClicked = value; } }

  public bool customFont { get { return _customFont; } set { _customFont = value; } }

  MonoBehaviour _behaviour;
  syvelinGui3dItem _baseItem;

  /// <summary>
  /// These child meshes are created in onAwake and laid out in update_presentation; each property
  /// that touches them needs onAwake to have run.
  /// </summary>
  syvelinGui3dMeshText _textItem;
  syvelinGui3dMesh _feedbackBar;
  syvelinGui3dMesh _confirmActionBar;
  syvelinGui3dMesh _arrowSubMenu;
  syvelinGui3dMesh _timerIcon;
  syvelinGui3dMeshChart _lines;

  /// <summary>
  /// These are the two endpoints of the single bottom separator. update_presentation refills them
  /// for the current size before each SetMixedLine.
  /// </summary>
  Vector3[] _linesPoints = new Vector3[2];
  Color[] _linesColors = new Color[2];

  /// <summary>
  /// SetOptions fills this list. Only appends appear here, so calling SetOptions twice adds a
  /// second set of icons after the first.
  /// </summary>
  List<syvelinIGui3dEveImageProController> options = new List<syvelinIGui3dEveImageProController>();

  /// <summary>
  /// Stays true from the start of a Show or Hide clip until its end callback. While it is true,
  /// update_presentation does not force the options closed.
  /// </summary>
  bool isOnAnimation = false;
  bool _ignoreTextOffset = false;
  bool _ignoreOptions = false;
  bool _forceCircleBackground = false;
  bool _letterBoxFeedbackBar = false;
  bool _boldText = false;
  bool _isMapStyle = false;
  bool _isHide = false;
  /// <summary>
  /// True while the row is at its rest position with the options out of view. Show and Hide flip it
  /// as soon as a clip starts, not when the clip ends.
  /// </summary>
  bool isHide = true;
  bool _isDisable = false;
  float _zHeight = 0f;
  bool _withoutBackground = false;
  bool _withTimerBackground = false;
  /// <summary>
  /// The default of 50 matches the initial text overflow scale of 0.5 set in onAwake, so the left
  /// half of the row is clickable.
  /// </summary>
  float _percentualAreaRegion = 50f;
  Color32 _backgroundColor = syvelin.Unity.Gui.System.skin.itemBackgroundColor;
  syvelinGui3dEveRowProEvent _onShowOptions;
  syvelinGui3dEveRowProEvent _onHideOptions;
  syvelinGui3dEveRowProEvent _onClickedCallback;
  syvelinGui3dEveRowProEvent _onLongDownCallback;
  syvelinGui3dEveRowProSwipeEvent _onOptionElementClicked;
  bool _customFont = false;

  public void Update()
  {
    update_presentation();
  }

  /// <summary>
  /// This must run before any other member is used, because almost every property and the layout
  /// dereference objects created here. The base item comes first because each child takes the base
  /// item's size and transform.
  /// </summary>
  public void onAwake(MonoBehaviour behaviour)
  {
    _behaviour = behaviour;
    GameObject oObj = _behaviour.gameObject;

    _baseItem = new syvelinGui3dItem();
    _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);

    _baseItem.onScreenChangedCallback += onScreenChanged;
    _baseItem.onLayerChangedCallback += onLayerChanged;
    _baseItem.onSizeChangedCallback += onSizeChanged;
    _baseItem.onTransparencyCallback += onTransparencyChanged;

    _baseItem.selectionCallbacks.onClickedCallback += onClicked;
    // Long-down stays off until onLongDownCallback or enableLongDown turns it on.
    _baseItem.selectionCallbacks.enableLongDown = false;
    _baseItem.selectionCallbacks.onLongDownCallback += delegate ( syvelinSelectionManager.SelectionData oData )
      {
        if (_onLongDownCallback != null) { _onLongDownCallback(this); }
      };

    _baseItem.mesh.color = syvelinGui3dSystem.skin.eveBackgroundColorB;
    _baseItem.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;

    _baseItem.isGesturable = true;
    // Swipes count only when options are not ignored, the row is in row style and at least one
    // option exists. A left swipe opens the options only when they are closed, and a right swipe
    // closes them only when they are open. The show or hide callback fires before the slide
    // animation starts.
    _baseItem.onGestureCallback += delegate ( syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture )
      {
	if (!_ignoreOptions)
	{
	  if (item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
	  {
	    if (options.Count > 0)
	    {
	      if (eGesture == syvelinGestureCallbacks.EGesture.Left)
	      {
		if (isHide == true)
		{
		  if (_onShowOptions != null) { _onShowOptions(this); }
 
		  Show();
		}
	      }
	      else
	      if (eGesture == syvelinGestureCallbacks.EGesture.Right)
	      {
		if (isHide == false)
		{
		  if (_onHideOptions != null) { _onHideOptions(this); }

		  Hide();
		}
	      }
	    }
	  }
	}
      };

    // All children share this z offset, and it is kept as _zHeight for later positioning.
    Vector3 vOffset = new Vector3(0f, 0f, -0.007f);

    _textItem = new syvelinGui3dMeshText();
    _textItem.Init();
    _textItem.gameObject.name = "_textItem";
    _textItem.text = "test";
    _textItem.color = syvelinGui3dSystem.skin.textColor;
    _textItem.transform.parent = oObj.transform;
    _textItem.transform.localPosition = vOffset;
    _textItem.anchor = TextAnchor.MiddleLeft;
    _textItem.overflow = false;
    // Assigned straight on the text mesh, bypassing this class's setter, so _percentualAreaRegion
    // keeps its default of 50.
    _textItem.overflowScale = new Vector3(.5f,1f);
    _textItem.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

    // Each status mesh starts hidden at the full item size; update_presentation resizes it for the
    // active style.
    GameObject o = new GameObject("_feedbackBar");
    o.transform.parent = item.transform;
    o.transform.localPosition = vOffset;
    _feedbackBar = new syvelinGui3dMesh();
    _feedbackBar.Init(o);
    _feedbackBar.color = syvelin.Unity.Gui.System.skin.eveFeedbackColor;
    _feedbackBar.size = item.size;
    _feedbackBar.gameObject.SetActive(false);
    _feedbackBar.Update();

    o = new GameObject("_confirmActionBar");
    o.transform.parent = item.transform;
    o.transform.localPosition = vOffset;
    _confirmActionBar = new syvelinGui3dMesh();
    _confirmActionBar.Init(o);
    _confirmActionBar.color = syvelin.Unity.Gui.System.skin.eveConfirmActionColor;
    _confirmActionBar.size = item.size;
    _confirmActionBar.gameObject.SetActive(false);
    _confirmActionBar.Update();

    o = new GameObject("_arrowSubMenu");
    o.transform.parent = item.transform;
    o.transform.localPosition = vOffset;
    _arrowSubMenu = new syvelinGui3dMesh();
    _arrowSubMenu.Init(o);
    _arrowSubMenu.color = syvelin.Unity.Gui.System.skin.textColor;
    _arrowSubMenu.texture = syvelin.Unity.Gui.System.skin.icons.texture;
    // The icon atlas returns the texture size in x and y and the texture offset in z and w, which
    // the next two lines unpack.
    Vector4 vTextureSizeAndOffset = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
    _arrowSubMenu.textureSize = new Vector2(vTextureSizeAndOffset.x, vTextureSizeAndOffset.y);
    _arrowSubMenu.textureOffset = new Vector2(vTextureSizeAndOffset.z, vTextureSizeAndOffset.w);
    _arrowSubMenu.size = item.size;
    _arrowSubMenu.gameObject.SetActive(false);
    _arrowSubMenu.Update();

    o = new GameObject("_timerIcon");
    o.transform.parent = item.transform;
    o.transform.localPosition = vOffset;
    _timerIcon = new syvelinGui3dMesh();
    _timerIcon.Init(o);
    _timerIcon.color = Color.white;
    _timerIcon.texture = syvelin.Unity.Gui.System.skin.eveTimerTexture;
    _timerIcon.size = item.size;
    _timerIcon.gameObject.SetActive(false);
    // This replaces the white colour set above with the skin icon colour at half alpha.
    Color newC = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
    newC.a = 0.5f;
    _timerIcon.color = newC;
    _timerIcon.Update();

    _lines = new syvelinGui3dMeshChart();
    _lines.Init();
    _lines.gameObject.name = "_lines";
    _lines.gameObject.transform.parent = oObj.transform;
    _lines.gameObject.transform.localPosition = vOffset;
    _lines.gameObject.transform.Rotate(0f, 0f, 90f);
    _lines.eType = EChartType.MixedLine;
    _lines.color = Color.white;
    // Both endpoints take the skin line colour and start at the origin until the first layout.
    for (int i=0; i<_linesColors.Length; i++) { _linesColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor; _linesPoints[i] = Vector3.zero; }

    // This stores -0.007, which becomes the z coordinate for the arrow and, minus 0.001, for the
    // timer icon.
    _zHeight = vOffset.z;
  }

  /// <summary>
  /// Terminates each child mesh and then the base item last. Option icons created by SetOptions are
  /// not terminated here.
  /// </summary>
  public void onDestroy()
  {
    _lines.Term();
    _timerIcon.Term();
    _arrowSubMenu.Term();
    _feedbackBar.Term();
    _confirmActionBar.Term();
    _textItem.Term();
    _baseItem.Term();
  }

  void onScreenChanged(float w,float h)
  {
    update_presentation();
  }

  /// <summary>
  /// Copies the row's new layer onto every option and child mesh, so the whole row stays on one
  /// render layer.
  /// </summary>
  void onLayerChanged(GameObject oObj, int previousLayer)
  {
    foreach(syvelinIGui3dEveImageProController o in options) { o.item.layer = oObj.layer; }

    GameObject oGO = _timerIcon.gameObject;
    oGO.layer = _lines.gameObject.layer = _arrowSubMenu.gameObject.layer = _textItem.gameObject.layer = _confirmActionBar.gameObject.layer = _feedbackBar.gameObject.layer = oObj.layer;
  }

  void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    update_presentation();
  }

  /// <summary>
  /// Options take the base item's current transparency, while the child meshes take the value
  /// passed to the event.
  /// </summary>
  void onTransparencyChanged(float transparency)
  {
    foreach(syvelinIGui3dEveImageProController o in options) { o.item.transparency = _baseItem.transparency; }

    syvelinGui3dMesh o2 = _timerIcon;
    syvelinGui3dMeshChart o3 = _lines;
    syvelinGui3dMesh o4 = _arrowSubMenu;
    syvelinGui3dMeshText o5 = _textItem;
    o3.transparency = o4.transparency = o5.transparency = _feedbackBar.transparency = _confirmActionBar.transparency = o2.transparency = transparency;
  }

  /// <summary>
  /// Any relayout first slides open options back to rest, unless a slide is already running. Then
  /// the branch for the visual style sizes and places every child. The hidden and disabled blocks
  /// at the end override the transparency values set earlier.
  /// </summary>
  void update_presentation()
  {
    if (isHide == false)
    {
      if (isOnAnimation == false) { Hide(); }
    }

    switch (item.eVisualStyle)
    {
    case syvelinGui3dItem.EVisualStyle.RowStyle:
      Vector3 vRowSize = _baseItem.size;
      _textItem.containerSize = vRowSize;
      // The font size is 30% of the row height and the text offset is 40% of it. For example, a
      // row height of 0.1 gives a font size of 0.03 and an offset of 0.04. The text offset then
      // drives the sizes of the arrow and the timer icon below.
      if (!_customFont) { _textItem.fontSize = (msUtility.CalculateHeightRow(0f) * 0.3f); }
      if (_ignoreTextOffset == false) { _textItem.offset = new Vector3((msUtility.CalculateHeightRow(0f) * 0.4f), 0f, 0f); }
      if (_boldText)
      {
	_textItem.fontStyle = FontStyle.Bold;
      }
      else
      {
	_textItem.fontStyle = FontStyle.Normal;
      }
      _textItem.Update();
      _feedbackBar.texture = null;
      // In row style the feedback bar is a 0.005-wide strip as tall as the row.
      _feedbackBar.size = new Vector3(0.005f, vRowSize.y, 0f);
      _feedbackBar.Update();
      _confirmActionBar.texture = null;
      _confirmActionBar.size = new Vector3(0.005f, vRowSize.y, 0f);
      // The confirm bar sits right beside the feedback bar, shifted along x by its own width.
      _confirmActionBar.gameObject.transform.localPosition = new Vector3(_feedbackBar.gameObject.transform.localPosition.x + _confirmActionBar.size.x, _feedbackBar.gameObject.transform.localPosition.y, _feedbackBar.gameObject.transform.localPosition.z);
      _confirmActionBar.Update();
      _arrowSubMenu.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
      _arrowSubMenu.scale = new Vector3(.5f, .5f);
      // The arrow is a square whose side equals the text offset, so offset/4 minus size/4 always
      // gives an x of 0. Its y of -h/2 + side/2 places its lower edge at half the row height below
      // the origin.
      _arrowSubMenu.gameObject.transform.localPosition = new Vector3(_textItem.offset.x / 4f - (_arrowSubMenu.size.x / 4f),(-vRowSize.y / 2f) + (_arrowSubMenu.size.y / 2f), _zHeight);
      _arrowSubMenu.Update();
      _timerIcon.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
      _timerIcon.scale = new Vector3(.6f, .6f);
      // Sits at x 0 with its lower edge at -height, 0.001 further along negative z than the arrow,
      // so it is drawn at -0.008.
      _timerIcon.gameObject.transform.localPosition = new Vector3(0f,-(_baseItem.size.y - _timerIcon.size.y), _zHeight - 0.001f);
      _timerIcon.Update();
      _linesPoints[0].x = 0f;
      _linesPoints[1].x = _baseItem.size.x;
      // The separator runs from x 0 to the full width at y equal to minus the height.
      _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
      _lines.SetMixedLine(_linesPoints,_linesColors);
      _lines.Update();

      int i=0;
      foreach(syvelinIGui3dEveImageProController o in options)
      {
	o.item.size = new Vector3(msUtility.CalculateHeightRow(0f), _baseItem.size.y);
	// Option i sits at the row width plus i row heights. With a width of 1 and a row height of
	// 0.1, the options land at 1.0, 1.1 and so on. Show slides the row left by exactly count times
	// the row height to uncover them.
	o.item.transform.localPosition = new Vector3(_baseItem.size.x + (msUtility.CalculateHeightRow(0f) * i), 0f, -0.001f);
	o.imageScale = msUtility.CalculateScale(o.item.size, .75f);
	o.Update();
	i++;
      }

      _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
      _baseItem.mesh.Update();
      break;
    case syvelinGui3dItem.EVisualStyle.IconStyle:
      // The icon size is a quarter of the larger side. For example, a 0.2 × 0.4 item gives 0.1.
      float fSize = (_baseItem.size.x / 4f);
      if (_baseItem.size.x < _baseItem.size.y)
      {
	fSize = (_baseItem.size.y / 4f);
      }
      Vector3 vIconStyleSize = _baseItem.size;
      _textItem.containerSize = vIconStyleSize;
      if (!_customFont) { _textItem.fontSize = (msUtility.CalculateHeightRow(0f) * 0.3f); }
      _textItem.offset = new Vector3((msUtility.CalculateHeightRow(0f) * 0.4f), 0f, 0f);
      _textItem.Update();
      _feedbackBar.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
      _feedbackBar.size = new Vector3(_baseItem.size.x, _baseItem.size.y, 0f);
      _confirmActionBar.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
      _confirmActionBar.size = new Vector3(_baseItem.size.x, _baseItem.size.y, 0f);
      // The confirm bar covers the same circle as the feedback bar but sits 0.002 further along
      // negative z.
      _confirmActionBar.gameObject.transform.localPosition = new Vector3(_feedbackBar.gameObject.transform.localPosition.x, _feedbackBar.gameObject.transform.localPosition.y, _feedbackBar.gameObject.transform.localPosition.z - 0.002f);
      if (_letterBoxFeedbackBar == true)
      {
	// With letterbox on, both circles are scaled to 75% of the row size; otherwise they use unit
	// scale.
	_feedbackBar.scale = msUtility.CalculateScale(_feedbackBar.size, .75f);
        _confirmActionBar.scale = msUtility.CalculateScale(_confirmActionBar.size, .75f);
      }
      else
      {
	_confirmActionBar.scale = _feedbackBar.scale = Vector3.one;
      }
      _feedbackBar.Update();
      _confirmActionBar.Update();
      _arrowSubMenu.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
      _arrowSubMenu.scale = new Vector3(.5f, .5f);
      _arrowSubMenu.gameObject.transform.localPosition = new Vector3(_textItem.offset.x / 4f - (_arrowSubMenu.size.x / 4f),(-vIconStyleSize.y / 2f) + (_arrowSubMenu.size.y / 2f), _zHeight);
      _arrowSubMenu.Update();
      _timerIcon.size = new Vector3(fSize, fSize);
      _timerIcon.scale = new Vector3(.6f, .6f);
      // Centres the timer icon horizontally and puts its lower edge at -height.
      _timerIcon.gameObject.transform.localPosition = new Vector3((_baseItem.size.x - _timerIcon.size.x) / 2f, -(_baseItem.size.y - _timerIcon.size.y), _zHeight - 0.001f);
      _timerIcon.Update();
      _linesPoints[0].x = 0f;
      _linesPoints[1].x = _baseItem.size.x;
      _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
      _lines.SetMixedLine(_linesPoints,_linesColors);
      _lines.Update();

      i=0;
      // Options are still positioned in icon style but are made inactive, and the text, arrow,
      // timer and line are deactivated below.
      foreach(syvelinIGui3dEveImageProController o in options)
      {
	o.item.size = new Vector3(msUtility.CalculateHeightRow(0f), _baseItem.size.y);
	o.item.transform.localPosition = new Vector3(_baseItem.size.x + (msUtility.CalculateHeightRow(0f) * i), 0f, -0.001f);
        i++;
	o.item.isActive = false;
      }

      _textItem.gameObject.SetActive(false);
      _arrowSubMenu.gameObject.SetActive(false);
      _timerIcon.gameObject.SetActive(false);
      _lines.gameObject.SetActive(false);

      // The timer background takes priority over the other settings. Only the path without it
      // applies the backgroundColor property, either to an emptied mesh or to the item background
      // texture.
      if (_withTimerBackground == false)
      {
	if (_withoutBackground)
	{
	  _baseItem.mesh.texture = null;
          _baseItem.mesh.isEmpty = true;
	}
	else
	{
	  _baseItem.mesh.isEmpty = false;
	  _baseItem.mesh.gameObject.SetActive(true);
	  _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
	  _baseItem.mesh.textureSize = new Vector2(1f,1f);
	}
        _baseItem.mesh.color = _backgroundColor;
      }
      else
      {
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _baseItem.mesh.isEmpty = false;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
      }
      _baseItem.mesh.Update();
      break;
    // Summary style sets the background before the text layout. Its feedback and confirm bars are
    // 0.01 wide, twice the row-style width.
    case syvelinGui3dItem.EVisualStyle.SummaryStyle:
      if (_withTimerBackground == false)
      {
	if (_withoutBackground)
	{
	  _baseItem.mesh.texture = null;
          _baseItem.mesh.isEmpty = true;
	}
	else
	{
	  // The forced background swaps in the item background texture but leaves isEmpty and
	  // activation as they are.
	  if (_forceCircleBackground)
	  {
	    _baseItem.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
	  }
	  else
	  {
	    _baseItem.mesh.isEmpty = false;
	    _baseItem.mesh.gameObject.SetActive(true);
	    _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
	    _baseItem.mesh.textureSize = new Vector2(1f,1f);
	  }
	}
      }
      else
      {
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _baseItem.mesh.isEmpty = false;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
      }
      _baseItem.mesh.Update();

      Vector3 vSummaryStyleSize = _baseItem.size;
      _textItem.containerSize = vSummaryStyleSize;
      if (!_customFont) { _textItem.fontSize = (msUtility.CalculateHeightRow(0f) * 0.3f); }
      _textItem.offset = new Vector3((msUtility.CalculateHeightRow(0f) * 0.4f), 0f, 0f);
      _textItem.Update();
      _feedbackBar.texture = null;
      _feedbackBar.size = new Vector3(0.01f, vSummaryStyleSize.y, 0f);
      _feedbackBar.Update();
      _confirmActionBar.texture = null;
      _confirmActionBar.size = new Vector3(0.01f, vSummaryStyleSize.y, 0f);
      _confirmActionBar.gameObject.transform.localPosition = new Vector3(_feedbackBar.gameObject.transform.localPosition.x + _confirmActionBar.size.x, _feedbackBar.gameObject.transform.localPosition.y, _feedbackBar.gameObject.transform.localPosition.z);
      _confirmActionBar.Update();
      _arrowSubMenu.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
      _arrowSubMenu.scale = new Vector3(.5f, .5f);
      _arrowSubMenu.gameObject.transform.localPosition = new Vector3(_textItem.offset.x / 4f - (_arrowSubMenu.size.x / 4f),(-vSummaryStyleSize.y / 2f) + (_arrowSubMenu.size.y / 2f), _zHeight);
      _arrowSubMenu.Update();
      _timerIcon.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
      _timerIcon.scale = new Vector3(.6f, .6f);
      _timerIcon.gameObject.transform.localPosition = new Vector3(0f,-(_baseItem.size.y - _timerIcon.size.y), _zHeight - 0.001f);
      _timerIcon.Update();
      _linesPoints[0].x = 0f;
      _linesPoints[1].x = _baseItem.size.x;
      _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
      _lines.SetMixedLine(_linesPoints,_linesColors);
      _lines.Update();

      i=0;
      foreach(syvelinIGui3dEveImageProController o in options)
      {
	o.item.size = new Vector3(msUtility.CalculateHeightRow(0f), _baseItem.size.y);
	o.item.transform.localPosition = new Vector3(_baseItem.size.x + (msUtility.CalculateHeightRow(0f) * i), 0f, -0.001f);
	// Unlike row style, summary style scales each option's background mesh rather than its image.
	o.item.mesh.scale = msUtility.CalculateScale(o.item.size, .75f);
	o.item.mesh.Update();
        i++;
	o.item.isActive = false;
      }

      _textItem.gameObject.SetActive(false);
      _arrowSubMenu.gameObject.SetActive(false);
      _timerIcon.gameObject.SetActive(false);
      _lines.gameObject.SetActive(false);
      break;
    }

    // A hidden row marks the base mesh and children transparent and sets the text transparency to
    // 1. The confirm bar is not touched by this block or the next one.
    if (_isHide)
    {
      _baseItem.mesh.isTrasparent = true;
      _textItem.transparency = 1f;
      _feedbackBar.isTrasparent = true;
      _arrowSubMenu.isTrasparent = true;
      _timerIcon.isTrasparent = true;
      _lines.isTrasparent = true;
    }
    else
    {
      _baseItem.mesh.isTrasparent = false;
      _textItem.transparency = 0f;
      _feedbackBar.isTrasparent = false;
      _arrowSubMenu.isTrasparent = false;
      _timerIcon.isTrasparent = false;
      _lines.isTrasparent = false;
    }

    // This runs after the _isHide block, so a disabled row's text transparency is 0.5 in the end,
    // unless the row is hidden. Disabled rows also stop receiving input.
    if (_isDisable)
    {
      _baseItem.isInteractive = false;
      _textItem.transparency = _isHide ? 1f : 0.5f;
      _feedbackBar.transparency = 0.5f;
      _arrowSubMenu.transparency = 0.5f;
      _timerIcon.transparency = 0.5f;
      _lines.transparency = 0.5f;
    }
    else
    {
      _baseItem.isInteractive = true;
      // Enabled rows take input again and clear the transparency of the children. Text on a hidden
      // row stays at 1.
      _textItem.transparency = _isHide ? 1f : 0f;
      _feedbackBar.transparency = 0f;
      _arrowSubMenu.transparency = 0f;
      _timerIcon.transparency = 0f;
      _lines.transparency = 0f;
    }
  }

  /// <summary>
  /// In row style, a click counts only while the options are closed, a callback is set, the region
  /// is valid and the hit lies inside it. In other styles every click is passed on.
  /// </summary>
  void onClicked(syvelinSelectionManager.SelectionData oData)
  {
    if (item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
    {
      if (isHide == true)
      {
	if (_onClickedCallback != null)
	{
	  if ((_percentualAreaRegion > 0f) && (_percentualAreaRegion <= 100f))
	  {
	    // The hit point is converted into the hit transform's local space. For example, with a
	    // width of 2 and a region of 50, only local x values in [0, 1) fire the callback.
	    Vector3 vLocal = oData.selectionManager.syvelinHitInfo.transform.InverseTransformPoint(oData.selectionManager.syvelinHitInfo.point);
	    if (( (vLocal.x < (_percentualAreaRegion / 100f) * _baseItem.size.x) ) && (vLocal.x >= 0f))
	    {
	      if (_onClickedCallback != null) { _onClickedCallback(this); }
	    }
	  }
	}
      }
    }
    else
    {
      if (_onClickedCallback != null) { _onClickedCallback(this); }
    }
  }

  /// <summary>
  /// Builds one image controller per IconModel and parents it under the row. Its ID is the edit
  /// mode cast to int, which the click handler casts back to EEditMode. Each new icon is placed
  /// using options.Count before it is added, so the icons line up one after another. The final
  /// layout pass also closes any open options.
  /// </summary>
  public void SetOptions(List<IconModel> icons)
  {
    foreach(IconModel icon in icons)
    {
      syvelinIGui3dEveImageProController eve = msFactory.CreateImage();
      eve.ID = (int) icon.editMode;
      eve.item.transform.parent = _baseItem.transform;
      eve.item.size = new Vector3(msUtility.CalculateHeightRow(0f), _baseItem.size.y);
      eve.item.transform.localPosition = new Vector3(_baseItem.size.x + (msUtility.CalculateHeightRow(0f) * options.Count), 0f, -0.001f);
      eve.item.layer = _baseItem.layer;
      eve.item.transparency = _baseItem.transparency;
      eve.imageColor = icon.IconTextureColor;
      eve.image = icon.Icon;
      eve.imageTextureSize = icon.IconTextureSize;
      eve.imageTextureOffset = icon.IconTextureOffset;
      eve.imageScale = new Vector3(0.8f, 0.8f);
      eve.letterBox = true;
      eve.item.mesh.color = icon.IconSelectedTextureColor;
      eve.item.mesh.texture = null;
      eve.item.mesh.Update();
      eve.imageItem.item.mesh.Update();
      eve.text.text = "";
      eve.text.Update();
      // Nothing happens unless an option handler is set. When one is set, it gets the edit mode,
      // then the row slides back and onHideOptions fires.
      eve.onClickedCallback += delegate (syvelinIGui3dEveImageProController sender, int id)
      {
        if (_onOptionElementClicked != null)
	{
          _onOptionElementClicked(this, (EEditMode)id);
          Hide();
          if (_onHideOptions != null) { _onHideOptions(this); }
        }
      };
      options.Add(eve);
    }

    update_presentation();
  }

  /// <summary>
  /// Does nothing when the options are already out. Otherwise it slides the row left by the total
  /// width of the options over 0.05 seconds. The start, update and end callbacks all interpolate
  /// the position, and the end callback clears isOnAnimation.
  /// </summary>
  void Show()
  {
    if (isHide)
    {
      isOnAnimation = true;

      syvelinIAnimationClip animationClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;
      isHide = !isHide;
      animationClip.duration = 0.05f;
      animationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
      animationClip.start = _baseItem.transform.localPosition;
      // For example, with three options and a row height of 0.1, the row moves from x to x - 0.3.
      animationClip.end = new Vector3(_baseItem.transform.localPosition.x - (options.Count * msUtility.CalculateHeightRow(0f)), _baseItem.transform.localPosition.y, _baseItem.transform.localPosition.z);
      animationClip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
	{
	  _baseItem.transform.localPosition = Vector3.Lerp((Vector3) sender.start, (Vector3) sender.end, easeDelta);
	};
      animationClip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
	{
	  _baseItem.transform.localPosition = Vector3.Lerp((Vector3) sender.start, (Vector3) sender.end, easeDelta);
	};
      animationClip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
	{
	  _baseItem.transform.localPosition = Vector3.Lerp((Vector3) sender.start, (Vector3) sender.end, easeDelta);
	  isOnAnimation = false;
	};
      animationClip.Start(0f);
    }
  }

  /// <summary>
  /// This is the mirror of Show, but the target x is always 0, whatever x the row started from, so
  /// the row's rest position is taken to be local x 0.
  /// </summary>
  void Hide()
  {
    if (!isHide)
    {
      isOnAnimation = true;

      syvelinIAnimationClip animationClip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;
      isHide = !isHide;
      animationClip.duration = 0.05f;
      animationClip.easeType = syvelinAnimatorEase.EType.OutLinear;
      animationClip.start = _baseItem.transform.localPosition;
      animationClip.end = new Vector3(0f, _baseItem.transform.localPosition.y, _baseItem.transform.localPosition.z);
      animationClip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
	{
	  _baseItem.transform.localPosition = Vector3.Lerp((Vector3) sender.start, (Vector3) sender.end, easeDelta);
	};
      animationClip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
	{
	  _baseItem.transform.localPosition = Vector3.Lerp((Vector3) sender.start, (Vector3) sender.end, easeDelta);
	};
      animationClip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
	{
	  _baseItem.transform.localPosition = Vector3.Lerp((Vector3) sender.start, (Vector3) sender.end, easeDelta);
	  // Clearing this flag lets update_presentation force the options closed again on later layout
	  // passes.
	  isOnAnimation = false;
	};
      animationClip.Start(0f);
    }
  }
}
