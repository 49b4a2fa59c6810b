/*
 * Builds a numeric stepper: onAwake attaches a mesh text, a slider, a "-" button and a "+" button
 * as children of the given object, and each button click moves the value by one step.
 * update_presentation runs on every Update and on resize. It lays the parts out left to right in
 * proportion to the object's height-to-width ratio and installs a formatter that shows the value
 * with as many decimals as the step has, followed by the suffix. Layer, transparency and
 * interactivity changes on the base item are copied to all children.
 */
using UnityEngine;

using syvelin.Unity;

public class syvelinGui3dTunerController : syvelinIGui3dTunerController {
    /// <summary>
    /// Numeric format for displayed values, rebuilt whenever step is set; "F0" shows no decimals.
    /// </summary>
    private string _strFormatStep = "F0";
    private string _suffix = "";

    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinIGui3dSliderController _tuner = null;
    private syvelinIGui3dButtonController _add = null;
    private syvelinIGui3dButtonController _sub = null;

    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return 0.0f; } }

    public syvelinIGui3dSliderController tuner { get { return _tuner; } }
    public syvelinIGui3dButtonController add { get { return _add; } }
    public syvelinIGui3dButtonController sub { get { return _sub; } }

    public float step {
        get { return _tuner.step; }
        // The format comes from the step's invariant-culture text: step 0.25 gives "0.25", two
        // digits after the dot, so "F2". Step 1 has no dot and gives "F0", as does any step
        // printed in exponent form such as 1E-05.
        set {
            _tuner.step = value;
            _strFormatStep = _tuner.step.ToString(System.Globalization.CultureInfo.InvariantCulture);
            int nIndexOf = _strFormatStep.LastIndexOf('.');
            if(nIndexOf < 0) _strFormatStep = "F0";
            else _strFormatStep = "F" + _strFormatStep.Substring(nIndexOf+1).Length.ToString();
        }
    }

    public float min {
        get { return _tuner.min; }
        set { _tuner.min = value; }
    }

    public float max {
        get { return _tuner.max; }
        set { _tuner.max = value; }
    }

    public float value {
        get { return _tuner.value; }
        set { _tuner.value = value; }
    }

    public string suffix {
        get { return _suffix; }
        set { _suffix = value; }
    }

    public void Update() {
        update_presentation();
    }

    public void onAwake(GameObject oObj) {
        // One shared small negative z offset, so every child sits just in front of the base along
        // local z.
        Vector3 Z = new Vector3(0, 0, -0.01f);
        // base
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onInteractiveCallback += onInteractiveChanged;

        // item
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = Z;

        // tuner
        var slider = syvelinGui3dSystem.Create3dSlider();
        slider.transform.parent = oObj.transform;
        slider.transform.localPosition = Z;
        slider.name = "_tuner";
        _tuner = slider.syvelinController;
        _tuner.item.mesh.color = syvelinGui3dSystem.backgroundColor;
        _tuner.Update();

        // add
        var add = syvelinGui3dSystem.Create3dButton();
        add.transform.parent = oObj.transform;
        add.transform.localPosition = Z;
        add.name = "_add";
        _add = add.syvelinController;
        // Down and up only tint the button as press feedback; the value changes on click.
        _add.item.selectionCallbacks.onDownCallback += onAddDown;
        _add.item.selectionCallbacks.onUpCallback += onAddUp;
        _add.item.selectionCallbacks.onClickedCallback += onAddClicked;
        _add.item.mesh.color = syvelinGui3dSystem.backgroundColor;
        _add.text.anchor = TextAnchor.MiddleCenter;
        _add.text.fontSize = syvelinGui3dSystem.fontSize * 2.0f;
        _add.text.text = "+";

        // sub
        var sub = syvelinGui3dSystem.Create3dButton();
        sub.transform.parent = oObj.transform;
        sub.transform.localPosition = Z;
        sub.name = "_sub";
        _sub = sub.syvelinController;
        _sub.item.selectionCallbacks.onDownCallback += onSubDown;
        _sub.item.selectionCallbacks.onUpCallback += onSubUp;
        _sub.item.selectionCallbacks.onClickedCallback += onSubClicked;
        _sub.item.mesh.color = syvelinGui3dSystem.backgroundColor;
        _sub.text.anchor = TextAnchor.MiddleCenter;
        _sub.text.fontSize = syvelinGui3dSystem.fontSize * 2.0f;
        _sub.text.text = "-";
    }

    public void onDestroy() {
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h) {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {
        // A chained assignment: the base object's layer is copied to the text, the slider and both
        // buttons.
        _textItem.gameObject.layer = _tuner.item.layer = _add.item.layer = _sub.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency) {
        _textItem.transparency = _tuner.item.transparency = _add.item.transparency = _sub.item.transparency = transparency;
    }

    private void onInteractiveChanged(bool isInteractive) {
        _tuner.item.isInteractive = _add.item.isInteractive = _sub.item.isInteractive = isInteractive;
    }

    private void onAddDown(syvelinSelectionManager.SelectionData oData) {
        _add.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
    }

    private void onAddUp(syvelinSelectionManager.SelectionData oData) {
        _add.item.mesh.alphaColor = new Color(0, 0, 0, 0);
    }

    private void onAddClicked(syvelinSelectionManager.SelectionData oData) {
        // Goes through the value property, so the slider receives the new value; any clamping to
        // min and max is left to the slider.
        value += _tuner.step;
    }

    private void onSubDown(syvelinSelectionManager.SelectionData oData) {
        _sub.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
    }

    private void onSubUp(syvelinSelectionManager.SelectionData oData) {
        _sub.item.mesh.alphaColor = new Color(0, 0, 0, 0);
    }

    private void onSubClicked(syvelinSelectionManager.SelectionData oData) {
        value -= _tuner.step;
    }

    /// <summary>
    /// Value 3.5 with format "F2" and suffix "kg" gives "3.50 kg". With an empty suffix the result
    /// ends in a space.
    /// </summary>
    private string on_format_info(float value) {
        return value.ToString(_strFormatStep) + " " + _suffix;
    }

    private void update_presentation() {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // Layout example for a 4 by 1 base: rateSize is 0.25, each button is 1 wide (4 × 0.25),
        // and the slider is 2 wide (4 × (1 − 0.5)). When the height is half the width or more, w1
        // is zero or negative.
        float rateSize = _baseItem.size.y / _baseItem.size.x;
        float w1 = 1.0f - (rateSize * 2);

        Vector3 s = Vector3.zero;
        Vector3 p = Vector3.zero;

        s.y = _baseItem.size.y;
        s.x = _baseItem.size.x * rateSize;
        _sub.item.size = s;
        p = _sub.item.gameObject.transform.localPosition;
        p.x = 0;
        p.y = 0;
        p.z = -0.01f;
        _sub.item.gameObject.transform.localPosition = p;

        // s still holds the button size here; it is reused for add before being widened for the
        // slider.
        _add.item.size = s;

        s.x = _baseItem.size.x * w1;
        _tuner.item.size = s;

        // compute slider step infomation format
        string strFormatStep = _tuner.step.ToString();
        int nIndexOf = strFormatStep.LastIndexOf('.');
        if(nIndexOf < 0) strFormatStep = "0";
        else strFormatStep = strFormatStep.Substring(nIndexOf +1).Length.ToString();

        // The formatter is installed only when none is set, so a formatter already set on the
        // slider is kept.
        if(_tuner.onFormatInfoCallback == null) {
            _tuner.onFormatInfoCallback = on_format_info;
        }

        p = _tuner.item.gameObject.transform.localPosition;
        // The slider starts right after the sub button, at x 1 in the 4 by 1 example.
        p.x = _sub.item.size.x + 0;
        p.y = 0;
        _tuner.item.gameObject.transform.localPosition = p;

        p = _add.item.gameObject.transform.position;
        // s.x now holds the slider width, so add lands at slider width plus button width, which is
        // right after the slider: x 3 in the 4 by 1 example.
        p.x = s.x + _add.item.size.x;
        p.y = 0;
        p.z = -0.01f;
        _add.item.gameObject.transform.localPosition = p;

        // The slider is refreshed last so it picks up its new size and the formatter.
        _tuner.Update();
    }
}
