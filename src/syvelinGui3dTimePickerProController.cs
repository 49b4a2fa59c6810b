/*
 * Edits a time of day (or an hour count of up to 99) with a numeric pad, and can show a weekday
 * selector as well. onAwake builds the background item and then creates four children under it: a
 * label, a rich-text time display, a day selector and a numeric pad. Pad digits go to onNumber,
 * which moves a cursor across the four digits HH:MM, writes _hours and _minutes, and calls
 * update_gfx_time to highlight the next digit. update_presentation stacks the time display and the
 * days strip in the top half and the pad in the bottom half, and it runs on every size or screen
 * change and on Update.
 */
using UnityEngine;
using syvelin.Unity;
using System;

public class syvelinGui3dTimePickerProController : syvelinIGui3dTimePickerProController, syvelinIGui3dBaseController
{
    #region Variables and Properties

    private MonoBehaviour _behaviour = null;

    /// <summary>
    /// Created in onAwake and bound to the behaviour's game object and BoxCollider, and every child
    /// is parented under it.
    /// </summary>
    private syvelinGui3dItem _baseItem = null;
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    private syvelinGui3dMeshText _textItem = null;
    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    /// <summary>
    /// Always 0, because this controller keeps no child offset.
    /// </summary>
    public float zHeight
    {
        get { return 0; }
    }

    /// <summary>
    /// Replaced in onAwake by "#" plus the hex of the skin's alert color, which marks the digit
    /// under the edit cursor.
    /// </summary>
    private string _editRichTextColor = "#FFFFFFFF";
    /// <summary>
    /// When true, hours stop at 23 and the first hour digit accepts only 0-3. When false, hours go
    /// up to 99 with any digit.
    /// </summary>
    private bool _useDayTime = true;
    public bool useDayTime
    {
        get { return _useDayTime; }
        set { _useDayTime = value; }
    }

    /// <summary>
    /// Requires onAwake first, since it touches _days. Activation takes effect at the next
    /// update_presentation, where the time display shrinks by the height of the days strip.
    /// </summary>
    private bool _useDaysSelector = false;
    public bool useDaysSelector
    {
        get { return _useDaysSelector; }
        set 
        {
            _useDaysSelector = value;
            _days.item.isActive = value;
        }
    }

    /// <summary>
    /// Read from the skin when the controller is constructed, so the skin has to exist at that
    /// point.
    /// </summary>
    private float _titleBarSizeY = syvelin.Unity.Gui.System.skin.titelBarHeight;

    syvelinIGui3dNumericPadProController _numericPad = null;
    public syvelinIGui3dNumericPadProController numericPad
    {
        get { return _numericPad; }
    }

    syvelinIGui3dTextProController _time = null;
    syvelinIGui3dDaysProController _days = null;

    /// <summary>
    /// Edit cursor: 1 is the hour tens digit, 2 the hour units, 3 the minute tens and 4 the minute
    /// units. onNumber moves it forward and wraps from 4 back to 1.
    /// </summary>
    private int _currentIndexNumber = 1;

    private byte _hours = 0;
    public byte hours
    {
        get { return _hours; }
        set
        {
            // A value over the mode's limit is clamped, not rejected, so 30 in day-time mode
            // becomes 23. Any change sends the cursor back to the hour tens digit and redraws with
            // that digit highlighted.
            if (_hours != value)
            {
                _hours = value;

                if (_useDayTime == true)
                {
                    if (_hours > 23)
                    { 
                        _hours = 23; 
                    }
                }
                else
                {
                    if (_hours > 99)
                    {
                        _hours = 99;
                    }
                }
                
                update_time();

                _currentIndexNumber = 1;
                update_gfx_time(1);
            }
        }
    }

    private byte _minutes = 0;
    public byte minutes
    {
        get { return _minutes; }
        set
        {
            // Same clamping and cursor reset as hours, with a limit of 59.
            if (_minutes != value)
            {
                _minutes = value;

                if (_minutes > 59)
                {
                    _minutes = 59;
                }

                update_time();

                _currentIndexNumber = 1;
                update_gfx_time(1);
            }
        }
    }

    /// <summary>
    /// Both values go through the setters, so the display refreshes only when a value actually
    /// differs.
    /// </summary>
    public void SetNowDateTime()
    {
        DateTime now = DateTime.Now;

        hours = (byte)now.Hour;
        minutes = (byte)now.Minute;
    }

    private int _daysMask = 0;
    /// <summary>
    /// Pushes the mask into the day selector without raising onDaysMaskChangeCallback, which only a
    /// user toggle raises.
    /// </summary>
    public int daysMask
    {
        get { return _daysMask; }
        set 
        {
            _daysMask = value;
            _days.maskDays = _daysMask;
        }
    }

