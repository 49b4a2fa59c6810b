/*
 * Builds a dimmer widget: a "Dimmer Light" title, two switch buttons and an intensity slider from
 * 0 to 1, each parented under the host object. A click on either button highlights it through
 * select_button and reports 1 or 0 to onSwitchChanged, while the selectedSwitch setter highlights
 * without reporting. Slider moves are passed on to onIntensityChanged, and pointer release on the
 * slider reports the current value to onIntensityChangedEnd. Update and size changes rerun the
 * full layout, but a screen change only refits the title.
 */
using UnityEngine;

public class syvelinGui3dDimmerController : syvelinIGui3dDimmerController
{
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dButtonController _switchOn;
    private syvelinIGui3dButtonController _switchOff;
    private syvelinIGui3dSliderController _intensity;

    private syvelinDimmerSwitchOnChangedCallback _onSwitchChanged;
    private syvelinDimmerOnIntensityChangedCallback _onIntensityChanged;
    private syvelinDimmerOnIntensityChangedEndCallback _onIntensityChangedEnd;

    /// <summary>
    /// 0 means the off button is highlighted and 1 the on button; other values are stored but
    /// change no highlight.
    /// </summary>
    private byte _selectedSwitch;

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    public float zHeight
    {
        get
        {
            return 0.0f;
        }
    }

    public syvelinIGui3dButtonController switchOn
    {
        get
        {
            return _switchOn;
        }
    }

    public syvelinIGui3dButtonController switchOff
    {
        get
        {
            return _switchOff;
        }
    }

    public syvelinIGui3dSliderController intensity
    {
        get
        {
            return _intensity;
        }
    }

    public syvelinDimmerSwitchOnChangedCallback onSwitchChanged
    {
        get
        {
            return _onSwitchChanged;
        }
        set
        {
            _onSwitchChanged = value;
        }
    }

    public syvelinDimmerOnIntensityChangedCallback onIntensityChanged
    {
        get
        {
            return _onIntensityChanged;
        }
        set
        {
            _onIntensityChanged = value;
        }
    }

    public syvelinDimmerOnIntensityChangedEndCallback onIntensityChangedEnd
    {
        get
        {
            return _onIntensityChangedEnd;
        }
        set
        {
            _onIntensityChangedEnd = value;
        }
    }

    public byte selectedSwitch
    {
        get
        {
            return _selectedSwitch;
        }
        set
        {
            // Goes through select_button, so the highlight follows, but onSwitchChanged is not
            // fired.
            _selectedSwitch = value;
            select_button(_selectedSwitch);
        }
    }

    /* Metodi della classe MonoBehaviour
    *******************************************************************************/
    /// <summary>
    /// Unity Method
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /* Metodi base
    *******************************************************************************/
    public void onAwake(GameObject oObj)
    {
        Vector3 v3ZOffset = new Vector3(0.0f, 0.0f, -0.01f);

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        // Base colors and texture come from the skin here, while the corner settings come from the
        // widget-level values.
        _baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        _baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;
        _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _baseItem.mesh.Update();

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.editable = false;
        _textItem.anchor = TextAnchor.UpperCenter;
        // Title is pulled 0.01 down from the top edge of its box.
        _textItem.offset = new Vector3(0.0f, -0.01f, 0.0f);
        _textItem.text = "Dimmer Light";
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = v3ZOffset;

        syvelinGui3dButton oBtn = syvelinGui3dSystem.Create3dButton();
        oBtn.transform.parent = oObj.transform;
        oBtn.transform.localPosition = v3ZOffset;
        _switchOn = oBtn.syvelinController;
        _switchOn.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _switchOn.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _switchOn.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(on_switch_on_Clicked);
        _switchOn.text.anchor = TextAnchor.LowerCenter;
        _switchOn.text.editable = false;
        // Switch text is anchored at its lower centre and shifted down by a text height measured
        // at creation time; the off button below reuses the on button's measurement.
        _switchOn.text.offset = new Vector3(0.0f, -(_switchOn.text.textBounds.size.y), 0.0f);

        oBtn = syvelinGui3dSystem.Create3dButton();
        oBtn.transform.parent = oObj.transform;
        oBtn.transform.localPosition = v3ZOffset;
        _switchOff = oBtn.syvelinController;
        _switchOff.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _switchOff.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _switchOff.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(on_switch_off_Clicked);
        _switchOff.text.anchor = TextAnchor.LowerCenter;
        _switchOff.text.editable = false;
        _switchOff.text.offset = new Vector3(0.0f, -(_switchOn.text.textBounds.size.y), 0.0f);

        syvelinGui3dSlider oSlider = syvelinGui3dSystem.Create3dSlider();
        oSlider.transform.parent = oObj.transform;
        oSlider.transform.localPosition = v3ZOffset;
        _intensity = oSlider.syvelinController;
        _intensity.onChangedCallback += new syvelinSliderOnChangedCallback(on_intesity_changed);
        _intensity.item.selectionCallbacks.onUpCallback += new syvelinSelectionCallbacks.syvelinOnUpCallback(on_intesity_changed_end);
        // Range 0 to 1 in steps of 0.01, starting at 0.
        _intensity.step = 0.01f;
        _intensity.min = 0.0f;
        _intensity.max = 1.0f;
        _intensity.value = 0.0f;
        _intensity.onFormatInfoCallback = delegate (float value)
        {
            // Shows the fraction as a whole percentage: 0.37 becomes 37 and prints as "37 %".
            return (value * 100.0f).ToString("F0") + " %";
        };
        
        // Runs the layout once so the children have sizes before the first frame.
        Update();
    }

