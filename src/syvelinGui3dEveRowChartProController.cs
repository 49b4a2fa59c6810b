/*
 * Builds a row with a trailing chart button. A click on it either requests a chart pop-up or, in
 * timer mode, reports a child-component click. onAwake awakens the inner row and subscribes to its
 * screen, layer, size and transparency events. It then left-anchors the row's text and creates the
 * button under the row. Those events, the IsHide and IsDisable setters and Update re-run
 * update_presentation, which sizes and places the button for the row's visual style and applies
 * hide and disable state.
 */
using System.Collections.Generic;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRowChartProController : syvelinIGui3dEveRowChartProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Inner row providing item, text and events; it must be awakened before the button is created,
	/// since the button is parented under its transform.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	private syvelinIGui3dButtonProController _chartButton;
	private IconModel _chartIcon;

	private syvelinGui3dEveRowChartProEvent _onChartPopUpClick;
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
	/// <summary>
	/// Depth of the button relative to the row, set in onAwake and used as the button's local z in
	/// the row and icon layouts.
	/// </summary>
	private float _zHeight;

	private bool _isHide;
	private bool _isDisable;

	private bool _isTimerMode;

	public syvelinGui3dEveRowChartProEvent onChartPopUpClick
	{
		get { return _onChartPopUpClick; }
		set { _onChartPopUpClick = value; }
	}

	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		get { return _onClickComponentCallback; }
		set { _onClickComponentCallback = value; }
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

	public float zHeight
	{
		get { return _zHeight; }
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
			// Only a change is applied: it goes to the inner row, then the button is laid out
			// again so its mesh transparent flag matches.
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
			// Only a change is applied; update_presentation then dims the button and switches off
			// its input.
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
			// Only changes where clicks are routed, so no layout pass follows.
			_isTimerMode = value;
		}
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		_baseItem.onAwake(behaviour);

		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		// Left-anchors the row label; in RowStyle the button occupies the right end.
		_baseItem.text.anchor = TextAnchor.MiddleLeft;
		_baseItem.item.mesh.textureSize = new Vector2(1.0f, 2.0f);

		Vector3 addZ = new Vector3(0.0f, 0.0f, -0.001f);
		_chartButton = syvelin.Unity.Gui.System.CreateButton();
		_chartButton.item.gameObject.transform.parent = _baseItem.item.transform;
		_chartButton.text.text = "";
		// Assigned with = rather than +=, so it replaces any state handler already on the new
		// button with an empty one.
		_chartButton.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
		{
		};
		_chartButton.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
		{
			// Outside timer mode a click passes this row to onChartPopUpClick; in timer mode it
			// raises the parameterless child-component callback. If the chosen callback is unset,
			// the click has no effect.
			if (_isTimerMode == false)
			{
				if (_onChartPopUpClick != null)
				{
					_onChartPopUpClick(this);
				}
			}
			else
			{
				if (_onClickComponentCallback != null)
				{
					_onClickComponentCallback();
				}
			}
		};

		_zHeight = addZ.z;
	}

	public void onDestroy()
	{
		_baseItem.onDestroy();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Copies the new layer to both the button and the inner row's item.
		_chartButton.item.layer = _baseItem.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		// Disabled dimming is 1 - (1 - t) * (1 - f). With t = 0 and f = 0.5 the button gets 0.5;
		// with t = 1 it stays 1 whatever f is.
		if (_isDisable == true)
		{
			_chartButton.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
		}
		else
		{
			_chartButton.item.transparency = transparency;
		}
	}

	private void update_presentation()
	{
        switch (_baseItem.item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    Vector3 rowpos = _baseItem.item.size;

                    // RowStyle sizes the button from the row width; x = row width minus button
                    // width puts it flush right, and y puts its bottom on the row's bottom. A row
                    // of (4, 1) with a (0.5, 0.5) button gives (3.5, -0.25).
                    _chartButton.item.size = msUtility.CalculateComponentSize(rowpos.x, 1);
                    // z is 0.001 in front of the row surface in the row's local space, so the button
                    // stays just in front whatever depth the row has.
                    _chartButton.item.gameObject.transform.localPosition = new Vector3(rowpos.x - _chartButton.item.size.x,
                                                                                       -rowpos.y / 2.0f + _chartButton.item.size.y / 2.0f,
                                                                                       _zHeight);
                    _chartButton.item.mesh.scale = msUtility.CalculateScale(_chartButton.item.size, 0.75f);
                    _chartButton.item.mesh.Update();

                    //
                    // check offsetText
                    List<float> offset = new List<float>();
                    // The label's overflow scale is computed from the text offset and the button
                    // width against the row width.
                    offset.Add(_baseItem.text.offset.x);
                    offset.Add(_chartButton.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(offset, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 rowpos = _baseItem.item.size;

                    // IconStyle makes the button equal to the row size, so both offsets are zero
                    // and it sits at (0, 0, _zHeight).
                    _chartButton.item.size = rowpos;
                    _chartButton.item.gameObject.transform.localPosition = new Vector3((rowpos.x - _chartButton.item.size.x) / 2.0f,
                                                                                       -(rowpos.y - _chartButton.item.size.y) / 2.0f,
                                                                                       _zHeight);
                    _chartButton.item.mesh.scale = msUtility.CalculateScale(_chartButton.item.size, 0.75f);
                    _chartButton.item.mesh.Update();
                }
                break;

            // SummaryStyle leaves the button's size and position unchanged.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {

                }
                break;
        }

        //
        // $hide action on gfx - text - mesh
        if (_isHide == true)
        {
            // Hide only toggles the mesh transparent flag; input is left to the disable branch.
            _chartButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _chartButton.item.mesh.isTrasparent = false;
        }

        //
        // $disable action on gfx - text - mesh
        if (_isDisable == true)
        {
			// When disabled, this uses the same dimming as onTransparencyChanged but starts from
			// the row's current transparency, pushes the state to the inner row again and blocks
			// input. When enabled, the button copies the row's transparency and takes input again.
			_chartButton.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);

            _baseItem.IsDisable = IsDisable;
			_chartButton.item.isInteractive = false;
        }
        else
        {
			_chartButton.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = IsDisable;
			_chartButton.item.isInteractive = true;
        }
    }

	public void SetIcon(IconModel icon)
	{
		_chartIcon = icon;
		// A null icon is stored, but the button mesh is left as it was.
		if (icon != null)
		{
			_chartButton.item.mesh.texture = _chartIcon.Icon;
			_chartButton.item.mesh.textureSize = _chartIcon.IconTextureSize;
			_chartButton.item.mesh.textureOffset = _chartIcon.IconTextureOffset;
			_chartButton.item.mesh.color = _chartIcon.IconTextureColor;

			_chartButton.item.mesh.Update();
		}
	}
}
