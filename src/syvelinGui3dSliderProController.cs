/*
 * Builds a horizontal 3D slider from child objects under the host GameObject: a background item, a
 * centred text mesh, a fill strip, a remaining-area strip and a draggable button that acts as the
 * handle. The slider keeps two linked numbers: a position, which is the 0..1 fraction of handle
 * travel, and a value, which is interpolated between min and max and optionally snapped to step.
 * Dragging, SetValue and SetPosition each move the handle's local x, redraw both strips through
 * update_area and raise onChangeCallback when the tracked number changes. Size and screen changes
 * call update_presentation, which resizes the handle and re-applies the stored position without
 * raising the callback. onAwake creates every part, so it must run before any other member is
 * used.
 */
using syvelin.Unity.Gui;
using syvelin.Unity;
using UnityEngine;

/*
 *
 * pure-c# Slider Pro class
 * 
 */
/// <summary>
/// IN-BETA base class to implement 3d slider.
/// </summary>
public class syvelinGui3dSliderProController : syvelinIGui3dSliderProController, syvelinIGui3dBaseController {

    //---------------------------------------------------------------------------
    //
    //	private/protected to this class attributes
    //
    //---------------------------------------------------------------------------

    private MonoBehaviour _behaviour;
    /// <summary>
    /// Wraps the host's own BoxCollider; its size drives the whole layout.
    /// </summary>
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    /// <summary>
    /// Local z of the handle, the frontmost layer; onAwake sets it to -0.003.
    /// </summary>
    private float _zHeight;

    /// <summary>
    /// The fill strip covers the track left of the handle; _sliderArea covers the part right of it.
    /// </summary>
    private syvelinGui3dMesh _sliderFillArea;
    private syvelinGui3dMesh _sliderArea;
    private syvelinIGui3dButtonProController _sliderHandler;

    /// <summary>
    /// With the default min 0 and max 1 and no step, value and position are equal.
    /// </summary>
    private float _position;
    private float _min;
    private float _max = 1.0f;
    private float _step;
    private float _value;

    /// <summary>
    /// Invoked with this controller as its argument after a drag, SetValue or SetPosition changes
    /// the slider.
    /// </summary>
    private syvelinGui3dSliderProEvent _onChangeCallback;

    //---------------------------------------------------------------------------
    //
    //	public accessors
    //
    //---------------------------------------------------------------------------

    /// <summary>
    /// Gets to the item component
    /// </summary>
    /// <value>The item component</value>
    public syvelinIGui3dItem item {
        get { return _baseItem; }
    }

    /// <summary>
    /// Gets to the tab's button text mesh component
    /// </summary>
    /// <value>The text mesh component</value>
    public syvelinIGui3dMeshText text {
        get { return _textItem; }
    }

    /// <summary>
    /// Gets to the component's z depth
    /// </summary>
    /// <value>The component's z depth</value>
    public float zHeight {
        get { return _zHeight; }
    }

    //---------------------------------------------------------------------------
    //
    //	unity event handlers
    //
    //---------------------------------------------------------------------------

    //
    //	unity Update event call.  Called at every frame update
    //
    public void Update() {
        update_presentation();
    }

