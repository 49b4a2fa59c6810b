/*
 * Builds and lays out a climate-control panel on top of a wrapped 3D GUI button. onAwake creates
 * every child widget once and parents it under the base item. update_presentation then resizes and
 * repositions the children on each Update and on screen or size changes. Which top-row widgets
 * show depends on which icon models SetIcon last stored as non-null. Layer and transparency
 * changes on the base item are copied to every child. The tuner's plus and minus buttons step its
 * value and start or stop named coroutines on the MonoBehaviour given to onAwake, which must run
 * before any other member.
 */
using syvelin.Unity;
using System;
using UnityEngine;

/// <summary>
/// Implements the climate-panel interface and the base-controller interface. The base-controller
/// members are answered by the wrapped _base button, so the panel is that button's item with all
/// widgets hanging below it as children.
/// </summary>
public class syvelinGui3dEveClimaProController : syvelinIGui3dEveClimaProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Called per frame by the owner. The base is updated before the layout, which reads
	/// _base.item.size throughout. The whole layout is therefore recomputed every frame, not only
	/// when a size or screen event arrives.
	/// </summary>
	public void Update()
	{
		_base.Update();
		update_presentation();
	}

	/// <summary>
	/// One-time construction. It stores the behaviour, wakes the base, hooks the base item's
	/// events, then creates each child and parents its transform under item.transform so it moves
	/// with the panel. Every private widget field is null until this has run, so Update, SetIcon,
	/// the event handlers and the public getters need it first. No child size or position is set
	/// here; those come from the first update_presentation.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour)
	{
		// Kept for co_Manager, which does nothing while this is still null.
		_behaviour = behaviour;
		_base.onAwake(behaviour);
		_base.onGfxStateCallback += onGfxState;
		// Screen and size events lead to a full re-layout; layer and transparency events are
		// copied onto the children.
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;
		// The base button's own text is emptied and left-anchored; the panel's visible content
		// comes from the children.
		text.text = "";
		item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		// The background texture repeats vertically once per row height. Example: an AppHeight of
		// 800 and a row height of 40 give a texture size of (1, 20). The round background uses the
		// same ratio during layout.
		item.mesh.textureSize = new Vector2(1, msScreen.AppHeight / msUtility.CalculateHeightRow(0));
		item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		text.anchor = TextAnchor.MiddleLeft;
		text.Update();

		// Top-row action widgets. Both scenario rows, the on/off switch and the chronothermostat
		// further down share one setup: icon style, no row background, the letter-box feedback
		// bar, and a bottom-centred label that SetIcon fills later. update_presentation decides
		// which of them are active.
		_switchOnScenario = msFactory.CreateScenario("_switchOn");
        _switchOnScenario.item.name = "_switchOnScenario";
        _switchOnScenario.item.gameObject.transform.parent = item.transform;
		_switchOnScenario.baseItemRow.withoutBackground = true;
		_switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
		_switchOnScenario.baseItemRow.LetterBoxFeedbackBar = true;
		_switchOnScenario.scenarioText.text = "";
		_switchOnScenario.scenarioText.anchor = TextAnchor.LowerCenter;
		
		_switchOffScenario = msFactory.CreateScenario("_switchOff");
		_switchOffScenario.item.name = "_switchOffScenario";
		_switchOffScenario.item.gameObject.transform.parent = item.transform;
		_switchOffScenario.baseItemRow.withoutBackground = true;
		_switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
		_switchOffScenario.baseItemRow.LetterBoxFeedbackBar = true;
		_switchOffScenario.scenarioText.text = "";
		_switchOffScenario.scenarioText.anchor = TextAnchor.LowerCenter;

		_switchOnOff = msFactory.CreateSwitch("_switchOnOff");
		_switchOnOff.item.name = "_switchOnOff";
		_switchOnOff.item.gameObject.transform.parent = item.transform;		
		_switchOnOff.baseItemRow.withoutBackground = true;
		_switchOnOff.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
		_switchOnOff.baseItemRow.LetterBoxFeedbackBar = true;
		_switchOnOff.switchText.text = "";
		_switchOnOff.switchText.anchor = TextAnchor.LowerCenter;

		// Created with no texture, a fully transparent colour and inactive. The layout never sizes
		// or activates it, but layer and transparency changes still reach it.
		_textPower = syvelin.Unity.Gui.System.CreateText();
		_textPower.item.name = "_textPower";
		_textPower.item.gameObject.transform.parent = item.transform;
		_textPower.text.text = "";
		_textPower.item.mesh.texture = null;
		_textPower.item.mesh.color = new Color32(0, 0, 0, 0);
		_textPower.text.anchor = TextAnchor.MiddleCenter;
		_textPower.item.isActive = false;

		// Caption drawn over the temperature value box. Its text comes through temperatureLabel,
		// and its size and font come from update_presentation.
		_textTemperature = syvelin.Unity.Gui.System.CreateText();
		_textTemperature.item.name = "_textTemperature";
		_textTemperature.item.gameObject.transform.parent = item.transform;
		_textTemperature.text.text = "";
		_textTemperature.item.mesh.texture = null;
		_textTemperature.item.mesh.color = new Color32(0, 0, 0, 0);
		_textTemperature.text.anchor = TextAnchor.MiddleCenter;
		_textTemperature.text.overflow = true;
		_textTemperature.text.Update();

		// Rounded temperature value box. The cornerRadius and textureSize given here are replaced
		// on every layout from the box's computed size.
		_textTemperatureValue = syvelin.Unity.Gui.System.CreateText();
		_textTemperatureValue.item.name = "_textTemperatureValue";
		_textTemperatureValue.item.gameObject.transform.parent = item.transform;
		_textTemperatureValue.text.text = "";
		_textTemperatureValue.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_textTemperatureValue.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
		_textTemperatureValue.item.mesh.cornerMask = 15;
		_textTemperatureValue.item.mesh.cornerRadius = 0.1f;
		_textTemperatureValue.item.mesh.cornerResolution = 20;
		_textTemperatureValue.text.anchor = TextAnchor.MiddleCenter;

		// Each setting is a drop-down paired with a left-anchored caption. The drop-down's arrow
		// is hidden, and its background texture is assigned on each layout. The caption wraps by
		// adding new lines.
		_modeDropDown = syvelin.Unity.Gui.System.CreateDropDown();
		_modeDropDown.item.name = "_modeDropDown";
		_modeDropDown.item.gameObject.transform.parent = item.transform;
		_modeDropDown.item.mesh.texture = null;
		_modeDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
		_modeDropDown.Arrow.item.isActive = false;

		_textMode = syvelin.Unity.Gui.System.CreateText();
		_textMode.item.name = "_textMode";
		_textMode.item.gameObject.transform.parent = item.transform;
		// Default caption; SetDropDownText can replace it with any non-empty string.
		_textMode.text.text = "Mode";
		_textMode.item.mesh.texture = null;
		_textMode.item.mesh.color = new Color32(0, 0, 0, 0);
		_textMode.text.anchor = TextAnchor.MiddleLeft;
		_textMode.text.overflow = false;
		_textMode.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

		_fanSpeedDropDown = syvelin.Unity.Gui.System.CreateDropDown();
		_fanSpeedDropDown.item.name = "_fanSpeedDropDown";
		_fanSpeedDropDown.item.gameObject.transform.parent = item.transform;
		_fanSpeedDropDown.item.mesh.texture = null;
		_fanSpeedDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
		_fanSpeedDropDown.Arrow.item.isActive = false;

		_textFanSpeed = syvelin.Unity.Gui.System.CreateText();
		_textFanSpeed.item.name = "_textFanSpeed";
		_textFanSpeed.item.gameObject.transform.parent = item.transform;
		_textFanSpeed.text.text = "Fan speed";
		_textFanSpeed.item.mesh.texture = null;
		_textFanSpeed.item.mesh.color = new Color32(0, 0, 0, 0);
		_textFanSpeed.text.anchor = TextAnchor.MiddleLeft;
		_textFanSpeed.text.overflow = false;
		_textFanSpeed.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

		_verticalVanePosDropDown = syvelin.Unity.Gui.System.CreateDropDown();
		_verticalVanePosDropDown.item.name = "_verticalVanePosDropDown";
		_verticalVanePosDropDown.item.gameObject.transform.parent = item.transform;
		_verticalVanePosDropDown.item.mesh.texture = null;
		_verticalVanePosDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
		_verticalVanePosDropDown.Arrow.item.isActive = false;

		_textVerticalVanePos = syvelin.Unity.Gui.System.CreateText();
		_textVerticalVanePos.item.name = "_textVerticalVanePos";
		_textVerticalVanePos.item.gameObject.transform.parent = item.transform;
		_textVerticalVanePos.text.text = "Vertical vane position";
		_textVerticalVanePos.item.mesh.texture = null;
		_textVerticalVanePos.item.mesh.color = new Color32(0, 0, 0, 0);
		_textVerticalVanePos.text.anchor = TextAnchor.MiddleLeft;
		_textVerticalVanePos.text.overflow = false;
		_textVerticalVanePos.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

		_horizontalVanePosDropDown = syvelin.Unity.Gui.System.CreateDropDown();
		_horizontalVanePosDropDown.item.name = "_horizontalVanePosDropDown";
		_horizontalVanePosDropDown.item.gameObject.transform.parent = item.transform;
		_horizontalVanePosDropDown.item.mesh.texture = null;
		_horizontalVanePosDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
		// Unlike the other drop-downs, this one lets its own text overflow onto new lines.
		_horizontalVanePosDropDown.text.overflow = true;
		_horizontalVanePosDropDown.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
		
		_horizontalVanePosDropDown.Arrow.item.isActive = false;

		_textHorizontalVanePos = syvelin.Unity.Gui.System.CreateText();
		_textHorizontalVanePos.item.name = "_textHorizontalVanePos";
		_textHorizontalVanePos.item.gameObject.transform.parent = item.transform;
		_textHorizontalVanePos.text.text = "Horizontal vane position";
		_textHorizontalVanePos.item.mesh.texture = null;
		_textHorizontalVanePos.item.mesh.color = new Color32(0, 0, 0, 0);
		_textHorizontalVanePos.text.anchor = TextAnchor.MiddleLeft;
		_textHorizontalVanePos.text.overflow = false;
		_textHorizontalVanePos.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

		_seasonDropDown = syvelin.Unity.Gui.System.CreateDropDown();
		_seasonDropDown.item.name = "_seasonDropDown";
		_seasonDropDown.item.gameObject.transform.parent = item.transform;
		_seasonDropDown.item.mesh.texture = null;
		_seasonDropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
		
		_seasonDropDown.Arrow.item.isActive = false;

		_textSeason = syvelin.Unity.Gui.System.CreateText();
		_textSeason.item.name = "_textSeason";
		_textSeason.item.gameObject.transform.parent = item.transform;
		_textSeason.text.text = "Season";
		_textSeason.item.mesh.texture = null;
		_textSeason.item.mesh.color = new Color32(0, 0, 0, 0);
		_textSeason.text.anchor = TextAnchor.MiddleLeft;
		_textSeason.text.overflow = false;
		_textSeason.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
		
		// Tuner whose value the plus and minus buttons below change by its increment; its size and
		// value font are set on each layout.
		_tuner = msFactory.CreateTuner("_tuner");
		_tuner.item.name = "_tuner";
		_tuner.item.transform.parent = item.transform;
		_tuner.baseItemRow.ignoreOptions = true;
		_tuner.baseItemRow.item.mesh.color = Color.black;
		_tuner.forceTextValueFontSize = true;
		_tuner.isTimerRow = true;
		
		// Non-interactive rounded capsule drawn behind the tuner and its arrow buttons; its size
		// comes from the height left under the temperature box.
		_roundBackground = syvelin.Unity.Gui.System.CreateButton();
		_roundBackground.item.isInteractive = false;
		_roundBackground.item.name = "_roundBackground";
		_roundBackground.text.text = "";
		_roundBackground.text.Update();
	
		_roundBackground.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
		{
		};
		_roundBackground.item.transform.parent = item.transform;

		_roundBackground.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;

		_roundBackground.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
		_roundBackground.item.mesh.cornerMask = 15;
		_roundBackground.item.mesh.cornerRadius = .1f;
		_roundBackground.item.mesh.cornerResolution = 10;
		_roundBackground.item.mesh.Update();
		{
			// vUv receives atlas data for an icon: x and y become the texture size, and z and w
			// become the texture offset. Both arrow graphics use it this way.
			Vector4 vUv = Vector4.zero;

			// Transparent hit area for stepping up. The visible arrow is the separate,
			// non-interactive _plusButtonGfx placed over it.
			_plusButton = syvelin.Unity.Gui.System.CreateButton();
			_plusButton.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
			{
			};
			_plusButton.item.name = "_plusButton";
			_plusButton.item.mesh.color = Color.clear;
			_plusButton.text.text = "";
			_plusButton.text.Update();
			_plusButton.item.transform.parent = item.transform;

			// Press starts the named coroutine through co_Manager and also applies one step at
			// once, without waiting for that coroutine.
			_plusButton.item.selectionCallbacks.onDownCallback = (a) =>
			{
				co_Manager(ECommandTuner.MouseDownPlus);
				_tuner.SetValue(_tuner.GetValue() + _tuner.increment);
			};
			// Release stops every coroutine on the stored behaviour and then calls DispatchEvents
			// on the tuner.
			_plusButton.item.selectionCallbacks.onUpCallback = (a) =>
			{
				co_Manager(ECommandTuner.MouseUpPlus);
				_tuner.DispatchEvents();
			};
			_plusButton.Update();
			_plusButton.item.mesh.Update();
			// Visible up-arrow graphic from the skin's icon atlas. It is non-interactive and has
			// no selection callbacks; input is handled by _plusButton.
			_plusButtonGfx = syvelin.Unity.Gui.System.CreateButton();
			_plusButtonGfx.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
			{
			};
			_plusButtonGfx.item.name = "_plusButtonGfx";
			_plusButtonGfx.item.mesh.color = Color.white;
			_plusButtonGfx.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
			vUv = syvelin.Unity.Gui.System.skin.icons.Get("arrow_up");
			_plusButtonGfx.item.mesh.textureSize = new Vector2(vUv.x, vUv.y);
			_plusButtonGfx.item.mesh.textureOffset = new Vector2(vUv.z, vUv.w);
			_plusButtonGfx.text.text = "";
			_plusButtonGfx.item.isInteractive = false;
			_plusButtonGfx.text.Update();
			_plusButtonGfx.item.transform.parent = item.transform;


			_plusButtonGfx.Update();
			_plusButtonGfx.item.mesh.Update();
			// Mirror of the plus pair: a transparent hit area that steps down, followed by an
			// arrow_down graphic.
			_minusButton = syvelin.Unity.Gui.System.CreateButton();
			_minusButton.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
			{
			};
			_minusButton.item.name = "_minusButton";
			_minusButton.item.mesh.color = Color.clear;
			_minusButton.text.text = "";
			_minusButton.text.Update();
			_minusButton.item.transform.parent = item.transform;
			
			// Same press pattern as plus, but subtracting the increment. The value is not bounded
			// in this method.
			_minusButton.item.selectionCallbacks.onDownCallback = (a) =>
			{
				co_Manager(ECommandTuner.MouseDownMinus);
				_tuner.SetValue(_tuner.GetValue() - _tuner.increment);
			};
			_minusButton.item.selectionCallbacks.onUpCallback = (a) =>
			{
				co_Manager(ECommandTuner.MouseUpMinus);
				_tuner.DispatchEvents();
			};
			_minusButton.Update();
			_minusButtonGfx = syvelin.Unity.Gui.System.CreateButton();
			_minusButtonGfx.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
			{
			};
			_minusButtonGfx.item.name = "_minusButtonGfx";
			_minusButtonGfx.item.mesh.color = Color.white;
			_minusButtonGfx.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
			vUv = syvelin.Unity.Gui.System.skin.icons.Get("arrow_down");
			_minusButtonGfx.item.mesh.textureSize = new Vector2(vUv.x, vUv.y);
			_minusButtonGfx.item.mesh.textureOffset = new Vector2(vUv.z, vUv.w);
			_minusButtonGfx.text.text = "";
			_minusButtonGfx.item.isInteractive = false;
			_minusButtonGfx.text.Update();
			_minusButtonGfx.item.transform.parent = item.transform;


			_minusButtonGfx.Update();
			_minusButtonGfx.item.mesh.Update();
			
		}

		// Chronothermostat row, set up like the other top-row widgets; SetIcon supplies its icon,
		// its state and its label.
		_chronothermostat = msFactory.CreateChronotermostatRow("_chronothermostat");
		_chronothermostat.item.name = "_chronothermostat";
		_chronothermostat.item.transform.parent = item.transform;
		_chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
		_chronothermostat.baseItemRow.withoutBackground = true;
		_chronothermostat.baseItemRow.LetterBoxFeedbackBar = true;
		_chronothermostat.switchLabel.anchor = TextAnchor.LowerCenter;

        // _zHeight becomes -0.001, which the zHeight property adds to the base's value. The same
        // offset is the z given to each top-row widget during layout.
        Vector3 z = Vector3.zero;
        z.z = -.001f;
        _zHeight = z.z;
	}

	/// <summary>
	/// Delegates teardown to the base controller.
	/// </summary>
	public void onDestroy()
	{
		_base.onDestroy();
    }

	//Functions
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	/// <summary>
	/// Copies oObj's new layer to every child widget created in onAwake, so the whole panel stays
	/// on the base item's layer. previousLayer is not read.
	/// </summary>
	private void onLayerChanged(GameObject oObj, Int32 previousLayer)
	{
		syvelinIGui3dItem i_switchOnOff = _switchOnOff.item;
		syvelinIGui3dItem i_textVerticalVanePos = _textVerticalVanePos.item;
		syvelinIGui3dItem i_textHorizontalVanePos = _textHorizontalVanePos.item;
		syvelinIGui3dItem i_verticalVanePosDropDown = _verticalVanePosDropDown.item;
		syvelinIGui3dItem i_horizontalVanePosDropDown = _horizontalVanePosDropDown.item;
		syvelinIGui3dItem i_chronothermostat = _chronothermostat.item;
		syvelinIGui3dItem i_plusButton = _plusButton.item;
		syvelinIGui3dItem i_minusButton = _minusButton.item;
		syvelinIGui3dItem i_plusButtonGfx = _plusButtonGfx.item;
		syvelinIGui3dItem i_minusButtonGfx = _minusButtonGfx.item;
		syvelinIGui3dItem i_roundBackground = _roundBackground.item;
		syvelinIGui3dItem i_tuner = _tuner.item;
		syvelinIGui3dItem i_textMode = _textMode.item;
		syvelinIGui3dItem i_textSeason = _textSeason.item;
		syvelinIGui3dItem i_textFanSpeed = _textFanSpeed.item;
		syvelinIGui3dItem i_textTemperatureValue = _textTemperatureValue.item;
		syvelinIGui3dItem i_modeDropDown = _modeDropDown.item;
		syvelinIGui3dItem i_fanSpeedDropDown = _fanSpeedDropDown.item;
		syvelinIGui3dItem i_seasonDropDown = _seasonDropDown.item;
		syvelinIGui3dItem i_textTemperature = _textTemperature.item;
		syvelinIGui3dItem i_textPower = _textPower.item;
        // The two scenario rows are assigned first, then the remaining children in one chained
        // assignment.
        _switchOnScenario.item.layer = _switchOffScenario.item.layer = oObj.layer;
		i_textPower.layer = i_switchOnOff.layer = i_textVerticalVanePos.layer = i_textHorizontalVanePos.layer = i_verticalVanePosDropDown.layer = i_horizontalVanePosDropDown.layer = i_chronothermostat.layer = i_plusButton.layer = i_minusButton.layer = i_plusButtonGfx.layer = i_minusButtonGfx.layer = i_roundBackground.layer = i_tuner.layer = i_textMode.layer = i_textSeason.layer = i_textFanSpeed.layer = i_textTemperatureValue.layer = i_modeDropDown.layer = i_fanSpeedDropDown.layer = i_seasonDropDown.layer = i_textTemperature.layer = oObj.layer;
	}

	/// <summary>
	/// Every child size is derived from _base.item.size, so any resize triggers a full re-layout.
	/// The size arguments are not read.
	/// </summary>
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	/// <summary>
	/// Applies the base's transparency value unchanged to the same set of children that
	/// onLayerChanged updates.
	/// </summary>
	private void onTransparencyChanged(float transparency)
	{
		syvelinIGui3dItem i_switchOnOff = _switchOnOff.item;
		syvelinIGui3dItem i_textVerticalVanePos = _textVerticalVanePos.item;
		syvelinIGui3dItem i_textHorizontalVanePos = _textHorizontalVanePos.item;
		syvelinIGui3dItem i_verticalVanePosDropDown = _verticalVanePosDropDown.item;
		syvelinIGui3dItem i_horizontalVanePosDropDown = _horizontalVanePosDropDown.item;
		syvelinIGui3dItem i_chronothermostat = _chronothermostat.item;
		syvelinIGui3dItem i_plusButton = _plusButton.item;
		syvelinIGui3dItem i_minusButton = _minusButton.item;
		syvelinIGui3dItem i_plusButtonGfx = _plusButtonGfx.item;
		syvelinIGui3dItem i_minusButtonGfx = _minusButtonGfx.item;
		syvelinIGui3dItem i_roundBackground = _roundBackground.item;
		syvelinIGui3dItem i_tuner = _tuner.item;
		syvelinIGui3dItem i_textMode = _textMode.item;
		syvelinIGui3dItem i_textSeason = _textSeason.item;
		syvelinIGui3dItem i_textFanSpeed = _textFanSpeed.item;
		syvelinIGui3dItem i_textTemperatureValue = _textTemperatureValue.item;
		syvelinIGui3dItem i_modeDropDown = _modeDropDown.item;
		syvelinIGui3dItem i_fanSpeedDropDown = _fanSpeedDropDown.item;
		syvelinIGui3dItem i_seasonDropDown = _seasonDropDown.item;
		syvelinIGui3dItem i_textTemperature = _textTemperature.item;
		syvelinIGui3dItem i_textPower = _textPower.item;
		_switchOnScenario.item.transparency = _switchOffScenario.item.transparency = transparency;
		i_textPower.transparency = i_switchOnOff.transparency = i_textVerticalVanePos.transparency = i_textHorizontalVanePos.transparency = i_verticalVanePosDropDown.transparency = i_horizontalVanePosDropDown.transparency = i_chronothermostat.transparency = i_plusButton.transparency = i_minusButton.transparency = i_plusButtonGfx.transparency = i_minusButtonGfx.transparency = i_roundBackground.transparency = i_tuner.transparency = i_textMode.transparency = i_textSeason.transparency = i_textFanSpeed.transparency = i_textTemperatureValue.transparency = i_modeDropDown.transparency = i_fanSpeedDropDown.transparency = i_seasonDropDown.transparency = i_textTemperature.transparency = transparency;
	}

	private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
	}

	/// <summary>
	/// Recomputes size, position and font of each laid-out child from _base.item.size and the row
	/// height. In these formulas a localPosition is the child's top-left corner: x grows to the
	/// right, and y grows downward as negative values. The panel splits into bands from top to
	/// bottom: first the action row, then the temperature box, then a lower area. The lower area
	/// holds five caption and drop-down rows, with the tuner column on its right half.
	/// </summary>
	private void update_presentation()
	{
		Vector3 z = Vector3.zero;
		// Height of the action row: 1.2 row heights, for example 48 when the row height is 40. Its
		// negation is also the y where the temperature box starts.
		z.y = msUtility.CalculateHeightRow(0) * 1.2f;

		// Bit mask of the icons SetIcon stored as non-null: 1 chronothermostat, 2 power off, 4
		// power on, 8 switch. Each value from 0 to 15 has a case below that activates the matching
		// widgets and gives them equal shares of the width. For example, power off plus
		// chronothermostat is 3, which gives two halves.
		int numActives = 0;
		if (_chronoThermostatIcon != null) { numActives |= 1; }
		if (_powerOffIcon != null) { numActives |= 2; }
		if (_powerOnIcon != null) { numActives |= 4; }
		if (_switchOnOffIcon != null) { numActives |= 8; }

		switch (numActives)
		{
			default:
				break;
			// Nothing to show: all four widgets are hidden, and the temperature box then starts at
			// y = 0.
			case 0:
				{
					_switchOnOff.item.isActive = false;
					_switchOffScenario.item.isActive = false;
					_switchOnScenario.item.isActive = false;
					_chronothermostat.item.isActive = false;
				}
				break;
			// A single widget takes the full width, and (w - w) / 2 puts it at x = 0. Its label
			// font is recomputed from the new size before the widget is refreshed.
			case 1:
				{
					_switchOnOff.item.isActive = false;
					_switchOffScenario.item.isActive = false;
					_switchOnScenario.item.isActive = false;
					_chronothermostat.item.isActive = true;
					_chronothermostat.item.size = new Vector3(_base.item.size.x, z.y);
					_chronothermostat.item.transform.localPosition = new Vector3((_base.item.size.x - _chronothermostat.item.size.x) / 2, 0, -0.001F);
					_chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
					_chronothermostat.switchLabel.Update();
					_chronothermostat.Update();
				}
				break;
			case 2:
				{
					_switchOnOff.item.isActive = false;
					_switchOffScenario.item.isActive = true;
					_switchOnScenario.item.isActive = false;
					_chronothermostat.item.isActive = false;
					_switchOffScenario.item.size = new Vector3(_base.item.size.x, z.y);
					_switchOffScenario.item.transform.localPosition = new Vector3((_base.item.size.x - _switchOffScenario.item.size.x) / 2, 0, -0.001F);
					_switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOffScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOffScenario.item.size, msUtility.EFontSize.small);
					_switchOffScenario.scenarioText.Update();
					_switchOffScenario.Update();
				}
				break;
			// Two halves: the off scenario on the left at x = 0, the chronothermostat at x = w /
			// 2.
			case 3:
				{
					_switchOnOff.item.isActive = false;
					_switchOffScenario.item.isActive = true;
					_switchOnScenario.item.isActive = false;
					_chronothermostat.item.isActive = true;
					_switchOffScenario.item.size = new Vector3(_base.item.size.x / 2, z.y);
					_switchOffScenario.item.transform.localPosition = new Vector3(0, 0, -0.001F);
					_switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOffScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOffScenario.item.size, msUtility.EFontSize.small);
					_switchOffScenario.Update();

					_chronothermostat.item.size = new Vector3(_base.item.size.x / 2, z.y);
					_chronothermostat.item.transform.localPosition = new Vector3(_base.item.size.x / 2, 0, -0.001F);
					_chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
					_chronothermostat.switchLabel.Update();
					_chronothermostat.Update();
				}
				break;
			case 4:
				{
					_switchOnOff.item.isActive = false;
					_switchOffScenario.item.isActive = false;
					_switchOnScenario.item.isActive = true;
					_chronothermostat.item.isActive = false;
					_switchOnScenario.item.size = new Vector3(_base.item.size.x, z.y);
					_switchOnScenario.item.transform.localPosition = new Vector3((_base.item.size.x - _switchOnScenario.item.size.x) / 2, 0, -0.001F);
					_switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOnScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOnScenario.item.size, msUtility.EFontSize.small);
					_switchOnScenario.scenarioText.Update();
					_switchOnScenario.Update();
				}
				break;
			// Same halves as value 3, with the on scenario on the left.
			case 5:
				{
					_switchOnOff.item.isActive = false;
					_switchOffScenario.item.isActive = false;
					_switchOnScenario.item.isActive = true;
					_chronothermostat.item.isActive = true;
					_switchOnScenario.item.size = new Vector3(_base.item.size.x / 2, z.y);
					_switchOnScenario.item.transform.localPosition = new Vector3(0, 0, -0.001F);
					_switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOnScenario.scenarioText.Update();
					_switchOnScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOnScenario.item.size, msUtility.EFontSize.small);
					_switchOnScenario.Update();
					_chronothermostat.item.size = new Vector3(_base.item.size.x / 2, z.y);
					_chronothermostat.item.transform.localPosition = new Vector3(_base.item.size.x / 2, 0, -0.001F);
					_chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
					_chronothermostat.switchLabel.Update();
					_chronothermostat.Update();
				}
				break;
			// Two halves: the on scenario on the left, the off scenario on the right.
			case 6:
				{
					_switchOnOff.item.isActive = false;
					_switchOffScenario.item.isActive = true;
					_switchOnScenario.item.isActive = true;
					_chronothermostat.item.isActive = false;
					_switchOnScenario.item.size = new Vector3(_base.item.size.x / 2, z.y);
					_switchOnScenario.item.transform.localPosition = new Vector3(0, 0, -0.001F);
					_switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOnScenario.scenarioText.Update();
					_switchOnScenario.Update();

					_switchOffScenario.item.size = new Vector3(_base.item.size.x / 2, z.y);
					_switchOffScenario.item.transform.localPosition = new Vector3(_base.item.size.x / 2, 0, -0.001F);
					_switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOffScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOffScenario.item.size, msUtility.EFontSize.small);
					_switchOffScenario.scenarioText.Update();
					_switchOffScenario.Update();
				}
				break;
			// Thirds: on, off and chronothermostat at x = 0, w / 3 and w / 3 + w / 3. With w = 9
			// that is x = 0, 3 and 6, each 3 wide.
			case 7:
				{
					_switchOnOff.item.isActive = false;
					_switchOffScenario.item.isActive = true;
					_switchOnScenario.item.isActive = true;
					_chronothermostat.item.isActive = true;

					_switchOnScenario.item.size = new Vector3(_base.item.size.x / 3, z.y);
					_switchOnScenario.item.transform.localPosition = new Vector3(0, 0, -0.001F);
					_switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOnScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOnScenario.item.size, msUtility.EFontSize.small);
					_switchOnScenario.scenarioText.Update();
					_switchOnScenario.Update();

					_switchOffScenario.item.size = new Vector3(_base.item.size.x / 3, z.y);
					_switchOffScenario.item.transform.localPosition = new Vector3(_base.item.size.x / 3, 0, -0.001F);
					_switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOffScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOffScenario.item.size, msUtility.EFontSize.small);
					_switchOffScenario.scenarioText.Update();
					_switchOffScenario.Update();

					_chronothermostat.item.size = new Vector3(_base.item.size.x / 3, z.y);
					_chronothermostat.item.transform.localPosition = new Vector3(_switchOffScenario.item.size.x + _base.item.size.x / 3, 0, -0.001F);
					_chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
					_chronothermostat.switchLabel.Update();
					_chronothermostat.Update();
				}
				break;
			// With the switch bit set and no chronothermostat, only the switch shows, at full
			// width. The power-on and power-off bits are ignored for 10, 12 and 14.
			case 8:
			case 10:
			case 12:
			case 14:
				{
					_switchOnOff.item.isActive = true;
					_switchOffScenario.item.isActive = false;
					_switchOnScenario.item.isActive = false;
					_chronothermostat.item.isActive = false;

					_switchOnOff.item.size = new Vector3(_base.item.size.x, z.y);
					_switchOnOff.item.transform.localPosition = new Vector3((_base.item.size.x - _switchOnOff.item.size.x) / 2, 0, -0.001F);
					_switchOnOff.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOnOff.switchText.fontSize = msUtility.CalculateFontSize(_switchOnOff.item.size, msUtility.EFontSize.small);
					_switchOnOff.switchText.Update();
					_switchOnOff.Update();
				}
				break;
			// Switch plus chronothermostat in two halves; the power bits are again ignored.
			case 9:
			case 11:
			case 13:
				{
					_switchOnOff.item.isActive = true;
					_switchOffScenario.item.isActive = false;
					_switchOnScenario.item.isActive = false;
					_chronothermostat.item.isActive = true;

					_switchOnOff.item.size = new Vector3(_base.item.size.x / 2, z.y);
					_switchOnOff.item.transform.localPosition = new Vector3(0, 0, -0.001F);
					_switchOnOff.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOnOff.switchText.fontSize = msUtility.CalculateFontSize(_switchOnOff.item.size, msUtility.EFontSize.small);
					_switchOnOff.switchText.Update();
					_switchOnOff.Update();

					_chronothermostat.item.size = new Vector3(_base.item.size.x / 2, z.y);
					_chronothermostat.item.transform.localPosition = new Vector3(_base.item.size.x / 2, 0, -0.001F);
					_chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
					_chronothermostat.switchLabel.Update();
					_chronothermostat.Update();
				}
				break;
			// All four in quarters, each x built from the previous one: switch at 0,
			// chronothermostat at w / 4, on at w / 2, off at 3w / 4. With w = 8 that is 0, 2, 4
			// and 6, each 2 wide.
			case 15:
				{
					_switchOnOff.item.isActive = true;
					_switchOffScenario.item.isActive = true;
					_switchOnScenario.item.isActive = true;
					_chronothermostat.item.isActive = true;

					_switchOnOff.item.size = new Vector3(_base.item.size.x / 4, z.y);
					_switchOnOff.item.transform.localPosition = new Vector3(0, 0, -0.001F);
					_switchOnOff.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOnOff.switchText.fontSize = msUtility.CalculateFontSize(_switchOnOff.item.size, msUtility.EFontSize.small);
					_switchOnOff.switchText.Update();
					_switchOnOff.Update();

					_chronothermostat.item.size = new Vector3(_base.item.size.x / 4, z.y);
					_chronothermostat.item.transform.localPosition = new Vector3(_switchOnOff.item.transform.localPosition.x + _chronothermostat.item.size.x, 0, -0.001F);
					_chronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_chronothermostat.switchLabel.fontSize = msUtility.CalculateFontSize(_chronothermostat.item.size, msUtility.EFontSize.small);
					_chronothermostat.switchLabel.Update();
					_chronothermostat.Update();

					_switchOnScenario.item.size = new Vector3(_base.item.size.x / 4, z.y);
					_switchOnScenario.item.transform.localPosition = new Vector3(_chronothermostat.item.transform.localPosition.x + _switchOnScenario.item.size.x, 0, -0.001F);
					_switchOnScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOnScenario.scenarioText.Update();
					_switchOnScenario.Update();

					_switchOffScenario.item.size = new Vector3(_base.item.size.x / 4, z.y);
					_switchOffScenario.item.transform.localPosition = new Vector3(_switchOnScenario.item.transform.localPosition.x + _switchOffScenario.item.size.x, 0, -0.001F);
					_switchOffScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
					_switchOffScenario.scenarioText.fontSize = msUtility.CalculateFontSize(_switchOffScenario.item.size, msUtility.EFontSize.small);
					_switchOffScenario.scenarioText.Update();
					_switchOffScenario.Update();
				}
				break;
		}
		// Top of the temperature box: directly under the action row, or at the panel top when
		// numActives is 0.
		float fSwitchBaseHeight = -z.y;
		if (numActives == 0) { fSwitchBaseHeight = 0; }
		//temperature
		_textTemperatureValue.item.size = new Vector3(_base.item.size.x, _base.item.size.y / 2 - msUtility.CalculateHeightRow(0));
		_textTemperatureValue.item.transform.localPosition = new Vector3((_base.item.size.x - _textTemperatureValue.item.size.x) / 2, fSwitchBaseHeight, -0.001f);

		_textTemperatureValue.item.mesh.scale = msUtility.CalculateScale(_textTemperatureValue.item.size,1);
		// Corner radius is half the scaled width, so a box 8 wide at scale 1 gets 4; the texture
		// repeats once per row height.
		_textTemperatureValue.item.mesh.cornerRadius = _textTemperatureValue.item.size.x * _textTemperatureValue.item.mesh.scale.x * 0.5f;
		_textTemperatureValue.item.mesh.textureSize = new Vector2(1, _textTemperatureValue.item.size.y / msUtility.CalculateHeightRow(0));
		// Font is 20 % of the smaller side, so a box 8 by 4 gets 0.8.
		if (_textTemperatureValue.item.size.x < _textTemperatureValue.item.size.y) { _textTemperatureValue.text.fontSize = _textTemperatureValue.item.size.x * 0.2f; }
		else { _textTemperatureValue.text.fontSize = _textTemperatureValue.item.size.y * 0.2f; }
		_textTemperatureValue.item.mesh.Update();

		// The caption is half the value box's height and starts 1/8 of the box height below the
		// box top, offset 0.002 on z. Its font is 25 % of its smaller side.
		_textTemperature.item.size = new Vector3(_base.item.size.x, _textTemperatureValue.item.size.y / 2);
		_textTemperature.item.transform.localPosition = new Vector3(_textTemperatureValue.item.transform.localPosition.x, _textTemperatureValue.item.transform.localPosition.y - _textTemperatureValue.item.size.y / 8, _textTemperatureValue.item.transform.localPosition.z - 0.002f);
		if (_textTemperature.item.size.x < _textTemperature.item.size.y) { _textTemperature.text.fontSize = _textTemperature.item.size.x * 0.25f; }
		else { _textTemperature.text.fontSize = _textTemperature.item.size.y * 0.25f; }
		_textTemperature.text.Update();
		// The value text is shifted down by a quarter of the caption height.
		_textTemperatureValue.text.offset = new Vector3(0, -_textTemperature.item.size.y / 4, 0);
		_textTemperatureValue.text.Update();


		// The tuner is a square a quarter of the smaller panel side: w / 4 when w <= h, otherwise
		// h / 4.
		Vector3 vTunnerSize = new Vector3(_base.item.size.x / 4, _base.item.size.x / 4, 0);
		if (_base.item.size.x > _base.item.size.y) { vTunnerSize = new Vector3(_base.item.size.y / 4, _base.item.size.y / 4, 0); }
		// Height left below the temperature box, since the box's y is negative. Example: h = 10, a
		// box 4 tall with its top at -1.2 gives 10 - 4 - 1.2 = 4.8.
		var heightPanelTemperature = _base.item.size.y - _textTemperatureValue.item.size.y + _textTemperatureValue.item.transform.localPosition.y;
		_tuner.item.size = vTunnerSize;
		// x puts the tuner in the right half, at w / 2 plus half of (w / 2 - tuner width / 2). y
		// centres it vertically in the remaining height. Example with w = 8, h = 10 and a tuner 2
		// wide: x = 4 + (4 - 1) / 2 = 5.5 and y = -5.2 - (4.8 - 2) / 2 = -6.6.
		_tuner.item.transform.localPosition = new Vector3(_base.item.size.x / 2 + (_base.item.size.x / 2 - _tuner.item.size.x / 2) / 2, -(_base.item.size.y - heightPanelTemperature) - (heightPanelTemperature - _tuner.item.size.y) / 2, -0.005f);
		_tuner.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
		_tuner.baseItemRow.backgroundColor = Color.black;
		_tuner.zHeigthNumericPad = -1;
		_tuner.Update();
		// Value font is 30 % of the tuner width, capped at 30 % of the row height.
		float fFontSizeTuner = _tuner.item.size.x * 0.3f;
		if (msUtility.CalculateHeightRow(0) * 0.3f < fFontSizeTuner) { fFontSizeTuner = msUtility.CalculateHeightRow(0) * 0.3f; }
		_tuner.textValue.fontSize = fFontSizeTuner;
		_tuner.textValue.Update();

		//Fondo de tuner
		float fRouondBackgroundHeight = heightPanelTemperature - heightPanelTemperature / 10;
		 // The capsule is 90 % of the remaining height and 0.75 of the tuner width, centred
		 // vertically like the tuner. Continuing the example: height 4.32, width 1.5, and x = 4 +
		 // (4 - 1.5 + 1) / 2 = 5.75. Its corner radius is width / 2.5.
		 _roundBackground.item.size = new Vector3(_tuner.item.size.x * 0.75f, fRouondBackgroundHeight);
		_roundBackground.item.transform.localPosition = new Vector3(_base.item.size.x / 2 + (_base.item.size.x / 2 - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2, -(_base.item.size.y - heightPanelTemperature) - (heightPanelTemperature - _roundBackground.item.size.y) / 2, -0.005f);
		_roundBackground.item.mesh.cornerRadius = _roundBackground.item.size.x / 2.5f;
		_roundBackground.item.mesh.textureSize = new Vector2(1, msScreen.AppHeight / msUtility.CalculateHeightRow(0));
		// fRound is the gap between tuner and capsule edge, above and below: (4.32 - 2) / 2 = 1.16
		// in the example. It becomes the height of each arrow graphic.
		float fRound = (_roundBackground.item.size.y - _tuner.item.size.y) / 2;
		// The plus hit area and its arrow share the capsule's x and top edge. The hit area is a
		// quarter of the panel height tall. The arrow sits at z -0.007 instead of -0.005, with its
		// mesh scaled to 3/4 of its box.
		_plusButton.item.size = new Vector3(_tuner.item.size.x * 0.75f, _base.item.size.y / 4);
		_plusButton.item.transform.localPosition = new Vector3(_base.item.size.x / 2 + (_base.item.size.x / 2 - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2, _roundBackground.item.transform.localPosition.y, -0.005f);
		_plusButtonGfx.item.size = new Vector3(_tuner.item.size.x * 0.75f, fRound);
		_plusButtonGfx.item.transform.localPosition = new Vector3(_base.item.size.x / 2 + (_base.item.size.x / 2 - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2, _roundBackground.item.transform.localPosition.y, -0.007f);
		_plusButtonGfx.item.mesh.scale = msUtility.CalculateScale(_plusButtonGfx.item.size, 3f / 4f);

		// The minus pair copies the plus sizes and is placed at capsule top minus capsule height
		// plus its own height, so its bottom meets the capsule's bottom. Example: -5.44 - 4.32 +
		// 2.5 = -7.26 for a hit area 2.5 tall.
		_minusButton.item.size = _plusButton.item.size;
		_minusButton.item.transform.localPosition = new Vector3(_base.item.size.x / 2 + (_base.item.size.x / 2 - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2, _roundBackground.item.transform.localPosition.y - _roundBackground.item.size.y + _minusButton.item.size.y, -0.005f);
		_minusButtonGfx.item.size = _plusButtonGfx.item.size;
		_minusButtonGfx.item.transform.localPosition = new Vector3(_base.item.size.x / 2 + (_base.item.size.x / 2 - _roundBackground.item.size.x + _tuner.item.size.x / 2) / 2, _roundBackground.item.transform.localPosition.y - _roundBackground.item.size.y + _minusButtonGfx.item.size.y, -0.007f);
		_minusButtonGfx.item.mesh.scale = msUtility.CalculateScale(_minusButtonGfx.item.size, 3f / 4f);

		// fAlureMaximum is the height left for the five drop-down rows. fTemperatureHeight is how
		// far below the panel top those rows start. Both keep a margin of four times
		// mainCamera.pixelSize.y. While the temperature is shown, both are measured from the
		// bottom of the temperature box.
		float fAlureMaximum = _base.item.size.y - _textTemperatureValue.item.size.y + _textTemperatureValue.item.transform.localPosition.y - syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4;
		float fTemperatureHeight = _textTemperatureValue.item.size.y - _textTemperatureValue.item.transform.localPosition.y + syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4;
		// With the temperature hidden, the rows start under the action row instead, measured from
		// an active widget in that row, or from the panel top when numActives is 0. All action
		// widgets share height and y = 0, so the chosen widget only has to be one the mask
		// activated.
		if (_isTemperatureEnabled == false)
		{
			switch (numActives)
			{
				default:
					break;
				case 0: fAlureMaximum = _base.item.size.y - syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4; fTemperatureHeight = syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4; break;
				case 1: fAlureMaximum = (_base.item.size.y - _chronothermostat.item.size.y + _chronothermostat.item.transform.localPosition.y) - syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4; fTemperatureHeight = _chronothermostat.item.size.y - _chronothermostat.item.transform.localPosition.y + syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4; break;
				case 4:
				case 5: fAlureMaximum = _base.item.size.y - _switchOnScenario.item.size.y + _switchOnScenario.item.transform.localPosition.y - syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4; fTemperatureHeight = _switchOnScenario.item.size.y - _switchOnScenario.item.transform.localPosition.y + syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4; break;
				case 2:
				case 3:
				case 6:
				case 7:
					fAlureMaximum = _base.item.size.y - _switchOffScenario.item.size.y + _switchOffScenario.item.transform.localPosition.y - syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4; fTemperatureHeight = _switchOffScenario.item.size.y - _switchOffScenario.item.transform.localPosition.y + syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4;
					break;
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
					fAlureMaximum = _base.item.size.y - _switchOnOff.item.size.y + _switchOnOff.item.transform.localPosition.y - syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4; fTemperatureHeight = _switchOnOff.item.size.y - _switchOnOff.item.transform.localPosition.y + syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4; break;
			}
		}
		// Each caption row is fAlureMaximum / 10 * 2, which is a fifth of it, so five rows fill
		// the height. Captions start at half a row height and are w / 4 minus that wide. For
		// example, w = 8 and a row height of 1 give x = 0.5 and a width of 1.5.
		Int32 iNumOptionVisible = 10;
		float fSizeArrowDropDrow = _base.item.size.x / 4;
		float fPosXAllHScroll_Button = msUtility.CalculateHeightRow(0) / 2;
		float fScale = 1;
		_textMode.item.size = new Vector3(fSizeArrowDropDrow - fPosXAllHScroll_Button, (fAlureMaximum / iNumOptionVisible) * 2);
		_textMode.item.transform.localPosition = new Vector3(fPosXAllHScroll_Button, -fTemperatureHeight, -0.005f);
		_textMode.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
		// The drop-down is a square 0.75 of the caption height. It is centred horizontally on the
		// whole panel and vertically on its caption, so a row 1 tall gives a box 0.75 tall, inset
		// 0.125.
		_modeDropDown.item.size = new Vector3(_textMode.item.size.y * 0.75f, _textMode.item.size.y * 0.75f);
		_modeDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		fScale = 1;
		_modeDropDown.item.mesh.scale = new Vector3(fScale, fScale);
		_modeDropDown.item.transform.localPosition = new Vector3((_base.item.size.x - _modeDropDown.item.size.x) / 2, _textMode.item.transform.localPosition.y - (_textMode.item.size.y - _modeDropDown.item.size.y) / 2, -0.005f);
		_modeDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_modeDropDown.Arrow.item.size, 0.5f);
		// The row is visible only while its drop-down has items, and the caption follows the
		// drop-down. Hidden rows still take their space, because the running offset below advances
		// regardless.
		if (_modeDropDown.countItems > 0){_modeDropDown.item.isActive = true; _textMode.item.isActive = true; }
		else { _modeDropDown.item.isActive = false; _textMode.item.isActive = false; }

		// Advance the running offset by one row. All five captions share the same height, so
		// adding any caption's height gives the same step.
		fTemperatureHeight = fTemperatureHeight + _textMode.item.size.y;
		_textFanSpeed.item.size = new Vector3(fSizeArrowDropDrow - fPosXAllHScroll_Button, (fAlureMaximum / iNumOptionVisible) * 2);
		_textFanSpeed.item.transform.localPosition = new Vector3(fPosXAllHScroll_Button, -fTemperatureHeight, -0.005f);
		_textFanSpeed.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
		_fanSpeedDropDown.item.size = new Vector3(_textFanSpeed.item.size.y * 0.75f, _textFanSpeed.item.size.y * 0.75f);
		_fanSpeedDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		fScale = 1;
		_fanSpeedDropDown.item.mesh.scale = new Vector3(fScale, fScale);
		_fanSpeedDropDown.item.transform.localPosition = new Vector3((_base.item.size.x - _fanSpeedDropDown.item.size.x) / 2, _textFanSpeed.item.transform.localPosition.y - (_textFanSpeed.item.size.y - _fanSpeedDropDown.item.size.y) / 2, -0.005f);
		_fanSpeedDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_fanSpeedDropDown.Arrow.item.size, 0.5f);
		if (_fanSpeedDropDown.countItems > 0) { _fanSpeedDropDown.item.isActive = true; _textFanSpeed.item.isActive = true; }
		else { _fanSpeedDropDown.item.isActive = false; _textFanSpeed.item.isActive = false; }

		fTemperatureHeight = fTemperatureHeight + _textFanSpeed.item.size.y;
		_textVerticalVanePos.item.size = new Vector3(fSizeArrowDropDrow - fPosXAllHScroll_Button, (fAlureMaximum / iNumOptionVisible) * 2);
		_textVerticalVanePos.item.transform.localPosition = new Vector3(fPosXAllHScroll_Button, -fTemperatureHeight, -0.005f);
		_textVerticalVanePos.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
		_verticalVanePosDropDown.item.size = new Vector3(_textVerticalVanePos.item.size.y * 0.75f, _textVerticalVanePos.item.size.y * 0.75f);
		_verticalVanePosDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		fScale = 1;
		_verticalVanePosDropDown.item.mesh.scale = new Vector3(fScale, fScale);
		_verticalVanePosDropDown.item.transform.localPosition = new Vector3((_base.item.size.x - _verticalVanePosDropDown.item.size.x) / 2, _textVerticalVanePos.item.transform.localPosition.y - (_textVerticalVanePos.item.size.y - _verticalVanePosDropDown.item.size.y) / 2, -0.005f);
		_verticalVanePosDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_verticalVanePosDropDown.Arrow.item.size, 0.5f);
		if (_verticalVanePosDropDown.countItems > 0) { _verticalVanePosDropDown.item.isActive = true; _textVerticalVanePos.item.isActive = true; }
		else { _verticalVanePosDropDown.item.isActive = false; _textVerticalVanePos.item.isActive = false; }

		fTemperatureHeight = fTemperatureHeight + _textMode.item.size.y;
		_textHorizontalVanePos.item.size = new Vector3(fSizeArrowDropDrow - fPosXAllHScroll_Button, (fAlureMaximum / iNumOptionVisible) * 2);
		_textHorizontalVanePos.item.transform.localPosition = new Vector3(fPosXAllHScroll_Button, -fTemperatureHeight, -0.005f);
		_textHorizontalVanePos.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
		_horizontalVanePosDropDown.item.size = new Vector3(_textHorizontalVanePos.item.size.y * 0.75f, _textHorizontalVanePos.item.size.y * 0.75f);
		_horizontalVanePosDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		fScale = 1;
		_horizontalVanePosDropDown.item.mesh.scale = new Vector3(fScale, fScale);
		_horizontalVanePosDropDown.item.transform.localPosition = new Vector3((_base.item.size.x - _horizontalVanePosDropDown.item.size.x) / 2, _textHorizontalVanePos.item.transform.localPosition.y - (_textHorizontalVanePos.item.size.y - _horizontalVanePosDropDown.item.size.y) / 2, -0.005f);
		_horizontalVanePosDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_horizontalVanePosDropDown.Arrow.item.size, 0.5f);
		if (_horizontalVanePosDropDown.countItems > 0) { _horizontalVanePosDropDown.item.isActive = true; _textHorizontalVanePos.item.isActive = true; }
		else { _horizontalVanePosDropDown.item.isActive = false; _textHorizontalVanePos.item.isActive = false; }

		fTemperatureHeight = fTemperatureHeight + _textFanSpeed.item.size.y;
		_textSeason.item.size = new Vector3(fSizeArrowDropDrow - fPosXAllHScroll_Button, (fAlureMaximum / iNumOptionVisible) * 2);
		_textSeason.item.transform.localPosition = new Vector3(fPosXAllHScroll_Button, -fTemperatureHeight, -0.005f);
		_textSeason.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
		_seasonDropDown.item.size = new Vector3(_textSeason.item.size.y * 0.75f, _textSeason.item.size.y * 0.75f);
		_seasonDropDown.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		fScale = 1;
		_seasonDropDown.item.mesh.scale = new Vector3(fScale, fScale);
		_seasonDropDown.item.transform.localPosition = new Vector3((_base.item.size.x - _seasonDropDown.item.size.x) / 2, _textSeason.item.transform.localPosition.y - (_textSeason.item.size.y - _seasonDropDown.item.size.y) / 2, -0.005f);
		_seasonDropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_modeDropDown.Arrow.item.size, 0.5f);
		if (_seasonDropDown.countItems > 0) { _seasonDropDown.item.isActive = true; _textSeason.item.isActive = true; }
		else { _seasonDropDown.item.isActive = false; _textSeason.item.isActive = false; }
	}

	/// <summary>
	/// Stores the icons whose presence builds the layout's bit mask, and pushes each non-null one
	/// into its widget together with its text. Passing null only clears the stored field, which
	/// hides that widget at the next layout; the widget keeps its old icon. No layout runs here, so
	/// the next Update applies the change.
	/// </summary>
	public void SetIcon(
		IconModel powerOffIcon,
		IconModel powerOnIcon,
		IconModel chronoThermostatIcon,
		IconModel iconCopy,
		IconModel iconPaste,
		IconModel iconEdit,
		IconModel iconSwitch,
		bool chronoThermostatState,
		bool switchState = false
		)
	{
		_powerOffIcon = powerOffIcon;
		// The switch icon is stored here, but its widget is filled at the end of the method.
		_switchOnOffIcon = iconSwitch;
		if (powerOffIcon != null)
		{
			_switchOffScenario.SetIcon(powerOffIcon);
			_switchOffScenario.scenarioText.text = _powerOffIcon.text;
			_switchOffScenario.scenarioText.Update();
		}
		_powerOnIcon = powerOnIcon;
		if (powerOnIcon != null)
		{
			_switchOnScenario.SetIcon(powerOnIcon);
			_switchOnScenario.scenarioText.text = _powerOnIcon.text;
			_switchOnScenario.scenarioText.Update();
		}
		_chronoThermostatIcon = chronoThermostatIcon;
		if (chronoThermostatIcon != null)
		{
			_chronothermostat.SetIcon(_chronoThermostatIcon);
			// chronoThermostatState is applied only when a chronothermostat icon is given.
			_chronothermostat.SetValue(chronoThermostatState);
			_chronothermostat.switchLabel.text = chronoThermostatIcon.text;
			_chronothermostat.switchLabel.Update();
		}
		{
			if (_switchOnOffIcon != null)
			{
				// The switch row takes separate off and on icons, so two models are built from
				// iconSwitch: off from its Icon fields, on from its IconSelected fields. The
				// remaining Init arguments are fixed and the text is empty. switchState is applied
				// only on this path.
				IconModel oOffIcon = new IconModel();
				IconModel oOnIcon = new IconModel();
				oOffIcon.Init(iconSwitch.Icon, iconSwitch.IconTextureSize, iconSwitch.IconTextureOffset, iconSwitch.IconTextureColor, null, Vector2.one, Vector2.zero, Color.clear, "", false, false, -1);
				oOnIcon.Init(iconSwitch.IconSelected, iconSwitch.IconSelectedTextureSize, iconSwitch.IconSelectedTextureOffset, iconSwitch.IconSelectedTextureColor, null, Vector2.one, Vector2.zero, Color.clear, "", false, false, -1);
				_switchOnOff.SetIcon(oOffIcon, oOnIcon);
				_switchOnOff.SetValue(switchState);
				_switchOnOff.switchText.text = _switchOnOffIcon.text;
				_switchOnOff.switchText.Update();
			}
		}
	}

	/// <summary>
	/// Replaces each caption given as non-empty. An empty string, the default, leaves that caption
	/// unchanged, so this method cannot clear a caption.
	/// </summary>
	public void SetDropDownText(string textMode = "", string textFanSpeed = "", string textVerticalVanePos = "", string textHorizontalVanePos = "", string textSeason = "")
	{
		if (textMode != "") { _textMode.text.text = textMode; _textMode.text.Update(); }
		if (textFanSpeed != "") { _textFanSpeed.text.text = textFanSpeed; _textFanSpeed.text.Update(); }
		if (textVerticalVanePos != "") { _textVerticalVanePos.text.text = textVerticalVanePos; _textVerticalVanePos.text.Update(); }
		if (textHorizontalVanePos != "") { _textHorizontalVanePos.text.text = textHorizontalVanePos; _textHorizontalVanePos.text.Update(); }
		if (textSeason != "") { _textSeason.text.text = textSeason; _textSeason.text.Update(); }
	}

	/// <summary>
	/// Maps tuner button events to coroutines on the stored behaviour, which Unity looks up by
	/// method name. Nothing happens before onAwake has set the behaviour.
	/// </summary>
	private void co_Manager(ECommandTuner eCommand)
	{
		if (_behaviour != null)
		{
			switch (eCommand)
			{
				default:
					break;
				case ECommandTuner.MouseDownMinus:
					_behaviour.StartCoroutine("co_Decrement");
					break;
				case ECommandTuner.MouseUpMinus:
				case ECommandTuner.MouseUpPlus:
					// StopAllCoroutines is not limited to the coroutine started on press; it stops
					// every coroutine on the same behaviour.
					_behaviour.StopAllCoroutines();
					break;
				case ECommandTuner.MouseDownPlus:
					_behaviour.StartCoroutine("co_Increment");
					break;
			}
		}
	}

	#region Private Classes
	private MonoBehaviour _behaviour;
	/// <summary>
	/// Last icons passed to SetIcon. The layout only checks whether each is null; SetIcon reads
	/// their text.
	/// </summary>
	private IconModel _powerOffIcon;
	private IconModel _powerOnIcon;
	private IconModel _chronoThermostatIcon;
	private IconModel _switchOnOffIcon;
	/// <summary>
	/// Wrapped button that owns the panel item. It is built together with this object, while every
	/// widget field stays null until onAwake.
	/// </summary>
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	private syvelinIGui3dButtonProController _roundBackground;
	private syvelinIGui3dButtonProController _plusButton;
	private syvelinIGui3dButtonProController _minusButton;
	private syvelinIGui3dButtonProController _plusButtonGfx;
	private syvelinIGui3dButtonProController _minusButtonGfx;
	private syvelinIGui3dEveRowScenarioProController _switchOnScenario;
	private syvelinIGui3dEveRowScenarioProController _switchOffScenario;
	private syvelinIGui3dEveRowSwitchProController _switchOnOff;
	private syvelinIGui3dDropDownProController _modeDropDown;
	private syvelinIGui3dDropDownProController _fanSpeedDropDown;
	private syvelinIGui3dDropDownProController _verticalVanePosDropDown;
	private syvelinIGui3dDropDownProController _horizontalVanePosDropDown;
	private syvelinIGui3dDropDownProController _seasonDropDown;
	private syvelinIGui3dTextProController _textPower;
	private syvelinIGui3dTextProController _textTemperature;
	private syvelinIGui3dTextProController _textTemperatureValue;
	private syvelinIGui3dTextProController _textMode;
	private syvelinIGui3dTextProController _textFanSpeed;
	private syvelinIGui3dTextProController _textVerticalVanePos;
	private syvelinIGui3dTextProController _textHorizontalVanePos;
	private syvelinIGui3dTextProController _textSeason;
	private syvelinIGui3dEveRowChronothermostatProController _chronothermostat;
	private syvelinIGui3dEveRowTunerProController _tuner;
	private float _zHeight = 0f;
	#endregion Private Classes

	#region  syvelinIGui3dEveClimaProController 
	/// <summary>
	/// Child controllers exposed to callers. Once a drop-down holds items, its row is shown on the
	/// next layout.
	/// </summary>
	public syvelinIGui3dDropDownProController ModeDropDown { get { return _modeDropDown; } }
	public syvelinIGui3dDropDownProController FanSpeedDropDown { get { return _fanSpeedDropDown; } }
	public syvelinIGui3dDropDownProController SeasonDropDown { get { return _seasonDropDown; } }
	public syvelinIGui3dDropDownProController VerticalVanePositionDropDown { get { return _verticalVanePosDropDown; } }
	public syvelinIGui3dDropDownProController HorizontalVanePositionDropDown { get { return _horizontalVanePosDropDown; } }
	public syvelinIGui3dEveRowScenarioProController SwitchOnScenario { get { return _switchOnScenario; } }
	public syvelinIGui3dEveRowScenarioProController SwitchOffScenario { get { return _switchOffScenario; } }
	public syvelinIGui3dEveRowSwitchProController SwitchOnOff { get { return _switchOnOff; } }
	public syvelinIGui3dEveRowTunerProController Tuner { get { return _tuner; } }
	public syvelinIGui3dEveRowChronothermostatProController Chronothermostat { get { return _chronothermostat; } }
	public syvelinIGui3dTextProController TextTemperatureValue { get { return _textTemperatureValue; } }
	/// <summary>
	/// Defaults to true. onAwake does not change the active state of the temperature texts, so both
	/// start active.
	/// </summary>
	private Boolean _isTemperatureEnabled = true;
	/// <summary>
	/// Setting shows or hides the temperature value and its caption together. It also stores the
	/// flag that, when false, moves the drop-down rows up under the action row. The getter returns
	/// only the stored flag.
	/// </summary>
	public Boolean isTemperatureEnabled
	{
		get { return _isTemperatureEnabled; }
		set
		{ 
			_textTemperatureValue.item.isActive = _textTemperature.item.isActive = _isTemperatureEnabled = value;
		}
	}
	/// <summary>
	/// Caption of the temperature box; setting it refreshes the text mesh at once.
	/// </summary>
	public String temperatureLabel
	{ 
		get { return _textTemperature.text.text; }
		set 
		{ 
			_textTemperature.text.text = value;
			_textTemperature.text.Update();
		}
	}
	#endregion  syvelinIGui3dEveClimaProController 

	#region  syvelinIGui3dBaseController 
	/// <summary>
	/// item and text are the base button's, so callers and the events hooked in onAwake act on one
	/// object.
	/// </summary>
	public syvelinIGui3dItem item { get { return _base.item; } }
	public syvelinIGui3dMeshText text { get { return _base.text; } }
	/// <summary>
	/// The base z height plus the -0.001 set at the end of onAwake.
	/// </summary>
	public float zHeight { get { return _base.zHeight + _zHeight; } }
	#endregion  syvelinIGui3dBaseController 
}
