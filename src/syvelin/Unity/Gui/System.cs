/*
 * Builds and runs a single static GUI runtime on Unity cameras and layers. Init must be called
 * first with a host MonoBehaviour. It adds the system, input and keyboard components to the host,
 * loads the skin, and creates a camera for each layer: main, perspective, popup, dropdown, message
 * box, overlay and safe area. It also creates the shared dropdown list, two full-width
 * click-catcher buttons, the message box, the cursor and the log bar. The Show/Hide methods then
 * switch those cameras on and off, register or unregister them with the main camera's selection
 * manager so they receive raycasts, and reroute the catcher buttons' click callbacks. The Create
 * shortcuts parent new widgets under the host transform on the main layer.
 */
using UnityEngine;

namespace syvelin.Unity.Gui {
	public class System {

		// istance
		public static syvelinIGui3dSkinPro skin { get { return _skin; } }

		// istance
		public static Transform transform { get { return _behaviour.transform; } }

		// dropdown layer
		public static int dropdownLayerID { get { return _dropdownLayerID; } }
		// gui layer
		public static int mainLayerID { get { return _mainLayerID; } }
		// overlay layer
		public static int overlayLayerID { get { return _overlayLayerID; } }
		// gui no blur layer
		public static int mainGuiNoBlurLayerID { get { return _mainGuiNoBlurLayerID; } }
		// 3d gui layer
		public static int perspectiveLayerID { get { return _perspectiveLayerID; } }
		// messagebox layer
		public static int messageBoxLayerID { get { return _messageBoxLayerID; } }
		// safearea layer
		public static int safeAreaLayerID { get { return _safeAreaLayerID; } }


		// 10 pixel in world scene
		public static Vector2 pixelTollerance { get { return _pixelTollerance; } }


		/// <summary>
		/// Bit flags that are OR-ed into the fx argument of Init; a set Blur bit makes Init create
		/// the blur camera.
		/// </summary>
		public enum EFx {
			Blur = 1 << 0,         // blur
		}

		/// <summary>
		/// Chooses how SetLayout combines the orthographic main camera with the perspective camera.
		/// </summary>
		public enum ELayout {
			View2D,
			View3D,
			View3DOver2D
		}

		// maincamera and his mono
		public static syvelinIGui3dOrthogonalCameraProController mainCamera { get { return _mainCamera; } }
		public static syvelinIGui3dPerspectiveCameraProController perspectiveCamera { get { return _perspectiveCamera; } }
		public static syvelinIGui3dCameraBlurProController fxCamera { get { return _fxCamera; } }
		// main camera selection manager
		public static syvelinSelectionManager mainCameraSelectionManager { get { return _mainCameraSelectionManager; } }

		// cursor
		public static syvelinIGui3dEveCursorProController sharedCursor { get { return _sharedCursor; } }
		// logbar
		public static syvelinIGui3dEveLogBarProController logBar { get { return _logBar; } }

		/// <summary>
		/// Only the main camera's background and the perspective camera's activity and depth are
		/// changed; each camera is skipped while it is still null, so calling this before Init only
		/// stores the layout.
		/// </summary>
		public static void SetLayout(ELayout eLayout) {
			_eLayout = eLayout;
			switch (_eLayout) {
				case ELayout.View2D:
					if (_mainCamera != null) {
						// In 2D the perspective camera is switched off entirely, so only the main
						// camera's background and content remain.
						_mainCamera.background.item.isActive = true;
					}
					if (_perspectiveCamera != null) {
						_perspectiveCamera.camera.gameObject.SetActive(false);
					}
					break;
				case ELayout.View3D:
					if (_mainCamera != null) {
						_mainCamera.background.item.isActive = false;
					}
					if (_perspectiveCamera != null) {
						// Unity draws cameras in ascending depth order, so -3 makes the 3D camera
						// draw before a camera at -2; the main background is hidden here so the 3D
						// view is not covered.
						_perspectiveCamera.camera.depth = -3;
						_perspectiveCamera.camera.gameObject.SetActive(true);
					}
					break;
				case ELayout.View3DOver2D:
					if (_mainCamera != null) {
						_mainCamera.background.item.isActive = true;
					}
					if (_perspectiveCamera != null) {
						// Over 2D, the perspective camera's own background is turned off and its
						// depth raised to -2, so its content is drawn on top of the main camera's
						// visible background instead of hiding it.
						_perspectiveCamera.background.item.isActive = false;
						_perspectiveCamera.camera.depth = -2;
						_perspectiveCamera.camera.gameObject.SetActive(true);
					}
					break;
			}
		}



