/*
 * Drives one summary row of a scheduled event in the 3D GUI. The row shows a time readout in a
 * bordered box, a strip of weekday letters highlighted by a bit mask, an on/off switch, an
 * optional mode dropdown, and a read-only copy of a device row on the left. onAwake must run
 * first: it builds every child part under the host GameObject and routes size, screen, layer and
 * transparency changes of the base item to the layout and propagation handlers. An AddComponent
 * overload then attaches the device row. For most row types a click on that row opens a
 * full-screen overlay holding an editable copy, whose changes are written back to the summary row
 * and to _actualValue, the string that GetValue returns. Property setters redraw only the part
 * they affect, and four callbacks report time clicks, value edits, switch state and mode picks
 * back to the owner.
 */
using System.Collections.Generic;
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;
using UnityEngine;

/// <summary>
/// onAwake receives the host MonoBehaviour, and every child part is attached under its GameObject,
/// so the host's transform, layer and collider define the row.
/// </summary>
public class syvelinGui3dEveEventSummaryProController : syvelinIGui3dEveEventSummaryProController, syvelinIGui3dBaseController
{
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinGui3dMeshText _textDays;
    /// <summary>
    /// Two endpoints of the underline drawn by _lines. update_presentation rewrites them so the
    /// line spans the row width at y = -size.y.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[2];
    /// <summary>
    /// One colour per endpoint, filled with the skin's eve line colour in onAwake and passed with
    /// the points to SetMixedLine.
    /// </summary>
    private Color[] _linesColors = new Color[2];
    private syvelinIGui3dButtonProController _component;
    private syvelinIGui3dButtonProController _itemDisable;
    private syvelinIGui3dLineBorderProController _lineBorder;
    private syvelinIGui3dBaseController _componentChildren;
    private syvelinIGui3dEvePopUpProController _popUp;
    private syvelinIGui3dButtonProController _editButton;
    private syvelinIGui3dDropDownProController _modeSelector;
    private syvelinGui3dMeshChart _lines;
    /// <summary>
    /// Bit i (0..6) marks character i of _daysNames as selected. update_gfx_days reads only these
    /// seven bits.
    /// </summary>
    private int _maskDays = 0;
    private byte _hours = 0;
    private byte _minutes = 0;
    private bool _disable;
    /// <summary>
    /// Index into the five entries added to _modeSelector. A user pick of 0 fills in a clock time,
    /// and any other index resets the time to 00:00.
    /// </summary>
    private byte _mode = 0;
    private bool _isModeEnable = false;
    private syvelinGui3dEveEventSummaryProControllerEvent _onEditTimeCallback;
    private syvelinGui3dEveEventSummaryProControllerEvent _onEditValueCallback;
    private syvelinGui3dEveEventSummaryProControllerEvent _onStateCallback;
    private syvelinGui3dEveEventSummaryProControllerEvent _onModeCallback;
    /// <summary>
    /// Colour used inside the rich-text tag of each selected day. onAwake replaces it with '#' plus
    /// the hex form of the skin's text colour, while unselected days keep the disabled colour of
    /// _textDays.
    /// </summary>
    private string _editRichTextColor = "#FFFFFFFF";
    /// <summary>
    /// Concatenated upper-cased short day names, built once in onAwake with the first entry of
    /// GetShortDays moved to the end.
    /// </summary>
    private string _daysNames = "";
    /// <summary>
    /// Last value string returned by GetValue. Its format depends on which AddComponent overload
    /// ran: a selected index, a packed colour in decimal, a seeker value as an int, or the fixed
    /// '1'.
    /// </summary>
    private string _actualValue = "";
    private Color32 _lineColor = Color.gray;

    public Color32 lineColor {
        get { return _lineColor; }
        // The setter writes through to _lineBorder, so it must not be used before onAwake has
        // created the border.
        set
        {
            _lineColor = value;
            _lineBorder.lineColor = value;
        }
    }

    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    /// <summary>
    /// Always 0: the row reports no depth of its own.
    /// </summary>
    public float zHeight { get { return 0; } }

    public int maskDays
    {
        get { return _maskDays; }
        set
        {
            // Redraws the day strip only when the mask changes. For example, 5 (binary 101)
            // highlights days 0 and 2.
            if (_maskDays != value) {
                _maskDays = value;
                update_gfx_days();
            }
        }
    }

    public byte hours
    {
        get { return _hours; }
        set
        {
            // The change check runs before the clamp. Writing 30 stores 23 and redraws, and
            // writing 30 again compares 23 with 30, so it clamps and redraws again.
            if (_hours != value) {
                _hours = value;

                if (_hours > 23) {
                    _hours = 23;
                }

                update_gfx_time();
            }
        }
    }

    public byte minutes
    {
        get { return _minutes; }
        set
        {
            if (_minutes != value) {
                // Same clamp as hours: 75 is stored as 59 and redrawn as '59'.
                _minutes = value;

                if (_minutes > 59) {
                    _minutes = 59;
                }

                update_gfx_time();
            }
        }
    }

