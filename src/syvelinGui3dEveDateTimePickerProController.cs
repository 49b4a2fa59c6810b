/*
 * Builds a combined date and time picker on top of a button base. onAwake creates two tab buttons
 * (date and time), a year calendar, a time picker and OK/Cancel buttons, all parented to the base
 * item. SetMode chooses which panel and tabs are active and then calls update_presentation, which
 * lays every child out from the base item's size. SetValue pushes a DateTime or TimeSpan into the
 * calendar and time picker, and GetCurrentDateTime/GetCurrentOffset read it back according to the
 * mode. Members that touch child controls need onAwake to have run first, because those fields
 * stay null until then.
 */
using System;
using syvelin.Unity;

[Serializable]
public class syvelinGui3dEveDateTimePickerProController : syvelinIGui3dEveDateTimePickerProController {
	#region Protected Vars
	/// <summary>
	/// Supplies the item, text and z height that this picker exposes as its own; every child
	/// control is parented under this item.
	/// </summary>
	protected syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	protected syvelinIGui3dEveImageProController _dateButton;
	protected syvelinIGui3dEveImageProController _timeButton;
	protected syvelinIGui3dTimePickerProController _timePicker;
	protected syvelinIGui3dYearCalendarProController _calendar;
	protected syvelinIGui3dButtonProController _okButton;
	protected syvelinIGui3dButtonProController _cancelButton;
	/// <summary>
	/// Starting mode, applied by the SetMode call at the end of onAwake.
	/// </summary>
	protected EDateTimePickerMode _mode = EDateTimePickerMode.Time;
	protected syvelinGui3dEveDateTimePickerProEvent _onCancelCallback;
	protected syvelinGui3dEveDateTimePickerProEvent _onOkCallback;
	/// <summary>
	/// Kept in step with the time picker both ways: the daysMask setter pushes into it, and
	/// onDaysMaskChangeCallback copies user edits back.
	/// </summary>
	protected int _daysMask;
	/// <summary>
	/// Set once in onAwake to the base z height minus 0.001; the zHeight property adds the base
	/// height again, so a base of 0.01 at awake reports 0.01 + 0.009 = 0.019.
	/// </summary>
	protected float _zHeight;
	protected bool _isDaysSelectorEnabled;
	protected DateTime _calendarMinDate = DateTime.MinValue;
	/// <summary>
	/// The minimum starts at MinValue and the maximum at MaxValue; they only change through SetCalendarMinMaxDate, including the
	/// call SetValue makes by default.
	/// </summary>
	protected DateTime _calendarMaxDate = DateTime.MaxValue;
	#endregion

	public syvelinGui3dEveDateTimePickerProEvent onCancelCallback {
		get { return _onCancelCallback; }
		set { _onCancelCallback = value; }
	}
	public syvelinGui3dEveDateTimePickerProEvent onOkCallback {
		get { return _onOkCallback; }
		set { _onOkCallback = value; }
	}
	public int daysMask {
		get { return _daysMask; }
		// Writes straight into _timePicker, so this setter only works after onAwake.
		set { _daysMask = value; _timePicker.daysMask = _daysMask; }
	}

	#region syvelinIGui3dEveDateTimePickerProController overrides
	public syvelinIGui3dItem item {
		get { return _base.item; }
	}
	public syvelinIGui3dMeshText text {
		get { return _base.text; }
	}
	public float zHeight {
		get { return _base.zHeight + this._zHeight; }
	}
	public string label {
		get { return _base.text.text; }
		set { _base.text.text = value; }
	}
	/// <summary>
	/// Refreshes the base first and then recomputes the layout of every child.
	/// </summary>
	public void Update() {
		_base.Update();
		update_presentation();
	}
	public bool isDaysSelectorEnabled {
		get { return _isDaysSelectorEnabled; }
		// The time picker is updated right away so the change shows without waiting for the next
		// Update.
		set { _isDaysSelectorEnabled = value; _timePicker.useDaysSelector = value; _timePicker.Update(); }
	}
	#endregion

