/*
 * Drives a 3D button that shows a temperature reading and opens a clima widget when clicked. Awake
 * connects the data callbacks of nine parameter controllers, takes the button controller from the
 * syvelinGui3dButton on the same object, creates the widget and a background button behind it, and
 * subscribes to the component GUI's view callback. Only the temperature handler changes anything:
 * it writes the button text. refresh_status chooses between two looks. While any controller in use
 * awaits a response it shows a dimmed waiting look; otherwise refresh_gui applies the graphic
 * state and the visibility rules from __componentGui.
 */
using syvelin;
using UnityEngine;
using syvelin.Eden;
using syvelin.Unity;


namespace syvelin
{
	public class syvelinEdenWThermostat : MonoBehaviour
	{
		/// <summary>
		/// The nine controllers are created with the component so that Awake can subscribe to them
		/// before any data arrives. The getters hand out these same instances for callers to
		/// configure, and get_waiting_response skips any controller whose uid is still 0.
		/// </summary>
		private syvelinEdenParameterController __edenTemperature = new syvelinEdenParameterController();
		public syvelinEdenParameterController edenTemperature { get { return __edenTemperature; } }

		private syvelinEdenParameterController __edenSetPoint = new syvelinEdenParameterController();
		public syvelinEdenParameterController edenSetPoint { get { return __edenSetPoint; } }

		private syvelinEdenParameterController __edenTimedThermostat = new syvelinEdenParameterController();
		public syvelinEdenParameterController edenTimedThermostat { get { return __edenTimedThermostat; } }

		private syvelinEdenParameterController __edenSeason = new syvelinEdenParameterController();
		public syvelinEdenParameterController edenSeason { get { return __edenSeason; } }

		private syvelinEdenParameterController __edenFanSpeed = new syvelinEdenParameterController();
		public syvelinEdenParameterController edenFanSpeed { get { return __edenFanSpeed; } }

		private syvelinEdenParameterController __edenMode = new syvelinEdenParameterController();
		public syvelinEdenParameterController edenMode { get { return __edenMode; } }

		private syvelinEdenParameterController __edenWorkStatus = new syvelinEdenParameterController();
		public syvelinEdenParameterController edenWorkStatus { get { return __edenWorkStatus; } }

		private syvelinEdenParameterController __edenSpeed = new syvelinEdenParameterController();
		public syvelinEdenParameterController edenSpeed { get { return __edenSpeed; } }

		private syvelinEdenParameterController __edenHumidity = new syvelinEdenParameterController();
		public syvelinEdenParameterController edenHumidity { get { return __edenHumidity; } }