    /// <summary>
    /// Only the hour and minute are used, and the date part is ignored.
    /// </summary>
    public void SetDateTime(DateTime date)
    {
        hours = (byte)date.Hour;
        minutes = (byte)date.Minute;
    }

    #endregion

    #region public functions
    public void Update()
    {
        update_presentation();
    }
    #endregion

    #region event handler
    private syvelinGui3dTimePickerProControllerEvent _onBackCallback = null;
    public syvelinGui3dTimePickerProControllerEvent onBackCallback
    {
        get { return _onBackCallback; }
        set { _onBackCallback = value; }
    }

    private syvelinGui3dTimePickerProControllerEvent _onDeleteCallback = null;
    public syvelinGui3dTimePickerProControllerEvent onDeleteCallback
    {
        get { return _onDeleteCallback; }
        set { _onDeleteCallback = value; }
    }

    private syvelinGui3dTimePickerProControllerEvent _onDaysMaskChangeCallback = null;
    public syvelinGui3dTimePickerProControllerEvent onDaysMaskChangeCallback
    {
        get { return _onDaysMaskChangeCallback; }
        set { _onDaysMaskChangeCallback = value; }
    }

#endregion

    /// <summary>
    /// general
    /// </summary>
    public float titleBarSizeY
    {
        get { return _titleBarSizeY; }
        set { _titleBarSizeY = value; }
    }

    /// <summary>
    /// init event handler
    /// </summary>
    /// <param name="behaviour"></param>
    public void onAwake(MonoBehaviour behaviour)
    {
        // The order matters: the item and children must exist before SetNowDateTime at the end,
        // because the setters redraw _time.
        _behaviour = behaviour;

        GameObject obj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(obj, obj.GetComponent<BoxCollider>(), this);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onActiveCallback += onActive;

        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _baseItem.mesh.Update();

        Vector3 itemPosition = new Vector3(0, 0, -0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = obj.transform;
        _textItem.gameObject.transform.localPosition = itemPosition;

        // The display is rich text, so the color tags from update_gfx_time render. Its mesh is
        // cleared so that only the text shows over the background.
        _time = syvelin.Unity.Gui.System.CreateText();
        _time.item.transform.parent = _baseItem.transform;
        _time.item.name = "_time";
        _time.text.text = "00 : 00";
        _time.text.richText = true;
        _time.text.fontSize *= 3f;
        _time.text.anchor = TextAnchor.MiddleCenter;
        _time.text.color = syvelin.Unity.Gui.System.skin.textColor;

        _time.item.mesh.color = Color.clear;
        _time.item.mesh.Update();

        _time.text.Update();

        // The selector toggles days, allows several at once, and always keeps at least one
        // selected. It stays hidden until useDaysSelector is set.
        _days = syvelin.Unity.Gui.System.CreateDays();
        _days.item.transform.parent = _baseItem.transform;
        _days.toggle = true;
        _days.multiSelection = true;
        _days.alwaysOneSelected = true;
        _days.item.mesh.texture = null;
        _days.item.mesh.color = Color.clear;
        _days.item.mesh.Update();
        _days.item.isActive = false;

        // A user toggle copies the selector's mask into _daysMask before notifying listeners.
        _days.onChangeCallback += (sender) => 
        {
            _daysMask = _days.maskDays;
            if (_onDaysMaskChangeCallback != null)
            {
                _onDaysMaskChangeCallback(this);
            }
        };

        // Shifts DayOfWeek so that bit 0 is Monday and bit 6 is Sunday: Sunday (0) gives 6 % 7 =
        // 6, and Monday (1) gives 7 % 7 = 0. At the start, only today is selected.
        int today = (int)DateTime.Now.DayOfWeek + 6;

        _days.maskDays = 1 << (today % 7);

        _daysMask = _days.maskDays;

        // Every pad digit goes to onNumber, and the pad sits at the item origin until
        // update_presentation places it.
        _numericPad = syvelin.Unity.Gui.System.CreateNumbericPad();
        _numericPad.onNumberCallback += onNumber;
        _numericPad.item.gameObject.name = "_numericPad";
        _numericPad.item.gameObject.transform.parent = obj.transform;
        _numericPad.item.gameObject.transform.localPosition = itemPosition;
        _numericPad.item.mesh.texture = null;
        _numericPad.item.mesh.color = Color.clear;
        _numericPad.item.mesh.Update();

        // Makes each digit button's mesh transparent and skips any null slots.
        foreach (var number in numericPad.numbers)
        {
            if (number != null)
            {
                number.item.mesh.isTrasparent = true;
                number.item.mesh.Update();
            }
        }

        // Must be set before the first update_gfx_time call so that the initial highlight uses the
        // alert color.
        _editRichTextColor = "#" + syvelinMathUtility.ColorToHex(syvelin.Unity.Gui.System.skin.alertColor);

        // Draws the highlighted text directly, because SetNowDateTime changes nothing when the
        // current time is 00:00.
        _currentIndexNumber = 1;
        update_gfx_time(_currentIndexNumber);

        SetNowDateTime();
    }

    /// <summary>
    /// destroy event handler
    /// </summary>
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    /// <summary>
    /// change screen event handler
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    private  void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// change layer event handler
    /// </summary>
    /// <param name="oObj"></param>
    /// <param name="previousLayer"></param>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Copies the new layer to all four children.
        _numericPad.item.layer =
            _textItem.gameObject.layer = 
            oObj.layer;

        _days.item.layer =
        _time.item.layer =
        oObj.layer;
    }

