/*
 * Builds and runs a timer screen: a title bar with back and add buttons, a rotating tab strip of
 * timers with two shadow buttons that follow a drag, a single-select day picker, and a vertical
 * list of event summary rows. onAwake must run before any other member, since it creates every
 * child, wires their callbacks and selects today. update_presentation stacks the children from top
 * to bottom using the base item's size; it runs on Update, on screen change and on size change.
 * Changing the day or the timer tab clears the list and fires callbacks, so a listener can refill
 * it through AddEvent. The add button opens the shared event editor set by SetEventController, and
 * closing that editor with back turns its values into a new summary row.
 */
using UnityEngine;
using syvelin.Unity;
using System;
using System.Collections.Generic;

/// <summary>
/// Every child is created in onAwake and held in these fields, so properties such as label,
/// currentTimer and currentDay throw until onAwake has run.
/// </summary>
public class syvelinGui3dTimerProController : syvelinIGui3dTimerProController, syvelinIGui3dBaseController
{
	/*
	 * Impl. des interfaces
	 */

	/* syvelinIGui3dBaseController */
	private MonoBehaviour _behaviour = null;
	/// <summary>
	/// Root item for the behaviour's own GameObject and BoxCollider; its size drives the layout,
	/// and its layer, transparency and show events are passed on to the children.
	/// </summary>
	private syvelinGui3dItem _baseItem = null;
	private syvelinGui3dMeshText _textItem = null;

	private syvelinIGui3dTitleBarProController _titleBar;
	private syvelinIGui3dTabProController _timersTab;
	/// <summary>
	/// Two shadow buttons are parented to the tab strip and hidden until a drag; they take the
	/// name, x position and rotation of the two tabs the strip reports.
	/// </summary>
	private syvelinIGui3dButtonProController _timerShadow0;
	private syvelinIGui3dButtonProController _timerShadow1;
	private syvelinIGui3dDaysProController _days;
	private syvelinIGui3dListProController _list;
	private int _currentDay;
	/// <summary>
	/// Shared event editor, reused for every add and every edit; while it is null the add button
	/// only fires onAddCallback, and onShowStart does nothing.
	/// </summary>
	private syvelinIGui3dEventProController _eventController;

