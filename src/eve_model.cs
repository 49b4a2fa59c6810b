using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Security.Policy;
using System.Threading;
using System.Net.NetworkInformation;
using System.Linq;
using ArabicSupport;
using syvelin;
using syvelin.Eden;
using static syvelin.Eden.TcpClientEve;
using static syvelin.Eden.SceneGraph;
using Console = syvelin.Console;
using Gui = syvelin.Unity.Gui;
using syvelin.Unity;

public class eve_model : MonoBehaviour
{
    /// <summary>
    /// Version string passed to every login screen as appVersion and shown as the value of the
    /// first row in the info popup. It is a literal here rather than something read from the build.
    /// </summary>
    string eve_classic_version = "2022.0.4";

    // Skin settings
    syvelinEGui3dSkinPro skin;
    /// <summary>
    /// Per-app flag taken from the skin settings JSON and forwarded to Gui.System.Init. It stays
    /// false when that JSON is missing, malformed or indexed out of range.
    /// </summary>
    bool forceInput;

    // Logic ping manager
    msLogicPing logicPing = null;

    /// <summary>
    /// Identifies this client in logic data tunnel traffic. Build stamps it on the GoTo messages it
    /// sends, the tunnel handler passes it when decoding incoming messages, and
    /// LogicDataTunnelManager is constructed with it. It is an empty string until the first
    /// onSceneReady.
    /// </summary>
    public string InstanceID
    {
        get
        {
            return randomAppID;
        }
    }

    /// <summary>
    /// Filled once in onSceneReady with an MD5 hash of a random number from 0 to 9998 joined to the
    /// device identifier. Because it is only assigned while empty, every later login in the same
    /// run reuses the same identifier.
    /// </summary>
    string randomAppID = "";

    // Frame rate per seconds
    int frameRate = -1;

    // Eve client controller
    private syvelin.Eden.IEveClientController m_eve = null;

    // Logic data tunnel manager
    private LogicDataTunnelManager _logicDataTunnelManager = null;
    /// <summary>
    /// Null until a scene that carries a logic data tunnel becomes ready. Info hands it to the
    /// logic ping component, and onSceneReady calls RefreshUPnPGraph on it.
    /// </summary>
    public LogicDataTunnelManager LogicDataTunnelManager
    {
        get
        {
            return _logicDataTunnelManager;
        }
    }

    // Resource eve manager
    syvelin.Unity.ResourcesManager m_resources = new syvelin.Unity.ResourcesManager();

    // Model tree structure from Eden 
    List<syvelin.Tree> model = null;

    // Custom app settings for autologin and more from autologin.json
    customAppSettings appSettings;

    // Celan all UI component when reload
    msSceneController _sceneController = new msSceneController();

    // Notification manager
    msNotificationManager notificationManager = new msNotificationManager();

    // UI components
    syvelinIGui3dImageProController _homeButton = null;
    /// <summary>
    /// Bar drawn behind the home button. showHome and hideHome slide it between the camera's left
    /// edge and one bar width beyond it, and _backIsVisible records which end the last animation
    /// reached.
    /// </summary>
    syvelinIGui3dImageProController _backBackground = null;
    /// <summary>
    /// Logout button. A click calls Logout, setLogoutIcon decides its size and corner, and
    /// HideLogoutIcon and ShowLogoutIcon fade it out and in.
    /// </summary>
    syvelinIGui3dImageProController _logout = null;
    /// <summary>
    /// Login screen controller. It is non-null only while the login screen exists: onSceneReady
    /// destroys it and clears the field, and Logout treats a null value as the sign that a session
    /// or connection is active.
    /// </summary>
    syvelinIGui3dEveLoginProController login = null;
    /// <summary>
    /// Progress bar and status line used during connection. Start creates it on the saved-accounts
    /// path and Login creates it lazily otherwise; after that it is reused and only shown or
    /// hidden.
    /// </summary>
    syvelinIGui3dEveLoginLoaderProController _loginLoader = null;
    /// <summary>
    /// Password prompt for protected nodes. While it is non-null ShowPasswordGui ignores new
    /// requests, so at most one prompt is open.
    /// </summary>
    syvelinIGui3dPasswordMessageBoxProController _passwordMessageBox = null;
    syvelinIGui3dEvePopUpProController infoPopUp = null;
    syvelinIGui3dEvePopUpProController zWavePopUp = null;
    /// <summary>
    /// Reassigned on each click of the inclusion, exclusion or devices row, so it always refers to
    /// the most recently opened Z-Wave sub popup.
    /// </summary>
    syvelinIGui3dEvePopUpProController zWaveSubPopUp = null;
    syvelinIGui3dEvePopUpProController zWaveDeviceConfigPopUp = null;
    syvelinIGui3dEvePopUpProController treeNavigatorPopUp = null; 
    syvelinIGui3dEvePopUpProController _configurationParameterPopUp = null;
    /// <summary>
    /// PIN pad. It is non-null exactly while shown, and that is what stops openPin from creating a
    /// second pad.
    /// </summary>
    syvelinIGui3dEvePinButtonMatrixProController _pin = null;
    syvelinIGui3dEveEditModeProController _editModeUI = null;
    syvelinIGui3dButtonProController _bottomSafeAreaBar = null;
    syvelinIGui3dButtonProController _topSafeAreaBar = null;
    syvelinIGui3dButtonProController _leftSafeAreaBar = null;
    syvelinIGui3dButtonProController _rightSafeAreaBar = null;

    // Info popup state
    bool infoState = false;

    // Pin active state
    int pinValue = 0;

    // Logout when the app goes in background
    bool autoLogoutOnReload = false;

    // Logout icon hidden state
    bool isMainBarHide = false;

    // Right to left language
    bool isArabic = false;

    // Push notification usage
    bool useNotification = false;

    // Idle state
    bool isInIdle = false;

    // Sound effects flags
    int FX = 0;

    // Saved accounts
    syvelinAccounts accounts = null;

    // IBeacon lists
    List<string> uuidsIBeacons = new List<string>();
    List<IBeacon> IBeaconsIn = new List<IBeacon>();
    List<IBeacon> IBeaconsOut = new List<IBeacon>();

    // Animated go to
    static List<Vector2> goTo_Animated_positions = new List<Vector2>();
    static List<float> goTo_Animated_timing = new List<float>();
    static int goTo_Animated_index = -1;
    static bool goTo_Animated_repeated = false;

    // Home button color a
    Color32 _homeButtonColorA = Color.white;
    /// <summary>
    /// The getter returns the last stored value, but co_BlinkHome overwrites the backing field with
    /// the skin's home button color every time it starts, so a value set here lasts only until the
    /// next blink.
    /// </summary>
    public Color32 homeButtonColorA
    {
        get
        {
            return _homeButtonColorA;
        }
        set
        {
            _homeButtonColorA = value;
        }
    }

    // Home button color b
    Color32 _homeButtonColorB = Color.black;
    /// <summary>
    /// Target color of the home button blink; co_BlinkHome interpolates from color A toward this
    /// value and back.
    /// </summary>
    public Color32 homeButtonColorB
    {
        get
        {
            return _homeButtonColorB;
        }
        set
        {
            _homeButtonColorB = value;
        }
    }

    // Is Back visible
    bool _backIsVisible = false;

    // Is logged or not
    bool _isLogged = false;
    /// <summary>
    /// This property hides UnityEngine.Resources inside the class, which is why Awake writes
    /// UnityEngine.Resources.Load in full. It is the texture store that onSceneReady fills with
    /// scene icons and that Logout and OnDestroy empty.
    /// </summary>
    public syvelin.Unity.ResourcesManager Resources
    {
        get
        {
            return m_resources;
        }
        set
        {
            m_resources = value;
        }
    }

    // Is Logged to Eve Server
    public bool isLogged
    {
        get
        {
            return _isLogged;
        }
    }

    // Notification manager
    public msNotificationManager NotificationManager
    {
        get
        {
            return notificationManager;
        }
    }

    /// <summary>
    /// Awake event
    /// </summary>
	void Awake()
	{
        // Any exception is only printed and stops Awake where it happened, so every object meant
        // to be created after that point stays null.
        try
        {
            // Active this flag for sync whit the refresh time of the monitor
            QualitySettings.vSyncCount = 1;
            Debug.Log("Trying to load CustomAppData 1");
            // LoadCustomAppData returns an object on every path, so appSettings itself is never
            // null here, although its string fields may be null or empty.
            appSettings = LoadCustomAppData();

            // Load skin settings
            TextAsset jalroVexSetting = (UnityEngine.Resources.Load("JalrovexSetting") as TextAsset);
            string jsonSettingText = "";
            if (jalroVexSetting != null && jalroVexSetting.text != "")
            {
                jsonSettingText = jalroVexSetting.text;
            }

            // Empty or malformed text, or a selectedApp index outside appsSkin or useForceInput,
            // ends in the empty catch. skin then keeps its enum default and forceInput stays
            // false, and both values still go to Gui.System.Init below.
            try
            {
                JalrovexSettingData jalrovexSetting = JsonUtility.FromJson<JalrovexSettingData>(jsonSettingText);
                skin = jalrovexSetting.appsSkin[jalrovexSetting.selectedApp];
                forceInput = jalrovexSetting.useForceInput[jalrovexSetting.selectedApp];
                if (Application.isMobilePlatform)
                {
                    useNotification = false;
                }
                else
                {
                    useNotification = false;
                }
            }
            catch
            {
            }

            // The notification flag is set on the manager before notificationManager.Init runs at
            // the end of Awake.
            notificationManager.enableNotification = useNotification;
            Console.WriteLine("use not " + useNotification.ToString());


            // Gives the scene controller its back-reference to this component; OnApplicationQuit
            // clears it again.
            _sceneController.eve_model = this;
            // The settings database lives in the user data folder as setting.eden. The path has to
            // be assigned before Create is called.
            syvelin.Storage.Data.Setting.pathDb = syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar + "setting" + ".eden";
            syvelin.Storage.Data.Setting.Create();

            // Register Settings

            // Display scale
            if (string.IsNullOrEmpty(appSettings.displaySize))
            {
                // The preference defaults to 1. The mapping is 0 to scale 1.2, 1 to 1.0 and 2 to
                // 0.7; any other stored value leaves msUtility.scaleFactor at whatever it already
                // held.
                int displaySize = PlayerPrefs.GetInt("displayscale", 1); // !0; 1 = normal

                if (displaySize == 0)
                {
                    msUtility.scaleFactor = 1.2f;
                }
                else if (displaySize == 1)
                {
                    msUtility.scaleFactor = 1;
                }
                else if (displaySize == 2)
                {
                    msUtility.scaleFactor = 0.7f;
                }
            }
            else
            {
                // int.TryParse writes 0 on failure, so an unparsable displaysize such as "big"
                // becomes 0 and selects the 1.2 scale, not the normal scale the initializer
                // suggests.
                int displaySize = 1;
                int.TryParse(appSettings.displaySize, out displaySize);

                if (displaySize == 0)
                {
                    msUtility.scaleFactor = 1.2f;
                }
                else if (displaySize == 1)
                {
                    msUtility.scaleFactor = 1;
                }
                else if (displaySize == 2)
                {
                    msUtility.scaleFactor = 0.7f;
                }

                //="displayscale" value="1" => 0 = BIG; 1 = NORMAL; 2 = SMALL
            }

            // Options RTL arabic language
            if (string.IsNullOrEmpty(appSettings.arabic))
            {
                // The default -1 and the value 0 both mean left-to-right. Any value other than 1
                // leaves isArabic false, because the field starts false.
                int arabic = PlayerPrefs.GetInt("isarabic", -1);
                if (arabic == 1)
                {
                    isArabic = true;
                }
                else if (arabic == 0 || arabic == -1)
                {
                    isArabic = false;
                }
            }
            else
            {
                int arabic = -1;
                // A failed parse yields 0, which also means left-to-right.
                int.TryParse(appSettings.arabic, out arabic);

                if (arabic == 1)
                {
                    isArabic = true;
                }
                else if (arabic == 0 || arabic == -1)
                {
                    isArabic = false;
                }
            }

            // Static flag read by the mesh text renderer. onSceneReady may replace it with the
            // scene's own setting for the length of a session.
            syvelinGui3dMeshText.isArabic = isArabic;

            // FX usage
            if (string.IsNullOrEmpty(appSettings.useEffect))
            {
                // The default -1 enables effects. 0 clears FX and turns off msUtility.useFX and
                // vibration, while 1 or -1 sets bit 0. Other values change nothing, so FX stays 0
                // and useVibration keeps its initializer value of true.
                int fxShow = PlayerPrefs.GetInt("useFX", -1);
                if (fxShow == 0)
                {
                    FX = 0;
                    msUtility.useFX = false;
                    useVibration = false;
                }
                else if (fxShow == 1 || fxShow == -1)
                {
                    FX |= 1;
                    msUtility.useFX = true;
                    useVibration = true;
                }
            }
            else
            {
                int fxShow = -1;
                // A JSON boolean arrives here as the string "True" or "False", which int.TryParse
                // rejects; the resulting 0 turns effects off. Only "0" or "1" as text or a JSON
                // number behave as intended.
                int.TryParse(appSettings.useEffect, out fxShow);

                if (fxShow == 0)
                {
                    FX = 0;
                    msUtility.useFX = false;
                    useVibration = false;
                }
                else if (fxShow == 1 || fxShow == -1)
                {
                    FX |= 1;
                    msUtility.useFX = true;
                    useVibration = true;
                }
            }

            // Power consumption
            if (string.IsNullOrEmpty(appSettings.powerConsumption))
            {
                // The default 0 keeps 60 fps, 1 selects 30 and 2 selects 15. Any other value
                // leaves frameRate at -1, which Update handles like 60.
                int powerConsumption = PlayerPrefs.GetInt("powerconsumption", 0);

                if (powerConsumption == 0)
                {
                    frameRate = 60;
                }
                else if (powerConsumption == 1)
                {
                    frameRate = 30;
                }
                else if (powerConsumption == 2)
                {
                    frameRate = 15;
                }
            }
            else
            {
                int powerConsumption = 0;
                // A failed parse gives 0, so a malformed powerconsumption falls back to 60 fps.
                int.TryParse(appSettings.powerConsumption, out powerConsumption);

                if (powerConsumption == 0)
                {
                    frameRate = 60;
                }
                else if (powerConsumption == 1)
                {
                    frameRate = 30;
                }
                else if (powerConsumption == 2)
                {
                    frameRate = 15;
                }
            }

            // Mobile platforms skip this block. Elsewhere fullscreen is on only when the stored
            // value is exactly 1, so the default -1 and any unexpected value give a window.
            if (!Application.isMobilePlatform)
            {
                bool fullScreen = false;
                int fullScreenSave = PlayerPrefs.GetInt("fullscreen", -1);
                if (fullScreenSave == 1)
                {
                    fullScreen = true;
                }
                else if (fullScreenSave == 0 || fullScreenSave == -1) // Default
                {
                    fullScreen = false;
                }
                Screen.fullScreen = fullScreen;
            }

            // Gui.System has to be initialised here, before any CreateImage or CreateButton call
            // and before Gui.System.skin is read on the following lines. It receives the skin,
            // forceInput and the FX bits chosen above.
            syvelin.Unity.Gui.System.Init(this, -1, forceInput, skin, FX);
            if (Application.isMobilePlatform)
            {
                // Mobile platforms get a font sample value of 4 and all other platforms 2.5.
                syvelinGui3dMeshText.fontSample = 4;
            }
            else
            {
                syvelinGui3dMeshText.fontSample = 2.5f;
            }

            // Default accounts come from the loaded skin. Start copies them into storage when
            // storage holds no accounts yet.
            accounts = new syvelinAccounts(syvelin.Unity.Gui.System.skin.defaultAccount);
            // For the two skin values tested here, the account name color is forced to black.
            if (skin == syvelinEGui3dSkinPro.GalteNex || skin == syvelinEGui3dSkinPro.GalteNex_Norvora)
            {
                syvelin.syvelinAccount.COLORNAME = syvelinMathUtility.ColorToHex((Color32)Color.black);
            }

            // Screen setting

            if (string.IsNullOrEmpty(appSettings.forceScreenAlwayson))
            {
                // The default -1 and 0 keep the system sleep timeout, and 1 keeps the screen on.
                // OnApplicationPause re-applies this preference on resume from PlayerPrefs alone.
                int forceScreenAlwayson = PlayerPrefs.GetInt("alwaysOnScreen", -1);

                if ((forceScreenAlwayson == -1) || (forceScreenAlwayson == 0))
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                }
                else if (forceScreenAlwayson == 1)
                {
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                }
            }
            else
            {
                int forceScreenAlwayson = -1;
                int.TryParse(appSettings.forceScreenAlwayson, out forceScreenAlwayson);

                // A failed parse gives 0 and keeps the system timeout.
                if ((forceScreenAlwayson == -1) || (forceScreenAlwayson == 0))
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                }
                else if (forceScreenAlwayson == 1)
                {
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                }
            }

            // LogOff when the app coming from background

            if (string.IsNullOrEmpty(appSettings.logoutWhenInBackground))
            {
                // The default -1 and 0 disable logout on pause, and 1 enables it.
                int autoLogout = PlayerPrefs.GetInt("autoLogout", -1);

                if ((autoLogout == -1) || (autoLogout == 0))
                {
                    autoLogoutOnReload = false;
                }
                else if (autoLogout == 1)
                {
                    autoLogoutOnReload = true;
                }
            }
            else
            {
                int autoLogout = -1;
                int.TryParse(appSettings.logoutWhenInBackground, out autoLogout);

                if ((autoLogout == -1) || (autoLogout == 0))
                {
                    autoLogoutOnReload = false;
                }
                else if (autoLogout == 1)
                {
                    autoLogoutOnReload = true;
                }
            }


