/*
 * Drives a byte parameter as a momentary pulse: in Classic, TextOnly and Hidden modes, pressing
 * sends 1 and releasing sends 0, with the two values swapped when syvelinReversed is true. In
 * Modal mode a click opens a button box instead, and its selection sets the value. Sent values go
 * through the parameter controller, and incoming frames update both the cached value and the box
 * selection. Both paths end in refresh_status, which dims the button while a response is pending
 * and otherwise redraws it from the graphic state for the value.
 */
using syvelin.Unity;
using UnityEngine;

public class syvelinEdenPulse:MonoBehaviour
	{
	private syvelinIGui3dButtonController 	_background;
	private syvelinIGui3dButtonController 	_btn;
	private syvelinIGui3dButtonsBoxController _btnBox;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui	_componentGui = new syvelinEdenConponentGui();
	private byte        _value;
	/// <summary>
	/// When true, a press sends 0 and a release sends 1.
	/// </summary>
	private bool		_bReversed;
	public	syvelinIEdenParameterController		syvelinIEdenParameterController { get { return _edenController; } }
	public	syvelinIEdenConponentGui		syvelinIEdenConponentGui { get { return _componentGui;}}
	public bool syvelinReversed{get{return _bReversed;}set{_bReversed = value;}}

	void Awake()
		{
		useGUILayout = false;
		_edenController.onDataCallback += syvelin_eden_OnData;
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
        // Each saved graphic state adds one matching button to the box.
        _btn.item.mesh.onGraphicStateSaved      +=syvelin_OnSaveCurrentState;
        _btn.item.selectionCallbacks.onDownCallback		+= syvelin_OnDown;
		_btn.item.selectionCallbacks.onUpCallback		+= syvelin_OnUp;
		_btn.item.selectionCallbacks.onClickedCallback	+= syvelin_OnClicked;

		syvelinGui3dButtonsBox box = syvelinGui3dSystem.Create3dButtonsBox();
		box.transform.parent = transform;
		box.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		_btnBox = box.syvelinController;
		_btnBox.onSelectCallback	+= syvelin_OnBox_Select;
		_btnBox.text.text = name;
		_btnBox.item.layer = _btn.item.layer;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback	+= delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize){_background.item.size = newSize;};
		_background.item.isActive = false;

		// View changes go through refresh_status, so a pending response keeps the dimmed look.
		_componentGui.onViewCallback += delegate(uint prmID, System.Object value){
			_componentGui.SetHideData(prmID,value);
			_componentGui.SetInteractiveData(prmID,value);
			refresh_status();
			};
		}
