/*
 * Keeps a toggle button in step with a one-byte value held by remote logic, and lets the button
 * record a scenario. Clicks either flip the value between 0 and 1 or open a modal box of saved
 * graphic states. Both paths go through set_value, which sends "remotescenario_value_set" and puts
 * the button in a waiting look until the logic answers. The command callback then applies the
 * answered value and clears waiting, and refresh_status picks between the dimmed waiting look and
 * refresh_gui. A long press starts or ends a recording on the injected recorder, and the recorded
 * data is sent with "remotescenario_set" when the recording belongs to this parameter.
 */
using syvelin.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using syvelin;

public class syvelinEdenRemoteScenario : MonoBehaviour
{
    /// <summary>
    /// Current value, set locally or reported by the logic. refresh_gui uses it as the
    /// graphic-state index. Value 1 starts the alpha pulse, and any nonzero value keeps a running
    /// pulse going.
    /// </summary>
    private byte _value = 0;
    /// <summary>
    /// True while a request is outstanding. It starts true, so the button shows the dimmed waiting
    /// look until the first value arrives. It is set on every send and on a read, and cleared when
    /// a value or error code 0 comes back.
    /// </summary>
    private bool _waitingState = true;
    /// <summary>
    /// Parameter binding whose uid addresses every message this component sends through
    /// edenDriver.driver.logic.
    /// </summary>
    private syvelinEdenParameterController _edenController              = new syvelinEdenParameterController();
    private syvelin.Eden.EdenLogicGeneralCallback _edenLogicGeneralCallbacks   = new syvelin.Eden.EdenLogicGeneralCallback();
    private syvelinEdenConponentGui _componentGui       = new syvelinEdenConponentGui();
    public syvelinIEdenParameterController syvelinIEdenParameterController
    {
        get { return _edenController; }
    }
    public syvelin.Eden.IEdenLogicCommandsCallback logicGeneralCallbacks
    {
        get { return _edenLogicGeneralCallbacks; }
    }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui
    {
        get { return _componentGui; }
    }

    //------------[ Recorder ]------------
    private syvelinIRecorder _recorder      = null;
    /// <summary>
    /// Non-interactive circle drawn behind the button and kept at the button's size.
    /// </summary>
    private syvelinIGui3dButtonController _background  = null;
    private syvelinIGui3dButtonController _btn         = null;
    /// <summary>
    /// Modal box holding one entry per graphic state saved on the button's mesh.
    /// </summary>
    private syvelinIGui3dButtonsBoxController _btnBox  = null;
    /// <summary>
    /// Marks a recording started through onStartRecording. refresh_gui keeps the button red while
    /// it holds, and OnDestroy uses it to return the plant to its normal state mode.
    /// </summary>
    private bool _isRecording           = false;
    /// <summary>
    /// Write-only injection point. Without a recorder, long presses do nothing and clicks never
    /// abort a recording.
    /// </summary>
    public syvelinIRecorder syvelinIRecorder
    {
        set { _recorder = value; }
    }

