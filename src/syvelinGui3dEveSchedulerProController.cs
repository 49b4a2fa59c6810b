/*
 * Builds and lays out a weekly schedule panel on top of a composed button controller. The panel
 * has a two-row header holding a calendar button and a date label for a start and an end date,
 * followed by seven day rows, each a toggle button over a full-width striped container. onAwake
 * creates every child once and parents it under the base item. update_presentation then recomputes
 * every size and position from the base item's size and the row height, and it runs from Update,
 * on screen changes and on size changes. Clicking either calendar button opens one shared date
 * picker, whose OK callback writes the chosen date into the matching label and then destroys the
 * picker.
 */
using System;
using UnityEngine;

/// <summary>
/// Delegates item, text, Update and onDestroy to the private _base controller instead of inheriting
/// from it, so the panel's root item is _base's item and every other widget is a child object under
/// that item's transform.
/// </summary>
public class syvelinGui3dEveSchedulerProController : syvelinIGui3dEveSchedulerProController
{
    /// <summary>
    /// Root of the panel: its item size drives the whole layout, its transform parents every child,
    /// and its item events trigger relayout and the copying of layer and transparency.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Null except while a picker is open; createDatePicker creates it only when null and its OK
    /// callback destroys the game object and resets the field, so each handler that touches it
    /// checks for null first.
    /// </summary>
    private syvelinIGui3dEveDateTimePickerProController _datePicker;
    /// <summary>
    /// Labels for the chosen start and end dates; they show the default DateTime value until a date
    /// is picked.
    /// </summary>
    private syvelinIGui3dTextProController _fromDateText;
    private syvelinIGui3dTextProController _toDateText;
    /// <summary>
    /// Calendar icon buttons; clicking one opens the date picker with isFrom true for the start
    /// button and false for the end button.
    /// </summary>
    private syvelinIGui3dButtonProController _fromDateButton;
    private syvelinIGui3dButtonProController _toDateButton;
    /// <summary>
    /// Header strip as wide as the root and two row heights tall, behind the date buttons and
    /// labels.
    /// </summary>
    private syvelinIGui3dButtonProController _fromToContainer;
    /// <summary>
    /// Seven day toggle buttons at the left of each row, labelled from GetShortDays in index order
    /// 0 to 6.
    /// </summary>
    private syvelinIGui3dButtonProController _mondayButton;
    private syvelinIGui3dButtonProController _tuesdayButton;
    private syvelinIGui3dButtonProController _wednesdayButton;
    private syvelinIGui3dButtonProController _thursdayButton;
    private syvelinIGui3dButtonProController _fridayButton;
    private syvelinIGui3dButtonProController _saturdayButton;
    private syvelinIGui3dButtonProController _sundayButton;
    /// <summary>
    /// Full-width day row backgrounds at z -0.001, behind the day buttons at -0.005; their colors
    /// alternate A, B, A, B, A, B, A from Monday to Sunday.
    /// </summary>
    private syvelinIGui3dButtonProController _mondaySchedulerContainer;
    private syvelinIGui3dButtonProController _tuesdaySchedulerContainer;
    private syvelinIGui3dButtonProController _wednesdaySchedulerContainer;
    private syvelinIGui3dButtonProController _thursdaySchedulerContainer;
    private syvelinIGui3dButtonProController _fridaySchedulerContainer;
    private syvelinIGui3dButtonProController _saturdaySchedulerContainer;
    private syvelinIGui3dButtonProController _sundaySchedulerContainer;

