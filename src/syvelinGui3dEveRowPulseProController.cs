/*
 * Drives a GUI row made of a base row controller and a child push button whose icon switches
 * between a normal and a selected look. onAwake must run first: it wires the base row, subscribes
 * to the base item's screen, layer, size and transparency events, creates the button under the row
 * and hooks its down, up and clicked events. Outside timer mode, pressing and releasing the button
 * set the pulse state, swap the icon and raise the value-change callback. In timer mode only a
 * click is passed on, to the component-click callback. Layout, hide and disable state are
 * reapplied through update_presentation.
 */
using System.Collections.Generic;
using UnityEngine;

/**	
 *	\if ENGLISH
 *	\~English \brief a button with 2 states
 *	\~English \version 1.0.0
 *	\~English \date 29/01/2014 Creation.
 *	\~English \note Classe generique reutilisable
 *	\endif
 *	\if FRENCH
 *	\~French \brief un bouton 2 etats
 *	\~French \version 1.0.0
 *	\~French \date 29/01/2014 Creation.
 *	\~French \note Classe generique reutilisable
 *	\endif
 */
public class syvelinGui3dEveRowPulseProController : syvelinIGui3dEveRowPulseProController
{
	/**
		\~English \brief MonoBehaviour necessaire pour la gestion des coroutines
		\~French \brief MonoBehaviour necessaire pour la gestion des coroutines
	*/
	private MonoBehaviour _behaviour;
	/**
		\~English \brief bouton
		\~French \brief bouton
	*/
	private syvelinIGui3dButtonProController _pulse;
	/// <summary>
	/// The base row is built at construction; item, text and the feedback-bar and arrow flags all
	/// forward to it.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	public syvelinGui3dEveRowProController baseItemRow			{get{return _baseItem;}}
	
	public syvelinIGui3dItem							item			{get{return _baseItem.item;}}
	
	public syvelinIGui3dMeshText						text			{get{return _baseItem.text;}}
	
	/// <summary>
	/// Holds the button's local z offset, which is -0.001 after onAwake and zero before it.
	/// </summary>
	private float									_zHeight;
	
	public float									zHeight			{get{return _zHeight;}}
	
	
	public bool 									isFeedbackBarVisible
	{
		get
		{
			return _baseItem.isFeedbackBarVisible;
		}
		set
		{
			_baseItem.isFeedbackBarVisible = value;
		}
	}
	public bool 									isArrowSubMenuVisible
	{
		get
		{
			return _baseItem.isArrowSubMenuVisible;
		}
		set
		{
			_baseItem.isArrowSubMenuVisible = value;
		}
	}
	public syvelinGui3dEveRowPulseProEvent				onValueChangeCallback	{get{return _onValueChangeCallback;}set{_onValueChangeCallback = value;}}
	
	public syvelinGui3dEveRowChildComponentProEvent		onClickComponentCallback	{get{return _onClickComponentCallback;}set{_onClickComponentCallback = value;}}
	
	public syvelinGui3dEveRowProEvent					onClickedCallback		{get{return _onClickedCallback;}set{_onClickedCallback = value;}}
	
	public void Update()
	{
		update_presentation();
	}
	
	/// <summary>
	/// Acts only when the value changes, then passes it to the base row and lays out again;
	/// update_presentation uses the button, so this needs onAwake to have run.
	/// </summary>
	public bool IsHide		{
		get
		{
			return _isHide;
		}
		set
		{
			if ( _isHide != value )
			{
				_isHide = value;
				_baseItem.IsHide = value;
				update_presentation();
			}
		}
	}
	public bool IsDisable	{
		get
		{
			return _isDisable;
		}
		set
		{
			if ( _isDisable != value )
			{
				_isDisable = value;
				_baseItem.IsDisable = value;
				update_presentation();
			}
		}
	}
	/// <summary>
	/// Every assignment, even of the same value, re-evaluates blinking through co_Manager.
	/// </summary>
	public bool isBlinking {
		get{
			return _isBlinking;
		}
		set{
			_isBlinking = value;
			co_Manager();
				
		}
		
	}
	/// <summary>
	/// When true, the down and up handlers do nothing and a click goes to onClickComponentCallback
	/// instead.
	/// </summary>
	public bool isTimerMode {
		get{
			return _isTimerMode;
		}
		set{
			_isTimerMode = value;
		}
		
	}
	public syvelinIGui3dBaseController component	{get{return _pulse;}}
	
