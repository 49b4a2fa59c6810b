/*
 * Turns a 3D button into a dimmer control bound to two parameter controllers, one for the on/off
 * switch and one for intensity. Clicking the button opens a dimmer widget in a modal region.
 * Switch changes and the end of an intensity drag are sent through the controllers and, when a
 * recorder is set and recording, logged under the controller's uid. Incoming data frames update
 * the widget, after which refresh_status picks a look. While a response is pending it restores a
 * look saved in the component GUI; otherwise it copies the selected switch button's texture and
 * colour onto the main button.
 */
using syvelin.Eden;
using syvelin.Unity;

using UnityEngine;

namespace syvelin
{
	public class syvelinEdenWidgetDimmer : MonoBehaviour
	{
		#region fields

		/// <summary>
		/// Optional and set from outside; each use checks it for null and for isRecording.
		/// </summary>
		private syvelin.syvelinIRecorder _recorder;

		private syvelinEdenParameterController _edenControllerSwitch = new syvelinEdenParameterController();
		public syvelinIEdenParameterController syvelinIEdenParameterControllerSwitch { get { return _edenControllerSwitch; } }

		private syvelinEdenParameterController _edenControllerIntensity = new syvelinEdenParameterController();
		public syvelinIEdenParameterController syvelinIEdenParameterControllerIntensity { get { return _edenControllerIntensity; } }

		private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

		private syvelinGui3dButton _background;

		private syvelinGui3dButton _btn;
		private syvelinGui3dDimmer _dimmer;
		/// <summary>
		/// The dimmer's controller, cached in Awake; handlers and refresh_gui read selectedSwitch
		/// and intensity from it.
		/// </summary>
		private syvelinGui3dDimmerController _controller;

		#endregion fields

		#region set/get methods

		public syvelin.syvelinIRecorder syvelinIRecorder { set { _recorder = value; } }
		public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }
		/// <summary>
		/// Throws if read before Awake has created the dimmer.
		/// </summary>
		public syvelinIGui3dDimmerController syvelinIGui3dDimmerController { get { return _dimmer.syvelinController; } }

		#endregion set/get methods

		#region nested types

		/// <summary>
		/// Snapshot of the button's look, built by syvelin_OnSaveCurrentState and reapplied by
		/// waiting_state. waiting_state reads isColored to decide whether the Eve skin background
		/// takes the saved colour.
		/// </summary>
		public class State
		{
			public bool isColored;
			public Texture2D texture;
			public Vector2 textureOffset = Vector2.zero;
			public Vector2 textureSize = Vector2.zero;
			public Color color = Color.white;
			public Color textColor = Color.white;
		}

		#endregion nested types

		#region MonoBehaviour methods

