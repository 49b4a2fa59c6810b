/*
 * Wraps a row item and adds a dropdown selector, plus an invisible button laid over the dropdown
 * that takes clicks only in timer mode. `onAwake` must run first: it builds the row, creates the
 * dropdown and the overlay button as its children, and subscribes to the row's screen, layer, size
 * and transparency events. Those events and the `IsHide`/`IsDisable` setters funnel into
 * `update_presentation`, which lays both children out for the row's visual style.
 * `update_presentation` then applies hide, disable and interactivity state.
 * `_isDropDownInteractive` carries the wanted interactivity across each re-layout, because the
 * disabled state overrides it and it has to be restored afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveDynamicProController : syvelinIGui3dEveDynamicProController, syvelinIGui3dBaseController
{
	public int selectedItem
	{
		get
		{
			return _dropDown.selectedItem;
		}
		set
		{
			_dropDown.selectedItem = value;
		}
	}
	public int countItems
	{
		get
		{
			return _dropDown.countItems;
		}
	}
	/// <summary>
	/// Clears the dropdown's list and updates it straight away, so the shown list does not keep the
	/// removed entries until the next `Update`.
	/// </summary>
	public void ClearAllItems()
	{
		_dropDown.ClearAllItems();
		_dropDown.Update();
	}
	public void AddItem(string name)
	{
		_dropDown.AddItem(name);
	}
	public void AddItem(string name,Color color)
	{
		_dropDown.AddItem(name,color);
	}
	public void AddItem(string name,Texture2D texture,Vector4 textureTransform)
	{
		_dropDown.AddItem(name,texture,textureTransform);
	}
	public void AddItem(string name,Color color,Texture2D texture,Vector4 textureTransform)
	{
		_dropDown.AddItem(name,color,texture,textureTransform);
	}
	/// <summary>
	/// Hides the arrow and makes the dropdown mesh transparent, or the reverse. A later re-layout
	/// in row style turns the arrow back on, and icon or summary style turns it off whatever was
	/// set here.
	/// </summary>
	public void DisableDropDownArrow(bool disable)
	{
		_dropDown.Arrow.item.isActive = disable == false;
		_dropDown.item.mesh.isTrasparent = disable;
	}
	public syvelinGui3dEveDynamicProEvent onSelectionChangedCallback
	{
		get
		{
			return _onSelectionChangedCallback;
		}
		set
		{
			_onSelectionChangedCallback = value;
		}
	}
	public syvelinGui3dDropDownProController.Item GetItem(int index)
	{
		return _dropDown.GetItem(index);
	}
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	public syvelinGui3dEveRowProController baseItemRow
	{
		get
		{
			return _baseItem;
		}
	}
	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem.item;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _baseItem.text;
		}
	}
	public bool isReadOnly
	{
		get
		{
			// Read-only is read back from the dropdown's interactivity.
			return _dropDown.item.isInteractive == false;
		}
		// Besides the live flag, the wanted interactivity is stored in `_isDropDownInteractive`,
		// because `update_presentation` reapplies that stored value whenever the control is not
		// disabled. The arrow is shown only while the dropdown accepts input.
		set
		{
			_dropDown.item.isInteractive = value == false;
			_isDropDownInteractive = value == false;
			if (_dropDown.item.isInteractive == false)
			{
				_dropDown.Arrow.item.isActive = false;
			}
			else
			{
				_dropDown.Arrow.item.isActive = true;
			}
		}
	}

	public bool isFeedbackBarVisible
	{
		get
		{
			return _baseItem.isFeedbackBarVisible;
		}
		set
		{
			_baseItem.isFeedbackBarVisible = value;
		}
	}
	public bool isArrowSubMenuVisible
	{
		get
		{
			return _baseItem.isArrowSubMenuVisible;
		}
		set
		{
			_baseItem.isArrowSubMenuVisible = value;
		}
	}
	public float zHeight
	{
		get
		{
			return _zHeight;
		}
	}

	public syvelinGui3dEveRowProEvent onClickedCallback
	{
		get
		{
			return _onClickedCallback;
		}
		// Removes the previous handler from the row before adding the new one, so assigning twice
		// does not leave both subscribed. Assigning null just unsubscribes.
		set
		{
			_baseItem.onClickedCallback -= _onClickedCallback;
			_onClickedCallback = value;
			_baseItem.onClickedCallback += value;
		}
	}

	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		get
		{
			return _onClickComponentCallback;
		}
		set
		{
			_onClickComponentCallback = value;
		}
	}

	/// <summary>
	/// Re-lays out first, which already updates the dropdown once, then updates the dropdown again.
	/// </summary>
	public void Update()
	{
		update_presentation();
		_dropDown.Update();
	}
	public bool IsHide
	{
		get
		{
			return _isHide;
		}
		// Acts only on a real change; the row is told first so that the re-layout sees the new
		// hidden state.
		set
		{
			if (_isHide != value)
			{
				_isHide = value;
				_baseItem.IsHide = value;
				update_presentation();
			}
		}
	}
	public bool IsDisable
	{
		get
		{
			return _isDisable;
		}
		set
		{
			if (_isDisable != value)
			{
				_isDisable = value;
				_baseItem.IsDisable = value;
				update_presentation();
			}
		}
	}
	public bool useTimerUI
	{
		get
		{
			return _useTimerUI;
		}
		set
		{
			_useTimerUI = value;
		}
	}
	/// <summary>
	/// Timer mode swaps which child takes input: the overlay button becomes interactive and the
	/// dropdown stops opening. The stored dropdown interactivity is switched too, so a later
	/// re-layout keeps this state.
	/// </summary>
	public bool isTimerMode
	{
		get
		{
			return _isTimerMode;
		}
		set
		{
			_isTimerMode = value;
			_dropDownOverButton.item.isInteractive = value;
			_dropDown.item.isInteractive = (value == false);
			_isDropDownInteractive = (value == false);
		}
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;
		// Starting overflow scale for the row label; row-style layout recomputes it from the
		// dropdown width.
		_baseItem.overflowScale = new Vector3(0.45f,1.0f);
		// Depth offset of both children in front of the row; it is also stored as `zHeight` at the
		// end.
		var newPos = new Vector3(0, 0, -0.001f);
		_dropDown = syvelin.Unity.Gui.System.CreateDropDown();
		_dropDown.item.name = "_dropDown";
		// Parenting to the row makes the dropdown move, show and hide with it. Only z is
		// overridden, so x and y keep their defaults until the first layout.
		_dropDown.item.gameObject.transform.parent = _baseItem.item.gameObject.transform;
		_dropDown.item.gameObject.transform.localPosition = new Vector3(_dropDown.item.gameObject.transform.localPosition.x,_dropDown.item.gameObject.transform.localPosition.y, newPos.z);
		_dropDown.item.mesh.texture = null;
		_dropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;

		// Re-raises the dropdown's selection change with this controller as sender, so listeners
		// never see the inner dropdown.
		_dropDown.onSelectionChangedCallback += (syvelinIGui3dDropDownProController sender) => 
		{
			if (_onSelectionChangedCallback != null)
			{
				_onSelectionChangedCallback(this);
			}
		};
		_dropDown.item.mesh.cornerMask = 15;
		_dropDown.item.mesh.cornerRadius = 0.01f;
		_dropDown.item.mesh.cornerResolution = 10;
		_dropDown.item.mesh.Update();
		
		
		
		// The overlay button shares the dropdown's x and y and has an empty mesh and no text, so
		// it is invisible. It starts non-interactive and becomes active only through
		// `isTimerMode`.
		_dropDownOverButton = syvelin.Unity.Gui.System.CreateButton();
		_dropDownOverButton.item.name = "_dropDownOverButton";
		_dropDownOverButton.item.gameObject.transform.parent = _baseItem.item.gameObject.transform;
		_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3(_dropDown.item.gameObject.transform.localPosition.x,_dropDown.item.gameObject.transform.localPosition.y, newPos.z);
		_dropDownOverButton.item.mesh.isEmpty = true;
		_dropDownOverButton.item.isInteractive = false;
		_dropDownOverButton.text.text = "";
		_dropDownOverButton.text.Update();
		// A click is forwarded only in timer mode; otherwise it is dropped even if a component
		// callback is set.
		_dropDownOverButton.onClickedCallback += (syvelinIGui3dButtonProController sender) => 
		{
			if(_isTimerMode)
			{
				if(_onClickComponentCallback!=null)
				{
					_onClickComponentCallback();
				}
			}
		};
		_zHeight = newPos.z;
	}
	
	public void onDestroy()
	{
		_baseItem.onDestroy();
	}
	
	void onScreenChanged(float w,float h)
	{
		update_presentation();
	}
	
	/// <summary>
	/// Keeps the dropdown on the same render layer as the row whenever the row moves layers.
	/// </summary>
	void onLayerChanged(GameObject oObj,int previousLayer)
	{
		_dropDown.item.layer = oObj.layer;
	}
	
	void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}

	/// <summary>
	/// When disabled, the row's transparency is pushed toward 1 by the skin's disable factor. For
	/// example, transparency 0.2 with factor 0.5 gives 1 − 0.8 × 0.5 = 0.6. When enabled, the value
	/// is copied through unchanged.
	/// </summary>
	void onTransparencyChanged(float transparency)
	{
		if(_isDisable)
		{
			_dropDown.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
		}
		else
		{
			_dropDown.item.transparency = transparency;
		}
	}

	void update_presentation()
	{
		switch (item.eVisualStyle) 
		{
		// Row style puts the dropdown in the right half, bottom-aligned, with a quarter row height
		// of margin. For example, size (1.0, 0.2) with row height 0.2 gives a width of 0.5 − 0.05
		// = 0.45 and a height of 0.1, at x = 1.0 − 0.45 − 0.05 = 0.5 and y = −0.1 + 0.05 = −0.05.
		case syvelinGui3dItem.EVisualStyle.RowStyle:
		{
			if(_dropDown.Arrow.item.isActive==false)
			{
				_dropDown.Arrow.item.isActive = true;
			}
			Vector3 s = _baseItem.item.size;
			_dropDown.item.size = new Vector3(s.x * 0.06f, s.x * 0.06f,0);
			_dropDown.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
			_dropDown.text.Update();
			Vector3 tmpLocPos= _dropDown.item.gameObject.transform.localPosition;
			_dropDown.item.size = new Vector3(s.x / 2.0f - msUtility.CalculateHeightRow() / 4.0f, s.y / 2.0f ,0);
			_dropDown.item.gameObject.transform.localPosition = new Vector3(s.x - _dropDown.item.size.x - msUtility.CalculateHeightRow() / 4.0f, -s.y / 2.0f + _dropDown.item.size.y / 2.0f,tmpLocPos.z);
			
			// The overlay button copies the dropdown's rectangle. It sits a further 0.002 along z
			// from the dropdown, so the two never share a depth.
			_dropDownOverButton.item.size = new Vector3(s.x / 2.0f - msUtility.CalculateHeightRow() / 4.0f, s.y / 2.0f ,0);
			_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3(s.x - _dropDownOverButton.item.size.x - msUtility.CalculateHeightRow() / 4.0f, -s.y / 2.0f + _dropDownOverButton.item.size.y / 2.0f,tmpLocPos.z-0.002f);
			
			
			// The label's overflow scale is recomputed from its own x offset and the dropdown's
			// new width against the row width, so this must follow the resize above.
			List<float> j = new List<float>();
			j.Add(_baseItem.text.offset.x);
			j.Add(_dropDown.item.size.x);
			_baseItem.overflowScale = msUtility.TextOverFlowScale (j, _baseItem.item.size.x);
			_baseItem.text.Update();
		}
			break;
		case syvelinGui3dItem.EVisualStyle.IconStyle:
		{
			// Without the timer UI, the dropdown becomes a clear square of the row height, centred
			// horizontally, with no arrow. For example, size (1.0, 0.4) puts it at x = (1.0 − 0.4)
			// / 2 = 0.3 and y = 0.
			if(_useTimerUI==false)
			{
				Vector3 s = _baseItem.item.size;
				_dropDown.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
				_dropDown.text.Update();
				_dropDown.item.mesh.color = Color.clear;
				_dropDown.item.mesh.Update();
				Vector3 tmpLocPos = _dropDown.item.gameObject.transform.localPosition;
				_dropDown.item.size = new Vector3(s.y, s.y,0);
				_dropDown.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDown.item.size.x) / 2.0f, -s.y / 2.0f + _dropDown.item.size.y / 2.0f,tmpLocPos.z);
				if(_dropDown.Arrow.item.isActive==true)
				{
					_dropDown.Arrow.item.isActive = false;
				}
				
				_dropDownOverButton.item.size = new Vector3(s.y, s.y,0);
				_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDownOverButton.item.size.x) / 2.0f, -s.y / 2.0f + _dropDownOverButton.item.size.y / 2.0f, tmpLocPos.z-0.002f);
			}
			else
			{
				// With the timer UI, the dropdown is five-sixths of the row wide and half as tall,
				// centred and bottom-aligned. For example, size (1.2, 0.4) gives (1.0, 0.2) at x =
				// 0.1 and y = −0.1. Its colour and arrow are left as they were.
				Vector3 s = _baseItem.item.size;
				_dropDown.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
				_dropDown.text.Update();
				Vector3 tmpLocPos = _dropDown.item.gameObject.transform.localPosition;
				_dropDown.item.size = new Vector3(s.x-s.x/6.0f, s.y/2.0f,0);
				_dropDown.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDown.item.size.x) / 2.0f, -s.y / 2.0f + _dropDown.item.size.y / 2.0f,tmpLocPos.z);
				
				_dropDownOverButton.item.size = new Vector3(s.x-s.x/6.0f, s.y/2.0f,0);
				_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDownOverButton.item.size.x) / 2.0f, -s.y / 2.0f + _dropDownOverButton.item.size.y / 2.0f, tmpLocPos.z-0.002f);
			}
		}
			break;
		// Summary style uses the same clear square, centred and arrowless, as icon style without
		// the timer UI.
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
		{
			Vector3 s = _baseItem.item.size;
			_dropDown.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
			_dropDown.text.Update();
			_dropDown.item.mesh.color = Color.clear;
			_dropDown.item.mesh.Update();
			Vector3 tmpLocPos = _dropDown.item.gameObject.transform.localPosition;
			_dropDown.item.size = new Vector3(s.y, s.y,0);
			_dropDown.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDown.item.size.x) / 2.0f, -s.y / 2.0f + _dropDown.item.size.y / 2.0f,tmpLocPos.z);
			_dropDownOverButton.item.size = new Vector3(s.y, s.y,0);
			_dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDownOverButton.item.size.x) / 2.0f, -s.y / 2.0f + _dropDownOverButton.item.size.y / 2.0f, tmpLocPos.z-0.002f);
			if(_dropDown.Arrow.item.isActive==true)
			{
				_dropDown.Arrow.item.isActive = false;
			}
		}
			break;
		}

		// Hiding is done through mesh transparency of the dropdown and its icon, not by
		// deactivating them.
		if (_isHide) 
		{
			_dropDown.item.mesh.isTrasparent = true;
			_dropDown.icon.item.mesh.isTrasparent = true;
		} 
		else
		{
			_dropDown.item.mesh.isTrasparent = false;
			_dropDown.icon.item.mesh.isTrasparent = false;
		}
		
		// Disabled always blocks the dropdown and scales its transparency as in
		// `onTransparencyChanged`. Enabled restores the stored interactivity set by `isReadOnly`,
		// `isTimerMode` or `DisableAllInteraction`.
		if(_isDisable)
		{
			_dropDown.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
			_baseItem.IsDisable = IsDisable;
			_dropDown.item.isInteractive = false;
		}
		else
		{
			_dropDown.item.transparency = _baseItem.item.transparency;
			_baseItem.IsDisable = IsDisable;
			_dropDown.item.isInteractive = _isDropDownInteractive;
		}
		
		_dropDown.Update();
		_baseItem.item.eVisualStyle = item.eVisualStyle;
		_baseItem.Update();
	}

	/// <summary>
	/// Also updates the stored dropdown interactivity, so the next re-layout does not switch the
	/// dropdown back on.
	/// </summary>
	public void DisableAllInteraction(bool value)
	{
		item.isInteractive = !value; 
		_dropDown.item.isInteractive = !value;
		_isDropDownInteractive = !value;
	}
	
	private MonoBehaviour _behaviour;
	private syvelinIGui3dDropDownProController _dropDown;
	private syvelinIGui3dButtonProController _dropDownOverButton;
	private syvelinGui3dEveDynamicProEvent _onSelectionChangedCallback;
	private float _zHeight;
	private syvelinGui3dEveRowProEvent _onClickedCallback;
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
	private bool _isHide;
	private bool _isDisable;
	private bool _useTimerUI;
	private bool _isTimerMode;
	/// <summary>
	/// Starts true, so the dropdown accepts input until read-only, timer mode or
	/// `DisableAllInteraction` says otherwise.
	/// </summary>
	private bool _isDropDownInteractive = true;
}