	#region syvelinIGui3dBaseController
	public void onAwake(UnityEngine.MonoBehaviour behaviour) {
		_base.onAwake(behaviour);
		_base.onGfxStateCallback += this.onGfxState;

		// Modify some standard proerties
		_base.text.text = "";
		_base.text.Update();
		// item is _base.item, so these subscriptions must follow _base.onAwake.
		item.onScreenChangedCallback += this.onScreenChanged;
		item.onLayerChangedCallback += this.onLayerChanged;
		item.onSizeChangedCallback += this.onSizeChanged;
		item.onTransparencyCallback += this.onTransparencyChanged;

		text.anchor = UnityEngine.TextAnchor.MiddleLeft;
		text.Update();

		// Only z is used; it ends up in _zHeight at the end of onAwake.
		UnityEngine.Vector3 zHeight = UnityEngine.Vector3.zero;
		zHeight.z = _base.zHeight + -0.001f;

		_timeButton = msFactory.CreateImage();
		_timeButton.item.transform.parent = _base.item.transform;
		_timeButton.item.name = "_timeButton";
		_timeButton.onGfxStateCallback += delegate(syvelinIGui3dEveImageProController a, syvelinGui3dEveButtonPresetProController.EGfxState b) {
		};
		_timeButton.item.mesh.texture = null;
		_timeButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_timeButton.image = syvelin.Unity.Gui.System.skin.eveTimerTexture;
		_timeButton.imageColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_timeButton.text.text = "";
		_timeButton.text.Update();
		// The tab buttons only switch mode; they change no value.
		_timeButton.onClickedCallback += delegate(syvelinIGui3dEveImageProController a, int b) { 
			SetMode(EDateTimePickerMode.Time);
		};

		_dateButton = msFactory.CreateImage();
		_dateButton.item.transform.parent = _base.item.transform;
		_dateButton.item.name = "_dateButton";
		_dateButton.onGfxStateCallback += delegate(syvelinIGui3dEveImageProController a, syvelinGui3dEveButtonPresetProController.EGfxState b) {
		};
		_dateButton.item.mesh.texture = null;
		_dateButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
		_dateButton.image = syvelin.Unity.Gui.System.skin.calendarTexture;
		_dateButton.imageColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_dateButton.onClickedCallback += delegate(syvelinIGui3dEveImageProController a, int b) { 
			SetMode(EDateTimePickerMode.Date);
		};
		_dateButton.text.text = "";
		_dateButton.text.Update();

		_calendar = syvelin.Unity.Gui.System.CreateYearCalendar();
		_calendar.item.transform.parent = _base.item.transform;
		_calendar.item.name = "_calendar";
		_calendar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_calendar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		// The y of the texture size is the number of rows the item height holds, e.g. a height of
		// 300 with rows of 30 gives 10; update_presentation recomputes it on every layout.
		_calendar.item.mesh.textureSize = new UnityEngine.Vector3(1, item.size.y / msUtility.CalculateHeightRow(0));
		_calendar.item.mesh.Update();
		_calendar.titleBar.item.mesh.texture = null;
		_calendar.titleBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_calendar.titleBar.item.mesh.Update();
		// SetCalendarMinMaxDate does nothing while _calendar is null, so at this point the stored
		// bounds are still MinValue and MaxValue.
		_calendar.min = _calendarMinDate;
		_calendar.max = _calendarMaxDate;
		// Replaces the selection with only the clicked day, so at most one day is selected and
		// GetCurrentDateTime reads it as days[0].
		_calendar.onDaySelectedCallback += delegate(syvelinIGui3dYearCalendarProController a,  syvelinIGui3dButtonProController b) { 
			_calendar.SelectDays(new DateTime[] {_calendar.selectedDate});
		};

		_okButton = syvelin.Unity.Gui.System.CreateButton();
		_okButton.item.transform.parent = item.transform;
		// Color A while Selected, color C otherwise; the cancel button repeats this rule.
		_okButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
			if(eState == syvelinGui3dButtonProController.EGfxState.Selected) {
				_okButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			} else {
				_okButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
		};
		_okButton.item.mesh.texture = null;
		_okButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_okButton.item.mesh.Update();
		_okButton.text.text = msUtility.Translate("Ok");
		// The callback receives only this picker; the handler reads the chosen value through
		// GetCurrentDateTime or GetCurrentOffset.
		_okButton.onClickedCallback += delegate(syvelinIGui3dButtonProController a) { 
			if(_onOkCallback != null) {
				_onOkCallback(this);
			}
		};
		_okButton.text.Update();

		_cancelButton = syvelin.Unity.Gui.System.CreateButton();
		_cancelButton.item.transform.parent = _base.item.transform;
		_cancelButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
			if(eState == syvelinGui3dButtonProController.EGfxState.Selected) {
				_cancelButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			} else {
				_cancelButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
		};
		_cancelButton.item.mesh.texture = null;
		_cancelButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_cancelButton.item.mesh.Update();
		_cancelButton.text.text = msUtility.Translate("Cancel");
		_cancelButton.text.Update();
		_cancelButton.onClickedCallback += delegate(syvelinIGui3dButtonProController a) { 
			if(_onCancelCallback != null) {
				_onCancelCallback(this);
			}
		};

		_timePicker = msFactory.CreateTimePicker("_timePicker");
		_timePicker.item.transform.parent = _base.item.transform;
		_timePicker.item.name = "_timePicker";
		// Keeps _daysMask current when the user edits days in the time picker itself.
		_timePicker.onDaysMaskChangeCallback += delegate(syvelinGui3dTimePickerProController a) {
			_daysMask = _timePicker.daysMask;
		};

		// Must come last: SetMode and the update_presentation it calls touch every child created
		// above.
		SetMode(_mode);
		_zHeight = zHeight.z;
	}
	/// <summary>
	/// Only forwards to the base controller; the child controls are not handled here.
	/// </summary>
	public void onDestroy() {
		_base.onDestroy();
	}

