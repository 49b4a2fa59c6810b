/*
 * Guards a byte parameter behind a password prompt. Clicking the button opens a masked text field
 * over it inside a modal region. Finishing the edit compares the typed text with the stored
 * password and then clears the field. On a match, Classic and Hidden modes flip the value between
 * 0 and 1 directly, while Modal mode opens a button box whose selection sets the value. Both
 * values sent through the parameter controller and frames arriving from it end in refresh_status,
 * which dims the button while a response is pending and otherwise redraws it from the graphic
 * state matching the value.
 */
using syvelin.Unity;
using UnityEngine;

public class syvelinEdenLock:MonoBehaviour
	{
	private syvelin.syvelinIRecorder 		_recorder;
	private syvelinIGui3dButtonController 	_background;
	private syvelinIGui3dButtonController 	_btn;
	private syvelinIGui3dTextController 	_textBox;
	private syvelinIGui3dButtonsBoxController _btnBox;
	/// <summary>
	/// This controller sends values out and raises onDataCallback with incoming frames; Awake
	/// subscribes to that callback before building any GUI.
	/// </summary>
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui	_componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// Compared with the typed text by plain string equality in syvelin_OnEditEnd.
	/// </summary>
	private string			_password="";
	/// <summary>
	/// Cached parameter value; it also picks the button's graphic state and the selected button of
	/// the box.
	/// </summary>
	private byte            _value;
	public	syvelinIEdenParameterController		syvelinIEdenParameterController { get { return _edenController; } }
	public	syvelinIEdenConponentGui		syvelinIEdenConponentGui{get{return _componentGui;}}
	public	syvelin.syvelinIRecorder				syvelinIRecorder {set{_recorder=value;}}
	public	string					syvelinPassword{get{return _password;}set{_password=value;}}

	void Awake()
		{
		useGUILayout = false;
		_edenController.onDataCallback += syvelin_eden_OnData;
		// Requires a syvelinGui3dButton component on the same GameObject.
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback	+= syvelin_OnClicked;
        // Each graphic state saved on the button mesh adds one matching button to the box, so the
        // box gets one entry per saved state.
        _btn.item.mesh.onGraphicStateSaved              +=syvelin_OnSaveCurrentState;

		syvelinGui3dButtonsBox box = syvelinGui3dSystem.Create3dButtonsBox();
		box.transform.parent = transform;
		// Placed one unit along z from the main camera's position.
		box.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		_btnBox = box.syvelinController;
		_btnBox.onSelectCallback	+= syvelin_OnBox_Select;
		_btnBox.text.text = name;
		_btnBox.item.layer = _btn.item.layer;

		_textBox = syvelinGui3dSystem.Create3dText().syvelinController;
		_textBox.item.transform.parent = transform;
		_textBox.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		_textBox.onEditBeginCallback	+= syvelin_OnEditBegin;
		_textBox.onEditEndCallback	+= syvelin_OnEditEnd;
		_textBox.onEditCancelCallback	+= syvelin_OnEditCancel;
		// The field is set up for masked password entry and stays inactive until the button is
		// clicked.
		_textBox.item.gameObject.name = "_textPassword";
		_textBox.item.layer = _btn.item.layer;
		_textBox.text.text = "";
		_textBox.text.textPlaceholder = "Password ?";
		_textBox.text.editable = true;
		_textBox.text.password = true;
		// Update applies the settings before the object is deactivated.
		_textBox.Update();
		_textBox.item.gameObject.SetActive(false);


		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		// The background sits 0.01 behind the button in local space, and the size-changed callback
		// below keeps its size equal to the button's.
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback	+= delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize){_background.item.size = newSize;};
		_background.item.isActive = false;
		// View changes are stored on the component GUI and then shown through refresh_status, so a
		// pending response keeps the dimmed look.
		_componentGui.onViewCallback += delegate(uint prmID, System.Object value){
			_componentGui.SetHideData(prmID,value);
			_componentGui.SetInteractiveData(prmID,value);
			refresh_status();
			};
		}