    public bool disable
    {
        get { return _disable; }
        set
        {
            // onStateCallback fires only on an actual change, after the switch and text colour
            // have been redrawn, so a handler sees the new state.
            if (_disable != value) {
                _disable = value;
                update_gfx_state();

                if (_onStateCallback != null) {
                    _onStateCallback(this);
                }
            }
        }
    }

    public byte mode
    {
        get { return _mode; }
        set
        {
            // This setter has no change check and never touches the time or calls onModeCallback
            // itself. The null guard covers calls made before onAwake has created the dropdown.
            _mode = value;

            if (_modeSelector != null) {
                _modeSelector.selectedItem = _mode;
                _modeSelector.Update();
            }
        }
    }

    public bool isModeEnable
    {
        get { return _isModeEnable; }
        set
        {
            // Re-lays out even when the value is unchanged, because update_presentation decides
            // the switch width and whether the dropdown is shown.
            _isModeEnable = value;
            update_presentation();
        }
    }

    public void Update()
    {
        // Full redraw of time, days, switch state and layout. onAwake runs the first three itself
        // but not update_presentation.
        update_gfx_time();
        update_gfx_days();
        update_gfx_state();
        update_presentation();
    }

    public syvelinGui3dEveEventSummaryProControllerEvent onEditTimeCallback
    {
        // Fires when the base item is clicked; see onEditTime.
        get { return _onEditTimeCallback; }
        set { _onEditTimeCallback = value; }
    }

    public syvelinGui3dEveEventSummaryProControllerEvent onEditValueCallback
    {
        // Fires when an edit overlay is dismissed by a click on it, when the colour pop-up closes,
        // and on each tuner value change.
        get { return _onEditValueCallback; }
        set { _onEditValueCallback = value; }
    }

    public syvelinGui3dEveEventSummaryProControllerEvent onStateCallback
    {
        // Fires from the disable setter whenever the state actually flips, including flips made by
        // the switch.
        get { return _onStateCallback; }
        set { _onStateCallback = value; }
    }

    public syvelinGui3dEveEventSummaryProControllerEvent onModeCallback
    {
        // Fires after a user pick in the mode dropdown has updated mode and the time.
        get { return _onModeCallback; }
        set { _onModeCallback = value; }
    }

    #region syvelinIGui3dBaseController
    /// <summary>
    /// Builds the child parts in a fixed order. _lineBorder must exist before update_gfx_time or
    /// the lineColor setter can run. _textDays, _itemDisable, _modeSelector and _lines must all
    /// exist before the closing redraws and before any later update_presentation.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject item = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // The base item is initialised with the host's BoxCollider, and its click callback is
        // routed to onEditTime below.
        _baseItem.Init(item, item.GetComponent<BoxCollider>(), this);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.selectionCallbacks.onClickedCallback += onEditTime;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;

        // Overlay parts are shifted by -0.001 in z relative to the background so they do not share
        // its depth.
        Vector3 offset = new Vector3(0, 0, -0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = item.transform;
        _textItem.gameObject.transform.localPosition = offset;

        _lineBorder = syvelin.Unity.Gui.System.CreateLineBorder();
        _lineBorder.item.gameObject.name = "_lineBorder";
        _lineBorder.item.gameObject.transform.parent = item.transform;
        _lineBorder.item.gameObject.transform.localPosition = offset;
        // Enlarges the time text and tightens its line spacing. update_presentation later
        // recomputes fontSize from the border size.
        _lineBorder.text.fontSize *= 1.5f;
        _lineBorder.text.lineSpacing = 0.8f;
        _lineBorder.text.text = "";
        _lineBorder.text.richText = true;
        _lineBorder.text.Update();
        _lineBorder.lineColor = _lineColor;
        _lineBorder.steps = 10;

        string[] shortDays = syvelin.Unity.Gui.System.GetShortDays();
        // Appends entries 1..n-1 first and entry 0 last. With one-letter names, bit 0 of maskDays
        // maps to shortDays[1] and bit 6 to shortDays[0].
        for (int i = 1; i < shortDays.Length; i++) {
            _daysNames += shortDays[i].ToUpper();
        }
        _daysNames += shortDays[0].ToUpper();

        _textDays = new syvelinGui3dMeshText();
        _textDays.Init();
        _textDays.gameObject.name = "_textDays";
        _textDays.text = _daysNames;
        _textDays.anchor = TextAnchor.MiddleLeft;
        // Base colour for unselected days. Selected days get a colour tag in update_gfx_days,
        // which needs richText enabled below.
        _textDays.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _textDays.lineSpacing = 0.8f;
        _textDays.gameObject.transform.parent = item.transform;
        _textDays.gameObject.transform.localPosition = offset;
        _textDays.richText = true;

        // _component is an invisible button, with a transparent colour and no texture. It becomes
        // the click target and the parent of the device row attached by AddComponent.
        _component = syvelin.Unity.Gui.System.CreateButton();
        _component.item.gameObject.name = "_component";
        _component.item.gameObject.transform.parent = item.transform;
        _component.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _component.item.mesh.color = new Color(0, 0, 0, 0);
        _component.item.mesh.texture = null;
        _component.text.text = "";
        _component.text.Update();
        _component.item.mesh.Update();

        // _itemDisable is a toggle used as the on/off switch. Its selected state is always written
        // as the inverse of disable by update_gfx_state.
        _itemDisable = syvelin.Unity.Gui.System.CreateButton();
        _itemDisable.item.gameObject.name = "_itemDisable";
        _itemDisable.item.gameObject.transform.parent = item.transform;
        _itemDisable.item.gameObject.transform.localPosition = offset;
        _itemDisable.label = "";
        _itemDisable.toggle = true;
        _itemDisable.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        // Icon rectangles come back as a Vector4 holding texture size in x and y and texture
        // offset in z and w.
        Vector4 textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("switch_off");
        _itemDisable.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        _itemDisable.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        _itemDisable.item.mesh.color = Color.white;
        // Swaps the switch icon as the toggle's graphic state changes. Selected shows the on icon
        // in the selection colour, and any other state shows the off icon in white.
        _itemDisable.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eGfxState) {
            if (eGfxState == syvelinGui3dButtonProController.EGfxState.Selected) {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("switch_on");
                _itemDisable.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _itemDisable.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _itemDisable.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            } else {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("switch_off");
                _itemDisable.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _itemDisable.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _itemDisable.item.mesh.color = Color.white;
            }
        };

