/*
 * Opens a popup slider from a 3D GUI button and sends the released position to one device
 * parameter, while incoming data moves the slider. Releasing calls set_value, which sends and
 * redraws only on a change and logs to the recorder when one is recording. refresh_status dims the
 * button while a response is pending; otherwise refresh_gui picks a graphic state from the
 * slider's position through get_state_from_value. Lost focus hides the slider and redraws the
 * button.
 */
using syvelin.Unity;
using UnityEngine;
using System.Collections.Generic;

using syvelin;
using static syvelin.Utility;
using syvelin.Eden;

using syvelin.Unity.Gui;

/// <summary>
/// Percentage slider: the device value is a float from 0 to 1, shown as a whole percentage, and the
/// button graphic is picked by looking the value up in syvelinRanges.
/// </summary>
public class syvelinEdenSlider : MonoBehaviour 
{
	private syvelinIRecorder					_recorder;

	private syvelinEdenParameterController		_edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui				_componentGui = new syvelinEdenConponentGui();
	private syvelinIGui3dButtonController 		_background;
	private syvelinIGui3dButtonController		_btn;
	private syvelinIGui3dSliderController 		_slider;
	/// <summary>
	/// Read as consecutive pairs, a lower bound (inclusive) then an upper bound (exclusive), one
	/// pair per graphic state index.
	/// </summary>
	private List<float>						_ranges = new List<float>();
	/// <summary>
	/// Last value sent or received; its default of 0 is what Awake copies into the slider.
	/// </summary>
	private float							_value;

	//----------------------------------------------------
	// PROPERTIES
	//----------------------------------------------------
	public syvelinIEdenParameterController 		syvelinIEdenParameterController { get { return _edenController; } }
	public syvelinIEdenConponentGui 			syvelinIEdenConponentGui { get { return _componentGui; } }

	public syvelinIRecorder						syvelinIRecorder { set { _recorder = value; } }

	public syvelinIGui3dSliderController		syvelinIGui3dSliderController { get { return _slider; } }
	/// <summary>
	/// A replaced list takes effect at the next redraw, since get_state_from_value reads it each
	/// time.
	/// </summary>
	public List<float>						syvelinRanges { get { return _ranges; } set { _ranges = value; } }

	//------------------------------------------------
	// FUNCTIONS : System
	//------------------------------------------------
	void Awake()
	{
		base.useGUILayout = false;
		_edenController.onDataCallback += syvelin_eden_OnData;
		_btn = base.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		// copy
		_slider = syvelinGui3dSystem.Create3dSlider().syvelinController;
		_slider.item.transform.parent = base.transform;
		_slider.item.transform.position = new Vector3(0,0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
		// Values go out when the slider is released, not while it is dragged.
		_slider.item.selectionCallbacks.onUpCallback += syvelin_OnUp;
		_slider.step = 0.01f;
		_slider.min = 0;
		_slider.max = 1;
		_slider.suffix = " %";
		_slider.value = _value;
		// With step 0.01 over 0 to 1, a value of 0.456 is shown as "46", since F0 rounds to a
		// whole number.
		_slider.onFormatInfoCallback = delegate(float value) { 
			return (value * 100).ToString("F0"); 
		};
		// Applies the settings once before the slider is hidden.
		_slider.Update();
		_slider.item.isActive = false;
		// background
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = base.transform;
		_background.item.transform.localPosition = new Vector3(0,0,0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		// Keeps the plate the same size as the button.
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { _background.item.size = newSize; };
		_componentGui.onViewCallback += delegate (uint prmID, object o) {
			_componentGui.SetHideData(prmID, o);
			_componentGui.SetInteractiveData(prmID, o);
			refresh_status();
		};
	}

	void Start()
	{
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

				_slider.item.isActive = true;
				// Classic and Hidden use a 1 by 0.2 slider placed beside the button; Modal uses
				// 1.5 by 0.5, centred on screen.
				_slider.item.size = new Vector3(1, 0.2f, 0);

				Vector3 pos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
				// Half the slider's width left and half its height up from the button's rendered
				// centre, at z 0.
				_slider.item.transform.position = new Vector3(pos.x - (_slider.item.size.x * 0.5f), pos.y + (_slider.item.size.y * 0.5f), 0);
				_slider.item.MoveInsideScreen();

				syvelinGui3dSystem.ShowModalRegionUnder(_slider.item, true, true, syvelin_OnLostFocus);
			}
			break;
			case syvelinEEdenConponentGuiViewMode.Modal :
			{
				_slider.item.isActive = true;
				_slider.item.size = new Vector3(1.5f, 0.5f, 0);

				Vector3 v3Scale = _slider.item.transform.lossyScale;
				Vector3 localScale = _slider.item.transform.localScale;
				// Dividing by lossy scale cancels the parents' scale, so under a parent of scale 2
				// local 1 becomes 0.5.
				localScale.x /= v3Scale.x;
				localScale.y /= v3Scale.y;
				localScale.z /= v3Scale.z;
				_slider.item.transform.localScale = localScale;
				_slider.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				Vector3 pos = _slider.item.transform.position;
				pos.z = 0;
				_slider.item.transform.position = pos;

				syvelinGui3dSystem.ShowModalRegionUnder(_slider.item, true, false, syvelin_OnLostFocus);	
			}
			break;
		}

		syvelinGui3dSystem.SetBlurredBackground(_slider.item);
	}

	void syvelin_OnLostFocus()
	{
		_slider.item.isActive = false;
		refresh_gui();
	}

	void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
	{
		// With min 0 and max 1, the sent value lies in 0 to 1.
		set_value(_slider.GetNormalizedValue());
	}

	//------------------------------------------------
	// FUNCTIONS : EDEN
	//------------------------------------------------
	void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		float value = iFrame.GetAsFloat();
		// Stored before the slider moves, so a later release at the same position sends nothing.
		_value = value;
		_slider.SetFromNormalizedValue(_value);

		refresh_status();
	}

	void set_value(float value) 
	{
		// An exact float comparison, so any difference, however small, is sent.
		if(value != _value)
		{
			_value = value;
			_edenController.SendValue(_value);
			refresh_status();
		}

		// Logged even when unchanged, as the float's string form.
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

		// The state follows the slider's position rather than _value.
		int state = get_state_from_value();
		syvelinGui3dMeshGraphicState oState = _btn.item.mesh.GetGraphicState(state);
		if(oState != null)
		{
			_btn.item.mesh.SetGraphicState(state);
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
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			break;
		default :
			{
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
				_btn.item.isInteractive = _componentGui.isInteractive;
				if(_componentGui.isInteractive == false)
				{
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

	//--------------------------------------------------
	// UTIL : PRIVATE
	//--------------------------------------------------
	int get_state_from_value()
	{
		// Starts at -1 so the first pair gets index 0.
		int idx = -1;
		float value = _slider.GetNormalizedValue();

		const int step = 2;
		// With ranges {0, 0.5, 0.5, 1}, a value of 0.7 fails pair 0 (0 to 0.5), matches pair 1
		// (0.5 to 1) and returns 1.
		for(int i = 0; i < _ranges.Count; i += step)
		{
			idx++;
			if(value >= _ranges[i] && value < _ranges[i+1]) 
			{
				return idx;
			}
		}

		// Without a match idx ends at the last pair's index, so 1.0 with the ranges above returns
		// 1; an empty list leaves -1, which becomes 0.
		if(idx == -1)
		{
			idx = 0;
		}
		return idx;
	}
}