#region UNITY
	void Start()
		{
		// The box is fitted to its buttons here and kept inactive until a matching password opens
		// it in Modal mode.
		_btnBox.item.size = _btnBox.bestFitSize;
		_btnBox.item.isActive = false;
		refresh_gui();
		}
	void Update(){}
	void OnEnable(){refresh_status();}
	void OnDisable(){}

#endregion
	void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
		{
		// Copies the current state's texture region, texture and colours onto the new box button.
		syvelinIGui3dButtonController sel = _btnBox.CreateButton();
		sel.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
		sel.item.mesh.textureSize = _btn.item.mesh.textureSize;
		sel.item.mesh.texture = _btn.item.mesh.texture;
		sel.item.mesh.color = _btn.item.mesh.color;
		sel.text.color = _btn.text.color;
		}
	/// <summary>
	/// The box id is cast to byte, so an id of 256 would become 0.
	/// </summary>
	void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id){set_value((byte)id);}
	void syvelin_OnEditBegin(syvelinIGui3dTextController oText)
		{
		// While editing, the field is brought to z = 0 and given the selection colour.
		Vector3 p = oText.item.transform.position;
		p.z = 0;
		oText.item.transform.position = p;
		oText.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
		oText.Update();
		}
	void syvelin_OnEditCancel(syvelinIGui3dTextController oText)
		{
		// Cancelling clears the text but leaves the field active.
		oText.text.text = "";
		oText.Update();
		}
	void syvelin_OnEditEnd(syvelinIGui3dTextController oText)
		{
		oText.item.mesh.color = syvelinGui3dSystem.backgroundColor;
		// The match is taken before the text is cleared below.
		bool bMatch = oText.text.text == _password;
		oText.text.text = "";
		oText.Update();
		if (bMatch)
			{
			syvelinGui3dSystem.HideModalRegion();
			_btn.item.mesh.isTrasparent = false;
			_textBox.item.gameObject.SetActive(false);
			switch (_componentGui.viewMode)
				{
			case syvelinEEdenConponentGuiViewMode.Classic:
			// Toggle: 0 becomes 1 and any nonzero value becomes 0; for example, _value 3 gives 0.
			case syvelinEEdenConponentGuiViewMode.Hidden: set_value(_value == 0 ? (byte) 1 : (byte) 0); break;
			case syvelinEEdenConponentGuiViewMode.Modal:
					{
					_btnBox.item.gameObject.SetActive(true);
					_btnBox.SelectButton(_value);
					_btnBox.text.text = name;
					_btnBox.item.size = _btnBox.bestFitSize;
					Vector3 s = _btnBox.item.transform.lossyScale;
					Vector3 ns = _btnBox.item.transform.localScale;
					// Dividing local scale by world scale gives the box a world scale of 1; for
					// example, local 1 under a parent scale of 2 becomes 0.5.
					ns.x /= s.x; ns.y /= s.y; ns.z /= s.z;
					_btnBox.item.transform.localScale = ns;
					_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
					Vector3 pb = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
					// The position is set half a width left of and half a height above the
					// button's rendered centre.
					_btnBox.item.transform.position = new Vector3(pb.x - _btnBox.item.size.x*0.5f,
														   pb.y + _btnBox.item.size.y*0.5f,
													  _btnBox.item.transform.position.z);
					_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
					Vector3 p = _btnBox.item.transform.position;
					p.z = 0;
					_btnBox.item.transform.position = p;
					// Losing focus on this region calls syvelin_OnLostFocus, which hides the box
					// and redraws.
					syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, syvelin_OnLostFocus);
					syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
					}break;
				}
			}
			else
				{
				// On a mismatch the field stays open, and a stationary status 1 then 0 is
				// dispatched at its screen centre, the same sequence the click handler uses when
				// it opens the field.
				var worldPos = syvelin.Unity.Gui.System.mainCamera.camera.WorldToScreenPoint(oText.item.bounds.center);
				Vector2 screenPos = new Vector2(worldPos.x, worldPos.y);
				syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(1, TouchPhase.Stationary, screenPos);
				syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(0, TouchPhase.Stationary, screenPos);
				}
		}
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
		{
		// In readOnly mode no prompt is shown.
		if (_componentGui.readOnly) return;
		// All three modes share the same prompt; any other view mode does nothing.
		switch (_componentGui.viewMode)
			{
		case syvelinEEdenConponentGuiViewMode.Classic :
		case syvelinEEdenConponentGuiViewMode.Modal :
		case syvelinEEdenConponentGuiViewMode.Hidden :
			{
			_btn.item.mesh.isTrasparent = true;
			_textBox.item.gameObject.SetActive(true);
			// The field is 1 by 0.2 and is offset by half that size from the button centre; for
			// example, pt (2, 3) gives position (1.5, 3.1).
			_textBox.item.size = new Vector3(1, 0.2f, 0);
			Vector3 pt = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
			_textBox.item.transform.position = new Vector3(pt.x - _textBox.item.size.x*0.5f,
				pt.y + _textBox.item.size.y*0.5f,
				_textBox.item.transform.position.z);
			_textBox.item.MoveInsideScreen();
			// The modal region sits under the field; losing focus calls syvelin_OnLostFocus.
			syvelinGui3dSystem.ShowModalRegionUnder(_textBox.item, true, true, syvelin_OnLostFocus);
			var worldPos = syvelin.Unity.Gui.System.mainCamera.camera.WorldToScreenPoint(_textBox.item.bounds.center);
			Vector2 screenPos = new Vector2(worldPos.x, worldPos.y);
			syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(1, TouchPhase.Stationary, screenPos);
			syvelinGui3dSystem.mainSelectionManager.syvelinDispacthStatus(0, TouchPhase.Stationary, screenPos);
			}break;
			}
		}
	void syvelin_OnLostFocus()
		{
		// Hides both popups; refresh_gui then resets the transparency the click handler set on the
		// button.
		_textBox.item.isActive = false;
		_btnBox.item.isActive = false;
		refresh_gui();
		}
	void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
		{
		// Incoming frames overwrite the cached value without sending it back.
		byte value = iFrame.GetAsUChar();
		_value = value;
		refresh_status();
		}
	private void set_value(byte value)
		{
		// Only a changed value is sent, but recording below happens even when the value is
		// unchanged.
		if (value != _value)
			{
			_value = value;
			_edenController.SendValue(_value);
			refresh_status();
			}
		// The recorder is optional; it stores the controller uid with the decimal text of the
		// value.
		if((_recorder!=null) && _recorder.isRecording) _recorder.Add(_edenController.uid, _value.ToString());
		}
	void waiting_state()
		{
		Color c = _btn.item.mesh.color;
		Color ct = _btn.text.color;
		// While waiting, both mesh and text drop to alpha 0.25.
		c.a = ct.a = 0.25f;
		_btn.item.mesh.color = c;
		_btn.text.color = ct;
		}
	void refresh_gui()
		{
		Color c = _btn.item.mesh.color;
		Color ct = _btn.text.color;
		// Restores full alpha before the state colours are applied.
		c.a = ct.a = 1f;
		_btn.item.mesh.color = c;
		_btn.text.color = ct;
		syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(_value);
		// gs is null when no graphic state exists for the value; the mesh and the background are
		// then left as they were.
		if(gs!=null)
            {
			_btn.item.mesh.SetGraphicState(_value);
			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
				{
				if (gs.isColored)
					{
					_btn.item.mesh.color = Color.white;
					// The background takes the state's RGB with the skin's background alpha, and
					// the button mesh turns white.
					_background.item.mesh.color = new Color(gs.color.r, gs.color.g, gs.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
					}
				else
					{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
					}
				}
			}
		switch (_componentGui.viewMode)
			{
		case syvelinEEdenConponentGuiViewMode.Hidden:
			{
			// Hidden mode makes both meshes transparent whatever isHide says, and leaves
			// interactivity unchanged.
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			break;
			}
		default:
			{
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			// The disabled colour overrides any state colour set above.
			if(!_componentGui.isInteractive)_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			}break;
			}
		}
	void refresh_status()
		{
		// While waiting, only the dimming is applied; the value's graphic state is shown on the
		// next call after waitingResponse clears.
		if (_edenController.waitingResponse)
			{
			waiting_state();
			return;
			}
		refresh_gui();
		}
	}
