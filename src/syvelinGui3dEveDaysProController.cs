/*
 * Builds a row of seven single-letter day buttons, Monday first, under one base button, and tracks
 * either one picked day or, in edit mode, a set of picked days as indices 0 to 6. onAwake must run
 * first: it wakes the base, hooks its layer and transparency events, creates the buttons with
 * their click handlers and preselects today. A click either moves the single selection through
 * selectedDay or toggles a day in the list, then fires the optional change callbacks with this
 * controller as argument. Update lays the buttons out from the base size on each call, and the
 * base's layer and transparency are copied onto every button.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using syvelin.Unity.Gui;
using UnityEngine;
using syvelinGui = syvelin.Unity.Gui.System;

public class syvelinGui3dEveDaysProController : syvelinIGui3dEveDaysProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Switching mode in either direction replaces the day list with a new one holding only the
    /// current single day, so an edit session starts from the day shown; e.g. with selectedDay 3
    /// the list becomes [3]. Button colors are not changed here.
    /// </summary>
    public bool editMode
    {
        get { return this._editMode; }
        set
        {
            this._editMode = value;
            this._selectedDayList = new List<int>(7);
            this._selectedDayList.Add(this._selectedDay);
        }
    }

    /// <summary>
    /// Sorts the live list in place and returns that same instance, so callers get indices in
    /// Monday-to-Sunday order and any change they make alters this controller's selection; e.g.
    /// clicks on Friday then Monday leave [4, 0], returned as [0, 4]. Before editMode is first set
    /// the list is empty.
    /// </summary>
    public List<int> GetSelectedDayList
    {
        get
        {
            this._selectedDayList.Sort();
            return _selectedDayList;
        }
    }

    /// <summary>
    /// Set by assignment, so a new listener replaces the previous one instead of being combined
    /// with it.
    /// </summary>
    public syvelinGui3dEveDaysChangeProEvent onDayChangeCallback
    {
        get { return this._onDayChangeCallback; }
        set { this._onDayChangeCallback = value; }
    }

    /// <summary>
    /// Runs only in edit mode, after a click has added or removed a day; like the single-day
    /// listener it is replaced, not combined, on assignment.
    /// </summary>
    public syvelinGui3dEveDaysChangeProEvent onDaysChangeCallback
    {
        get { return _onDaysChangeCallback; }
        set { this._onDaysChangeCallback = value; }
    }

    /// <summary>
    /// Stores any value but repaints only outside edit mode: the button matching 0 (Monday) to 6
    /// (Sunday) gets the selection color and the other six the background color, e.g. 2 highlights
    /// Wednesday alone. A value outside 0 to 6 is stored with no color change, and setting this
    /// fires no callback.
    /// </summary>
    public int selectedDay
    {
        get { return this._selectedDay; }
        set
        {
            this._selectedDay = value;

            // In edit mode the colors reflect the day list, so the stored value changes without
            // repainting any button.
            if (!this._editMode)
            {
                if (this._selectedDay == 0)
                {
                    this._monday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                    this._tuesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._wednesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._thursday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._friday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._saturday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._sunday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }

                if (this._selectedDay == 1)
                {
                    this._monday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._tuesday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                    this._wednesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._thursday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._friday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._saturday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._sunday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }

                if (this._selectedDay == 2)
                {
                    this._monday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._tuesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._wednesday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                    this._thursday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._friday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._saturday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._sunday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }

                if (this._selectedDay == 3)
                {
                    this._monday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._tuesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._wednesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._thursday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                    this._friday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._saturday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._sunday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }

                if (this._selectedDay == 4)
                {
                    this._monday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._tuesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._wednesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._thursday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._friday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                    this._saturday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._sunday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }

                if (this._selectedDay == 5)
                {
                    this._monday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._tuesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._wednesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._thursday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._friday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._saturday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                    this._sunday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }

                if (this._selectedDay == 6)
                {
                    this._monday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._tuesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._wednesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._thursday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._friday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._saturday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                    this._sunday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                }
            }
        }
    }

    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }

    /// <summary>
    /// Adds this control's own offset to the base button's height.
    /// </summary>
    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }

    /// <summary>
    /// Layout is recomputed on each call rather than in response to size events, so a change to the
    /// base size shows on the next Update.
    /// </summary>
    public void Update()
    {
        this.update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // Woken before any use of item or text below, since both are read from the base.
        this._base.onAwake(behaviour);
        // Hooks the base's events; the layer and transparency handlers write to the seven buttons,
        // which exist only once the code further down has created them.
        this._base.onGfxStateCallback += this.onGfxState;
        this.item.onScreenChangedCallback += this.onScreenChanged;
        this.item.onLayerChangedCallback += this.onLayerChanged;
        this.item.onSizeChangedCallback += this.onSizeChanged;
        this.item.onTransparencyCallback += this.onTransparencyChanged;
        // The base carries no caption or texture of its own and is colored black; the letters come
        // from the day buttons.
        this._base.text.text = "";
        this._base.item.name = "eveDays";
        this._base.item.mesh.texture = null;
        this._base.item.mesh.color = Color.black;
        var zOffset = Vector3.zero;
        zOffset.z = this._base.zHeight - 0.001f;
        zOffset.z -= 0.001f;
        DateTimeFormatInfo info;

        // GetCultureInfo throws for a culture name it cannot resolve; any exception here falls
        // back to en-US day names.
        try
        {
            info = System.Globalization.CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale).DateTimeFormat;
        }
        catch (Exception)
        {
            info = System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat;
        }

        // The names follow .NET DayOfWeek order with Sunday at index 0, so Monday is name index 1
        // while it is button index 0. Each name is upper-cased with the current culture, e.g.
        // en-US "Mon" becomes "MON".
        var abrvNames = info.AbbreviatedDayNames;
        for (int i = 0; i < abrvNames.Length; i++)
        {
            abrvNames[i] = abrvNames[i].ToUpper();
        }


        // Monday
        this._monday = syvelinGui.CreateButton();
        // Monday is button index 0; parenting to the base makes the button move with it and lets
        // update_presentation place it in the base's local coordinates.
        this._monday.item.transform.parent = this._base.item.transform;
        this._monday.item.name = "mondayButton";
        // First character of the upper-cased name, e.g. "MON" gives "M"; in en-US Tuesday and
        // Thursday both read "T", as do Saturday and Sunday "S".
        this._monday.text.text = abrvNames[1].Substring(0, 1);
        // Keeps x and y and sets local z to -0.005, offsetting the button from the base along z;
        // update_presentation later reuses this z for every button.
        this._monday.item.transform.localPosition = new Vector3(this._monday.item.transform.localPosition.x, this._monday.item.transform.localPosition.y, -0.005f);
        this._monday.item.mesh.texture = null;
        this._monday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
        // Assigned, not added, so this no-op replaces any handler the button had; all seven
        // buttons get the same.
        this._monday.onGfxStateCallback = (sender, eState) => { };
        // Edit mode toggles index 0 in the day list and repaints only this button; otherwise
        // selectedDay moves the single highlight. Example: with list [2], a first click gives [2,
        // 0] and the selection color, a second gives [2] and the background color again.
        this._monday.onClickedCallback = (sender) =>
        {
            if (this._editMode)
            {
                if (this._selectedDayList.Contains(0))
                {
                    this._selectedDayList.Remove(0);
                    sender.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }
                else if (!this._selectedDayList.Contains(0))
                {
                    this._selectedDayList.Add(0);
                    sender.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                }

                // The multi-day listener runs only after the toggle, so it already sees the
                // updated list, e.g. through GetSelectedDayList.
                if (this._onDaysChangeCallback != null)
                    this._onDaysChangeCallback(this);
            }
            else
                this.selectedDay = 0;

            // Called on every click in both modes; the single-day listener is optional and is
            // checked for null.
            if (this._onDayChangeCallback != null)
                this._onDayChangeCallback(this);
        };

        // Tuesday
        this._tuesday = syvelinGui.CreateButton();
        // Tuesday through Sunday repeat Monday's setup with button indices 1 to 6; their name,
        // letter and starting color are set after the click handler, which makes no difference
        // since the handler only runs on a later click.
        this._tuesday.item.transform.parent = this._base.item.transform;

        this._tuesday.item.transform.localPosition = new Vector3(this._tuesday.item.transform.localPosition.x, this._tuesday.item.transform.localPosition.y, -0.005f);

        this._tuesday.item.mesh.texture = null;
        this._tuesday.onGfxStateCallback = (sender, eState) => { };
        this._tuesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
        this._tuesday.onClickedCallback = (sender) =>
        {
            if (this._editMode)
            {
                if (this._selectedDayList.Contains(1))
                {
                    this._selectedDayList.Remove(1);
                    sender.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }
                else if (!this._selectedDayList.Contains(1))
                {
                    this._selectedDayList.Add(1);
                    sender.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                }

                if (this._onDaysChangeCallback != null)
                    this._onDaysChangeCallback(this);
            }
            else
                this.selectedDay = 1;
            if (this._onDayChangeCallback != null)
                this._onDayChangeCallback(this);
        };
        this._tuesday.item.name = "tuesdayButton";
        this._tuesday.text.text = abrvNames[2].Substring(0, 1);


        // Wednesday
        this._wednesday = syvelinGui.CreateButton();
        this._wednesday.item.transform.parent = this._base.item.transform;

        this._wednesday.item.transform.localPosition = new Vector3(this._wednesday.item.transform.localPosition.x, this._wednesday.item.transform.localPosition.y, -0.005f);

        this._wednesday.item.mesh.texture = null;
        this._wednesday.onGfxStateCallback = (sender, eState) => { };
        this._wednesday.onClickedCallback = (sender) =>
        {
            if (this._editMode)
            {
                if (this._selectedDayList.Contains(2))
                {
                    this._selectedDayList.Remove(2);
                    sender.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }
                else if (!this._selectedDayList.Contains(2))
                {
                    this._selectedDayList.Add(2);
                    sender.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                }

                if (this._onDaysChangeCallback != null)
                    this._onDaysChangeCallback(this);
            }
            else
                this.selectedDay = 2;
            if (this._onDayChangeCallback != null)
                this._onDayChangeCallback(this);
        };
        this._wednesday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
        this._wednesday.item.name = "wednesdayButton";
        this._wednesday.text.text = abrvNames[3].Substring(0, 1);


        // Thursday
        this._thursday = syvelinGui.CreateButton();
        this._thursday.item.transform.parent = this._base.item.transform;

        this._thursday.item.transform.localPosition = new Vector3(this._thursday.item.transform.localPosition.x, this._thursday.item.transform.localPosition.y, -0.005f);

        this._thursday.item.mesh.texture = null;
        this._thursday.onGfxStateCallback = (sender, eState) => { };
        this._thursday.onClickedCallback = (sender) =>
        {
            if (this._editMode)
            {
                if (this._selectedDayList.Contains(3))
                {
                    this._selectedDayList.Remove(3);
                    sender.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }
                else if (!this._selectedDayList.Contains(3))
                {
                    this._selectedDayList.Add(3);
                    sender.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                }

                if (this._onDaysChangeCallback != null)
                    this._onDaysChangeCallback(this);
            }
            else
                this.selectedDay = 3;
            if (this._onDayChangeCallback != null)
                this._onDayChangeCallback(this);
        };
        this._thursday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
        this._thursday.item.name = "thursdayButton";
        this._thursday.text.text = abrvNames[4].Substring(0, 1);


        // Friday
        this._friday = syvelinGui.CreateButton();
        this._friday.item.transform.parent = this._base.item.transform;

        this._friday.item.transform.localPosition = new Vector3(this._friday.item.transform.localPosition.x, this._friday.item.transform.localPosition.y, -0.005f);

        this._friday.item.mesh.texture = null;
        this._friday.onGfxStateCallback = (sender, eState) => { };
        this._friday.onClickedCallback = (sender) =>
        {
            if (this._editMode)
            {
                if (this._selectedDayList.Contains(4))
                {
                    this._selectedDayList.Remove(4);
                    sender.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }
                else if (!this._selectedDayList.Contains(4))
                {
                    this._selectedDayList.Add(4);
                    sender.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                }

                if (this._onDaysChangeCallback != null)
                    this._onDaysChangeCallback(this);
            }
            else
                this.selectedDay = 4;
            if (this._onDayChangeCallback != null)
                this._onDayChangeCallback(this);
        };
        this._friday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
        this._friday.item.name = "fridayButton";
        this._friday.text.text = abrvNames[5].Substring(0, 1);


        // Saturday
        this._saturday = syvelinGui.CreateButton();
        this._saturday.item.transform.parent = this._base.item.transform;

        this._saturday.item.transform.localPosition = new Vector3(this._saturday.item.transform.localPosition.x, this._saturday.item.transform.localPosition.y, -0.005f);

        this._saturday.item.mesh.texture = null;
        this._saturday.onGfxStateCallback = (sender, eState) => { };
        this._saturday.onClickedCallback = (sender) =>
        {
            if (this._editMode)
            {
                if (this._selectedDayList.Contains(5))
                {
                    this._selectedDayList.Remove(5);
                    sender.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }
                else if (!this._selectedDayList.Contains(5))
                {
                    this._selectedDayList.Add(5);
                    sender.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                }

                if (this._onDaysChangeCallback != null)
                    this._onDaysChangeCallback(this);
            }
            else
                this.selectedDay = 5;
            if (this._onDayChangeCallback != null)
                this._onDayChangeCallback(this);
        };
        this._saturday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
        this._saturday.item.name = "saturdayButton";
        this._saturday.text.text = abrvNames[6].Substring(0, 1);


        // Sunday
        this._sunday = syvelinGui.CreateButton();
        this._sunday.item.transform.parent = this._base.item.transform;

        this._sunday.item.transform.localPosition = new Vector3(this._sunday.item.transform.localPosition.x, this._sunday.item.transform.localPosition.y, -0.005f);

        this._sunday.item.mesh.texture = null;
        this._sunday.onGfxStateCallback = (sender, eState) => { };
        this._sunday.onClickedCallback = (sender) =>
        {
            if (this._editMode)
            {
                if (this._selectedDayList.Contains(6))
                {
                    this._selectedDayList.Remove(6);
                    sender.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
                }
                else if (!this._selectedDayList.Contains(6))
                {
                    this._selectedDayList.Add(6);
                    sender.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                }

                if (this._onDaysChangeCallback != null)
                    this._onDaysChangeCallback(this);
            }
            else
                this.selectedDay = 6;
            if (this._onDayChangeCallback != null)
                this._onDayChangeCallback(this);
        };
        this._sunday.item.mesh.color = syvelinGui.skin.eveBackgroundColorA;
        this._sunday.item.name = "sundayButton";
        // Sunday takes name index 0, the start of the .NET array, while its button index is 6.
        this._sunday.text.text = abrvNames[0].Substring(0, 1);

        // Preselects today from the local date, mapping DayOfWeek (Sunday 0) to button indices
        // (Monday 0); e.g. a Sunday gives 6 and highlights the last button.
        DateTime today = DateTime.Today;
        switch (today.DayOfWeek)
        {
            case DayOfWeek.Monday:
                // The field is written directly, not through selectedDay, so no callback fires;
                // one repaint is enough because all seven buttons were just given the background
                // color.
                this._selectedDay = 0;
                this._monday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                break;
            case DayOfWeek.Tuesday:
                this._selectedDay = 1;
                this._tuesday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                break;
            case DayOfWeek.Wednesday:
                this._selectedDay = 2;
                this._wednesday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                break;
            case DayOfWeek.Thursday:
                this._selectedDay = 3;
                this._thursday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                break;
            case DayOfWeek.Friday:
                this._selectedDay = 4;
                this._friday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                break;
            case DayOfWeek.Saturday:
                this._selectedDay = 5;
                this._saturday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                break;
            case DayOfWeek.Sunday:
                this._selectedDay = 6;
                this._sunday.item.mesh.color = syvelinGui.skin.eveSelectionColor;
                break;
        }
    }

    /// <summary>
    /// Only the base is told to tear down; the day buttons get no call of their own here.
    /// </summary>
    public void onDestroy()
    {
        this._base.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
    }

    /// <summary>
    /// Copies the base object's new layer to all seven buttons so they stay on the same layer as
    /// the base.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        this._monday.item.layer = oObj.layer;
        this._tuesday.item.layer = oObj.layer;
        this._wednesday.item.layer = oObj.layer;
        this._thursday.item.layer = oObj.layer;
        this._friday.item.layer = oObj.layer;
        this._saturday.item.layer = oObj.layer;
        this._sunday.item.layer = oObj.layer;
    }

    /// <summary>
    /// Nothing is needed on resize, because update_presentation rebuilds button sizes and positions
    /// from the base size on each Update.
    /// </summary>
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
    }

    /// <summary>
    /// Pushes the base's transparency to each button so the whole row fades together.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        this._monday.item.transparency = transparency;
        this._tuesday.item.transparency = transparency;
        this._wednesday.item.transparency = transparency;
        this._thursday.item.transparency = transparency;
        this._friday.item.transparency = transparency;
        this._saturday.item.transparency = transparency;
        this._sunday.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    /// <summary>
    /// Splits the base width into seven equal cells, shrinks each button's mesh by the border
    /// ticks, and chains positions left to right starting with Monday at local x 0.
    /// </summary>
    private void update_presentation()
    {
        // Both ticks come from the x component of the camera pixel size; the vertical tick is
        // twice the horizontal one.
        var borderWidthTick = syvelinGui.mainCamera.pixelSize.x * 1f;
        var borderHeightTick = syvelinGui.mainCamera.pixelSize.x * 2f;

        // Scale that takes one tick off each cell's width and two ticks off its height; e.g. base
        // size (7, 0.5) with a tick of 0.01 gives cell width 1, scaleX 0.99 and scaleY 1 - 0.02 /
        // 0.5 = 0.96.
        var scaleX = 1.0f - (borderWidthTick / (this._base.item.size.x / 7.0f));
        var scaleY = 1.0f - (borderHeightTick / this._base.item.size.y);
        var roundedCornersFactor = new Vector3(scaleX, scaleY);

        // Each button gets a seventh of the base width and the full base height and depth.
        this._monday.item.size = new Vector3((this._base.item.size.x / 7.0f), this._base.item.size.y, this._base.item.size.z);
        this._monday.item.transform.localPosition = new Vector3(0, 0, this._monday.item.transform.localPosition.z);
        this._monday.item.mesh.scale = roundedCornersFactor;

        this._tuesday.item.size = new Vector3((this._base.item.size.x / 7.0f), this._base.item.size.y, this._base.item.size.z);
        // Each button starts one cell width plus one tick after the one before, so the
        // Monday-to-Sunday order of these steps must be kept; with cell width 1 and tick 0.01,
        // Tuesday sits at 1.01 and Sunday at 6.06, so the row ends at 7.06, six ticks wider than
        // the base.
        this._tuesday.item.transform.localPosition = new Vector3(this._monday.item.transform.localPosition.x + this._monday.item.size.x + borderWidthTick, 0, this._monday.item.transform.localPosition.z);
        this._tuesday.item.mesh.scale = roundedCornersFactor; 

        this._wednesday.item.size = new Vector3((this._base.item.size.x / 7.0f), this._base.item.size.y,this._base.item.size.z);
        this._wednesday.item.transform.localPosition = new Vector3(this._tuesday.item.transform.localPosition.x + this._tuesday.item.size.x + borderWidthTick, 0, this._tuesday.item.transform.localPosition.z);
        this._wednesday.item.mesh.scale = roundedCornersFactor; 

        this._thursday.item.size = new Vector3((this._base.item.size.x / 7.0f), this._base.item.size.y, this._base.item.size.z);
        this._thursday.item.transform.localPosition = new Vector3(this._wednesday.item.transform.localPosition.x + this._wednesday.item.size.x + borderWidthTick, 0, this._wednesday.item.transform.localPosition.z);
        this._thursday.item.mesh.scale = roundedCornersFactor; 

        this._friday.item.size = new Vector3((this._base.item.size.x / 7.0f), this._base.item.size.y, this._base.item.size.z);
        this._friday.item.transform.localPosition = new Vector3(this._thursday.item.transform.localPosition.x + this._thursday.item.size.x + borderWidthTick, 0, this._thursday.item.transform.localPosition.z);
        this._friday.item.mesh.scale = roundedCornersFactor; 

        this._saturday.item.size = new Vector3((this._base.item.size.x / 7.0f), this._base.item.size.y, this._base.item.size.z);
        this._saturday.item.transform.localPosition = new Vector3(this._friday.item.transform.localPosition.x + this._friday.item.size.x + borderWidthTick, 0, this._friday.item.transform.localPosition.z);
        this._saturday.item.mesh.scale = roundedCornersFactor; 

        this._sunday.item.size = new Vector3((this._base.item.size.x / 7.0f), this._base.item.size.y, this._base.item.size.z);
        this._sunday.item.transform.localPosition = new Vector3(this._saturday.item.transform.localPosition.x + this._saturday.item.size.x + borderWidthTick, 0, this._saturday.item.transform.localPosition.z);
        this._sunday.item.mesh.scale = roundedCornersFactor;
    }

    /// <summary>
    /// Base button owned by this controller; it supplies item, text, the height and the parent
    /// transform for the day buttons.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Day buttons for indices 0 (Monday) to 6; null until onAwake creates them, so Update and the
    /// layer and transparency handlers rely on onAwake having run.
    /// </summary>
    private syvelinIGui3dButtonProController _monday;
    private syvelinIGui3dButtonProController _tuesday;
    private syvelinIGui3dButtonProController _wednesday;
    private syvelinIGui3dButtonProController _thursday;
    private syvelinIGui3dButtonProController _friday;
    private syvelinIGui3dButtonProController _saturday;
    private syvelinIGui3dButtonProController _sunday;
    /// <summary>
    /// Single selected day, 0 for Monday to 6 for Sunday; stays 0 until onAwake sets today.
    /// </summary>
    private int _selectedDay;
    private bool _editMode = false;
    /// <summary>
    /// Days picked in edit mode, in click order until GetSelectedDayList sorts it; a toggle never
    /// adds a duplicate, and the list can end up empty.
    /// </summary>
    private List<int> _selectedDayList = new List<int>(7);
    private syvelinGui3dEveDaysChangeProEvent _onDayChangeCallback;
    private syvelinGui3dEveDaysChangeProEvent _onDaysChangeCallback;
    private float _zHeight;
}
