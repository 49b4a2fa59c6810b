/*
 * A date picker built from a base button with a year calendar stretched over it. onAwake creates
 * the calendar, subscribes to the base item's change callbacks and records zHeight. Size and
 * screen changes re-fit the calendar to the base, while layer and transparency changes are copied
 * to it. Picking a day stores the calendar's selected date and then raises onBackCallback.
 */
using System;
using syvelin.Unity.Gui;
using UnityEngine;


public class syvelinGui3dEveDatePickerProController : syvelinIGui3dEveDatePickerProController 
{
    //Components
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dYearCalendarProController _calendar;
    private syvelinGui3dMeshChart _lines;
    private Vector3[] _linesPoints = new Vector3[2];
    private Color[] _linesColors = new Color[2];
    /// <summary>
    /// Starts as the construction time and changes only when a day is picked in the calendar;
    /// SetValue does not write it.
    /// </summary>
    private DateTime _value = DateTime.Now;

    //Events
    private syvelinGui3dEveDatePickerProEvent _onBackCallback;
    public syvelinGui3dEveDatePickerProEvent onBackCallback{get{return _onBackCallback;}set{_onBackCallback = value;}}

    //Interface
    public syvelinIGui3dItem item {get{return _base.item;}}
    public syvelinIGui3dMeshText text {get{return _base.text;}}

    private float _zHeight;
    public float zHeight{get{return _zHeight;}}
    public string label {get{return _base.text.text;}set{_base.text.text = value;}}

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        text.anchor = TextAnchor.MiddleLeft;
        text.Update();

        Vector3 vPos = Vector3.zero;
        // zHeight is 0.001 below the base's zHeight; vPos is used for nothing else.
        vPos.z = _base.zHeight + (-0.001f);

        _calendar = syvelin.Unity.Gui.System.CreateYearCalendar();
		_calendar.item.transform.parent = _base.item.transform;
		_calendar.item.name = "_calendar";
		_calendar.onDaySelectedCallback += delegate(syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController  button)
        {
            // The date is stored before onBackCallback fires, so handlers can read it with
            // GetValue.
            _value = sender.selectedDate;

            if(_onBackCallback != null)
            {
                _onBackCallback(this);
            }
        };		

        _zHeight= vPos.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _calendar.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _calendar.item.transparency = transparency;
    }

    //Interal
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
        // The calendar matches the base size, so both centering offsets come out zero and it lands
        // at (0, 0, -0.001).
        _calendar.item.size = new Vector3(_base.item.size.x, _base.item.size.y);
        _calendar.item.transform.localPosition = new Vector3((_base.item.size.x- _calendar.item.size.x)/2, -(_base.item.size.y - _calendar.item.size.y)/2, -0.001f);
    }

    public void SetValue(DateTime date)
    {
        // Selects the day and its month and year in the calendar; _value is not changed here.
        _calendar.SelectDays(new DateTime[] { date });
        _calendar.SelectMonthYear(date);
    }

    public DateTime GetValue()
    {
        return _value;
    }
}
