/*
 * Builds a row whose right part is a rounded value button showing a formatted date. Clicking that
 * button outside timer mode opens a full-screen date-time picker pop-up. onAwake awakens the inner
 * row, subscribes to its events and styles the button. Those events and the IsHide, IsDisable and
 * Update paths re-run update_presentation, which also keeps an open picker sized to the screen.
 * Only one picker is open at a time: opening, cancelling, confirming or destroying tears the
 * current one down, and only a confirmed pick both stores a value and raises onValueChange.
 */
using System;
using System.Collections.Generic;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRowDatePickerProController : syvelinIGui3dEveRowDatePickerProController, syvelinIGui3dBaseController
{
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	private syvelinIGui3dButtonProController _textValue;
	/// <summary>
	/// Null except while a picker is open; it is created by OpenDateTimePicker and cleared by the
	/// picker's OK and cancel handlers and by onDestroy.
	/// </summary>
	private syvelinIGui3dEveDateTimePickerProController _dateTimePicker;

	private float _zHeight;

	/// <summary>
	/// Starts at DateTime.MinValue, which is the value the picker opens with if Value was never
	/// set.
	/// </summary>
	private DateTime _value = DateTime.MinValue;

	private syvelinGui3dEveRowDatePickerProEvent _onValueChange;

	private bool _isHide;
	private bool _isDisable;

	private bool _isTimerMode;
    /// <summary>
    /// Chooses date-only text formatting; it is read when Value is set and when a pick is
    /// confirmed.
    /// </summary>
    private bool _dateOnly;

	public syvelinGui3dEveRowProController baseItemRow
	{
		get { return _baseItem; }
	}

	public syvelinIGui3dItem item
	{
		get { return _baseItem.item; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _baseItem.text; }
	}

	public float zHeight
	{
		get { return _zHeight; }
	}

	public syvelinGui3dEveRowDatePickerProEvent onValueChange
	{
		get { return _onValueChange; }
		set { _onValueChange = value; }
	}

	public DateTime Value
	{
		get
		{
			return _value;
		}
		set
		{
			// Setting Value updates the shown text but never raises onValueChange, and it needs
			// onAwake to have created the value button. The format is a two-digit day and month
			// and a four-digit year, plus 24-hour hours and minutes unless dateOnly is set. In
			// .NET custom formats "/" is replaced by the current culture's date separator.
			_value = value;

            if (_dateOnly == true)
            {
                _textValue.text.text = _value.ToString("dd/MM/yyyy");
            }
            else
            {
                _textValue.text.text = _value.ToString("dd/MM/yyyy HH:mm");
            }
			_textValue.text.Update();
		}
	}

	public void Update()
	{
		update_presentation();
	}

	public bool IsHide
	{
		get
		{
			return _isHide;
		}
		set
		{
			if (_isHide != value)
			{
				_isHide = value;
				_baseItem.IsHide = value;

				update_presentation();
			}
		}
	}

	public bool IsDisable
	{
		get
		{
			return _isDisable;
		}
		set
		{
			if (_isDisable != value)
			{
				_isDisable = value;
				_baseItem.IsDisable = value;

				update_presentation();
			}
		}
	}

	public bool isTimerMode
	{
		get
		{
			return _isTimerMode;
		}
		set
		{
			_isTimerMode = value;
		}
	}

    public bool dateOnly
    {
        get
        {
            return _dateOnly;
        }
        set
        {
            // Changing this does not reformat text already shown; it applies from the next Value
            // set or confirmed pick.
            _dateOnly = value;
        }
    }

	public void onAwake(MonoBehaviour behaviour)
	{
		// Must run first, since the rest of onAwake uses the inner row's item and text.
		_baseItem.onAwake(behaviour);

		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		_baseItem.text.anchor = TextAnchor.MiddleLeft;
		_baseItem.item.mesh.textureSize = new Vector2(1.0f, 2.0f);

		// The value button's z relative to the row, stored in zHeight; update_presentation writes
		// the same literal in every layout.
		Vector3 addZ = new Vector3(0.0f, 0.0f, -0.001f);

		_textValue = syvelin.Unity.Gui.System.CreateButton();
		_textValue.item.gameObject.transform.parent = _baseItem.item.transform;
		_textValue.text.text = "";
		_textValue.text.anchor = TextAnchor.MiddleLeft;
        _textValue.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
        _textValue.text.overflow = false;
		// Styled as a plain panel in the skin's drop-down color, with no texture and rounded
		// corners, and rebuilt once here.
		_textValue.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDropDownColor;
		_textValue.item.mesh.texture = null;
		_textValue.item.mesh.cornerMask = 15;
		_textValue.item.mesh.cornerRadius = 0.01f;
		_textValue.item.mesh.cornerResolution = 10;
		_textValue.item.mesh.Update();

		// motor de render - onGfxStateCallback
		_textValue.onGfxStateCallback += (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) =>
		{
		};
		_textValue.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
		{
			// In timer mode a click does nothing.
			if (_isTimerMode == false)
			{
				OpenDateTimePicker();
			}
		};

		_zHeight = addZ.z;
	}

	public void onDestroy()
	{
		// An open picker is torn down first, with its callbacks cleared before Destroy so that no
		// handler of this row runs from it afterwards.
		if (_dateTimePicker != null)
		{
			_dateTimePicker.onOkCallback = null;
			_dateTimePicker.onCancelCallback = null;
			UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
			_dateTimePicker = null;
		}

		_baseItem.onDestroy();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Copies the new layer to both the value button and the inner row's item.
		_textValue.item.layer = _baseItem.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		// Copies the row's transparency unchanged; the disabled dimming is applied only when
		// update_presentation runs.
		_textValue.item.transparency = transparency;
	}

	private void update_presentation()
	{
		Vector3 itemsize = _baseItem.item.size;

		syvelinGui3dItem.EVisualStyle eVisualStyle = _baseItem.item.eVisualStyle;
        switch (eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    // RowStyle makes the button half the row high and half the row wide less a
                    // margin of four times the camera's pixelSize.x, placed that same margin in
                    // from the right end. The margin cancels in x: with row (4, 1) and margin m,
                    // the size is (2 - m, 0.5) and x = 4 - (2 - m) - m = 2, so the button always
                    // starts at the row's midpoint. y = -0.5 + 0.25 = -0.25.
                    _textValue.item.size = new Vector3(_baseItem.item.size.x / 2.0f - syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 4.0f, _baseItem.item.size.y / 2.0f, 0.0f);
                    _textValue.item.gameObject.transform.localPosition = new Vector3(itemsize.x - _textValue.item.size.x - syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 4.0f,
                                                                                     - itemsize.y / 2.0f + _textValue.item.size.y / 2.0f,
                                                                                     -0.001f);

                    // Font size and a small left text inset are recomputed from the new button
                    // size on each pass.
                    _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size, msUtility.EFontSize.large, 1.7f);
                    _textValue.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.04f, 0.0f, 0.0f);
                    _textValue.text.Update();

                    //
                    // check overflow
                    List<float> of = new List<float>();
                    // The row label's overflow scale is computed from its offset and the button
                    // width against the row width.
                    of.Add(_baseItem.text.offset.x);
                    of.Add(_textValue.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(of, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
					// IconStyle makes the button fill the row, so both position offsets are zero.
					_textValue.item.size = itemsize;
                    _textValue.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _textValue.item.size.x) / 2.0f,
                                                                                     - (_baseItem.item.size.y - _textValue.item.size.y) / 2.0f,
                                                                                     -0.001f);

                    _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size, msUtility.EFontSize.large, 1.7f);
                    _textValue.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.04f, 0.0f, 0.0f);
                    _textValue.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    // SummaryStyle uses the standard component size from the row width, placed
                    // flush right and bottom-aligned, with the same overflow check as RowStyle.
                    _textValue.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _textValue.item.gameObject.transform.localPosition = new Vector3(itemsize.x - _textValue.item.size.x,
                                                                                     - itemsize.y / 2.0f + _textValue.item.size.y / 2.0f,
                                                                                     -0.001f);
                    _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size, msUtility.EFontSize.large, 1.7f);
                    _textValue.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.04f, 0.0f, 0.0f);
                    _textValue.text.Update();

                    //
                    // check overflow
                    List<float> of = new List<float>();
                    of.Add(_baseItem.text.offset.x);
                    of.Add(_textValue.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(of, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;
        }
		
		//
        // $hide action on gfx - text - ModelGfx
		if (_isHide == true)
        {
            // Hide only sets the mesh transparent flag; input is controlled by the disable branch.
            _textValue.item.mesh.isTrasparent = true;
        }
        else
        {
			_textValue.item.mesh.isTrasparent = false;
        }

        //
        // $disable action on gfx - text - mesh
        if (_isDisable == true)
        {
			// Disabled gives 1 - (1 - t) * (1 - f), with the row's transparency t and the skin's
			// disableFactor f; for example t = 0.4 and f = 0.5 give 0.7. The button also stops
			// being interactive.
			_textValue.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);

            _baseItem.IsDisable = IsDisable;
			_textValue.item.isInteractive = false;
        }
        else
        {
			_textValue.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = IsDisable;
			_textValue.item.isInteractive = true;
        }

		//
        // $updating DateTimePicker
        if (_dateTimePicker != null)
        {
            // An open picker is resized to the app screen, realigned and set to z = -0.1, so
            // screen and size changes keep it sized to the screen.
            _dateTimePicker.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _dateTimePicker.item.AlignToScreen(msScreen.AlignmentMode);
            _dateTimePicker.item.transform.localPosition = new Vector3(_dateTimePicker.item.transform.localPosition.x,
                                                                       _dateTimePicker.item.transform.localPosition.y,
                                                                       -0.1f);
            _dateTimePicker.Update();
        }
	}

	private void OpenDateTimePicker()
	{
		// Any picker already open is destroyed first, so only one exists at a time.
		if (_dateTimePicker != null)
		{
			_dateTimePicker.onOkCallback = null;
			_dateTimePicker.onCancelCallback = null;
			UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
			_dateTimePicker = null;
		}
	
		_dateTimePicker = msFactory.CreateDateTimePicker("_dateTimePicker");
		// The picker opens on the current value, with its calendar range set to the full DateTime
		// span.
		_dateTimePicker.SetValue(_value, false);
        _dateTimePicker.SetMode(_dateOnly == true ? EDateTimePickerMode.Date : EDateTimePickerMode.Date);
		_dateTimePicker.SetCalendarMinMaxDate(DateTime.MinValue, DateTime.MaxValue);
		_dateTimePicker.Update();

		// Cancel only tears the picker down; the value, the text and onValueChange are untouched.
		_dateTimePicker.onCancelCallback += (syvelinIGui3dEveDateTimePickerProController a) =>
		{
			// $code to remove pickerCallback
            if (_dateTimePicker != null)
            {
                _dateTimePicker.onOkCallback = null;
                _dateTimePicker.onCancelCallback = null;
                UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
                _dateTimePicker = null;
            }
		};
		// OK stores the picked value, refreshes the text in the same format as Value and destroys
		// the picker. It raises onValueChange last, so the handler sees the new Value and no open
		// picker.
		_dateTimePicker.onOkCallback = (syvelinIGui3dEveDateTimePickerProController s) =>
		{
			// $got _DateTimePicker.value
			_value = s.GetCurrentDateTime();
            if (_dateOnly == true)
            {
                _textValue.text.text = _value.ToString("dd/MM/yyyy");
            }
            else
            {
                _textValue.text.text = _value.ToString("dd/MM/yyyy HH:mm");
            }
			_textValue.text.Update();

			// $code to remove pickerCallback
			_dateTimePicker.onOkCallback = null;
			_dateTimePicker.onCancelCallback = null;
			UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
			_dateTimePicker = null;

			// $onValueChange
			if (_onValueChange != null)
			{
				_onValueChange(this);
			}
		};
        // The picker is shown on the pop-up layer only after both handlers are attached.
        syvelin.Unity.Gui.System.ShowLayerPopUp(_dateTimePicker);
    }
}
