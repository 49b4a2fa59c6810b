/*
 * Runs as a single MonoBehaviour whose static state is shared by all callers, and it handles three
 * things. Each frame it watches screen size and orientation and raises one listener. It lowers the
 * frame rate while the app is unfocused. It also runs one text-input session at a time:
 * OpenTouchScreenKeyboard stores a callback, then Update polls either the touch keyboard or
 * desktop keys and reports Active, Done or Cancel, dropping the callback when the session ends.
 * Awake must run before any touch-path call, because those calls start the camera coroutines
 * through the singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Unity
{
    /// <summary>
    ///  handle general system stuffs
    ///  - detecting screen resolution changed
    /// </summary>
    public class syvelinSystem : MonoBehaviour
    {
        #region public enum, delegate declaration

        /// <summary>
        /// Eframework keybord action.
        /// </summary>
        public enum EKeybordAction {
            /// <summary>
            /// Update and CloseTouchScreenKeyboard raise Active while the text changes, Done on
            /// confirmation and Cancel on any other ending, passing the current text each time.
            /// </summary>
            Init = 0,
            Done = 1,
            Cancel = 2,
            Active = 3,
            DoneWithoutConfirm = 4
        }

        /// <summary>
        /// Raised from Update at most once per frame and with no arguments, so listeners read
        /// width, height and screenOrientation themselves.
        /// </summary>
        public delegate void PtrOnScreenChanged();
        public delegate void PtrOnTouchScreenKeyboard(EKeybordAction eAction, string strText);

        #endregion
        
        #region private & protected & functions

        /// <summary>
        /// A non-null keyboard callback marks an open input session; ending a session sets it back
        /// to null.
        /// </summary>
        private static PtrOnScreenChanged           _onScreenChangedCallback          = null;
        private static PtrOnTouchScreenKeyboard     _onTouchScreenKeyboardCallback    = null;

        /// <summary>
        /// Assigned in Awake; if several instances exist, the one that woke last is used.
        /// </summary>
        private static syvelinSystem    _this               = null;
        private static bool         _isScreenChanged    = false;
        private static bool         _isTouch            = false;

        /// <summary>
        /// These start at zero, so the first Update, seeing a non-zero screen, records the real
        /// values and reports a change.
        /// </summary>
        private static float                        _lastH  = 0.0f;
        private static float                        _lastW  = 0.0f;
        private static ScreenOrientation            _screenOrientation = 0;
        
        /// <summary>
        /// The stored rate is not pushed to Application until the frameRate setter runs or the app
        /// regains focus.
        /// </summary>
        private static int  _frameRate             = 60;
        private static bool _forceDesktopInput     = false;
        
        /// <summary>
        /// The touch keyboard is non-null only during a touch session. The text holds the desktop
        /// edit buffer, or the last touch text seen, which is used to detect changes.
        /// </summary>
        private static TouchScreenKeyboard  _keyboard           = null;
        private static string               _strKeyboardInput   = "";

        #endregion

        #region public functions

        /// <summary>
        ///  Callback invoked when screen been changed
        /// </summary>
        public static  PtrOnScreenChanged onScreenChangedCallback {
            get {
                return _onScreenChangedCallback;
            }
            set {
                // Assignment replaces any earlier listener instead of adding to it, so only one
                // listener is kept; null turns the notification off.
                _onScreenChangedCallback    = value;
            }
        }
        
        /// <summary>
        ///  interface
        /// </summary>
        public static syvelinSystem singleton {
            get {
                // Null until Awake has run.
                return _this;
            }
        }

        /// <summary>
        ///  main camera and skin of the gui system
        /// </summary>
        public static syvelinIGui3dOrthogonalCameraProController mainCamera {
            get {
                // Forwards to the GUI system and caches nothing here.
                return syvelin.Unity.Gui.System.mainCamera;
            }
        }

        public static syvelinIGui3dSkinPro skin {
            get {
                return syvelin.Unity.Gui.System.skin;
            }
        }

        /// <summary>
        /// Gets the device orientation.
        /// </summary>
        /// <value>The orientation.</value>
        public static DeviceOrientation orientation {
            get {
                return Input.deviceOrientation;
            }
        }
        
        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>The type.</value>
        public static DeviceType type {
            get {
                return SystemInfo.deviceType;
            }
        }
        
        /// <summary>
        /// features of touching
        /// </summary>
        public static bool isTouch {
            get {
                return _isTouch;
            }
        }
        
        /// <summary>
        ///  return screen height
        /// </summary>
        public static int height {
            get {
                return Screen.height;   
            }
        }
        
        /// <summary>
        ///  return screen width
        /// </summary>
        public static int width {
            get {
                return Screen.width;   
            }
        }
        
        /// <summary>
        ///  return the current screen orientation
        /// </summary>
        public static ScreenOrientation screenOrientation {
            get {
                return _screenOrientation;   
            }
        }
        
        /// <summary>
        /// Return screen aspect ratio
        /// </summary>
        public static float aspect {
            get {
                // Both sides are cast to float so that 1920x1080 gives about 1.78 rather than
                // integer 1; a zero height yields infinity or NaN.
                return ((float)Screen.width/(float)Screen.height);   
            }   
        }
        
        /// <summary>
        /// Gets the frame rate.
        /// </summary>
        /// <value>The frame rate.</value>
        public static int frameRate {
            get {
                return _frameRate;
            }
            set {
                // Applies the rate at once and keeps it so OnApplicationFocus can restore it after
                // focus returns.
                _frameRate = value;
                Application.targetFrameRate = _frameRate;
            }
        }
        
        /// <summary>
        /// Gets the current screen frame rate
        /// </summary>
        public static int currentFrameRate {
            get {
                // Reciprocal of the last frame's duration, truncated, so a delta of 0.0167 s gives
                // 59; it changes from frame to frame.
                return (int)(1.0f/Time.deltaTime);
            }   
        }
        
        /// <summary>
        /// Gets the dpi.
        /// </summary>
        /// <value>The dpi.</value>
        public static float dpi {
            get {
                return Screen.dpi;
            }   
        }

        public static bool forceDesktopInput {
            get {
                return _forceDesktopInput;
            }
            set {
                // Turning this on clears touch mode; turning it off does not bring touch mode
                // back.
                _forceDesktopInput = value;
                if (_forceDesktopInput) {
                    _isTouch = false;
                }
            }
        }
        
        /// <summary>
        /// Open the touch screen keyboard.
        /// </summary>
        /// <param name="callback">Callback.</param>
        /// <param name="strText">String text.</param>
        /// <param name="strTextPlaceholder">String text placeholder.</param>
        /// <param name="eType">E type.</param>
        /// <param name="bSecure">If set to <c>true</c> b secure.</param>
        /// <param name="bAlert">If set to <c>true</c> b alert.</param>
        /// <param name="bMultiLine">If set to <c>true</c> b multi line.</param>
        /// <param name="bAutocorrection">If set to <c>true</c> b autocorrection.</param>
        public static void OpenTouchScreenKeyboard(PtrOnTouchScreenKeyboard callback, string  strText, string  strTextPlaceholder="", 
            TouchScreenKeyboardType eType = TouchScreenKeyboardType.Default, 
            bool  bSecure  = false, 
            bool  bAlert   = false, 
            bool  bMultiLine = false,
            bool bAutocorrection = true) {
            //register the input text delegate
            _onTouchScreenKeyboardCallback = callback;
            
            //open touchscreen keyboad on touch devices
            if (isTouch) {
                // Any earlier callback was replaced above without being told. Coroutines are
                // stopped and started by name, and StopCoroutine with a string only stops
                // coroutines started with a string, so both calls must use the method names.
                _keyboard = TouchScreenKeyboard.Open(strText, eType, bAutocorrection, bMultiLine, bSecure, bAlert, strTextPlaceholder);
                singleton.StopCoroutine ("co_reset_camera");
                singleton.StartCoroutine ("co_align_camera");
            } else {
                //on desktop devices, editing the string directly
                _strKeyboardInput = strText;
            }
        }
        
        /// <summary>
        /// Close the touch screen keyboard.
        /// </summary>
        /// <param name="bLostFocus">If set to <c>true</c> b lost focus.</param>
        public static void CloseTouchScreenKeyboard(bool  bLostFocus = false) {
            // A still-open session is reported as Cancel with the current text before its state is
            // cleared; with no session, nothing is sent.
            if (_onTouchScreenKeyboardCallback != null) {
                _onTouchScreenKeyboardCallback(EKeybordAction.Cancel, _strKeyboardInput);
                _onTouchScreenKeyboardCallback = null;
                _strKeyboardInput = "";
            }
            
            //losefocus
            if (bLostFocus && _keyboard != null) {
                // The keyboard is hidden only when bLostFocus is set; otherwise the reference is
                // just dropped.
                _keyboard.active = false;
            }
            _keyboard = null;
            
            //reset camera position
            if (isTouch) {
                // Stops any upward move in progress and eases the camera back from wherever it
                // stopped.
                singleton.StopCoroutine("co_align_camera");
                singleton.StartCoroutine("co_reset_camera");
            }
        }
        #endregion
        
        #region protected & private routines

        /// <summary>
        /// Focused restores the stored rate. Unfocused uses a quarter of it, never below 15: 60
        /// gives 15, 120 gives 30, and 30 gives 7, which is raised to 15.
        /// </summary>
        void OnApplicationFocus(bool focus) {
            if (focus) {
                Application.targetFrameRate = _frameRate;
            } else {
                int rate = _frameRate / 4;
                if (rate < 15) {
                    rate = 15;
                }
                Application.targetFrameRate = rate;
            }
        }
        
        void OnApplicationPause(bool pause) {
        }
        
        void OnApplicationQuit() {
        }

        void Awake() {
            // Turns off the OnGUI layout pass for this component.
            useGUILayout    = false;
            _this           = this;
            
            //skip touch support
            _isTouch = false;
            
            if (_forceDesktopInput) {
                _isTouch = false;
            }
        }
        
        void Start() {}

        void Update() {
            // Cleared every frame so the flag describes only the current frame.
            _isScreenChanged = false;
            // Either dimension check stores both values; if width and height change together, both
            // blocks run but the callback below still fires once.
            if (_lastW != Screen.width) {
                _lastW = Screen.width;
                _lastH = Screen.height;
                _isScreenChanged = true;
            }
            
            if (_lastH != Screen.height) {
                _lastH = Screen.height;
                _lastW = Screen.width;
                _isScreenChanged = true;
            }
            
            if (_screenOrientation != Screen.orientation) {
                _screenOrientation = Screen.orientation;
                _isScreenChanged = true;
            }
            // A size change and an orientation change in the same frame produce a single call.
            if (_isScreenChanged && _onScreenChangedCallback != null) {
                _onScreenChangedCallback();
            }
            
            //active the touch keyboard
            if (_onTouchScreenKeyboardCallback != null) {
                // The touch keyboard is checked in this order: canceled, done, still active, and
                // otherwise closed some other way, which counts as cancel. Each ending clears the
                // callback, the text and the keyboard, and starts the camera reset.
                if (isTouch) {
                    if (_keyboard.wasCanceled) {
                        _onTouchScreenKeyboardCallback(EKeybordAction.Cancel, _keyboard.text);
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = "";
                        
                        if (isTouch) {
                            singleton.StopCoroutine("co_align_camera");
                            singleton.StartCoroutine("co_reset_camera");
                        }       
                        _keyboard = null;
                    } else if (_keyboard.done) {
                        _onTouchScreenKeyboardCallback(EKeybordAction.Done, _keyboard.text);
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = "";
                        
                        if (isTouch) {
                            singleton.StopCoroutine("co_align_camera");
                            singleton.StartCoroutine("co_reset_camera");
                        }
                        _keyboard = null;
                    } else if (_keyboard.active) {
                        // Active is sent only when the text differs from the last value seen, so
                        // idle frames send nothing.
                        if (_strKeyboardInput != _keyboard.text) {
                            _onTouchScreenKeyboardCallback(EKeybordAction.Active, _keyboard.text);
                        }
                        _strKeyboardInput = _keyboard.text;
                    } else {
                        _onTouchScreenKeyboardCallback(EKeybordAction.Cancel, _keyboard.text);
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = "";
                        
                        if (isTouch) {
                            singleton.StopCoroutine("co_align_camera");
                            singleton.StartCoroutine("co_reset_camera");
                        }
                        _keyboard = null;
                    }
                } else {
                    // GetKey stays true while a key is held, but the callback is cleared at once,
                    // so a session gets only one ending. Escape is checked first and wins over
                    // Return.
                    if (Input.GetKey (KeyCode.Escape)) {
                        _onTouchScreenKeyboardCallback(EKeybordAction.Cancel, _strKeyboardInput);
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = "";
                    } else if (Input.GetKey (KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) {
                        _onTouchScreenKeyboardCallback(EKeybordAction.Done, _strKeyboardInput);
                        _onTouchScreenKeyboardCallback = null;
                        _strKeyboardInput = "";
                    } else if (Input.inputString != "" && 
                        !Input.GetKey(KeyCode.UpArrow) && 
                        !Input.GetKey(KeyCode.DownArrow) &&
                        !Input.GetKey(KeyCode.RightArrow) &&
                        !Input.GetKey(KeyCode.LeftArrow) &&
                        !Input.GetKey(KeyCode.Tab)) {
                        // Delete or Backspace removes one character per frame in which inputString
                        // is non-empty. "abc" becomes "ab" and sends Active; an empty buffer stays
                        // empty and sends nothing. Frames with arrow keys or Tab held are ignored
                        // entirely.
                        if (Input.GetKey(KeyCode.Delete) || Input.GetKey (KeyCode.Backspace)) {
                            if (_strKeyboardInput.Length > 0) {
                                _strKeyboardInput = _strKeyboardInput.Substring (0, _strKeyboardInput.Length - 1);
                                _onTouchScreenKeyboardCallback (EKeybordAction.Active, _strKeyboardInput);
                            }
                        } else {
                            // inputString may hold several characters typed in the same frame, and
                            // all of them are appended.
                            _strKeyboardInput = _strKeyboardInput + Input.inputString;
                            _onTouchScreenKeyboardCallback (EKeybordAction.Active, _strKeyboardInput);
                        }
                    }
                }
            }
        }
        
        #endregion

        #region private functions

        /// <summary>
        /// Moves only the camera's y over about one second, so that the top of the current cursor
        /// text object's bounds ends up 0.8 times worldViewMax.y above the camera; x and z stay the
        /// same.
        /// </summary>
        System.Collections.IEnumerator co_align_camera () {
            Vector3 curD    = syvelinGui3dTextController.currentCursorTextObject.item.bounds.max;
            
            //start point & end point
            Vector3 start   = Gui.System.mainCamera.camera.transform.position;
            Vector3 end     = start;
            end.y = curD.y - Gui.System.mainCamera.worldViewMax.y * 0.8f;
            
            //duration
            float duration  = 1f;
            
            //loop
            float delta = 0.0f;
            while (delta <= 1.0f) {
                delta   = delta + (Time.deltaTime / duration);
                // delta grows by the frame time divided by the duration, and OutExpo maps it to an
                // eased fraction between start and end, so the camera covers most of the distance
                // early on.
                Gui.System.mainCamera.camera.transform.position = Vector3.Lerp(start, end, syvelinAnimatorEase.OutExpo(0, 1, delta));
            
                yield return null;
            }
        }
        
        /// <summary>
        /// Starts from the camera's current position, so a move cut short by Close still returns
        /// smoothly to x = 0, y = 0 with z unchanged.
        /// </summary>
        System.Collections.IEnumerator co_reset_camera() {
            //start point & end point
            Vector3 start   = Gui.System.mainCamera.camera.transform.position;
            Vector3 end     = start;
            end.x = 0;
            end.y = 0;
            
            //duration
            float duration  = 1f;
            
            //loop
            float delta = 0.0f;
            while (delta <= 1.0f) {
                delta   = delta + (Time.deltaTime / duration);
                Gui.System.mainCamera.camera.transform.position = Vector3.Lerp(start, end, syvelinAnimatorEase.OutExpo(0, 1, delta));
                
                yield return null;
            }
        }
        
        #endregion
    }
}
