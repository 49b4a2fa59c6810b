/*
 * Lets the user edit a colour parameter from a button that opens a colour picker. The picker opens
 * either next to the button or centred as a modal. Picker and black/white events become packed
 * uint values that set_value sends to the parameter controller and, when recording, to the
 * recorder. Incoming frames set _value and the picker colour without sending anything.
 * _interactTime, stamped by incoming data and by each interaction, throttles continuous picker
 * changes to one send per 1.5 seconds, while releases and the black/white buttons send at once.
 * refresh_gui picks the button's graphic state from the value, then tints either the button or a
 * background circle.
 */
using syvelin.Unity;
using syvelin;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinEdenColor : MonoBehaviour {
  /// <summary>
  /// Per-state look: texture region, fill and text colour, and whether the state is tinted with the
  /// current colour.
  /// </summary>
  public class State {
    public bool isColored;
    public Texture2D texture;
    public Vector2 textureOffset = Vector2.zero;
    public Vector2 textureSize = Vector2.zero;
    public Color color = Color.white;
    public Color textColor = Color.white;
  }

  syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
  syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
  public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
  public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

  /// <summary>
  /// Optional; set through the write-only property below. When it is recording, every set_value
  /// call adds the controller uid and the value.
  /// </summary>
  syvelin.syvelinIRecorder _recorder;
  public syvelin.syvelinIRecorder syvelinIRecorder {
    set {
      _recorder = value;
    }
  }

  syvelinIGui3dButtonController _background;
  syvelinIGui3dButtonController _btn;
  syvelinIGui3dColorController _controller;
  /// <summary>
  /// Current colour as a packed uint, from either incoming data or the user; starts at 0.
  /// </summary>
  uint _value = 0;
  /// <summary>
  /// Real time in seconds of the last interaction or incoming frame; syvelin_OnColorChange compares
  /// against it.
  /// </summary>
  float _interactTime;
  void Awake() {
    useGUILayout = false;
    _edenController.onDataCallback += syvelin_eden_OnData;
    _btn = GetComponent<syvelinGui3dButton>().syvelinController;
    _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

    _controller = syvelinGui3dSystem.Create3dColor().syvelinController;
    _controller.onChangeCallback += syvelin_OnColorChange;
    _controller.onChangeUpCallback += syvelin_OnColorChangeUp;
    _controller.onChangeDownCallback += syvelin_OnColorChangeDown;
    _controller.black.onClickedCallback += syvelin_OnChangeToBlack;
    _controller.white.onClickedCallback += syvelin_OnChangeToWhite;
    _controller.item.transform.parent = transform;
    // The picker is placed one unit beyond the main camera's z and stays inactive until the button
    // is clicked.
    _controller.item.transform.position = new Vector3(0,0,syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z+1.0f);
    _controller.item.isActive = false;

    _background = syvelinGui3dSystem.Create3dButton().syvelinController;
    _background.item.gameObject.name = "_background";
    _background.item.transform.parent = transform;
    // The background sits 0.01 away on local z from the button and is resized to match it below.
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

  /// <summary>
  /// Applies the current value and view mode once the components are set up.
  /// </summary>
  void Start() {
    refresh_gui();
  }

  void Update() {
  }
  /// <summary>
  /// Re-applies the waiting or normal look each time the object is enabled.
  /// </summary>
  void OnEnable() {
    refresh_status();
  }
  void OnDisable() {
  }


  /// <summary>
  /// Read-only components ignore clicks. The TextOnly mode never opens the picker.
  /// </summary>
  void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData) {
    if(_componentGui.readOnly)
      return;
    switch(_componentGui.viewMode) {
      case syvelinEEdenConponentGuiViewMode.Classic:
      case syvelinEEdenConponentGuiViewMode.Hidden: {
          _controller.item.gameObject.SetActive(true);

          // Dividing local scale by lossy scale cancels the parents' scale, e.g. local 1 under a
          // lossy scale of 0.5 becomes 2. Each lossy component must be non-zero.
          Vector3 oItemLossyScale = _controller.item.transform.lossyScale;
          Vector3 oItemLocalScale = _controller.item.transform.localScale;
          oItemLocalScale.x /= oItemLossyScale.x;
          oItemLocalScale.y /= oItemLossyScale.y;
          oItemLocalScale.z /= oItemLossyScale.z;
          _controller.item.transform.localScale = oItemLocalScale;

          Bounds oRendererBounds = _btn.item.gameObject.GetComponent<Renderer>().bounds;
          Vector3 oBtnCenter = oRendererBounds.center;

          // Offsets the picker by half its size from the button's centre, e.g. centre (1,2) and
          // size (4,2) give (-1,3,0). MoveInsideScreen then pulls it back inside the screen if it
          // overflows.
          _controller.item.transform.position = new Vector3(
              oBtnCenter.x-(_controller.item.size.x*0.5f),
              oBtnCenter.y+(_controller.item.size.y*0.5f),
              0);
          _controller.item.MoveInsideScreen();

          // Classic and Hidden pass true and Modal passes false for the same argument; losing
          // focus closes the picker through syvelin_OnLostFocus.
          syvelinGui3dSystem.ShowModalRegionUnder(
            _controller.item,true,
            true,
            syvelin_OnLostFocus);
          return;
        }
      // The picker is centred on screen and flattened to z 0 instead of being placed next to the
      // button.
      case syvelinEEdenConponentGuiViewMode.Modal: {
          _controller.item.gameObject.SetActive(true);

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
        return;
        }
      case syvelinEEdenConponentGuiViewMode.TextOnly:
        return;
    }
  }


  /// <summary>
  /// Hides the picker and redraws the button with the current value.
  /// </summary>
  void syvelin_OnLostFocus() {
    _controller.item.isActive = false;
    refresh_gui();
  }
  /// <summary>
  /// Black and white are sent at once; the time stamp also holds back drag changes for the next 1.5
  /// seconds.
  /// </summary>
  void syvelin_OnChangeToBlack(syvelinIGui3dButtonController oBtn) {
    _interactTime = Time.realtimeSinceStartup;
    set_value(syvelinMathUtility.ColorUint32FromColor(Color.black));
  }
  void syvelin_OnChangeToWhite(syvelinIGui3dButtonController oBtn) {
    _interactTime = Time.realtimeSinceStartup;
    set_value(syvelinMathUtility.ColorUint32FromColor(Color.white));
  }
  

  /// <summary>
  /// Releasing the picker always sends the final colour, bypassing the throttle.
  /// </summary>
  void syvelin_OnColorChangeUp(Color color) {
    set_value(syvelinMathUtility.ColorUint32FromColor(color));
    _interactTime = Time.realtimeSinceStartup;
  }
  /// <summary>
  /// Pressing only stamps the time, so drag changes in the first 1.5 seconds after pressing are not
  /// sent.
  /// </summary>
  void syvelin_OnColorChangeDown(Color color) {
    _interactTime = Time.realtimeSinceStartup;
  }
  /// <summary>
  /// Throttles drag updates, e.g. after a press at 10.0, changes at 10.4 and 11.2 are dropped, and
  /// a change at 11.6 is sent and restarts the timer.
  /// </summary>
  void syvelin_OnColorChange(Color color) {
    if(Time.realtimeSinceStartup - _interactTime >= 1.5f) {
      set_value(syvelinMathUtility.ColorUint32FromColor(color));
      _interactTime = Time.realtimeSinceStartup;
    }
  }

  /// <summary>
  /// Incoming data also stamps the time, which holds back drag-based sends for 1.5 seconds after
  /// the value changes remotely.
  /// </summary>
  void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame) {
    _interactTime = Time.realtimeSinceStartup;
    uint oValue = iFrame.GetAsUInt();
    _value = oValue;
    Color oValueColor = syvelinMathUtility.ColorFromUint32(_value);

    // Alpha is forced to 1 so the picker always shows an opaque colour.
    oValueColor.a = 1.0f;
    _controller.SetColor(oValueColor);
    refresh_status();
  }

  /// <summary>
  /// Sends only a changed value, but records every call, even a repeat.
  /// </summary>
  void set_value(uint value) {
    if(value!=_value) {
      _value = value;
      _edenController.SendValue(_value);
      refresh_status();
    }
    if(_recorder!=null&&_recorder.isRecording)
      _recorder.Add(_edenController.uid,_value.ToString());
  }

  /// <summary>
  /// Dims the button fill and text to 0.25 alpha while a response is pending; refresh_gui restores
  /// full alpha.
  /// </summary>
  void waiting_state() {
    Color oColor = _btn.item.mesh.color;
    Color oTextColor = _btn.text.color;
    oColor.a = oTextColor.a = 0.25f;
    _btn.item.mesh.color = oColor;
    _btn.text.color = oTextColor;
  }
  void refresh_gui() {
    Color oColor = _btn.item.mesh.color;
    Color oTextColor = _btn.text.color;
    oColor.a = oTextColor.a = 1f;
    _btn.item.mesh.color = oColor;
    _btn.text.color = oTextColor;
    // Only the low 24 bits are tested, e.g. 0xFF000000 selects state 0 and 0x00000001 selects
    // state 1.
    int oIndex = (_value&0x00ffffff) > 0 ? 1 : 0;
    syvelinGui3dMeshGraphicState oState = _btn.item.mesh.GetGraphicState(oIndex);
    // If the mesh has no state at that index, the colours are left as they are and only the
    // view-mode settings below apply.
    if(oState!=null) {
      _btn.item.mesh.SetGraphicState(oIndex);
      _background.item.isActive = _componentGui.enableCircle;
      Color oValueColor = syvelinMathUtility.ColorFromUint32(_value);
      oValueColor.a = 1.0f;
      // With the circle enabled, a coloured state shows the current colour in the background at the
      // skin's alpha and the button is drawn white.
      if(_componentGui.enableCircle) {
        if(oState.isColored) {
          _btn.item.mesh.color = Color.white;
          _background.item.mesh.color = new Color(oValueColor.r,oValueColor.g,oValueColor.b,syvelinGui3dSystem.skin.itemBackgroundColor.a);
        }
        else
          _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
      }
      else if(oState.isColored)
        _btn.item.mesh.color = oValueColor;
    }
    // Hidden mode forces both meshes transparent, whatever isHide says; other modes also apply
    // interactivity, and a non-interactive button takes the skin's disabled colour over any tint.
    switch(_componentGui.viewMode) {
      case syvelinEEdenConponentGuiViewMode.Hidden: {
          _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
          break;
        }
      default: {
          _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
          _btn.item.isInteractive = _componentGui.isInteractive;
          if(!_componentGui.isInteractive)
            _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
          break;
        }
    }
  }
  /// <summary>
  /// Chooses between the dimmed waiting look and a full redraw.
  /// </summary>
  void refresh_status() {
    if(_edenController.waitingResponse) {
      waiting_state();
      return;
    }
    refresh_gui();
  }
}
