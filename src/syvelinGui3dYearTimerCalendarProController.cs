/*
 * Assembles a calendar panel from a title bar with back and options buttons, a year calendar and a
 * rotating tab strip whose tabs are timers, stacked vertically by update_presentation. A
 * dictionary maps day keys in yyyyMMdd form to timer ids, so each day belongs to at most one
 * timer. Calendar taps toggle a day for the current tab, and the calendar's per-day draw callback
 * colours each day from that map. Switching tabs notifies the caller and redraws the calendar.
 * onAwake must run before any other member, since it creates every child the properties and
 * handlers use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Xml.Linq;

public class syvelinGui3dYearTimerCalendarProController : syvelinIGui3dYearTimerCalendarProController, syvelinIGui3dBaseController
{
	private MonoBehaviour 										_behaviour;
	private syvelinGui3dItem 										_baseItem;
	private syvelinGui3dMeshText 									_textItem;

	private syvelinIGui3dTitleBarProController 						_titleBar;
	private syvelinIGui3dYearCalendarProController 					_yearCalendar;
	private syvelinIGui3dTabProController 							_timersTab;
	/// <summary>
	/// Two input-free buttons parented to the tab strip that follow tab positions during
	/// interaction; they stay hidden until an interaction reports a valid index.
	/// </summary>
	private syvelinIGui3dButtonProController 						_timerShadow0;
	private syvelinIGui3dButtonProController 						_timerShadow1;

	/// <summary>
	/// Caller hooks, each invoked with this controller; while one is null, its event does nothing.
	/// </summary>
	private syvelinGui3dYearTimerCalendarProControllerEvent 		_onBackCallback;
	private syvelinGui3dYearTimerCalendarProControllerEvent 		_onOptionsCallback;
	private syvelinGui3dYearTimerCalendarProControllerEvent 		_onTimerCallback;

	public syvelinIGui3dItem item 
	{
		get { return _baseItem;	}
	}

	public syvelinIGui3dMeshText text 
	{
		get { return _textItem; }
	}

	/// <summary>
	/// Reports no depth of its own, whatever its children use.
	/// </summary>
	public float 												zHeight { get { return 0.0f; } }

	public syvelinIGui3dTitleBarProController 						titleBar { get { return _titleBar; } }

	public syvelinIGui3dYearCalendarProController					calendar { get { return _yearCalendar; } }

	public string 												label 
	{
		set { _titleBar.label = value; }
		get { return _titleBar.label;  }
	}

	/// <summary>
	/// The current tab id is the timer that day taps assign and that onGfxCalendar highlights.
	/// </summary>
	public int 													currentTimer
	{
		set { _timersTab.currentID = value; }
		get { return _timersTab.currentID; }
	}

	public int 													timersCount
	{
		get { return _timersTab.tabsCount; }
	}


	public string				GetTimerName(int id)
	{
		return _timersTab.GetTabName(id);
	}

	public void					AddTimer(string name)
	{
		_timersTab.AddTab(name);
	}

	/// <summary>
	/// Scans every entry of the day map and returns the keys held by id, in the dictionary's
	/// enumeration order; an id with no days yields an empty list.
	/// </summary>
	public List<string> GetTimerDays(int id)
	{
		List<string> res = new List<string>();
		foreach (KeyValuePair<string, int> it in _mapDays)
		{
			if (it.Value == id)
				res.Add(it.Key);
		}
		return res;
	}

	/// <summary>
	/// Same scan, but each key is split by position into year (chars 0-3), month (4-5) and day
	/// (6-7) and built into a DateTime; int.Parse and the DateTime constructor throw if a key
	/// breaks that layout.
	/// </summary>
	public List<System.DateTime> GetTimerDays2(int id)
	{
		List<System.DateTime> res = new List<System.DateTime>();
		foreach (KeyValuePair<string, int> it in _mapDays)
		{
			if (it.Value == id)
			{
				System.DateTime d = new System.DateTime(
					int.Parse(it.Key.Substring(0, 4)),
					int.Parse(it.Key.Substring(4, 2)),
					int.Parse(it.Key.Substring(6, 2)));
				res.Add(d);
			}
		}
		return res;
	}

	/// <summary>
	/// Builds the same 8-character key the calendar uses, zero-padding each part: month 3 becomes
	/// 03 and day 7 becomes 07. An existing entry is overwritten, so the day moves to the new timer
	/// rather than being shared. The calendar is not redrawn here.
	/// </summary>
	public void		SetTimerDay(
		int id,
		System.UInt16 year,
		System.Byte month,
		System.Byte day)
	{
		string s = year.ToString("D4") + month.ToString("D2") + day.ToString("D2");
		if (_mapDays.ContainsKey(s))
		{
			_mapDays[s] = id;
		}
		else
		{
			_mapDays.Add(s, id);
		}
	}

	public void		SetTimerDay(
		int id,
		System.DateTime date)
	{
		// DateTime years reach at most 9999, months 12 and days 31, so the casts to UInt16 and
		// Byte keep the values intact.
		SetTimerDay(id, (UInt16)date.Year, (Byte)date.Month, (Byte)date.Day);
	}

	public void		SelectMonthYear(System.DateTime date)
	{
		_yearCalendar.SelectMonthYear(date);
	}

	/// <summary>
	/// Clears the tabs and the whole day map together.
	/// </summary>
	public void		RemoveAllTimers()
	{
		_timersTab.ClearAllTabs();
		_mapDays.Clear ();
	}


	/// <summary>
	/// Steps the tab strip before recomputing layout.
	/// </summary>
	public void 		Update()
	{
		_timersTab.Update();
		update_presentation();
	}

	public syvelinGui3dYearTimerCalendarProControllerEvent  	onBackCallback
	{
		set { _onBackCallback = value; }
		get { return _onBackCallback; }
	}

	public syvelinGui3dYearTimerCalendarProControllerEvent  	onOptionsCallback
	{
		set { _onOptionsCallback = value; }
		get { return _onOptionsCallback; }
	}

	public syvelinGui3dYearTimerCalendarProControllerEvent  	onTimerCallback
	{
		set { _onTimerCallback = value; }
		get { return _onTimerCallback; }
	}

	public void 						onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;

		GameObject 		oObj = _behaviour.gameObject;

		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;

		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

		// Every child starts at the same local z of -0.001; update_presentation later rewrites x
		// and y but keeps this z.
		Vector3 		vP = new Vector3(0.0f, 0.0f, -0.001f);

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "";
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = vP;


		_titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
		_titleBar.label = "CALENDAR";
		_titleBar.item.name = "_titleBar";
		_titleBar.item.transform.parent = oObj.transform;
		_titleBar.item.transform.localPosition = vP;
		_titleBar.item.mesh.color = Color.black;
		_titleBar.item.mesh.texture = null;
		{
			// Left title button: active, non-toggling, and showing the arrow_left icon from the
			// skin's icon atlas at half scale.
			syvelinIGui3dButtonProController 	syvelinButtonLeftController = _titleBar.buttonLeft;
			syvelinButtonLeftController.item.isActive = true;
			syvelinButtonLeftController.toggle = false;

			// The atlas lookup packs the region as x,y = size and z,w = offset, which are split
			// into textureSize and textureOffset.
			Vector4  		vUV = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
			syvelinButtonLeftController.item.mesh.textureSize = new Vector3(vUV.x, vUV.y);
			syvelinButtonLeftController.item.mesh.textureOffset = new Vector3(vUV.z, vUV.w);
			syvelinButtonLeftController.item.mesh.scale = new Vector3(0.5f, 0.5f);
			// Selected switches to the selected icon atlas texture, while NotSelected and Disable
			// switch back to the normal atlas, each with its own background colour. LongDown
			// multiplies the colours by 0.5, which in Unity halves alpha as well as RGB, then
			// calls text.Update so the new text colour takes effect.
			syvelinButtonLeftController.onGfxStateCallback = delegate(
				syvelinIGui3dButtonProController 								sender,
				syvelinGui3dButtonProController.EGfxState 						eState)
			{
				switch (eState)
				{
				case syvelinGui3dButtonProController.EGfxState.Selected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
					break;
				
				case syvelinGui3dButtonProController.EGfxState.LongDown:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
					sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
					sender.text.Update();
					break;

				case syvelinGui3dButtonProController.EGfxState.NotSelected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					break;

				case syvelinGui3dButtonProController.EGfxState.Disable:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					break;
				}
			};
			// A click raises onBackCallback only when the caller has set one.
			syvelinButtonLeftController.onClickedCallback = delegate(
				syvelinIGui3dButtonProController 								sender)
			{
				if (_onBackCallback != null)
				{
					_onBackCallback(this);
				}
			};
		}


		{
			// The right title button repeats the left one's setup with the more icon, and its
			// click raises onOptionsCallback.
			syvelinIGui3dButtonProController		syvelinButtonController = _titleBar.buttonRight;
			syvelinButtonController.item.isActive = true;
			syvelinButtonController.toggle = false;
			Vector4 		vUV = syvelin.Unity.Gui.System.skin.icons.Get("more");
			syvelinButtonController.item.mesh.textureSize = new Vector3(vUV.x, vUV.y);
			syvelinButtonController.item.mesh.textureOffset = new Vector3(vUV.z, vUV.w);
			syvelinButtonController.item.mesh.scale = new Vector3(0.5f, 0.5f);
			syvelinButtonController.onGfxStateCallback = delegate(
				syvelinIGui3dButtonProController 								sender,
				syvelinGui3dButtonProController.EGfxState 						eState)
			{
				switch (eState)
				{
				case syvelinGui3dButtonProController.EGfxState.Selected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
					break;
				
				case syvelinGui3dButtonProController.EGfxState.LongDown:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
					sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
					sender.text.Update();
					break;

				case syvelinGui3dButtonProController.EGfxState.NotSelected:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					break;

				case syvelinGui3dButtonProController.EGfxState.Disable:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
					sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					break;
				}
			};
			syvelinButtonController.onClickedCallback = delegate(
				syvelinIGui3dButtonProController 								sender)
			{
				if (_onOptionsCallback != null)
				{
					_onOptionsCallback(this);
				}
			};
		}

		_yearCalendar = syvelin.Unity.Gui.System.CreateYearCalendar();
		_yearCalendar.item.name = "_yearCalendar";
		_yearCalendar.item.transform.parent = oObj.transform;
		_yearCalendar.item.transform.localPosition = vP;
		
		// The calendar's own background and title bar meshes are marked empty, and bottomTitleBar
		// is switched on.
		_yearCalendar.item.mesh.isEmpty = true;
		_yearCalendar.titleBar.item.mesh.isEmpty = true;
		_yearCalendar.bottomTitleBar = true;
		// Day drawing and day selection are routed into this controller, which decides colours and
		// assignments from _mapDays.
		_yearCalendar.onGfxStateCallback = onGfxCalendar;
		_yearCalendar.onDaySelectedCallback = onCalendarDaySelect;


		_timersTab = syvelin.Unity.Gui.System.CreateTab();
		// Tab strip in Rotate mode; its change and interaction events drive the calendar redraw
		// and the shadow buttons.
		_timersTab.mode = syvelinGui3dTabProController.EMode.Rotate;
		_timersTab.item.name = "_timersTab";
		_timersTab.item.transform.parent = oObj.transform;
		_timersTab.item.transform.localPosition = vP;
		_timersTab.item.mesh.color = Color.black;
		_timersTab.item.mesh.texture = null;
		_timersTab.onChangedCallback += onTabChanged;
		_timersTab.onInteractStartCallback += onTabInteractStart;
		_timersTab.onInteractCallback += onTabInteract;
		_timersTab.onInteractEndCallback += onTabInteractEnd;

		// Shadow buttons start inactive, input-free and with empty meshes; onGfxShadowState styles
		// them in every state.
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


		// Parented to the tab strip so they move with it.
		_timerShadow0.item.transform.parent = _timersTab.item.transform;
		_timerShadow0.item.transform.localPosition = vP;
		_timerShadow1.item.transform.parent = _timersTab.item.transform;
		_timerShadow1.item.transform.localPosition = vP;
	}

	public void 								onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	private void 								onScreenChanged(
		float 										screenWidth, 
		float 										screenHeight)
	{
		update_presentation();
		// Unlike Update, layout runs here before the tab strip is stepped.
		_timersTab.Update();
	}

	private void 								onLayerChanged(
		GameObject 									oObj,
		int 										previousLayer)
	{	
		// Pushes the host's layer to each child item and to the text.
		syvelinIGui3dItem 								it;
		it = _titleBar.item;					it.layer = oObj.layer;
		it = _yearCalendar.item;				it.layer = oObj.layer;
		it = _timersTab.item;					it.layer = oObj.layer;
		it = _timerShadow0.item;				it.layer = oObj.layer;
		it = _timerShadow1.item;				it.layer = oObj.layer;
		_textItem.gameObject.layer = oObj.layer;
	}

	private void 								onSizeChanged(
		syvelinIGui3dItem 								oObj,
		Vector3 									newSize,
		Vector3 									previousSize)
	{
		update_presentation();
	}

	private void 								onTransparencyChanged(
		float 										transparency)
	{	
		syvelinIGui3dItem 							it;
		it = _titleBar.item; 					it.transparency = transparency;
		it = _yearCalendar.item;				it.transparency = transparency;
		it = _timersTab.item;					it.transparency = transparency;
		it = _timerShadow0.item;				it.transparency = transparency;
		it = _timerShadow1.item;				it.transparency = transparency;

		_textItem.transparency = transparency;
	}

	private void 								onGfxShadowState(
		syvelinIGui3dButtonProController 				sender,
		syvelinGui3dButtonProController.EGfxState 		eState)
	{
		// Ignores eState: shadows always take the selected background colour and the selected icon
		// texture.
		sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
		sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
	}

	/// <summary>
	/// indices, positions and rotations are read at entries 0 and 1, one per shadow; an index of -1
	/// hides that shadow. Each shadow's world x becomes the reported position while y and z stay.
	/// Rotation is applied as given, and both moves use a zero time argument.
	/// </summary>
	private void 								onTabInteractStart(
		syvelinIGui3dTabProController 					sender, 
		int[] 										indices, 
		float[] 									deltas, 
		float[] 									positions, 
		Quaternion[] 								rotations)
	{

		_timerShadow0.item.isActive = indices[0] == -1 ? false : true;
		_timerShadow1.item.isActive = indices[1] == -1 ? false : true;
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);

		Vector3 			vPos;

		vPos = _timerShadow0.item.transform.position;
		vPos.x = positions[0];
		_timerShadow0.item.TranslateInTime(vPos, 0.0f);
		_timerShadow0.item.RotateInTime(rotations[0], 0.0f);

		vPos = _timerShadow1.item.transform.position;
		vPos.x = positions[1];
		_timerShadow1.item.TranslateInTime(vPos, 0.0f);
		_timerShadow1.item.RotateInTime(rotations[1], 0.0f);
	}

	/// <summary>
	/// Repeats the start handling on every interaction step so the shadows keep following the tabs.
	/// </summary>
	private void 								onTabInteract(
		syvelinIGui3dTabProController 					sender, 
		int[] 												indices, 
		float[] 											deltas, 
		float[] 											positions, 
		Quaternion[] 										rotations)
	{
		_timerShadow0.item.isActive = indices[0] == -1 ? false : true;
		_timerShadow1.item.isActive = indices[1] == -1 ? false : true;
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);

		Vector3 			vPos;

		vPos = _timerShadow0.item.transform.position;
		vPos.x = positions[0];
		_timerShadow0.item.TranslateInTime(vPos, 0.0f);
		_timerShadow0.item.RotateInTime(rotations[0], 0.0f);

		vPos = _timerShadow1.item.transform.position;
		vPos.x = positions[1];
		_timerShadow1.item.TranslateInTime(vPos, 0.0f);
		_timerShadow1.item.RotateInTime(rotations[1], 0.0f);
	}

	/// <summary>
	/// Same visibility and label update, but a visible shadow moves to its final x and rotation
	/// with a 0.5 time argument, while a hidden one is set directly on its transform.
	/// </summary>
	private void 								onTabInteractEnd(
		syvelinIGui3dTabProController 					sender, 
		int[] 										indices, 
		float[] 									deltas, 
		float[] 									positions, 
		Quaternion[] 								rotations)
	{
		_timerShadow0.item.isActive = indices[0] == -1 ? false : true;
		_timerShadow1.item.isActive = indices[1] == -1 ? false : true;
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);

		Vector3 			vPos;

		vPos = _timerShadow0.item.transform.position;
		if (_timerShadow0.item.isActive)
		{
			vPos.x = positions[0];
			_timerShadow0.item.TranslateInTime(vPos, 0.5f);
			_timerShadow0.item.RotateInTime(rotations[0], 0.5f);
		}
		else
		{
			vPos.x = positions[0];
			_timerShadow0.item.transform.position = vPos;
			_timerShadow0.item.transform.rotation = rotations[0];
		}

		vPos = _timerShadow1.item.transform.position;
		if (_timerShadow1.item.isActive)
		{
			vPos.x = positions[1];
			_timerShadow1.item.TranslateInTime(vPos, 0.5f);
			_timerShadow1.item.RotateInTime(rotations[1], 0.5f);
		}
		else
		{
			vPos.x = positions[1];
			_timerShadow1.item.transform.position = vPos;
			_timerShadow1.item.transform.rotation = rotations[1];
		}
	}

	/// <summary>
	/// Raises onTimerCallback first, then redraws the calendar so onGfxCalendar recolours every day
	/// for the new current timer.
	/// </summary>
	private void 								onTabChanged(
		syvelinIGui3dTabProController 					sender)
	{
		if (_onTimerCallback != null)
		{
			_onTimerCallback(this);
		}

		_yearCalendar.Draw();
	}

	/// <summary>
	/// Maps each day key in yyyyMMdd form to a timer id; a day absent from the map is free.
	/// </summary>
	private Dictionary<string, int> 			_mapDays = new Dictionary<string, int>();
	/// <summary>
	/// Toggles the tapped day for the current timer: a free day is assigned, a day held by another
	/// timer is reassigned, and a day already held by the current timer is freed. With current id
	/// 1, a day held by 2 becomes 1, and tapping it again removes it. The calendar is not redrawn
	/// here.
	/// </summary>
	private void 								onCalendarDaySelect(
		syvelinIGui3dYearCalendarProController 			sender,
		syvelinIGui3dButtonProController 				button)
	{
		string 												t = sender.selectedDate.ToString("yyyyMMdd");
		if (_mapDays.ContainsKey(t))
		{
			if (_mapDays[t] != _timersTab.currentID)
				_mapDays[t] = _timersTab.currentID;
			else
				_mapDays.Remove (t);
		}
		else
		{
			_mapDays.Add(t, _timersTab.currentID);
		}

	}

	/// <summary>
	/// Called for each day button; eState is not consulted, so the look depends only on the map and
	/// on isTodayDay.
	/// </summary>
	private void 								onGfxCalendar(
		syvelinIGui3dYearCalendarProController 			sender, 
		bool 										isTodayDay, 
		System.DateTime 							date, 
		syvelinIGui3dButtonProController 				button,
		syvelinGui3dButtonProController.EGfxState 		eState)
	{
		int 				currentID = _timersTab.currentID;
		string 				t = date.ToString("yyyyMMdd");

		// Assigned days get an opaque background, in the selected colour for the current timer or
		// the disabled colour for another timer, with selected text in both cases; free days get a
		// transparent background and plain text.
		if (_mapDays.ContainsKey(t))
		{
			button.item.mesh.isTrasparent = false;
			if (_mapDays[t] != currentID)
			{
					button.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;

					button.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
			}
			else
			{
					button.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;

					button.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
			}

		}
		else
		{
			button.item.mesh.isTrasparent = true;

			button.text.color = syvelin.Unity.Gui.System.skin.textColor;
		}

		// Today is drawn bold in the alert colour, overriding the text colour chosen above.
		if (isTodayDay)
		{
			button.text.fontStyle = FontStyle.Bold;
			button.text.color = syvelin.Unity.Gui.System.skin.alertColor;
		}
		else
		{
			button.text.fontStyle = FontStyle.Normal;
		}

		// Applies the text colour and style changes.
		button.text.Update();
	}



	/// <summary>
	/// Stacks the children downward, each as wide as the base: a title bar of height h =
	/// titelBarHeight at y 0, the calendar below it taking the base height minus two bars, and the
	/// tab strip below that with height h. With base height 10 and h 1, the title bar sits at y 0
	/// with height 1, the calendar at y -1 with height 8, and the tab strip at y -9 with height 1.
	/// </summary>
	private void 			update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		Vector3 			vS = _baseItem.size;
		Vector3 			vP;

		// Starting from the text's position carries its z to all three children.
		vP = _textItem.gameObject.transform.localPosition;
		vP.x = 0.0f;
		vP.y = 0.0f;

		vS.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
		_titleBar.item.size = vS;
		_titleBar.item.transform.localPosition = vP;

		vP.y -= vS.y;
		vS.y = (_baseItem.size.y - vS.y - syvelin.Unity.Gui.System.skin.titelBarHeight);
		_yearCalendar.item.size = vS;
		_yearCalendar.item.transform.localPosition = vP;

		vP.y -= vS.y;
		vS.y = syvelin.Unity.Gui.System.skin.titelBarHeight;
		_timersTab.item.size = vS;
		_timersTab.item.transform.localPosition = vP;

		// Both shadows take the tab strip's visibleSize.
		_timerShadow0.item.size = _timersTab.visibleSize;
		_timerShadow1.item.size = _timersTab.visibleSize;
	}
}
