/*
 * Builds and lays out a 3D picker for a time interval: six value buttons for years, months, days,
 * hours, minutes and seconds, each with a caption row below it, plus OK, Cancel and reset buttons,
 * all parented under an inner base button's item. onAwake must run before anything else: it
 * creates every child control and subscribes to the base item's screen, layer, size and
 * transparency callbacks. update_presentation then sizes and places the children from the base
 * item's size, and Update reruns it after updating the base. Tapping a value button opens one
 * shared numeric pad, whose save handler clamps the entry into that field's range and writes it to
 * the matching int and button label. The six ints back Value, and OK and Cancel pass this
 * controller to the caller's callbacks.
 */
using System;
using UnityEngine;
using syvelin.Unity.Gui;

/// <summary>
/// Implements both interfaces by delegating item, text, Update and onDestroy to the inner _base
/// button rather than by inheriting, and adds the picker's own child controls on top.
/// </summary>
public class syvelinGui3dEveTimeIntervalPickerProController : syvelinIGui3dEveTimeIntervalPickerProController, syvelinIGui3dBaseController
{
	#region Fields 

	private syvelinIGui3dButtonProController _okButton;
	private syvelinIGui3dButtonProController _cancelButton;
	private syvelinIGui3dButtonProController _yearsButton;
	private syvelinIGui3dButtonProController _monthsButton;
	private syvelinIGui3dButtonProController _daysButton;
	private syvelinIGui3dButtonProController _hoursButton;
	private syvelinIGui3dButtonProController _minutesButton;
	private syvelinIGui3dButtonProController _secondsButton;
	private syvelinIGui3dTextProController _yearsText;
	private syvelinIGui3dTextProController _monthsText;
	private syvelinIGui3dTextProController _daysText;
	private syvelinIGui3dTextProController _hoursText;
	private syvelinIGui3dTextProController _minutesText;
	private syvelinIGui3dTextProController _secondsText;
	private syvelinIGui3dButtonProController _resetButton;
	/// <summary>
	/// The single numeric pad currently open, or null when none is. Each value button creates one
	/// only while this is null, and both the close and save handlers destroy the pad's GameObject
	/// and reset this to null, so at most one pad exists and the next tap can open a fresh one.
	/// </summary>
	private syvelinIGui3dEveNumericPadProController _numericPad;

	/// <summary>
	/// Owns the picker's own item and text; every child control is parented to its transform, and
	/// its item size is the input to the whole layout in update_presentation.
	/// </summary>
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController(); 
	private syvelinGui3dEveTimeIntervalPickerProEvent _onCancelCallback; 
	private syvelinGui3dEveTimeIntervalPickerProEvent _onOkCallback; 
	/// <summary>
	/// The six ints hold the current interval. The Value setter writes them without range checks,
	/// the numeric pad save handlers write them clamped, and the Value getter reads them.
	/// </summary>
	private int _years; 
	private int _months; 
	private int _days; 
	private int _hours; 
	private int _minutes; 
	private int _seconds; 
	/// <summary>
	/// Local z given to the numeric pad at the end of update_presentation, keeping the pad's x and
	/// y from screen alignment.
	/// </summary>
	private float _zHeightNumericPad = -0.2f;
	/// <summary>
	/// Stays 0 until the last step of onAwake stores -0.001 here; the zHeight property adds it to
	/// the base's zHeight.
	/// </summary>
	private float _zHeight;

	#endregion Fields 

	#region Constructors (1) 

	public syvelinGui3dEveTimeIntervalPickerProController () 
	{
	}

	#endregion Constructors 

	#region Properties (8) 

	public syvelinGui3dEveTimeIntervalPickerProEvent onCancelCallback 
	{ 
		get 
		{ 
			return _onCancelCallback;
		} 
		set 
		{ 
			_onCancelCallback = value; 
		} 
	}

	public syvelinGui3dEveTimeIntervalPickerProEvent onOkCallback 
	{
		get 
		{
			return _onOkCallback; 
		} 
		set 
		{ 
			_onOkCallback = value; 
		} 
	}

	public syvelinIGui3dItem item 
	{
		get 
		{ 
			return _base.item; 
		} 
	}

	public syvelinIGui3dMeshText text 
	{ 
		get 
		{ 
			return _base.text;
		} 
	}


	/// <summary>
	/// Before onAwake this returns only the base zHeight; afterwards it returns that value minus
	/// 0.001.
	/// </summary>
	public float zHeight
	{
		get
		{
			// NOTE: it needs to add the base zHeight of the item to the correct calculation in screen space.
			return _base.zHeight + _zHeight; 
		}
	}

