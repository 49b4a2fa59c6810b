/*
 * Shows a 3D GUI button that, when clicked, opens a popup box of copies of its own graphic states.
 * Picking a copy sends byte 1 to one of two device parameters, previous or next. Awake builds the
 * popup box and a background plate and wires the click, selection, data and view callbacks, and
 * each of these paths ends in refresh_status. While either parameter awaits a response the button
 * is dimmed; otherwise refresh_gui shows the graphic state indexed by the last chosen id. The
 * popup closes through the lost-focus callback handed to the modal region.
 */
using syvelin.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using static syvelin.Utility;
using syvelin.Eden;

using syvelin.Unity.Gui;

public class syvelinEdenSeeker : MonoBehaviour 
{
	/// <summary>
	/// Receives the send for box id 0; its data callback, like the next-scene one, only triggers a
	/// redraw.
	/// </summary>
	private syvelinEdenParameterController		_edenPrevScene = new syvelinEdenParameterController();
	private syvelinEdenParameterController		_edenNextScene = new syvelinEdenParameterController();
	private syvelinEdenConponentGui				_componentGui = new syvelinEdenConponentGui();
	private syvelinIGui3dButtonController 		_background;
	private syvelinIGui3dButtonController		_btn;
	private syvelinIGui3dButtonsBoxController	_btnBox;
	/// <summary>
	/// Last id picked in the box; refresh_gui also uses it directly as the graphic state index, so
	/// id 2 shows state 2.
	/// </summary>
	private byte							_value;

	//----------------------------------------------------
	// PROPERTIES
	//----------------------------------------------------
	public syvelinIEdenParameterController 		syvelinIEdenParameterControllerPrev { get { return _edenPrevScene; } }
	public syvelinIEdenParameterController 		syvelinIEdenParameterControllerNext { get { return _edenNextScene; } }

	public syvelinIEdenConponentGui 			syvelinIEdenConponentGui { get { return _componentGui; } }

	//------------------------------------------------
	// FUNCTIONS : System
	//------------------------------------------------
	void Awake()
	{
		base.useGUILayout = false;
		_edenPrevScene.onDataCallback += syvelin_eden_prev_OnData;
		_edenNextScene.onDataCallback += syvelin_eden_next_OnData;
		// The button component must sit on the same GameObject; its controller supplies the click,
		// graphic-state-saved and size-changed events used below.
		_btn = base.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		// Every graphic state saved on the button adds one copy to the box, so the box offers one
		// choice per saved state.
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		// copy
		syvelinGui3dButtonsBox oBtnBox = syvelinGui3dSystem.Create3dButtonsBox();
		oBtnBox.transform.parent = base.transform;
		// Starts one unit along z from the main camera's position; OnClicked moves it to z 0 when
		// it opens.
		oBtnBox.transform.position = new Vector3(0,0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		_btnBox = oBtnBox.syvelinController;
		_btnBox.onSelectCallback += syvelin_onSelected;
		_btnBox.onDeselectCallback += syvelin_onDeselect;
		_btnBox.text.text = base.name;
		_btnBox.item.layer = _btn.item.layer;
		// background
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = base.transform;
		// The plate sits 0.01 along local z from the button and takes no input; its size follows
		// the button through the size-changed callback below.
		_background.item.transform.localPosition = new Vector3(0,0,0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { _background.item.size = newSize; };
		_background.item.isActive = false;
		// The hide and interactive flags are updated first, so refresh_status reads the new values
		// when it redraws.
		_componentGui.onViewCallback += delegate (uint prmID, object o) {
			_componentGui.SetHideData(prmID, o);
			_componentGui.SetInteractiveData(prmID, o);
			refresh_status();
		};
	}

	void Start()
	{
		// bestFitSize is read in Start, after every Awake in the scene has run; the box then stays
		// hidden until a click.
		_btnBox.item.size = _btnBox.bestFitSize;
		_btnBox.item.isActive = false;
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
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		// In read-only mode a click opens nothing.
		if(_componentGui.readOnly == true)
		{
			return;
		}

		_btnBox.DeselectAll();

		switch(_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Classic :
		case syvelinEEdenConponentGuiViewMode.Hidden :
			{
				// Classic and Hidden hide the button while its box is open; on lost focus
				// refresh_gui sets transparency again from the view mode.
				_btn.item.mesh.isTrasparent = true;

				_btnBox.item.gameObject.SetActive(true);
				_btnBox.text.text = "";
				_btnBox.buttonSize = 0.2f;
				_btnBox.item.size = _btnBox.bestFitSize;

				Vector3 pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				// Moves the box half its width left and half its height up from the button's
				// rendered centre, with z flattened to 0, then keeps it on screen.
				_btnBox.item.transform.position = new Vector3(pos.x - (_btnBox.item.size.x * 0.5f), pos.y + (_btnBox.item.size.y * 0.5f), 0);
				_btnBox.item.MoveInsideScreen();

				syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, true, syvelin_OnLostFocus);
			}
			break;
		case syvelinEEdenConponentGuiViewMode.Modal :
			{
				_btnBox.item.gameObject.SetActive(true);
				_btnBox.text.text = base.name;
				_btnBox.item.size = _btnBox.bestFitSize;

				// Dividing local by lossy scale cancels the parents' scale: under a parent of
				// scale 2, local 1 becomes 0.5, giving world scale 1.
				Vector3 v3Scale = _btnBox.item.transform.lossyScale;
				Vector3 localScale = _btnBox.item.transform.localScale;
				localScale.x /= v3Scale.x;
				localScale.y /= v3Scale.y;
				localScale.z /= v3Scale.z;
				_btnBox.item.transform.localScale = localScale;
				_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				Vector3 pos = _btnBox.item.transform.position;
				pos.z = 0;
				_btnBox.item.transform.position = pos;

				syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, syvelin_OnLostFocus);	
			}
			break;
		}

		syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
	}

