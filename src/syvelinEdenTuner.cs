/*
 * Turns the 3D button on this object into an editor for a float Eden parameter. A click opens a
 * tuner (a slider with add and sub buttons), either over the button (Classic, Hidden) or centred
 * as a modal (Modal). A value is committed on slider release or add/sub click, and also on every
 * slider change when syvelinSetUpdateOnChange(true) was called. set_value sends a committed value
 * through the parameter controller and, while a recorder is recording, logs it. Incoming data
 * frames overwrite _value and the tuner. refresh_status dims the button while a response is
 * awaited; otherwise refresh_gui restores full alpha and applies the view mode.
 */
using syvelin.Unity;
using UnityEngine;

using System;
using syvelin;
using syvelin.Eden;

public class syvelinEdenTuner : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// PRIVATE VARIABLES
	//--------------------------------------------------------------------------
	private syvelin.syvelinIRecorder _recorder;
	/// <summary>
	/// Data frames from this controller reach syvelin_eden_OnData through the callback added in
	/// Awake; set_value sends through it.
	/// </summary>
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinIGui3dTunerController _tuner;

	/// <summary>
	/// Holds the last value, whether received or committed, so that set_value sends only real
	/// changes.
	/// </summary>
	private float _value;

	//--------------------------------------------------------------------------
	// GETTER / SETTER
	//--------------------------------------------------------------------------
	public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
	public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }
	/// <summary>
	/// Write-only; while it is null, set_value records nothing.
	/// </summary>
	public syvelinIRecorder syvelinIRecorder { set { _recorder = value; } }
	public syvelinIGui3dTunerController syvelinIGui3dTunerController { get { return _tuner; } }

	//--------------------------------------------------------------------------
	// PRIVATE FUNCTIONS
	//--------------------------------------------------------------------------
	void _on_change(float value)
	{
		// Live slider changes go through the same commit path as release and add/sub clicks.
		set_value(value);
	}

	/// <summary>
	/// Needs Awake to have run, because _tuner is null until then. Each call with true adds one
	/// more subscription, and each call with false removes one.
	/// </summary>
	public void syvelinSetUpdateOnChange(bool bUpdateOnChange)
	{
		if (bUpdateOnChange)
		{
			syvelinIGui3dSliderController sliderCtrl = _tuner.tuner;
			sliderCtrl.onChangedCallback += _on_change;
		}
		else
		{
			syvelinIGui3dSliderController sliderCtrl = _tuner.tuner;
			sliderCtrl.onChangedCallback -= _on_change;
		}
	}

	//--------------------------------------------------------------------------
	// EVENTS
	//--------------------------------------------------------------------------
	void Awake()
	{
		// Turns off Unity's OnGUI layout pass for this behaviour.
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
		// ADD CALLBACK FOR GRAPHIC CHANGE
		//-----------------------
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		//-----------------------
		// ADD CALLBACK FOR PICK AND SELECTION
		//-----------------------
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		
		// The tuner is built once, parented to this object and kept inactive until a click or
		// KeepOpened mode shows it.
		syvelinGui3dTuner oBtnTunerInput = syvelinGui3dSystem.Create3dTuner();
		_tuner = oBtnTunerInput.syvelinController;
		_tuner.item.mesh.isTrasparent = true;
		_tuner.item.transform.parent = transform;
		// Puts the tuner one unit beyond the main camera on z, for example camera z -10 gives z
		// -9.
		_tuner.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		// Releasing the slider commits whatever value it was dragged to.
		_tuner.tuner.item.selectionCallbacks.onUpCallback += syvelin_OnUp;
		_tuner.@add.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;
		_tuner.sub.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;
		_tuner.suffix = "";
		// Range -1000 to 1000 in steps of 0.1; add/sub change the tuner's value before
		// syvelin_OnClickedAddSub reads it.
		_tuner.min = -1000.0f;
		_tuner.max = 1000.0f;
		_tuner.step = 0.1f;
		// _value is still 0 here, because parameter data only arrives later through
		// syvelin_eden_OnData.
		_tuner.value = _value;
		// Applies these settings before the tuner is hidden.
		_tuner.Update();
		_tuner.item.isActive = false;

		// A non-interactive background sits 0.01 behind the button in local z; it is only shown
		// when enableCircle is set.
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		// Keeps the background the same size as the main button.
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			_background.item.size = newSize;
		};
		_background.item.isActive = false;
		//----------------------------
		// ADD CALLBACK FOR COMPONENT GUI
		//----------------------------
		_componentGui.onViewCallback += delegate(uint prmID, System.Object value) { _componentGui.SetHideData(prmID, value);  _componentGui.SetInteractiveData(prmID, value);  refresh_status(); };
	}
	// -----------------------------
	void Start()
	{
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
	// -----------------------------
	void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
	{
		// The button's saved graphic states are mirrored onto the tuner's buttons: state 1 styles
		// sub, state 3 styles add, and any other state is ignored.
		syvelinGui3dMeshGraphicState oGraphicState = _btn.item.mesh.GetGraphicState(state);
		syvelinIGui3dButtonController oButton = null;
		switch(state)
		{
		case 1:
			oButton = _tuner.sub;
			break;
		case 3: 
			oButton = _tuner.add;
			break;
		}
		if (oButton != null)
		{
			// The label is cleared so that only the copied texture and colour show.
			oButton.text.text = "";
			oButton.text.Update();
			oButton.item.mesh.color = oGraphicState.color;
			oButton.item.mesh.texture = oGraphicState.texture;
			oButton.item.mesh.textureSize = oGraphicState.textureSize;
			oButton.item.mesh.textureOffset = oGraphicState.textureOffset;
		}
	}
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		// Read-only components ignore clicks entirely, with no tuner and no blur.
		if (_componentGui.readOnly)
			return;

		switch (_componentGui.viewMode)
		{
		// Classic and Hidden share the layout that anchors the tuner on the button.
		case syvelinEEdenConponentGuiViewMode.Classic:
		case syvelinEEdenConponentGuiViewMode.Hidden:
			{
				//	------------------
				//	NO LABEL MODE
				//	------------------
				//--------------------
				//	REPOSITION Tuner
				//--------------------
				_btn.item.mesh.isTrasparent = true;
				_tuner.item.isActive = true;
				_tuner.item.size = new Vector3(1f, 0.2f, 0);
				Vector3 c = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				// Offsets by half the tuner size from the button's render-bounds centre: with c =
				// (2, 3) and size (1, 0.2) the position is (1.5, 3.1, 0).
				_tuner.item.transform.position = new Vector3(c.x - (_tuner.item.size.x * 0.5f), c.y + _tuner.item.size.y * 0.5f, 0);
				_tuner.Update(); //force update to adapt to the new size of the tuner
				// Runs after Update so the new size is used when keeping the tuner on screen.
				_tuner.item.MoveInsideScreen();
				//---------
				syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, true, delegate()
				{
					// Closing the modal region hides the tuner and restores the button.
					syvelin_OnLostFocus();
				});
				//	END NO LABEL MODE   
			}
			break;
		case syvelinEEdenConponentGuiViewMode.Modal:
			{
				//	------------------
				//	MODAL MODE
				//	------------------
				//--------------------
				//	REPOSITION Tuner
				//--------------------
				_tuner.item.isActive = true;
				// The modal layout uses a larger 1.5 by 0.5 tuner.
				_tuner.item.size = new Vector3(1.5f, 0.5f, 0);
				_tuner.Update();
				//------------------
				//	UPDATE LABEL SIZE
				//------------------
				Vector3 oWorldScale = _tuner.item.transform.lossyScale;
				Vector3 oLocalScale = _tuner.item.transform.localScale;
				// Dividing local scale by world scale cancels the parent's scale: local 1 under
				// world 2 becomes 0.5, so the modal tuner keeps its size whatever its parent's
				// scale.
				oLocalScale.x /= oWorldScale.x;
				oLocalScale.y /= oWorldScale.y;
				oLocalScale.z /= oWorldScale.z;
				_tuner.item.transform.localScale = oLocalScale;
				// The tuner is centred on screen, then its z is reset to 0.
				_tuner.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				Vector3 v = _tuner.item.transform.position;
				v.z = 0;
				_tuner.item.transform.position = v;
				//-----------------
				syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, false, delegate()
				{
					syvelin_OnLostFocus();
				});
				//	END MODAL MODE   
			}
			break;

		// No layout change here; refresh_gui already keeps the tuner open in this mode.
		case syvelinEEdenConponentGuiViewMode.KeepOpened:
			break;
		}
		// Reached by every mode that passed the readOnly check, including KeepOpened.
		syvelinGui3dSystem.SetBlurredBackground(_tuner.tuner.item);
	}
	void syvelin_OnLostFocus()
	{
		//-------
		_tuner.item.isActive = false;
		//-------
		refresh_gui();
	}
	void syvelin_OnClickedAddSub(syvelinSelectionManager.SelectionData oData)
	{
		// Add/sub have already stepped _tuner.value, so only the commit is left.
		set_value(_tuner.value);
	}
	void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
	{
		set_value(_tuner.value);
	}
	//----------------------------
	//	
	//----------------------------
	void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		// _value is updated together with the tuner, so a later commit of the same number does not
		// resend it.
		float v = iFrame.GetAsFloat();
		_value = v;
		_tuner.value = v;
		//-------------
		refresh_status();
	}
	//--------------------------------------------------------------------------
	// PRIVATE FUNCTIONS
	//--------------------------------------------------------------------------
	void set_value(float value)
	{
		//--------------------
		if (value != _value )
		{
			// Sending and refreshing happen only on change, but recording below happens on every
			// commit, including repeats.
			_value = value;
			//---------
			_edenController.SendValue(_value);
			//---------
			refresh_status();
		}
		//------------
		if (_recorder != null)
			if (_recorder.isRecording)
				_recorder.Add(_edenController.uid, _value.ToString());
	}
	//--------------------------------------------------------------------------
	void waiting_state()
	{
		// Drops mesh and text alpha to 0.25 while a response is pending; refresh_gui sets them
		// back to 1.
		Color oColorMesh = _btn.item.mesh.color;
		Color oColorText = _btn.text.color;
		oColorMesh.a = oColorText.a = 0.25f;
		_btn.item.mesh.color = oColorMesh;
		_btn.text.color = oColorText;
	}
	void refresh_gui()
	{
		// Undoes any dimming from waiting_state before the view mode is applied.
		Color oColorMesh = _btn.item.mesh.color;
		Color oColorText = _btn.text.color;
		oColorMesh.a = oColorText.a = 1f;
		_btn.item.mesh.color = oColorMesh;
		_btn.text.color = oColorText;
		//---------------------------------
		//	_value
		//---------------------------------
		int oGraphicState = 0;
		// The tuner button always uses graphic state 0; if that state is missing, colours and
		// background are left as they are.
		syvelinGui3dMeshGraphicState oObjGraphicState = _btn.item.mesh.GetGraphicState(oGraphicState);
		if (oObjGraphicState != null)
		{
			_btn.item.mesh.SetGraphicState(oGraphicState);
			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
			{
				// With a coloured state, the button turns white and the background takes the state
				// colour with the skin's alpha.
				if (oObjGraphicState.isColored == true)
				{
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color = new Color(oObjGraphicState.color.r, oObjGraphicState.color.g, oObjGraphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
			}
		}

		//---------------------------------
		//	EXTERN
		//---------------------------------
		switch (_componentGui.viewMode)
		{
		// Hidden makes both the button and the background transparent.
		case syvelinEEdenConponentGuiViewMode.Hidden:
			{
				//--------
				//	NO LABEL MODE
				//--------
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
				//--------
			}
			break;
		// KeepOpened shows the tuner permanently in place of the button, at the button's size.
		case syvelinEEdenConponentGuiViewMode.KeepOpened:
			{
				//--------
				//	NO INERACTION
				//--------
				_btn.item.isInteractive = false;
				//--------
				//	OPENED MODE
				//--------
				_background.item.isActive = false;
				_btn.item.mesh.isTrasparent = true;
				_tuner.item.isActive = true;
				_tuner.item.size = _btn.item.size;
				_tuner.Update();
				// Transparency is 1 when hidden and 0 otherwise; a non-interactive component
				// overrides it with 0.5.
				_tuner.item.transparency = _componentGui.isHide ? 1 : 0;
				_tuner.item.isInteractive = _componentGui.isInteractive;
				if (_componentGui.isInteractive == false)
				{
					_tuner.item.transparency = 0.5f;
				}
			}
			break;
		// Classic and Modal end up here.
		default:
			{
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
				_btn.item.isInteractive = _componentGui.isInteractive;
				if (_componentGui.isInteractive == false)
				{
					// A non-interactive button takes the skin's disabled colour over any state
					// colour set above.
					_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				}
			}
			break;
		}
		//---------------------------------
		//	END EXTERN
		//---------------------------------
	}
	/// <summary>
	/// While the controller awaits a response, only the dimmed look is applied, and the full
	/// refresh waits for the next call.
	/// </summary>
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
}
