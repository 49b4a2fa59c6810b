/*
 * Shows one float setpoint from a device parameter on a button and lets the user change it through
 * a popup tuner limited to 5–40 °C in 0.5 steps. Incoming frames set _value and the tuner.
 * Releasing the tuner, or clicking its plus or minus button, passes the tuner's value to
 * set_value, which sends it only when it differs from _value and logs it when a recorder is
 * recording. The popup sits beside the button in Classic and Hidden views, is centred on screen in
 * Modal view, and closes when focus is lost. refresh_status dims the button while a reply is
 * pending and otherwise redraws it.
 */
using syvelin.Unity;
using UnityEngine;

using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;
using fastJSON;


/// <summary>
/// thermostat (setup of value)
/// </summary>
public class syvelinEdenThermostat : MonoBehaviour 
{
    /// <summary>
    /// main eden communication
    /// </summary>
    readonly private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    /// <summary>
    /// eden component gui
    /// </summary>
    readonly private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
    public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui;} }
    /// <summary>
    /// data recorder
    /// </summary>
    private syvelinIRecorder _recorder = null;
    /// <summary>
    /// Write-only; while it is null or not recording, set_value skips logging.
    /// </summary>
    public syvelinIRecorder syvelinIRecorder { set{ _recorder = value; } }
    /// <summary>
    /// apply a background to the button
    /// </summary>
    private syvelinIGui3dButtonController _background = null;
    /// <summary>
    /// main button
    /// </summary>
    private syvelinIGui3dButtonController _btn = null;
    /// <summary>
    /// dedicated 3d gui tuner controller
    /// </summary>
    private syvelinIGui3dTunerController _tuner = null;
    public syvelinIGui3dTunerController syvelinIGui3dTunerController { get { return _tuner; } }
    /// <summary>
    /// internal value
    /// </summary>
    private float _value = 0;

    /// <summary>
    /// Sets up the popup tuner and the background once; syvelinGui3dButton must be on the same
    /// object.
    /// </summary>
    void Awake()
    {
        useGUILayout = false;
        _edenController.onDataCallback += syvelin_eden_OnData;
        //
        //	graphic
        //
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        _tuner = syvelinGui3dSystem.Create3dTuner().syvelinController;
        _tuner.item.mesh.isTrasparent = true;
        _tuner.item.transform.parent = transform;
        // Set in world space here; each opening positions the popup again.
        _tuner.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
        // Release of the tuner control and each plus or minus click all commit the tuner's current
        // value through set_value.
        _tuner.tuner.item.selectionCallbacks.onUpCallback += syvelin_OnUp;
        _tuner.add.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;
        _tuner.sub.item.selectionCallbacks.onClickedCallback += syvelin_OnClickedAddSub;
        _tuner.suffix = "°C";
        _tuner.min = 5;
        _tuner.max = 40;
        _tuner.step = .5f;
        _tuner.value = _value;
        _tuner.Update();
        _tuner.item.isActive = false;

        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        // Keeps the background the same size as the button through every later resize.
        _btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            _background.item.size = newSize;
        };
        _background.item.isActive = false;
        //
        //  eden configuration
        //
        _componentGui.onViewCallback += delegate (uint prmID, object value)
        {
            // When a view parameter changes, the hide and interactive flags are updated from its
            // value before the look is redrawn.
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
    }

    void Start ()
    {
        refresh_gui();
    }
	
    void Update ()
    {
	}

    void OnEnable()
    {
        refresh_status();
    }

    void OnDisable()
    {
    }

    private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(state);
        syvelinIGui3dButtonController manualBtn = null;
        // Only saved states 1 and 3 are mirrored, onto the minus and plus buttons, and their text
        // is cleared. Other states are ignored.
        switch(state)
        {
            case 1:
                manualBtn = _tuner.sub;
                break;
            case 3:
                manualBtn = _tuner.add;
                break;
        }
        if (manualBtn != null)
        {
            manualBtn.text.text = "";
            manualBtn.text.Update();
            manualBtn.item.mesh.color = gs.color;
            manualBtn.item.mesh.texture = gs.texture;
            manualBtn.item.mesh.textureSize =gs.textureSize;
            manualBtn.item.mesh.textureOffset = gs.textureOffset;
        }
    }

    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Read-only components ignore clicks entirely, including the blur call at the end.
        if (_componentGui.readOnly) return;

        switch(_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Hidden:
                // The button turns transparent while the popup covers it; refresh_gui restores it
                // after focus is lost.
                _btn.item.mesh.isTrasparent = true;
                _tuner.item.isActive = true;
                _tuner.item.size = new Vector3(1, .2f, 0);
                Vector3 pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                // The popup is placed around the button's rendered centre. For the 1 by 0.2 size,
                // its position is 0.5 left and 0.1 above that centre, and MoveInsideScreen then
                // pulls it back on screen if it overflows.
                _tuner.item.transform.position = new Vector3(pos.x - (_tuner.item.size.x * .5f), pos.y + (_tuner.item.size.y * .5f), 0);
                _tuner.Update();
                _tuner.item.MoveInsideScreen();

                syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, true, syvelin_OnLostFocus);
                break;
            case syvelinEEdenConponentGuiViewMode.Modal:
                _tuner.item.isActive = true;
                _tuner.item.size = new Vector3(1.5f, .5f, 0);
                _tuner.Update();
                Vector3 s = _tuner.item.transform.lossyScale;
                Vector3 ls = _tuner.item.transform.localScale;
                // Cancels the parents' scale: with a parent scale of 2, a local scale of 1 becomes
                // 0.5, so the popup is drawn at world scale 1 before being centred and set to
                // world z 0.
                ls.x /= s.x; ls.y /= s.y; ls.z /= s.z;
                _tuner.item.transform.localScale = ls;
                _tuner.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                Vector3 pos2 = _tuner.item.transform.position;
                pos2.z = 0;
                _tuner.item.transform.position = pos2;
                syvelinGui3dSystem.ShowModalRegionUnder(_tuner.item, true, false, syvelin_OnLostFocus);
                break;
        }
        // The blur targets the inner tuner item, not the popup as a whole.
        syvelinGui3dSystem.SetBlurredBackground(_tuner.tuner.item);
    }

    private void syvelin_OnLostFocus()
    {
        // Closing only hides the tuner, because set_value has already sent any change.
        _tuner.item.isActive = false;
        refresh_gui();
    }

    private void syvelin_OnClickedAddSub(syvelinSelectionManager.SelectionData oData)
    {
        set_value(_tuner.value);
    }

    private void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
    {
        set_value(_tuner.value);
    }

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        // The frame is read as a float whatever its type. Since _value follows it, a later
        // set_value with the same number sends nothing.
        float value = iFrame.GetAsFloat();
        _value = value;
        _tuner.value = value;
        refresh_status();
    }

    private void set_value(float value)
    {
        // Example: with _value 21, a tuner value of 21.5 is stored and sent, and 21 again sends
        // nothing.
        if (value != _value)
        {
            _value = value;
            _edenController.SendValue(_value);
            refresh_status();
        }
        // Runs whether or not a value was sent, logging the current value as text under the
        // controller's uid.
        if((_recorder != null) && _recorder.isRecording) _recorder.Add(_edenController.uid, _value.ToString());
    }

    private void waiting_state()
    {
        Color clr = _btn.item.mesh.color;
        Color tclr = _btn.text.color;
        clr.a = tclr.a = .25f;
        _btn.item.mesh.color = clr;
        _btn.text.color = tclr;
    }

    private void refresh_gui()
    {
        Color clr = _btn.item.mesh.color;
        Color tclr = _btn.text.color;
        clr.a = tclr.a = 1f;
        _btn.item.mesh.color = clr;
        _btn.text.color = tclr;
        // The single thermostat always uses graphic state 0.
        int graphicsState = 0;
        syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(graphicsState);
        if(gs != null)
        {
            _btn.item.mesh.SetGraphicState(graphicsState);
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
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                break;
            default:
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (!_componentGui.isInteractive)
                {
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                }
                break;
        }
    }

    private void refresh_status()
    {
        if (_edenController.waitingResponse)
        {
            waiting_state();
        }
        else
        {
            refresh_gui();
        }
    }
}