    private syvelinIGui3dEveTimeLineProController _mondayScheduler;
    private syvelinIGui3dEveTimeLineProController _tuesdayScheduler;
    private syvelinIGui3dEveTimeLineProController _wednesdayScheduler;
    private syvelinIGui3dEveTimeLineProController _thursdayScheduler;
    private syvelinIGui3dEveTimeLineProController _fridayScheduler;
    private syvelinIGui3dEveTimeLineProController _saturdayScheduler;
    private syvelinIGui3dEveTimeLineProController _sundayScheduler;
    /// <summary>
    /// Formats the date the picker returns and is set once in onAwake; the initial label text does
    /// not use it, because new DateTime().ToString() formats with the thread's current culture.
    /// </summary>
    private System.Globalization.CultureInfo culture;
    private float _zHeight = 0;
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }
    /// <summary>
    /// After onAwake this reads 0.001 below the base button's own depth; before it, the two are
    /// equal.
    /// </summary>
    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }
    /// <summary>
    /// Lets the base button update first and then recomputes the full layout, so sizes set on the
    /// base item since the last call take effect; onAwake must have run first, because the layout
    /// dereferences every child it creates.
    /// </summary>
    public void Update()
    {
        _base.Update();
        update_presentation();
    }
    public void onAwake(MonoBehaviour behaviour)
    {
        // Any exception from the CultureInfo constructor, such as one for an unknown or null
        // locale name, falls back to en-us, so culture is set after this block either way.
        try
        {
            culture = new System.Globalization.CultureInfo(syvelinGui3dMeshText.locale);
        }
        catch
        {
            culture = new System.Globalization.CultureInfo("en-us");
        }
        
        // item and text below read straight through to _base, so the base button is awakened
        // before they are configured.
        _base.onAwake(behaviour);
        // The four item callbacks let the panel react to changes on the root item: size and screen
        // changes rerun the layout, while layer and transparency changes are copied to the
        // children.
        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        // Root background uses skin color B; the header uses C and the day rows alternate A and B.
        item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

        // The root's own text stays empty; the visible labels are the separate child text items.
        text.anchor = TextAnchor.MiddleLeft;
        text.text = "";
        text.Update();

        Vector3 zdepth = Vector3.zero;
        // Computes a -0.001 offset from the base depth, which zHeight adds. For example, if
        // _base.zHeight is 0.01, zHeight becomes 0.009. It is stored in _zHeight only
        // at the end of onAwake.
        zdepth.z = (+0.001f) * -1;
        // Start-date calendar button; its click handler captures true so that createDatePicker
        // targets _fromDateText.
        _fromDateButton = syvelin.Unity.Gui.System.CreateButton();
        _fromDateButton.item.name = "_fromDateButton";
        _fromDateButton.item.transform.parent = _base.item.transform;
        _fromDateButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _fromDateButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            createDatePicker(true);
        };
        _fromDateButton.text.text = "";
        _fromDateButton.text.Update();
        _fromDateButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.calendarTexture;
        _fromDateButton.item.mesh.color = Color.white;

        _fromDateText = syvelin.Unity.Gui.System.CreateText();
        _fromDateText.item.name = "_fromDateText";
        _fromDateText.item.transform.parent = _base.item.transform;
        _fromDateText.text.anchor = TextAnchor.MiddleLeft;
        // Shows the default DateTime value formatted with the current culture until a date is
        // chosen.
        _fromDateText.text.text = new DateTime().ToString();
        _fromDateText.item.mesh.isEmpty = true;
        _fromDateText.text.Update();

        // End-date counterpart of the start button, passing false so that the picked date goes to
        // _toDateText.
        _toDateButton = syvelin.Unity.Gui.System.CreateButton();
        _toDateButton.item.name = "_toDateButton";
        _toDateButton.item.transform.parent = _base.item.transform;
        _toDateButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _toDateButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            createDatePicker(false);
        };
        _toDateButton.text.text = "";
        _toDateButton.text.Update();
        _toDateButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.calendarTexture;
        _toDateButton.item.mesh.color = Color.white;

        _toDateText = syvelin.Unity.Gui.System.CreateText();
        _toDateText.item.name = "_toDateText";
        _toDateText.item.transform.parent = _base.item.transform;
        _toDateText.text.anchor = TextAnchor.MiddleLeft;
        _toDateText.text.text = new DateTime().ToString();
        _toDateText.text.Update();
        _toDateText.item.mesh.isEmpty = true;

        // days[0] through days[6] label the Monday to Sunday buttons in index order, so the array
        // must hold at least seven entries or the indexing below throws, and the labels follow
        // whatever order GetShortDays returns.
        string[] days = syvelin.Unity.Gui.System.GetShortDays();

        // Upper-cases the names in place using the current culture's casing rules; culture above
        // is not used here.
        for (int i = 0; i < days.Length; i++)
        {
            days[i] = days[i].ToUpper();
        }

        // Header container behind the date controls; unlike the day rows, it routes its gfx-state
        // events to onGfxState, which ignores them.
        _fromToContainer = syvelin.Unity.Gui.System.CreateButton();
        _fromToContainer.item.name = "_fromToContainer";
        _fromToContainer.onGfxStateCallback += onGfxState;
        _fromToContainer.item.transform.parent = _base.item.transform;
        _fromToContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _fromToContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _fromToContainer.text.text = "";
        _fromToContainer.text.Update();

        // Monday row button, set up like the other six day buttons except for its name and its
        // days index.
        _mondayButton = syvelin.Unity.Gui.System.CreateButton();
        _mondayButton.item.name = "_mondayButton";
        _mondayButton.item.transform.parent = _base.item.transform;
        _mondayButton.toggle = true;
        _mondayButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _mondayButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
        };
        _mondayButton.text.text = days[0];
        _mondayButton.text.color = Color.black;
        _mondayButton.text.Update();
        _mondayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _mondayButton.item.mesh.color = Color.white;

        // Monday row background, set up like the other six containers except for its name and its
        // color; Monday, Wednesday, Friday and Sunday use A, the others use B.
        _mondaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
        _mondaySchedulerContainer.item.name = "_mondaySchedulerContainer";
        _mondaySchedulerContainer.item.transform.parent = _base.item.transform;
        _mondaySchedulerContainer.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _mondaySchedulerContainer.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            
        };
        _mondaySchedulerContainer.text.text = "";
        _mondaySchedulerContainer.text.Update();
        _mondaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _mondaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

        _tuesdayButton = syvelin.Unity.Gui.System.CreateButton();
        _tuesdayButton.item.name = "_tuesdayButton";
        _tuesdayButton.item.transform.parent = _base.item.transform;
        _tuesdayButton.toggle = true;
        _tuesdayButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _tuesdayButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
        };
        _tuesdayButton.text.text = days[1];
        _tuesdayButton.text.color = Color.black;
        _tuesdayButton.text.Update();
        _tuesdayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _tuesdayButton.item.mesh.color = Color.white;

        _tuesdaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
        _tuesdaySchedulerContainer.item.name = "_tuesdaySchedulerContainer";
        _tuesdaySchedulerContainer.item.transform.parent = _base.item.transform;
        _tuesdaySchedulerContainer.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _tuesdaySchedulerContainer.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {

        };
        _tuesdaySchedulerContainer.text.text = "";
        _tuesdaySchedulerContainer.text.Update();
        _tuesdaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _tuesdaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

        _wednesdayButton = syvelin.Unity.Gui.System.CreateButton();
        _wednesdayButton.item.name = "_wednesdayButton";
        _wednesdayButton.item.transform.parent = _base.item.transform;
        _wednesdayButton.toggle = true;
        _wednesdayButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _wednesdayButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
        };
        _wednesdayButton.text.text = days[2];
        _wednesdayButton.text.color = Color.black;
        _wednesdayButton.text.Update();
        _wednesdayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _wednesdayButton.item.mesh.color = Color.white;

        _wednesdaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
        _wednesdaySchedulerContainer.item.name = "_wednesdaySchedulerContainer";
        _wednesdaySchedulerContainer.item.transform.parent = _base.item.transform;
        _wednesdaySchedulerContainer.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _wednesdaySchedulerContainer.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {

        };
        _wednesdaySchedulerContainer.text.text = "";
        _wednesdaySchedulerContainer.text.Update();
        _wednesdaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _wednesdaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

        _thursdayButton = syvelin.Unity.Gui.System.CreateButton();
        _thursdayButton.item.name = "_thursdayButton";
        _thursdayButton.item.transform.parent = _base.item.transform;
        _thursdayButton.toggle = true;
        _thursdayButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _thursdayButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
        };
        _thursdayButton.text.text = days[3];
        _thursdayButton.text.color = Color.black;
        _thursdayButton.text.Update();
        _thursdayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _thursdayButton.item.mesh.color = Color.white;

        _thursdaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
        _thursdaySchedulerContainer.item.name = "_thursdaySchedulerContainer";
        _thursdaySchedulerContainer.item.transform.parent = _base.item.transform;
        _thursdaySchedulerContainer.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _thursdaySchedulerContainer.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {

        };
        _thursdaySchedulerContainer.text.text = "";
        _thursdaySchedulerContainer.text.Update();
        _thursdaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _thursdaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

        _fridayButton = syvelin.Unity.Gui.System.CreateButton();
        _fridayButton.item.name = "_fridayButton";
        _fridayButton.item.transform.parent = _base.item.transform;
        _fridayButton.toggle = true;
        _fridayButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _fridayButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
        };
        _fridayButton.text.text = days[4];
        _fridayButton.text.color = Color.black;
        _fridayButton.text.Update();
        _fridayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _fridayButton.item.mesh.color = Color.white;

        _fridaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
        _fridaySchedulerContainer.item.name = "_fridaySchedulerContainer";
        _fridaySchedulerContainer.item.transform.parent = _base.item.transform;
        _fridaySchedulerContainer.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _fridaySchedulerContainer.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {

        };
        _fridaySchedulerContainer.text.text = "";
        _fridaySchedulerContainer.text.Update();
        _fridaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _fridaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

        _saturdayButton = syvelin.Unity.Gui.System.CreateButton();
        _saturdayButton.item.name = "_saturdayButton";
        _saturdayButton.item.transform.parent = _base.item.transform;
        _saturdayButton.toggle = true;
        _saturdayButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _saturdayButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
        };
        _saturdayButton.text.text = days[5];
        _saturdayButton.text.color = Color.black;
        _saturdayButton.text.Update();
        _saturdayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _saturdayButton.item.mesh.color = Color.white;

        _saturdaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
        _saturdaySchedulerContainer.item.name = "_saturdaySchedulerContainer";
        _saturdaySchedulerContainer.item.transform.parent = _base.item.transform;
        _saturdaySchedulerContainer.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _saturdaySchedulerContainer.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {

        };
        _saturdaySchedulerContainer.text.text = "";
        _saturdaySchedulerContainer.text.Update();
        _saturdaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _saturdaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

        _sundayButton = syvelin.Unity.Gui.System.CreateButton();
        _sundayButton.item.name = "_sundayButton";
        _sundayButton.item.transform.parent = _base.item.transform;
        _sundayButton.toggle = true;
        _sundayButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _sundayButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
        };
        _sundayButton.text.text = days[6];
        _sundayButton.text.color = Color.black;
        _sundayButton.text.Update();
        _sundayButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _sundayButton.item.mesh.color = Color.white;

        _sundaySchedulerContainer = syvelin.Unity.Gui.System.CreateButton();
        _sundaySchedulerContainer.item.name = "_sundaySchedulerContainer";
        _sundaySchedulerContainer.item.transform.parent = _base.item.transform;
        _sundaySchedulerContainer.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) { };
        _sundaySchedulerContainer.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {

        };
        _sundaySchedulerContainer.text.text = "";
        _sundaySchedulerContainer.text.Update();
        _sundaySchedulerContainer.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _sundaySchedulerContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

        _zHeight = zdepth.z;
    }
    /// <summary>
    /// Forwards destruction to the base controller, under whose item transform the child widgets
    /// were parented.
    /// </summary>
    public void onDestroy()
    {
        _base.onDestroy();
    }
    /// <summary>
    /// Screen changes can affect an open picker's full-screen size, so the whole layout is
    /// recomputed.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    /// <summary>
    /// Copies the root item's new layer to the open picker, if any, and to all nineteen child
    /// items; previousLayer is not used.
    /// </summary>
    private void onLayerChanged(GameObject oObj, Int32 previousLayer)
    {
        if (_datePicker != null)
        {
            _datePicker.item.layer = oObj.layer;
        }

        // The chained assignment evaluates from the right, and each assignment yields the assigned
        // value, so every item receives oObj.layer.
        _fromDateText.item.layer = _toDateText.item.layer = _fromDateButton.item.layer = _toDateButton.item.layer = _mondaySchedulerContainer.item.layer =
        _tuesdaySchedulerContainer.item.layer = _wednesdaySchedulerContainer.item.layer = _thursdaySchedulerContainer.item.layer = _fridaySchedulerContainer.item.layer =
        _saturdaySchedulerContainer.item.layer = _sundaySchedulerContainer.item.layer = _mondayButton.item.layer = _tuesdayButton.item.layer = _wednesdayButton.item.layer =
        _thursdayButton.item.layer = _fridayButton.item.layer = _saturdayButton.item.layer = _sundayButton.item.layer = _fromToContainer.item.layer = oObj.layer;
    }
    /// <summary>
    /// The sizes passed in are not used, because update_presentation reads _base.item.size
    /// directly.
    /// </summary>
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    /// <summary>
    /// Applies the root's transparency to the open picker, if any, and to the same nineteen child
    /// items that onLayerChanged covers.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_datePicker != null)
        {
            _datePicker.item.transparency = transparency;
        }

        _toDateText.item.transparency = _fromDateText.item.transparency = _fromDateButton.item.transparency = _toDateButton.item.transparency = _mondaySchedulerContainer.item.transparency =
        _tuesdaySchedulerContainer.item.transparency = _wednesdaySchedulerContainer.item.transparency = _thursdaySchedulerContainer.item.transparency = _fridaySchedulerContainer.item.transparency =
        _saturdaySchedulerContainer.item.transparency = _sundaySchedulerContainer.item.transparency = _mondayButton.item.transparency = _tuesdayButton.item.transparency = _wednesdayButton.item.transparency =
        _thursdayButton.item.transparency = _fridayButton.item.transparency = _saturdayButton.item.transparency = _sundayButton.item.transparency = _fromToContainer.item.transparency = transparency;
    }
    /// <summary>
    /// Receives gfx-state events from _base and _fromToContainer; it has no body, so those events
    /// have no effect on the panel.
    /// </summary>
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }
    /// <summary>
    /// Lays out the panel from the top down: an open picker covers the screen, the header takes two
    /// row heights at the top, and the remaining height splits into seven equal day rows below it.
    /// y starts at 0 and decreases downward, so each row sits at a more negative y than the one
    /// before. Depths are fixed: containers at -0.001, buttons and labels at -0.005, the picker at
    /// -1.
    /// </summary>
    private void update_presentation()
    {
        if (_datePicker != null)
        {
            // Sizes the picker to the application's screen and aligns it with the screen alignment
            // mode, then forces its local z to -1 while keeping the x and y that AlignToScreen
            // chose.
            _datePicker.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _datePicker.item.AlignToScreen(msScreen.AlignmentMode);
            _datePicker.item.transform.localPosition = new Vector3(_datePicker.item.transform.localPosition.x, _datePicker.item.transform.localPosition.y, -1);
        }
        // Texture size in y is the item's height counted in row heights; for example, a 300-high
        // root with 30-high rows gives 10, and the header and each day container use the same
        // formula.
        _base.item.mesh.textureSize = new Vector2(1, _base.item.size.y / msUtility.CalculateHeightRow());
        // The header spans the root's full width, and at y 0 it occupies the top of the panel.
        _fromToContainer.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow() * 2);
        _fromToContainer.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        _fromToContainer.item.mesh.textureSize = new Vector2(1, _fromToContainer.item.size.y / msUtility.CalculateHeightRow());

        // Height left for the seven day rows; with 30-high rows and a 300-high root this is 300 -
        // 60 = 240.
        float bodyHeight = _base.item.size.y - _fromToContainer.item.size.y;
        // The first day row starts directly under the header, at 0 - 60 = -60 in the same example.
        float y = _fromToContainer.item.transform.localPosition.y - _fromToContainer.item.size.y;
        float xsize = _base.item.size.x;
        float x = 0;
        // eh sizes the date buttons and labels as a seventh of the body, capped at one row height.
        // With a body of 240 and rows of 30, 240 / 7 = 34.29 exceeds 30, so eh is 30; with a body
        // of 140, eh is 20. The day rows below use the uncapped bodyHeight / 7.
        float eh = bodyHeight / 7;

        if (bodyHeight / 7 > msUtility.CalculateHeightRow())
        {
            eh = msUtility.CalculateHeightRow();
        }

        _fromDateButton.item.size = new Vector3(eh,eh);
        // The offset is half of what is left when eh is taken from half the header height, which
        // centres the button in the header's upper half. With a 60-high header and eh 20, y is
        // -(30 - 20) / 2 = -5; with eh 30, y is 0.
        _fromDateButton.item.transform.localPosition = new Vector3(0, -((_fromToContainer.item.size.y / 2) - _fromDateButton.item.size.y) / 2 , -0.005f);
        // Draws the calendar icon mesh at 0.75 scale inside the eh square.
        _fromDateButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        _fromDateButton.item.mesh.Update();

        // The label runs from the icon's right edge to the middle of the root, so its width is
        // half the root width minus eh (400 / 2 - 30 = 170), and it sits at x = eh on the button's
        // y.
        _fromDateText.item.size = new Vector3(_base.item.size.x / 2 - _fromDateButton.item.size.x, eh);
        _fromDateText.item.transform.localPosition = new Vector3(_fromDateButton.item.size.x, _fromDateButton.item.transform.localPosition.y, -0.005f);
        _fromDateText.text.fontSize = msUtility.CalculateFontSize(_fromDateText.item.size, msUtility.EFontSize.large);
        _fromDateText.text.Update();

        _toDateButton.item.size = new Vector3(eh, eh);
        // The end button sits half a header lower than the start button, for example -5 - 30 =
        // -35, which centres it in the lower half in the same way.
        _toDateButton.item.transform.localPosition = new Vector3(0, (_fromDateButton.item.transform.localPosition.y - (_fromToContainer.item.size.y / 2)), -0.005f);
        _toDateButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        _toDateButton.item.mesh.Update();

        _toDateText.item.size = new Vector3(_base.item.size.x / 2 - _toDateButton.item.size.x, eh);
        _toDateText.item.transform.localPosition = new Vector3(_toDateButton.item.size.x, _toDateButton.item.transform.localPosition.y, -0.005f);
        _toDateText.text.fontSize = msUtility.CalculateFontSize(_toDateText.item.size, msUtility.EFontSize.large);
        _toDateText.text.Update();

        // Day buttons are squares with side bodyHeight / 7 (240 / 7 ≈ 34.29 in the example) and
        // are not capped at one row height the way eh is.
        _mondayButton.item.size = new Vector3(bodyHeight / 7, bodyHeight / 7);
        _mondayButton.item.transform.localPosition = new Vector3(0, y, -0.005f);
        _mondayButton.text.fontSize = msUtility.CalculateFontSize(_mondayButton.item.size, msUtility.EFontSize.large);
        _mondayButton.text.Update();
        _mondayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        // The row container spans the full root width at x 0 and shares the button's y, sitting at
        // -0.001 so the button at -0.005 stays in front of it.
        _mondaySchedulerContainer.item.size = new Vector3(xsize, bodyHeight / 7);
        _mondaySchedulerContainer.item.transform.localPosition = new Vector3(x, y, -0.001f);
        _mondaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _mondaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow());

        _tuesdayButton.item.size = new Vector3(bodyHeight / 7, bodyHeight / 7);
        // Each later row first steps y down by one row height, so Tuesday starts at -60 - 34.29 =
        // -94.29 and Sunday at -60 - 6 × 34.29 ≈ -265.7, which ends exactly at the root's bottom,
        // -300.
        y -= _tuesdayButton.item.size.y;
        _tuesdayButton.item.transform.localPosition = new Vector3(0, y, -0.005f);
        _tuesdayButton.text.fontSize = msUtility.CalculateFontSize(_tuesdayButton.item.size, msUtility.EFontSize.large);
        _tuesdayButton.text.Update();
        _tuesdayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        _tuesdaySchedulerContainer.item.size = new Vector3(xsize, bodyHeight / 7);
        _tuesdaySchedulerContainer.item.transform.localPosition = new Vector3(x, y, -0.001f);
        _tuesdaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _tuesdaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow());

        _wednesdayButton.item.size = new Vector3(bodyHeight / 7, bodyHeight / 7);
        y -= _wednesdayButton.item.size.y;
        _wednesdayButton.item.transform.localPosition = new Vector3(0, y, -0.005f);
        _wednesdayButton.text.fontSize = msUtility.CalculateFontSize(_wednesdayButton.item.size, msUtility.EFontSize.large);
        _wednesdayButton.text.Update();
        _wednesdayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        _wednesdaySchedulerContainer.item.size = new Vector3(xsize, bodyHeight / 7);
        _wednesdaySchedulerContainer.item.transform.localPosition = new Vector3(x, y, -0.001f);
        _wednesdaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _wednesdaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow());

        _thursdayButton.item.size = new Vector3(bodyHeight / 7, bodyHeight / 7);
        y -= _thursdayButton.item.size.y;
        _thursdayButton.item.transform.localPosition = new Vector3(0, y, -0.005f);
        _thursdayButton.text.fontSize = msUtility.CalculateFontSize(_thursdayButton.item.size, msUtility.EFontSize.large);
        _thursdayButton.text.Update();
        _thursdayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        _thursdaySchedulerContainer.item.size = new Vector3(xsize, bodyHeight / 7);
        _thursdaySchedulerContainer.item.transform.localPosition = new Vector3(x, y, -0.001f);
        _thursdaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _thursdaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow());

        _fridayButton.item.size = new Vector3(bodyHeight / 7, bodyHeight / 7);
        y -= _fridayButton.item.size.y;
        _fridayButton.item.transform.localPosition = new Vector3(0, y, -0.005f);
        _fridayButton.text.fontSize = msUtility.CalculateFontSize(_fridayButton.item.size, msUtility.EFontSize.large);
        _fridayButton.text.Update();
        _fridayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        _fridaySchedulerContainer.item.size = new Vector3(xsize, bodyHeight / 7);
        _fridaySchedulerContainer.item.transform.localPosition = new Vector3(x, y, -0.001f);
        _fridaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _fridaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow());

        _saturdayButton.item.size = new Vector3(bodyHeight / 7, bodyHeight / 7);
        y -= _saturdayButton.item.size.y;
        _saturdayButton.item.transform.localPosition = new Vector3(0, y, -0.005f);
        _saturdayButton.text.fontSize = msUtility.CalculateFontSize(_saturdayButton.item.size, msUtility.EFontSize.large);
        _saturdayButton.text.Update();
        _saturdayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        _saturdaySchedulerContainer.item.size = new Vector3(xsize, bodyHeight / 7);
        _saturdaySchedulerContainer.item.transform.localPosition = new Vector3(x, y, -0.001f);
        _saturdaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _saturdaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow());

        _sundayButton.item.size = new Vector3(bodyHeight / 7, bodyHeight / 7);
        y -= _sundayButton.item.size.y;
        // Sunday's button uses -0.005, in front of its row container, like the other days.
        _sundayButton.item.transform.localPosition = new Vector3(0, y, -0.005f);
        _sundayButton.text.fontSize = msUtility.CalculateFontSize(_sundayButton.item.size, msUtility.EFontSize.large);
        _sundayButton.text.Update();
        _sundayButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        _sundaySchedulerContainer.item.size = new Vector3(xsize, bodyHeight / 7);
        _sundaySchedulerContainer.item.transform.localPosition = new Vector3(x, y, -0.001f);
        _sundaySchedulerContainer.item.mesh.textureSize = new Vector2(1, _sundaySchedulerContainer.item.size.y / msUtility.CalculateHeightRow());
    }
    /// <summary>
    /// Opens the shared date picker for the start date (isFrom true) or the end date. A click while
    /// a picker is already open does nothing, so the target stays the one captured when the picker
    /// was created, even if the other calendar button is the one clicked.
    /// </summary>
    private void createDatePicker(bool isFrom)
    {
        if (_datePicker == null)
        {
            _datePicker = msFactory.CreateDateTimePicker("_dateTimePicker");
            // No parent is set on the picker here, so it copies the root's current layer and
            // transparency now, and later changes reach it through onLayerChanged and
            // onTransparencyChanged.
            _datePicker.item.layer = _base.item.layer;
            _datePicker.item.transparency = _base.item.transparency;
            _datePicker.item.name = "_datePicker";
            _datePicker.SetMode(EDateTimePickerMode.OnlyDate);
            // Assigns, rather than adds, a single OK handler that captures isFrom from this call.
            _datePicker.onOkCallback = new syvelinGui3dEveDateTimePickerProEvent(delegate (syvelinIGui3dEveDateTimePickerProController sender)
            {
                if (isFrom)
                {
                    // "d" is the short date pattern of culture, so an en-us culture gives
                    // month/day/year with no time part.
                    _fromDateText.text.text = sender.GetCurrentDateTime().ToString("d", culture);
                    _fromDateText.text.Update();
                }
                else
                {
                    _toDateText.text.text = sender.GetCurrentDateTime().ToString("d", culture);
                    _toDateText.text.Update();
                }

                // Unity defers the actual destruction, but the field is cleared immediately, so
                // the null checks elsewhere skip the picker from now on and the next calendar
                // click builds a new one.
                UnityEngine.Object.Destroy(_datePicker.item.gameObject);
                _datePicker = null;
            });
            // Runs the picker's own update, then relayouts so the new picker is sized to the
            // screen and moved to z -1 right away.
            _datePicker.Update();
            update_presentation();
        }
    }
}
