/*
 * Builds a garden schedule row on top of a base row controller. The row holds a zone drop-down, a
 * duration text, a days text, an enable toggle, a manual toggle and a delete button, all parented
 * to the row item. onAwake creates and wires these children and must run before any property or
 * method that touches them. Clicking the time or days text opens a date-time picker; OK stores the
 * chosen offset and day mask, and both OK and cancel destroy the picker. GetData and SetData
 * convert between the controls and a GardenModel, and update_presentation lays the children out
 * from the row size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




public class syvelinGui3dRowGardenProController : syvelinIGui3dRowGardenProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Owned base row; item, text and part of zHeight come from it.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }

    private syvelinIGui3dDropDownProController _zoneSelector = null;
    private syvelinIGui3dEveDateTimePickerProController _dateTimePicker = null;
    private syvelinIGui3dTextProController _time = null;
    private syvelinIGui3dTextProController _textDays = null;
    private syvelinIGui3dButtonProController _itemDisable = null;
    private syvelinIGui3dButtonProController _manualEnable = null;
    private syvelinIGui3dButtonProController _removeButton = null;

    /// <summary>
    /// Upper-cased short day names joined together, built once in onAwake with the first name moved
    /// to the end.
    /// </summary>
    private string _daysNames = "";
    /// <summary>
    /// Rich-text colour put around each selected day in update_gfx_days.
    /// </summary>
    private string _editRichTextColor = "#FFFFFFFF";


    /// <summary>
    /// Bit i set means day i is selected. The shift in onAwake puts Monday in bit 0 and Sunday in
    /// bit 6. It starts as today's bit only.
    /// </summary>
    private int _currentDaysMask = 0;
    private float _zHeight = 0;

    /// <summary>
    /// Adds this row's -0.001 offset to the base row's depth.
    /// </summary>
    public float zHeight
    {
        get { return _baseItem.zHeight + _zHeight; }
    }

    private syvelinGui3dRowGardenProControllerEvent _onDeleteClicked = null;
    public syvelinGui3dRowGardenProControllerEvent onDeleteClicked
    {
        get { return _onDeleteClicked; }
        set { _onDeleteClicked = value; }
    }

    private syvelinGui3dRowGardenProControllerEvent _onManualStateStateChange = null;
    public syvelinGui3dRowGardenProControllerEvent onManualStateStateChange
    {
        get { return _onManualStateStateChange; }
        set { _onManualStateStateChange = value; }
    }

    private syvelinGui3dRowGardenProControllerEvent _onZoneChange = null;
    public syvelinGui3dRowGardenProControllerEvent onZoneChange
    {
        get { return _onZoneChange; }
        set { _onZoneChange = value; }
    }

    /// <summary>
    /// The setter needs _zoneSelector, so it works only after onAwake. The drop-down lists the
    /// dictionary's Values in enumeration order, without keys, and the selection resets to entry 0.
    /// A null value throws when the loop enumerates it.
    /// </summary>
    private Dictionary<string, string> _zones = null;
    public Dictionary<string, string> zones
    {
        get {return _zones;}
        set
        {
            _zones = value;
            _zoneSelector.ClearAllItems();

            foreach (string iz in value.Values)
            {
                _zoneSelector.AddItem(iz);
            }

            _zoneSelector.selectedItem = 0;
            _zoneSelector.Update();
        }
    }

    /// <summary>
    /// Index into the drop-down list, not a dictionary key.
    /// </summary>
    public int selectedZone
    {
        get { return _zoneSelector.selectedItem; }
    }

    private bool _manualState = false;
    public bool manualState
    {
        get { return _manualState; }
        // Updates the toggle's look along with the field, while the click handler in onAwake flips
        // only the field.
        set
        {
            _manualState = value;
            _manualEnable.selected = value;
            _manualEnable.Update();
        }
    }

    public void Update()
    {
        _baseItem.Update();
        update_presentation();
    }
    
    public void onAwake(MonoBehaviour behaviour)
    {
        // DayOfWeek counts Sunday as 0, so adding 6 and taking modulo 7 (% binds tighter than <<)
        // gives Monday bit 0 and Sunday bit 6: Wednesday is 3, 9 % 7 = 2, mask 0x4.
        int day = (int) DateTime.Now.DayOfWeek + 6;
        _currentDaysMask = 0x1 << day % 0x7;

        _baseItem.onAwake(behaviour);

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        _zoneSelector = syvelin.Unity.Gui.System.CreateDropDown();
        _zoneSelector.item.transform.parent = _baseItem.item.transform;
        _zoneSelector.item.name = "_zoneSelector";
        _zoneSelector.item.mesh.cornerMask = 15;
        _zoneSelector.item.mesh.cornerRadius = 0.01f;
        _zoneSelector.item.mesh.cornerResolution = 10;
        _zoneSelector.item.mesh.Update();
        _zoneSelector.item.mesh.texture = null;
        _zoneSelector.keepIcon = false;
        _zoneSelector.keepText = true;
        _zoneSelector.Update();
        // A selection change only notifies; the chosen index is read later through selectedZone or
        // GetData.
        _zoneSelector.onSelectionChangedCallback += (sender) =>  
        {
            if (_onZoneChange != null)
            {
                _onZoneChange(this);
            }

        };

        // Shows a placeholder until a duration is set; the clear mesh colour leaves only the text
        // visible.
        _time = syvelin.Unity.Gui.System.CreateText();
        _time.item.transform.parent = _baseItem.item.transform;
        _time.item.name = "_time";
        _time.text.text = "mm:ss";
        _time.text.Update();
        _time.item.mesh.color = Color.clear;
        _time.item.mesh.Update();

        // Clicks on both the time text and the days text open the picker.
        _time.item.selectionCallbacks.onClickedCallback += (selectionManager) =>
        {
            openTimePicker();
        };

        //
        // format days
        //
        string[] days = syvelin.Unity.Gui.System.GetShortDays();
		// Starts at index 1 and appends index 0 afterwards; with a Sunday-first list this matches
		// the Monday-first bit order of _currentDaysMask.
		for( int i = 1; i < days.Length; ++i )
            _daysNames += days[i].ToUpper();
		
		_daysNames += days[0].ToUpper();

        _textDays = syvelin.Unity.Gui.System.CreateText();
        _textDays.item.name = "_textDays";
        _textDays.text.text = _daysNames;
        _textDays.text.anchor = TextAnchor.MiddleCenter;
        _textDays.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _textDays.text.lineSpacing = 0.8f;
        _textDays.item.transform.parent = _baseItem.item.transform;
        _textDays.text.richText = true;
        _textDays.text.overflow = true;
        _textDays.text.Update();
        _textDays.item.mesh.color = Color.clear;
        _textDays.item.mesh.Update();

        _textDays.item.selectionCallbacks.onClickedCallback += (selectionManager) =>
        {
            openTimePicker();
        };

        // Selected here means enabled: GetData and SetData map it to GardenModel.enabled, and it
        // starts selected.
        _itemDisable = syvelin.Unity.Gui.System.CreateButton();
        _itemDisable.item.gameObject.name = "_itemDisable";
        _itemDisable.item.gameObject.transform.parent = _baseItem.item.transform;
        _itemDisable.label = "";
        _itemDisable.toggle = true;
        _itemDisable.selected = true;
        _itemDisable.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        // Icon atlas entry whose x and y are used as texture size and z and w as texture offset.
        Vector4 iconTransform = syvelin.Unity.Gui.System.skin.icons.Get("switch_off");
        _itemDisable.item.mesh.textureSize = new Vector2(iconTransform.x, iconTransform.y);
        _itemDisable.item.mesh.textureOffset = new Vector2(iconTransform.z, iconTransform.w);
        _itemDisable.item.mesh.color = Color.white;
        // Swaps between the switch_on and switch_off atlas entries, and between the selection
        // colour and white, as the toggle state changes.
        _itemDisable.onGfxStateCallback += (_sender, state) =>
        {
            if (state == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                iconTransform = syvelin.Unity.Gui.System.skin.icons.Get("switch_on");
                _itemDisable.item.mesh.textureSize = new Vector2(iconTransform.x, iconTransform.y);
                _itemDisable.item.mesh.textureOffset = new Vector2(iconTransform.z, iconTransform.w);
                _itemDisable.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else
            {
                iconTransform = syvelin.Unity.Gui.System.skin.icons.Get("switch_off");
                _itemDisable.item.mesh.textureSize = new Vector2(iconTransform.x, iconTransform.y);
                _itemDisable.item.mesh.textureOffset = new Vector2(iconTransform.z, iconTransform.w);
                _itemDisable.item.mesh.color = Color.white;
            }

        };



        //
        // manual enable
        //
        _manualEnable = syvelin.Unity.Gui.System.CreateButton();
        _manualEnable.item.gameObject.name = "_manualEnable";
        _manualEnable.item.gameObject.transform.parent = _baseItem.item.transform;
        _manualEnable.label = "";
        _manualEnable.toggle = true;
        _manualEnable.selected = false;
        _manualEnable.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _manualEnable.onGfxStateCallback += (_sender, state) =>
        {
            if (state == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                _manualEnable.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else
            {
                _manualEnable.item.mesh.color = Color.white;
            }

        };
        // Flips the stored state and notifies; this handler does not write the button's selected
        // state.
        _manualEnable.onClickedCallback += (sender) =>
        {
            _manualState = !_manualState;
            if (_onManualStateStateChange != null)
            {
                _onManualStateStateChange(this);
            }
        };

        //
        // remove button
        //
        _removeButton = syvelin.Unity.Gui.System.CreateButton();
        _removeButton.item.gameObject.name = "_removeButton";
        _removeButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _removeButton.label = "";
        _removeButton.toggle = false;
        _removeButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.trashTexture;
        _removeButton.item.mesh.Update();
        // Red while in the Selected state, white otherwise.
        _removeButton.onGfxStateCallback += (sender, state) =>
        {
            if (state == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                _removeButton.item.mesh.color = Color.red;
            }
            else
            {
                _removeButton.item.mesh.color = Color.white;
            }

        };
        _removeButton.onClickedCallback += (sender) =>
        {
            if (_onDeleteClicked != null)
            {
                _onDeleteClicked(this);
            }
        };

        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.text.text = "";
        _baseItem.text.Update();

        // Row-relative depth that zHeight adds to the base row's depth.
        Vector3 v3Pos = Vector3.zero;
        v3Pos.z = -0.001f;
        _zHeight = v3Pos.z;
    }

    public void onDestroy()
    {
        // An open picker is its own object, so it is destroyed here before the base row is torn
        // down.
        if (_dateTimePicker != null)
        {
            GameObject.Destroy(_dateTimePicker.item.gameObject);
            _dateTimePicker = null;
        }
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The null checks let layer changes arrive before the children exist; the picker exists
        // only while it is open.
        if (_zoneSelector != null) _zoneSelector.item.layer = oObj.layer;
        if (_dateTimePicker != null) _dateTimePicker.item.layer = oObj.layer;
        if (_time != null) _time.item.layer = oObj.layer;
        if (_textDays != null) _textDays.item.layer = oObj.layer;
        if (_itemDisable != null) _itemDisable.item.layer = oObj.layer;
        if (_removeButton != null) _removeButton.item.layer = oObj.layer;
        if (_manualEnable != null) _manualEnable.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        if (_zoneSelector != null) _zoneSelector.item.transparency = transparency;
        if (_dateTimePicker != null) _dateTimePicker.item.transparency = transparency;
        if (_time != null) _time.item.transparency = transparency;
        if (_textDays != null) _textDays.item.transparency = transparency;
        if (_itemDisable != null) _itemDisable.item.transparency = transparency;
        if (_removeButton != null) _removeButton.item.transparency = transparency;
        if (_manualEnable != null) _manualEnable.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
        // Zone selector is 30% of the row width and half the row height, inset by a quarter of
        // CalculateHeightRow(0), with y = -(h - h/2)/2 = -h/4.
        _zoneSelector.item.size = new Vector3(_baseItem.item.size.x * 0.3f, _baseItem.item.size.y / 2.0f);
        _zoneSelector.item.transform.localPosition = new Vector3(msUtility.CalculateHeightRow(0) / 4.0f, -(_baseItem.item.size.y - _zoneSelector.item.size.y) / 2.0f, -0.01f); 
        _zoneSelector.text.fontSize = msUtility.CalculateFontSize(_zoneSelector.item.size, msUtility.EFontSize.large, 1.5f);
        _zoneSelector.text.Update();

        // The time text starts where the zone selector ends, at y 0, and the days text sits one
        // half-height below it, both 30% of the row width.
        _time.item.size = new Vector3(_baseItem.item.size.x * 0.3f, _baseItem.item.size.y / 2.0f);
        _time.item.transform.localPosition = new Vector3(_zoneSelector.item.transform.localPosition.x + _zoneSelector.item.size.x, 0, -0.02f);
        _time.text.fontSize = msUtility.CalculateFontSize(_time.item.size, msUtility.EFontSize.large, 2);
        _time.text.Update();

        _textDays.item.size = new Vector3(_baseItem.item.size.x * 0.3f, _baseItem.item.size.y / 2.0f);
        _textDays.item.transform.localPosition = new Vector3(_time.item.transform.localPosition.x, _time.item.transform.localPosition.y - _textDays.item.size.y, -0.005f);
        // The days font is sized from the time item, which has the same size.
        _textDays.text.fontSize = msUtility.CalculateFontSize(_time.item.size, msUtility.EFontSize.large, 1.5f);
        _textDays.text.Update();

        // An open picker is stretched to the app screen size and moved to z -2.0.
        if(_dateTimePicker != null)
        {
            _dateTimePicker.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _dateTimePicker.item.AlignToScreen(msScreen.AlignmentMode);
            _dateTimePicker.item.transform.localPosition = new Vector3(_dateTimePicker.item.transform.localPosition.x, _dateTimePicker.item.transform.localPosition.y, -2.0f);
            _dateTimePicker.Update();
        }


        // to calculate window sizes
        float tmpWidth = (_baseItem.item.size.x - (_zoneSelector.item.transform.localPosition.x + _zoneSelector.item.size.x + _time.item.size.x)) / 3.0f;

        // remove button
        _removeButton.item.size = new Vector3(msUtility.CalculateHeightRow(0), _baseItem.item.size.y);
        // Remove button is CalculateHeightRow(0) wide and as tall as the row, with its icon scaled
        // to 0.45.
        _removeButton.item.mesh.scale = msUtility.CalculateScale(_removeButton.item.size, 0.45f);
        _removeButton.item.mesh.Update();
        // x is row width minus the remove button's y size, which equals the row height.
        _removeButton.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _removeButton.item.size.y, -(_baseItem.item.size.y - _removeButton.item.size.y) / 2.0f, -0.001f);

        // deisable
        _itemDisable.item.size = new Vector3(tmpWidth, _baseItem.item.size.y);
        // Each toggle gets a third of the width left after the zone selector and time text: row
        // width 1.0 with the zone ending at 0.35 and time 0.3 wide gives (1.0 - 0.65) / 3 ≈ 0.117.
        _itemDisable.item.mesh.scale = msUtility.CalculateScale(_itemDisable.item.size, 0.50f);
        _itemDisable.item.mesh.Update();
        // Controls stack from right to left: the enable toggle sits left of the remove button, and
        // the manual toggle sits left of the enable toggle.
        _itemDisable.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _itemDisable.item.size.x - _removeButton.item.size.x, -(_baseItem.item.size.y - _itemDisable.item.size.y) / 2.0f, -0.001f);

        // manual enable
        _manualEnable.item.size = new Vector3(tmpWidth, _baseItem.item.size.y);
        _manualEnable.item.mesh.scale = msUtility.CalculateScale(_manualEnable.item.size, 0.3f);
        _manualEnable.item.mesh.Update();
        _manualEnable.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _manualEnable.item.size.x - _removeButton.item.size.x - _itemDisable.item.size.x, -(_baseItem.item.size.y - _manualEnable.item.size.y) / 2.0f, -0.001f);

    }

    /// <summary>
    /// Last confirmed duration; it seeds the picker and is returned by GetData.
    /// </summary>
    TimeSpan currentOffset = TimeSpan.Zero;

    private void openTimePicker()
    {
        // Destroys any open picker first so at most one exists.
        if (_dateTimePicker != null)
        {
            GameObject.Destroy(_dateTimePicker.item.gameObject);
            _dateTimePicker = null;
        }

        _dateTimePicker = msFactory.CreateDateTimePicker("_dateTimePicker");
        // Opens in offset-only mode with the days selector on, seeded from the current mask and
        // offset.
        _dateTimePicker.SetMode(EDateTimePickerMode.OnlyTimeOffset);
        _dateTimePicker.daysMask = _currentDaysMask;
        _dateTimePicker.SetValue(currentOffset, true);
        _dateTimePicker.isDaysSelectorEnabled = true;

        _dateTimePicker.onOkCallback += (sender) =>
        {
            // Stores the offset and shows it as whole minutes and two-digit seconds: 90 s gives
            // "1:30", 75 minutes gives "75:00".
            TimeSpan offset = _dateTimePicker.GetCurrentOffset(true);
            currentOffset = offset;
            _time.text.text = String.Format("{0}:{1:00}", (int)offset.TotalMinutes, offset.Seconds);
            _time.text.Update();
            
            // update_gfx_days also stores the mask in _currentDaysMask.
            update_gfx_days(_dateTimePicker.daysMask);

            GameObject.Destroy(_dateTimePicker.item.gameObject);
            _dateTimePicker = null;
        };

        _dateTimePicker.onCancelCallback += (sender) =>
        {
            GameObject.Destroy(_dateTimePicker.item.gameObject);
            _dateTimePicker = null;
        };

        // Runs the layout so the new picker gets its screen size and depth at once.
        update_presentation();

    }

    /// <summary>
    /// Rebuilds the days text: if bit i is set, character i of _daysNames is wrapped in
    /// _editRichTextColor, otherwise it stays plain, and each is followed by a space. Mask 0x5
    /// colours characters 0 and 2.
    /// </summary>
    private void update_gfx_days(int maskDays)
    {
        _currentDaysMask = maskDays;
        _textDays.text.text = "";
        for (int i = 0x0; i < 0x7; ++i)
        {
            int maskToCheck = 0x1 << i;
            if ((maskDays & maskToCheck) == maskToCheck)
            {
       		    _textDays.text.text += "<color=" + _editRichTextColor + ">" + _daysNames[i] + "</color> ";
            }
            else
            {
                _textDays.text.text += _daysNames[i].ToString() + " ";
            }
        }
        _textDays.Update();
    }

    /// <summary>
    /// Reads the zone index, day mask, enable toggle state and stored duration into a new
    /// GardenModel.
    /// </summary>
    public GardenModel GetData()
    {
        int zone = _zoneSelector.selectedItem;
        int maskDays = _currentDaysMask; 
        bool _enable = _itemDisable.selected; 
        TimeSpan offset = currentOffset;

        return new GardenModel(zone, maskDays, _enable, offset);
    }

    /// <summary>
    /// Applies the zone index, mask, enabled flag and duration from data. firstCreation shows a
    /// placeholder instead of the duration, "hh:mm" when useMinutes is set and "mm:ss" otherwise;
    /// without firstCreation useMinutes has no effect.
    /// </summary>
    public void SetData(GardenModel data, bool firstCreation = false, bool useMinutes = false)
    {
        _zoneSelector.selectedItem = data.zone;
        _zoneSelector.Update();

        _currentDaysMask = data.maskDays;
        update_gfx_days(_currentDaysMask);

        _itemDisable.selected = data.enabled; // not very well called _itemDisable but used to enable

        currentOffset = data.duration; 

        if (!firstCreation)
        {
            _time.text.text = String.Format("{0}:{1:00}", (int)currentOffset.TotalMinutes, currentOffset.Seconds);
        }
        else if (useMinutes)
        {
            _time.text.text = "hh:mm";
        }
        else
        {
            _time.text.text = "mm:ss";
        }

        _time.text.Update();
     
        update_presentation();
    }

    /// <summary>
    /// Same effect as the manualState setter.
    /// </summary>
    public void SetManualState(bool value)
    {
        _manualState = value;
        _manualEnable.selected = value;
        _manualEnable.Update();
    }


}
