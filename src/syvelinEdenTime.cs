/*
 * Displays a date and time that arrives as a JSON string from a device parameter, on a button that
 * takes no clicks. Each frame is parsed into second, minute, hour, day, month and year, with any
 * -1 field replaced from the local clock, and shown in the short date-and-time format. Start
 * switches to a plain-text layout when the view mode is TextOnly. refresh_gui either refreshes
 * only the text or applies graphic state 0 and the circle background, depending on the view mode.
 */
using UnityEngine;

using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;
using fastJSON;

using System;
using System.Collections.Generic;

/// <summary>
/// time : to display time of user
/// </summary>
public class syvelinEdenTime : MonoBehaviour 
{
    /// <summary>
    /// main eden communication
    /// </summary>
    readonly private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    /// <summary>
    /// eden component gui
    /// </summary>
    readonly private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui;} }
    /// <summary>
    /// apply a background to the button
    /// </summary>
    private syvelinIGui3dButtonController _background = null;
    /// <summary>
    /// main button
    /// </summary>
    private syvelinIGui3dButtonController _btn = null;

    void Awake()
    {
        useGUILayout = false;
        _edenController.onDataCallback += syvelin_eden_OnData;
        //
        //	graphic
        //
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        // The display takes no clicks, so no click handler is registered.
        _btn.item.isInteractive = false;
        // The handler is empty, so saved graphic states change nothing here.
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        // Keeps the background the same size as the button through every later resize.
        _btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
        {
            _background.item.size = newSize;
        };
        _background.item.isActive = false;
        //
        //  eden configuration
        //
        _componentGui.onViewCallback += delegate (uint prmID, object value)
        {
            // When a view parameter changes, the hide and interactive flags are updated from its
            // value before the look is redrawn.
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
    }

    void Start ()
    {
        // In TextOnly view the mesh is emptied and the text anchored to the upper left, so the
        // time reads as plain text.
        if(_componentGui.viewMode == syvelinEEdenConponentGuiViewMode.TextOnly)
        {
            _btn.item.mesh.isEmpty = true;
            _btn.item.isInteractive = false;
            _btn.item.mesh.Update();
            //
            //  overwrite text anchor
            //
            _btn.text.anchor = TextAnchor.UpperLeft;
            _btn.text.Update();
        }
        refresh_gui();
    }
	
    void Update ()
    {
	}

    void OnEnable()
    {
        refresh_status();
    }

    void OnDisable()
    {
    }

    private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
    }

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        string value = iFrame.GetAsString();
        // If the string is not a JSON object, the raw string stays in value and is shown as is.
        // Once parsing succeeds, value is cleared first, so a failure in a field or in DateTime
        // leaves the text empty. Exceptions go to the console instead of propagating.
        try
        {
            if (!string.IsNullOrEmpty(value))
            {
                Dictionary<string, object> m = JSON.Parse(value) as Dictionary<string, object>;
                if (m == null) throw new syvelinException(EError.Failed, "No Main Data Found.");

                value = "";
                // A missing key throws from the dictionary indexer and is caught below, like a
                // non-numeric field.
                int sec = int.Parse(m["s"].ToString());
                int min = int.Parse(m["m"].ToString());
                int h = int.Parse(m["h"].ToString());
                int mDay = int.Parse(m["md"].ToString());
                int ym = int.Parse(m["ym"].ToString());
                int year = int.Parse(m["y"].ToString());
                
                // Example: h 14, m 5, s 0 and md, ym, y all -1 gives today's date at 14:05:00.
                // Each -1 is filled from the local clock on its own.
                DateTime defaultTime = DateTime.Now;
                if (year == -1) year = defaultTime.Year;
                if (ym == -1) ym = defaultTime.Month;
                if (mDay == -1) mDay = defaultTime.Day;
                if (h == -1) h = defaultTime.Hour;
                if (min == -1) min = defaultTime.Minute;
                if (sec == -1) sec = defaultTime.Second;
                DateTime d = new DateTime(year, ym, mDay, h, min, sec);
                // "g" is the current culture's short date plus short time, so seconds are not
                // shown.
                value = d.ToString("g");
            }
        }
        catch(Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
        // A null or empty frame string is put into the text unchanged.
        _btn.text.text = value;
        refresh_status();
    }

    /// <summary>
    /// Empty, so while a reply is pending refresh_status leaves the display as it is.
    /// </summary>
    private void waiting_state()
    {
    }

    private void refresh_gui()
    {
        // TextOnly, Classic and Modal views refresh only the text. Any other view, such as Hidden,
        // applies graphic state 0 and the circle background.
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.TextOnly:
                _btn.text.Update();
                break;
            case syvelinEEdenConponentGuiViewMode.Classic:
                _btn.text.Update();
                break;
            case syvelinEEdenConponentGuiViewMode.Modal:
                _btn.text.Update();
                break;
            default:
                int graphicsState = 0;
                syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(graphicsState);
                if (gs != null)
                {
                    _btn.item.mesh.SetGraphicState(graphicsState);
                    _background.item.isActive = _componentGui.enableCircle;
                    if (_componentGui.enableCircle)
                    {
                        if (gs.isColored)
                        {
                            _btn.item.mesh.color = Color.white;
                            _background.item.mesh.color = new Color(gs.color.r, gs.color.g, gs.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                        }
                        else
                        {
                            _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                        }
                    }
                }
                break;
        }
        switch (_componentGui.viewMode)
        {
            // Hidden view deactivates the button. Otherwise it is active unless isHide is set, and
            // when not interactive, both text and mesh take the disabled color.
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.isActive = false;
                break;
            default:
                _btn.item.isActive = !_componentGui.isHide;
                if (!_componentGui.isInteractive)
                {
                    _btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                }
                break;
        }
    }

    private void refresh_status()
    {
        if (_edenController.waitingResponse)
        {
            waiting_state();
        }
        else
        {
            refresh_gui();
        }
    }
}