	void syvelin_onSelected(syvelinIGui3dButtonController oBtn, int id)
	{
		set_value((byte)id);
		StopAllCoroutines();
		// Stopping first leaves a single fade running; the coroutine is started by name, so this
		// string must match the method name.
		StartCoroutine("co_fade_out", oBtn);
	}

	void syvelin_onDeselect(syvelinIGui3dButtonController oBtn, int id)
	{
	}

	/// <summary>
	/// Fades the chosen copy from alpha 1 at 3 units per second, about a third of a second, one
	/// step per frame; the last step may end slightly below 0.
	/// </summary>
	IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn)
	{
		Color oColorMesh = oBtn.item.mesh.alphaColor;
		float alpha = 1.0f;
		float speed = 3;

		while(alpha > 0)
		{
			alpha -= Time.deltaTime * speed;
			oColorMesh.a = alpha;
			oBtn.item.mesh.alphaColor = oColorMesh;
			yield return null;
		}
	}

	//------------------------------------------------
	// FUNCTIONS : EDEN
	//------------------------------------------------
	void set_value(byte value) 
	{
		_value = value;
		// Id 0 sends 1 to the previous-scene parameter and id 1 to the next-scene one; any other
		// id is stored and redrawn but sends nothing.
		switch(_value)
		{
		case 0 : _edenPrevScene.SendValue((byte)1);break;
		case 1 : _edenNextScene.SendValue((byte)1);break;
		}

		refresh_status();
	}

	//------------------------------------------------
	// FUNCTIONS : EDEN
	//------------------------------------------------
	void syvelin_eden_prev_OnData(syvelin.Eden.IFrame iFrame)
	{
		refresh_status();
	}

	void syvelin_eden_next_OnData(syvelin.Eden.IFrame iFrame)
	{
		refresh_status();
	}

	/// <summary>
	/// Each copy takes the button's texture region, texture, mesh color and text color as they are
	/// when the state is saved.
	/// </summary>
	void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
	{
		syvelinIGui3dButtonController oBtn = _btnBox.CreateButton();
		oBtn.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
		oBtn.item.mesh.textureSize = _btn.item.mesh.textureSize;
		oBtn.item.mesh.texture = _btn.item.mesh.texture;
		oBtn.item.mesh.color = _btn.item.mesh.color;
		oBtn.text.color = _btn.text.color;
	}

	void waiting_state()
	{
		Color color = _btn.item.mesh.color;
		// Only the mesh alpha is dimmed; the text keeps its color.
		color.a = 0.25f;

		_btn.item.mesh.color = color;
	}

	void syvelin_OnLostFocus()
	{
		_btnBox.item.isActive = false;
		refresh_gui();
	}

	void refresh_gui()
	{
		int value = (int)_value;
		// If no state exists for the id, the graphic state and background are left as they are.
		syvelinGui3dMeshGraphicState oState = _btn.item.mesh.GetGraphicState(value);
		if(oState != null)
		{
			_btn.item.mesh.SetGraphicState(value);	
			// With the circle on and a colored state, the icon turns white and the plate takes the
			// state's RGB with the skin's background alpha.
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

		// Forced to 1 after the state colors, undoing waiting_state's 0.25.
		Color c = _btn.item.mesh.color;
		c.a = 1;
		_btn.item.mesh.color = c;

		switch(_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden : 
			// Hidden keeps both button and plate transparent whatever isHide says; interactivity
			// and the disabled color apply only in other modes.
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			break;
		default :
			{
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
				_btn.item.isInteractive = _componentGui.isInteractive;
				if(_componentGui.isInteractive == false)
				{
					// Replaces the whole mesh color, alpha included.
					_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				}
			}
			break;
		}
	}

	void refresh_status()
	{
		// A pending response on either parameter is enough to dim the button.
		if(_edenPrevScene.waitingResponse == true || _edenNextScene.waitingResponse == true)
		{
			waiting_state();
		}
		else
		{
			refresh_gui();
		}
	}
}
