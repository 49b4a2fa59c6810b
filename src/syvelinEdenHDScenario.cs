/*
 * Drives a clickable 3D button from a single byte parameter that is exchanged through a
 * syvelinEdenParameterController. Incoming frames store the byte in _value. A click, or a
 * selection in the child buttons box, sends 1 back. Awake wires the data callback, the click
 * callback, a buttons box and a background item, and the background copies every size change of
 * the button. Frames, sends and view-data changes all pass through refresh_status, which dims the
 * button while a response is pending and otherwise redraws it through refresh_gui. In refresh_gui,
 * _value chooses the button's graphic state.
 */
using syvelin.Unity;
using UnityEngine;
using System.Collections;
using syvelin.Unity.Gui;

public class syvelinEdenHDScenario:MonoBehaviour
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
	
	//---

	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinIGui3dButtonsBoxController _controller;
	/// <summary>
	/// Last byte received or sent; refresh_gui uses it as the key of the button's graphic state.
	/// </summary>
	private byte _value = 0;
	
	//======================================== public properties

	public class State
	{
		public bool isColored = false;
		public Texture2D texture;
		public Vector2 textureOffset = Vector2.zero;
		public Vector2 textureSize = Vector2.zero;
		public Color color = Color.white;
		public Color textColor = Color.white;
	}
	
	//======================================== MonoBehaviour delegates

	private void Awake()
	{
		// Turns off Unity's GUILayout pass for this component; everything is drawn through the 3D
		// GUI items.
		useGUILayout = false;
		
		//---		
		
		_edenController.onDataCallback += syvelin_eden_OnData;
		
		//---
		
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		// Needs a syvelinGui3dButton on the same GameObject; its click callback is the only entry
		// for user input besides the box.
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		
		//---

		syvelinGui3dButtonsBox container = syvelinGui3dSystem.Create3dButtonsBox();
		container.transform.parent = transform;
		// The box is parented to this object and placed one unit past the main camera's z
		// position.
		container.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		
		_controller = container.syvelinController;
		// The id passed to the select callback is ignored later, so every entry of the box has the
		// same effect.
		_controller.onSelectCallback += syvelin_OnBox_Select;
		
		_controller.text.text = name;
		
		_controller.item.layer = _btn.item.layer; //force same layer
		
		//---

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		// The background is a child of this object, offset 0.01 on local z so it does not share
		// the button's plane.
		_background.item.transform.localPosition = new Vector3(0, 0, (float)0.01);
		// The background never takes input and stays inactive until refresh_gui sees enableCircle
		// set and a matching graphic state.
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
			// View data first updates the hide and interactive flags that refresh_gui reads, then
			// triggers a redraw.
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);
			refresh_status();
		};
		
		//---
	}
	
	//------------------------------
	
	private void Start()
	{
		//---
		
		_controller.item.size = _controller.bestFitSize;
		_controller.item.isActive = false;
		
		refresh_gui();
	}
	
	//------------------------------
	
	private void Update()
	{
	}
	
	//------------------------------
	
	private void OnEnable()
	{
		// Unity calls OnEnable before Start on the first enable, so this first redraw happens
		// before the box is sized.
		refresh_status();
	}
	
	//---
	
	private void OnDisable()
	{
	}
	
	//======================================== box callback
	
	private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn,int id)
	{
		// Any selection in the box sends 1, the same value a direct click sends in Classic and
		// Hidden modes.
		set_value(1);
		
		// Stops an earlier fade so two coroutines never write the same alpha.
		StopAllCoroutines();
		StartCoroutine("co_fade_out", oBtn);
	}
	
	//======================================== callbacks
	
	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		// In read-only mode the click is ignored entirely: no deselect, no send and no blur.
		if(_componentGui.readOnly)
		{
			return;
		}
		
		//---
	
		_controller.DeselectAll();
			
		//---
			
		switch(_componentGui.viewMode)
		{
			// Classic and Hidden send the value at once; only Modal defers the send until a box
			// entry is chosen.
			case syvelinEEdenConponentGuiViewMode.Classic:
				set_value(1);
				break;
				
			case syvelinEEdenConponentGuiViewMode.Hidden:
				set_value(1);
				break;
				
			case syvelinEEdenConponentGuiViewMode.Modal:
				_controller.item.gameObject.SetActive(true);
				_controller.text.text = name;
				
				_controller.item.size = _controller.bestFitSize;
				
				//reset parent transform scale
				Vector3 scale = _controller.item.transform.lossyScale;
				Vector3 local = _controller.item.transform.localScale;
				// Dividing by the lossy scale cancels the parents' scale: with a parent scale of
				// 2, the lossy scale is 2, the local scale 1 becomes 0.5, and the world scale ends
				// at 1.
				local.x /= scale.x; local.y /= scale.y; local.z /= scale.z;
				_controller.item.transform.localScale = local;
				
				_controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				
				//----
				
				Vector3 c = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				// Offsets the box's origin half its width left of and half its height above the
				// button's renderer center. For a center of (4,2) and a size of (2,1), it is
				// placed at (3,2.5,0).
				_controller.item.transform.position = new Vector3(c.x - _controller.item.size.x*0.5f, c.y + _controller.item.size.y*0.5f, 0);
				
				_controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				
				Vector3 p = _controller.item.transform.position;
				// Resets z after alignment so the box ends on the z = 0 plane.
				p.z = 0;
				_controller.item.transform.position = p;
				
				// When focus is lost, syvelin_OnLostFocus hides the box and redraws.
				syvelinGui3dSystem.ShowModalRegionUnder(_controller.item, true, false, syvelin_OnLostFocus);
				break;
		}

		// The blur runs for every click that is not read-only, including Classic and Hidden, where
		// the box stays hidden.
		syvelinGui3dSystem.SetBlurredBackground(_controller.item);
	}
	
	//------------------------------
	
	private void syvelin_OnLostFocus()
	{
		_controller.item.isActive = false;
		refresh_gui();
	}
	
	//======================================== Eden protocol data

	private void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		// The frame is read as one unsigned byte (0 to 255).
		byte value = iFrame.GetAsUChar();
		
		_value = value;
		
		//---
		
		refresh_status();
	}
	
	//======================================== private methods

	private void set_value(byte value)
	{
		// The value is stored before sending, so the redraw below uses it even while the waiting
		// flag keeps the button dimmed.
		_value = value;
		
		//---
		
		_edenController.SendValue(_value);

		//---
		
		refresh_status();
	}
	
	//---
	
	private void waiting_state()
	{
		//alpha text
		Color color = _btn.item.mesh.color;
		// Only alpha changes, to 0.25. The next refresh_gui sets it back to 1.
		color.a = 0.25f;
		_btn.item.mesh.color = color;
	}
	
	//---
	
	private void refresh_gui()
	{
		int key = _value;
		
		// With no graphic state for the key, the state and background are left as they are, but
		// alpha and the view-mode flags are still applied.
		syvelinGui3dMeshGraphicState state = _btn.item.mesh.GetGraphicState(key);
		if(state != null)
		{
			_btn.item.mesh.SetGraphicState(key);
			
			//----
			
			_background.item.isActive = _componentGui.enableCircle;
			if(_componentGui.enableCircle)
			{
				// A colored state paints the background in the state's RGB with the skin's
				// background alpha and keeps the button mesh white.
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
		
		//alpha text
		Color color = _btn.item.mesh.color;
		color.a = 1;
		_btn.item.mesh.color = color;
		
		//----
			
		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
				// Hidden makes both meshes transparent but leaves isInteractive as it was.
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
				break;
				
			default:
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
				_btn.item.isInteractive = _componentGui.isInteractive;
				
				if(!_componentGui.isInteractive)
				{
					// The disabled color replaces any state or white color set above, including
					// its alpha of 1.
					_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				}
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
	
	//------------------------------
	
	IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn)
	{
		// Alpha falls from 1 at 3 per second, so the fade lasts about a third of a second. At 60
		// fps each frame removes about 0.05, which takes roughly 20 frames.
		Color oColorMesh = oBtn.item.mesh.alphaColor;
	
		float alpha = 1.0f;
		float speed = 3.0f;
		
		while(alpha > 0) 
		{  
			alpha -= (Time.deltaTime * speed); 

			oColorMesh.a = alpha;
			oBtn.item.mesh.alphaColor = oColorMesh;
			
			yield return null;
		}
	}
}