	/// <summary>
	/// The getter copies the six ints into a freshly constructed model on each call, so editing the
	/// returned object does not change the picker until it is assigned back through the setter.
	/// </summary>
	public TimeIntervalModel Value	
	{
		get
		{
			TimeIntervalModel result = new TimeIntervalModel();

			result.Years   = _years;
			result.Months  = _months;
			result.Days    = _days;
			result.Hours   = _hours;
			result.Minutes = _minutes;
			result.Seconds = _seconds;

			return result; 
		}
		set
		{
			// Fields are stored first and labels refreshed after, with each button skipped while
			// still null, so Value may be assigned before onAwake; in that case onAwake later
			// gives each value button the text 00 regardless of the stored fields.
			try
			{
				_years   = value.Years;
				_months  = value.Months;
				_days    = value.Days;
				_hours   = value.Hours;
				_minutes = value.Minutes;
				_seconds = value.Seconds;

				// Values are formatted with at least two digits: 5 becomes 05 and 123 stays 123,
				// because the setter does not clamp the way the numeric pad handlers do.
				if (_yearsButton != null)
				{
					_yearsButton.text.text = _years.ToString("00");
					_yearsButton.text.Update();
				}
				if (_monthsButton != null)
				{
					_monthsButton.text.text = _months.ToString("00");
					_monthsButton.text.Update();
				}
				if (_daysButton != null)
				{
					_daysButton.text.text = _days.ToString("00");
					_daysButton.text.Update();
				}
				if (_hoursButton != null)
				{
					_hoursButton.text.text = _hours.ToString("00");
					_hoursButton.text.Update();
				}
				if (_minutesButton != null)
				{
					_minutesButton.text.text = _minutes.ToString("00");				
					_minutesButton.text.Update();
				}
				if (_secondsButton != null)
				{
					_secondsButton.text.text = _seconds.ToString("00");				
					_secondsButton.text.Update();
				}
			}
			catch 
			{ 
			}
		}
	}

	/// <summary>
	/// The setter reruns the full layout, which dereferences every child control, so assign this
	/// only after onAwake has created them.
	/// </summary>
	public float zHeigthNumericPad
	{
		get
		{
			return _zHeightNumericPad;
		}
		set
		{
			_zHeightNumericPad = value;
			update_presentation();
		}
	}

	/// <summary>
	/// Reads and writes the base's text directly; onAwake sets it to the empty string, so a label
	/// assigned before onAwake is overwritten.
	/// </summary>
	public string label 
	{
		get
		{ 
			return _base.text.text;
		}
		set
		{ 
			_base.text.text = value; 
		} 
	}

	#endregion Properties 

	#region Methods 

	/// <summary>
	/// Updates the base first, then recomputes every child's size and position, so the layout
	/// follows the base item's current size on each call.
	/// </summary>
	public void Update()
	{
		_base.Update();

		update_presentation();
	}


	// Public Methods (3) 

