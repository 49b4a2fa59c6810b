/*
 * Drives a paged tab strip made of a background item, a row of toggle buttons used as tab markers
 * along its bottom, prev/next arrow buttons, and drag or swipe input that moves between pages. It
 * tracks a current and a previous index. During interaction it fills four parallel two-slot arrays
 * (indices, deltas, x positions, rotations) and hands them to the interact start, progress and end
 * callbacks, so outside code can draw the two visible pages. The slots are addressed through
 * _resourceID and _shadowID, which swap when a page change commits. onAwake must run before any
 * other member, because it creates the base item, text and buttons that the rest dereference.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class syvelinGui3dTabProController : syvelinIGui3dTabProController, syvelinIGui3dBaseController
{
  /// <summary>
  /// Chooses how a drag moves the pages: Translate slides both pages along x, while Rotate mostly
  /// keeps them near the base x and turns them about y.
  /// </summary>
  public enum EMode
  {
    Translate,
    Rotate,
  }

  // + syvelinGui3dTabProController +
  #region syvelinGui3dTabProController

  //
  // public
  //

  public syvelinIGui3dItem item
  {
    get{ return _baseItem; }
  }
  public syvelinIGui3dMeshText text
  {
    get{ return _textItem; }
  }
  /// <summary>
  /// The -0.001 local z that onAwake gives to the text and arrow buttons.
  /// </summary>
  public float zHeight
  {
    get { return _zHeight; }
  }
  public EMode mode
  {
    get { return _mode; }
    set { _mode = value; }
  }
  public int currentID
  {
    get { return _currentID; }
    // Clamps to [0, Count-1] before comparing, so with no tabs the result is -1. Only a real
    // change updates previous, refreshes the tab highlights and fires onChangedCallback, so
    // assigning the same value again notifies nobody.
    set
    {
      int newID = value;
      if(newID < 0) newID = 0;
      if(newID > (_tabs.Count - 1)) newID = _tabs.Count - 1;

      if(_currentID != newID)
      {
        _previousID = _currentID;
        _currentID = newID;

        update_tabs_selection();

        if(_onChangedCallback != null)
        {
          _onChangedCallback(this);
        }
      }
    }
  }
  public int previousID
  {
    get { return _previousID; }
  }
  public int tabsCount
  {
    get { return _tabs.Count; }
  }
  public Vector3 visibleSize
  {
    get
    {
      // Removes three tab-row heights from the base height, so with the default 0.025 a height of
      // 1 leaves 0.925.
      Vector3 vRet = _baseItem.size;
      vRet.y -= _tab_selection_height * 3f;
      return vRet;
    }
  }

  /// <summary>
  /// Tabs are non-interactive toggles with empty labels; they act only as markers whose color
  /// onGfxTab sets from the selected flag. A new tab sits at the text position until
  /// update_presentation lays it out, and adding tabs does not move currentID off its initial -1.
  /// </summary>
  public syvelinIGui3dButtonProController AddTab(string name)
  {
    syvelinIGui3dButtonProController vRet = syvelin.Unity.Gui.System.CreateButton();
    vRet.item.name = name;
    vRet.item.transform.parent = _baseItem.transform;
    vRet.item.transform.localPosition = _textItem.transform.localPosition;
    vRet.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    vRet.onGfxStateCallback += onGfxTab;
    vRet.toggle = true;
    vRet.label = "";
    vRet.item.isInteractive = false;

    _tabs.Add(vRet);

    return vRet;
  }
  /// <summary>
  /// Destroys each tab's game object and empties the list, leaving _currentID and _previousID as
  /// they were; update_tabs_selection and GetTabName range-check before indexing.
  /// </summary>
  public void ClearAllTabs()
  {
    for(int i = 0; i < _tabs.Count; i++)
    {
      UnityEngine.Object.Destroy(_tabs[i].item.gameObject);
    }

    _tabs.Clear();
  }
  public string GetTabName(int id)
  {
    if(id > -1 && id < _tabs.Count)
    {
      return _tabs[id].item.name;
    }

    // Out-of-range ids, including -1, give an empty name instead of throwing.
    return "";
  }

  /// <summary>
  /// Layout runs first so tab sizes are current, then the selection flags are reasserted, then the
  /// resting page layout is re-sent through onInteractStartCallback on every call.
  /// </summary>
  public void Update()
  {
    update_presentation();
    update_tabs_selection();
    update_tabs_content();
  }

  //
  // private
  //

  private float _zHeight;
  private MonoBehaviour _behaviour;
  private syvelinGui3dItem _baseItem;
  private syvelinGui3dMeshText _textItem;
  private List<syvelinIGui3dButtonProController> _tabs = new List<syvelinIGui3dButtonProController>();
  private int _previousID = -1;
  private int _currentID = -1;
  private syvelinIGui3dButtonProController _nextButton;
  private syvelinIGui3dButtonProController _prevButton;
  /// <summary>
  /// Height of the tab-marker row in base-item units; it also sets the row's vertical offset and
  /// feeds visibleSize.
  /// </summary>
  private float _tab_selection_height = 0.025f;
  private EMode _mode = EMode.Translate;
  private syvelinGui3dTabProEvent _onChangedCallback;
  private syvelinGui3dTabProChangeEvent _onInteractStartCallback;
  private syvelinGui3dTabProChangeEvent _onInteractCallback;
  private syvelinGui3dTabProChangeEvent _onInteractEndCallback;
  /// <summary>
  /// Slot _resourceID holds the page at rest or being dragged, and slot _shadowID holds its
  /// neighbour; an index of -1 marks a slot with no page to show.
  /// </summary>
  private int[] _visibleIndices = new int[]{ -1, -1 };
  private float[] _visiblePositions = new float[2];
  private Quaternion[] _visibleQuaternions = new Quaternion[]{ Quaternion.identity, Quaternion.identity };
  /// <summary>
  /// 0 means the slot's page is fully in place and 1 fully out; during a drag the two deltas sum to
  /// 1 except at either end of the list.
  /// </summary>
  private float[] _visibleDeltas = new float[2];
  /// <summary>
  /// _resourceID and _shadowID start as 0 and 1 and are only ever swapped, so they always address
  /// different slots.
  /// </summary>
  private int _resourceID = 0;
  private int _shadowID = 1;

  public void onAwake(MonoBehaviour behaviour)
  {
    //
    // initializes
    //

    _behaviour = behaviour;

    GameObject gameObject = _behaviour.gameObject;


    //
    // Base item
    //

    _baseItem = new syvelinGui3dItem();
    // The base item takes its collider from the BoxCollider on the same game object.
    _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this, 0);

    _baseItem.onScreenChangedCallback += onScreenChanged;
    _baseItem.onLayerChangedCallback += onLayerChanged;
    _baseItem.onSizeChangedCallback += onSizeChanged;
    _baseItem.onTransparencyCallback += onTransparencyChanged;

    _baseItem.selectionCallbacks.onDragStartCallback += onDragStart;
    _baseItem.selectionCallbacks.onDragCallback += onDrag;
    _baseItem.selectionCallbacks.onDragEndCallback += onDragEnd;

    _baseItem.isGesturable = true;
    _baseItem.onGestureCallback += onGesture;

    // Selection events raised by child objects are parsed against the base object, so they reach
    // the same drag callbacks as touches on the base itself.
    _baseItem.selectable.onChildrenNotify += (syvelinSelectionManager.SelectionData oData) =>
    {
      _baseItem.selectionCallbacks.Parse(oData, _baseItem.gameObject);
    };

    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
    _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

    //
    // Text item
    //

    Vector3 vDefPos = new Vector3(0f, 0f, -0.001f);

    _textItem = new syvelinGui3dMeshText(0);
    _textItem.Init();
    _textItem.gameObject.name = "_textItem";
    _textItem.text = "";
    _textItem.anchor = TextAnchor.MiddleCenter;
    _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
    _textItem.gameObject.transform.parent = gameObject.transform;
    _textItem.gameObject.transform.localPosition = vDefPos;


    //
    // Prev/Next buttons
    //

    // prev
    _prevButton = syvelin.Unity.Gui.System.CreateButton();
    _prevButton.item.name = "_prevButton";
    _prevButton.label = "";
    _prevButton.toggle = false;

    Vector4 iconRef = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
    _prevButton.item.mesh.textureSize = new Vector3(iconRef.x, iconRef.y);
    _prevButton.item.mesh.textureOffset = new Vector3(iconRef.z, iconRef.w);
    _prevButton.item.mesh.scale = new Vector3(0.5f, 0.5f, 0f);

    _prevButton.onGfxStateCallback += onGfxButtonsNavigation;
    // The decrement goes through the currentID setter, which clamps at 0; the selection and
    // content refresh still run when the index did not change.
    _prevButton.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
    {
      currentID--;
      update_tabs_selection();
      update_tabs_content();
    };

    _prevButton.item.transform.parent = gameObject.transform;
    _prevButton.item.transform.localPosition = vDefPos;

    // next
    _nextButton = syvelin.Unity.Gui.System.CreateButton();
    _nextButton.item.name = "_nextButton";
    _nextButton.label = "";
    _nextButton.toggle = false;

    iconRef = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
    _nextButton.item.mesh.textureSize = new Vector3(iconRef.x, iconRef.y);
    _nextButton.item.mesh.textureOffset = new Vector3(iconRef.z, iconRef.w);
    _nextButton.item.mesh.scale = new Vector3(0.5f, 0.5f, 0f);

    _nextButton.onGfxStateCallback += onGfxButtonsNavigation;
    // The increment is clamped at Count-1 by the setter, mirroring the prev button.
    _nextButton.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
    {
      currentID++;
      update_tabs_selection();
      update_tabs_content();
    };

    _nextButton.item.transform.parent = gameObject.transform;
    _nextButton.item.transform.localPosition = vDefPos;

    //

    _zHeight = vDefPos.z;
  }
  public void onDestroy()
  {
    _textItem.Term();

    _baseItem.Term();
  }

  /// <summary>
  /// The four callbacks are single delegate fields, so assigning replaces any earlier handler
  /// rather than adding one.
  /// </summary>
  public syvelinGui3dTabProEvent onChangedCallback
  {
    get{ return _onChangedCallback; }
    set{ _onChangedCallback = value; }
  }

  public syvelinGui3dTabProChangeEvent onInteractStartCallback
  {
    get{ return _onInteractStartCallback; }
    set{ _onInteractStartCallback = value; }
  }
  public syvelinGui3dTabProChangeEvent onInteractCallback
  {
    get{ return _onInteractCallback; }
    set{ _onInteractCallback = value; }
  }
  public syvelinGui3dTabProChangeEvent onInteractEndCallback
  {
    get{ return _onInteractEndCallback; }
    set{ _onInteractEndCallback = value; }
  }

  #endregion


  // + callbacks +
  #region callbacks

  private void onScreenChanged(float w, float h)
  {
    update_presentation();
  }
  /// <summary>
  /// Copies the base's new layer onto every tab, both arrows and the text so they all render
  /// together.
  /// </summary>
  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    for(int i = 0; i < _tabs.Count; i++) _tabs[i].item.layer = oObj.layer;

    _nextButton.item.layer = _prevButton.item.layer = _textItem.gameObject.layer = oObj.layer;
  }
  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    update_presentation();
  }
  /// <summary>
  /// Pushes the same transparency to every tab, both arrows and the text.
  /// </summary>
  private void onTransparencyChanged(float transparency)
  {
    for(int i = 0; i < _tabs.Count; i++) _tabs[i].item.transparency = transparency;

    _nextButton.item.transparency = _prevButton.item.transparency = _textItem.transparency = transparency;
  }

  /// <summary>
  /// Pointer x at drag start, taken relative to the base x and divided by its width, so drag
  /// distance is measured in page widths.
  /// </summary>
  private float _startPosition;
  /// <summary>
  /// Base x minus pointer x at drag start; adding the current pointer x gives a page x that follows
  /// the finger.
  /// </summary>
  private float _offsetPosition;

  private void onDragStart(syvelinSelectionManager.SelectionData oData)
  {
    // Projects the pointer onto the world plane at the base item's screen depth, so its x can be
    // compared with the base's world x.
    Vector3 posOnScreen = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
    Vector3 posOffsetOnScreen = oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, posOnScreen.z));
    _startPosition = (posOffsetOnScreen.x - _baseItem.transform.position.x) / _baseItem.size.x;
    _offsetPosition = _baseItem.transform.position.x - posOffsetOnScreen.x;

    _visibleIndices[_resourceID] = _currentID;
    _visiblePositions[_resourceID] = _baseItem.transform.position.x;
    _visibleQuaternions[_resourceID] = Quaternion.identity;

    // Primes the neighbour slot one width to the left with the previous index and delta 1, meaning
    // fully out of view.
    _visibleIndices[_shadowID] = _previousID;
    _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
    _visibleQuaternions[_shadowID] = Quaternion.identity;

    _visibleDeltas[_resourceID] = 0f;
    _visibleDeltas[_shadowID] = 1f;

    if(_onInteractStartCallback != null) _onInteractStartCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
  }
  private void onDrag(syvelinSelectionManager.SelectionData oData)
  {
    Vector3 posOnScreen = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
    Vector3 posOffsetOnScreen = oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, posOnScreen.z));
    // Positive when the pointer has moved left since the start. Example: width 2 and a start
    // pointer at base+1 give _startPosition 0.5; a pointer now at base+0.2 gives 0.5-0.1 = 0.4, so
    // the next page is 40% in.
    float deltaX = _startPosition - (posOffsetOnScreen.x - _baseItem.transform.position.x) / _baseItem.size.x;

    int shadowID = _currentID;

    _visibleIndices[_resourceID] = _currentID;
    // The resource delta is |deltaX| and the neighbour takes the remainder, so 0.4 gives 0.4 and
    // 0.6.
    _visibleDeltas[_resourceID] = deltaX < 0f ? -deltaX : deltaX;
    _visibleDeltas[_shadowID] = 1f - _visibleDeltas[_resourceID];

    if(deltaX > 0f)
    {
      shadowID += 1;
      // At the last tab there is no next page: the neighbour is hidden with -1, the resource delta
      // becomes Lerp(0.5, 0, 1-|deltaX|), which is half of |deltaX|, and in Translate the page
      // follows only a quarter of the pointer, giving a resisting edge.
      if(_currentID == (_tabs.Count - 1))
      {
        _visibleDeltas[_resourceID] = Mathf.Lerp(0.5f, 0f, _visibleDeltas[_shadowID]);
        if(_mode == EMode.Translate)
        {
          _visiblePositions[_resourceID] = Mathf.Lerp(_baseItem.transform.position.x, _offsetPosition + posOffsetOnScreen.x, 0.25f);
        }
        else
        {
          _visiblePositions[_resourceID] = _baseItem.transform.position.x;
        }

        _visibleIndices[_shadowID] = -1;
      }
      else
      {
        if(_mode == EMode.Translate)
        {
          _visiblePositions[_resourceID] = _offsetPosition + posOffsetOnScreen.x;
        }

        _visibleIndices[_shadowID] = shadowID;
      }

      if(_mode == EMode.Translate)
      {
        // The next page sits one full width to the right of the dragged page.
        _visiblePositions[_shadowID] = _visiblePositions[_resourceID] + _baseItem.size.x;
      }
      else
      {
        _visiblePositions[_resourceID] = _baseItem.transform.position.x;
        // The resource page turns from 0 to 90 degrees about y in step with its delta. The
        // neighbour's x is the base size projected onto the turned page's facing direction. Its
        // angle is 90 plus arcsin of minus the share of a width that the projection falls short.
        // At delta 0 it sits a full width right at 90 degrees; at delta 1 a flat size.z of 0 gives
        // base x and angle 0.
        _visibleQuaternions[_resourceID] = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0f, 90f, 0f), _visibleDeltas[_resourceID]);
        float rad = _visibleQuaternions[_resourceID].eulerAngles.y * Mathf.Deg2Rad;
        Vector3 normal = new Vector3(Mathf.Cos(rad), 0f, Mathf.Sin(rad)).normalized;
        float dot = Vector3.Dot(_baseItem.size, normal);
        _visiblePositions[_shadowID] = _baseItem.transform.position.x + dot;

        float a = (_baseItem.size.x - dot) / _baseItem.size.x;
        float angle = 0f;
        if(a < 1f)
        {
          angle = Mathf.Asin(-a) * Mathf.Rad2Deg + 90f;
        }

        _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, angle, 0f);
      }

      // Half a width is the same threshold onDragEnd uses to commit; reaching it invalidates the
      // base item's gesture.
      if(deltaX >= 0.5f)
      {
        _baseItem.InvalidateGesture();
      }
    }
    else if(deltaX < 0f)
    {
      shadowID -= 1;
      // Mirror of the last-tab case: at the first tab there is no previous page, so the neighbour
      // is hidden and the drag resists.
      if(_currentID == 0)
      {
        _visibleDeltas[_resourceID] = Mathf.Lerp(0.5f, 0f, _visibleDeltas[_shadowID]);
        if(_mode == EMode.Translate)
        {
          _visiblePositions[_resourceID] = Mathf.Lerp(_baseItem.transform.position.x, _offsetPosition + posOffsetOnScreen.x, 0.25f);
        }
        else
        {
          _visiblePositions[_resourceID] = Mathf.Lerp(_baseItem.transform.position.x, _offsetPosition + posOffsetOnScreen.x, 0.25f);
        }

        _visibleIndices[_shadowID] = -1;
      }
      else
      {
        if(_mode == EMode.Translate)
        {
          _visiblePositions[_resourceID] = _offsetPosition + posOffsetOnScreen.x;
        }
        else
        {
          _visiblePositions[_resourceID] = _offsetPosition + posOffsetOnScreen.x;
        }

        _visibleIndices[_shadowID] = shadowID;
      }

      if(_mode == EMode.Translate)
      {
        // The previous page sits one full width to the left of the dragged page.
        _visiblePositions[_shadowID] = _visiblePositions[_resourceID] - _baseItem.size.x;
      }
      else
      {
        // The resource angle comes from its x offset from the base as a share of the width. An
        // offset of 0 gives a = 1 and angle 0, and an offset of half a width gives a = 0.5 and
        // asin(-0.5) + 90 = 60 degrees.
        float a = (_baseItem.size.x - (_visiblePositions[_resourceID] - _baseItem.transform.position.x)) / _baseItem.size.x;
        float angle = 0f;
        if(a < 1f)
        {
          angle = Mathf.Asin(-a) * Mathf.Rad2Deg + 90f;
        }
        
        _visibleQuaternions[_resourceID] = Quaternion.Euler(0f, angle, 0f);
        _visiblePositions[_shadowID] = _baseItem.transform.position.x;

        // The neighbour stays at base x, with its angle taken from the resource delta: delta 0
        // gives 90 degrees and delta 0.5 gives 60.
        a = _baseItem.size.x * _visibleDeltas[_resourceID] / _baseItem.size.x;
        angle = 0f;
        if(a < 1f)
        {
          angle = Mathf.Asin(-a) * Mathf.Rad2Deg + 90f;
        }
        _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, angle, 0f);
      }

      if(deltaX <= -0.5f)
      {
        _baseItem.InvalidateGesture();
      }
    }
    else
    {
      // With no horizontal movement there is no neighbour to show.
      _visibleIndices[_shadowID] = -1;
    }

    if(_onInteractCallback != null) _onInteractCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
  }
  /// <summary>
  /// Uses the same deltaX as onDrag. Past half a width in either direction, the index moves unless
  /// already at that end, and the slots swap so the page that slid in becomes the resource. Below
  /// that threshold the index stays and the neighbour is parked off on its side. The final resting
  /// layout then goes to onInteractEndCallback.
  /// </summary>
  private void onDragEnd(syvelinSelectionManager.SelectionData oData)
  {
    Vector3 posOnScreen = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
    Vector3 posOffsetOnScreen = oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, posOnScreen.z));
    float deltaX = _startPosition - (posOffsetOnScreen.x - _baseItem.transform.position.x) / _baseItem.size.x;
    int id = _currentID;

    if(deltaX > 0f)
    {
      if(deltaX >= 0.5f)
      {
        if(_currentID != (_tabs.Count - 1))
        {
          id += 1;
          // The swap lets the page that became current keep the slot the caller was already
          // animating it in.
          int i = _resourceID; _resourceID = _shadowID; _shadowID = i;
        }

        if(_mode == EMode.Translate)
        {
          _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
        }
        else
        {
          _visiblePositions[_shadowID] = _baseItem.transform.position.x;
        }

        _baseItem.InvalidateGesture();
      }
      else
      {
        // Under half a width the next page is parked one width to the right again.
        _visiblePositions[_shadowID] = _baseItem.transform.position.x + _baseItem.size.x;
      }
    }
    else if(deltaX < 0f)
    {
      if(deltaX <= -0.5f)
      {
        if(_currentID != 0)
        {
          id -= 1;
          int i = _resourceID; _resourceID = _shadowID; _shadowID = i;
        }

        _visiblePositions[_shadowID] = _baseItem.transform.position.x + _baseItem.size.x;

        _baseItem.InvalidateGesture();
      }
      else
      {
        if(_mode == EMode.Translate)
        {
          _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
        }
        else
        {
          _visiblePositions[_shadowID] = _baseItem.transform.position.x;
        }
      }
    }

    // Goes through the setter, so onChangedCallback fires only when id differs from the current
    // index.
    currentID = id;

    _visibleIndices[_resourceID] = _currentID;
    _visiblePositions[_resourceID] = _baseItem.transform.position.x;
    _visibleDeltas[_resourceID] = 0f;
    _visibleDeltas[_shadowID] = 1f;

    // In Rotate the resting neighbour is left turned edge-on at 90 degrees.
    if(_mode == EMode.Rotate)
    {
      _visibleQuaternions[_resourceID] = Quaternion.identity;
      _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, 90f, 0f);
    }

    if(_onInteractEndCallback != null) _onInteractEndCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
  }

  /// <summary>
  /// Only swipes lasting at most 0.1 count. A Right swipe goes to the previous tab and a Left swipe
  /// to the next, matching the drag direction. At the matching end of the list, the neighbour x is
  /// set to -1 and the method returns without firing any callback.
  /// </summary>
  private void onGesture(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture)
  {
    int id = _currentID;

    if(sender.duration <= 0.1f)
    {
      if(eGesture == syvelinGestureCallbacks.EGesture.Right)
      {
        _visibleIndices[_resourceID] = _currentID;
        _visiblePositions[_resourceID] = _baseItem.transform.position.x;

        _visibleIndices[_shadowID] = _previousID;
        _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;

        if(_currentID == 0)
        {
          _visiblePositions[_shadowID] = -1f;
          return;
        }
        else
        {
          id -= 1;
          int i = _resourceID; _resourceID = _shadowID; _shadowID = i;
        }

        _visiblePositions[_shadowID] = _baseItem.transform.position.x + _baseItem.size.x;

        currentID = id;

        _visibleIndices[_resourceID] = _currentID;
        _visiblePositions[_resourceID] = _baseItem.transform.position.x;
        _visibleDeltas[_resourceID] = 0f;
        _visibleDeltas[_shadowID] = 1f;

        if(_mode == EMode.Rotate)
        {
          _visibleQuaternions[_resourceID] = Quaternion.identity;
          _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, 90f, 0f);
        }

        if(_onInteractEndCallback != null) _onInteractEndCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
      }
      else if(eGesture == syvelinGestureCallbacks.EGesture.Left)
      {
        _visibleIndices[_resourceID] = _currentID;
        _visiblePositions[_resourceID] = _baseItem.transform.position.x;

        _visibleIndices[_shadowID] = _previousID;

        if(_currentID == (_tabs.Count - 1))
        {
          _visiblePositions[_shadowID] = -1f;
          return;
        }
        else
        {
          id += 1;
          int temp = _resourceID; _resourceID = _shadowID; _shadowID = temp;
        }

        if(_mode == EMode.Translate)
        {
          _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
        }
        else
        {
          _visiblePositions[_shadowID] = _baseItem.transform.position.x;
        }

        currentID = id;

        _visibleIndices[_resourceID] = _currentID;
        _visiblePositions[_resourceID] = _baseItem.transform.position.x;
        _visibleDeltas[_resourceID] = 0f;
        _visibleDeltas[_shadowID] = 1f;

        if(_mode == EMode.Rotate)
        {
          _visibleQuaternions[_resourceID] = Quaternion.identity;
          _visibleQuaternions[_shadowID] = Quaternion.Euler(0f, 90f, 0f);
        }

        if(_onInteractEndCallback != null) _onInteractEndCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
      }
    }
  }

  /// <summary>
  /// Ignores the state and colors only by the selected flag: opaque white when selected, otherwise
  /// grey at 0.3 alpha.
  /// </summary>
  private void onGfxTab(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
  {
    if(sender.selected)
    {
      sender.item.mesh.color = Color.white;
    }
    else
    {
      sender.item.mesh.color = new Color(0.5f, 0.5f, 0.5f, 0.3f);
    }
  }
  /// <summary>
  /// The arrows switch between the selected and normal icon atlas textures while keeping the atlas
  /// size and offset set in onAwake. LongDown halves both the background and the label color, and
  /// states not listed here leave the look unchanged.
  /// </summary>
  private void onGfxButtonsNavigation(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
  {
    switch(eState)
    {
      case syvelinGui3dButtonProController.EGfxState.Selected:
      sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
      sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
      break;

      case syvelinGui3dButtonProController.EGfxState.LongDown:
      sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
      sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
      sender.text.Update();
      break;

      case syvelinGui3dButtonProController.EGfxState.NotSelected:
      sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor * 0.5f;
      sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
      break;

      case syvelinGui3dButtonProController.EGfxState.Disable:
      sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
      sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
      break;
    }
  }

  #endregion


  // + private +
  #region private

  //
  // tabs content
  //

  private void update_tabs_content()
  {
    // Resets both slots to the resting layout, with the current page at base x unrotated and the
    // previous page one width to the left and fully out. The result is reported through the start
    // callback, not the end callback.
    _visibleIndices[_resourceID] = _currentID;
    _visiblePositions[_resourceID] = _baseItem.transform.position.x;
    _visibleQuaternions[_resourceID] = Quaternion.identity;

    _visibleIndices[_shadowID] = _previousID;
    _visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
    _visibleQuaternions[_shadowID] = Quaternion.identity;

    _visibleDeltas[_resourceID] = 0f;
    _visibleDeltas[_shadowID] = 1f;

    if(_onInteractStartCallback != null) _onInteractStartCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
  }

  //
  // tabs selection
  //

  private void update_tabs_selection()
  {
    // Only the two affected tabs change; every other tab keeps its flag, and out-of-range ids such
    // as the initial -1 are skipped.
    if(_currentID >= 0 && _currentID < _tabs.Count)
    {
      _tabs[_currentID].selected = true;
    }

    if(_previousID >= 0 && _previousID < _tabs.Count)
    {
      _tabs[_previousID].selected = false;
    }
  }

  //
  // presentation
  //

  private void update_presentation()
  {
    // The text is laid out across the whole base area before the tabs and arrows are placed.
    _textItem.containerSize = _baseItem.size;
    _textItem.Update();

    Vector3 scale = Vector3.one;
    Vector3 size = _baseItem.size;
    Vector3 localPosition = _textItem.transform.localPosition;
    // Tabs split the base width evenly into a row of _tab_selection_height placed at y = -(height
    // - 2×row). Example: a 3×1 base with 3 tabs gives 1×0.025 cells at x 0, 1 and 2, and y -0.95.
    if(_tabs.Count > 0)
    {
      size.x /= _tabs.Count;
      size.y = _tab_selection_height;
      localPosition.y = -(_baseItem.size.y - _tab_selection_height * 2f);

      // Scales the mesh so the texture stays square inside the cell: a 1×0.025 cell has ratio 40,
      // so x is scaled to 1/40.
      float ratio = size.x / size.y;
      if(ratio >= 1f)
      {
        scale.x /= ratio;
      }
      else
      {
        scale.y *= ratio;
      }

      for(int i = 0; i < _tabs.Count; i++)
      {
        localPosition.x = i * size.x;

        _tabs[i].item.mesh.scale = scale;
        _tabs[i].item.size = size;
        _tabs[i].item.transform.localPosition = localPosition;
      }
    }

    // Arrows are squares whose side is the base height, with the icon at 30%. prev sits at local x
    // 0 and next at the width minus that side, both at y 0, each keeping its own z.
    scale = new Vector3(0.3f, 0.3f, 0f);
    size = _baseItem.size;
    size.x = size.y = _baseItem.size.y;

    _prevButton.item.mesh.scale = scale;
    _prevButton.item.size = size;
    localPosition = _prevButton.item.transform.localPosition;
    localPosition.x = 0f;
    localPosition.y = 0f;
    _prevButton.item.transform.localPosition = localPosition;

    _nextButton.item.mesh.scale = scale;
    _nextButton.item.size = size;
    localPosition.x = _baseItem.size.x - size.x;
    _nextButton.item.transform.localPosition = localPosition;
  }

  #endregion
}
