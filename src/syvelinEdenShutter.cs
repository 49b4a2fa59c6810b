/*
 * Shows a 3D GUI button whose popup box offers one choice per saved graphic state and sends the
 * choice, counted from 1, to a single device parameter. Box id n is sent as value n + 1, and an
 * incoming value v selects box id v - 1, which is also the button's graphic state index. Clicks,
 * selections, incoming data and view changes all end in refresh_status, which dims the button
 * while a response is pending and otherwise redraws it. When a recorder is set and recording, each
 * selection is logged under the parameter's uid.
 */
using syvelin.Unity;
using UnityEngine;

using syvelin;
using static syvelin.Utility;
using syvelin.Eden;

using syvelin.Unity.Gui;

public class syvelinEdenShutter : MonoBehaviour 
{
	private syvelinIRecorder					_recorder;

	private syvelinEdenParameterController		_edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui				_componentGui = new syvelinEdenConponentGui();
	private syvelinIGui3dButtonController 		_background;
	private syvelinIGui3dButtonController		_btn;
	private syvelinIGui3dButtonsBoxController	_controller;
	/// <summary>
	/// Device value, one more than the matching box id; 0 until a choice or incoming data sets it.
	/// </summary>
	private byte							_value;

	//----------------------------------------------------
	// PROPERTIES
	//----------------------------------------------------
	public syvelinIEdenParameterController 		syvelinIEdenParameterController { get { return _edenController; } }
	public syvelinIEdenConponentGui 			syvelinIEdenConponentGui { get { return _componentGui; } }

	/// <summary>
	/// Write-only; while no recorder is set or it is not recording, nothing is logged.
	/// </summary>
	public syvelinIRecorder						syvelinIRecorder { set { _recorder = value; } }

	//------------------------------------------------
	// FUNCTIONS : System
	//------------------------------------------------
	void Awake()
	{
		base.useGUILayout = false;
		_edenController.onDataCallback += syvelin_eden_OnData;
		_btn = base.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		// Every graphic state saved on the button adds one choice to the box.
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		// copy
		syvelinGui3dButtonsBox oController = syvelinGui3dSystem.Create3dButtonsBox();
		oController.transform.parent = base.transform;
		oController.transform.position = new Vector3(0,0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		_controller = oController.syvelinController;
		_controller.onSelectCallback += syvelin_onSelected;
		_controller.onDeselectCallback += syvelin_onDeselect;
		_controller.text.text = base.name;
		_controller.item.layer = _btn.item.layer;
		// background
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = base.transform;
		_background.item.transform.localPosition = new Vector3(0,0,0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { _background.item.size = newSize; };
		_background.item.isActive = false;
		_componentGui.onViewCallback += delegate (uint prmID, object o) 
		{
			_componentGui.SetHideData(prmID, o);
			_componentGui.SetInteractiveData(prmID, o);
			refresh_status();
		};
	}

	void Start()
	{
		_controller.item.size = _controller.bestFitSize;
		// The whole GameObject is deactivated here; OnClicked reactivates it.
		_controller.item.gameObject.SetActive(false);
		// OnEnable has already redrawn before Start; this redraw follows the box sizing.
		refresh_gui();
	}

	void Update()
	{
	}

	void OnEnable()
	{
		refresh_status();
	}

	void OnDisable()
	{
	}

	//------------------------------------------------
	// FUNCTIONS : GUI
	//------------------------------------------------
	void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
	{
		syvelinIGui3dButtonController oBtn = _controller.CreateButton();
		oBtn.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
		oBtn.item.mesh.textureSize = _btn.item.mesh.textureSize;
		oBtn.item.mesh.texture = _btn.item.mesh.texture;
		oBtn.item.mesh.color = _btn.item.mesh.color;
		oBtn.text.color = _btn.text.color;
	}

	/// <summary>
	/// Hides the box when the modal region loses focus; the redraw resets the button's transparency
	/// from the view mode.
	/// </summary>
	void syvelin_OnLostFocus()
	{
		_controller.item.isActive = false;
		refresh_gui();
	}

	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if(_componentGui.readOnly == true)
		{
			return;
		}

		switch(_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Classic :
		case syvelinEEdenConponentGuiViewMode.Hidden :
			{
				_btn.item.mesh.isTrasparent = true;

				_controller.item.gameObject.SetActive(true);
				_controller.text.text = "";
				_controller.buttonSize = 0.2f;
				_controller.item.size = _controller.bestFitSize;

				Vector3 pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				// Places the box half its width left and half its height up from the button's
				// rendered centre, at z 0, then keeps it on screen.
				_controller.item.transform.position = new Vector3(pos.x - (_controller.item.size.x * 0.5f), pos.y + (_controller.item.size.y * 0.5f), 0);
				_controller.item.MoveInsideScreen();

				syvelinGui3dSystem.ShowModalRegionUnder(_controller.item, true, true, syvelin_OnLostFocus);
			}
			break;
		case syvelinEEdenConponentGuiViewMode.Modal :
			{
				_controller.item.gameObject.SetActive(true);
				_controller.text.text = base.name;
				_controller.item.size = _controller.bestFitSize;

				Vector3 v3Scale = _controller.item.transform.lossyScale;
				Vector3 localScale = _controller.item.transform.localScale;
				// Cancels the parents' scale so the box has a world scale of about 1 before it is
				// centred.
				localScale.x /= v3Scale.x;
				localScale.y /= v3Scale.y;
				localScale.z /= v3Scale.z;
				_controller.item.transform.localScale = localScale;
				_controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				Vector3 pos = _controller.item.transform.position;
				pos.z = 0;
				_controller.item.transform.position = pos;

				syvelinGui3dSystem.ShowModalRegionUnder(_controller.item, true, false, syvelin_OnLostFocus);	
			}
			break;
		}

		syvelinGui3dSystem.SetBlurredBackground(_controller.item);
	}

	void syvelin_onSelected(syvelinIGui3dButtonController oBtn, int id) 
	{ 
		// Box id 0 is sent as value 1 and id 2 as value 3.
		set_value((byte)(id + 1));
	}

	void syvelin_onDeselect(syvelinIGui3dButtonController oBtn, int id) 
	{
	}

	//------------------------------------------------
	// FUNCTIONS : EDEN
	//------------------------------------------------
	void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		// A value of 3 selects box id 2; a value of 0 gives id -1.
		byte value = iFrame.GetAsUChar();
		// Stored before SelectButton, so if selecting raises onSelectCallback, set_value sees an
		// equal value and sends nothing back.
		_value = value;
		_controller.SelectButton(_value - 1);

		refresh_status();
	}

