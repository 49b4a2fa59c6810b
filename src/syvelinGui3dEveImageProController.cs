/*
 * Drives a clickable image widget made of a base item that receives input, a centred text label,
 * and a non-interactive child button that shows the picture. The image properties write both to
 * the child mesh and to cached fields. The selection callbacks swap the mesh between those cached
 * normal values and separately stored selected ones. Without isSwitch the selected image shows
 * from onDown until onUp; with isSwitch each click toggles it, and SetSwitchState sets it
 * directly. update_presentation recomputes size, letterboxing, hiding and disabled transparency,
 * and onAwake must run first because it creates every item the other members use.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dEveImageProController : syvelinIGui3dEveImageProController
{
	#region privates

	/// <summary>
	/// Host behaviour from onAwake; co_Manager starts and stops coroutines on it by name, so the
	/// host must define a coBlink method.
	/// </summary>
	private MonoBehaviour _behaviour;

	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private float _zHeight;

	private syvelinIGui3dButtonProController _image;
	private Vector3 _imageScale = Vector3.one;

	private bool _letterBox;

	private bool _isSwitch;
	/// <summary>
	/// Current toggle state when isSwitch is set: true while the selected image is shown.
	/// </summary>
	private bool _switchState;

	private bool _isHide;
	private bool _isDisable;
	private bool _isBlinking;

	/// <summary>
	/// Passed to every user callback so handlers can tell widgets apart; it is -1 until ID is set.
	/// </summary>
	private int _id = -1;

	private syvelinGui3dImageProEvent _onDownCallback;
	private syvelinGui3dImageProEvent _onLongDownCallback;
	private syvelinGui3dImageProEvent _onClickedCallback;
	private syvelinGui3dImageProEvent _onLostClickCallback;
	private syvelinGui3dImageProEvent _onUpCallback;
	private syvelinGui3dImageProEvent _onSelectCallback;
	private syvelinGui3dImageProEvent _onDisableCallback;

	/// <summary>
	/// Cached normal appearance, restored by onUp and by switch toggling, and kept in step by the
	/// image, imageColor, imageTextureOffset and imageTextureSize setters.
	/// </summary>
	private Texture2D _imageTexture;
	/// <summary>
	/// Both colour defaults are black with alpha 0, so a state whose colour was never set swaps in
	/// a fully transparent colour.
	/// </summary>
	private Color _imageTextureColor = new Color32(0, 0, 0, 0);
	private Vector3 _imageTextureOffset = Vector3.zero;
	private Vector3 _imageTextureSize = Vector3.one;
	private Texture2D _imageSelected;
	private Color _imageSelectedColor = new Color32(0, 0, 0, 0);
	private Vector3 _imageSelectedScale = Vector3.zero;
	private Vector3 _imageSelectedTextureOffset = Vector3.zero;
	private Vector3 _imageSelectedTextureSize = Vector3.one;

	#endregion
	
	#region Properties Pattern

	public int ID { get { return _id; } set { _id = value; } }

	public syvelinIGui3dButtonProController imageItem { get { return _image; } }
	public bool isSwitch { get { return _isSwitch; } set { _isSwitch = value; } }

	public bool IsHide { get { return _isHide; } 
		set { 
			// Only an actual change triggers update_presentation.
			if (_isHide != value) { 
				_isHide = value; 
				update_presentation(); 
			} 
		} 
	}

	public bool IsDisable { get { return _isDisable; } 
		set { 
			if (_isDisable != value) { 
				_isDisable = value; 
				update_presentation(); 
			} 
		} 
	}

	public bool isBlinking { get { return _isBlinking; } 
		set { 
			// Every assignment, even of the same value, re-runs co_Manager, which either restarts
			// or stops the blink.
			_isBlinking = value;
			co_Manager();
		} 
	}

	public syvelinGui3dImageProEvent onDownCallback { get { return _onDownCallback; } set { _onDownCallback = value; } }
	public syvelinGui3dImageProEvent onLongDownCallback { get { return _onLongDownCallback; } set { _onLongDownCallback = value; } }
	public syvelinGui3dImageProEvent onClickedCallback { get { return _onClickedCallback; } set { _onClickedCallback = value; } }
	public syvelinGui3dImageProEvent onLostClickCallback { get { return _onLostClickCallback; } set { _onLostClickCallback = value; } }
	public syvelinGui3dImageProEvent onUpCallback { get { return _onUpCallback; } set { _onUpCallback = value; } }
	public syvelinGui3dImageProEvent onSelectCallback { get { return _onSelectCallback; } set { _onSelectCallback = value; } }
	public syvelinGui3dImageProEvent onDisableCallback { get { return _onDisableCallback; } set { _onDisableCallback = value; } }
	public syvelinGui3dImageProGfxEvent onGfxStateCallback { get; set; }

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return _zHeight; } }

	#endregion

	#region Methods Pattern

	public void Update()
	{
		update_presentation();
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		
		GameObject thisObject = _behaviour.gameObject;
		_baseItem = new syvelinGui3dItem();
		// Selection callbacks go on the base item, which receives the input; the child image is
		// made non-interactive further down.
		_baseItem.Init(thisObject, thisObject.GetComponent<BoxCollider>(), this, 0);
		{
			_baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
			_baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
			_baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
			_baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);
			_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
			_baseItem.selectionCallbacks.onDownCallback += new syvelinSelectionCallbacks.syvelinOnDownCallback(onDown);
			_baseItem.selectionCallbacks.onUpCallback += new syvelinSelectionCallbacks.syvelinOnUpCallback(onUp);
			_baseItem.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(onClick);
		}
		// Each child steps 0.001 further along negative z: the text sits at -0.001 and the image
		// at -0.002, the depth that zHeight then reports.
		Vector3 rootPos = new Vector3(0f, 0f, -0.001f);
		_textItem = new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		{
			_textItem.text = "";
			_textItem.anchor = TextAnchor.MiddleCenter;
			_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
			_textItem.gameObject.transform.parent = thisObject.transform;
			_textItem.gameObject.transform.localPosition = rootPos;
		}
		rootPos.z += -0.001f;
		_image = syvelin.Unity.Gui.System.CreateButton();
		_image.item.name = "_image";
		_image.item.mesh.texture = null;
		_image.text.text = "";
		_image.item.isInteractive = false;
		_image.item.transform.parent = thisObject.transform;
        _image.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {};
		_image.item.transform.localPosition = rootPos;
		_image.item.mesh.color = new Color32(0, 0, 0, 0);
		_zHeight = rootPos.z;
	}

	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	#endregion
	
	#region Properties

	public bool letterBox { get { return _letterBox; } set { _letterBox = value; } }

	public Color backgroundColor { get { return _baseItem.mesh.color; } set { _baseItem.mesh.color = value; } }

	/// <summary>
	/// Setting the colour also updates the cached normal colour that later restores return to; the
	/// getter reads the mesh, which may hold the selected colour at that moment.
	/// </summary>
	public Color imageColor
	{
		get { return _image.item.mesh.color; }
		set 
		{ 
			_image.item.mesh.color = value;
			_imageTextureColor = value;
		} 
	}
	public Vector3 imageScale { get { return _imageScale; } set { _imageScale = value; } }
	public Texture2D image
	{ 
		get { return _image.item.mesh.texture; } 
		set 
		{ 
			_image.item.mesh.texture = value;
			_imageTexture = value;
		} 
	}
	public Vector3 imageTextureOffset 
	{ 
		get { return _image.item.mesh.textureOffset; } 
		set 
		{ 
			_image.item.mesh.textureOffset = value;
			_imageTextureOffset = value;
		} 
	}
	public Vector3 imageTextureSize
	{ 
		get { return _image.item.mesh.textureSize; }
		set 
		{ 
			_image.item.mesh.textureSize = value;
			_imageTextureSize = value;
		} 
	}

	/// <summary>
	/// The selected-state values are only stored here; they reach the mesh on press, on click or
	/// through SetSwitchState.
	/// </summary>
	public Color imageSelectedColor { get { return _imageSelectedColor; } set { _imageSelectedColor = value; } }
	public Vector3 imageSelectedScale { get { return _imageSelectedScale; } set { _imageSelectedScale = value; } }
	public Texture2D imageSelected { get { return _imageSelected; } set { _imageSelected = value; } }
	public Vector3 imageSelectedTextureOffset { get { return _imageSelectedTextureOffset; } set { _imageSelectedTextureOffset = value; } }
	public Vector3 imageSelectedTextureSize { get { return _imageSelectedTextureSize; } set { _imageSelectedTextureSize = value; } }
	#endregion

	#region Callbacks
	
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Keeps the image and text on the base object's new layer.
		_image.item.layer = _textItem.gameObject.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		if (_isDisable)
		{
			// When disabled, the opacity is scaled by the skin's disable factor,
			// e.g. 0 with factor 0.5 gives 0.5.
			_image.item.transparency = 
				_textItem.transparency = 
				1f - (1f-transparency) * (1f-syvelin.Unity.Gui.System.skin.disableFactor);
		}
		else
		{
			_image.item.transparency = 
				_textItem.transparency = 
				transparency;
		}
	}

	private void update_presentation()
	{
		// The image and the text container always take the base size first; letterboxing may then
		// shrink and re-centre the image.
		_image.item.mesh.scale = _imageScale;
		_image.item.size = _textItem.containerSize = _baseItem.size;
		_textItem.Update();
		
		if (_letterBox)
		{
			// With a texture, its pixel size gives the proportions to fit; without one, the base
			// size is used.
			Vector3 imageSize = _baseItem.size;
			Texture2D t = _image.item.mesh.texture;
			if (t != null)
			{
				imageSize.x = t.width;
				imageSize.y = t.height;
			}
			_image.item.size = syvelinMathUtility.LetterBox(_baseItem.size, imageSize);
			// Centres the fitted image: in a 200x100 item, a 100x100 result sits at (50, 0), with
			// y negated because it grows downward.
			_image.item.transform.localPosition = new Vector3(
				(_baseItem.size.x-_image.item.size.x) / 2,
				-(_baseItem.size.y-_image.item.size.y) / 2,
				-0.001f
				);
		}
		
		_image.item.mesh.Update();

		// A hidden image keeps its size and layout; only the mesh's transparent flag changes.
		if (_isHide)
		{
			_image.item.mesh.isTrasparent = true;
		}
		else
		{
			_image.item.mesh.isTrasparent = false;
		}
		// Recomputed from the base transparency so the disabled dimming holds on every update; the
		// text's transparency is not touched here.
		if (_isDisable)
		{
			_image.item.transparency = 
				1f - (1f-_baseItem.transparency) * (1f-syvelin.Unity.Gui.System.skin.disableFactor);
		}
		else
		{
			_image.item.transparency = _baseItem.transparency;
		}
	}
	
	private void onDown(syvelinSelectionManager.SelectionData oData)
	{
		// In press mode the selected image shows while held, if one was given; switch widgets
		// ignore presses and change on click instead.
		if (!_isSwitch && _imageSelected != null)
		{
			_image.item.mesh.texture = _imageSelected;
			_image.item.mesh.textureOffset = _imageSelectedTextureOffset;
			_image.item.mesh.textureSize = _imageSelectedTextureSize;
			_image.item.mesh.color = _imageSelectedColor;
		}
		
		if (_onDownCallback != null)
		{
			// The user callback fires in every mode, after the visual change.
			_onDownCallback(this, _id);
		}
	}

	private void onClick(syvelinSelectionManager.SelectionData oData)
	{
		// _switchState is flipped after the swap, so starting from false the first click shows the
		// selected image.
		if (_isSwitch && _imageSelected != null)
		{
			if(!_switchState)
			{
				_image.item.mesh.texture = _imageSelected;
				_image.item.mesh.textureOffset = _imageSelectedTextureOffset;
				_image.item.mesh.textureSize = _imageSelectedTextureSize;
				_image.item.mesh.color = _imageSelectedColor;
			}
			else
			{
				_image.item.mesh.texture = _imageTexture;
				_image.item.mesh.textureOffset = _imageTextureOffset;
				_image.item.mesh.textureSize = _imageTextureSize;
				_image.item.mesh.color = _imageTextureColor;
			}
			_switchState = !_switchState;
		}
		
		if (_onClickedCallback != null)
		{
			_onClickedCallback(this, _id);
		}
	}
	
	private void onUp(syvelinSelectionManager.SelectionData oData)
	{
		// Restores the cached normal look after a press; switch widgets keep their current state.
		if (!_isSwitch)
		{
			_image.item.mesh.texture = _imageTexture;
			_image.item.mesh.textureOffset = _imageTextureOffset;
			_image.item.mesh.textureSize = _imageTextureSize;
			_image.item.mesh.color = _imageTextureColor;
			_image.item.mesh.Update();
		}
		
		if (_onUpCallback != null)
		{
			_onUpCallback(this, _id);
		}
	}

	/// <summary>
	/// The state is stored even when the widget is not a switch or has no selected image, so it
	/// steers the next toggle once isSwitch is set; the visuals change only when both conditions
	/// hold.
	/// </summary>
	public void SetSwitchState(bool state)
	{
		_switchState = state;
		if (_isSwitch && _imageSelected != null)
		{
			if(_switchState) 
			{
				_image.item.mesh.texture = _imageSelected;
				_image.item.mesh.textureOffset = _imageSelectedTextureOffset;
				_image.item.mesh.textureSize = _imageSelectedTextureSize;
				_image.item.mesh.color = _imageSelectedColor;
			}
			else
			{
				_image.item.mesh.texture = _imageTexture;
				_image.item.mesh.textureOffset = _imageTextureOffset;
				_image.item.mesh.textureSize = _imageTextureSize;
				_image.item.mesh.color = _imageTextureColor;
			}
		}
	}

	#endregion

	#region Coroutines
	
	/// <summary>
	/// Blinking needs isBlinking to be true and the widget to be neither disabled nor hidden;
	/// otherwise any running coroutine is stopped and the base transparency is reset to 0.
	/// </summary>
	private void co_Manager()
	{
		if (_isBlinking && !_isDisable && !_isHide)
		{
			// Stopping first prevents two coBlink loops; Unity can't start a coroutine on an
			// inactive object, so an inactive item waits for the host's OnEnable to start it.
			_behaviour.StopAllCoroutines();
			if (_baseItem.isActive)
			{
				_behaviour.StartCoroutine("coBlink");
			}
		}
		else
		{
			_behaviour.StopAllCoroutines();
			_baseItem.transparency = 0f;
		}
	}

	#endregion
}