	private syvelinGui3dTimerProControllerEvent _onBackCallback;
	private syvelinGui3dTimerProControllerEvent _onAddCallback;
	private syvelinGui3dTimerProControllerEvent _onDayCallback;
	private syvelinGui3dTimerProControllerEvent _onDayRebuildCallback;
	private syvelinGui3dTimerProControllerEvent _onTimerCallback;
	private syvelinGui3dTimerProControllerEventChange _onEventAddCallback;
	private syvelinGui3dTimerProControllerEventChange _onEventRemoveCallback;
	private syvelinGui3dTimerProControllerEventEdit _onEventEditCallback;
	private syvelinGui3dTimerProControllerEventChange _onEventEditValueCallback;
	private syvelinGui3dTimerProControllerEventChange _onEventStateCallback;

	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}
	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}
	public float zHeight
	{
		get { return 0.0f; }
	}

	/* Label */
	public string label
	{
		set { _titleBar.label = value; }
		get { return _titleBar.label; }
	}

	/* Current timer */

	public int currentTimer
	{
		set { _timersTab.currentID = value; }
		get { return _timersTab.currentID; }
	}

	/* Current day */
	public int currentDay
	{
		// Maps a day index 0..6 to a one-bit mask; above 6 clamps to 64 and below 1 gives 1.
		// Example: 3 gives 1 << 3 = 8, and 9 gives 64.
		set
		{
			if(value > 6)
			{
				_days.maskDays = 64;
			}
			else if(value < 1)
			{
				_days.maskDays = 1;
			}
			else
			{
				_days.maskDays = 1 << (value % 7);
			}
		}
		get
		{
			int iDay = 0;
			// Reverses the one-bit mask; any other mask value falls through and yields 0. Example:
			// 16 gives 4.
			switch(_days.maskDays)
			{
				case 1:		iDay = 0; break;
				case 2:		iDay = 1; break;
				case 4:		iDay = 2; break;
				case 8:		iDay = 3; break;
				case 16:	iDay = 4; break;
				case 32:	iDay = 5; break;
				case 64:	iDay = 6; break;
			}
			return iDay;
		}
	}

	public int currentDayMask
	{
		get { return _days.maskDays; }
	}

	/*
	 * Divers
	 */
	public void SetEventController(syvelinIGui3dEventProController eventController)
	{
		_eventController = eventController;
	}

	public string GetTimerName(int id)
	{
		return _timersTab.GetTabName(id);
	}

	public void AddTimer(string name)
	{
		_timersTab.AddTab(name);
	}

	/// <summary>
	/// Clears the tabs and also the event rows, because the rows belong to the timer that was
	/// shown.
	/// </summary>
	public void RemoveAllTimers()
	{
		_timersTab.ClearAllTabs();
		_list.RemoveAllItems(true);
	}

	/// <summary>
	/// Row built from the given values, with editing routed to the shared editor; unlike the add
	/// button path, it does not fire onEventAddCallback.
	/// </summary>
	public syvelinIGui3dEventSummaryProController AddEvent(int maskDays, byte hours, byte minutes, bool disable)
	{
		return add_event(_eventController, maskDays, hours, minutes, disable);
	}

	public void RemoveEvent(syvelinIGui3dBaseController oItem)
	{
		_list.RemoveItem(oItem, true);
	}

	public void RemoveAllEvents()
	{
		_list.RemoveAllItems(true);
	}

	public void SetEventUserData(syvelinIGui3dBaseController oItem, object userData)
	{
		_list.SetItemUserData(oItem, userData);
	}

	public object GetEventUserData(syvelinIGui3dBaseController oItem)
	{
		return _list.GetItemUserData(oItem);
	}

	/// <summary>
	/// DayOfWeek counts Sunday as 0, so subtracting Monday and adding 7 keeps the value positive
	/// and makes Monday index 0. Example: Wednesday (3) gives 3 - 1 + 7 = 9, 9 % 7 = 2, mask 4;
	/// Sunday gives 6, mask 64.
	/// </summary>
	public void SelectToday()
	{
		int iDay = DateTime.Now.DayOfWeek - DayOfWeek.Monday + 7;
		_days.maskDays = 1 << (iDay % 7);
	}

	/// <summary>
	/// Fires the timer callback and then the day callback without clearing the list first, unlike
	/// onTabChanged.
	/// </summary>
	public void DispatchEvents()
	{
		if(_onTimerCallback != null) _onTimerCallback(this);
		if(_onDayCallback != null) _onDayCallback(this);
	}

	public void Update()
	{
		update_presentation();

		_timersTab.Update();
	}

	/*
	 * Gestion des evennements
	 */

	public syvelinGui3dTimerProControllerEvent onBackCallback
        {
		set { _onBackCallback = value; }
		get { return _onBackCallback; }
	}

	public syvelinGui3dTimerProControllerEvent onAddCallback
        {
		set { _onAddCallback = value; }
		get { return _onAddCallback; }
	}

	public syvelinGui3dTimerProControllerEvent onDayCallback
	{
		set { _onDayCallback = value; }
		get { return _onDayCallback; }
	}

	public syvelinGui3dTimerProControllerEvent onDayRebuildCallback
	{
		set { _onDayRebuildCallback = value; }
		get { return _onDayRebuildCallback; }
	}

	public syvelinGui3dTimerProControllerEvent onTimerCallback
	{
		set { _onTimerCallback = value; }
		get { return _onTimerCallback; }
	}

	public syvelinGui3dTimerProControllerEventChange onEventAddCallback
	{
		set { _onEventAddCallback = value; }
		get { return _onEventAddCallback; }
	}

	public syvelinGui3dTimerProControllerEventChange onEventRemoveCallback
	{
		set { _onEventRemoveCallback = value; }
		get { return _onEventRemoveCallback; }
	}

	public syvelinGui3dTimerProControllerEventEdit onEventEditCallback
	{
		set { _onEventEditCallback = value; }
		get { return _onEventEditCallback; }
	}

	public syvelinGui3dTimerProControllerEventChange onEventEditValueCallback
	{
		set { _onEventEditValueCallback = value; }
		get { return _onEventEditValueCallback; }
	}

	public syvelinGui3dTimerProControllerEventChange onEventStateCallback
	{
		set { _onEventStateCallback = value; }
		get { return _onEventStateCallback; }
	}

	/*
	 * Function de callbacks
	 */
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject oGameObject = _behaviour.gameObject;

		/* Item de base */
		_baseItem = new syvelinGui3dItem();
		// Unity's GetComponent yields null when the GameObject has no BoxCollider.
		_baseItem.Init(oGameObject, oGameObject.GetComponent<BoxCollider>(), this);
		// These subscriptions make the children follow the base item's screen, layer, size,
		// transparency and show changes.
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.onShowStartCallback += onShowStart;

		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

		// Shared small z offset for the text, title bar, tab strip, shadows and days; it is reset
		// to 0 before the list is placed.
		Vector3 offsetPosDepth = new Vector3(0.0f, 0.0f, -0.01f);

		/* Text */
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "";
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oGameObject.transform;
		_textItem.gameObject.transform.localPosition = offsetPosDepth;

		/* TitleBar */
		_titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
		_titleBar.label = "TIMER";
		_titleBar.item.name = "_titleBar";
		_titleBar.item.transform.parent = oGameObject.transform;
		_titleBar.item.transform.localPosition = offsetPosDepth;
		_titleBar.item.mesh.color = Color.black;
		// With no texture, the title bar shows only its black mesh color.
		_titleBar.item.mesh.texture = null; // NOIR PAR DEFAUT

			/* Button left */
			syvelinIGui3dButtonProController oButtonLeft = _titleBar.buttonLeft;
			oButtonLeft.item.isActive = true;
			oButtonLeft.toggle = false;
			// The icon vector packs the atlas size in x, y and the offset in z, w.
			Vector4 textureUV = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
			oButtonLeft.item.mesh.textureSize = new Vector2(textureUV.x, textureUV.y);
			oButtonLeft.item.mesh.textureOffset = new Vector2(textureUV.z, textureUV.w);
			oButtonLeft.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
			oButtonLeft.onGfxStateCallback += onGfxTitleBarState;
			oButtonLeft.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
			{
				if(_onBackCallback != null) _onBackCallback(this);
			};

			/* Button right */
			syvelinIGui3dButtonProController oButtonRight = _titleBar.buttonRight;
			oButtonRight.item.isActive = true;
			oButtonRight.toggle = false;
			textureUV = syvelin.Unity.Gui.System.skin.icons.Get("add");
			oButtonRight.item.mesh.textureSize = new Vector2(textureUV.x, textureUV.y);
			oButtonRight.item.mesh.textureOffset = new Vector2(textureUV.z, textureUV.w);
			oButtonRight.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
			oButtonRight.onGfxStateCallback += onGfxTitleBarState;
			// The editor opens first and onAddCallback then fires at once, before the user has
			// confirmed any event.
			oButtonRight.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
			{
				add_event_from_gui();
				if(_onAddCallback != null) _onAddCallback(this);
			};

		/* Tab Timers toggle */
		_timersTab = syvelin.Unity.Gui.System.CreateTab();
		_timersTab.mode = syvelinGui3dTabProController.EMode.Rotate;
		_timersTab.item.name = "_timersTab";
		_timersTab.item.transform.parent = oGameObject.transform;
		_timersTab.item.transform.localPosition = offsetPosDepth;
		_timersTab.onChangedCallback += onTabChanged;
		_timersTab.onInteractStartCallback += onTabInteractStart;
		_timersTab.onInteractCallback += onTabInteract;
		_timersTab.onInteractEndCallback += onTabInteractEnd;

		// The shadows start hidden, with an empty mesh and no input, until the tab strip starts an
		// interaction.
		_timerShadow0 = syvelin.Unity.Gui.System.CreateButton();
		_timerShadow0.label = "";
		_timerShadow0.item.name = "_timerShadow0";
		_timerShadow0.onGfxStateCallback += onGfxShadowState;
		_timerShadow0.item.isInteractive = false;
		_timerShadow0.item.mesh.isEmpty = true;
		_timerShadow0.item.isActive = false;

		_timerShadow1 = syvelin.Unity.Gui.System.CreateButton();
		_timerShadow1.label = "";
		_timerShadow1.item.name = "_timerShadow1";
		_timerShadow1.onGfxStateCallback += onGfxShadowState;
		_timerShadow1.item.isInteractive = false;
		_timerShadow1.item.mesh.isEmpty = true;
		_timerShadow1.item.isActive = false;

		// Parenting them to the tab strip makes the shadows move with it.
		_timerShadow0.item.transform.parent = _timersTab.item.transform;
		_timerShadow0.item.transform.localPosition = offsetPosDepth;

		_timerShadow1.item.transform.parent = _timersTab.item.transform;
		_timerShadow1.item.transform.localPosition = offsetPosDepth;

		/* Days */
		_days = syvelin.Unity.Gui.System.CreateDays();
		// One selected day at all times keeps maskDays to a single bit, which the currentDay
		// getter needs.
		_days.toggle = true;
		_days.multiSelection = false;
		_days.alwaysOneSelected = true;
		_days.item.gameObject.name = "_days";
		_days.item.gameObject.transform.parent = oGameObject.transform;
		_days.item.gameObject.transform.localPosition = offsetPosDepth;
		_days.item.mesh.color = Color.black;
		_days.onChangeCallback += onDayChange;

		offsetPosDepth.z = 0.0f;

		/* List des events */
		_list = syvelin.Unity.Gui.System.CreateList();
		_list.item.name = "_list";
		_list.outline = false;
		_list.item.transform.parent = oGameObject.transform;
		_list.item.transform.localPosition = offsetPosDepth;
		_list.item.mesh.isEmpty = true;
		_list.horizontal = false;

		// Affichage du day en cours dans la list
		SelectToday();
	}

	/// <summary>
	/// Only the text and the base item are ended here.
	/// </summary>
	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	/// <summary>
	/// Gives the new layer of the root object to every child.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer) {
		int layer = oObj.layer;

		_titleBar.item.layer = _textItem.gameObject.layer = layer;
		_list.item.layer
		= _days.item.layer
		= _timersTab.item.layer
		= _timerShadow0.item.layer
		= _timerShadow1.item.layer
		= layer;
	}

	// boite parente
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        // Recalcul de la taille + alignement
        update_presentation();
    }
    /// <summary>
    /// Gives the same transparency to every child.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        _titleBar.item.transparency = _textItem.transparency = transparency;
        _list.item.transparency
        = _days.item.transparency
        = _timersTab.item.transparency
        = _timerShadow0.item.transparency
        = _timerShadow1.item.transparency
        = transparency;
    }
 
	/// <summary>
	/// Hides the shared editor whenever this screen starts a show transition; bShow is not read.
	/// </summary>
	private void onShowStart(bool bShow)
	{
		if(_eventController != null)
		{
			_eventController.item.Show(false, false);
		}
	}

	/// <summary>
	/// The list is cleared before onDayCallback, so the listener fills an empty list for the newly
	/// picked day.
	/// </summary>
	private void onDayChange(syvelinIGui3dDaysProController sender)
	{
		_list.RemoveAllItems(true);
		if(_onDayCallback != null) _onDayCallback(this);
	}

	/// <summary>
	/// Same clearing as onDayChange but through onDayRebuildCallback; it runs after the editor
	/// closes, so the rows are rebuilt for the current day.
	/// </summary>
	private void onDayRebuild()
	{
		_list.RemoveAllItems(true);
		if(_onDayRebuildCallback != null) _onDayRebuildCallback(this);
	}

	/// <summary>
	/// Selected and NotSelected share the selected background color but use different icon atlases;
	/// LongDown halves the background and text colors; other states leave the button unchanged.
	/// </summary>
	private void onGfxTitleBarState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		switch(eState)
		{
			case syvelinGui3dButtonProController.EGfxState.Selected:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
				break;

			case syvelinGui3dButtonProController.EGfxState.LongDown:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
				sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
				sender.text.Update(); // pour prendre en compte le changement de couleur texte
				break;

			case syvelinGui3dButtonProController.EGfxState.NotSelected:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				break;

			case syvelinGui3dButtonProController.EGfxState.Disable:
				sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				break;

			default:
				return;
		}
	}

	/// <summary>
	/// The shadows look selected in every state.
	/// </summary>
	private void onGfxShadowState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
		sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
	}

	/// <summary>
	/// An index of -1 means that slot has no tab, so its shadow is hidden; only x of the target
	/// follows the strip, and time 0 snaps the shadow at once.
	/// </summary>
	private void onTabInteractStart(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		_timerShadow0.item.isActive = indices[0] != -1;
        _timerShadow1.item.isActive = indices[1] != -1;

        _timerShadow0.label = sender.GetTabName(indices[0]);
        _timerShadow1.label = sender.GetTabName(indices[1]);

		Vector3 target = _timerShadow0.item.transform.position; target.x = positions[0];
        _timerShadow0.item.TranslateInTime(target, 0);
		_timerShadow0.item.RotateInTime(rotations[0], 0);

		target = _timerShadow1.item.transform.position; target.x = positions[1];
        _timerShadow1.item.TranslateInTime(target, 0);
		_timerShadow1.item.RotateInTime(rotations[1], 0);
	}
	/// <summary>
	/// Runs on each drag step, with the same snapping as at the start.
	/// </summary>
	private void onTabInteract(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		_timerShadow0.item.isActive = indices[0] != -1;
        _timerShadow1.item.isActive = indices[1] != -1;

        _timerShadow0.label = sender.GetTabName(indices[0]);
        _timerShadow1.label = sender.GetTabName(indices[1]);

		Vector3 target = _timerShadow0.item.transform.position; target.x = positions[0];
        _timerShadow0.item.TranslateInTime(target, 0);
		_timerShadow0.item.RotateInTime(rotations[0], 0);

		target = _timerShadow1.item.transform.position; target.x = positions[1];
        _timerShadow1.item.TranslateInTime(target, 0);
		_timerShadow1.item.RotateInTime(rotations[1], 0);
	}
	/// <summary>
	/// At the end of a drag, visible shadows glide to their slot over 0.5, while hidden ones are
	/// placed at once so they start from there next time.
	/// </summary>
	private void onTabInteractEnd(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		_timerShadow0.item.isActive = indices[0] != -1;
        _timerShadow1.item.isActive = indices[1] != -1;

        _timerShadow0.label = sender.GetTabName(indices[0]);
        _timerShadow1.label = sender.GetTabName(indices[1]);

		Vector3 target = _timerShadow0.item.transform.position;
		if(_timerShadow0.item.isActive)
		{
			target.x = positions[0];
			_timerShadow0.item.TranslateInTime(target, 0.5f);
			_timerShadow0.item.RotateInTime(rotations[0], 0.5f);
		}
		else
		{
			target.x = positions[0];
			_timerShadow0.item.transform.position = target;
			_timerShadow0.item.transform.rotation = rotations[0];
		}

		target = _timerShadow1.item.transform.position;
		if(_timerShadow1.item.isActive)
		{
			target.x = positions[1];
	        _timerShadow1.item.TranslateInTime(target, 0.5f);
			_timerShadow1.item.RotateInTime(rotations[1], 0.5f);
		}
		else
		{
			target.x = positions[1];
			_timerShadow1.item.transform.position = target;
			_timerShadow1.item.transform.rotation = rotations[1];
		}
	}
	/// <summary>
	/// Order matters: the timer callback runs first, then the list is cleared, then the day
	/// callback refills it for the new timer.
	/// </summary>
	private void onTabChanged(syvelinIGui3dTabProController sender)
	{
		if(_onTimerCallback != null) _onTimerCallback(this);
		_list.RemoveAllItems(true);
		if(_onDayCallback != null) _onDayCallback(this);
	}

	/// <summary>
	/// The editor's callbacks are assigned again on each add, which replaces any edit handlers a
	/// summary row left on the shared editor.
	/// </summary>
	private void add_event_from_gui()
	{
		if(_eventController != null)
		{
			_eventController.onDeleteCallback = delegate(syvelinIGui3dEventProController sender)
			{
				sender.item.Show(false, true);
                sender.onDeleteCallback = null;
			};

			_eventController.onBackCallback = delegate(syvelinIGui3dEventProController sender)
			{
                sender.onBackCallback = null;

				add_event_summary(sender);

				sender.item.Show(false, true);
                sender.onBackCallback = null;

                onDayRebuild(); // Pour repasser sur l'ecran du jour et de mettre a jour celui nouvellement creer
			};

			// The editor matches the base size, is centred on screen, and sits 1.0 below the base
			// item in world z.
			_eventController.item.size = _baseItem.size;
			_eventController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 t = _eventController.item.transform.position;
			t.z = _baseItem.transform.position.z - 1.0f;
			_eventController.item.transform.position = t;
			// The editor starts at the current time and on the day picked in the strip.
			_eventController.SetNowDateTime();
			_eventController.maskDays = _days.maskDays;
			_eventController.Update();
			_eventController.item.Show(true, true);
		}
	}

	/// <summary>
	/// Creates a row from the editor's values after the user confirms; the closures capture oEvent,
	/// so a later edit of this row reopens the same editor.
	/// </summary>
	private void add_event_summary(syvelinIGui3dEventProController oEvent)
	{
		syvelinIGui3dEventSummaryProController oEventSummary = syvelin.Unity.Gui.System.CreateEventSummary();
		// Editing points the editor's back and delete callbacks at this row, then loads the row's
		// values into the editor.
		oEventSummary.onEditTimeCallback = delegate(syvelinIGui3dEventSummaryProController summary)
		{
			oEvent.onBackCallback = delegate(syvelinIGui3dEventProController sender)
			{
                if(_onEventEditCallback != null)
                {
                    _onEventEditCallback(this, oEvent, oEventSummary);
                }

				// The edit callback fires before these copies, so a listener sees the row's old
				// values next to the editor's new ones.
				oEventSummary.hours = oEvent.hours;
				oEventSummary.minutes = oEvent.minutes;
				oEventSummary.maskDays = oEvent.maskDays;
				oEventSummary.Update();
				oEvent.item.Show(false, true);
                oEvent.onBackCallback = null;
			};

			oEvent.onDeleteCallback = delegate(syvelinIGui3dEventProController sender)
			{
                if(_onEventRemoveCallback != null)
                {
                    _onEventRemoveCallback(this, oEventSummary);
                }

				// The listener is told first and the row is removed after.
				_list.RemoveItem(oEventSummary, true);

				oEvent.onDeleteCallback = null;
				oEvent.item.Show(false, true);
			};

			oEvent.item.size = _baseItem.size;
			oEvent.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 t = oEvent.item.transform.position;
			t.z = _baseItem.transform.position.z - 1.0f;
			oEvent.item.transform.position = t;
			oEvent.hours = summary.hours;
			oEvent.minutes = summary.minutes;
			oEvent.maskDays = summary.maskDays;
			oEvent.Update();
			oEvent.item.Show(true, true);
		};
		oEventSummary.onEditValueCallback = delegate(syvelinIGui3dEventSummaryProController sender)
		{
			if(_onEventEditValueCallback != null)
			{
				_onEventEditValueCallback(this, oEventSummary);
			}
		};
		oEventSummary.onStateCallback = delegate(syvelinIGui3dEventSummaryProController sender)
		{
			if(_onEventStateCallback != null)
			{
				_onEventStateCallback(this, oEventSummary);
			}
		};
		oEventSummary.hours = oEvent.hours;
		oEventSummary.minutes = oEvent.minutes;
		oEventSummary.maskDays = oEvent.maskDays;
		// Each row has the list's width and a height of 0.2.
		oEventSummary.item.size = new Vector3(_list.item.size.x, 0.2f, 0.0f);
		oEventSummary.Update();
		_list.AddItem(oEventSummary);

		if(_onEventAddCallback != null)
		{
			_onEventAddCallback(this, oEventSummary);
		}
	}

	/// <summary>
	/// Same wiring as add_event_summary, but values come from the arguments, and edit or delete
	/// ends with onDayRebuild.
	/// </summary>
	private syvelinIGui3dEventSummaryProController add_event(syvelinIGui3dEventProController oEvent, int maskDays, byte hours, byte minutes, bool disable)
	{
		syvelinIGui3dEventSummaryProController oEventSummary = syvelin.Unity.Gui.System.CreateEventSummary();
		oEventSummary.onEditTimeCallback = delegate(syvelinIGui3dEventSummaryProController summary)
		{
			oEvent.onBackCallback = delegate(syvelinIGui3dEventProController sender)
			{
                if(_onEventEditCallback != null)
                {
                    _onEventEditCallback(this, oEvent, oEventSummary);
                }

				oEventSummary.hours = oEvent.hours;
				oEventSummary.minutes = oEvent.minutes;
				oEventSummary.maskDays = oEvent.maskDays;
				oEventSummary.Update();
				oEvent.item.Show(false, true);
                oEvent.onBackCallback = null;
                // The edited maskDays may no longer include the shown day, so the list is cleared
                // and refilled through onDayRebuildCallback.
                onDayRebuild();
			};

			oEvent.onDeleteCallback = delegate(syvelinIGui3dEventProController sender)
			{
                if(_onEventRemoveCallback != null)
                {
                    _onEventRemoveCallback(this, oEventSummary);
                }

				_list.RemoveItem(oEventSummary, true);

				oEvent.onDeleteCallback = null;
				oEvent.item.Show(false, true);
                onDayRebuild(); // on recharge les events du jour
			};

			oEvent.item.size = _baseItem.size;
			oEvent.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 t = oEvent.item.transform.position;
			t.z = _baseItem.transform.position.z - 1.0f;
			oEvent.item.transform.position = t;
			oEvent.hours = summary.hours;
			oEvent.minutes = summary.minutes;
			oEvent.maskDays = summary.maskDays;
			oEvent.Update();
			oEvent.item.Show(true, true);
		};
		oEventSummary.onEditValueCallback = delegate(syvelinIGui3dEventSummaryProController sender)
		{
			if(_onEventEditValueCallback != null)
			{
				_onEventEditValueCallback(this, oEventSummary);
			}
		};
		oEventSummary.onStateCallback = delegate(syvelinIGui3dEventSummaryProController sender)
		{
			if(_onEventStateCallback != null)
			{
				_onEventStateCallback(this, oEventSummary);
			}
		};
		// All values are set before Update so the row draws them at once.
		oEventSummary.disable = disable;
		oEventSummary.hours = hours;
		oEventSummary.minutes = minutes;
		oEventSummary.maskDays = maskDays;
		oEventSummary.item.size = new Vector3(_list.item.size.x, 0.2f, 0.0f);
		oEventSummary.Update();
		_list.AddItem(oEventSummary);
        return oEventSummary;
	}

	/// <summary>
	/// Stacks the children downward from y = 0: title bar, then the 0.2 tab strip, then the 0.2
	/// days, then the list filling the rest. Example: base height 2 and title bar 0.3 put them at y
	/// 0, -0.3, -0.5 and -0.7, with a list height of 2 - 0.7 = 1.3.
	/// </summary>
	private void update_presentation()
	{
		/* Text */
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		Vector3 size = _baseItem.size;
		// The z value comes from the text's local position, so the title bar, tab strip and days
		// share its depth.
		Vector3 offsetPos = _textItem.transform.localPosition;

		/* Title bar */
		offsetPos.x = 0.0f;
		offsetPos.y = 0.0f;
		size.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
		_titleBar.item.size = size;
		_titleBar.item.transform.localPosition = offsetPos;

		/* Tab Timers */
		offsetPos.y -= size.y;
		size.y = 0.2f;
		_timersTab.item.size = size;
		_timersTab.item.transform.localPosition = offsetPos;
		// The shadows take the size of the strip's visible tab area.
		_timerShadow0.item.size = _timersTab.visibleSize;
		_timerShadow1.item.size = _timersTab.visibleSize;

		/* Days */
		offsetPos.y -= size.y;
		size.y = 0.2f;
		_days.item.size = size;
		_days.item.transform.localPosition = offsetPos;

		/* List heures */
		offsetPos.y -= size.y;
		// offsetPos.y is negative here, so this is the base height minus the height of the rows
		// above the list.
		size.y = _baseItem.size.y - -offsetPos.y;
		_list.item.size = size;
		// The list keeps its own z instead of the text's depth.
		offsetPos.z = _list.item.transform.localPosition.z;
		_list.item.transform.localPosition = offsetPos;
	}
}