	protected void onScreenChanged(float w, float h) {
		update_presentation();
	}
	protected void onLayerChanged(UnityEngine.GameObject oObj, int previousLayer) {
		// One chained assignment gives all six children the layer of the object that changed.
		_dateButton.item.layer = _timeButton.item.layer = _timePicker.item.layer = _calendar.item.layer = _okButton.item.layer = _cancelButton.item.layer = oObj.layer;
	}
	protected void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize) {
		update_presentation();
	}
	protected void onTransparencyChanged(float transparency) {
		_dateButton.item.transparency = _timeButton.item.transparency = _timePicker.item.transparency = _calendar.item.transparency = _okButton.item.transparency = _cancelButton.item.transparency = transparency;
	}
	protected void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
	}
	/// <summary>
	/// Lays out children inside the base item, with y growing downward as negative values. For a
	/// 400x300 base and rows of 30: OK is 200x30 at (0,-270), Cancel at (200,-270), the date tab at
	/// x 0 and the time tab at x 200 on y 0, and in Date or Time mode the calendar and time picker
	/// are 400x240 at y -30.
	/// </summary>
	protected void update_presentation() {
		_okButton.item.size = new UnityEngine.Vector3(_base.item.size.x / 2, msUtility.CalculateHeightRow(0));
		_okButton.item.transform.localPosition = new UnityEngine.Vector3(0, -(_base.item.size.y - _okButton.item.size.y), -0.005f);
		_cancelButton.item.size = new UnityEngine.Vector3(_base.item.size.x / 2, msUtility.CalculateHeightRow(0));
		_cancelButton.item.transform.localPosition = new UnityEngine.Vector3(_base.item.size.x - _cancelButton.item.size.x, -(_base.item.size.y - _cancelButton.item.size.y), -0.005f);

		_dateButton.item.size = new UnityEngine.Vector3(_base.item.size.x / 2, msUtility.CalculateHeightRow(0));
		_dateButton.item.transform.localPosition = new UnityEngine.Vector3((_base.item.size.x / 2) - _dateButton.item.size.x, 0, -0.001f);
		_dateButton.imageScale = msUtility.CalculateScale(_dateButton.item.size, 0.5f);
		_dateButton.item.mesh.Update();
		_dateButton.Update();

		_timeButton.item.size = new UnityEngine.Vector3(_base.item.size.x / 2, msUtility.CalculateHeightRow(0));
		_timeButton.item.transform.localPosition = new UnityEngine.Vector3(_base.item.size.x / 2, 0, -0.001f);
		_timeButton.imageScale = msUtility.CalculateScale(_timeButton.item.size, 0.5f);
		_timeButton.item.mesh.Update();
		_timeButton.Update();

		_calendar.item.mesh.textureSize = new UnityEngine.Vector3(1, item.size.y / msUtility.CalculateHeightRow(0));
		_calendar.item.mesh.Update();

		// In OnlyDate the tabs are hidden, so the calendar grows up into the tab row: 400x270 at y
		// 0 for the example base. The size is set even when the calendar is inactive.
		if(_mode != EDateTimePickerMode.OnlyDate) {
			_calendar.item.size = new UnityEngine.Vector3(_base.item.size.x, _base.item.size.y - _dateButton.item.size.y - _okButton.item.size.y);
			_calendar.item.transform.localPosition = new UnityEngine.Vector3((_base.item.size.x - _calendar.item.size.x) / 2, -_dateButton.item.size.y, -0.001f);
		} else {
			_calendar.item.size = new UnityEngine.Vector3(_base.item.size.x, _base.item.size.y - _okButton.item.size.y);
			_calendar.item.transform.localPosition = new UnityEngine.Vector3((_base.item.size.x - _calendar.item.size.x) / 2, 0, -0.001f);
		}
		// Recomputed after the calendar resize because it depends on the title bar's current
		// height.
		_calendar.titleBar.item.mesh.textureSize = new UnityEngine.Vector3(1, _calendar.titleBar.item.size.y / msUtility.CalculateHeightRow(0));
		_calendar.titleBar.item.mesh.Update();

		// OnlyTime and OnlyTimeOffset hide the tabs, so the time picker takes the tab row as well.
		if(_mode != EDateTimePickerMode.OnlyTime && _mode != EDateTimePickerMode.OnlyTimeOffset) {
			_timePicker.item.size = new UnityEngine.Vector3(_base.item.size.x, _base.item.size.y - _dateButton.item.size.y - _okButton.item.size.y);
			_timePicker.item.transform.localPosition = new UnityEngine.Vector3((_base.item.size.x - _timePicker.item.size.x) / 2, -_dateButton.item.size.y, -0.001f);
		} else {
			_timePicker.item.size = new UnityEngine.Vector3(_base.item.size.x, _base.item.size.y - _okButton.item.size.y);
			_timePicker.item.transform.localPosition = new UnityEngine.Vector3((_base.item.size.x - _timePicker.item.size.x) / 2, 0, -0.001f);
			_timeButton.Update();
		}
	}
	#endregion

	#region syvelinIGui3dEveDateTimePickerProController
	/// <summary>
	/// By default the given date also becomes the calendar minimum and the maximum is reset to
	/// MaxValue, so a date on the 15th disables days 1 to 14 of its month. Seconds are dropped,
	/// because only hours and minutes reach the time picker.
	/// </summary>
	public void SetValue(DateTime date, bool isMinValue = true) {
		_calendar.SelectDays(new DateTime[] {date});
		if(isMinValue) {
			SetCalendarMinMaxDate(date, DateTime.MaxValue);
		}
		// Applied even when isMinValue is false, so a minimum set earlier stays in force.
		_calendar.min = _calendarMinDate;
		_calendar.SelectMonthYear(date);
		_calendar.Update();
		_timePicker.hours = (byte) date.Hour;
		_timePicker.minutes = (byte) date.Minute;
		_timePicker.Update();
	}
	/// <summary>
	/// Clears the day selection and shows the current month. With inMinutes the hour slot carries
	/// total minutes and the minute slot carries seconds: 1 h 30 min 20 s gives hours 90 and
	/// minutes 20, the form GetCurrentOffset(true) reads back.
	/// </summary>
	public void SetValue(TimeSpan offset, bool inMinutes = false) {
		_calendar.SelectDays(new DateTime[] {});
		_calendar.min = _calendarMinDate;
		_calendar.SelectMonthYear(DateTime.Now);
		_calendar.Update();
		if(!inMinutes) {
			_timePicker.hours = (byte) offset.Hours;
			_timePicker.minutes = (byte) offset.Minutes;
		} else {
			if(offset.Hours > 0) {
				_timePicker.hours = (byte)(offset.Minutes + (offset.Hours * 60));
			} else {
				_timePicker.hours = (byte) offset.Minutes;
			}
			_timePicker.minutes = (byte) offset.Seconds;
		}
	}

	/// <summary>
	/// Date and Time mark the active tab with color A and the other with C. The Only modes instead
	/// deactivate both tabs, and update_presentation then gives the freed row to the panel.
	/// </summary>
	public void SetMode(EDateTimePickerMode mode) {
		_mode = mode;
		switch(_mode) {
		case EDateTimePickerMode.Date:
			_calendar.item.isActive = true;
			_timePicker.item.isActive = false;
			_timePicker.useDayTime = true;
			_dateButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			_timeButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			break;
		case EDateTimePickerMode.Time:
			_calendar.item.isActive = false;
			_timePicker.item.isActive = true;
			_timePicker.useDayTime = true;
			_dateButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			_timeButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			break;
		case EDateTimePickerMode.OnlyDate:
			_calendar.item.isActive = true;
			_timePicker.item.isActive = false;
			_timePicker.useDayTime = true;
			_dateButton.item.isActive = false;
			_timeButton.item.isActive = false;
			break;
		case EDateTimePickerMode.OnlyTime:
			_calendar.item.isActive = false;
			_timePicker.item.isActive = true;
			_timePicker.useDayTime = true;
			_dateButton.item.isActive = false;
			_timeButton.item.isActive = false;
			break;
		case EDateTimePickerMode.OnlyTimeOffset:
			_calendar.item.isActive = false;
			_timePicker.item.isActive = true;
			_timePicker.useDayTime = false;
			_dateButton.item.isActive = false;
			_timeButton.item.isActive = false;
			// Resets the picker to 0:00 of today, so an offset starts at zero.
			_timePicker.SetDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0));
			break;
		default:
			break;
		}
		update_presentation();
	}
	/// <summary>
	/// Combines the first selected day with the picker's hours and minutes, with seconds set to 0.
	/// With no selection the date part comes from DateTime.MinValue. In OnlyTimeOffset mode it
	/// returns DateTime.MinValue as a marker.
	/// </summary>
	public DateTime GetCurrentDateTime() {
		if(_mode != EDateTimePickerMode.OnlyTimeOffset) {
			DateTime date = DateTime.MinValue;
			DateTime[] days =  _calendar.GetSelectedDays();
			if(days != null && days.Length > 0) {
				date = days[0];
			}
			return new DateTime(date.Year, date.Month, date.Day, _timePicker.hours, _timePicker.minutes, 0);
		} 
		return DateTime.MinValue;
	}
	/// <summary>
	/// With inMinutes, hours 90 and minutes 20 read as 90 minutes 20 seconds, i.e. 1:30:20,
	/// mirroring SetValue(TimeSpan, true). Outside OnlyTimeOffset it returns TimeSpan.MinValue.
	/// </summary>
	public TimeSpan GetCurrentOffset(bool inMinutes = false) {
		if(_mode == EDateTimePickerMode.OnlyTimeOffset) {
			if(inMinutes) {
				return new TimeSpan(0, 0, _timePicker.hours, _timePicker.minutes, 0);
			} else {
				return new TimeSpan(_timePicker.hours, _timePicker.minutes, 0);
			}
		} 
		return TimeSpan.MinValue;
	}
	/// <summary>
	/// A null argument leaves that bound unchanged. Before onAwake the whole call does nothing,
	/// including the stored fields.
	/// </summary>
	public void SetCalendarMinMaxDate(DateTime? minDate = null, DateTime? maxDate = null) {
		if(_calendar != null) {
			if(minDate != null) {
				_calendarMinDate = (DateTime)minDate;
				_calendar.min = (DateTime)minDate;
			}
			if(maxDate != null) {
				_calendarMaxDate = (DateTime)maxDate;
				_calendar.max = (DateTime)maxDate;
			}
			// Any minimum above MinValue disables the days from the first of its month up to the
			// day before it; otherwise the disabled list is cleared. Only the minimum's month is
			// disabled this way, while min and max themselves go to the calendar.
			if(_calendarMinDate > DateTime.MinValue) {
				DateTime startMonth = new DateTime(_calendarMinDate.Year, _calendarMinDate.Month, 1);
				DateTime endMonth = _calendarMinDate.AddDays(-1);
				_calendar.DisableDays(msUtility.GetDaysByRange(startMonth, endMonth));

			} else {
				_calendar.DisableDays(new DateTime[] {});
			}
			_calendar.Update();
		}
	}
	#endregion
}
