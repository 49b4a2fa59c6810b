/*
 * Builds and runs a 3D colour picker inside the host item: a colour wheel with a draggable handle,
 * an optional brightness slider, and a 6-by-2 grid of preset buttons. onAwake creates the child
 * elements and subscribes to the base item's screen, layer, size and transparency events. Screen
 * and size changes rerun update_presentation, which lays out the children for the current visual
 * style and then calls update_handlers to place the handle from _hue and _saturation. Dragging,
 * the SetColor/SetHSB setters and the presets all read and write the same colour fields and report
 * changes through the callback fields. _useHsl switches each path between HSB and HSL maths, and
 * onAwake must run before any other member because every element field starts null.
 */
using System;
using UnityEngine;
using syvelin.Unity.Gui;



public class syvelinGui3dEveRGBProController : syvelinIGui3dEveRGBProController, syvelinIGui3dBaseController
{
    // Private Members
    //
    private MonoBehaviour _behaviour = null;

    // 3D Elements
    //
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinGui3dMeshColorCircle _colorMesh = null;
    private syvelinIGui3dSliderProController _brightnessHandler = null;
    private syvelinIGui3dButtonProController _colorHandler = null;
    /// <summary>
    /// Local z of the handle layer; drags and update_handlers put the handle back at this depth
    /// after moving it in the plane.
    /// </summary>
    private float _colorHandlerZPosition = 0.0f;
    /// <summary>
    /// Local position of the handle when it sits at the wheel's centre (saturation 0).
    /// update_presentation sets it, and both drag handling and update_handlers measure the handle's
    /// offset from it.
    /// </summary>
    private Vector3 _colorHandlerOffset = Vector3.zero;

    private syvelinIGui3dEveButtonMatrixProController _presetsHandler = null;

    // Data
    //
    private Color32[] _presets = new Color32[12];
    /// <summary>
    /// Twelve slots, one per button of the 6-by-2 matrix, indexed by GetButtonID. _presets is used
    /// in HSB mode and _presetsHsl in HSL mode.
    /// </summary>
    private HSLColor[] _presetsHsl = new HSLColor[12];

    private Color _color = Color.black;
    /// <summary>
    /// Colour used in HSL mode. SetColor(Color) and dragging keep its saturation at 1, so the wheel
    /// selects hue only.
    /// </summary>
    private HSLColor _hslColor = new HSLColor(1.0, 1.0, 1.0);
    /// <summary>
    /// Hue, saturation and brightness in 0..1, with hue as a fraction of a full turn around the
    /// wheel. In HSL mode _brightness holds lightness.
    /// </summary>
    private float _saturation = 0.0f;
    private float _hue = 0.0f;
    private float _brightness = 1.0f;
    /// <summary>
    /// Set at the end of onAwake to the z of the frontmost layer created there.
    /// </summary>
    private float _zHeight = 0.0f;

    /// <summary>
    /// Two endpoints and colours of the separator line drawn along the top edge of the presets.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[2];
    private Color[] _linesColors = new Color[2];
    private syvelinGui3dMeshChart _lines = null;
    
    private syvelinGui3dEveColorProEvent _onColorChangeCallback = null;
    private syvelinGui3dEveColorProPresetEvent _onColorPresetChangeCallback = null;
    private syvelinGui3dEveColorUpEvent _onMouseUpCallback = null;
    private syvelinGui3dEveColorProPresetEvent _onColorPresetClickCallback = null;

    // Internal members
    //
    private bool _withBrightness = false;
    /// <summary>
    /// When true, the handle is not moved by distance from the centre and brightness means HSL
    /// lightness. When false, distance from the centre is HSB saturation.
    /// </summary>
    private bool _useHsl = false;

    // Public Properties
    //
    public bool withBrightness
    {
        get { return _withBrightness; }
        set { _withBrightness = value; }
    }

    public bool useHsl
    {
        get { return _useHsl; }
        set { _useHsl = value; }
    }

    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    public float zHeight
    {
        get { return _zHeight; }
    }

    /// <summary>
    /// Recomputes the whole layout on every call.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }
    
    public Color color
    {
        get { return _color; }
    }

    public HSLColor hslColor
    {
        get { return _hslColor; }
    }

    public float hue
    {
        get { return _hue; }
    }

    public float saturation
    {
        get { return _saturation; }
    }

    public float brightness
    {
        get { return _brightness; }
    }

    public syvelinGui3dEveColorProEvent onColorChangeCallback
    {
        get { return _onColorChangeCallback; }
        set { _onColorChangeCallback = value; }
    }

