/*
 * Turns Unity touch input into mouse-style events (down, up, left click, right click, move, drag,
 * scroll) for one 3D GUI element and reports them through optional callbacks. An owner forwards
 * awake, destroy and update calls. onAwake must run first because it builds the background item
 * and text child that the other methods use. Each onUpdate picks the Standard or TrackPad mapping,
 * which reads the touch count and phases and calls the private dispatchers. Every dispatcher
 * raycasts from the main camera and fires only when this element's own GameObject is the nearest
 * hit.
 */
using System;
using UnityEngine;

public class syvelinGui3dDeviceInputProController : syvelinIGui3dDeviceInputProController, syvelinIGui3dBaseController
{
	public enum EMode
	{
		Standard,
		TrackPad
	};
	
	private MonoBehaviour				_behaviour;
	private syvelinGui3dItem				_baseItem;
	private syvelinGui3dMeshText			_textItem;
	/// <summary>
	/// Every hit() call overwrites this, so it holds the result of the latest raycast, not the
	/// latest successful one.
	/// </summary>
	private RaycastHit					_hitInfo = new RaycastHit();
	private float						_zHeight;
	private EMode						_eMode;
	private double						_doubleClickTime = 300;
	
	private syvelinGui3dDeviceInputProEvent	_onMouseUpCallback;
	private syvelinGui3dDeviceInputProEvent	_onMouseDownCallback;
	private syvelinGui3dDeviceInputProEvent	_onMouseLeftClickCallback;
	private syvelinGui3dDeviceInputProEvent	_onMouseRightClickCallback;
	private syvelinGui3dDeviceInputProEvent	_onMouseMoveCallback;
	private syvelinGui3dDeviceInputProEvent	_onMouseDragCallback;
	private syvelinGui3dDeviceInputProEvent	_onMouseScrollCallback;
	
	public syvelinIGui3dItem				item { get { return _baseItem; } }
	public syvelinIGui3dMeshText			text { get { return _textItem; } }
	public float						zHeight { get { return _zHeight; } }
	
	public void Update()
	{

	}

	public EMode						eMode { get { return _eMode; } set { _eMode = value; } }
	public double						doubleClickTime { get { return _doubleClickTime; } set { _doubleClickTime = value; } }
	
	public syvelinGui3dDeviceInputProEvent	onMouseUpCallback { get { return _onMouseUpCallback; } set { _onMouseUpCallback = value; } }
	public syvelinGui3dDeviceInputProEvent	onMouseDownCallback { get { return _onMouseDownCallback; } set { _onMouseDownCallback = value; } }
	public syvelinGui3dDeviceInputProEvent	onMouseLeftClickCallback { get { return _onMouseLeftClickCallback; } set { _onMouseLeftClickCallback = value; } }
	public syvelinGui3dDeviceInputProEvent	onMouseRightClickCallback { get { return _onMouseRightClickCallback; } set { _onMouseRightClickCallback = value; } }
	public syvelinGui3dDeviceInputProEvent	onMouseMoveCallback { get { return _onMouseMoveCallback; } set { _onMouseMoveCallback = value; } }
	public syvelinGui3dDeviceInputProEvent	onMouseDragCallback { get { return _onMouseDragCallback; } set { _onMouseDragCallback = value; } }
	public syvelinGui3dDeviceInputProEvent	onMouseScrollCallback { get { return _onMouseScrollCallback; } set { _onMouseScrollCallback = value; } }

	/// <summary>
	/// Creates the background item on the behaviour's own GameObject using that object's
	/// BoxCollider. It subscribes to the item's screen, layer, size, transparency and click events,
	/// then parents a centred, empty text child under it.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		var oObj = _behaviour.gameObject;

		_baseItem								= new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		_baseItem.onTransparencyCallback		+= onTransparencyChanged;
		_baseItem.mesh.color					= syvelinGui3dSystem.skin.backgroundColor;
		_baseItem.mesh.texture					= syvelinGui3dSystem.skin.backgroundTexture;
		_baseItem.selectionCallbacks.lostClickIfDragged = true;
		_baseItem.selectionCallbacks.onClickedCallback	+= onClicked;