	public void onAwake(MonoBehaviour behaviour) 
	{
		// The base must be awakened first, since every later step reads its item and text and all
		// children are parented to its item's transform.
		_base.onAwake(behaviour);
		
		_base.onGfxStateCallback += onGfxState;

		// Clears the base's texture and text so the picker panel shows no image or label until
		// label is assigned.
		_base.item.mesh.texture       = null;
		_base.item.mesh.Update();
		_base.text.text = "";
		_base.text.Update();
		
		// Screen and size changes rerun the layout; layer and transparency changes are copied onto
		// the child controls by the handlers below.
		item.onScreenChangedCallback   += onScreenChanged;
		item.onLayerChangedCallback    += onLayerChanged; 
		item.onSizeChangedCallback     += onSizeChanged;
		item.onTransparencyCallback    += onTransparencyChanged;

		// Left-anchors the base's own text for a label set through the label property.
		text.anchor = TextAnchor.MiddleLeft;
		text.Update();

		// Only z is used. It is the forward nudge from the base z, and it is stored in _zHeight
		// at the end of onAwake.
		Vector3 _scale = Vector3.zero;
		_scale.z = -0.001f;

		// Each child button follows the same steps: create through the GUI system, name it, parent
		// it to the base item so it moves with the picker, wire its colour callback, clear its
		// texture and set its starting colour and text.
		_okButton                      = syvelin.Unity.Gui.System.CreateButton();
		_okButton.item.name            = "_okButton";
		_okButton.item.transform.parent= _base.item.transform;
		// Each button switches to colour A in the Selected state and to colour C in every other
		// state. C is also its starting colour.
		_okButton.onGfxStateCallback   += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) 
		{ 
			if (eState == (syvelinGui3dButtonProController.EGfxState.Selected))
			{
			_okButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			}
			else
			{
				_okButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
		};
		_okButton.item.mesh.texture    = null;
		_okButton.item.mesh.color      = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_okButton.item.mesh.Update();
		_okButton.text.text            = msUtility.Translate("Ok");
		// Calls the caller's OK callback with this controller, so the caller can read Value inside
		// it; a null callback makes the click do nothing.
		_okButton.onClickedCallback    += delegate(syvelinIGui3dButtonProController a)
		{ 
			if (_onOkCallback != null)
			{
				_onOkCallback(this);
			}
		};
		_okButton.text.Update();

		_cancelButton                      = syvelin.Unity.Gui.System.CreateButton();
		_cancelButton.item.name            = "_cancelButton";
		_cancelButton.item.transform.parent= _base.item.transform;
		_cancelButton.onGfxStateCallback   += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) 
		{ 
			if (eState == (syvelinGui3dButtonProController.EGfxState.Selected))
			{
				_cancelButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			}
			else
			{
				_cancelButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
		};
		_cancelButton.item.mesh.texture    = null;
		_cancelButton.item.mesh.color      = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_cancelButton.item.mesh.Update();
		_cancelButton.text.text            = msUtility.Translate("Cancel");
		_cancelButton.text.Update();
		// Mirrors OK: passes this controller to the cancel callback, and the six fields are left
		// as they are.
		_cancelButton.onClickedCallback    += delegate(syvelinIGui3dButtonProController a)
		{ 
			if (_onCancelCallback != null)
			{
				_onCancelCallback(this);
			}
		};

		_yearsButton                       = syvelin.Unity.Gui.System.CreateButton();
		_yearsButton.item.name             = "_yearsButton";
		_yearsButton.item.transform.parent = _base.item.transform;
		_yearsButton.onGfxStateCallback    += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) 
		{ 
			if (eState == (syvelinGui3dButtonProController.EGfxState.Selected))
			{
				_yearsButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			}
			else
			{
				_yearsButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
		};
		_yearsButton.item.mesh.texture     = null;
		_yearsButton.item.mesh.color       = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_yearsButton.item.mesh.Update();
		_yearsButton.text.text             = "00";
		// Opens a numeric pad only when none is open, so tapping another value button while a pad
		// is showing does nothing. The first update_presentation sizes the new pad to the app
		// screen and sets its z before the callbacks are attached; the second runs after the pad's
		// own Update.
		_yearsButton.onClickedCallback     += delegate(syvelinIGui3dButtonProController a)
		{  
			if (_numericPad == null)
			{
				_numericPad                         = msFactory.CreateEveNumericPad("_numPad");
				_numericPad.withBlur                = false;
				_numericPad.SetText                 (00);
				// The pad takes the base's layer once here; later layer changes handled by
				// onLayerChanged do not reach it.
				_numericPad.item.layer              = _base.item.layer;
				update_presentation();

				// Closing without saving destroys the pad and leaves the years field and label
				// unchanged.
				_numericPad.onCloseNumericPad       = delegate(syvelinIGui3dEveNumericPadProController sender) 
				{ 
					GameObject.Destroy(sender.item.gameObject);
					_numericPad = null; 
				};
				_numericPad.onSaveNumericPad        = delegate(syvelinIGui3dEveNumericPadProController sender) 
				{ 
					bool b;
					// The pad's value is cast to float, clamped to 0..99 and truncated by the int
					// cast: 12.7 gives 12, -3 gives 0 and 150 gives 99.
					float v = (float)sender.GetValue (out b);

					if (v < 0)
					{
						_years = 0;
					}
					else
					if (v > 99)
					{
						_years = 99;
					}
					else
					{
						_years = (int)v;
					}

					// Label and field are updated together, then the pad is destroyed and the
					// reference cleared so another value button can open a new one.
					_yearsButton.text.text = _years.ToString("00");
					_yearsButton.text.Update();

					GameObject.Destroy(sender.item.gameObject);
					_numericPad = null; 				
				};
				_numericPad.Update();
				update_presentation();
			}
		};
		_yearsButton.item.mesh.texture      = null;
		// The value and reset buttons get their corner settings after their callbacks are wired,
		// and the final mesh and text Update calls apply them along with the earlier texture,
		// colour and text changes.
		_yearsButton.item.mesh.cornerMask   = 15;
		_yearsButton.item.mesh.cornerRadius = 0.010f;
		_yearsButton.item.mesh.cornerResolution = 10;
		_yearsButton.item.mesh.Update();
		_yearsButton.text.Update();

		_monthsButton = syvelin.Unity.Gui.System.CreateButton();
		_monthsButton.item.name = "_monthsButton";
		_monthsButton.item.transform.parent = _base.item.transform;
		_monthsButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			if (eState == (syvelinGui3dButtonProController.EGfxState.Selected))
			{
				_monthsButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			}
			else
			{
				_monthsButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
		};
		_monthsButton.item.mesh.texture = null;
		_monthsButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		_monthsButton.item.mesh.Update();
		_monthsButton.text.text = msUtility.Translate("00");
		// Same flow as the years button, differing only in the target field and its clamp range.
		_monthsButton.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
		{
			if (_numericPad == null)
			{
				_numericPad = msFactory.CreateEveNumericPad("_numPad");
				_numericPad.withBlur = false;
				_numericPad.SetText(00);
				_numericPad.item.layer = _base.item.layer;
				update_presentation();

				_numericPad.onCloseNumericPad = delegate (syvelinIGui3dEveNumericPadProController sender)
				{
					GameObject.Destroy(sender.item.gameObject);
					_numericPad = null;
				};
				_numericPad.onSaveNumericPad = delegate (syvelinIGui3dEveNumericPadProController sender)
				{
					bool b;
					float v = (float)sender.GetValue(out b);

					// Months are clamped to 0..11, so an entry of 14 stores 11 and 7.9 stores 7.
					if (v < 0)
					{
						_months = 0;
					}
					else
					if (v > 11)
					{
						_months = 11;
					}
					else
					{
						_months = (int)v;
					}

					_monthsButton.text.text = _months.ToString("00");
					_monthsButton.text.Update();

					GameObject.Destroy(sender.item.gameObject);
					_numericPad = null;
				};
				_numericPad.Update();
				update_presentation();
			}
		};
		_monthsButton.item.mesh.texture = null;
		_monthsButton.item.mesh.cornerMask = 15;
		_monthsButton.item.mesh.cornerRadius = 0.010f;
		_monthsButton.item.mesh.cornerResolution = 10;
		_monthsButton.item.mesh.Update();
		_monthsButton.text.Update();

        _daysButton                         = syvelin.Unity.Gui.System.CreateButton();
        _daysButton.item.name               = "_daysButton";
        _daysButton.item.transform.parent   = _base.item.transform;
        _daysButton.onGfxStateCallback      += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            if (eState == (syvelinGui3dButtonProController.EGfxState.Selected)) {
                _daysButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            } else {
                _daysButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
        };
        _daysButton.item.mesh.texture       = null;
        _daysButton.item.mesh.color         = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _daysButton.item.mesh.Update();
        _daysButton.text.text               = msUtility.Translate("00");
        // Same pad flow as years; only the field and range differ.
        _daysButton.onClickedCallback       += delegate(syvelinIGui3dButtonProController a) {
            if (_numericPad == null) {
                _numericPad                         = msFactory.CreateEveNumericPad("_numPad");
                _numericPad.withBlur                = false;
                _numericPad.SetText                 (00);
                _numericPad.item.layer              = _base.item.layer;
                update_presentation();

                _numericPad.onCloseNumericPad       = delegate(syvelinIGui3dEveNumericPadProController sender) {
                    GameObject.Destroy(sender.item.gameObject);
                    _numericPad = null; 
                };
                _numericPad.onSaveNumericPad        = delegate(syvelinIGui3dEveNumericPadProController sender) { 
                    bool b;
                    float v = (float)sender.GetValue (out b);

                    // Days are clamped to 0..31, so 40 stores 31 and -1 stores 0.
                    if (v < 0) {
                        _days = 0;
                    } else if (v > 31) {
                        _days = 31;
                    } else {
                        _days = (int)v;
                    }

                    _daysButton.text.text = _days.ToString("00");
                    _daysButton.text.Update();

                    GameObject.Destroy(sender.item.gameObject);
                    _numericPad = null; 				
                };
                _numericPad.Update();
                update_presentation();
            }
        };
        _daysButton.item.mesh.texture       = null;
        _daysButton.item.mesh.cornerMask    = 15;
        _daysButton.item.mesh.cornerRadius  = 0.010f;
        _daysButton.item.mesh.cornerResolution = 10;
        _daysButton.item.mesh.Update();
        _daysButton.text.Update();

        _hoursButton                        = syvelin.Unity.Gui.System.CreateButton();
        _hoursButton.item.name              = "_hoursButton";
        _hoursButton.item.transform.parent  = _base.item.transform;
        _hoursButton.onGfxStateCallback     += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) 
        { 
            if (eState == (syvelinGui3dButtonProController.EGfxState.Selected)) 
			{
				_hoursButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			}
			else
			{
				_hoursButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
        };
        _hoursButton.item.mesh.texture      = null;
        _hoursButton.item.mesh.color        = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _hoursButton.item.mesh.Update();
        _hoursButton.text.text              = msUtility.Translate("00");
        // Same pad flow as years; only the field and range differ.
        _hoursButton.onClickedCallback      += delegate(syvelinIGui3dButtonProController a)
        {  
            if (_numericPad == null) 
			{
                _numericPad                         = msFactory.CreateEveNumericPad("_numPad");
                _numericPad.withBlur                = false;
                _numericPad.SetText                 (00);
                _numericPad.item.layer              = _base.item.layer;
                update_presentation();

                _numericPad.onCloseNumericPad       = delegate(syvelinIGui3dEveNumericPadProController sender) 
                { 
                    GameObject.Destroy(sender.item.gameObject);
                    _numericPad = null; 
                };

                _numericPad.onSaveNumericPad        = delegate(syvelinIGui3dEveNumericPadProController sender) 
                { 
                    bool b;
                    float v = (float)sender.GetValue (out b);

                    // Hours are clamped to 0..23, so 25 stores 23 and 5.5 stores 5.
                    if (v < 0) 
					{
                        _hours = 0;
                    } else 
					if (v > 23) 
					{
                        _hours = 23;
                    } 
					else 
					{
                        _hours = (int)v;
                    }

					_hoursButton.text.text = _hours.ToString("00");
					_hoursButton.text.Update();

                    GameObject.Destroy(sender.item.gameObject);
                    _numericPad = null; 				
                };

                _numericPad.Update();
                update_presentation();
            }
        };
        _hoursButton.item.mesh.texture      = null;
        _hoursButton.item.mesh.cornerMask   = 15;
        _hoursButton.item.mesh.cornerRadius = 0.010f;
        _hoursButton.item.mesh.cornerResolution = 10;
        _hoursButton.item.mesh.Update();
        _hoursButton.text.Update();
        
        _minutesButton                      = syvelin.Unity.Gui.System.CreateButton();
        _minutesButton.item.name            = "_minutesButton";
        _minutesButton.item.transform.parent= _base.item.transform;
        _minutesButton.onGfxStateCallback   += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) 
        { 
            if (eState == (syvelinGui3dButtonProController.EGfxState.Selected))
			{
				_minutesButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			}
			else
			{
				_minutesButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
        };
        _minutesButton.item.mesh.texture    = null;
        _minutesButton.item.mesh.color      = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _minutesButton.item.mesh.Update();
        _minutesButton.text.text            = msUtility.Translate("00");
        // Same pad flow as years; only the field and range differ.
        _minutesButton.onClickedCallback    += delegate(syvelinIGui3dButtonProController a)
        {  
            if (_numericPad == null)
			{
                _numericPad                         = msFactory.CreateEveNumericPad("_numPad");
                _numericPad.withBlur                = false;
                _numericPad.SetText                 (00);
                _numericPad.item.layer              = _base.item.layer;
                update_presentation();

                _numericPad.onCloseNumericPad       = delegate(syvelinIGui3dEveNumericPadProController sender) 
                { 
                    GameObject.Destroy(sender.item.gameObject);
                    _numericPad = null; 
                };

                _numericPad.onSaveNumericPad        = delegate(syvelinIGui3dEveNumericPadProController sender) 
                { 
                    bool b;
                    float v = (float)sender.GetValue (out b);

                    // Minutes are clamped to 0..59, so 75 stores 59.
                    if (v < 0)
					{
                        _minutes = 0;
                    }
					else
                    if (v > 59)
					{
                        _minutes = 59;
                    }
					else
					{
						_minutes = (int)v;
					}

					_minutesButton.text.text = _minutes.ToString("00");				
					_minutesButton.text.Update();

                    GameObject.Destroy(sender.item.gameObject);
                    _numericPad = null; 				
                };

                _numericPad.Update();
                update_presentation();
            }
        };
        _minutesButton.item.mesh.texture    = null;
        _minutesButton.item.mesh.cornerMask = 15;
        _minutesButton.item.mesh.cornerRadius = 0.010f;
        _minutesButton.item.mesh.cornerResolution = 10;
        _minutesButton.item.mesh.Update();
        _minutesButton.text.Update();
        
        _secondsButton                      = syvelin.Unity.Gui.System.CreateButton();
        _secondsButton.item.name            = "_secondsButton";
        _secondsButton.item.transform.parent= _base.item.transform;
        _secondsButton.onGfxStateCallback   += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) 
        { 
            if (eState == (syvelinGui3dButtonProController.EGfxState.Selected))
			{
				_secondsButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			}
			else
			{
				_secondsButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
        };
        _secondsButton.item.mesh.texture    = null;
        _secondsButton.item.mesh.color      = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _secondsButton.item.mesh.Update();
        _secondsButton.text.text            = msUtility.Translate("00");
        // Same pad flow as years; only the field and range differ.
        _secondsButton.onClickedCallback    += delegate(syvelinIGui3dButtonProController a)
        {  
            if (_numericPad == null)
			{
                _numericPad                         = msFactory.CreateEveNumericPad("_numPad");
                _numericPad.withBlur                = false;
                _numericPad.SetText                 (00);
                _numericPad.item.layer              = _base.item.layer;
                update_presentation();

                _numericPad.onCloseNumericPad       = delegate(syvelinIGui3dEveNumericPadProController sender) 
                { 
                    GameObject.Destroy(sender.item.gameObject);
                    _numericPad = null; 
                };

                _numericPad.onSaveNumericPad        = delegate(syvelinIGui3dEveNumericPadProController sender) 
                { 
                    bool b;
                    float v = (float)sender.GetValue (out b);

                    // Seconds are clamped to 0..59, so 60 stores 59 and 30.2 stores 30.
                    if (v < 0)
					{
                        _seconds = 0;
                    }
					else
                    if (v > 59)
					{
                        _seconds = 59;
                    }
					else
					{
						_seconds = (int)v;
					}

					_secondsButton.text.text = _seconds.ToString("00");				
					_secondsButton.text.Update();

                    GameObject.Destroy(sender.item.gameObject);
                    _numericPad = null; 				
                };

                _numericPad.Update();
                update_presentation();
            }
        };
        _secondsButton.item.mesh.texture    = null;
        _secondsButton.item.mesh.cornerMask = 15;
        _secondsButton.item.mesh.cornerRadius = 0.010f;
        _secondsButton.item.mesh.cornerResolution = 10;
        _secondsButton.item.mesh.Update();
        _secondsButton.text.Update();
        
        // The six captions are text controls whose item mesh is marked isEmpty, drawn in the
        // skin's disabled text colour; update_presentation places each one row below its value
        // button.
        _yearsText                          = syvelin.Unity.Gui.System.CreateText();
        _yearsText.item.name                = "_yearsText";
        _yearsText.item.transform.parent    = _base.item.transform;
        _yearsText.item.mesh.isEmpty        = true;
        _yearsText.text.color               = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _yearsText.text.text                = "years";
        
        _monthsText                         = syvelin.Unity.Gui.System.CreateText();
        _monthsText.item.name               = "_monthsText";
        _monthsText.item.transform.parent   = _base.item.transform;
        _monthsText.item.mesh.isEmpty       = true;
        _monthsText.text.color              = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _monthsText.text.text               = "months";
        
        _daysText                           = syvelin.Unity.Gui.System.CreateText();
        _daysText.item.name                 = "_daysText";
        _daysText.item.transform.parent     = _base.item.transform;
        _daysText.item.mesh.isEmpty         = true;
        _daysText.text.color                = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _daysText.text.text                 = "days";
        
        _hoursText                          = syvelin.Unity.Gui.System.CreateText();
        _hoursText.item.name                = "_hoursText";
        _hoursText.item.transform.parent    = _base.item.transform;
        _hoursText.item.mesh.isEmpty        = true;
        _hoursText.text.color               = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _hoursText.text.text                = "hours";
        
        _minutesText                        = syvelin.Unity.Gui.System.CreateText();
        _minutesText.item.name              = "_minutesText";
        _minutesText.item.transform.parent  = _base.item.transform;
        _minutesText.item.mesh.isEmpty      = true;
        _minutesText.text.color             = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _minutesText.text.text              = "minutes";
        
        _secondsText                        = syvelin.Unity.Gui.System.CreateText();
        _secondsText.item.name              = "_secondsText";
        _secondsText.item.transform.parent  = _base.item.transform;
        _secondsText.item.mesh.isEmpty      = true;
        _secondsText.text.color             = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _secondsText.text.text              = "seconds";

        _resetButton                        = syvelin.Unity.Gui.System.CreateButton();
        _resetButton.item.name              = "_resetButton";
        _resetButton.item.transform.parent  = _base.item.transform;
        _resetButton.onGfxStateCallback     += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) 
        { 
            if (eState == (syvelinGui3dButtonProController.EGfxState.Selected))
			{
				_resetButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			}
			else
			{
				_resetButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			}
        };
        _resetButton.item.mesh.texture      = null;
        _resetButton.item.mesh.color        = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _resetButton.item.mesh.Update();
        _resetButton.text.text              = msUtility.Translate("reset").ToUpper();
        // Assigns a freshly constructed model through the Value setter, which copies its six
        // fields and relabels the six value buttons with whatever values that model holds.
        _resetButton.onClickedCallback      += delegate(syvelinIGui3dButtonProController a) { Value = new TimeIntervalModel(); };
        _resetButton.item.mesh.texture      = null;
        _resetButton.item.mesh.cornerMask   = 15;
        _resetButton.item.mesh.cornerRadius = 0.010f;
        _resetButton.item.mesh.cornerResolution = 10;
        _resetButton.item.mesh.Update();
        _resetButton.text.Update();