	/// <summary>
	/// The behaviour is kept as the host for the blink coroutine.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.item.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.item.onSizeChangedCallback	+= onSizeChanged;
		_baseItem.item.onTransparencyCallback	+= onTransparencyChanged;
		_baseItem.PercentualAreaRegion			= 50.0f;
		// A small negative local z for the button; the same value is stored in _zHeight at the
		// end.
		Vector3 vel = new Vector3(0.0f, 0.0f, -0.001f);
		_pulse = syvelin.Unity.Gui.System.CreateButton();
		_pulse.item.gameObject.transform.parent = _baseItem.item.transform;
		_pulse.item.gameObject.transform.localPosition = new Vector3(_pulse.item.gameObject.transform.localPosition.x,
																	 _pulse.item.gameObject.transform.localPosition.y,
																	 vel.z);
		_pulse.text.text = "";
		_pulse.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		// The skin's "perimeter" entry packs texture size in x,y and texture offset in z,w.
		Vector4 perimeterIcon = syvelin.Unity.Gui.System.skin.eveIcons.Get("perimeter");
		_pulse.item.mesh.textureSize = new Vector2(perimeterIcon.x, perimeterIcon.y);
		_pulse.item.mesh.textureOffset = new Vector2(perimeterIcon.z, perimeterIcon.w);
		// The button is not a toggle; the pressed state lives in _pulseState and is set by the
		// handlers below.
		_pulse.toggle = false;
		// Assigned with "=", so this empty handler replaces any earlier graphic-state handler.
		_pulse.onGfxStateCallback = 	(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
		{
		};
		// A press marks the pulse on and shows the selected icon from _iconPulse, then notifies
		// listeners.
		_pulse.onDownCallback += (syvelinIGui3dButtonProController sender) =>
		{
			if (!_isTimerMode)
			{
				_pulseState = true;
				_pulse.item.mesh.texture = _iconPulse.IconSelected;
				_pulse.item.mesh.textureSize = _iconPulse.IconSelectedTextureSize;
				_pulse.item.mesh.textureOffset = _iconPulse.IconSelectedTextureOffset;
				_pulse.item.mesh.color = _iconPulse.IconSelectedTextureColor;
				_pulse.item.mesh.Update();
				if (_onValueChangeCallback != null)
					_onValueChangeCallback(this);
			}
		};
		// A release is the mirror of a press: the state goes off, the normal icon comes back, and
		// listeners are notified again.
		_pulse.onUpCallback += (syvelinIGui3dButtonProController sender) =>
		{
			if (!_isTimerMode)
			{
				_pulseState = false;
				_pulse.item.mesh.texture = _iconPulse.Icon;
				_pulse.item.mesh.textureSize = _iconPulse.IconTextureSize;
				_pulse.item.mesh.textureOffset = _iconPulse.IconTextureOffset;
				_pulse.item.mesh.color = _iconPulse.IconTextureColor;
				_pulse.item.mesh.Update();
				if (_onValueChangeCallback != null)
					_onValueChangeCallback(this);
			}
		};
		_pulse.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
		{
			if (_isTimerMode)
			{
				if (_onClickComponentCallback != null)
					_onClickComponentCallback();
			}
		};
		_zHeight = vel.z;
	}
	