		/// <summary>
		/// Steps run in dependency order: components and skin first, then the main camera and its
		/// selection manager, which every later viewport registers with, then the widgets built
		/// through the Create shortcuts, which need _behaviour. Any exception is caught and
		/// printed, so a failure part-way leaves the later statics null.
		/// </summary>
		public static void Init (MonoBehaviour istance, int frameRate = 60, bool forceDesktopInput = false, syvelinEGui3dSkinPro eSkin = syvelinEGui3dSkinPro.Eve, int fx = 0) 
		{
			try {

				// Releases the skin from an earlier Init before new objects are built, so Init can
				// be called again.
				Term ();

				_behaviour = istance;
				_behaviour.useGUILayout = false;
				GameObject gameObject = _behaviour.gameObject;
				gameObject.isStatic = true;

				syvelinSystem.frameRate = frameRate;
				syvelinSystem.forceDesktopInput = forceDesktopInput;
				_system = gameObject.AddComponent<syvelinSystem> ();
				_hidManager = gameObject.AddComponent<syvelinHIDManager> ();
				_keboardManager = gameObject.AddComponent<syvelinKeyboardManager> ().syvelinController;

				// dpi?
				_pixelTollerance = new Vector2(25,25);
				if (syvelinSystem.dpi > 0) {
					// The tolerance follows screen density: a dpi of 200 gives 200/100*10 = 20 on
					// both axes; without a positive dpi the 25,25 default stays.
					_pixelTollerance.x = _pixelTollerance.y = syvelinSystem.dpi/100*10;
				}

				// skin
				_skin = new syvelinGui3dSkinPro ();
				_skin.Init (eSkin);

				// main camera
				_mainCamera = Factory.CreateOrthographicCameraPro (_behaviour.transform, _mainLayerID, -2).syvelinController;
                // Unity's Camera.main looks cameras up by the MainCamera tag, so this makes the
                // GUI main camera the one it returns.
                _mainCamera.camera.tag = "MainCamera";
				// Every GUI camera adds the no-blur layer to its culling mask, so items moved to
				// that layer are still drawn while the blur camera, which does not include it,
				// leaves them out.
				_mainCamera.camera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_mainCamera.camera.name = "_mainCamera";
				_mainCameraAudioListener = _mainCamera.camera.gameObject.AddComponent<AudioListener> ();
				_mainCamera.background.backgroundColor = _skin.backgroundColor;
				_mainCamera.background.imageColor = _skin.backgroundSceneColor;
				_mainCamera.background.image = _skin.backgroundSceneTexture;

				// ray casting
				_mainCameraSelectionManager = _mainCamera.camera.gameObject.AddComponent<syvelinSelectionManager> ();

				// 3dui gui
				_perspectiveCamera = Factory.CreatePerspectiveCameraPro (_behaviour.transform, _perspectiveLayerID,-3).syvelinController;
				_perspectiveCamera.camera.name = "_perspectiveCamera";
				// Putting the camera object itself on the perspective layer keeps it out of the
				// other cameras' masks.
				_perspectiveCamera.camera.gameObject.layer = _perspectiveLayerID;
				_perspectiveCamera.camera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_perspectiveCamera.background.backgroundColor = _skin.backgroundColor;
				_perspectiveCamera.background.imageColor = _skin.backgroundSceneColor;
				_perspectiveCamera.background.image = _skin.backgroundSceneTexture;
				// The perspective camera starts off and is switched on only by SetLayout with a 3D
				// layout.
				_perspectiveCamera.camera.gameObject.SetActive(false);
				// ray casting
				_mainCameraSelectionManager.syvelinRegisterViewport (_perspectiveCamera.camera);

				// 2dui layer value
				_popupCamera = Factory.CreateOrthographicCamera (_behaviour.transform, _popupLayerID, 2);
				// Popup, dropdown, message box and overlay cameras are created inactive; their
				// Show methods activate them on demand.
				_popupCamera.name = "_popupCamera";
				_popupCamera.gameObject.layer = _popupLayerID;
				_popupCamera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_popupCamera.gameObject.SetActive (false);

				_dropdownCamera = Factory.CreateOrthographicCamera (_behaviour.transform, _dropdownLayerID, 3);
				_dropdownCamera.name = "_dropdownCamera";
				_dropdownCamera.gameObject.layer = _dropdownLayerID;
				_dropdownCamera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_dropdownCamera.gameObject.SetActive (false);
				// A single list is shared by every dropdown: ShowDropDown fills it with items and
				// closing empties it again.
				_dropdownList = System.CreateList ();
				_dropdownList.item.name = "_dropdownList";
				_dropdownList.item.layer = _dropdownLayerID;
				_dropdownList.item.transform.parent = _behaviour.transform;
				_dropdownList.horizontal = false;
				_dropdownList.item.mesh.color = _skin.eveDropDownColor;
				_dropdownList.scrollBar.item.isActive = true;
				// The list is cropped by the dropdown camera so its scrolled content is clipped to
				// the list area.
				_dropdownList.AttachCropCamera (_dropdownCamera);	// attach dropdown camera for cropping
				_dropdownList.item.isActive = false;
				// This invisible button catches clicks outside an open dropdown; ShowDropDown
				// gives it the close callback.
				_dropdownEventRegion = System.CreateButton ();
				_dropdownEventRegion.item.name = "_dropdownEventRegion";
				_dropdownEventRegion.text.text = "";
				_dropdownEventRegion.item.isActive = false;
				_dropdownEventRegion.item.transparency = 1;
				// An empty state callback keeps the catcher button's look unchanged when it is
				// pressed.
				_dropdownEventRegion.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
					// no effect
				};
				// On every screen change the catcher is resized to the full world view width, 2
				// units high, and recentered so it keeps covering the whole screen.
				_dropdownEventRegion.item.onScreenChangedCallback += delegate (float w, float h) {
					_dropdownEventRegion.item.size = new Vector3 (mainCamera.worldViewDelta.x, 2, 0);
					_dropdownEventRegion.item.AlignToScreen (syvelinAlignUtility.EMode.Center);
				};

				// selection area event region
				_selectionEventRegion = System.CreateButton ();
				// A second catcher, used by the keyboard, selection area and overlay code to
				// detect clicks outside their target; each caller replaces its onClickedCallback.
				_selectionEventRegion.item.name = "_selectionEventRegion";
				_selectionEventRegion.text.text = "";
				_selectionEventRegion.item.isActive = false;
				_selectionEventRegion.item.transparency = 1;
				_selectionEventRegion.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
					// no effect
				};
				_selectionEventRegion.item.onScreenChangedCallback += delegate (float w, float h) {
					_selectionEventRegion.item.size = new Vector3 (mainCamera.worldViewDelta.x, 2, 0);
					_selectionEventRegion.item.AlignToScreen (syvelinAlignUtility.EMode.Center);
				};

				// disable event for dropdownlist
				_mainCameraSelectionManager.syvelinUnRegisterViewport (_dropdownCamera);

				// messagebox
				_messageBoxCamera = Factory.CreateOrthographicCamera (_behaviour.transform, _messageBoxLayerID, 5);
				// The message box and its camera share the message box layer, so only that camera
				// renders the box.
				_messageBoxCamera.name = "_messageBoxCamera";
				_messageBoxCamera.gameObject.layer = _messageBoxLayerID;
				_messageBoxCamera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_messageBoxCamera.gameObject.SetActive (false);
				_messageBox = CreateMessageBox ();
				_messageBox.item.name = "_messageBox";
				_messageBox.item.layer = _messageBoxLayerID;
				_messageBox.item.transform.parent = _behaviour.transform;
				_messageBox.item.isActive = false;