        // Every press ends in the disable setter through onDisableSelection.
        _itemDisable.onSelectCallback += onDisableSelection;

        _modeSelector = syvelin.Unity.Gui.System.CreateDropDown();
        _modeSelector.item.name = "_modeSelector";
        _modeSelector.item.transform.parent = item.transform;

        // Five entries in this order: timer, sunrise plus, sunrise minus, sunset plus, sunset
        // minus. Their indices are the values of mode.
        _modeSelector.AddItem("", IconModel.TimerIcon.Icon, new Vector4(IconModel.TimerIcon.IconTextureSize.x, IconModel.TimerIcon.IconTextureSize.y, IconModel.TimerIcon.IconTextureOffset.x, IconModel.TimerIcon.IconTextureOffset.y));
        _modeSelector.AddItem("", IconModel.SunrisePlus.Icon, new Vector4(IconModel.SunrisePlus.IconTextureSize.x, IconModel.SunrisePlus.IconTextureSize.y, IconModel.SunrisePlus.IconTextureOffset.x, IconModel.SunrisePlus.IconTextureOffset.y));
        _modeSelector.AddItem("", IconModel.SunriseMinus.Icon, new Vector4(IconModel.SunriseMinus.IconTextureSize.x, IconModel.SunriseMinus.IconTextureSize.y, IconModel.SunriseMinus.IconTextureOffset.x, IconModel.SunriseMinus.IconTextureOffset.y));
        _modeSelector.AddItem("", IconModel.SunsetPlus.Icon, new Vector4(IconModel.SunsetPlus.IconTextureSize.x, IconModel.SunsetPlus.IconTextureSize.y, IconModel.SunsetPlus.IconTextureOffset.x, IconModel.SunsetPlus.IconTextureOffset.y));
        _modeSelector.AddItem("", IconModel.SunsetMinus.Icon, new Vector4(IconModel.SunsetMinus.IconTextureSize.x, IconModel.SunsetMinus.IconTextureSize.y, IconModel.SunsetMinus.IconTextureOffset.x, IconModel.SunsetMinus.IconTextureOffset.y));
        _modeSelector.selectedItem = 0;
        // Only the selected icon is shown: the arrow is hidden here and the background is cleared
        // below.
        _modeSelector.Arrow.item.isActive = false;
        _modeSelector.Update();

        // A user pick writes _hours and _minutes directly, bypassing their setters. Index 0 seeds
        // the time with the current local time plus two minutes, so 13:59 becomes 14:01. Any other
        // index resets it to 00:00.
        _modeSelector.onSelectionChangedCallback += delegate (syvelinIGui3dDropDownProController a) {
            _mode = (byte)_modeSelector.selectedItem;

            if (_mode != 0) {
                _hours = _minutes = 0;
            }
            else {
                System.DateTime cnow = System.DateTime.Now.AddMinutes(2);
                _hours = (byte)cnow.Hour;
                _minutes = (byte)cnow.Minute;
            }

            // Redraws the time before the owner is notified, so the callback sees the new values.
            update_gfx_time();

            if (_onModeCallback != null) {
                _onModeCallback(this);
            }
        };
        _modeSelector.item.mesh.texture = null;
        _modeSelector.item.mesh.color = Color.clear;
        // Hidden unless mode is enabled. update_presentation sets this again on every layout.
        _modeSelector.item.isActive = _isModeEnable;