    //------------[ MonoBehaviour ]------------
    void Awake()
    {
        // Turns off Unity's OnGUI layout pass for this behaviour.
        useGUILayout = false;

        // [eden] callbacks
        _edenLogicGeneralCallbacks.onAckCallback += (syvelin.Eden.IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs) =>
        {
            switch(source.tag)
            {
                case "get":
                case "save":
                case "value":
                default:
                    break;
            }
        };
        // A read from the logic marks the state as waiting and asks for the current value with a
        // "remotescenario_value_get" message tagged "get". The reply arrives through
        // onCommandCallback.
        _edenLogicGeneralCallbacks.onReadCallback += (uint parameterID, uint referenceID) =>
        {
            syvelin.Console.WriteLine("[Read][" + parameterID + "][" + referenceID + "]");
            _waitingState = true;
            _edenController.edenDriver.driver.logic.SendMessage(parameterID, "remotescenario_value_get", "{}", true, "get", 0);
        };
        _edenLogicGeneralCallbacks.onCommandCallback += (syvelin.Eden.IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs) =>
        {
            switch (strCommandType)
            {
                // Value replies carry a "value" argument. Waiting is cleared before parsing, so a
                // string Byte.TryParse rejects, such as "256" or "abc", ends the wait but leaves
                // _value unchanged. set_value runs without notification, so the value is not sent
                // back again.
                case "remotescenario_value_set":
                case "remotescenario_value_get":
                    {
                        if (jsonArgs.ContainsKey("value") == true)
                        {
                            _waitingState = false;
                            byte uiValue = 0;
                            if (Byte.TryParse(jsonArgs["value"].ToString(), out uiValue) == true)
                            {
                                set_value(uiValue);
                            }
                        }
                    }
                    break;
                case "remotescenario_set":
                    {
                        // Answer to a saved recording. Only error code 0 clears waiting; any other
                        // code, or one that does not parse, leaves the button waiting.
                        // refresh_status runs whenever an "error" key is present.
                        if (jsonArgs.ContainsKey("error") == true)
                        {
                            int error_code = 0;
                            if (Int32.TryParse(jsonArgs["error"].ToString(), out error_code) == true)
                            {
                                if (error_code == 0)
                                {
                                    // operation OK
                                    _waitingState = false;
                                }
                            }
                            refresh_status();
                        }
                    }
                    break;
            }
        };

        // init the gui button to toggle value
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        // Short clicks toggle the value or open the box, and long presses drive recording. Each
        // graphic state saved on the button's mesh adds a matching entry to the box.
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        _btn.item.selectionCallbacks.onLongDownCallback += syvelin_OnLongDown;
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
        // init the gui modal dialog to select a submode
        {
            // The box starts one unit in front of the main camera on z and shares the button's
            // layer. Start then fits it to its entries and hides it.
            syvelinGui3dButtonsBox oBox = syvelinGui3dSystem.Create3dButtonsBox();
            oBox.transform.parent = transform;
            oBox.transform.position = new Vector3(0.0f, 0.0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f);
            _btnBox = oBox.syvelinController;
            _btnBox.onSelectCallback += syvelin_OnBox_Select;
            _btnBox.text.text = name;
            _btnBox.item.layer = _btn.item.layer;

        }
        // init the background button
        {
            // The background sits 0.01 behind the button locally and follows every size change of
            // the button. It stays inactive until refresh_gui finds enableCircle set.
            _background = syvelinGui3dSystem.Create3dButton().syvelinController;
            _background.item.gameObject.name    = "_background";
            _background.item.transform.parent   = transform;
            _background.item.transform.localPosition  = new Vector3(0.0f, 0.0f, 0.01f);
            _background.item.isInteractive      = false;
            _background.item.mesh.color         = syvelinGui3dSystem.skin.itemBackgroundColor;
            _background.item.mesh.texture       = syvelinGui3dSystem.skin.itemBackgroundTexture;
            _btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => {
                _background.item.size = newSize;
            };
            _background.item.isActive           = false; 
        }
        // format hide
        _componentGui.onViewCallback += (uint prmID, object value) =>
        {
            // Each view change stores the hide and interactive data for that parameter first,
            // because both waiting_state and refresh_gui read isHide and isInteractive.
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            // refresh status
            refresh_status();
        };
    }
    private void Start()
    {
        // Fits the box to its current entries and hides it until a click in Modal view mode shows
        // it again.
        _btnBox.item.size = _btnBox.bestFitSize;
        _btnBox.item.isActive = false;
        // update the gui
        refresh_status();
    }
    private void Update()
    {
    }
    private void OnEnable()
    {
        // update the gui
        refresh_status();
    }
    private void OnDisable() 
    { 
    }
    private void OnDestroy()
    {
        // If a recording was started here, the plant is returned to its normal state mode before
        // the object goes away.
        if (_isRecording == true)
        {
            onStopRecording();
        }    
    }
    
