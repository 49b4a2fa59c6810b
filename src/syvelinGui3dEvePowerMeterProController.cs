/*
 * Builds and lays out a composite 3D row showing a power reading, an energy reading, two chart
 * buttons and a circular bar graph on top of a wrapped row controller. onAwake must run first: it
 * initializes the row, hooks the row item's screen, layer, size and transparency callbacks, and
 * creates the five child controllers under the row item's transform. Screen and size changes,
 * disable and hide changes, chart button visibility and Update all lead into update_presentation,
 * which places the children by the row item's visual style and then updates the row. Layer and
 * transparency changes are copied from the row item to every child, and clicks reach the caller's
 * events unless timer mode is on.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//----------------------------------------------------------------------------------------------
public class syvelinGui3dEvePowerMeterProController : syvelinIGui3dEvePowerMeterProController
{
    //---- Attributes -------------------------------------------------------
	private syvelinIGui3dTextProController _powerText = null;
	private syvelinIGui3dTextProController _energyText = null;
	private syvelinIGui3dButtonProController _powerChart = null;
	private syvelinIGui3dButtonProController _energyChart = null;
	private syvelinIGui3dBarGraphProController _barGraph = null;
	/// <summary>
	/// Wrapped row controller; its item is the parent transform of all children and supplies the
	/// size, layer, transparency and visual style that the layout reads.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    /// <summary>
    /// Raised when the bar graph is clicked, not when either chart button is clicked.
    /// </summary>
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
    private syvelinGui3dEvePowerMeterProEvent _onPowerChartClick = null;
	private syvelinGui3dEvePowerMeterProEvent _onEnergyChartClick = null;
    /// <summary>
    /// When true, clicks on both chart buttons and on the bar graph are dropped before they reach
    /// any event.
    /// </summary>
    private bool _isTimerMode = false;
	private bool _isPowerChartVisible = true;
	private bool _isEnergyChartVisible = true;
    /// <summary>
    /// Read by onTransparencyChanged to choose between the dimmed and the pass-through transparency
    /// formula.
    /// </summary>
    private bool _isDisable = false;
	private bool _isHide = false;
	private float _minValue = 0.0f;
	private float _maxValue = 1.0f;
    private float _zHeight = 0;
    //---- Properties -------------------------------------------------------
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }   
	public syvelinGui3dEvePowerMeterProEvent onPowerChartClick
    {
        get { return _onPowerChartClick; }
        set { _onPowerChartClick = value; }
    }
	public syvelinGui3dEvePowerMeterProEvent onEnergyChartClick
    {
        get { return _onEnergyChartClick; }
        set { _onEnergyChartClick = value; }
    }

	public bool isArrowSubMenuVisible
    {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value; }
    }

	public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }

    /// <summary>
    /// Only a real change is applied: it is forwarded to the row and the layout is rebuilt.
    /// update_presentation dereferences the child controllers, so this must not change before
    /// onAwake. The setter does not touch transparency itself; the dimmed formula applies when the
    /// row item next reports a transparency change.
    /// </summary>
    public bool IsDisable
    {
        get { return _isDisable; }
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

	/// <summary>
	/// Same change-only pattern as IsDisable, with the same requirement that onAwake has already
	/// run.
	/// </summary>
	public bool IsHide
	{
		get { return _isHide; }
		set
		{
			if (_isHide != value) {
				_isHide = value;
				_baseItem.IsHide = value;
				update_presentation ();
			}
		}
	}

	/// <summary>
	/// The value is always stored but reaches the bar graph only once it exists; onAwake does not
	/// copy a stored value across, so a maximum set earlier stays only in this field.
	/// </summary>
	public float maxValue
	{
		get { return _maxValue; }
		set
		{
			_maxValue = value;
			if (_barGraph != null) {
				_barGraph.max = value;
			}
		}
	}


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

    /// <summary>
    /// Returns the z offset recorded at the end of onAwake, -0.001, or 0 before onAwake runs.
    /// </summary>
    public float zHeight
    {
        get { return _zHeight; }
    }

    /// <summary>
    /// Rebuilds the whole layout on every call.
    /// </summary>
    public void Update()
    {
       update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        // Handlers are combined with + so any delegates already on the row item keep firing;
        // running onAwake twice would subscribe each handler twice.
        _baseItem.item.onScreenChangedCallback = _baseItem.item.onScreenChangedCallback + onScreenChanged;
        _baseItem.item.onLayerChangedCallback = _baseItem.item.onLayerChangedCallback + onLayerChanged;
        _baseItem.item.onSizeChangedCallback = _baseItem.item.onSizeChangedCallback + onSizeChanged;
        _baseItem.item.onTransparencyCallback = _baseItem.item.onTransparencyCallback + onTransparencyChanged;
        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2(1, 2);

        // Only feeds position.z, which ends up in _zHeight; the children get their own z values in
        // update_presentation.
        float offsetZ = -0.001f;

		Vector3 position = new Vector3(0f, 0f, offsetZ);

		// Chart buttons start with no label and no texture; setIcons supplies their images later.
		_powerChart = syvelin.Unity.Gui.System.CreateButton();
		_powerChart.item.name = "_powerChart";
		_powerChart.item.gameObject.transform.parent = _baseItem.item.transform;
		_powerChart.text.text = "";
		_powerChart.item.mesh.texture = null;

		_powerChart.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b)
		{
		};

		// Timer mode is checked at click time, so toggling isTimerMode takes effect at once
		// without re-subscribing.
		_powerChart.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
		{
			if (_isTimerMode)
				return;

			if (_onPowerChartClick != null)
				_onPowerChartClick();
		};

		_energyChart = syvelin.Unity.Gui.System.CreateButton();
		_energyChart.item.name = "_energyChart";
		_energyChart.item.gameObject.transform.parent = _baseItem.item.transform;
		_energyChart.text.text = "";
		_energyChart.item.mesh.texture = null;

		_energyChart.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b)
		{
		};

		_energyChart.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
		{
			if (_isTimerMode)
				return;

			if (_onEnergyChartClick != null)
				_onEnergyChartClick();
		};

		// Texts get a clear background mesh so only the glyphs show, in the skin's text color; the
		// power text uses AddNewLineWithoutBreak overflow, the energy text uses Continue.
		_powerText = syvelin.Unity.Gui.System.CreateText();
		_powerText.item.name = "_powerText";
		_powerText.text.text = "";
		_powerText.item.mesh.color = Color.clear;
		_powerText.text.color = syvelinGui3dSystem.skin.textColor;
		_powerText.item.transform.parent = _baseItem.item.transform;
		_powerText.text.anchor = TextAnchor.MiddleRight;
		_powerText.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
		_powerText.text.text = "";
		_powerText.Update();

		_energyText = syvelin.Unity.Gui.System.CreateText();
		_energyText.item.name = "_energyText";
		_energyText.text.text = "";
		_energyText.item.mesh.color = Color.clear;
		_energyText.text.color = syvelinGui3dSystem.skin.textColor;
		_energyText.item.transform.parent = _baseItem.item.transform;
		_energyText.text.anchor = TextAnchor.MiddleRight;
		_energyText.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
		_energyText.text.text = "";
		_energyText.Update();
	
		_barGraph = syvelin.Unity.Gui.System.CreateBarGraph ();
		_barGraph.item.gameObject.transform.parent = _baseItem.item.transform;
		_barGraph.text.text = "";
		// Bar graph clicks go to onClickComponentCallback, behind the same timer-mode guard as the
		// chart buttons.
		_barGraph.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData)
		{
			if (_isTimerMode)
				return;

			if (_onClickComponentCallback != null)
				_onClickComponentCallback();
		};
		_barGraph.meshBarGraph.Rebuild (50, EBarGraphVisual.Circle, EBarGraphOrientation.Horizontal);
		_barGraph.meshBarGraph.SetAlpha (0.1f, 1.0f);
		// Colors and steps both hold six entries; the interior steps 0.3 and 0.8 each appear
		// twice, beside a repeated color.
		Color[] colors = { Color.blue,
							Color.green,
							Color.green,
							Color.yellow,
							Color.yellow,
							Color.red };

		float[] colorsStep = { 0.0f,
								0.3f,
								0.3f,
								0.8f,
								0.8f,
								1.0f };
		_barGraph.meshBarGraph.SetColors (colors, colorsStep, false);
		_barGraph.meshBarGraph.barCircleSpace = 0.0f;
		// This circle size is read again in IconStyle layout to inset the texts from the graph's
		// edge.
		_barGraph.meshBarGraph.barCircleSize = 0.1f;
		_barGraph.meshBarGraph.Update();
		_barGraph.Update();
		_zHeight = position.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float width, float height)
    {
        update_presentation();
    }

   /// <summary>
   /// Copies the layer of the reported object onto the row item, the bar graph, both texts and both
   /// buttons, so every part renders on one layer.
   /// </summary>
   private void onLayerChanged(GameObject oObj, int previousLayer)
   {
       syvelinIGui3dItem energyText = _energyText.item;
       syvelinIGui3dItem powerText = _powerText.item;
	   syvelinIGui3dItem energyChart = _energyChart.item;
	   syvelinIGui3dItem powerChart = _powerChart.item;

       _barGraph.item.layer = _baseItem.item.layer = oObj.layer;
	   energyChart.layer = powerChart.layer = energyText.layer = powerText.layer = _baseItem.item.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj , Vector3 newSize , Vector3 previousSize)
    {
        update_presentation();
    }

	/// <summary>
	/// The result is written to the row item and bar graph, then copied to all four children, so
	/// every part shares one transparency.
	/// </summary>
	private void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            syvelinIGui3dItem energyText = _energyText.item;
            syvelinIGui3dItem powerText = _powerText.item;
			syvelinIGui3dItem energyChart = _energyChart.item;
			syvelinIGui3dItem powerChart = _powerChart.item;

			// When disabled, the incoming opacity is scaled by the skin disable factor.
			// For example, transparency 0.2 with disableFactor 0.5 gives 1-(1-0.2)*(1-0.5) = 0.6.
			_barGraph.item.transparency = _baseItem.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelinGui3dSystem.skin.disableFactor);
			energyChart.transparency = powerChart.transparency = energyText.transparency = powerText.transparency = _baseItem.item.transparency;
		}
        else
        {
            syvelinIGui3dItem energyText = _energyText.item;
            syvelinIGui3dItem powerText = _powerText.item;
			syvelinIGui3dItem energyChart = _energyChart.item;
			syvelinIGui3dItem powerChart = _powerChart.item;

			_barGraph.item.transparency =  _baseItem.item.transparency = (transparency);
			energyChart.transparency = powerChart.transparency = energyText.transparency = powerText.transparency = _baseItem.item.transparency;
		}
    }

	/// <summary>
	/// x grows rightward from the row item's origin and y is negated, so lower parts sit at
	/// negative y; texts and graph use z -0.001 and buttons -0.005. Styles other than the three
	/// handled skip child layout and only update the row.
	/// </summary>
	private void update_presentation()
	{
		switch (_baseItem.item.eVisualStyle)
		{
		// Row and Summary styles run the same layout: a square button column at the right with
		// power on top and energy below, right-aligned texts to their left, and the bar graph
		// hidden.
		case syvelinGui3dItem.EVisualStyle.RowStyle:
			{
				Vector3 parentSize = _baseItem.item.size;

				// Button side is half the shorter row edge. Example: a 4 x 1 row gives 0.5 x 0.5
				// buttons, power at (3.5, 0) and energy at (3.5, -0.5).
				if (_baseItem.item.size.x > _baseItem.item.size.y) {
					_powerChart.item.size = new Vector3 (_baseItem.item.size.y / 2, _baseItem.item.size.y / 2);
				} else {
					_powerChart.item.size = new Vector3 (_baseItem.item.size.x / 2, _baseItem.item.size.x / 2);
				}
				_powerChart.item.mesh.scale = new Vector3 (0.75f,0.75f);
				_powerChart.item.mesh.Update ();

				_powerChart.item.gameObject.transform.localPosition = new Vector3 (parentSize.x - _powerChart.item.size.x, 0f, -0.005f);
				// Alpha is forced to 1 while keeping the RGB set by setIcons; IconStyle uses 0.5
				// instead.
				_powerChart.item.mesh.color = new Color (_powerChart.item.mesh.color.r, _powerChart.item.mesh.color.g, _powerChart.item.mesh.color.b, 1.0f);

				if (_baseItem.item.size.x > _baseItem.item.size.y) {
					_energyChart.item.size = new Vector3 (_baseItem.item.size.y / 2, _baseItem.item.size.y / 2);
				} else {
					_energyChart.item.size = new Vector3 (_baseItem.item.size.x / 2, _baseItem.item.size.x / 2);
				}
				_energyChart.item.mesh.scale = new Vector3 (0.75f,0.75f);
				_energyChart.item.mesh.Update ();
				_energyChart.item.gameObject.transform.localPosition = new Vector3 (parentSize.x - _energyChart.item.size.x, -(parentSize.y - _energyChart.item.size.y), -0.005f);
				_energyChart.item.mesh.color = new Color (_energyChart.item.mesh.color.r, _energyChart.item.mesh.color.g, _energyChart.item.mesh.color.b, 1.0f);

				// The button's active state from setChartButtons decides whether the text takes
				// the whole half width or leaves room for the button. For the 4 x 1 row, an active
				// button gives a 1.5 x 0.5 text at x 2; an inactive one gives 2 x 0.5 at x 2,
				// shifted left by a third of msUtility.CalculateHeightRow(0).
				if (_powerChart.item.isActive == false)
				{
					_powerText.item.size = new Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y / 2);
					_powerText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _powerText.item.size.x, 0f, -0.001f);
					_powerText.text.offset = new Vector2(-msUtility.CalculateHeightRow(0f)/3, 0f);
					_powerText.text.Update();
				}
				else
				{
					_powerText.item.size = new Vector3(_baseItem.item.size.x / 2 - _powerChart.item.size.x, _baseItem.item.size.y / 2);
					_powerText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _powerText.item.size.x - _powerChart.item.size.x, 0f, -0.001f);
					_powerText.text.offset = new Vector2(0, -0f);
					_powerText.text.Update();
				}
				_powerText.text.containerSize = _powerText.item.size;
				// Font size is derived after the text size is final, so it follows whichever
				// branch ran.
				_powerText.text.fontSize = msUtility.CalculateFontSize(_powerText.item.size, msUtility.EFontSize.large, 1.0f);
				_powerText.text.anchor = TextAnchor.MiddleRight;
				_powerText.text.overflow = false;
				_powerText.text.Update ();

				if (_energyChart.item.isActive == false)
				{
					// This branch sets only size and offset; the energy text keeps the position it
					// already had.
					_energyText.item.size = new Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y / 2);
					_energyText.text.offset = new Vector2(-msUtility.CalculateHeightRow(0f)/3, 0f);
					_energyText.text.Update();
				}
				else
				{
					_energyText.item.size = new Vector3(_baseItem.item.size.x / 2 - _energyChart.item.size.x, _baseItem.item.size.y / 2);
					_energyText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _energyText.item.size.x - _energyChart.item.size.x, -(_baseItem.item.size.y - _energyText.item.size.y), -0.001f);
					_energyText.text.offset = new Vector2(0f, 0f);
					_energyText.text.Update();
				}
				_energyText.text.containerSize = _powerText.item.size;
				_energyText.text.fontSize = msUtility.CalculateFontSize(_energyText.item.size, msUtility.EFontSize.large, 1.0f);
				_energyText.text.anchor = TextAnchor.MiddleRight;
				_energyText.text.overflow = false;
				_energyText.text.Update();

				// The bar graph takes the full row size at zero offset and is deactivated; only
				// IconStyle shows it.
				_barGraph.item.size = _baseItem.item.size;
				_barGraph.item.transform.localPosition = new Vector3 ((_baseItem.item.size.x - _barGraph.item.size.x)/2 , -(_baseItem.item.size.y - _barGraph.item.size.y)/2, -0.001f);
				_barGraph.item.isActive = false;

				// The row label's overflow scale is computed from its text offset plus the power
				// text and power button widths, measured against the row width.
				List<float> values = new List<float>();
				values.Add (_baseItem.text.offset.x);
				values.Add (_powerText.item.size.x);
				values.Add (_powerChart.item.size.x);
				_baseItem.overflowScale = msUtility.TextOverFlowScale (values, _baseItem.item.size.x);
				_baseItem.text.Update();
			}
			break;
		// Icon style: the bar graph fills the item at 0.9 scale, the two buttons sit side by side
		// at the bottom centre at half alpha, and both texts stack inside the graph's area.
		case syvelinGui3dItem.EVisualStyle.IconStyle:
			{
				Vector3 parentSize = _baseItem.item.size;
				_barGraph.item.isActive = true;
				_barGraph.item.size = new Vector3 (_baseItem.item.size.x, _baseItem.item.size.y);
				_barGraph.item.transform.localScale = new Vector3 (0.9f, 0.9f);
				// Centring accounts for the 0.9 scale. Example: a 2 x 2 item gives a 1.8 x 1.8
				// graph offset by (0.1, -0.1).
				_barGraph.item.transform.localPosition = new Vector3 ((_baseItem.item.size.x - _barGraph.item.size.x * _barGraph.item.transform.localScale.x)/2 , -(_baseItem.item.size.y - _barGraph.item.size.y * _barGraph.item.transform.localScale.y)/2, -0.001f);
				
				// Scaled graph extent and circle extent; with the 0.1 circle size set in onAwake
				// and a 2 x 2 item these are 1.8 and 0.18.
				Vector2 barGaphSizePixels = new Vector2 (_barGraph.item.size.x * _barGraph.item.transform.localScale.x, _barGraph.item.size.y* _barGraph.item.transform.localScale.y);
				Vector2 barGaphCircleSizePixels = new Vector2 (_barGraph.item.size.x * _barGraph.item.transform.localScale.x * _barGraph.meshBarGraph.barCircleSize, _barGraph.item.size.y* _barGraph.item.transform.localScale.y * _barGraph.meshBarGraph.barCircleSize);

				// Buttons are a quarter of the shorter edge; for 2 x 2 that is 0.5, which puts
				// power at (0.5, -1.5) and energy at (1, -1.5), meeting at the horizontal centre.
				if (_baseItem.item.size.x > _baseItem.item.size.y) {
					_powerChart.item.size = new Vector3 (_baseItem.item.size.y * 0.25f, _baseItem.item.size.y * 0.25f);
				} else {
					_powerChart.item.size = new Vector3 (_baseItem.item.size.x* 0.25f, _baseItem.item.size.x* 0.25f);
				}
				_powerChart.item.gameObject.transform.localPosition = new Vector3 (parentSize.x/2 - _powerChart.item.size.y, -(parentSize.y - _powerChart.item.size.y), -0.005f);
				_powerChart.item.mesh.color = new Color (_powerChart.item.mesh.color.r, _powerChart.item.mesh.color.g, _powerChart.item.mesh.color.b, 0.5f);

				if (_baseItem.item.size.x > _baseItem.item.size.y) {
					_energyChart.item.size = new Vector3 (_baseItem.item.size.y * 0.25f, _baseItem.item.size.y * 0.25f);
				} else {
					_energyChart.item.size = new Vector3 (_baseItem.item.size.x* 0.25f, _baseItem.item.size.x* 0.25f);
				}
				_energyChart.item.gameObject.transform.localPosition = new Vector3 (parentSize.x/2, -(parentSize.y - _energyChart.item.size.y), -0.005f);
				_energyChart.item.mesh.color = new Color (_energyChart.item.mesh.color.r, _energyChart.item.mesh.color.g, _energyChart.item.mesh.color.b, 0.5f);


				// Text width is the graph extent minus one circle extent; height is half of what
				// remains after the circle and half a button. Example: 1.62 x 0.685, power text at
				// (0.19, -0.19), inset by half a circle, and energy text directly below at y
				// -0.875.
				_powerText.item.size = new Vector3 (barGaphSizePixels.x - barGaphCircleSizePixels.x, (barGaphSizePixels.y - barGaphCircleSizePixels.y - _powerChart.item.size.y / 2) * 0.5f);
				_powerText.item.transform.localPosition = new Vector3 (_barGraph.item.transform.localPosition.x + barGaphCircleSizePixels.x / 2, _barGraph.item.transform.localPosition.y - barGaphCircleSizePixels.y / 2, -0.001f);
				// Overflow is enabled only in this style, and the power text uses a larger font
				// class than the energy text.
				_powerText.text.fontSize = msUtility.CalculateFontSize (_powerText.item.size, msUtility.EFontSize.medium, 1.5f);
				_powerText.text.anchor = TextAnchor.LowerCenter;
				_powerText.text.offset = new Vector2 (0f, 00);
				_powerText.text.overflow = true;
				_powerText.text.Update ();

				_energyText.item.size = new Vector3 (barGaphSizePixels.x - barGaphCircleSizePixels.x, (barGaphSizePixels.y - barGaphCircleSizePixels.y - _energyChart.item.size.y / 2) * 0.5f);
				_energyText.item.transform.localPosition = new Vector3 (_powerText.item.transform.localPosition.x, _powerText.item.transform.localPosition.y - _powerText.item.size.y, -0.001f);
				_energyText.text.fontSize = msUtility.CalculateFontSize (_energyText.item.size, msUtility.EFontSize.small, 1.5f);
				_energyText.text.anchor = TextAnchor.MiddleCenter;
				_energyText.text.offset = new Vector2 (0f, 0f);
				_energyText.text.overflow = true;
			}
			break;
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
			{
				Vector3 parentSize = _baseItem.item.size;

				if (_baseItem.item.size.x > _baseItem.item.size.y) {
					_powerChart.item.size = new Vector3 (_baseItem.item.size.y / 2, _baseItem.item.size.y / 2);
				} else {
					_powerChart.item.size = new Vector3 (_baseItem.item.size.x / 2, _baseItem.item.size.x / 2);
				}
				_powerChart.item.mesh.scale = new Vector3 (0.75f,0.75f);
				_powerChart.item.mesh.Update ();

				_powerChart.item.gameObject.transform.localPosition = new Vector3 (parentSize.x - _powerChart.item.size.x, 0f, -0.005f);
				_powerChart.item.mesh.color = new Color (_powerChart.item.mesh.color.r, _powerChart.item.mesh.color.g, _powerChart.item.mesh.color.b, 1.0f);

				if (_baseItem.item.size.x > _baseItem.item.size.y) {
					_energyChart.item.size = new Vector3 (_baseItem.item.size.y / 2, _baseItem.item.size.y / 2);
				} else {
					_energyChart.item.size = new Vector3 (_baseItem.item.size.x / 2, _baseItem.item.size.x / 2);
				}
				_energyChart.item.mesh.scale = new Vector3 (0.75f,0.75f);
				_energyChart.item.mesh.Update ();

				_energyChart.item.gameObject.transform.localPosition = new Vector3 (parentSize.x - _energyChart.item.size.x, -(parentSize.y - _energyChart.item.size.y), -0.005f);
				_energyChart.item.mesh.color = new Color (_energyChart.item.mesh.color.r, _energyChart.item.mesh.color.g, _energyChart.item.mesh.color.b, 1.0f);

				if (_powerChart.item.isActive == false)
				{
					_powerText.item.size = new Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y / 2);
					_powerText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _powerText.item.size.x, 0f, -0.001f);
					_powerText.text.offset = new Vector2(-msUtility.CalculateHeightRow(0f)/3, 0f);
					_powerText.text.Update();
				}
				else
				{
					_powerText.item.size = new Vector3(_baseItem.item.size.x / 2 - _powerChart.item.size.x, _baseItem.item.size.y / 2);
					_powerText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _powerText.item.size.x - _powerChart.item.size.x, 0f, -0.001f);
					_powerText.text.offset = new Vector2(0f, 0f);
					_powerText.text.Update();
				}
				_powerText.text.containerSize = _powerText.item.size;
				_powerText.text.fontSize = msUtility.CalculateFontSize(_powerText.item.size, msUtility.EFontSize.large, 1.0f);
				_powerText.text.anchor = TextAnchor.MiddleRight;
				_powerText.text.overflow = false;
				_powerText.text.Update ();

				if (_energyChart.item.isActive == false)
				{
					_energyText.item.size = new Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y / 2);
					_energyText.text.offset = new Vector2(-msUtility.CalculateHeightRow(0f)/3, 0f);
					_energyText.text.Update();
				}
				else
				{
					_energyText.item.size = new Vector3(_baseItem.item.size.x / 2 - _energyChart.item.size.x, _baseItem.item.size.y / 2);
					_energyText.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _energyText.item.size.x - _energyChart.item.size.x, -(_baseItem.item.size.y - _energyText.item.size.y), -0.001f);
					_energyText.text.offset = new Vector2(0f, 0f);
					_energyText.text.Update();
				}
				_energyText.text.containerSize = _powerText.item.size;
				_energyText.text.fontSize = msUtility.CalculateFontSize(_energyText.item.size, msUtility.EFontSize.large, 1.0f);
				_energyText.text.anchor = TextAnchor.MiddleRight;
				_energyText.text.overflow = false;
				_energyText.text.Update();

				_barGraph.item.size = _baseItem.item.size;
				_barGraph.item.transform.localPosition = new Vector3 ((_baseItem.item.size.x - _barGraph.item.size.x)/2 , -(_baseItem.item.size.y - _barGraph.item.size.y)/2, -0.001f);
				_barGraph.item.isActive = false;

				List<float> values = new List<float>();
				values.Add (_baseItem.text.offset.x);
				values.Add (_powerText.item.size.x);
				values.Add (_powerChart.item.size.x);
				_baseItem.overflowScale = msUtility.TextOverFlowScale (values, _baseItem.item.size.x);
				_baseItem.text.Update();
			}
			break;
		}

		_baseItem.item.eVisualStyle = this.item.eVisualStyle;
        // The row itself updates last, after its children are placed and its overflow scale is
        // set.
        _baseItem.Update();
	}

	/// <summary>
	/// Requires onAwake and non-null models. The RGB written here survives the next layout, but
	/// update_presentation overwrites alpha with 1 in Row and Summary styles and with 0.5 in Icon
	/// style.
	/// </summary>
	public void setIcons(IconModel energyIcon, IconModel powerIcon)
	{
		_energyChart.item.mesh.texture = energyIcon.Icon;
		_energyChart.item.mesh.textureSize = energyIcon.IconTextureSize;
		_energyChart.item.mesh.textureOffset = energyIcon.IconTextureOffset;
		_energyChart.item.mesh.color = energyIcon.IconTextureColor;

		_powerChart.item.mesh.texture = powerIcon.Icon;
		_powerChart.item.mesh.textureSize = powerIcon.IconTextureSize;
		_powerChart.item.mesh.textureOffset = powerIcon.IconTextureOffset;
		_powerChart.item.mesh.color = powerIcon.IconTextureColor;
	}

	/// <summary>
	/// The null checks make the text setters do nothing before onAwake; afterwards they update the
	/// text at once without rebuilding the layout.
	/// </summary>
	public void setEnergyValue(String text)
	{
		if (_energyText != null)
		{
			_energyText.text.text = text;
			_energyText.text.Update();
		}
	}

	public void setPowerValue(String text)
	{
		if (_powerText != null)
		{
			_powerText.text.text = text;
			_powerText.text.Update();
		}
	}

	/// <summary>
	/// This overload drives the bar graph value, while the string overload only changes the power
	/// text; the graph's maximum comes from maxValue.
	/// </summary>
	public void setPowerValue(float value)
	{
		if (_barGraph != null) {
			_barGraph.value = value;
		}
	}

	/// <summary>
	/// Stores the flags and toggles each button's active state, which update_presentation reads to
	/// size the texts. Layout is rebuilt only once both buttons exist, so a call before onAwake
	/// just records the flags.
	/// </summary>
	public void setChartButtons(bool isPowerButtonVisible, bool isEnergyButtonVisible)
	{
		_isPowerChartVisible = isPowerButtonVisible;
		_isEnergyChartVisible = isEnergyButtonVisible;

		if (_powerChart != null)
			_powerChart.item.isActive = isPowerButtonVisible;

		if (_energyChart != null)
			_energyChart.item.isActive = isEnergyButtonVisible;
		
		if (_powerChart != null && _energyChart != null)
			update_presentation();
	}

}
