/*
 * Lets the user pick a byte-valued option from a button that opens a box of choices. Each graphic
 * state the button's mesh saves creates a matching entry in the box, copying the button's current
 * look. Clicking opens the box as a dropdown over the button or as a centred modal. Choosing an
 * entry sends its id through set_value. Incoming frames select the matching entry without sending
 * it back. refresh_gui uses the value as the graphic-state index for both the mesh and the text,
 * and view modes decide text placement, visibility and interactivity.
 */
using syvelin.Unity;
using syvelin;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinEdenCombo : MonoBehaviour {
  syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
  syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
  public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
  public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

  syvelin.syvelinIRecorder _recorder;
  public syvelin.syvelinIRecorder syvelinIRecorder {
    set {
      _recorder = value;
    }
  }

  private syvelinIGui3dButtonController _background;
  private syvelinIGui3dButtonController _btn;
  private syvelinIGui3dButtonsBoxController _controller;
  /// <summary>
  /// Chosen index, 0 to 255; also used as the graphic-state index in refresh_gui.
  /// </summary>
  byte _value=0;
  void Awake() {
    useGUILayout = false;
    _edenController.onDataCallback += syvelin_eden_OnData;
    _btn = GetComponent<syvelinGui3dButton>().syvelinController;
    _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
    // Each saved graphic state adds one entry to the box.
    _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;

    syvelinGui3dButtonsBox oController = syvelinGui3dSystem.Create3dButtonsBox();
    oController.transform.parent = transform;
    // The box is placed one unit beyond the main camera's z and is hidden in Start.
    oController.transform.position = new Vector3(0,0,syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z+1.0f);
    _controller = oController.syvelinController;
    _controller.onSelectCallback += syvelin_onSelected;
    _controller.onDeselectCallback += syvelin_onDeselect;
    // The box title is this GameObject's name; dropdown modes clear it and Modal sets it again.
    _controller.text.text = this.name;

    // The box uses the button's layer, so it renders and picks with it.
    _controller.item.layer = _btn.item.layer;
    _background = syvelinGui3dSystem.Create3dButton().syvelinController;
    _background.item.gameObject.name = "_background";
    _background.item.transform.parent = transform;
    _background.item.transform.localPosition = new Vector3(0,0,0.01f);
    _background.item.isInteractive = false;
    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
    _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
    _btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize) {
      _background.item.size = newSize;
    };
    _background.item.isActive = false;

    _componentGui.onViewCallback += delegate (uint prmID, object value) {
      _componentGui.SetHideData(prmID,value);
      _componentGui.SetInteractiveData(prmID,value);
      refresh_status();
    };
  }

	// Use this for initialization
	void Start () {
    // Sizes the box to fit the entries created during Awake, then hides it.
    _controller.item.size = _controller.bestFitSize;
    _controller.item.isActive = false;
    refresh_gui();
  }
	
	// Update is called once per frame
	void Update () {
	}

  void OnEnable() {
    refresh_status();
  }
  void OnDisable() {
  }

  /// <summary>
  /// Copies the button's current texture region, colour and text colour into the new entry; the
  /// state argument is not read.
  /// </summary>
  void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender,int state) {
    syvelinIGui3dButtonController oBtn = _controller.CreateButton();
    oBtn.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
    oBtn.item.mesh.textureSize = _btn.item.mesh.textureSize;
    oBtn.item.mesh.texture = _btn.item.mesh.texture;
    oBtn.item.mesh.color = _btn.item.mesh.color;
    oBtn.text.color = _btn.text.color;
  }

  /// <summary>
  /// Closes the box; refresh_gui then restores the button's transparency for the current view mode.
  /// </summary>
  void syvelin_OnLostFocus() {
    _controller.item.isActive = false;
    refresh_gui();
  }
  
  /// <summary>
  /// Read-only components ignore clicks. The dropdown modes hide the button mesh and use small
  /// entries. Once there are more than 6 entries the box is reordered with 6 as the argument, then
  /// resized to fit.
  /// </summary>
  void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {
    if(_componentGui.readOnly)
      return;
    switch(_componentGui.viewMode) {
    case syvelinEEdenConponentGuiViewMode.Classic:
    case syvelinEEdenConponentGuiViewMode.Hidden:
    case syvelinEEdenConponentGuiViewMode.ClassicWithText:{
      _btn.item.mesh.isTrasparent = true;
      _controller.item.isActive = true;
      _controller.text.text = "";
      _controller.buttonSize = 0.2f;
      if(_controller.buttonsCount>6)
        _controller.ReorderButtons(6);
      _controller.item.size = _controller.bestFitSize;

      // Offsets the box by half its size from the button's renderer centre, e.g. centre (1,2) and
      // size (4,2) give (-1,3,0), then keeps it on screen.
      Vector3 oBtnCenter = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;

      _controller.item.transform.position = new Vector3(
          oBtnCenter.x-(_controller.item.size.x*0.5f),
          oBtnCenter.y+(_controller.item.size.y*0.5f),
          0);
      _controller.item.MoveInsideScreen();

      syvelinGui3dSystem.ShowModalRegionUnder(
        _controller.item,true,
        true,
        syvelin_OnLostFocus);
      break;
    }
    // Modal shows the title, cancels the parents' scale (local divided by lossy, e.g. 1 under 0.5
    // becomes 2), centres the box on screen and flattens it to z 0.
    case syvelinEEdenConponentGuiViewMode.Modal: {
      _controller.item.isActive = true;
      _controller.text.text = this.name;

      if(_controller.buttonsCount>6)
        _controller.ReorderButtons(6);
      _controller.item.size = _controller.bestFitSize;
      Vector3 oItemLossyScale = _controller.item.transform.lossyScale;
      Vector3 oItemLocalScale = _controller.item.transform.localScale;
      oItemLocalScale.x /= oItemLossyScale.x;
      oItemLocalScale.y /= oItemLossyScale.y;
      oItemLocalScale.z /= oItemLossyScale.z;
      _controller.item.transform.localScale = oItemLocalScale;
      _controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
      Vector3 oPos = _controller.item.transform.position;
      oPos.z = 0;
      _controller.item.transform.position =  oPos;

      syvelinGui3dSystem.ShowModalRegionUnder(
        _controller.item,true,
        false,
        syvelin_OnLostFocus);
      break;
      }
    }
    // Runs after the switch for every mode that passes the read-only check.
    syvelinGui3dSystem.SetBlurredBackground(_controller.item);
  }

  /// <summary>
  /// The id is narrowed to a byte, so in an unchecked context 257 becomes 1.
  /// </summary>
  void syvelin_onSelected(syvelinIGui3dButtonController oBtn,int id) {
    set_value((byte)id);
  }
  void syvelin_onDeselect(syvelinIGui3dButtonController oBtn,int id) {
  }

  /// <summary>
  /// The select handler is detached around SelectButton, so that if SelectButton raises it, the
  /// incoming value is not sent back to the controller.
  /// </summary>
  void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame) {
    byte oValue = iFrame.GetAsUChar();
     _value = oValue;
    _controller.onSelectCallback -= syvelin_onSelected;
    _controller.SelectButton(_value);
    _controller.onSelectCallback += syvelin_onSelected;
    refresh_status();
  }
  /// <summary>
  /// With withoutCache set, every selection is sent, even a repeat; otherwise only a changed value
  /// is sent. Each call is recorded when the recorder is recording.
  /// </summary>
  void set_value(byte value) {
    if(_edenController.withoutCache) {
      _value = value;
      _edenController.SendValue(_value);
      refresh_status();
    }
    else if(value!=_value) {
      _value = value;
      _edenController.SendValue(_value);
      refresh_status();
    }
    if(_recorder!=null&&_recorder.isRecording)
      _recorder.Add(_edenController.uid,_value.ToString());
  }

  /// <summary>
  /// Dims the button fill and text to 0.25 alpha while a response is pending.
  /// </summary>
  void waiting_state() {
    Color oColor = _btn.item.mesh.color;
    Color oTextColor = _btn.text.color;
    oColor.a = oTextColor.a = 0.25f;
    _btn.item.mesh.color = oColor;
    _btn.text.color = oTextColor;
  }
  void refresh_gui() {
    // The value picks both the mesh and the text graphic state, e.g. value 2 uses state 2 of each;
    // a missing mesh state leaves the colours as they are.
    int oIndex = _value;
    syvelinGui3dMeshGraphicState oState = _btn.item.mesh.GetGraphicState(oIndex);
    if(oState!=null) {
      _btn.item.mesh.SetGraphicState(oIndex);
      _background.item.isActive = _componentGui.enableCircle;
      if(_componentGui.enableCircle) {
        if(oState.isColored) {
          _btn.item.mesh.color = Color.white;
          _background.item.mesh.color = new Color(oState.color.r,oState.color.g,oState.color.b,syvelinGui3dSystem.skin.itemBackgroundColor.a);
        }
        else
          _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
      }
    }
    switch(_componentGui.viewMode) {
      // Places the state's text to the right of the button, offset by the button's width and
      // anchored middle-left.
      case syvelinEEdenConponentGuiViewMode.ClassicWithText: {
          syvelinGui3dMeshTextGraphicState oTextState = _btn.text.GetGraphicState(oIndex);
          if(oTextState!=null) {
            _btn.text.anchor = TextAnchor.MiddleLeft;
            _btn.text.offset = new Vector3(_btn.item.size.x,0,0);
            _btn.text.color = oTextState.color;
            _btn.text.text = oTextState.text;
            _btn.text.Update();
            _btn.Update();
          }
          break;
        }
      // Hides the button body and disables input, leaving only the state's text, anchored
      // upper-left.
      case syvelinEEdenConponentGuiViewMode.TextOnly: {
          _btn.item.transparency = 1.0f;
          _btn.item.isInteractive = false;
          syvelinGui3dMeshTextGraphicState oTextState = _btn.text.GetGraphicState(oIndex);
          if(oTextState!=null) {
            _btn.text.anchor = TextAnchor.UpperLeft;
            _btn.text.color = oTextState.color;
            _btn.text.text = oTextState.text;
            _btn.text.transparency = 0.0f;
            _btn.text.Update();
          }
          break;
        }
      // The other modes show no text on the button.
      default: {
          _btn.text.text = "";
          _btn.text.Update();
          break;
        }
    }
    // This second pass applies the hide flag. TextOnly fades only the text, Hidden forces
    // transparency and clears the text, and the rest also apply interactivity.
    switch(_componentGui.viewMode) {
      case syvelinEEdenConponentGuiViewMode.TextOnly: {
          _btn.text.transparency = _componentGui.isHide ? 1 : 0;
          _btn.text.Update();
          break;
        }
      case syvelinEEdenConponentGuiViewMode.Hidden: {
          _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
          _btn.text.text = "";
          _btn.text.Update();
          break;
        }
      default: {
          _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
          _btn.text.transparency = _componentGui.isHide ? 1 : 0;
          _btn.item.isInteractive = _componentGui.isInteractive;
          if(!_componentGui.isInteractive) {
            // A non-interactive button draws both text and mesh in the skin's disabled colour,
            // overriding the state colours set above.
            _btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
            _btn.text.Update();
          }
          break;
        }
    }
  }
  void refresh_status() {
    if(_edenController.waitingResponse) {
      waiting_state();
      return;
    }
    refresh_gui();
  }
}
