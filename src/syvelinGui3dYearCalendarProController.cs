/*
 * Draws a one-month calendar as a 7-by-7 grid of buttons under a title bar, and keeps a set of
 * selected days and a set of disabled days. onAwake must run before anything else; it builds the
 * background item, a text item, the title bar with previous and next arrows, seven weekday headers
 * and 42 toggle day cells. Every month change goes through set_current_month_year, which relabels
 * the title and calls update_daysPerMonth to number, mark and restyle the cells.
 * update_presentation sizes and places the cells separately. Clicks and cell graphics states are
 * turned back into dates from a cell's list position and handed to the optional callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class syvelinGui3dYearCalendarProController : syvelinIGui3dYearCalendarProController, syvelinIGui3dBaseController
{	
	/// <summary>
	/// Private members
	/// </summary>
	
	private UnityEngine.MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dTitleBarProController _titleBar;
    /// <summary>
    /// Holds 49 buttons in row order: entries 0 to 6 are the weekday headers and 7 to 48 are six
    /// weeks of day cells, so a cell's column is its index mod 7, with Monday first. The list is
    /// empty until onAwake fills it, and update_daysPerMonth indexes into it directly.
    /// </summary>
    private List<syvelinIGui3dButtonProController> _daysPerMonth = new List<syvelinIGui3dButtonProController>();
	
	/// <summary>
	/// Properties
	/// </summary>
	
	private System.DateTime _dateTimeSelected;
	/// <summary>
	/// Midnight on the first day of the month on screen; set_current_month_year always stores it in
	/// this form, so its Year and Month alone identify the month.
	/// </summary>
	private System.DateTime _dateTime;
    /// <summary>
    /// Selected days keyed by yyyyMMdd, so several DateTimes on the same day collapse to one entry
    /// and the time of day plays no part when matching cells. Years always format with four digits,
    /// so the key order is chronological, and GetSelectedDays relies on that.
    /// </summary>
    private SortedDictionary<string, DateTime> _dates = new SortedDictionary<string, DateTime>();
	/// <summary>
	/// Disabled days, keyed the same way; update_daysPerMonth reads it only to set each cell's
	/// disable flag.
	/// </summary>
	private SortedDictionary<string, DateTime> _disabled_dates = new SortedDictionary<string, DateTime>();

	/// <summary>
	/// Supplies the month names for the title label.
	/// </summary>
	private System.Globalization.CultureInfo _culture;
	
	/// <summary>
	/// Chooses which branch of update_presentation lays out the grid; a new value has no effect
	/// until that method runs again.
	/// </summary>
	private bool _bottomTitleBar; 
	
	/// <summary>
	/// Lower navigation limit, compared with the first day of the shown month: remove_month moves
	/// back only while that day is later than this value. With the default MinValue the walk stops
	/// at the first month of year 1.
	/// </summary>
	private System.DateTime _dateTimeMin = DateTime.MinValue;
    /// <summary>
    /// Upper navigation limit, using the same comparison: add_month moves on only while the shown
    /// month's first day is earlier than this value. With max on the 1st of the next month, one
    /// step forward is still allowed and the step after it is refused.
    /// </summary>
    private System.DateTime _dateTimeMax = DateTime.MaxValue;
	/// <summary>
	/// List index of today's cell, or -1 whenever the shown month is not the current one.
	/// </summary>
	private int _todayDayIndex = -1;
	/// <summary>
	/// List index of the cell for day 1: 7 for a month starting on Monday, up to 13 for one
	/// starting on Sunday. Every click and graphics handler subtracts it to get a day number.
	/// </summary>
	private int _startDayIndex;
	/// <summary>
	/// List index of the cell for the month's last day, set by update_daysPerMonth.
	/// </summary>
	private int _endDayIndex;
	
	/// <summary>
	/// Callbacks
	/// </summary>
	
	private syvelinGui3dYearCalendarProControllerEvent _onPreviousCallback;
	private syvelinGui3dYearCalendarProControllerEvent _onNextCallback;
	private syvelinGui3dYearCalendarProControllerEvent _onChangeMonthCallback;
	private syvelinGui3dYearCalendarProControllerDaySelectedEvent _onDaySelectedCallback;	
	private syvelinGui3dYearCalendarProControllerGfxEvent _onGfxStateCallback;

	/// <summary>
	/// Gets the base item.
	/// </summary>
	/// <value>The item.</value>
	public syvelinIGui3dItem item {
		get { return _baseItem; }
	}
	
	/// <summary>
	/// Gets the text item.
	/// </summary>
	/// <value>The text.</value>
	public syvelinIGui3dMeshText text {
		get { return _textItem; }
	}

	public float zHeight {
		get {
			return 0;
		}
	}
	
	/// <summary>
	/// Gets the get title bar.
	/// </summary>
	/// <value>The title bar.</value>
	public syvelinIGui3dTitleBarProController titleBar {
		get { return _titleBar; }
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether this bottom title bar.
	/// </summary>
	/// <value><c>true</c> if bottom title bar; otherwise, <c>false</c>.</value>
	public bool bottomTitleBar {
		get { return _bottomTitleBar; }
		set { _bottomTitleBar = value; }
	}
	
	/// <summary>
	/// Gets or sets the minimum.
	/// </summary>
	/// <value>The minimum.</value>
	public DateTime min {
		get { return _dateTimeMin; }
		set { _dateTimeMin = value; }
	}
	
	/// <summary>
	/// Gets or sets the max.
	/// </summary>
	/// <value>The max.</value>
	public DateTime max {
		get { return _dateTimeMax; }
		set { _dateTimeMax = value; }
	}

	/// <summary>
	/// Gets the current month year.
	/// </summary>
	/// <value>The current month year.</value>
	public DateTime currentMonthYear {
		get { return _dateTime; }
	}

	/// <summary>
	/// Gets the selected date.
	/// </summary>
	/// <value>The selected date.</value>
	public DateTime selectedDate {
		get { return _dateTimeSelected; }
	}
	
	/// <summary>
	/// Sets the Selected month-year
	/// </summary>
	/// <param name="date">Date.</param>
	public void SelectMonthYear(DateTime date) {
		// The comparison uses the full DateTime, so only midnight on the 1st of the shown month is
		// skipped. Any other day of that month still redraws the grid and raises
		// onChangeMonthCallback, because set_current_month_year also compares before truncating.
		if(_dateTime != date) {
			select_date(date);
		}		
	}
	
	/// <summary>
	/// Sets the days selected
	/// </summary>
	/// <param name="days">Days.</param>
	public void SelectDays(DateTime[] days) {
		// Replaces the whole selection rather than adding to it; for a duplicate day the first
		// DateTime passed is kept, time included. onAwake must have run first, because the redraw
		// below indexes the cell list.
		_dates.Clear();
		for(int i=0; i<days.Length; ++i) {
			string d = days[i].ToString("yyyyMMdd");
			if(_dates.ContainsKey(d) == false) {
				_dates.Add(d, days[i]);
			}
		}
		
		update_daysPerMonth();
	}
	
	/// <summary>
	/// Disables the days.
	/// </summary>
	/// <param name="days">Days.</param>
	public void DisableDays(DateTime[] days) {
		// Same replace-then-redraw rule as SelectDays, applied to the disabled set; a day can be
		// in both sets, and each cell receives both flags.
		_disabled_dates.Clear();
		for(int i=0; i<days.Length; ++i) {
			string d = days[i].ToString("yyyyMMdd");
			if(_disabled_dates.ContainsKey(d) == false) {
				_disabled_dates.Add(d, days[i]);
			}
		}
		
		update_daysPerMonth();
	}
	
	/// <summary>
	/// Gets the selected days.
	/// </summary>
	/// <returns>The selected days.</returns>
	public DateTime[] GetSelectedDays() {
		// Copies the values in key order, so the result is chronological. Days picked by clicking
		// come back at midnight; days passed to SelectDays keep whatever time they had.
		DateTime[] d = new DateTime[_dates.Count];
		int i = 0;
		foreach(KeyValuePair<string, DateTime> day in _dates) {
			d[i] = day.Value;
			++i;
		}
		return d;
	}

	/// <summary>
	/// Redraws the days of the month.
	/// </summary>
	public void Draw() {
		// Refreshes only the cells' numbers and states; positions and sizes are left to Update.
		update_daysPerMonth();
	}

	/// <summary>
	/// Updates the layout.
	/// </summary>
	public void Update() {
		// Recomputes sizes and positions only; it does not renumber the cells.
		update_presentation();
	}

	/// <summary>
	/// Raises the previous pressed callback event.
	/// </summary>
	public syvelinGui3dYearCalendarProControllerEvent onPreviousCallback {
		get { return _onPreviousCallback; }
		set { _onPreviousCallback = value; }
	}
	
	/// <summary>
	/// Raises the next pressed callback event.
	/// </summary>
	public syvelinGui3dYearCalendarProControllerEvent onNextCallback {
		get { return _onNextCallback; }
		set { _onNextCallback = value; }
	}
	
	/// <summary>
	/// Raises the change month pressed callback event.
	/// </summary>
	public syvelinGui3dYearCalendarProControllerEvent onChangeMonthCallback {
		get { return _onChangeMonthCallback; }
		set { _onChangeMonthCallback = value; }
	}
	
	/// <summary>
	/// Raises the day changed callback event.
	/// </summary>
	public syvelinGui3dYearCalendarProControllerDaySelectedEvent onDaySelectedCallback {
		get { return _onDaySelectedCallback; }
		set { _onDaySelectedCallback = value; }
	}
	
	/// <summary>
	/// Raises the day graphics change callback event.
	/// </summary>
	public syvelinGui3dYearCalendarProControllerGfxEvent onGfxStateCallback {
		get { return _onGfxStateCallback; }
		set { _onGfxStateCallback = value; }
	}

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	/// <param name="behaviour">Behaviour.</param>
	public void onAwake(UnityEngine.MonoBehaviour behaviour) {
		try {
			// An unknown or null locale name makes GetCultureInfo throw, and any exception falls
			// back to en-us, so _culture is set on both paths.
			_culture = CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale);
		}catch(Exception) {
			_culture = CultureInfo.GetCultureInfo("en-us");
		}
		
		_behaviour = behaviour;
		GameObject root = _behaviour.gameObject;
		DateTime now = DateTime.Now;
		
		// Starts on the current month, stored as the first of the month in the form
		// set_current_month_year expects.
		_dateTime = new DateTime(now.Year, now.Month, 1);
		// Today with the time dropped, matching how onDayClicked builds dates.
		_dateTimeSelected = new DateTime(now.Year, now.Month, now.Day);
		
		_baseItem = new syvelinGui3dItem();
		// The background item wraps the host GameObject and its BoxCollider; the four events below
		// feed screen, layer, size and transparency changes back into this controller.
		_baseItem.Init(root, root.GetComponent<UnityEngine.BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
		
		// Offset given to every child so it sits slightly toward negative z from the background
		// item.
		Vector3 above = new Vector3(0, 0, -0.001f);
		
		_textItem = new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "";
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = root.transform;
		_textItem.gameObject.transform.localPosition = above;
		
		// Its label is filled with the month name later, by set_current_month_year.
		_titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
		_titleBar.label = "";
        _titleBar.item.gameObject.name = "_titleBar";
		_titleBar.item.gameObject.transform.parent = root.transform;
		_titleBar.item.gameObject.transform.localPosition = above;
		_titleBar.item.mesh.color = Color.black;
		_titleBar.item.mesh.texture = null;
		
		syvelinIGui3dButtonProController lbutton = _titleBar.buttonLeft;
		lbutton.item.isActive = true;
		lbutton.toggle = false;
		// The icon lookup returns a Vector4 whose x and y are used as the texture size and whose z
		// and w are used as the offset into the icon atlas.
		Vector4 icon = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
		lbutton.item.mesh.textureSize = new Vector2(icon.x, icon.y);
		lbutton.item.mesh.textureOffset = new Vector2(icon.z, icon.w);
		lbutton.item.mesh.scale = new Vector3(0.5f, 0.5f, 0);
		// Swaps between the normal and selected icon atlases; LongDown also dims the button text
		// to half the skin text colour.
		lbutton.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {
			switch(eState) {
				case syvelinGui3dButtonProController.EGfxState.Selected:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
				break;
				
				case syvelinGui3dButtonProController.EGfxState.LongDown:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor*0.5f;
				sender.text.Update();
				break;
				
				case syvelinGui3dButtonProController.EGfxState.NotSelected:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				break;
				
				case syvelinGui3dButtonProController.EGfxState.Disable:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				break;
			}
		};
		// onPreviousCallback fires after every click, including clicks where remove_month did not
		// move because min was reached.
		lbutton.onClickedCallback += (syvelinIGui3dButtonProController sender) => {
			remove_month();
            if (_onPreviousCallback != null)
            {
                _onPreviousCallback(this);
            }
		};

		syvelinIGui3dButtonProController rbutton = _titleBar.buttonRight;
		rbutton.item.isActive = true;
		rbutton.toggle = false;
		icon = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
		rbutton.item.mesh.textureSize = new Vector2(icon.x, icon.y);
		rbutton.item.mesh.textureOffset = new Vector2(icon.z, icon.w);
		rbutton.item.mesh.scale = new Vector3(0.5f, 0.5f, 0);
		rbutton.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {
			switch(eState) {
				case syvelinGui3dButtonProController.EGfxState.Selected:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
				break;
				
				case syvelinGui3dButtonProController.EGfxState.LongDown:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor*0.5f;
				sender.text.Update();
				break;
				
				case syvelinGui3dButtonProController.EGfxState.NotSelected:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				break;
				
				case syvelinGui3dButtonProController.EGfxState.Disable:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				break;
			}
		};
		// Same as the left arrow: onNextCallback fires whether or not add_month moved.
		rbutton.onClickedCallback += (syvelinIGui3dButtonProController sender) => {
			add_month();            
            if (_onNextCallback != null)
            {
                _onNextCallback(this);
            }
        };
		
		string[] days = syvelin.Unity.Gui.System.GetShortDays();
		// Headers start at entry 1 of the short day names and wrap to entry 0 for the seventh
		// column. If that array is ordered like DayOfWeek, with Sunday first, the headers read
		// Monday to Sunday, matching the columns that update_daysPerMonth uses. The array needs at
		// least seven entries.
		int di = 1;
		for(int i=0; i<7; ++i) {
			syvelinIGui3dButtonProController day = syvelin.Unity.Gui.System.CreateButton();
			day.label = "";
			day.item.name = i.ToString();
			day.item.gameObject.transform.parent = root.transform;
			day.item.gameObject.transform.localPosition = above;
			// Headers are labels only: they take no clicks and draw no background mesh.
			day.item.isInteractive = false;
			day.item.mesh.isEmpty = true;
			day.text.lineSpacing = 0.8f;
			day.label = days[di] .ToUpper();
			++di;
			if(di == 7) {
				di = 0;
			}
			_daysPerMonth.Add(day);
		}
		
		// 42 day cells make six weeks, enough for any month: the longest case, a 31-day month
		// starting on Sunday, begins at index 13 and ends at 43.
		for(int i=7; i<7*7; ++i) {
			syvelinIGui3dButtonProController day = syvelin.Unity.Gui.System.CreateButton();
			day.label = "";
			day.toggle = true;
			day.selected = false;
			// Assigned with =, so this is the only click handler each cell has.
			day.onClickedCallback = onDayClicked;
			day.item.name = i.ToString();
			day.item.gameObject.transform.parent = root.transform;
			day.item.gameObject.transform.localPosition = above;
			day.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
			day.text.lineSpacing = 0.8f;
			// update_daysPerMonth assigns onGfxDay or onGfxToday with = to every cell it shows, so
			// this handler applies to a cell only until that first happens.
			day.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {
				switch(eState) {
					case syvelinGui3dButtonProController.EGfxState.Selected:
					sender.item.mesh.isTrasparent = false;
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;					
					sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
					sender.text.Update();
					break;
					
					case syvelinGui3dButtonProController.EGfxState.LongDown:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor*0.5f;
					sender.text.color = syvelin.Unity.Gui.System.skin.textColor*0.5f;
					sender.text.Update();
					break;
					
					case syvelinGui3dButtonProController.EGfxState.NotSelected:
					sender.item.mesh.isTrasparent = true;
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;					
					sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
					sender.text.Update();
					break;
					
					case syvelinGui3dButtonProController.EGfxState.Disable:					
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
					sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
					sender.text.Update();
					break;
				}
			};
			_daysPerMonth.Add(day);
		}
		
		// DateTime.Now still carries its time of day, so it differs from the first-of-month value
		// stored above, and this call sets the title label and numbers the grid.
		set_current_month_year(DateTime.Now);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public void onDestroy() {
		// Terminates the text and background items created in onAwake.
		_textItem.Term();
		_baseItem.Term();
	}
	
	/// <summary>
	/// When the item changes resolution
	/// </summary>
	/// <param name="w">The width.</param>
	/// <param name="h">The height.</param>
	private void onScreenChanged(float w, float h) {
		update_presentation();
	}
	
	/// <summary>
	/// When the item changes layer.
	/// </summary>
	/// <param name="oObj">O object.</param>
	/// <param name="previousLayer">Previous layer.</param>
	private void onLayerChanged(GameObject oObj, int previousLayer) {		
		// Gives every header, every day cell, the title bar and the text item the background's new
		// layer.
		for(int i=0; i<_daysPerMonth.Count; i++) {
			_daysPerMonth[i].item.layer = oObj.layer;
		}
		_titleBar.item.layer = _textItem.gameObject.layer = oObj.layer;
	}
	
	/// <summary>
	/// When the size changes
	/// </summary>
	/// <param name="oObj">O object.</param>
	/// <param name="newSize">New size.</param>
	/// <param name="previousSize">Previous size.</param>
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation();
	}
	
	/// <summary>
	/// Copies the background's transparency to every cell, the title bar and the text item.
	/// </summary>
	private void onTransparencyChanged(float transparency) {
		for(int i=0; i<_daysPerMonth.Count; i++) {
			_daysPerMonth[i].item.transparency = transparency;			
		}
		_titleBar.item.transparency = _textItem.transparency = transparency;
	}
	
	/// <summary>
	/// When a day is onDayClicked
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void onDayClicked(syvelinIGui3dButtonProController sender) {
		// Searching from _startDayIndex skips the headers and the hidden leading cells. The offset
		// then gives the day number: in a month whose 1st is a Wednesday, _startDayIndex is 9, so
		// a click on entry 20 gives day 12.
		int index = _daysPerMonth.FindIndex(_startDayIndex, (syvelinIGui3dButtonProController obj) => {
			return sender == obj;
		});
		
		index = index-_startDayIndex+1;
		
		// The clicked day is built at midnight in the shown month and becomes selectedDate whether
		// the cell was turned on or off.
		_dateTimeSelected = new DateTime(_dateTime.Year, _dateTime.Month, index);
		
		string _selectedDay = _dateTimeSelected.ToString("yyyyMMdd");
		// The set follows the cell's selected flag, adding the day when the cell reports selected
		// and removing it otherwise; the ContainsKey checks turn repeated states into no-ops.
		if(sender.selected == true) {
			if(_dates.ContainsKey(_selectedDay) == false) {
				_dates.Add(_selectedDay, _dateTimeSelected);
			}
		}else {
			if(_dates.ContainsKey(_selectedDay) == true) {
				_dates.Remove(_selectedDay);
			}
		}
		
		// Day selected callback
		if(_onDaySelectedCallback != null) {
			_onDaySelectedCallback(this, sender);
		}
		
		// Day state graphic callback
		if(_onGfxStateCallback != null) {
			// _todayDayIndex is a list index, so it goes through the same offset before it is
			// compared with the day number; today stays false while the current month is not
			// shown.
			bool today = false;
			if(_todayDayIndex != -1) {
				if(_todayDayIndex - _startDayIndex + 1  == index) {
					today = true;
				}
			}
			
			DateTime date = new DateTime(_dateTimeSelected.Year, _dateTimeSelected.Month, index);
			// The state passed comes only from the selected flag, so this call never reports
			// LongDown or Disable.
			_onGfxStateCallback(this, today, date, sender, (sender.selected == true) ? syvelinGui3dButtonProController.EGfxState.Selected : syvelinGui3dButtonProController.EGfxState.NotSelected);
		}
	}
	
	
	//
	// Private members
	//
	
	/// <summary>
	/// Sets the current month-year.
	/// </summary>
	/// <param name="dateTime">Date time.</param>
	private void set_current_month_year(DateTime dateTime) {
		// Compares the raw argument, then stores it truncated to the 1st. MonthNames is
		// zero-based, hence Month-1; with en-us, any day in September gives the label "September"
		// followed by the year.
		if(_dateTime != dateTime) {
			_dateTime = new DateTime(dateTime.Year, dateTime.Month, 1);
			string currentMonthYear = _culture.DateTimeFormat.MonthNames[_dateTime.Month-1] + " " + _dateTime.Year;
			_titleBar.label = currentMonthYear;
            
			// The grid is redrawn before onChangeMonthCallback runs, so the handler sees the new
			// month's cells.
			update_daysPerMonth();
            
            if(_onChangeMonthCallback != null) {
                _onChangeMonthCallback(this);
            }
        }
	}
	
	/// <summary>
	/// Selects the date.
	/// </summary>
	private void select_date(DateTime dateTime) {
		// Only forwards to set_current_month_year; no day is added to the selection.
		set_current_month_year(dateTime);
	}
	
	/// <summary>
	/// Adds the month.
	/// </summary>
	private void add_month() {
		// Steps from the 1st, so AddMonths never has to clamp a day and the result stays on the
		// first of the month.
		if(_dateTime < _dateTimeMax) {
			set_current_month_year(_dateTime.AddMonths(1));
		}
	}
	
	/// <summary>
	/// Removes the month.
	/// </summary>
	private void remove_month() {
		// The limit check uses the month now shown, not the month it would move to.
		if(_dateTime > _dateTimeMin) {
			set_current_month_year(_dateTime.AddMonths(-1));
		}
	}

	/// <summary>
	/// Updates the days per month.
	/// </summary>
	private void update_daysPerMonth() {
		// The first of the shown month, whose weekday sets the grid offset.
		DateTime jan = new DateTime(_dateTime.Year, _dateTime.Month, 1);
		int janDayIndex = (int)jan.DayOfWeek;
		
		// DayOfWeek counts Sunday as 0; moving Sunday to 7 numbers Monday 1 through Sunday 7, so
		// the columns run Monday to Sunday.
		if(janDayIndex == 0) {
			janDayIndex = 7;
		}
		
		// List index of day 1: a month starting on Monday gives 7 + 0 = 7, and one starting on
		// Sunday gives 7 + 6 = 13.
		_startDayIndex = 7+(janDayIndex-1);
		
		// Disable heading
		for(int i=7; i<_startDayIndex; ++i) {
			// Hides the first-row cells before day 1.
			_daysPerMonth[i].item.isActive =  false;
		}
		
		// Update days
		int days = DateTime.DaysInMonth(_dateTime.Year, _dateTime.Month);		
		// end starts as if the month began on the second row, and the first loop decrements it
		// once per first-row day, so it finishes at _startDayIndex + days.
		int end = (7+7)+days;
		int currentDay = 1;
		// First row, indices _startDayIndex to 13. Example: a start of 9 and a 30-day month fill
		// days 1 to 5 and leave end at 44 - 5 = 39.
		for(int i=_startDayIndex; i<(7+7); ++i) {
			_daysPerMonth[i].item.isActive =  true;
			// Every shown cell gets onGfxDay again here, which also reclaims a cell that held
			// today in an earlier month.
			_daysPerMonth[i].onGfxStateCallback = onGfxDay;
			// Two-digit labels, so day 5 shows as 05.
			_daysPerMonth[i].label = currentDay.ToString("D2");
			string day = (new DateTime(_dateTime.Year, _dateTime.Month, currentDay)).ToString("yyyyMMdd");
			// Both flags come from the yyyyMMdd keys, and Draw applies the resulting state through
			// the handler set above.
			_daysPerMonth[i].selected = _dates.ContainsKey(day);
			_daysPerMonth[i].disable = _disabled_dates.ContainsKey(day);
			_daysPerMonth[i].Draw();
			++currentDay;
			--end;
		}
		
		// Rows two to six; in the example above, days 6 to 30 go to entries 14 to 38.
		for(int i=(7+7); i<end; ++i) {
			_daysPerMonth[i].item.isActive =  true;
			_daysPerMonth[i].onGfxStateCallback = onGfxDay;
			_daysPerMonth[i].label = currentDay.ToString("D2");
			string day = (new DateTime(_dateTime.Year, _dateTime.Month, currentDay)).ToString("yyyyMMdd");
			_daysPerMonth[i].selected = _dates.ContainsKey(day);
			_daysPerMonth[i].disable = _disabled_dates.ContainsKey(day);
			_daysPerMonth[i].Draw();
			++currentDay;
		}
		
		// Hides the trailing cells, entries 39 to 48 in the example.
		for(int i=end; i<_daysPerMonth.Count; ++i) {
			_daysPerMonth[i].item.isActive = false;
		}
		
		// Index of the last day's cell, 38 in the example.
		_endDayIndex = end-1;
		
		// Check for today
		_todayDayIndex = -1;
		DateTime now = DateTime.Now;
		// Runs only when the shown month is the current one; otherwise _todayDayIndex stays -1.
		if(_dateTime.Year == now.Year && _dateTime.Month == now.Month) {			
			_todayDayIndex = now.Day;
			
			if(_todayDayIndex == 0) {
				_todayDayIndex = 7;
			}
			// Turns today's day number into a list index with the same offset: a start of 9 and
			// the 12th give 9 + 11 = 20.
			_todayDayIndex--;
			
			_todayDayIndex += _startDayIndex;
			// Today's cell switches to onGfxToday and is drawn again, so its styling replaces the
			// plain styling set in the loop.
			_daysPerMonth[_todayDayIndex].onGfxStateCallback = onGfxToday;
			_daysPerMonth[_todayDayIndex].Draw();
		}
	}
	
	/// <summary>
	/// When a day change state
	/// </summary>
	/// <param name="eState">E state.</param>
	private void onGfxDay(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
		if(_onGfxStateCallback != null) {
			int index = _daysPerMonth.FindIndex(_startDayIndex, (syvelinIGui3dButtonProController obj) => {
				return sender == obj;
			});
			
			index = index-_startDayIndex+1;
			
			DateTime date = new DateTime(_dateTime.Year, _dateTime.Month, index);
			
			_onGfxStateCallback(this, false, date, sender, eState);
		}else {
			// Set default gfx state
			sender.text.fontStyle = FontStyle.Normal;
			switch(eState) {
				case syvelinGui3dButtonProController.EGfxState.Selected:
				sender.item.mesh.isTrasparent = false;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
				sender.text.Update();
				break;
				
				// LongDown dims both the background and the text to half the skin colours.
				case syvelinGui3dButtonProController.EGfxState.LongDown:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor*0.5f;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor*0.5f;
				sender.text.Update();
				break;
				
				case syvelinGui3dButtonProController.EGfxState.NotSelected:
				sender.item.mesh.isTrasparent = true;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
				sender.text.Update();
				break;
				
				// Disable sets only colours; the transparency flag keeps its last value.
				case syvelinGui3dButtonProController.EGfxState.Disable:					
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
				sender.text.Update();			
				break;
			}
		}
	}
	
	/// <summary>
	/// When today day change state
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="eState">E state.</param>
	private void onGfxToday(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
		// Same mapping as onGfxDay, but reports today as true. Without a callback it draws today
		// in bold, with the alert colour for its number in both the selected and unselected
		// states.
		if(_onGfxStateCallback != null) {
			int index = _daysPerMonth.FindIndex(_startDayIndex, (syvelinIGui3dButtonProController obj) => {
				return sender == obj;
			});
			
			index = index-_startDayIndex+1;
			
			DateTime date = new DateTime(_dateTime.Year, _dateTime.Month, index);
			
			_onGfxStateCallback(this, true, date, sender, eState);
		}else {
			// Set default gfx state
			sender.text.fontStyle = FontStyle.Bold;
			switch(eState) {
				case syvelinGui3dButtonProController.EGfxState.Selected:
				sender.item.mesh.isTrasparent = false;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.alertColor;
				sender.text.Update();
				break;
				
				case syvelinGui3dButtonProController.EGfxState.LongDown:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor*0.5f;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor*0.5f;
				sender.text.Update();
				break;
				
				case syvelinGui3dButtonProController.EGfxState.NotSelected:
				sender.item.mesh.isTrasparent = true;
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.alertColor;
				sender.text.Update();
				break;
				
				case syvelinGui3dButtonProController.EGfxState.Disable:					
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
				sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
				sender.text.Update();			
				break;
			}
		}		
	}
	
	/// <summary>
	/// Updates the presentation.
	/// </summary>
	private void update_presentation() {		
		// The text item is stretched to the background's size.
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
		
		// Mesh scale for every cell, shrunk on the longer axis; if the mesh scale multiplies the
		// cell size, each cell's background comes out square.
		Vector3 residual = Vector3.one;
		
		Vector3 size = _baseItem.size;
		// Reusing the text item's local position carries its small negative z to every cell and to
		// the title bar.
		Vector3 pos = _textItem.transform.localPosition;
		
		if(_bottomTitleBar == true) {
			// Title bar on the bottom
			size.y = _baseItem.size.y-syvelin.Unity.Gui.System.skin.titelBarHeight;
			
			size.x /= 7;
			size.y /= 7;			
			
			// Example: cells 2 wide and 1 high give a ratio of 2 and a scale of (0.5, 1, 1), which
			// becomes (0.45, 0.9, 0.9) after the 0.9 margin.
			float ratio = size.x/size.y;
			if(ratio >=1 ) {
				residual.x/=ratio;
			}else {
				residual.y*=ratio;
			}
			residual *= 0.9f;
			
			// Starts one row up because the loop subtracts a row height before the first row, so
			// row 0 lands at y = 0 and each later row one cell height lower; x restarts at 0 every
			// seven cells.
			pos.y = size.y;
			for(int i=0; i<_daysPerMonth.Count; i++) {				
				if(i%7 == 0) {
					pos.y-=size.y;
					pos.x = 0;
				}else {
					pos.x+=size.x;
				}
				
				_daysPerMonth[i].item.mesh.scale = residual;			
				_daysPerMonth[i].item.size = size;
				_daysPerMonth[i].item.transform.localPosition = pos;
			}
			
			// One more step down after the last row puts the full-width title bar under the grid;
			// with a height of 8 and a bar of 1, the rows sit at 0 to -6 and the bar at -7.
			pos.x = 0;
			pos.y-=size.y;
			
			size.x = _baseItem.size.x;
			size.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
			_titleBar.item.size = size;
			_titleBar.item.transform.localPosition = pos;			
		}else {
			// Title bar on the top
			pos.x = 0;
			pos.y = 0;
			
			// Top layout: the title bar goes at the origin, with the full background width and the
			// skin's title height.
			size.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
			_titleBar.item.size = size;
			_titleBar.item.transform.localPosition = pos;
			
			size.y = _baseItem.size.y- syvelin.Unity.Gui.System.skin.titelBarHeight;
			
			size.x /= 7;
			size.y /= 7;
			
			float ratio = size.x/size.y;
			if(ratio >=1 ) {
				residual.x/=ratio;
			}else {
				residual.y*=ratio;
			}
			residual *= 0.9f;
			
			// Starts at the cell height minus the title height so that, after the first
			// subtraction, row 0 sits at minus the title height, just below the bar; with a height
			// of 8 and a bar of 1, the rows run from -1 to -7.
			pos.y = size.y-syvelin.Unity.Gui.System.skin.titelBarHeight;
			for(int i=0; i<_daysPerMonth.Count; i++) {				
				if(i%7 == 0) {
					pos.y-=size.y;
					pos.x = 0;
				}else {
					pos.x+=size.x;
				}
				
				_daysPerMonth[i].item.mesh.scale = residual;			
				_daysPerMonth[i].item.size = size;
				_daysPerMonth[i].item.transform.localPosition = pos;
			}
		}
	}	
}
