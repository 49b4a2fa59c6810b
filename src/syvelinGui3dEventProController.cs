/*
 * Drives a 3D GUI panel for editing a weekly event time: a title bar with back and delete buttons,
 * a day-of-week selector, a large "HH : MM" readout and a numeric pad. onAwake builds every child
 * widget, parents it under the host GameObject and starts from the current local time. After that,
 * the base item's callbacks re-lay out the children, pass on layer and transparency changes, or
 * reset editing. Pad digits are written one at a time into _hours and _minutes, with
 * _currentIndexNumber choosing the digit and update_gfx_time highlighting it. Back and delete
 * clicks go to the owner's callbacks.
 */
using syvelin.Unity.Gui;
using syvelin.Unity;
using System;
using UnityEngine;

public class syvelinGui3dEventProController : syvelinIGui3dEventProController, syvelinIGui3dBaseController
{
    #region IEventProController

    /// <summary>
    /// Rich-text colour for the digit being edited; onAwake replaces this default with the skin's
    /// alert colour as "#"+hex.
    /// </summary>
    private string _editRichTextColor = "#FFFFFFFF";

    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dTitleBarProController _titleBar;
    private syvelinIGui3dDaysProController _days;
    private syvelinIGui3dNumericPadProController _numericPad;
    private syvelinGui3dMeshText _timeLabel;
    private syvelinGui3dMeshText _time;
    /// <summary>
    /// Read from the skin when the controller is constructed, before onAwake; update_presentation
    /// uses it as the title bar height and as the unit for placing the days row.
    /// </summary>
    private float _titleBarSizeY = syvelin.Unity.Gui.System.skin.titelBarHeight;

    private byte _hours;
    private byte _minutes;
    /// <summary>
    /// Digit cursor for pad input: 1 is the hours tens digit, 2 the hours units, 3 the minutes
    /// tens, 4 the minutes units; onNumber wraps it from 5 back to 1.
    /// </summary>
    private int _currentIndexNumber = 1;

    private syvelinGui3dEventProControllerEvent _onBackCallback;
    private syvelinGui3dEventProControllerEvent _onDeleteCallback;

    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    public float zHeight
    {
        get { return 0; }
    }

    public syvelinIGui3dTitleBarProController titleBar
    {
        get { return _titleBar; }
    }

    public syvelinIGui3dDaysProController days
    {
        get { return _days; }
    }

    public syvelinIGui3dNumericPadProController numericPad
    {
        get { return _numericPad; }
    }

    /// <summary>
    /// Passed straight through to the days widget; SetDateTime writes it with Monday as bit 0 and
    /// Sunday as bit 6.
    /// </summary>
    public int maskDays
    {
        get { return _days.maskDays; }
        set { _days.maskDays = value; }
    }

    public byte hours
    {
        get { return _hours; }
        set
        {
            // The comparison runs before clamping, so assigning 30 while _hours is 23 still takes
            // this branch and ends at 23 with a redraw; assigning the current value changes
            // nothing and keeps the cursor where it is.
            if (_hours != value)
            {
                _hours = value;
                if (_hours > 23)
                {
                    _hours = 23;
                }

                // update_time writes the plain text, and update_gfx_time then overwrites it with
                // the hours tens digit highlighted, because any external change restarts entry at
                // the first digit.
                update_time();
                _currentIndexNumber = 1;
                update_gfx_time(_currentIndexNumber);
            }
        }
    }

    public byte minutes
    {
        get { return _minutes; }
        set
        {
            // Same pattern as hours: clamp to 59, redraw, and move the cursor back to the hours
            // tens digit.
            if (_minutes != value)
            {
                _minutes = value;
                if (_minutes > 59)
                {
                    _minutes = 59;
                }

                update_time();
                _currentIndexNumber = 1;
                update_gfx_time(_currentIndexNumber);
            }
        }
    }

    public void SetNowDateTime()
    {
        DateTime now = DateTime.Now;

        // DayOfWeek counts Sunday as 0; adding 6 and taking the result mod 7 shifts the count so
        // Monday becomes 0 and Sunday 6. For example, Wednesday (3) gives 9 % 7 = 2 and a mask of
        // 1 << 2 = 4, since % binds tighter than <<.
        int oShiftDays = ((int)now.DayOfWeek) + 6;

        _days.maskDays = 1 << oShiftDays % 7;

        // These go through the property setters, so the readout is refreshed only when the value
        // actually differs from the stored one.
        hours = (byte)now.Hour;
        minutes = (byte)now.Minute;
    }

    /// <summary>
    /// Same mapping as SetNowDateTime, but for a supplied date; only one day bit is set, so any
    /// earlier multi-day selection is replaced.
    /// </summary>
    public void SetDateTime(DateTime date)
    {
        int oShiftDays = ((int)date.DayOfWeek) + 6;

        _days.maskDays = 1 << oShiftDays % 7;

        hours = (byte)date.Hour;
        minutes = (byte)date.Minute;
    }

