/*
 * Builds and drives a timer panel made of a title bar (back, add and calendar buttons), a rotating
 * tab strip of timers, a single-day weekday selector and a vertical list of event summary rows.
 * onAwake creates every child widget under the host GameObject and hooks the base item's screen,
 * size, layer, transparency and show callbacks, which then keep the children laid out and styled
 * through update_presentation. Changing the day or the timer clears the list and fires
 * onDayCallback, so the host can refill it with AddEvent. The add button opens the shared event
 * editor given to SetEventController, and accepting it appends a row and asks the host to rebuild
 * the day. _bkgColoA alternates row colours and is reset when the list is rebuilt.
 */
using System;
using syvelin.Unity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements both the panel interface and the base controller interface. onAwake must run before
/// any other member, because almost every field is created there and the members use those fields
/// without null checks.
/// </summary>
public class syvelinGui3dEveTimerProController : syvelinIGui3dEveTimerProController, syvelinIGui3dBaseController {
    // Private members
    private MonoBehaviour                          _behaviour                   = null;
    private syvelinGui3dItem                           _baseItem                    = null;
    private syvelinGui3dMeshText                       _textItem                    = null;
    /// <summary>
    /// Thin marker mesh beside the tabs and days. It starts hidden and is shown or hidden only
    /// through isFeedbackBarVisible.
    /// </summary>
    private syvelinGui3dMesh                           _feedbackBar                 = null;
    private syvelinIGui3dTitleBarProController         _titleBar                    = null;
    private syvelinIGui3dTabProController              _timersTab                   = null;
    /// <summary>
    /// Non-interactive copies of tab labels that follow the tab strip while it is dragged.
    /// _timerShadow0 tracks the first of the two tabs reported by the tab callbacks, and
    /// _timerShadow1 tracks the second.
    /// </summary>
    private syvelinIGui3dButtonProController           _timerShadow0                = null;
    private syvelinIGui3dButtonProController           _timerShadow1                = null;
    /// <summary>
    /// Weekday selector, set up in onAwake for single selection with one day always selected, so
    /// its mask is expected to hold exactly one bit.
    /// </summary>
    private syvelinIGui3dDaysProController             _days                        = null;
    private syvelinIGui3dListProController             _list                        = null;
    /// <summary>
    /// Exists only while the year calendar is open, and so do the confirm and cancel buttons. All
    /// three are null otherwise, and every user of them checks for that.
    /// </summary>
    private syvelinIGui3dYearCalendarProController     _calendar                    = null;
    private syvelinIGui3dButtonProController            _calendarConfirmButton       = null;
    private syvelinIGui3dButtonProController            _calendarCancelButton        = null;
    private int                                    _currentDay                  = 0;
    /// <summary>
    /// External event editor shared by the add flow and by row edits. It stays null until
    /// SetEventController, and while it is null the add button only fires onAddCallback.
    /// </summary>
    private syvelinIGui3dEventProController            _eventController             = null;
    /// <summary>
    /// Copied into each row's isModeEnable when the row is created, so changing it later leaves
    /// existing rows unchanged.
    /// </summary>
    private bool                                   _useModeInEvents             = false;
    /// <summary>
    /// Chooses the background colour of the next row: true gives colour A and false gives colour B.
    /// It flips after each row is added and is set back to true around list rebuilds.
    /// </summary>
    private bool                                   _bkgColoA                    = true;
    private syvelinGui3dEveTimerProControllerEvent     _onBackCallback              = null;
    private syvelinGui3dEveTimerProControllerEvent     _onAddCallback               = null;
    private syvelinGui3dEveTimerProControllerEvent     _onDayCallback               = null;
    private syvelinGui3dEveTimerProControllerEvent     _onTimerCallback             = null;
    /// <summary>
    /// Change callbacks receive this panel and the affected summary row. The edit callback declared
    /// below also receives the event editor.
    /// </summary>
    private syvelinGui3dEveTimerProControllerEventChange             _onEventAddCallback          = null;
    private syvelinGui3dEveTimerProControllerEventChange             _onEventRemoveCallback       = null;
    private syvelinGui3dEveTimerProControllerEventEdit               _onEventEditCallback         = null;
    private syvelinGui3dEveTimerProControllerEventChange             _onEventEditValueCallback    = null;
    private syvelinGui3dEveTimerProControllerEventChange             _onEventStateCallback        = null;
    /// <summary>
    /// Fired only for rows created when the add flow's editor is accepted, never for rows added
    /// through AddEvent.
    /// </summary>
    private syvelinGui3dEveTimerProControllerEventChange _onCreateEventSummary        = null;
    private syvelinGui3dEveTimerProControllerEvent     _onDayRebuildCallback        = null;
	private syvelinGui3dEveTimerProControllerEvent     _onCalendarDaysChangeCallback= null;
    /// <summary>
    /// Starts empty. It is replaced by the calendar's confirm button or by the setter, and is
    /// pushed into the calendar each time the calendar opens.
    /// </summary>
    private DateTime[]                             _selectedDateInCalendar      = new DateTime[] {};
    #region Public
    /////////////////
	// Getters
    public syvelinIGui3dItem item {
        get { return _baseItem; }
	}
    public syvelinIGui3dMeshText text {
        get { return _textItem; }
	}
    public float zHeight {
        get { return 0.0f; }
	}
    public string label {
        get { return _titleBar.label; }
        set { _titleBar.label = value; }
	}
    public int currentTimer {
        // Reads and writes the tab strip's current index directly; no callback of this class runs
        // from here.
        get { return _timersTab.currentID; }
        set { _timersTab.currentID = value; }
	}
    /// <summary>
    /// Converts the single-bit day mask to an index from 0 to 6, for example mask 16 gives 4. Any
    /// other mask, such as zero or several bits, falls through to 0.
    /// </summary>
    public int currentDay {
        get {
            int oDay = 0;
            switch( _days.maskDays ) {
                case 1:  oDay = 0; break;
                case 2:  oDay = 1; break;
                case 4:  oDay = 2; break;
                case 8:  oDay = 3; break;
                case 16: oDay = 4; break;
                case 32: oDay = 5; break;
                case 64: oDay = 6; break;
            }
            return oDay;
        }
        // Clamps the index before shifting. Values above 6 give mask 64 and values below 1 give
        // mask 1; otherwise the mask is 1 << value, so 3 gives 8. Inside that range the % 7 leaves
        // the value unchanged.
        set {
            if( value > 6 )
                _days.maskDays = 64; //6 day
            else if( value < 1 )
                _days.maskDays = 1; // 0 day
            else
                _days.maskDays = 1 << ( value % 7 );
        }
    }
    public int currentDayMask {
        get { return _days.maskDays; }
	}
    /// <summary>
    /// The setter ignores null. If the calendar is open, it pushes the new selection to the
    /// calendar and refreshes it at once; otherwise the dates are used the next time the calendar
    /// opens.
    /// </summary>
    public DateTime[] selectedDateInCalendar {
        get { return _selectedDateInCalendar; }
        set {
            if( value != null ) {
                _selectedDateInCalendar = value;
                if( _calendar != null ) {
                    _calendar.SelectDays( _selectedDateInCalendar );
                    _calendar.Update();
                }
            }
        }
	}
    /// <summary>
    /// Stores and skins the editor that both adding and editing rows use. It reads _titleBar to
    /// copy the label, so it must be called after onAwake.
    /// </summary>
    public void SetEventController( syvelinIGui3dEventProController eventController ) {
        _eventController = eventController;
        // MESH
        _eventController.item.name = "_eventController";
        _eventController.titleBar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
        _eventController.titleBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBarColor;
        _eventController.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _eventController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        // Same background setup as the panel's base item in onAwake: texture width 1, and height
        // equal to the app height divided by one row height.
        _eventController.item.mesh.textureSize = new Vector2( 1.0f, msScreen.AppHeight / msUtility.CalculateHeightRow( 0 ) );
        _eventController.item.mesh.Update();
        // The editor's title bar uses the same one-row height and 0.3 font factor as the panel's
        // title bar in update_presentation, so the two look alike.
        _eventController.titleBarSizeY = msUtility.CalculateHeightRow( 0 );
        _eventController.titleBar.text.text = _titleBar.text.text;
        _eventController.titleBar.text.fontSize = msUtility.CalculateHeightRow( 0 ) * 0.3f;
        _eventController.titleBar.text.fontStyle = FontStyle.Normal;
        _eventController.titleBar.text.Update();
    }
    /// <summary>
    /// Returns the tab strip's name for the given index; any range handling is left to the tab
    /// controller.
    /// </summary>
    public String GetTimerName( int id ) {
        return _timersTab.GetTabName( id );
    }
    public void AddTimer( String name ) {
        _timersTab.AddTab( name );
    }
    /// <summary>
    /// Clears both the tabs and the rows. Unlike RemoveAllEvents, it leaves _bkgColoA as it was, so
    /// the next row's colour continues the previous alternation.
    /// </summary>
    public void RemoveAllTimers() {
        _timersTab.ClearAllTabs();
        _list.RemoveAllItems( true );
    }
    /// <summary>
    /// Host-side way to add a row with explicit values, usually from inside onDayCallback or
    /// onDayRebuildCallback. It fires no add or create callback, and the row's edit button drives
    /// whatever editor is set at the moment.
    /// </summary>
    public syvelinIGui3dEveEventSummaryProController AddEvent( int maskDays, byte hours, byte minutes, byte mode, bool disable ) {
        return add_event( _eventController, maskDays, hours, minutes, mode, disable );
    }
    /// <summary>
    /// Removes the row from the list with the same flag the other removal calls use. No remove
    /// callback fires from here.
    /// </summary>
    public void RemoveEvent( syvelinIGui3dBaseController oItem ) {
        _list.RemoveItem( oItem, true );
    }
    public void SetEventUserData( syvelinIGui3dBaseController oItem, object userData ) {
        _list.SetItemUserData( oItem, userData );
    }
    public object GetEventUserData( syvelinIGui3dBaseController oItem ) {
        return _list.GetItemUserData( oItem );
    }
    /// <summary>
    /// DayOfWeek counts Sunday as 0, and adding 6 modulo 7 moves the week to start on Monday. For
    /// example Wednesday (3) gives 9 % 7 = 2, so mask 4; Sunday (0) gives 6, so mask 64.
    /// </summary>
    public void SelectToday() {
        int oCurrentSystemDay = ((int)DateTime.Now.DayOfWeek + 6) % 7;
        _days.maskDays = 1 << ( oCurrentSystemDay % 7 );
    }
    /// <summary>
    /// Fires the timer callback and then the day callback without clearing the list first, unlike
    /// onTabChanged. _bkgColoA is reset after the day callback, so rows added inside it use the
    /// value that was current before.
    /// </summary>
    public void DispatchEvents() {
        if( _onTimerCallback != null )
            _onTimerCallback( this );
        if( _onDayCallback != null ) {
            _onDayCallback( this );
            _bkgColoA = true;
        }
    }
    /// <summary>
    /// Shows or hides the feedback bar by activating or deactivating its GameObject.
    /// </summary>
    public bool isFeedbackBarVisible {
        get { return _feedbackBar.gameObject.activeSelf; }
        set { _feedbackBar.gameObject.SetActive( value ); }
	}
    public bool useModeInEvents {
        get { return _useModeInEvents; }
        set { _useModeInEvents = value; }
	}
    /// <summary>
    /// Lays out every child again from the current base size, then lets the tab strip update
    /// itself.
    /// </summary>
    public void Update() {
        update_presentation();
        _timersTab.Update();
    }
    ////////////////////////
	// Callbacks Getters Setter
	public syvelinGui3dEveTimerProControllerEvent onBackCallback {
        get { return _onBackCallback; }
        set { _onBackCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEvent onAddCallback {
        get { return _onAddCallback; }
        set { _onAddCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEvent onDayCallback {
        get { return _onDayCallback; }
        set { _onDayCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEvent onTimerCallback {
        get { return _onTimerCallback; }
        set { _onTimerCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEventChange onEventAddCallback {
        get { return _onEventAddCallback; }
        set { _onEventAddCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEventChange onEventRemoveCallback {
        get { return _onEventRemoveCallback; }
        set { _onEventRemoveCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEventEdit onEventEditCallback {
        get { return _onEventEditCallback; }
        set { _onEventEditCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEventChange onEventEditValueCallback {
        get { return _onEventEditValueCallback; }
        set { _onEventEditValueCallback = value; }
    }
    /// <summary>
    /// Private auto-property behind onEventModeCallback; unlike the other callbacks it is not a
    /// plain field.
    /// </summary>
    private syvelinGui3dEveTimerProControllerEventChange _onEventModeCallback {get; set;}
    public syvelinGui3dEveTimerProControllerEventChange onEventModeCallback {
        get { return _onEventModeCallback; }
        set { _onEventModeCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEventChange onEventStateCallback {
        get { return _onEventStateCallback; }
        set { _onEventStateCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEventChange onCreateEventSummary {
        get { return _onCreateEventSummary; }
        set { _onCreateEventSummary = value; }
    }
    public syvelinGui3dEveTimerProControllerEvent onDayRebuildCallback {
        get { return _onDayRebuildCallback; }
        set { _onDayRebuildCallback = value; }
    }
    public syvelinGui3dEveTimerProControllerEvent onCalendarDaysChangeCallback {
        get { return _onCalendarDaysChangeCallback; }
        set { _onCalendarDaysChangeCallback = value; }
    }
    /////////////////
    // Unity native Contoller Events
    public void onAwake( MonoBehaviour behaviour ) {
        _behaviour = behaviour;
    	// Base item
        GameObject oGameObject = _behaviour.gameObject;
        _baseItem = new syvelinGui3dItem();
        // The base item takes the host's BoxCollider and this controller as owner. Its callbacks,
        // hooked next, are what keep the layout and styling of the children in step.
        _baseItem.Init( oGameObject, oGameObject.GetComponent< BoxCollider >(), this );
        _baseItem.onScreenChangedCallback      += onScreenChanged;
        _baseItem.onLayerChangedCallback       += onLayerChanged;
        _baseItem.onSizeChangedCallback        += onSizeChanged;
        _baseItem.onTransparencyCallback       += onTransparencyChanged;
        _baseItem.onShowStartCallback          += onShowStart;
        _baseItem.mesh.color                    = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _baseItem.mesh.texture                  = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _baseItem.mesh.textureSize              = new Vector2( 1.0f, msScreen.AppHeight / msUtility.CalculateHeightRow( 0 ) );

        // Local position shared by the overlay children: a small negative z offset from the root.
        // The list and the feedback bar later use z 0 instead.
        Vector3 oPosition = new Vector3( 0.0f, 0.0f, -0.01f );
        // Text item
        _textItem = new syvelinGui3dMeshText( 0 );
        _textItem.Init();
        _textItem.gameObject.name      = "_textItem";
        _textItem.text                 = "";
        _textItem.anchor               = TextAnchor.MiddleCenter;
        _textItem.color                = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oGameObject.transform;
        _textItem.gameObject.transform.localPosition = oPosition;

        // TitleBar
        _titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
        _titleBar.label             = "TIMER";
        _titleBar.item.name         = "_titleBar";
        _titleBar.item.transform.parent = oGameObject.transform;
        _titleBar.item.transform.localPosition = oPosition;
        _titleBar.item.mesh.color   = syvelin.Unity.Gui.System.skin.eveBarColor;
        _titleBar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
        _titleBar.text.overflow     = false;
        _titleBar.item.mesh.Update();
        // Left button
        syvelinIGui3dButtonProController oLeftButton = _titleBar.buttonLeft;
        oLeftButton.item.isActive = true;
        oLeftButton.toggle = false;
        // An icon entry holds its atlas size in x and y and its atlas offset in z and w, and these
        // become the button mesh's texture size and offset.
        Vector4 oIconUvInfo = syvelin.Unity.Gui.System.skin.icons.Get( "arrow_left" );
        oLeftButton.item.mesh.textureSize   = new Vector3( oIconUvInfo.x, oIconUvInfo.y );
        oLeftButton.item.mesh.textureOffset = new Vector3( oIconUvInfo.z, oIconUvInfo.w );
        oLeftButton.item.mesh.scale         = new Vector3( 0.5f, 0.5f, 0.0f );
        oLeftButton.onGfxStateCallback     += onGfxTitleBarState;
        // The back button only forwards to onBackCallback. It neither closes nor hides anything by
        // itself.
        oLeftButton.onClickedCallback      += delegate ( syvelinIGui3dButtonProController sender ) {
            if( _onBackCallback != null )
                _onBackCallback( this );
        };
        // RIGHT button
        syvelinIGui3dButtonProController oRightButton = _titleBar.buttonRight;
        oRightButton.item.isActive = true;
        oRightButton.toggle = false;
        oIconUvInfo = syvelin.Unity.Gui.System.skin.icons.Get( "add" );
        oRightButton.item.mesh.textureSize   = new Vector3( oIconUvInfo.x, oIconUvInfo.y );
        oRightButton.item.mesh.textureOffset = new Vector3( oIconUvInfo.z, oIconUvInfo.w );
        oRightButton.item.mesh.scale         = new Vector3( 0.5f, 0.5f, 0.0f );
        oRightButton.onGfxStateCallback     += onGfxTitleBarState;
        // Opens the editor (when one is set) before notifying the host, so the host callback runs
        // while the editor is already shown.
        oRightButton.onClickedCallback      += delegate ( syvelinIGui3dButtonProController sender ) {
            add_event_from_gui();
            if( _onAddCallback != null )
                _onAddCallback( this );
        };
        // Option button
        syvelinIGui3dButtonProController oOptionButton = _titleBar.buttonOption;
        oOptionButton.item.isActive = true;
        oOptionButton.toggle = false;
        oOptionButton.item.mesh.texture             = syvelin.Unity.Gui.System.skin.calendarTexture;
        oOptionButton.item.mesh.color               = Color.white;
        oOptionButton.item.mesh.scale               = new Vector3( 0.5f, 0.5f, 0.0f );
        // Registers an empty state handler. Unlike the left and right buttons, this button does
        // not swap its texture through onGfxTitleBarState, so it keeps the calendar texture and
        // white colour set here.
        oOptionButton.onGfxStateCallback           += delegate ( syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b ) {};
        oOptionButton.onClickedCallback            += delegate ( syvelinIGui3dButtonProController sender ) {
            OpenYearCalendar();
        };

        // Timers Tab
        _timersTab = syvelin.Unity.Gui.System.CreateTab();
        // In Rotate mode, the interact callbacks report two tab indices with their x positions and
        // rotations, which the two shadow buttons below copy.
        _timersTab.mode     = syvelinGui3dTabProController.EMode.Rotate;
        _timersTab.item.name      = "_timersTab";
        _timersTab.item.transform.parent = oGameObject.transform;
        _timersTab.item.transform.localPosition = oPosition;
        _timersTab.onChangedCallback         += onTabChanged;
        _timersTab.onInteractStartCallback   += onTabInteractStart;
        _timersTab.onInteractCallback        += onTabInteract;
        _timersTab.onInteractEndCallback     += onTabInteractEnd;
        _timersTab.item.mesh.texture          = null;
        _timersTab.item.mesh.color            = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _timersTab.item.mesh.texture          = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        // no interactive tan labels
        _timerShadow0 = syvelin.Unity.Gui.System.CreateButton();
        _timerShadow0.label              = "";
        _timerShadow0.item.name          = "_timerShadow0";
        _timerShadow0.onGfxStateCallback += onGfxShadowState;
        _timerShadow0.item.isInteractive = false;
        _timerShadow0.item.mesh.isEmpty  = true;
        _timerShadow0.item.isActive = false;
        _timerShadow1 = syvelin.Unity.Gui.System.CreateButton();
        _timerShadow1.label              = "";
        _timerShadow1.item.name          = "_timerShadow1";
        _timerShadow1.onGfxStateCallback += onGfxShadowState;
        _timerShadow1.item.isInteractive = false;
        _timerShadow1.item.mesh.isEmpty  = true;
        _timerShadow1.item.isActive = false;
        _timerShadow0.item.transform.parent      = _timersTab.item.transform;
        _timerShadow0.item.transform.localPosition = oPosition;
        _timerShadow1.item.transform.parent      = _timersTab.item.transform;
        _timerShadow1.item.transform.localPosition = oPosition;

        // Days
        _days = syvelin.Unity.Gui.System.CreateDays();
        // Toggle mode with single selection and one day always selected means any click leaves
        // exactly one bit in maskDays, which the currentDay getter depends on.
        _days.toggle           = true;
        _days.multiSelection   = false;
        _days.alwaysOneSelected = true;
        _days.item.gameObject.name = "_days";
        _days.item.gameObject.transform.parent = oGameObject.transform;
        _days.item.gameObject.transform.localPosition = oPosition;
        _days.item.mesh.color              = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _days.item.mesh.texture            = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _days.onChangeCallback            += onDayChange;

        // List
        oPosition.z = 0.0f;
        _list = syvelin.Unity.Gui.System.CreateList();
        _list.item.name = "_list";
        _list.outline = false;
        _list.item.transform.parent = oGameObject.transform;
        _list.item.transform.localPosition = oPosition;
        _list.item.mesh.isEmpty = true;
        _list.horizontal = false;

        // Initialization
        SelectToday();

        // Feedback bar
        GameObject oElementObject = new GameObject( "_feedbackBar" );
        // this.item is _baseItem, so the feedback bar is parented to the root. It takes the base
        // size until update_presentation resizes it to a thin strip.
        oElementObject.transform.parent = this.item.transform;
        oElementObject.transform.localPosition = oPosition;
        _feedbackBar = new syvelinGui3dMesh( 0 );
        _feedbackBar.Init( oElementObject );
        _feedbackBar.color = syvelin.Unity.Gui.System.skin.eveFeedbackColor;
        _feedbackBar.size = this.item.size;
        _feedbackBar.gameObject.SetActive( false );
        _feedbackBar.Update();
    }
    /// <summary>
    /// Destroys the editor's GameObject because the panel owns the editor once it is set, then
    /// releases the three meshes this class created itself.
    /// </summary>
    public void onDestroy() {
        if( _eventController != null ) {
            UnityEngine.Object.Destroy( _eventController.item.gameObject );
            _eventController = null;
        }

        _feedbackBar.Term();
        _textItem.Term();
        _baseItem.Term();
    }
    /** -------------------------------------
     * SCREEN
     */
    private void onScreenChanged( float w, float h ) {
        update_presentation();
    }
	/** -------------------------------------
     * LAYER
     */
    private void onLayerChanged( GameObject oObj, int previousLayer ) {
        if( _calendar != null )
            _calendar.item.layer = oObj.layer;
        if( _calendarCancelButton != null )
            _calendarCancelButton.item.layer = oObj.layer;
        if( _calendarConfirmButton != null )
            _calendarConfirmButton.item.layer = oObj.layer;
        _feedbackBar.gameObject.layer          =
        _list.item.layer      =
        _days.item.layer      =
        _timersTab.item.layer =
        _timerShadow0.item.layer  =
        _timerShadow1.item.layer  =
        _titleBar.item.layer  =
        _textItem.gameObject.layer = oObj.layer;
    }
    /** -------------------------------------
     * SIZE
     */
    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) {
        update_presentation();
    }
    /** -------------------------------------
     * TRANSPARENCY
     */
    private void onTransparencyChanged( float transparency ) {
        if( _calendar != null )
            _calendar.item.transparency = transparency;

        if( _calendarCancelButton != null )
            _calendarCancelButton.item.transparency = transparency;

        if( _calendarConfirmButton != null )
            _calendarConfirmButton.item.transparency = transparency;

        _feedbackBar.transparency =
        _list.item.transparency      =
        _days.item.transparency      =
        _timersTab.item.transparency =
        _timerShadow0.item.transparency  =
        _timerShadow1.item.transparency  =
        _titleBar.item.transparency  =
        _textItem.transparency       = transparency;
    }
    /** -------------------------------------
     * SHOW
     */
    private void onShowStart( bool bShow ) {
        if( _eventController != null )
            _eventController.item.Show( false, false, 0.0f, true );
    }
    /** -------------------------------------
     * DAYS
     */
    private void onDayChange( syvelinIGui3dDaysProController sender ) {
        _list.RemoveAllItems( true );
        if( _onDayCallback != null ) {
            _onDayCallback( this );
            _bkgColoA = true;
        }
    }
    /// <summary>
    /// Unlike onDayChange, it resets the colour before clearing, so rows re-added by
    /// onDayRebuildCallback start at colour A. It is used after the editor is accepted, edited or
    /// deleted.
    /// </summary>
    private void onDayRebuild() {
        _bkgColoA = true;
        _list.RemoveAllItems( true );
        if( _onDayRebuildCallback != null )
            _onDayRebuildCallback( this );
    }
    /** -------------------------------------
     * GFX STATE - title bar
     */
    private void onGfxTitleBarState( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
        switch( eState ) {
            case syvelinGui3dButtonProController.EGfxState.Selected:
                sender.item.mesh.color      = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                sender.item.mesh.texture    = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                break;
            case syvelinGui3dButtonProController.EGfxState.NotSelected:
                sender.item.mesh.color      = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                sender.item.mesh.texture    = syvelin.Unity.Gui.System.skin.icons.texture;
                break;
        }
    }
    /// <summary>
    /// The shadows always use the selected colour and atlas, whatever state is reported.
    /// </summary>
    private void onGfxShadowState( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
        sender.item.mesh.color   = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
        sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
    }
    /** -------------------------------------
     * TABS
     */
    private void onTabInteractStart( syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations ) {
        _timerShadow0.item.isActive = ( indices[ 0 ] != -1 );
        _timerShadow1.item.isActive = ( indices[ 1 ] != -1 );
        _timerShadow0.label = sender.GetTabName( indices[ 0 ] );
        _timerShadow1.label = sender.GetTabName( indices[ 1 ] );
        Vector3 oPosition       = _timerShadow0.item.transform.position;      oPosition.x = positions[ 0 ]; _timerShadow0.item.TranslateInTime( oPosition, 0.0f );
        _timerShadow0.item.RotateInTime( rotations[ 0 ], 0.0f );
        oPosition               = _timerShadow1.item.transform.position;      oPosition.x = positions[ 1 ]; _timerShadow1.item.TranslateInTime( oPosition, 0.0f );
        _timerShadow1.item.RotateInTime( rotations[ 1 ], 0.0f );
    }
    /// <summary>
    /// Runs on every drag step and mirrors onTabInteractStart exactly, so the shadows follow the
    /// strip without lag.
    /// </summary>
    private void onTabInteract( syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations ) {
        _timerShadow0.item.isActive = ( indices[ 0 ] != -1 );
        _timerShadow1.item.isActive = ( indices[ 1 ] != -1 );
        _timerShadow0.label = sender.GetTabName( indices[ 0 ] );
        _timerShadow1.label = sender.GetTabName( indices[ 1 ] );
        Vector3 oPosition       = _timerShadow0.item.transform.position;      oPosition.x = positions[ 0 ]; _timerShadow0.item.TranslateInTime( oPosition, 0.0f );
        _timerShadow0.item.RotateInTime( rotations[ 0 ], 0.0f );
        oPosition               = _timerShadow1.item.transform.position;      oPosition.x = positions[ 1 ]; _timerShadow1.item.TranslateInTime( oPosition, 0.0f );
        _timerShadow1.item.RotateInTime( rotations[ 1 ], 0.0f );
    }
    /// <summary>
    /// When the drag ends, active shadows glide to their final x and rotation over 0.5, while
    /// inactive ones are placed straight through the transform so no animation runs on hidden
    /// items.
    /// </summary>
    private void onTabInteractEnd( syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations ) {
        _timerShadow0.item.isActive = ( indices[ 0 ] != -1 );
        _timerShadow1.item.isActive = ( indices[ 1 ] != -1 );
        _timerShadow0.label = sender.GetTabName( indices[ 0 ] );
        _timerShadow1.label = sender.GetTabName( indices[ 1 ] );

        Vector3 oPosition       = _timerShadow0.item.transform.position;
        if( _timerShadow0.item.isActive ) {
            oPosition.x = positions[ 0 ];  _timerShadow0.item.TranslateInTime( oPosition, 0.5f );
            _timerShadow0.item.RotateInTime( rotations[ 0 ], 0.5f );
        }
        else {
            oPosition.x = positions[ 0 ];  _timerShadow0.item.transform.position = oPosition;
            _timerShadow0.item.transform.rotation = rotations[ 0 ];
        }

        oPosition               = _timerShadow1.item.transform.position;
        if( _timerShadow1.item.isActive ) {
            oPosition.x = positions[ 1 ]; _timerShadow1.item.TranslateInTime( oPosition, 0.5f );
            _timerShadow1.item.RotateInTime( rotations[ 1 ], 0.5f );
        }
        else {
            oPosition.x = positions[ 1 ]; _timerShadow1.item.transform.position = oPosition;
            _timerShadow1.item.transform.rotation = rotations[ 1 ];
        }
    }
    /// <summary>
    /// The timer callback runs first so the host knows the new timer before onDayCallback asks it
    /// to refill the cleared list.
    /// </summary>
    private void onTabChanged( syvelinIGui3dTabProController sender ) {
        if( _onTimerCallback != null )
            _onTimerCallback( this );
        _list.RemoveAllItems( true );
        if( _onDayCallback != null ) {
            _onDayCallback( this );
            _bkgColoA = true;
        }
    }
    //////////////////
	// Private functions
	/** -------------------------------------
     * ADD EVENT FROM GUI {F}
     * NOTE: When adding from a button into the editor window it must pass a summary
     *       for the options used like Edit/Remove
     */
    private void add_event_from_gui() {
        if( _eventController != null ) {
            // called when not accepted
            _eventController.onDeleteCallback = delegate( syvelinIGui3dEventProController sender ) {
                sender.item.Show( false, true, 0.0f, true );
                sender.onDeleteCallback = null;
            };

            // callback when accepted
            _eventController.onBackCallback = delegate( syvelinIGui3dEventProController sender ) {
                // set to nul at end no to be redirect at this event again
                sender.onBackCallback = null;
                // Builds the row from the editor's current values. That row captures the editor,
                // so later edits reuse this same instance.
                add_event_summary( sender );
                // close
                sender.item.Show( false, true, 0.0f, true );
                sender.onBackCallback = null;
                // Clears the list, which also removes the row just added, then asks the host to
                // rebuild. After this the list shows only what onDayRebuildCallback re-adds.
                onDayRebuild();
            };

            // Makes the editor the same size as the panel, aligns it like the screen, and places
            // it 1 unit lower on z than the base item.
            _eventController.item.size = _baseItem.size;
            _eventController.item.AlignToScreen( msScreen.AlignmentMode );
            Vector3 p = _eventController.item.transform.position;
            p.z = this._baseItem.transform.position.z - 1.0f;
            _eventController.item.transform.position = p;
            // The default time is two minutes from now, and the default days are the currently
            // selected day's mask.
            _eventController.SetDateTime( DateTime.Now.AddMinutes( 2.0f ) );
            _eventController.maskDays = _days.maskDays;
            _eventController.Update();
            _eventController.item.Show( true, true, 0.0f, true );
            _eventController.item.layer = _baseItem.layer;
        }
    }
    /// <summary>
    /// Creates a row from the editor's hours, minutes and days with mode 0, styles it, adds it to
    /// the list, and then fires onEventAddCallback and onCreateEventSummary in that order.
    /// </summary>
    private void add_event_summary( syvelinIGui3dEventProController oEvent ) {
        syvelinIGui3dEveEventSummaryProController oEventSummary = msFactory.CreateEventSummary( "_eventSummary" );

        // callback when click on "EDIT" into event
        oEventSummary.onEditTimeCallback = delegate( syvelinIGui3dEveEventSummaryProController summary ) {
            // called when going back from edit
            oEvent.onBackCallback = delegate( syvelinIGui3dEventProController sender ) {
                // On accept, the host is notified first and the row then copies the editor's
                // hours, minutes and days. Unlike add_event, no day rebuild follows, so the row
                // stays where it is even if its days changed.
                if( _onEventEditCallback != null )
                    _onEventEditCallback( this, oEvent, summary );
                oEventSummary.hours = oEvent.hours;
                oEventSummary.minutes = oEvent.minutes;
                oEventSummary.maskDays = oEvent.maskDays;
                oEventSummary.Update();
                oEvent.item.Show( false, true, 0.0f, true );
                oEvent.onBackCallback = null;
            };

            // callback when deletel actual event
            oEvent.onDeleteCallback = delegate( syvelinIGui3dEventProController sender ) {
                // Deleting notifies the host, removes only this row and hides the editor; the list
                // is not rebuilt.
                if( _onEventRemoveCallback != null )
                    _onEventRemoveCallback( this, oEventSummary );
                _list.RemoveItem( oEventSummary, true );
                oEvent.onDeleteCallback = null;
                oEvent.item.Show( false, true, 0.0f, true );
            };
            // The editor is placed like in add_event_from_gui and then loaded from the row's
            // values rather than with the two-minute default.
            oEvent.item.size = _baseItem.size;
            oEvent.item.AlignToScreen( msScreen.AlignmentMode );
            Vector3 p = oEvent.item.transform.position;
            p.z = this._baseItem.transform.position.z - 1.0f;
            oEvent.item.transform.position = p;
            oEvent.hours = summary.hours;
            oEvent.minutes = summary.minutes;
            oEvent.maskDays = summary.maskDays;
            oEvent.Update();
            oEvent.item.Show( true, true, 0.0f, true );
        };

        // callback when value is updated from event
        oEventSummary.onEditValueCallback = delegate( syvelinIGui3dEveEventSummaryProController sender ) {
            if( _onEventEditValueCallback != null )
                _onEventEditValueCallback( this, oEventSummary );
        };
        oEventSummary.onStateCallback  = delegate( syvelinIGui3dEveEventSummaryProController sender ) {
            if( _onEventStateCallback != null )
                _onEventStateCallback( this, oEventSummary );
        };
        oEventSummary.onModeCallback = delegate( syvelinIGui3dEveEventSummaryProController sender ) {
            if( _onEventModeCallback != null )
                _onEventModeCallback( this, oEventSummary );
        };

        // Rows created from the editor always start with mode 0 and take no disable value, unlike
        // AddEvent.
        oEventSummary.mode = 0;
        oEventSummary.hours = oEvent.hours;
        oEventSummary.minutes = oEvent.minutes;
        oEventSummary.maskDays = oEvent.maskDays;
        oEventSummary.isModeEnable = _useModeInEvents;

        // Style
        oEventSummary.item.size = new Vector3( _list.item.size.x, msUtility.CalculateHeightRow( 0 ), 0.0f );
        oEventSummary.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        // Alternates row backgrounds: starting from true, the first three rows get A, B, A.
        if( _bkgColoA )
            oEventSummary.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        else
            oEventSummary.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _bkgColoA = !_bkgColoA;

        oEventSummary.Update();
        _list.AddItem( oEventSummary, null, false );

        if( _onEventAddCallback != null )
            _onEventAddCallback( this, oEventSummary );
        if( _onCreateEventSummary != null )
            _onCreateEventSummary( this, oEventSummary );
    }
    /** ------------------------------------------------------------------------
	 * CREATE EVENT {F}
     */
    private syvelinIGui3dEveEventSummaryProController add_event( syvelinIGui3dEventProController oEvent, int maskDays, byte hours, byte minutes, byte mode, bool disable ) {
        syvelinIGui3dEveEventSummaryProController oEventSummary = msFactory.CreateEventSummary( "_eventSummary" );

        // callback when click on "EDIT" into event
        oEventSummary.onEditTimeCallback = delegate( syvelinIGui3dEveEventSummaryProController summary ) {
            // called when going back from edit
            oEvent.onBackCallback = delegate( syvelinIGui3dEventProController sender ) {
                if( _onEventEditCallback != null )
                    _onEventEditCallback( this, oEvent, oEventSummary );
                oEventSummary.hours = oEvent.hours;
                oEventSummary.minutes = oEvent.minutes;
                oEventSummary.maskDays = oEvent.maskDays;
                oEventSummary.Update();
                oEvent.item.Show( false, true, 0.0f, true );
                oEvent.onBackCallback = null;
                onDayRebuild();
            };

            // called when deleting the actual event
            oEvent.onDeleteCallback = delegate( syvelinIGui3dEventProController sender ) {
                if( _onEventRemoveCallback != null )
                    _onEventRemoveCallback( this, oEventSummary );
                _list.RemoveItem( oEventSummary, true );
                oEvent.onDeleteCallback = null;
                oEvent.item.Show( false, true, 0.0f, true );
                onDayRebuild();
            };
            oEvent.item.size = _baseItem.size;
            oEvent.item.AlignToScreen( msScreen.AlignmentMode );
            Vector3 p = oEvent.item.transform.position;
            p.z = this._baseItem.transform.position.z - 1.0f;
            oEvent.item.transform.position = p;
            oEvent.hours = summary.hours;
            oEvent.minutes = summary.minutes;
            oEvent.maskDays = summary.maskDays;
            oEvent.Update();
            oEvent.item.Show( true, true, 0.0f, true );
            };

        // callback when value is updated from event
        oEventSummary.onEditValueCallback = delegate( syvelinIGui3dEveEventSummaryProController sender ) {
            if( _onEventEditValueCallback != null )
                _onEventEditValueCallback( this, oEventSummary );
        };
        oEventSummary.onStateCallback  = delegate( syvelinIGui3dEveEventSummaryProController sender ) {
            if( _onEventStateCallback != null )
                _onEventStateCallback( this, oEventSummary );
        };
        oEventSummary.onModeCallback = delegate( syvelinIGui3dEveEventSummaryProController sender ) {
            if( _onEventModeCallback != null )
                _onEventModeCallback( this, oEventSummary );
        };

        oEventSummary.mode      = mode;
        oEventSummary.disable   = disable;
        oEventSummary.hours     = hours;
        oEventSummary.minutes   = minutes;
        oEventSummary.maskDays  = maskDays;
        oEventSummary.isModeEnable = _useModeInEvents;

        // Style
        oEventSummary.item.size = new Vector3( _list.item.size.x, msUtility.CalculateHeightRow( 0 ), 0.0f );
        oEventSummary.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        if( _bkgColoA )
            oEventSummary.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        else
            oEventSummary.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _bkgColoA = !_bkgColoA;

        oEventSummary.Update();
        _list.AddItem( oEventSummary, null, false );
        return oEventSummary;
    }
    /// <summary>
    /// Stacks the children from the top of the root downwards. For example, with a base height of 5
    /// and a row height of 0.5, the title bar sits at y 0 and is 0.5 high, the tabs at -0.5 and 0.2
    /// high, the days at -0.7 and 0.2 high, and the list at -0.9 with the remaining 4.1.
    /// </summary>
    private void update_presentation() {
        // Text item
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
        // oPosition is reused as the size of each band: x stays the base width and only y changes
        // per band.
        Vector3 oPosition = _baseItem.size;
        Vector3 oLocalPosition = _textItem.transform.localPosition;
        oLocalPosition.x = 0.0f;
        oLocalPosition.y = 0.0f;

        // TitleBar
        oPosition.y = msUtility.CalculateHeightRow( 0 );
        _titleBar.item.size = oPosition;
        _titleBar.item.transform.localPosition = oLocalPosition;
        _titleBar.text.fontSize = msUtility.CalculateHeightRow( 0 ) * 0.3f;
        _titleBar.text.fontStyle = FontStyle.Normal;
        _titleBar.text.Update();

        // Tabs
        oLocalPosition.y -= oPosition.y;
        oPosition.y = 0.2f;
        _timersTab.item.size = oPosition;
        _timersTab.item.transform.localPosition = oLocalPosition;
        _timerShadow0.item.size = _timersTab.visibleSize;
        _timerShadow0.text.fontSize = msUtility.CalculateFontSize( ( Vector2 )_timerShadow0.item.size, msUtility.EFontSize.large );
        _timerShadow0.text.Update();
        _timerShadow1.item.size = _timersTab.visibleSize;
        _timerShadow1.text.fontSize = msUtility.CalculateFontSize( ( Vector2 )_timerShadow1.item.size, msUtility.EFontSize.large );
        _timerShadow1.text.Update();

        // Days
        oLocalPosition.y -= oPosition.y;
        oPosition.y = 0.2f;
        _days.item.size = oPosition;
        _days.item.transform.localPosition = oLocalPosition;
        foreach( syvelinIGui3dButtonProController oDay in _days.days ) {
            oDay.text.fontSize = msUtility.CalculateFontSize( ( Vector2 )oDay.item.size, msUtility.EFontSize.medium );
            oDay.text.Update();
        }

        // List
        oLocalPosition.y -= oPosition.y;
        // The list gets whatever height is left: the base height minus the depth already used by
        // the bands above.
        oPosition.y = ( _baseItem.size.y - ( -oLocalPosition.y ) );
        _list.item.size = oPosition;
        // The list keeps its own z, which was set to 0 in onAwake, instead of the text item's z
        // that oLocalPosition started with.
        oLocalPosition.z = _list.item.transform.localPosition.z;
        _list.item.transform.localPosition = oLocalPosition;
        // Resizes every row to the current list width, then lets the list lay them out again.
        foreach( syvelinIGui3dBaseController oItem in _list.children )
            oItem.item.size = new Vector3( _list.item.size.x, msUtility.CalculateHeightRow( 0 ) );
        _list.Reorder( true );

        // Feedback bar
        _feedbackBar.size = new Vector3( 0.01f, _days.item.size.y + _timersTab.item.size.y );
        _feedbackBar.gameObject.transform.localPosition = new Vector3( _days.item.transform.localPosition.x, _timersTab.item.transform.localPosition.y, _days.item.transform.localPosition.z - 0.01f );
        _feedbackBar.Update();

        // calendar
        if( _calendar != null ) {
            // The calendar fills the app width and the app height minus one row. Only center and
            // the three top modes are used as they are; every other alignment falls back to
            // TopCenter. The local position set afterwards overrides the placement relative to the
            // root.
            _calendar.item.size = new Vector3( msScreen.AppWidth, msScreen.AppHeight - msUtility.CalculateHeightRow( 0 ) );
            if( msScreen.AlignmentMode == syvelinAlignUtility.EMode.Center || msScreen.AlignmentMode == syvelinAlignUtility.EMode.TopCenter || msScreen.AlignmentMode == syvelinAlignUtility.EMode.TopLeft || msScreen.AlignmentMode == syvelinAlignUtility.EMode.TopRight )
                _calendar.item.AlignToScreen( msScreen.AlignmentMode );
            else
                _calendar.item.AlignToScreen( syvelinAlignUtility.EMode.TopCenter );

            _calendar.item.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.05f );
            _calendar.item.mesh.textureSize = new Vector2( 1.0f , _calendar.item.size.y / msUtility.CalculateHeightRow( 0 ) );
            _calendar.item.mesh.Update();
            // Confirm and cancel each take half the calendar width and sit just below it. With
            // width 4, confirm is at x 0 and cancel at x 2, both 2 wide.
            _calendarConfirmButton.item.size = new Vector3( _calendar.item.size.x / 2.0f,  msUtility.CalculateHeightRow( 0 ) );
            _calendarConfirmButton.item.transform.localPosition = new Vector3( _calendar.item.size.x / 2.0f - ( _calendarConfirmButton.item.size.x ),  _calendar.item.transform.localPosition.y - _calendar.item.size.y,  _calendar.item.transform.localPosition.z );
            _calendarCancelButton.item.size = new Vector3( _calendar.item.size.x / 2.0f,  msUtility.CalculateHeightRow( 0 ) );
            _calendarCancelButton.item.transform.localPosition = new Vector3( _calendar.item.size.x / 2.0f,  _calendar.item.transform.localPosition.y - _calendar.item.size.y,  _calendar.item.transform.localPosition.z );
        }
    }
	/** -------------------------------------
     * REMOVE ALL EVENTS {F}
     */
	public void RemoveAllEvents()	{
        _bkgColoA = true;
        if( _eventController != null )
            _eventController.item.Show( false, false, 0.0f, true );
        foreach( syvelinIGui3dEveEventSummaryProController item in _list.children )
            item.CloseEditMode();
        _list.RemoveAllItems( true );
    }
    /** -------------------------------------
     * YEAR CALENDAR
     */
    private void OpenYearCalendar() {
        CloseYearCalendar();
        _calendar = syvelin.Unity.Gui.System.CreateYearCalendar();
        _calendar.item.name = "_calendar";
        _calendar.item.transform.parent = _baseItem.transform;
        _calendar.item.layer = _baseItem.layer;
        _calendar.item.transparency = _baseItem.transparency;
        _calendar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _calendar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _calendar.item.mesh.Update();
        _calendar.titleBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _calendar.titleBar.item.mesh.Update();
        // Dates before now are blocked: the range from the first of the current month up to
        // yesterday is disabled. For example, on the 10th that covers the 1st through the 9th.
        _calendar.min = DateTime.Now;
        DateTime minus = new DateTime( DateTime.Now.Year, DateTime.Now.Month, 1 );
        DateTime limit = DateTime.Now.AddDays( -1 );
        _calendar.DisableDays( msUtility.GetDaysByRange( minus, limit ) );
        _calendar.SelectDays( _selectedDateInCalendar );
        _calendarConfirmButton = syvelin.Unity.Gui.System.CreateButton();
        _calendarConfirmButton.item.name = "_calendarConfirmButton";
        _calendarConfirmButton.item.transform.parent = _baseItem.transform;
        _calendarConfirmButton.item.transparency = _baseItem.transparency;
        _calendarConfirmButton.item.layer = _calendar.item.layer;
        _calendarConfirmButton.onGfxStateCallback += delegate ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
            if( eState == syvelinGui3dButtonProController.EGfxState.NotSelected )
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            else
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        };
        _calendarConfirmButton.item.mesh.texture = null;
        _calendarConfirmButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _calendarConfirmButton.text.text = msUtility.Translate( "Ok" );
        _calendarConfirmButton.text.Update();
        _calendarConfirmButton.onClickedCallback += delegate ( syvelinIGui3dButtonProController a ) {
            // Confirming copies the calendar's selection into the stored dates, notifies the host,
            // and closes. Cancel below closes without touching the stored selection.
            _selectedDateInCalendar = _calendar.GetSelectedDays();
            if( _onCalendarDaysChangeCallback != null )
                _onCalendarDaysChangeCallback( this );
            CloseYearCalendar();
        };
        _calendarCancelButton = syvelin.Unity.Gui.System.CreateButton();
        _calendarCancelButton.item.name = "_calendarCancelButton";
        _calendarCancelButton.item.transform.parent = _baseItem.transform;
        _calendarCancelButton.item.layer = _calendar.item.layer;
        _calendarCancelButton.item.transparency = _baseItem.transparency;
        _calendarCancelButton.onGfxStateCallback += delegate ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
            if( eState == syvelinGui3dButtonProController.EGfxState.NotSelected )
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            else
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        };
        _calendarCancelButton.item.mesh.texture = null;
        _calendarCancelButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _calendarCancelButton.text.text = msUtility.Translate( "Cancel" );
        _calendarCancelButton.text.Update();
        _calendarCancelButton.onClickedCallback += delegate( syvelinIGui3dButtonProController a ) {
            CloseYearCalendar();
        };
        // Lays the whole panel out again so the new calendar and buttons get their size and
        // position at once.
        update_presentation();
    }
    /// <summary>
    /// Destroys each calendar piece that exists and sets its field to null, so the layout, layer
    /// and transparency code skip them afterwards. Pieces that are already null are left alone.
    /// </summary>
    private void CloseYearCalendar() {
        if( _calendar != null ) {
            UnityEngine.Object.Destroy( _calendar.item.gameObject );
            _calendar = null;
        }
        if( _calendarConfirmButton != null ) {
            UnityEngine.Object.Destroy( _calendarConfirmButton.item.gameObject );
            _calendarConfirmButton = null;
        }
        if( _calendarCancelButton != null ) {
            UnityEngine.Object.Destroy( _calendarCancelButton.item.gameObject );
            _calendarCancelButton = null;
        }
    }
    #endregion
}
