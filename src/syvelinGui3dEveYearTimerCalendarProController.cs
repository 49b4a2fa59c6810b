/*
 * Builds a year calendar whose days are assigned to named timers shown as tabs, with a title bar
 * on top and the timer tabs along the bottom. Assignments live in _mapDays, keyed by a yyyyMMdd
 * string that holds a timer ID, so each day belongs to at most one timer. Tapping a day toggles it
 * for the current tab, switching tabs redraws the calendar, and onGfxCalendar colours each day
 * button from the map. onAwake must run before anything else because it creates every child
 * element, and Update and resize events then lay out the stack again. Two non-interactive shadow
 * buttons follow the tab drag gesture.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using syvelin;


public class syvelinGui3dEveYearTimerCalendarProController : syvelinIGui3dEveYearTimerCalendarProController {

  #region Properties
  public syvelinIGui3dItem item {

    get { return _baseItem; }
  }

  public syvelinIGui3dMeshText text {

    get { return _textItem; }
  }

  public float zHeight {

    get { return 0.0f; }
  }

  public syvelinIGui3dTitleBarProController titleBar {

    get { return _titleBar; }
  }

  public syvelinIGui3dYearCalendarProController calendar {

    get { return _yearCalendar; }
  }

  public String label {

    set { _titleBar.label = value; }
    get { return _titleBar.label; }
  }

  public Int32 currentTimer {

    // Timer IDs are the tab IDs of the timers tab, so this is also the ID that day taps assign.
    get { return _timersTab.currentID; }
    set { _timersTab.currentID = value; }
  }

  public Int32 timersCount {

    get { return _timersTab.tabsCount; }
  }
  #endregion


  #region Private
  private MonoBehaviour _behaviour;
  private syvelinGui3dItem _baseItem;
  private syvelinGui3dMeshText _textItem;
  private syvelinIGui3dTitleBarProController _titleBar;
  private syvelinIGui3dYearCalendarProController _yearCalendar;
  private syvelinIGui3dTabProController _timersTab;
  private syvelinIGui3dButtonProController _timerShadow0;
  private syvelinIGui3dButtonProController _timerShadow1;
  /// <summary>
  /// Maps a day key in yyyyMMdd form to the ID of the timer that owns that day, and a day missing
  /// from the map has no timer.
  /// </summary>
  private Dictionary<String, Int32> _mapDays = new Dictionary<String, Int32>();

  private syvelinGui3dEveYearTimerCalendarProControllerEvent _onBackCallback;
  private syvelinGui3dEveYearTimerCalendarProControllerEvent _onOptionsCallback;
  private syvelinGui3dEveYearTimerCalendarProControllerEvent _onTimerCallback;
  #endregion


  #region Protected
  #endregion


  #region Public
  #endregion



  public String GetTimerName(Int32 id) {

    return _timersTab.GetTabName(id);
  }

  /// <summary>
  /// Assigns a day to the given timer.
  /// </summary>
  public void SetTimerDay(Int32 id, DateTime date) {

    // Narrows the parts to the overload's types so the key format is shared with calendar taps.
    this.SetTimerDay(id, (UInt16)date.Year, (Byte)date.Month, (Byte)date.Day);
  }

  /// <summary>
  /// Rebuilds a DateTime from each key the timer owns, reading characters 0-3 as the year, 4-5 as
  /// the month and 6-7 as the day. The order follows dictionary enumeration and is not sorted.
  /// </summary>
  public List<DateTime> GetTimerDays2(Int32 id) {

    List<DateTime> returnList = new List<DateTime>();

    foreach (KeyValuePair<String, Int32> pair in _mapDays) {

      if (pair.Value == id) {

        DateTime Date = new DateTime(Int32.Parse(pair.Key.Substring(0, 4)), Int32.Parse(pair.Key.Substring(4, 2)), Int32.Parse(pair.Key.Substring(6, 2)));

        returnList.Add(Date);
      }
    }

    return returnList;
  }

  public void AddTimer(String name) {

    _timersTab.AddTab(name);
  }

  /// <summary>
  /// Returns the raw yyyyMMdd keys of the timer's days, whereas GetTimerDays2 parses them, and an
  /// unknown ID gives an empty list.
  /// </summary>
  public List<String> GetTimerDays(Int32 id) {

    List<string> returnList = new List<string>();

    foreach (KeyValuePair<string, int> keyValuePair in _mapDays) {

      if (keyValuePair.Value == id) {

        returnList.Add(keyValuePair.Key);
      }
    }

    return returnList;
  }

  public void SetTimerDay(Int32 id, UInt16 year, Byte month, Byte day) {

    // The parts are zero-padded to four, two and two digits, so month 3 becomes "03" and the key
    // matches the yyyyMMdd format used by the calendar handlers.
    String key = year.ToString("D4") + month.ToString("D2") + day.ToString("D2");

    // Setting a day that another timer already owns moves it instead of adding it again, which
    // Dictionary.Add would reject with an exception.
    if (_mapDays.ContainsKey(key) == true) {

      _mapDays[key] = id;
    }
    else {

      _mapDays.Add(key, id);
    }
  }

  public void SelectMonthYear(DateTime date) {

    _yearCalendar.SelectMonthYear(date);
  }

  public void RemoveAllTimers() {

    // Day assignments are dropped along with the tabs.
    _timersTab.ClearAllTabs();
    _mapDays.Clear();
  }


  #region MonoBehaviour Functions
  public void Update() {

    // Layout is recomputed every frame after the tab updates, in addition to the resize and screen
    // events.
    _timersTab.Update();

    update_presentation();
  }
  #endregion


  public syvelinGui3dEveYearTimerCalendarProControllerEvent onBackCallback { set { _onBackCallback = value; } get { return _onBackCallback; } }

  public syvelinGui3dEveYearTimerCalendarProControllerEvent onOptionsCallback { set { _onOptionsCallback = value; } get { return _onOptionsCallback; } }

  public syvelinGui3dEveYearTimerCalendarProControllerEvent onTimerCallback { set { _onTimerCallback = value; } get { return _onTimerCallback; } }

  public void onAwake(MonoBehaviour behaviour) {

    // The behaviour's GameObject becomes the root: its BoxCollider goes to the base item and every
    // child element is parented under it.
    _behaviour = behaviour;

    GameObject go = _behaviour.gameObject;

    _baseItem = new syvelinGui3dItem();
    _baseItem.Init(go, go.GetComponent<BoxCollider>(), this);
    _baseItem.onScreenChangedCallback += onScreenChanged;
    _baseItem.onLayerChangedCallback += onLayerChanged;
    _baseItem.onSizeChangedCallback += onSizeChanged;
    _baseItem.onTransparencyCallback += onTransparencyChanged;
    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
    _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    // The background texture's vertical size counts how many rows fit in the app height, for
    // example 1200 / 60 = 20.
    _baseItem.mesh.textureSize = new Vector2(1.0f, msScreen.AppHeight / msUtility.CalculateHeightRow(0.0f));

    // Every child starts at z -0.001, just in front of the background, and update_presentation
    // keeps this z while changing only x and y.
    Vector3 lPos = new Vector3(0.0f, 0.0f, -0.001f);

    _textItem = new syvelinGui3dMeshText();
    _textItem.Init();
    _textItem.gameObject.name = "_textItem";
    _textItem.text = "";
    _textItem.anchor = TextAnchor.MiddleCenter;
    _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
    _textItem.transform.parent = go.transform;
    _textItem.transform.localPosition = lPos;

    _titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
    _titleBar.label = "CALENDAR";
    _titleBar.item.name = "_titleBar";
    _titleBar.item.transform.parent = go.transform;
    _titleBar.item.transform.localPosition = lPos;
    _titleBar.item.mesh.color = Color.white;
    _titleBar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;

    syvelinIGui3dButtonProController l_ButtonLeft = _titleBar.buttonLeft;
    l_ButtonLeft.item.isActive = true;
    l_ButtonLeft.toggle = false;
    // The skin returns the icon's atlas rectangle as a Vector4, with x and y as its size and z and
    // w as its offset.
    Vector4 l_V_UvMaterial = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
    l_ButtonLeft.item.mesh.textureSize = new Vector3(l_V_UvMaterial.x, l_V_UvMaterial.y);
    l_ButtonLeft.item.mesh.textureOffset = new Vector3(l_V_UvMaterial.z, l_V_UvMaterial.w);
    l_ButtonLeft.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
    l_ButtonLeft.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
    l_ButtonLeft.item.mesh.Update();
    // Swaps between the selected and normal icon atlases when the back button changes state,
    // keeping the same atlas rectangle.
    l_ButtonLeft.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {

      switch (eState) {

        case syvelinGui3dButtonProController.EGfxState.Selected: {

            sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;

            break;
          }

        case syvelinGui3dButtonProController.EGfxState.NotSelected: {

            sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;

            break;
          }
      }
    };

    // The back button only raises onBackCallback, and only when one is set.
    l_ButtonLeft.onClickedCallback = delegate (syvelinIGui3dButtonProController sender) {

      if (_onBackCallback != null) _onBackCallback(this);
    };


    _yearCalendar = syvelin.Unity.Gui.System.CreateYearCalendar();
    _yearCalendar.item.name = "_yearCalendar";
    _yearCalendar.item.transform.parent = go.transform;
    _yearCalendar.item.transform.localPosition = lPos;
    // The calendar's own background and title bar meshes are emptied, which leaves the parent's
    // background visible behind it.
    _yearCalendar.item.mesh.isEmpty = true;
    _yearCalendar.titleBar.item.mesh.isEmpty = true;
    _yearCalendar.bottomTitleBar = true;
    // The calendar asks onGfxCalendar to style each day button and reports taps to
    // onCalendarDaySelect, and both of these read or write _mapDays.
    _yearCalendar.onGfxStateCallback = onGfxCalendar;
    _yearCalendar.onDaySelectedCallback = onCalendarDaySelect;

    _timersTab = syvelin.Unity.Gui.System.CreateTab();
    _timersTab.mode = syvelinGui3dTabProController.EMode.Rotate;
    _timersTab.item.name = "_timersTab";
    _timersTab.item.transform.parent = go.transform;
    _timersTab.item.transform.localPosition = lPos;
    _timersTab.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
    _timersTab.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _timersTab.onChangedCallback += onTabChanged;
    _timersTab.onInteractStartCallback += onTabInteractStart;
    _timersTab.onInteractCallback += onTabInteract;
    _timersTab.onInteractEndCallback += onTabInteractEnd;

    // Two shadow buttons, drawn in the selected colour and icon texture by onGfxShadowState, stay
    // hidden and non-interactive until a tab drag starts. They are children of the tab, so they
    // move with it.
    _timerShadow0 = syvelin.Unity.Gui.System.CreateButton();
    _timerShadow0.label = "";
    _timerShadow0.item.name = "_timerShadow0";
    _timerShadow0.onGfxStateCallback += onGfxShadowState;
    _timerShadow0.item.isInteractive = false;
    _timerShadow0.item.mesh.isEmpty = true;
    _timerShadow0.item.isActive = false;

    _timerShadow1 = syvelin.Unity.Gui.System.CreateButton();
    _timerShadow1.label = "";
    _timerShadow1.item.name = "_timerShadow1";
    _timerShadow1.onGfxStateCallback += onGfxShadowState;
    _timerShadow1.item.isInteractive = false;
    _timerShadow1.item.mesh.isEmpty = true;
    _timerShadow1.item.isActive = false;

    _timerShadow0.item.transform.parent = _timersTab.item.transform;
    _timerShadow0.item.transform.localPosition = lPos;

    _timerShadow1.item.transform.parent = _timersTab.item.transform;
    _timerShadow1.item.transform.localPosition = lPos;
  }

  public void onDestroy() {

    // Only the text and base item are terminated here.
    _textItem.Term();

    _baseItem.Term();
  }

  private void onScreenChanged(float w, float h) {

    update_presentation();
    // Layout runs before the tab update, so the tab updates at its new size.
    _timersTab.Update();
  }

  private void onLayerChanged(GameObject oObj, int previousLayer) {

    syvelinIGui3dItem titleBarItem = _titleBar.item;
    syvelinIGui3dItem yearCalendarItem = _yearCalendar.item;
    syvelinIGui3dItem timersTabItem = _timersTab.item;
    syvelinIGui3dItem timerShadow0Item = _timerShadow0.item;
    syvelinIGui3dItem timerShadow1Item = _timerShadow1.item;

    _textItem.gameObject.layer = oObj.layer;

    // Layer changes are pushed to the text and to every child element so they all stay on the
    // root's layer.
    titleBarItem.layer = yearCalendarItem.layer = timersTabItem.layer = timerShadow0Item.layer = timerShadow1Item.layer = oObj.layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {

    update_presentation();
  }

  private void onTransparencyChanged(float transparency) {

    syvelinIGui3dItem titleBarItem = _titleBar.item;
    syvelinIGui3dItem yearCalendarItem = _yearCalendar.item;
    syvelinIGui3dItem timersTabItem = _timersTab.item;
    syvelinIGui3dItem timerShadow0Item = _timerShadow0.item;
    syvelinIGui3dItem timerShadow1Item = _timerShadow1.item;

    _textItem.transparency = transparency;

    // Chained assignment gives the same transparency to all five child items.
    titleBarItem.transparency = yearCalendarItem.transparency = timersTabItem.transparency = timerShadow0Item.transparency = timerShadow1Item.transparency = transparency;
  }

  private void onGfxShadowState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {

    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
  }

  /// <summary>
  /// Indices, positions and rotations each hold two entries, one per shadow, and an index of -1
  /// hides that shadow. While dragging, the shadows jump to the reported x and rotation with zero
  /// duration.
  /// </summary>
  private void onTabInteractStart(syvelinIGui3dTabProController sender, Int32[] indices, Single[] deltas, Single[] positions, Quaternion[] rotations) {

    _timerShadow0.item.isActive = indices[0] != -1 ? true : false;
    _timerShadow1.item.isActive = indices[1] != -1 ? true : false;
    _timerShadow0.label = sender.GetTabName(indices[0]);
    _timerShadow1.label = sender.GetTabName(indices[1]);

    Vector3 lPos = _timerShadow0.item.transform.position;
    lPos.x = positions[0];
    _timerShadow0.item.TranslateInTime(lPos, 0.0f);
    _timerShadow0.item.RotateInTime(rotations[0], 0.0f);

    lPos = _timerShadow1.item.transform.position;
    lPos.x = positions[1];
    _timerShadow1.item.TranslateInTime(lPos, 0.0f);
    _timerShadow1.item.RotateInTime(rotations[1], 0.0f);
  }

  private void onTabInteract(syvelinIGui3dTabProController sender, Int32[] indices, Single[] deltas, Single[] positions, Quaternion[] rotations) {

    _timerShadow0.item.isActive = indices[0] != -1 ? true : false;
    _timerShadow1.item.isActive = indices[1] != -1 ? true : false;
    _timerShadow0.label = sender.GetTabName(indices[0]);
    _timerShadow1.label = sender.GetTabName(indices[1]);

    Vector3 lPos = _timerShadow0.item.transform.position;
    lPos.x = positions[0];
    _timerShadow0.item.TranslateInTime(lPos, 0.0f);
    _timerShadow0.item.RotateInTime(rotations[0], 0.0f);

    lPos = _timerShadow1.item.transform.position;
    lPos.x = positions[1];
    _timerShadow1.item.TranslateInTime(lPos, 0.0f);
    _timerShadow1.item.RotateInTime(rotations[1], 0.0f);
  }

  /// <summary>
  /// When the drag ends, visible shadows glide to their final x and rotation over 0.5, while hidden
  /// ones are placed there directly.
  /// </summary>
  private void onTabInteractEnd(syvelinIGui3dTabProController sender, Int32[] indices, Single[] deltas, Single[] positions, Quaternion[] rotations) {

    _timerShadow0.item.isActive = indices[0] != -1 ? true : false;
    _timerShadow1.item.isActive = indices[1] != -1 ? true : false;
    _timerShadow0.label = sender.GetTabName(indices[0]);
    _timerShadow1.label = sender.GetTabName(indices[1]);

    Vector3 lPos = _timerShadow0.item.transform.position;
    if (_timerShadow0.item.isActive == true) {

      lPos.x = positions[0];
      _timerShadow0.item.TranslateInTime(lPos, 0.5f);
      _timerShadow0.item.RotateInTime(rotations[0], 0.5f);
    }
    else {

      lPos.x = positions[0];
      _timerShadow0.item.transform.position = lPos;
      _timerShadow0.item.transform.rotation = rotations[0];
    }

    lPos = _timerShadow1.item.transform.position;
    if (_timerShadow1.item.isActive == true) {

      lPos.x = positions[1];
      _timerShadow1.item.TranslateInTime(lPos, 0.5f);
      _timerShadow1.item.RotateInTime(rotations[1], 0.5f);
    }
    else {

      lPos.x = positions[1];
      _timerShadow1.item.transform.position = lPos;
      _timerShadow1.item.transform.rotation = rotations[1];
    }
  }

  private void onTabChanged(syvelinIGui3dTabProController sender) {

    // The listener is told first, and then the calendar is redrawn so onGfxCalendar recolours the
    // days for the new current timer.
    if (_onTimerCallback != null) _onTimerCallback(this);

    _yearCalendar.Draw();
  }

  private void onCalendarDaySelect(syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController button) {

    // Tapping cycles a day: a free day goes to the current timer, another timer's day moves to the
    // current one, and a tap on the current timer's own day removes it.
    String key = sender.selectedDate.ToString("yyyyMMdd");

    if (_mapDays.ContainsKey(key) == true) {

      if (_mapDays[key] != _timersTab.currentID) {

        _mapDays[key] = _timersTab.currentID;
      }
      else {

        _mapDays.Remove(key);
      }
    }
    else {

      _mapDays.Add(key, _timersTab.currentID);
    }
  }

  private void onGfxCalendar(syvelinIGui3dYearCalendarProController sender, Boolean isTodayDay, DateTime date, syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState) {

    Int32 currentTimer = _timersTab.currentID;
    String key = date.ToString("yyyyMMdd");

    // Days owned by the current timer get the selected background and days of other timers the
    // disabled background, both with selected text; free days get a transparent mesh and normal
    // text.
    if (_mapDays.ContainsKey(key) == true) {

      button.item.mesh.isTrasparent = false;

      if (_mapDays[key] != currentTimer) {

        button.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
        button.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
      }
      else {

        button.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
        button.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
      }
    }
    else {

      button.item.mesh.isTrasparent = true;
      button.text.color = syvelin.Unity.Gui.System.skin.textColor;
    }

    //
    // Day today highlight.
    //
    if (isTodayDay) {

      // This runs after the ownership colours, so today's alert colour replaces whatever text
      // colour was chosen above.
      button.text.fontStyle = FontStyle.Bold;
      button.text.color = syvelin.Unity.Gui.System.skin.alertColor;
    }
    else {

      button.text.fontStyle = FontStyle.Normal;
    }

    // The text is refreshed once, after its colour and style are set.
    button.text.Update();
  }

  private void update_presentation() {

    _textItem.containerSize = _baseItem.size;
    _textItem.Update();

    Vector3 size = _baseItem.size;
    Vector3 lPos = _textItem.transform.localPosition;

    lPos.x = 0.0f;
    lPos.y = 0.0f;

    // Layout stacks top-down from y 0: a one-row title bar, then the calendar filling what
    // remains, then a tab strip of titelBarHeight at the bottom. With height 600, row 60 and
    // titelBarHeight 50, the title bar is 60 high at y 0, the calendar 490 at y -60 and the tabs
    // 50 at y -550.
    size.y = msUtility.CalculateHeightRow(0);
    _titleBar.item.size = size;
    _titleBar.item.transform.localPosition = lPos;
    // Title text is 30% of the row height, for example 18 for a 60-high row.
    _titleBar.text.fontSize = (msUtility.CalculateHeightRow(0) * 0.3f);
    _titleBar.text.Update();

    lPos.y -= size.y;
    size.y = _baseItem.size.y - size.y - syvelin.Unity.Gui.System.skin.titelBarHeight;
    _yearCalendar.item.size = size;
    _yearCalendar.item.transform.localPosition = lPos;

    lPos.y -= size.y;
    size.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
    _timersTab.item.size = size;
    _timersTab.item.transform.localPosition = lPos;

    // The shadows match the tab's visible size.
    _timerShadow0.item.size = _timersTab.visibleSize;
    _timerShadow1.item.size = _timersTab.visibleSize;
  }
}