    public void Update()
    {
        update_presentation();
    }

    public syvelinGui3dEventProControllerEvent onBackCallback
    {
        get { return _onBackCallback; }
        set { _onBackCallback = value; }
    }

    public syvelinGui3dEventProControllerEvent onDeleteCallback
    {
        get { return _onDeleteCallback; }
        set { _onDeleteCallback = value; }
    }

    public float titleBarSizeY
    {
        get { return _titleBarSizeY; }
        set { _titleBarSizeY = value; }
    }

    #region MonoBehaviour
    /// <summary>
    /// Each child's construction reads the skin and the host GameObject, so this must run before
    /// any other member is used. _editRichTextColor is set before the first update_gfx_time, and
    /// SetNowDateTime comes last because it needs _days to exist.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        GameObject gameObject;

        _behaviour = behaviour;
        gameObject = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // The host must carry a BoxCollider; the item's screen, layer, size, transparency and
        // active events are wired to the handlers below.
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onActiveCallback += onActive;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        // A small negative z shared by every child so they sit just off the background plane along
        // z.
        Vector3 offset = new Vector3(0, 0, -0.001f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;

        _textItem.gameObject.transform.parent = gameObject.transform;
        _textItem.gameObject.transform.localPosition = offset;

        _titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
        _titleBar.label = "EVENT";
        _titleBar.item.gameObject.name = "_titleBar";
        _titleBar.item.gameObject.transform.parent = gameObject.transform;
        _titleBar.item.gameObject.transform.localPosition = offset;
        _titleBar.item.mesh.color = Color.black;
        // With the texture cleared, the title bar shows as a plain black strip.
        _titleBar.item.mesh.texture = null;

        syvelinIGui3dButtonProController cancel = _titleBar.buttonLeft;
        cancel.item.isActive = true;
        cancel.toggle = false;
        Vector4 texture;
        // The icon atlas returns a Vector4: xy is the size of the sub-texture and zw its offset,
        // unpacked into textureSize and textureOffset.
        texture = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
        cancel.item.mesh.textureSize = new Vector3(texture.x, texture.y);
        cancel.item.mesh.textureOffset = new Vector3(texture.z, texture.w);
        cancel.item.mesh.scale = new Vector3(0.5f, 0.5f, 0);
        // Visual state handling for the back button: selected swaps in the selected-icon atlas,
        // long press dims the label to half the text colour, and not-selected and disabled restore
        // the normal atlas.
        cancel.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
            switch (eState)
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                    break;
                case syvelinGui3dButtonProController.EGfxState.LongDown:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                    sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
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
                default:
                    break;
            }
        };
        cancel.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
        {
            if (_onBackCallback != null)
            {
                _onBackCallback(this);
            }
        };

        syvelinIGui3dButtonProController select = _titleBar.buttonRight;
        select.item.isActive = true;
        select.toggle = false;
        texture = syvelin.Unity.Gui.System.skin.icons.Get("delete");
        select.item.mesh.textureSize = new Vector3(texture.x, texture.y);
        select.item.mesh.textureOffset = new Vector3(texture.z, texture.w);
        select.item.mesh.scale = new Vector3(0.5f, 0.5f, 0);
        // Same handling as the back button, except that the selected state tints the delete icon
        // with the alert colour.
        select.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
            switch (eState)
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.alertColor;
                    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                    break;
                case syvelinGui3dButtonProController.EGfxState.LongDown:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                    sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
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
                default:
                    break;
            }
        };
        select.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
        {
            if (_onDeleteCallback != null)
            {
                _onDeleteCallback(this);
            }
        };

        _days = syvelin.Unity.Gui.System.CreateDays();
        _days.toggle = true;
        // Toggling together with alwaysOneSelected keeps at least one day selected in the mask.
        _days.alwaysOneSelected = true;
        _days.text.text = msUtility.Translate("Days");
        _days.text.color = syvelin.Unity.Gui.System.skin.textColor;
        _days.item.gameObject.name = "_days";
        _days.item.gameObject.transform.parent = gameObject.transform;
        _days.item.gameObject.transform.localPosition = offset;
        _days.item.mesh.isTrasparent = true;

        _timeLabel = new syvelinGui3dMeshText(0);
        _timeLabel.Init();
        _timeLabel.gameObject.name = "_timeLabel";
        _timeLabel.text = msUtility.Translate("Time");
        _timeLabel.anchor = TextAnchor.UpperCenter;
        _timeLabel.color = syvelin.Unity.Gui.System.skin.textDisabledColor;

        _timeLabel.gameObject.transform.parent = gameObject.transform;
        _timeLabel.gameObject.transform.localPosition = offset;

        _time = new syvelinGui3dMeshText(0);
        _time.Init();
        _time.gameObject.name = "_time";
        _time.text = "00 : 00";
        // Rich text lets the <color> tags from update_gfx_time render; the readout is drawn at
        // three times the default font size.
        _time.richText = true;
        _time.fontSize *= 3;
        _time.anchor = TextAnchor.UpperCenter;
        _time.color = syvelin.Unity.Gui.System.skin.textColor;

        _time.gameObject.transform.parent = gameObject.transform;
        _time.gameObject.transform.localPosition = offset;

        _numericPad = syvelin.Unity.Gui.System.CreateNumbericPad();
        // Every pad press is routed to onNumber, which edits the time digit by digit.
        _numericPad.onNumberCallback += onNumber;
        _numericPad.item.gameObject.name = "_numericPad";
        _numericPad.item.gameObject.transform.parent = gameObject.transform;
        _numericPad.item.gameObject.transform.localPosition = offset;
        _numericPad.item.mesh.isTrasparent = true;

        _editRichTextColor = "#" + syvelinMathUtility.ColorToHex(syvelin.Unity.Gui.System.skin.alertColor);

        _currentIndexNumber = 1;
        update_gfx_time(_currentIndexNumber);

        SetNowDateTime();
    }

    /// <summary>
    /// Releases the text item and the base item built in onAwake.
    /// </summary>
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }
    #endregion MonoBehaviour

    #region item Callback
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// The chained assignment copies the host's new layer onto every child, so all the children
    /// render and collide on the same layer as the panel.
    /// </summary>
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _titleBar.item.layer =
        _days.item.layer =
        _time.gameObject.layer =
        _timeLabel.gameObject.layer =
        _numericPad.item.layer =
        _textItem.gameObject.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Applies one transparency value to every child so the panel fades as a unit.
    /// </summary>
    void onTransparencyChanged(float transparency)
    {
        _titleBar.item.transparency =
        _days.item.transparency =
        _time.transparency =
        _timeLabel.transparency =
        _numericPad.item.transparency =
        _textItem.transparency = transparency;
    }

    /// <summary>
    /// Reactivating the panel restarts digit entry at the hours tens digit.
    /// </summary>
    void onActive(syvelinIGui3dItem oObj)
    {
        _currentIndexNumber = 1;
        update_gfx_time(_currentIndexNumber);
    }
    #endregion item Callback

    #region NumericPad Callback

    /// <summary>
    /// Rejected digits decrement the cursor, and the increment at the end brings it back, so the
    /// same position waits for another digit. The tens digit of hours takes 0–2, the units take 0–3
    /// only after a 2, and the tens of minutes take 0–5. Example: hours 14, cursor 1, press 2 gives
    /// "2"+"4" = 24, clamped to 23, and the cursor moves to 2.
    /// </summary>
    void onNumber(syvelinIGui3dNumericPadProController sender)
    {
        switch (_currentIndexNumber)
        {
            case 1:
                if (sender.lastNumber >= 0 && sender.lastNumber < 3)
                {
                    string text = sender.lastNumber.ToString();
                    // Keeps the existing units digit, so typing the tens digit alone already
                    // yields a complete hour.
                    text += _hours.ToString("D2").Substring(1, 1);
                    _hours = byte.Parse(text);
                    if (_hours > 23)
                    {
                        _hours = 23;
                    }

                    update_gfx_time(_currentIndexNumber + 1);
                }
                else
                {
                    _currentIndexNumber--;
                }
                break;
            case 2:
                // Reads the tens digit just entered: after a 2, only units 0–3 are allowed,
                // keeping the hour at or below 23.
                if (byte.Parse(_hours.ToString("D2").Substring(0, 1)) == 2)
                {
                    if (sender.lastNumber >= 0 && sender.lastNumber < 4)
                    {
                        string text = _hours.ToString("D2").Substring(0, 1);
                        text += sender.lastNumber;
                        _hours = byte.Parse(text);
                        if (_hours > 23)
                        {
                            _hours = 23;
                        }

                        update_gfx_time(_currentIndexNumber + 1);
                    }
                    else
                    {
                        _currentIndexNumber--;
                    }
                }
                else
                {
                    // A tens digit of 0 or 1 allows any units digit, giving at most 19.
                    string text = _hours.ToString("D2").Substring(0, 1);
                    text += sender.lastNumber;
                    _hours = byte.Parse(text);
                    if (_hours > 23)
                    {
                        _hours = 23;
                    }

                    update_gfx_time(_currentIndexNumber + 1);
                }
                break;
            case 3:
                if (sender.lastNumber >= 0 && sender.lastNumber < 6)
                {
                    string text = sender.lastNumber.ToString();
                    text += _minutes.ToString("D2").Substring(1, 1);
                    _minutes = byte.Parse(text);
                    if (_minutes > 59)
                    {
                        _hours = 59;
                    }

                    update_gfx_time(_currentIndexNumber + 1);
                }
                else
                {
                    _currentIndexNumber--;
                }
                break;
            case 4:
                {
                    string text = _minutes.ToString("D2").Substring(0, 1);
                    text += sender.lastNumber;
                    _minutes = byte.Parse(text);
                    if (_minutes > 59)
                    {
                        _hours = 59;
                    }

                    // After the last minute digit the highlight goes back to the hours tens digit,
                    // matching the cursor wrap from 5 to 1 below.
                    update_gfx_time(1);
                }
                break;
            default:
                break;
        }

        _currentIndexNumber++;
        if (_currentIndexNumber == 5)
        {
            _currentIndexNumber = 1;
        }
    }
    #endregion NumericPad Callback

    #region private
    /// <summary>
    /// Rebuilds the readout with the digit at index (1–4, same meaning as the cursor) wrapped in a
    /// colour tag; index 5 shows no highlight. Example: 09:45 with index 3 renders "09 :
    /// &lt;color=…&gt;4&lt;/color&gt;5".
    /// </summary>
    private void update_gfx_time(int index)
    {
        switch (index)
        {
            case 1:
                _time.text = "<color=" + _editRichTextColor + ">" + _hours.ToString("D2").Substring(0, 1) + "</color>" + _hours.ToString("D2").Substring(1, 1) + " : " + _minutes.ToString("D2");
                break;
            case 2:
                _time.text = _hours.ToString("D2").Substring(0, 1) + "<color=" + _editRichTextColor + ">" + _hours.ToString("D2").Substring(1, 1) + "</color> : " + _minutes.ToString("D2");
                break;
            case 3:
                _time.text = _hours.ToString("D2") + " : <color=" + _editRichTextColor + ">" + _minutes.ToString("D2").Substring(0, 1) + "</color>" + _minutes.ToString("D2").Substring(1, 1);
                break;
            case 4:
                _time.text = _hours.ToString("D2") + " : " + _minutes.ToString("D2").Substring(0, 1) + "<color=" + _editRichTextColor + ">" + _minutes.ToString("D2").Substring(1, 1) + "</color>";
                break;
            case 5:
                _time.text = _hours.ToString("D2") + " : " + _minutes.ToString("D2");
                break;
            default:
                break;
        }

        _time.Update();
    }

    private void update_time()
    {
        _time.text = _hours.ToString("D2") + " : " + _minutes.ToString("D2");
        _time.Update();
    }

    /// <summary>
    /// Lays the children out top-down inside the base size, with every child using the full base
    /// width: the title bar at y 0 with height _titleBarSizeY, the days row at minus twice that
    /// with height 0.2, and the pad filling the bottom 40%. The time label and readout go into the
    /// gap between the days row and the pad.
    /// </summary>
    private void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        Vector3 size = _baseItem.size;
        // Keeps the text item's z so every child stays at the shared offset depth.
        Vector3 both = _textItem.transform.localPosition;

        both.x = 0;
        both.y = 0;
        size.y = _titleBarSizeY;
        _titleBar.item.size = size;
        _titleBar.item.transform.localPosition = both;

        both.y = -(size.y * 2);
        size.y = 0.2f;
        _days.text.offset = new Vector3(0, size.y / 1.5f, 0);
        _days.item.size = size;
        _days.item.transform.localPosition = both;

        // With base height H, the pad's y is -(H - 0.4H) = -0.6H.
        size.y = _baseItem.size.y * 0.4f;
        both.x = 0;
        both.y = -(_baseItem.size.y - size.y);
        _numericPad.item.size = size;
        _numericPad.item.transform.localPosition = both;

        // Gap between the pad's y and the days row's y plus its height. Example: H = 2 and title
        // bar 0.1 put the days row at -0.2 with height 0.2 and the pad at -1.2, so remainder = 1.2
        // - 0.4 = 0.8.
        float remainder = -both.y - (-_days.item.transform.localPosition.y + _days.item.size.y);

        _timeLabel.containerSize = _baseItem.size;
        // Offsets are measured up from the pad: with the numbers above, the label lands at -1.2 +
        // 0.64 = -0.56 and the readout at -1.2 + 0.48 = -0.72.
        _timeLabel.offset = new Vector3(0, both.y + remainder * 0.8f, 0);
        _timeLabel.Update();

        _time.containerSize = _baseItem.size;
        _time.offset = new Vector3(0, both.y + remainder * 0.6f, 0);
        _time.Update();
    }
    #endregion private
    #endregion IEventProController
}
