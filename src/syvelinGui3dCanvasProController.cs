/*
 * Builds a 3D GUI canvas widget on a Unity GameObject. onAwake creates a base item bound to the
 * object's BoxCollider, plus a child mesh canvas and a child text label placed at successively
 * more negative local z. Callbacks registered on the base item drive the children: screen and size
 * changes resize the text container and the canvas rect, layer changes copy the layer, and
 * transparency goes to the text. onAwake must run before Update or any callback, because they
 * dereference the fields it sets.
 */
using UnityEngine;
using System.Timers;

public class syvelinGui3dCanvasProController : syvelinIGui3dCanvasProController, syvelinIGui3dBaseController
{
	//------------------------------------------------------------------------
	private MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
	private GameObject _canvasParent;
	private syvelinGui3dMeshCanvas _canvas;
	private syvelinGui3dMeshText _textItem;
	/// <summary>
	/// Local z of the deepest child, which is the text label at -0.002 once onAwake has run.
	/// </summary>
	private float _zHeight;
	//------------------------------------------------------------------------
	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}
	//------------------------------------------------------------------------
	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}
	//------------------------------------------------------------------------
	public float zHeight
	{
		get { return _zHeight; }
	}
	//------------------------------------------------------------------------
	public void Update()
	{
		// The size sync runs every frame as well as from the screen and size callbacks.
		update_presentation();
	}
	//------------------------------------------------------------------------
	public syvelinGui3dMeshCanvas meshCanvas
	{
		get { return _canvas; }
	}
	//------------------------------------------------------------------------
	public void onAwake(MonoBehaviour behaviour)
    {
		_behaviour = behaviour;

		GameObject oGameObject = _behaviour.gameObject;

		// Setup item.
		_baseItem = new syvelinGui3dItem();
		// The base item is given this controller, so the item can reach back to its owner.
		_baseItem.Init(oGameObject, oGameObject.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback     += onScreenChanged; 
		_baseItem.onLayerChangedCallback      += onLayerChanged;
		_baseItem.onSizeChangedCallback       += onSizeChanged;
		_baseItem.onTransparencyCallback      += onTransparencyChanged;

		_baseItem.mesh.isEmpty = true;
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

		// Init sub-items.
		Vector3 zOffset = new Vector3(0f, 0f, -0.001f);
		
		// The canvas gets its own holder object, reparented under this object at local z -0.001.
		_canvasParent = new GameObject("_canvasParent");
		_canvas = new syvelinGui3dMeshCanvas();
		_canvas.Init(_canvasParent);
		_canvas.gameObject.transform.parent = oGameObject.transform;
		_canvas.gameObject.transform.localPosition = zOffset;

		// Steps the offset once more so the text sits at -0.002 and never shares a depth with the
		// canvas.
		zOffset.z += -0.001f;		

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "Canvas";
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;		
		_textItem.gameObject.transform.parent = oGameObject.transform;
		_textItem.gameObject.transform.localPosition = zOffset;

		// The final offset, -0.002, is exposed through zHeight.
		_zHeight = zOffset.z;
	}
	//------------------------------------------------------------------------
	public void onDestroy()
    {
		// The children are terminated before the base item, the reverse of the order they were
		// created in.
		_textItem.Term();
		_canvas.Term();
		_baseItem.Term();
    }
	//------------------------------------------------------------------------
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	//------------------------------------------------------------------------
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// The chained assignment gives both children the object's new layer.
		_canvas.gameObject.layer = _textItem.gameObject.layer = oObj.layer;
	}
	//------------------------------------------------------------------------
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	//------------------------------------------------------------------------
	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = transparency; 
	}
	//------------------------------------------------------------------------
	private void update_presentation()
	{
		// For example, a base size of (2, 1, 0) sets the text container to (2, 1, 0) and the
		// canvas sizeDelta to (2, 1); z is dropped.
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();		
		_canvas.rectTransform.sizeDelta = new Vector2(_baseItem.size.x, _baseItem.size.y);
	}
	//------------------------------------------------------------------------
}