    //------------[ events ]------------
    private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        // create new button in the modal dialog to select
        syvelinIGui3dButtonController oBtnItem = _btnBox.CreateButton();
        // Copies the button's current texture region, texture and colors into the new entry, so
        // the entry looks like the state being saved. The box's selection id later becomes the
        // value in syvelin_OnBox_Select.
        oBtnItem.item.mesh.textureOffset    = _btn.item.mesh.textureOffset;
        oBtnItem.item.mesh.textureSize      = _btn.item.mesh.textureSize;
        oBtnItem.item.mesh.texture          = _btn.item.mesh.texture;
        oBtnItem.item.mesh.color            = _btn.item.mesh.color;
        oBtnItem.text.color                 = _btn.text.color;
    }
    private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
    {
        // The picked entry's id is the value sent, and the controller is notified.
        set_value((byte)id, true);
        // set_value above has just entered the waiting look. All coroutines, including any running
        // pulse, are stopped, and then the chosen entry fades out.
        StopAllCoroutines();
        StartCoroutine("co_fade_out", oBtn);
    }
    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Read-only components ignore clicks entirely, without deselecting the box or blurring the
        // background.
        if(_componentGui.readOnly == true)  { return; }
        _btnBox.DeselectAll();
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Hidden:
                {
                    // In Classic and Hidden modes, a click during an active recording stops and
                    // aborts it instead of toggling, whoever owns it. Otherwise 0 becomes 1 and
                    // any other value becomes 0 (for example 2 becomes 0), and the new value is
                    // sent.
                    bool isNotstarted = true;

                    if (_recorder != null)
                    {
                        if (_recorder.isRecording == true)
                        {
                            _recorder.Stop();
                            onAbortRecording();
                            isNotstarted = false;
                        }
                    }

                    if (isNotstarted == true)
                    {
                        set_value(_value == 0 ? (byte)1 : (byte)0, true);
                    }
                }
                break;
            case syvelinEEdenConponentGuiViewMode.Modal:
                {
                    // Modal mode shows the box titled with this GameObject's name and refits it to
                    // its entries.
                    _btnBox.item.gameObject.SetActive(true);
                    _btnBox.text.text = name;
                    _btnBox.item.size = _btnBox.bestFitSize;
                    // align to center
                    {
                        // Dividing the local scale by the world scale leaves the box at a world
                        // scale of 1 whatever its parents' scale. With a parent scale of 2 and a
                        // local scale of 1, lossy is 2, so local becomes 0.5.
                        Vector3 parentScale = _btnBox.item.transform.lossyScale;
                        Vector3 scale = _btnBox.item.transform.localScale;
                        scale.x /= parentScale.x;
                        scale.y /= parentScale.y;
                        scale.z /= parentScale.z;
                        _btnBox.item.transform.localScale = scale;
                        _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    }
                    // The box is offset from the button's renderer center by half its size (x
                    // minus half width, y plus half height, z 0). It is then aligned to the screen
                    // center again and shown modally, and losing focus calls syvelin_OnLostFocus.
                    Vector3 pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                    _btnBox.item.transform.position = new Vector3(pos.x - (_btnBox.item.size.x * 0.5f), pos.y + (_btnBox.item.size.y * 0.5f), 0.0f);
                    _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, syvelin_OnLostFocus);
                }
                break;
        }
        // set the background blured
        syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
    }
    private void syvelin_OnLongDown(syvelinSelectionManager.SelectionData oData)
    {
        // With no recording running, a long press starts one for this parameter's uid. A recording
        // owned by this uid sends its data as "remotescenario_set" tagged "save" before stopping,
        // and the reply comes back through the command callback. A recording owned by another pid
        // is stopped and treated as aborted.
        if (_recorder != null)
        {
            if (_recorder.isRecording == true)
            {
                if (_recorder.pid == _edenController.uid)
                {
                    _edenController.edenDriver.driver.logic.SendMessage(_edenController.uid, "remotescenario_set", _recorder.ToLogicString(), true, "save", 0);
                    _recorder.Stop();
                    onStopRecording();
                }
                else
                {
                    _recorder.Stop();
                    onAbortRecording();
                }
            }
            else
            {
                _recorder.Start(_edenController.uid);
                onStartRecording();
            }
        }
    }
    private void syvelin_OnLostFocus()
    {
        // Hides the box and redraws from the current value, without checking the waiting state.
        _btnBox.item.isActive = false;
        // update the gui
        refresh_gui();
    }
    private void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
    {
    }

    //------------[ Recording events ]------------
    void onStartRecording()
    {
        // The plant controller instance is optional; when present it switches to the "record"
        // state mode. The red button color is reapplied by refresh_gui while _isRecording holds.
        _isRecording = true;
        if (syvelinEdenScenePlantController.currentInstance != null)
        {
            syvelinEdenScenePlantController.currentInstance.SetStateMode("record");
        }
        _btn.item.mesh.color = Color.red;
    }
    void onStopRecording()
    {
        _isRecording = false;
        if (syvelinEdenScenePlantController.currentInstance != null)
        {
            syvelinEdenScenePlantController.currentInstance.SetStateMode("normal");
        }
        _btn.item.mesh.color = Color.white;
    }
    void onAbortRecording()
    {
        _isRecording = false;
        if (syvelinEdenScenePlantController.currentInstance != null)
        {
            syvelinEdenScenePlantController.currentInstance.SetStateMode("normal");
        }
        _btn.item.mesh.color = Color.white;
    }
    //------------[ routines ]-------------
    private void set_value(byte value, bool bNotifyLogic = false)
    {
        if(_value != value)
        {
            _value = value;
        }
        // check for logic
        if(bNotifyLogic == true)
        {
            // Waiting is set before the send, so refresh_status below draws the dimmed look until
            // the logic echoes the value. The payload holds the value as a decimal string, for
            // example {"value":"1"}.
            _waitingState = true;
            _edenController.edenDriver.driver.logic.SendMessage(_edenController.uid, "remotescenario_value_set", "{\"value\":\"" + _value + "\"}", true, "value", 0);
        }
        // update the gui
        refresh_status();
    }
    private void waiting_state()
    {
        // Waiting look: the current color at quarter alpha, plus the same hide and interactive
        // handling as refresh_gui. The graphic state is left as it is.
        Color colorInq = _btn.item.mesh.color;
        colorInq.a = 0.25f;
        _btn.item.mesh.color = colorInq;
        // [HIDE] component gui event
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                break;
            default:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (_componentGui.isInteractive == false)
                {
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                }
                break;
        }
    }
    private void refresh_gui()
    {
        // The value selects the mesh graphic state, so value 1 shows state 1. A value with no
        // matching state keeps the current state and leaves the background untouched.
        byte state = _value;
        syvelinGui3dMeshGraphicState oObj = _btn.item.mesh.GetGraphicState(state);
        if (oObj != null)
        {
            _btn.item.mesh.SetGraphicState(state);
            // The circle background follows enableCircle. A colored state tints the background
            // with the state's RGB at the skin's background alpha and turns the button white.
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle == true)
            {
                if (oObj.isColored == true)
                {
                    _btn.item.mesh.color                = Color.white;
                    _background.item.mesh.color         = new Color(oObj.color.r, oObj.color.g, oObj.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                {
                    _background.item.mesh.color         = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }
        // Restores full opacity, undoing the waiting dim, before any pulse starts from this color.
        Color oColorMesh = _btn.item.mesh.color;
        oColorMesh.a     = 1.0f;
        _btn.item.mesh.color = oColorMesh;

        // Coroutines cannot start on an inactive object, so this runs only when the button is
        // active in the hierarchy. Value 0 stops every coroutine, including a box fade. Values
        // above 1 start nothing but leave a running pulse going.
        if (_btn.item.isActiveInHierarchy == true)
        {
            switch (_value)
            {
                case 0:
                    StopAllCoroutines();
                    break;
                case 1:
                    // Starts a pulse at speed 2 by name. A pulse that is already running is
                    // stopped first, so only one pulse runs at a time.
                    StopCoroutine("co_pulse_alpha");
                    StartCoroutine("co_pulse_alpha", 2f);
                    break;
            }
        }

        // Recording red overrides the state color, but the non-interactive branch below can still
        // replace it with the disabled color.
        if(_isRecording == true)
        {
            _btn.item.mesh.color = Color.red;
        }
        // [HIDE] component gui event
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                break;
            default:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (_componentGui.isInteractive == false)
                {
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                }
                break;
        }
    }
    /// <summary>
    /// Single entry point for redraws: the waiting look while a request is outstanding, the full
    /// state view otherwise.
    /// </summary>
    private void refresh_status()
    {
        if(_waitingState == true)
        {
            waiting_state();
        }
        else
        {
            refresh_gui();
        }
    }

    //------------[ coroutines ]-------------
    IEnumerator co_pulse_alpha(float speed)
    {
        // Bounces alpha between 0 and 1 at speed units per second. It starts from the alpha of 1
        // set by refresh_gui and goes downward first; at speed 2 each full sweep takes half a
        // second. The loop ends by itself once _value returns to 0.
        Color oColorMesh = _btn.item.mesh.color;
        float alpha = oColorMesh.a; 
        bool bSwap = false;
        while(_value > 0)
        {
            if(alpha >= 1.0f)
            {
                alpha = 1.0f;
                bSwap = true;
            }
            else if(alpha <= 0.0f)
            {
                alpha = 0.0f;
                bSwap = false;
            }

            if (bSwap == true)
            {
                alpha -= Time.deltaTime * speed;
            }
            else
            {
                alpha += Time.deltaTime * speed;
            }

            oColorMesh.a = alpha;
            _btn.item.mesh.color = oColorMesh;
            yield return null;
        }
    }
    IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn)
    {
        // Fades the entry's alphaColor from 1 toward 0 at 3 per second, taking about a third of a
        // second.
        Color oColorMesh        = oBtn.item.mesh.alphaColor;
        float alpha             = 1.0f;
        float speed             = 3.0f;

        while (alpha > 0.0f)
        {
            alpha -= (Time.deltaTime * speed);
            oColorMesh.a = alpha;
            oBtn.item.mesh.alphaColor = oColorMesh;
            yield return null;
        }
    }
}
