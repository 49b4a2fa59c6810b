/*
 * Keeps a week of hourly values in one flat array and lays out a five-row panel from the item's
 * size: a title, the day buttons, two rows of hour columns, then the tool buttons beside the
 * tuner. onAwake must run first because it builds every child and wires their callbacks; the
 * refresh methods return early until those children exist. Selecting a day or hour, pasting, or
 * moving the tuner changes _day, _hour or _values and then redraws the columns through
 * refresh_hours. Size, screen and Update calls go through update_presentation, which repositions
 * everything. Mode changes reach the owner only through onModeChangeCallback.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Weekly program editor: a title, the seven day buttons, one column per hour of the selected day
/// (its height follows the value), the mode buttons (btnOn runs the weekly program, btnOff is manual),
/// copy / paste of a day, and in edit mode a tuner that sets the value of the tapped hour.
/// Days run from Monday (0) to Sunday (6); the values are 7 x 24 floats, day by day.
/// </summary>
public class syvelinGui3dTunerWeekController : syvelinIGui3dTunerWeekController {
    private const int HOURS = 24;
    private const int DAYS = 7;

    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dButtonsBoxController _days;
    private syvelinIGui3dButtonController[] _dayButtons = new syvelinIGui3dButtonController[DAYS];
    private syvelinIGui3dButtonController[] _hours = new syvelinIGui3dButtonController[HOURS];
    private syvelinIGui3dButtonController _btnOn, _btnOff, _btnCopy, _btnPaste, _btnEdit;
    private syvelinIGui3dTunerController _tuner;

    /// <summary>
    /// Hour h of day d sits at d * HOURS + h, so Tuesday (1) at 05:00 is index 29.
    /// </summary>
    private float[] _values = new float[DAYS * HOURS];
    /// <summary>
    /// Null until the first copy. Each copy makes a new 24-value array, so later edits of that day
    /// do not change it.
    /// </summary>
    private float[] _clipboard;
    /// <summary>
    /// Range used to scale the column heights, set by SetParameters together with the tuner's own
    /// range.
    /// </summary>
    private float _min = 0.0f;
    private float _max = 1.0f;
    private byte _day;
    /// <summary>
    /// Selected hour column, or -1 for none. It is only set in edit mode, and it is cleared when
    /// edit mode ends or another day is selected.
    /// </summary>
    private int _hour = -1;
    private bool _manual;
    private bool _edit;
    private syvelinTunerWeekOnModeChangeCallback _onModeChangeCallback;

    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return 0.0f; } }

    public syvelinIGui3dButtonController btnOn { get { return _btnOn; } }
    public syvelinIGui3dButtonController btnOff { get { return _btnOff; } }
    public syvelinIGui3dButtonController btnPaste { get { return _btnPaste; } }
    public syvelinIGui3dButtonController btnCopy { get { return _btnCopy; } }
    public syvelinIGui3dButtonController btnEdit { get { return _btnEdit; } }
    /// <summary>
    /// Returns the live array rather than a copy. Writes into it change the data, but the columns
    /// are only redrawn at the next refresh.
    /// </summary>
    public float[] hoursWeekValues { get { return _values; } }

    public bool manual {
        get { return _manual; }
        // Unlike the btnOn and btnOff clicks, setting this property does not call
        // onModeChangeCallback.
        set { _manual = value; refresh_buttons(); }
    }

    public bool edit {
        get { return _edit; }
        set {
            _edit = value;
            // Leaving edit mode drops the selected hour, so its highlight goes and the next edit
            // session starts with no hour chosen.
            if (!_edit) _hour = -1;
            refresh_buttons();
            refresh_hours();
        }
    }

    public syvelinTunerWeekOnModeChangeCallback onModeChangeCallback {
        get { return _onModeChangeCallback; }
        set { _onModeChangeCallback = value; }
    }

    public syvelinIGui3dButtonController GetDay(byte id) {
        // Only ids 0 to 6 return a button; any other id returns null, as does any id before
        // onAwake has created the buttons.
        return id < DAYS ? _dayButtons[id] : null;
    }

    public void SelectDay(byte id) {
        _days.SelectButton(id);
    }

    public void SelectToday() {
        // DayOfWeek counts from Sunday = 0. Adding 6 modulo 7 moves Monday to 0 and Sunday to 6;
        // for example, Wednesday 3 gives 9 % 7 = 2.
        SelectDay((byte)(((int)DateTime.Now.DayOfWeek + 6) % DAYS));
    }

    public void SetParameters(float min, float max, float snap, string suffix, syvelinSliderFormatInfoCallback onFormatCallBack = null) {
        _min = min;
        _max = max;
        _tuner.min = min;
        _tuner.max = max;
        _tuner.step = snap;
        _tuner.suffix = suffix;
        // A null callback keeps the tuner's current formatter.
        if (onFormatCallBack != null) _tuner.tuner.onFormatInfoCallback = onFormatCallBack;
        // The column heights are normalised against _min and _max, so they must be redrawn for the
        // new range.
        refresh_hours();
    }

    public void SetData(float[] hoursWeek) {
        // Copies at most 168 values. A shorter array leaves the remaining slots as they were,
        // extra values are ignored, and a null array throws.
        Array.Copy(hoursWeek, _values, Math.Min(hoursWeek.Length, _values.Length));
        refresh_hours();
    }

    public void Update() {
        update_presentation();
    }

    public void onAwake(GameObject oObj) {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += (o, newSize, previousSize) => update_presentation();
        _baseItem.onScreenChangedCallback += (w, h) => update_presentation();
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.editable = false;
        _textItem.anchor = TextAnchor.UpperCenter;
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);

        syvelinGui3dButtonsBox days = syvelinGui3dSystem.Create3dButtonsBox();
        days.transform.parent = oObj.transform;
        days.name = "_days";
        _days = days.syvelinController;
        string[] names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
        for (int d = 0; d < DAYS; d++) {
            _dayButtons[d] = _days.CreateButton();
            // AbbreviatedDayNames starts with Sunday, so button d takes name d + 1, and Sunday
            // wraps to the last button.
            _dayButtons[d].text.text = names[(d + 1) % DAYS];
        }
        _days.onSelectCallback += (oBtn, id) => {
            oBtn.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
            _day = (byte)id;
            // Switching day drops the hour selection, because its index would now point into
            // another day.
            _hour = -1;
            refresh_hours();
        };
        _days.onDeselectCallback += (oBtn, id) => oBtn.item.mesh.alphaColor = new Color(0, 0, 0, 0);

        for (int h = 0; h < HOURS; h++) {
            // This is a per-iteration copy. The for variable is shared by all iterations, so
            // capturing h directly would make every column report 24.
            int hour = h;
            _hours[h] = create_button(oObj, "_hour" + h);
            _hours[h].onClickedCallback += oBtn => select_hour(hour);
        }

        _btnOff = create_button(oObj, "_btnOff");
        // btnOff selects manual mode (true); btnOn selects the weekly program (false).
        _btnOff.onClickedCallback += oBtn => set_mode(true);
        _btnOn = create_button(oObj, "_btnOn");
        _btnOn.onClickedCallback += oBtn => set_mode(false);
        _btnCopy = create_button(oObj, "_btnCopy");
        _btnCopy.onClickedCallback += oBtn => {
            _clipboard = new float[HOURS];
            // Copying works in any mode and takes the selected day's 24 values.
            Array.Copy(_values, _day * HOURS, _clipboard, 0, HOURS);
        };
        _btnPaste = create_button(oObj, "_btnPaste");
        _btnPaste.onClickedCallback += oBtn => {
            // Pasting changes values, so it needs edit mode and a prior copy. It overwrites the
            // whole selected day.
            if (!_edit || _clipboard == null) return;
            Array.Copy(_clipboard, 0, _values, _day * HOURS, HOURS);
            refresh_hours();
        };
        _btnEdit = create_button(oObj, "_btnEdit");
        _btnEdit.onClickedCallback += oBtn => edit = !_edit;

        syvelinGui3dTuner tuner = syvelinGui3dSystem.Create3dTuner();
        tuner.transform.parent = oObj.transform;
        tuner.name = "_tuner";
        _tuner = tuner.syvelinController;
        _tuner.tuner.onChangedCallback += v => {
            // Tuner changes are ignored unless an hour is selected in edit mode.
            if (!_edit || _hour < 0) return;
            _values[_day * HOURS + _hour] = v;
            refresh_hours();
        };

        // Applies the initial mode and edit state, which also keeps the tuner inactive until edit
        // mode is on.
        refresh_buttons();
    }

    public void onDestroy() {
        _baseItem.Term();
    }

    private syvelinIGui3dButtonController create_button(GameObject parent, string name) {
        syvelinGui3dButton btn = syvelinGui3dSystem.Create3dButton();
        btn.transform.parent = parent.transform;
        btn.name = name;
        return btn.syvelinController;
    }

    private void set_mode(bool manual) {
        _manual = manual;
        refresh_buttons();
        // Reports 1 for manual mode and 0 for the weekly program.
        if (_onModeChangeCallback != null) _onModeChangeCallback(_manual ? 1 : 0);
    }

    private void select_hour(int hour) {
        if (!_edit) return;
        _hour = hour;
        // Loads the tapped hour's stored value into the tuner, so adjustments start from it.
        _tuner.value = _values[_day * HOURS + hour];
        refresh_hours();
    }

    private void refresh_buttons() {
        // Before onAwake has created the buttons this does nothing, so edit and manual can be set
        // early.
        if (_btnEdit == null) return;
        _btnOff.selected = _manual;
        _btnOn.selected = !_manual;
        _btnEdit.selected = _edit;
        _btnOff.Update();
        _btnOn.Update();
        _btnEdit.Update();
        _tuner.item.isActive = _edit;
    }

    private void refresh_hours() {
        if (_hours[0] == null) return;
        Vector3 size = _baseItem.size;
        // The panel height is split into five rows: title, days, two rows for the columns, and
        // tools.
        float row = size.y / 5.0f;
        float w = size.x / HOURS;
        float range = _max - _min;
        for (int h = 0; h < HOURS; h++) {
            // The value is normalised to 0..1 against _min.._max and clamped, with 0 when the
            // range is empty. For example, min 10, max 30 and value 25 give 0.75.
            float n = range != 0 ? Mathf.Clamp((_values[_day * HOURS + h] - _min) / range, 0, 1) : 0;
            // A column is at most two rows tall. The 5% floor keeps low or out-of-range hours
            // visible and tappable: 0.75 gives 1.5 rows and 0 gives 0.1 rows.
            float height = Mathf.Max(0.05f, n) * row * 2.0f;
            _hours[h].item.size = new Vector3(w * 0.9f, height, 0);
            // Each column sits in its 1/24 slot and is shifted up by its own height from -4 rows,
            // so columns of any height share the line at the top of the tool row.
            _hours[h].item.transform.localPosition = new Vector3(w * h, -(row * 4.0f - height), -0.01f);
            // Only the selected hour gets the selection colour; the others are cleared to
            // transparent.
            _hours[h].item.mesh.alphaColor = h == _hour ? syvelinGui3dSystem.skin.selectionColor : new Color(0, 0, 0, 0);
        }
    }

    private void update_presentation() {
        Vector3 size = _baseItem.size;
        float row = size.y / 5.0f;
        _textItem.containerSize = size;
        _textItem.Update();

        _days.item.size = new Vector3(size.x, row, 0);
        _days.item.transform.localPosition = new Vector3(0, -row, -0.01f);
        // Day buttons are fitted to the width but are never taller than one row.
        _days.buttonSize = Mathf.Min(row, _days.GetBestButtonSize(DAYS));
        _days.ReorderButtons(DAYS);
        _days.Update();

        refresh_hours();

        // The five tools fill the left half of the width in tenths, and the tuner takes the right
        // half.
        syvelinIGui3dButtonController[] tools = { _btnOff, _btnOn, _btnCopy, _btnPaste, _btnEdit };
        float w = size.x / 10.0f;
        for (int b = 0; b < tools.Length; b++) {
            tools[b].item.size = new Vector3(w * 0.9f, row * 0.9f, 0);
            tools[b].item.transform.localPosition = new Vector3(w * b, -row * 4.0f, -0.01f);
        }
        _tuner.item.size = new Vector3(size.x / 2.0f, row * 0.9f, 0);
        _tuner.item.transform.localPosition = new Vector3(size.x / 2.0f, -row * 4.0f, -0.01f);
        _tuner.Update();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {
        _textItem.gameObject.layer = _days.item.layer = _tuner.item.layer = oObj.layer;
        foreach (syvelinIGui3dButtonController btn in _hours) btn.item.layer = oObj.layer;
        _btnOn.item.layer = _btnOff.item.layer = _btnCopy.item.layer = _btnPaste.item.layer = _btnEdit.item.layer = oObj.layer;
    }

    private void onTransparencyChanged(float transparency) {
        _textItem.transparency = _days.item.transparency = _tuner.item.transparency = transparency;
        foreach (syvelinIGui3dButtonController btn in _hours) btn.item.transparency = transparency;
        _btnOn.item.transparency = _btnOff.item.transparency = _btnCopy.item.transparency = _btnPaste.item.transparency = _btnEdit.item.transparency = transparency;
    }
}
