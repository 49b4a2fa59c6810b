
/*
 * Opens the shared year-timer calendar from a button and keeps it in step with a week-timer
 * calendar supplied from outside. Incoming data strings rebuild that calendar's days. A click
 * loads its timers and days into the shared calendar, and the back callback writes the edited days
 * back and sends the calendar's string form through the parameter controller. refresh_gui applies
 * graphic state 0 and the component GUI's circle and visibility settings.
 */
using System;
using System.Collections.Generic;

using syvelin.Eden;
using syvelin.Unity;

using UnityEngine;

namespace syvelin
{
	public class syvelinEdenYearTimer : MonoBehaviour
	{
		#region fields

		private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();

		public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }

		private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
		public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

		private SceneWeekTimerCollectionCalendar _timerWeekCollectionCalendar;
		/// <summary>
		/// Set from outside. Until it is set, clicks do nothing and incoming data is dropped.
		/// </summary>
		public SceneWeekTimerCollectionCalendar syvelinTimerWeekCollectionCalendar { set { _timerWeekCollectionCalendar = value; } }

		private syvelinIGui3dButtonController _background;
		private syvelinIGui3dButtonController _btn;

		#endregion fields

		#region MonoBehaviour methods

		private void Awake()
		{
			useGUILayout = false;

			syvelinEdenParameterController uEdenController = _edenController;
			uEdenController.onDataCallback += syvelin_onEdenData;

			_btn = GetComponent<syvelinGui3dButton>().syvelinController;
			syvelinSelectionCallbacks uSelCBs = _btn.item.selectionCallbacks;
			uSelCBs.onClickedCallback += syvelin_onClicked;

			//oBackground------------------------------------------------------
			_background = syvelinGui3dSystem.Create3dButton().syvelinController;
			_background.item.gameObject.name = "_background";
			_background.item.transform.parent = this.transform;
			_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
			_background.item.isInteractive = false;
			_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
			_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

            syvelinIGui3dItem uBtn = _btn.item;
            uBtn.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
            {
                _background.item.size = newSize;
            };

            _background.item.isActive = false;
			//-----------------------------------------------------------------

			syvelinEdenConponentGui oConponentGui = _componentGui;
			// A view change updates the hide and interactive flags, then redraws straight away
			// with no waiting-response check.
			oConponentGui.onViewCallback += delegate (uint prmID, System.Object value)
			{
				_componentGui.SetHideData(prmID, value);
				_componentGui.SetInteractiveData(prmID, value);

				refresh_gui();
			};
		}

		// Use this for initialization
		void Start()
		{
			refresh_gui();
		}

		// Update is called once per frame
		void Update()
		{

		}

		#endregion