				// sharedcursor
				_sharedCursor = msFactory.CreateCursor ();
				_sharedCursor.item.name = "_sharedCursor";
				_sharedCursor.item.layer = _mainLayerID;
				_sharedCursor.item.transform.parent = _behaviour.transform;
				_sharedCursor.item.isActive = false;

				// logbar
				_logBar = msFactory.CreateLogBar ();
				_logBar.item.name = "_logBar";
				_logBar.item.layer = _mainLayerID;
				_logBar.item.transform.parent = _behaviour.transform;
				_logBar.item.isActive = false;

				// The overlay camera is built with the message box layer value, but its object is
				// then moved to the overlay layer.
				_overlayCamera = Factory.CreateOrthographicCamera (_behaviour.transform, _messageBoxLayerID, 5);
				_overlayCamera.name = "_overlayCamera";
				_overlayCamera.gameObject.layer = _overlayLayerID;
				_overlayCamera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_overlayCamera.gameObject.SetActive (false);

				// _safeAreaCamera 
				_safeAreaCamera = Factory.CreateOrthographicCamera (_behaviour.transform, _safeAreaLayerID, 5);
				// Unlike the other layer cameras, the safe area camera is left active from the
				// start.
				_safeAreaCamera.name = "_safeAreaCamera";
				_safeAreaCamera.gameObject.layer = _safeAreaLayerID;
				_safeAreaCamera.cullingMask |= (1 << _mainGuiNoBlurLayerID);
				_safeAreaCamera.gameObject.SetActive (true);

				// custom fx
				_fxMask = fx;
				// The parent object exists only when some fx bit is set; the blur branch below
				// relies on it being created here.
				if (_fxMask != 0) {
					_fxParent = new GameObject ("_fxParent");
					_fxParent.transform.parent = gameObject.transform;
				}

				// fx blur
				if ((_fxMask & (int)EFx.Blur) == (int)EFx.Blur) {
					// A layer value of -1 is passed for the blur camera and its culling mask is
					// then set explicitly below.
					Camera bc = Factory.CreateOrthographicCamera (_fxParent.transform, -1, 1);
					bc.name = "_fxBlurCamera";
					// The blur camera captures only the main and popup layers, so the no-blur
					// layer and the other layer cameras stay out of the blurred texture.
					bc.cullingMask = (1 << _mainLayerID) | (1 << _popupLayerID);
					// _fxCamera stays null without the Blur bit, which makes
					// GetBluredTextureSetting return false.
					_fxCamera = bc.gameObject.AddComponent<syvelinGui3dCameraBlurPro> ().syvelinController;
				}

