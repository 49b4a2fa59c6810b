/*
 * Builds a 3D GUI color picker. A MonoBehaviour shell forwards Awake and OnDestroy to a
 * controller, which creates a text label, a brightness slider, a color-wheel mesh, a draggable
 * handle button and a 6 by 2 grid of preset buttons under the host GameObject. The controller
 * keeps the current color and its hue, saturation and brightness (each 0–1) in step. SetColor,
 * SetHSB, dragging or clicking the handle, moving the slider and clicking a preset all update that
 * state and raise onColorChangeCallback when the color actually changes. update_presentation lays
 * the widgets out from the base item's size and records the wheel center that handle placement
 * depends on. onAwake must run before any other controller member, since it creates every widget
 * they use.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dColorPro : MonoBehaviour
{
    public syvelinIGui3dColorProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        // Turns off Unity's GUILayout pass for this behaviour.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    /// <summary>
    /// Created at field initialization so it already exists when Awake forwards to it.
    /// </summary>
    private syvelinGui3dColorProController _controller = new syvelinGui3dColorProController();
}
/// <summary>
/// Not a MonoBehaviour, so Unity never calls its Update by itself; calling Update reruns the
/// layout.
/// </summary>
public class syvelinGui3dColorProController : syvelinIGui3dColorProController, syvelinIGui3dBaseController
{
    private MonoBehaviour _behaviour;
    /// <summary>
    /// Handle position at the wheel center, which is zero saturation. update_presentation sets it,
    /// and it stays zero until the first layout; both dragging and update_handlers_from_hsb measure
    /// from it.
    /// </summary>
    private Vector3 _colorHandlerOffset = Vector3.zero;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dSliderProController _brightnessHandler;
    private syvelinGui3dMeshColorCircle _colorMesh;
    private syvelinIGui3dButtonProController _colorHandler;
    /// <summary>
    /// Depth of the handle's layer, reapplied after every move so the handle never shifts in z.
    /// </summary>
    private float _colorHandlerZPosition;
    private syvelinIGui3dButtonMatrixProController _presetsHandler;

    /// <summary>
    /// One stored color per preset button, indexed by button position; all start black in onAwake.
    /// Stored as Color32, so assigned Colors are quantized to 8 bits per channel.
    /// </summary>
    private UnityEngine.Color32[] _presets = new UnityEngine.Color32[12];
    /// <summary>
    /// _color and the HSB fields describe the same color; starting white matches hue 0, saturation
    /// 0 and brightness 1.
    /// </summary>
    private UnityEngine.Color _color = UnityEngine.Color.white;
    private float _saturation = 0.0f;
    private float _hue = 0.0f;
    private float _brightness = 1.0f;
    /// <summary>
    /// Depth reached by the last widget layer in onAwake, which is -0.003.
    /// </summary>
    private float _zHeight = 0.0f;

    private syvelinGui3dColorProEvent _onColorChangeCallback = null;
    private syvelinGui3dColorProPresetEvent _onColorPresetChangeCallback = null;

    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }

    public void Update()
    {
        update_presentation();
    }

    public Color color { get { return _color; } }
    public float hue { get { return _hue; } }
    public float saturation { get { return _saturation; } }
    public float brightness { get { return _brightness; } }

    public void SetColor(Color color)
    {
        // Returns without a callback when the color is unchanged. Otherwise the HSB fields are
        // derived again and clamped, the handle and slider are moved to match, and listeners are
        // told last.
        if (_color != color)
        {
            _color = color;
            HSBColor hsb = HSBColor.FromColor(_color);

            _hue = Mathf.Clamp(hsb.h, 0, 1);
            _saturation = Mathf.Clamp(hsb.s, 0, 1);
            _brightness = Mathf.Clamp(hsb.b, 0, 1);

            update_handlers_from_hsb();

            if (_onColorChangeCallback != null)
                _onColorChangeCallback(this, _color);
        }
    }

    public void SetHSB(float h, float s, float b)
    {
        // Compares the stored values before clamping, so repeating the same in-range triple raises
        // nothing.
        if (h != _hue || s != _saturation || b != _brightness)
        {
            _hue = Mathf.Clamp(h, 0, 1);
            _saturation = Mathf.Clamp(s, 0, 1);
            _brightness = Mathf.Clamp(b, 0, 1);

            _color = new HSBColor(h, s, b).ToColor();

            update_handlers_from_hsb();

            if (_onColorChangeCallback != null)
                _onColorChangeCallback(this, _color);
        }
    }

    public void SetPresetColor(int id, UnityEngine.Color color)
    {
        // Ids outside 0–11 and colors equal to the stored preset are ignored. Otherwise the button
        // is repainted and the preset listener is told.
        if (id > -1 && id < _presets.Length && _presets[id] != color)
        {
            _presets[id] = color;
            _presetsHandler.GetButton(id).item.mesh.color = _presets[id];
            if (_onColorPresetChangeCallback != null)
                _onColorPresetChangeCallback(this, id, _presets[id]);
        }
    }

    public syvelinGui3dColorProEvent onColorChangeCallback { get { return _onColorChangeCallback; } set { _onColorChangeCallback = value; } }
    public syvelinGui3dColorProPresetEvent onColorPresetChangeCallback { get { return _onColorPresetChangeCallback; } set { _onColorPresetChangeCallback = value; } }

    /// <summary>
    /// Expects a BoxCollider on the host for the base item. Each child layer sits 0.001 further
    /// along negative z: the text at -0.001, the slider and wheel at -0.002, the handle and presets
    /// at -0.003.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject obj_parent = _behaviour.gameObject;

        // base item
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(obj_parent, obj_parent.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

        Vector3 localPosition = new Vector3(0, 0, -0.001f);

        // text
        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = obj_parent.transform;
        _textItem.gameObject.transform.localPosition = localPosition;
        localPosition.z += -0.001f;

        // brightness
        _brightnessHandler = syvelin.Unity.Gui.System.CreateSlider();
        _brightnessHandler.item.name = "_brightnessHandler";
        _brightnessHandler.item.transform.parent = obj_parent.transform;
        _brightnessHandler.item.transform.localPosition = localPosition;
        _brightnessHandler.text.text = "";
        _brightnessHandler.text.anchor = TextAnchor.UpperLeft;
        _brightnessHandler.text.Update();
        _brightnessHandler.min = 0;
        _brightnessHandler.max = 1;
        _brightnessHandler.step = 0;
        _brightnessHandler.item.mesh.isEmpty = true;
        _brightnessHandler.onChangeCallback += onBrightnessChange;

        // colour mesh
        _colorMesh = new syvelinGui3dMeshColorCircle();
        _colorMesh.Init();
        _colorMesh.gameObject.name = "_colorMesh";
        _colorMesh.gameObject.transform.parent = obj_parent.transform;
        _colorMesh.gameObject.transform.localPosition = localPosition;
        _colorMesh.steps = 64;
        _colorMesh.thickness = 0.2f;
        _colorMesh.Rebuild();
        _colorMesh.color = Color.white;
        _colorMesh.texture = syvelin.Unity.Gui.System.skin.borderTexture;
        localPosition.z += -0.001f;

        _colorHandler = syvelin.Unity.Gui.System.CreateButton();
        _colorHandler.item.name = "_colorHandler";
        _colorHandler.item.transform.parent = obj_parent.transform;
        _colorHandler.item.transform.localPosition = localPosition;
        // Remembered so later moves of the handle can restore this depth.
        _colorHandlerZPosition = localPosition.z;
        _colorHandler.label = "";
        _colorHandler.onGfxStateCallback = onGfxColorHandler;
        _colorHandler.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _colorHandler.item.mesh.color = Color.white;
        _colorHandler.onClickedCallback += onHandlerColorClicked;
        // Dragging the handle picks hue and saturation; a plain click resets to white.
        _colorHandler.item.isDraggable = true;
        _colorHandler.item.selectionCallbacks.onDragCallback += onHandlerColorDrag;

        // presets
        _presetsHandler = syvelin.Unity.Gui.System.CreateButtonMatrix();
        _presetsHandler.item.name = "_presetsHandler";
        _presetsHandler.item.transform.parent = obj_parent.transform;
        _presetsHandler.item.transform.localPosition = localPosition;        
        // Six by two gives the twelve buttons that _presets holds; the loop below indexes both by
        // button position.
        _presetsHandler.CreateMatrix(6, 2);
        _presetsHandler.item.mesh.isEmpty = true;
        for (var i = 0; i < _presetsHandler.count; i++)
        {
            syvelinIGui3dButtonProController presetButton = _presetsHandler.GetButton(i);
            presetButton.text.text = "";
            presetButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
            presetButton.item.mesh.color = Color.black;
            // A long press saves the current color into this preset, and a click applies it.
            presetButton.longDown = true;
            presetButton.onLongDownCallback += onPresetSave;
            presetButton.onClickedCallback += onPresetClicked;
            presetButton.onGfxStateCallback = onGfxPreset;
            _presets[i] = Color.black;
        }


        _zHeight = localPosition.z;
    }
    public void onDestroy()
    {
        _colorMesh.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    /// <summary>
    /// Copies the host's new layer onto every child widget; previousLayer is not used.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;
        _colorMesh.gameObject.layer = oObj.layer;
        _colorHandler.item.layer = oObj.layer;
        _brightnessHandler.item.layer = oObj.layer;
        _presetsHandler.item.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = transparency;
        _colorMesh.transparency = transparency; 
        _colorHandler.item.transparency = transparency;
        _brightnessHandler.item.transparency = transparency;
        _presetsHandler.item.transparency = transparency;
    }
    /// <summary>
    /// A selected preset shows the skin's selection color, and deselecting restores its stored
    /// color. Other states leave the color as it is, and senders not in the grid (index -1) are
    /// ignored.
    /// </summary>
    private void onGfxPreset(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
        int index = _presetsHandler.GetButtonID(sender);
        if (index == -1)
            return;

        switch (eState)
        {
            case syvelinGui3dButtonProController.EGfxState.Selected:
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;
                break;
            case syvelinGui3dButtonProController.EGfxState.NotSelected:
                sender.item.mesh.color = _presets[index];
                break;
        }
    }
    private void onPresetClicked(syvelinIGui3dButtonProController sender)
    {
        int index = _presetsHandler.GetButtonID(sender);
        if (index == -1)
            return;
        // Goes through SetColor, so the HSB fields, handle and slider all follow and the change
        // listener fires.
        SetColor(_presets[index]);
    }
    private void onPresetSave(syvelinIGui3dButtonProController sender)
    {
        int index = _presetsHandler.GetButtonID(sender);
        if (index == -1)
            return;

        // The current color is stored only if it differs from the saved one; then the button is
        // repainted and the preset listener is told.
        if (_presets[index] != _color)
        {
            _presets[index] = _color;
            sender.item.mesh.color = _presets[index];
            if (_onColorPresetChangeCallback != null)
                _onColorPresetChangeCallback(this, index, _presets[index]);
        }
    }
    private void onBrightnessChange(syvelinIGui3dSliderProController sender)
    {
        // Only brightness changes here. Hue and saturation are kept, so the handle does not move,
        // but it is retinted even when the color is unchanged; alpha is forced to 1.
        _brightness = sender.position;
        _brightness = Mathf.Clamp(_brightness, 0, 1);
        Color newColor = HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1));
        _colorHandler.item.mesh.color = newColor;
        if (_color != newColor)
        {
            _color = newColor;
            if (_onColorChangeCallback != null)
                _onColorChangeCallback(this, _color);
        }
    }
    private void onGfxColorHandler(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){}
    private void onHandlerColorClicked(syvelinIGui3dButtonProController sender)
    {
        // The HSB fields are reset even when the color was already white, but the handle and
        // slider move only when the color changes.
        _hue = 0;
        _saturation = 0;
        _brightness = 1;
        Color newColor = HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1));
        if (_color != newColor)
        {
            _color = newColor;

            update_handlers_from_hsb();

            if (_onColorChangeCallback != null)
                _onColorChangeCallback(this, _color);
        }
    }
    private void onHandlerColorDrag(syvelinSelectionManager.SelectionData oData)
    {
        Vector3 localPosition = _colorHandler.item.transform.localPosition;
        // Position relative to the wheel center recorded by update_presentation; its direction
        // gives hue and its length gives saturation.
        Vector3 absLocalPosition = localPosition - _colorHandlerOffset;
        Vector3 dir = absLocalPosition.normalized;
        // Radius of travel: half of the wheel width minus the handle width, so the handle stays
        // inside the rim.
        float maxdist = (_colorMesh.size.x - _colorHandler.item.size.x) * 0.5f;
        float dist = absLocalPosition.magnitude;

        // apply contraint to seek if outside the bounds of the outer circle rim ( max dist )
        if (dist > maxdist)
        {
            Vector3 contrainedPos = dir * maxdist;
            contrainedPos.z = localPosition.z;
            localPosition = contrainedPos + _colorHandlerOffset;
        }
        // Restores the handle's depth whatever the drag did to z.
        localPosition.z = _colorHandlerZPosition;
        _colorHandler.item.transform.localPosition = localPosition;

        // atan2(dir.y, -dir.x), shifted by π and divided by 2π, maps the angle to 0–1. Dragging
        // straight left gives atan2(0,1) = 0 and hue 0.5; straight up gives π/2 and hue 0.75;
        // straight right gives π and hue 1. This matches the angle update_handlers_from_hsb uses.
        float scaledHue = Vector3.Dot(Vector3.up, dir);
        float scaledSat = Vector3.Dot(Vector3.left, dir);

        _hue = (Mathf.PI + Mathf.Atan2(scaledHue, scaledSat)) / (Mathf.PI * 2);
        // Uses the distance before the rim constraint, so a drag past the rim gives more than 1
        // until the clamp below brings it back to 1.
        _saturation = dist / maxdist;

        _hue = Mathf.Clamp(_hue, 0, 1);
        _saturation = Mathf.Clamp(_saturation, 0, 1);

        // Brightness is kept from the slider, and alpha is fixed at 1.
        Color newColor = HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1));
        _colorHandler.item.mesh.color = newColor;
        if (_color != newColor)
        {
            _color = newColor;
            if (_onColorChangeCallback != null)
                _onColorChangeCallback(this, _color);
        }
    }

    /// <summary>
    /// Inverse of the drag mapping: the angle hue·2π + π/2 and the radius saturation·maxdist place
    /// the handle around the wheel center. For example, hue 0.25 at saturation 0.5 gives rot π and
    /// direction (0, -1), so the handle sits half the radius straight down. Also tints the handle
    /// with _color and moves the slider to the brightness, without raising callbacks.
    /// </summary>
    private void update_handlers_from_hsb()
    {
        Vector3 localPosition = _colorHandler.item.transform.localPosition;
        float rot = _hue * Mathf.PI * 2 + Mathf.PI * 0.5f;

        Vector3 dir = new Vector3(Mathf.Sin(rot), Mathf.Cos(rot), localPosition.z);
        float maxdist = (_colorMesh.size.x - _colorHandler.item.size.x) * 0.5f;
        localPosition = dir * maxdist * _saturation;
        localPosition = localPosition + _colorHandlerOffset;
        // The z of dir was scaled along with x and y above, so the depth is reset here.
        localPosition.z = _colorHandlerZPosition;
        _colorHandler.item.transform.localPosition = localPosition;
        _colorHandler.item.mesh.color = _color;
        _brightnessHandler.SetPosition(_brightness);
    }

    /// <summary>
    /// Lays the widgets out from the base item's size. It ends by placing the handle again from the
    /// HSB fields, so positions set before the first layout are corrected here.
    /// </summary>
    private void update_presentation()
    {
        float sliderHeightCustom = 0.15f;
        float colorwheelWidthCustom = 0.65f;

        // Clamp text size
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // Update brightness
        _brightnessHandler.item.size = new Vector3(_baseItem.size.x, _baseItem.size.y * sliderHeightCustom);
        float brightnessHandlerLargestDim = _brightnessHandler.item.size.y;
        Vector3 baseItemAspectRatioAsSquare = syvelinMathUtility.LetterBox(_baseItem.size, new Vector3(_baseItem.size.x, _baseItem.size.x));

        // Update color mesh
        baseItemAspectRatioAsSquare *= colorwheelWidthCustom;
        baseItemAspectRatioAsSquare.x -= brightnessHandlerLargestDim;
        baseItemAspectRatioAsSquare.y -= brightnessHandlerLargestDim;
        Vector3 localPosition = _colorMesh.transform.localPosition;
        localPosition.x = (_baseItem.size.x - baseItemAspectRatioAsSquare.x) * 0.5f;
        localPosition.y = (_baseItem.size.y - baseItemAspectRatioAsSquare.y) * -0.5f;
        // The final y is minus the slider height, which puts the wheel's top edge just below the
        // slider strip, horizontally centered.
        localPosition.y = -brightnessHandlerLargestDim;
        Vector3 colorMeshLocalPosition = localPosition; // save this off so we can center the color hander and matric with the mesh
        _colorMesh.transform.localPosition = localPosition;
        _colorMesh.size = baseItemAspectRatioAsSquare;
        _colorMesh.Update();

        // update color handler
        localPosition = _colorHandler.item.transform.localPosition;
        // Wheel center: the mesh position is treated as its top-left corner, so half the width is
        // added and half the height is subtracted.
        localPosition.x = colorMeshLocalPosition.x + baseItemAspectRatioAsSquare.x * 0.5f;
        localPosition.y = colorMeshLocalPosition.y + baseItemAspectRatioAsSquare.y * -0.5f;

         //color handler size
        baseItemAspectRatioAsSquare = _colorMesh.size * 0.25f;
        localPosition.x -= baseItemAspectRatioAsSquare.x * 0.5f;
        localPosition.y += baseItemAspectRatioAsSquare.y * 0.5f;

        // This centered position is the zero-saturation origin used by dragging and by
        // update_handlers_from_hsb.
        _colorHandlerOffset = localPosition;
        _colorHandler.item.transform.localPosition = localPosition;
        _colorHandler.item.size = baseItemAspectRatioAsSquare;
        update_handlers_from_hsb();
       
        // update presets
        _presetsHandler.item.size = new Vector3(_baseItem.size.x, _baseItem.size.y - (_brightnessHandler.item.size.y+_colorMesh.size.y));
        localPosition = _presetsHandler.item.transform.localPosition;
        localPosition.y = _colorMesh.transform.localPosition.y + -_colorMesh.size.y;
        _presetsHandler.item.transform.localPosition = localPosition;        
    }
}