    /// <summary>
    /// size container is changed event handler
    /// </summary>
    /// <param name="oObj"></param>
    /// <param name="newSize"></param>
    /// <param name="previousSize"></param>
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// change transparency event handler
    /// </summary>
    /// <param name="transparency"></param>
    private void onTransparencyChanged(float transparency)
    {
        // Every child gets the container's transparency unchanged.
        _numericPad.item.transparency = _textItem.transparency = transparency;

        _time.item.transparency =
            _days.item.transparency =
            transparency;
    }

    /// <summary>
    /// activation event handler
    /// </summary>
    /// <param name="oObj"></param>
    private void onActive(syvelinIGui3dItem oObj)
    {
        // Each activation restarts entry at the hour tens digit.
        _currentIndexNumber = 1;
        update_gfx_time(_currentIndexNumber);
    }

    #region internal states
    /// <summary>
    /// Writes the pressed digit at the cursor and then moves the cursor on by one. A rejected digit
    /// first lowers the cursor by one, so the increment at the end leaves it in the same place.
    /// </summary>
    private void onNumber(syvelinIGui3dNumericPadProController sender)
    {
        byte hourMax;
        int internalMax;

        if (_useDayTime == true)
        {
            hourMax = 23;
            internalMax = 3;
        }
        else
        {
            hourMax = 99;
            internalMax = 9;
        }

        switch (_currentIndexNumber)
        {
            // The tens digit replaces the old one while the units digit is kept. For example, with
            // hours 15 in day-time mode, pressing 2 gives "25", which is clamped to 23.
            case 1:
                if ((sender.lastNumber  >= 0) && (sender.lastNumber < (internalMax + 1)))
                {
                    string str = _hours.ToString("D2").Substring(1, 1);

                    str = sender.lastNumber + str;

                    _hours = Byte.Parse(str);

                    if (_hours > hourMax)
                    {
                        _hours = hourMax;
                    }

                    update_gfx_time(_currentIndexNumber + 1);
                }
                else
                {
                    _currentIndexNumber -= 1;
                }
                break;

            // When the hour tens digit is 2, the units digit is limited to 0..internalMax (0-3 in
            // day-time mode). Otherwise any digit is accepted, so a tens digit of 1 followed by 7
            // gives 17.
            case 2:
                if (Byte.Parse(_hours.ToString("D2").Substring(0, 1)) == 2)
                {
                    if ((sender.lastNumber >= 0) && (sender.lastNumber < (internalMax + 1)))
                    {
                        string str = _hours.ToString("D2").Substring(0, 1);

                        str = str + sender.lastNumber;

                        _hours = Byte.Parse(str);

                        if (_hours > hourMax)
                        {
                            _hours = hourMax;
                        }

                        update_gfx_time(_currentIndexNumber + 1);
                    }
                    else
                    {
                        _currentIndexNumber -= 1;
                    }
                }
                else
                {
                    string str = _hours.ToString("D2").Substring(0, 1);

                    str = str + sender.lastNumber;

                    _hours = Byte.Parse(str);

                    if (_hours > hourMax)
                    {
                        _hours = hourMax;
                    }

                    update_gfx_time(_currentIndexNumber + 1);
                }
                break;

            case 3:
                // The minute tens digit accepts only 0-5, which keeps the minutes at 59 or below.
                if ((sender.lastNumber >= 0) && (sender.lastNumber < 6))
                {
                    string str = _minutes.ToString("D2").Substring(1, 1);

                    str = sender.lastNumber + str;

                    _minutes = Byte.Parse(str);

                    if (_minutes > 59)
                    {
                        _hours = 59;
                    }

                    update_gfx_time(_currentIndexNumber + 1);
                }
                else
                {
                    _currentIndexNumber -= 1;
                }
                break;

            // The minute units digit is taken without a range check. After that, the highlight
            // returns to the hour tens digit.
            case 4:

                string minuteDigits = _minutes.ToString("D2").Substring(0, 1);

                minuteDigits = minuteDigits + sender.lastNumber;

                _minutes = Byte.Parse(minuteDigits);

                if (_minutes > 59)
                {
                    _hours = 59;
                }

                update_gfx_time(1);
                break;
        }

        // After the minute units digit, the cursor wraps from 5 back to 1.
        _currentIndexNumber += 1;

        if (_currentIndexNumber == 5)
        {
            _currentIndexNumber = 1;
        }
    }
    #endregion