		/// <summary>
		/// Holds the view mode, hide, interactive, read-only and circle settings that every refresh
		/// reads; outside code reaches it only through its interface.
		/// </summary>
		private syvelinEdenConponentGui __componentGui = new syvelinEdenConponentGui();
		public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return __componentGui; } }

		private syvelinIGui3dButtonController _background;
		private syvelinIGui3dButtonController _btn;
		private syvelinIGui3dClimaController _widget;

		public syvelinIGui3dClimaController widget { get { return _widget; } }

		/// <summary>
		/// Mesh graphic state index used by refresh_gui; it starts at the default of 0.
		/// </summary>
		private byte _guiState;

		#region MonoBehaviour methods

		private void Awake()
		{
			// Turns off Unity's OnGUI layout pass for this behaviour, since it draws through 3D
			// GUI items.
			useGUILayout = false;

			syvelinEdenParameterController uEdenTemperature = __edenTemperature;
			// Each controller's data frames go to a handler of their own. Subscribing in Awake
			// means the handlers are in place before Start runs the first refresh.
			uEdenTemperature.onDataCallback += syvelin_eden_OnDataTemperature;

			syvelinEdenParameterController uEdenSetPoint = __edenSetPoint;
			uEdenSetPoint.onDataCallback += syvelin_eden_OnDataSetPoint;

			syvelinEdenParameterController uEdenTimedThermostat = __edenTimedThermostat;
			uEdenTimedThermostat.onDataCallback += syvelin_eden_OnDataTimedThermostat;

			syvelinEdenParameterController uEdenSeason = __edenSeason;
			uEdenSeason.onDataCallback += syvelin_eden_OnDataSeason;

			syvelinEdenParameterController uEdenFanSpeed = __edenFanSpeed;
			uEdenFanSpeed.onDataCallback += syvelin_eden_OnDataFanSpeed;

			syvelinEdenParameterController uEdenMode = __edenMode;
			uEdenMode.onDataCallback += syvelin_eden_OnDataMode;

			syvelinEdenParameterController uEdenWorkStatus = __edenWorkStatus;
			uEdenWorkStatus.onDataCallback += syvelin_eden_OnDataWorkStatus;

			syvelinEdenParameterController uEdenSpeed = __edenSpeed;
			uEdenSpeed.onDataCallback += syvelin_eden_OnDataSpeed;

			syvelinEdenParameterController uEdenHumidity = __edenHumidity;
			uEdenHumidity.onDataCallback += syvelin_eden_OnDataHumidity;

			// Needs a syvelinGui3dButton on the same GameObject; without one, GetComponent returns
			// null and the next line throws.
			_btn = GetComponent<syvelinGui3dButton>().syvelinController;
			_btn.onClickedCallback += syvelin_onButtonClicked;
			// The text is 1.5 times the system font size and centred with no offset; Update
			// applies these settings.
			_btn.text.fontSize = syvelinGui3dSystem.fontSize * 1.5f;
			_btn.text.offset = Vector3.zero;
			_btn.text.anchor = TextAnchor.MiddleCenter;
			_btn.text.Update();

			// The widget is parented to this object but placed in world space one unit further
			// along z than the main camera, then hidden until a click shows it.
			_widget = syvelinGui3dSystem.Create3dClima().syvelinController;
			_widget.item.transform.parent = this.transform;
			_widget.item.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
			_widget.Update();
			_widget.item.isActive = false;

			//oBackground------------------------------------------------------
			_background = syvelinGui3dSystem.Create3dButton().syvelinController;
			_background.item.gameObject.name = "_background";
			_background.item.transform.parent = this.transform;
			// The background sits 0.01 behind the button on local z so it draws under it, and it
			// never takes input.
			_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
			_background.item.isInteractive = false;
			_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
			_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

			syvelinIGui3dItem uBtn = _btn.item;
			// Keeps the background the same size as the button each time the button resizes.
			uBtn.onSizeChangedCallback += delegate (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
			{
				_background.item.size = newSize;
			};
			// Stays hidden until refresh_gui activates it when enableCircle is set.
			_background.item.isActive = false;
			//-----------------------------------------------------------------

			syvelinEdenConponentGui oConponentGui = __componentGui;
			// When a view parameter changes, its value updates the hide and interactive flags, and
			// refresh_status then redraws with either the waiting look or the normal one.
			oConponentGui.onViewCallback += delegate (uint prmID, System.Object value)
			{
				__componentGui.SetHideData(prmID, value);
				__componentGui.SetInteractiveData(prmID, value);

				refresh_status();
			};
		}

		private void Start()
		{
			// Start runs after Awake, so the widget, background and button settings already exist
			// when the first graphic state is applied.
			refresh_gui();
		}

		#endregion

		/// <summary>
		/// When shown, the widget is rescaled to cancel its parents' scale, sized 1.5 by 1.5,
		/// centred on screen at world z 0, and placed in a modal region whose lost-focus callback
		/// hides it again. The blurred background is set whether the widget is shown or hidden.
		/// </summary>
		private void syvelin_show_widget(bool bShow = true)
		{
			_widget.item.isActive = bShow;
			if (bShow)
			{
				Vector3 lossyScale = _widget.item.transform.lossyScale;
				Vector3 localScale = _widget.item.transform.localScale;
				// Dividing local scale by lossy scale cancels inherited scaling. For example, with
				// local scale 1 under a parent of scale 2 the lossy scale is 2, so local scale
				// becomes 0.5 and the world scale ends at 1.
				localScale.x /= lossyScale.x;
				localScale.y /= lossyScale.y;
				localScale.z /= lossyScale.z;

				_widget.item.transform.localScale = localScale;

				_widget.item.size = new Vector3(1.5f, 1.5f, 0);
				_widget.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				Vector3 v = _widget.item.transform.position;
				// Only x and y are kept from the alignment; the world z is pinned to 0.
				v.z = 0;
				_widget.item.transform.position = v;
				_widget.Update();
				syvelinGui3dSystem.ShowModalRegionUnder(_widget.item, true, false, syvelin_on_lost_focus);
			}
			syvelinGui3dSystem.SetBlurredBackground(_widget.item);
		}

		/// <summary>
		/// Called by the modal region when the widget loses focus. It hides the widget and restores
		/// the button's normal look.
		/// </summary>
		private void syvelin_on_lost_focus()
		{
			syvelin_show_widget(false);
			refresh_gui();
		}

		private void syvelin_onButtonClicked(syvelinIGui3dButtonController oBtn)
		{
			// Clicks on a read-only component do nothing. Visible, ForcedVisible and Hidden all
			// open the widget; any other view mode leaves it closed.
			if (__componentGui.readOnly) return;

			switch (__componentGui.viewMode)
			{
				case syvelinEEdenConponentGuiViewMode.Visible:
				case syvelinEEdenConponentGuiViewMode.ForcedVisible:
				case syvelinEEdenConponentGuiViewMode.Hidden:
				syvelin_show_widget(true);
				break;
			}
		}

		#region eden methods

		/// <summary>
		/// An empty string clears the text and the literal n.d. is shown as it is. Any other string
		/// keeps its first two characters plus a degree sign, so 21.5 becomes 21°.
		/// </summary>
		private void syvelin_eden_OnDataTemperature(syvelin.Eden.IFrame iFrame)
		{
			_btn.text.anchor = TextAnchor.MiddleCenter;
			string curr = iFrame.GetAsString();
			if (string.IsNullOrEmpty(curr))
			{
				_btn.text.text = "";
			}
			else
			{
				if (curr == "n.d.") _btn.text.text = curr;
				else _btn.text.text = curr.Substring(0, 2) + "°";
			}

			_btn.text.Update();
		}

		private void syvelin_eden_OnDataSetPoint(syvelin.Eden.IFrame iFrame)
		{
		}

		private void syvelin_eden_OnDataTimedThermostat(syvelin.Eden.IFrame iFrame)
		{

		}

		private void syvelin_eden_OnDataSeason(syvelin.Eden.IFrame iFrame)
		{

		}

		private void syvelin_eden_OnDataFanSpeed(syvelin.Eden.IFrame iFrame)
		{

		}

		private void syvelin_eden_OnDataMode(syvelin.Eden.IFrame iFrame)
		{

		}

		private void syvelin_eden_OnDataWorkStatus(syvelin.Eden.IFrame iFrame)
		{

		}

		private void syvelin_eden_OnDataSpeed(syvelin.Eden.IFrame iFrame)
		{

		}

		private void syvelin_eden_OnDataHumidity(syvelin.Eden.IFrame iFrame)
		{

		}

		/// <summary>
		/// Checks the controllers in declaration order and returns the first one with a non-zero
		/// uid that is waiting for a response, or null if none is; controllers whose uid is 0 are
		/// skipped.
		/// </summary>
		private syvelinEdenParameterController get_waiting_response()
		{
			if (__edenTemperature.uid != 0 && __edenTemperature.waitingResponse) return __edenTemperature;
			if (__edenSetPoint.uid != 0 && __edenSetPoint.waitingResponse) return __edenSetPoint;
			if (__edenTimedThermostat.uid != 0 && __edenTimedThermostat.waitingResponse) return __edenTimedThermostat;
			if (__edenSeason.uid != 0 && __edenSeason.waitingResponse) return __edenSeason;
			if (__edenFanSpeed.uid != 0 && __edenFanSpeed.waitingResponse) return __edenFanSpeed;
			if (__edenMode.uid != 0 && __edenMode.waitingResponse) return __edenMode;
			if (__edenWorkStatus.uid != 0 && __edenWorkStatus.waitingResponse) return __edenWorkStatus;
			if (__edenSpeed.uid != 0 && __edenSpeed.waitingResponse) return __edenSpeed;
			if (__edenHumidity.uid != 0 && __edenHumidity.waitingResponse) return __edenHumidity;

			return null;
		}

		/// <summary>
		/// Keeps the RGB of the button's current colour and sets alpha to 0.25. It then applies the
		/// same visibility rules as refresh_gui, so a non-interactive button ends with the disabled
		/// text colour instead of the dimmed one.
		/// </summary>
		private void waiting_state()
		{
			Color color = _btn.item.mesh.color;
			color.a = 0.25f;
			_btn.item.mesh.color = color;

			switch (__componentGui.viewMode)
			{
				case syvelinEEdenConponentGuiViewMode.Hidden:
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
				break;

				default:
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = __componentGui.isHide;
				_btn.item.isInteractive = __componentGui.isInteractive;

				if (!__componentGui.isInteractive) _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				break;
			}

		}

		/// <summary>
		/// When the mesh has state _guiState, that state is applied. With enableCircle on, the
		/// background is shown in the state's colour at the skin background's alpha and the button
		/// turns white. The visibility switch below runs even when the state is missing.
		/// </summary>
		void refresh_gui()
		{
			int state = _guiState;

			syvelinGui3dMeshGraphicState graphicState = _btn.item.mesh.GetGraphicState(state);
			if (graphicState != null)
			{
				_btn.item.mesh.SetGraphicState(state);

				_background.item.isActive = __componentGui.enableCircle;

				if (__componentGui.enableCircle)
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

			// Hidden mode makes both meshes transparent and skips the interactivity update, so the
			// button keeps its previous isInteractive value.
			switch (__componentGui.viewMode)
			{
				case syvelinEEdenConponentGuiViewMode.Hidden:
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
				break;

				default:
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = __componentGui.isHide;
				_btn.item.isInteractive = __componentGui.isInteractive;

				if (!__componentGui.isInteractive) _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				break;
			}
		}

		/// <summary>
		/// A waiting controller takes priority: the dimmed look is shown and refresh_gui is
		/// skipped. The normal look returns only on a later call made when no controller is
		/// waiting.
		/// </summary>
		private void refresh_status()
		{
			syvelinEdenParameterController oWaitingResponse = get_waiting_response();
			if (oWaitingResponse != null)
			{
				waiting_state();

				return;
			}

			refresh_gui();
		}

		#endregion
	}
}
