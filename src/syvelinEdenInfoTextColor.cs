/*
 * Shows a byte parameter by switching graphic states on both the button mesh and its text, without
 * changing the text content. Each frame stores the byte and redraws through refresh_status, or
 * only dims while a response is pending. refresh_gui first lays out the text for TextOnly or
 * default mode, then applies mesh state, background and text state for the key, then the hide
 * flag. The background item copies the button's size and is shown only when enableCircle is set.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinEdenInfoTextColor:MonoBehaviour
{
	//======================================== public properties set / get

	public syvelinIEdenParameterController syvelinIEdenParameterController
	{
		get{return _edenController;}
	}
	
	//----------------------------------------
	
	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{return _componentGui;}
	}
	
	//======================================== private properties

	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	
	//----------------------------------------
	
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	/// <summary>
	/// Last received byte, used as the key for both the mesh and the text graphic state.
	/// </summary>
	private byte _value = 0;

	//======================================== MonoBehaviour delegates
	
	private void Awake()
	{
		useGUILayout = false;
		
		//---		

		_edenController.onDataCallback += syvelin_eden_OnData;
		
		//---
		
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		// Display only; no click callback is attached.
		_btn.item.isInteractive = false;
		
		//---

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, (float)0.01);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize) 
		{
			_background.item.size = newSize;
		};
		_background.item.isActive = false;
		
		//---
		
		_componentGui.onViewCallback += delegate(uint prmID, object value) 
		{
			_componentGui.SetHideData(prmID, value);
			// Refreshes the hide and interactive flags; only the hide flag is read here.
			_componentGui.SetInteractiveData(prmID, value);
			refresh_status();
		};
		
		//---
	}
	
	//------------------------------
	
	private void Start()
	{
		refresh_gui();
	}

	//------------------------------
	
	private void Update()
	{
	}
	
	//------------------------------
	
	private void OnEnable()
	{
		refresh_status();
	}
	
	//---
	
	private void OnDisable()
	{
	}
	
	//======================================== Eden protocol data

	private void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		// Frames replace the value without checking that a state exists for it.
		byte value = iFrame.GetAsUChar();
		
		_value = value;
		
		//---
		
		refresh_status();
	}
	
	//======================================== private methods

	private void waiting_state()
	{
		//alpha text
		Color color = _btn.item.mesh.color;
		Color textColor = _btn.text.color;
		// Dims mesh and text together; unlike InfoText's refresh_gui, this refresh_gui never
		// restores alpha itself, so full alpha depends on the states applied below.
		color.a = textColor.a = 0.25f;
		_btn.item.mesh.color = color;
		_btn.text.color = textColor;
	}
	
	//---
	
	private void refresh_gui()
	{
		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.TextOnly:
				// TextOnly empties the mesh and makes the background transparent, leaving only the
				// text visible.
				_btn.item.mesh.isEmpty = true;
				_btn.item.isInteractive = false;
				_btn.item.mesh.Update();
				_btn.text.anchor = TextAnchor.UpperLeft;
				_btn.text.offset = Vector3.zero;
				_background.item.mesh.isTrasparent = true;
				break;
				
			default:
				// Unlike syvelinEdenInfoText, the default case leaves isEmpty and background
				// transparency as they were, so after a TextOnly pass they stay set.
				_btn.text.anchor = TextAnchor.LowerCenter;
				_btn.text.offset = new Vector3(0, -_btn.text.textBounds.size.y, 0);
				break;
		}
		
		// The text is updated after the anchor and offset change so its layout takes them into
		// account.
		_btn.text.Update();
	
		//---
		
		int key = _value;
		
		// A missing mesh state for the key leaves the mesh and background untouched.
		syvelinGui3dMeshGraphicState state = _btn.item.mesh.GetGraphicState(key);
		if(state != null)
		{
			_btn.item.mesh.SetGraphicState(key);
			
			//----
			
			_background.item.isActive = _componentGui.enableCircle;
			if(_componentGui.enableCircle)
			{
				if(state.isColored) 
				{
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color = new Color(state.color.r, state.color.g, state.color.b, 
						syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}
		
		// The text state is checked on its own. For a key with a text state but no mesh state,
		// only the text changes.
		if(_btn.text.GetGraphicState(key) != null)
		{
			_btn.text.SetGraphicState(key);
		}
		
		//----
			
		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
				_btn.item.isActive = false;
				break;
				
			default:
				// Clearing isHide reactivates an item that an earlier Hidden mode switched off.
				_btn.item.isActive = !_componentGui.isHide;
				break;
		}
	}
	
	//---
	
	private void refresh_status()
	{
		if(_edenController.waitingResponse)
		{
			waiting_state();
		}
		else
		{
			refresh_gui();
		}
	}
}
