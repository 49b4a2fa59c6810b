/*
 * Controller for a menu made of a base item, a centred text item, a title bar and a vertical list,
 * all parented under one GameObject. onAwake must run first: it creates every part that the
 * properties and methods use. Changes to the base item's screen, size, layer and transparency
 * arrive through callbacks. These either re-run update_presentation, which stacks the title bar
 * above the list, or copy the new value to the children. The list can be clipped to a crop camera
 * attached as a viewport.
 */
using System;
using UnityEngine;

public class syvelinGui3dMenuProController : syvelinIGui3dMenuProController, syvelinIGui3dBaseController
{
	public syvelinIGui3dItem item
	{
		get
		{
			return this._baseItem;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get
		{
			return this._textItem;
		}
	}
	public float zHeight
	{
		get
		{
			return this._zHeight;
		}
	}
	public string label
	{
		get
		{
			return this._titleBar.label;
		}
		set
		{
			this._titleBar.label = value;
		}
	}
	public float itemHeight
	{
		get
		{
			return this._itemHeight;
		}
		set
		{
			this._itemHeight = value;
		}
	}
	public int itemPixelHeight
	{
		get
		{
			// Stored as a float and truncated on read.
			return (int)this._itemPixelHeight;
		}
		set
		{
			this._itemPixelHeight = (float)value;
		}
	}
	public bool horizontal
	{
		get
		{
			return this._list.horizontal;
		}
		set
		{
			this._list.horizontal = value;
		}
	}
	public int itemsCount
	{
		get
		{
			return this._list.count;
		}
	}
	public syvelinIGui3dScrollBarProController scrollBar
	{
		get
		{
			return this._list.scrollBar;
		}
	}
	public syvelinIGui3dTitleBarProController titleBar
	{
		get
		{
			return this._titleBar;
		}
	}
	/// <summary>
	/// The new orthographic camera is parented to the base item, and the list is moved onto the
	/// camera's layer so that the crop camera sees it.
	/// </summary>
	public void CreateViewPort()
	{
		Camera camera = syvelinGui3dSystem.Create3dOrthographicCamera();
		camera.transform.parent = this._baseItem.transform;
		this._list.item.layer = camera.gameObject.layer;
		this._list.AttachCropCamera(camera);
	}
	public void DestroyViewPort()
	{
		// Destroys only the Camera component returned by the list. Nothing happens when no camera
		// is attached.
		Camera camera = this._list.DetachCropCamera();
		if (camera != null)
		{
			UnityEngine.Object.Destroy(camera);
		}
	}
	public void AddItem(syvelinIGui3dBaseController oItem)
	{
		this._list.AddItem(oItem, null, false);
	}
	public void RemoveAllItems()
	{
		this._list.RemoveAllItems(true);
	}
	/// <summary>
	/// Height is the title bar's height, when that bar is active, plus one itemHeight per item.
	/// Example: a 0.3 title, the default 0.25 item height and a count of 4 give 0.3 + 1.0 = 1.3.
	/// Width is kept and depth set to 0.
	/// </summary>
	public void BestFitFromCount(int count)
	{
		float titleHeight = (!this._titleBar.item.isActive) ? 0f : this._titleBar.item.size.y;
		this._baseItem.size = new Vector3(this._baseItem.size.x, titleHeight + this._itemHeight * (float)count, 0f);
		this._list.Update();
	}
	public void BestFitFromHeight(float height)
	{
		this._baseItem.size = new Vector3(this._baseItem.size.x, height, 0f);
		this._list.Update();
	}
	/// <summary>
	/// The layout is refreshed first, then the list is reordered and updated with the new sizes.
	/// </summary>
	public void Update()
	{
		this.update_presentation();
		this._list.Reorder(false);
		this._list.Update();
	}
	public syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback
	{
		get
		{
			return this._list.onSelectionChangedCallback;
		}
		set
		{
			this._list.onSelectionChangedCallback = value;
		}
	}
	public void onAwake(MonoBehaviour behaviour)
	{
		this._behaviour = behaviour;
		GameObject gameObject = this._behaviour.gameObject;
		this._baseItem = new syvelinGui3dItem();
		// The base item's callbacks are wired before any child exists, so this method must finish
		// before the size or layer changes.
		this._baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this, 0);
		this._baseItem.onScreenChangedCallback += this.onScreenChanged;
		this._baseItem.onLayerChangedCallback += this.onLayerChanged;
		this._baseItem.onSizeChangedCallback += this.onSizeChanged;
		this._baseItem.onTransparencyCallback += this.onTransparencyChanged;
		this._baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
		this._baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;
		// Each child sits a further 0.001 along negative z. The text is at -0.001, and the list
		// and title bar are both at -0.002. The final -0.003 is kept as the title bar's z base and
		// as zHeight.
		Vector3 vector = new Vector3(0f, 0f, -0.001f);
		this._textItem = new syvelinGui3dMeshText(0);
		this._textItem.Init();
		this._textItem.gameObject.name = "_textItem";
		this._textItem.text = "";
		this._textItem.anchor = TextAnchor.MiddleCenter;
		this._textItem.color = syvelinGui3dSystem.skin.textColor;
		this._textItem.gameObject.transform.parent = gameObject.transform;
		this._textItem.gameObject.transform.localPosition = vector;
		vector.z += -0.001f;
		this._list = syvelinGui3dSystem.Create3dList(false).syvelinController;
		this._list.item.name = "_list";
		this._list.item.transform.parent = gameObject.transform;
		this._list.item.transform.localPosition = vector;
		this._list.item.mesh.isEmpty = true;
		this._list.horizontal = false;
		this._titleBar = syvelinGui3dSystem.Create3dTitleBarPro().syvelinController;
		this._titleBar.label = "Menu";
		this._titleBar.item.name = "_titleBar";
		this._titleBar.item.transform.parent = gameObject.transform;
		this._titleBar.item.transform.localPosition = vector;
		vector.z += -0.001f;
		this._titleBarZ = vector.z;
		this._zHeight = vector.z;
	}
	public void onDestroy()
	{
		// The selection callback is cleared before the base item is terminated.
		this._list.onSelectionChangedCallback = null;
		this._baseItem.Term();
	}
	private void onScreenChanged(float w, float h)
	{
		this.update_presentation();
	}
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		GameObject gameObject = this._textItem.gameObject;
		int layer;
		// Propagates the new layer to the title bar, the list and the text.
		this._titleBar.item.layer = (layer = (this._list.item.layer = oObj.layer));
		gameObject.layer = layer;
	}
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		this.update_presentation();
	}
	private void onTransparencyChanged(float transparency)
	{
		syvelinGui3dMeshText textItem = this._textItem;
		// Propagates the new transparency to the title bar, the list and the text.
		this._titleBar.item.transparency = (this._list.item.transparency = transparency);
		textItem.transparency = transparency;
	}
	private void update_presentation()
	{
		// The text is fitted to the whole base size before the title bar and list are laid out.
		this._textItem.containerSize = this._baseItem.size;
		this._textItem.Update();
		Vector3 size = this._baseItem.size;
		Vector3 localPosition = this._textItem.transform.localPosition;
		localPosition.x = 0f;
		// An active title bar sits at y 0 with the skin's bar height, and the list starts just
		// below it. Example: a base height of 2 and a bar of 0.3 put the list at y -0.3 with
		// height 1.7. With no bar, the list fills the base.
		if (this._titleBar.item.isActive)
		{
			localPosition.y = 0f;
			localPosition.z = this._titleBarZ + this._list.zHeight;
			size.y = syvelinGui3dSystem.skin.titelBarHeight;
			this._titleBar.item.size = size;
			this._titleBar.item.transform.localPosition = localPosition;
			localPosition.y -= size.y;
		}
		else
		{
			localPosition.y = 0f;
		}
		size.y = this._baseItem.size.y - -localPosition.y;
		this._list.item.size = size;
		// The list keeps its own z and only takes the new x and y.
		localPosition.z = this._list.item.transform.localPosition.z;
		this._list.item.transform.localPosition = localPosition;
	}
	private MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dTitleBarProController _titleBar;
	private syvelinIGui3dListProController _list;
	private float _zHeight;
	private float _titleBarZ;
	private float _itemPixelHeight;
	/// <summary>
	/// Default per-item height that BestFitFromCount uses.
	/// </summary>
	private float _itemHeight = 0.25f;
}
