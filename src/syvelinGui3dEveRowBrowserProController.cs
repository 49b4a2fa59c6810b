/*
 * Builds a row with a trailing button. A click on that button either opens a browser or, in timer
 * mode, reports a child-component click. onAwake first awakens the inner row, then subscribes to
 * the row's screen, layer, size and transparency events and creates the button under the row.
 * Those events, the IsHide and IsDisable setters and Update all re-run update_presentation. That
 * method lays out the button for the row's visual style and applies hide and disable state to both
 * parts.
 */
using System.Collections.Generic;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRowBrowserProController : syvelinIGui3dEveRowBrowserProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Inner row that supplies item, text and events; item, text and the two visibility flags
	/// forward to it, so it must be awakened before the rest of this class is used.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	/// <summary>
	/// Created in onAwake, so layout and SetIcon need onAwake to have run first.
	/// </summary>
	private syvelinIGui3dButtonProController _browser;
	private IconModel _browserIcon;
	/// <summary>
	/// Depth of the button relative to the row, recorded at the end of onAwake and exposed through
	/// zHeight.
	/// </summary>
	private float _zHeight;

	private syvelinGui3dEveRowBrowserProEvent _onOpenBrowserCallback;
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
	private syvelinGui3dEveRowProEvent _onClickedCallback;

	private bool _isHide;
	private bool _isDisable;

	private bool _isTimerMode;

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

	public bool isFeedbackBarVisible
	{
		get { return _baseItem.isFeedbackBarVisible; }
		set { _baseItem.isFeedbackBarVisible = value; }
	}

	public bool isArrowSubMenuVisible
	{
		get { return _baseItem.isArrowSubMenuVisible; }
		set { _baseItem.isArrowSubMenuVisible = value; }
	}

	public syvelinGui3dEveRowBrowserProEvent onOpenBrowserCallback
	{
		get { return _onOpenBrowserCallback; }
		set { _onOpenBrowserCallback = value; }
	}

	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		get { return _onClickComponentCallback; }
		set { _onClickComponentCallback = value; }
	}

	public syvelinGui3dEveRowProEvent onClickedCallback
	{
		get { return _onClickedCallback; }
		set { _onClickedCallback = value; }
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
			// Setting the same value again does nothing; a change is pushed to the inner row and
			// the button is laid out again, since hide drives the button mesh's transparent flag.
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
			// As with IsHide, only a change is forwarded; update_presentation then dims the button
			// and switches off its input.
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
		// Only switches where button clicks are routed, so no layout pass follows.
		set
		{
			_isTimerMode = value;
		}
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		// Must come first: the following lines use _baseItem.item, which the inner row sets up
		// here.
		_baseItem.onAwake(behaviour);

		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		// The button keeps its local x and y but gets z = -0.001 relative to the row; the row and
		// icon layouts later reuse that z.
		Vector3 addZ = new Vector3(0.0f, 0.0f, -0.001f);

		_browser = syvelin.Unity.Gui.System.CreateButton();
		_browser.item.gameObject.transform.parent = _baseItem.item.transform;
		_browser.item.gameObject.transform.localPosition = new Vector3(_browser.item.gameObject.transform.localPosition.x,
		                                                               _browser.item.gameObject.transform.localPosition.y,
		                                                               addZ.z);
		// Empty label, so the button shows only its mesh.
		_browser.text.text = "";
		_browser.item.mesh.Update();

		_browser.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
		{
		};
		_browser.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
		{
			// Outside timer mode a click passes this row to the open-browser callback; in timer
			// mode it raises the parameterless child-component callback instead. If the chosen
			// callback is unset, the click does nothing.
			if (_isTimerMode == false)
			{
				if (_onOpenBrowserCallback != null)
				{
					_onOpenBrowserCallback(this);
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
		// Copies the new layer onto the button so it renders on the same layer as the row.
		_browser.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	/// <summary>
	/// When disabled the opacity is dimmed: with transparency 0.2 and disableFactor 0.5 the button
	/// gets 1 - 0.8 * 0.5 = 0.6.
	/// </summary>
	private void onTransparencyChanged(float transparency)
	{
		if (_isDisable == true)
		{
			_browser.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
		}
		else
		{
			_browser.item.transparency = transparency;
		}
	}

	private void update_presentation()
	{
		// The style is read from the inner row, since item forwards there.
		switch (item.eVisualStyle)
		{
		case syvelinGui3dItem.EVisualStyle.RowStyle:
			{
				// RowStyle sizes the button from the row width and places it flush right and
				// bottom-aligned. With row size (4, 1) and a button of (0.5, 0.5), localPosition
				// becomes (3.5, -0.25, z), where z is the depth set in onAwake.
				Vector3 rowpos = _baseItem.item.size;
				Vector3 pos = _browser.item.gameObject.transform.localPosition;

				_browser.item.size = msUtility.CalculateComponentSize(rowpos.x, 1);
				_browser.item.gameObject.transform.localPosition = new Vector3(rowpos.x - _browser.item.size.x,
				                                                                -rowpos.y/2.0f + _browser.item.size.y/2.0f,
				                                                                pos.z);
				_browser.item.mesh.scale = msUtility.CalculateScale(_browser.item.size, 0.75f);

				//
				// check offsetText
				List<float> offset = new List<float>();
				// The text offset and the button width go to TextOverFlowScale against the row
				// width, so the label's overflow scale accounts for the space the button takes.
				offset.Add(_baseItem.text.offset.x);
				offset.Add(_browser.item.size.x);

				_baseItem.overflowScale = msUtility.TextOverFlowScale(offset, _baseItem.item.size.x);
				_baseItem.text.Update();
			}
			break;

		case syvelinGui3dItem.EVisualStyle.IconStyle:
			{
				Vector3 rowpos = _baseItem.item.size;
				Vector3 pos = _browser.item.gameObject.transform.localPosition;

				// IconStyle gives the button the whole row size, so its y works out to -h/2 + h/2
				// = 0 and it sits at the row's local origin.
				_browser.item.size = rowpos;
				_browser.item.mesh.scale = msUtility.CalculateScale(_browser.item.size, 0.75f);
				_browser.item.mesh.Update();
				_browser.item.gameObject.transform.localPosition = new Vector3(0.0f, -rowpos.y/2.0f + _browser.item.size.y/2.0f, pos.z);
			}
			break;

		// SummaryStyle leaves the button's size and position unchanged.
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
			{

			}
			break;
		}

		//
        // $hide action on gfx - text - ModelGfx
		if (_isHide == true)
        {
            // Hide only sets the mesh transparent flag; the button's input is governed by the
            // disable branch below.
            _browser.item.mesh.isTrasparent = true;
        }
        else
        {
			_browser.item.mesh.isTrasparent = false;
        }

        //
        // $disable action on gfx - text - mesh
        if (_isDisable == true)
        {
			// When disabled, the row's current transparency is dimmed by the skin's disableFactor,
			// the state is pushed to the inner row again and the button stops taking input. When
			// enabled, the button copies the row's transparency unchanged and takes input again.
			_browser.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);

            _baseItem.IsDisable = _isDisable;
			_browser.item.isInteractive = false;
        }
        else
        {
			_browser.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
			_browser.item.isInteractive = true;
        }

		//
		// update the eVisualStyle to baseItem
		_baseItem.item.eVisualStyle = item.eVisualStyle;
        // The inner row is refreshed last, after the button and the disable state have been
        // applied.
        _baseItem.Update();
	}

	public void SetIcon(IconModel icon)
	{
		_browserIcon = icon;
		// A null icon is stored, but the button's current texture, size, offset and color are left
		// as they were.
		if (icon != null)
		{
			_browser.item.mesh.texture = _browserIcon.Icon;
			_browser.item.mesh.textureSize = _browserIcon.IconTextureSize;
			_browser.item.mesh.textureOffset = _browserIcon.IconTextureOffset;
			_browser.item.mesh.color = _browserIcon.IconTextureColor;

			_browser.item.mesh.Update();
		}
	}
}
