/*
 * Lets the user edit a week of hourly setpoints (7 × 24 floats) plus a mode byte, where 0 means
 * manual, and keeps them in step with a device parameter. Incoming frames fill _mode and _values
 * and push them into a popup weekly tuner. A click opens that tuner as a modal, and losing focus
 * closes it and sends the whole week back, but only if the mode or any hour differs from the last
 * received data. The wire format in both directions is one mode byte followed by 168 raw floats.
 * refresh_status picks either a dimmed waiting look or a full redraw, depending on whether a reply
 * is pending.
 */
using syvelin.Unity;
using UnityEngine;

using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;
using fastJSON;

using System;

/// <summary>
/// weekly programmable thermostat
/// </summary>
public class syvelinEdenThermoWeek : MonoBehaviour 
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
    /// apply a background to the button
    /// </summary>
    private syvelinIGui3dButtonController _background = null;
    /// <summary>
    /// main button
    /// </summary>
    private syvelinIGui3dButtonController _btn = null;
    /// <summary>
    /// dedicated 3d gui weekly chart controller
    /// </summary>
    private syvelinIGui3dTunerWeekController _tunerWeek = null;
    public syvelinIGui3dTunerWeekController syvelinIGui3dTunerWeekController { get { return _tunerWeek; } }

    /// <summary>
    /// current mode
    /// </summary>
    private byte _mode = 255;
    /// <summary>
    /// internal values
    /// </summary>
    private float[] _values = new float[7 * 24];

    /// <summary>
    /// Wires the device callback, the tuner popup and the background once per instance;
    /// syvelinGui3dButton must be on the same object or the GetComponent call returns null and
    /// every later step fails.
    /// </summary>
    void Awake()
    {
        useGUILayout = false;
        _edenController.onDataCallback += syvelin_eden_OnData;
        //
        //	graphic
        //
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        // Whenever the main button's mesh saves a graphic state, that state's look is copied onto
        // one of the tuner's own buttons.
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
        _tunerWeek = syvelinGui3dSystem.Create3dTunerWeek().syvelinController;
        _tunerWeek.item.transform.parent = transform;
        // Placed in local space at the camera's z plus one; its world position is set again each
        // time the popup opens.
        _tunerWeek.item.transform.localPosition = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
        _tunerWeek.text.text = name;
        // syvelin_OnFormatSliderValue renders slider values with one decimal, so 21.5 shows as
        // "21.5" and 21 as "21.0".
        _tunerWeek.SetParameters(5, 40, 0.5f, "", syvelin_OnFormatSliderValue);
        _tunerWeek.manual = true;
        _tunerWeek.edit = false;
        _tunerWeek.onModeChangeCallback += syvelin_onModeChange;
        // Update runs once so the tuner is built before it is hidden; it stays inactive until a
        // click opens it.
        _tunerWeek.Update();
        _tunerWeek.item.isActive = false;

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
        // Saved states 0 to 4 map onto the tuner's off, on, copy, paste and edit buttons, which
        // then take the state's color, texture, texture size and offset.
        switch (state)
        {
        case 0:
            manualBtn = _tunerWeek.btnOff;
            break;
        case 1:
            manualBtn = _tunerWeek.btnOn;
            break;
        case 2:
            manualBtn = _tunerWeek.btnCopy;
            break;
        case 3:
            manualBtn = _tunerWeek.btnPaste;
            break;
        case 4:
            manualBtn = _tunerWeek.btnEdit;
            break;
        }
        manualBtn.item.mesh.color = gs.color;
        manualBtn.item.mesh.texture = gs.texture;
        manualBtn.item.mesh.textureSize = gs.textureSize;
        manualBtn.item.mesh.textureOffset = gs.textureOffset;
    }

    private string syvelin_OnFormatSliderValue(float value)
    {
        return value.ToString("F1");
    }

    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Read-only components ignore clicks entirely, including the blur call at the end.
        if (_componentGui.readOnly) return;

        switch(_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.TextOnly:
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Hidden:
                Vector3 camSize = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
                _tunerWeek.item.isActive = true;
                Vector3 s = _tunerWeek.item.transform.lossyScale;
                Vector3 ls = _tunerWeek.item.transform.localScale;
                // Dividing local scale by world scale cancels the parents' scale: a parent scale
                // of 2 gives lossy 2, so local 1 becomes 0.5 and the popup ends up at world scale
                // 1.
                ls.x /= s.x; ls.y /= s.y; ls.z /= s.z;
                _tunerWeek.item.transform.localScale = ls;
                // Width is the visible camera width minus 0.1, so the weekly chart spans almost
                // the whole screen.
                _tunerWeek.item.size = new Vector3(camSize.x - .1f, 1.5f, 0);
                _tunerWeek.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                Vector3 pos = _tunerWeek.item.transform.position;
                // World z is reset to 0 after centring, replacing the local z set in Awake.
                pos.z = 0;
                _tunerWeek.item.transform.position = pos;
                _tunerWeek.Update();
                // Today's column is selected each time the popup opens; syvelin_OnLostFocus is
                // passed as the callback for when focus leaves it.
                _tunerWeek.SelectToday();
                syvelinGui3dSystem.ShowModalRegionUnder(_tunerWeek.item, true, false, syvelin_OnLostFocus);
                break;
        }
        syvelinGui3dSystem.SetBlurredBackground(_tunerWeek.item);
    }

    private void syvelin_OnLostFocus()
    {
        // Closing leaves edit mode, hides the tuner, sends any changes and then restores the full
        // look.
        _tunerWeek.edit = false;
        _tunerWeek.item.isActive = false;
        send_all_data();
        refresh_gui();
    }

    private void syvelin_onModeChange(int state)
    {
        // Odd mode states select graphic state 0 on the main button and even ones select state 1.
        if((state & 1) == 1)
             _btn.item.mesh.SetGraphicState(0);
         else
            _btn.item.mesh.SetGraphicState(1);
    }

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        switch (iFrame.typeValue)
        {
            // A single-byte frame updates only the mode; the hourly values stay as they were.
            case EValue.UChar:
                _mode = iFrame.GetAsUChar();
                _tunerWeek.manual = _mode == 0 ? true : false;
                break;
            case EValue.BinaryData:
            {
                int dataSize = (int)iFrame.dataSize;
                // An empty payload is ignored, leaving mode and values unchanged, but the status
                // refresh below still runs.
                if (dataSize < 1) break;
                _mode = iFrame.bufferPtr[iFrame.dataPtrIndex];
                _tunerWeek.manual = _mode == 0 ? true : false;
                // The copy is capped at the array's 672 bytes. A 673-byte payload fills all 168
                // floats, while a 401-byte payload fills only the first 100 and keeps the rest
                // from earlier frames.
                int count = Math.Min(dataSize - 1, _values.Length * sizeof(float));
                Buffer.BlockCopy(iFrame.bufferPtr, (int)iFrame.dataPtrIndex + 1, _values, 0, count);
                _tunerWeek.SetData(_values);
                break;
            }
        }
        refresh_status();
    }

    private void send_all_data()
    {
        // _values and _mode are not updated here; they change only when a frame arrives, so the
        // comparison is always against the last received state.
        if (!is_data_equal())
        {
            byte[] vals = new byte[(_values.Length * 4) + 1];
            // Byte 0 follows the same rule read in syvelin_eden_OnData: 0 for manual, 1 otherwise.
            vals[0] = _tunerWeek.manual ? (byte)0 : (byte)1;
            Buffer.BlockCopy(_tunerWeek.hoursWeekValues, 0, vals, 1, _values.Length * 4);
            _edenController.SendValue(vals);
            refresh_status();
        }
    }

    private bool is_data_equal()
    {
        // Any stored mode other than the one expected, such as the initial 255 before the first
        // frame, counts as a difference, so the first close always sends.
        if ((_tunerWeek.manual ? 0 : 1) != _mode) return false;
        float[] vals = _tunerWeek.hoursWeekValues;
        for (int i=0; i < _values.Length; i++)
        {
            if(_values[i] != vals[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Dims the button and its text to 25% alpha while a reply is pending; refresh_gui later
    /// sets their alpha back to 1.
    /// </summary>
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
        // Restores the full alpha lowered by waiting_state, then chooses graphic state 0 when
        // manual and 1 otherwise.
        Color clr = _btn.item.mesh.color;
        Color tclr = _btn.text.color;
        clr.a = tclr.a = 1f;
        _btn.item.mesh.color = clr;
        _btn.text.color = tclr;
        int graphicsState = _tunerWeek.manual ? 0 : 1;
        syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(graphicsState);
        // If the mesh has no saved state for that index, the state and background are left alone,
        // but the visibility rules below still apply.
        if(gs != null)
        {
            _btn.item.mesh.SetGraphicState(graphicsState);
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle)
            {
                // A colored state tints the background with the state's RGB and the skin's
                // background alpha, while the button itself turns white.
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
            // Hidden view makes both meshes transparent without touching interactivity. Other
            // views follow isHide and isInteractive, and a non-interactive button takes the
            // disabled color.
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
