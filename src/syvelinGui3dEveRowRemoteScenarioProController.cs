/*
 * Adds a star button to a base row and uses it to drive a scene recorder state. A click moves Stop
 * or StopAndSave to Play, and Play or Recording to Stop. Outside timer mode, a long press opens a
 * timing scheduler overlay, or moves Recording to StopAndSave. Each state change is reported
 * through onValueChangeCallback, and then co_Manager sets the look: blinking through the owner's
 * coroutine in Play, red in Recording, white otherwise. update_presentation lays out the button
 * for the row's visual style, places any open scheduler, and applies hide and disable. onAwake
 * must run before anything that touches the button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ESceneRecorderState = syvelin.Eden.ESceneRecorderState;
using ESceneRecorderPlayMode = syvelin.Eden.ESceneRecorderPlayMode;
public class syvelinGui3dEveRowRemoteScenarioProController : syvelinIGui3dEveRowRemoteScenarioProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Owner behaviour set in onAwake. The blink coroutine is started and stopped on it.
	/// </summary>
	private MonoBehaviour _behaviour;
	/// <summary>
	/// Created with this controller. It supplies the row's item, text, size and transparency, and
	/// receives hide, disable and overflow settings.
	/// </summary>
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	/// <summary>
	/// Star button created in onAwake. Every member that reads it throws before then.
	/// </summary>
	private syvelinIGui3dButtonProController _remoteScenario;
	/// <summary>
	/// Non-null only while the scheduler overlay exists. OpenTimingScheduler creates it; the back
	/// handler, the option bar handler and onDestroy destroy it and set it to null.
	/// </summary>
	private syvelinIGui3dTimingSchedulerProController _timingScheduler;

	/// <summary>
	/// Local z of the button inside the row (-0.001 after onAwake), exposed as zHeight.
	/// </summary>
	private float _zHeight;
	// Class states
	private ESceneRecorderState _scenarioState;

	// Value Change event
	private syvelinGui3dEveRowRemoteScenarioProValueEvent _onValueChangeCallback;
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
	private syvelinGui3dEveRowRemoteScenarioProEvent _onListButtonClickedCallback;
	private syvelinGui3dEveRowRemoteScenarioProEvent _onCloseListCallback;
	private syvelinGui3dEveRowRemoteScenarioProModeEvent _onPlayModeCallback;
	private syvelinGui3dEveRowRemoteScenarioProEvent _onSnapshotClickedCallback;

	private syvelinGui3dEveRowProEvent _onClickedCallback;

	private bool _isHide;
	private bool _isDisable;
	/// <summary>
	/// In timer mode a click calls onClickComponentCallback instead of changing state, and a long
	/// press does nothing.
	/// </summary>
	private bool _isTimerMode;

	/// <summary>
	/// Last icon passed to SetIcon, which may be null. The default instance is never applied to the
	/// mesh.
	/// </summary>
	private IconModel _iconScenario = new IconModel();
	/// <summary>
	/// Kept so that a newly opened scheduler selects the matching option: Normal is index 0, Cicle
	/// is index 1.
	/// </summary>
	private ESceneRecorderPlayMode _playMode = ESceneRecorderPlayMode.Normal;

	/// <summary>
	/// While true, update_presentation leaves interactivity alone, so the values set by
	/// DisableAllInteraction survive a relayout.
	/// </summary>
	private bool _disableAllInteraction;
	// syvelinIGui3dBaseController
	public syvelinIGui3dMesh remoteScenarioMesh { get { return _remoteScenario.item.mesh; } }
	/// <summary>
	/// Read by the host behaviour in OnEnable to decide whether to restart blinking.
	/// </summary>
	public bool isRemoteScenarioGfxActive { get { return _remoteScenario.item.isActive; } }
	/// <summary>
	/// True exactly while the scheduler overlay exists.
	/// </summary>
	public bool isRemoteScenarioListGfxActive { get { return _timingScheduler != null; } }
	// Public getter
	public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
	public syvelinIGui3dItem item { get { return _baseItem.item; } }
	public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
	public float zHeight { get { return _zHeight; } }

	// Row attributes
	public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
	public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }
	public syvelinGui3dEveRowRemoteScenarioProValueEvent onValueChangeCallback { get { return _onValueChangeCallback; } set { _onValueChangeCallback = value; } }
	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return _onClickComponentCallback; } set { _onClickComponentCallback = value; } }
	public syvelinGui3dEveRowRemoteScenarioProEvent onListButtonClickedCallback { get { return _onListButtonClickedCallback; } set { _onListButtonClickedCallback = value; } }
	public syvelinGui3dEveRowRemoteScenarioProEvent onCloseListCallback { get { return _onCloseListCallback; } set { _onCloseListCallback = value; } }
	public syvelinGui3dEveRowRemoteScenarioProModeEvent onPlayModeCallback { get { return _onPlayModeCallback; } set { _onPlayModeCallback = value; } }
	public syvelinGui3dEveRowRemoteScenarioProEvent onSnapshotClickedCallback { get { return _onSnapshotClickedCallback; } set { _onSnapshotClickedCallback = value; } }
	// Event for click action
	public syvelinGui3dEveRowProEvent onClickedCallback { get { return _onClickedCallback; } set { _onClickedCallback = value; } }

	/// <summary>
	/// A plain method on a non-MonoBehaviour class, so it runs only when some caller invokes it. It
	/// repeats the full layout.
	/// </summary>
	public void Update()
	{
		update_presentation();
	}

	// Hide Column
	public bool IsHide
	{
		set
		{
			// Relayout runs only on an actual change. Setting the same value again does nothing.
			if (_isHide != value)
			{
				_isHide = value;
				_baseItem.IsHide = value;
				update_presentation();
			}
		}

		get { return _isHide; }
	}

	public bool IsDisable
	{
		set
		{
			// Same change-only rule as IsHide. The disable look and interactivity are applied in
			// update_presentation.
			if (_isDisable != value)
			{
				_isDisable = value;
				_baseItem.IsDisable = value;
				update_presentation();
			}
		}

		get { return _isDisable; }
	}

	public bool isTimerMode
	{
		// No relayout here. The flag only changes how later clicks and long presses are handled.
		set { _isTimerMode = value; }
		get { return _isTimerMode; }
	}


	/// <summary>
	/// Call once before any other member. The base row is woken first because its item's events are
	/// subscribed to next and the button is parented to its transform.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;

		_baseItem.onAwake(behaviour);
		// These subscriptions keep the button and scheduler in step with screen, layer, size and
		// transparency changes of the row.
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		Vector3 zItemHeight = new Vector3(0, 0, -0.001f);

		_remoteScenario = syvelin.Unity.Gui.System.CreateButton();
		// Parenting first makes the following localPosition relative to the row. x and y are kept,
		// and only z is moved in front by the offset.
		_remoteScenario.item.gameObject.transform.parent = _baseItem.item.transform;
		_remoteScenario.item.gameObject.transform.localPosition = new Vector3(_remoteScenario.item.gameObject.transform.localPosition.x,
																			  _remoteScenario.item.gameObject.transform.localPosition.y,
																			  zItemHeight.z);
		_remoteScenario.text.text = "";
		_remoteScenario.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		// The skin lookup packs the atlas size in x and y and the offset in z and w, which are
		// split into textureSize and textureOffset.
		Vector4 po = syvelin.Unity.Gui.System.skin.eveIcons.Get("star");
		_remoteScenario.item.mesh.textureSize = new Vector2(po.x, po.y);
		_remoteScenario.item.mesh.textureOffset = new Vector2(po.z, po.w);
		_remoteScenario.item.mesh.color = UnityEngine.Color.white;

		_remoteScenario.toggle = false;
		// Not a toggle. Long-press detection is switched on so that onLongDownCallback below can
		// fire.
		_remoteScenario.longDown = true;
		_remoteScenario.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
		// The listener hears the new state before co_Manager updates the look. For example, a
		// click while Play sets Stop, reports Stop, then stops blinking and paints the button
		// white at full alpha.
		_remoteScenario.onClickedCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			if (!_isTimerMode)
			{
				switch (_scenarioState)
				{
					case ESceneRecorderState.Stop:
					case ESceneRecorderState.StopAndSave:
						_scenarioState = ESceneRecorderState.Play;
						if (onValueChangeCallback != null) onValueChangeCallback.Invoke(this, _scenarioState);
						break;
					case ESceneRecorderState.Play:
						_scenarioState = ESceneRecorderState.Stop;
						if (onValueChangeCallback != null) onValueChangeCallback.Invoke(this, _scenarioState);
						break;
					case ESceneRecorderState.Recording:
						_scenarioState = ESceneRecorderState.Stop;
						if (onValueChangeCallback != null) onValueChangeCallback.Invoke(this, _scenarioState);
						break;
				}
				co_Manager();
			}
			else
			{
				if (_onClickComponentCallback != null) _onClickComponentCallback.Invoke();
			}
		};
		// Recording is the only state in which a long press stops and saves. In every other state
		// it opens a fresh scheduler and then notifies onListButtonClickedCallback.
		_remoteScenario.onLongDownCallback = delegate (syvelinIGui3dButtonProController sender)
		{
			if (!_isTimerMode)
			{
				// If recording  long down on button stop and save
				if (_scenarioState != ESceneRecorderState.Recording)
				{
					// Open timing scheduler
					OpenTimingScheduler();
					if (onListButtonClickedCallback != null) onListButtonClickedCallback.Invoke(this);
				}
				else
				{
					_scenarioState = ESceneRecorderState.StopAndSave;
					if (onValueChangeCallback != null) onValueChangeCallback.Invoke(this, _scenarioState);
					co_Manager();
				}
			}
		};

		_zHeight = zItemHeight.z;
	}


	/// <summary>
	/// The scheduler's GameObject is destroyed here, apart from the base row's teardown.
	/// </summary>
	public void onDestroy()
	{
		if (_timingScheduler != null)
		{
			GameObject.Destroy(_timingScheduler.item.gameObject);
			_timingScheduler = null;
		}
		_baseItem.onDestroy();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	/// <summary>
	/// Uses the row's new layer, read from the object, and ignores the previous one.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		if (_timingScheduler != null)
		{
			_timingScheduler.item.layer = oObj.layer;
		}
		_remoteScenario.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	/// <summary>
	/// When the row is not disabled, the row's transparency is copied as is.
	/// </summary>
	private void onTransparencyChanged(float transparency)
	{
		if (_isDisable)
		{
			// When disabled, the button keeps the row's opacity (the inverse of its transparency),
			// scaled by the skin disable factor. For example, 0.2 with a factor of 0.5 gives 1 - 0.8 × 0.5 =
			// 0.6.
			if (_timingScheduler != null) _timingScheduler.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
			_remoteScenario.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
		}
		else
		{
			if (_timingScheduler != null) _timingScheduler.item.transparency = transparency;
			_remoteScenario.item.transparency = transparency;
		}
	}

	/// <summary>
	/// Layout covers RowStyle, IconStyle and SummaryStyle; any other style skips button layout. The
	/// scheduler placement, hide state and disable state that follow apply to every style.
	/// </summary>
	void update_presentation()
	{
		syvelinGui3dItem.EVisualStyle visualStyle = item.eVisualStyle;
		switch (visualStyle)
		{
			case syvelinGui3dItem.EVisualStyle.RowStyle:
				{
					// Set remote scenario position

					// Set remote scenario size
					Vector3 appItemSize = _baseItem.item.size;
					// RowStyle: the button's size is derived from the row width. It is then placed
					// against the row's far x edge with bottom edges aligned. For example, a 10×2
					// row with a 2×2 button gives x = 10 − 2 = 8 and y = −1 + 1 = 0.
					_remoteScenario.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
					_remoteScenario.item.mesh.scale = msUtility.CalculateScale(_remoteScenario.item.size, 0.75f);
					_remoteScenario.item.mesh.Update();

					Vector3 zItemPosition = _remoteScenario.item.gameObject.transform.localPosition;
					_remoteScenario.item.gameObject.transform.localPosition = new Vector3(appItemSize.x - _remoteScenario.item.size.x, // sposto a sinistra dell'item
																								  -appItemSize.y / 2 + _remoteScenario.item.size.y / 2, // allineo alla base
																								  zItemPosition.z);

					// Update Label offset position 

					List<float> minLengthColumn = new List<float>();
					// Object columns
					minLengthColumn.Add(_baseItem.text.offset.x);
					// Button component column
					minLengthColumn.Add(_remoteScenario.item.size.x);
					// The label shares the row width with its own offset and the button width.
					// Passing both lets the base row scale its text so they fit.
					_baseItem.overflowScale = msUtility.TextOverFlowScale(minLengthColumn, _baseItem.item.size.x);
					_baseItem.text.Update();
				}
				break;

			case syvelinGui3dItem.EVisualStyle.IconStyle:
				{
					// Update scenario item position

					// Set remote scenario size
					Vector3 appItemSize = _baseItem.item.size;
					// In IconStyle the button takes the whole row size, so the centering below
					// yields x = (w − w) / 2 = 0 and y = −h/2 + h/2 = 0.
					_remoteScenario.item.size = appItemSize;
					_remoteScenario.item.mesh.scale = msUtility.CalculateScale(_remoteScenario.item.size, .75f);
					_remoteScenario.item.mesh.Update();

					// Set remote scenario position
					Vector3 zItemPosition = _remoteScenario.item.gameObject.transform.localPosition;
					_remoteScenario.item.gameObject.transform.localPosition = new Vector3((appItemSize.x - _remoteScenario.item.size.x) / 2,
																								  -appItemSize.y / 2 + _remoteScenario.item.size.y / 2, 	  // allineo alla base
																								  zItemPosition.z);
				}
				break;

			// SummaryStyle uses the same full-size, centered placement as IconStyle.
			case syvelinGui3dItem.EVisualStyle.SummaryStyle:
				{
					// Update scenario item position

					// Set remote scenario size
					Vector3 appItemSize = _baseItem.item.size;
					_remoteScenario.item.size = appItemSize;
					_remoteScenario.item.mesh.scale = msUtility.CalculateScale(_remoteScenario.item.size, 0.75f);
					_remoteScenario.item.mesh.Update();

					// Set remote scenario position
					Vector3 zItemPosition = _remoteScenario.item.gameObject.transform.localPosition;
					_remoteScenario.item.gameObject.transform.localPosition = new Vector3((appItemSize.x - _remoteScenario.item.size.x) / 2,
																								  -appItemSize.y / 2 + _remoteScenario.item.size.y / 2, 	  // allineo alla base
																								  zItemPosition.z);
				}
				break;
		}

		// Update list item
		if (_timingScheduler != null)
		{
			// The open scheduler covers the whole app screen. In RowStyle it sits one unit below
			// the row's world z; in other styles it sits at a fixed world z of −90.
			_timingScheduler.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
			_timingScheduler.item.AlignToScreen(msScreen.AlignmentMode);
			if (item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
			{
				_timingScheduler.item.transform.position = new Vector3(_timingScheduler.item.transform.position.x,
																			   _timingScheduler.item.transform.position.y,
																			   _baseItem.item.transform.position.z - 1);
			}
			else
			{
				_timingScheduler.item.transform.position = new Vector3(_timingScheduler.item.transform.position.x,
																			   _timingScheduler.item.transform.position.y,
																			   -90);
			}
		}

		if (_isHide)
		{
			// Hiding only marks the button mesh as transparent. Its interactivity is handled by
			// the disable branch below.
			_remoteScenario.item.mesh.isTrasparent = true;
		}
		else
		{
			_remoteScenario.item.mesh.isTrasparent = false;
		}

		if (_isDisable)
		{
			// Same disable-factor formula as onTransparencyChanged, here applied from the row's
			// current transparency during layout.
			_remoteScenario.item.transparency = 1 - (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
			// Interactivity and the base row's disable flag are pushed only when
			// DisableAllInteraction is not in force.
			if (!_disableAllInteraction)
			{
				_baseItem.IsDisable = _isDisable;
				_remoteScenario.item.isInteractive = false;
				Debug.Log("DISABLE INTERACTIONS " + item.name);
			}

		}
		else
		{
			_remoteScenario.item.transparency = _baseItem.item.transparency;
			if (!_disableAllInteraction)
			{
				_baseItem.IsDisable = _isDisable;
				_remoteScenario.item.isInteractive = true;
				Debug.Log("ENABLE INTERACTIONS " + item.name);
			}
		}
		_baseItem.item.eVisualStyle = item.eVisualStyle;

		// The base row updates last, after the button size and overflowScale it depends on have
		// been set.
		_baseItem.Update();
	}

	// API
	public ESceneRecorderState GetValue()
	{
		return _scenarioState;
	}

	/// <summary>
	/// Unlike a click, this does not raise onValueChangeCallback. It only stores the state and
	/// refreshes the look, so an outside caller can sync the state without getting its own change
	/// back.
	/// </summary>
	public void SetValue(ESceneRecorderState eNewValue)
	{
		_scenarioState = eNewValue;
		// Update Remote Scenario
		co_Manager();
	}

	/// <summary>
	/// A null icon is stored, so GetIcon then returns null, but the mesh keeps its previous
	/// texture.
	/// </summary>
	public void SetIcon(IconModel icon)
	{
		_iconScenario = icon;
		if (icon != null)
		{
			_remoteScenario.item.mesh.texture = _iconScenario.Icon;
			_remoteScenario.item.mesh.textureSize = _iconScenario.IconTextureSize;
			_remoteScenario.item.mesh.textureOffset = _iconScenario.IconTextureOffset;
			_remoteScenario.item.mesh.Update();
		}
	}
	public IconModel GetIcon()
	{
		return _iconScenario;
	}

	/// <summary>
	/// StopAllCoroutines stops every coroutine on the owner, not just co_Blink. In Play, blinking
	/// restarts only while the row is active. In other states the color is set to full alpha, then
	/// to red for Recording or white otherwise.
	/// </summary>
	private void co_Manager()
	{
		if (_scenarioState == ESceneRecorderState.Play)
		{
			_behaviour.StopAllCoroutines();
			if (_baseItem.item.isActive)
			{
				_behaviour.StartCoroutine("co_Blink");
			}
		}
		else
		{
			Color32 remoteScenarioMeshColor = _remoteScenario.item.mesh.color;
			_behaviour.StopAllCoroutines();
			_remoteScenario.item.mesh.color = new Color32(remoteScenarioMeshColor.r,
																 remoteScenarioMeshColor.g,
																 remoteScenarioMeshColor.b,
																 255);
			if (_scenarioState == ESceneRecorderState.Recording)
			{
				_remoteScenario.item.mesh.color = UnityEngine.Color.red;
			}
			else
			{
				_remoteScenario.item.mesh.color = UnityEngine.Color.white;
			}
			_remoteScenario.item.mesh.Update();
		}
	}

	/// <summary>
	/// Sets the interactivity of both the row item and the button directly. The flag stops
	/// update_presentation from overriding these values later.
	/// </summary>
	public void DisableAllInteraction(bool value)
	{
		_disableAllInteraction = value;
		item.isInteractive = !value;
		_remoteScenario.item.isInteractive = !value;
	}

	/// <summary>
	/// Any scheduler that is already open is destroyed and replaced. The new one copies the row's
	/// transparency, layer and label. Its option icons are in index order 0 = Normal and 1 = Cicle,
	/// matching the mapping used by SetPlayMode and the options handler. The days part is turned
	/// off.
	/// </summary>
	private void OpenTimingScheduler()
	{
		if (_timingScheduler != null)
		{
			GameObject.Destroy(_timingScheduler.item.gameObject);
			_timingScheduler = null;
		}

		_timingScheduler = msFactory.CreateTimingScheduler("_timingScheduler");
		_timingScheduler.item.transparency = _baseItem.item.transparency;
		_timingScheduler.item.layer = _baseItem.item.layer;
		_timingScheduler.item.name = "_timingScheduler";
		_timingScheduler.label = _baseItem.label;
		_timingScheduler.setOptionIcon(IconModel.Rec);
		List<IconModel> _playOptionsIcon = new List<IconModel>();
		_playOptionsIcon.Add(IconModel.SwitchOnIcon);
		_playOptionsIcon.Add(IconModel.RepeatIcon);

		_timingScheduler.setOptionsIcon(_playOptionsIcon);
		_timingScheduler.setCommandIcon(IconModel.Camera);
		switch (_playMode)
		{
			case ESceneRecorderPlayMode.Normal:
				{
					_timingScheduler.optionsSelected = 0;
				}
				break;
			case ESceneRecorderPlayMode.Cicle:
				{
					_timingScheduler.optionsSelected = 1;
				}
				break;
		}
		_timingScheduler.enableDays = false;
		// The record button on the option bar moves Recording to StopAndSave, Play to Stop, and
		// Stop or StopAndSave to Recording. It then closes the overlay without calling
		// onCloseListCallback or removeItems.
		_timingScheduler.onOptionBarButtonClickedCallback += delegate (syvelinIGui3dTimingSchedulerProController a)
		{

			switch (_scenarioState)
			{
				case ESceneRecorderState.Recording:
					_scenarioState = ESceneRecorderState.StopAndSave;
					if (onValueChangeCallback != null) onValueChangeCallback.Invoke(this, _scenarioState);
					break;
				case ESceneRecorderState.Play:
					_scenarioState = ESceneRecorderState.Stop;
					if (onValueChangeCallback != null) onValueChangeCallback.Invoke(this, _scenarioState);
					break;
				case ESceneRecorderState.Stop:
				case ESceneRecorderState.StopAndSave:
					_scenarioState = ESceneRecorderState.Recording;
					if (onValueChangeCallback != null) onValueChangeCallback.Invoke(this, _scenarioState);
					break;
			}
			// Update Remote Scenario
			co_Manager();
			GameObject.Destroy(_timingScheduler.item.gameObject);
			_timingScheduler = null;
		};
		// onCloseListCallback fires while the scheduler still exists, so a listener can still call
		// GetItems. The items are removed only after that.
		_timingScheduler.onBackCallback += delegate (syvelinIGui3dTimingSchedulerProController a)
		{
			// Dispose
			if (_onCloseListCallback != null) _onCloseListCallback.Invoke(this);

			_timingScheduler.removeItems();
			GameObject.Destroy(_timingScheduler.item.gameObject);
			_timingScheduler = null;
		};
		// This only reports the chosen mode; _playMode changes only through SetPlayMode. Any index
		// other than 0 or 1 is ignored.
		_timingScheduler.onOptionsButtonClickedCallback += delegate (syvelinIGui3dTimingSchedulerProController sender)
		{
			// update new value
			if (_onPlayModeCallback != null)
			{
				switch (sender.optionsSelected)
				{
					case 0: _onPlayModeCallback.Invoke(this, ESceneRecorderPlayMode.Normal); break;
					case 1: _onPlayModeCallback.Invoke(this, ESceneRecorderPlayMode.Cicle); break;
				}
			}
		};
		_timingScheduler.onCommandsButtonClickedCallback += delegate (syvelinIGui3dTimingSchedulerProController sender)
		{
			// snapshot
			if (_onSnapshotClickedCallback != null) _onSnapshotClickedCallback.Invoke(this);
		};
		// Lays out the new overlay at once, giving it screen size and z placement.
		update_presentation();
	}

	public void addItemToList(syvelinIGui3dBaseController item)
	{
		// Does nothing while the overlay is closed or the item is null.
		if (_timingScheduler != null && item != null)
		{
			_timingScheduler.addItem(item);
		}
	}

	public void removeItemToList(syvelinIGui3dBaseController item)
	{
		if (_timingScheduler != null && item != null)
		{
			_timingScheduler.removeItem(item);
		}
	}

	/// <summary>
	/// Does nothing while the overlay is closed.
	/// </summary>
	public void removeItemsToList()
	{
		if (_timingScheduler != null && item != null)
		{
			_timingScheduler.removeItems();
		}
	}

	/// <summary>
	/// Returns null rather than an empty list while the overlay is closed.
	/// </summary>
	public List<syvelinIGui3dBaseController> GetItems()
	{
		if (_timingScheduler != null)
		{
			return _timingScheduler.GetItems();
		}
		return null;
	}

	/// <summary>
	/// The mode is stored for the next OpenTimingScheduler and also applied to an open scheduler. A
	/// mode other than Normal or Cicle leaves the selection unchanged.
	/// </summary>
	public void SetPlayMode(ESceneRecorderPlayMode playMode)
	{
		_playMode = playMode;
		if (_timingScheduler != null)
		{
			switch (playMode)
			{
				case ESceneRecorderPlayMode.Normal:
					{
						_timingScheduler.optionsSelected = 0;
					}
					break;
				case ESceneRecorderPlayMode.Cicle:
					{
						_timingScheduler.optionsSelected = 1;
					}
					break;
			}
		}
	}
}