    public syvelinGui3dEveColorProPresetEvent onColorPresetChangeCallback
    {
        get { return _onColorPresetChangeCallback; }
        set { _onColorPresetChangeCallback = value; }
    }

    public syvelinGui3dEveColorUpEvent onMouseUpCallback
    {
        get { return _onMouseUpCallback; }
        set { _onMouseUpCallback = value; }
    }

    public syvelinGui3dEveColorProPresetEvent onColorPresetClickCallback
    {
        get { return _onColorPresetClickCallback; }
        set { _onColorPresetClickCallback = value; }
    }

    // Interface Implementation
    //
    public void onAwake(MonoBehaviour behaviour)
    {
        // Creates every child element. Each layer after the text is placed 0.001 further along
        // negative local z than the one before it, so the wheel sits over the text and the handle
        // over the wheel.
        _behaviour = behaviour;
        GameObject gameObject = _behaviour.gameObject;
        
        _baseItem = new syvelinGui3dItem();
        // The base item takes the host's box collider and this controller. Its callbacks below
        // keep the children in step with its layout, layer and transparency.
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this, 0);
        
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = null;

        Vector3 position = new Vector3(0.0f, 0.0f, -0.001f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = gameObject.transform;
        _textItem.gameObject.transform.localPosition = position;

        // Moves the next layer, the wheel, one step further along negative z.
        position.z += -0.001f;

        // Brightness
        //
        GameObject color_object = new GameObject("_BrightnessMesh");
        color_object.transform.parent = item.transform;
        color_object.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);

        // Color selection mesh
        //
        _colorMesh = new syvelinGui3dMeshColorCircle();
        _colorMesh.Init();
        _colorMesh.gameObject.name = "_colorMesh";
        _colorMesh.gameObject.transform.parent = gameObject.transform;
        _colorMesh.gameObject.transform.localPosition = position;
        // The circle is built from 512 segments with a ring thickness of 0.2, and Rebuild applies
        // those settings.
        _colorMesh.steps = 512;
        _colorMesh.thickness = 0.2f;
        _colorMesh.Rebuild();
        _colorMesh.color = Color.white;

        position.z += -0.001f;

        _colorHandler = syvelin.Unity.Gui.System.CreateButton();
        _colorHandler.item.name = "_colorHandler";
        _colorHandler.item.transform.parent = gameObject.transform;
        _colorHandler.item.transform.localPosition = position;
        _colorHandler.item.selectable.parentNotify = false;
        // Remembers the handle's depth so later in-plane moves can restore it.
        _colorHandlerZPosition = position.z;
        _colorHandler.label = "";
        _colorHandler.onGfxStateCallback = onGfxColorHandler;
        _colorHandler.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _colorHandler.item.mesh.color = Color.white;
        _colorHandler.onClickedCallback += onHandlerColorClicked;
        // With dragging enabled, drag events go to onHandlerColorDrag, which turns the handle's
        // position into hue and saturation. Release events go to onHandlerColorMouseUp, which
        // reports the final colour.
        _colorHandler.item.isDraggable = true;
        _colorHandler.item.selectionCallbacks.onDragCallback += onHandlerColorDrag;
        _colorHandler.item.selectionCallbacks.onUpCallback += onHandlerColorMouseUp;

        _presetsHandler = msFactory.CreateButtonMatrix();
        _presetsHandler.item.name = "_presetsHandler";
        _presetsHandler.item.transform.parent = gameObject.transform;
        _presetsHandler.item.transform.localPosition = position;
        // A 6-by-2 matrix gives 12 buttons. The loop below indexes the 12-slot preset arrays by
        // button index, so count must not exceed 12.
        _presetsHandler.CreateMatrix(6, 2);
        _presetsHandler.item.mesh.isEmpty = true;

        for (int nn = 0; nn < _presetsHandler.count; ++nn)
        {
            syvelinIGui3dEveButtonPresetProController button_handler = _presetsHandler.GetButton(nn);
            button_handler.text.text = "";
            button_handler.item.mesh.texture = syvelin.Unity.Gui.System.skin.evePresetTexture;
            button_handler.item.mesh.color = Color.black;
            // Long presses are enabled so that a long press saves the current colour into the slot
            // (onPresetSave), while a click applies the stored colour (onPresetClicked).
            button_handler.longDown = true;
            button_handler.onLongDownCallback += onPresetSave;
            button_handler.onClickedCallback += onPresetClicked;
            button_handler.onGfxStateCallback = onGfxPreset;

            // Every slot starts black in RGB and as HSL (1, 1, 1).
            _presets[nn] = Color.black;
            _presetsHsl[nn] = new HSLColor(1.0, 1.0, 1.0);
        }