        _lines = new syvelinGui3dMeshChart();
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = item.transform;
        _lines.gameObject.transform.localPosition = offset;
        _lines.gameObject.transform.Rotate(0, 0, 90);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.white;

        for (int i = 0; i < _linesColors.Length; i++) {
            _linesColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _linesPoints[i] = Vector3.zero;
        }

        // Computed after the skin is available and before update_gfx_days, which embeds it in each
        // selected day's tag.
        _editRichTextColor = "#" + syvelinMathUtility.ColorToHex(syvelin.Unity.Gui.System.skin.textColor);

        // Initial redraw of time, days and switch. Layout waits for the first update_presentation
        // call.
        update_gfx_time();
        update_gfx_days();
        update_gfx_state();
    }

    public void onDestroy()
    {
        // Releases the chart, both mesh texts and the base item through their Term methods.
        _lines.Term();
        _textDays.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Copies the host's new layer to every child part, including any attached device row, so
        // all of them render on the same layer.
        if (_componentChildren != null) {
            _componentChildren.item.layer = oObj.layer;
        }

        _lines.gameObject.layer = _component.item.layer = _itemDisable.item.layer = _modeSelector.item.layer = _lineBorder.item.layer = _textDays.gameObject.layer = _textItem.gameObject.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        // Applies the same transparency to every child part and to the attached device row, so the
        // row fades as one.
        if (_componentChildren != null) {
            _componentChildren.item.transparency = transparency;
        }

        _lines.transparency = _component.item.transparency = _itemDisable.item.transparency = _modeSelector.item.transparency = _lineBorder.item.transparency = _textDays.transparency = _textItem.transparency = transparency;
    }
    #endregion

    #region Events
    void onEditTime(syvelinSelectionManager.SelectionData oData)
    {
        // Only reports the click. The time itself is changed through the hours and minutes
        // setters.
        if (_onEditTimeCallback != null)
            _onEditTimeCallback(this);
    }

    void onDisableSelection(syvelinIGui3dButtonProController sender)
    {
        // The switch shows selected for an active event, so disable is its inverse. The setter
        // then writes _itemDisable.selected back and fires onStateCallback if the state changed.
        disable = !sender.selected;
    }
    #endregion

    #region Gfx
    void update_gfx_state()
    {
        // Greys the time text when disabled.
        if (_disable)
            _lineBorder.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
        else
            _lineBorder.text.color = syvelin.Unity.Gui.System.skin.textColor;

        _lineBorder.text.Update();
        // Keeps the toggle consistent with _disable: disable = true leaves the switch unselected.
        _itemDisable.selected = !_disable;
    }

    void update_gfx_time()
    {
        // Two-digit, zero-padded time: hours 7 and minutes 5 give '07 : 05'.
        _lineBorder.text.text = _hours.ToString("D2") + " : " + _minutes.ToString("D2");
        _lineBorder.text.Update();
    }

    void update_gfx_days()
    {
        // Rebuilds the strip from scratch each time.
        _textDays.text = "";

        // For each of seven days, bit i selects whether character i of _daysNames is wrapped in a
        // colour tag. Every day is followed by a space. With mask 5, only days 0 and 2 are tagged.
        for (int i = 0; i < 7; i++) {
            int value = 1 << i;

            if ((_maskDays & value) == value)
                _textDays.text += "<color=" + _editRichTextColor + ">" + _daysNames[i] + "</color> ";
            else
                _textDays.text += _daysNames[i] + " ";
        }

        _textDays.Update();
    }

    /// <summary>
    /// Lays out every part from the base item's size. It runs on size and screen changes, when
    /// isModeEnable is set, from Update, and after each AddComponent.
    /// </summary>
    void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        Vector3 newTextScale = Vector3.one;
        Vector3 size = _baseItem.size;
        Vector3 pos = _textItem.transform.localPosition;

        // Fractions of the row width: 0.3 for the device area and for the switch area, 0.2 for the
        // time box.
        float maxBorderScale = 0.3f;
        float cx = 0.2f;

        float scaleX = size.x * maxBorderScale / size.y;

        const float c_EveEventOffsetLineBorder = 0.15f;
        const float c_EveEventOffsetTextDays = 0.525f;

        if (scaleX >= 1)
            newTextScale.x /= scaleX;
        else
            newTextScale.y *= scaleX;

        // The time box is 0.2 of the width and 0.7 of the height, placed at x = 0.3 of the width
        // and moved by -0.15 of the height. A 10 x 2 row gives a 2 x 1.4 box at (3, -0.3).
        _lineBorder.item.size = new Vector3(size.x * cx, size.y * 0.7f);
        pos = _lineBorder.item.transform.localPosition;
        pos.x = size.x * maxBorderScale;
        pos.y = size.y * -c_EveEventOffsetLineBorder;
        _lineBorder.item.transform.localPosition = pos;
        // Font size is recalculated from the new box size, replacing the enlarged size set in
        // onAwake.
        _lineBorder.text.fontSize = msUtility.CalculateFontSize(_lineBorder.item.size, msUtility.EFontSize.medium, 2.0f);
        _lineBorder.text.Update();

        _textDays.containerSize = size;
        // The day strip starts at 0.525 of the width, for example 5.25 on a 10-wide row.
        _textDays.offset = new Vector3(size.x * c_EveEventOffsetTextDays, 0, 0);
        _textDays.Update();

        // With mode enabled, the switch takes half of the 0.3 share and the dropdown a square a
        // quarter of it wide. On a 10 x 2 row the switch is 1.5 wide at x 8.5, and the dropdown is
        // 0.75 square at x 7.75 and y -(2 - 0.75) / 2 = -0.625.
        if (_isModeEnable) {
            _itemDisable.item.size = new Vector3(size.x * maxBorderScale / 2f, size.y);
            _itemDisable.item.mesh.scale = msUtility.CalculateScale(_itemDisable.item.size, 0.75f);
            pos = _itemDisable.item.transform.localPosition;
            pos.x = size.x - _itemDisable.item.size.x;
            pos.y = 0;
            pos.z = -0.001f;
            _itemDisable.item.transform.localPosition = pos;
            _itemDisable.item.mesh.Update();

            _modeSelector.item.size = new Vector3(size.x * maxBorderScale / 4f, size.x * maxBorderScale / 4f);
            pos = _modeSelector.item.transform.localPosition;
            pos.x = size.x - _modeSelector.item.size.x - _itemDisable.item.size.x;
            pos.y = -(_baseItem.size.y - _modeSelector.item.size.y) / 2f;
            pos.z = -0.001f;
            _modeSelector.item.transform.localPosition = pos;
            _modeSelector.Update();
        }
        else {
            // Without mode, the switch gets the full 0.3 share: 3 wide at x 7 on a 10-wide row.
            _itemDisable.item.size = new Vector3(size.x * maxBorderScale, size.y);
            _itemDisable.item.mesh.scale = msUtility.CalculateScale(_itemDisable.item.size, 0.75f);
            pos = _itemDisable.item.transform.localPosition;
            pos.x = size.x - _itemDisable.item.size.x;
            pos.y = 0;
            pos.z = -0.001f;
            _itemDisable.item.transform.localPosition = pos;
            _itemDisable.item.mesh.Update();
        }
        _modeSelector.item.isActive = _isModeEnable;
        
        // The device area is 0.3 of the width at full height, so its y offset is 0. Its z of
        // -0.005 differs from the -0.001 used by the other parts.
        _component.item.size = new Vector3(size.x * maxBorderScale, size.y);
        _component.item.transform.localPosition = new Vector3(0, -(_baseItem.size.y - _component.item.size.y) / 2f, -0.005f);

        // The attached row matches the device area, and its local z of +0.005 cancels the parent's
        // -0.005.
        if (_componentChildren != null) {
            _componentChildren.item.size = _component.item.size;
            _componentChildren.item.transform.localPosition = new Vector3(0, 0, 0.005f);
            _componentChildren.Update();
        }

        // Keeps an open edit overlay full-screen and at the base item's z minus 0.05, using the
        // same placement as createEditButton.
        if (_editButton != null) {
            _editButton.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _editButton.item.AlignToScreen(msScreen.AlignmentMode);
            _editButton.item.transform.position = new Vector3(_editButton.item.transform.localPosition.x, _editButton.item.transform.localPosition.y, _baseItem.transform.position.z - 0.05f);
        }

        // The underline runs from x 0 to the row width at y = -size.y in the chart's own frame.
        _linesPoints[0].x = 0;
        _linesPoints[1].x = _baseItem.size.x;
        _linesPoints[0].y = _linesPoints[1].y = -size.y;
        _lines.SetMixedLine(_linesPoints, _linesColors);
        _lines.Update();

        // Width left for the day strip after the device area, time box and switch. On a 10-wide
        // row this is 10 - 3 - 2 - 3 = 2 without mode, or 3.5 with mode.
        float availableSpace = (_baseItem.size.x - _component.item.size.x - _lineBorder.item.size.x - _itemDisable.item.size.x);
        _textDays.fontSize = msUtility.CalculateFontSize(new Vector2(availableSpace, _baseItem.size.y), msUtility.EFontSize.medium, 1f);
        _textDays.Update();
    }
    #endregion

    /// <summary>
    /// Every AddComponent overload follows one pattern. It reads the current value into
    /// _actualValue, reparents the row under _component with matching size, layer and transparency,
    /// and makes it non-interactive. Where editing is supported, it sets _component's click to open
    /// an editable copy.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowSwitchProController cmp)
    {
        _actualValue = cmp.GetValueAsString();

        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        // Assigning with = replaces any earlier handler, so interaction is disabled again after
        // every screen change.
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        // Only one child is tracked. A later AddComponent replaces it, and overloads that assign
        // _component.onClickedCallback also replace the previous click handler.
        _componentChildren = cmp;

        // Each click builds a new overlay and a new editable copy from the summary row's current
        // state.
        _component.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
            createEditButton(cmp.baseItemRow.label);

            syvelinIGui3dEveRowSwitchProController cmpEdit = msFactory.CreateSwitch(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            cmpEdit.SetIcon(cmp.GetIcons()[0], cmp.GetIcons()[1]);
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            // The copy spans the overlay width and two row heights, so x is 0. y is -(overlay
            // height - row height) / 2: a 1080-tall overlay with a 200-tall row gives -440.
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            // Uses += so the copy stays sized after screen changes. update_presentation resizes
            // the overlay itself.
            cmpEdit.item.onScreenChangedCallback += (float w, float h) => {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            };
            // Edits flow one way: the summary row takes the new value and _actualValue its string
            // form. onEditValueCallback fires only when the overlay is closed by a click.
            cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowSwitchProController senders) => {
                cmp.SetValue(senders.GetValue());
                _actualValue = senders.GetValueAsString();
            };
        };

        update_presentation();
    }

    /// <summary>
    /// Same flow as the switch overload, but the edit copy gets a single icon and the icon style.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowChronothermostatProController cmp)
    {
        _actualValue = cmp.GetValueAsString();

        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        _componentChildren = cmp;

        _component.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
            createEditButton(cmp.baseItemRow.label);

            syvelinIGui3dEveRowChronothermostatProController cmpEdit = msFactory.CreateChronotermostatRow(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            cmpEdit.SetIcon(cmp.GetIcon());
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            cmpEdit.item.onScreenChangedCallback += (float w, float h) => {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            };
            cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowChronothermostatProController senders) => {
                cmp.SetValue(senders.GetValue());
                _actualValue = senders.GetValueAsString();
            };
        };

        update_presentation();
    }

    public void AddComponent(syvelinIGui3dEveRowRemoteScenarioProController cmp)
    {
        // Remote scenario rows get no click handler, and _actualValue is the fixed string '1'.
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        _actualValue = "1";
        _componentChildren = cmp;

        update_presentation();
    }

    public void AddComponent(syvelinIGui3dEveRowRGBProController cmp, List<Color32> presetColors, string title)
    {
        // Colour rows are edited in a pop-up instead of the overlay. _actualValue holds the colour
        // packed by ColorUint32FromColor, written as a decimal string.
        Debug.Log("Create RGB Timer row");
        _actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();

        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        _componentChildren = cmp;

        // Each click builds a full-screen pop-up titled with title, holding a colour picker with
        // brightness seeded from the row.
        _component.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
            _popUp = msFactory.CreatePopUp();
            _popUp.iconTexture = null;
            _popUp.iconColor = Color.clear;
            _popUp.title = title;
            _popUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _popUp.item.AlignToScreen(msScreen.AlignmentMode);
            _popUp.item.transform.localPosition = new Vector3(_popUp.item.transform.localPosition.x, _popUp.item.transform.localPosition.y, -0.1f);

            syvelinIGui3dEveRGBProController rgbPopUp = msFactory.CreateColor("rgbPopUp");
            rgbPopUp.item.layer = _component.item.layer;
            rgbPopUp.withBrightness = true;
            rgbPopUp.SetBrightness(cmp.Brightness());
            // The picker fills the pop-up except for one row height at the top.
            rgbPopUp.item.size = new Vector3(_popUp.item.size.x, _popUp.item.size.y - msUtility.CalculateHeightRow(0));
            rgbPopUp.item.transform.localPosition = new Vector3(_popUp.item.transform.localPosition.x,
                _popUp.item.transform.localPosition.y - msUtility.CalculateHeightRow(0),
                _popUp.item.transform.localPosition.z - 0.001f);

            _popUp.list.AddItem(rgbPopUp, null, false);
            rgbPopUp.SetColor(cmp.GetColor);
            rgbPopUp.SetBrightness(cmp.Brightness());
            // Closing re-reads the row's colour into _actualValue, hides the pop-up layer and
            // reports the edit through onEditValueCallback.
            _popUp.onClosePopUp = (syvelinIGui3dEvePopUpProController s) => {
                _actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
                syvelin.Unity.Gui.System.HideLayerPopUp();
                rgbPopUp = null;

                if (_onEditValueCallback != null) {
                    _onEditValueCallback(this);
                }
            };
            // Mouse-up and live changes both push the colour into the row with setColor(color,
            // false) and refresh _actualValue, so the row tracks the picker while it moves.
            rgbPopUp.onMouseUpCallback += (syvelinIGui3dEveRGBProController senders, Color color) => {
                cmp.setColor(color, false);
                _actualValue = syvelinMathUtility.ColorUint32FromColor(color).ToString();
                Debug.Log("Set : " + _actualValue);
            };
            rgbPopUp.onColorChangeCallback += (syvelinIGui3dEveRGBProController senders, Color color) => {
                cmp.setColor(color, false);
                _actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
            };

            // The pop-up is shown only after all of its handlers are attached.
            syvelin.Unity.Gui.System.ShowLayerPopUp(_popUp);
        };

        update_presentation();
    }

    /// <summary>
    /// Same flow as the switch overload, but the edit copy also takes the row's password.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowLockProController cmp)
    {
        _actualValue = cmp.GetValueAsString();

        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        _componentChildren = cmp;

        _component.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
            createEditButton(cmp.baseItemRow.label);

            syvelinIGui3dEveRowLockProController cmpEdit = msFactory.CreateLock(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            cmpEdit.SetIcon(cmp.GetIcon());
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.password = cmp.password;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            cmpEdit.item.onScreenChangedCallback += (float w, float h) => {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            };
            cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowLockProController senders) => {
                cmp.SetValue(senders.GetValue());
                _actualValue = senders.GetValueAsString();
            };
        };

        update_presentation();
    }

    public void AddComponent(syvelinIGui3dEveRowPulseProController cmp)
    {
        // Pulse rows get no click handler, and _actualValue is the fixed string '1'.
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        _actualValue = "1";
        _componentChildren = cmp;

        update_presentation();
    }

    public void AddComponent(syvelinIGui3dEveRowDropDownProController cmp)
    {
        // The selection is saved first because the items are cleared and rebuilt below.
        int sel = cmp.selectedItem;
        _actualValue = sel.ToString();

        List<syvelinGui3dDropDownProController.Item> AllItems = new List<syvelinGui3dDropDownProController.Item>();
        for (int i = 0; i < cmp.countItems; i++) {
            AllItems.Add(cmp.GetItem(i));
        }
        // The summary row's items are re-added with empty names, so it shows only colour and icon.
        // AllItems keeps the named originals for the edit copy.
        cmp.ClearAllItems();
        foreach (syvelinGui3dDropDownProController.Item ite in AllItems) {
            cmp.AddItem("", ite.color, ite.texture, ite.textureTransform);
        }
        cmp.Update();
        cmp.selectedItem = sel;
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        // This extra handler flips the row's IsDisable on every switch press, in addition to
        // onDisableSelection registered in onAwake.
        _itemDisable.onSelectCallback += (syvelinIGui3dButtonProController sender) =>
        {
            cmp.IsDisable = !cmp.IsDisable;
        };
        _componentChildren = cmp;

        _component.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
            createEditButton(cmp.baseItemRow.label);

            syvelinIGui3dEveRowDropDownProController cmpEdit = msFactory.CreateDropDown(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            cmpEdit.useTimerUI = true;
            // The edit copy uses the timer UI and gets the named items, then the current selection
            // after Update.
            foreach (syvelinGui3dDropDownProController.Item it in AllItems) {
                cmpEdit.AddItem(it.name, it.color, it.texture, it.textureTransform);
            }
            cmpEdit.Update();
            cmpEdit.selectedItem = cmp.selectedItem;
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            cmpEdit.item.onScreenChangedCallback += (float w, float h) => {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            };
            // Selection changes are mirrored to the summary row, which is redrawn, and stored as
            // the index string.
            cmpEdit.onSelectionChangedCallback += (syvelinIGui3dEveRowDropDownProController senders) => {
                cmp.selectedItem = senders.selectedItem;
                cmp.Update();
                _actualValue = senders.selectedItem.ToString();
            };
            cmpEdit.Update();
        };

        update_presentation();
    }

    public void AddComponent(syvelinIGui3dEveRowScenarioProController cmp)
    {
        // Scenario rows get no click handler, and _actualValue is the fixed string '1'.
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        _actualValue = "1";
        _componentChildren = cmp;

        update_presentation();
    }

    public void AddComponent(syvelinIGui3dEveRowSeekerProController cmp)
    {
        // The seeker value is stored cast to int, so a value numbered 2 gives '2'.
        _actualValue = ((int)cmp.GetValue()).ToString();

        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        _componentChildren = cmp;

        _component.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
            createEditButton(cmp.baseItemRow.label);

            syvelinIGui3dEveRowSeekerProController cmpEdit = msFactory.CreateSeeker(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            cmpEdit.SetIcon(cmp.prevIcon, cmp.nextIcon);
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.interactionMode = cmp.interactionMode;
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            cmpEdit.item.onScreenChangedCallback += (float w, float h) => {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            };
            // Uses the value passed with the event rather than reading it back from the sender.
            cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowSeekerProController senders, ESeekerValue eValue) => {
                cmp.SetValue(eValue);
                _actualValue = ((int)eValue).ToString();
            };
        };

        update_presentation();
    }

    public void AddComponent(syvelinIGui3dEveRowShutterProController cmp)
    {
        // _actualValue is the row value's ToString form.
        _actualValue = cmp.GetValue().ToString();

        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        _componentChildren = cmp;

        _component.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
            createEditButton(cmp.baseItemRow.label);

            syvelinIGui3dEveRowShutterProController cmpEdit = msFactory.CreateShutter(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            // The edit copy is flagged as a timer row and given the row's three icons with state
            // unknown.
            cmpEdit.isTimerRow = true;
            cmpEdit.SetIcons(cmp.arrowLeftIcon, cmp.handIcon, cmp.arrowRightIcon, EShutterState.unknown);
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            cmpEdit.item.onScreenChangedCallback += (float w, float h) => {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            };
            cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowShutterProController senders) => {
                cmp.SetValue(senders.GetValue());
                _actualValue = senders.GetValue().ToString();
            };
        };

        update_presentation();
    }

    public void AddComponent(syvelinIGui3dEveRowSliderProController cmp)
    {
        _actualValue = cmp.value.ToString();

        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = (float w, float h) =>
        {
            cmp.DisableAllInteraction(true);
        };

        _componentChildren = cmp;

        _component.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
            createEditButton(cmp.baseItemRow.label);

            syvelinIGui3dEveRowSliderProController cmpEdit = msFactory.CreateSlider(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            // The edit copy repeats min, max, step, suffix, digits and numeric pad depth, with min
            // and max set before SetValue.
            cmpEdit.min = cmp.min;
            cmpEdit.max = cmp.max;
            cmpEdit.SetValue(cmp.value);
            cmpEdit.step = cmp.step;
            cmpEdit.suffix = cmp.suffix;
            cmpEdit.digits = cmp.digits;
            cmpEdit.zHeigthNumericPad = cmp.zHeigthNumericPad;
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            cmpEdit.item.onScreenChangedCallback += (float w, float h) => {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2.0f, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2.0f, -0.001f);
            };
            // Changes are copied back only when the slider is released, reading the captured
            // cmpEdit.
            cmpEdit.onSliderUpCallback += (syvelinIGui3dEveRowSliderProController senders) => {
                cmp.SetValue(cmpEdit.value);
                _actualValue = cmpEdit.value.ToString();
            };
        };

        update_presentation();
    }

    public void AddComponent(syvelinIGui3dEveRowTunerProController cmp)
    {
        _actualValue = cmp.GetValue().ToString();

        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, 0);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        // The tuner row keeps its interaction and is marked as a timer row. It has no overlay:
        // each value change updates _actualValue and fires onEditValueCallback at once.
        cmp.isTimerRow = true;
        cmp.onValueChangeCallback = (syvelinIGui3dEveRowTunerProController sender) => {
            _actualValue = sender.GetValue().ToString();

            if (_onEditValueCallback != null)
                _onEditValueCallback(this);
        };

        _componentChildren = cmp;

        update_presentation();
    }

    /// <summary>
    /// Creates a black button with mesh transparency 0.2, sized to the app screen and aligned to
    /// it. Edit copies are parented to it.
    /// </summary>
    void createEditButton(string name)
    {
        _editButton = syvelin.Unity.Gui.System.CreateButton();
        _editButton.item.layer = _baseItem.layer;
        _editButton.item.name = name;
        _editButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController senders, syvelinGui3dButtonProController.EGfxState eState) { };
        _editButton.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _editButton.item.AlignToScreen(msScreen.AlignmentMode);
        // Placed at the base item's z minus 0.05, the same offset update_presentation keeps on
        // layout.
        _editButton.item.transform.position = new Vector3(_editButton.item.transform.localPosition.x, _editButton.item.transform.localPosition.y, _baseItem.transform.position.z - 0.05f);
        _editButton.text.text = "";
        _editButton.text.Update();
        _editButton.item.mesh.texture = null;
        _editButton.item.mesh.color = Color.black;
        _editButton.item.mesh.transparency = 0.2f;
        // A click destroys the overlay GameObject together with its child edit copy, fires
        // onEditValueCallback and clears the reference.
        _editButton.onClickedCallback += (syvelinIGui3dButtonProController senders) => {
            GameObject.Destroy(_editButton.item.gameObject);

            if (_onEditValueCallback != null)
                _onEditValueCallback(this);

            _editButton = null;
        };
    }

    public string GetValue()
    {
        // Returns whatever the last AddComponent or edit handler stored, or an empty string if
        // none has run.
        return _actualValue;
    }

    /// <summary>
    /// Closes an open overlay without firing onEditValueCallback, unlike a click on the overlay.
    /// Does nothing when no overlay is open.
    /// </summary>
    public void CloseEditMode()
    {
        if (_editButton != null) {
            GameObject.Destroy(_editButton.item.gameObject);
            _editButton = null;
        }
    }
}
