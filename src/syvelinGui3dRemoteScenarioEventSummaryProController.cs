using System;
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;
using UnityEngine;

/// <summary>
/// Implements the row interfaces mostly by delegating to an inner syvelinGui3dEveRowProController
/// instead of deriving from it, so item, text and the update and lifecycle calls are forwarded to
/// _base.
/// </summary>
public class syvelinGui3dRemoteScenarioEventSummaryProController : syvelinIGui3dRemoteScenarioEventSummaryProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Forwards to the wrapped base row's item, so it only yields the real item once _base has been
	/// woken in onAwake.
	/// </summary>
	public syvelinIGui3dItem item { get { return _base.item; } }
	public syvelinIGui3dMeshText text { get { return _base.text; } }

	/// <summary>
	/// This adds the base height to _zHeight, the offset worked out
	/// in onAwake.
	/// </summary>
	public float zHeight { get { return _base.zHeight + _zHeight; } }



	/// <summary>
	/// Raised with this row as argument when the options icon is clicked; a null value is allowed
	/// and simply skipped.
	/// </summary>
	public syvelinGui3dRemoteScenarioEventSummaryProControllerEvent onOptionClicked
	{
		get { return _onOptionClicked; }
		set { _onOptionClicked = value; }
	}
	syvelinGui3dRemoteScenarioEventSummaryProControllerEvent _onOptionClicked;

	/// <summary>
	/// Raised with this row as argument when an edit overlay is closed, when the colour popup is
	/// closed, or on every change of a hosted tuner; callers read the new result through GetValue.
	/// </summary>
	public syvelinGui3dRemoteScenarioEventSummaryProControllerEvent onEditValueCallback
	{
		get { return _onEditValueCallback; }
		set { _onEditValueCallback = value; }
	}
	syvelinGui3dRemoteScenarioEventSummaryProControllerEvent _onEditValueCallback;

	/// <summary>
	/// Plain identifier held for the caller; nothing in this class reads it.
	/// </summary>
	public string id
	{
		get { return _id; }
		set { _id = value; }
	}

	/// <summary>
	/// The wrapped row that owns the root item; every child item created here is parented under
	/// _base.item.transform, so moving or destroying the base moves or removes them too.
	/// </summary>
	syvelinGui3dEveRowProController _base = new syvelinGui3dEveRowProController();
	string _daysNames = "";
	/// <summary>
	/// String form of the hosted component's value as last recorded by AddComponent or by an editor
	/// callback; returned unchanged by GetValue and starts empty until a component is added.
	/// </summary>
	string _actualValue = "";
	string _id = "";
	/// <summary>
	/// Time offset chosen in the picker or set through setOffset; it starts at TimeSpan.MinValue
	/// and is passed as-is to the picker's SetValue until it has been replaced.
	/// </summary>
	TimeSpan _currentOffset = TimeSpan.MinValue;

	/// <summary>
	/// Transparent button that forms the value slot; hosted components are parented to it and its
	/// onClickedCallback is replaced by each AddComponent overload that supports editing.
	/// </summary>
	syvelinIGui3dButtonProController _component;
	/// <summary>
	/// The component last passed to AddComponent, kept so layout, layer and transparency changes
	/// can reach it; null until an AddComponent call.
	/// </summary>
	syvelinIGui3dBaseController _componentChildren;
	syvelinIGui3dEvePopUpProController _popUp;
	/// <summary>
	/// Full-screen overlay created by createEditButton; it holds the editable clone as a child and
	/// is set back to null when clicked.
	/// </summary>
	syvelinIGui3dButtonProController _editButton;
	syvelinIGui3dEveDateTimePickerProController _dateTimePicker;
	syvelinIGui3dTextProController _time;
	syvelinIGui3dTextProController _componentName;

	syvelinIGui3dButtonProController _itemDisable;
	syvelinIGui3dEveImageProController _optionsArrow;

	int _currentDaysMask = 0;
	float _zHeight = 0f;

	/// <summary>
	/// Must be driven every frame by the owner: the base update runs first, then the whole layout
	/// is recomputed, so children follow any size change without waiting for an event.
	/// </summary>
	public void Update()
	{
		_base.Update();

		update_presentation();
	}

	/// <summary>
	/// Reads and writes the name label's text; the setter calls Update so the mesh text is rebuilt
	/// at once.
	/// </summary>
	public string componentLabel
	{
		get { return _componentName.text.text; }
		set { _componentName.text.text = value; _componentName.text.Update(); }
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		//Gestione giorni della settimana
		int iDayIndex = (int)DateTime.Now.DayOfWeek + 6;
		// Turns DayOfWeek (Sunday = 0) into a bit where Monday is bit 0: for Monday, 1 + 6 = 7, 7
		// % 7 = 0, mask 1; for Sunday, 0 + 6 = 6, mask 1 << 6 = 64.
		_currentDaysMask = 1 << (iDayIndex % 7);

		//Base
		_base.onAwake(behaviour);

		// These subscriptions go through item, which forwards to _base.item, so they are placed
		// after _base.onAwake has set the base up.
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;

		// The time label shows the offset as mm:ss; its own mesh is made clear so only its text is
		// visible.
		_time = syvelin.Unity.Gui.System.CreateText();
		_time.item.transform.parent = _base.item.transform;
		_time.item.name = "_time";
		_time.text.text = "00:00";
		_time.text.Update();
		_time.item.mesh.color = Color.clear;
		_time.item.mesh.Update();

		// A click anywhere on the time label opens a fresh time-offset picker.
		_time.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData a) =>
		{
			openTimePicker();
		};

		// The value slot is a fully transparent, textless button; the hosted component drawn
		// inside it supplies all the visuals.
		_component = syvelin.Unity.Gui.System.CreateButton();
		_component.item.gameObject.name = "_component";
		_component.item.gameObject.transform.parent = _base.item.transform;
		_component.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
		{
			//Nulla
		};
		_component.item.mesh.color = new Color(0, 0, 0, 0f);
		_component.item.mesh.texture = null;
		_component.text.text = "";
		_component.text.Update();
		_component.item.mesh.Update();

		// Left-aligned label that takes the first 40% of the row width; overflow is turned off for
		// its text.
		_componentName = syvelin.Unity.Gui.System.CreateText();
		_componentName.item.name = "_componentName";
		_componentName.item.mesh.texture = null;
		_componentName.item.mesh.color = Color.clear;
		_componentName.item.transform.parent = _base.item.transform;
		_componentName.text.text = "componentName";
		_componentName.text.overflow = false;
		_componentName.text.anchor = TextAnchor.MiddleLeft;
		_componentName.text.Update();

		// Toggle button whose background is white while selected and black otherwise; it starts
		// selected and inactive, and only the dropdown overload attaches a select handler to it.
		_itemDisable = syvelin.Unity.Gui.System.CreateButton();
		_itemDisable.item.gameObject.name = "_itemDisable";
		_itemDisable.item.gameObject.transform.parent = _base.item.transform;
		_itemDisable.label = "";
		_itemDisable.toggle = true;
		_itemDisable.selected = true;
		_itemDisable.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		_itemDisable.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eGfxState) =>
		{
			if (eGfxState == syvelinGui3dButtonProController.EGfxState.Selected)
				_itemDisable.item.mesh.color = Color.white;
			else
				_itemDisable.item.mesh.color = Color.black;
		};
		_itemDisable.item.isActive = false;

		_optionsArrow = msFactory.CreateImage();
		_optionsArrow.item.gameObject.name = "_optionsArrow";
		_optionsArrow.item.gameObject.transform.parent = _base.item.transform;
		_optionsArrow.text.text = "";
		_optionsArrow.text.Update();
		_optionsArrow.item.mesh.texture = null;
		_optionsArrow.item.mesh.color = Color.clear;
		_optionsArrow.item.mesh.Update();

		// The icon's click is turned into the row-level onOptionClicked event, passing this row
		// instead of the icon.
		_optionsArrow.onClickedCallback += (syvelinIGui3dEveImageProController a, int b) =>
		{
			if (_onOptionClicked != null)
				_onOptionClicked(this);
		};

		// The base row's own text is cleared and left-anchored, since the name is shown by
		// _componentName instead.
		text.anchor = TextAnchor.MiddleLeft;
		text.text = "";
		text.Update();

		Vector3 vPosition = Vector3.zero;

		// Places this row's own layer 0.001 in front of the base row. The public zHeight adds the
		// base height, so a base of 0.01 gives 0.01 - 0.001 = 0.009.
		vPosition.z = -0.001f;
		_zHeight = vPosition.z;
	}

	public void onDestroy()
	{
		_base.onDestroy();
	}

	/// <summary>
	/// Screen and size changes both lead to a full relayout, because every child size is derived
	/// from the base item size.
	/// </summary>
	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	/// <summary>
	/// Copies the base item's new layer to each child item kept in a field that is not null, so the
	/// children stay visible to the same cameras as the row; nulls are skipped because the picker
	/// and hosted component exist only some of the time.
	/// </summary>
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		if (_dateTimePicker != null)
			_dateTimePicker.item.layer = oObj.layer;
		if (_time != null)
			_time.item.layer = oObj.layer;
		if (_component != null)
			_component.item.layer = oObj.layer;
		if (_componentChildren != null)
			_componentChildren.item.layer = oObj.layer;
		if (_itemDisable != null)
			_itemDisable.item.layer = oObj.layer;
		if (_optionsArrow != null)
			_optionsArrow.item.layer = oObj.layer;
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	/// <summary>
	/// Propagates the row's transparency to the same children as the layer handler, skipping any
	/// that are null.
	/// </summary>
	void onTransparencyChanged(float transparency)
	{
		if (_dateTimePicker != null)
			_dateTimePicker.item.transparency = transparency;
		if (_time != null)
			_time.item.transparency = transparency;
		if (_component != null)
			_component.item.transparency = transparency;
		if (_componentChildren != null)
			_componentChildren.item.transparency = transparency;
		if (_itemDisable != null)
			_itemDisable.item.transparency = transparency;
		if (_optionsArrow != null)
			_optionsArrow.item.transparency = transparency;
	}

	void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { /*Nulla*/ }

	/// <summary>
	/// Splits the row width into 40% name, 20% value slot, 20% time label, with the remaining 20%
	/// divided equally between toggle and options icon. Example with a width of 100: the name spans
	/// x 0–40, the slot 40–60, time 60–80, the toggle 80–90 and the icon 90–100. Each z offset puts
	/// a child slightly in front of the base.
	/// </summary>
	void update_presentation()
	{
		_componentName.item.size = new Vector3(_base.item.size.x * 0.4f, _base.item.size.y);
		_componentName.item.transform.localPosition = new Vector3(0, -(_base.item.size.y - _componentName.item.size.y) / 2, -0.003f);
		// The name's font size is computed from _time's size as it stood before this pass, because
		// _time is resized further down.
		_componentName.text.fontSize = msUtility.CalculateFontSize((Vector2)_time.item.size, msUtility.EFontSize.large, 1.5f);
		_componentName.text.offset = new Vector3(msUtility.CalculateHeightRow(0f) / 4, 0f);
		_componentName.text.Update();
		_componentName.Update();

		_component.item.size = new Vector3(_base.item.size.x * 0.2f, _base.item.size.y);
		// The slot starts where the name ends (its width plus its x); the y term -(H - h)/2 is
		// zero here because the slot is as tall as the row.
		_component.item.transform.localPosition = new Vector3(_componentName.item.size.x + _componentName.item.transform.localPosition.x, -(_base.item.size.y - _component.item.size.y) / 2, -0.005f);
		_component.Update();

		if (_componentChildren != null)
		{
			// The hosted component is sized to the slot and reset to z -0.005 on every pass,
			// overriding the -0.001 set in AddComponent.
			_componentChildren.item.size = _component.item.size;
			_componentChildren.item.transform.localPosition = new Vector3(0f, 0f, -0.005f);
			_componentChildren.Update();
		}

		// Half the row's height; with a row of height 2 the y offset is -(2 - 1)/2 = -0.5, half a
		// unit lower than the full-height children.
		_time.item.size = new Vector3(_base.item.size.x * 0.2f, _base.item.size.y / 2, 0);
		_time.item.transform.localPosition = new Vector3(_component.item.size.x + _component.item.transform.localPosition.x, -(_base.item.size.y - _time.item.size.y) / 2, -0.007f);
		_time.text.fontSize = msUtility.CalculateFontSize((Vector2)_time.item.size, msUtility.EFontSize.large, 1.5f);
		_time.Update();

		if (_dateTimePicker != null)
		{
			// An open picker covers the whole app screen and is pushed to z -2, well in front of
			// the row.
			_dateTimePicker.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
			_dateTimePicker.item.AlignToScreen(msScreen.AlignmentMode);
			_dateTimePicker.item.transform.localPosition = new Vector3(_dateTimePicker.item.transform.localPosition.x, _dateTimePicker.item.transform.localPosition.y, -2f);
			_dateTimePicker.Update();
		}

		if (_editButton != null)
		{
			_editButton.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
			_editButton.item.AlignToScreen(msScreen.AlignmentMode);
			// The overlay's x and y come from AlignToScreen, but its world z is set 0.05 in front
			// of the base row's world z, so it sits above the row wherever the row is placed.
			_editButton.item.transform.position = new Vector3(_editButton.item.transform.localPosition.x, _editButton.item.transform.localPosition.y, _base.item.transform.position.z - 0.05f);
		}

		// Width left over after the three main columns, halved; 100 - (20 + 20 + 40) = 20 gives 10
		// each for the toggle and the icon.
		float sideWidth = (_base.item.size.x - (_component.item.size.x + _time.item.size.x + _componentName.item.size.x)) / 2;

		_optionsArrow.item.size = new Vector3(sideWidth, _base.item.size.y);
		_optionsArrow.item.mesh.scale = msUtility.CalculateScale(_optionsArrow.item.size, 0.4f);
		_optionsArrow.imageScale = msUtility.CalculateScale(_optionsArrow.item.size, 0.4f);
		_optionsArrow.item.mesh.Update();
		_optionsArrow.Update();
		// The icon is right-aligned, and the toggle below sits immediately to its left.
		_optionsArrow.item.transform.localPosition = new Vector3(_base.item.size.x - _optionsArrow.item.size.x, -(_base.item.size.y - _optionsArrow.item.size.y) / 2, -0.001f);

		_itemDisable.item.size = new Vector3(sideWidth, _base.item.size.y);
		// The toggle's mesh scale is derived from the options icon's size, not its own. The two
		// have the same size, both set from sideWidth.
		_itemDisable.item.mesh.scale = msUtility.CalculateScale(_optionsArrow.item.size, 0.3f);
		_itemDisable.item.mesh.Update();
		_itemDisable.item.transform.localPosition = new Vector3(_base.item.size.x - _itemDisable.item.size.x - _optionsArrow.item.size.x, -(_base.item.size.y - _itemDisable.item.size.y) / 2, -0.001f);

	}

	/// <summary>
	/// Any picker already open is destroyed first, so there is only one picker at a time,
	/// referenced by _dateTimePicker.
	/// </summary>
	void openTimePicker()
	{
		if (_dateTimePicker != null)
		{
			UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
			_dateTimePicker = null;
		}

		_dateTimePicker = msFactory.CreateDateTimePicker("_dateTimePicker");
		// The picker only edits a time offset: the day selector is turned off and its day mask
		// cleared, and it is seeded with the current offset.
		_dateTimePicker.SetMode(EDateTimePickerMode.OnlyTimeOffset);
		_dateTimePicker.isDaysSelectorEnabled = false;
		_dateTimePicker.daysMask = 0;
		_dateTimePicker.SetValue(_currentOffset, true);

		// On OK the picker's offset is stored and written to the label, and the picker is then
		// destroyed. Only the Minutes and Seconds components are shown, so an offset of 1:05:30
		// displays as "05:30".
		_dateTimePicker.onOkCallback += (a) =>
		{
			TimeSpan offset = _dateTimePicker.GetCurrentOffset(true);

			_currentOffset = offset;
			_time.text.text = offset.Minutes.ToString("D2") + ":" + offset.Seconds.ToString("D2");
			_time.text.Update();

			UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
			_dateTimePicker = null;
		};
		// Cancel discards the picker without touching _currentOffset or the label.
		_dateTimePicker.onCancelCallback += (a) =>
			{
				UnityEngine.Object.Destroy(_dateTimePicker.item.gameObject);
				_dateTimePicker = null;
			};
		_dateTimePicker.Update();

		// Lays the new picker out full screen right away, without waiting for the next Update.
		update_presentation();
	}

	/// <summary>
	/// A null icon leaves the current images untouched; otherwise both the normal and the selected
	/// image sets are copied, then the icon and the row are refreshed.
	/// </summary>
	public void setOptionIcon(IconModel icon)
	{
		if (icon != null)
		{
			_optionsArrow.image = icon.Icon;
			_optionsArrow.imageColor = icon.IconTextureColor;
			_optionsArrow.imageTextureSize = icon.IconTextureSize;
			_optionsArrow.imageTextureOffset = icon.IconTextureOffset;

			_optionsArrow.imageSelected = icon.IconSelected;
			_optionsArrow.imageSelectedColor = icon.IconSelectedTextureColor;
			_optionsArrow.imageSelectedTextureSize = icon.IconSelectedTextureSize;
			_optionsArrow.imageSelectedTextureOffset = icon.IconSelectedTextureOffset;

			_optionsArrow.Update();

			update_presentation();
		}
	}

	/// <summary>
	/// The hosted switch is shown read-only inside the slot. Its value string is recorded now, and
	/// a click on the slot opens an overlay holding an editable clone. The clone writes every
	/// change back into cmp and _actualValue.
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowSwitchProController cmp)
	{
		_actualValue = cmp.GetValueAsString();
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		// Assignment replaces any earlier screen-change handler on cmp; interaction is disabled
		// again on each screen change so the summary copy stays read-only.
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		// Kept so the layout, layer and transparency handlers also reach the hosted component.
		_componentChildren = cmp;

		_component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			//Creazione bottone per editing
			createEditButton(cmp.baseItemRow.label);

			//Creazione clone interno al bottone dove mettero il componente originale
			 syvelinIGui3dEveRowSwitchProController cmpEdit = msFactory.CreateSwitch(cmp.baseItemRow.label);
			// The clone copies icons and value from cmp, is two row heights tall and as wide as
			// the overlay, and is a child of the overlay, so destroying the overlay also destroys
			// the clone.
			cmpEdit.item.layer = _component.item.layer;
			cmpEdit.SetIcon(cmp.GetIcons()[0], cmp.GetIcons()[1]);
			cmpEdit.SetValue(cmp.GetValue());
			cmpEdit.item.eVisualStyle =syvelinGui3dItem.EVisualStyle.SummaryStyle;
			cmpEdit.baseItemRow.withTimerBackground = true;
			cmpEdit.item.transform.parent = _editButton.item.transform;
			cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
			// With equal widths the x term is 0; the y term places the clone vertically centred,
			// e.g. overlay height 10 and clone height 2 give -(10 - 2)/2 = -4.
			cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			cmpEdit.item.onScreenChangedCallback += (float w, float h) =>
			{
				cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);				
				cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			};

			// Each change in the editor is mirrored to the read-only original and to the value
			// returned by GetValue.
			cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowSwitchProController senders) =>
			{
				cmp.SetValue(senders.GetValue());
				_actualValue = senders.GetValueAsString();
			};
		};
	}

	/// <summary>
	/// Same flow as the switch overload, for a chronothermostat row shown in icon style; the clone
	/// takes a single icon.
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowChronothermostatProController cmp)
	{
		_actualValue = cmp.GetValueAsString();
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		_componentChildren = cmp;

		_component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			//Creazione bottone per editing
			createEditButton(cmp.baseItemRow.label);

			//Creazione clone interno al bottone dove mettero il componente originale
			syvelinIGui3dEveRowChronothermostatProController cmpEdit = msFactory.CreateChronotermostatRow(cmp.baseItemRow.label);
			cmpEdit.item.layer = _component.item.layer;
			cmpEdit.SetIcon(cmp.GetIcon());
			cmpEdit.SetValue(cmp.GetValue());
			cmpEdit.item.eVisualStyle =syvelinGui3dItem.EVisualStyle.IconStyle;
			cmpEdit.baseItemRow.withTimerBackground = true;
			cmpEdit.item.transform.parent = _editButton.item.transform;
			cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
			cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			cmpEdit.item.onScreenChangedCallback += (float w, float h) =>
			{
				cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
				cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			};

			cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowChronothermostatProController senders) =>
			{
				cmp.SetValue(senders.GetValue());
				_actualValue = senders.GetValueAsString();
			};
		};
	}

	/// <summary>
	/// Remote scenario rows are only displayed: there is no click handler, and the value is fixed
	/// at "1".
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowRemoteScenarioProController cmp)
	{
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		_actualValue = "1";
		_componentChildren = cmp;
	}

	/// <summary>
	/// The value is the row colour packed as an unsigned 32-bit integer and written in decimal.
	/// Clicking the slot opens a popup with a brightness-enabled colour editor instead of the
	/// overlay used by the other types.
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowRGBProController cmp, System.Collections.Generic.List<Color32> presetColors, string title)
	{	
		_actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		_componentChildren = cmp;
		_component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			//Creazione popup
			_popUp = msFactory.CreatePopUp();
			_popUp.iconTexture = null;
			_popUp.iconColor = Color.clear;
			_popUp.title = title;
			_popUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
			_popUp.item.AlignToScreen(msScreen.AlignmentMode);
			// The popup fills the app screen and is moved to z -0.1 so it draws in front of the
			// row.
			_popUp.item.transform.localPosition = new Vector3(_popUp.item.transform.localPosition.x, _popUp.item.transform.localPosition.y, -0.1f);

			//Creazione colore in editing
			syvelinIGui3dEveRGBProController rgbPopUp = msFactory.CreateColor("rgbPopUp");
			rgbPopUp.item.layer = _component.item.layer;
			rgbPopUp.withBrightness = true;
			rgbPopUp.SetBrightness(cmp.Brightness());
			// The editor is one row height shorter than the popup and shifted down by that height,
			// leaving the top strip of the popup uncovered.
			rgbPopUp.item.size = new Vector3(_popUp.item.size.x, _popUp.item.size.y - msUtility.CalculateHeightRow(0) * 1);
			rgbPopUp.item.transform.localPosition = new Vector3(_popUp.item.transform.localPosition.x, _popUp.item.transform.localPosition.y - (msUtility.CalculateHeightRow(0) * 1), _popUp.item.transform.localPosition.z - 0.001f);
			_popUp.list.AddItem(rgbPopUp, null, false);
			rgbPopUp.SetColor(cmp.GetColor);
			rgbPopUp.SetBrightness(cmp.Brightness());

			//Close del popup
			_popUp.onClosePopUp = (syvelinIGui3dEvePopUpProController s) =>
			{
				_actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();

				syvelin.Unity.Gui.System.HideLayerPopUp();
				rgbPopUp = null;


				if (_onEditValueCallback != null)
					_onEditValueCallback(this);

			};

			// Releasing the pointer applies the chosen colour to cmp and records it; the Debug.Log
			// writes that value to the Unity console.
			rgbPopUp.onMouseUpCallback += (syvelinIGui3dEveRGBProController senders, Color color) =>
			{
				cmp.setColor((Color32)color, false);
				_actualValue = syvelinMathUtility.ColorUint32FromColor((Color32)color).ToString();
				Debug.Log("Set : " + _actualValue);
			};

			// Live colour changes also update cmp, and _actualValue is then read back from cmp's
			// colour instead of from the event argument.
			rgbPopUp.onColorChangeCallback += (syvelinIGui3dEveRGBProController senders, Color color) =>
			{
				cmp.setColor((Color32)color, false);
				_actualValue = syvelinMathUtility.ColorUint32FromColor(cmp.GetColor).ToString();
			};

			//Mostra popup
			syvelin.Unity.Gui.System.ShowLayerPopUp(_popUp);
		};
	}

	/// <summary>
	/// Same flow as the switch overload, for a lock row; the clone also receives the original's
	/// password.
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowLockProController cmp)
	{
		_actualValue = cmp.GetValueAsString();
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		_componentChildren = cmp;

		_component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			//Creazione bottone per editing
			createEditButton(cmp.baseItemRow.label);

			//Creazione clone interno al bottone dove mettero il componente originale
			syvelinIGui3dEveRowLockProController cmpEdit = msFactory.CreateLock(cmp.baseItemRow.label);
			cmpEdit.item.layer = _component.item.layer;
			cmpEdit.SetIcon(cmp.GetIcon());
			cmpEdit.SetValue(cmp.GetValue());
			cmpEdit.item.eVisualStyle =syvelinGui3dItem.EVisualStyle.IconStyle;
			cmpEdit.baseItemRow.withTimerBackground = true;
			cmpEdit.item.transform.parent = _editButton.item.transform;
			cmpEdit.password = cmp.password;
			cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
			cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			cmpEdit.item.onScreenChangedCallback += (float w, float h) =>
			{
				cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
				cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			};

			cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowLockProController senders) =>
			{
				cmp.SetValue(senders.GetValue());
				_actualValue = senders.GetValueAsString();
			};
		};
	}

	/// <summary>
	/// Pulse rows are display-only, like remote scenarios: no click handler, and the value is fixed
	/// at "1".
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowPulseProController cmp)
	{
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		_actualValue = "1";
		_componentChildren = cmp;
	}

	/// <summary>
	/// The selected index is the value. The items are captured, and the read-only copy is rebuilt
	/// with empty names so it shows only colours and textures. The editable clone gets the captured
	/// names back.
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowDropDownProController cmp)
	{
		int iValueSelected = cmp.selectedItem;
		_actualValue = iValueSelected.ToString();

		//Gestione occupazione ram
		System.Collections.Generic.List<syvelinGui3dDropDownProController.Item> AllItems = new System.Collections.Generic.List<syvelinGui3dDropDownProController.Item>();

		for (int i = 0; i < cmp.countItems; i++)
		{
			AllItems.Add(cmp.GetItem(i));
		}

		cmp.ClearAllItems();

		foreach (syvelinGui3dDropDownProController.Item oItems in AllItems)
		{
			cmp.AddItem("", oItems.color, oItems.texture, oItems.textureTransform);
		}

		cmp.Update();

		// Restores the selection read before ClearAllItems to the rebuilt list.
		cmp.selectedItem = iValueSelected;
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};

		//Gestione abilita\disabilita
		_itemDisable.onSelectCallback += (syvelinIGui3dButtonProController sender) =>
			{
				cmp.IsDisable = !cmp.IsDisable;
			};

		_componentChildren = cmp;

		//Evento per ridefinizione valori
		_component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			//Creazione bottone per editing
			createEditButton(cmp.baseItemRow.label);

			//Creazione clone interno al bottone dove mettero il componente originale
			syvelinIGui3dEveRowDropDownProController cmpEdit = msFactory.CreateDropDown(cmp.baseItemRow.label);
			cmpEdit.item.layer = _component.item.layer;

			// The clone is filled from AllItems, the list captured at AddComponent time, so items
			// added to cmp after that point are not offered.
			cmpEdit.useTimerUI = true;
			foreach (syvelinGui3dDropDownProController.Item oItems in AllItems)
			{
				cmpEdit.AddItem(oItems.name, oItems.color, oItems.texture, oItems.textureTransform);
			}

			cmpEdit.Update();

			cmpEdit.selectedItem = cmp.selectedItem;
			cmpEdit.item.eVisualStyle =syvelinGui3dItem.EVisualStyle.IconStyle;

			//Aggiunta tempo come su altri componenti
			cmpEdit.baseItemRow.withTimerBackground = true;

			//Gestione dimensioni con popup	
			cmpEdit.item.transform.parent = _editButton.item.transform;
			cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
			cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			cmpEdit.item.onScreenChangedCallback += (float w, float h) =>
			{
				cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
				cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			};

			// A new selection is copied to the original, which is refreshed, and the index is
			// stored as the row value.
			cmpEdit.onSelectionChangedCallback += (syvelinIGui3dEveRowDropDownProController senders) =>
			{
				cmp.selectedItem = senders.selectedItem;
				cmp.Update();
				_actualValue = senders.selectedItem.ToString();
			};
			cmpEdit.Update();
		};
	}

	public void AddComponent(syvelinIGui3dEveRowScenarioProController cmp)
	{
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		_actualValue = "1";
		_componentChildren = cmp;
	}

	/// <summary>
	/// The seeker value is stored as its integer enum value in text form, both here and after each
	/// edit.
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowSeekerProController cmp)
	{
		_actualValue = (((int)cmp.GetValue())).ToString();
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		_componentChildren = cmp;

		_component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			//Creazione bottone per editing
			createEditButton(cmp.baseItemRow.label);

			//Creazione clone interno al bottone dove mettero il componente originale
			syvelinIGui3dEveRowSeekerProController cmpEdit = msFactory.CreateSeeker(cmp.baseItemRow.label);
			cmpEdit.item.layer = _component.item.layer;
			cmpEdit.SetIcon(cmp.prevIcon, cmp.nextIcon);
			cmpEdit.item.eVisualStyle =syvelinGui3dItem.EVisualStyle.SummaryStyle;
			cmpEdit.baseItemRow.withTimerBackground = true;
			cmpEdit.interactionMode = cmp.interactionMode;
			cmpEdit.SetValue(cmp.GetValue());
			cmpEdit.item.transform.parent = _editButton.item.transform;
			cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
			cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			cmpEdit.item.onScreenChangedCallback += (float w, float h) =>
			{
				cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
				cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			};

			cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowSeekerProController senders, ESeekerValue eValue) =>
			{
				cmp.SetValue(eValue);
				_actualValue = (((int)eValue)).ToString();
			};
		};
	}

	/// <summary>
	/// Same flow as the switch overload, for a shutter row. The clone is marked as a timer row and
	/// gets the arrow and hand icons with state EShutterState.unknown.
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowShutterProController cmp)
	{
		_actualValue = cmp.GetValue().ToString();
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		_componentChildren = cmp;

		_component.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			//Creazione bottone per editing
			createEditButton(cmp.baseItemRow.label);

			//Creazione clone interno al bottone dove mettero il componente originale
			syvelinIGui3dEveRowShutterProController cmpEdit = msFactory.CreateShutter(cmp.baseItemRow.label);
			cmpEdit.item.layer = _component.item.layer;
			cmpEdit.isTimerRow = true;
			cmpEdit.SetIcons(cmp.arrowLeftIcon, cmp.handIcon, cmp.arrowRightIcon, EShutterState.unknown);
			cmpEdit.SetValue(cmp.GetValue());
			cmpEdit.item.eVisualStyle =syvelinGui3dItem.EVisualStyle.SummaryStyle;
			cmpEdit.baseItemRow.withTimerBackground = true;
			cmpEdit.item.transform.parent = _editButton.item.transform;
			cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
			cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			cmpEdit.item.onScreenChangedCallback += (float w, float h) =>
			{
				cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
				cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			};

			cmpEdit.onValueChangeCallback += (syvelinIGui3dEveRowShutterProController senders) =>
			{
				cmp.SetValue(senders.GetValue());
				_actualValue = senders.GetValue().ToString();
			};
		};
	}

	/// <summary>
	/// Same flow as the switch overload, for a slider row. The clone copies min, max, step, suffix,
	/// digits and the numeric pad height, and the value is stored with float ToString.
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowSliderProController cmp)
	{
		_actualValue = cmp.value.ToString();
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.DisableAllInteraction(true);
		cmp.item.onScreenChangedCallback = (float w, float h) =>
		{
			cmp.DisableAllInteraction(true);
		};
		_componentChildren = cmp;

		_component.onClickedCallback = (syvelinIGui3dButtonProController sender) =>
		{
			//Creazione bottone per editing
			createEditButton(cmp.baseItemRow.label);

			//Creazione clone interno al bottone dove mettero il componente originale
			syvelinIGui3dEveRowSliderProController cmpEdit = msFactory.CreateSlider(cmp.baseItemRow.label);
			cmpEdit.item.layer = _component.item.layer;
			cmpEdit.min = cmp.min;
			cmpEdit.max = cmp.max;
			cmpEdit.SetValue(cmp.value);
			cmpEdit.step = cmp.step;
			cmpEdit.suffix = cmp.suffix;
			cmpEdit.digits = cmp.digits;
			cmpEdit.zHeigthNumericPad = cmp.zHeigthNumericPad;
			cmpEdit.item.eVisualStyle =syvelinGui3dItem.EVisualStyle.SummaryStyle;
			cmpEdit.baseItemRow.withTimerBackground = true;
			cmpEdit.item.transform.parent = _editButton.item.transform;
			cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
			cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			cmpEdit.item.onScreenChangedCallback += (float w, float h) =>
			{
				cmpEdit.item.size = new Vector3(_editButton.item.size.x, msUtility.CalculateHeightRow(0) * 2);
				cmpEdit.item.transform.localPosition = new Vector3((_editButton.item.size.x - cmpEdit.item.size.x) / 2, -(_editButton.item.size.y - cmpEdit.item.size.y) / 2, -0.001f);
			};

			// Only slider release commits the value, reading it from the clone; values passed
			// while dragging are not copied to cmp or _actualValue.
			cmpEdit.onSliderUpCallback += (syvelinIGui3dEveRowSliderProController senders) =>
			{
				cmp.SetValue(cmpEdit.value);
				_actualValue = cmpEdit.value.ToString();
			};
		};
	}

	/// <summary>
	/// Unlike the other types, the tuner stays interactive inside the slot. It is not disabled,
	/// there is no overlay, and each change updates _actualValue and fires onEditValueCallback
	/// immediately.
	/// </summary>
	public void AddComponent(syvelinIGui3dEveRowTunerProController cmp)
	{	
		_actualValue = cmp.GetValue().ToString();
		cmp.item.transform.parent = _component.item.transform;
		cmp.item.size = _component.item.size;
		cmp.item.transform.localPosition = new Vector3(0, 0, -0.001f);
		cmp.item.layer = _component.item.layer;
		cmp.item.transparency = _component.item.transparency;
		cmp.isTimerRow = true;
		cmp.onValueChangeCallback = (syvelinIGui3dEveRowTunerProController sender) =>
		{
			_actualValue = sender.GetValue().ToString();      
             if (_onEditValueCallback != null)
                    _onEditValueCallback(this);
		};
		_componentChildren = cmp;
	}

	/// <summary>
	/// Creates the dimmed full-screen overlay that hosts an editable clone; it is black at 0.2
	/// transparency and placed 0.05 in front of the row, and the name passed in becomes the
	/// overlay's item name.
	/// </summary>
	void createEditButton(string name)
	{
		_editButton = syvelin.Unity.Gui.System.CreateButton();
		_editButton.item.layer = _base.item.layer;
		_editButton.item.name = name;
		_editButton.onGfxStateCallback += (syvelinIGui3dButtonProController senders, syvelinGui3dButtonProController.EGfxState eState) =>
		{
			//Nulla
		};
		_editButton.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
		_editButton.item.AlignToScreen(msScreen.AlignmentMode);
		_editButton.item.transform.position = new Vector3(_editButton.item.transform.localPosition.x, _editButton.item.transform.localPosition.y, _base.item.transform.position.z - 0.05f);
		_editButton.text.text = "";
		_editButton.text.Update();
		_editButton.item.mesh.texture = null;
		_editButton.item.mesh.color = Color.black;
		_editButton.item.mesh.transparency = 0.2f;

		//Gestione bottone
		_editButton.onClickedCallback += (syvelinIGui3dButtonProController senders) =>
		{
			UnityEngine.Object.Destroy(_editButton.item.gameObject);
			if (_onEditValueCallback != null)
				_onEditValueCallback(this);
			_editButton = null;
		};
	}

    /// <summary>
    /// Returns the string recorded by the last AddComponent call or editor change; it is empty if
    /// no component has been added.
    /// </summary>
    public string GetValue()
    {
        return _actualValue;
    }

	public TimeSpan getOffset()
	{
		return _currentOffset;
	}

	/// <summary>
	/// Sets the offset directly, without opening the picker, and refreshes the label in the same
	/// mm:ss form used by the picker's OK handler.
	/// </summary>
	public void setOffset(TimeSpan offset)
	{
		_currentOffset = offset;
		_time.text.text = offset.Minutes.ToString("D2") + ":" + offset.Seconds.ToString("D2");
		_time.text.Update();
	}
} //class
