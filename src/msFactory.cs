/*
 * Bootstraps the settings store and the 3D GUI system when this component wakes, shuts the GUI
 * system down when it is destroyed, and otherwise acts as a catalogue of static constructors for
 * GUI controls. Nearly every static method follows one recipe: ask the GUI system for a fresh
 * object, add one specific component, take its controller, size the item from
 * msScreen.AppWidth/AppHeight and the row height returned by msUtility.CalculateHeightRow(), put
 * it on the main layer, align it, style its text, call Update and set its name. The private
 * instance methods and createTestChart build sample controls and chart data that combine these
 * pieces. The factories read the main layer ID, skin and cameras from the GUI system that Awake
 * initializes through Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity;
using static syvelin.Storage.Data;
using syvelin.Unity.Gui;
using Assets.ms.Models.Chart.ChartModel;
using Assets.ms.Extension;
using Console = syvelin.Console;
#pragma warning disable 1591

/// <summary>
/// Holds no fields of its own; all shared state lives in the static GUI system, in Setting, and in
/// msScreen and msUtility, so any number of factory calls can run from anywhere once Awake has
/// finished.
/// </summary>
public class msFactory : MonoBehaviour {
    /// <summary>
    /// Runs the start-up sequence in a fixed order inside one try block: any exception is written
    /// to the console and swallowed, so a failure in an early step silently skips every later step,
    /// for example leaving the GUI system uninitialized if Setting.Create throws.
    /// </summary>
    void Awake()  {
        try {
            // Bit flags handed to the GUI system; only bit 0 is ever set here, so the value passed
            // to Init is 1.
            var options = 0;
            // Builds the settings file path by joining the user data directory, the platform
            // separator and the file name; with a directory D and separator '/' the result is
            // D/setting.eden. It is assigned before Setting.Create is called.
            Setting.pathDb = syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar + "setting.eden";
            Setting.Create();
            options |= 1;
            // This MonoBehaviour is passed as the host together with the skin and the option flags
            // assembled above.
            syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve, options);
            // Screen setup follows GUI initialization; the screen width, height and alignment mode
            // read by the factories below come from msScreen.
            msScreen.Init(EMsScreenOrientation.AutoRotation, false, false);
            // Assigned last, so it keeps its previous value whenever any earlier step in the try
            // block throws.
            msUtility.scaleFactor = 0.7f;
        } catch (Exception e) { Console.WriteLine(e); }
    }

    /// <summary>
    /// Pairs with the Init call in Awake; errors during shutdown are printed and ignored so
    /// destruction of the component still completes.
    /// </summary>
    void OnDestroy() {
        try {
            syvelin.Unity.Gui.System.Term();
        } catch (Exception e) { Console.WriteLine(e); }
    }

    /// <summary>
    /// Builds a single draggable MyItem labelled "Eve Row", 1.5 by 0.15 world units, on the main
    /// layer and centred on screen.
    /// </summary>
    void create_myitem() {
        var o = syvelin.Unity.Gui.System.CreateObject().AddComponent<MyItem>().syvelinController;
        o.label = "Eve Row";
        o.item.isDraggable = true;
        o.item.size = new Vector3(1.5f, .15f);
        // The layer is set before alignment, so the item is positioned while it already belongs to
        // the layer it will be drawn on.
        o.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        o.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
    }

    /// <summary>
    /// Creates a numeric pad one unit square, centred, that prints the last entered number each
    /// time its number callback fires.
    /// </summary>
    void create_numeric_pad() {
        var oGo = syvelin.Unity.Gui.System.CreateNumbericPad();
        // The handler is added with +=, and each call builds a new pad, so handlers never
        // accumulate on one pad from repeated calls.
        oGo.onNumberCallback += delegate(syvelinIGui3dNumericPadProController sender) {
            Console.WriteLine(sender.lastNumber);
        };
        oGo.item.size = new Vector3(1, 1);
        oGo.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        // Update runs after size and alignment so the pad is laid out with its final dimensions.
        oGo.Update();
    }

    /// <summary>
    /// Creates a day selector that prints its bit mask whenever the selection changes.
    /// </summary>
    void create_days() {
        var oGo = syvelin.Unity.Gui.System.CreateDays();
        oGo.onChangeCallback += delegate(syvelinIGui3dDaysProController sender) {
            syvelin.Console.WriteLine("Mask " + sender.maskDays);
        };
        // Toggle mode and the keep-one-selected rule are set before the initial mask so the mask
        // is applied under those rules.
        oGo.toggle = true;
        oGo.alwaysOneSelected = true;
        // Sets bits 1, 3 and 6: 2 | 8 | 64 = 74, which the change handler would print as "Mask
        // 74".
        oGo.maskDays = 1 << 1 | 1 << 3 | 1 << 6;
        oGo.item.size = new Vector3(1, .2f);
        oGo.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        oGo.Update();
    }

    /// <summary>
    /// Builds a rotating tab bar the full app width and 0.5 high with three tabs, plus two buttons
    /// that follow the tab bar's interaction callbacks to show, move, rotate and fade as the user
    /// drags between tabs.
    /// </summary>
    void create_tab() {
        var blrctrl = syvelin.Unity.Gui.System.CreateTab();
        blrctrl.mode = syvelinGui3dTabProController.EMode.Rotate;
        // Width follows the current app width; the blue mesh colour makes the bar's own area
        // visible behind the two buttons.
        blrctrl.item.size = new Vector3(msScreen.AppWidth, .5f);
        blrctrl.item.mesh.color = Color.blue;
        blrctrl.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

        // Adds three tabs labelled "0", "1" and "2".
        for (var i = 0; i < 3; i++)
            blrctrl.AddTab(i.ToString());

        // First of two buttons that stand in for the tabs on either side of a drag; both start at
        // the bar's position and size.
        var oItem1 = syvelin.Unity.Gui.System.CreateButton();
        oItem1.item.transform.position = blrctrl.item.transform.position;
        // Translate defaults to local space, so this moves the button 0.005 along its own z axis,
        // off the bar's plane.
        oItem1.item.transform.Translate(0, 0, -.005f);
        // Sized to the bar's visibleSize rather than its full size.
        oItem1.item.size = blrctrl.visibleSize;

        var oItem2 = syvelin.Unity.Gui.System.CreateButton();
        oItem2.item.transform.position = blrctrl.item.transform.position;
        oItem2.item.transform.Translate(0, 0, -.005f);
        oItem2.item.size = blrctrl.visibleSize;

        // Parenting after the world position is set keeps that position, because assigning
        // transform.parent preserves world coordinates; from here on both buttons move with the
        // bar.
        oItem1.item.transform.parent = blrctrl.item.transform;
        oItem2.item.transform.parent = blrctrl.item.transform;

        // Prints the selected tab ID each time the bar reports a change.
        blrctrl.onChangedCallback += delegate(syvelinIGui3dTabProController sender) {
            syvelin.Console.WriteLine("Current Tab: " + sender.currentID);
        };

        // The callback arrays carry one slot per button: slot 0 drives oItem1 and slot 1 drives
        // oItem2. An index of -1 deactivates that button, the delta becomes its transparency, and
        // the label and object name become "C " plus the index, such as "C 2".
        blrctrl.onInteractStartCallback += delegate(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations) {
            oItem1.item.gameObject.name = oItem1.label = "C " + indices[0];
            // Evaluates to indices[0] != -1; any valid tab index, including 0, keeps the button
            // active.
            oItem1.item.isActive = indices[0] == -1 ? false : true;
            oItem1.item.transparency = deltas[0];

            oItem2.item.gameObject.name = oItem2.label = "C " + indices[1];
            oItem2.item.isActive = indices[1] == -1 ? false : true;
            oItem2.item.transparency = deltas[1];

            // Only x is replaced from positions; y and z are kept from the button's current
            // position, so the button slides horizontally and keeps its depth.
            var pos = oItem1.item.transform.position;
            pos.x = positions[0];
            oItem1.item.TranslateInTime(pos);
            oItem1.item.RotateInTime(rotations[0]);

            pos = oItem1.item.transform.position;
            pos.x = positions[1];
            oItem2.item.TranslateInTime(pos);
            oItem2.item.RotateInTime(rotations[1]);
        };

        // Fires repeatedly during the drag with the same slot mapping as the start callback,
        // moving each button toward its own current position with the new x.
        blrctrl.onInteractCallback += delegate(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations) {
            oItem1.item.gameObject.name = oItem1.label = "C " + indices[0];
            oItem1.item.isActive = indices[0] == -1 ? false : true;
            oItem1.item.transparency = deltas[0];

            oItem2.item.gameObject.name = oItem2.label = "C " + indices[1];
            oItem2.item.isActive = indices[1] == -1 ? false : true;
            oItem2.item.transparency = deltas[1];

            var pos = oItem1.item.transform.position;
            pos.x = positions[0];
            oItem1.item.TranslateInTime(pos);
            oItem1.item.RotateInTime(rotations[0]);

            pos = oItem2.item.transform.position;
            pos.x = positions[1];
            oItem2.item.TranslateInTime(pos);
            oItem2.item.RotateInTime(rotations[1]);
        };

        // At the end of a drag an active button eases to its final x and rotation over 0.5, while
        // an inactive button jumps straight there, so no animation runs on a hidden button and it
        // is already in place when it next becomes active.
        blrctrl.onInteractEndCallback += delegate(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations) {
            oItem1.item.gameObject.name = oItem1.label = "C " + indices[0];
            oItem1.item.isActive = indices[0] == -1 ? false : true;
            oItem1.item.transparency = deltas[0];

            oItem2.item.gameObject.name = oItem2.label = "C " + indices[1];
            oItem2.item.isActive = indices[1] == -1 ? false : true;
            oItem2.item.transparency = deltas[1];

            var pos = oItem1.item.transform.position;
            // isActive was just assigned from indices[0], so this branch tests whether the final
            // index is -1.
            if (oItem1.item.isActive)
            {
                pos.x = positions[0];
                oItem1.item.TranslateInTime(pos, 0.5f);
                oItem1.item.RotateInTime(rotations[0], 0.5f);
            }
            else
            {
                pos.x = positions[0];
                oItem1.item.transform.position = pos;
                oItem1.item.transform.rotation = rotations[0];
            }

            // Same end-of-drag rule for the second button, using slot 1 of each array.
            pos = oItem2.item.transform.position;
            if (oItem2.item.isActive)
            {
                pos.x = positions[1];
                oItem2.item.TranslateInTime(pos, 0.5f);
                oItem2.item.RotateInTime(rotations[1], 0.5f);
            }
            else
            {
                pos.x = positions[1];
                oItem2.item.transform.position = pos;
                oItem2.item.transform.rotation = rotations[1];
            }
        };

        // The selection is set before Update so the first layout uses it; the bar is aligned again
        // after Update and then shown.
        blrctrl.currentID = 3;
        blrctrl.Update();
        blrctrl.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        blrctrl.item.Show(true, true, 0, true);
    }

    /// <summary>
    /// Builds a pop-up holding one scrollable vertical list of 30 rows: ten pulse rows, ten lock
    /// rows and ten slider rows, each named by its loop index, so names "0" to "9" occur three
    /// times.
    /// </summary>
    public void createPopUpListClassic() {
        var _popup = CreatePopUp();
        // Lets the pop-up hold more than a single item, which the 30 rows added below need.
        _popup.oneItem = false;

        _popup.list.scrollable = true;
        _popup.list.horizontal = false;

        // Each factory first sizes the row for the full screen; the row is then resized to the
        // pop-up's width and one row height and restyled with the skin's background texture and
        // colour.
        for (int i = 0; i < 10; i++) {
            var _item = CreatePulse(i.ToString());
            _item.item.size = new Vector3(_popup.item.size.x, msUtility.CalculateHeightRow());
            _item.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
            _item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            // Update runs again after the size, texture and colour overrides, so the row is
            // redrawn with the pop-up values rather than the ones the factory applied.
            _item.Update();
            // Rows are appended in creation order, so pulses come first, then locks, then sliders.
            _popup.list.AddItem(_item, null);
        }
        for (int i = 0; i < 10; i++)
        {
            // Same resize-and-restyle pattern as the pulse loop, for lock rows.
            var _item = CreateLock(i.ToString());
            _item.item.size = new Vector3(_popup.item.size.x, msUtility.CalculateHeightRow());
            _item.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
            _item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            _item.Update();
            _popup.list.AddItem(_item, null);
        }
        for (int i = 0; i < 10; i++)
        {
            // Same pattern for slider rows.
            var _item = CreateSlider(i.ToString());
            _item.item.size = new Vector3(_popup.item.size.x, msUtility.CalculateHeightRow());
            _item.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
            _item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            _item.Update();
            _popup.list.AddItem(_item, null);
        }
    }

    /// <summary>
    /// Builds two chart models, one holding a vertical axis and one holding a line of ten random
    /// points, and returns the graphic string of each.
    /// </summary>
    static string[] createTestChart(){
        //CHART DI PROVA
        var model = new ChartModel();
        //ASSE Y
        var axisModel = new ChartModel();
        // The axis spans -10 to 10 with daily x-axis type, the bounds 0 and 24, three colour
        // strings in hex form, a value of 0.3 row heights and the current time.
        var AxisY = new ChartAxisModel(-10, 10, "test", "FFFFFFFF", "FFFFFFFF", "FFFFFFFF", EAxisXType.Daily, 0, 24, msUtility.CalculateHeightRow() * .3f, DateTime.Now);
        axisModel.AddChartItem(AxisY);

        //DATI DA PASSARE ALLA LINEA DEL CHART
        List<PointModel> pointLine = new List<PointModel>();
        // A new generator is seeded from the clock on each call, so every call produces different
        // points.
        var random = new System.Random();
        for (int i = 0; i < 10; i++)
        {
            // x runs 0, 0.1, 0.2 … 0.9; y is an integer from -10000 to 9999 because the upper
            // bound of Random.Next is exclusive.
            PointModel point = new PointModel(i * 0.1f, random.Next(-10000,10000));
            pointLine.Add(point);
        }
        //LINEA DI PROVA
        var line = new ChartLineModel(pointLine,-10000,10000);
        model.AddChartItem(line);


        // The line graphic comes first in the array and the axis graphic second; each model draws
        // only the items added to it.
        return new string[] { model.DrawGraphic(), axisModel.DrawGraphic() };
    }

    /// <summary>
    /// Creates a button matrix the full app width and one row high, with z size 0, on the main
    /// layer.
    /// </summary>
    public static syvelinIGui3dEveButtonMatrixProController CreateButtonMatrix() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveButtonMatrixPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow(), 0);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Builds the remote-control button matrix by hand instead of through the GUI system: a named
    /// GameObject under the given parent, with a 1 by 1 box collider and the given layer. It is
    /// returned without sizing, alignment or Update, which are left to the caller.
    /// </summary>
    public static syvelinIGui3dEveRemoteControlButtonMatrixProController CreateButtonMatrixRemoteControl(
        Transform parent, 
        int layerID) 
    {
        // The nested object initializer sets parent on the new object's existing transform.
        var o = new GameObject("syvelin.Unity.ButtonMatrixRemote") {transform = {parent = parent}};
        o.AddComponent<BoxCollider>().size = new Vector3(1, 1);

        var _item = o.AddComponent<syvelinGui3dEveRemoteControlButtonMatrixPro>();
        _item.syvelinController.item.layer = layerID;
        return _item.syvelinController;
    }

    /// <summary>
    /// Creates a button matrix with CreateMatrix(6, 2), anchors it to the top-left of the screen
    /// and attaches a resize control to it.
    /// </summary>
    public static syvelinIGui3dEveButtonMatrixProController CreateButtonMatrixTest() {
        var t = new GameObject("syvelin.Unity.ButtonMatrix");
        t.transform.parent = t.transform;
        t.AddComponent<BoxCollider>().size = new Vector3(1, 1);

        var _item = t.AddComponent<syvelinGui3dEveButtonMatrixPro>();
        _item.syvelinController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.syvelinController.CreateMatrix(6, 2);
        _item.syvelinController.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.TopLeft);
        // The resize control returned by attactToResize is not kept; it stays attached to the
        // matrix controller.
        attactToResize(_item.syvelinController);
        return _item.syvelinController;
    }

    /// <summary>
    /// Only layer and name are set; size and position are left to the component, and no Update is
    /// called.
    /// </summary>
    public static syvelinIGui3dEveMainListProController CreateMainList() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveMainListPro>().syvelinController;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = "mainList";
        return _item;
    }

    /// <summary>
    /// Creates a full-screen pop-up on the main layer with empty text.
    /// </summary>
    public static syvelinIGui3dEvePopUpProController CreatePopUp() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEvePopUpPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        // After alignment only z is changed to -0.001, so the aligned x and y stay and the pop-up
        // sits on a different depth from items left at z = 0.
        _item.item.transform.localPosition = new Vector3(
            _item.item.transform.localPosition.x,
            _item.item.transform.localPosition.y,
            -.001f);
        // The text is cleared and updated before the pop-up itself updates, so the first layout
        // sees the empty text.
        _item.text.text = "";
        _item.text.Update();
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Creates a full-screen list named "EveList"; its z size is kept from the component's own
    /// default.
    /// </summary>
    public static syvelinIGui3dEveListProController CreateEveList() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveListPro>().syvelinController;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight,  _item.item.size.z);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.name = "EveList";
        // Reorder is called with false and then the inner list updates, so the list is laid out
        // before it is returned.
        _item.list.Reorder(false);
        _item.list.Update();
        return _item;
    }

    /// <summary>
    /// Full height but one row narrower than the app: with AppWidth 5 and row height 0.8 the width
    /// is 4.2.
    /// </summary>
    public static syvelinIGui3dEveRowListProController CreateRowList() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowListPro>().syvelinController;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.size = new Vector3(msScreen.AppWidth - msUtility.CalculateHeightRow(), msScreen.AppHeight, _item.item.size.z);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.name = "EveRowList";
        return _item;
    }

    /// <summary>
    /// A square one row high and one row wide, centred, named "EvePresetButton".
    /// </summary>
    public static syvelinIGui3dEveButtonPresetProController CreateButtonPreset() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveButtonPresetPro>().syvelinController;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.item.name = "EvePresetButton";
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full screen like the other panels, but the z component of the size is -0.001 rather than 0;
    /// no Update is called here.
    /// </summary>
    public static syvelinIGui3dEveChronothermostatProController CreateChronothermostat(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveChronothermostatPro>().syvelinController;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight, -0.001f);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Creates a vertical tab list with an invisible background, no scroll bar and no outline,
    /// centred items, one row narrower than the app and placed by explicit coordinates instead of
    /// alignment.
    /// </summary>
    public static syvelinIGui3dEveTabListProController CreateTabList() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveTabListPro>().syvelinController;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        // A null texture and a colour with alpha 0 make the list's own mesh fully transparent.
        _item.item.mesh.texture = null;
        _item.item.mesh.color = new Color32(0, 0, 0, 0);
        _item.list.horizontal = false;
        _item.item.size = new Vector3(msScreen.AppWidth - msUtility.CalculateHeightRow(), msScreen.AppHeight, 0);
        // x starts one row right of the camera's left view edge and y is 1 plus the list height;
        // for worldViewMin.x -3, row 0.8 and AppHeight 6 the position is (-2.2, 7, z), with z
        // kept.
        _item.item.transform.position = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(), 1 + _item.item.size.y, _item.item.transform.position.z);
        // The scroll bar is deactivated and the outline turned off, so only the list items are
        // visible.
        _item.list.scrollBar.item.isActive = false;
        _item.list.outline = false;
        _item.item.name = "tabList";
        _item.list.centerItems = true;
        return _item;
    }

    /// <summary>
    /// Tab list of one tab bar: the tab list above, named after the bar, in the given direction.
    /// </summary>
    public static syvelinIGui3dEveTabListProController CreateTabBarItem(string name, bool horizontal) {
        var _item = CreateTabList();
        // Must run after CreateTabList, which forces a vertical list; this overwrites that default
        // with the requested direction.
        _item.list.horizontal = horizontal;
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Row list of one main-bar entry: the row list above, named after the entry, starting hidden
    /// (parked past the right edge of the view, as the row list is until it is shown).
    /// </summary>
    public static syvelinIGui3dEveRowListProController CreateMainBarRow(string name) {
        var _item = CreateRowList();
        _item.item.name = name;
        // y is 1 minus the safe-area delta, so a delta of 0.1 gives 0.9, and z is 0.5; local
        // position is used, so these values are relative to the row list's parent.
        _item.item.transform.localPosition = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMax.x, 1f - msScreen.SafeAreaDeltaHeight, 0.5f);
        return _item;
    }

    /// <summary>
    /// Creates a drop-down row. Rows in this file share one width rule: AppWidth minus one row
    /// height plus a quarter row, which nets AppWidth - 0.75 × row; with AppWidth 5 and row 0.8 the
    /// row is 4.4 wide and 0.8 high.
    /// </summary>
    public static syvelinIGui3dEveRowDropDownProController CreateDropDown(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowDropDownPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        // Font size is 30% of the row height and the text is pushed right by 25% of it; a row of
        // 0.8 gives a 0.24 font and a 0.2 offset.
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        // The feedback bar is hidden before Update so the first layout already leaves it out.
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Creates a pulse row with the shared row sizing; its value is set to true before the feedback
    /// bar is hidden and before the first Update.
    /// </summary>
    public static syvelinIGui3dEveRowPulseProController CreatePulse(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowPulsePro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.SetValue(true);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Creates a full-screen loader whose text uses the row-based font size and indent.
    /// </summary>
    public static syvelinIGui3dEveLoaderProController CreateLoader() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveLoaderPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Creates an info-colour row with the shared width rule and hidden feedback bar, named after
    /// layout.
    /// </summary>
    public static syvelinIGui3dEveRowInfoColorProController CreateInfoColor(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowInfoColorPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Favourites row with the shared sizing and text style; the feedback bar is left at the
    /// component's default.
    /// </summary>
    public static syvelinIGui3dEveFavoritesRowProController CreateFavoritesRow(string name)
    {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveFavoritesRowPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4f, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Irrigation row sized and styled like the favourites row, also leaving the feedback bar at
    /// its default.
    /// </summary>
    public static syvelinIGui3dEveIrrigationRowProController CreateIrrigationRow(string name)
    {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveIrrigationRowPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4f, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Info-colour-text row, identical in layout to CreateInfoColor but with a different component.
    /// </summary>
    public static syvelinIGui3dEveRowInfoColorTextProController CreateInfoColorText(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowInfoColorTextPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Switch row with the shared width rule, row-based text and hidden feedback bar.
    /// </summary>
    public static syvelinIGui3dEveRowSwitchProController CreateSwitch(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowSwitchPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Dimmer row twice the usual height: with row 0.8 it is 1.6 high, while the width still
    /// follows AppWidth - 0.75 × row.
    /// </summary>
    public static syvelinIGui3dEveRowWidgetDimmerProController CreateRowWidgetDimmer(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowWidgetDimmerPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow() * 2f);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Power meter, also two rows high; unlike the dimmer, its feedback bar is left at the default.
    /// </summary>
    public static syvelinIGui3dEvePowerMeterProController CreatePowerMeter(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEvePowerMeterPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow() * 2f);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// User row with the shared sizing and text style, named after Update.
    /// </summary>
    public static syvelinIGui3dEveRowUserProController CreateRowUser(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowUserPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Timeline strip the full app width and one row high; it is aligned before it is put on the
    /// main layer and is always named "_timeline".
    /// </summary>
    public static syvelinIGui3dEveTimeLineProController CreateTimeLine() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveTimeLinePro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        _item.item.name = "_timeline";
        return _item;
    }


    /// <summary>
    /// Climate row with the shared sizing and text style.
    /// </summary>
    public static syvelinIGui3dEveRowClimaProController CreateRowClima(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowClimaPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Input text row; unlike most rows, its name is set before Update rather than after.
    /// </summary>
    public static syvelinIGui3dEveInputTextProController CreateInputText(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveInputTextPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Checkbox panel sized to the full screen and aligned with the screen's alignment mode; the
    /// local width and height values do not feed into the size.
    /// </summary>
    public static syvelinIGui3dEveCheckBoxSquareProController CreateCheckBoxSquare(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveCheckBoxSquarePro>().syvelinController;
        var widht = msScreen.AppWidth;
        var height = msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.name = name;
        _item.Update();
        return _item;
    }
    /// <summary>
    /// Dynamic row with the shared width rule and row-based text, named before Update.
    /// </summary>
    public static syvelinIGui3dEveDynamicProController CreateDynamic(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveDynamicPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen remote player aligned with the screen's alignment mode.
    /// </summary>
    public static syvelinIGui3dEveRemotePlayerProController CreateRemotePlayer(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRemotePlayerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen slideshow set up the same way as the remote player.
    /// </summary>
    public static syvelinIGui3dEveSlideshowProController CreateSlideshow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveSlideshowPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Seat row with the shared sizing and text style, named before Update.
    /// </summary>
    public static syvelinIGui3dEveSeatProController CreateSeat(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveSeatPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen radial menu whose text gets the row-based font size but no indent.
    /// </summary>
    public static syvelinIGui3dFloatMenuProController CreateRadialMenu(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dFloatMenuPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Check-in row with the shared sizing and text style.
    /// </summary>
    public static syvelinIGui3dEveRowCheckInProController CreateRowCheckIn(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowCheckInPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Adds the list-view row component and returns its controller through the row-list-view
    /// interface.
    /// </summary>
    public static syvelinIGui3dEveRowListViewProController CreateRowListView(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveListViewRowPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen climate panel; the panels from here to CreateEditMode share one recipe: full app
    /// size, screen alignment mode, main layer and one Update, with no name set.
    /// </summary>
    public static syvelinIGui3dEveClimaProController CreateClima() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveClimaPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen selection list built with the shared panel recipe.
    /// </summary>
    public static syvelinIGui3dEveSelectionListProController CreateSelectionList() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveSelectionListPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen monitor panel built with the shared panel recipe.
    /// </summary>
    public static syvelinIGui3dEveMonitorProController CreateMonitor() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveMonitorPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen edit UI built with the shared panel recipe.
    /// </summary>
    public static syvelinIGui3dEveEditUIProController CreateEditUI() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveEditUIPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen icon viewer built with the shared panel recipe.
    /// </summary>
    public static syvelinIGui3dEveIconsViewerProController CreateIconsViewer() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveIconsViewerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen countdown built with the shared panel recipe.
    /// </summary>
    public static syvelinIGui3dEveCountdownProController CreateCountdown() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveCountdownPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }
    
    /// <summary>
    /// Full-screen tree navigator built with the shared panel recipe.
    /// </summary>
    public static syvelinIGui3dEveTreeNavigatorProController CreateTreeNavigator() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveTreeNavigatorPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen scheduler built with the shared panel recipe.
    /// </summary>
    public static syvelinIGui3dEveSchedulerProController CreateScheduler() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveSchedulerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen check-in panel built with the shared panel recipe.
    /// </summary>
    public static syvelinIGui3dEveCheckInProController CreateCheckIn() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveCheckInPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen edit-mode panel built with the shared panel recipe.
    /// </summary>
    public static syvelinIGui3dEveEditModeProController CreateEditMode() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveEditModePro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen date picker; the pickers from here to CreateTimePicker are named after Update.
    /// </summary>
    public static syvelinIGui3dEveDatePickerProController CreateDatePicker(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveDatePickerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen date-and-time picker with the same order of steps as the date picker.
    /// </summary>
    public static syvelinIGui3dEveDateTimePickerProController CreateDateTimePicker(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveDateTimePickerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen time-interval picker with the same order of steps.
    /// </summary>
    public static syvelinIGui3dEveTimeIntervalPickerProController CreateTimeIntervalPicker(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveTimeIntervalPickerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen time picker with the same order of steps.
    /// </summary>
    public static syvelinIGui3dTimePickerProController CreateTimePicker(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dTimePickerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Browser row with the shared width rule, row-based text and hidden feedback bar.
    /// </summary>
    public static syvelinIGui3dEveRowBrowserProController CreateBrowser(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowBrowserPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }
    
    /// <summary>
    /// Day selector row with the shared width rule; its text is emptied before Update and it is
    /// always named "eveDay".
    /// </summary>
    public static syvelinIGui3dEveDaysProController CreateDay() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveDaysPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.text = "";
        _item.Update();
        _item.item.name = "eveDay";
        return _item;
    }

    /// <summary>
    /// Scenario row with the shared sizing, text style and hidden feedback bar.
    /// </summary>
    public static syvelinIGui3dEveRowScenarioProController CreateScenario(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowScenarioPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Remote-scenario row, laid out exactly like the scenario row.
    /// </summary>
    public static syvelinIGui3dEveRowRemoteScenarioProController CreateRemoteScenario(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowRemoteScenarioPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Shutter row whose value is set to 1 before the feedback bar is hidden, the name is set and
    /// the first Update runs.
    /// </summary>
    public static syvelinIGui3dEveRowShutterProController CreateShutter(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowShutterPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.SetValue(1);
        _item.isFeedbackBarVisible = false;
        _item.item.name = name;
        _item.Update();
        return _item;
    }


    /// <summary>
    /// Slider row with the shared sizing, text style and hidden feedback bar;
    /// createPopUpListClassic later resizes these rows.
    /// </summary>
    public static syvelinIGui3dEveRowSliderProController CreateSlider(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowSliderPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Radius-button row with the shared width rule but no text font or indent settings.
    /// </summary>
    public static syvelinIGui3dEveRowRadiusButtonProController CreateRadiusButton(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowRadiusButtonPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Seeker row with the shared sizing, text style and hidden feedback bar.
    /// </summary>
    public static syvelinIGui3dEveRowSeekerProController CreateSeeker(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowSeekerPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Tuner row whose range, step, digit count and unit are stored before Update, so the first
    /// layout already uses them; for example 0 to 10 in steps of 0.5.
    /// </summary>
    public static syvelinIGui3dEveRowTunerProController CreateTuner(
        string name,
        float minValue,
        float maxValue,
        float increment,
        int numberOfDigit,
        string measurementUnit
    ) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowTunerPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.minValue = minValue;
        _item.maxValue = maxValue;
        _item.increment = increment;
        _item.numberOfDigit = numberOfDigit;
        _item.measurementUnit = measurementUnit;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Tuner row without range settings; min, max, increment, digits and unit keep the component's
    /// defaults.
    /// </summary>
    public static syvelinIGui3dEveRowTunerProController CreateTuner(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowTunerPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }
    
    /// <summary>
    /// Slider strip the full app width and two thirds of a row high, since 0.9 / 1.5 = 0.6; no
    /// alignment or name is applied.
    /// </summary>
    public static syvelinIGui3dEveChronothermostatSliderProController CreateChronothermostatSlider() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveChronothermostatSliderPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow()/1.5f);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Plain row the full app width and one row high, not aligned, named after Update.
    /// </summary>
    public static syvelinIGui3dEveRowProController CreateRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Label the full app width and one row high, not aligned.
    /// </summary>
    public static syvelinIGui3dEveLabelProController CreateLabel(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveLabelPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Chart info box five rows wide and three rows high, centred; with row 0.8 it is 4 by 2.4.
    /// </summary>
    public static syvelinIGui3dEveChartInfoProController CreateChartInfo(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveChartInfoPro>().syvelinController;
        _item.item.size = new Vector3(msUtility.CalculateHeightRow()*5, msUtility.CalculateHeightRow()*3);
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen web page aligned with the screen's alignment mode.
    /// </summary>
    public static syvelinIGui3dEveWebPageProController CreateWebPage(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveWebPagePro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// The remote model is handed to Init before Update, so the first layout reflects it; the name
    /// is always "remoteControl".
    /// </summary>
    public static syvelinIGui3dEveRemoteControlProController CreateRemoteControl(RemoteControllerModel remote) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRemoteControlPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Init(remote);
        _item.Update();
        _item.item.name = "remoteControl";
        return _item;
    }

    /// <summary>
    /// Full-screen remote navigator, named "remoteNavigator" before Update.
    /// </summary>
    public static syvelinIGui3dEveRemoteNavigatorProController CreateRemoteNavigator() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRemoteNavigatorPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = "remoteNavigator";
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Info row the full app width and one row high, named before Update, not aligned.
    /// </summary>
    public static syvelinIGui3dEveRowInfoProController CreateInfo(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowInfoPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// List view the full app width and one row high, named before Update, not aligned.
    /// </summary>
    public static syvelinIGui3dEveListViewProController CreateListView(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveListViewPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Login loader the full app width and one row high, centred, named before Update.
    /// </summary>
    public static syvelinIGui3dEveLoginLoaderProController CreateLoginLoader(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveLoginLoaderPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// IP camera panel one row narrower than the app and five rows high; with AppWidth 5 and row
    /// 0.8 it is 4.2 by 4.
    /// </summary>
    public static syvelinIGui3dEveIPCameraProController CreateIPCamera(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveIPCameraPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width , msUtility.CalculateHeightRow()*5);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Lock row with the shared sizing, text style and hidden feedback bar.
    /// </summary>
    public static syvelinIGui3dEveRowLockProController CreateLock(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowLockPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Button the full app width and a fixed 2 units high, independent of row height; its mode is
    /// set to Reload before Update.
    /// </summary>
    public static syvelinIGui3dEveSafeButtonProController CreateSafeButton(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveSafeButtonPro>().syvelinController;
        var width = msScreen.AppWidth;
        var height = msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(msScreen.AppWidth, 2);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.mode = ESafeButtonMode.Reload;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Remote-control button with the shared row sizing and text style; no name is set.
    /// </summary>
    public static syvelinIGui3dEveRemoteControlButtonProController CreateRemoteControlButton() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRemoteControlButtonPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        return _item;
    }

    /// <summary>
    /// RGB row two rows high with the shared width rule and hidden feedback bar.
    /// </summary>
    public static syvelinIGui3dEveRowRGBProController CreateRGBRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRGBRowPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow()*2);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// HUE row, two rows high, laid out like the RGB row.
    /// </summary>
    public static syvelinIGui3dEveRowHUEProController CreateHUERow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveHUERowPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow()*2);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.isFeedbackBarVisible = false;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Chronothermostat row with the shared sizing and text style.
    /// </summary>
    public static syvelinIGui3dEveRowChronothermostatProController CreateChronotermostatRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveChronothermostatRowPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Remote-control row with the shared sizing and text style.
    /// </summary>
    public static syvelinIGui3dEveRowRemoteControlProController CreateRemoteControlRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRemoteControlRowPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Chart row; after alignment only z is moved to -0.001, keeping the aligned x and y.
    /// </summary>
    public static syvelinIGui3dEveRowChartProController CreateChartRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowChartPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.transform.localPosition = new Vector3(
        _item.item.transform.localPosition.x,
        _item.item.transform.localPosition.y,
        -.001f);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Form row with the same depth step as the chart row after alignment.
    /// </summary>
    public static syvelinIGui3dEveRowFormProController CreateFormRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowFormPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.transform.localPosition = new Vector3(
        _item.item.transform.localPosition.x,
        _item.item.transform.localPosition.y,
        -.001f);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Timer-editor row with the same alignment and depth step as the chart row.
    /// </summary>
    public static syvelinIGui3dEveRowTimerEditorProController CreateTimerEditorRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowTimerEditorPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow()/4f , msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.transform.localPosition = new Vector3(
            _item.item.transform.localPosition.x,
            _item.item.transform.localPosition.y,
            -.001f);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen form aligned with the screen's alignment mode, named before Update.
    /// </summary>
    public static syvelinIGui3dEveFormProController CreateForm(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveFormPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.name = name;
        _item.Update();
        return _item;
    }
    /// <summary>
    /// Full-screen chart with row-based text; the fixed name "chart" is also used by both axis
    /// factories.
    /// </summary>
    public static syvelinIGui3dEveChartProController CreateChart() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveChartPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = "chart";
        return _item;
    }

    /// <summary>
    /// Full-screen notification viewer with row-based text, named after Update.
    /// </summary>
    public static syvelinIGui3dNotificationViewerProController CreateNotificationViewer(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dNotificationViewerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen password message box, named after Update.
    /// </summary>
    public static syvelinIGui3dPasswordMessageBoxProController CreatePasswordMessageBox(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dPasswordMessageBoxPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight); 
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.Update();
        _item.item.name = name;
        return _item;
    }
    /// <summary>
    /// Notification item half the app width and half the app height; a 6 by 10 screen gives a 3 by
    /// 5 item.
    /// </summary>
    public static syvelinIGui3dNotificationItemProController CreateNotificationItem(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dNotificationItemPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth/2, msScreen.AppHeight / 2);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }
    /// <summary>
    /// Creates axes one row smaller than the screen in both directions, sets their range to -10..10
    /// after the first Update, and re-applies size, alignment and depth whenever the screen
    /// changes.
    /// </summary>
    public static syvelinIGui3dEveAxisProController CreateAxesTest() {
        var gm = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveAxisPro>();
        var _item = gm.syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth -msUtility.CalculateHeightRow(), msScreen.AppHeight - msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.transform.localPosition = new Vector3(
            _item.item.transform.localPosition.x,
            _item.item.transform.localPosition.y,
            -.001f);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = "chart";
        _item.SetMinMax(-10, 10);

        // Repeats the creation steps in the same order, size, then alignment, then z = -0.001, so
        // alignment cannot leave the axes at a different depth after a resize or rotation.
        _item.item.onScreenChangedCallback += (a, b) => {
            _item.item.size = new Vector3(msScreen.AppWidth -msUtility.CalculateHeightRow(), msScreen.AppHeight - msUtility.CalculateHeightRow());
            _item.item.AlignToScreen(msScreen.AlignmentMode);
            _item.item.transform.localPosition = new Vector3(
            _item.item.transform.localPosition.x,
            _item.item.transform.localPosition.y,
            -.001f);
        };
        return _item;
    }

    /// <summary>
    /// Same layout as CreateAxesTest, but without a range or a screen-change handler.
    /// </summary>
    public static syvelinIGui3dEveAxisProController CreateAxes() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveAxisPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth - msUtility.CalculateHeightRow(), msScreen.AppHeight - msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.transform.localPosition = new Vector3(
            _item.item.transform.localPosition.x,
            _item.item.transform.localPosition.y,
            -.001f);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = "chart";

        return _item;
    }

    /// <summary>
    /// Orientation selector one row smaller than the screen in each direction, with the usual depth
    /// step after alignment.
    /// </summary>
    public static syvelinIGui3dEveScreenOrientationSelectorProController CreateScreenOrientationSelector() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveScreenOrientationSelectorPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth - msUtility.CalculateHeightRow(), msScreen.AppHeight - msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.transform.localPosition = new Vector3(
            _item.item.transform.localPosition.x,
            _item.item.transform.localPosition.y,
            -.001f);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.item.name = "screenOrientationSelector";
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Creates an icon item the full app width and 1.8 rows high, with a transparent background,
    /// whose icon model is built from the given normal and selected textures, sizes, offsets and
    /// colours.
    /// </summary>
    public static syvelinIGui3dEveIconProController CreateIcon(
        string name,
        Texture2D icon, Vector2 iconTextureSize, Vector2 iconTextureOffset, Color iconColor,
        Texture2D iconSelected, Vector2 iconSelectedTextureSize, Vector2 iconSelectedTextureOffset, Color iconColorSelected,
        int iconID) {

        var o = syvelin.Unity.Gui.System.CreateObject();
        var _item = o.AddComponent<syvelinGui3dEveIconPro>().syvelinController;
        _item.item.transform.parent = o.transform;
        // With a row height of 0.8 the item is 1.44 high.
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow() * 1.8f);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        // A null texture and a colour with alpha 0 hide the item's own mesh, so only the icon
        // content shows.
        _item.item.mesh.texture = null;
        _item.item.mesh.color = new Color32(0, 0, 0, 0);

        // The model gets the two texture sets, an empty string, two false flags, -1 and normal
        // edit mode before it is assigned to the item.
        var icn = new IconModel();
        icn.Init(
            icon, iconTextureSize, iconTextureOffset, iconColor,
            iconSelected, iconSelectedTextureSize, iconSelectedTextureOffset, iconColorSelected,
            "", false, false,
            -1f, EEditMode.Normal
        );

        _item.icon = icn;
        // The icon and its ID are assigned before Update so the first layout draws them.
        _item.iconID = iconID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

   


    /// <summary>
    /// Same layout as the texture-based overload, but uses an icon model supplied by the caller.
    /// </summary>
    public static syvelinIGui3dEveIconProController CreateIcon(string name, IconModel icon, int iconID) {
        var o = syvelin.Unity.Gui.System.CreateObject();
        var _item = o.AddComponent<syvelinGui3dEveIconPro>().syvelinController;
        _item.item.transform.parent = o.transform;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow() * 1.8f);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.item.mesh.texture = null;
        _item.item.mesh.color = new Color32(0, 0, 0, 0);
        _item.icon = icon;
        _item.iconID = iconID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Creates a full-screen colour picker with a transparent background, twelve preset colours in
    /// slots 0 to 11 and gray as the starting colour.
    /// </summary>
    public static syvelinIGui3dEveRGBProController CreateColor(string name) {
        var o = syvelin.Unity.Gui.System.CreateObject();
        var _item = o.AddComponent<syvelinGui3dEveRGBPro>().syvelinController;
        _item.item.transform.parent = o.transform;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.item.mesh.texture = null;
        _item.item.mesh.color = new Color32(0, 0, 0, 0);
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight,0);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        // Presets are written before the starting colour and before Update, so the first layout
        // shows all twelve slots.
        _item.SetPresetColor(0, new Color32(0, 255, 115, 255));
        _item.SetPresetColor(1, new Color32(0, 254, 252, 255));
        _item.SetPresetColor(2, new Color32(248, 3, 81, 255));
        _item.SetPresetColor(3, new Color32(255, 127, 0, 255));
        _item.SetPresetColor(4, new Color32(255, 204, 0, 255));
        _item.SetPresetColor(5, new Color32(255, 0, 68, 255));
        _item.SetPresetColor(6, new Color32(127, 0, 255, 255));
        _item.SetPresetColor(7, new Color32(1, 11, 255, 255));
        _item.SetPresetColor(8, new Color32(0, 151, 254, 255));
        _item.SetPresetColor(9, new Color32(0, 150, 255, 255));
        _item.SetPresetColor(10, new Color32(0, 255, 208, 255));
        _item.SetPresetColor(11, new Color32(28, 255, 0, 255));
        _item.SetColor(Color.gray);
        _item.Update();
        _item.item.name = name;

        return _item;
    }

    /// <summary>
    /// Minimal icon: the object is named "icon", the item is centred on the main layer, and no
    /// size, text or icon model is set.
    /// </summary>
    public static syvelinIGui3dEveIconProController CreateIcon(string name) {
        var o = syvelin.Unity.Gui.System.CreateObject();
        o.name = "icon";
        var _item = o.AddComponent<syvelinGui3dEveIconPro>().syvelinController;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Creates a resize control 0.1 by 0.1, attaches it to the given controller and returns it; the
    /// caller may ignore the return value, as CreateButtonMatrixTest does.
    /// </summary>
    public static syvelinIGui3dResizeProController attactToResize(syvelinIGui3dBaseController obj) {
        var performance = syvelin.Unity.Gui.System.CreateResize();
        performance.item.size = new Vector3(0.1f, 0.1f);
        performance.AttachTo(obj);
        performance.Update();
        return performance;
    }

    /// <summary>
    /// Creates a 360 image mesh with radius -20 and 6 subdivisions on the perspective layer,
    /// centred on the perspective camera's current position; the camera position is copied once and
    /// is not followed afterwards.
    /// </summary>
    public static void Create360Image() {
        var o = syvelin.Unity.Gui.System.CreateImage360();
        o.mesh.radius = -20;
        o.mesh.subdivisions = 6;
        o.mesh.gameObject.layer = syvelin.Unity.Gui.System.perspectiveLayerID;
        o.mesh.gameObject.transform.position =
            syvelin.Unity.Gui.System.perspectiveCamera.camera.transform.position;
        o.Update();
    }

    /// <summary>
    /// Public entry point that parents the image under the GUI system's transform on the main layer
    /// and returns only the controller.
    /// </summary>
    public static syvelinIGui3dEveImageProController CreateImage() {
        return CreateImage(syvelin.Unity.Gui.System.transform, syvelin.Unity.Gui.System.mainLayerID).syvelinController;
    }

    /// <summary>
    /// Builds the image by hand: a named GameObject under the given parent with a 1 by 1 box
    /// collider and the given layer, with no size, alignment or Update.
    /// </summary>
    static syvelinGui3dEveImagePro CreateImage(
        Transform parent, 
        int layerID) {

        var o = new GameObject("syvelin.Unity.Image") {transform = {parent = parent}};
        o.AddComponent<BoxCollider>().size = new Vector3(1, 1);

        var _item = o.AddComponent<syvelinGui3dEveImagePro>();
        _item.syvelinController.item.layer = layerID;
        return _item;
    }

    /// <summary>
    /// Error row the full app width and one row high, always named "errorRow".
    /// </summary>
    public static syvelinIGui3dEveErrorRowProController CreateErrorRow() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveErrorRowPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = "errorRow";
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen system-info panel with row-based text, named "systemInfo".
    /// </summary>
    public static syvelinIGui3dEveSystemInfoProController CreateSystemInfo() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveSystemInfoPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = "systemInfo";
        return _item;
    }

    /// <summary>
    /// Full-screen login editor with row-based text, named "_editLogin".
    /// </summary>
    public static syvelinIGui3dEveEditLoginProController CreateEditLogin() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveEditLoginPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = "_editLogin";
        return _item;
    }

    /// <summary>
    /// Custom row the full app width and one row high, centred, with row-based text.
    /// </summary>
    public static syvelinIGui3dEveCustomRowProController CreateCustomRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveCustomRowPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Cursor 3% of a row wide and one row high; with row 0.8 it is 0.024 by 0.8.
    /// </summary>
    public static syvelinIGui3dEveCursorProController CreateCursor() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveCursorPro>().syvelinController;
        _item.item.size = new Vector3(msUtility.CalculateHeightRow() * .03f, msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = "_cursor";
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Custom button the full app width and one row high; callers that omit the name get
    /// "_costumButton".
    /// </summary>
    public static syvelinIGui3dEveCustomButtonProController CreateCustomButton(string name = "_costumButton") {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveCustomButtonPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Camera snapshot one unit square and centred; Play starts only after the first Update.
    /// </summary>
    public static syvelinIGui3dCameraSnapshotProController CreateCamerasnapshot() {
        var _item = syvelin.Unity.Gui.System.CreateCameraSnapshot();
        _item.item.size = new Vector3(1, 1);
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.Update();
        _item.Play();
        return _item;
    }

    /// <summary>
    /// Full-screen PIN button matrix with row-based text.
    /// </summary>
    public static syvelinIGui3dEvePinButtonMatrixProController CreatePin(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEvePinButtonMatrixPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen numeric pad with the row-based font size but no text indent.
    /// </summary>
    public static syvelinIGui3dEveNumericPadProController CreateEveNumericPad(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveNumericPadPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen login with row-based text; both login factories name their item "login".
    /// </summary>
    public static syvelinIGui3dEveLoginProController CreateEveLogin() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveLoginPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = "login";
        return _item;
    }

    /// <summary>
    /// Full-screen dashboard login built the same way as CreateEveLogin.
    /// </summary>
    public static syvelinIGui3dEveDashboardLoginProController CreateEveDashboardLogin() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveDashboardLoginPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = "login";
        return _item;
    }

    /// <summary>
    /// Login row the full app width and two rows high, centred.
    /// </summary>
    public static syvelinIGui3dEveLoginRowProController CreateLoginItem(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveLoginRowPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow() * 2);
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen zoomable button with the depth step after alignment; no Update is called before
    /// it is returned.
    /// </summary>
    public static syvelinIGui3dEveZoomableButtonProController CreateZoomableButton() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveZoomableButtonPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.item.transform.localPosition = new Vector3(
            _item.item.transform.localPosition.x,
            _item.item.transform.localPosition.y,
            -.001f);
        return _item;
    }

    /// <summary>
    /// Adds the recording-bar component and returns it as a log-bar controller: the full app width,
    /// half a row high and anchored to the bottom centre.
    /// </summary>
    public static syvelinIGui3dEveLogBarProController CreateLogBar() {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRecordingBarPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow() / 2);
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.BottomCenter);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Timer panel with day and timer reset to 0 before layout, the full app width and a fixed 2
    /// units high, shown immediately after Update; no layer is assigned here.
    /// </summary>
    public static syvelinIGui3dEveTimerProController CreateTimer(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveTimerPro>().syvelinController;
        _item.currentDay = 0;
        _item.currentTimer = 0;
        _item.item.size = new Vector3(msScreen.AppWidth, 2, 0);
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.name = name;
        _item.Update();
        _item.item.Show(true, true, 0, true);
        return _item;
    }

    /// <summary>
    /// Force-timer panel the full app width and 2 units high, centred; no layer is assigned and it
    /// is not shown.
    /// </summary>
    public static syvelinIGui3dEveForceTimerProController CreateForceTimer(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveForceTimerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, 2, 0);
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Timing scheduler the full app width and 2 units high, centred, on the main layer.
    /// </summary>
    public static syvelinIGui3dTimingSchedulerProController CreateTimingScheduler(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dTimingSchedulerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, 2, 0);
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.name = name;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Garden row the full app width and one row high, centred, named before Update.
    /// </summary>
    public static syvelinIGui3dRowGardenProController CreateRowGarden(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dRowGardenPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.name = name;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Event-list row with the same layout as the garden row.
    /// </summary>
    public static syvelinIGui3dRowEventListProController CreateRowEventList(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dRowEventListPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.name = name;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Full-screen chart, centred rather than using the screen alignment mode, that re-applies its
    /// full-screen size and centring whenever the screen changes.
    /// </summary>
    public static syvelinIGui3dUIChartProController CreateUIChart(string name) {
        var o = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dUIChartPro>();
        var _item = o.syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.name = name;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        // The width and height arguments are ignored; the handler reads msScreen again so the new
        // dimensions come from the same source as at creation.
        _item.item.onScreenChangedCallback += (w, h) => {
             _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        };
        return _item;
    }

    /// <summary>
    /// Remote-scenario event summary the full app width and one row high, centred.
    /// </summary>
    public static syvelinIGui3dRemoteScenarioEventSummaryProController CreateRemoteScenarioEventSummary(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dRemoteScenarioEventSummaryPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.name = name;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Favourite event summary with the same layout.
    /// </summary>
    public static syvelinIGui3dFavoriteEventSummaryProController CreateFavoriteEventSummary(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dFavoriteEventSummaryPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.item.name = name;
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Year calendar the full app width and 2 units high, centred and shown right after Update,
    /// like CreateTimer; no layer is assigned.
    /// </summary>
    public static syvelinIGui3dEveYearTimerCalendarProController CreateYearTimerCalendar(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveYearTimerCalendarPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, 2, 0);
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.item.name = name;
        _item.Update();
        _item.item.Show(true, true, 0, true);
        return _item;
    }

    /// <summary>
    /// Event summary the full app width and one row high, not aligned, named before Update.
    /// </summary>
    public static syvelinIGui3dEveEventSummaryProController CreateEventSummary(string name)
    {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveEventSummaryPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Force-timer row the full app width and one row high, not aligned.
    /// </summary>
    public static syvelinIGui3dEveRowForceTimerProController CreateRowForceTimer(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowForceTimerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Scheduler row with the same layout as the force-timer row.
    /// </summary>
    public static syvelinIGui3dEveRowSchedulerProController CreateRowScheduler(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowSchedulerPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.name = name;
        _item.Update();
        return _item;
    }

    /// <summary>
    /// Week-calendar row with the shared row width rule and row-based text.
    /// </summary>
    public static syvelinIGui3dEveRowWeekTimerCalendarProController CreateWeekTimerCalendarRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowWeekTimerCalendarPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4f, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Date-picker row with the shared row width rule and row-based text.
    /// </summary>
    public static syvelinIGui3dEveRowDatePickerProController CreateDatePickerRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowDatePickerPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4f, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Time-interval row with the shared row width rule and row-based text.
    /// </summary>
    public static syvelinIGui3dEveRowTimeIntervalProController CreateTimeIntervalRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowTimeIntervalPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4f, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Event list view with the shared row width rule and row-based text.
    /// </summary>
    public static syvelinIGui3dEveEventListViewProController CreateEventListViewRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveEventListViewPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4f, msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Full-screen map navigator aligned with the screen's alignment mode.
    /// </summary>
    public static syvelinIGui3dEveMapNavigatorProController CreateMapNavigator(string name)
    {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveMapNavigatorPro>().syvelinController;
        _item.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(msScreen.AlignmentMode);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Bar-graph row two rows high with the shared width rule.
    /// </summary>
    public static syvelinIGui3dEveRowBarGraphProController CreateBarGraphRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveBarGraphRowPro>().syvelinController;
        var width = msScreen.AppWidth - msUtility.CalculateHeightRow();
        _item.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4f, msUtility.CalculateHeightRow() * 2);
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.item.AlignToScreen(syvelin.Unity.syvelinAlignUtility.EMode.Center);
        _item.text.fontSize = msUtility.CalculateHeightRow() * .3f;
        _item.text.offset = new Vector3(msUtility.CalculateHeightRow() * .25f, 0, 0);
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Map template one row square, not aligned, named after Update.
    /// </summary>
    public static syvelinIGui3dEveMapTemplateProController CreateMapTemplate(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveMapTemplatePro>().syvelinController;
        _item.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Map-template row, one row square like the map template.
    /// </summary>
    public static syvelinIGui3dEveRowMapTemplateProController CreateRowMapTemplate(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowMapTemplatePro>().syvelinController;
        _item.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// PIN pad row, one row square.
    /// </summary>
    public static syvelinIGui3dEveRowPinPadProController CreatePinPadRow(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEveRowPinPadPro>().syvelinController;
        _item.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// PIN pad, one row square.
    /// </summary>
    public static syvelinIGui3dEvePinPadProController CreatePinPad(string name) {
        var _item = syvelin.Unity.Gui.System.CreateObject().AddComponent<syvelinGui3dEvePinPadPro>().syvelinController;
        _item.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow());
        _item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
        _item.Update();
        _item.item.name = name;
        return _item;
    }

    /// <summary>
    /// Creates a full-screen letterboxed image and keeps it sized and aligned to the screen through
    /// its screen-change handler; nothing is returned, so that handler's closure holds the only
    /// reference kept here.
    /// </summary>
    public static void TestStreamingRTSP() {
        var _imageRTSP = syvelin.Unity.Gui.System.CreateImage();
        _imageRTSP.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
        _imageRTSP.item.AlignToScreen(msScreen.AlignmentMode);
        // The image's text is updated before letterboxing is turned on; the image item itself gets
        // no Update call here.
        _imageRTSP.text.Update();
        _imageRTSP.letterBox = true;
        _imageRTSP.item.onScreenChangedCallback += (w, h) => {
            _imageRTSP.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _imageRTSP.item.AlignToScreen(msScreen.AlignmentMode);
        };
    }
}