	/// <summary>
	/// Passes destruction on to the base row only.
	/// </summary>
	public void onDestroy()
	{
		_baseItem.onDestroy();
	}
	
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	/// <summary>
	/// Copies the base item's new layer onto the button so both stay on the same layer.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_pulse.item.layer = oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{		
		// When disabled, the incoming transparency is inverted, scaled by the skin's disable
		// factor and inverted back, e.g. 0.2 with factor 0.5 gives 1 - 0.8 * 0.5 = 0.6.
		if (_isDisable)
			_pulse.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
		else
			_pulse.item.transparency = transparency;
	}

	/// <summary>
	/// Sizes and places the button for the current visual style, then applies hide and disable
	/// state and refreshes the base row.
	/// </summary>
	private void update_presentation()
	{
		Vector3 iSize, iPos;
		switch (item.eVisualStyle)
		{
		case syvelinGui3dItem.EVisualStyle.RowStyle:
			
			iSize = _baseItem.item.size;
			// In row style the button is sized from the row width, and its mesh is scaled to 0.75
			// of that size.
			_pulse.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
			_pulse.item.mesh.scale = msUtility.CalculateScale(_pulse.item.size, 0.75f);
			_pulse.item.mesh.Update();
			// The button sits at the right edge and is centred vertically, keeping its z; e.g. a
			// 10x2 row with a 2x2 button gives x = 10 - 2 = 8 and y = -1 + 1 = 0.
			iPos				= _pulse.item.gameObject.transform.localPosition;
			_pulse.item.gameObject.transform.localPosition = new Vector3(iSize.x - _pulse.item.size.x,
																   -iSize.y / 2 + _pulse.item.size.y / 2,
																   iPos.z);
			// The text overflow scale is computed from the text's x offset and the button width
			// against the row width, so the label leaves room for the button.
			List<float> t = new List<float>();
			t.Add(_baseItem.text.offset.x);
			t.Add(_pulse.item.size.x);
			_baseItem.overflowScale = msUtility.TextOverFlowScale(t, _baseItem.item.size.x);
			_baseItem.text.Update();
			break;
		case syvelinGui3dItem.EVisualStyle.IconStyle:
			iSize = _baseItem.item.size;
			// The button takes the row's full size, so the position works out to (0, 0, z): (w -
			// w) / 2 = 0 and -h/2 + h/2 = 0.
			_pulse.item.size = _baseItem.item.size;
			_pulse.item.mesh.scale = msUtility.CalculateScale(_pulse.item.size, 0.75f);
			_pulse.item.mesh.Update();
			iPos					= _pulse.item.gameObject.transform.localPosition;
			_pulse.item.gameObject.transform.localPosition = new Vector3((iSize.x - _pulse.item.size.x) / 2,
																   -iSize.y / 2 + _pulse.item.size.y / 2,
																   iPos.z);
			break;
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
			iSize = _baseItem.item.size;
			_pulse.item.size = _baseItem.item.size;
			_pulse.item.mesh.scale = msUtility.CalculateScale(_pulse.item.size, 0.75f);
			_pulse.item.mesh.Update();
			iPos					= _pulse.item.gameObject.transform.localPosition;
			_pulse.item.gameObject.transform.localPosition = new Vector3((iSize.x - _pulse.item.size.x) / 2,
																   -iSize.y / 2 + _pulse.item.size.y / 2,
																   iPos.z);
			break;
		}
		// Hiding only sets the mesh's isTrasparent flag; the button is not deactivated.
		if (_isHide)
			_pulse.item.mesh.isTrasparent = true;
		else
			_pulse.item.mesh.isTrasparent = false;
		// Uses the same disabled-transparency formula as onTransparencyChanged, applied to the
		// base item's current transparency.
		if (_isDisable)
		{
			_pulse.item.transparency = 1 - (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
			// While DisableAllInteraction is on, the interactivity it set is left as it is.
			if (_disableAllInteraction == false)
			{
				_baseItem.IsDisable = _isDisable;
				_pulse.item.isInteractive = false;
			}
		}
		else
		{
			_pulse.item.transparency = _baseItem.item.transparency;
			if (_disableAllInteraction == false)
			{
				_baseItem.IsDisable = _isDisable;
				_pulse.item.isInteractive = true;
			}
		}
		// item is the base item, so this writes back the style that was just read before the base
		// row updates.
		_baseItem.item.eVisualStyle = item.eVisualStyle;
		_baseItem.Update();
	}
	
	/// <summary>
	/// Returns the state last set by a press, a release or SetValue.
	/// </summary>
	public bool GetValue()
	{
		return _pulseState;
	}
	/// <summary>
	/// Swaps the icon to match the new state but, unlike a press or release, does not raise
	/// onValueChangeCallback.
	/// </summary>
	public void SetValue(bool newValue)
	{
		_pulseState = newValue;
		if (_pulseState)
		{
			_pulse.item.mesh.texture = _iconPulse.IconSelected;
			_pulse.item.mesh.textureSize = _iconPulse.IconSelectedTextureSize;
			_pulse.item.mesh.textureOffset = _iconPulse.IconSelectedTextureOffset;
			_pulse.item.mesh.color = _iconPulse.IconSelectedTextureColor;
			_pulse.item.mesh.Update();
		}
		else
		{
			_pulse.item.mesh.texture = _iconPulse.Icon;
			_pulse.item.mesh.textureSize = _iconPulse.IconTextureSize;
			_pulse.item.mesh.textureOffset = _iconPulse.IconTextureOffset;
			_pulse.item.mesh.color = _iconPulse.IconTextureColor;
			_pulse.item.mesh.Update();
		}
	}

	/// <summary>
	/// The icon is stored even when null, but the mesh is only updated for a non-null icon.
	/// </summary>
	public void SetIcon(IconModel icon)
	{
		_iconPulse = icon;
		if (icon != null)
		{
			_pulse.item.mesh.texture = _iconPulse.Icon;
			_pulse.item.mesh.textureSize = _iconPulse.IconTextureSize;
			_pulse.item.mesh.textureOffset = _iconPulse.IconTextureOffset;
			_pulse.item.mesh.color = _iconPulse.IconTextureColor;
			_pulse.item.mesh.Update();
		}
	}
	
	public IconModel GetIcon()
	{
		return _iconPulse;
	}

	/// <summary>
	/// A default IconModel, so the handlers have an icon to read before SetIcon is called.
	/// </summary>
	private IconModel						_iconPulse = new IconModel();
	private syvelinGui3dEveRowPulseProEvent 	_onValueChangeCallback = null;
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
	private syvelinGui3dEveRowProEvent 			_onClickedCallback = null;
	private bool							_pulseState;
	private bool							_isHide		= false;
	private bool							_isDisable	= false;
	private bool							_isBlinking = false;
	private bool							_isTimerMode = false;
	private bool							_disableAllInteraction = false;
	/// <summary>
	/// Sets interactivity on the row and the button together, and the flag keeps
	/// update_presentation from changing it afterwards.
	/// </summary>
	public void DisableAllInteraction(bool value)
	{
		_disableAllInteraction = value;
		item.isInteractive = !value;
		_pulse.item.isInteractive = !value;		
	}
	/// <summary>
	/// Blinking runs only while blinking is on and the row is neither disabled nor hidden.
	/// </summary>
	private void co_Manager(){
		if (_isBlinking && _isDisable == false && _isHide == false)
		{
			// StopAllCoroutines stops every coroutine on the host behaviour, not only the blink.
			_behaviour.StopAllCoroutines();
			// The blink is started by name, so the host behaviour must have a coroutine method
			// named coBlink; an inactive base item gets no restart.
			if(_baseItem.item.isActive== true)
			_behaviour.StartCoroutine("coBlink");
		}
		else
		{
			_behaviour.StopAllCoroutines();
			// Leaving blink mode resets the base item's transparency to 0.
			_baseItem.item.transparency = 0;
		}
		
	}
}
