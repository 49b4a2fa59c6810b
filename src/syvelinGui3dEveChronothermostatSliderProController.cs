/*
 * Builds a thermostat slider row: a non-interactive button controller serves as the background and
 * label, with a slider, a right-aligned value text and a horizontal line added as children. A long
 * press on the slider opens a numeric pad; saving it writes the entered value into the slider and
 * then fires the slider's release callback. Screen and size changes and each Update call go
 * through update_presentation, which recomputes the text insets, the slider width and position,
 * the line and the pad's full-screen size. Layer and transparency changes on the base item are
 * copied to the child objects and to any open pad.
 */
using System;
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dEveChronothermostatSliderProController : syvelinIGui3dEveChronothermostatSliderProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Supplies the item, the label text and the base depth; every public member below that reads
    /// item, text or label goes through it.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dSliderProController slider;
    private syvelinIGui3dEveNumericPadProController _numericPad;
    private syvelinGui3dMeshChart _lines;
    /// <summary>
    /// Two-point buffers for the line chart; the points stay at zero until update_presentation
    /// fills in their x values.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[2];
    private Color[] _linesColors = new Color[2];
    private syvelinGui3dMeshText _textValue;
    private float _zHeight;
    /// <summary>
    /// Starts at -1 and is only stored and returned here.
    /// </summary>
    private int _sliderID = -1;
	#region IGui3dController


    public syvelinIGui3dSliderProController Slider
    {
        get { return slider; }
    }

    public int sliderID
    {
        get { return _sliderID; }
        set { _sliderID = value; }
    }

    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }
    public float zHeight
    {
        // The base depth plus this controller's own extra depth.
        get { return _base.zHeight + _zHeight; }
    }
    public string label
    {
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // The base runs first, and the item and text used through the rest of this method are the
        // base's own, so the callbacks below attach to the base item's events.
        _base.onAwake(behaviour);
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        text.Update();

        // Replaces any earlier state handler with one that does nothing.
        _base.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };

        // The base item stays a plain background: it takes no input and is drawn in the skin's
        // background color with no texture.
        _base.item.isInteractive = false;
        item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        item.mesh.texture = null;
        item.mesh.Update();

        var offset = Vector3.zero;
        // The value text and the line sit 0.001 below the base zHeight on z.
        offset.z = _base.zHeight + (-0.001f);

        slider = syvelin.Unity.Gui.System.CreateSlider();
        slider.item.transform.parent = _base.item.transform;
        slider.text.text = "";
        // Long press must be turned on here for onLongDownCallback to fire.
        slider.handler.longDown = true;

        slider.handler.onLongDownCallback += delegate (syvelinIGui3dButtonProController a)
        {
            // A new pad is only created when none is open, so repeated long presses never stack
            // several pads.
            if (_numericPad == null)
            {
                _numericPad = msFactory.CreateEveNumericPad("_numPad");
                // The pad starts with the slider's current value.
                _numericPad.SetText(slider.value);
                _numericPad.item.layer = _base.item.layer;
                update_presentation();
                _numericPad.onCloseNumericPad = delegate (syvelinIGui3dEveNumericPadProController sender)
                {
                    UnityEngine.Object.Destroy(sender.item.gameObject);
                    _numericPad = null;
                };

                _numericPad.onSaveNumericPad = delegate (syvelinIGui3dEveNumericPadProController sender)
                {
                    bool b = false;
                    // The out flag tells whether the pad produced a usable number; when it is
                    // false the slider keeps its old value.
                    float f = (float)sender.GetValue(out b);
                    if (b)
                    {
                        slider.SetValue(f);
                    }
                    // The release callback fires whether or not the value changed, so its
                    // listeners react to a save the same way they react to the user letting go of
                    // the slider.
                    if (slider.handler.onUpCallback != null)
                        slider.handler.onUpCallback(slider.handler);
                    UnityEngine.Object.Destroy(sender.item.gameObject);
                    // Clearing the reference lets the next long press create a fresh pad.
                    _numericPad = null;
                };
                _numericPad.Update();
                // Sizes and places the new pad full-screen through the branch at the end of
                // update_presentation.
                update_presentation();
            }
        };
        _textValue = new syvelinGui3dMeshText(0);
        _textValue.Init();
        _textValue.transform.parent = _base.item.transform;
        _textValue.gameObject.name = "_textValue";
       
        _textValue.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        _textValue.transform.localPosition = offset;
        _textValue.anchor = TextAnchor.MiddleRight;
        _textValue.overflow = false;
        _textValue.Update();

        slider.onChangeCallback = delegate (syvelinIGui3dSliderProController sender)
        {
            // Each slider change rewrites the value text with a degree-Celsius suffix.
            _textValue.text = sender.value.ToString() + "°C";
            _textValue.Update();
        };

        // The slider starts at the middle of its track.
        slider.SetPosition(0.5f);
        _textValue.text = slider.value.ToString();
        slider.text.Update();

        _lines = new syvelinGui3dMeshChart(0);
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = _base.item.transform;
        _lines.gameObject.transform.localPosition = offset;

        // The line object is rotated a quarter turn about z before update_presentation sets its
        // points.
        _lines.gameObject.transform.Rotate(0f, 0f, 90f);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.black;

        for (int i = 0; i < _linesColors.Length; i++)
        {
            _linesColors[i] = Color.white;
            _linesPoints[i] = Vector3.zero;
        }
    }

    /// <summary>
    /// Releases the value text, the base controller and the line.
    /// </summary>
    public void onDestroy()
    {
        _textValue.Term();
        _base.onDestroy();
        _lines.Term();
    }
	#endregion

    #region Member methods

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // An open pad is moved to the new layer as well, so it stays on the same layer as the row.
        if (_numericPad != null)
            _numericPad.item.layer = oObj.layer;
        slider.item.layer = _base.item.layer = _lines.gameObject.layer = _textValue.gameObject.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        if (_numericPad != null)
            _numericPad.item.transparency = transparency;
        _base.item.transparency = _textValue.transparency = _base.item.transparency = transparency;
    }

    void update_presentation()
    {
        // The value text fills the base item and hugs its right edge, while the label hugs the
        // left edge; each is inset by a quarter of the measured width of "000".
        _textValue.containerSize = _base.item.size;
        _textValue.anchor = TextAnchor.MiddleRight;
        _textValue.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        _textValue.offset = new Vector3(-(_base.text.MeasureText("000").x / 4), 0);
        _textValue.Update();

        _base.text.anchor = TextAnchor.MiddleLeft;
        _base.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        _base.text.offset = new Vector3((_base.text.MeasureText("000").x / 4), 0);
        _base.text.Update();
        // The slider is narrower than the base by four "000" widths and centered on x. For
        // example, a base 10 wide with "000" measuring 1 gives a slider 6 wide at x = (10 - 6) / 2
        // = 2, leaving 2 units on each side for the label and the value.
        slider.item.size = new Vector3((_base.item.size.x - (_base.text.MeasureText("000").x * 4)), _base.item.size.y, _base.item.size.z);
        // The slider is pushed down by the difference in heights; a base 2 high and a slider 0.5
        // high give y = -1.5.
        slider.item.transform.localPosition = new Vector3((_base.item.size.x - slider.item.size.x) / 2, -(_base.item.size.y - (slider.item.size.y)), -0.001f);

        // The slider's own background mesh is colored clear, so the base background shows through
        // it.
        slider.item.mesh.color = Color.clear;

        _linesPoints[0].x = 0;
        _linesPoints[0].y = 0;
        // The line runs from x = 0 to the full base width at y = 0.
        _linesPoints[1].x = _base.item.size.x;
        _linesPoints[1].y = 0;
        _lines.SetMixedLine(_linesPoints, _linesColors);
        _lines.Update();

        if (_numericPad != null)
        {
            // An open pad covers the whole app area, is aligned to the screen and is moved to z =
            // -2.
            _numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _numericPad.item.AlignToScreen(msScreen.AlignmentMode);
            _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x, _numericPad.item.transform.localPosition.y, -2);
        }

    }
    
    #endregion
}