    //
    //	gameobject Awake implementation
    //
    public void onAwake(MonoBehaviour behaviour) {

        _behaviour = behaviour;
        GameObject oObj = _behaviour.gameObject;

        //---

        _baseItem = new syvelinGui3dItem();
        // These subscriptions let later resize, layer and transparency changes on the host reach
        // every child part.
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        //---

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

        // Each layer steps 0.001 further along negative z so no two parts share a depth: text at
        // -0.001, both strips at -0.002, handle at -0.003.
        Vector3 vGap = new Vector3(0,0,-0.001f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = vGap;

        //---

        vGap.z += -0.001f;

        GameObject filledAreaObj = new GameObject("_sliderFillArea");
        filledAreaObj.transform.parent = oObj.transform;
        filledAreaObj.transform.localPosition = vGap;

        _sliderFillArea = new syvelinGui3dMesh(0);
        _sliderFillArea.Init(filledAreaObj);
        _sliderFillArea.color = syvelin.Unity.Gui.System.skin.selectionColor;

        //---

        GameObject areaObj = new GameObject("_sliderArea");
        areaObj.transform.parent = oObj.transform;
        areaObj.transform.localPosition = vGap;

        _sliderArea = new syvelinGui3dMesh(0);
        _sliderArea.Init(areaObj);
        _sliderArea.color = syvelin.Unity.Gui.System.skin.textDisabledColor;

        //---

        vGap.z += -0.001f;

        // The handle is a full button from the shared system; dragging is allowed on two axes, but
        // the drag handler pins y back to 0.
        _sliderHandler = syvelin.Unity.Gui.System.CreateButton();
        _sliderHandler.item.name = "_sliderHandler";
        _sliderHandler.item.isDraggable = true;
        _sliderHandler.item.SetDragAxes(true,true,false);
        _sliderHandler.item.mesh.color = Color.white;
        _sliderHandler.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        _sliderHandler.item.mesh.scale = Vector3.one * 0.5f;
        _sliderHandler.onGfxStateCallback = onGfxHandler;
        _sliderHandler.text.text = "";
        _sliderHandler.item.transform.parent = oObj.transform;
        _sliderHandler.item.transform.localPosition = vGap;

        // Every drag step goes through update_handler_position_from_drag, which clamps and
        // converts the new x.
        _sliderHandler.item.selectionCallbacks.onDragCallback += OnDragHandler;

        // Records the depth of the frontmost layer (the handle) as the component's z height.
        _zHeight = vGap.z;
    }

    //
    //	gameobject OnDestroy implementation
    //
    public void onDestroy() {
        // Only the parts built here with Init are terminated, in reverse order of creation.
        _sliderFillArea.Term();
        _sliderArea.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    //---------------------------------------------------------------------------
    //
    //	syvelinIGui3dSliderProController
    //
    //---------------------------------------------------------------------------

    public syvelinIGui3dButtonProController handler { get { return _sliderHandler; } }
    /// <summary>
    /// value and position are read-only; they change only through dragging, SetValue or
    /// SetPosition.
    /// </summary>
    public float value { get { return _value; } }
    public float position { get { return _position; } }
    /// <summary>
    /// The min and max setters store the number as given, with no clamping and no re-layout; the
    /// handle moves only on the next drag or set call. Equal min and max leave a zero divisor in
    /// the position formulas.
    /// </summary>
    public float min {
        get { return _min; }
        set { _min = value; }
    }
    public float max {
        get { return _max; }
        set { _max = value; }
    }

    public float step {
        get { return _step; }
        // A negative step is stored as 0, which turns snapping off.
        set { _step = value<0 ? 0 : value; }
    }

    public Color areaColor {
        get { return _sliderArea.color;}
        set { _sliderArea.color = value; }
    }

    public Color filledAreaColor {
        get { return _sliderFillArea.color;}
        set { _sliderFillArea.color = value; }
    }

    public void SetPosition(float position) {
        update_handler_position_from_position(position);
    }

    public void SetValue(float value) {
        update_handler_position_from_value(value);
    }

    public syvelinGui3dSliderProEvent onChangeCallback {
        get { return _onChangeCallback; }
        set { _onChangeCallback = value; }
    }

    //---------------------------------------------------------------------------
    //
    //	private/protected to this class core methods
    //
    //---------------------------------------------------------------------------

    //
    // screen size changed callback
    //
    // no callback, just refreshing presentation.
    //
    private void onScreenChanged(float w, float h) {
        update_presentation();
    }

    //
    // layer changed callback
    //
    // passing to all childrens for hierarcy
    //
    private void onLayerChanged(GameObject oObj, int previousLayer) {
        // Chained assignments copy the host's new layer to the handle and text, then to both
        // strips; previousLayer is not used.
        int layer = 
        _sliderHandler.item.layer =
        _textItem.gameObject.layer = oObj.layer;

        int mesh_layer=
        _sliderArea.gameObject.layer = 
        _sliderFillArea.gameObject.layer = layer;
    }

    //
    // size changed callback
    //
    // no callback, just refreshing presentation.
    //
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize,Vector3 previousSize) {
        update_presentation();
    }

    /// <summary>
    /// The same transparency is applied to the handle, the text and both strips.
    /// </summary>
    private void onTransparencyChanged(float transparency) {
        float buttom_transparency = 
        _sliderHandler.item.transparency =
        _textItem.transparency = transparency;

        float meshes_transparency =
        _sliderArea.transparency = 
        _sliderFillArea.transparency = transparency;
    }

    //
    // _sliderHandler gfx state callback 
    //
    private void onGfxHandler(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState) {
    }

    //
    // drag events
    //
    private void OnDragHandler(syvelinSelectionManager.SelectionData oData) {
        update_handler_position_from_drag();
    }

    //---------------------------------------------------------------------------
    //
    //	helpers
    //
    //---------------------------------------------------------------------------

    private void update_handler_position_from_drag()
    {
        // The selection manager has already moved the handle; x is clamped to the track and y
        // reset to 0. Example: a base 4 wide and 1 high gives a handle 1 wide and a track of 3, so
        // x 1.5 gives pos 0.5 and, with min 0 and max 10, value 5.
        Vector3 handlerLocalPos = _sliderHandler.item.transform.localPosition;
        float maxBarSizeX = _baseItem.size.x - _sliderHandler.item.size.x;
        if (handlerLocalPos.x < 0) handlerLocalPos.x = 0;
        else if (handlerLocalPos.x > maxBarSizeX) handlerLocalPos.x = maxBarSizeX;
        handlerLocalPos.y = 0;

        float pos = handlerLocalPos.x / maxBarSizeX;

        _value = Mathf.Lerp(_min,_max,pos);

        // With a step, the value is rounded by RoundWithStep and clamped back into [min, max], and
        // the handle x is recomputed from it so the handle jumps to the snapped spot.
        if (_step!=0) {
            _value = (float)syvelinMathUtility.RoundWithStep(_value,_step,6);

            if (_value<_min) _value = _min;
            if (_value>_max) _value = _max;

            pos = (_value-_min) / (_max-_min);
            handlerLocalPos.x = pos * maxBarSizeX;
        }

        _sliderHandler.item.transform.localPosition = handlerLocalPos;

        // The callback fires only when the fraction changes, so dragging further against an end
        // does not raise it again.
        if (_position!=pos) {
            _position = pos;
            update_area();

            if (_onChangeCallback!=null) _onChangeCallback(this);
        }
    }

    /// <summary>
    /// The requested value is clamped to [min, max]; a clamped value equal to the stored one
    /// returns early without moving anything.
    /// </summary>
    private void update_handler_position_from_value(float value) {

        float v = value;
        if (v>_max) v = _max; else if (value<_min) v = _min;

        if (_value!=v) {
            Vector3 handlerLocalPos = _sliderHandler.item.transform.localPosition;
            float maxBarSizeX = _baseItem.size.x - _sliderHandler.item.size.x;

            if (_step!=0) {
                v = (float)syvelinMathUtility.RoundWithStep(v,_step,6);
                if (v<_min) v = _min;
                if (v>_max) v = _max;
            }

            // Example with min 0, max 10, no step and a track of 3: SetValue(5) gives position 0.5
            // and handle x 1.5, and SetValue(12) is treated as 10.
            _position = (v-_min) / (_max-_min);
            handlerLocalPos.x = _position * maxBarSizeX;

            _sliderHandler.item.transform.localPosition = handlerLocalPos;

            // After snapping, the callback fires only if the snapped value differs from the stored
            // one.
            if (_value!=v) {
                _value = v;
                update_area();
                
                if (_onChangeCallback!=null) _onChangeCallback(this);
            }
        }
    }

    /// <summary>
    /// The requested fraction is clamped to [0, 1], so SetPosition(1.4) acts as SetPosition(1).
    /// </summary>
    private void update_handler_position_from_position(float position) {

        float p = position;
        if (p>1) p = 1; else if (p<0) p = 0;

        if (_position!=p) {
            Vector3 handlerLocalPos = _sliderHandler.item.transform.localPosition;
            float maxBarSizeX = _baseItem.size.x - _sliderHandler.item.size.x;

            // The value is always re-derived from the fraction, for example p 0.25 with min 0 and
            // max 10 gives 2.5.
            _value = Mathf.Lerp(_min,_max,p);

            if (_step!=0) {
                _value = (float)syvelinMathUtility.RoundWithStep(_value,_step,6);

                if (_value<_min) _value = _min;
                if (_value>_max) _value = _max;

                p = (_value-_min) / (_max-_min);
                handlerLocalPos.x = p * maxBarSizeX;
            }
            else {
                // Without a step, the fraction is used directly and the x is clamped to the track.
                handlerLocalPos.x = p * maxBarSizeX;

                if (handlerLocalPos.x < 0) handlerLocalPos.x = 0;
                else if (handlerLocalPos.x > maxBarSizeX) handlerLocalPos.x = maxBarSizeX;
            }

            _sliderHandler.item.transform.localPosition = handlerLocalPos;

            // The snapped fraction is compared with the stored one, so a request that snaps back
            // to the current spot raises no callback.
            if (_position!=p) {
                _position = p;
                update_area();
                
                if (_onChangeCallback!=null) _onChangeCallback(this);
            }
        }
    }

    /// <summary>
    /// Re-applies the stored fraction to the current track length after a resize, then redraws the
    /// strips; no callback is raised.
    /// </summary>
    private void update_handler_position_from_presentation()
    {
        Vector3 handlerLocalPos = _sliderHandler.item.transform.localPosition;
        float maxBarSizeX = _baseItem.size.x - _sliderHandler.item.size.x;

        handlerLocalPos.x = _position * maxBarSizeX;

        if (handlerLocalPos.x < 0) handlerLocalPos.x = 0;
        else if (handlerLocalPos.x > maxBarSizeX) handlerLocalPos.x = maxBarSizeX;

        _sliderHandler.item.transform.localPosition = handlerLocalPos;
        update_area();
    }

    /// <summary>
    /// h is the handle height, which equals its width because update_presentation makes the handle
    /// square.
    /// </summary>
    private void update_area() {

        float h = _sliderHandler.item.size.y;
        float hHalf = h * 0.5f;
        float hh = h * 0.1f;

        Vector3 sliderHandlerPos = _sliderHandler.item.transform.localPosition;
        Vector3 fillAreaPos = _sliderFillArea.gameObject.transform.localPosition;

        // The fill strip is as wide as the handle's x and one tenth of the handle's height, set at
        // the bottom of the base.
        Vector3 fillSize = new Vector3(sliderHandlerPos.x,hh);

        _sliderFillArea.size = fillSize;
        fillAreaPos.x = hHalf;
        fillAreaPos.y = (_baseItem.size.y-hh) * -0.5f;
        _sliderFillArea.gameObject.transform.localPosition = fillAreaPos;
        _sliderFillArea.Update();

        // The remaining strip starts half a handle past the fill's width. Example: base 4 by 1
        // with the handle at x 1.5 gives a fill 1.5 wide at x 0.5 and an area 1.5 wide at x 2.0,
        // both at y -0.45.
        fillAreaPos.x = fillSize.x + hHalf;

        fillSize.x = _baseItem.size.x 
            - sliderHandlerPos.x
            - h;

        _sliderArea.size = fillSize;
        _sliderArea.gameObject.transform.localPosition = fillAreaPos;
        _sliderArea.Update();
    }

    private void update_presentation() {
        
        // The text box spans the whole base, and the handle becomes a square whose side is the
        // base height.
        Vector3 handlerSize = _baseItem.size;
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        handlerSize.x = handlerSize.y;
        _sliderHandler.item.size = handlerSize;

        update_handler_position_from_presentation();
    }
}
