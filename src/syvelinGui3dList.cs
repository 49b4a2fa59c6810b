/*
 * Builds a 3D list widget and routes its events to a list controller. In Awake it sets up the item
 * and hooks its events, creates a child "_driver" object whose selectable passes child selection
 * events back to this item, adds a cursor button under the driver, and then starts both
 * controllers. Update, LateUpdate, screen-size, press and drag events go to the list controller.
 * Layer and transparency changes on the item are copied to the cursor, each controller child and,
 * for layer, the driver and text. Dragging moves the driver to the position that the draggable
 * helper computes.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dList : MonoBehaviour
{
	public syvelinIGui3dItem syvelinIGui3dItem	{ get { return _gui3d; } }
	public syvelinIGui3dListController	syvelinIGui3dListController	{ get { return _controller; } }
	public syvelinIGui3dListProController	syvelinController	{ get { return _controllerPro; } }
	private syvelinGui3dItem _gui3d = new syvelinGui3dItem();
	private syvelinGui3dListController _controller = new syvelinGui3dListController();
	private syvelinGui3dListProController _controllerPro = new syvelinGui3dListProController();
	private syvelinIGui3dButtonProController	_cursor;
	private GameObject	_driver;

	private void Awake()
	{
		useGUILayout = false;

		// The collider comes from this same GameObject, and the list controller is handed to the
		// item here, before the controller itself is initialised further down.
		_gui3d.Init(gameObject, GetComponent<BoxCollider>(), _controller, 0);
		_gui3d.onScreenChangedCallback += syvelin_OnScreenChanged;
		_gui3d.onLayerChangedCallback += syvelin_OnLayerChanged;
		_gui3d.onSizeChangedCallback += syvelin_OnSizeChanged;
		_gui3d.onTransparencyCallback += syvelin_onTransparencyChanged;
		_gui3d.selectionCallbacks.onFocusCallback += syvelin_OnFocus;
		_gui3d.selectionCallbacks.onDownCallback += syvelin_OnDown;
		_gui3d.selectionCallbacks.onUpCallback += syvelin_OnUp;
		_gui3d.selectionCallbacks.onDragStartCallback += syvelin_OnDragStart;
		_gui3d.selectionCallbacks.onDragCallback += syvelin_OnDrag;
		_gui3d.selectionCallbacks.onDragEndCallback += syvelin_OnDragEnd;
		_gui3d.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		_gui3d.selectionCallbacks.onLostClickCallback += syvelin_OnLostClick;
		_gui3d.selectionCallbacks.onLostFocusCallback += syvelin_OnLostFocus;

		// The driver is parented to the list and takes its layer. With parentNotify set, selection
		// events from objects under the driver reach syvelin_OnChildrenNotify.
		_driver = new GameObject("_driver");
		_driver.layer = _gui3d.layer;
		_driver.transform.parent = transform;
		syvelinSelectable oSelectable = _driver.AddComponent<syvelinSelectable>();
		oSelectable.parentNotify = true;
		oSelectable.onChildrenNotify += syvelin_OnChildrenNotify;

		_cursor = syvelin.Unity.Gui.System.CreateButton();
		_cursor.item.name = "_cursor";
		_cursor.label = "";
		// The callback is assigned with "=", not "+=", so it replaces any existing handler with
		// one that does nothing on graphic state changes.
		_cursor.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){};
		_cursor.item.transform.parent = _driver.transform;
		syvelinIGui3dItem oCursorItem = _cursor.item;
		oCursorItem.layer = _gui3d.layer;
		oCursorItem.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;
		oCursorItem.mesh.texture = syvelin.Unity.Gui.System.skin.listCursorTexture;

		// This runs only after the driver and cursor exist, because both are passed in here.
		_controller.Init(_gui3d, _driver, _cursor.item);
		// The pro controller receives this component, the item and the list controller that was
		// just initialised.
		_controllerPro.onAwake(this, _gui3d, _controller);
	}

	private void LateUpdate()
	{
		_controller.LateUpdate();
	}

	private void Update()
	{
		_controller.Update();
	}

	private void OnDestroy()
	{
		_gui3d.Term();
		_controller.Term();
		_controllerPro.onDestroy();
	}

	private void OnEnable()
	{
		// Pushes the current screen size each time the component is enabled, in addition to later
		// screen-change events.
		_controller.onScreenChanged(syvelinSystem.width, syvelinSystem.height);
	}

	private void syvelin_OnChildrenNotify(syvelinSelectionManager.SelectionData oData)
	{
		// Child selection data is parsed as if it hit this list's own GameObject, so the item's
		// selection callbacks fire for it.
		_gui3d.selectionCallbacks.Parse(oData, gameObject);
	}

	private void syvelin_OnScreenChanged(float w, float h)
	{
		_controller.onScreenChanged(w, h);
	}

	private void syvelin_OnLayerChanged(GameObject oObj, int previousLayer)
	{
		// The chained assignment gives the driver, the cursor item and the text object the item's
		// new layer.
		_driver.layer = _cursor.item.layer = _controller.text.gameObject.layer = oObj.layer;
		foreach (syvelinIGui3dBaseController oChildren in _controller.children)
		{
			oChildren.item.layer = oObj.layer;
		}
	}

	private void syvelin_OnSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
	}

	private void syvelin_onTransparencyChanged(float transparency)
	{
		// Only the cursor and the child items get the new value here. The driver and the text are
		// not touched.
		_cursor.item.transparency = transparency;
		foreach (syvelinIGui3dBaseController oChildren in _controller.children)
		{
			oChildren.item.transparency = transparency;
		}
	}

	private void syvelin_OnFocus(syvelinSelectionManager.SelectionData oData)
	{
	}
	private void syvelin_OnLostFocus(syvelinSelectionManager.SelectionData oData)
	{
	}
	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
	}
	private void syvelin_OnLostClick(syvelinSelectionManager.SelectionData oData)
	{
	}

	private void syvelin_OnDown(syvelinSelectionManager.SelectionData oData)
	{
		_controller.onDown();
	}

	private void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
	{
		_controller.onUp();
	}

	private void syvelin_OnDragStart(syvelinSelectionManager.SelectionData oData)
	{
		// The draggable state is updated from the driver transform before the controller's
		// drag-start hook runs.
		_controller.draggable.ParseBegin(oData, _driver.transform);
		_controller.onDragStart();
	}

	private void syvelin_OnDrag(syvelinSelectionManager.SelectionData oData)
	{
		_controller.draggable.ParseDrag(oData, _driver.transform);
		// Because the cursor is parented under the driver, it moves along with it.
		_driver.transform.position = _controller.draggable.position;
		_controller.onDrag();
	}

	private void syvelin_OnDragEnd(syvelinSelectionManager.SelectionData oData)
	{
		_controller.draggable.ParseEnd(oData, _driver.transform);
		_controller.onDragEnd();
	}
}