	void set_value(byte value) 
	{
		// Sends and redraws only on a change.
		if(value != _value)
		{
			_value = value;
			_edenController.SendValue(_value);
			refresh_status();
		}

		// Runs even for an unchanged value, so picking the same choice again is still logged, as
		// the value's decimal string.
		if(_recorder != null && _recorder.isRecording == true)
		{
			_recorder.Add(_edenController.uid, _value.ToString());
		}
	}

	//------------------------------------------------
	// FUNCTIONS : 
	//------------------------------------------------
	void waiting_state()
	{
		Color btnColor = _btn.item.mesh.color;
		Color textColor = _btn.text.color;

		// Text and mesh are both dimmed to 0.25; refresh_gui sets their alpha back to 1.
		btnColor.a = textColor.a = 0.25f;
		_btn.item.mesh.color = btnColor;
		_btn.text.color = textColor;
	}

	void refresh_gui()
	{
		Color btnColor = _btn.item.mesh.color;
		Color textColor = _btn.text.color;
		btnColor.a = textColor.a = 1f;
		_btn.item.mesh.color = btnColor;
		_btn.text.color = textColor;

		// Same offset as the box ids: value 3 shows graphic state 2, and value 0 gives index -1.
		int value = _value - 1;
		syvelinGui3dMeshGraphicState oState = _btn.item.mesh.GetGraphicState(value);
		if(oState != null)
		{
			_btn.item.mesh.SetGraphicState(value);
			// With the circle on, a colored state turns the icon white and tints the plate with
			// the state's RGB at the skin's background alpha.
			_background.item.isActive = _componentGui.enableCircle;
			
			if(_componentGui.enableCircle == true)
			{
				if(oState.isColored == true)
				{
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color = new Color(oState.color.r, oState.color.g, oState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}

		switch(_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden : 
			// Hidden keeps button and plate transparent and leaves interactivity untouched.
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			break;
		default :
			{
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
				_btn.item.isInteractive = _componentGui.isInteractive;
				if(_componentGui.isInteractive == false)
				{
					// Replaces the mesh color, alpha included, after the alpha reset above.
					_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				}
			}
			break;
		}
	}

	void refresh_status()
	{
		if(_edenController.waitingResponse == true)
		{
			waiting_state();
		}
		else
		{
			refresh_gui();
		}
	}
}