				// gui
				syvelinGui3dSystem.Init (_behaviour);

			} catch (global::System.Exception e) {
				// Errors are only printed; Init never throws to its caller.
				Console.WriteLine (e);
			}
		}

		/// <summary>
		/// Drops the skin, input manager and system references; any exception is printed, not
		/// rethrown.
		/// </summary>
		public static void Term () {
			try {

				// remove skin
				if (_skin != null) {
					_skin.Term ();
					_skin = null;
				}

				// remove hid
				_hidManager = null;

				// remove system
				_system = null;

			} catch (global::System.Exception e) {
				Console.WriteLine (e);
			}
		}

		/// <summary>
		/// Needs Init first, since it uses the keyboard manager and the selection catcher.
		/// </summary>
		public static void ShowKeyboard (syvelinIGui3dTextProController text, bool closeOnClick = true) {
			// no support keyboard
			bool bOpenKeyboard = false;
			// does letter need masked?
			if (_keboardManager.secure != text.text.password) {
				_keboardManager.secure = text.text.password;
			}
			// Whatever action the keyboard reports, the callback closes the keyboard, removes
			// itself from the sender and hides the catcher, so it fires once per ShowKeyboard.
			_keboardManager.onKeyboardCallback = (syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController) => {
				Console.WriteLine ("_keboardManager onKeyboardCallback");

					_keboardManager.CloseKeyboard(false);
					sender.onKeyboardCallback = null;
					_selectionEventRegion.item.isActive = false;
			};

			// The initial open passes false; a later click on another editable text reopens it
			// with true.
			_keboardManager.OpenKeyboard (text, bOpenKeyboard);

			// close ?
			if (closeOnClick) {
				// detect outside map to close keboard
				Vector3 regionPos = _selectionEventRegion.item.transform.position;
				// The catcher is moved to the selection depth of -9.5 and onto the text's layer,
				// so the same camera that renders the text raycasts it.
				regionPos.z = _selectionAreaDepth;
				_selectionEventRegion.item.isActive = true;
				_selectionEventRegion.item.layer = text.item.layer;
				_selectionEventRegion.item.transform.position = regionPos;

				// on selection area
				_selectionEventRegion.onClickedCallback = (syvelinIGui3dButtonProController sender) => {

					// The catcher is reset to the main layer first; the editable branch below
					// re-arms it for the next text.
					_selectionEventRegion.item.isActive = false;
					_selectionEventRegion.item.layer = _mainLayerID;

					// The selection manager's last hit point is turned into a screen point and
					// raycast again to find the object under the click.
					Vector2 screenPoint = _mainCamera.camera.WorldToScreenPoint (_mainCameraSelectionManager.syvelinHitInfo.point);
					RaycastHit hit;
					if (_mainCameraSelectionManager.syvelinGetFirstObjectUnderScreen (screenPoint, out hit)) {
						syvelinGui3dTextPro o = hit.collider.gameObject.GetComponent<syvelinGui3dTextPro> ();
						if (o != null) {
							syvelinIGui3dTextProController t = o.syvelinController as syvelinIGui3dTextProController;
							// Clicking another editable text moves focus there, keeping the
							// keyboard open and showing its cursor; any other hit, or no hit,
							// closes the keyboard.
							if (t.editable) {
								// detect outside map to close keboard
								regionPos = _selectionEventRegion.item.transform.position;
								regionPos.z = _selectionAreaDepth;
								_selectionEventRegion.item.isActive = true;
								_selectionEventRegion.item.layer = t.item.layer;
								_selectionEventRegion.item.transform.position = regionPos;

								_keboardManager.OpenKeyboard (t, true);
								t.ShowCursor (true);
							} else {
								_keboardManager.CloseKeyboard (false);
							}
						} else {
							_keboardManager.CloseKeyboard (false);
						}
					} else {
						_keboardManager.CloseKeyboard (false);
					}
				};

			}
		}

		/// <summary>
		/// Unlike HideKeyboardWithoutDone, the catcher only goes back to the main layer here; its
		/// active state is left as is.
		/// </summary>
		public static void HideKeyboard () {
			_keboardManager.CloseKeyboard (false);
			_selectionEventRegion.item.layer = _mainLayerID;
		}

		// used for loginbox that write a "\n" but doesn't close
		public static void HideKeyboardWithoutDone () {
			// The catcher is hidden and reset to the main layer before the keyboard closes without
			// its done step.
			_selectionEventRegion.item.isActive = false;
			_selectionEventRegion.item.layer = _mainLayerID;
			_keboardManager.CloseKeyboardWithoutDone (false);
		}

		/// <summary>
		/// Arms the selection catcher on the item's layer at the selection depth; a click that does
		/// not hit inside the item's bounds calls HideSelectionArea.
		/// </summary>
		public static void ShowSelectionArea (syvelinIGui3dBaseController item) {

			// detect outside map to hide map
			Vector3 regionPos = _selectionEventRegion.item.transform.position;
			regionPos.z = _selectionAreaDepth;
			_selectionEventRegion.item.isActive = true;
			_selectionEventRegion.item.layer = item.item.layer;
			_selectionEventRegion.item.transform.position = regionPos;

			// on selection area
			_selectionEventRegion.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
				// As in ShowKeyboard, the click is resolved by raycasting again at the screen
				// point of the last hit.
				Vector2 screenPoint = _mainCamera.camera.WorldToScreenPoint (_mainCameraSelectionManager.syvelinHitInfo.point);
				RaycastHit hit;
				if (_mainCameraSelectionManager.syvelinGetFirstObjectUnderScreen (screenPoint, out hit)) {
					Debug.Log(hit.collider.gameObject.name+" " +screenPoint+" "+item.item.bounds);
					if (item.item.bounds.Contains (screenPoint)) {
						Debug.Log ("Clicked on key obj");
					} else {
						HideSelectionArea ();
					}
				} else {
					HideSelectionArea ();
				}

			};

		}

		public static void HideSelectionArea () {

			Debug.Log ("Clicked outside key obj");
		}

		/// <summary>
		/// Needs Init first. Each call activates the camera, registers it for raycasts, colors and
		/// sizes the box, then attaches a one-shot close handler.
		/// </summary>
		public static void ShowMessageBox (string strMessage, Eden.EPriorityLevel eLevel = Eden.EPriorityLevel.Level_Info) {

			// enable camera
			_messageBoxCamera.gameObject.SetActive (true);

			// enable raycasting
			_mainCameraSelectionManager.syvelinRegisterViewport (_messageBoxCamera);

			// turn on the message box
			_messageBox.item.isActive = true;

			// state
			switch (eLevel) {
				// Alert and Warning use their skin colors; every other level, including the
				// Level_Info default, uses the plain background color.
				case Eden.EPriorityLevel.Level_Alert:
					_messageBox.selectionAreaColor = _skin.alertColor;
					break;
				case Eden.EPriorityLevel.Level_Warning:
					_messageBox.selectionAreaColor = _skin.warningColor;
					break;
				default:
					_messageBox.selectionAreaColor = _skin.backgroundColor;
					break;
			}

			// text
			_messageBox.message = strMessage;

			// resize to fit text
			_messageBox.FitToText ();

			// align
			_messageBox.item.AlignToScreen (syvelinAlignUtility.EMode.Center);

			// update presentation before moving
			_messageBox.Update ();

			// depth
			Vector3 pos = _messageBox.item.transform.position;
			// A depth of -90 is kept apart from the other GUI depths used here: -20, -10 and -9.5.
			pos.z = _messageBoxDepth;
			_messageBox.item.transform.position = pos;

			// when closed
			syvelinGui3dMessageBoxProControllerEvent onSelectionArea = null;
			// The handler is declared first as null so the lambda can refer to itself and
			// unsubscribe; one handler is added per call and is removed on its first run.
			onSelectionArea = (syvelinIGui3dMessageBoxProController sender) => {

				// disable raycasting
				_mainCameraSelectionManager.syvelinUnRegisterViewport (_messageBoxCamera);

				// disable camera
				_messageBoxCamera.gameObject.SetActive (false);

				// be sure to switch off
				_messageBox.item.isActive = false;

				// release 
				_messageBox.onSelectionAreaCallback -= onSelectionArea;
			};

			// Subscribed last, so the close handler only runs after the box is fully set up.
			_messageBox.onSelectionAreaCallback += onSelectionArea;

		}

		/// <summary>
		/// Hiding first unregisters the camera before registering it again, so repeated calls do
		/// not register it twice in a row.
		/// </summary>
		public static void ShowLayerMessageBox (syvelinIGui3dBaseController item) {
			// After this the item is rendered and raycast by the message box camera until its
			// layer is changed back.
			HideLayerMessageBox ();
			// enable camera
			_messageBoxCamera.gameObject.SetActive (true);
			// enable raycasting
			_mainCameraSelectionManager.syvelinRegisterViewport (_messageBoxCamera);
			// set the desidered layer
			item.item.layer = _messageBoxLayerID;
		}

		/// <summary>
		/// The item's layer is not restored here; that is left to the caller.
		/// </summary>
		public static void HideLayerMessageBox () {

			// disable raycasting
			_mainCameraSelectionManager.syvelinUnRegisterViewport (_messageBoxCamera);

			// disable camera
			_messageBoxCamera.gameObject.SetActive (false);

		}

		/// <summary>
		/// Same pattern as ShowLayerMessageBox, using the popup camera and layer.
		/// </summary>
		public static void ShowLayerPopUp (syvelinIGui3dBaseController item) {
			HideLayerPopUp ();
			// enable camera
			_popupCamera.gameObject.SetActive (true);
			// enable raycasting
			_mainCameraSelectionManager.syvelinRegisterViewport (_popupCamera);
			// set the desidered layer
			item.item.layer = _popupLayerID;
		}

		/// <summary>
		/// Only the camera and raycasting are switched off; items on the popup layer keep that
		/// layer.
		/// </summary>
		public static void HideLayerPopUp () {

			// disable raycasting
			_mainCameraSelectionManager.syvelinUnRegisterViewport (_popupCamera);

			// disable camera
			_popupCamera.gameObject.SetActive (false);

		}

		/// <summary>
		/// Shows or hides the overlay camera and its raycasting; with closeOnClick the shared
		/// catcher is armed, and its click unregisters the overlay and calls onClickedCallback.
		/// </summary>
		public static void ShowOverlayCamera (bool bShow = true, bool closeOnClick = false, OverlayLayerEvent onClickedCallback = null) {
			_overlayCamera.gameObject.SetActive (bShow);
			// The catcher keeps its current layer here, unlike the keyboard and selection code,
			// which move it onto the target's layer.
			if (closeOnClick) {
				// detect outside map to close
				Vector3 regionPos = _selectionEventRegion.item.transform.position;
				regionPos.z = _selectionAreaDepth;
				_selectionEventRegion.item.isActive = true;
				_selectionEventRegion.item.transform.position = regionPos;
				// This replaces whatever click callback the catcher had from an earlier keyboard
				// or selection use.
				_selectionEventRegion.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
					_selectionEventRegion.item.isActive = false;
					// disable raycasting
					_mainCameraSelectionManager.syvelinUnRegisterViewport (_overlayCamera);
					if (onClickedCallback != null) {
						onClickedCallback ();
					}
				};
			}
			// Hiding also deactivates the catcher, so the armed callback cannot fire later.
			if (bShow) {
				_mainCameraSelectionManager.syvelinRegisterViewport (_overlayCamera);
			} else {
				_mainCameraSelectionManager.syvelinUnRegisterViewport (_overlayCamera);
				_selectionEventRegion.item.isActive = false;
			}
		}

		/// <summary>
		/// Opens the shared dropdown list under, or if needed above, the dropdown control and fills
		/// it with one item per entry. A click outside, or picking an item, runs the close path.
		/// Needs Init first.
		/// </summary>
		public static void ShowDropDown (syvelinIGui3dDropDownProController dropdown, global::System.Action onCloseDropDownCallBack = null) {

			// already active
			if (_dropdownList.item.isActive) {
				// Only one dropdown can be open at a time; a second call while the list is active
				// does nothing.
				return;
			}

			// save call back
			_onCloseDropDownCallBack = onCloseDropDownCallBack;

			// enable raycasting
			_mainCameraSelectionManager.syvelinRegisterViewport (_dropdownCamera);

			// take some variables
			Vector3 lossyScale = dropdown.item.transform.lossyScale;
			// The catcher keeps its x and y; only its z is changed below.
			Vector3 regionPos = _dropdownEventRegion.item.transform.position;
			Vector3 itemSize = dropdown.item.size;
			// Scaling by lossyScale turns the control's local size into world units, since the
			// list is placed in world space.
			itemSize.x *= lossyScale.x; 
			itemSize.y *= lossyScale.y;
			Vector3 origin = dropdown.item.transform.position;
			// Full height of all entries: for example a world item height of 0.1 with 5 entries
			// gives 0.5.
			float iStartHeight = itemSize.y * dropdown.countItems;
			float itemVisibleHeight;

			// no items
			if ((itemVisibleHeight = iStartHeight) <= 0) {
				// A dropdown with zero entries, or a zero height, opens nothing.
				return;
			}

			// compute top
			Vector3 ddPos = new Vector3 (origin.x, origin.y - itemSize.y, _dropdownDepth);
			// The list starts one item below the control, and its room is measured down to y = -1.
			// With origin.y 0.2 and item height 0.1, ddPos.y is 0.1 and the room is 1.1; the full
			// height of 0.5 fits, so it is used.
			itemVisibleHeight = 1.0f + ddPos.y;
			if (iStartHeight < itemVisibleHeight) {
				itemVisibleHeight = iStartHeight;
			}

			// compute size
			Vector3 dropdownSize = new Vector3 (itemSize.x, itemVisibleHeight, 0);
			// Width is widened when the longest text plus the icon width and a 0.01 margin exceeds
			// the control's width.
			float mathLength = (dropdown.maxTextLength + dropdown.icon.item.size.x + 0.01f);
			if (mathLength > itemSize.x) {
				dropdownSize.x = mathLength * lossyScale.x;
			}
	
			// prepare region
			regionPos.z = (ddPos.z + 0.001f);

			// detect outside map to hide map
			_dropdownEventRegion.item.isActive = true;
			// The catcher goes on the control's layer at z = -9.999, 0.001 off the list's -10, so
			// the two never share a depth.
			_dropdownEventRegion.item.layer = dropdown.item.layer;
			_dropdownEventRegion.item.transform.position = regionPos;
			// Close path shared with item selection: unregister raycasting, park and hide the
			// catcher, hide and empty the list, switch the camera off, then run the saved close
			// callback.
			_dropdownEventRegion.onClickedCallback = (syvelinIGui3dButtonProController sender) => {

				// disable raycasting
				_mainCameraSelectionManager.syvelinUnRegisterViewport (_dropdownCamera);

				_dropdownEventRegion.item.layer = _mainLayerID;
				_dropdownEventRegion.item.isActive = false;
				_dropdownList.item.isActive = false;
				_dropdownList.RemoveAllItems (true);	// remove children items and live one
				_dropdownCamera.gameObject.SetActive (false);
				if (_onCloseDropDownCallBack != null) {
					_onCloseDropDownCallBack ();
				}
			};

			// if clipped on bottom put list above
			// need aligned to top??
			bool needAlignToTop = false;
			// Below -0.3 there is too little room under the control, so the list is flipped above
			// it. With a world view height of 2 and origin.y -0.5, the room is 2 - (1 + -0.5) =
			// 1.5; a full height of 0.5 fits, and the list top goes to -0.5 + 0.5 = 0.
			if (ddPos.y < -0.3f) {

				// take max size take the item to screen down border
				itemVisibleHeight = _mainCamera.worldViewDelta.y - (_mainCamera.worldViewDelta.y*0.5f + origin.y);
				// check max size
				if (iStartHeight < itemVisibleHeight) {
					itemVisibleHeight = iStartHeight;
				}
				// The flag makes AlignContent align the list content to the top after the items
				// are added.
				needAlignToTop = true;
				ddPos.y = origin.y + itemVisibleHeight;
				dropdownSize.y = itemVisibleHeight;
			}

			// enable camera
			_dropdownCamera.gameObject.SetActive (true);

			// dropdownlist
			_dropdownList.item.size = dropdownSize;
			// Size and position are set before the items are added, so every item is built at the
			// final list width.
			_dropdownList.item.transform.position = ddPos;
			_dropdownList.item.isActive = true;
			// Reports a selection back to the dropdown as its index among the list children, then
			// closes by invoking the catcher's close path with a null sender.
			_dropdownList.onSelectionChangedCallback = (syvelinIGui3dListProController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost) => {
				if (selected != null) {
					// This index matches the entry index because the items are added in entry
					// order, starting at 0.
					int iSelected = _dropdownList.children.IndexOf (selected);
					dropdown.selectedItem = iSelected;
					dropdown.Update ();

				}
				// close event
				_dropdownEventRegion.onClickedCallback (null);
			};
	
			// Each item copies the control's font size, so the list text matches the closed
			// control.
			float globalFontSize = dropdown.text.fontSize;

			// The three styles differ only in item background and list color; an unlisted style
			// adds no items.
			switch (dropdown.eVisualItemsStyle) {
				case syvelinGui3dDropDownProController.EVisualItemsStyle.EveClassic:
					_dropdownList.item.transparency = Mathf.Min(0.9999990f,0);

					// The flag flips before it is first used, so entry 0 gets color B, entry 1
					// color A, and so on in turn.
					bool oddeven = true;
					for (int i = 0; i < dropdown.countItems; i++) {
						syvelinGui3dDropDownProController.Item item = dropdown.GetItem (i);
						syvelinIGui3dDropDownItemProController ddi = CreateDropDownItem ();
						ddi.item.transparency = dropdown.item.transparency;
						oddeven = !oddeven;
						if (oddeven) {
							ddi.item.mesh.color = _skin.eveBackgroundColorA;
						} else {
							ddi.item.mesh.color = _skin.eveBackgroundColorB;
						}
						ddi.text.fontSize = globalFontSize;
						ddi.item.size = new Vector3 (dropdownSize.x, itemSize.y, 0);
						ddi.text.text = item.name;
						ddi.text.color = ddi.icon.item.mesh.color = item.color;
						ddi.icon.item.mesh.texture = item.texture;
						ddi.icon.item.mesh.textureSize = new Vector3 (item.textureTransform.x, item.textureTransform.y);
						ddi.icon.item.mesh.textureOffset = new Vector3 (item.textureTransform.z, item.textureTransform.w);
						ddi.Update ();
						_dropdownList.AddItem (ddi, null, false);
					}
					break;
				case syvelinGui3dDropDownProController.EVisualItemsStyle.Normal:
					// Normal style keeps the item shape but drops its texture and darkens its
					// color to 30 percent.
					_dropdownList.item.transparency = 0;
					_dropdownList.item.size = dropdownSize;
					for (int i = 0; i < dropdown.countItems; i++) {
						syvelinGui3dDropDownProController.Item item = dropdown.GetItem (i);
						syvelinIGui3dDropDownItemProController ddi = CreateDropDownItem ();
						ddi.item.transparency = dropdown.item.transparency;
						ddi.line = false;
						ddi.item.mesh.texture = null;
						// Multiplying a Color scales its alpha as well as r, g and b.
						ddi.item.mesh.color *= 0.3f;
						ddi.text.fontSize = globalFontSize;
						ddi.item.size = new Vector3 (dropdownSize.x, itemSize.y, 0);
						ddi.text.overflow = false;
						ddi.text.text = item.name;
						ddi.text.color = ddi.icon.item.mesh.color = item.color;
						ddi.icon.item.mesh.texture = item.texture;
						ddi.icon.item.mesh.textureSize = new Vector3 (item.textureTransform.x, item.textureTransform.y);
						ddi.icon.item.mesh.textureOffset = new Vector3 (item.textureTransform.z, item.textureTransform.w);
						ddi.Update ();
						_dropdownList.AddItem (ddi, null, false);
					}
					break;
				case syvelinGui3dDropDownProController.EVisualItemsStyle.Auto:
					// Sums each entry's grayscale so the list background can contrast with the
					// average text color.
					float averageColor = 0;
					_dropdownList.item.size = dropdownSize;
					for (int i = 0; i < dropdown.countItems; i++) {
						syvelinGui3dDropDownProController.Item item = dropdown.GetItem (i);
						syvelinIGui3dDropDownItemProController ddi = CreateDropDownItem ();
						Color itemColor = item.color;
						ddi.line = false;
						ddi.item.mesh.texture = null;
						// The item background is scaled down to 1 percent, so the list color set
						// below shows through.
						ddi.item.mesh.color *= 0.01f;
						ddi.text.fontSize = globalFontSize;
						ddi.item.size = new Vector3 (dropdownSize.x, itemSize.y, 0);
						ddi.text.overflow = false;
						ddi.text.text = item.name;
						ddi.text.color = ddi.icon.item.mesh.color = itemColor;
						ddi.icon.item.mesh.texture = item.texture;
						ddi.icon.item.mesh.textureSize = new Vector3 (item.textureTransform.x, item.textureTransform.y);
						ddi.icon.item.mesh.textureOffset = new Vector3 (item.textureTransform.z, item.textureTransform.w);
						ddi.Update ();
						_dropdownList.AddItem (ddi, null, false);
						// The grayscale is taken from the entry's own color, which is also the
						// text and icon color.
						averageColor += itemColor.grayscale;
					}
					// Guards the division when there are no entries, although zero entries already
					// returned earlier.
					averageColor /= (dropdown.countItems > 0) ? dropdown.countItems : 1;
					// Light text gets a black list and dark text a white one: grayscales 0.8 and
					// 0.4 average 0.6, which gives black.
					_dropdownList.item.mesh.color = (averageColor >= 0.5f) ? Color.black : Color.white;
					_dropdownList.item.mesh.transparency = 0;
					break;
			}

			// align to top
			if (needAlignToTop) {
				// Done after the items are added so the content is aligned to the list's top edge.
				_dropdownList.AlignContent (true);
			}

			// Clamping runs last, after size, position and items are final.
			_dropdownList.item.MoveInsideScreen ();
			// direct update to compute axis aligned bounding box
			_dropdownList.Update ();
		}

		/// <summary>
		/// The same steps as the catcher's close path; in addition it clears the saved callback, so
		/// a second Hide does not call it again.
		/// </summary>
		public static void HideDropDown () {

			// disable raycasting
			_mainCameraSelectionManager.syvelinUnRegisterViewport (_dropdownCamera);

			_dropdownEventRegion.item.layer = _mainLayerID;
			_dropdownEventRegion.item.isActive = false;
			_dropdownList.item.isActive = false;
			_dropdownList.RemoveAllItems (true);	// remove children items and live one
			_dropdownCamera.gameObject.SetActive (false);
			if (_onCloseDropDownCallBack != null) {
				_onCloseDropDownCallBack ();
			}
			_onCloseDropDownCallBack = null;
		}

		/// <summary>
		/// Sets the out values for drawing a blurred backdrop behind an item, with the no-blur
		/// layer as the item's new layer. Without a blur camera it returns false with a null
		/// texture and zero offset and size.
		/// </summary>
		public static bool GetBluredTextureSetting (syvelinIGui3dBaseController item, out int newLayer, out RenderTexture texture, out Vector2 textureOffset, out Vector2 textureSize) {
			newLayer = _mainGuiNoBlurLayerID;
			texture = null;
			textureOffset = Vector2.zero;
			textureSize = Vector2.zero;
			if (_fxCamera != null) {
				// Offset and size give the part of the blur texture that lies behind the item's
				// bounds.
				_fxCamera.ComputeTextureBounds (item.item, out textureOffset, out textureSize);
				texture = _fxCamera.texture;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns one short label per weekday in DayNames order, Sunday first, for the text
		/// locale.
		/// </summary>
		public static string[] GetShortDays()
		{
			string[] retValue = new string[7];
			try
			{
				string locale = syvelinGui3dMeshText.locale;
				// Hebrew and the Chinese variants use fixed single-character labels; every other
				// locale is read from .NET culture data.
				switch (locale)
				{
				case "he-IL":
					{
						retValue[0] = "א";
						retValue[1] = "ב";
						retValue[2] = "ג";
						retValue[3] = "ד";
						retValue[4] = "ה";
						retValue[5] = "ו";
						retValue[6] = "ש";
					}
					break;
				case "zh-CN":
				case "zh-HK":
				case "zh-CHS":
				case "zh-CHT":
				case "zh-MO":
				case "zh-SG":
				case "zh-TW":
					{
						retValue[0] = "日";
						retValue[1] = "一";
						retValue[2] = "二";
						retValue[3] = "三";
						retValue[4] = "四";
						retValue[5] = "五";
						retValue[6] = "六";
					}
					break;
				default:
					{
						global::System.Globalization.DateTimeFormatInfo info;
						// An unknown or unsupported locale name makes GetCultureInfo throw, and
						// en-US is used instead.
						try {
							info = global::System.Globalization.CultureInfo.GetCultureInfo (syvelinGui3dMeshText.locale).DateTimeFormat;
						} catch {
							info = global::System.Globalization.CultureInfo.GetCultureInfo ("en-US").DateTimeFormat;
						}
						// The fixed array is replaced by the culture's own array; each entry is
						// then cut to its first character.
						retValue = info.DayNames;
						for (int i = 0; i < retValue.Length; i++)
						{
							if (!string.IsNullOrEmpty(retValue[i]))
							{
								if (retValue[i].Length > 0)
								{
									retValue[i] = retValue[i].Substring (0, 1);
								}
							}
						}
					}
					break;
				}
			}
			catch(global::System.Exception e)
			{
				Console.WriteLine ("ERROR -->: "+e.Message);
			}
			// On an exception the array is returned as far as it was filled; entries not yet set
			// stay null.
			return retValue;
		}

		// object creation shortcuts

		public static GameObject CreateObject () {
			return Factory.CreateObject (_behaviour.transform, _mainLayerID);
		}
		/// <summary>
		/// Each shortcut passes the host transform and the main layer to the Factory and returns
		/// the new widget's controller; calling one before Init fails because _behaviour is null.
		/// </summary>
		public static syvelinIGui3dButtonProController CreateButton () {
			return Factory.CreateButton (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dButtonMatrixProController CreateButtonMatrix () {
			return Factory.CreateButtonMatrix (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dLoaderProController CreateLoader () {
			return Factory.CreateLoader (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dTitleBarProController CreateTitleBar () {
			return Factory.CreateTitleBar (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dWindowProController CreateWindow () {
			return Factory.CreateWindow (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dYearCalendarProController CreateYearCalendar () {
			return Factory.CreateYearCalendar (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dNumericPadProController CreateNumbericPad () {
			return Factory.CreateNumbericPad (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dDaysProController CreateDays () {
			return Factory.CreateDays (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dLineBorderProController CreateLineBorder () {
			return Factory.CreateLineBorder (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dEventProController CreateEvent () {
			return Factory.CreateEvent (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dEventSummaryProController CreateEventSummary () {
			return Factory.CreateEventSummary (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dTabProController CreateTab () {
			return Factory.CreateTab (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dYearTimerCalendarProController CreateYearTimerCalendar () {
			return Factory.CreateYearTimerCalendar (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dTimerProController CreateTimer () {
			return Factory.CreateTimer (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dListProController CreateList () {
			return Factory.CreateList (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dScrollBarProController CreateScrollBar () {
			return Factory.CreateScrollBar (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dDropDownProController CreateDropDown () {
			return Factory.CreateDropDown (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dDropDownItemProController CreateDropDownItem () {
			return Factory.CreateDropDownItem (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dMessageBoxProController CreateMessageBox () {
			return Factory.CreateMessageBox (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dResizeProController CreateResize () {
			return Factory.CreateResize (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dImageProController CreateImage () {
			return Factory.CreateImage (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dSliderProController CreateSlider () {
			return Factory.CreateSlider (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dColorProController CreateColor () {
			return Factory.CreateColor (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dTextProController CreateText () {
			return Factory.CreateText (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dLoginProController CreateLogin () {
			return Factory.CreateLogin (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dCameraSnapshotProController CreateCameraSnapshot () {
			return Factory.CreateCameraSnapshot (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dBarGraphProController CreateBarGraph () {
			return Factory.CreateBarGraph (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dChartProController CreateChart () {
			return Factory.CreateChart (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dChartProController CreateStencilChart () {
			return Factory.CreateStencilChart (_behaviour.transform, _mainLayerID).syvelinController;
		}
		public static syvelinIGui3dVideoStreamProController CreateVideoStream () {
			return Factory.CreateVideoStream (_behaviour.transform, _mainLayerID).syvelinController;
		}

		public static syvelinIGui3dImage360ProController CreateImage360 () {
			return Factory.CreateImage360 (_behaviour.transform, _mainLayerID).syvelinController;
		}

		public static syvelinIGui3dCanvasProController CreateCanvas () {
			return Factory.CreateCanvas (_behaviour.transform, _mainLayerID).syvelinController;
		}
	
		// private
		private static MonoBehaviour _behaviour = null;
		/// <summary>
		/// Component references added to the host object by Init; Term only clears these fields.
		/// </summary>
		private static syvelinSystem _system = null;
		private static syvelinHIDManager _hidManager = null;
		/// <summary>
		/// Read by every keyboard method, so ShowKeyboard and HideKeyboard need Init first.
		/// </summary>
		private	static syvelinIKeyboardManagerController _keboardManager = null;

		private static syvelinGui3dSkinPro _skin = null;

		private static syvelinIGui3dOrthogonalCameraProController _mainCamera = null;
		private static AudioListener _mainCameraAudioListener = null;
		/// <summary>
		/// Lives on the main camera; each layer camera gets raycasting by registering here as a
		/// viewport.
		/// </summary>
		private static syvelinSelectionManager _mainCameraSelectionManager = null;

		/// <summary>
		/// Starts at 25,25 and is reset by Init from the screen dpi.
		/// </summary>
		private static Vector2 _pixelTollerance = new Vector2(25,25);

		private static ELayout _eLayout = ELayout.View2D;
		/// <summary>
		/// Z position given to the selection catcher whenever it is armed.
		/// </summary>
		private static float _selectionAreaDepth = -9.5f;
		/// <summary>
		/// Shared catcher for keyboard, selection area and overlay; each user replaces its click
		/// callback.
		/// </summary>
		private static syvelinIGui3dButtonProController _selectionEventRegion = null;

		private static syvelinIGui3dPerspectiveCameraProController _perspectiveCamera = null;
		/// <summary>
		/// Layer ids 25 to 31 are used in 1 &lt;&lt; id shifts, so they must stay within Unity's 32
		/// layers.
		/// </summary>
		private static int _perspectiveLayerID = 25;

		private static Camera _safeAreaCamera = null;
		private static int _safeAreaLayerID = 26;

		private static syvelinIGui3dMessageBoxProController _messageBox = null;
		private static float _messageBoxDepth = -90;
		private static Camera _messageBoxCamera = null;
		/// <summary>
		/// Shared with _overlayLayerID below: both hold 27.
		/// </summary>
		private static int _messageBoxLayerID = 27;
		private static float _overlayDepth = 0;
		private static Camera _overlayCamera = null;
		private static int _overlayLayerID = 27;

		private static float _popupDepth = -20;
		private static Camera _popupCamera = null;
		private static int _popupLayerID = 28;

		private static syvelinIGui3dButtonProController _dropdownEventRegion = null;
		private static syvelinIGui3dListProController _dropdownList = null;
		private static Camera _dropdownCamera = null;
		private static int _dropdownLayerID = 29;
		/// <summary>
		/// The dropdown list's z; the catcher is placed 0.001 away from it.
		/// </summary>
		private static float _dropdownDepth = -10;
		/// <summary>
		/// Set by ShowDropDown and cleared only by HideDropDown.
		/// </summary>
		private static global::System.Action _onCloseDropDownCallBack = null;

		private static int _mainLayerID = 30;
		/// <summary>
		/// Added to every GUI camera's culling mask but left out of the blur camera's mask.
		/// </summary>
		private static int _mainGuiNoBlurLayerID = 31;

		private static syvelinIGui3dEveCursorProController _sharedCursor = null;
		private static syvelinIGui3dEveLogBarProController _logBar = null;

		// custom fx
		private static int _fxMask = 0;
		private static GameObject _fxParent;
		/// <summary>
		/// Null unless Init got the Blur bit; GetBluredTextureSetting checks it.
		/// </summary>
		private static syvelinIGui3dCameraBlurProController _fxCamera = null;
	}
}
