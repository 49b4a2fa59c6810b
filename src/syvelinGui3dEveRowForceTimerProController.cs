/*
 * Builds and lays out one row of a timer list. The row holds a start date with a calendar button,
 * an optional end date with its own calendar button, a small preview of a device control in the
 * top-right corner, a delete button in the bottom-right corner and separator lines. A base button
 * controller owns the row's item and text, and onAwake must run first because it creates every
 * sub-control that uiStyle, startDateTime, endDateTime, Update and AddComponent later use. Each
 * AddComponent overload attaches a preview, keeps its value as a string in componentValue and, for
 * most kinds, makes a click on the preview open a full-screen editor whose changes are copied
 * back. Date picks go through openDateTimePicker, which applies start/end ordering, and
 * update_presentation recomputes all geometry from the row size whenever size, screen, style or
 * content changes.
 */
using static syvelin.Eden.SceneGraph;
using System;
using syvelin.Unity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements both controller interfaces by delegating item, text, zHeight and the base lifecycle
/// to _base, then adding its own sub-controls as children of the base item.
/// </summary>
public class syvelinGui3dEveRowForceTimerProController : syvelinIGui3dEveRowForceTimerProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// The row's own button; its item is the parent transform of every sub-control created in
    /// onAwake, and its size drives every position computed in update_presentation.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    #region private data
    /// <summary>
    /// Transparent, textless button that reserves the preview slot; update_presentation resizes it
    /// as a square, and each AddComponent parents the preview under it and may replace its click
    /// handler.
    /// </summary>
    private syvelinIGui3dButtonProController _component;
    /// <summary>
    /// The preview attached by the most recent AddComponent call; it stays null until one is
    /// attached, so the layer, transparency and layout code test it before use.
    /// </summary>
    private syvelinIGui3dBaseController _componentChildren;
    /// <summary>
    /// Full-screen overlay built by createEditButton on each preview click and set back to null
    /// when the overlay is clicked; it is null whenever no editor is open.
    /// </summary>
    private syvelinIGui3dButtonProController _editButton;
    /// <summary>
    /// Set only by the RGB overload, and it holds the colour pop-up created on each click of the
    /// preview.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popUp;
    private syvelinIGui3dButtonProController _startButton;
    private syvelinIGui3dTextProController _startDateText;
    private syvelinIGui3dButtonProController _endButton;
    private syvelinIGui3dTextProController _endDateText;
    /// <summary>
    /// Non-null only while a date picker is open; openDateTimePicker, the picker's cancel and OK
    /// handlers, and onDestroy each destroy its GameObject and then clear this field.
    /// </summary>
    private syvelinIGui3dEveDateTimePickerProController _dateTimePicker;
    private syvelinIGui3dButtonProController _deleteButton;
    /// <summary>
    /// Line chart that draws the separators; update_presentation rewrites its four points on every
    /// layout pass.
    /// </summary>
    private syvelinGui3dMeshChart _lines;

    /// <summary>
    /// Four points passed to _lines.SetMixedLine. Indices 0 and 1 follow the date-text column and
    /// indices 2 and 3 run along the full width of the row's bottom edge; onAwake fills the
    /// matching colours with the skin line colour.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[4];
    private Color[] _linesColors = new Color[4];
    /// <summary>
    /// String form of the attached control's value, returned by componentValue; its format depends
    /// on the overload, for example a drop-down index, an integer enum value or a packed colour
    /// number.
    /// </summary>
    private string _actualValue = "";
    #endregion

    #region public fields
    /// <summary>
    /// Empty until an AddComponent overload runs, then updated each time an editor copies a change
    /// back into the preview.
    /// </summary>
    public string componentValue { get { return _actualValue; } }

    private EForceTimerRowStyle _uiStyle = EForceTimerRowStyle.StartEndDate;

    /// <summary>
    /// Setting the style re-runs the full layout at once, so onAwake must have run first;
    /// StartEndDate shows two date lines, while StartDate hides the end controls and centres the
    /// start line vertically.
    /// </summary>
    public EForceTimerRowStyle uiStyle
    {
        set
        {
            _uiStyle = value;
            update_presentation();
        }
        get { return _uiStyle; }
    }

    #region Events
    /// <summary>
    /// Raised with this row as sender when an edit overlay is dismissed, when the RGB pop-up
    /// closes, or on every tuner change; date picks never raise it.
    /// </summary>
    private syvelinGui3dEveRowForceTimerProEvent _onEditValueCallback;
    /// <summary>
    /// Callback called when the user has done the edition of the value
    /// </summary>
    public syvelinGui3dEveRowForceTimerProEvent onEditValueCallback
    {
        get { return _onEditValueCallback; }
        set { _onEditValueCallback = value; }
    }

    /// <summary>
    /// Raised only by the delete button's click handler; the row does nothing else on delete, so
    /// the subscriber decides what happens to it.
    /// </summary>
    private syvelinGui3dEveRowForceTimerProEvent _onDeleteCallback;
    /// <summary>
    /// Callback called when the user press "delete"
    /// </summary>
    public syvelinGui3dEveRowForceTimerProEvent onDeleteCallback
    {
        get { return _onDeleteCallback; }
        set { _onDeleteCallback = value; }
    }
    #endregion

    /// <summary>
    /// Starts at DateTime.MinValue, so before any start is picked every end pick passes the test in
    /// openDateTimePicker, because the start is never greater than the pick.
    /// </summary>
    System.DateTime _currentStartDateTime = System.DateTime.MinValue;
    /// <summary>
    /// Current Start date time select
    /// </summary>
    public System.DateTime startDateTime
    {
        get { return _currentStartDateTime; }
        // Writing this stores the value and re-renders the text without the ordering test
        // openDateTimePicker applies; it dereferences _startDateText, so it must not be used
        // before onAwake.
        set
        {
            _currentStartDateTime = value;
            _startDateText.text.text = msUtility.ToStringWithCulture(value, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve);
            _startDateText.text.Update();
        }
    }

    /// <summary>
    /// Starts at DateTime.MaxValue, so any start pick below it is accepted until a real end is
    /// chosen.
    /// </summary>
    System.DateTime _currentEndDateTime = System.DateTime.MaxValue;
    /// <summary>
    /// Current End date time select
    /// </summary>
    public System.DateTime endDateTime
    {
        get { return _currentEndDateTime; }
        // Like startDateTime, this bypasses the ordering checks and needs onAwake to have created
        // _endDateText.
        set
        {
            _currentEndDateTime = value;
            _endDateText.text.text = msUtility.ToStringWithCulture(value, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve);
            _endDateText.text.Update();
        }
    }
    #endregion

    #region IGui3dController
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }
    #endregion


    private float _zHeight;
    /// <summary>
    /// Base depth plus the offset stored at the end of onAwake, which works out to -0.001; for
    /// example, a base depth of 0.01 gives 0.009, the depth of the row's child layer.
    /// </summary>
    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }

    /// <summary>
    /// Runs the base update and then the whole layout on every call, so geometry follows the row
    /// size even without a size callback.
    /// </summary>
    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    /// <summary>
    /// Must run before any other member. It styles the base mesh, subscribes to the item's screen,
    /// layer, size and transparency callbacks, creates every sub-control as a child of the base
    /// item, and stores the z offset used by zHeight.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;

        // The base mesh takes the skin's background colour and texture, so the row background
        // comes from the skin.
        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        // Provisional vertical texture size; update_presentation later replaces it with the row
        // height divided by CalculateHeightRow(0).
        _base.item.mesh.textureSize = new Vector2(1, msUtility.CalculateHeightRow(0));

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // The base text is cleared because the row shows its dates through two separate text
        // items.
        text.anchor = TextAnchor.MiddleLeft;
        text.text = "";
        text.Update();

        Vector3 localPosition = Vector3.zero;

        // Every child layer sits 0.001 in negative z from the base depth; this value also sets the
        // chart position and _zHeight.
        localPosition.z = _base.zHeight + (-0.001f);


        _component = syvelin.Unity.Gui.System.CreateButton();
        _component.item.gameObject.name = "_component";
        _component.item.gameObject.transform.parent = _base.item.transform;
        _component.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            // nothing to do
        };
        // Fully transparent, with no texture and no text, so only the attached preview is visible
        // in this slot.
        _component.item.mesh.color = new Color(0, 0, 0, 0);
        _component.item.mesh.texture = null;
        _component.text.text = "";
        _component.text.Update();
        _component.item.mesh.Update();

        _startButton = syvelin.Unity.Gui.System.CreateButton();
        _startButton.item.gameObject.name = "_startButton";
        _startButton.item.gameObject.transform.parent = _base.item.transform;
        _startButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            // nothing to do
        };
        _startButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.calendarTexture;
        _startButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _startButton.text.text = "";
        _startButton.text.Update();
        // Both the calendar icon and the date text open the picker for the start value; the end
        // button and end text below do the same with false.
        _startButton.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
        {
            openDateTimePicker(true);
        };

        _startDateText = syvelin.Unity.Gui.System.CreateText();
        // Clear background so that only the date string shows; until a start is picked, the string
        // renders DateTime.MinValue.
        _startDateText.item.mesh.color = Color.clear;
        _startDateText.item.transform.parent = _base.item.transform;
        _startDateText.text.text = msUtility.ToStringWithCulture(_currentStartDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve);
        _startDateText.text.anchor = TextAnchor.MiddleLeft;
        _startDateText.text.Update();
        _startDateText.item.selectionCallbacks.onClickedCallback += delegate (syvelinSelectionManager.SelectionData a)
        {
            openDateTimePicker(true);
        };

        _endButton = syvelin.Unity.Gui.System.CreateButton();
        _endButton.item.gameObject.name = "_endButton";
        _endButton.item.gameObject.transform.parent = _base.item.transform;
        _endButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            // nothing to do
        };
        _endButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.calendarTexture;
        _endButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _endButton.text.text = "";
        _endButton.text.Update();
        _endButton.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
        {
            openDateTimePicker(false);
        };

        _endDateText = syvelin.Unity.Gui.System.CreateText();
        _endDateText.item.mesh.color = Color.clear;
        _endDateText.item.transform.parent = _base.item.transform;
        _endDateText.text.text = msUtility.ToStringWithCulture(_currentEndDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve);
        _endDateText.text.anchor = TextAnchor.MiddleLeft;
        _endDateText.text.Update();
        _endDateText.item.selectionCallbacks.onClickedCallback += delegate (syvelinSelectionManager.SelectionData a)
        {
            openDateTimePicker(false);
        };

        // The chart is rotated 90 degrees about z and placed at the shared child depth; only its
        // colours are seeded here because the row size is not yet known for the points.
        _lines = new syvelinGui3dMeshChart(0);
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = _base.item.transform;
        _lines.gameObject.transform.localPosition = localPosition;
        _lines.gameObject.transform.Rotate(0, 0, 90);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.white;
        // Seeds all four colours with the skin line colour and zeroes the points; after this,
        // update_presentation rewrites only the points.
        for (int i = 0; i < _linesColors.Length; i++)
        {
            _linesColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _linesPoints[i] = Vector3.zero;
        }

        _deleteButton = syvelin.Unity.Gui.System.CreateButton();
        _deleteButton.item.gameObject.name = "_deleteButton";
        _deleteButton.item.gameObject.transform.parent = _base.item.transform;
        _deleteButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            // nothing to do
        };
        _deleteButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.trashTexture;
        _deleteButton.item.mesh.color = Color.red;
        _deleteButton.text.text = "";
        _deleteButton.text.Update();
        // One click fires the delete callback with no confirmation step, and nothing fires if no
        // handler is set.
        _deleteButton.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
        {
            if (_onDeleteCallback != null)
                _onDeleteCallback(this);
        };

        // Works out to -0.001, the child depth minus the base depth, so zHeight reports the depth
        // of the child layer.
        _zHeight = localPosition.z - _base.zHeight;
    }


    /// <summary>
    /// Only the date picker is destroyed explicitly before delegating to _base; unlike the buttons,
    /// texts and chart made in onAwake, the picker is never parented under the base item.
    /// </summary>
    public void onDestroy()
    {
        if (_dateTimePicker != null)
        {
            UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
            _dateTimePicker = null;
        }
        _base.onDestroy();
    }

    #region private function
    /// <summary>
    /// A screen size change re-runs the layout, which also re-fits any open date picker to the new
    /// screen.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the base object's new layer to every sub-control that currently exists; editor
    /// overlays and pickers created later take the base layer themselves when they are built.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        if (_component != null)
        {
            _component.item.layer = oObj.layer;
        }
        if (_componentChildren != null)
        {
            _componentChildren.item.layer = oObj.layer;
        }
        if (_editButton != null)
        {
            _editButton.item.layer = oObj.layer;
        }
        if (_startButton != null)
        {
            _startButton.item.layer = oObj.layer;
        }
        if (_startDateText != null)
        {
            _startDateText.item.layer = oObj.layer;
        }
        if (_endButton != null)
        {
            _endButton.item.layer = oObj.layer;
        }
        if (_endDateText != null)
        {
            _endDateText.item.layer = oObj.layer;
        }
        if (_dateTimePicker != null)
        {
            _dateTimePicker.item.layer = oObj.layer;
        }
        if (_deleteButton != null)
        {
            _deleteButton.item.layer = oObj.layer;
        }
        // The chart is not an item, so its layer is set on its GameObject directly.
        if (_lines != null)
        {
            _lines.gameObject.layer = oObj.layer;
        }
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Forwards the new transparency to each existing sub-control; AddComponent separately copies
    /// _component's transparency onto a preview when the preview is attached.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_component != null)
        {
            _component.item.transparency = transparency;
        }
        if (_componentChildren != null)
        {
            _componentChildren.item.transparency = transparency;
        }
        if (_editButton != null)
        {
            _editButton.item.transparency = transparency;
        }
        if (_startButton != null)
        {
            _startButton.item.transparency = transparency;
        }
        if (_startDateText != null)
        {
            _startDateText.item.transparency = transparency;
        }
        if (_endButton != null)
        {
            _endButton.item.transparency = transparency;
        }
        if (_endDateText != null)
        {
            _endDateText.item.transparency = transparency;
        }
        if (_dateTimePicker != null)
        {
            _dateTimePicker.item.transparency = transparency;
        }
        if (_deleteButton != null)
        {
            _deleteButton.item.transparency = transparency;
        }
        if (_lines != null)
        {
            _lines.transparency = transparency;
        }
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    /// <summary>
    /// Recomputes every position and size from _base.item.size, with x growing to the right and y
    /// going negative downward from the row's top-left corner. The step comments below trace a 400
    /// x 100 row.
    /// </summary>
    private void update_presentation()
    {
        // The vertical texture size becomes the row height divided by CalculateHeightRow(0); a row
        // twice that tall gives 2.
        _base.item.mesh.textureSize = new Vector2(1, _base.item.size.y / msUtility.CalculateHeightRow(0));

        // The preview slot is a square whose side is half the shorter side of the row: a 400 x 100
        // row gives 50 x 50, and a 100 x 400 row gives the same.
        if(_base.item.size.x > _base.item.size.y)
        {
            _component.item.size = new Vector3(_base.item.size.y / 2, _base.item.size.y / 2);
        }
        else
        {
            _component.item.size = new Vector3(_base.item.size.x / 2, _base.item.size.x / 2);
        }

        _component.item.mesh.scale = msUtility.CalculateScale(_component.item.size, 0.6f);
        _component.item.mesh.Update();
        // Right-aligned at the top: x = 400 - 50 = 350, y = 0, with the shared 0.001 depth offset.
        _component.item.transform.localPosition = new Vector3(_base.item.size.x - _component.item.size.x, 0, -0.001f);

        _deleteButton.item.size = _component.item.size;
        // The same square in the bottom-right corner: x = 350, y = -(100 - 50) = -50. Its icon
        // scale is taken from the preview size, which equals its own size.
        _deleteButton.item.transform.localPosition = new Vector3(_base.item.size.x - _deleteButton.item.size.x, -(_base.item.size.y - _deleteButton.item.size.y), -0.001f);
        _deleteButton.item.mesh.scale = msUtility.CalculateScale(_component.item.size, 0.6f);
        _deleteButton.item.mesh.Update();

        // The preview fills the slot exactly; it is resized on every pass because AddComponent
        // sizes it only once, when it is attached.
        if (_componentChildren != null)
        {
            _componentChildren.item.size = _component.item.size;
            _componentChildren.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        }

        // The start button uses the same half-shorter-side square, 50 x 50 in the example.
        if (_base.item.size.x > _base.item.size.y)
        {
            _startButton.item.size = new Vector3(_base.item.size.y / 2, _base.item.size.y / 2);
        }
        else
        {
            _startButton.item.size = new Vector3(_base.item.size.x / 2, _base.item.size.x / 2);
        }
        // StartEndDate puts the start line in the top half, y = -(50 - 50) = 0; StartDate centres
        // it vertically, y = -(100 - 50) / 2 = -25.
        if (_uiStyle == EForceTimerRowStyle.StartEndDate)
        {
            _startButton.item.transform.localPosition = new Vector3(0, -(_base.item.size.y / 2 - _startButton.item.size.y), -0.001f);
        }
        else
        {
            _startButton.item.transform.localPosition = new Vector3(0, -(_base.item.size.y - _startButton.item.size.y) / 2, -0.001f);
        }
        _startButton.item.mesh.scale = msUtility.CalculateScale(_startButton.item.size, 0.6f);
        _startButton.item.mesh.Update();

        // The date text takes the width left between the icon and the preview slot, 400 - 50 - 50
        // = 300, and half the row height, 50; it starts right after the icon at x = 50.
        _startDateText.item.size = new Vector3(_base.item.size.x - _component.item.size.x - _startButton.item.size.x, _base.item.size.y / 2);
        if (_uiStyle == EForceTimerRowStyle.StartEndDate)
        {
            _startDateText.item.transform.localPosition = new Vector3(_startButton.item.transform.localPosition.x + _startButton.item.size.x, -(_base.item.size.y / 2 - _startDateText.item.size.y), -0.001f);
        }
        else
        {
            _startDateText.item.transform.localPosition = new Vector3(_startButton.item.transform.localPosition.x + _startButton.item.size.x, -(_base.item.size.y - _startDateText.item.size.y) / 2, -0.001f);
        }
        _startDateText.text.fontSize = msUtility.CalculateFontSize(_startDateText.item.size, msUtility.EFontSize.large, 1);
        // The left text padding is one eighth of the row height, 12.5 for a 100-high row, and the
        // end text uses the same padding.
        _startDateText.text.offset = new Vector3(_base.item.size.y / 8, 0);
        _startDateText.text.Update();

        // In StartDate style the end controls are hidden but still laid out below.
        _endButton.item.isActive = _uiStyle == EForceTimerRowStyle.StartEndDate;
        _endDateText.item.isActive = _uiStyle == EForceTimerRowStyle.StartEndDate;

        // The end line mirrors the start line in the bottom half: the button sits at (0, -50) and
        // the text at (50, -50), with the same sizes as the start line.
        _endButton.item.size = _startButton.item.size;
        _endButton.item.transform.localPosition = new Vector3(_startButton.item.transform.localPosition.x, -(_base.item.size.y / 2), -0.001f);
        _endButton.item.mesh.scale = msUtility.CalculateScale(_endButton.item.size, 0.6f);
        _endButton.item.mesh.Update();

        _endDateText.item.size = _startDateText.item.size;
        _endDateText.item.transform.localPosition = new Vector3(_endButton.item.transform.localPosition.x + _endButton.item.size.x, -(_base.item.size.y / 2), -0.001f);
        _endDateText.text.fontSize = msUtility.CalculateFontSize(_endDateText.item.size, msUtility.EFontSize.large, 1);
        _endDateText.text.offset = new Vector3(_base.item.size.y / 8, 0);
        _endDateText.text.Update();

        // Points 0 and 1 span the date-text column, x from 50 to 350 in the example. They sit at y
        // = -50, between the two date lines, in StartEndDate, or at the bottom, -100, in
        // StartDate.
        _linesPoints[0].x = _startDateText.item.transform.localPosition.x;
        _linesPoints[1].x = _startDateText.item.transform.localPosition.x + _startDateText.item.size.x;
        if (_uiStyle == EForceTimerRowStyle.StartEndDate)
        {
            _linesPoints[0].y = _linesPoints[1].y = -_base.item.size.y / 2;
        }
        else
        {
            _linesPoints[0].y = _linesPoints[1].y = -_base.item.size.y;
        }
        // Points 2 and 3 span the whole width along the bottom edge, x from 0 to 400 at y = -100.
        _linesPoints[2].x = 0;
        _linesPoints[3].x = _base.item.size.x;
        _linesPoints[2].y = _linesPoints[3].y = -_base.item.size.y;
        _lines.SetMixedLine(_linesPoints, _linesColors);
        _lines.Update();

        // An open picker is kept full-screen and at z -2 on every layout pass, so screen changes
        // reach it too.
        if (_dateTimePicker != null)
        {
            _dateTimePicker.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _dateTimePicker.item.AlignToScreen(msScreen.AlignmentMode);
            _dateTimePicker.item.transform.localPosition = new Vector3(_dateTimePicker.item.transform.localPosition.x, _dateTimePicker.item.transform.localPosition.y, -2);
            _dateTimePicker.Update();
        }
    }

    /// <summary>
    /// Attach steps shared by every overload: the preview is parented under _component and given
    /// its size, layer and transparency, set 0.001 in negative z, and made non-interactive. A later
    /// call replaces _componentChildren, so the row tracks one preview at a time.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowSwitchProController cmp)
    {
        _actualValue = cmp.GetValueAsString();
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        // The handler is assigned rather than added, so it becomes the preview's only
        // screen-change handler; it disables interaction again after each screen change.
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _componentChildren = cmp;
        // Each click on the preview builds a fresh overlay and a fresh edit copy; the closure
        // captures cmp so that edits flow back into the preview.
        _component.onClickedCallback = new syvelinGui3dButtonProEvent(delegate (syvelinIGui3dButtonProController sender)
        {
            // create the UI
            createEditButton(cmp.baseItemRow.label);

            // create the child component
            syvelinIGui3dEveRowSwitchProController cmpEdit = msFactory.CreateSwitch(cmp.baseItemRow.label);
            // The edit copy starts from the preview's label, both icons and value, and uses the
            // summary style with the timer background. It is parented to the overlay, so
            // destroying the overlay's GameObject removes it as well.
            cmpEdit.item.layer = _component.item.layer;
            cmpEdit.SetIcon(cmp.GetIcons()[0], cmp.GetIcons()[1]);
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            // The edit copy spans the full overlay width and is two rows tall, centred vertically.
            // With an 800-high overlay and CalculateHeightRow(0) = 50, the height is 100 and y =
            // -(800 - 100) / 2 = -350; x is always 0 because the widths match.
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            // On a screen change the copy is re-fitted from the overlay's current size; this
            // handler is added, so the copy keeps its other handlers.
            cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
            {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            };
            // Every change in the editor is pushed into the preview and into _actualValue at once,
            // while onEditValueCallback waits until the overlay is dismissed.
            cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowSwitchProController senders)
            {
                cmp.SetValue(senders.GetValue());
                _actualValue = senders.GetValueAsString();
            };
        });

        update_presentation();
    }

    /// <summary>
    /// Same flow as the switch overload, except that the edit copy takes a single icon and uses the
    /// icon visual style.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowChronothermostatProController cmp)
    {
        _actualValue = cmp.GetValueAsString();
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _componentChildren = cmp;
        _component.onClickedCallback = new syvelinGui3dButtonProEvent(delegate (syvelinIGui3dButtonProController sender)
        {
            // create the UI
            createEditButton(cmp.baseItemRow.label);

            // create the child component
            syvelinIGui3dEveRowChronothermostatProController cmpEdit = msFactory.CreateChronotermostatRow(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            cmpEdit.SetIcon(cmp.GetIcon());
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
            {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            };
            cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowChronothermostatProController senders)
            {
                cmp.SetValue(senders.GetValue());
                
                _actualValue = senders.GetValueAsString();
            };
        });

        update_presentation();
    }

    /// <summary>
    /// No click handler is installed and componentValue is fixed at "1", so this kind has no
    /// editor.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowRemoteScenarioProController cmp)
    {
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _actualValue = "1";
        _componentChildren = cmp;
        update_presentation();
    }

    /// <summary>
    /// Colour rows use a pop-up holding a colour picker instead of the overlay editor;
    /// componentValue is the colour packed by ColorUint32FromColor and written as a decimal string.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowRGBProController cmp, List<Color32> presetColors, string title)
    {
        Debug.Log("Create RGB Timer row");
        _actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _componentChildren = cmp;
        _component.onClickedCallback = new syvelinGui3dButtonProEvent(delegate (syvelinIGui3dButtonProController sender)
        {
            // create the UI
            _popUp = msFactory.CreatePopUp();
            _popUp.iconTexture = null;
            _popUp.iconColor = Color.clear;
            _popUp.title = title;
            _popUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _popUp.item.AlignToScreen(msScreen.AlignmentMode);
            _popUp.item.transform.localPosition = new Vector3(_popUp.item.transform.localPosition.x, _popUp.item.transform.localPosition.y, -0.1f); ;

            // create the child component
            syvelinIGui3dEveRGBProController rgbPopUp = msFactory.CreateColor("rgbPopUp");
            rgbPopUp.item.layer = _component.item.layer;
            rgbPopUp.withBrightness = true;
            rgbPopUp.SetBrightness(cmp.Brightness());
            // The picker leaves one CalculateHeightRow(0) free at the top of the pop-up: it is
            // that much shorter than the pop-up and placed that much lower.
            rgbPopUp.item.size = new Vector3(_popUp.item.size.x, _popUp.item.size.y - msUtility.CalculateHeightRow(0));
            rgbPopUp.item.transform.localPosition = new Vector3(_popUp.item.transform.localPosition.x, _popUp.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), _popUp.item.transform.localPosition.z - 0.001f);
            _popUp.list.AddItem(rgbPopUp, null, false);
            rgbPopUp.SetColor(cmp.GetColor);
            rgbPopUp.SetBrightness(cmp.Brightness());

            // On close, the value is re-read from the preview, so it reflects the last colour
            // pushed by either picker callback; the pop-up layer is hidden and only then is
            // onEditValueCallback raised.
            _popUp.onClosePopUp = delegate (syvelinIGui3dEvePopUpProController s)
            {
                _actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
                syvelin.Unity.Gui.System.HideLayerPopUp();
                rgbPopUp = null;
                // the popup is closed, call the callback
                if (_onEditValueCallback != null)
                {
                    _onEditValueCallback(this);
                }
            };
            // Both picker callbacks push the colour into the preview with false as the second
            // argument and refresh _actualValue. The mouse-up path packs the colour from the
            // event, while the change path packs the colour read back from the preview.
            rgbPopUp.onMouseUpCallback += delegate (syvelinIGui3dEveRGBProController senders, Color color)
            {
                cmp.setColor(color, false);
                _actualValue = syvelinMathUtility.ColorUint32FromColor(color).ToString();
                Debug.Log("Set : " + _actualValue);
            };
            rgbPopUp.onColorChangeCallback += delegate (syvelinIGui3dEveRGBProController senders, Color color)
            {
                cmp.setColor(color, false);
                _actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
            };
           
            // finaly show the popup
            syvelin.Unity.Gui.System.ShowLayerPopUp(_popUp);
            
        });

        update_presentation();
    }

    /// <summary>
    /// Same flow as the switch overload, with a single icon and the icon style; the edit copy also
    /// receives the preview's password.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowLockProController cmp)
    {
        _actualValue = cmp.GetValueAsString();
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _componentChildren = cmp;
        _component.onClickedCallback = new syvelinGui3dButtonProEvent(delegate (syvelinIGui3dButtonProController sender)
        {
            // create the UI
            createEditButton(cmp.baseItemRow.label);

            // create the child component
            syvelinIGui3dEveRowLockProController cmpEdit = msFactory.CreateLock(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            cmpEdit.SetIcon(cmp.GetIcon());
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.password = cmp.password;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
            {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            };
            cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowLockProController senders)
            {
                cmp.SetValue(senders.GetValue());
                _actualValue = senders.GetValueAsString();
            };

        });

        update_presentation();
    }

    /// <summary>
    /// Like the scenario overloads, this kind gets no editor, and componentValue is fixed at "1".
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowPulseProController cmp)
    {
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _actualValue = "1";
        _componentChildren = cmp;
        update_presentation();
    }

    /// <summary>
    /// The preview shows icons only. All items are copied out, the list is cleared and refilled
    /// with empty names, and the saved selection is reapplied after the refill; componentValue is
    /// the selected index as a string.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowDropDownProController cmp)
    {
        int selectedItem = cmp.selectedItem;
        _actualValue = selectedItem.ToString();
        // AllItems is captured by the click handler below, so every edit copy is built from the
        // items, names included, as they were when this overload ran.
        List<syvelinGui3dDropDownProController.Item> AllItems = new List<syvelinGui3dDropDownProController.Item>();
        for (int k = 0; k < cmp.countItems; k++)
        {
            AllItems.Add(cmp.GetItem(k));
        }
        cmp.ClearAllItems();
        foreach (syvelinGui3dDropDownProController.Item item in AllItems)
        {
            cmp.AddItem("", item.color, item.texture, item.textureTransform);
        }
        cmp.Update();
        cmp.selectedItem = selectedItem;

        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _componentChildren = cmp;
        _component.onClickedCallback = new syvelinGui3dButtonProEvent(delegate (syvelinIGui3dButtonProController sender)
        {
            // create the UI
            createEditButton(cmp.baseItemRow.label);

            // create the child component
            syvelinIGui3dEveRowDropDownProController cmpEdit = msFactory.CreateDropDown(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            // useTimerUI is set before the items are added; the edit copy gets the full names and
            // the preview's current selection.
            cmpEdit.useTimerUI = true;
            foreach (syvelinGui3dDropDownProController.Item item in AllItems)
            {
                cmpEdit.AddItem(item.name, item.color, item.texture, item.textureTransform);
            }
            cmpEdit.Update();
            cmpEdit.selectedItem = cmp.selectedItem;
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
            {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            };
            // A selection in the editor is copied into the preview, which is then updated so its
            // icon changes, and the index is stored as the value.
            cmpEdit.onSelectionChangedCallback += delegate (syvelinIGui3dEveRowDropDownProController senders)
            {
                cmp.selectedItem = senders.selectedItem;
                cmp.Update();
                _actualValue = senders.selectedItem.ToString();
            };
            cmpEdit.Update();
        });

        update_presentation();
    }

    /// <summary>
    /// Same as the remote scenario overload: no editor, and the value is fixed at "1".
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowScenarioProController cmp)
    {
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _actualValue = "1";
        _componentChildren = cmp;
        update_presentation();
    }

    /// <summary>
    /// The seeker value is an ESeekerValue and is stored as its integer, both here and on each
    /// change in the editor.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowSeekerProController cmp)
    {
        _actualValue = ((int)cmp.GetValue()).ToString();
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _componentChildren = cmp;
        _component.onClickedCallback = new syvelinGui3dButtonProEvent(delegate (syvelinIGui3dButtonProController sender)
        {
            // create the UI
            createEditButton(cmp.baseItemRow.label);

            // create the child component
            syvelinIGui3dEveRowSeekerProController cmpEdit = msFactory.CreateSeeker(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            cmpEdit.SetIcon(cmp.prevIcon,cmp.nextIcon);
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
            {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            };
            cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowSeekerProController senders, ESeekerValue eValue)
            {
                cmp.SetValue(eValue);
                _actualValue = ((int)eValue).ToString();
            };
        });

        update_presentation();
    }

    /// <summary>
    /// componentValue is the shutter value's ToString form, both here and after each edit.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowShutterProController cmp)
    {
        _actualValue = cmp.GetValue().ToString();
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _componentChildren = cmp;
        _component.onClickedCallback = new syvelinGui3dButtonProEvent(delegate (syvelinIGui3dButtonProController sender)
        {
            // create the UI
            createEditButton(cmp.baseItemRow.label);

            // create the child component
            syvelinIGui3dEveRowShutterProController cmpEdit = msFactory.CreateShutter(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            // The edit copy is flagged as a timer row and given the preview's three icons with the
            // state set to unknown.
            cmpEdit.isTimerRow = true;
            cmpEdit.SetIcons(cmp.arrowLeftIcon, cmp.handIcon, cmp.arrowRightIcon, EShutterState.unknown);
            cmpEdit.SetValue(cmp.GetValue());
            cmpEdit.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
            cmpEdit.baseItemRow.withTimerBackground = true;
            cmpEdit.item.transform.parent = _editButton.item.transform;
            cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
            {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            };
            cmpEdit.onValueChangeCallback += delegate (syvelinIGui3dEveRowShutterProController senders)
            {
                cmp.SetValue(senders.GetValue());
                _actualValue = senders.GetValue().ToString();
            };
        });

        update_presentation();
    }

    /// <summary>
    /// componentValue is the slider value's ToString form.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowSliderProController cmp)
    {
        _actualValue = cmp.value.ToString();
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.DisableAllInteraction(true);
        cmp.item.onScreenChangedCallback = new syvelinOnScreenChangedCallback(delegate (float w, float h)
        {
            cmp.DisableAllInteraction(true);
        });
        _componentChildren = cmp;
        _component.onClickedCallback = new syvelinGui3dButtonProEvent(delegate (syvelinIGui3dButtonProController sender)
        {
            // create the UI
            createEditButton(cmp.baseItemRow.label);

            // create the child component
            syvelinIGui3dEveRowSliderProController cmpEdit = msFactory.CreateSlider(cmp.baseItemRow.label);
            cmpEdit.item.layer = _component.item.layer;
            // The edit copy takes min, max, value, step, suffix, digits and numeric-pad depth from
            // the preview.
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
            cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            cmpEdit.item.onScreenChangedCallback += delegate (float w, float h)
            {
                cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
                cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
            };
            // Changes are copied back only when the slider is released, and the value is read from
            // cmpEdit rather than from the sender.
            cmpEdit.onSliderUpCallback += delegate (syvelinIGui3dEveRowSliderProController senders)
            {
                cmp.SetValue(cmpEdit.value);
                _actualValue = cmpEdit.value.ToString();
            };
        });

        update_presentation();
    }

    /// <summary>
    /// Tuners are the one kind left interactive: there is no DisableAllInteraction call, no
    /// screen-change handler and no overlay, and the tuner is marked as a timer row.
    /// </summary>
    public void AddComponent(syvelinIGui3dEveRowTunerProController cmp)
    {
        _actualValue = cmp.GetValue().ToString();
        cmp.item.transform.parent = _component.item.transform;
        cmp.item.size = _component.item.size;
        cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        cmp.item.layer = _component.item.layer;
        cmp.item.transparency = _component.item.transparency;
        cmp.isTimerRow = true;
        // Every value change the tuner reports updates componentValue and raises
        // onEditValueCallback at once; the handler is assigned, so it replaces any existing one.
        cmp.onValueChangeCallback = new syvelinGui3dEveRowTunerProEvent(delegate (syvelinIGui3dEveRowTunerProController sender)
        {
            _actualValue = sender.GetValue().ToString();

            if (_onEditValueCallback != null)
            {
                _onEditValueCallback(this);
            }
        });
        _componentChildren = cmp;
        update_presentation();
    }

    /// <summary>
    /// Builds a full-screen black button at 0.2 transparency that serves as both backdrop and close
    /// target for the edit copy, and gives it the base layer and the given name.
    /// </summary>
    private void createEditButton(string name)
    {
        _editButton = syvelin.Unity.Gui.System.CreateButton();
        _editButton.item.layer = _base.item.layer;
        _editButton.item.name = name;
        _editButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController senders, syvelinGui3dButtonProController.EGfxState eState)
        {
            // nothing to do
        };
        _editButton.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _editButton.item.AlignToScreen(msScreen.AlignmentMode);
        // The world z is the row's world z minus 0.05, the same negative direction as the row's
        // 0.001 child offsets but far enough to clear them; x and y come from the aligned local
        // position.
        _editButton.item.transform.position = new Vector3(_editButton.item.transform.localPosition.x, _editButton.item.transform.localPosition.y, _base.item.transform.position.z - 0.05f);
        _editButton.text.text = "";
        _editButton.text.Update();
        _editButton.item.mesh.texture = null;
        _editButton.item.mesh.color = Color.black;
        _editButton.item.mesh.transparency = 0.2f;
        // A click anywhere on the overlay closes it: the overlay is destroyed together with the
        // edit copy parented to it, onEditValueCallback is raised, and then the field is cleared.
        _editButton.onClickedCallback += delegate (syvelinIGui3dButtonProController senders)
        {
            // Unity defers the actual destruction to the end of the frame; _editButton is cleared
            // only after the callback has run.
            UnityEngine.Object.Destroy(_editButton.item.gameObject);
            // the popup is closed, call the callback
            if (_onEditValueCallback != null)
            {
                _onEditValueCallback(this);
            }
            _editButton = null;
        };
    }

    /// <summary>
    /// Only one picker exists at a time, because an open one is destroyed before a new one is made.
    /// The new picker fills the screen at z -2, starts at the current start or end value depending
    /// on isStartDateTime, and is destroyed by either its cancel or its OK handler.
    /// </summary>
    private void openDateTimePicker(bool isStartDateTime)
    {
        if (_dateTimePicker != null)
        {
            UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
            _dateTimePicker = null;
        }

        _dateTimePicker = msFactory.CreateDateTimePicker("_dateTimePicker");
        _dateTimePicker.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _dateTimePicker.item.AlignToScreen(msScreen.AlignmentMode);
        _dateTimePicker.item.transform.localPosition = new Vector3(_dateTimePicker.item.transform.localPosition.x, _dateTimePicker.item.transform.localPosition.y, -2);
        _dateTimePicker.onCancelCallback += delegate (syvelinIGui3dEveDateTimePickerProController a)
        {
            if (_dateTimePicker != null)
            {
                UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
                _dateTimePicker = null;
            }
        };
        _dateTimePicker.onOkCallback += delegate (syvelinIGui3dEveDateTimePickerProController sender)
        {
            // The branch below uses the isStartDateTime captured when this picker was opened, so
            // each picker edits only one of the two values.
            System.DateTime pickedDateTime = sender.GetCurrentDateTime();
            if (isStartDateTime)
            { // adjust the start date

                // A start pick is taken only if it lies strictly before the current end; picks at
                // or after the end are dropped with no feedback. In StartDate style the end is
                // ignored, so any start is accepted.
                if (_currentEndDateTime > pickedDateTime || _uiStyle == EForceTimerRowStyle.StartDate)
                {
                    _currentStartDateTime = pickedDateTime;
                    _startDateText.text.text = msUtility.ToStringWithCulture(_currentStartDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve);
                    _startDateText.text.Update();
                }
            }
            else
            { // adjust the end date

                // An end pick before the start is kept only when it falls on the start's calendar
                // day, and it then moves to the next day at the picked time. For example, start D
                // 22:00 and pick D 06:00 give end D+1 06:00, while a pick on an earlier day leaves
                // the end unchanged.
                if (_currentStartDateTime > pickedDateTime)
                { // the current date start is greater that the date picked
                    if (_currentStartDateTime.Year == pickedDateTime.Year && _currentStartDateTime.Month == pickedDateTime.Month && _currentStartDateTime.Day == pickedDateTime.Day)
                    { // the ending date picked is the same as the start date
                        _currentEndDateTime = new System.DateTime(_currentStartDateTime.Year, _currentStartDateTime.Month, _currentStartDateTime.Day, pickedDateTime.Hour, pickedDateTime.Minute, pickedDateTime.Second).AddDays(1);
                        _endDateText.text.text = msUtility.ToStringWithCulture(_currentEndDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve);
                        _endDateText.text.Update();
                    }
                }
                else
                {
                    // A pick equal to or after the start is stored as it is; as with the start,
                    // only the text is refreshed and no callback is raised.
                    _currentEndDateTime = pickedDateTime;
                    _endDateText.text.text = msUtility.ToStringWithCulture(_currentEndDateTime, syvelinGui3dMeshText.locale, msUtility.EDateTimeCultureType.eve);
                    _endDateText.text.Update();
                }
            }

            // This runs whether or not the pick was accepted, so OK always closes the picker.
            if (_dateTimePicker != null)
            {
                UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
                _dateTimePicker = null;
            }
        };
        // The layer is copied from the base when the picker is created, and later layer changes
        // reach it through onLayerChanged.
        _dateTimePicker.item.layer = _base.item.layer;
        if(isStartDateTime)
            _dateTimePicker.SetValue(_currentStartDateTime, true);
        else
            _dateTimePicker.SetValue(_currentEndDateTime, true);
        // Laying out immediately applies the full-screen size and depth to the new picker once
        // more, through the same path used on resize.
        update_presentation();
    }
    #endregion
}