		private void Awake()
		{
			useGUILayout = false;

			syvelinEdenParameterController uEdenControllerSwitch = _edenControllerSwitch;
			uEdenControllerSwitch.onDataCallback += syvelin_eden_switch_OnData;

			syvelinEdenParameterController uEdenControllerIntensity = _edenControllerIntensity;
			uEdenControllerIntensity.onDataCallback += syvelin_eden_intensity_OnData;

			//-----------------------------------------------------------------

			_btn = GetComponent<syvelinGui3dButton>();
			syvelinSelectionCallbacks uSelCBs = _btn.syvelinController.item.selectionCallbacks;
			// Clicks arrive through the item's selection callbacks.
			uSelCBs.onClickedCallback += syvelin_OnClicked;

			//------------------------------------------------------------------

			syvelinEdenConponentGui oCmp = _componentGui;
			// Lets the component GUI capture the button's current look when it needs to.
			oCmp.onSaveCurrentStateCallback += syvelin_OnSaveCurrentState;

			//------------------------------------------------------------------

			_dimmer = syvelinGui3dSystem.Create3dDimmer();
			_dimmer.transform.parent = this.transform;
			// Placed in world space one unit further along z than the main camera, then kept
			// inactive until a click.
			_dimmer.transform.position = new Vector3(0, 0, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1);
			_controller = _dimmer.syvelinController;

			syvelinGui3dDimmerController uDimmerC = _controller;
			uDimmerC.onSwitchChanged += syvelin_OnSwitchChanged;
			uDimmerC.onIntensityChangedEnd += syvelin_OnIntensityEnd;
			// Puts the dimmer on the same layer as the button.
			_controller.item.layer = _btn.syvelinController.item.layer;

			// Intensity starts at 0 until an incoming intensity frame replaces it.
			_controller.intensity.value = 0.0f;
			_controller.Update();

			_dimmer.gameObject.SetActive(false);

			//oBackground------------------------------------------------------

			_background = syvelinGui3dSystem.Create3dButton();
			_background.name = "_background";
			_background.transform.parent = this.transform;
			// The background sits 0.01 behind the button on local z, takes no input and follows
			// the button's size through the callback below.
			_background.transform.localPosition = new Vector3(0, 0, 0.01f);

			syvelinIGui3dButtonController _oCtrl = _background.syvelinController;
			_oCtrl.item.isInteractive = false;
			_oCtrl.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
			_oCtrl.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

			syvelinIGui3dItem uBtn = _btn.syvelinController.item;
			uBtn.onSizeChangedCallback += delegate (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
			{
				_oCtrl.item.size = newSize;
			};

			// The Quadera skin hides the background circle.
			if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
			{
				_background.syvelinController.item.isActive = false;
			}

			//-----------------------------------------------------------------

			syvelinEdenConponentGui oConponentGui = _componentGui;
			// A view parameter change updates the hide and interactive flags, and refresh_status
			// then redraws.
			oConponentGui.onViewCallback += delegate (uint prmID, System.Object value)
			{
				_componentGui.SetHideData(prmID, value);
				_componentGui.SetInteractiveData(prmID, value);

				refresh_status();
			};
		}

		private void Start()
		{
		}

		private void Update()
		{

		}

		private void OnEnable()
		{
			// OnEnable runs after Awake and again on each re-enable, so the look is re-evaluated
			// every time the component becomes active.
			refresh_status();
		}

		private void OnDisable()
		{

		}

		#endregion

		private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
		{
            // Opens the widget with no read-only or view-mode check, then blurs the background
            // behind the dimmer.
            syvelin_show_widget(true);
            syvelinGui3dSystem.SetBlurredBackground(_controller.item);
		}

		private void syvelin_OnSwitchChanged(byte value)
		{
			// The byte argument is not used; the value sent and recorded is the widget's
			// selectedSwitch. refresh_status runs right after sending, so the button reflects the
			// waitingResponse state the send leaves.
			_edenControllerSwitch.SendValue(_controller.selectedSwitch);
			
			refresh_status();

			if (_recorder != null && _recorder.isRecording) _recorder.Add(_edenControllerSwitch.uid, _controller.selectedSwitch.ToString());
		}

		private void syvelin_OnIntensityEnd(float value)
		{
			// Sent only when a drag ends, not on every change. The recorder stores
			// float.ToString(), which formats with the current culture.
			_edenControllerIntensity.SendValue(value);
			
			refresh_status();

			if (_recorder != null && _recorder.isRecording) _recorder.Add(_edenControllerIntensity.uid, value.ToString());
		}

		#region eden methods

		private void syvelin_eden_switch_OnData(syvelin.Eden.IFrame iFrame)
		{
			// The incoming byte becomes the selected switch; refresh_gui treats 0 as off and any
			// other value as on.
			byte switchValue = iFrame.GetAsUChar();

			_controller.selectedSwitch = switchValue;
			
			refresh_status();
		}

		private void syvelin_eden_intensity_OnData(syvelin.Eden.IFrame iFrame)
		{
			float uIntensity = iFrame.GetAsFloat();

			_controller.intensity.value = uIntensity;
			
			refresh_status();
		}

		/// <summary>
		/// The id is ignored. Each call captures the button's current texture region, texture,
		/// colour and text colour.
		/// </summary>
		private State syvelin_OnSaveCurrentState(int id)
		{
			State uOutput = new State
			{
				textureOffset = _btn.syvelinController.item.mesh.textureOffset
				, textureSize = _btn.syvelinController.item.mesh.textureSize
				, texture = _btn.syvelinController.item.mesh.texture
				, color = _btn.syvelinController.item.mesh.color
				, textColor = _btn.syvelinController.text.color
			};

			return uOutput;
		}

		private void syvelin_show_widget(bool bShow = true)
		{
			if (bShow)
			{
				// As in the other widgets, dividing local scale by lossy scale cancels the
				// parents' scale. The dimmer is then centred on screen, pinned to world z 0 and
				// wrapped in a modal region that hides it on lost focus.
				_dimmer.gameObject.SetActive(bShow);

				Vector3 _lossyScale = _controller.item.transform.lossyScale;
				Vector3 _localScale = _controller.item.transform.localScale;
				_localScale.x /= _lossyScale.x;
				_localScale.y /= _lossyScale.y;
				_localScale.z /= _lossyScale.z;

				_controller.item.transform.localScale = _localScale;

				_controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

				Vector3 v = _controller.item.transform.position;
				v.z = 0;
				_controller.item.transform.position = v;

				syvelinGui3dSystem.ShowModalRegionUnder(_controller.item, true, false, syvelin_OnLostFocus);
			}
			else _dimmer.gameObject.SetActive(bShow);
		}

		private void syvelin_OnLostFocus()
		{
			syvelin_show_widget(false);

			refresh_gui();
		}

		private void waiting_state()
		{
			// Restores the look saved by syvelin_OnSaveCurrentState under id 0. If nothing is
			// saved, only the visibility rules apply.
			State uState = (State)_componentGui.GetState(0);
			if (uState != null)
			{
				_btn.syvelinController.item.mesh.textureOffset = uState.textureOffset;
				_btn.syvelinController.item.mesh.textureSize = uState.textureSize;
				_btn.syvelinController.item.mesh.texture = uState.texture;
				_btn.syvelinController.item.mesh.color = uState.color;
				_btn.syvelinController.text.color = uState.textColor;
				_btn.syvelinController.text.Update();

				//oBackground------------------------------------------------------
				if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Eve)
				{
					if (uState.isColored)
					{
						_btn.syvelinController.item.mesh.color = Color.white;

						Color color = uState.color;
						_background.syvelinController.item.mesh.color = new Color(color.r, color.g, color.b,
							syvelinGui3dSystem.skin.itemBackgroundColor.a);
					}
					else _background.syvelinController.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}	
			}

			// In Hidden mode both meshes become transparent and interactivity is left as it was.
			// Other modes follow isHide and isInteractive, and a non-interactive button takes the
			// disabled text colour.
			switch (_componentGui.viewMode)
			{
				case syvelinEEdenConponentGuiViewMode.Hidden:
				_btn.syvelinController.item.mesh.isTrasparent = _background.syvelinController.item.mesh.isTrasparent = true;
				break;

				default:
				_btn.syvelinController.item.mesh.isTrasparent = _background.syvelinController.item.mesh.isTrasparent = _componentGui.isHide;
				_btn.syvelinController.item.isInteractive = _componentGui.isInteractive;

				if (!_componentGui.isInteractive) _btn.syvelinController.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				break;
			}
		}