		// The text child sits at -0.001 on local z relative to the background, and _zHeight keeps
		// that offset for the zHeight property.
		var _textItemLocalPosition	= new Vector3(0, 0, -0.001f);

		_textItem							= new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.gameObject.name			= "_textItem";
		_textItem.text						= "";
		_textItem.anchor					= TextAnchor.MiddleCenter;
		_textItem.color						= syvelinGui3dSystem.skin.textColor;
		_textItem.gameObject.transform.parent		= oObj.transform;
		_textItem.gameObject.transform.localPosition = _textItemLocalPosition;
		
		_zHeight							= _textItemLocalPosition.z;
	}
	
	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}
	
	/// <summary>
	/// Touch phases such as Began and Ended last one frame, so this must be called every frame or
	/// those events are lost.
	/// </summary>
	public void onUpdate()
	{
		switch(_eMode)
		{
		case EMode.Standard:
			update_standard();
			break;
		case EMode.TrackPad:
			update_trackpad();
			break;
		}
	}

	/// <summary>
	/// Set when a touch begins; TrackPad mode measures Moved phases against it.
	/// </summary>
	private DateTime	_clickBeginTime = DateTime.Now;
	
	/// <summary>
	/// _trakState is a bit set kept across frames. Bit 0x1 is set while a single finger is down.
	/// Bit 0x2 is set once that finger moves 400 ms or more after it began. Bit 0x10 is set while a
	/// two-finger press is open. When no fingers are down, every bit is cleared.
	/// </summary>
	private void update_trackpad()
	{
		switch(Input.touchCount)
		{
		case 0:
			_trakState = 0;
			break;
		case 1:
		{
			Touch oTouch = Input.GetTouch(0);
			
			switch(oTouch.phase)
			{
			case TouchPhase.Began:
				{
					_trakState |= 1;
					_clickBeginTime = DateTime.Now;
				}
				break;
			case TouchPhase.Ended:
				{
					_trakState	&= ~1;
					
					// When a single touch ends, an open two-finger press (its other finger lifted
					// earlier) is closed with an up. Otherwise, a touch without the 0x2 bit is a
					// left click and one with it sends an up. Example: began at 0 ms, moved at 150
					// ms, ended gives a click; a further move at 450 ms sets 0x2, so the end gives
					// an up.
					if((_trakState & 0x10) == 0x10)
						onMouseLeftUp(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
					else if((_trakState & 2) != 2)
						onMouseLeftClick(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
					else
						onMouseLeftUp(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
					
					// Clears both the slow-move and two-finger bits so the next gesture is judged
					// from scratch.
					_trakState	&= ~0x12;
				}
				break;
			case TouchPhase.Moved:
				{
					// Only a Moved phase can set 0x2, so a long still hold that is then lifted
					// without moving still counts as a click.
					if((System.DateTime.Now - _clickBeginTime).TotalMilliseconds >= 400d)
					{
						_trakState	|= 2;
					}
					
					onMouseMove(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
				}
				break;
			default:
				break;
			}
			break;
		}
		case 2:
		{
			Touch oTouch0 = Input.GetTouch(0);
			Touch oTouch1 = Input.GetTouch(1);

			if(oTouch0.phase == TouchPhase.Began || oTouch1.phase == TouchPhase.Began)
			{
				// While the press is open, a further Began, such as a finger lifted and put back,
				// does not send a second down.
				if((_trakState & 0x10) != 0x10)
					onMouseLeftDown(oTouch0.position, oTouch0.deltaPosition);
				
				_trakState	|= 0x10;
			}
			else if(oTouch0.phase == TouchPhase.Ended && oTouch1.phase == TouchPhase.Ended)
			{
				// An up is sent here only if both fingers end in the same frame; if one lifts
				// first, the single-touch Ended branch closes the press.
				onMouseLeftUp(oTouch0.position, oTouch0.deltaPosition);

				_trakState	&= ~0x10;
			}

			// The drag delta is the midpoint of both fingers' deltas, so (4,0) and (2,2) give
			// (3,1); the position comes from touch 0.
			if(oTouch0.phase == TouchPhase.Moved || oTouch1.phase == TouchPhase.Moved)
				onMouseDrag(oTouch0.position, Vector2.Lerp(oTouch0.deltaPosition, oTouch1.deltaPosition, 0.5f));

			// A repeat tap by either finger, seen on its Began frame, is a right click, and touch
			// 0 wins if both qualify.
			if((oTouch0.tapCount >= 2 && oTouch0.phase == TouchPhase.Began) || (oTouch1.tapCount >= 2 && oTouch1.phase == TouchPhase.Began))
			{
				if(oTouch0.tapCount >= 2 && oTouch0.phase == TouchPhase.Began)
					onMouseRightClick(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
				else if(oTouch1.tapCount >= 2)
					onMouseRightClick(Input.GetTouch(1).position, Input.GetTouch(1).deltaPosition);
			}
		}
			break;
		case 3:
		{
			Touch oTouch0 = Input.GetTouch(0);
			Touch oTouch1 = Input.GetTouch(1);
			Touch oTouch2 = Input.GetTouch(2);
			
			// Scrolling needs all three fingers moving in the same frame, and the delta is their
			// sum: three fingers each moving (0,2) give (0,6).
			if(oTouch0.phase == TouchPhase.Moved && oTouch1.phase == TouchPhase.Moved && oTouch2.phase == TouchPhase.Moved)
			{
				onMouseScroll(Input.GetTouch(0).position, oTouch0.deltaPosition + oTouch1.deltaPosition + oTouch2.deltaPosition);
			}
		}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// This mapping keeps no flags. One moving finger sends an up and then a move on each frame it
	/// moves, two fingers give down, up and drag, and three give scroll. Left clicks in this mode
	/// come from onClicked.
	/// </summary>
	private void update_standard()
	{
		switch(Input.touchCount)
		{
		case 1:
			{
				Touch oTouch = Input.GetTouch(0);
				
				switch(oTouch.phase)
				{
				case TouchPhase.Began:
					_clickBeginTime = DateTime.Now;
					break;
				case TouchPhase.Moved:
					onMouseLeftUp(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
					onMouseMove(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
					break;
				default:
					break;
				}
				break;
			}
		case 2:
			Touch oTouch0 = Input.GetTouch(0);
			Touch oTouch1 = Input.GetTouch(1);
			
			// Either finger ending sends the up. The remaining finger's later Ended falls into the
			// single-touch case, which ignores it.
			if(oTouch0.phase == TouchPhase.Began || oTouch1.phase == TouchPhase.Began)
				onMouseLeftDown(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);
			else if(oTouch0.phase == TouchPhase.Ended || oTouch1.phase == TouchPhase.Ended)
				onMouseLeftUp(Input.GetTouch(0).position, Input.GetTouch(0).deltaPosition);

			if(oTouch0.phase == TouchPhase.Moved || oTouch1.phase == TouchPhase.Moved)
				onMouseDrag(Input.GetTouch(0).position, Vector2.Lerp(oTouch0.deltaPosition, oTouch1.deltaPosition, 0.5f));
			break;
		case 3:
			// These reuse the variables declared in the two-touch section, since all C# switch
			// sections share one scope.
			oTouch0 = Input.GetTouch(0);
			oTouch1 = Input.GetTouch(1);
			Touch oTouch2 = Input.GetTouch(2);
			
			if(oTouch0.phase == TouchPhase.Moved && oTouch1.phase == TouchPhase.Moved && oTouch2.phase == TouchPhase.Moved)
			{
				onMouseScroll(Input.GetTouch(0).position, oTouch0.deltaPosition + oTouch1.deltaPosition + oTouch2.deltaPosition);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Forwards the selection system's click only in Standard mode, with zero position and delta
	/// because the selection data is not read. In TrackPad mode clicks come from update_trackpad,
	/// so each mode has a single click source.
	/// </summary>
	private void onClicked(syvelinSelectionManager.SelectionData oData)
	{
		if(_eMode != EMode.Standard)
			return;
			
		syvelin.Console.WriteLine("[DeviceInput][onMouseLeftClick]");

		if(_onMouseLeftClickCallback != null)
			_onMouseLeftClickCallback(this, Vector2.zero, Vector2.zero);
	}
	
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	/// <summary>
	/// Keeps the text child on the base object's layer so layer-based camera culling treats both
	/// alike.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_textItem.gameObject.layer = oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = transparency;
	}

	/// <summary>
	/// Each dispatcher drops the event when hit() fails, so touches off this element or on a
	/// collider in front of it raise nothing. Callbacks are optional and receive this controller as
	/// sender.
	/// </summary>
	private void onMouseLeftUp(Vector2 position, Vector2 deltaPosition)
	{
		if(!hit(position))
			return;
		
		syvelin.Console.WriteLine("[DeviceInput][onMouseLeftUp]");
		if(_onMouseUpCallback != null)
			_onMouseUpCallback(this, position, deltaPosition);

	}

	private void onMouseLeftDown(Vector2 position, Vector2 deltaPosition)
	{
		if(!hit(position))
			return;
		
		syvelin.Console.WriteLine("[DeviceInput][onMouseLeftDown]");
		if(_onMouseDownCallback != null)
			_onMouseDownCallback(this, position, deltaPosition);
	}

	private void onMouseLeftClick(Vector2 position, Vector2 deltaPosition)
	{
		if(!hit(position))
			return;
		
		syvelin.Console.WriteLine("[DeviceInput][onMouseLeftClick]");
		if(_onMouseLeftClickCallback != null)
			_onMouseLeftClickCallback(this, position, deltaPosition);
	}

	private void onMouseRightClick(Vector2 position, Vector2 deltaPosition)
	{
		if(!hit(position))
			return;
		
		syvelin.Console.WriteLine("[DeviceInput][onMouseRightClick]");
		if(_onMouseRightClickCallback != null)
			_onMouseRightClickCallback(this, position, deltaPosition);
	}

	private void onMouseMove(Vector2 position, Vector2 deltaPosition)
	{
		if(!hit(position))
			return;
		
		syvelin.Console.WriteLine("[DeviceInput][onMouseMove]");
		if(_onMouseMoveCallback != null)
			_onMouseMoveCallback(this, position, deltaPosition);
	}

	private void onMouseDrag(Vector2 position, Vector2 deltaPosition)
	{
		if(!hit(position))
			return;
		
		syvelin.Console.WriteLine("[DeviceInput][onMouseDrag]");
		if(_onMouseDragCallback != null)
			_onMouseDragCallback(this, position, deltaPosition);
	}

	private void onMouseScroll(Vector2 position, Vector2 deltaPosition)
	{
		if(!hit(position))
			return;
		
		syvelin.Console.WriteLine("[DeviceInput][onMouseScroll]");
		if(_onMouseScrollCallback != null)
			_onMouseScrollCallback(this, position, deltaPosition);
	}
	
	/// <summary>
	/// Fits the text to the background's current size; runs on screen and size changes.
	/// </summary>
	private void update_presentation()
	{
		_textItem.containerSize		= _baseItem.size;
		_textItem.Update();
	}
	
	private int _trakState;
	
	/// <summary>
	/// Casts a ray of unlimited length through the screen pixel from the main GUI camera, against
	/// only the layers that camera renders. Returns true only when the first collider hit belongs
	/// to this behaviour's GameObject.
	/// </summary>
	private bool hit(Vector2 pixelPosition)
	{
		var oCamera = syvelin.Unity.Gui.System.mainCamera.camera;

		if(!Physics.Raycast(oCamera.ScreenPointToRay(pixelPosition), out _hitInfo, Mathf.Infinity, oCamera.cullingMask))
			return false;
		
		return _hitInfo.transform.gameObject == _behaviour.gameObject;
	}
}