    public void onDestroy()
    {
        _baseItem.Term();
    }

    /* Helper private
    *******************************************************************************/
    private void onScreenChanged(float width, float height)
    {
        // Only the title is refitted here; the buttons and slider keep their layout until the next
        // Update or size change.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        GameObject oTextLayer = _textItem.gameObject;
        syvelinIGui3dItem oSwitchOnLayer = _switchOn.item;

        // Chained assignment runs right to left, moving the title, both buttons and the slider to
        // the host's layer.
        _switchOff.item.layer = _intensity.item.layer = oSwitchOnLayer.layer = oTextLayer.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
        update_presentation();
    }

    private void on_switch_on_Clicked(syvelinSelectionManager.SelectionData oData)
    {
        // Highlight is set before the callback, so a listener already sees the new state.
        select_button(1);

        if (_onSwitchChanged != null)
        {
            _onSwitchChanged.Invoke(1);
        }
    }

    private void on_switch_off_Clicked(syvelinSelectionManager.SelectionData oData)
    {
        select_button(0);

        if (_onSwitchChanged != null)
        {
            _onSwitchChanged.Invoke(0);
        }
    }

    private void on_intesity_changed(float value)
    {
        if (_onIntensityChanged != null)
        {
            _onIntensityChanged.Invoke(value);
        }
    }

    private void on_intesity_changed_end(syvelinSelectionManager.SelectionData oData)
    {
        if (_onIntensityChangedEnd != null)
        {
            // Reports the slider's value at release time, not a value carried by the event.
            _onIntensityChangedEnd.Invoke(_intensity.value);
        }
    }

    /// <summary>
    /// The selected button gets the skin's selection color as alphaColor and the other a fully
    /// transparent one. Ids other than 0 or 1 leave both as they are, though both texts are still
    /// refreshed.
    /// </summary>
    private void select_button(byte id)
    {
        _selectedSwitch = id;

        switch (id)
        {
            case 0:
                _switchOff.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
                _switchOn.item.mesh.alphaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                break;
            case 1:
                _switchOn.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
                _switchOff.item.mesh.alphaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                break;
        }

        _switchOn.text.Update();
        _switchOff.text.Update();
    }

    private void update_presentation()
    {
        Vector3 v3Size = _baseItem.size;
        _textItem.containerSize = v3Size;
        _textItem.Update();

        // Buttons are 40% of the base width and 0.4 tall. With a 5 by 2 base each is 2 wide, off
        // at x 0.25 and on at x 2.75, both 0.2 down, leaving a 0.5 gap.
        Vector3 v3BtnSize = v3Size * 0.4f;
        v3BtnSize.y = 0.4f;

        _switchOff.item.size = _switchOn.item.size = v3BtnSize;
        _switchOff.item.gameObject.transform.localPosition = new Vector3(v3Size.x * 0.05f, v3Size.y * -0.1f, -0.01f);
        _switchOn.item.gameObject.transform.localPosition = new Vector3(v3Size.x * 0.55f, v3Size.y * -0.1f, -0.01f);

        // Slider is 90% of the width and 0.2 tall, placed 70% of the height down: 4.5 wide at
        // (0.25, -1.4) in the same example.
        v3BtnSize = v3Size * 0.9f;
        v3BtnSize.y = 0.2f;

        _intensity.item.size = v3BtnSize;
        _intensity.item.gameObject.transform.localPosition = new Vector3(v3Size.x * 0.05f, v3Size.y * -0.7f, -0.01f);
        // Slider lays itself out again after its size changes.
        _intensity.Update();
    }
}