        _lines = new syvelinGui3dMeshChart(0);
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = _baseItem.transform;
        _lines.gameObject.transform.localPosition = position;
        // The chart is turned 90 degrees about z. Its two points are filled in by
        // update_presentation.
        _lines.gameObject.transform.Rotate(0.0f, 0.0f, 90.0f);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.grey;

        for (int nn = 0; nn < _linesColors.Length; ++nn)
        {
            _linesColors[nn] = Color.white;
            _linesPoints[nn] = Vector3.zero;
        }

        _brightnessHandler = syvelin.Unity.Gui.System.CreateSlider();
        _brightnessHandler.item.name = "_brightnessHandler";
        _brightnessHandler.item.transform.parent = gameObject.transform;
        _brightnessHandler.item.transform.localPosition = position;
        _brightnessHandler.text.text = "";
        _brightnessHandler.text.anchor = TextAnchor.UpperLeft;
        _brightnessHandler.text.Update();
        // A 0..1 range matches the HSB brightness and HSL lightness values the slider stands for.
        _brightnessHandler.min = 0.0f;
        _brightnessHandler.max = 1.0f;
        _brightnessHandler.step = 0.0f;
        _brightnessHandler.item.mesh.isEmpty = true;
        // When the slider is released, the current colour is reported with the slider value as its
        // brightness. In HSL mode the value is written into _hslColor's lightness, so the stored
        // HSL colour changes as well.
        _brightnessHandler.handler.onUpCallback += delegate(syvelinIGui3dButtonProController sender)
            {
                if (_onMouseUpCallback != null)
                {
                    if (!_useHsl)
                    {
                        HSBColor hsbColor = new HSBColor(_color);
                        hsbColor.b = _brightnessHandler.value;

                        _onMouseUpCallback(this, hsbColor.ToColor());
                    }
                    else
                    {
                        _hslColor.L = _brightnessHandler.value;
                        _onMouseUpCallback(this, HSLColor.HSLToColor32(_hslColor));
                    }
                }
            };