    #region internal helpers
    /// <summary>
    /// Wraps the digit at the given cursor position (1-4) in the edit color, and index 5 draws the
    /// time with no highlight. For example, 09:05 at index 1 renders the "0" in color, followed by
    /// "9 : 05".
    /// </summary>
    private void update_gfx_time(int index)
    {
        switch (index)
        {
            case 1:
                _time.text.text = "<color=" + _editRichTextColor + ">" + _hours.ToString("D2").Substring(0, 1) + "</color>" + _hours.ToString("D2").Substring(1, 1) + " : " + _minutes.ToString("D2");
                break;

            case 2:
                _time.text.text = _hours.ToString("D2").Substring(0, 1) + "<color=" + _editRichTextColor + ">" + _hours.ToString("D2").Substring(1, 1) + "</color> : " + _minutes.ToString("D2");
                break;

            case 3:
                _time.text.text = _hours.ToString("D2") + " : " + "<color=" + _editRichTextColor + ">" + _minutes.ToString("D2").Substring(0, 1) + "</color>" + _minutes.ToString("D2").Substring(1, 1);
                break;

            case 4:
                _time.text.text = _hours.ToString("D2") + " : " + _minutes.ToString("D2").Substring(0, 1) + "<color=" + _editRichTextColor + ">" + _minutes.ToString("D2").Substring(1, 1) + "</color>";
               break;

            case 5:
               _time.text.text = _hours.ToString("D2") + " : " + _minutes.ToString("D2");
                break;
        }
        _time.text.Update();
    }

    /// <summary>
    /// Plain "HH : MM" with no highlight, used by the hour and minute setters.
    /// </summary>
    private void update_time()
    {
        _time.text.text = _hours.ToString("D2") + " : " + _minutes.ToString("D2");
        _time.text.Update();
    }

    private void update_presentation()
    {
        // The background texture repeats once per row height vertically, so an item six rows tall
        // gets a textureSize of (1, 6).
        _baseItem.mesh.textureSize = new Vector2(1, _baseItem.size.y / msUtility.CalculateHeightRow());
        _baseItem.mesh.Update();

        // The days strip is always two rows tall, whether it is visible or not.
        _days.item.size = new Vector3(
            _baseItem.size.x,
            msUtility.CalculateHeightRow() * 2
            );

        // The time display fills the top half. When the days strip is active, the strip takes its
        // height out of that half.
        if (_days.item.isActive == false)
        {
            _time.item.size = new Vector3(
                _baseItem.size.x,
                _baseItem.size.y / 2
                );

            _time.item.transform.localPosition = new Vector3(
                0, 
                0,
               - 0.001f
                );
        }
        else
        {
            _time.item.size = new Vector3(
                _baseItem.size.x,
                _baseItem.size.y / 2 - _days.item.size.y
                );

            _time.item.transform.localPosition = new Vector3(
                0,
                0,
               - 0.001f
                );
        }

        // Places the days strip directly under the time display. For example, with an item 8 high
        // and rows 1 high, the time display is 2 high and the strip starts at y = -2.
        _days.item.transform.localPosition = new Vector3(
            0,
            -_time.item.size.y ,
           - 0.001f
            );

        // Each day button's icon scale and font size are recomputed from its current size.
        foreach (var day in _days.days)
        {
            day.item.mesh.scale = msUtility.CalculateScale(day.item.size, 0.75f);
            day.item.mesh.Update();

            day.text.fontSize = msUtility.CalculateFontSize(day.item.size, msUtility.EFontSize.medium, 1.2f);
            day.text.Update();
        }

        // The pad fills the bottom half, so its y offset works out to -(size.y / 2). For an item 8
        // high, that is -4.
        _numericPad.item.size = new Vector3(
            _baseItem.size.x,
            _baseItem.size.y / 2);

        _numericPad.item.transform.localPosition = new Vector3(
            (_baseItem.size.x - _numericPad.item.size.x) / 2,
            -(_baseItem.size.y - _numericPad.item.size.y),
           - 0.001f
            );
    }
    #endregion
}
