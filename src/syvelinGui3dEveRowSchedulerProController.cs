/*
 * A single schedule row built on a base button controller that supplies the background item, text
 * and depth. It lays out start and end date texts with calendar buttons, a weekday text, delete,
 * option and daily-interval buttons, and divider lines. onAwake must run before Update or any
 * setter, since they dereference the child widgets it creates. Clicking a calendar button or date
 * text opens a full-screen date-time picker; on OK the picked value is checked against the other
 * bound, the picker's day mask is copied and the date-time callback fires. Size, screen, layer and
 * transparency events from the base item are pushed down to every child.
 */
using System;
using UnityEngine;

public class syvelinGui3dEveRowSchedulerProController : syvelinIGui3dEveRowSchedulerProController, syvelinIGui3dBaseController
{
    #region Private - Vars
    private syvelinIGui3dButtonProController _startButton = null;
    private syvelinIGui3dTextProController _startDateText = null;
    private syvelinIGui3dButtonProController _endButton = null;
    private syvelinIGui3dTextProController _endDateText = null;
    private syvelinIGui3dEveDateTimePickerProController _dateTimePicker = null;
    private syvelinIGui3dButtonProController _deleteButton = null;
    private syvelinIGui3dButtonProController _optionButton = null;
    private syvelinIGui3dButtonProController _dailyIntervalButton = null;
    /// <summary>
    /// Created eagerly so item, text and zHeight can forward to it; every child widget is parented
    /// under its item transform.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dTextProController _textDays = null;
    /// <summary>
    /// Built in onAwake with the first short day name moved to the end; update_gfx_days reads one
    /// character per bit index 0 to 6 from it.
    /// </summary>
    private string _daysNames = "";
    /// <summary>
    /// Bit i set means the character at index i of _daysNames is drawn in _editRichTextColor;
    /// update_gfx_days ignores bits above 6.
    /// </summary>
    private int _currentDaysMask = 0;
    private string _editRichTextColor = "#FFFFFFFF";
    private syvelinGui3dMeshChart _lines = null;
    /// <summary>
    /// Four points for two segments: 0 to 1 is the divider under the start date, 2 to 3 is the
    /// bottom edge of the row.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[4];
    private Color[] _linesColors = new Color[4];
    private string _id = "";
    private string _actualValue = "";
    /// <summary>
    /// With start at MinValue and end at MaxValue, the first start pick is accepted if it is below
    /// MaxValue, and the first end pick is accepted because no value is earlier than MinValue.
    /// </summary>
    private DateTime _currentStartDateTime = DateTime.MinValue;
    private DateTime _currentEndDateTime = DateTime.MaxValue;
    /// <summary>
    /// Offset from the base depth, set at the end of onAwake so that zHeight reports base depth
    /// minus 0.001.
    /// </summary>
    private float _zHeight = 0f;
    private syvelinGui3dEveRowSchedulerProEvent _onEditValueCallback = null;
    private syvelinGui3dEveRowSchedulerProEvent _onDeleteCallback = null;
    private syvelinGui3dEveRowSchedulerProEvent _onOptionButtonCallback = null;
    private syvelinGui3dEveRowSchedulerProEvent _onDailyIntervalValueChangeCallback = null;
    private syvelinGui3dEveRowSchedulerProEvent _onDateTimeValueChangeCallback = null;
    #endregion
    #region Public - Implementation
    public string componentValue { get { return _actualValue; } }
    public syvelinGui3dEveRowSchedulerProEvent onEditValueCallback { get { return _onEditValueCallback; } set { _onEditValueCallback = value; } }
    public syvelinGui3dEveRowSchedulerProEvent onDeleteCallback { get { return _onDeleteCallback; } set { _onDeleteCallback = value; } }
    public syvelinGui3dEveRowSchedulerProEvent onOptionButtonCallback { get { return _onOptionButtonCallback; } set { _onOptionButtonCallback = value; } }
    public syvelinGui3dEveRowSchedulerProEvent onDailyIntervalValueChangeCallback { get { return _onDailyIntervalValueChangeCallback; } set { _onDailyIntervalValueChangeCallback = value; } }
    public syvelinGui3dEveRowSchedulerProEvent onDateTimeValueChangeCallback { get { return _onDateTimeValueChangeCallback; } set { _onDateTimeValueChangeCallback = value; } }
    /// <summary>
    /// Writes the field and redraws the text without checking it against endDateTime and without
    /// firing any callback; the same holds for endDateTime.
    /// </summary>
    public DateTime startDateTime { get { return _currentStartDateTime; } set { _currentStartDateTime = value; _startDateText.text.text = msUtility.ToStringWithCulture(value, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve); _startDateText.text.Update(); } }
    public DateTime endDateTime { get { return _currentEndDateTime; } set { _currentEndDateTime = value; _endDateText.text.text = msUtility.ToStringWithCulture(value, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve); _endDateText.text.Update(); } }
    /// <summary>
    /// Goes through update_gfx_days so the weekday text is rebuilt whenever the mask is assigned.
    /// </summary>
    public int dayMask { get { return _currentDaysMask; } set { _currentDaysMask = value; update_gfx_days(_currentDaysMask); } }
    public string ID { get { return _id; } set { _id = value; } }
    /// <summary>
    /// Reads the toggle's selection state; the daily-interval callback is hooked only to the
    /// button's click handler.
    /// </summary>
    public bool isDailyInterval { get { return _dailyIntervalButton.selected; } set { _dailyIntervalButton.selected = value; } }
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    public float zHeight { get { return _base.zHeight + _zHeight; } }
    /// <summary>
    /// Base first, then the child layout, which depends on the base item's current size.
    /// </summary>
    public void Update() { _base.Update(); update_presentation(); }
    public void onAwake(MonoBehaviour behaviour)
    {
        // Must come first, because item, text and the events subscribed below all come from the
        // base controller.
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        // Provisional tiling of one row height; update_presentation replaces it with size divided
        // by row height.
        _base.item.mesh.textureSize = new Vector2(1f, msUtility.CalculateHeightRow(0));
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        text.anchor = TextAnchor.MiddleLeft;
        text.text = "";
        text.Update();
        Vector3 _position = Vector3.zero;
        // Children sit 0.001 in front of the background so they draw over it.
        _position.z = _base.zHeight + -0.001f;
        _startButton = syvelin.Unity.Gui.System.CreateButton();
        _startButton.item.gameObject.name = "_startButton";
        _startButton.item.gameObject.transform.parent = _base.item.transform;
        // Empty state handler, the same as on the other buttons.
        _startButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _startButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.calendarTexture;
        _startButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _startButton.text.text = "";
        _startButton.text.Update();
        // The button and the date text both open the picker for the start bound; the end pair
        // below passes false.
        _startButton.onClickedCallback += delegate(syvelinIGui3dButtonProController a) {
            openDateTimePicker(true);
        };
        _startDateText = syvelin.Unity.Gui.System.CreateText();
        _startDateText.item.name = "_startDateText";
        // Clear mesh so only the date string shows.
        _startDateText.item.mesh.color = Color.clear;
        _startDateText.item.transform.parent = _base.item.transform;
        _startDateText.text.text = msUtility.ToStringWithCulture(_currentStartDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve);
        _startDateText.text.anchor = TextAnchor.MiddleLeft;
        _startDateText.text.Update();
        _startDateText.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData a)
        {
            openDateTimePicker(true);
        };
        _endButton = syvelin.Unity.Gui.System.CreateButton();
        _endButton.item.gameObject.name = "_endButton";
        _endButton.item.gameObject.transform.parent = _base.item.transform;
        _endButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _endButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.calendarTexture;
        _endButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _endButton.text.text = "";
        _endButton.text.Update();
        _endButton.onClickedCallback += delegate (syvelinIGui3dButtonProController a) {
            openDateTimePicker(false);
        };
        _endDateText =syvelin.Unity.Gui.System.CreateText();
        _endDateText.item.name = "_endDateText";
        _endDateText.item.mesh.color = Color.clear;
        _endDateText.item.transform.parent = _base.item.transform;
        _endDateText.text.text = msUtility.ToStringWithCulture(_currentEndDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve);
        _endDateText.text.anchor = TextAnchor.MiddleLeft;
        _endDateText.text.Update();
        _endDateText.item.selectionCallbacks.onClickedCallback += delegate (syvelinSelectionManager.SelectionData a)
        {
            openDateTimePicker(false);
        };
        // Chart mesh that draws the two divider segments from _linesPoints in update_presentation.
        _lines = new syvelinGui3dMeshChart(0);
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = _base.item.transform;
        _lines.gameObject.transform.localPosition = _position;
        _lines.gameObject.transform.Rotate(0, 0, 90);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.white;
        // Both arrays have length 4; every segment uses the skin line color and the points start
        // at zero until layout fills them.
        for (int _i = 0; _i < _linesColors.Length; _i++)
        {
            _linesColors[_i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _linesPoints[_i] = Vector3.zero;
        }
        _deleteButton = syvelin.Unity.Gui.System.CreateButton();
        _deleteButton.item.gameObject.name = "_deleteButton";
        _deleteButton.item.gameObject.transform.parent = _base.item.transform;
        _deleteButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _deleteButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.trashTexture;
        _deleteButton.item.mesh.color = Color.red;
        _deleteButton.text.text = "";
        _deleteButton.text.Update();
        _deleteButton.onClickedCallback += delegate (syvelinIGui3dButtonProController a) {
            if (_onDeleteCallback != null) _onDeleteCallback(this);
        };
        _optionButton = syvelin.Unity.Gui.System.CreateButton();
        _optionButton.item.gameObject.name = "_optionButton";
        _optionButton.item.gameObject.transform.parent = _base.item.transform;
        _optionButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _optionButton.item.mesh.texture = null;
        // No texture and a clear color leave the option button invisible until SetOptionIcon gives
        // it an icon.
        _optionButton.item.mesh.color = Color.clear;
        _optionButton.text.text = "";
        _optionButton.text.Update();
        _optionButton.onClickedCallback += delegate (syvelinIGui3dButtonProController a) {
            if (_onOptionButtonCallback != null) _onOptionButtonCallback(this);
        };
        _dailyIntervalButton = syvelin.Unity.Gui.System.CreateButton();
        _dailyIntervalButton.item.gameObject.name = "_dailyIntervalButton";
        _dailyIntervalButton.item.gameObject.transform.parent = _base.item.transform;
        // Toggle mode keeps the selected state that isDailyInterval reads and writes.
        _dailyIntervalButton.toggle = true;
        _dailyIntervalButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _dailyIntervalButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _dailyIntervalButton.item.mesh.color = Color.clear;
        _dailyIntervalButton.text.text = "";
        _dailyIntervalButton.text.Update();
        _dailyIntervalButton.onClickedCallback += delegate (syvelinIGui3dButtonProController a) {
            if (_onDailyIntervalValueChangeCallback != null) _onDailyIntervalValueChangeCallback.Invoke(this);
        };
        // Reorders the short day names so the entry at index 0 lands last, after the others in
        // their given order.
        string[] days = syvelin.Unity.Gui.System.GetShortDays();
        for (int i = 1; i < days.Length; i++)
            _daysNames += days[i].ToUpper();
        _daysNames += days[0].ToUpper();//domingo
        _textDays = syvelin.Unity.Gui.System.CreateText();
        _textDays.item.name = "_textDays";
        _textDays.text.text = _daysNames;
        _textDays.text.anchor = TextAnchor.MiddleCenter;
        // Unselected days use this disabled color; update_gfx_days wraps selected ones in a
        // rich-text color tag, which needs richText enabled below.
        _textDays.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _textDays.text.lineSpacing = 0.8f;
        _textDays.item.transform.parent = _base.item.transform;
        _textDays.text.richText = true;
        _textDays.text.overflow = true;
        _textDays.text.Update();
        _textDays.item.mesh.color = Color.clear;
        _textDays.item.mesh.Update();
        // Equals -0.001, because _position.z was base depth minus 0.001.
        _zHeight = _position.z - _base.zHeight;
    }
    public void onDestroy()
    {
        // The picker is created by a factory and never parented to this row, so it is destroyed
        // here explicitly.
        if (_dateTimePicker != null)
        {
            UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
            _dateTimePicker = null;
        }
        _base.onDestroy();
    }
    #endregion
    #region Private - Events callbacks
    private void onScreenChanged(float w, float h) {  update_presentation(); }
    /// <summary>
    /// Copies the new layer to every child that exists; the null checks cover an event that arrives
    /// before onAwake has created them or after the picker is gone.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        if (_textDays != null) _textDays.item.layer = oObj.layer;
        if (_startButton != null) _startButton.item.layer = oObj.layer;
        if (_startDateText != null) _startDateText.item.layer = oObj.layer;
        if (_endButton != null) _endButton.item.layer = oObj.layer;
        if (_endDateText != null) _endDateText.item.layer = oObj.layer;
        if (_dateTimePicker != null) _dateTimePicker.item.layer = oObj.layer;
        if (_deleteButton != null) _deleteButton.item.layer = oObj.layer;
        if (_lines != null) _lines.gameObject.layer = oObj.layer;
        if (_optionButton != null) _optionButton.item.layer = oObj.layer;
        if (_dailyIntervalButton != null) _dailyIntervalButton.item.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { update_presentation(); }
    /// <summary>
    /// Forwards transparency to each existing child, including the picker if it is open.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_textDays != null) _textDays.item.transparency = transparency;
        if (_startButton != null) _startButton.item.transparency = transparency;
        if (_startDateText != null) _startDateText.item.transparency = transparency;
        if (_endButton != null) _endButton.item.transparency = transparency;
        if (_endDateText != null) _endDateText.item.transparency = transparency;
        if (_dateTimePicker != null) _dateTimePicker.item.transparency = transparency;
        if (_deleteButton != null) _deleteButton.item.transparency = transparency;
        if (_lines != null) _lines.transparency = transparency;
        if (_optionButton != null) _optionButton.item.transparency = transparency;
        if (_dailyIntervalButton != null) _dailyIntervalButton.item.transparency = transparency;
    }
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {

    }
    #endregion
    #region Private - Presentation
    private void update_presentation()
    {
        // Sets the background tiling to the row's height in row units, so a row two rows tall
        // repeats the texture twice vertically.
        _base.item.mesh.textureSize = new Vector2(1f, _base.item.size.y / msUtility.CalculateHeightRow(0));
        // Icon side is half the shorter edge. Example: base 4 x 1 gives 0.5 x 0.5 squares for the
        // delete, option and daily-interval buttons.
        if (_base.item.size.x > _base.item.size.y)
            _deleteButton.item.size = new Vector3(_base.item.size.y / 2f, _base.item.size.y / 2f);
        else _deleteButton.item.size = new Vector3(_base.item.size.x / 2f, _base.item.size.x / 2f);
        _optionButton.item.size = _deleteButton.item.size;
        _dailyIntervalButton.item.size = _deleteButton.item.size;
        // Delete sits in the bottom-right cell; y grows negative downward from the top edge. In
        // the 4 x 1 example it is placed at (3.5, -0.5).
        _deleteButton.item.transform.localPosition = new Vector3(_base.item.size.x - _deleteButton.item.size.x, -(_base.item.size.y - _deleteButton.item.size.y), -0.001f);
        _deleteButton.item.mesh.scale = msUtility.CalculateScale(_deleteButton.item.size, 0.6f);
        _deleteButton.item.mesh.Update();
        // Option sits one icon height above delete, at (3.5, 0) in the example, so the right
        // column holds option over delete.
        _optionButton.item.transform.localPosition = new Vector3(_base.item.size.x - _optionButton.item.size.x, _deleteButton.item.transform.localPosition.y + _optionButton.item.size.y, -0.001f);
        _optionButton.item.mesh.scale = msUtility.CalculateScale(_optionButton.item.size, 0.6f);
        _optionButton.item.mesh.Update();
        // Weekday text is two icons wide and one tall, left of the right column: size (1, 0.5) at
        // (2.5, 0) in the example.
        _textDays.item.size = new Vector3(_deleteButton.item.size.x * 2f, _deleteButton.item.size.y);
        _textDays.item.transform.localPosition = new Vector3(_deleteButton.item.transform.localPosition.x - _textDays.item.size.x, 0f, -0.001f);
        _textDays.text.fontSize = msUtility.CalculateFontSize(_textDays.item.size, msUtility.EFontSize.large, 0.8f);
        _textDays.text.Update();
        // Daily-interval button is centred under the weekday text: x = 3.5 - 0.5 - 0.25 = 2.75 and
        // y = -0.5 in the example.
        _dailyIntervalButton.item.transform.localPosition = new Vector3(_deleteButton.item.transform.localPosition.x - _textDays.item.size.x / 2f - _dailyIntervalButton.item.size.x / 2f, _textDays.item.transform.localPosition.y - _dailyIntervalButton.item.size.y, -0.001f);
        _dailyIntervalButton.item.mesh.scale = msUtility.CalculateScale(_dailyIntervalButton.item.size, 0.6f);
        _dailyIntervalButton.item.mesh.Update();
         if (_base.item.size.x > _base.item.size.y)
            _startButton.item.size = new Vector3(_base.item.size.y / 2f, _base.item.size.y / 2f);
        else _startButton.item.size = new Vector3(_base.item.size.x / 2f, _base.item.size.x / 2f);
        // Start icon is in the top-left half: (0, 0) in the example, because the base half-height
        // equals the icon height there.
        _startButton.item.transform.localPosition = new Vector3(0, -(_base.item.size.y / 2f - _startButton.item.size.y), -0.001f);
        _startButton.item.mesh.scale = msUtility.CalculateScale(_startButton.item.size, 0.6f);
        _startButton.item.mesh.Update();
        // Date text takes the width left over after the start icon, weekday text and delete
        // column: 4 - 0.5 - 1 - 0.5 = 2 wide and 0.5 tall, placed at (0.5, 0).
        _startDateText.item.size = new Vector3(_base.item.size.x - _deleteButton.item.size.x - _textDays.item.size.x - _startButton.item.size.x ,  _base.item.size.y / 2f);
        _startDateText.item.transform.localPosition = new Vector3(_startButton.item.transform.localPosition.x + _startButton.item.size.x, -(_base.item.size.y / 2f - _startDateText.item.size.y), -0.001f);
        _startDateText.text.fontSize = msUtility.CalculateFontSize(_startDateText.item.size, msUtility.EFontSize.large, 1f);
        _startDateText.text.offset = new Vector3(_base.item.size.y / 8f, 0);
        _startDateText.text.Update();
        _endButton.item.size = _startButton.item.size;
        // End icon and end text mirror the start pair one half-row lower, at y = -0.5.
        _endButton.item.transform.localPosition = new Vector3(_startButton.item.transform.localPosition.x, -_base.item.size.y / 2, -0.001f);
        _endButton.item.mesh.scale = msUtility.CalculateScale(_endButton.item.size, 0.6f);
        _endButton.item.mesh.Update();
        _endDateText.item.size = _startDateText.item.size;
        _endDateText.item.transform.localPosition = new Vector3(_endButton.item.transform.localPosition.x + _endButton.item.size.x, -_base.item.size.y / 2, -0.001f);
        _endDateText.text.fontSize = msUtility.CalculateFontSize(_endDateText.item.size, msUtility.EFontSize.large, 1f);
        _endDateText.text.offset = new Vector3(_base.item.size.y / 8f, 0);
        _endDateText.text.Update();
        // The divider runs under the start date text, from x 0.5 to 2.5 at y -0.5 in the example,
        // and the bottom edge runs from 0 to 4 at y -1.
        _linesPoints[0].x =  _startDateText.item.transform.localPosition.x;
        _linesPoints[1].x = _startDateText.item.transform.localPosition.x + _startDateText.item.size.x;
        _linesPoints[0].y = _linesPoints[1].y = -_base.item.size.y / 2;
        _linesPoints[2].x = 0;
        _linesPoints[3].x = _base.item.size.x;
        _linesPoints[2].y = _linesPoints[3].y = -_base.item.size.y;
        _lines.SetMixedLine(_linesPoints, _linesColors);
        _lines.Update();
        // Re-fits the open picker to the whole app screen at depth -2 on every layout pass, so it
        // stays in front when the screen changes.
        if (_dateTimePicker != null)
        {
            _dateTimePicker.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _dateTimePicker.item.AlignToScreen(msScreen.AlignmentMode);
            _dateTimePicker.item.transform.localPosition = new Vector3(_dateTimePicker.item.transform.localPosition.x, _dateTimePicker.item.transform.localPosition.y, -2f);
            _dateTimePicker.Update();
        }
    }
    #endregion
    #region Private - Methods
    private void openDateTimePicker(bool isStartDateTime)
    {
        // Only one picker exists at a time; any earlier one is destroyed before the new one is
        // made.
        if (_dateTimePicker != null)
        {
            UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
            _dateTimePicker = null;
        }
        _dateTimePicker = msFactory.CreateDateTimePicker("_dateTimePicker");
        _dateTimePicker.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _dateTimePicker.item.AlignToScreen(msScreen.AlignmentMode);
        _dateTimePicker.item.transform.localPosition = new Vector3(_dateTimePicker.item.transform.localPosition.x, _dateTimePicker.item.transform.localPosition.y, -2f);
        // Cancel only destroys the picker and leaves the dates and mask unchanged.
        _dateTimePicker.onCancelCallback += delegate (syvelinIGui3dEveDateTimePickerProController a) {
            if (_dateTimePicker != null)
            {
                UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
                _dateTimePicker = null;
            }
        };
        _dateTimePicker.onOkCallback += delegate (syvelinIGui3dEveDateTimePickerProController sender) {
            DateTime _dateTime = sender.GetCurrentDateTime();
            // A start value is accepted only if it is strictly earlier than the current end;
            // otherwise it is ignored silently.
            if (isStartDateTime) {
                if (_currentEndDateTime > _dateTime) { _currentStartDateTime = _dateTime; _startDateText.text.text = msUtility.ToStringWithCulture(_currentStartDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve); _startDateText.text.Update(); }
            } else  {
                // An end value earlier than start is kept only when it falls on the start's
                // calendar day, and then it moves to the next day at the picked time: start at
                // 22:00 and a pick of 06:00 that day give an end of 06:00 the next day. Earlier
                // picks on other days are ignored, and a pick equal to start is accepted as it
                // stands.
                if (_currentStartDateTime > _dateTime) {
                    if (_currentStartDateTime.Year == _dateTime.Year && _currentStartDateTime.Month == _dateTime.Month && _currentStartDateTime.Day == _dateTime.Day) { _currentEndDateTime = new DateTime(_currentStartDateTime.Year, _currentStartDateTime.Month, _currentStartDateTime.Day, _dateTime.Hour, _dateTime.Minute, _dateTime.Second).AddDays(1);
                        _endDateText.text.text = msUtility.ToStringWithCulture(_currentEndDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve); _endDateText.text.Update(); }
                } else { _currentEndDateTime = _dateTime; _endDateText.text.text = msUtility.ToStringWithCulture(_currentEndDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve); _endDateText.text.Update(); } 
            }
            // The mask is copied and the callback fires even when the picked date was rejected
            // above.
            _currentDaysMask = _dateTimePicker.daysMask;
            update_gfx_days(_currentDaysMask);
            if (_onDateTimeValueChangeCallback != null) _onDateTimeValueChangeCallback.Invoke(this);
            if (_dateTimePicker != null)
            {
                UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
                _dateTimePicker = null;
            }
        };
        // The picker is not a child of the row, so it takes the row's layer here, and
        // onLayerChanged keeps it in step later.
        _dateTimePicker.item.layer = _base.item.layer;
        _dateTimePicker.isDaysSelectorEnabled = true;
        // Seeds the picker with the current mask and the bound being edited.
        _dateTimePicker.daysMask = _currentDaysMask;
        if (isStartDateTime) _dateTimePicker.SetValue(_currentStartDateTime, true);
        else _dateTimePicker.SetValue(_currentEndDateTime, true);
        // Runs the layout so the new picker gets its full-screen size and depth.
        update_presentation();
    }
    /// <summary>
    /// Rebuilds the weekday string: each of the 7 characters is followed by a space, and selected
    /// ones are wrapped in a color tag. Example: mask 5 sets bits 0 and 2, so only characters 0 and
    /// 2 are colored.
    /// </summary>
    private void update_gfx_days(int maskDays)
    {
        _currentDaysMask = maskDays;
        _textDays.text.text = "";
        for (int _i = 0; _i < 7; _i++)
        {
            int _checkDay = 1 << _i;//lunes
            if ((maskDays & _checkDay) == _checkDay)
                _textDays.text.text += "<color=" + _editRichTextColor + ">" + _daysNames[_i] + "</color>" + " ";
            else _textDays.text.text += _daysNames[_i] + " ";
        }
        _textDays.Update();
    }
    #endregion
    #region Icons
    public void SetOptionIcon(IconModel icon)
    {
        // A null icon is ignored and leaves the button as it was, which after onAwake means no
        // texture and a clear color.
        if (icon != null)
        {
            _optionButton.item.mesh.texture = icon.Icon;
            _optionButton.item.mesh.textureSize = icon.IconSelectedTextureSize;
            _optionButton.item.mesh.textureOffset = icon.IconSelectedTextureOffset;
            _optionButton.item.mesh.color = icon.IconTextureColor;
            _optionButton.item.mesh.Update();
        }
    }
    #endregion
}