        // The frontmost z used by the children, available through zHeight.
        _zHeight = position.z;
    }

    /// <summary>
    /// Terminates the four meshes created in onAwake.
    /// </summary>
    public void onDestroy()
    {
        _colorMesh.Term();
        _textItem.Term();
        _baseItem.Term();
        _lines.Term();
    }

    // Private Methods
    //
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the host's new layer to every child, so all parts draw on the same layer.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        GameObject lines_game_object = _lines.gameObject;
        syvelinIGui3dItem presets_item = _presetsHandler.item;
        syvelinIGui3dItem brightness_item = _brightnessHandler.item;
        syvelinIGui3dItem color_handler_item = _colorHandler.item;

        lines_game_object.layer = presets_item.layer = brightness_item.layer =
            color_handler_item.layer = _colorMesh.gameObject.layer =
            _textItem.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Applies the same transparency to every child in a single chained assignment.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        syvelinGui3dMeshChart lines = _lines;
        syvelinIGui3dItem presets_item = _presetsHandler.item;
        syvelinIGui3dItem brightness_item = _brightnessHandler.item;
        syvelinIGui3dItem color_handler_item = _colorHandler.item;

        lines.transparency = presets_item.transparency = brightness_item.transparency =
            color_handler_item.transparency = _colorMesh.transparency =
            _textItem.transparency = transparency;
    }

    /// <summary>
    /// Row and icon styles share the wheel and handle layout but differ in which children are shown
    /// and where the slider and presets go. Summary style changes no layout. Every style then sets
    /// preset shading.
    /// </summary>
    private void update_presentation()
    {
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    // Row style hides the slider first and shows it again only if withBrightness
                    // is set, which the slider and preset placement below rely on.
                    if (_brightnessHandler.item.isActive == true)
                        _brightnessHandler.item.isActive = false;

                    if (_lines.gameObject.activeSelf == false)
                        _lines.gameObject.SetActive(true);

                    if (_presetsHandler.item.isActive == false)
                        _presetsHandler.item.isActive = true;
                    
                    if (withBrightness)
                        _brightnessHandler.item.isActive = true;
                    
                    // Color wheel
                    //
                    Vector3 radius = Vector3.one;
                    float y_min = 0.0f;
                    
                    // The wheel is 95% of the item's smaller side, with a 5% top margin. Example:
                    // a 4 by 3 item gives a wheel of 2.85 with y_min 0.15.
                    if (_baseItem.size.x >= _baseItem.size.y)
                    {
                        radius = new Vector3(_baseItem.size.y - _baseItem.size.y * 0.05f, _baseItem.size.y - _baseItem.size.y * 0.05f);
                        y_min = _baseItem.size.y * 0.05f;
                    }
                    else
                    {
                        radius = new Vector3(_baseItem.size.x - _baseItem.size.x * 0.05f, _baseItem.size.x - _baseItem.size.x * 0.05f);
                        y_min = _baseItem.size.x * 0.05f;
                    }

                    // If the wheel would be taller than 62.5% of the height, it shrinks to 55% and
                    // loses the margin, leaving room below it. Example: 2.85 > 1.875, so the wheel
                    // becomes 1.5675 with y_min 0.
                    if (radius.y > _baseItem.size.y * 0.625f)
                    {
                        radius *= 0.55f;
                        y_min = 0.0f;
                    }

                    Vector3 local_position = _colorMesh.transform.localPosition;
                    // Centres the wheel horizontally. Children are placed from the item's top-left
                    // corner with y growing negative downward, which the negative y values rely
                    // on.
                    local_position.x = (_baseItem.size.x - radius.x) * 0.5f;
                    local_position.y = -y_min;

                    Vector3 offset = local_position;
                    _colorMesh.transform.localPosition = local_position;
                    _colorMesh.size = radius;
                    _colorMesh.Update();

                    // The handle is a quarter of the wheel's size, and its corner is offset by
                    // half its size from the wheel centre. Example: a wheel at x 1.21625 of size
                    // 1.5675 has its centre at 2.0, and the handle (0.391875) sits at x 1.8040625.
                    local_position = _colorHandler.item.transform.localPosition;
                    local_position.x = offset.x + radius.x * 0.5f;
                    local_position.y = offset.y + radius.y * -0.5f;
                    radius = _colorMesh.size * 0.25f;
                    local_position.x -= radius.x * 0.5f;
                    local_position.y += radius.y * 0.5f;
                    _colorHandlerOffset = local_position;
                    _colorHandler.item.transform.localPosition = local_position;
                    _colorHandler.item.size = radius;

                    // Runs only after _colorHandlerOffset and the handle size are set, because
                    // update_handlers positions the handle from both.
                    update_handlers();

                    // The slider spans the full width, is a quarter of the wheel's height, and
                    // sits directly under the wheel.
                    _brightnessHandler.item.size = new Vector3(_baseItem.size.x, _colorMesh.size.y / 4.0f);
                    _brightnessHandler.item.transform.localPosition = new Vector3((_baseItem.size.x - _brightnessHandler.item.size.x) / 2.0f, -_colorMesh.size.y, _brightnessHandler.item.transform.localPosition.z);

                    // The presets fill the height left under the wheel and the visible slider.
                    // Without the slider they start 0.1 below the wheel.
                    if (_brightnessHandler.item.isActive)
                    {
                        _presetsHandler.item.size = new Vector3(_baseItem.size.x, _baseItem.size.y - _colorMesh.size.y - _brightnessHandler.item.size.y);
                        _presetsHandler.item.transform.localPosition = new Vector3((_baseItem.size.x - _presetsHandler.item.size.x) / 2.0f, -(_colorMesh.size.y + _brightnessHandler.item.size.y), _presetsHandler.item.transform.localPosition.z);
                    }
                    else
                    {
                        _presetsHandler.item.size = new Vector3(_baseItem.size.x, _baseItem.size.y - (_colorMesh.size.y + 0.1f));
                        _presetsHandler.item.transform.localPosition = new Vector3((_baseItem.size.x - _presetsHandler.item.size.x) / 2.0f, -(_colorMesh.size.y + 0.1f), _presetsHandler.item.transform.localPosition.z);
                    }

                    // The separator runs across the full width at the top edge of the presets.
                    _linesPoints[0].x = 0.0f;
                    _linesPoints[0].y = _presetsHandler.item.transform.localPosition.y;

                    _linesPoints[1].x = _baseItem.size.x;
                    _linesPoints[1].y = _presetsHandler.item.transform.localPosition.y;

                    _lines.SetMixedLine(_linesPoints, _linesColors);
                    _lines.Update();
                }
                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    // Icon style shows the slider and hides the presets and separator.
                    if (_brightnessHandler.item.isActive == false)
                        _brightnessHandler.item.isActive = true;

                    if (_lines.gameObject.activeSelf == true)
                        _lines.gameObject.SetActive(false);

                    if (_presetsHandler.item.isActive == true)
                        _presetsHandler.item.isActive = false;

                    // Color wheel
                    //
                    Vector3 radius = Vector3.one;
                    float y_min = 0.0f;

                    if (_baseItem.size.x >= _baseItem.size.y)
                    {
                        radius = new Vector3(_baseItem.size.y - _baseItem.size.y * 0.05f, _baseItem.size.y - _baseItem.size.y * 0.05f);
                        y_min = _baseItem.size.y * 0.05f;
                    }
                    else
                    {
                        radius = new Vector3(_baseItem.size.x - _baseItem.size.x * 0.05f, _baseItem.size.x - _baseItem.size.x * 0.05f);
                        y_min = _baseItem.size.x * 0.05f;
                    }

                    if (radius.y > _baseItem.size.y * 0.625f)
                    {
                        radius *= 0.55f;
                        y_min = 0.0f;
                    }

                    Vector3 local_position = _colorMesh.transform.localPosition;
                    local_position.x = (_baseItem.size.x - radius.x) * 0.5f;
                    local_position.y = -y_min;

                    Vector3 offset = local_position;
                    _colorMesh.transform.localPosition = local_position;
                    _colorMesh.size = radius;
                    _colorMesh.Update();

                    local_position = _colorHandler.item.transform.localPosition;
                    local_position.x = offset.x + radius.x * 0.5f;
                    local_position.y = offset.y + radius.y * -0.5f;
                    radius = _colorMesh.size * 0.25f;
                    local_position.x -= radius.x * 0.5f;
                    local_position.y += radius.y * 0.5f;
                    _colorHandlerOffset = local_position;
                    _colorHandler.item.transform.localPosition = local_position;
                    _colorHandler.item.size = radius;

                    update_handlers();

                    // Height left below the wheel. The slider is centred in it vertically.
                    // Example: 3 - 1.5675 = 1.4325, giving a slider y of -1.5675 - (1.4325 -
                    // 0.391875) / 2 = -2.0878125.
                    float free_size = _baseItem.size.y - (_colorMesh.size.x + y_min);

                    _brightnessHandler.item.size = new Vector3(_baseItem.size.x, _colorMesh.size.y / 4.0f);
                    _brightnessHandler.item.transform.localPosition = new Vector3((_baseItem.size.x - _brightnessHandler.item.size.x) / 2.0f, -(_colorMesh.size.x + y_min) - (free_size - _brightnessHandler.item.size.y) / 2.0f, _brightnessHandler.item.transform.localPosition.z);
                    // The presets are sized and placed here too, though they stay hidden in this
                    // style.
                    _presetsHandler.item.size = new Vector3(_baseItem.size.x, _baseItem.size.y - (_colorMesh.size.y + 0.1f));
                    _presetsHandler.item.transform.localPosition = new Vector3((_baseItem.size.x - _presetsHandler.item.size.x) / 2.0f, -(_colorMesh.size.y + 0.1f), _presetsHandler.item.transform.localPosition.z);

                    _linesPoints[0].x = 0.0f;
                    _linesPoints[0].y = _presetsHandler.item.transform.localPosition.y;

                    _linesPoints[1].x = _baseItem.size.x;
                    _linesPoints[1].y = _presetsHandler.item.transform.localPosition.y;

                    _lines.SetMixedLine(_linesPoints, _linesColors);
                    _lines.Update();
                }
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                }
                break;
        }

        // Set the presets shading enable
        //
        for (int nn = 0; nn < _presetsHandler.count; ++nn)
        {
            // Preset buttons use shading only in HSB mode.
            _presetsHandler.GetButton(nn).useShade = !_useHsl;
        }
    }

    private void onGfxColorHandler(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    /// <summary>
    /// In HSB mode, clicking the handle resets the colour to white (hue 0, saturation 0, brightness
    /// 1), which puts the handle at the centre. Only the mouse-up callback reports this, and only
    /// if the colour actually changed. In HSL mode a click does nothing.
    /// </summary>
    private void onHandlerColorClicked(syvelinIGui3dButtonProController sender)
    {
        if (_useHsl == false)
        {
            _hue = 0;
            _saturation = 0;
            _brightness = 1;

            Color color = HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1));

            if (_color != color)
            {
                _color = color;
                update_handlers();

                if (_onMouseUpCallback != null)
                {
                    HSBColor hsb_color = new HSBColor(_color);
                    // The slider value replaces brightness only while the slider is shown.
                    if (_brightnessHandler.item.isActive)
                        hsb_color.b = _brightnessHandler.value;

                    _onMouseUpCallback(this, hsb_color.ToColor());
                }
            }
        }
    }

    /// <summary>
    /// Reports the colour on release. In HSL mode _color is converted to HSL, its lightness is
    /// replaced, and the result is converted back through 0..255 RGB to a 0..1 Color with alpha 1.
    /// </summary>
    private void onHandlerColorMouseUp(syvelinSelectionManager.SelectionData oData)
    {
        if (_onMouseUpCallback != null)
        {
            // Both branches below overwrite this starting value.
            Color color = new Color(0, 0, 0, 0);

            if (_useHsl == false)
            {
                HSBColor hsb_color = new HSBColor(_color);

                if (_brightnessHandler.item.isActive)
                    hsb_color.b = _brightnessHandler.value;

                color = hsb_color.ToColor();
            }
            else
            { 
                HSLColor hsl_color = HSLColor.RGBToHSL(_color);

                if (_brightnessHandler.item.isActive)
                    hsl_color.L = _brightnessHandler.value;

                RGBColor rgb = HSLColor.HSLToRGB(hsl_color);
                color = new Color((float)rgb.R / 255.0f, (float)rgb.G / 255.0f, (float)rgb.B / 255.0f);
            }

            _onMouseUpCallback(this, color);
        }
    }

    /// <summary>
    /// By the time this runs, the selection system has already moved the handle. This clamps the
    /// handle inside the wheel and turns its offset from the centre position into hue and
    /// saturation.
    /// </summary>
    private void onHandlerColorDrag(syvelinSelectionManager.SelectionData oData)
    {
        Color previous_color = _color;
        Vector3 local_position = _colorHandler.item.transform.localPosition;
        Vector3 delta = local_position - _colorHandlerOffset;
        Vector3 normal = delta.normalized;

        // Furthest the handle may move from the centre position, which is half the gap between the
        // wheel and handle sizes. Example: (1.5675 - 0.391875) * 0.5 = 0.5878125.
        float radius = (_colorMesh.size.x - _colorHandler.item.size.x) * 0.5f;
        // In HSL mode the distance is taken as 1, so saturation becomes 1 / radius clamped to
        // 0..1. The handle is moved onto the rim only when radius is below 1.
        float magnitude = (!_useHsl ? delta.magnitude : 1.0f);

        // When the handle is beyond the rim, it is pulled back onto it in the same direction.
        if (magnitude > radius)
        {
            Vector3 v = normal * radius;
            v.z = local_position.z;

            local_position = v + _colorHandlerOffset;
        }

        local_position.z = _colorHandlerZPosition;
        _colorHandler.item.transform.localPosition = local_position;

        // These are normal.y and -normal.x. Hue is (pi + atan2) / 2pi: straight up gives 0.75,
        // left gives 0.5 and right gives 1. A zero offset normalises to zero, giving hue 0.5 and
        // saturation 0.
        float angle_y = Vector3.Dot(Vector3.up, normal);
        float angle_x = Vector3.Dot(Vector3.left, normal);

        _hue = ((float)Math.PI + (float)Math.Atan2(angle_y, angle_x)) / ((float)Math.PI * 2.0f);
        // Saturation is distance over radius, so the rim is 1 and the centre is 0.
        _saturation = magnitude / radius;

        _hue = Mathf.Clamp(_hue, 0.0f, 1.0f);
        _saturation = Mathf.Clamp(_saturation, 0.0f, 1.0f);
        
        if (!useHsl)
        {
            // The picked colour keeps the current brightness. The handle shows the same hue and
            // saturation at full brightness.
            _color = HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1.0f));
            _colorHandler.item.mesh.color = HSBColor.ToColor(new HSBColor(_hue, _saturation, 1.0f, 1.0f));
        }
        else
        {
            // In HSL mode saturation is fixed at 1 and _brightness is used as lightness. _color is
            // kept in step with the HSL colour so the change check below sees the new value.
            _hslColor = new HSLColor(_hue, 1.0, _brightness);
            _color = HSLColor.HSLToColor32(_hslColor);
            _colorHandler.item.mesh.color = HSLColor.HSLToColor32(_hslColor);
        }

        // Listeners are notified only when the colour differs from the one before the drag step.
        if (_color != previous_color)
        {
            if (_onColorChangeCallback != null)
                _onColorChangeCallback(this, _color);
        }
    }

    /// <summary>
    /// The inverse of the drag mapping: places the handle from _hue and _saturation, or on the rim
    /// direction at full radius in HSL mode, then tints it. Hue 0.75 gives angle 2pi, so sin 0 and
    /// cos 1, which puts the handle straight up, matching the drag mapping.
    /// </summary>
    private void update_handlers()
    {
        Vector3 local_position = _colorHandler.item.transform.localPosition;

        float angle = _hue * ((float)Math.PI * 2.0f) + (float)Math.PI / 2.0f;
        Vector3 position = new Vector3((float)Math.Sin(angle), (float)Math.Cos(angle), local_position.z);

        // The same travel radius as onHandlerColorDrag, so a drag and a redraw agree on where a
        // colour sits.
        float radius = (_colorMesh.size.x - _colorHandler.item.size.x) * 0.5f;

        local_position = position * radius * (!_useHsl ? _saturation : 1.0f) + _colorHandlerOffset;
        local_position.z = _colorHandlerZPosition;
        _colorHandler.item.transform.localPosition = local_position;

        if (!_useHsl)
        {
            // The handle shows the current hue and saturation at full brightness.
            HSBColor hsb_color = new HSBColor(_color);
            hsb_color.b = 1.0f;
            _colorHandler.item.mesh.color = hsb_color.ToColor();
        }
        else
        {
            _colorHandler.item.mesh.color = HSLColor.HSLToColor32(_hslColor);
        }
    }

    /// <summary>
    /// Applies a preset. In HSB mode SetColor runs first and may notify the change listener. The
    /// slider takes the preset's brightness only when a click listener is set, and the click
    /// listener then gets the colour. In HSL mode the slider is set first and SetColor(HSLColor)
    /// always notifies.
    /// </summary>
    private void onPresetClicked(syvelinIGui3dEveButtonPresetProController sender)
    {
        int id = _presetsHandler.GetButtonID(sender);
        // -1 means the sender is not one of this matrix's buttons.
        if (id == -1)
        {
            Debug.Log("error");
            return;
        }

        if (!_useHsl)
        {
            HSBColor hsb_color = new HSBColor(_presets[id]);
            SetColor(hsb_color.ToColor());

            if (_onColorPresetClickCallback != null)
            {
                if (_brightnessHandler.item.isActive)
                    _brightnessHandler.SetValue(hsb_color.b);

                _onColorPresetClickCallback(this, id, hsb_color.ToColor());
            }
        }
        else
        {
            if (_brightnessHandler.item.isActive)
                _brightnessHandler.SetValue((float)_presetsHsl[id].L);

            SetColor(_presetsHsl[id]);

            if (_onColorPresetClickCallback != null)
            {
                _onColorPresetClickCallback(this, id, HSLColor.HSLToColor32(_presetsHsl[id]));
            }
        }
    }

    /// <summary>
    /// A long press stores the current colour in the pressed slot, tints the button with it, and
    /// reports it to the preset-change listener. HSB mode stores _color (also clearing the button's
    /// shade); HSL mode stores _hslColor.
    /// </summary>
    private void onPresetSave(syvelinIGui3dEveButtonPresetProController sender)
    {
        int id = _presetsHandler.GetButtonID(sender);
        if (id == -1)
        {
            return;
        }

        if (!_useHsl)
        {
            _presets[id] = _color;
            HSBColor hsb_color = new HSBColor(_presets[id]);

            sender.shadeAlpha = 0.0f;
            _presets[id] = _color;
            sender.item.mesh.color = hsb_color.ToColor();

            if (_onColorPresetChangeCallback != null)
                _onColorPresetChangeCallback(this, id, _presets[id]);
        }
        else
        {
            _presetsHsl[id] = _hslColor;
            sender.item.mesh.color = HSLColor.HSLToColor32(_hslColor);

            if (_onColorPresetChangeCallback != null)
                _onColorPresetChangeCallback(this, id, HSLColor.HSLToColor32(_hslColor));
        }
    }

    /// <summary>
    /// A selected preset shows the skin's selection colour. Deselecting restores the preset's
    /// stored colour for the current mode.
    /// </summary>
    private void onGfxPreset(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState)
    {
        int id = _presetsHandler.GetButtonID(sender);
        if (id == -1)
            return;

        switch (eState)
        {
            case syvelinGui3dEveButtonPresetProController.EGfxState.Selected:
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;
                break;

            case syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected:
                if (!_useHsl)
                {
                    HSBColor hsb_color = new HSBColor(_presets[id]);
                    sender.item.mesh.color = hsb_color.ToColor();
                }
                else
                {
                     sender.item.mesh.color = HSLColor.HSLToColor32(_presetsHsl[id]);
                }
                break;
        }
    }

    /// <summary>
    /// Ids outside 0..11 are ignored. In HSL mode the colour is converted to HSL and stored, and
    /// its round trip through 0..255 RGB is also kept in _presets with alpha 255.
    /// </summary>
    public void SetPresetColor(int id, Color color)
    {
        if (id > -1 && id < _presets.Length)
        {
            if (!_useHsl)
            {
                _presets[id] = color;
                HSBColor hsb_color = new HSBColor(_presets[id]);

                syvelinIGui3dEveButtonPresetProController button_preset = _presetsHandler.GetButton(id);
                button_preset.shadeAlpha = 0.0f;
                button_preset.item.mesh.color = hsb_color.ToColor();
            }
            else
            {
                HSLColor hsl_color = HSLColor.RGBToHSL(color);
                _presetsHsl[id] = hsl_color;
                syvelinIGui3dEveButtonPresetProController button_preset = _presetsHandler.GetButton(id);
                button_preset.shadeAlpha = 0.0f;

                RGBColor rgb = HSLColor.HSLToRGB(hsl_color);
                button_preset.item.mesh.color = new Color((float)rgb.R / 255.0f, (float)rgb.G / 255.0f, (float)rgb.B / 255.0f);
                _presets[id] = new Color32(rgb.R, rgb.G, rgb.B, 255);
            }
        }
    }

    /// <summary>
    /// Updates only the HSL slot and the button tint. _presets and the button's shade are left as
    /// they are.
    /// </summary>
    public void SetPresetColor(int id, HSLColor color)
    {
        if (id > -1 && id < _presetsHsl.Length)
        {
            _presetsHandler.GetButton(id).item.mesh.color = HSLColor.HSLToColor32(color);
            _presetsHsl[id] = color;
        }
    }

    public syvelinIGui3dEveButtonPresetProController GetPresetButton(int id)
    {
        // No range check here: the id is passed straight to the matrix.
        return _presetsHandler.GetButton(id);
    }

    public void SetColor(Color color)
    {
        // Does nothing when the colour equals _color. An alpha of 0 is raised to 1, so the stored
        // colour is opaque.
        if (_color != color)
        {
            if (color.a == 0.0f)
                color = new Color(color.r, color.g, color.b, 1.0f);

            _color = color;

            if (!_useHsl)
            {
                if (_brightnessHandler.item.isActive)
                {
                    // Moves the slider to the new brightness when it is shown, then takes hue,
                    // saturation and brightness from the same colour, clamped to 0..1.
                    _brightnessHandler.SetValue(HSBColor.FromColor(color).b);
                }
                HSBColor hsb = HSBColor.FromColor(_color);
                _hue = Mathf.Clamp(hsb.h, 0.0f, 1.0f);
                _saturation = Mathf.Clamp(hsb.s, 0.0f, 1.0f);
                _brightness = Mathf.Clamp(hsb.b, 0.0f, 1.0f);
            }
            else
            {
                HSLColor hsl = HSLColor.RGBToHSL(color);
                // Saturation is forced to 1, so in HSL mode the wheel keeps only hue and the
                // slider carries lightness.
                hsl.S = 1.0;
                _hslColor = hsl;

                if (_brightnessHandler.item.isActive)
                    _brightnessHandler.SetValue((float)hsl.L);

                _hue = (float)hsl.H;
                _saturation = (float)hsl.S;
                _brightness = (float)hsl.L;
            }
            // Moves the handle to the new hue and saturation before listeners are told.
            update_handlers();

            if (_onColorChangeCallback != null)
                _onColorChangeCallback(this, _color);
        }
    }

    public void SetColor(HSLColor color)
    {
        // Unlike the RGB overload, this runs without a change check and always notifies listeners.
        // It reports _color, which is set from the given HSL colour.
        _hslColor = color;
        _color = HSLColor.HSLToColor32(color);

        if (_brightnessHandler.item.isActive)
            _brightnessHandler.SetValue((float)color.L);

        _hue = (float)color.H;
        _saturation = (float)color.S;
        _brightness = (float)color.L;
        update_handlers();

        if (_onColorChangeCallback != null)
            _onColorChangeCallback(this, _color);
    }

    public void SetHSB(float h, float s, float b)
    {
        // Does nothing when all three arguments match the stored values. Otherwise it stores them
        // clamped to 0..1, rebuilds _color, moves the handle and notifies.
        if (h != _hue || s != _saturation || b != _brightness)
        {
            _hue = Mathf.Clamp(h, 0.0f, 1.0f);
            _saturation = Mathf.Clamp(s, 0.0f, 1.0f);
            _brightness = Mathf.Clamp(b, 0.0f, 1.0f);

            _color = new HSBColor(h, s, b).ToColor();
            update_handlers();

            if (_onColorChangeCallback != null)
                _onColorChangeCallback(this, _color);
        }
    }

    public void SetBrightness(float value)
    {
        // Takes a percentage: 50 sets the slider to 0.5.
        _brightnessHandler.SetValue(value / 100.0f);
    }
}
