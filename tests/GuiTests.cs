/*
 * Tests the GUI toolkit with no server. Init clears user data, starts the GUI system on a fresh
 * root with the Eve skin and steps two frames before any control is made. Each test then builds
 * buttons or msFactory rows and drives them with App.Tap or raw Host presses. It reads back
 * callbacks, selection, meshes, camera masks and scales.
 */
using UnityEngine;
using Xunit;

public class GuiTests
{
    /// <summary>
    /// An empty component that gives the GUI system a MonoBehaviour to run on.
    /// </summary>
    class Root : MonoBehaviour { }

    // The GUI system set up as eve_model.Awake sets it up (the skin JalrovexSetting.json names, effects on).
    static void Init()
    {
        StandIns.FreshUserData();
        syvelin.Unity.Gui.System.Init(new GameObject("root").AddComponent<Root>(), -1, false, syvelinEGui3dSkinPro.Eve, 1);
        App.Steps(2);
    }

    /// <summary>
    /// Each button is half a unit square at x along the row. The tests use x of -1, 0 and 1 so
    /// their buttons do not overlap and App.Tap can hit each by name.
    /// </summary>
    static syvelinIGui3dButtonProController Button(string name, float x, syvelinGui3dButtonProEvent onClicked)
    {
        var b = syvelin.Unity.Gui.System.CreateButton();
        b.item.name = name;
        b.item.size = new Vector3(0.5f, 0.5f, 0);
        b.item.transform.localPosition = new Vector3(x, 0, 0);
        b.onClickedCallback = onClicked;
        return b;
    }

    [Fact]
    public void TappedControlsFireTheirClicks()
    {
        Init();
        int clicks = 0;
        Button("okButton", 0, s => clicks++);
        var row = msFactory.CreateSwitch("lightRow");
        string sent = null;
        row.onValueChangeCallback = s => sent = s.GetValueAsString();

        Assert.True(App.Tap("okButton"));
        Assert.Equal(1, clicks);
        Assert.True(App.Tap("_switch"));
        // The switch reports its new on value as the string "1".
        Assert.Equal("1", sent);
    }

    [Fact]
    public void ButtonRules()
    {
        Init();
        int clicks = 0, lost = 0;
        var off = Button("offButton", -1, s => clicks++);
        off.disable = true;
        App.Tap("offButton");
        Assert.Equal(0, clicks);

        var toggle = Button("toggleButton", 0, s => clicks++);
        // A toggle flips selected on each tap, and each tap still counts as a click, so two taps
        // give two clicks.
        toggle.toggle = true;
        App.Tap("toggleButton");
        Assert.True(toggle.selected);
        App.Tap("toggleButton");
        Assert.False(toggle.selected);
        Assert.Equal(2, clicks);

        // Pressed on one button, dragged onto another and released there: a lost click, no click.
        var pressed = Button("pressedButton", 1, s => clicks++);
        pressed.onLostClickCallback = s => lost++;
        // PointOf returns a nullable point; Value throws if the button is not on the screen.
        Vector2 from = Host.PointOf("pressedButton").Value, to = Host.PointOf("toggleButton").Value;
        Host.Press(from, TouchPhase.Began, true); Engine.Step();
        Host.Press(to, TouchPhase.Moved, true); Engine.Step();
        Host.Press(to, TouchPhase.Ended, false); Engine.Step();
        // The mouse is released as well, so no held button is left for the next step.
        Engine.SetMouse(to, false); Engine.Step();
        // The click count stays at 2 from the toggle, and the drag is counted once as a lost
        // click. The toggle was not selected by the release over it.
        Assert.Equal((2, 1), (clicks, lost));
        Assert.False(toggle.selected);
    }

    [Fact]
    public void PerspectiveLayerIsShownByNoOrthographicCamera()
    {
        Init();
        msFactory.Create360Image();
        // The mask has only the bit of the 360 image's layer; no active orthographic camera may
        // render that layer.
        int mask = 1 << GameObject.Find("syvelin.Unity.Image360").layer;
        Assert.DoesNotContain(Engine.Objects, o => o.activeInHierarchy && o.GetComponent<Camera>() is Camera c && c.orthographic && (c.cullingMask & mask) != 0);
    }

    [Fact]
    public void DropDownRowShowsItsBackgroundAgainAfterTextOnlyMode()
    {
        Init();
        var row = msFactory.CreateDropDown("modeRow");
        row.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        row.AddItem("Auto");
        row.selectedItem = 0;
        row.isOnlyText = true;
        // Text-only mode empties the background mesh; turning it off must restore the mesh.
        Assert.True(row.item.mesh.isEmpty);
        row.isOnlyText = false;
        Assert.False(row.item.mesh.isEmpty);
    }

    [Fact]
    public void ResizedRowsAndFixedObjectsKeepTheirLayout()
    {
        Init();
        // An info row resized in row and summary style: the font follows the label's new size.
        var row = msFactory.CreateInfo("infoRow");
        var info = (syvelinIGui3dTextProController)row.component;
        foreach (var style in new[] { syvelinGui3dItem.EVisualStyle.RowStyle, syvelinGui3dItem.EVisualStyle.SummaryStyle })
        {
            row.item.eVisualStyle = style;
            // Each style doubles the row's height, and the label's font size must match
            // CalculateFontSize for the label's new size.
            row.item.size = new Vector3(row.item.size.x, row.item.size.y * 2, 0);
            Assert.Equal(msUtility.CalculateFontSize(info.item.size, msUtility.EFontSize.large), info.text.fontSize);
        }

        // A fixed object of scale 2 under a parent of scale 1 keeps its world scale from frame to frame.
        var fixedObject = new GameObject("fixed");
        fixedObject.transform.parent = new GameObject("parent").transform;
        fixedObject.transform.localScale = new Vector3(2, 2, 2);
        fixedObject.AddComponent<syvelinFixTransform>();
        for (int i = 0; i < 3; i++)
        {
            App.Steps(1);
            // The parent has scale 1 and the child local scale 2, so the world scale must stay 2
            // on every one of three frames.
            Assert.Equal(new Vector3(2, 2, 2), fixedObject.transform.lossyScale);
        }
    }
}
