/*
 * Holds the display settings of one Eden component GUI: view mode, read-only, circle background, a
 * text format list, saved states and named GameObjects. The hide and interactive flags are each
 * driven by a mode set through SetHideMode or SetInteractiveMode, which also store a watched
 * parameter id and value. SetHideData and SetInteractiveData are then called with each changed
 * parameter to recompute the flags. A save-state callback, when set, supplies states or is told
 * about states stored by id.
 */
using System;
using System.Collections.Generic;
using syvelin.Unity;

public class syvelinEdenConponentGui : syvelinIEdenConponentGui
{
	public delegate object syvelinOnSaveCurrentStateCallback(Int32 id);

	public syvelinOnSaveCurrentStateCallback onSaveCurrentStateCallback
	{
		get { return _onSaveCurrentStateCallback; }
		set { _onSaveCurrentStateCallback = value; }
	}

	public List<TextFormat> textFormats
	{
		get { return _textFormats; }
	}

	public syvelinEEdenConponentGuiViewMode viewMode
	{
		get { return _viewMode; }
		set { _viewMode = value; }
	}

	public Boolean readOnly
	{
		get { return _readOnly; }
		set { _readOnly = value; }
	}

	public syvelinEEdenComponentGuiHideMode hideMode
	{
		get { return _hideMode; }
	}

	public Boolean isHide
	{
		get { return _isHide; }
	}

	public Boolean enableCircle
	{
		get { return _enableCircle; }
		set { _enableCircle = value; }
	}

	/// <summary>
	/// Stores the mode and the watched parameter, then applies them once with the same id and
	/// value.
	/// </summary>
	public void SetHideMode(syvelinEEdenComponentGuiHideMode eMode, UInt32 prmID = 0, object prmValue = null)
	{
		_hideMode = eMode;
		_hidePrmID = prmID;
		_hidePrmValue = prmValue;

		SetHideData(prmID, prmValue);
	}

	/// <summary>
	/// Always and Never set the flag directly; Logic recomputes it only when prmID is the watched
	/// id, and otherwise the flag keeps its previous value.
	/// </summary>
	public void SetHideData(UInt32 prmID = 0, object prmValue = null)
	{
		switch (_hideMode)
		{
			case syvelinEEdenComponentGuiHideMode.Always: _isHide = true; break;
			case syvelinEEdenComponentGuiHideMode.Never: _isHide = false; break;

			case syvelinEEdenComponentGuiHideMode.Logic:
				if (prmID == _hidePrmID)
					_isHide = syvelinMathUtility.SimpleLogic(syvelinMathUtility.EOperands.Equal, _hidePrmValue, prmValue);
				break;
		}
	}

	public syvelinEEdenComponentGuiInteractiveMode interactiveMode
	{
		get { return _interactiveMode; }
	}

	public Boolean isInteractive
	{
		get { return _isInteractive; }
	}

	public void SetInteractiveMode(syvelinEEdenComponentGuiInteractiveMode eMode, UInt32 prmID = 0, object prmValue = null)
	{
		_interactiveMode = eMode;
		_interactivePrmID = prmID;
		_interactivePrmValue = prmValue;

		SetInteractiveData(prmID, prmValue);
	}

	public void SetInteractiveData(UInt32 prmID = 0, object prmValue = null)
	{
		switch (_interactiveMode)
		{
			case syvelinEEdenComponentGuiInteractiveMode.Always: _isInteractive = true; break;
			case syvelinEEdenComponentGuiInteractiveMode.Never: _isInteractive = false; break;

			case syvelinEEdenComponentGuiInteractiveMode.Logic:
				// In Logic mode the SimpleLogic result is negated, so the component is interactive
				// when the Equal test on the watched value fails.
				if (prmID == _interactivePrmID)
					_isInteractive = !syvelinMathUtility.SimpleLogic(syvelinMathUtility.EOperands.Equal, _interactivePrmValue, prmValue);
				break;
		}
	}

	public syvelinEdenConponentGuiViewCallback onViewCallback
	{
		get { return this._onViewCallback; }
		set { this._onViewCallback = value; }
	}

	public object GetState(int id)
	{
		if (_states.ContainsKey(id))
			return _states[id];

		return null;
	}

	/// <summary>
	/// Stores the state first, then notifies the callback with the id; the callback's return value
	/// is ignored here.
	/// </summary>
	public void AddState(Int32 id, object oState)
	{
		add_state(id, oState);

		if (_onSaveCurrentStateCallback != null)
			_onSaveCurrentStateCallback(id);
	}

	/// <summary>
	/// Asks the callback for the current state and stores it under id; without a callback nothing
	/// is stored.
	/// </summary>
	public void AddCurrentStateAs(Int32 id)
	{
		if (_onSaveCurrentStateCallback != null)
		{
			object oState = _onSaveCurrentStateCallback(id);
			add_state(id, oState);
		}
	}


	public UnityEngine.GameObject GetComponent(string strId)
	{
		if (_components.ContainsKey(strId))
			return _components[strId];

		return null;
	}

	/// <summary>
	/// Adds or replaces: a repeated id overwrites the earlier GameObject.
	/// </summary>
	public void AddComponent(string strId, UnityEngine.GameObject component)
	{
		if (_components.ContainsKey(strId) == false)
			_components.Add(strId, component);
		else
			_components[strId] = component;
	}


	/// <summary>
	/// States follow the same add-or-replace rule, so a repeated id overwrites the earlier state.
	/// </summary>
	void add_state(Int32 id, object oState)
	{
		if (_states.ContainsKey(id) == false)
			_states.Add(id, oState);
		else
			_states[id] = oState;
	}

	private syvelinOnSaveCurrentStateCallback _onSaveCurrentStateCallback = null;
	private List<TextFormat> _textFormats = new List<TextFormat>();
	private syvelinEEdenConponentGuiViewMode _viewMode = syvelinEEdenConponentGuiViewMode.Widget;
	private Boolean _readOnly = false;
	private Boolean _enableCircle = false;
	private syvelinEEdenComponentGuiHideMode _hideMode = syvelinEEdenComponentGuiHideMode.Never;
	private UInt32 _hidePrmID = 0;
	private object _hidePrmValue = null;
	private Boolean _isHide = false;
	private syvelinEEdenComponentGuiInteractiveMode _interactiveMode = syvelinEEdenComponentGuiInteractiveMode.Always;
	private Boolean _isInteractive = true;
	private UInt32 _interactivePrmID = 0;
	private object _interactivePrmValue = null;

	Dictionary<Int32, object> _states = new Dictionary<Int32, object>();
	public Dictionary<string, UnityEngine.GameObject> _components = new Dictionary<string, UnityEngine.GameObject>();

	//Callbacks
	private syvelinEdenConponentGuiViewCallback _onViewCallback = null;

	/// <summary>
	/// Numeric format settings kept in textFormats; the defaults are zero digits and decimals,
	/// divisor 1 and an empty suffix.
	/// </summary>
	public class TextFormat
	{
		public Byte digits = 0;
		public Byte decimals = 0;
		public double divisor = 1;
		public String suffix = "";
	}
}