		private void syvelin_onClicked(syvelinSelectionManager.SelectionData oData)
		{
			// Read-only components ignore clicks.
			if (_componentGui.readOnly) return;

			if (_timerWeekCollectionCalendar == null) return;

			// The calendar is shared, so it is relabelled with this object's name and cleared of
			// old timers, and its minimum is set to the current time.
			syvelinIGui3dYearTimerCalendarProController yTimerC = syvelinGui3dSystem.sharedYearTimerCalendarPro;
			yTimerC.label = this.name;

			yTimerC.RemoveAllTimers();
			yTimerC.calendar.min = System.DateTime.Now;

			//--------------------------------------------
			Dictionary<uint, System.String> timers = _timerWeekCollectionCalendar.GetTimers();
			// indices maps each timer position in the shared calendar to its dictionary key,
			// following the dictionary's enumeration order. For example, if the keys enumerate as
			// 5 then 2, position 0 maps to key 5 and position 1 to key 2.
			uint[] indices = new uint[timers.Count];
			uint i = 0;
			foreach (KeyValuePair<uint, System.String> kv in timers)
			{
				yTimerC.AddTimer(kv.Value);
				indices[i++] = kv.Key;
			}
			//---------------------------------------------

			yTimerC.onBackCallback = delegate (syvelinIGui3dYearTimerCalendarProController sender)
			{
				// Clears all days and rebuilds them from the edited calendar. Each day string is
				// read as four digits of year followed by two of month and two of day; a shorter
				// or non-numeric string throws.
				_timerWeekCollectionCalendar.RemoveAllDays();
				for (int tIdx = 0; tIdx < sender.timersCount; tIdx++)
				{
					System.Collections.Generic.List<System.String> days = sender.GetTimerDays(tIdx);
					for (int dayIdx = 0; dayIdx < days.Count; dayIdx++)
					{
						_timerWeekCollectionCalendar.SetTimerDay(indices[tIdx],
							System.UInt16.Parse(days[dayIdx].Substring(0, 4)),
							System.Byte.Parse(days[dayIdx].Substring(4, 2)),
							System.Byte.Parse(days[dayIdx].Substring(6, 2)));
					}
				}
				// Sends the whole calendar as its string form, then hides the shared calendar.
				_edenController.SendValue(_timerWeekCollectionCalendar.ToString());

				sender.item.Show(false, true);
			};

			//--------------------------------------------

			for (int tIdx = 0; tIdx < _timerWeekCollectionCalendar.timerWeekCount; tIdx++)
			{
				// Requires timerWeekCount to be no greater than the number of timers returned by
				// GetTimers, or indices throws IndexOutOfRangeException.
				List<string> days = _timerWeekCollectionCalendar.GetTimerDays(indices[tIdx]);
				// Uses the same four-two-two digit layout as the back callback.
				for (int dayIdx = 0; dayIdx < days.Count; dayIdx++)
				{
					yTimerC.SetTimerDay(tIdx, System.UInt16.Parse(days[dayIdx].Substring(0, 4)),
									    System.Byte.Parse(days[dayIdx].Substring(4, 2)),
									    System.Byte.Parse(days[dayIdx].Substring(6, 2)));
				}
			}

			//--------------------------------------------
			yTimerC.SelectMonthYear(System.DateTime.Now);

			yTimerC.currentTimer = 0;

			yTimerC.item.size = new Vector3(syvelinGui3dSystem.viewDelta.x, 2, 0);
			yTimerC.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			yTimerC.Update();
			
			yTimerC.item.Show();
		}

		#region eden methods

		private void syvelin_onEdenData(syvelin.Eden.IFrame iFrame)
		{
			// The incoming string rebuilds the calendar's days, using the calendar's JSON day
			// builder.
			if (_timerWeekCollectionCalendar != null) _timerWeekCollectionCalendar.BuildDaysFromJsonData(iFrame.GetAsString());
		}

		void refresh_gui()
		{
			// Always uses graphic state 0. With enableCircle on, the background takes the state's
			// colour at the skin's alpha and the button turns white.
			int state = 0;

			syvelinGui3dMeshGraphicState graphicState = _btn.item.mesh.GetGraphicState(state);
			if (graphicState != null)
			{
				_btn.item.mesh.SetGraphicState(state);

				if (graphicState != null)
				{
					_background.item.isActive = _componentGui.enableCircle;

					if (_componentGui.enableCircle)
					{
						if (graphicState.isColored)
						{
							_btn.item.mesh.color = Color.white;

							Color color = graphicState.color;
							_background.item.mesh.color = new Color(color.r, color.g, color.b,
								syvelinGui3dSystem.skin.itemBackgroundColor.a);
						}
						else _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
					}
				}
			}

			// In Hidden mode both meshes become transparent and interactivity is left unchanged.
			// Other modes follow isHide and isInteractive, and a non-interactive button takes the
			// disabled text colour.
			switch (_componentGui.viewMode)
			{
				case syvelinEEdenConponentGuiViewMode.Hidden:
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
				break;

				default:
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
				_btn.item.isInteractive = _componentGui.isInteractive;

				if (!_componentGui.isInteractive) _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				break;
			}
		}

		#endregion
	}
}