            // Force Orientation
            int int_screenOverride = PlayerPrefs.GetInt("screenOverride", -1); // 0 disabled
            string str_screenOverride = PlayerPrefs.GetString("defaultOrientation", ""); // 0 disabled

            // Orientation precedence: a displayOrientation from autologin.json wins. Otherwise a
            // screenOverride of 0 or -1 selects the Eve orientation, and any other value uses the
            // stored defaultOrientation string.
            if (appSettings != null && !string.IsNullOrEmpty(appSettings.displayOrientation))
            {
                Debug.Log("displayOrientation --> " + appSettings.displayOrientation);

                msScreen.Init(msScreen.ToEMsScreenOrientation(appSettings.displayOrientation), true, true);
            }
            else if ((int_screenOverride == 0) || (int_screenOverride == -1))
            {
                msScreen.Init(EMsScreenOrientation.Eve, false, true);
            }
            else
            {
                msScreen.Init(msScreen.ToEMsScreenOrientation(str_screenOverride), true, true);
            }

            // Idle setting
            int idleTimeSetting = PlayerPrefs.GetInt("idleTime", -1);
            int idleTimeValue = PlayerPrefs.GetInt("idleTimeValue", -1);

            // Idle handling is enabled only when idleTime is 1 and a positive value is stored. The
            // value is multiplied by 60 for the threshold, so a stored 5 becomes 300.
            if (idleTimeSetting == 1 && idleTimeValue > 0)
            {
                syvelinHIDManager.idleThreshold = idleTimeValue * 60;
                // The callback calls openPin on every idle change, whether entering or leaving
                // idle. openPin shows a pad only when none is open and a PIN is both active and
                // stored.
                syvelinHIDManager.onIdleCallback += (sender, isIdle) =>
                {
                    openPin();
                    isInIdle = isIdle;
                    Console.WriteLine(isIdle ? "Idle" : "Not idle");
                };
            }


            // Relayout on an app height change runs only during a session; while the login screen
            // is up the change is ignored here.
            msScreen.onAppHeigthChange += (float newHeight) =>
            {
                if (_isLogged)
                {
                    if (_sceneController != null)
                    {
                        _sceneController.UpdateAllComponent();
                    }
                }
            };

            // Check for accounts
            accounts.LoadStorage();

            // Open pin if needed
            openPin();

            // Create media manager
            gameObject.AddComponent<MediaStreamManager>();
            gameObject.AddComponent<WebPageManager>();

            // The default -1 and 0 mean no notch, and 1 means a notch; other values leave
            // msUtility.HaveNotch unchanged.
            int int_haveNotch = PlayerPrefs.GetInt("haveNotch", -1); // 0 disabled
            if ((int_haveNotch == -1) || (int_haveNotch == 0))
            {
                msUtility.HaveNotch = false;
            }
            else if (int_haveNotch == 1)
            {
                msUtility.HaveNotch = true;
            }



            // The stored language preference, default "en", is honoured for one skin only; every
            // other skin uses "en".
            msUtility.Language = syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.belveRia ? PlayerPrefs.GetString("language", "en") : "en";

            // Create eve controller
            m_eve = gameObject.AddComponent<syvelin.Unity.EveClient>().syvelinController;

            // Off by default. Every Login caller in this class sets it from the account or the
            // login form before connecting.
            m_eve.autoResolveIp = false;

            // Assigned with "=", so this replaces any earlier handler; each callback only
            // refreshes the notification state.
            m_eve.onJalrovexComCallback = (syvelin.Eden.IEveClientController sender, syvelin.Storage.Data.Setting.LoginResolve resolve) =>
            {
                if (notificationManager != null)
                {
                    notificationManager.UpdateState();
                }
            };

            // The scene controller sends list clicks to Build. BuildAtIndex invokes the same
            // delegate for GoTo requests.
            m_eve.syncDb = true;
            _sceneController.EveController = m_eve;
            _sceneController.onClickedCallback += Build;