#region UNITY
	void Start()
		{
		// The box is fitted to its buttons and kept inactive until a Modal click opens it.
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
		syvelinIGui3dButtonController sel = _btnBox.CreateButton();
		sel.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
		sel.item.mesh.textureSize = _btn.item.mesh.textureSize;
		sel.item.mesh.texture = _btn.item.mesh.texture;
		sel.item.mesh.color = _btn.item.mesh.color;
		sel.text.color = _btn.text.color;
		}
	void syvelin_OnDown(syvelinSelectionManager.SelectionData oData)
		{
		if(_componentGui.readOnly) return;
		// Modal is absent here, so pressing in Modal sends nothing; the click handler opens the
		// box instead.
		switch (_componentGui.viewMode)
			{
		case syvelinEEdenConponentGuiViewMode.Classic:
		case syvelinEEdenConponentGuiViewMode.TextOnly:
		// Down and Up, like clicks, send nothing while readOnly is set.
		case syvelinEEdenConponentGuiViewMode.Hidden:	set_value(_bReversed?(byte)0:(byte)1);break;
			}
		}
	void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
		{
		if(_componentGui.readOnly) return;
		switch (_componentGui.viewMode)
			{
		case syvelinEEdenConponentGuiViewMode.Classic:
		case syvelinEEdenConponentGuiViewMode.TextOnly:
		case syvelinEEdenConponentGuiViewMode.Hidden:	set_value(_bReversed?(byte)1:(byte)0);break;
			}
		}
	/// <summary>
	/// The box id is cast to byte, so an id of 256 would become 0.
	/// </summary>
	void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id){set_value((byte)id);}
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
		{
		if(_componentGui.readOnly) return;
		switch(_componentGui.viewMode)
			{
		case syvelinEEdenConponentGuiViewMode.Modal:
			{
			// The box is opened on the current value.
			_btnBox.item.isActive = true;
			_btnBox.SelectButton(_value);
			_btnBox.text.text = name;
			_btnBox.item.size = _btnBox.bestFitSize;
			Vector3 s = _btnBox.item.transform.lossyScale;
			Vector3 ns = _btnBox.item.transform.localScale;
			// Dividing local scale by world scale gives the box a world scale of 1; for example,
			// local 1 under a parent scale of 2 becomes 0.5.
			ns.x /= s.x; ns.y /= s.y; ns.z /= s.z;
			_btnBox.item.transform.localScale = ns;
			_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 pb = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
			// Half a width left of and half a height above the button's centre, with z set to 0.
			_btnBox.item.transform.position = new Vector3(pb.x - _btnBox.item.size.x*0.5f,
			pb.y + _btnBox.item.size.y*0.5f,
			0);
			_btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, syvelin_OnLostFocus);
			}break;
			}
        // This call is outside the switch, so it runs on every click that passes the readOnly
        // check, whatever the view mode.
        syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
		}
	void syvelin_OnLostFocus()
		{
		// Hides the box and redraws the button for the current value.
		_btnBox.item.isActive = false;
		refresh_gui();
		}
	void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
		{
		byte value = iFrame.GetAsUChar();
		_value = value ;
		// Keeps the box selection in step with values arriving from the controller.
		_btnBox.SelectButton(_value);
		refresh_status();
		}
	private void set_value(byte value)
		{
		// An unchanged value is not resent; for example, a repeated press while _value is already
		// 1 sends nothing.
		if (value != _value)
			{
			_value = value;
			_edenController.SendValue(_value);
			refresh_status();
			}
		}
	void waiting_state()
		{
		Color c = _btn.item.mesh.color;
		Color ct = _btn.text.color;
		c.a = ct.a = 0.25f;
		_btn.item.mesh.color = c;
		_btn.text.color = ct;
		}
	void refresh_gui()
		{
        // gs is null when no graphic state exists for the value, and the mesh then keeps its
        // previous state.
        syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(_value);
        if(gs!=null)
            {
            _btn.item.mesh.SetGraphicState(_value);
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle)
				{
				if (gs.isColored)
					{
					_btn.item.mesh.color = Color.white;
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
		case syvelinEEdenConponentGuiViewMode.TextOnly:
			{
			_btn.item.mesh.isTrasparent =_background.item.mesh.isTrasparent =  true; 
			// In TextOnly mode the button shrinks to its text bounds and takes the state colour;
			// the colour is kept when the value has no graphic state.
			_btn.item.size = _btn.text.textBounds.size;
			if(gs!=null)_btn.text.color = gs.color;
			// Text transparency is 1 when isHide is set and 0 otherwise.
			_btn.text.transparency = _componentGui.isHide?1:0;
			_btn.item.isInteractive = _componentGui.isInteractive;
			// The disabled colour overrides the state colour set above.
			if(!_componentGui.isInteractive)_btn.text.color = syvelinGui3dSystem.skin.textDisabledColor;
			_btn.text.Update();
			break;
			}
		case syvelinEEdenConponentGuiViewMode.Hidden:
			{
            _btn.item.mesh.isTrasparent =_background.item.mesh.isTrasparent = true;
            break;
			}
		default:
			{
			// Outside TextOnly the label is cleared, so only the mesh state shows.
			_btn.text.text ="";
			_btn.text.Update();
			_btn.item.mesh.isTrasparent =_background.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			// The disabled colour overrides any state colour set above.
			if(!_componentGui.isInteractive)_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			}break;
			}
		}
	void refresh_status()
		{
		// While waiting, only the dimming is applied; the full redraw happens on a later call
		// after waitingResponse clears.
		if (_edenController.waitingResponse)
			{
			waiting_state();
			return;
			}
		refresh_gui();
		}
	}
