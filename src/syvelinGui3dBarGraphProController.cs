/*
 * Drives a bar-graph widget made of three items: a base item that owns the collider and size but
 * has its own mesh marked empty, plus a text mesh and a bar mesh parented under the host
 * GameObject. onAwake must run first. It creates all three, subscribes to the base item's screen,
 * layer, size and transparency events, and lays everything out once. Size changes and explicit
 * Update calls rerun the layout, which also places the bar for the current value. Screen, layer
 * and transparency events are passed straight on to the children. onDestroy terminates the
 * children and then the base item.
 */
using UnityEngine;
using syvelin.Unity;


public class syvelinGui3dBarGraphProController : syvelinIGui3dBarGraphProController, syvelinIGui3dBaseController {
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinGui3dMeshBarGraph _barGraphItem;

    private float _zHeight;
    private float _min;
    /// <summary>
    /// The range defaults to 0..1 until min or max is assigned.
    /// </summary>
    private float _max = 1f;
    private float _value;


    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }
    public void Update() { update_presentation(); }
    public syvelinIGui3dMeshBarGraph meshBarGraph { get { return _barGraphItem; } }
    /// <summary>
    /// Assigning min or max only stores it; the bar picks up the new range the next time the value
    /// changes or the layout runs.
    /// </summary>
    public float min { 
        get { return _min; }
        set { 
            if (_min != value) {
                _min = value;
            }
        }
    }
    public float max { 
        get { return _max; }
        set { 
            if (_max != value) {
                _max = value;
            }
        }
    }
    public float value { 
        get { return _value; }
        set {
            // Assigning an equal value returns early, so the bar is not repositioned.
            if (value != _value) {
                _value = value;
                update_value();
            }
        }
    }


    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;
        GameObject oObj = behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
		// The host must carry a BoxCollider, because the base item takes its size from it.
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		// The base mesh is marked empty, which leaves the visible content to the text and bar
		// children created next.
		_baseItem.mesh.isEmpty = true;
		_baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
		_baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
		_baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        // The text and bar sit at different small negative z offsets, so neither shares a plane
        // with the parent or with each other.
        _textItem.gameObject.transform.localPosition = new Vector3(0f, 0f, -0.01f);

        _barGraphItem = new syvelinGui3dMeshBarGraph();
        _barGraphItem.Init();
        _barGraphItem.gameObject.name = "_barGraphItem";
        _barGraphItem.color = Color.white;
        _barGraphItem.gameObject.transform.parent = oObj.transform;
        _barGraphItem.gameObject.transform.localPosition = new Vector3(0f, 0f, -0.02f);

        // The first layout pass, so the children match the collider size before any size-change
        // event arrives.
        update_presentation();
    }

    public void onDestroy() {
        // The children are terminated before the base item they take their size from.
        _barGraphItem.Term();
        _textItem.Term();
		_baseItem.Term();
    }

    private void onScreenChanged(float w, float h) {
        // Only the text is refreshed here; the bar's geometry follows size changes instead.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {
        // Both children take the parent's new layer, so the widget renders as one unit.
        _textItem.gameObject.layer = _barGraphItem.gameObject.layer = oObj.layer;
    }

	private void onTransparencyChanged(float transparency) {
        _textItem.transparency = _barGraphItem.transparency = transparency;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        // Any size change reruns the full layout, including the bar position.
        update_presentation();
	}

    private void update_value() {
        try {
            // Maps _value into the _min.._max range before positioning. Any exception from the
            // mapping or from SetPosition is caught and dropped, so the bar stays where it was.
            float normValue = (float)syvelinMathUtility.NormalizedValueInRange(_value, _min, _max);
            _barGraphItem.SetPosition(normValue);
        } catch{}
    }

    private void update_presentation() {
        _textItem.containerSize = _baseItem.size;

		_barGraphItem.size = _baseItem.size;

        // The bar mesh is rebuilt first, so the bounds read next reflect the new size.
        _barGraphItem.Update();
        Vector3 vLocalPosition = _barGraphItem.gameObject.transform.localPosition;
        Bounds oBounds = _barGraphItem.mesh.bounds;
        
        // Moves the bar so its mesh bounds centre lands on the item centre. The item spans x
        // 0..width and y -height..0 from its top-left pivot. Example: width 4 and a bounds centre
        // at x 1 give local x 1, which puts the centre at x 2.
        vLocalPosition.x = _baseItem.size.x * 0.5f - oBounds.center.x;
        vLocalPosition.y = _baseItem.size.y * -0.5f - oBounds.center.y;
        EBarGraphVisual eBarGraphVisual = _barGraphItem.eMode;
        switch (eBarGraphVisual) {
            case EBarGraphVisual.Circle:
                _textItem.anchor = TextAnchor.MiddleCenter;
                // Circle mode centres the label and scales the skin font size by twice the item
                // width. Example: width 0.5 gives exactly the skin size.
                _textItem.fontSize = syvelinGui3dSystem.fontSize * (_baseItem.size.x * 2f);
                break;
            default:
                _textItem.anchor = TextAnchor.MiddleLeft;
                break;
        }
        _textItem.Update();
        
        _barGraphItem.gameObject.transform.localPosition = vLocalPosition;

        // Re-applies the current value so the bar position follows the new geometry.
        update_value();
    }
}