		/// <summary>
		/// Mirrors the widget onto the button. When selectedSwitch is 0 it copies the switchOff
		/// button's texture region, texture and colour; any other value copies switchOn. The
		/// visibility rules are applied afterwards.
		/// </summary>
		void refresh_gui()
		{
			syvelinIGui3dButtonController uSelectedButtonController = null;
			if (_controller.selectedSwitch == 0)
			{
				uSelectedButtonController = _controller.switchOff;
			}
			else
			{
				uSelectedButtonController = _controller.switchOn;
			}

			_btn.syvelinController.item.mesh.textureOffset = uSelectedButtonController.item.mesh.textureOffset;
			_btn.syvelinController.item.mesh.textureSize = uSelectedButtonController.item.mesh.textureSize;
			_btn.syvelinController.item.mesh.texture = uSelectedButtonController.item.mesh.texture;
			_btn.syvelinController.item.mesh.color = uSelectedButtonController.item.mesh.color;
			_btn.syvelinController.text.Update();
			
			switch (_componentGui.viewMode)
			{
				case syvelinEEdenConponentGuiViewMode.Hidden:
				_btn.syvelinController.item.mesh.isTrasparent = _background.syvelinController.item.mesh.isTrasparent = true;
				break;

				default:
				_btn.syvelinController.item.mesh.isTrasparent = _background.syvelinController.item.mesh.isTrasparent = _componentGui.isHide;
				_btn.syvelinController.item.isInteractive = _componentGui.isInteractive;

				if (!_componentGui.isInteractive) _btn.syvelinController.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				break;
			}
		}

		private void refresh_status()
		{
            // A pending response on either controller is enough to show the saved look; otherwise
            // the look follows the switch.
            if (_edenControllerSwitch.waitingResponse
            || _edenControllerIntensity.waitingResponse)
            {
                waiting_state();
                return;
            }

            refresh_gui();
		}

		#endregion eden methods
	}
}