        // Stored last, so zHeight reports the offset only once onAwake has finished.
        _zHeight = _scale.z;
	}


	public void onDestroy() 
	{ 
		// Forwards teardown to the inner base controller.
		_base.onDestroy();
	}


	/// <summary>
	/// The width and height are not needed here, since the layout reads the base item's size and
	/// the pad is sized from the app screen dimensions.
	/// </summary>
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Locals shadow the fields with their items so one chained assignment can set the layer on
		// all fifteen children: eight buttons including OK and Cancel, six captions and reset. An
		// open numeric pad is not part of the chain.
		syvelinIGui3dItem _resetButton=this._resetButton.item;
		syvelinIGui3dItem _yearsText=this._yearsText.item;
		syvelinIGui3dItem _monthsText=this._monthsText.item;
		syvelinIGui3dItem _daysText=this._daysText.item;
		syvelinIGui3dItem _hoursText=this._hoursText.item;
		syvelinIGui3dItem _minutesText=this._minutesText.item;
		syvelinIGui3dItem _secondsText=this._secondsText.item;
		syvelinIGui3dItem _yearsButton=this._yearsButton.item;
		syvelinIGui3dItem _monthsButton=this._monthsButton.item;
		syvelinIGui3dItem _daysButton=this._daysButton.item;
		syvelinIGui3dItem _hoursButton=this._hoursButton.item;
		syvelinIGui3dItem _minutesButton=this._minutesButton.item;
		syvelinIGui3dItem _secondsButton=this._secondsButton.item; _okButton.item.layer = _cancelButton.item.layer = _secondsButton.layer = _minutesButton.layer = _hoursButton.layer = _daysButton.layer = _monthsButton.layer = _yearsButton.layer = _secondsText.layer = _minutesText.layer = _hoursText.layer = _daysText.layer = _monthsText.layer = _yearsText.layer = _resetButton.layer=oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		// A size change of the base item moves and resizes every child, since all child sizes are
		// fractions of the base width.
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		// Uses the same shadowing locals as onLayerChanged to copy one transparency value onto the
		// same fifteen children; an open numeric pad is not included.
		syvelinIGui3dItem _resetButton=this._resetButton.item;
		syvelinIGui3dItem _yearsText=this._yearsText.item;
		syvelinIGui3dItem _monthsText=this._monthsText.item;
		syvelinIGui3dItem _daysText=this._daysText.item;
		syvelinIGui3dItem _hoursText=this._hoursText.item;
		syvelinIGui3dItem _minutesText=this._minutesText.item;
		syvelinIGui3dItem _secondsText=this._secondsText.item;
		syvelinIGui3dItem _yearsButton=this._yearsButton.item;
		syvelinIGui3dItem _monthsButton=this._monthsButton.item;
		syvelinIGui3dItem _daysButton=this._daysButton.item;
		syvelinIGui3dItem _hoursButton=this._hoursButton.item;
		syvelinIGui3dItem _minutesButton=this._minutesButton.item;
		syvelinIGui3dItem _secondsButton=this._secondsButton.item; _okButton.item.transparency = _cancelButton.item.transparency = _secondsButton.transparency = _minutesButton.transparency = _hoursButton.transparency = _daysButton.transparency = _monthsButton.transparency = _yearsButton.transparency = _secondsText.transparency = _minutesText.transparency = _hoursText.transparency = _daysText.transparency = _monthsText.transparency = _yearsText.transparency = _resetButton.transparency=transparency;		
	}

	private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) 
	{ 
	}

	private void update_presentation() 
	{
		// Three value buttons of width W/4 share one row, so the spacing works out to W/12. For W
		// = 1.2, each button is 0.3 wide and the spacing is 0.1; months sits at x = (W - W/4)/2 =
		// 0.45, years at 0.45 - 0.3 - 0.1 = 0.05, and days at 0.45 + 0.3 + 0.1 = 0.85.
		float _betweenSpacing       = (_base.item.size.x - _base.item.size.x/4 * 3)/3;

        // Months is placed first because years and days are positioned relative to its x. The top
        // row's y is -H/2 plus two row heights, and children sit at z -0.005.
        _monthsButton.item.size             = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _monthsButton.item.transform.localPosition  = new Vector3((_base.item.size.x-_monthsButton.item.size.x) /2 , -_base.item.size.y / 2 + _monthsButton.item.size.y + msUtility.CalculateHeightRow(), -0.005f);
		_monthsButton.text.fontSize         = msUtility.CalculateFontSize(_monthsButton.item.size, msUtility.EFontSize.large);
		_monthsButton.text.Update();
        
        _monthsText.item.size              = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        // Each caption takes its button's x and sits one row height below it.
        _monthsText.item.transform.localPosition = new Vector3(_monthsButton.item.transform.localPosition.x, _monthsButton.item.transform.localPosition.y - _monthsText.item.size.y, -0.005f);
        
        _yearsButton.item.size              = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _yearsButton.item.transform.localPosition   = new Vector3(_monthsButton.item.transform.localPosition.x - _yearsButton.item.size.x - _betweenSpacing, -_base.item.size.y / 2 + _monthsButton.item.size.y + msUtility.CalculateHeightRow(), -0.005f);
		_yearsButton.text.fontSize          = msUtility.CalculateFontSize(_yearsButton.item.size, msUtility.EFontSize.large);
		_yearsButton.text.Update();
		
		_yearsText.item.size               = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _yearsText.item.transform.localPosition  = new Vector3(_yearsButton.item.transform.localPosition.x, _yearsButton.item.transform.localPosition.y - _yearsText.item.size.y, -0.005f);
        
        _daysButton.item.size               = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _daysButton.item.transform.localPosition    = new Vector3(_monthsButton.item.transform.localPosition.x + _daysButton.item.size.x + _betweenSpacing, -_base.item.size.y / 2 + _monthsButton.item.size.y + msUtility.CalculateHeightRow(), -0.005f);
		_daysButton.text.fontSize           = msUtility.CalculateFontSize(_daysButton.item.size, msUtility.EFontSize.large);
		_daysButton.text.Update();

		_daysText.item.size                = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _daysText.item.transform.localPosition   = new Vector3(_daysButton.item.transform.localPosition.x, _daysButton.item.transform.localPosition.y - _daysText.item.size.y, -0.005f);
        
        _minutesButton.item.size             = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        // The second row reuses the first row's x pattern, with minutes centred, hours left of it
        // and seconds right of it. Its y is the years button's y minus the button height and one
        // more row height, which leaves the caption row between the two rows.
        _minutesButton.item.transform.localPosition  = new Vector3((_base.item.size.x-_minutesButton.item.size.x)/2 ,_yearsButton.item.transform.localPosition.y - _yearsButton.item.size.y - msUtility.CalculateHeightRow(), -0.005f);
		_minutesButton.text.fontSize         = msUtility.CalculateFontSize(_minutesButton.item.size, msUtility.EFontSize.large);
		_minutesButton.text.Update();
		
		_minutesText.item.size              = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _minutesText.item.transform.localPosition = new Vector3(_minutesButton.item.transform.localPosition.x, _minutesButton.item.transform.localPosition.y - _minutesText.item.size.y, -0.005f);
        
        _hoursButton.item.size              = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _hoursButton.item.transform.localPosition   = new Vector3(_minutesButton.item.transform.localPosition.x - _hoursButton.item.size.x - _betweenSpacing, _yearsButton.item.transform.localPosition.y - _yearsButton.item.size.y - msUtility.CalculateHeightRow(), -0.005f);
		_hoursButton.text.fontSize          = msUtility.CalculateFontSize(_hoursButton.item.size, msUtility.EFontSize.large);
		_hoursButton.text.Update();
		
		_hoursText.item.size               = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _hoursText.item.transform.localPosition  = new Vector3(_hoursButton.item.transform.localPosition.x, _hoursButton.item.transform.localPosition.y - _hoursText.item.size.y, -0.005f);
        
        _secondsButton.item.size            = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _secondsButton.item.transform.localPosition = new Vector3(_minutesButton.item.transform.localPosition.x + _secondsButton.item.size.x + _betweenSpacing, _yearsButton.item.transform.localPosition.y - _yearsButton.item.size.y - msUtility.CalculateHeightRow(), -0.005f);
		_secondsButton.text.fontSize        = msUtility.CalculateFontSize(_secondsButton.item.size, msUtility.EFontSize.large);
		_secondsButton.text.Update();
		
		_secondsText.item.size             = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        _secondsText.item.transform.localPosition= new Vector3(_secondsButton.item.transform.localPosition.x, _secondsButton.item.transform.localPosition.y - _secondsText.item.size.y, -0.005f);

        // OK and Cancel each take half the width on the bottom row, with OK at x = 0 and Cancel at
        // x = W/2 for a base of width W, and both at y = -(H - row height).
        _okButton.item.size                 = new Vector3(_base.item.size.x/2, msUtility.CalculateHeightRow());
        _okButton.item.transform.localPosition      = new Vector3(0, -(_base.item.size.y - _okButton.item.size.y), -0.005f);

        _cancelButton.item.size             = new Vector3(_base.item.size.x/2, msUtility.CalculateHeightRow());
        _cancelButton.item.transform.localPosition  = new Vector3((_base.item.size.x - _cancelButton.item.size.x), -(_base.item.size.y - _cancelButton.item.size.y), -0.005f);

        _resetButton.item.size              = new Vector3(_base.item.size.x/4, msUtility.CalculateHeightRow());
        // Reset shares the days column's x and is sized like a value button.
        _resetButton.item.transform.localPosition   = new Vector3(_daysButton.item.transform.localPosition.x, -(_base.item.size.x - _daysButton.item.transform.localPosition.x - _daysButton.item.size.x), -0.005f);


        // Runs only while a pad is open. The pad is stretched to the full app width and height and
        // aligned to the screen, and then only its z is replaced with _zHeightNumericPad, keeping
        // the x and y that alignment produced.
        if (_numericPad != null) 
		{
			_numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
			_numericPad.item.AlignToScreen(msScreen.AlignmentMode); 
			_numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x, _numericPad.item.transform.localPosition.y, _zHeightNumericPad);
		}
	}

	#endregion Methods 
}
