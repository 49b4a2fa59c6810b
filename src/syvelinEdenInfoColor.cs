/*
 * Shows a byte parameter as a non-interactive colored indicator. Each received frame stores the
 * byte and redraws. The byte selects the button's graphic state, and when that state is not
 * colored, keys 0 and 1 are tinted with syvelinColor0 or syvelinColor1. While the controller waits
 * for a response, refresh_status dims the mesh and the text instead of redrawing. The background
 * item mirrors the button's size and is shown only when enableCircle is set.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinEdenInfoColor:MonoBehaviour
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
	/// Last received byte, used as the graphic-state key and to pick the tint.
	/// </summary>
	private byte _value = 0;
	
	//----------------------------------------

	public Color syvelinColor0 = Color.white;
	public Color syvelinColor1 = Color.white;
	
	//======================================== MonoBehaviour delegates
	
	private void Awake()
	{
		useGUILayout = false;

		//---		

		_edenController.onDataCallback += syvelin_eden_OnData;
		
		//---	

		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		// Display only: the button takes no input, and no click callback is wired.
		_btn.item.isInteractive = false;
		
		//---

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		// Background child sits 0.01 off on local z, starts inactive, and copies each size change
		// of the button.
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
			// Updates the hide and interactive flags before redrawing; only the hide flag is read
			// in refresh_gui.
			_componentGui.SetHideData(prmID, value);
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
		// A frame replaces the value outright; there is no check that it fits a defined state.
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
		// Dims mesh and text alike to 0.25 alpha; refresh_gui restores both to 1.
		color.a = textColor.a = 0.25f;
		_btn.item.mesh.color = color;
		_btn.text.color = textColor;
	}
	
	//---
	
	private void refresh_gui()
	{
		int key = _value;
		
		//restore alpha after waiting state
		Color fullColor = _btn.item.mesh.color;
		Color fullTextColor = _btn.text.color;
		fullColor.a = fullTextColor.a = 1f;
		_btn.item.mesh.color = fullColor;
		_btn.text.color = fullTextColor;
		
		// A key without a graphic state skips the state, the background and the tint, so the
		// previous look stays except for alpha.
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
					// The colored state keeps the mesh white and moves its color to the
					// background.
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

		// A colored state takes priority over syvelinColor0/1.
		if(state != null && !state.isColored)
		{
			// The tint also replaces the restored alpha with the Inspector color's own alpha. For
			// value 1 with a plain state, syvelinColor1 wins; keys 2 and above keep the state's
			// color.
			switch(key)
			{
				case 0: _btn.item.mesh.color = syvelinColor0; break;
				case 1: _btn.item.mesh.color = syvelinColor1; break;
			}
		}
		
		//----

		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
				// Hidden mode deactivates the item outright, unlike the transparent-only Hidden in
				// syvelinEdenHDScenario.
				_btn.item.isActive = false;
				break;
				
			default:
				// Setting isActive from isHide here also reactivates an item that an earlier
				// Hidden mode switched off.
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