            // Create home button
            _homeButton = syvelin.Unity.Gui.System.CreateImage();
            _homeButton.item.name = "_homeButton";
            // Long presses are enabled so the one button serves two roles: a click goes Back and a
            // long press toggles edit mode.
            _homeButton.item.selectionCallbacks.enableLongDown = true;
            _homeButton.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                Back();
            };

            _homeButton.item.selectionCallbacks.onLongDownCallback += (syvelinSelectionManager.SelectionData data) =>
            {
                // From Normal a long press opens the edit-mode chooser; from any other mode it
                // returns to Normal.
                if (msUtility.editMode == EEditMode.Normal)
                {
                    CreateEditMode();
                }
                else if (msUtility.editMode == EEditMode.Recording)
                {
                    if (m_eve != null && m_eve.scene != null)
                    {
                        try
                        {
                            // In recording mode the recorder's scenario is found through the
                            // recorder's pid and told to stop and save. If the lookup or the call
                            // throws, the recorder is aborted instead, and either way the mode
                            // returns to Normal.
                            RemoteScenario rs = m_eve.scene.GetComponentByReference((m_eve.scene.sceneRecorder.pid)) as RemoteScenario;
                            if (rs != null)
                            {
                                rs.SetValue(ESceneRecorderState.StopAndSave);
                            }
                        }
                        catch (Exception)
                        {
                            m_eve.scene.sceneRecorder.Abort();
                        }
                    }

                    msUtility.SetHomeState(EEditMode.Normal);
                    msUtility.editMode = EEditMode.Normal;
                }
                else if (msUtility.editMode == EEditMode.EditUI)
                {
                    msUtility.SetHomeState(EEditMode.Normal);
                    msUtility.editMode = EEditMode.Normal;
                }
                else
                {
                    msUtility.SetHomeState(EEditMode.Normal);
                    msUtility.editMode = EEditMode.Normal;
                }
            };

            // The first size adds the full camera height to one row height; the screen-change
            // handler below resets it to a square of one row height.
            _homeButton.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0) + syvelin.Unity.Gui.System.mainCamera.pixelSize.y);
            _homeButton.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
            // The button is lowered by the safe-area height delta and placed at z -0.1, a
            // different depth from the back background at -0.08.
            _homeButton.item.transform.position = new Vector3(_homeButton.item.transform.position.x, _homeButton.item.transform.position.y - msScreen.SafeAreaDeltaHeight, -0.1f);
            _homeButton.item.onScreenChangedCallback = (float w, float h) =>
            {
                _homeButton.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0));
                _homeButton.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                _homeButton.item.transform.position = new Vector3(_homeButton.item.transform.position.x, _homeButton.item.transform.position.y - msScreen.SafeAreaDeltaHeight, -0.1f);
                _homeButton.Update();
            };
            _homeButton.text.text = "";
            _homeButton.item.mesh.texture = null;
            _homeButton.item.mesh.color = Color.clear;
            _homeButton.image = syvelin.Unity.Gui.System.skin.eveHomeBackground;
            _homeButton.imageColor = syvelin.Unity.Gui.System.skin.eveHomeButtonColor;
            _homeButton.letterBox = false;
            _homeButton.Update();
            // Hidden until onSceneReady activates it; Logout hides it again.
            _homeButton.item.isActive = false;

            // Create back button background
            _backBackground = syvelin.Unity.Gui.System.CreateImage();
            _backBackground.item.name = "backButtonBackgound";
            _backBackground.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0) + syvelin.Unity.Gui.System.mainCamera.pixelSize.y);
            _backBackground.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
            // Initial placement raises the bar by the safe-area delta. The screen-change handler
            // lowers it instead and, when _backIsVisible is false, parks it one bar width left of
            // the aligned position.
            _backBackground.item.transform.position = new Vector3(_backBackground.item.transform.position.x, _backBackground.item.transform.position.y + msScreen.SafeAreaDeltaHeight, -0.08f);
            _backBackground.item.onScreenChangedCallback = (float w, float h) =>
            {
                _backBackground.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);

                if (_backIsVisible)
                {
                    _backBackground.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0));
                    _backBackground.item.transform.position = new Vector3(_backBackground.item.transform.position.x, _backBackground.item.transform.position.y - msScreen.SafeAreaDeltaHeight, -0.08f);
                }
                else
                {
                    _backBackground.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0));
                    // The hidden resting place is one bar width to the left, the same target that
                    // hideHome animates to.
                    _backBackground.item.transform.position = new Vector3(_backBackground.item.transform.position.x - _backBackground.item.size.x, _backBackground.item.transform.position.y - msScreen.SafeAreaDeltaHeight, -0.08f);
                }
            };
            _backBackground.text.text = "";
            // Unlike the home button, this item draws the skin's bar texture and color on its mesh
            // and shows no image.
            _backBackground.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
            _backBackground.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBarColor;
            _backBackground.image = null;
            _backBackground.imageColor = Color.clear;
            _backBackground.Update();
            _backBackground.item.isActive = false;

            // Create logout button
            _logout = syvelin.Unity.Gui.System.CreateImage();
            _logout.item.name = "logoutButton";
            _logout.item.mesh.isEmpty = true;
            _logout.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                Logout();
            };
            // While the client has no scene, setLogoutIcon leaves size and position untouched.
            // onSceneReady calls it again once the scene exists, and the screen-change handler
            // keeps it in place afterwards.
            setLogoutIcon();
            _logout.item.onScreenChangedCallback = (float w, float h) =>
            {
                setLogoutIcon();
            };
            _logout.text.text = "";
            _logout.image = syvelin.Unity.Gui.System.skin.eveSettingBackground;
            _logout.imageColor = Color.white;
            _logout.letterBox = true;
            _logout.Update();
            _logout.item.isActive = false;

            // Clean ui
            msSceneController.onReloadScene = () =>
            {
                if (infoPopUp != null)
                {
                    infoPopUp.ClosePopUp(false);
                    infoPopUp = null;
                }

                if (zWavePopUp != null)
                {
                    zWavePopUp.ClosePopUp(false);
                    zWavePopUp = null;
                }

                if (zWaveSubPopUp != null)
                {
                    zWaveSubPopUp.ClosePopUp(false);
                    zWaveSubPopUp = null;
                }

                if (zWaveDeviceConfigPopUp != null)
                {
                    zWaveDeviceConfigPopUp.ClosePopUp(false);
                    zWaveDeviceConfigPopUp = null;
                }

                if (treeNavigatorPopUp != null)
                {
                    treeNavigatorPopUp.ClosePopUp(false);
                    treeNavigatorPopUp = null;
                }

                if (_sceneController.EditUIPopUp != null)
                {
                    _sceneController.EditUIPopUp.ClosePopUp(false);
                    _sceneController.EditUIPopUp = null;
                }

                if (_sceneController.EditUISubPopUp != null)
                {
                    _sceneController.EditUISubPopUp.ClosePopUp(false);
                    _sceneController.EditUISubPopUp = null;
                }

                if (_editModeUI != null)
                {
                    Destroy(_editModeUI.item.gameObject);
                    _editModeUI = null;
                }

                if (_configurationParameterPopUp != null)
                {
                    _configurationParameterPopUp.ClosePopUp(false);
                    _configurationParameterPopUp = null;
                }
            };

            // Two skin values get a letterboxed background tinted with the skin's scene color;
            // Logout repeats the same block.
            if (Gui.System.skin.eSkin == syvelinEGui3dSkinPro.GalteNex
                || Gui.System.skin.eSkin == syvelinEGui3dSkinPro.GalteNex_Norvora)
            {
                Gui.System.mainCamera.background.letterBox = true;
                Gui.System.mainCamera.background.backgroundColor = Gui.System.skin.backgroundSceneColor;
                Gui.System.mainCamera.background.imageColor = Gui.System.skin.backgroundSceneColor;
            }

            // logicPing is added last. Info configures and starts it, and the info popup's close
            // handler stops it.
            notificationManager.Init(this);
            logicPing = gameObject.AddComponent<msLogicPing>();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    /// <summary>
    /// On destroy event
    /// </summary>
    void OnDestroy()
    {
        // Textures are released before Gui.System.Term, and any exception from either call is
        // swallowed.
        try
        {
            Resources.DestroyAllResources();
            syvelin.Unity.Gui.System.Term();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
	/// Start event
	/// </summary>
	void Start()
    {
        // The catch is empty, so a failure part-way through Start silently skips the rest,
        // including the client callbacks and the safe-area bars.
        try
        {
            // Autologin?
            if (string.IsNullOrEmpty(appSettings.name) || string.IsNullOrEmpty(appSettings.ip) || string.IsNullOrEmpty(appSettings.port) || string.IsNullOrEmpty(appSettings.user) || string.IsNullOrEmpty(appSettings.password))
            {
                // This branch runs unless autologin.json supplied all five of name, ip, port, user
                // and password. When storage has no accounts, the skin defaults are saved into it,
                // and LoadStorage re-reads so the favorites include them.
                if (accounts.allAccounts.Count == 0)
                {
                    foreach (var account in accounts.defaultAccount)
                    {
                        accounts.AddStorage(account);
                    }
                }

                accounts.LoadStorage();

                // The login screen receives the autologin settings and the version. Its size and
                // alignment follow msScreen on every screen change.
                login = msFactory.CreateEveLogin();

                login.customAppSettings = appSettings;
                login.appVersion = eve_classic_version;
                login.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);

                login.item.AlignToScreen(msScreen.AlignmentMode);
                login.item.onScreenChangedCallback += (float w, float h) =>
                {
                    login.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    login.item.AlignToScreen(msScreen.AlignmentMode);
                };

                // On change pin in 4nels
                login.onChangePin += (syvelinIGui3dEveLoginProController a) =>
                {
                    openPin(true, true);
                };


                // Create login loader info
                _loginLoader = msFactory.CreateLoginLoader("_loginLoader");
                _loginLoader.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow(0) * 0.6f);
                _loginLoader.item.transform.localPosition = new Vector3(login.item.transform.localPosition.x, login.item.transform.localPosition.x - login.item.size.y + _loginLoader.item.size.y, -99);
                _loginLoader.item.onScreenChangedCallback = (float w, float h) =>
                {
                    _loginLoader.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow(0) * 0.6f);
                    // On screen changes the loader docks bottom-center, is lifted by the bottom
                    // safe-bar height, and stays at z -99.
                    _loginLoader.item.AlignToScreen(syvelinAlignUtility.EMode.BottomCenter);
                    _loginLoader.item.transform.localPosition = new Vector3(_loginLoader.item.transform.localPosition.x, _loginLoader.item.transform.localPosition.y + msScreen.SafeBarBottomSize, -99);
                };
                _loginLoader.item.isActive = false;
                _loginLoader.item.layer = syvelin.Unity.Gui.System.mainGuiNoBlurLayerID;


                // On Edit In 4nels
                login.onEnterInEditMode = (syvelinIGui3dEveLoginProController sender, LoginDataModel data) =>
                {
                    m_eve.Stop();
                    _loginLoader.Slider.SetValue(0);
                    _loginLoader.setInfo("");
                    _loginLoader.item.isActive = false;
                };


                // Connects with the form's host, credentials and name. The port is fixed at 18000,
                // and IP auto-resolution comes from the form.
                login.onConnectLoginCallback = (syvelinIGui3dEveLoginProController sender, LoginDataModel data) =>
                {
                    m_eve.autoResolveIp = data.autoResolveIP;
                    Login(data.host, 18000, data.username, data.password, data.name);

                    Console.WriteLine(string.Format("Is IPv6 ? {0}", m_eve.isIpV6));
                };

                // Saving an account, like removing one below, only refreshes the notification
                // state.
                login.onSaveAccount = (syvelinIGui3dEveLoginProController sender) =>
                {
                    if (notificationManager != null)
                    {
                        notificationManager.UpdateState();
                    }
                };

                // On remove login = First login clean up
                login.onRemoveLogin = (syvelinIGui3dEveLoginProController sender) =>
                {
                    if (notificationManager != null)
                    {
                        notificationManager.UpdateState();
                    }
                };

                // Settings edited on the login screen take effect only at the next launch, since
                // Awake reads them once; the user is told so in a translated message.
                login.onEditSetting = (syvelinIGui3dEveLoginProController senders) =>
                {
                    msUtility.showGfxMessage(msUtility.Translate("Restart the application to apply new settings"), msUtility.EMessaggeBoxLogType.Normal, null, TextAlignment.Center, false);
                    return;
                };

                //Automaic connection
                if (accounts.favoriteAccounts.Count == 1 && pinValue == 0)
                {
                    m_eve.autoResolveIp = accounts.favoriteAccounts[0].autoResolveIP.GetValueOrDefault(true);
                    Login(accounts.favoriteAccounts[0].host, 18000, accounts.favoriteAccounts[0].user, accounts.favoriteAccounts[0].password, accounts.favoriteAccounts[0].name);
                }
            }
            else
            {
                // On the autologin.json path the port must parse as a non-zero ushort. "18000"
                // connects, while "0", "abc" or "70000" (above 65535) all leave port at 0 and no
                // login starts.
                ushort port = 0;
                ushort.TryParse(appSettings.port, out port);
                if (port != 0)
                {
                    Login(appSettings.ip, port, appSettings.user, appSettings.password, appSettings.name);
                }
            }

            // The client's events are routed to the handlers below. They drive the loader bar, the
            // connecting overlay, reconnect refreshes and the scene build.
            m_eve.onInfoCallback += new syvelin.Eden.PtrEveClientInfo(this.onInfo);
            m_eve.onErrorCallback += new syvelin.Eden.PtrEveClientInfo(this.onError);
            m_eve.onReconnectCallback += new syvelin.Eden.PtrEveClientReconnect(this.onReconect);
            m_eve.onSceneReadyCallback += new syvelin.Eden.PtrEveClientScene(this.onSceneReady);
            m_eve.onSceneLoadingCallback += new syvelin.Eden.PtrEveClientSceneLoading(this.onSceneLoading);

            // Publishes this component through msUtility; OnApplicationQuit clears the reference.
            msUtility.eve_model = this;


            // Force screen Size and Position
            msScreen.onScreenOrientationChange += delegate (EMsScreenOrientation orientation)
            {
                msScreen.SetAppHeight(Screen.safeArea.height * syvelin.Unity.Gui.System.mainCamera.pixelSize.y, true);
                msScreen.SetAppWidth(Screen.safeArea.width * syvelin.Unity.Gui.System.mainCamera.pixelSize.x, true);

                if (orientation == EMsScreenOrientation.LandscapeLeft
                || orientation == EMsScreenOrientation.LandscapeRight)
                {
                    msScreen.SetAlignmentMode(syvelinAlignUtility.EMode.TopCenter);
                }
                else
                {
                    msScreen.SetAlignmentMode(syvelinAlignUtility.EMode.Center);
                }
            };

            // Safe area bars
            msScreen.SetAppHeight(Screen.safeArea.height * Gui.System.mainCamera.pixelSize.y, true);
            msScreen.SetAppWidth(Screen.safeArea.width * Gui.System.mainCamera.pixelSize.x, true);
            msScreen.SetAlignmentMode(syvelinAlignUtility.EMode.Center);

            // Four buttons on the safe-area layer cover the regions outside the safe area. Top and
            // bottom span the screen width at the safe-bar heights, left and right span the screen
            // height at the safe-area width delta, and each resizes itself on screen changes.
            _topSafeAreaBar = syvelin.Unity.Gui.System.CreateButton();
            _topSafeAreaBar.item.name = "_topSafeAreaBar";
            _topSafeAreaBar.item.onScreenChangedCallback += (float a, float b) =>
            {
                _topSafeAreaBar.item.size = new Vector3(Screen.width * Gui.System.mainCamera.pixelSize.x, msScreen.SafeBarTopSize);
                _topSafeAreaBar.item.AlignToScreen(syvelinAlignUtility.EMode.TopCenter);
            };
            _topSafeAreaBar.item.size = new Vector3(Screen.width * Gui.System.mainCamera.pixelSize.x, msScreen.SafeBarTopSize);
            _topSafeAreaBar.item.AlignToScreen(syvelinAlignUtility.EMode.TopCenter);
            _topSafeAreaBar.text.text = "";
            _topSafeAreaBar.text.Update();
            // Whatever graphic state the button enters, its mesh is reset to untextured black, so
            // a touch on the bar shows no visual feedback.
            _topSafeAreaBar.onGfxStateCallback += (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) =>
            {
                _topSafeAreaBar.item.mesh.texture = null;
                _topSafeAreaBar.item.mesh.color = Color.black;
                _topSafeAreaBar.item.mesh.Update();
            };
            _topSafeAreaBar.item.layer = Gui.System.safeAreaLayerID;

            _bottomSafeAreaBar = syvelin.Unity.Gui.System.CreateButton();
            _bottomSafeAreaBar.item.name = "_bottomSafeAreaBar";
            _bottomSafeAreaBar.item.onScreenChangedCallback += (float a, float b) =>
            {
                _bottomSafeAreaBar.item.size = new Vector3(Screen.width * Gui.System.mainCamera.pixelSize.x, msScreen.SafeBarBottomSize);
                _bottomSafeAreaBar.item.AlignToScreen(syvelinAlignUtility.EMode.BottomCenter);
            };
            _bottomSafeAreaBar.item.size = new Vector3(Screen.width * Gui.System.mainCamera.pixelSize.x, msScreen.SafeBarBottomSize);
            _bottomSafeAreaBar.item.AlignToScreen(syvelinAlignUtility.EMode.BottomCenter);
            _bottomSafeAreaBar.text.text = "";
            _bottomSafeAreaBar.text.Update();
            _bottomSafeAreaBar.onGfxStateCallback += (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) =>
            {
                _bottomSafeAreaBar.item.mesh.texture = null;
                _bottomSafeAreaBar.item.mesh.color = Color.black;
                _bottomSafeAreaBar.item.mesh.Update();
            };
            _bottomSafeAreaBar.item.layer = Gui.System.safeAreaLayerID;

            _leftSafeAreaBar = syvelin.Unity.Gui.System.CreateButton();
            _leftSafeAreaBar.item.name = "_leftSafeAreaBar";
            _leftSafeAreaBar.item.onScreenChangedCallback += (float a, float b) =>
            {
                _leftSafeAreaBar.item.size = new Vector3(msScreen.SafeAreaDeltaWidth, Screen.height * Gui.System.mainCamera.pixelSize.y);
                _leftSafeAreaBar.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
            };
            _leftSafeAreaBar.item.size = new Vector3(msScreen.SafeAreaDeltaWidth, Screen.height * Gui.System.mainCamera.pixelSize.y);
            _leftSafeAreaBar.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
            _leftSafeAreaBar.text.text = "";
            _leftSafeAreaBar.text.Update();
            _leftSafeAreaBar.onGfxStateCallback += (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) =>
            {
                _leftSafeAreaBar.item.mesh.texture = null;
                _leftSafeAreaBar.item.mesh.color = Color.black;
                _leftSafeAreaBar.item.mesh.Update();
            };
            _leftSafeAreaBar.item.layer = Gui.System.safeAreaLayerID;

            _rightSafeAreaBar = syvelin.Unity.Gui.System.CreateButton();
            _rightSafeAreaBar.item.name = "_rightSafeAreaBar";
            _rightSafeAreaBar.item.onScreenChangedCallback += (float a, float b) =>
            {
                _rightSafeAreaBar.item.size = new Vector3(msScreen.SafeAreaDeltaWidth, Screen.height * Gui.System.mainCamera.pixelSize.y);
                _rightSafeAreaBar.item.AlignToScreen(syvelinAlignUtility.EMode.TopRight);
            };
            _rightSafeAreaBar.item.size = new Vector3(msScreen.SafeAreaDeltaWidth, Screen.height * Gui.System.mainCamera.pixelSize.y);
            _rightSafeAreaBar.item.AlignToScreen(syvelinAlignUtility.EMode.TopRight);
            _rightSafeAreaBar.text.text = "";
            _rightSafeAreaBar.text.Update();
            _rightSafeAreaBar.onGfxStateCallback += (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) =>
            {
                _rightSafeAreaBar.item.mesh.texture = null;
                _rightSafeAreaBar.item.mesh.color = Color.black;
                _rightSafeAreaBar.item.mesh.Update();
            };
            _rightSafeAreaBar.item.layer = Gui.System.safeAreaLayerID;
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Declared here but set in Awake together with msUtility.useFX. It stays true when the effects
    /// preference holds an unrecognised value.
    /// </summary>
    bool useVibration = true;

    /// <summary>
    /// Update event
    /// </summary>
    void Update()
    {
        // Send the app to background on the Android back button
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj = unity.GetStatic<AndroidJavaObject>("currentActivity");

                obj.Call<bool>("moveTaskToBack", true);
            }
        }

        // Besides setting the target frame rate, each frame sleeps the main thread. 15 fps sleeps
        // 60 ms, 30 fps sleeps 25 ms, and any other value, including the initial -1, targets 60
        // fps and sleeps 13 ms.
        switch (frameRate)
        {
            case 15:
                Application.targetFrameRate = frameRate;
                System.Threading.Thread.Sleep(60);
                break;
            case 30:
                Application.targetFrameRate = frameRate;
                System.Threading.Thread.Sleep(25);
                break;
            default:
                Application.targetFrameRate = 60;
                System.Threading.Thread.Sleep(13);
                break;
        }

    }

    void onInfo(syvelin.Eden.IEveClientController sender, syvelin.Eden.TcpClient.EState eState, string strInfo)
    {
        // The loader text is replaced on every state change. SetErrorOrInfoString gives an empty
        // string for Opened and Closed, which clears the line.
        _loginLoader.setInfo(SetErrorOrInfoString(eState, sender.currentAddress));

        // Once the connection is open, the error tint coroutine is stopped and both the loader and
        // the connecting overlay are hidden.
        if (eState == syvelin.Eden.TcpClient.EState.Opened)
        {
            StopCoroutine("co_DownloadSliderError");
            _loginLoader.item.isActive = false;
            if (_sceneController != null)
            {
                _sceneController.HideConnectingUI();
            }
        }

        // The client is connecting again
        if (eState == TcpClient.EState.Connecting
            && _isLogged)
        {
            // Connecting while a session is active means the client is reconnecting, so the
            // connecting overlay is shown over the scene.
            if (_sceneController != null)
            {
                _sceneController.ShowConnectingUI();
            }
        }
    }

    void onError(syvelin.Eden.IEveClientController sender, syvelin.Eden.TcpClient.EState eState, string strInfo)
    {
        // strInfo goes only to the Unity log; the loader shows the mapped message instead.
        UnityEngine.Debug.Log(strInfo);
        _loginLoader.setInfo(SetErrorOrInfoString(eState, sender.currentAddress));

        // A hidden loader is shown with a full slider before the tint starts; a visible one only
        // gets a new one-second tint. Each call starts another coroutine instance.
        if (_loginLoader != null && !_loginLoader.item.isActive)
        {
            _loginLoader.item.isActive = true;
            _loginLoader.Slider.SetValue(1);
            StartCoroutine("co_DownloadSliderError");
        }
        else if (_loginLoader != null && _loginLoader.item.isActive)
        {
            StartCoroutine("co_DownloadSliderError");
        }

        // An error report carrying Opened is handled like the Opened case in onInfo. Any other
        // state during a session shows the connecting overlay.
        if (eState == syvelin.Eden.TcpClient.EState.Opened)
        {
            StopCoroutine("co_DownloadSliderError");
            _loginLoader.item.isActive = false;

            if (_sceneController != null)
            {
                _sceneController.HideConnectingUI();
            }
        }
        else if (_sceneController != null
        && _isLogged)
        {
            _sceneController.ShowConnectingUI();
        }
    }

    void onReconect(syvelin.Eden.IEveClientController sender)
    {
        // Refresh value
        if (_sceneController != null)
        {
            // After a reconnect the scene controller re-reads parameter values so the widgets
            // match the server again.
            _sceneController.RefreshParameters();
        }
    }

    IEnumerator co_DownloadSliderError()
    {
        // Started and stopped by name so that StopCoroutine("co_DownloadSliderError") can cancel
        // it. It sets the slider fill to a fixed semi-transparent color for one second and then
        // restores the previous color. Errors while reading or writing the color are ignored, and
        // onSceneLoading and Login set their own fill colors in any case.
        Color32 clStart = new Color32();
        try
        {
            clStart = _loginLoader.Slider.filledAreaColor;
            _loginLoader.Slider.filledAreaColor = new Color32(255, 79, 0, 100);
        }
        catch (Exception)
        {
        }

        yield return new WaitForSeconds(1.0f);
        try
        {
            _loginLoader.Slider.filledAreaColor = clStart;
        }
        catch (Exception)
        {
        }

        yield return null;
    }

    /// <summary>
    /// On SceneReady event
    /// </summary>
    /// <param name="sender"></param>
    void onSceneReady(IEveClientController sender)
    {
        // Create local ui
        syvelin.Storage.Data.LocalUI.pathDb = syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar + sender.serverSerial + "_localUI" + ".eden";
        syvelin.Storage.Data.LocalUI.Create();
        sender.scene.LoadLocalUI();

        Debug.Log(syvelin.Storage.Data.LocalUI.pathDb);

        // Create the instance id
        if (string.IsNullOrEmpty(randomAppID))
        {
            // Random.Next(0, 9999) returns 0 to 9998. That number, joined to the device identifier
            // and hashed, becomes InstanceID for the rest of the run.
            System.Random random = new System.Random();
            randomAppID = msUtility.CalculateMD5Hash(random.Next(0, 9999).ToString() + UnityEngine.SystemInfo.deviceUniqueIdentifier);
        }

        if (sender.scene.logicDataTunnel != null)
        {
            // The manager wraps the tunnel node together with this client's InstanceID. A scene
            // without a tunnel leaves the field at its previous value.
            _logicDataTunnelManager = new LogicDataTunnelManager(sender.scene.logicDataTunnel, InstanceID, null);
        }

        // The notification manager receives the server info, and msUtility receives the controller
        // that other components use to reach the live scene.
        notificationManager.SendInfoToJalrovex(sender);
        msUtility.eveController = sender;
        // setLogoutIcon now has a scene whose bar sizes and flips it can use.
        setLogoutIcon();

        // Clean cached items
        _sceneController.Clean();
        _loginLoader.setInfo("Optimizing your experience ...");
        // _isLogged becomes true here, before Build, so height relayouts, reconnect overlays and
        // resume refreshes apply from this point.
        _isLogged = true;

        if (_loginLoader != null && _loginLoader.item.isActive)
        {
            _loginLoader.item.isActive = false;
        }

        // The login screen is destroyed and the field cleared, which also re-arms Logout.
        if (login != null)
        {
            Destroy(login.item.gameObject);
            login = null;
        }

        // The home button, back bar and logout button become visible; Build may hide the first two
        // again for map-style scenes.
        _homeButton.item.isActive = true;
        _backBackground.item.isActive = true;
        _logout.item.isActive = true;

        // Old textures are dropped before this scene's icon textures are created further down.
        Resources.DestroyAllResources();

        syvelin.Eden.SceneGraph.Scene scene = null;
        try
        {
            scene = m_eve.scene;

            // Week timer names are collected into msUtility.timers. Without timers isTimed is
            // false and the list is empty.
            if (scene.weekTimers.Count > 0)
            {
                List<string> names = new List<string>();
                msUtility.isTimed = true;
                msUtility.isSunriseSunsetPresent = scene.isSunriseSunsetPresent;
                foreach (KeyValuePair<string, Base> element in scene.weekTimers)
                {
                    names.Add((element.Value).name);
                }
                msUtility.timers = names;
            }
            else
            {
                msUtility.isTimed = false;
                msUtility.timers = new List<string>(0);
            }

            // Every scene starts with the Z-Wave flag cleared and UI editing allowed.
            msUtility.isZWave = false; // Temporary edit mode
            msUtility.isUIEditable = true;

            // Exception on system
            scene.systemBroadcastMessage.onValueChangeCallback += (Base m_broadcast, EChanger eChanger) =>
            {
                BroadcastMessage bm = m_broadcast as BroadcastMessage;
                if (eChanger == EChanger.Eve
                    && bm.ePriority == EPriorityLevel.Level_Alert)
                {
                    msUtility.showGfxMessage(bm.message, msUtility.EMessaggeBoxLogType.NotLicensed, null, TextAlignment.Center, false);
                }
            };

            // Tunnel changes from the server are decoded against InstanceID. A GoTo response
            // carries base64 JSON with x, y and users, and this client navigates only when its own
            // user name is listed and both coordinates are positive. Changes made locally are sent
            // to the server instead, and any exception is printed.
            scene.logicDataTunnel.onValueChangeCallback += (sender_base, eChanger) =>
            {
                try
                {
                    if (eChanger == EChanger.Eve)
                    {
                        LogicDataTunnelProtocol ldtp = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, InstanceID);
                        if (ldtp != null)
                        {
                            if (ldtp.plugin == ELogicDataTunnelPluginType.GoTo)
                            {
                                if (ldtp.parameters.ContainsKey("response"))
                                {
                                    Dictionary<string, object> dict = (fastJSON.JSON.Parse(LogicDataTunnelProtocol.DecodeBase64(ldtp.parameters["response"])) as Dictionary<string, object>);
                                    if (dict != null && dict.ContainsKey("x") && dict.ContainsKey("y") && dict.ContainsKey("users"))
                                    {
                                        int x = -1;
                                        int y = -1;

                                        List<object> users = (dict["users"] as List<object>);
                                        if (users != null && m_eve != null && m_eve.scene != null && users.Contains(m_eve.userName))
                                        {
                                            // TryParse failure yields 0, which the positive check
                                            // rejects. For example x 2 and y 3 build the third tab
                                            // of the second main bar.
                                            int.TryParse(dict["x"].ToString(), out x);
                                            int.TryParse(dict["y"].ToString(), out y);

                                            if (x > 0 && y > 0)
                                            {
                                                BuildAtIndex(x, y);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (ldtp.plugin == ELogicDataTunnelPluginType.Message)
                            {
                                // There is a command for display message requested buy the loigic
                                if (ldtp != null && ldtp.plugin == ELogicDataTunnelPluginType.Message)
                                {
                                    // A Message command carries base64 text that is decoded and
                                    // shown in a plain message box; a missing or empty value shows
                                    // nothing.
                                    string message = "";

                                    if (ldtp.parameters.TryGetValue("message", out message))
                                    {
                                        if (!String.IsNullOrEmpty(message))
                                        {
                                            msUtility.showGfxMessage(LogicDataTunnelProtocol.DecodeBase64(message), msUtility.EMessaggeBoxLogType.Normal, null, TextAlignment.Center, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (eChanger == EChanger.Model)
                    {
                        // Local model edits are pushed to the server through the client.
                        m_eve.DispatchNodeValue(sender_base);
                    }
                }
                catch (Exception dr)
                {
                    Console.WriteLine("Error on BuildAtIndex: " + dr.Message);
                }
            };

            // Scene settings override the device right-to-left flag and the locale for this
            // session; Logout restores the device flag.
            syvelinGui3dMeshText.isArabic = scene.isArabic;
            syvelinGui3dMeshText.locale = scene.locale;

            // A fresh list holds each UUID once, even when several beacons share it.
            uuidsIBeacons = new List<string>();
            foreach (IBeacon iBeacon in m_eve.scene.iBeacons)
            {
                if (!uuidsIBeacons.Contains(iBeacon.UUID))
                {
                    uuidsIBeacons.Add(iBeacon.UUID);
                }
            }

            ActivateIBeaconBridge(uuidsIBeacons, m_eve.scene.iBeacons.Count > 0);


            // Only images flagged as icons become textures. The normal image is stored under its
            // id and the selected variant under id plus "_selected", and a null data block skips
            // that variant.
            foreach (KeyValuePair<string, SourceImage> element in scene.images)
            {
                if (element.Value.isIcons == true)
                {
                    if (element.Value.data != null)
                    {
                        Resources.CreateTexture2D(element.Value.id, element.Value.data);
                    }
                    if (element.Value.dataSelected != null)
                    {
                        Resources.CreateTexture2D(element.Value.id + "_selected", element.Value.dataSelected);
                    }
                }
            }

            // Asks the server for every parameter value so the widgets begin with current data.
            m_eve.QueryAllParametersValue();

            // Logout images
            if (scene.logoutIcon.icons.Count > 0)
            {
                _logout.image = Resources.GetTexture2D(scene.logoutIcon.icons[0].srcId);
                _logout.imageTextureSize = new Vector2(scene.logoutIcon.icons[0].textureTransform.size[0], scene.logoutIcon.icons[0].textureTransform.size[1]);
                _logout.imageTextureOffset = new Vector2(scene.logoutIcon.icons[0].textureTransform.offset[0], scene.logoutIcon.icons[0].textureTransform.offset[1]);
                _logout.imageColor = new Color32(scene.logoutIcon.icons[0].color.r, scene.logoutIcon.icons[0].color.g, scene.logoutIcon.icons[0].color.b, scene.logoutIcon.icons[0].color.a);
                _logout.imageScale = Vector3.one;
                _logout.letterBoxContentSize = new Vector2(scene.logoutIcon.icons[0].size.w, scene.logoutIcon.icons[0].size.h);
            }

            // Home images
            if (scene.homeIcon.icons.Count > 0)
            {
                _homeButton.image = Resources.GetTexture2D(scene.homeIcon.icons[0].srcId);
                _homeButton.imageTextureSize = new Vector2(scene.homeIcon.icons[0].textureTransform.size[0], scene.homeIcon.icons[0].textureTransform.size[1]);
                _homeButton.imageTextureOffset = new Vector2(scene.homeIcon.icons[0].textureTransform.offset[0], scene.homeIcon.icons[0].textureTransform.offset[1]);
            }
            else
            {
                _homeButton.image = syvelin.Unity.Gui.System.skin.eveHomeBackground;
                _homeButton.imageTextureSize = Vector2.one;
                _homeButton.imageTextureOffset = Vector2.zero;
            }

            // The root build is not a user click and not a GoTo, and it honours passwords, so a
            // protected default location prompts before anything is shown.
            Build(scene, false, false, true);

            // On Edit mode Change
            msUtility.onChangeEditMode += (EEditMode mode) =>
            {
                _sceneController.SetMode(mode);
            };
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        // This call sits after the try block, so it also runs when the block above stopped
        // part-way.
        _logicDataTunnelManager.RefreshUPnPGraph();
    }

    void onSceneLoading(IEveClientController sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDonwload)
    {
        // The loader shows download progress in the skin's selection color, replacing any error
        // tint, and the home state returns to Normal.
        _loginLoader.setInfo("Optimizing your experience ...");
        msUtility.SetHomeState(EEditMode.Normal);

        if (_loginLoader != null && !_loginLoader.item.isActive)
        {
            _loginLoader.item.isActive = true;
            _loginLoader.Slider.filledAreaColor = Gui.System.skin.eveSelectionColor;
        }

        if (_loginLoader.Slider.filledAreaColor != Gui.System.skin.eveSelectionColor)
        {
            _loginLoader.Slider.filledAreaColor = Gui.System.skin.eveSelectionColor;
        }

        // The slider follows the download percentage reported by the client.
        _loginLoader.Slider.SetValue(iDonwload.percentage);
    }

    /// <summary>
    /// Build main GUI interface
    /// </summary>
    void Build(syvelin.Eden.SceneGraph.Base node, bool isUserClick, bool isGoToCallback = false, bool usePassword = true, int pos_x = -1, int pos_y = -1)
    {
        // The password to check starts as the node's own. isUserClick makes the build post a GoTo
        // broadcast, isGoToCallback and pos_x/pos_y are passed through to PopulateList, and
        // usePassword false skips the prompt after a correct entry.
        string password = node.accessPassword;

        // For the scene root with a default location, the target tab's password applies. The
        // location is 1-based, so (2, 1) reads child 1 of the scene and then child 0 of that main
        // bar.
        if (node.eType == EType.Scene
            && node.scene.defaultLocaltion.x > 0
            && node.scene.defaultLocaltion.y > 0)
        {
            password = (((node.GetChildByIndex(node.scene.defaultLocaltion.x - 1) as Base)
                .GetChildByIndex(node.scene.defaultLocaltion.y - 1) as Base).accessPassword);
        }
        else if (node.eType == EType.MainBar
            && (node.children).Count > 0
            && node.scene.isGuiMapStyle)
        {
            // A main bar in map style takes its first tab's password.
            password = (((node.children[0]) as Base).accessPassword);
        }

        if (!String.IsNullOrEmpty(password) && usePassword)
        {
            // The prompt calls Build again with usePassword false once the entry matches, and
            // nothing below runs until then.
            ShowPasswordGui(password, node);
        }
        else
        {
            // User clicks and scene-root builds post a GoTo response on the logic tunnel with this
            // user's current position.
            if (isUserClick || node.eType == EType.Scene)
            {
                if (_sceneController != null && _sceneController.MapNavigator != null)
                {
                    Dictionary<string, string> parameter = new Dictionary<string, string>();
                    // The navigator's click indices are 0-based, so last clicks of main 0 and tab
                    // 2 are sent as [1,3].
                    parameter.Add("actualPosition", "[" + (_sceneController.MapNavigator.lastMainIconClicked + 1) + "," + (_sceneController.MapNavigator.lastTabIconClicked + 1) + "]");
                    parameter.Add("user", m_eve.userName);

                    LogicDataTunnelProtocol ldtp = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.GoTo, ELogicDataTunnelCommandType.Response, InstanceID, "EVELogic", "EVEBroadcastMessage", parameter);

                    node.scene.logicDataTunnel.SetValue(ldtp.ToString());
                }
                else
                {
                    Dictionary<string, string> parameter = new Dictionary<string, string>();
                    // Without a map navigator, the scene's default location is sent unchanged
                    // because it is already 1-based.
                    parameter.Add("actualPosition", "[" + node.scene.defaultLocaltion.x + "," + node.scene.defaultLocaltion.y + "]");
                    parameter.Add("user", m_eve.userName);

                    LogicDataTunnelProtocol ldtp = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.GoTo, ELogicDataTunnelCommandType.Response, InstanceID, "EVELogic", "EVEBroadcastMessage", parameter);

                    node.scene.logicDataTunnel.SetValue(ldtp.ToString());
                }
            }

            // The back handler is attached once, the first time a row list exists without one.
            if (_sceneController.RowList != null
               && _sceneController.RowList.onBackCallback == null)
            {

                _sceneController.RowList.onBackCallback = (syvelinIGui3dEveListProController senders) =>
                {
                    BackRow();
                };
            }

            if ((node.children).Count > 0)
            {
                // The first child decides the layout for the whole node.
                Base node_node = node.children[0] as Base;
                if (!node_node.scene.isGuiMapStyle)
                {
                    // Children at main bar level hide the back bar, while deeper levels slide it
                    // in.
                    if (node_node.uiLevel == UILevel.MainBar)
                    {
                        hideHome();
                    }
                    else
                    {
                        showHome();
                    }
                }
                else
                {
                    // Map style switches the screen to map mode with auto-rotation, and the home
                    // button and back bar are hidden. In this style coManagerHomeButton works on
                    // the map navigator's own home button.
                    msScreen.IsMapStyle = true;
                    msScreen.SetOrientation(EMsScreenOrientation.AutoRotation);
                }

                if (node_node.scene.isGuiMapStyle)
                {
                    _homeButton.item.isActive = false;
                    _backBackground.item.isActive = false;
                }

                _sceneController.PopulateList(node, Resources, node_node.scene.isGuiMapStyle, isGoToCallback, pos_x, pos_y);
            }
            else
            {
                // A tab bar without children is still populated in map style; in list style
                // nothing is shown.
                if (node.eType == EType.TabBar && node.scene.isGuiMapStyle)
                {
                    _sceneController.PopulateList(node, Resources, node.scene.isGuiMapStyle, isGoToCallback, pos_x, pos_y);
                }
            }
        }
    }

    /// <summary>
    /// Go to back
    /// </summary>
    void Back()
    {
        // Returns from a tab or row view to the main list, and only when the current node has a
        // parent. It also slides the back bar away and brings back the logout button.
        if (_sceneController.CurrentNode != null
            && _sceneController.CurrentNode.parent != null)
        {
            hideHome();

            _sceneController.RowList.Hide();
            _sceneController.TabList.Hide();
            _sceneController.MainList.Show();
        }
    }

    /// <summary>
    /// Go to back row
    /// </summary>
    void BackRow()
    {
        // Shows the parent of the current node in list style. When the current node is at main bar
        // level, Back first resets the lists to the main view.
        if (_sceneController.CurrentNode != null
            && _sceneController.CurrentNode.parent != null)
        {
            if (_sceneController.CurrentNode.uiLevel == UILevel.MainBar)
            {
                Back();
            }

            _sceneController.PopulateList((_sceneController.CurrentNode.parent) as Base, Resources, false, false, -1, -1);
        }
    }

    /// <summary>
    /// Show home
    /// </summary>
    void showHome()
    {
        // Slides the back bar into view over 0.3 s and fades out the logout button. Each call adds
        // a new animation clip component to the bar's GameObject.
        HideLogoutIcon();

        syvelinIAnimationClip anim = _backBackground.item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;

        anim.duration = 0.30f;
        anim.easeType = syvelinAnimatorEase.EType.OutLinear;
        anim.start = _backBackground.item.transform.position;
        // The stored end point only feeds onStartCallback. The update and end callbacks recompute
        // the target from the camera's current left edge, so a resize during the animation still
        // lands the bar at the edge.
        anim.end = new Vector3(_backBackground.item.transform.position.x, _backBackground.item.transform.position.y - msScreen.SafeAreaDeltaHeight, _backBackground.item.transform.position.z);
        anim.onStartCallback += (sender, easeDelta) =>
        {
            _backBackground.item.transform.position = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
        };
        anim.onUpdateCallback += (sender, easeDelta) =>
        {
            Vector3 pos = Gui.System.mainCamera.worldViewMin;
            var end = new Vector3(pos.x, 1 - msScreen.SafeAreaDeltaHeight, _backBackground.item.transform.position.z);
            _backBackground.item.transform.position = Vector3.Lerp((Vector3)sender.start, end, easeDelta);

        };
        anim.onEndCallback += (sender, easeDelta) =>
        {
            Vector3 pos = Gui.System.mainCamera.worldViewMin;
            var end = new Vector3(pos.x, 1 - msScreen.SafeAreaDeltaHeight, _backBackground.item.transform.position.z);

            _backBackground.item.transform.position = Vector3.Lerp((Vector3)sender.start, end, easeDelta);
            // Recorded only when the animation ends, for use by the screen-change handler.
            _backIsVisible = true;
        };
        anim.Start(0f);
    }

    /// <summary>
    /// Hide home
    /// </summary>
    void hideHome()
    {
        // Mirror of showHome: it fades the logout button back in and slides the bar to one bar
        // width left of the camera's edge.
        ShowLogoutIcon();

        syvelinIAnimationClip anim = _backBackground.item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;

        anim.duration = 0.30f;
        anim.easeType = syvelinAnimatorEase.EType.OutLinear;
        anim.start = _backBackground.item.transform.position;
        anim.end = new Vector3(_backBackground.item.transform.position.x - _backBackground.item.size.x, _backBackground.item.transform.position.y - msScreen.SafeAreaDeltaHeight, _backBackground.item.transform.position.z);
        anim.onStartCallback += (sender, easeDelta) =>
        {
            _backBackground.item.transform.position = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
        };
        anim.onUpdateCallback += (sender, easeDelta) =>
        {
            Vector3 pos = Gui.System.mainCamera.worldViewMin;
            var end = new Vector3(pos.x - _backBackground.item.size.x, 1 - msScreen.SafeAreaDeltaHeight, _backBackground.item.transform.position.z);

            _backBackground.item.transform.position = Vector3.Lerp((Vector3)sender.start, end, easeDelta);

        };
        anim.onEndCallback += (sender, easeDelta) =>
        {
            Vector3 pos = Gui.System.mainCamera.worldViewMin;
            var end = new Vector3(pos.x - _backBackground.item.size.x, 1 - msScreen.SafeAreaDeltaHeight, _backBackground.item.transform.position.z);

            _backBackground.item.transform.position = Vector3.Lerp((Vector3)sender.start, end, easeDelta);
            // Cleared at the end, so the screen-change handler parks the bar off-screen from then
            // on.
            _backIsVisible = false;
        };
        anim.Start(0f);
    }


    /// <summary>
    /// Logout and load fourth page
    /// </summary>
    public void Logout()
    {
        // Runs only while the login screen is absent; a call while it is shown does nothing.
        if (login == null)
        {
            if (logicPing != null)
            {
                // The logic ping is stopped before the session is torn down.
                logicPing.Stop();
            }

            if (Gui.System.skin.eSkin == syvelinEGui3dSkinPro.GalteNex
                || Gui.System.skin.eSkin == syvelinEGui3dSkinPro.GalteNex_Norvora)
            {
                Gui.System.mainCamera.background.letterBox = true;
                Gui.System.mainCamera.background.backgroundColor = Gui.System.skin.backgroundSceneColor;
                Gui.System.mainCamera.background.imageColor = Gui.System.skin.backgroundSceneColor;
            }

            ActivateIBeaconBridge(uuidsIBeacons, false);

            Debug.Log(isArabic);
            // Restores the device right-to-left flag that a scene may have replaced.
            syvelinGui3dMeshText.isArabic = isArabic;

            // The session flag is cleared before Clean and before the client stops.
            _isLogged = false;
            _sceneController.Clean();

            msScreen.IsMapStyle = false;

            // Force Orientation
            int int_screenOverride = PlayerPrefs.GetInt("screenOverride", -1); // 0 disabled
            string str_screenOverride = PlayerPrefs.GetString("defaultOrientation", ""); // 0 disabled

            // Only PlayerPrefs decide the orientation here; the autologin displayOrientation that
            // Awake honours is not consulted.
            if ((int_screenOverride == 0) || (int_screenOverride == -1))
            {
                msScreen.SetOrientation(EMsScreenOrientation.Eve);
            }
            else
            {
                msScreen.SetOrientation(msScreen.ToEMsScreenOrientation(str_screenOverride));
            }


            // The client is stopped before its textures are destroyed.
            m_eve.Stop();

            Resources.DestroyAllResources();

            _homeButton.item.isActive = false;
            _backBackground.item.isActive = false;
            _logout.item.isActive = false;

            // A fresh login screen is wired like the one in Start, with the same connect, edit,
            // save and remove handlers but no PIN-change handler.
            login = msFactory.CreateEveLogin();
            login.customAppSettings = appSettings;
            login.appVersion = eve_classic_version;
            login.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);

            login.item.AlignToScreen(msScreen.AlignmentMode);
            login.item.onScreenChangedCallback += (float w, float h) =>
            {
                login.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                login.item.AlignToScreen(msScreen.AlignmentMode);
            };

            login.onEditSetting = (syvelinIGui3dEveLoginProController senders) =>
            {
                msUtility.showGfxMessage("Restart the application to apply new settings", msUtility.EMessaggeBoxLogType.Normal, null, TextAlignment.Center, false);
                return;
            };

            //automaic connection
            login.onConnectLoginCallback = (syvelinIGui3dEveLoginProController sender, LoginDataModel data) =>
            {
                m_eve.autoResolveIp = data.autoResolveIP;
                Login(data.host, 18000, data.username, data.password, data.name);

                Console.WriteLine(string.Format("Is IPv6 ? {0}", m_eve.isIpV6));
            };

            // On Edit In 4nels
            login.onEnterInEditMode = (syvelinIGui3dEveLoginProController sender, LoginDataModel data) =>
            {
                m_eve.Stop();
                _loginLoader.Slider.SetValue(0);
                _loginLoader.setInfo("");
                _loginLoader.item.isActive = false;
            };

            login.onSaveAccount = (syvelinIGui3dEveLoginProController sender) =>
            {
                if (notificationManager != null)
                {
                    notificationManager.UpdateState();
                }
            };

            // On remove login = First login clean up
            login.onRemoveLogin = (syvelinIGui3dEveLoginProController sender) =>
            {
                if (notificationManager != null)
                {
                    notificationManager.UpdateState();
                }
            };

            // The camera background image goes back to the skin's scene texture.
            syvelin.Unity.Gui.System.mainCamera.background.image = Gui.System.skin.backgroundSceneTexture;

            _loginLoader.item.isActive = false;

            // Edit mode returns to Normal, and clearing onChangeEditMode drops the handler that
            // onSceneReady added.
            msUtility.editMode = EEditMode.Normal;
            msUtility.SetHomeState(msUtility.editMode);
            msUtility.onChangeEditMode = null;
        }
    }

    public void Info()
    {
        // infoState prevents a second popup; the close handler resets it.
        if (!infoState)
        {
            if (logicPing != null)
            {
                // The ping uses the current tunnel manager, which stays null until a scene with a
                // tunnel has been ready, and an update time of 5.
                logicPing.logicDataTunnelManager = _logicDataTunnelManager;
                logicPing.UpdateTime = 5;
                logicPing.Init();
            }

            // Rows alternate between skin background colors A and B, starting with A.
            bool isOdd = true;
            syvelinIGui3dEveSystemInfoProController infoList = msFactory.CreateSystemInfo();

            infoPopUp = msFactory.CreatePopUp();
            infoPopUp.iconTexture = null;
            infoPopUp.iconColor = new Color32(0, 0, 0, 0);
            infoPopUp.title = msUtility.Translate("Info");
            infoPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            infoPopUp.item.AlignToScreen(msScreen.AlignmentMode);
            infoPopUp.item.transform.localPosition = new Vector3(infoPopUp.item.transform.localPosition.x, infoPopUp.item.transform.localPosition.y, -0.005f);
            infoPopUp.item.onScreenChangedCallback += (float width, float height) =>
            {
                infoPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                infoPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                infoPopUp.item.transform.localPosition = new Vector3(infoPopUp.item.transform.localPosition.x, infoPopUp.item.transform.localPosition.y, -0.005f);
            };

            // Info list
            infoList.item.size = new Vector3(infoPopUp.item.size.x, infoPopUp.item.size.y - msUtility.CalculateHeightRow(0));
            infoList.item.transform.localPosition = new Vector3(infoPopUp.item.transform.localPosition.x, infoPopUp.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), infoPopUp.item.transform.localPosition.z - 0.001f);
            infoList.item.onScreenChangedCallback = (float w, float h) =>
            {
                infoList.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight - msUtility.CalculateHeightRow(0));
                infoList.item.transform.localPosition = new Vector3(infoPopUp.item.transform.localPosition.x, infoPopUp.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), infoPopUp.item.transform.localPosition.z - 0.001f);
                infoList.Update();
                foreach (syvelinIGui3dBaseController itemList in infoList.list.children)
                {
                    itemList.item.size = new Vector3(infoList.item.size.x, msUtility.CalculateHeightRow(0));
                    itemList.Update();
                }
                infoList.list.Reorder(true);
            };

            // Layer and transparency changes on the list are copied to every row it holds.
            infoList.item.onLayerChangedCallback = (GameObject oObj, int previousLayer) =>
            {
                infoList.item.layer = oObj.layer;

                foreach (syvelinIGui3dBaseController list in infoList.list.children)
                {
                    list.item.layer = oObj.layer;
                }
            };

            infoList.item.onTransparencyCallback = (float transparency) =>
            {
                infoList.item.transparency = transparency;
                foreach (syvelinIGui3dBaseController list in infoList.list.children)
                {
                    list.item.transparency = transparency;
                }
            };

            // Rows appear in this fixed order. EveServerSerial is handled by EveSystemInfo but is
            // not listed here.
            foreach (EEveSystemInfoEnum enumValue in new EEveSystemInfoEnum[] {
                EEveSystemInfoEnum.EveRemoteVersion,
                EEveSystemInfoEnum.EveServerVersion,
                EEveSystemInfoEnum.ConnectionName,
                EEveSystemInfoEnum.EveServerName,
                EEveSystemInfoEnum.LicenseID,
                EEveSystemInfoEnum.TimeStamp,
                EEveSystemInfoEnum.ClientPriority,
                EEveSystemInfoEnum.HostAddress,
                EEveSystemInfoEnum.LocalAddress,
                EEveSystemInfoEnum.RemoteAddress,
                EEveSystemInfoEnum.CurrentAddress,
                EEveSystemInfoEnum.ScreenWidth,
                EEveSystemInfoEnum.ScreenHeight,
                EEveSystemInfoEnum.LogicVersion,
                EEveSystemInfoEnum.LogicStatus , })
            {
                switch (enumValue)
                {
                    case EEveSystemInfoEnum.LogicVersion:
                        {
                            // Logic version row: the value comes from the ping and is rewritten
                            // after each ping response.
                            syvelinIGui3dEveRowInfoColorTextProController row = msFactory.CreateInfoColorText(enumValue.ToString());
                            row.item.size = new Vector3(infoList.item.size.x, msUtility.CalculateHeightRow(0));
                            row.SetColor(syvelin.Unity.Gui.System.skin.eveSelectionColor);
                            if (isOdd)
                            {
                                row.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                row.item.mesh.Update();
                            }
                            else
                            {
                                row.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                row.item.mesh.Update();
                            }

                            String[] systemInfo = EveSystemInfo(enumValue);
                            row.text.text = systemInfo[0];
                            if (logicPing != null)
                            {
                                row.SetText(logicPing.LogicVersion, -1f);
                                logicPing.onResponseReceived += () =>
                                {
                                    if (logicPing != null)
                                    {
                                        row.SetText(logicPing.LogicVersion, -1f);
                                    }
                                };
                            }

                            row.text.Update();
                            infoList.AddInfoItem(row);
                        }
                        break;
                    // Logic status row: a green LogicOn icon when the logic answers and a red
                    // LogicOff icon otherwise, set now and again after every response.
                    case EEveSystemInfoEnum.LogicStatus:
                        {
                            syvelinIGui3dEveRowInfoColorProController row = msFactory.CreateInfoColor(enumValue.ToString());

                            row.item.size = new Vector3(infoList.item.size.x, msUtility.CalculateHeightRow(0));
                            row.SetColor(syvelin.Unity.Gui.System.skin.eveSelectionColor);

                            if (isOdd)
                            {
                                row.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                row.item.mesh.Update();
                            }
                            else
                            {
                                row.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                row.item.mesh.Update();
                            }

                            String[] systemInfo = EveSystemInfo(enumValue);
                            row.text.text = systemInfo[0];
                            if (logicPing != null)
                            {
                                logicPing.onResponseReceived += () =>
                                {
                                    if (row != null)
                                    {
                                        if (logicPing.IsLogicActive)
                                        {
                                            row.SetIcon(IconModel.LogicOn, 0.5f);
                                            row.SetColor(Color.green);
                                        }
                                        else
                                        {
                                            row.SetIcon(IconModel.LogicOff, 0.5f);
                                            row.SetColor(Color.red);
                                        }
                                    }
                                };

                                if (logicPing.IsLogicActive)
                                {
                                    row.SetIcon(IconModel.LogicOn, 0.5f);
                                    row.SetColor(Color.green);
                                }
                                else
                                {
                                    row.SetIcon(IconModel.LogicOff, 0.5f);
                                    row.SetColor(Color.red);
                                }
                            }


                            row.text.Update();
                            infoList.AddInfoItem(row);
                        }
                        break;
                    default:
                        {
                            // All other rows take label and value straight from EveSystemInfo.
                            syvelinIGui3dEveRowInfoColorTextProController row = msFactory.CreateInfoColorText(enumValue.ToString());

                            row.item.size = new Vector3(infoList.item.size.x, msUtility.CalculateHeightRow(0));
                            row.SetColor(syvelin.Unity.Gui.System.skin.eveSelectionColor);
                            if (isOdd)
                            {
                                row.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                row.item.mesh.Update();
                            }
                            else
                            {
                                row.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                row.item.mesh.Update();
                            }

                            String[] systemInfo = EveSystemInfo(enumValue);
                            row.text.text = systemInfo[0];
                            row.SetText(systemInfo[1], -1f);
                            row.text.Update();
                            infoList.AddInfoItem(row);
                        }
                        break;
                }

                // Flips after each row, so colors alternate down the list.
                isOdd = !isOdd;
            }

            infoPopUp.list.AddItem(infoList, null, false);

            syvelin.Unity.Gui.System.ShowLayerPopUp(infoPopUp);
            infoState = true;

            // Closing stops the ping and clears onResponseReceived, which drops the row callbacks
            // added above. It then hides the popup layer and resets infoState and edit mode.
            infoPopUp.onClosePopUp = (syvelinIGui3dEvePopUpProController s) =>
            {
                if (logicPing != null)
                {
                    logicPing.onResponseReceived = null;
                    logicPing.Stop();
                }

                syvelin.Unity.Gui.System.HideLayerPopUp();
                infoState = false;
                msUtility.editMode = EEditMode.Normal;
            };
        }
    }

    /// <summary>
    /// Get info from eve client
    /// </summary>
    public String[] EveSystemInfo(EEveSystemInfoEnum info)
    {
        // Returns a two-element array of label and value. With no client both stay null. For the
        // two logic rows only the label is set, because Info fills the value from the ping; an
        // info kind without a case leaves both null.
        String[] resultValue = new string[2];

        if (m_eve != null)
        {
            switch (info)
            {
                case EEveSystemInfoEnum.EveRemoteVersion:
                    // The version label depends on the skin, with a generic label as the fallback;
                    // the value is eve_classic_version for every skin.
                    if (skin == syvelinEGui3dSkinPro.Daltenia)
                    {
                        resultValue[0] = msUtility.Translate("Welvalio iCONTROL v.");
                    }
                    else if (skin == syvelinEGui3dSkinPro.VelneNix)
                    {
                        resultValue[0] = msUtility.Translate("VelneNix v.");
                    }
                    else if (skin == syvelinEGui3dSkinPro.BRIVIFEN)
                    {
                        resultValue[0] = msUtility.Translate("BRIVIFEN v.");
                    }
                    else if (skin == syvelinEGui3dSkinPro.GalteNex)
                    {
                        resultValue[0] = msUtility.Translate("io.T Galtenex v.");
                    }
                    else if (skin == syvelinEGui3dSkinPro.Quadera)
                    {
                        resultValue[0] = msUtility.Translate("quadeRa v.");
                    }
                    else if (skin == syvelinEGui3dSkinPro.Cysanex_i)
                    {
                        resultValue[0] = msUtility.Translate("Cysanex-i v.");
                    }
                    else if (skin == syvelinEGui3dSkinPro.belveRia)
                    {
                        resultValue[0] = msUtility.Translate("belveRia v.");
                    }
                    else if (skin == syvelinEGui3dSkinPro.SmartFountain)
                    {
                        resultValue[0] = msUtility.Translate("Smart Fountain v.");
                    }
                    else
                    {
                        resultValue[0] = msUtility.Translate("Eve Remote v.");
                    }
                    resultValue[1] = eve_classic_version;
                    break;
                case EEveSystemInfoEnum.HostAddress:
                    resultValue[0] = msUtility.Translate("Host address");
                    resultValue[1] = m_eve.hostAddress;
                    break;
                case EEveSystemInfoEnum.ConnectionName:
                    resultValue[0] = msUtility.Translate("Connection name");
                    resultValue[1] = m_eve.connectionName;
                    break;
                case EEveSystemInfoEnum.LicenseID:
                    resultValue[0] = msUtility.Translate("License ID");
                    resultValue[1] = m_eve.licenseID;
                    break;
                case EEveSystemInfoEnum.EveServerSerial:
                    resultValue[0] = msUtility.Translate("Server serial");
                    resultValue[1] = m_eve.serverSerial;
                    break;
                case EEveSystemInfoEnum.EveServerVersion:
                    resultValue[0] = msUtility.Translate("Server v.");
                    resultValue[1] = m_eve.serverVersion;
                    break;
                case EEveSystemInfoEnum.EveServerName:
                    resultValue[0] = msUtility.Translate("Server name");
                    resultValue[1] = m_eve.serverName;
                    break;
                case EEveSystemInfoEnum.TimeStamp:
                    resultValue[0] = msUtility.Translate("Server time");
                    resultValue[1] = m_eve.serverTimeStamp;
                    break;

                case EEveSystemInfoEnum.ClientPriority:
                    resultValue[0] = msUtility.Translate("Client priority");
                    resultValue[1] = m_eve.clientPriority.ToString();
                    break;
                case EEveSystemInfoEnum.CurrentAddress:
                    resultValue[0] = msUtility.Translate("Current address");
                    resultValue[1] = m_eve.currentAddress;
                    break;
                case EEveSystemInfoEnum.LocalAddress:
                    resultValue[0] = msUtility.Translate("Local address");
                    resultValue[1] = m_eve.localAddress;
                    break;
                case EEveSystemInfoEnum.RemoteAddress:
                    resultValue[0] = msUtility.Translate("Remote address");
                    resultValue[1] = m_eve.remoteAddress;
                    break;
                case EEveSystemInfoEnum.ScreenWidth:
                    resultValue[0] = msUtility.Translate("Screen width");
                    resultValue[1] = Screen.width.ToString();
                    break;
                case EEveSystemInfoEnum.ScreenHeight:
                    resultValue[0] = msUtility.Translate("Screen height");
                    resultValue[1] = Screen.height.ToString();
                    break;

                case EEveSystemInfoEnum.LogicStatus:
                    {
                        resultValue[0] = msUtility.Translate("Logic status");
                    }
                    break;
                case EEveSystemInfoEnum.LogicVersion:
                    {
                        resultValue[0] = msUtility.Translate("Logic version");
                    }
                    break;
            }
        }

        return resultValue;
    }

    /// <summary>
    /// On Application Pause
    /// </summary>
    /// <param name="pauseStatus"></param>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // On pause the sleep timeout returns to the system setting and, when enabled, the
            // session logs out.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;

            if (autoLogoutOnReload)
            {
                Logout();
            }
        }
        else if (accounts != null)
        {
            // On resume accounts are reloaded. With logout on pause enabled, a single favorite and
            // no active PIN reconnects, provided the loader and the client both exist.
            accounts.LoadStorage();

            //automaic connection
            if (autoLogoutOnReload &&
                accounts.favoriteAccounts.Count == 1
               && pinValue == 0 && _loginLoader != null && m_eve != null)
            {
                m_eve.autoResolveIp = accounts.favoriteAccounts[0].autoResolveIP.GetValueOrDefault(true);
                Login(accounts.favoriteAccounts[0].host, 18000, accounts.favoriteAccounts[0].user, accounts.favoriteAccounts[0].password, accounts.favoriteAccounts[0].name);
            }

            // The always-on preference is re-applied from PlayerPrefs alone; an autologin.json
            // value for it is not read here.
            int forceScreenAlwayson = PlayerPrefs.GetInt("alwaysOnScreen", -1);
            if ((forceScreenAlwayson == -1) || (forceScreenAlwayson == 0))
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
            else if (forceScreenAlwayson == 1)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
        }

        // Refresh value
        if (_isLogged && _sceneController != null)
        {
            // A session that survived the pause re-reads parameter values. After a pause-triggered
            // logout _isLogged is false, so this is skipped.
            _sceneController.RefreshParameters();
        }
    }

    void openPin(bool autoHide = false, bool isEditPin = false)
    {
        // The pad is shown only when none is open, pinActive is 1 and a PIN string is stored.
        // pinValue is refreshed on every call made while no pad is open, so pinActive 1 with an
        // empty PIN blocks auto-connect without showing a pad.
        if (_pin == null)
        {
            string defPin = PlayerPrefs.GetString("pin", "");
            pinValue = PlayerPrefs.GetInt("pinActive", 0);
            if (pinValue == 1 && defPin != "")
            {
                // The pad fills the app area at z -90 on the overlay layer, and the overlay camera
                // is switched on for it.
                _pin = msFactory.CreatePin("_pin");
                _pin.autoHide = autoHide;
                _pin.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _pin.item.AlignToScreen(msScreen.AlignmentMode);
                _pin.item.transform.localPosition = new Vector3(_pin.item.transform.localPosition.x, _pin.item.transform.localPosition.y, -90);
                // On a correct PIN the pad is destroyed and, with exactly one favorite, that
                // account is logged in; this path does not check pinValue. The overlay camera is
                // then switched off.
                _pin.onCorrectInsertPin += (syvelinIGui3dEvePinButtonMatrixProController sender) =>
                {
                    if (_pin != null)
                    {
                        Destroy(_pin.item.gameObject);
                        _pin = null;

                        if (accounts.favoriteAccounts.Count == 1)
                        {
                            m_eve.autoResolveIp = accounts.favoriteAccounts[0].autoResolveIP.GetValueOrDefault(true);
                            Login(accounts.favoriteAccounts[0].host, 18000, accounts.favoriteAccounts[0].user, accounts.favoriteAccounts[0].password, accounts.favoriteAccounts[0].name);
                        }
                    }

                    syvelin.Unity.Gui.System.ShowOverlayCamera(false, false);
                };

                // Closing destroys the pad. When it was opened to change the PIN, the login
                // screen's PIN popup is closed as well.
                _pin.onClose += (syvelinIGui3dEvePinButtonMatrixProController a) =>
                {
                    if (_pin != null)
                    {
                        Destroy(_pin.item.gameObject);
                        _pin = null;
                        if (isEditPin && login != null)
                        {
                            login.ClosePinPopUp();
                        }
                    }

                    syvelin.Unity.Gui.System.ShowOverlayCamera(false, false);
                };
                _pin.item.onLayerChangedCallback += (GameObject oObj, int previousLayer) =>
                {
                    _pin.item.layer = oObj.layer;
                };
                _pin.item.onScreenChangedCallback += (float w, float h) =>
               {
                   _pin.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                   _pin.item.AlignToScreen(msScreen.AlignmentMode);
                   _pin.item.transform.localPosition = new Vector3(_pin.item.transform.localPosition.x, _pin.item.transform.localPosition.y, -90);
               };

                _pin.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
                syvelin.Unity.Gui.System.ShowOverlayCamera(true, false);

                // The stored PIN is read again and handed to the pad, which checks entries against
                // it.
                string tmpPin = PlayerPrefs.GetString("pin", "");
                _pin.setPin(tmpPin);
            }
        }
    }

    /// <summary>
    /// Return success or failed description for connection
    /// </summary>
    string SetErrorOrInfoString(TcpClient.EState eState, string ip = "")
    {
        // Maps a connection state to loader text. ConnectionError includes the address when one is
        // given, Opened and Closed give an empty string, and unlisted states give a generic
        // restart message. The state name is also logged.
        string result = "";
        Console.WriteLine(eState.ToString());
        switch (eState)
        {
            case TcpClient.EState.AuthenticationFailed:
                result = "Authentication failed : please check credentials";
                break;
            case TcpClient.EState.CanNotReachTheHost:
                result = "Can not reach the host : please check your internet connection";
                break;
            case TcpClient.EState.ConnectionError:
                if (ip != "")
                {
                    result = "Connection error : can not reach the server " + ip;
                }
                else
                {
                    result = "Connection error : can not reach the server";
                }
                break;
            case TcpClient.EState.MaxClientsReached:
                result = "Max clients reached";
                break;
            case TcpClient.EState.StreamError:
                result = "Connection error : lost connection";
                break;
            case TcpClient.EState.ConnectionStartError:
                result = "Network unreachable";
                break;
            case TcpClient.EState.Closed:
                break;
            case TcpClient.EState.Opened:
                break;
            default:
                result = "General error : please restart the application";
                break;
        }

        return result;
    }

    /// <summary>
    /// On Application Quit
    /// </summary>
    void OnApplicationQuit()
    {
        // Clears the scene UI, restores the system sleep timeout, drops the back-references set in
        // Awake and Start, and then stops the client.
        if (_sceneController != null)
        {
            _sceneController.Clean();
        }
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        msUtility.eve_model = null;
        _sceneController.eve_model = null;

        if (m_eve != null)
        {
            m_eve.Stop();
        }
    }

    /// <summary>
    /// Edit mode UI
    /// </summary>
    public void CreateEditMode()
    {
        // Only one chooser exists at a time; the long-press handler reaches this only in Normal
        // mode.
        if (_editModeUI == null)
        {
            _editModeUI = msFactory.CreateEditMode();
            _editModeUI.item.name = "_editMode";
            _editModeUI.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _editModeUI.item.AlignToScreen(msScreen.AlignmentMode);
            // The chooser fills the app area at z -10 and follows screen changes.
            _editModeUI.item.transform.localPosition = new Vector3(_editModeUI.item.transform.localPosition.x, _editModeUI.item.transform.localPosition.y, -10);
            _editModeUI.setOptions(IconModel.OptionIcons);
            _editModeUI.item.onScreenChangedCallback = (float w, float h) =>
            {
                _editModeUI.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _editModeUI.item.AlignToScreen(msScreen.AlignmentMode);
                _editModeUI.item.transform.localPosition = new Vector3(_editModeUI.item.transform.localPosition.x, _editModeUI.item.transform.localPosition.y, -10);
            };

            // On close the chooser is destroyed and the chosen mode stored. Timer, Recording,
            // EditUI, ForceTimer, Favorites and TimerCalendar become the home state, while Info
            // and Zwave open popups whose close handlers return edit mode to Normal.
            _editModeUI.onCloseCallback = (sender, editMode) =>
            {
                // The home state is reset to Normal first, so Info, Zwave and Normal leave it
                // there.
                msUtility.SetHomeState(EEditMode.Normal);
                Destroy(_editModeUI.item.gameObject);
                _editModeUI = null;
                msUtility.editMode = editMode;
                switch (editMode)
                {
                    case EEditMode.Timer:
                    case EEditMode.Recording:
                    case EEditMode.EditUI:
                    case EEditMode.ForceTimer:
                    case EEditMode.Favorites:
                    case EEditMode.TimerCalendar:
                        msUtility.SetHomeState(editMode);
                        break;

                    case EEditMode.Info:
                        Info();
                        break;

                    case EEditMode.Zwave:
                        createZWaveInterface();
                        break;
                    case EEditMode.Normal:
                    default:
                        break;
                }
            };
            _editModeUI.Update();
        }
    }

    /// <summary>
    /// Hide main bar UI
    /// </summary>
    public void HideLogoutIcon()
    {
        // Fades the logout button over 0.2 s toward transparency 1 and then deactivates it. The
        // isMainBarHide guard becomes true only when the fade ends.
        if (!isMainBarHide)
        {
            _logout.item.isActive = true;
            syvelinIAnimationClip anim = _logout.item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;

            anim.duration = 0.20f;
            anim.easeType = syvelinAnimatorEase.EType.OutLinear;
            anim.start = (_logout.item.transparency);
            anim.end = 1;
            anim.onStartCallback += (sender, easeDelta) =>
            {
                _logout.item.transparency = easeDelta;
            };
            anim.onUpdateCallback += (sender, easeDelta) =>
            {
                _logout.item.transparency = easeDelta;
            };
            anim.onEndCallback += (sender, easeDelta) =>
            {
                isMainBarHide = true;
                _logout.item.transparency = easeDelta;
                _logout.item.isActive = false;
            };
            anim.Start(0f);
        }
    }

    /// <summary>
    /// Show main bar UI
    /// </summary>
    public void ShowLogoutIcon()
    {
        // Reverse fade: the button is activated and its transparency is driven as 1 minus the
        // eased delta, toward 0.
        if (isMainBarHide)
        {
            _logout.item.isActive = true;
            syvelinIAnimationClip anim = _logout.item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;

            anim.duration = 0.20f;
            anim.easeType = syvelinAnimatorEase.EType.OutLinear;
            anim.start = (_logout.item.transparency);
            anim.end = 0;
            anim.onStartCallback += (sender, easeDelta) =>
            {
                _logout.item.transparency = 1 - easeDelta;
            };
            anim.onUpdateCallback += (sender, easeDelta) =>
            {
                _logout.item.transparency = 1 - easeDelta;
            };
            anim.onEndCallback += (sender, easeDelta) =>
            {
                _logout.item.transparency = 1 - easeDelta;
                isMainBarHide = false;
            };
            anim.Start(0f);
        }
    }

    /// <summary>
    /// Update Logout Icon interface item
    /// </summary>
    public void setLogoutIcon()
    {
        // b and t are the inverse of the scene's main-bar and tab-bar flip flags.
        bool b = true;
        bool t = true;

        if (m_eve != null && m_eve.scene != null && m_eve.scene.isGuiMapStyle)
        {
            // In map style the size is a fraction of the canvas. A main bar width of 120 on a
            // 1200-wide canvas gives w 0.1, and a tab bar height of 0 makes h equal w.
            float w = (float)m_eve.scene.mainBarWidth / (float)m_eve.scene.canvas.w;
            float h = (float)m_eve.scene.tabBarHeight / (float)m_eve.scene.canvas.h;

            if (h <= 0)
            {
                h = w;
            }
            _logout.item.size = new Vector3(w, h);

            if (m_eve.scene.isMainBarFlipped)
            {
                b = false; // flip main
            }
            else
            {
                b = true;
            }

            if (m_eve.scene.isTabBarFlipped)
            {
                t = false; // flip tab
            }
            else
            {
                t = true;
            }

            // With neither bar flipped the button goes bottom-left, with both flipped top-right,
            // with only the tab bar flipped top-left, and with only the main bar flipped
            // bottom-right. The safe-area width is added to x in every corner, and y moves up for
            // bottom corners and down for top ones.
            if (b && t)
            {
                _logout.item.AlignToScreen(syvelinAlignUtility.EMode.BottomLeft);
                _logout.item.transform.position = new Vector3(_logout.item.transform.position.x + msScreen.SafeAreaDeltaWidth, _logout.item.transform.position.y + msScreen.SafeAreaDeltaHeight, -0.006f);
            }
            else if (!b && !t)
            {
                _logout.item.AlignToScreen(syvelinAlignUtility.EMode.TopRight); // TopRight
                _logout.item.transform.position = new Vector3(_logout.item.transform.position.x + msScreen.SafeAreaDeltaWidth, _logout.item.transform.position.y - msScreen.SafeAreaDeltaHeight, -0.006f);
            }
            else if (b && !t)
            {
                _logout.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft); // TopLeft
                _logout.item.transform.position = new Vector3(_logout.item.transform.position.x + msScreen.SafeAreaDeltaWidth, _logout.item.transform.position.y - msScreen.SafeAreaDeltaHeight, -0.006f);
            }
            else if (!b && t)
            {
                _logout.item.AlignToScreen(syvelinAlignUtility.EMode.BottomRight); // BottomRight
                _logout.item.transform.position = new Vector3(_logout.item.transform.position.x + msScreen.SafeAreaDeltaWidth, _logout.item.transform.position.y + msScreen.SafeAreaDeltaHeight, -0.006f);
            }
        }
        else if (m_eve != null && m_eve.scene != null)
        {
            // List style: a square of one row height at bottom-left, raised by the safe-area
            // delta. Without a scene neither branch runs.
            _logout.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0));

            _logout.item.AlignToScreen(syvelinAlignUtility.EMode.BottomLeft);
            _logout.item.transform.position = new Vector3(_logout.item.transform.position.x, _logout.item.transform.position.y + msScreen.SafeAreaDeltaHeight, -0.006f);
            _logout.imageScale = Vector2.one;
            _logout.Update();
        }
    }

    /// <summary>
    /// Starts the blink by name, or stops every running co_BlinkHome and restores the skin color on
    /// whichever home button the current style uses.
    /// </summary>
    public void coManagerHomeButton(bool isAnimate, float duration = 1.2f)
    {
        if (isAnimate)
        {
            StartCoroutine("co_BlinkHome", duration);
        }
        else
        {
            StopCoroutine("co_BlinkHome");
            if (m_eve != null
                && m_eve.scene != null)
            {
                if (m_eve.scene.isGuiMapStyle)
                {
                    if (_sceneController != null
                   && _sceneController.MapNavigator != null)
                    {
                        _sceneController.MapNavigator.homeButton.imageColor = Gui.System.skin.eveHomeButtonColor;
                    }
                }
                else
                {
                    _homeButton.imageColor = Gui.System.skin.eveHomeButtonColor;
                }
            }
        }
    }

    IEnumerator co_BlinkHome(float duration = 1.2f)
    {
        // Color A is reset to the skin's home color on each start, replacing any value set through
        // homeButtonColorA.
        _homeButtonColorA = (Color32)Gui.System.skin.eveHomeButtonColor;
        Color32 clStart = _homeButtonColorA;

        float delta = 0;
        while (true)
        {
            // The loop runs until stopped. delta advances by deltaTime over duration and wraps at
            // 1, and sin(delta times pi) rises from 0 to 1 and back, so each duration is one pulse
            // from A to B and back. With duration 1.2, after 0.6 s delta is 0.5 and the color is
            // fully B.
            delta += UnityEngine.Time.deltaTime / duration;

            float easedDelta = Mathf.Sin(delta * Mathf.PI);

            if (delta >= 1)
            {
                delta = 0;
            }

            if (m_eve != null
                && m_eve.scene != null)
            {
                if (m_eve.scene.isGuiMapStyle)
                {
                    if (_sceneController != null
                   && _sceneController.MapNavigator != null)
                    {
                        _sceneController.MapNavigator.homeButton.imageColor = Color.Lerp(clStart, _homeButtonColorB, easedDelta);
                    }
                }
                else
                {
                    _homeButton.imageColor = Color.Lerp(clStart, _homeButtonColorB, easedDelta);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Create Z-Wave interface
    /// </summary>
    public void createZWaveInterface()
    {
        // Builds the Z-Wave wizard popup with four rows, and only while a client exists. Closing
        // it hides the popup layer and returns edit mode to Normal.
        if (m_eve != null)
        {
            bool isOdd = true;
            zWavePopUp = msFactory.CreatePopUp();
            zWavePopUp.item.name = "zWavePopUp";
            zWavePopUp.iconTexture = null;
            zWavePopUp.iconColor = new Color32(0, 0, 0, 0);
            zWavePopUp.title = msUtility.Translate("Z-wave wizard");
            zWavePopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            zWavePopUp.item.AlignToScreen(msScreen.AlignmentMode);
            zWavePopUp.item.transform.localPosition = new Vector3(zWavePopUp.item.transform.localPosition.x, zWavePopUp.item.transform.localPosition.y, -0.005f);
            zWavePopUp.item.onScreenChangedCallback += (float width, float height) =>
            {
                zWavePopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                zWavePopUp.item.AlignToScreen(msScreen.AlignmentMode);
                zWavePopUp.item.transform.localPosition = new Vector3(zWavePopUp.item.transform.localPosition.x, zWavePopUp.item.transform.localPosition.y, -0.005f);
            };
            zWavePopUp.oneItem = false;

            //Create items
            EEditLoginRow[] values = {
                EEditLoginRow.ZwaveInclusion,
                EEditLoginRow.ZwaveExclusion,
                EEditLoginRow.ZwaveReset,
                EEditLoginRow.ZwaveDevices
            };

            foreach (EEditLoginRow type in values)
            {
                // Each row is a non-editable custom row with a submenu arrow and a transparent
                // placeholder icon; colors alternate A, B, A, B.
                syvelinIGui3dEveCustomRowProController btn = msFactory.CreateCustomRow((type).ToString());
                btn.rowType = type;
                btn.item.size = new Vector3(zWavePopUp.item.size.x, msUtility.CalculateHeightRow(0));
                if (isOdd)
                {
                    btn.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                }
                else
                {
                    btn.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                }
                isOdd = !isOdd;

                switch (type)
                {
                    case EEditLoginRow.ZwaveInclusion:
                        {
                            btn.text.text = msUtility.Translate("Inclusion");
                            btn.isTextEditable = false;
                            btn.isPassword = false;
                            btn.isArrowSubMenuVisible = true;
                            btn.isComponentClickable = false;
                            IconModel ico = new IconModel();
                            ico.Icon = null;
                            ico.IconTextureColor = Color.clear;
                            ico.IconTextureSize = Vector2.one;
                            ico.IconTextureOffset = Vector2.zero;
                            btn.setComponentIcon(ico, 0.75f);

                            // Inclusion opens a one-item popup with a 30-second countdown shown in
                            // seconds. When it runs out, a Yes/No box offers a retry, and the
                            // retry handler restarts the countdown at 30 seconds.
                            btn.onClickedRow += (sender) =>
                            {
                                zWaveSubPopUp = msFactory.CreatePopUp();

                                zWaveSubPopUp.iconTexture = null;
                                zWaveSubPopUp.iconColor = new Color32(0, 0, 0, 0);
                                zWaveSubPopUp.title = "Inclusion";
                                zWaveSubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                zWaveSubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                zWaveSubPopUp.item.transform.localPosition = new Vector3(zWaveSubPopUp.item.transform.localPosition.x, zWaveSubPopUp.item.transform.localPosition.y, zWavePopUp.item.transform.localPosition.x - 0.01f);
                                zWaveSubPopUp.item.onScreenChangedCallback += (float width, float height) =>
                                {
                                    zWaveSubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                    zWaveSubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                    zWaveSubPopUp.item.transform.localPosition = new Vector3(zWaveSubPopUp.item.transform.localPosition.x, zWaveSubPopUp.item.transform.localPosition.y, zWavePopUp.item.transform.localPosition.x - 0.01f);
                                };
                                zWaveSubPopUp.oneItem = true;

                                // Create count down
                                syvelinIGui3dEveCountdownProController countDown = msFactory.CreateCountdown();
                                countDown.item.name = "_countDown";

                                countDown.onEndTime += (senderCountDown) =>
                                {
                                    Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> message = msUtility.showGfxMessage("Time out. Try again ?", msUtility.EMessaggeBoxLogType.Alert, new string[] { "Yes", "No" }, TextAlignment.Center, false);

                                    syvelinIGui3dButtonProController button = null;
                                    // Each button is wired only if the message box returned it
                                    // under that key.
                                    if (message.TryGetValue(msUtility.EMessaggeBoxButtonType.Ok, out button) && button != null)
                                    {
                                        button.onClickedCallback = (senderButton) =>
                                        {
                                            senderCountDown.setTime(new TimeSpan(0, 0, 30), true);
                                            msUtility.CloseMessageBox();
                                        };
                                    }

                                    if (message.TryGetValue(msUtility.EMessaggeBoxButtonType.Cancel, out button) && button != null)
                                    {
                                        button.onClickedCallback = (senderButton) =>
                                        {
                                            msUtility.CloseMessageBox();
                                        };
                                    }
                                };

                                countDown.viewMode = ECountdownType.ss;
                                zWaveSubPopUp.list.AddItem(countDown);
                                countDown.Update();
                                zWaveSubPopUp.Update();

                                syvelin.Unity.Gui.System.ShowLayerPopUp(zWaveSubPopUp);
                                // The time is set after the popup is shown, which starts the
                                // countdown from 30 seconds.
                                countDown.time = new TimeSpan(0, 0, 30);
                            };
                            break;
                        }
                    case EEditLoginRow.ZwaveExclusion:
                        {
                            btn.text.text = msUtility.Translate("Exclusion");
                            btn.isTextEditable = false;
                            btn.isPassword = false;
                            btn.isArrowSubMenuVisible = true;
                            btn.isComponentClickable = false;
                            IconModel ico = new IconModel();
                            ico.Icon = null;
                            ico.IconTextureColor = Color.clear;
                            ico.IconTextureSize = Vector2.one;
                            ico.IconTextureOffset = Vector2.zero;
                            btn.setComponentIcon(ico, 0.75f);

                            // Exclusion builds the same countdown popup under its own title.
                            btn.onClickedRow += (sender) =>
                            {
                                zWaveSubPopUp = msFactory.CreatePopUp();

                                zWaveSubPopUp.iconTexture = null;
                                zWaveSubPopUp.iconColor = new Color32(0, 0, 0, 0);
                                zWaveSubPopUp.title = "Exclusion";
                                zWaveSubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                zWaveSubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                zWaveSubPopUp.item.transform.localPosition = new Vector3(zWaveSubPopUp.item.transform.localPosition.x, zWaveSubPopUp.item.transform.localPosition.y, zWavePopUp.item.transform.localPosition.x - 0.01f);
                                zWaveSubPopUp.item.onScreenChangedCallback += (float width, float height) =>
                                {
                                    zWaveSubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                    zWaveSubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                    zWaveSubPopUp.item.transform.localPosition = new Vector3(zWaveSubPopUp.item.transform.localPosition.x, zWaveSubPopUp.item.transform.localPosition.y, zWavePopUp.item.transform.localPosition.x - 0.01f);
                                };
                                zWaveSubPopUp.oneItem = true;

                                // Create count down
                                syvelinIGui3dEveCountdownProController countDown = msFactory.CreateCountdown();
                                countDown.item.name = "_countDown";

                                countDown.onEndTime += (senderCountDown) =>
                                {
                                    Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> message = msUtility.showGfxMessage("Time out. Try again ?", msUtility.EMessaggeBoxLogType.Alert, new string[] { "Yes", "No" }, TextAlignment.Center, false);

                                    syvelinIGui3dButtonProController button = null;
                                    if (message.TryGetValue(msUtility.EMessaggeBoxButtonType.Ok, out button) && button != null)
                                    {
                                        button.onClickedCallback = (senderButton) =>
                                        {
                                            senderCountDown.setTime(new TimeSpan(0, 0, 30), true);
                                            msUtility.CloseMessageBox();
                                        };
                                    }

                                    if (message.TryGetValue(msUtility.EMessaggeBoxButtonType.Cancel, out button) && button != null)
                                    {
                                        button.onClickedCallback = (senderButton) =>
                                        {
                                            msUtility.CloseMessageBox();
                                        };
                                    }
                                };

                                countDown.viewMode = ECountdownType.ss;
                                zWaveSubPopUp.list.AddItem(countDown);
                                countDown.Update();
                                zWaveSubPopUp.Update();

                                syvelin.Unity.Gui.System.ShowLayerPopUp(zWaveSubPopUp);
                                countDown.time = new TimeSpan(0, 0, 30);
                            };
                            break;
                        }
                    case EEditLoginRow.ZwaveReset:
                        {
                            btn.text.text = msUtility.Translate("Reset");
                            btn.isTextEditable = false;
                            btn.isPassword = false;
                            btn.isArrowSubMenuVisible = true;
                            btn.isComponentClickable = false;
                            IconModel ico = new IconModel();
                            ico.Icon = null;
                            ico.IconTextureColor = Color.clear;
                            ico.IconTextureSize = Vector2.one;
                            ico.IconTextureOffset = Vector2.zero;
                            btn.setComponentIcon(ico, 0.75f);

                            btn.onClickedRow += (sender) =>
                            {
                                // Reset asks for confirmation; Ok only closes the box and writes a
                                // log line.
                                Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> message
                                = msUtility.showGfxMessage("Confirm reset ?", msUtility.EMessaggeBoxLogType.Alert, null, TextAlignment.Center, false);

                                syvelinIGui3dButtonProController button = null;
                                if (message.TryGetValue(msUtility.EMessaggeBoxButtonType.Ok, out button) && button != null)
                                {
                                    button.onClickedCallback = (senderButton) =>
                                    {
                                        msUtility.CloseMessageBox();
                                        Debug.Log("Reset OK clicked");
                                    };
                                }

                                if (message.TryGetValue(msUtility.EMessaggeBoxButtonType.Cancel, out button) && button != null)
                                {
                                    button.onClickedCallback = (senderButton) =>
                                    {
                                        msUtility.CloseMessageBox();
                                    };
                                }
                            };
                            break;
                        }
                    case EEditLoginRow.ZwaveDevices:
                        {
                            btn.text.text = msUtility.Translate("Devices");
                            btn.isTextEditable = false;
                            btn.isPassword = false;
                            btn.isArrowSubMenuVisible = true;
                            btn.isComponentClickable = false;
                            IconModel ico = new IconModel();
                            ico.Icon = null;
                            ico.IconTextureColor = Color.clear;
                            ico.IconTextureSize = Vector2.one;
                            ico.IconTextureOffset = Vector2.zero;
                            btn.setComponentIcon(ico, 0.75f);

                            btn.onClickedRow += (sender) =>
                            {
                                zWaveSubPopUp = msFactory.CreatePopUp();
                                zWaveSubPopUp.item.name = "zWaveSubPopUp";
                                zWaveSubPopUp.iconTexture = null;
                                zWaveSubPopUp.iconColor = new Color32(0, 0, 0, 0);
                                zWaveSubPopUp.title = "Devices";
                                zWaveSubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                zWaveSubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                zWaveSubPopUp.item.transform.localPosition = new Vector3(zWaveSubPopUp.item.transform.localPosition.x, zWaveSubPopUp.item.transform.localPosition.y, zWavePopUp.item.transform.localPosition.x - 0.01f);

                                zWaveSubPopUp.item.onScreenChangedCallback += (float width, float height) =>
                                {
                                    zWaveSubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                    zWaveSubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                    zWaveSubPopUp.item.transform.localPosition = new Vector3(zWaveSubPopUp.item.transform.localPosition.x, zWaveSubPopUp.item.transform.localPosition.y, zWavePopUp.item.transform.localPosition.x - 0.01f);
                                };
                                zWaveSubPopUp.oneItem = false;

                                // Devices reads ten descriptions, 0.xml to 9.xml, from the xml
                                // folder under the user data directory. A missing file throws out
                                // of this click handler before the popup is shown.
                                List<ZwaveDevice> devs = new List<ZwaveDevice>();
                                for (int d = 0; d < 10; d++)
                                {
                                    ZwaveDevice _dev = new ZwaveDevice(System.IO.File.ReadAllText(syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar + "xml" + syvelin.Globals.DirectorySeparatorChar + d + ".xml"));
                                    devs.Add(_dev);
                                }

                                for (int d = 0; d < devs.Count; d++)
                                {
                                    // Each device row stores its list index as data.ID, which the
                                    // configure handler parses later to find the device in devs.
                                    syvelinIGui3dEveRowUserProController btnDevice = msFactory.CreateRowUser(devs[d].name);
                                    btnDevice.item.name = devs[d].name;
                                    btnDevice.baseItemRow.label = devs[d].name;
                                    btnDevice.data = new CheckInUser();
                                    btnDevice.data.ID = d.ToString();
                                    btnDevice.data.name = devs[d].name;
                                    if (d % 2 == 0)
                                    {
                                        btnDevice.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                    }
                                    else
                                    {
                                        btnDevice.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                    }
                                    btnDevice.baseItemRow.isArrowSubMenuVisible = true;

                                    zWaveSubPopUp.list.AddItem(btnDevice);
                                    btnDevice.Update();

                                    // A device click opens its configuration popup with rename,
                                    // add-to-interface, configure and remove rows.
                                    btnDevice.onClickedCallback += (senderDev) =>
                                    {
                                        zWaveDeviceConfigPopUp = msFactory.CreatePopUp();
                                        zWaveDeviceConfigPopUp.item.name = "zWaveDeviceConfigPopUp";
                                        zWaveDeviceConfigPopUp.iconTexture = null;
                                        zWaveDeviceConfigPopUp.iconColor = new Color32(0, 0, 0, 0);
                                        zWaveDeviceConfigPopUp.title = senderDev.data.name;
                                        zWaveDeviceConfigPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                        zWaveDeviceConfigPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                        zWaveDeviceConfigPopUp.item.transform.localPosition = new Vector3(zWaveDeviceConfigPopUp.item.transform.localPosition.x, zWaveDeviceConfigPopUp.item.transform.localPosition.y, zWaveSubPopUp.item.transform.localPosition.z - 0.01f);

                                        zWaveDeviceConfigPopUp.item.onScreenChangedCallback += (float width, float height) =>
                                        {
                                            zWaveDeviceConfigPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                            zWaveDeviceConfigPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                            zWaveDeviceConfigPopUp.item.transform.localPosition = new Vector3(zWaveDeviceConfigPopUp.item.transform.localPosition.x, zWaveDeviceConfigPopUp.item.transform.localPosition.y, zWaveSubPopUp.item.transform.localPosition.z - 0.01f);
                                        };

                                        zWaveDeviceConfigPopUp.oneItem = false;

                                        syvelinIGui3dEveCustomRowProController btnRename = msFactory.CreateCustomRow("_inputDeviceName");
                                        btnRename.item.name = "_inputDeviceName";
                                        btnRename.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                        btnRename.text.text = "Device name";
                                        btnRename.text.Update();
                                        btnRename.isTextEditable = true;
                                        btnRename.setText(senderDev.data.name, senderDev.data.name, TextAnchor.MiddleCenter);
                                        btnRename.Update();

                                        // Renaming updates the row's stored name, its label and
                                        // the popup title as the text changes.
                                        btnRename.onTextChange += (senderText, value) =>
                                        {
                                            senderDev.data.name = value;
                                            senderDev.baseItemRow.label = value;
                                            senderDev.baseItemRow.Update();
                                            zWaveDeviceConfigPopUp.title = value;
                                        };


                                        zWaveDeviceConfigPopUp.list.AddItem(btnRename);



                                        syvelinIGui3dEveRowUserProController btnAddProject = msFactory.CreateRowUser("_addToProjectButton");
                                        btnAddProject.item.name = "_addToProjectButton";
                                        btnAddProject.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                        btnAddProject.baseItemRow.label = "Add this device to interface";
                                        btnAddProject.baseItemRow.isArrowSubMenuVisible = true;
                                        btnAddProject.baseItemRow.Update();

                                        // Add to interface opens a tree navigator on the scene
                                        // root. Back moves up one node, and at the root it clears
                                        // its own handler and closes the popup.
                                        btnAddProject.onClickedCallback += (senderAdd) =>
                                        {
                                            treeNavigatorPopUp = msFactory.CreatePopUp();
                                            treeNavigatorPopUp.item.name = "treeNavigatorPopUp";
                                            treeNavigatorPopUp.iconTexture = null;
                                            treeNavigatorPopUp.iconColor = new Color32(0, 0, 0, 0);
                                            treeNavigatorPopUp.title = senderDev.data.name;
                                            treeNavigatorPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                            treeNavigatorPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                            treeNavigatorPopUp.item.transform.localPosition = new Vector3(treeNavigatorPopUp.item.transform.localPosition.x, treeNavigatorPopUp.item.transform.localPosition.y, zWaveDeviceConfigPopUp.item.transform.localPosition.z - 0.01f);

                                            treeNavigatorPopUp.item.onScreenChangedCallback += (float width, float height) =>
                                            {
                                                treeNavigatorPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                treeNavigatorPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                treeNavigatorPopUp.item.transform.localPosition = new Vector3(treeNavigatorPopUp.item.transform.localPosition.x, treeNavigatorPopUp.item.transform.localPosition.y, zWaveDeviceConfigPopUp.item.transform.localPosition.z - 0.01f);
                                            };

                                            treeNavigatorPopUp.oneItem = true;
                                            treeNavigatorPopUp.closeOnClick = false;

                                            syvelinIGui3dEveTreeNavigatorProController _navigator = msFactory.CreateTreeNavigator();
                                            _navigator.item.name = "_navigator";
                                            if (m_eve != null
                                                && m_eve.scene != null)
                                            {
                                                _navigator.setTree(m_eve.scene, Resources, msUtility.EInterfaceLayer.None);
                                            }

                                            treeNavigatorPopUp.onClickBack += (senderTreePopUp) =>
                                            {
                                                if (_navigator.currentNode.parent == null)
                                                {
                                                    treeNavigatorPopUp.onClickBack = null;
                                                    treeNavigatorPopUp.ClosePopUp(false);
                                                }
                                                else
                                                {
                                                    _navigator.setTree(_navigator.currentNode.parent, Resources, msUtility.EInterfaceLayer.None);
                                                }
                                            };

                                            _navigator.Update();
                                            treeNavigatorPopUp.list.AddItem(_navigator);
                                            treeNavigatorPopUp.Update();

                                            syvelin.Unity.Gui.System.ShowLayerPopUp(treeNavigatorPopUp);
                                        };
                                        zWaveDeviceConfigPopUp.list.AddItem(btnAddProject);


                                        syvelinIGui3dEveRowUserProController btnConfProject = msFactory.CreateRowUser("_configureDeviceButton");
                                        btnConfProject.item.name = "_configureDeviceButton";
                                        btnConfProject.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                        btnConfProject.baseItemRow.label = "Configure this device";
                                        btnConfProject.baseItemRow.isArrowSubMenuVisible = true;
                                        btnConfProject.baseItemRow.Update();
                                        btnConfProject.data = new CheckInUser();
                                        btnConfProject.data.ID = senderDev.data.ID;

                                        zWaveDeviceConfigPopUp.list.AddItem(btnConfProject);
                                        btnConfProject.onClickedCallback += (senderConf) =>
                                        {
                                            // devs is captured once per Devices click, so the
                                            // parsed IDs index the same list the rows were built
                                            // from. A device without configurations gets a message
                                            // instead of a popup.
                                            if (devs[int.Parse(senderConf.data.ID)].configurations.Count > 0)
                                            {
                                                treeNavigatorPopUp = msFactory.CreatePopUp();
                                                treeNavigatorPopUp.item.name = "treeNavigatorPopUp";
                                                treeNavigatorPopUp.iconTexture = null;
                                                treeNavigatorPopUp.iconColor = new Color32(0, 0, 0, 0);
                                                treeNavigatorPopUp.title = senderDev.data.name;
                                                treeNavigatorPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                treeNavigatorPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                treeNavigatorPopUp.item.transform.localPosition = new Vector3(treeNavigatorPopUp.item.transform.localPosition.x, treeNavigatorPopUp.item.transform.localPosition.y, zWaveDeviceConfigPopUp.item.transform.localPosition.z - 0.01f);

                                                treeNavigatorPopUp.item.onScreenChangedCallback += (float width, float height) =>
                                                {
                                                    treeNavigatorPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                    treeNavigatorPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                    treeNavigatorPopUp.item.transform.localPosition = new Vector3(treeNavigatorPopUp.item.transform.localPosition.x, treeNavigatorPopUp.item.transform.localPosition.y, zWaveDeviceConfigPopUp.item.transform.localPosition.z - 0.01f);
                                                };

                                                treeNavigatorPopUp.oneItem = false;
                                                treeNavigatorPopUp.Update();

                                                bool isOddConf = true;
                                                int k = 0;
                                                // Configuration rows use English names. A non-empty
                                                // English description adds an info icon whose
                                                // callback shows that description.
                                                foreach (ZwaveDeviceConfiguration configuration in devs[int.Parse(senderConf.data.ID)].configurations)
                                                {
                                                    syvelinIGui3dEveRowUserProController confDevice = msFactory.CreateRowUser("_confDevice");
                                                    confDevice.item.name = "_confDevice";
                                                    confDevice.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                                    confDevice.baseItemRow.label = configuration.GetNameStringByCulture("en");
                                                    confDevice.baseItemRow.isArrowSubMenuVisible = true;
                                                    confDevice.baseItemRow.Update();
                                                    confDevice.data = new CheckInUser();
                                                    confDevice.data.ID = (k).ToString();
                                                    confDevice.data.name = configuration.GetDescriptionsStringByCulture("en");


                                                    if (!string.IsNullOrEmpty(confDevice.data.name))
                                                    {
                                                        confDevice.SetIcon(IconModel.InfoIcon);

                                                        confDevice.onValueChangeCallback += (senderConfDev) =>
                                                        {
                                                            msUtility.showGfxMessage(senderConfDev.data.name, msUtility.EMessaggeBoxLogType.Normal, null, TextAlignment.Center, false);
                                                        };
                                                    }

                                                    confDevice.onClickedCallback += (senderConfDev) =>
                                                    {
                                                        _configurationParameterPopUp = msFactory.CreatePopUp();
                                                        _configurationParameterPopUp.item.name = "_configurationParameterPopUp";
                                                        _configurationParameterPopUp.iconTexture = null;
                                                        _configurationParameterPopUp.iconColor = new Color32(0, 0, 0, 0);
                                                        _configurationParameterPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                        _configurationParameterPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                        _configurationParameterPopUp.item.transform.localPosition = new Vector3(_configurationParameterPopUp.item.transform.localPosition.x, _configurationParameterPopUp.item.transform.localPosition.y, treeNavigatorPopUp.item.transform.localPosition.z - 0.01f);

                                                        _configurationParameterPopUp.item.onScreenChangedCallback += (float width, float height) =>
                                                        {
                                                            _configurationParameterPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                            _configurationParameterPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                            _configurationParameterPopUp.item.transform.localPosition = new Vector3(_configurationParameterPopUp.item.transform.localPosition.x, _configurationParameterPopUp.item.transform.localPosition.y, treeNavigatorPopUp.item.transform.localPosition.z - 0.01f);
                                                        };
                                                        _configurationParameterPopUp.oneItem = false;
                                                        _configurationParameterPopUp.Update();

                                                        ZwaveDeviceConfiguration conf = configuration;

                                                        if (conf != null)
                                                        {
                                                            syvelinIGui3dEveSelectionListProController list = msFactory.CreateSelectionList();
                                                            list.item.name = "_selections";
                                                            list.onSelectionChange = (senderSelection, selectedIndex) =>
                                                            {
                                                                UnityEngine.Debug.Log("Selected " + selectedIndex);
                                                            };
                                                            list.onTextChange = (senderSelection, value, index) =>
                                                            {
                                                                UnityEngine.Debug.Log("Change text at row " + index + " value is: " + value);
                                                            };

                                                            foreach (ZwaveConfigurationValue configValue in conf.values)
                                                            {
                                                                // Item type per value: from equal to to gives a
                                                                // radio-only choice. Otherwise a single value gives
                                                                // input only and several values give radio plus
                                                                // input.
                                                                ESelectionRowItemType itemType = ESelectionRowItemType.RadiusOnly;
                                                                if (configValue.from == configValue.to)
                                                                {
                                                                    itemType = ESelectionRowItemType.RadiusOnly;
                                                                }
                                                                else if (conf.values.Count == 1)
                                                                {
                                                                    itemType = ESelectionRowItemType.InputOnly;
                                                                }
                                                                else
                                                                {
                                                                    itemType = ESelectionRowItemType.RadiusAndInput;
                                                                }

                                                                list.addItem(configValue.GetConfigurationValueStringByCulture("en"), itemType, "");
                                                            }

                                                            list.item.size = list.baseItemSizeFromItemSize(msUtility.CalculateHeightRow(0));
                                                            list.Update();

                                                            _configurationParameterPopUp.list.AddItem(list);
                                                        }

                                                        _configurationParameterPopUp.Update();

                                                        // For range-mapped parameters a selection change
                                                        // swaps the selected and deselected icons between
                                                        // the gaining and losing rows; other types get no
                                                        // handler.
                                                        if (conf.parameterType == EZwaveParameterType.RangeMapped)
                                                        {
                                                            _configurationParameterPopUp.list.onSelectionChangedCallback = (senderList, selected, lost) =>
                                                            {
                                                                syvelinIGui3dEveRowUserProController s = (selected as syvelinIGui3dEveRowUserProController);
                                                                syvelinIGui3dEveRowUserProController l = (lost as syvelinIGui3dEveRowUserProController);
                                                                if (s != null
                                                                && l != null)
                                                                {
                                                                    s.SetIcon(IconModel.SelectedIcon);
                                                                    l.SetIcon(IconModel.DeselectedIcon);
                                                                }
                                                            };
                                                        }
                                                        else
                                                        {
                                                            _configurationParameterPopUp.list.onSelectionChangedCallback = null;
                                                        }

                                                        syvelin.Unity.Gui.System.ShowLayerPopUp(_configurationParameterPopUp);
                                                    };

                                                    if (isOddConf)
                                                    {
                                                        confDevice.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                                    }
                                                    else
                                                    {
                                                        confDevice.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                                    }
                                                    isOddConf = !isOddConf;

                                                    treeNavigatorPopUp.list.AddItem(confDevice);
                                                    k++;
                                                }

                                                treeNavigatorPopUp.Update();
                                                syvelin.Unity.Gui.System.ShowLayerPopUp(treeNavigatorPopUp);

                                                return;
                                            }


                                            msUtility.showGfxMessage("No configuration found", msUtility.EMessaggeBoxLogType.Normal, null, TextAlignment.Center, false);
                                            return;
                                        };
                                        // Remove row: no arrow, a red trash icon at full size, and
                                        // no text editing.
                                        syvelinIGui3dEveCustomRowProController btnDelProject = msFactory.CreateCustomRow("_removeFromProjectButton");
                                        btnDelProject.item.name = "_removeFromProjectButton";
                                        btnDelProject.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                        btnDelProject.text.text = "Remove this device from interface";
                                        btnDelProject.isArrowSubMenuVisible = false;
                                        btnDelProject.isTextEditable = false;
                                        btnDelProject.isPassword = false;
                                        IconModel trashIcon = new IconModel();
                                        trashIcon.Icon = Gui.System.skin.trashTexture;
                                        trashIcon.IconTextureColor = Color.red;
                                        trashIcon.IconTextureSize = Vector2.one;
                                        trashIcon.IconTextureOffset = Vector2.zero;
                                        btnDelProject.setComponentIcon(trashIcon, 1);
                                        btnDelProject.Update();

                                        zWaveDeviceConfigPopUp.list.AddItem(btnDelProject);

                                        zWaveDeviceConfigPopUp.Update();
                                        syvelin.Unity.Gui.System.ShowLayerPopUp(zWaveDeviceConfigPopUp);
                                    };
                                }

                                zWaveSubPopUp.Update();

                                syvelin.Unity.Gui.System.ShowLayerPopUp(zWaveSubPopUp);
                            };
                            break;
                        }
                }

                btn.text.Update();
                btn.Update();
                zWavePopUp.list.AddItem(btn);
            }

            syvelin.Unity.Gui.System.ShowLayerPopUp(zWavePopUp);
            zWavePopUp.onClosePopUp = (syvelinIGui3dEvePopUpProController s) =>
            {
                syvelin.Unity.Gui.System.HideLayerPopUp();
                msUtility.editMode = EEditMode.Normal;
            };
        }
    }


    /// <summary>
    /// Build Node
    /// </summary>
    /// <param name="item"></param>
    public void BuildNode(Base item)
    {
        // Public entry for building a node. Null is ignored, and the build counts as neither a
        // user click nor a GoTo, with passwords on.
        if (item != null)
        {
            Build(item, false);
        }
    }

    /// <summary>
    /// Login to server EVE
    /// </summary>
    public void Login(string host, ushort port, string username, string password, string connectionName)
    {

        // Any current connection is stopped first, so calling Login during a session replaces that
        // session's connection.
        m_eve.Stop();
        // Creates the loader when Start's saved-accounts branch did not, as on the autologin.json
        // path.
        if (_loginLoader == null)
        {
            _loginLoader = msFactory.CreateLoginLoader("_loginLoader");
            _loginLoader.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow(0) * 0.6f);
            _loginLoader.item.AlignToScreen(syvelinAlignUtility.EMode.BottomCenter);
            _loginLoader.item.transform.localPosition = new Vector3(_loginLoader.item.transform.localPosition.x, _loginLoader.item.transform.localPosition.y, -99);

            _loginLoader.item.onScreenChangedCallback = (float w, float h) =>
           {

               _loginLoader.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow(0) * 0.6f);
               _loginLoader.item.AlignToScreen(syvelinAlignUtility.EMode.BottomCenter);
               _loginLoader.item.transform.localPosition = new Vector3(_loginLoader.item.transform.localPosition.x, _loginLoader.item.transform.localPosition.y, -99);
           };
            _loginLoader.item.isActive = false;
            _loginLoader.item.layer = syvelin.Unity.Gui.System.mainGuiNoBlurLayerID;
        }

        // The feedback color and a full slider mark the attempt; onSceneLoading later switches the
        // slider to download progress.
        _loginLoader.Slider.filledAreaColor = Gui.System.skin.eveFeedbackColor;
        _loginLoader.Slider.SetValue(100);
        _loginLoader.item.isActive = true;

        Debug.Log(string.Format("m_eve.autoResolveIp : {0}", m_eve.autoResolveIp));
        // The outcome is reported through onInfo, onError, onSceneLoading and onSceneReady.
        m_eve.Start(host, port, username, password, connectionName);
        _loginLoader.setInfo("Optimizing your experience ...");
    }

    /// <summary>
	/// Show privacy
	/// </summary>
	void ShowPrivacyBelveRia()
    {
    }

    /// <summary>
    /// Traverse EVE tree for icons
    /// </summary>
    public static void TraverseIcons(syvelin.Tree node, int depth = 0)
    {
        // Debug dump of a tree: traverse builds the whole text, and it is printed once at the end.
        try
        {
            string strTree = "";

            traverse(node, depth, ref strTree);

            Console.WriteLine(strTree);
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Internal traverse iteration
    /// </summary>
    static void traverse(syvelin.Tree node, int depth, ref string strTree)
    {
        try
        {
            // Each level adds one dash, followed by "> " for nodes with children or "- " for
            // leaves, so a leaf at depth 2 starts with "---". Icon ids other than one fixed file
            // name are appended after the node's line.
            for (int i = 0; i < depth; i++)
            {
                strTree += "-";
            }

            if ((node.children).Count > 0)
            {
                strTree += "> ";
            }
            else
            {
                strTree += "- ";
            }

            strTree += node.ToString() + "\n";

            // The node is read as Base. A node that is not a Base throws here, and the catch then
            // skips the rest of that subtree.
            foreach (syvelin.Eden.SceneGraph.Icon icon in (node as Base).icons)
            {
                if (icon.srcId != @"Galtenex.png")
                {
                    strTree += "   -" + icon.srcId;
                }
            }

            depth++;
            for (int i = 0; i < (node.children).Count; i++)
            {
                traverse(node.children[i], depth, ref strTree);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Build tree when arrive new broadcast message for animated go to
    /// </summary>
    public void BuildAtIndex(int x, int y)
    {
        // Turns 1-based GoTo coordinates into a main bar and a tab: x 2 and y 3 read scene child 1
        // and then its child 2. When both resolve, the scene controller's click delegate, which
        // Awake set to Build, runs as a GoTo with passwords on. Non-positive coordinates log out,
        // and a missing bar or tab does nothing.
        if (m_eve != null
            && m_eve.scene != null)
        {
            if (x > 0 && y > 0)
            {
                MainBar mainBar = (m_eve.scene.GetChildByIndex(x - 1) as MainBar);
                TabBar tabBar = null;
                if (mainBar != null)
                {
                    tabBar = (mainBar.GetChildByIndex(y - 1) as TabBar);
                }

                if (tabBar != null
                    && _sceneController != null
                    && _sceneController.onClickedCallback != null)
                {
                    _sceneController.onClickedCallback(tabBar, false, false, true, x, y);
                }
            }
            else
            {
                Logout();
            }
        }
    }

    /// <summary>
    /// Show password interface
    /// </summary>
    void ShowPasswordGui(string password, Base item)
    {
        // Only one prompt is open at a time, and a request while one is open is dropped.
        if (_passwordMessageBox == null)
        {
            _passwordMessageBox = msFactory.CreatePasswordMessageBox("_passwordMessageBox");
            _passwordMessageBox.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _passwordMessageBox.item.AlignToScreen(msScreen.AlignmentMode);
            _passwordMessageBox.item.transform.localPosition = new Vector3(_passwordMessageBox.item.transform.localPosition.x, _passwordMessageBox.item.transform.localPosition.y, -0.001f);
            _passwordMessageBox.onConfirmPassword = (syvelinIGui3dPasswordMessageBoxProController sender) =>
            {
                bool noredirect = false;
                // A password written as [id] is indirect: the Info component with that reference
                // supplies the real password, so [42] looks up 42. A missing component or empty
                // brackets give null, which no entry matches.
                if (password.StartsWith("[") && password.EndsWith("]"))
                {
                    string id = password.Replace("[", "").Replace("]", "");
                    if (!String.IsNullOrEmpty(id))
                    {
                        Info x = (item.scene.GetComponentByReference(id) as Info);
                        if (x != null)
                        {
                            // password is a captured variable, so after the first confirm the
                            // resolved value replaces the bracketed form for later attempts.
                            password = x.value;
                        }
                        else
                        {
                            password = null;
                        }
                    }
                    else
                    {
                        password = null;
                    }
                }

                // A match rebuilds the node with passwords off. A wrong entry on a scene root with
                // a default location keeps the prompt open; every other case closes it.
                if (!String.IsNullOrEmpty(password) && sender.GetValue() == password)
                {
                    Build(item, false, false, false);
                }
                else if (item.eType == EType.Scene
                && item.scene.defaultLocaltion.x > 0
                && item.scene.defaultLocaltion.y > 0)
                {
                    noredirect = true;
                }

                if (!noredirect)
                {
                    syvelin.Unity.Gui.System.HideLayerPopUp();

                    // DestroyImmediate removes the prompt within this call, before the field is
                    // cleared.
                    DestroyImmediate(_passwordMessageBox.item.gameObject);
                    _passwordMessageBox = null;
                }

                // The keyboard is hidden after every confirm, whether or not the prompt stays
                // open.
                syvelin.Unity.Gui.System.HideKeyboardWithoutDone();
            };
            syvelin.Unity.Gui.System.ShowLayerMessageBox(_passwordMessageBox);

            _passwordMessageBox.item.onScreenChangedCallback += (float a, float b) =>
            {
                _passwordMessageBox.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _passwordMessageBox.item.AlignToScreen(msScreen.AlignmentMode);
                _passwordMessageBox.item.transform.localPosition = new Vector3(_passwordMessageBox.item.transform.localPosition.x, _passwordMessageBox.item.transform.localPosition.y, -0.001f);
            };
        }
    }

    customAppSettings LoadCustomAppData()
    {
        Debug.Log("Trying to load CustomAppData 2");
        // Returns a customAppSettings on every path. A missing or empty file, or any parse error,
        // leaves every field unset.
        customAppSettings appSettings = new customAppSettings();

        // Path built from the separator, a jalrovex folder and autologin.json, and read through
        // msUtility.ReadFile.
        string file = syvelin.Globals.DirectorySeparatorChar + "jalrovex" + syvelin.Globals.DirectorySeparatorChar + "autologin.json";

        Debug.Log("Trying to read autologin.json from path: " + file);

        try
        {
            string text = msUtility.ReadFile(file);
            if (!String.IsNullOrEmpty(text))
            {
                string a_name = "";
                string a_ip = "";
                string a_port = "";
                string a_user = "";
                string a_password = "";
                string forceScreenAlwayson = "";
                string logoutWhenInBackground = "";
                string useEffect = "";
                string powerConsumption = "";
                string displaySize = "";
                string arabic = "";
                string useAutoResolveIP = "";
                string displayOrientation = "";
                string language = "";

                try
                {
                    // Every value is converted with ToString, so a JSON number 1 becomes "1" and
                    // true becomes "True"; Awake's int.TryParse accepts only the first.
                    var jsonObj = fastJSON.JSON.Parse(text) as Dictionary<string, object>;

                    // Setting keys are lower-case except displayOrientation.
                    if (jsonObj.ContainsKey("settings"))
                    {
                        var jsonSettings = (jsonObj["settings"] as Dictionary<string, object>);
                        if (jsonSettings.ContainsKey("forcescreenalwayson"))
                        {
                            forceScreenAlwayson = jsonSettings["forcescreenalwayson"].ToString();
                        }

                        if (jsonSettings.ContainsKey("logoutwheninbackground"))
                        {
                            logoutWhenInBackground = jsonSettings["logoutwheninbackground"].ToString();
                        }

                        if (jsonSettings.ContainsKey("useeffect"))
                        {
                            useEffect = jsonSettings["useeffect"].ToString();
                        }

                        if (jsonSettings.ContainsKey("powerconsumption"))
                        {
                            powerConsumption = jsonSettings["powerconsumption"].ToString();
                        }

                        if (jsonSettings.ContainsKey("displaysize"))
                        {
                            displaySize = jsonSettings["displaysize"].ToString();
                        }

                        if (jsonSettings.ContainsKey("arabic"))
                        {
                            arabic = jsonSettings["arabic"].ToString();
                        }

                        if (jsonSettings.ContainsKey("autoresolveip"))
                        {
                            useAutoResolveIP = jsonSettings["autoresolveip"].ToString();
                        }

                        if (jsonSettings.ContainsKey("displayOrientation"))
                        {
                            displayOrientation = jsonSettings["displayOrientation"].ToString();
                        }

                        if (jsonSettings.ContainsKey("language"))
                        {
                            language = jsonSettings["language"].ToString();
                        }
                    }

                    if (jsonObj.ContainsKey("autologin"))
                    {
                        var jsonAutologin = (jsonObj["autologin"] as Dictionary<string, object>);

                        // Autologin values are taken only when all five keys exist; otherwise they
                        // stay empty and Start falls back to saved accounts.
                        if (jsonAutologin.ContainsKey("name") && jsonAutologin.ContainsKey("ip") && jsonAutologin.ContainsKey("port") && jsonAutologin.ContainsKey("user") && jsonAutologin.ContainsKey("password"))
                        {
                            a_name = jsonAutologin["name"].ToString();
                            a_ip = jsonAutologin["ip"].ToString();
                            a_port = jsonAutologin["port"].ToString();
                            a_user = jsonAutologin["user"].ToString();
                            a_password = jsonAutologin["password"].ToString();
                        }
                    }

                    // Fields are assigned only after parsing finishes. An exception anywhere
                    // above, for example a settings value that is not an object, therefore leaves
                    // every field unset.
                    appSettings.name = a_name;
                    appSettings.ip = a_ip;
                    appSettings.port = a_port;
                    appSettings.user = a_user;
                    appSettings.password = a_password;

                    appSettings.forceScreenAlwayson = forceScreenAlwayson;
                    appSettings.logoutWhenInBackground = logoutWhenInBackground;
                    appSettings.useEffect = useEffect;
                    appSettings.powerConsumption = powerConsumption;
                    appSettings.displaySize = displaySize;
                    appSettings.arabic = arabic;
                    appSettings.useAutoResolveIP = useAutoResolveIP;
                    appSettings.displayOrientation = displayOrientation;
                    appSettings.language = language;
                }
                catch (Exception exc)
                {
                    Console.WriteLine("Error on read autologin file --> " + exc.Message);
                }

                Debug.Log("");
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

        return appSettings;
    }

    void ActivateIBeaconBridge(List<string> uuids, bool activate = true)
    {
    }

    /// <summary>
    /// Get IBeacon object events
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eChanger"></param>
    void OnIBeaconComponentValueChange(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        // Logs each change; only local model edits are sent on to the server through
        // DispatchNodeValue.
        Console.WriteLine("Sender: " + sender.name);

        switch (eChanger)
        {
            case syvelin.Eden.SceneGraph.EChanger.Eve:
                {
                    Console.WriteLine("EVE Change: " + sender.name);
                    break;
                }
            case syvelin.Eden.SceneGraph.EChanger.Model:
                {
                    m_eve.DispatchNodeValue(sender);
                    Console.WriteLine("DispatchNodeValue: " + sender.name);
                    break;
                }
        }
    }
}
