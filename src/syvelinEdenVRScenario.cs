/*
 * Binds the button on this object to a byte Eden parameter whose value doubles as the index of the
 * button mesh's graphic state. Each graphic state the mesh saves adds a button to a buttons box,
 * and picking a box button sends its id and fades that button out. A click in Classic or Hidden
 * mode toggles the value between 0 and 1; in Modal mode it opens the box centred in a modal
 * region. refresh_gui shows the state for the current value, and while the value is 1 and the
 * button is active in its hierarchy it pulses the button's alpha with co_pulse_alpha. Data frames
 * overwrite the value, and a pending response dims the button.
 */
using syvelin.Unity;
using UnityEngine;
using System.Collections;

using System;

using syvelin;
using syvelin.Eden;

///////////////////////////////////////////////////////////////////////////////
public class syvelinEdenVRScenario : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// PRIVATE VARIABLES
	//--------------------------------------------------------------------------
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinIGui3dButtonsBoxController _btnBox;
	
	/// <summary>
	/// Holds both the parameter value and the graphic state index used by refresh_gui.
	/// </summary>
	private byte _value;
	
	//--------------------------------------------------------------------------
	// GETTER / SETTER
	//--------------------------------------------------------------------------
	public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
	public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

	//--------------------------------------------------------------------------
	// EVENTS
	//--------------------------------------------------------------------------
	void Awake()
	{
		useGUILayout = false;
		
		//----------------------------
		// ADD CALLBACK FOR PARAMETER
		//----------------------------
		_edenController.onDataCallback += syvelin_eden_OnData;

		//-----------------------
		// GET MAIN BUTTON CONTROLLER
		//-----------------------
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;

		//-----------------------
		// ADD CALLBACK FOR PICK AND SELECTION
		//-----------------------
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		//-----------------------
		// ADD CALLBACK FOR GRAPHIC CHANGE
		//-----------------------
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		
		// The box is parented here, placed one unit beyond the main camera on z, labelled with
		// this GameObject's name and put on the button's layer.
		syvelinGui3dButtonsBox oBtnBox = syvelinGui3dSystem.Create3dButtonsBox();
		oBtnBox.transform.parent = transform;
		oBtnBox.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		_btnBox = oBtnBox.syvelinController;
		_btnBox.onSelectCallback += syvelin_OnBox_Select;
		_btnBox.text.text = name;
		_btnBox.item.layer = _btn.item.layer;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			_background.item.size = newSize;
		};
		_background.item.isActive = false;
		//----------------------------
		// ADD CALLBACK FOR COMPONENT GUI
		//----------------------------
		_componentGui.onViewCallback += delegate(uint prmID, System.Object value) { _componentGui.SetHideData(prmID, value); _componentGui.SetInteractiveData(prmID, value); refresh_status(); };
	}
	// -----------------------------
	void Start() 
	{ 
		// Sized to its best fit and hidden at Start; only a Modal-mode click shows it again.
		_btnBox.item.size = _btnBox.bestFitSize;
		_btnBox.item.isActive = false;
		//----------------------------
		// UPDATE GUI
		//----------------------------
		refresh_gui();
	}
	void Update()
	{
	}
	// -----------------------------
	void OnEnable() 
	{ 
		//------------------------
		// UPDATE STATUS
		//------------------------
		refresh_status();
	}
	void OnDisable() {}
	//-----------------------------
	void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
	{
		// Each saved state appends one box button, styled from the main button's current mesh and
		// text settings; the state argument itself is not read.
		syvelinIGui3dButtonController oButton = _btnBox.CreateButton();
		oButton.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
		oButton.item.mesh.textureSize = _btn.item.mesh.textureSize;
		oButton.item.mesh.texture = _btn.item.mesh.texture;
		oButton.item.mesh.color = _btn.item.mesh.color;
		oButton.text.color = _btn.text.color;
	}

	//-----------------------------
	void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
	{
		//------
		set_value((byte)id);
		//-------		
		StopAllCoroutines();
		// Stops every coroutine on this behaviour, then fades out the chosen box button by name.
		StartCoroutine("co_fade_out", oBtn);
	}
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		// Read-only components ignore clicks, including the toggle.
		if (_componentGui.readOnly)
			return;

		//------
		_btnBox.DeselectAll();
		//------
		switch (_componentGui.viewMode)
		{
		// Classic and Hidden act as a switch: 0 becomes 1, and any other value becomes 0 (3 gives
		// 0).
		case syvelinEEdenConponentGuiViewMode.Classic:
		case syvelinEEdenConponentGuiViewMode.Hidden:
			{
				//	------------------
				//	NO LABEL MODE
				//	------------------
				//----------
				set_value( _value == 0 ? (byte)1 : (byte)0 );
				//----------
				//	END NO LABEL MODE   
			}
			break;
		// Modal shows the box so that any saved state can be chosen.
		case syvelinEEdenConponentGuiViewMode.Modal:
			{
				//	------------------
				//	MODAL MODE
				//	------------------
				//----------------
				//	SHOW
				//----------------
				_btnBox.item.gameObject.SetActive(true);
				//--------
				_btnBox.text.text = name;
				//--------------------
				//	REPOSITION Box
				//--------------------
				_btnBox.item.size = _btnBox.bestFitSize;
				//------------------
				//	UPDATE LABEL SIZE
				//------------------
				Vector3 oWorldScale = _btnBox.item.transform.lossyScale;
				// Dividing local scale by world scale cancels the parent's scale: local 1 under
				// world 2 becomes 0.5.
				Vector3 oLocalScale = _btnBox.item.transform.localScale;
				oLocalScale.x /= oWorldScale.x;
				oLocalScale.y /= oWorldScale.y;
				oLocalScale.z /= oWorldScale.z;
				_btnBox.item.transform.localScale = oLocalScale;
				_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				//------
				Vector3 c = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				// Places the box by half its size from the button's render-bounds centre: c = (2,
				// 3) with size (1, 0.4) gives (1.5, 3.2, 0); screen alignment is then applied
				// again.
				_btnBox.item.transform.position = new Vector3(c.x - (_btnBox.item.size.x * 0.5f), c.y + (_btnBox.item.size.y * 0.5f), 0);
				_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				//--------
				syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, delegate()
				{
					// Closing the modal region hides the box and refreshes the button.
					syvelin_OnLostFocus();
				}
				);
				//	END MODAL MODE   
			}
			break;
		}
		// Blur is applied after a toggle as well as after the box opens.
		syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
	}

	void syvelin_OnLostFocus()
	{
		//--------
		_btnBox.item.isActive = false;
		//--------
		refresh_gui();
	}

	//----------------------------
	//	SERVEUR RESPONSE
	//----------------------------
	void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		// Reads the frame as an unsigned byte; it is stored without sending back.
		byte v = iFrame.GetAsUChar();
		_value = v;
		//-------------
		refresh_status();
	}
	//----------------------------
	//	
	//----------------------------
	void set_value(byte value)
	{
		// Only a changed value is sent, so a box pick equal to the current value does nothing
		// except fade the button.
		if (value != _value)
		{
			_value = value;
			//---------
			_edenController.SendValue(_value);
			//---------
			refresh_status();
		}
	}
	//----------------------------
	//	
	//----------------------------
	void waiting_state()
	{
		// Only the mesh alpha drops to 0.25; the text keeps its colour.
		Color oColor = _btn.item.mesh.color;
		oColor.a = 0.25f;
		_btn.item.mesh.color = oColor;
	}
	void refresh_gui()
	{
		//---------------------------------
		//	_value
		//---------------------------------
		int oGraphicState = _value;
		// If the mesh has no state with this index, the look stays as it was.
		syvelinGui3dMeshGraphicState oObjGraphicState = _btn.item.mesh.GetGraphicState(oGraphicState);
		if (oObjGraphicState != null)
		{
			_btn.item.mesh.SetGraphicState(oGraphicState);
			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
			{
				if (oObjGraphicState.isColored == true)
				{
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color = new Color(oObjGraphicState.color.r, oObjGraphicState.color.g, oObjGraphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
			}
		}
		//---------------------------------
		//	END _value
		//---------------------------------
		//---------------------------------
		//	INTERN
		//---------------------------------
		Color c = _btn.item.mesh.color;
		// Full alpha resets any dimming or a pulse left mid-fade.
		c.a = 1;
		_btn.item.mesh.color = c;
		// Values other than 0 and 1 neither start nor stop coroutines, and each refresh at 1
		// starts another pulse.
		if (_btn.item.isActiveInHierarchy == true)
		switch (_value)
		{
		case 1:
			// Speed 2 swings alpha over its full 0 to 1 range in about half a second.
			StartCoroutine("co_pulse_alpha", 2f);
			break;
		case 0:
			StopAllCoroutines();
			break;
		}
		//---------------------------------
		//	END INTERN
		//---------------------------------
		//---------------------------------
		//	EXTERN
		//---------------------------------
		if (_componentGui.viewMode == syvelinEEdenConponentGuiViewMode.Hidden)
		{
			//--------
			//	NO LABEL MODE
			//--------
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			//--------
		}else
		{
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			if (_componentGui.isInteractive == false)
			{
				_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			}
		}
		//---------------------------------
		//	END EXTERN
		//---------------------------------      
	}
	void refresh_status()
	{
		//-------------
		if (_edenController.waitingResponse)
		{
			waiting_state();
			return;
		}
		//-------------
		refresh_gui();
	}
	//------------------------------------------------------------------
	//	ANIMATION
	//------------------------------------------------------------------
	IEnumerator co_pulse_alpha(float speed) 
	{
		Color oColorMesh = _btn.item.mesh.color;
		float alpha = oColorMesh.a;
		bool bSwap = false;
		// The loop ends on the first frame after _value returns to 0; starting from alpha 1, it
		// begins by fading down.
		while (_value > 0)
		{
			if (alpha >= 1)
			{
				alpha = 1;
				bSwap = true;
			}else
			if (alpha <= 0)
			{
				alpha = 0;
				bSwap = false;
			}
			//----
			if (bSwap)
				alpha -= Time.deltaTime * speed;
			else
				alpha += Time.deltaTime * speed;
			//-------
			oColorMesh.a = alpha;
			_btn.item.mesh.color = oColorMesh;
			yield return null;
		}
		
	}
	IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn) 
	{
		// Alpha falls by 3 per second, so the fade takes about a third of a second, and its last
		// step can leave alpha slightly below zero.
		Color oColorMesh = oBtn.item.mesh.alphaColor;
		float alpha = 1;
		float speed = 3;
		while (alpha > 0)
		{
			alpha -= Time.deltaTime * speed;
			//----
			oColorMesh.a = alpha;
			oBtn.item.mesh.alphaColor = oColorMesh;
			yield return null;
		}
	}
}
