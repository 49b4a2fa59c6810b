using UnityEngine;
using Gui3dSystem = syvelin.Unity.Gui.System;

public class syvelinGui3dPopUpProController : syvelinIGui3dEvePopUpProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Inner button controller that owns the popup's root item, text and transform. Every part
	/// built in onAwake is parented under its item, and item, text, label and zHeight read through
	/// to it.
	/// </summary>
	syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	MonoBehaviour _behaviour = null;
	syvelinIGui3dButtonProController _bar = null;
	syvelinIGui3dTextProController _barText = null;
	syvelinIGui3dListProController _list = null;
	syvelinGui3dEvePopUpProEvent _onClosePopUp = null;
	/// <summary>
	/// Endpoints and colors for the separator chart. onAwake fills the colors with white, and each
	/// update_presentation pass rewrites the points from the current bar size.
	/// </summary>
	Vector3[] _linesPoints = new Vector3[2];
	Color[] _linesColors = new Color[2];
	syvelinGui3dMeshChart _lines = null;
	/// <summary>
	/// Defaults to true, which matches the list setup applied in onAwake: scroll bar hidden, items
	/// centered, scrolling off.
	/// </summary>
	bool _oneItem = true;
	IconModel _optionIcon = null;
	bool _customSize = false;
	bool _centerMode = false;
	bool _closeOnClick = true;
	bool _dispatchOnCloseEvent = true;

	public bool oneItem
	{
		get
		{
			return _oneItem;
		}
		set
		{
			// Before onAwake, _list is null, so only the flag is stored and the list keeps its
			// onAwake one-item setup. After onAwake, the scroll bar, centering and scrolling
			// switch together. Child sizes change only on the next update_presentation.
			_oneItem = value;
			if(_list != null)
			{
				if(value)
				{
					_list.scrollBar.item.isActive = false;
					_list.centerItems = true;
					_list.scrollable = false;
				}
				else
				{
					_list.scrollBar.item.isActive = true;
					_list.centerItems = false;
					_list.scrollable = true;
				}
			}
		}
	}

	public bool closeOnClick
	{
		get
		{
			return _closeOnClick;
		}
		set
		{
			_closeOnClick = value;
		}
	}
		
	/// <summary>
	/// When false, every update_presentation resizes the popup to the full app screen and realigns
	/// it, which overwrites any size the caller set.
	/// </summary>
	public bool customSize
	{
		get
		{
			return _customSize;
		}
		set
		{
			_customSize = value;
		}
	}

	/// <summary>
	/// Read by update_presentation. True hides the bar, swaps in a dark translucent background and
	/// lets the list fill the whole popup.
	/// </summary>
	public bool centerMode
	{
		get
		{
			return _centerMode;
		}
		set
		{
			_centerMode = value;
		}
	}

	syvelinGui3dEvePopUpProEvent _onClickBack = null;
	syvelinGui3dEvePopUpProEvent _onClickOptionButton = null;

	public syvelinGui3dEvePopUpProEvent onClosePopUp
	{
		get
		{
			return _onClosePopUp;
		}
		set
		{
			_onClosePopUp = value;
		}
	}

	public syvelinGui3dEvePopUpProEvent onClickBack
	{
		get
		{
			return _onClickBack;
		}
		set
		{
			_onClickBack = value;
		}
	}

	public syvelinGui3dEvePopUpProEvent onClickOptionButton
	{
		get
		{
			return _onClickOptionButton;
		}
		set
		{
			_onClickOptionButton = value;
		}
	}


	syvelinGui3dMesh _back = null;
	syvelinGui3dMesh _icon = null;

	syvelinIGui3dButtonProController _optionButton = null;

	public syvelinIGui3dListProController list
	{
		get
		{
			return _list;
		}
	}

	public Texture2D iconTexture
	{
		get
		{
			return _icon.texture;
		}
		set
		{
			// The icon and title accessors dereference _icon and _barText, which onAwake creates,
			// so they throw if used before onAwake. The texture setters call Update so the mesh
			// picks up the change at once.
			_icon.texture = value;
			_icon.Update();
		}
	}

	public Color32 iconColor
	{
		get
		{
			return _icon.color;
		}
		set
		{
			_icon.color = value;
		}
	}

	public Vector2 iconTextureSize
	{
		get
		{
			return _icon.textureSize;
		}
		set
		{
			_icon.textureSize = value;
			_icon.Update();
		}
	}

	public Vector2 iconTextureOffset
	{
		get
		{
			return _icon.textureOffset;
		}
		set
		{
			_icon.textureOffset = value;
			_icon.Update();
		}
	}

	public Vector2 iconTextureScale
	{
		get
		{
			return _icon.scale;
		}
		set
		{
			_icon.scale = value;
			_icon.Update();
		}
	}

	public string title
	{
		get
		{
			return _barText.text.text;
		}
		set
		{
			_barText.text.text = value;
			_barText.text.Update();
		}
	}

	public bool showOptionButton
	{
		get
		{
			return _optionButton.item.isActive;
		}
		set
		{
			_optionButton.item.isActive = value;
		}
	}

	/// <summary>
	/// Local z of the root item, captured in onAwake. zHeight adds it to the base controller's own
	/// zHeight.
	/// </summary>
	float _zHeight = 0.0F;


	// ***HELPERS

	public syvelinIGui3dItem item
	{
		get
		{
			return _base.item;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _base.text;
		}
	}
	public float zHeight
	{
		get
		{
			return _base.zHeight + _zHeight;
		}
	}
	public void Update()
	{
		update_presentation();
	}

	public string label
	{
		get
		{
			return _base.text.text;
		}
		set
		{
			_base.text.text = value;
		}
	}

	/// <summary>
	/// Builds the whole hierarchy once: root callbacks, the bar with its title text, back arrow and
	/// icon, the list, the separator chart and the option button. It must run before any member
	/// that touches these parts. Sizes and positions are only set by update_presentation, which
	/// runs from Update or from the screen and size callbacks hooked here.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		_base.onAwake(behaviour);
		_base.item.name = "popUp";
		syvelinIGui3dItem item = _base.item;
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;
		item.mesh.color = Gui3dSystem.skin.eveBackgroundColorB;
		item.mesh.texture = Gui3dSystem.skin.eveBackgroundTexture;
		// The vertical texture size is the number of rows that fit on screen. For example, a
		// screen height of 800 with a row height of 80 gives 10.
		item.mesh.textureSize = new Vector2(1, msScreen.AppHeight/msUtility.CalculateHeightRow(0.0F));

		_base.onGfxStateCallback += delegate(syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) {};

		text.anchor = TextAnchor.MiddleLeft;
		text.Update();

		// *** BAR
		_bar = Gui3dSystem.CreateButton();
		_bar.item.transform.parent = _base.item.transform;
		_bar.item.name = "bar";
		_bar.text.text = "";
		_bar.text.Update();
		_bar.onGfxStateCallback += onGfxState;
		_bar.item.mesh.texture = Gui3dSystem.skin.eveBarBackground;
		_bar.item.mesh.color = Gui3dSystem.skin.eveBarColor;

		_barText = Gui3dSystem.CreateText();
		_barText.item.name = "_barText";
		_barText.text.text = "";
		_barText.item.isInteractive = false;
		_barText.item.mesh.color = Color.clear;
		_barText.text.color = syvelinGui3dSystem.skin.textColor;
		_barText.item.transform.parent = _bar.item.transform;
		_barText.text.anchor = TextAnchor.MiddleLeft;
		_barText.text.overflow = false;
		_barText.Update();

		GameObject arrowBack = new GameObject("arrowBack");
		arrowBack.transform.parent = _bar.item.transform;
		_back = new syvelinGui3dMesh(0);
		_back.Init(arrowBack);
		_back.gameObject.name = "backArrow";
		_back.color = Gui3dSystem.skin.textColor;
		_back.texture = Gui3dSystem.skin.icons.texture;
		// The atlas entry holds the size in x,y and the offset in z,w. The right-arrow region's
		// UVs are rotated 180 degrees so it serves as the back arrow.
		Vector4 iconRight = Gui3dSystem.skin.icons.Get("arrow_right");
		_back.textureSize = new Vector2(iconRight.x, iconRight.y);
		_back.textureOffset = new Vector2(iconRight.z, iconRight.w);
		_back.RotateUV(180);
		_back.Update();

		// Any click on the bar counts as back. onClickBack listeners run first, and the root
		// object is destroyed afterwards only when closeOnClick is set.
		_bar.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			if(_onClickBack != null && _dispatchOnCloseEvent)
			{
				_onClickBack(this);
			}
			if(_closeOnClick)
			{
				GameObject.Destroy(_base.item.gameObject);
			}
		};

		_zHeight = _base.item.transform.localPosition.z;

		// *** ICON
		GameObject iconGO = new GameObject("icon");
		iconGO.transform.parent = _bar.item.transform;
		_icon = new syvelinGui3dMesh(0);
		_icon.Init(iconGO);

		_icon.gameObject.name = "icon";

		_icon.Update();

		// *** LIST
		_list = Gui3dSystem.CreateList();
		_list.item.transform.parent = _base.item.transform;
		_list.item.mesh.texture = null;
		_list.item.mesh.color = new Color(0,0,0,0);
		_list.item.name = "List";
		_list.horizontal = false;
		_list.scrollBar.item.isActive = false;
		_list.outline = false;
		_list.centerItems = true;
		_list.scrollable = false;

		_lines = new syvelinGui3dMeshChart(0);
		_lines.Init();
		_lines.gameObject.name = "_lines";
		_lines.gameObject.transform.parent = _bar.item.transform;
		_lines.gameObject.transform.Rotate(0,0,90);
		_lines.eType = EChartType.MixedLine;
		_lines.color = Color.grey;

		for(int ii = 0; ii < _linesColors.Length; ++ii)
		{
			_linesColors[ii] = Color.white;
			_linesPoints[ii] = Vector3.zero;
		}

		_optionButton = Gui3dSystem.CreateButton();
		_optionButton.item.name = "_optionButton";
		_optionButton.item.transform.parent = _bar.item.transform;
		_optionButton.item.isActive = false;
		// Switches the option button between the selected and normal appearances of the IconModel.
		// With no icon set, it keeps the clear, textureless look assigned at the end of onAwake.
		_optionButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
			{
				if(_optionIcon != null)
				{
					_optionButton.item.mesh.texture = _optionIcon.IconSelected;
					_optionButton.item.mesh.textureOffset = _optionIcon.IconSelectedTextureOffset;
					_optionButton.item.mesh.textureSize = _optionIcon.IconSelectedTextureSize;
					_optionButton.item.mesh.color = _optionIcon.IconSelectedTextureColor;
				}
			}
			else
			{
				if(_optionIcon != null)
				{
					_optionButton.item.mesh.texture = _optionIcon.Icon;
					_optionButton.item.mesh.textureOffset = _optionIcon.IconTextureOffset;
					_optionButton.item.mesh.textureSize = _optionIcon.IconTextureSize;
					_optionButton.item.mesh.color = _optionIcon.IconTextureColor;
				}
			}
		};


		_optionButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			if(_onClickOptionButton != null)
			{
				_onClickOptionButton(this);
			}
		};
		_optionButton.item.mesh.color = Color.clear;
		_optionButton.item.mesh.texture = null;
		_optionButton.item.mesh.scale = new Vector3(0.75F, 0.75F);
		_optionButton.text.text = "";
		_optionButton.text.Update();
	}

	/// <summary>
	/// Tear-down runs in this order: notify onClosePopUp while the parts still exist, remove all
	/// list items, release the chart, let the base clean up, then destroy the root object.
	/// </summary>
	public void onDestroy()
	{
		if(_onClosePopUp != null)
		{
			_onClosePopUp(this);
		}
		_list.RemoveAllItems(true);
		_lines.Term();
		_base.onDestroy();
		GameObject.Destroy(_base.item.gameObject);
	}

	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		syvelinIGui3dItem barTextItem = _barText.item;
		syvelinIGui3dItem optionButtonItem = _optionButton.item;
		syvelinIGui3dItem listItem = _list.item;
		GameObject backGO = _back.gameObject;
		syvelinIGui3dItem barItem = _bar.item;
		syvelinIGui3dItem baseItem = _base.item;

		// Copies the root's new layer to every part, including the raw back, icon and chart meshes
		// that are not items.
		barTextItem.layer = optionButtonItem.layer = listItem.layer = backGO.layer = barItem.layer = baseItem.layer = _lines.gameObject.layer = _icon.gameObject.layer = oObj.layer;
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	void onTransparencyChanged(float transparency)
	{
		syvelinIGui3dItem barTextItem = _barText.item;
		syvelinIGui3dItem optionButtonItem = _optionButton.item;
		syvelinIGui3dItem listItem = _list.item;
		syvelinGui3dMesh backMesh = _back;
		syvelinIGui3dItem barItem = _bar.item;
		syvelinIGui3dItem baseItem = _base.item;

		// Pushes one transparency value to every part, so the popup fades as a unit.
		barTextItem.transparency = optionButtonItem.transparency = listItem.transparency = backMesh.transparency = barItem.transparency = baseItem.transparency = _lines.transparency = _icon.transparency = transparency;
	}

	void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
	}

	/// <summary>
	/// Recomputes the whole layout from the root size and the row height R. Example: width 480,
	/// height 800, R 80 gives a bar of 480x80, a back arrow 20 wide, a 60x60 icon at x 410 and y
	/// -10, an option button at x 350, title text 400 wide with font size 24, and a list of 480x720
	/// starting at y -80.
	/// </summary>
	void update_presentation()
	{
		// *** Changed Standard Texture
		if(_centerMode)
		{
			_bar.item.isActive = false;
			item.mesh.color = new Color32(0,0,0, 200);
			item.mesh.texture = null;
			item.mesh.textureSize = Vector2.one;
		}
		else
		{
			_bar.item.isActive = true;
			item.mesh.color = Gui3dSystem.skin.eveBackgroundColorB;
			item.mesh.texture = Gui3dSystem.skin.eveBackgroundTexture;
			item.mesh.textureSize = new Vector2(1, msScreen.AppHeight/msUtility.CalculateHeightRow(0.0F));
		}

		if(!_customSize)
		{
			// Full-screen sizing followed by AlignToScreen keeps the popup covering the app area
			// after a screen change.
			_base.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
			_base.item.AlignToScreen(msScreen.AlignmentMode);
		}

		// The bar spans the popup width and is one row tall. The z of -0.04 keeps it in front of
		// the root mesh.
		_bar.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0.0F), _bar.item.size.z);
		_bar.item.transform.localPosition = new Vector3(_bar.item.transform.localPosition.x, _bar.item.transform.localPosition.y, -0.04f);



		// The back arrow is a quarter row wide and as tall as the bar's text bounds. The y offset
		// centres it vertically in the bar.
		_back.size = new Vector3(msUtility.CalculateHeightRow(0.0F)/4, _bar.text.textBounds.size.y, 0);
		_back.gameObject.transform.localPosition = new Vector3(0,-(_bar.item.size.y - _back.size.y)/2,-0.001f);

		_icon.size = new Vector3(_bar.item.size.y*0.75F, _bar.item.size.y*0.75F, 0);
		// The icon is 75% of the bar height and sits against the right edge with an R/8 margin.
		// With a bar of 480x80: 480 - 60 - 10 = 410.
		_icon.gameObject.transform.localPosition = new Vector3(_bar.item.size.x - _icon.size.x - (msUtility.CalculateHeightRow(0.0F)/8), -(_bar.item.size.y - _icon.size.y)/2,-0.001f);

		_back.Update();
		_icon.Update();

		// The title takes the bar width left after the icon and back arrow (480 - 60 - 20 = 400)
		// and starts just right of the arrow.
		_barText.item.size = new Vector3(_bar.item.size.x - _icon.size.x - _back.size.x, _bar.item.size.y);
		_barText.item.transform.localPosition = new Vector3(_back.size.x, -(_bar.item.size.y-_barText.item.size.y)/2, -0.003f);

		_barText.text.fontSize = msUtility.CalculateHeightRow(0.0F) * 0.3F;

		_barText.text.Update();

		if(!centerMode)
		{
			// Without center mode, the list fills the space under the bar: its height is the popup
			// height minus the bar height, and it is offset down by the bar height.
			_list.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _bar.item.size.y, 0);
			_list.item.transform.localPosition = new Vector3(0, -_bar.item.size.y, -0.001f);
		}
		else
		{
			_list.item.size = new Vector3(_base.item.size.x, _base.item.size.y, 0);
			// Here the list height equals the popup height, so the y offset evaluates to 0.
			_list.item.transform.localPosition = new Vector3(0, -(_base.item.size.y - _list.item.size.y)/2, -0.001f);
		}

		_optionButton.item.size = new Vector3(_bar.item.size.y*0.75F, _bar.item.size.y*0.75F, 0);
		// The option button sits immediately left of the icon, using the same margin. Example: 480
		// - 60 - 60 - 10 = 350.
		_optionButton.item.gameObject.transform.localPosition = new Vector3(_bar.item.size.x - _optionButton.item.size.x - _icon.size.x - (msUtility.CalculateHeightRow(0.0F)/8), -(_bar.item.size.y - _optionButton.item.size.y)/2,-0.001f);

		if(_oneItem)
		{
			// In one-item mode, each child is stretched to the full list size and moved to x,y 0
			// while keeping its own z.
			foreach(syvelinIGui3dBaseController child in _list.children)
			{
				child.item.size = _list.item.size;
				child.item.transform.localPosition = new Vector3(0,0, child.item.transform.localPosition.z);
				child.Update();
			}
		}
		else
		{
			// Element sizes
			foreach(syvelinIGui3dBaseController child in _list.children)
			{
				// Otherwise, each child takes the popup width but keeps its own height. Reorder
				// then restacks the children with those heights.
				child.item.size = new Vector3(_base.item.size.x, child.item.size.y);
				child.Update();
			}

			_list.Reorder(false);
			_list.Update();
		}


		_list.Update();

		// The separator runs from x 0 to the bar width at y equal to minus the bar height. These
		// are chart coordinates under the chart's 90-degree transform rotation.
		_linesPoints[0].x = 0;
		_linesPoints[0].y = -_bar.item.size.y;
		_linesPoints[1].x = _bar.item.size.x;
		_linesPoints[1].y = -_bar.item.size.y;

		_lines.SetMixedLine(_linesPoints, _linesColors);
		_lines.Update();


		item.mesh.Update();
	}

	//*** USER


	public void ClosePopUp(bool fireEvent = false)
	{
		// onClickBack fires only when fireEvent is true, and without the _dispatchOnCloseEvent
		// check the bar click applies. The root is destroyed whatever closeOnClick is set to.
		if(fireEvent)
		{
			if(onClickBack != null)
			{
				onClickBack(this);
			}
		}
			
		GameObject.Destroy(_base.item.gameObject);
	}

	public void setOptionIcon(IconModel icon)
	{
		// Applies the normal-state look immediately. A null icon leaves the button's current
		// appearance in place.
		_optionIcon = icon;
		if(_optionIcon != null)
		{
			_optionButton.item.mesh.texture = _optionIcon.Icon;
			_optionButton.item.mesh.textureOffset = _optionIcon.IconTextureOffset;
			_optionButton.item.mesh.textureSize = _optionIcon.IconTextureSize;
			_optionButton.item.mesh.color = _optionIcon.IconTextureColor;
		}
	}


	void setBlur()
	{
		// With effects on, the system's blurred render texture settings are applied only when
		// GetBluredTextureSetting returns true. The mesh and text colors change either way.
		// Without effects, the root gets 80% opaque black instead.
		if(msUtility.useFX)
		{
			int layer;
			RenderTexture renderTex;
			Vector2 offset;
			Vector2 scale;
			if( Gui3dSystem.GetBluredTextureSetting( _base, out layer, out renderTex, out offset, out scale ) )
			{
				_base.item.layer = layer;
				_base.item.mesh.textureRender = renderTex;
				_base.item.mesh.textureOffset = offset;
				_base.item.mesh.textureSize = scale;
			}

			_base.item.mesh.color = Color.white;

			_base.text.color = Color.black;
			_base.text.Update();
		}
		else
		{
			_base.item.mesh.color = new Color(0,0,0,0.8F);
			_base.text.Update();
		}
	}
}

/// <summary>
/// MonoBehaviour host that creates its controller at construction and forwards the Unity Awake and
/// OnDestroy messages to onAwake and onDestroy.
/// </summary>
public class syvelinGui3dEveRGBPro : MonoBehaviour
{
	syvelinGui3dEveRGBProController _controller = new syvelinGui3dEveRGBProController();

	public syvelinIGui3dEveRGBProController syvelinController
	{
		get { return _controller; }
	}

	void Awake()
	{
		// The host uses no OnGUI, so GUI layout is turned off before the controller builds its
		// parts.
		useGUILayout = false;
		_controller.onAwake(this);
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}

}
