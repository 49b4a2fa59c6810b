/*
 * Boots and runs the client screen as a Unity component: Awake reads options from autologin.json
 * through LoadCustomAppData, falls back to PlayerPrefs for each one left empty, initialises the
 * GUI system and attaches an EveClient component. The client's callbacks then drive the bottom
 * loader bar: loading progress, errors and info states. Start builds the dashboard, the loader bar
 * and the optional PIN screen, and logs in at once when there is exactly one favourite account and
 * no active PIN. When a map-style scene is ready, onSceneReady hooks the broadcast and logic data
 * tunnel handlers, loads icon textures and calls Build, which publishes the position and fills the
 * scene controller. Login and Logout both clean and drop _sceneController and stop the controller
 * before anything new starts.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using fastJSON;

using syvelin;
using syvelin.Unity;
using syvelin.Unity.Gui;
using static syvelin.Eden.SceneGraph;
using static syvelin.Eden.TcpClientEve;
using static syvelin.Eden.TcpClient;
using syvelin.Eden;
using Gui = syvelin.Unity.Gui;
using Storage = syvelin.Storage;
using EType = syvelin.Eden.SceneGraph.EType;

/// <summary>
/// Must sit on a GameObject: Awake adds MediaStreamManager, WebPageManager and EveClient to that
/// same GameObject, and Start stores this instance in msUtility.multiEVE.
/// </summary>
public class multiEVE : MonoBehaviour {

	/// <summary>
	/// Empty until the first map-style scene is ready, then set once and kept for the component's
	/// lifetime. It is exposed as InstanceID and tags every logic data tunnel message this client
	/// sends or parses.
	/// </summary>
	private string						randomAppID					= "";

	/// <summary>
	/// Shown as the dashboard's appVersion and as the value of the first row of the Info popup.
	/// </summary>
	private	string						eve_classic_version			= "2018.10.15";

	/// <summary>
	/// Bit flags handed to Gui.System.Init; Awake leaves it either 0 or with only the ActiveCell
	/// bit set.
	/// </summary>
	private int							FX;
	/// <summary>
	/// Overwritten in Awake from the power consumption option (0 gives 60, 1 gives 30, 2 gives 15)
	/// and passed to Gui.System.Init.
	/// </summary>
	private int							frameRate					= 60;
	/// <summary>
	/// Filled by openPin from the "pinActive" preference; Start reads it after openPin(false,
	/// false), and any value other than 0 blocks the immediate auto-login.
	/// </summary>
	private int							pinValue;

	/// <summary>
	/// Taken from the JalrovexSetting asset for the selected app and passed to Gui.System.Init.
	/// </summary>
	private	bool						forceInput;
	private	bool						useNotification;
	private	bool						isArabic;
	private	bool						useVibration;
	private	bool						autoLogoutOnReload;
	/// <summary>
	/// True while the Info popup is open, so Info() does not build a second one; the popup's close
	/// callback clears it.
	/// </summary>
	private	bool						infoState					= false;

	/// <summary>
	/// co_BlinkHome overwrites this with the skin's home button colour each time it starts, so a
	/// value set through homeButtonColorA does not survive a blink; B is the colour the blink fades
	/// towards.
	/// </summary>
	private	Color32						_homeButtonColorA			= Color.white;
	private	Color32						_homeButtonColorB			= Color.black;

	/// <summary>
	/// Options read from autologin.json; an empty or null field means "use the PlayerPrefs value
	/// instead" in every section of Awake.
	/// </summary>
	private	customAppSettings			appSettings;

	private	syvelin.syvelinAccounts				accounts;

	private	syvelinEGui3dSkinPro			skin;

	/// <summary>
	/// Its enableNotification flag is set in Awake, and UpdateState runs on the controller's
	/// communication callback, on account save and on logout.
	/// </summary>
	private	msNotificationManager		notificationManager			= new msNotificationManager();

	/// <summary>
	/// Owns the textures built for the current scene; onSceneReady destroys them all before loading
	/// the new icons, and OnDestroy releases them.
	/// </summary>
	private	ResourcesManager			m_resources					= new ResourcesManager();
	/// <summary>
	/// Client controller taken from the EveClient component added in Awake; it stays null until
	/// Awake has run, and every login, logout and query goes through it.
	/// </summary>
	private	syvelin.Eden.IEveClientController m_eve;

	/// <summary>
	/// Bottom-right bar with a slider and an info line, created inactive in Start and shown by the
	/// loading, error and info callbacks.
	/// </summary>
	private	syvelinIGui3dEveLoginLoaderProController			_loginLoader;
	private	syvelinIGui3dEveEditModeProController			_editModeUI;
	private	syvelinIGui3dEvePopUpProController				infoPopUp;

	/// <summary>
	/// Full-screen blurred overlay that exists only between ShowLoader(true) and ShowLoader(false).
	/// </summary>
	private	syvelinIGui3dEveSafeButtonProController			_loader;
	/// <summary>
	/// Left-hand dashboard column; its width is subtracted from the camera width to give the app
	/// area.
	/// </summary>
	private	syvelinIGui3dEveDashboardLoginProController		_servers;
	/// <summary>
	/// Non-null only while the PIN screen is on screen.
	/// </summary>
	private	syvelinIGui3dEvePinButtonMatrixProController	_pin;

	/// <summary>
	/// Created lazily in onSceneReady and reused across scene reloads; login and logout clean it
	/// and set it back to null.
	/// </summary>
	private	msSceneController		_sceneController;

	/// <summary>
	/// Set in onSceneReady only when the scene has a logic data tunnel; otherwise it keeps whatever
	/// it held before.
	/// </summary>
	private	LogicDataTunnelManager	_logicDataTunnelManager;

	private	List<IBeacon>			IBeaconsIn		= new List<IBeacon>();
	private	List<IBeacon>			IBeaconsOut		= new List<IBeacon>();
	/// <summary>
	/// Rebuilt on every scene ready with each distinct beacon UUID once.
	/// </summary>
	private	List<string>			uuidsIBeacons;

	private	bool					_isLogged;


	/// <summary>
	/// The getter and setter both act on _homeButtonColorA, which co_BlinkHome replaces whenever a
	/// blink starts.
	/// </summary>
	public Color32 homeButtonColorA
	{
		get { return _homeButtonColorA; }
		set { _homeButtonColorA = value; }
	}

	public Color32 homeButtonColorB
	{
		get { return _homeButtonColorB; }
		set { _homeButtonColorB = value; }
	}

	/// <summary>
	/// Returns "" until the first map-style scene has been loaded.
	/// </summary>
	public string InstanceID
	{
		get { return randomAppID; }
	}

	/// <summary>
	/// Inside this class the name Resources means this property, which is why Awake calls
	/// UnityEngine.Resources.Load fully qualified.
	/// </summary>
	public ResourcesManager Resources
	{
		set
		{
			m_resources = value;
		}

		get
		{
			return m_resources;
		}
	}

	/// <summary>
	/// Null until a scene carrying a logic data tunnel is ready; onSceneReady calls
	/// RefreshUPnPGraph through this property.
	/// </summary>
	public LogicDataTunnelManager LogicDataTunnelManager
	{
		get
		{
			return _logicDataTunnelManager;
		}
	}
		
	//Unity method
	private void Awake()
	{
		// Must run first, since every option below checks appSettings before PlayerPrefs.
		appSettings = LoadCustomAppData();
		
		// Loads the JalrovexSetting text asset from a Resources folder; when the asset is missing
		// or empty, jsonString stays "".
		TextAsset appJson = UnityEngine.Resources.Load("JalrovexSetting") as TextAsset;
		string jsonString = "";
		if (appJson != null && appJson.text != "")
		{
			jsonString = appJson.text;
		}

		// A missing or malformed JalrovexSetting asset leaves skin and forceInput at their
		// defaults; the exception is swallowed.
		try
		{
			// appsSkin and useForceInput are both indexed by selectedApp, so the two arrays must
			// list the apps in the same order.
			JalrovexSettingData appData = JsonUtility.FromJson<JalrovexSettingData>(jsonString);

			skin		= appData.appsSkin[appData.selectedApp];
			forceInput	= appData.useForceInput[appData.selectedApp];

			if(Application.isMobilePlatform)
			{
				useNotification = false;
			}
			else
			{
				useNotification = false;
			}
		}
		catch {}
	
		// Applied after the try block, so the manager gets the flag's current value even when
		// parsing failed.
		notificationManager.enableNotification	= useNotification;
		Console.WriteLine("use not " + useNotification);

		//Create Database
		Storage.Data.Setting.pathDb    = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
		// The settings database path must be set before Create, which builds or opens it under the
		// user data directory.
		Storage.Data.Setting.Create();

		//Display size app --> scaleFactor
		if (string.IsNullOrEmpty(appSettings.displaySize))
		{
			// Preference default 1 gives scale 1; 0 gives 1.2 and 2 gives 0.7, and any other
			// stored value leaves msUtility.scaleFactor as it was.
			int sizeInitInt		 = PlayerPrefs.GetInt("displayscale", 1);
			if (sizeInitInt == 0)
			{		
				msUtility.scaleFactor = 1.2f;
			}
			else if (sizeInitInt == 1)
			{
				msUtility.scaleFactor = 1f;
			}
			else if (sizeInitInt == 2)
			{
				msUtility.scaleFactor = 0.7f;
			}
		}
		else
		{
			// int.TryParse writes 0 to its out argument on failure, so a non-numeric displaysize
			// such as "big" becomes 0 and gives scale 1.2, not the default 1.
			int sizeInitInt = 1;
			int.TryParse(appSettings.displaySize, out sizeInitInt);
			if (sizeInitInt == 0)
			{		
				msUtility.scaleFactor = 1.2f;
			}
			else if (sizeInitInt == 1)
			{
				msUtility.scaleFactor = 1f;
			}
			else if (sizeInitInt == 2)
			{
				msUtility.scaleFactor = 0.7f;
			}
		}

		//isArabic
		if (string.IsNullOrEmpty(appSettings.arabic))
		{
			// Default -1 means "never set" and is treated like 0, so Arabic text is off unless the
			// preference is exactly 1.
			int arabicInt	= PlayerPrefs.GetInt("isarabic", -1);
			if (arabicInt == 1)
			{
				isArabic = true;
			}
			else if (arabicInt == 0 || arabicInt == -1)
			{
				isArabic = false;
			}
		}
		else
		{
			int arabicInt = -1;
			// A value that does not parse becomes 0 and so turns Arabic off, the same as an
			// explicit 0.
			int.TryParse(appSettings.arabic, out arabicInt);
			if (arabicInt == 1)
			{
				isArabic = true;
			}
			else if (arabicInt == 0 || arabicInt == -1)
			{
				isArabic = false;
			}
		}
		// Set before the GUI is initialised; onSceneReady later replaces it with the scene's own
		// isArabic.
		syvelinGui3dMeshText.isArabic	= isArabic;

		//Set Effetto visivo & Vibration
		if (string.IsNullOrEmpty(appSettings.useEffect))
		{
			// Default -1 is treated like 1, so effects and vibration are on unless the preference
			// is exactly 0.
			int fxStateInt = PlayerPrefs.GetInt("useFX", -1);
			if (fxStateInt == 0)
			{
				FX				= 0;
				msUtility.useFX	= false;
				useVibration	= false;
			}
			else if (fxStateInt == 1 || fxStateInt == -1)
			{
				// FX starts at 0 on this path, so the OR leaves only the ActiveCell bit set.
				FX			   |= (int)EFX.ActiveCell;
				msUtility.useFX	= true;
				useVibration	= true;
			}
		}
		else
		{
			int fxStateInt = -1;
			// A useeffect value such as "true" fails to parse, becomes 0 and switches effects off.
			int.TryParse(appSettings.useEffect, out fxStateInt);
			if (fxStateInt == 0)
			{
				FX				= 0;
				msUtility.useFX	= false;
				useVibration	= false;
			}
			else if (fxStateInt == 1 || fxStateInt == -1)
			{
				FX			   |= (int)EFX.ActiveCell;
				msUtility.useFX	= true;
				useVibration	= true;
			}
		}

		//Set UI power consumtpion
		frameRate = 60;
		if (string.IsNullOrEmpty(appSettings.powerConsumption))
		{
			// Default 0 keeps 60; any value other than 0, 1 or 2 also leaves the 60 set just
			// above.
			int powerConsumptionInt	= PlayerPrefs.GetInt("powerconsumption", 0);
			if (powerConsumptionInt == 0)
			{
				frameRate = 60;
			}
			else if (powerConsumptionInt == 1)
			{
				frameRate = 30;
			}
			else if (powerConsumptionInt == 2)
			{
				frameRate = 15;
			}
		}
		else
		{
			int powerConsumptionInt = 0;
			// A failed parse gives 0 and therefore 60.
			int.TryParse(appSettings.powerConsumption, out powerConsumptionInt);
			if (powerConsumptionInt == 0)
			{
				frameRate = 60;
			}
			else if (powerConsumptionInt == 1)
			{
				frameRate = 30;
			}
			else if (powerConsumptionInt == 2)
			{
				frameRate = 15;
			}
		}


		//Init UI
		Gui.System.Init(this, frameRate, forceInput, skin, FX);
		// Every value computed above (frame rate, force input, skin, FX) has to be final before
		// this call, because it is handed over here only once.
		if (Application.isMobilePlatform)
		{
			// Mobile platforms get a larger font sampling value (4) than others (2.5).
			syvelinGui3dMeshText.fontSample = 4;
		}
		else
		{
			syvelinGui3dMeshText.fontSample = 2.5f;
		}

		//Init Accounts
		accounts									= new syvelinAccounts();
		// With these two skins account names are drawn black, stored as a hex string in the static
		// COLORNAME.
		if(skin == syvelinEGui3dSkinPro.GalteNex || skin == syvelinEGui3dSkinPro.GalteNex_Norvora)
		{
			syvelinAccount.COLORNAME = syvelinMathUtility.ColorToHex(Color.black);
		}

		//Set screen always on
		if (string.IsNullOrEmpty(appSettings.forceScreenAlwayson))
		{
			// Only the value 1 keeps the screen awake; -1 (unset) and 0 leave sleep to the system
			// setting.
			int forceScreenAlwaysonInt		= PlayerPrefs.GetInt("alwaysOnScreen", -1);
			if (forceScreenAlwaysonInt == -1 || forceScreenAlwaysonInt == 0)
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
			else if (forceScreenAlwaysonInt == 1)
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
		}
		else
		{
			int forceScreenAlwaysonInt = -1;
			// A failed parse gives 0, so the system sleep setting is kept.
			int.TryParse(appSettings.forceScreenAlwayson, out forceScreenAlwaysonInt);
			if (forceScreenAlwaysonInt == -1 || forceScreenAlwaysonInt == 0)
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
			else if (forceScreenAlwaysonInt == 1)
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
		}

		//Set logout when in background
		if (string.IsNullOrEmpty(appSettings.logoutWhenInBackground))
		{
			// Only 1 turns autoLogoutOnReload on; unset or 0 leaves it off.
			int logoutInBackgroundInt		= PlayerPrefs.GetInt("autoLogout", -1);

			if (logoutInBackgroundInt == -1 || logoutInBackgroundInt == 0)
			{
				autoLogoutOnReload = false;
			}
			else if (logoutInBackgroundInt == 1)
			{
				autoLogoutOnReload = true;
			}
		}
		else
		{
			int logoutInBackgroundInt = -1;
			int.TryParse(appSettings.logoutWhenInBackground, out logoutInBackgroundInt);
			if (logoutInBackgroundInt == -1 || logoutInBackgroundInt == 0)
			{
				autoLogoutOnReload = false;
			}
			else if (logoutInBackgroundInt == 1)
			{
				autoLogoutOnReload = true;
			}
		}

		//Set orientation
		int displayOrientation						= PlayerPrefs.GetInt("screenOverride", -1);
		// Orientation comes only from PlayerPrefs: 0 or -1 starts with the Eve orientation and no
		// override, any other value converts the stored defaultOrientation string and passes it
		// with override set to true.
		string defaultOrientation					= PlayerPrefs.GetString("defaultOrientation", "");

		if (displayOrientation == 0 || displayOrientation == -1)
		{
			msScreen.Init(EMsScreenOrientation.Eve, false);
		}
		else
		{
			msScreen.Init(msScreen.ToEMsScreenOrientation(defaultOrientation), true);
		}

		//Set idle time
		int idle_Time		= PlayerPrefs.GetInt("idleTime", -1);
		// The threshold applies only when idle time is enabled (1) and the stored value is
		// positive; the value is multiplied by 60, so 5 becomes 300.
		int idle_threshold	= PlayerPrefs.GetInt("idleTimeValue", -1);

		if (idle_Time == 1 && idle_threshold > 0)
		{
			syvelinHIDManager.idleThreshold = idle_threshold * 60;
		}

		//Init mediaStreamManager
		this.gameObject.AddComponent<MediaStreamManager>();
		// Both managers are added to this GameObject, so they live and die with it.
		this.gameObject.AddComponent<WebPageManager>();

		// Set use AutoDiscovery
		bool resolveIP = true;
		// Auto-resolve is on by default: only an explicit 0 turns it off.
		if (string.IsNullOrEmpty(appSettings.useAutoResolveIP))
		{
			int resolveIPInt		= PlayerPrefs.GetInt("autoresolveip", -1);
			if (resolveIPInt == 0)
			{
				resolveIP = false;
			}
			else if (resolveIPInt == 1 || resolveIPInt == -1)
			{
				resolveIP = true;
			}
		}
		else
		{
			int resolveIPInt		= -1;
			// A failed parse becomes 0 and so turns auto-resolve off, unlike an unset value.
			int.TryParse(appSettings.useAutoResolveIP, out resolveIPInt);
			if (resolveIPInt == 0)
			{
				resolveIP = false;
			}
			else if (resolveIPInt == 1 || resolveIPInt == -1)
			{
				resolveIP = true;
			}
		}

		//Init Eve Controller
		m_eve				  = gameObject.AddComponent<syvelin.Unity.EveClient>().syvelinController;
		m_eve.autoResolveIp	  = resolveIP;
		// Assigned with "=", so it replaces any earlier handler, unlike the "+=" subscriptions
		// below.
		m_eve.onJalrovexComCallback = delegate(IEveClientController sender, Storage.Data.Setting.LoginResolve resolve)
		{
			if(notificationManager != null)
			{
				notificationManager.UpdateState();
			}
		};

		m_eve.syncDb		  = true;

		// These handlers use _loginLoader, which only exists after Start has run.
		m_eve.onSceneLoadingCallback  += OnSceneLoading;
		m_eve.onErrorCallback		  += OnError;
		m_eve.onInfoCallback		  += OnInfo;
		m_eve.onSceneReadyCallback	  += onSceneReady;
	}

	//Unity method
	private void Start()
	{
		// Stores this instance in a static so other code can reach it.
		msUtility.multiEVE = this;

		//Load Account
		accounts.LoadStorage();

		//Check Pin
		openPin(false, false);
			
		//Set Dashboard
		_servers					= msFactory.CreateEveDashboardLogin();
		_servers.item.name			= "_servers";
		// The dashboard is three row heights wide and as tall as the app area. If a row is 1 unit
		// and the camera spans 10, the dashboard takes 3 and SetAppWidth is given 7.
		_servers.item.size			= new Vector3((msUtility.CalculateHeightRow(0f) * 3), msScreen.AppHeight);

		// Anchored at the camera's top-left corner, with z set to -98.
		_servers.item.transform.localPosition = new Vector3(Gui.System.mainCamera.worldViewMin.x, Gui.System.mainCamera.worldViewMax.y, -98);
		msScreen.SetAppWidth((Gui.System.mainCamera.worldViewDelta.x - _servers.item.size.x), true);

		// On a screen change the same width, position and app-width sum is recomputed.
		_servers.item.onScreenChangedCallback	 += delegate(float w, float h) 
		{
			_servers.item.size			= new Vector3((msUtility.CalculateHeightRow(0f) * 3), msScreen.AppHeight);
			_servers.item.transform.localPosition = new Vector3(Gui.System.mainCamera.worldViewMin.x, Gui.System.mainCamera.worldViewMax.y, -98);
			msScreen.SetAppWidth((Gui.System.mainCamera.worldViewDelta.x - _servers.item.size.x), true);
		};

		// Entering edit mode from the dashboard ends the current session.
		_servers.onEnterInEditMode				 = delegate (syvelinIGui3dEveDashboardLoginProController sender, LoginDataModel data)
		{
			Logout();
		};

		// Logout runs first so the old scene controller and connection are gone before the new
		// login starts; every dashboard connection uses port 18000.
		_servers.onConnectLoginCallback			 = delegate (syvelinIGui3dEveDashboardLoginProController sender, LoginDataModel data)
		{
			Logout();
			OnLoginButtonClicked(data.host, 18000, data.username, data.password, data.name);
		};

		_servers.onSaveAccount					 = delegate(syvelinIGui3dEveDashboardLoginProController sender)
		{
			if(notificationManager != null)
			{
				notificationManager.UpdateState();
			}
		};

		_servers.onRemoveLogin = delegate (syvelinIGui3dEveDashboardLoginProController sender, LoginDataModel data)
		{
			Logout();
		};

		// Only a message is shown, because Awake reads the options once and does not read them
		// again.
		_servers.onEditSetting					 = delegate (syvelinIGui3dEveDashboardLoginProController senders)
		{
			msUtility.showGfxMessage("Restart the application to apply new settings", msUtility.EMessaggeBoxLogType.Normal, null, TextAlignment.Center, true);
		};

		//Init Loader
		_loginLoader						= msFactory.CreateLoginLoader("_loginLoader");
		// The bar spans the app width and is 0.6 of a row high, aligned bottom-right at z -99.
		_loginLoader.item.size				= new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow(0f) * 0.6f);
		_loginLoader.item.AlignToScreen (syvelinAlignUtility.EMode.BottomRight);
		_loginLoader.item.transform.localPosition = new Vector3(_loginLoader.item.transform.localPosition.x, _loginLoader.item.transform.localPosition.y, -99);
		_loginLoader.item.onScreenChangedCallback		 = delegate (float w, float h)
		{
			_loginLoader.item.size			= new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow(0f) * 0.6f);
			_loginLoader.item.AlignToScreen (syvelinAlignUtility.EMode.BottomRight);
			_loginLoader.item.transform.localPosition = new Vector3(_loginLoader.item.transform.localPosition.x, _loginLoader.item.transform.localPosition.y, -99);
		};
		_loginLoader.item.isActive	= false;
		// Put on the GUI layer that is not blurred.
		_loginLoader.item.layer		= Gui.System.mainGuiNoBlurLayerID;
		_loginLoader.Slider.SetValue(0);
		_loginLoader.setInfo("");
		_loginLoader.item.isActive	= false;

		//Autologin
		if (accounts.favoriteAccounts.Count == 1 && pinValue == 0)
		{
			OnLoginButtonClicked(accounts.favoriteAccounts[0].host, 18000, accounts.favoriteAccounts[0].user, accounts.favoriteAccounts[0].password, accounts.favoriteAccounts[0].name);
		}

		_servers.appVersion						 = eve_classic_version;
		// The dashboard's change-PIN action reopens the PIN screen with autoHide and edit mode on.
		_servers.onChangePin						 += delegate(syvelinIGui3dEveDashboardLoginProController a)
		{
			openPin(true, true);
		};
	}

	//Unity method
	private void OnDestroy()
	{
		// Releases the scene textures before the GUI system is shut down.
		if(m_resources != null)
		{
			m_resources.DestroyAllResources();
		}
		Gui.System.Term();
	}

	//Unity method
	private void OnApplicationPause(bool pause)
	{
		// On pause the screen may sleep again; on resume the always-on choice is read again, but
		// only from PlayerPrefs, not from autologin.json, and only once Awake has created
		// accounts.
		if (pause)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		else
		{
			if(accounts != null)
			{
				int forceScreenAlwaysonInt	= PlayerPrefs.GetInt("alwaysOnScreen", -1);
				if (forceScreenAlwaysonInt == -1 || forceScreenAlwaysonInt == 0)
				{
					Screen.sleepTimeout = SleepTimeout.SystemSetting;
				}
				else if (forceScreenAlwaysonInt == 1)
				{
					Screen.sleepTimeout = SleepTimeout.NeverSleep;
				}
			}
		}
	}

	/// <summary>
	/// Reads the autologin file and returns its settings and credentials. Each field is either a
	/// string from the file or "", and when the file is empty or missing the object comes back
	/// untouched.
	/// </summary>
	private customAppSettings LoadCustomAppData()
	{
		customAppSettings appSettings = new customAppSettings();

		// The local holds the file's text, not a path; null or "" skips all parsing.
		string configPath = msUtility.ReadFile(Globals.DirectorySeparatorChar + "jalrovex" + Globals.DirectorySeparatorChar + "autologin.json");
		if (!string.IsNullOrEmpty(configPath))
		{
			string name					= "";
			string ip					= "";
			string port					= "";
			string user					= "";
			string password				= "";
			string forceScreenAlwayson	= "";
			string logoutWhenInBackground = "";
			string useEffect			= "";
			string powerConsumption		= "";
			string displaySize			= "";
			string arabic				= "";
			string useAutoResolveIP		= "";
			string displayOrientation	= "";

			try
			{
				// If the top-level JSON is not an object the cast gives null and the next line
				// throws; the catch then leaves appSettings untouched, so every option falls back
				// to PlayerPrefs.
				object jsonObject = JSON.Parse(configPath) as Dictionary<string, object>;
				if (((Dictionary<string, object>)jsonObject).ContainsKey("settings"))
				{
					Dictionary<string, object> settingsDictionary = ((Dictionary<string, object>)jsonObject)["settings"] as Dictionary<string, object>;
					// Values are turned into strings with ToString, so 1 and "1" both give "1",
					// while a JSON true gives "True", which Awake's int.TryParse turns into 0.
					if (settingsDictionary.ContainsKey("forcescreenalwayson"))		
						forceScreenAlwayson		= settingsDictionary["forcescreenalwayson"].ToString();

					if (settingsDictionary.ContainsKey("logoutwheninbackground"))	
						logoutWhenInBackground	= settingsDictionary["logoutwheninbackground"].ToString();

					if (settingsDictionary.ContainsKey("useeffect"))				
						useEffect				= settingsDictionary["useeffect"].ToString();

					if (settingsDictionary.ContainsKey("powerconsumption"))		
						powerConsumption		= settingsDictionary["powerconsumption"].ToString();

					if (settingsDictionary.ContainsKey("displaysize"))			
						displaySize				= settingsDictionary["displaysize"].ToString();

					if (settingsDictionary.ContainsKey("arabic"))					
						arabic					= settingsDictionary["arabic"].ToString();

					if (settingsDictionary.ContainsKey("autoresolveip"))			
						useAutoResolveIP		= settingsDictionary["autoresolveip"].ToString();

					if (settingsDictionary.ContainsKey("displayOrientation"))	
						displayOrientation		= settingsDictionary["displayOrientation"].ToString();
				}

				if (((Dictionary<string, object>)jsonObject).ContainsKey("autologin"))
				{
					Dictionary<string, object> autoLoginDictionary = ((Dictionary<string, object>)jsonObject)["autologin"] as Dictionary<string, object>;
					// All five keys must be present; a block missing any one leaves all five login
					// fields "".
					if (		autoLoginDictionary.ContainsKey("name")
							&&	autoLoginDictionary.ContainsKey("ip")
							&&	autoLoginDictionary.ContainsKey("port")
							&&	autoLoginDictionary.ContainsKey("user")
							&&	autoLoginDictionary.ContainsKey("password")
						)
					{
						name		= autoLoginDictionary["name"].ToString();
						ip			= autoLoginDictionary["ip"].ToString();
						port		= autoLoginDictionary["port"].ToString();
						user		= autoLoginDictionary["user"].ToString();
						password	= autoLoginDictionary["password"].ToString();
					}
				}
				// Fields are copied only after all parsing has worked, so an exception halfway
				// leaves every field at its default.
				appSettings.name						= name;
				appSettings.ip							= ip;
				appSettings.port						= port;
				appSettings.user						= user;
				appSettings.password					= password;
				appSettings.forceScreenAlwayson			= forceScreenAlwayson;
				appSettings.logoutWhenInBackground		= logoutWhenInBackground;
				appSettings.useEffect					= useEffect;
				appSettings.powerConsumption			= powerConsumption;
				appSettings.displaySize					= displaySize;
				appSettings.arabic						= arabic;
				appSettings.useAutoResolveIP			= useAutoResolveIP;
				appSettings.displayOrientation			= displayOrientation;


			}
			catch (System.Exception e)
			{
				Console.WriteLine("Error on read autologin file --> " + e.Message);
			}

			Debug.Log("");

		}

		return appSettings;

	}

	/// <summary>
	/// The previous scene controller is cleaned and dropped, and the controller is stopped before
	/// starting again, so one connection is active at a time; the blur overlay then covers the
	/// screen until a scene arrives or an error hides it.
	/// </summary>
	private void OnLoginButtonClicked(string host, ushort port, string username, string password, string connectionName)
	{
		if(m_eve != null)
		{
			if(_sceneController != null)
			{
				_sceneController.Clean();
				_sceneController	= null;
			}

			m_eve.Stop();
			m_eve.Start(host, port, username, password, connectionName);
			ShowLoader(true);
		}
	}

	private void OnSceneLoading(IEveClientController sender, IDownloadConfiguration iDonwload)
	{
		// Called on each progress step while the scene downloads.
		_loginLoader.setInfo("Optimizing your experience ...");
		msUtility.SetHomeState(EEditMode.Normal);

		// The first progress event shows the bar and sets the skin's selection colour.
		if(_loginLoader != null && !_loginLoader.item.isActive)
		{
			_loginLoader.item.isActive							= true;
			_loginLoader.Slider.filledAreaColor					= Gui.System.skin.eveSelectionColor;
		}
		// The colour is set again on later events, because the error flash may still have its own
		// colour on the bar.
		if(_loginLoader.Slider.filledAreaColor != Gui.System.skin.eveSelectionColor)
		{
			_loginLoader.Slider.filledAreaColor					= Gui.System.skin.eveSelectionColor;
		}
		// The download percentage drives the slider directly.
		_loginLoader.Slider.SetValue								(iDonwload.percentage);
	}

	private void OnError(IEveClientController sender, EState eState, string strInfo)
	{
		// The message comes from SetErrorOrInfoString, which returns "" for Opened and Closed.
		_loginLoader.setInfo(SetErrorOrInfoString(eState, sender.currentAddress));

		// A hidden bar is shown filled to 1 before it flashes; a bar already showing just flashes.
		if(_loginLoader != null && !_loginLoader.item.isActive)
		{
			_loginLoader.item.isActive							= true;
			_loginLoader.Slider.SetValue(1);
			StartCoroutine("co_DownloadSliderError");
		}
		else if(_loginLoader != null && _loginLoader.item.isActive)
		{
			StartCoroutine("co_DownloadSliderError");
		}

		// Opened means the connection came back, so the flash is stopped, the bar hidden and the
		// scene's connecting UI removed; any other state shows that UI over the scene.
		if(eState == EState.Opened)
		{
			// StopCoroutine with a name string works only on coroutines that were started by the
			// same name, as here.
			StopCoroutine("co_DownloadSliderError");
			_loginLoader.item.isActive							= false;
			if(_sceneController != null)
			{
				_sceneController.HideConnectingUI();
			}
		}
		else
		{
			if(_sceneController != null)
			{
				_sceneController.ShowConnectingUI();
			}
		}
	}

	/// <summary>
	/// Only Opened and Closed change the UI; other states just update the bar's text.
	/// </summary>
	private void OnInfo(IEveClientController sender, EState eState, string strInfo)
	{
		_loginLoader.setInfo(SetErrorOrInfoString(eState, sender.currentAddress));

		if(eState == EState.Opened)
		{
			StopCoroutine("co_DownloadSliderError");
			_loginLoader.item.isActive							= false;
			if(_sceneController != null)
			{
				_sceneController.HideConnectingUI();
			}
		}

		if(eState == EState.Closed)
		{
			if(_sceneController != null)
			{
				_sceneController.ShowConnectingUI();
			}
		}
	}
		
	private void onSceneReady(IEveClientController sender)
	{
		// Only map-style scenes are built; list-style scenes show an error box.
		if(sender.scene.isGuiMapStyle)
		{
			// The local UI database file name starts with the server serial, so each server keeps
			// its own file.
			Storage.Data.LocalUI.pathDb		= Globals.DirectoryUserData + Globals.DirectorySeparatorChar + sender.serverSerial + "_localUI.eden";
			Storage.Data.LocalUI.Create();
			Debug.Log(Storage.Data.LocalUI.pathDb);

			if(_sceneController == null)
			{
				_sceneController										= new msSceneController();
			}

			_sceneController.EveController								= m_eve;
			// Build becomes the controller's click handler, and CreateEditMode is the hook that
			// opens the edit mode menu.
			_sceneController.onClickedCallback							+= Build;
			_sceneController.onCreateEditMode							= CreateEditMode;

			if(string.IsNullOrEmpty(randomAppID))
			{
				System.Random r		= new System.Random();
				// The ID is the MD5 hash of a random number from 0 to 9998 (Next's upper bound is
				// exclusive) followed by the device identifier, for example "42" plus the id.
				randomAppID			= msUtility.CalculateMD5Hash((r.Next(0, 9999)).ToString() + SystemInfo.deviceUniqueIdentifier);
			}

			if(sender.scene.logicDataTunnel != null)
			{
				_logicDataTunnelManager		= new LogicDataTunnelManager(sender.scene.logicDataTunnel, InstanceID);
			}

			// Called before the scene is built, with the sender that raised the ready event.
			notificationManager.SendInfoToJalrovex(sender);

			msUtility.eveController						= sender;
			// Clears whatever the reused controller still shows before the new scene fills it.
			_sceneController.Clean();
			_loginLoader.setInfo("Optimizing your experience ...");

			_isLogged		 = true;
			// Old textures go first, so the icon loop below creates them again under the same ids.
			Resources.DestroyAllResources();
				
			Scene scene					= null;
			try
			{
				scene						= m_eve.scene;
				// With timers present, their names are handed to msUtility; otherwise an empty
				// list replaces the old names.
				if(scene.weekTimers.Count > 0)
				{
					List<string> lst		= new List<string>();
					msUtility.isTimed		= true;
					msUtility.isSunriseSunsetPresent = scene.isSunriseSunsetPresent;
					foreach(KeyValuePair<string, Base> t in scene.weekTimers)
					{
						lst.Add(t.Value.name);
					}
					msUtility.timers		= lst;
				}
				else
				{
					msUtility.isTimed		= false;
					msUtility.timers		= new List<string>(0);
				}

				msUtility.isZWave			= false;
				msUtility.isUIEditable		= false;

				//----broadcast messages
				BroadcastMessage s2					= scene.systemBroadcastMessage;
				// Only server-originated messages at alert priority are shown; other priorities
				// and local changes are ignored.
				s2.onValueChangeCallback					+= delegate(Base m_broadcast, EChanger eChanger)
				{
					BroadcastMessage s		= m_broadcast as BroadcastMessage;

					if(eChanger == syvelin.Eden.SceneGraph.EChanger.Server)
					{
						if( s.ePriority == EPriorityLevel.Level_Alert)
						{
							msUtility.showGfxMessage(s.message, msUtility.EMessaggeBoxLogType.NotLicensed, null, TextAlignment.Center, false);
						}
					}
				};

				//----LDT messages
				LogicDataTunnel updateAnimations					= scene.logicDataTunnel;
				// Server changes to the tunnel are parsed as protocol messages, while model
				// changes (made locally) are sent to the server with DispatchNodeValue.
				updateAnimations.onValueChangeCallback				+= delegate(Base sender_base, EChanger eChanger)
				{
					try
					{
						if(eChanger == EChanger.Server)
						{
							LogicDataTunnelProtocol re									= LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, InstanceID);
							if(re != null)
							{
								if(re.plugin == ELogicDataTunnelPluginType.UPnP)
								{
									if(re.parameters.ContainsKey("response"))
									{
										// The response parameter is Base64-encoded JSON and is
										// decoded before parsing; a result that is not an object
										// is ignored.
										Dictionary<string, object> response		= (JSON.Parse(LogicDataTunnelProtocol.DecodeBase64(re.parameters["response"])) as Dictionary<string, object>);
										if(response != null)
										{
											if(response.ContainsKey("x") && response.ContainsKey("y") && response.ContainsKey("users"))
											{
												int x	= -1;
												int y	= -1;
												List<object> users			= response["users"] as List<object>;

												if(users != null)
												{
													// A GoTo request is obeyed only when the current
													// user name is in the response's users list.
													if(m_eve != null && m_eve.scene != null && users.Contains(m_eve.userName))
													{
														// A coordinate that fails to parse stays 0 after
														// TryParse, so the x > 0 && y > 0 test drops it.
														int.TryParse(response["x"].ToString(), out x);
														int.TryParse(response["y"].ToString(), out y);

														if(x > 0 && y > 0)
														{
															BuildAtIndex(x, y);
														}
													}
												}
											}
										}
									}
								}
								else if(re.plugin == ELogicDataTunnelPluginType.Message)
								{
									if(re != null)
									{
										if(re.plugin == ELogicDataTunnelPluginType.Message)
										{
											string message		= "";
											if(re.parameters.TryGetValue("message", out message))
											{
												if(!string.IsNullOrEmpty(message))
												{
													msUtility.showGfxMessage(LogicDataTunnelProtocol.DecodeBase64(message), msUtility.EMessaggeBoxLogType.Normal, null, TextAlignment.Center, false);
												}
											}
										}
									}
								}
							}
						}
						else if(eChanger == EChanger.Model)
						{
							m_eve.DispatchNodeValue(sender_base);
						}
					}
					catch (System.Exception e)
					{
						Console.WriteLine("Error on BuildAtIndex: " + e.Message);
					}
				};

				// The scene's language settings replace those set in Awake.
				syvelinGui3dMeshText.isArabic	= scene.isArabic;
				syvelinGui3dMeshText.locale		= scene.locale;

				/*---------------------------IBeacon--------------------------------*/
				uuidsIBeacons				= new List<string>();
				// Beacons sharing a UUID add it once: three beacons with two distinct UUIDs give a
				// list of 2.
				foreach(IBeacon ibeacon in m_eve.scene.iBeacons)
				{
					if(!uuidsIBeacons.Contains(ibeacon.UUID))
					{
						uuidsIBeacons.Add(ibeacon.UUID);
					}
				}

				ActivateIBeaconBridge(uuidsIBeacons, (m_eve.scene.iBeacons.Count > 0));

				// Only icon images are loaded; the selected variant is stored under the id with
				// "_selected" appended.
				foreach(KeyValuePair<string, SourceImage> img in scene.images)
				{
					if(img.Value.isIcons)
					{
						if(img.Value.data != null)
						{
							Resources.CreateTexture2D(img.Value.id, img.Value.data);
						}
						if(img.Value.dataSelected != null)
						{
							Resources.CreateTexture2D(img.Value.id + "_selected", img.Value.dataSelected);
						}
					}
				}

				// Every parameter value is requested from the server before the scene is built.
				m_eve.QueryAllParametersValue();

				// The scene node goes through the same Build path as a click, with isUserClick
				// false; since it is a Scene, Build still publishes its position.
				Build(scene, false, false, true);

				//----EDIT MODE
				msUtility.onChangeEditMode								+= delegate (EEditMode mode)
				{
					_sceneController.SetMode(mode);
				};
			}
			catch(System.Exception ex)
			{
				Console.WriteLine("Error on scene ready: " + ex.Message);
			}
				
			// Runs after the try block, so it is reached even when building the scene threw.
			LogicDataTunnelManager.RefreshUPnPGraph();
		}
		else
		{
			ShowLoader(false);
			// Only an Ok button is asked for, and pressing it just closes the message box.
			Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> ret							= msUtility.showGfxMessage("List style it's not supported yet", msUtility.EMessaggeBoxLogType.Error, new string[]{"Ok"}, TextAlignment.Center, true);
			if(ret != null)
			{
				if(ret.ContainsKey(msUtility.EMessaggeBoxButtonType.Ok))
				{
					syvelinIGui3dButtonProController obj		= ret[msUtility.EMessaggeBoxButtonType.Ok];
					obj.onClickedCallback					+= delegate (syvelinIGui3dButtonProController a)
					{
						msUtility.CloseMessageBox();
					};
				}
			}
		}

		// The bar is hidden whichever branch ran.
		if(_loginLoader != null && _loginLoader.item.isActive)
		{
			_loginLoader.item.isActive						= false;
		}
	}

	private void Logout()
	{
		// Edit mode is reset and all subscribers to onChangeEditMode are dropped, so a later scene
		// adds its handler to an empty event.
		msUtility.editMode					= EEditMode.Normal;
		msUtility.SetHomeState(msUtility.editMode);
		msUtility.onChangeEditMode			= null;

		ShowLoader(false);

		if(_sceneController != null)
		{
			// The scene controller is cleaned before the connection stops, and the bar is reset to
			// 0 with empty text so the next login starts from a blank state.
			_sceneController.Clean();
			_sceneController				= null;
		}

		if(m_eve != null)
		{
			m_eve.Stop();
		}

		_loginLoader.Slider.SetValue(0);
		_loginLoader.setInfo("");
		_loginLoader.item.isActive		= false;
		if(notificationManager != null)
		{
			notificationManager.UpdateState();
		}
	}

	/// <summary>
	/// x and y are 1-based: x picks a MainBar among the scene's children and y a TabBar inside it,
	/// so (2, 3) means scene child 1 and that row's child 2. A child of another type gives null and
	/// nothing happens.
	/// </summary>
	public void BuildAtIndex(int x, int y)
	{
		if(m_eve != null)
		{
			if(m_eve.scene != null)
			{
				if(x > 0 && y > 0)
				{
					MainBar row				= m_eve.scene.GetChildByIndex((x - 1)) as MainBar;
					TabBar node				= null;
					if(row != null)
					{
						node				= row.GetChildByIndex((y - 1)) as TabBar;
					}

					if(node != null && _sceneController != null)
					{
						if(_sceneController.onClickedCallback != null)
						{
							// Routed through the scene controller's click callback, with
							// isUserClick false, so a remote GoTo follows the same path as a
							// click but is not reported back as a user click.
							_sceneController.onClickedCallback(node, false, false, true, x, y);
						}
					}
				}
			}
		}
	}

	/*---------IBeacon-------------------*/
	private void ActivateIBeaconBridge(List<string> uuids, bool activate = true)
	{
	}

	/// <summary>
	/// Server changes are only logged; model changes are sent to the server with DispatchNodeValue.
	/// </summary>
	private void OnIBeaconComponentValueChange(Base sender, EChanger eChanger)
	{
		Console.WriteLine("Sender: " + sender.name);
		switch (eChanger)
		{
			case EChanger.Server:
			{
				Console.WriteLine("EVE Change: " + sender.name);
				break;
			}

			case EChanger.Model:
			{
				m_eve.DispatchNodeValue(sender);
				Console.WriteLine("DispatchNodeValue: " + sender.name);
				break;
			}
		}
	}

	//This method is a callback
	private void Build(Base node, bool isUserClick, bool isGoToCallback = false, bool usePassword = true, int pos_x = -1, int pos_y = -1)
	{
		// The password comes from the node itself. For a Scene with a default location it comes
		// from the tab at that 1-based position, and for a map-style MainBar it comes from the
		// first child.
		string pwd	= node.accessPassword;
		if (node.eType == EType.Scene && node.scene.defaultLocaltion.x > 0 && node.scene.defaultLocaltion.y >0)
		{
			pwd	= ((node.GetChildByIndex(node.scene.defaultLocaltion.x - 1) as Base).GetChildByIndex(node.scene.defaultLocaltion.y - 1) as Base).accessPassword;
		}
		else if (node.eType == EType.MainBar && node.children.Count > 0 && node.scene.isGuiMapStyle)
		{
			pwd	= (node.children[0] as Base).accessPassword;
		}

		//Load locale settings for user
		if(isUserClick || node.eType == EType.Scene)
		{
			// The navigator's last clicked indices are 0-based and are sent 1-based: main 1 and
			// tab 0 give "[2,1]". Without a navigator the scene's default location, already
			// 1-based, is sent.
			if(_sceneController != null && _sceneController.MapNavigator != null)
			{
				System.Collections.Generic.Dictionary<string, string> parameters		= new System.Collections.Generic.Dictionary<string, string>();
				parameters.Add("actualPosition", "[" + (_sceneController.MapNavigator.lastMainIconClicked + 1) + "," + (_sceneController.MapNavigator.lastTabIconClicked + 1) + "]");
				parameters.Add("user", m_eve.userName);
				// Sent as a GoTo response tagged with InstanceID, so the tunnel handler in
				// onSceneReady can tell this client's own messages apart.
				LogicDataTunnelProtocol re																= new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.GoTo, ELogicDataTunnelCommandType.Response, InstanceID, "EVELogic", "EVEBroadcastMessage", parameters);
				node.scene.logicDataTunnel.SetValue(re.ToString());
			}
			else
			{
				System.Collections.Generic.Dictionary<string, string> parameters		= new System.Collections.Generic.Dictionary<string, string>();
				parameters.Add("actualPosition", "[" + node.scene.defaultLocaltion.x + "," + node.scene.defaultLocaltion.y + "]");
				parameters.Add("user", m_eve.userName);
				LogicDataTunnelProtocol re																= new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.GoTo, ELogicDataTunnelCommandType.Response, InstanceID, "EVELogic", "EVEBroadcastMessage", parameters);
				node.scene.logicDataTunnel.SetValue(re.ToString());
			}
		}

		// A node with children switches the screen to map style and auto rotation, then the
		// controller fills its list from the node. A childless map-style TabBar is filled without
		// the orientation change.
		if (node.children.Count > 0)
		{
			Base internalNode		= node.children[0] as Base;

			msScreen.IsMapStyle		= true;
			msScreen.SetOrientation(EMsScreenOrientation.AutoRotation);

			_sceneController.PopulateList(node, m_resources, internalNode.scene.isGuiMapStyle, isGoToCallback, pos_x, pos_y);
		}
		else if (node.eType == EType.TabBar && node.scene.isGuiMapStyle)
		{
			_sceneController.PopulateList(node, m_resources, node.scene.isGuiMapStyle, isGoToCallback, pos_x, pos_y);
		}
			
		// Every Build ends by removing the blur overlay, whichever branch ran.
		ShowLoader(false);
	}

	/// <summary>
	/// Turns a connection state into the bar's text. Opened and Closed give "", any state not
	/// listed gives the general error, and ip is used only for ConnectionError.
	/// </summary>
	private string SetErrorOrInfoString(EState eState, string ip = "")
	{
		string str_info = "";
		Console.WriteLine(eState.ToString());
		switch (eState)
		{
			case EState.AuthenticationFailed:
				str_info = "Authentication failed : please check credentials";
				break;

			case EState.CanNotReachTheHost:
				str_info = "Can not reach the host : please check your internet connection";
				break;

			case EState.ConnectionError:
			{
				if (ip != "")
				{
					str_info = "Connection error : can not reach the server " + ip;
				}
				else
				{
					str_info = "Connection error : can not reach the server";
				}
				break;
			}

			case EState.MaxClientsReached:
				str_info = "Max clients reached";
				break;

			case EState.StreamError:
				str_info = "Connection error : lost connection";
				break;

			case EState.ConnectionStartError:
			{
				str_info = "Network unreachable";
				break;
			}

			case EState.Closed:
				break;
			case EState.Opened:
				break;

			default:
				str_info = "General error : please restart the application";
				break;
		}
		return str_info;
	}

	/// <summary>
	/// Flashes the slider in a fixed warning colour for one second, then puts the saved colour
	/// back.
	/// </summary>
	private IEnumerator co_DownloadSliderError()
	{
		Color32 clActualColor						= new Color32();
		bool colorChanged							= false;
		// C# does not allow yield return inside a try that has a catch, so the colour change is
		// guarded here and the wait happens after the try.
		try
		{
			clActualColor							= _loginLoader.Slider.filledAreaColor;
			_loginLoader.Slider.filledAreaColor		= new Color32(255, 79, 0, 100);
			colorChanged							= true;
		}
		catch (System.Exception)
		{}
		// When the colour could not be read or set, the coroutine ends without waiting.
		if(colorChanged)
		{
			yield return new WaitForSeconds(1);
			_loginLoader.Slider.filledAreaColor		= clActualColor;
		}
		yield return null;
	}

	/*---------------------------------------Edit Mode / SCENE CONTROLLER--------------------------------------------------*/
	//An event dispatches this method
	public void CreateEditMode()
	{
		// Only one edit mode menu exists at a time; it is created here at z -10 and sized to the
		// app area.
		if(_editModeUI == null)
		{
			_editModeUI								= msFactory.CreateEditMode();
			_editModeUI.item.name					= "_editMode";
			_editModeUI.item.size					= new Vector3(msScreen.AppWidth, msScreen.AppHeight);
			_editModeUI.item.AlignToScreen (msScreen.AlignmentMode);
			_editModeUI.item.transform.localPosition = new Vector3(_editModeUI.item.transform.localPosition.x, _editModeUI.item.transform.localPosition.y, -10);
			_editModeUI.setOptions				(IconModel.OptionIcons);
			_editModeUI.item.onScreenChangedCallback	= delegate (float w, float h)
			{
				_editModeUI.item.size			= new Vector3(msScreen.AppWidth, msScreen.AppHeight);
				_editModeUI.item.AlignToScreen (msScreen.AlignmentMode);
				_editModeUI.item.transform.localPosition = new Vector3(_editModeUI.item.transform.localPosition.x, _editModeUI.item.transform.localPosition.y, -10);
			};
			// Closing the menu destroys it, records the chosen mode and acts on it: Info opens the
			// popup, the listed modes set the home state, and any other mode only resets it to
			// Normal.
			_editModeUI.onCloseCallback				= delegate (syvelinIGui3dEveEditModeProController sender, EEditMode editMode)
			{
				msUtility.SetHomeState(EEditMode.Normal);

				Object.Destroy(_editModeUI.item.gameObject);
				_editModeUI							= null;
				msUtility.editMode					= editMode;

				switch(editMode)
				{
					case EEditMode.Info:
						Info();
						break;

					case EEditMode.Timer:
					case EEditMode.Recording:
					case EEditMode.EditUI:
					case EEditMode.ForceTimer:
					case EEditMode.Favorites:
						msUtility.SetHomeState(editMode);
						break;

					default:
						break;
				}
			};
			_editModeUI.Update();
		}
	}

	//An event dispatches this method
	public void Info()
	{
		// infoState stops a second popup from opening until the first one is closed.
		if(!infoState)
		{
			bool isOdd										= true;

			syvelinIGui3dEveSystemInfoProController infoList	= msFactory.CreateSystemInfo();

			infoPopUp										= msFactory.CreatePopUp();
			infoPopUp.iconTexture							= null;
			infoPopUp.iconColor								= new Color32(0, 0, 0, 0);
			infoPopUp.title									= msUtility.Translate("Info");
			infoPopUp.item.size								= new Vector3(msScreen.AppWidth, msScreen.AppHeight);
			infoPopUp.item.AlignToScreen					(msScreen.AlignmentMode);
			infoPopUp.item.transform.localPosition			= new Vector3(infoPopUp.item.transform.localPosition.x, infoPopUp.item.transform.localPosition.y, -0.005f);
			infoPopUp.item.onScreenChangedCallback			+= delegate (float width, float height)
			{
				infoPopUp.item.size							= new Vector3(msScreen.AppWidth, msScreen.AppHeight);
				infoPopUp.item.AlignToScreen				(msScreen.AlignmentMode);
				infoPopUp.item.transform.localPosition		= new Vector3(infoPopUp.item.transform.localPosition.x, infoPopUp.item.transform.localPosition.y, -0.005f);
			};

			// The list is one row shorter than the popup and starts one row lower, leaving room
			// for the title.
			infoList.item.size								= new Vector3(infoPopUp.item.size.x, infoPopUp.item.size.y - msUtility.CalculateHeightRow(0f));
			infoList.item.transform.localPosition			= new Vector3(infoPopUp.item.transform.localPosition.x, infoPopUp.item.transform.localPosition.y - msUtility.CalculateHeightRow(0f), infoPopUp.item.transform.localPosition.z - 0.001f);
			infoList.item.onScreenChangedCallback			= delegate (float w, float h)
			{
				infoList.item.size							= new Vector3(msScreen.AppWidth, msScreen.AppHeight - msUtility.CalculateHeightRow(0f));
				infoList.item.transform.localPosition		= new Vector3(infoPopUp.item.transform.localPosition.x, infoPopUp.item.transform.localPosition.y - msUtility.CalculateHeightRow(0f), infoPopUp.item.transform.localPosition.z - 0.001f);
				infoList.Update();
				foreach(syvelinIGui3dBaseController item in infoList.list.children)
				{
					item.item.size							= new Vector3(infoList.item.size.x, msUtility.CalculateHeightRow(0f));
					item.Update();
				}
				infoList.list.Reorder(true);
			};

			// Layer and transparency changes on the list are copied to each row so the whole popup
			// changes together.
			infoList.item.onLayerChangedCallback								= delegate(GameObject oObj, int previousLayer)
			{
				infoList.item.layer = oObj.layer;
				foreach(syvelinIGui3dBaseController item in infoList.list.children)
				{
					item.item.layer		= oObj.layer;
				}
			};

			infoList.item.onTransparencyCallback								= delegate(float transparency)
			{
				infoList.item.transparency = transparency;
				foreach(syvelinIGui3dBaseController item in infoList.list.children)
				{
					item.item.transparency	= transparency;
				}
			};

			// The order of this array is the order of the rows; EveServerSerial is handled by
			// EveSystemInfo but is not in this list, so it gets no row.
			EEveSystemInfoEnum[] eveSystemInfoEnums			= new EEveSystemInfoEnum[]
			{
				EEveSystemInfoEnum.EveRemoteVersion,
				EEveSystemInfoEnum.EveServerVersion,
				EEveSystemInfoEnum.ConnectionName,
				EEveSystemInfoEnum.LicenseID,
				EEveSystemInfoEnum.TimeStamp,
				EEveSystemInfoEnum.ClientPriority,
				EEveSystemInfoEnum.HostAddress,
				EEveSystemInfoEnum.LocalAddress,
				EEveSystemInfoEnum.RemoteAddress,
				EEveSystemInfoEnum.CurrentAddress,
				EEveSystemInfoEnum.ScreenWidth,
				EEveSystemInfoEnum.ScreenHeight
			};
			foreach(EEveSystemInfoEnum info							 in eveSystemInfoEnums)
			{
				syvelinIGui3dEveRowInfoColorTextProController itemInfo	 = msFactory.CreateInfoColorText(info.ToString());
				itemInfo.item.size									 = new Vector3(infoList.item.size.x, msUtility.CalculateHeightRow(0f));
				itemInfo.SetColor									 (syvelin.Unity.Gui.System.skin.eveSelectionColor);
				// isOdd toggles on each row so rows alternate between background colours A and B.
				if(isOdd)
				{
					itemInfo.item.mesh.color						 = Gui.System.skin.eveBackgroundColorA;
					itemInfo.item.mesh.Update();
				}
				else
				{
					itemInfo.item.mesh.color						 = Gui.System.skin.eveBackgroundColorB;
					itemInfo.item.mesh.Update();
				}

				// Index 0 is the label and index 1 is the value.
				string[] infoArray									= EveSystemInfo(info);

				itemInfo.text.text									= infoArray[0];
				itemInfo.SetText									(infoArray[1], -1f);
				itemInfo.text.Update();
				infoList.AddInfoItem								(itemInfo);
				isOdd												= !isOdd;
			}

			infoPopUp.list.AddItem									(infoList, null, false);
			Gui.System.ShowLayerPopUp								(infoPopUp);
			infoState												= true;
			// Closing hides the popup layer, allows a new Info popup and sets edit mode back to
			// Normal.
			infoPopUp.onClosePopUp									= delegate(syvelinIGui3dEvePopUpProController s)
			{
				Gui.System.HideLayerPopUp();
				infoState											= false;
				msUtility.editMode									= EEditMode.Normal;
			};
		}
	}

	/// <summary>
	/// Returns a two-element array of label and value; both stay null when m_eve is null or the
	/// enum value has no case here.
	/// </summary>
	public string[] EveSystemInfo(EEveSystemInfoEnum info)
	{
		string[] inf					= new string[2];
		if(m_eve != null)
		{
			switch (info)
			{
				case EEveSystemInfoEnum.EveRemoteVersion:
				{
					if(skin == syvelinEGui3dSkinPro.Daltenia)
					{
						inf[0]			= msUtility.Translate("Welvalio iCONTROL v.");
					}
					else if(skin == syvelinEGui3dSkinPro.GalteNex)
					{
						inf[0]			= msUtility.Translate("io.T Galtenex v.");
					}
					else if(skin == syvelinEGui3dSkinPro.Quadera)
					{
						inf[0]			= msUtility.Translate("quadeRa v.");
					}
					else if(skin == syvelinEGui3dSkinPro.Cysanex_i)
					{
						inf[0]			= msUtility.Translate("Cysanex-i");
					}
					else
					{
						inf[0]			= msUtility.Translate("Eve v.");
					}

					// remote version Eve Classic
					inf[1]				= eve_classic_version;
					break;
				}

				case EEveSystemInfoEnum.HostAddress:
				{
					inf[0]				= msUtility.Translate("Host address");
					inf[1]				= m_eve.hostAddress;
					break;
				}

				case EEveSystemInfoEnum.ConnectionName:
				{
					inf[0]				= msUtility.Translate("Connection name");
					inf[1]				= m_eve.connectionName;
					break;
				}

				case EEveSystemInfoEnum.EveServerSerial:
				{
					inf[0]				= msUtility.Translate("Server serial");
					inf[1]				= m_eve.serverSerial;
					break;
				}

				case EEveSystemInfoEnum.EveServerVersion:
				{
					inf[0]				= msUtility.Translate("Server v.");
					inf[1]				= m_eve.serverVersion;
					break;
				}

				case EEveSystemInfoEnum.LicenseID:
				{
					inf[0]				= msUtility.Translate("License ID ");
					inf[1]				= m_eve.licenseID;
					break;
				}

				case EEveSystemInfoEnum.TimeStamp:
				{
					inf[0]				= msUtility.Translate("Server time");
					inf[1]				= m_eve.serverTimeStamp;
					break;
				}

				case EEveSystemInfoEnum.ClientPriority:
				{
					inf[0]				= msUtility.Translate("Client priority");
					inf[1]				= m_eve.clientPriority.ToString();
					break;
				}

				case EEveSystemInfoEnum.CurrentAddress:
				{
					inf[0]				= msUtility.Translate("Current address");
					inf[1]				= m_eve.currentAddress;
					break;
				}

				case EEveSystemInfoEnum.LocalAddress:
				{
					inf[0]				= msUtility.Translate("Local address");
					inf[1]				= m_eve.localAddress;
					break;
				}

				case EEveSystemInfoEnum.RemoteAddress:
				{
					inf[0]				= msUtility.Translate("Remote address");
					inf[1]				= m_eve.remoteAddress;
					break;
				}

				case EEveSystemInfoEnum.ScreenWidth:
				{
					inf[0]				= msUtility.Translate("Screen width");
					inf[1]				= Screen.width.ToString();
					break;
				}

				case EEveSystemInfoEnum.ScreenHeight:
				{
					inf[0]				= msUtility.Translate("Screen height");
					inf[1]				= Screen.height.ToString();
					break;
				}
			}
		}

		return inf;
	
	}

	/// <summary>
	/// Calling with true while the overlay exists, or with false while it is absent, does nothing.
	/// </summary>
	private void ShowLoader(bool show)
	{
		if(show)
		{
			if(_loader == null)
			{
				_loader										= msFactory.CreateSafeButton("_loader");
				_loader.haveBlur							= true;
				// Shown in Reload mode with blur, sized to the app area and resized on each screen
				// change.
				_loader.mode								= ESafeButtonMode.Reload;
				_loader.item.size							= new Vector3(msScreen.AppWidth, msScreen.AppHeight);
				_loader.item.AlignToScreen (msScreen.AlignmentMode);
				_loader.Update();
				_loader.item.onScreenChangedCallback		+= delegate (float a, float b)
				{
					_loader.item.size						= new Vector3(msScreen.AppWidth, msScreen.AppHeight);
					_loader.item.AlignToScreen (msScreen.AlignmentMode);
				};
			}
		}
		else
		{
			if(_loader != null)
			{
				Object.Destroy								(_loader.item.gameObject);
				_loader										= null;
			}
		}
	}

	//Open pin if exist
	private void openPin(bool autoHide = false, bool isEditPin = false)
	{
		// Does nothing while a PIN screen is already open. pinValue is updated even when no screen
		// is shown, which Start relies on for the auto-login check.
		if(_pin == null)
		{
			string pinString							= PlayerPrefs.GetString("pin", "");
			pinValue									= PlayerPrefs.GetInt("pinActive", 0);
			// The screen appears only when the PIN is active (1) and a PIN string is stored.
			if (pinValue == 1 && pinString != "")
			{
				_pin									= msFactory.CreatePin("_pin");
				_pin.autoHide							= autoHide;
				_pin.item.size							= new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
				_pin.item.AlignToScreen					(syvelinAlignUtility.EMode.Center);
				_pin.item.transform.localPosition		= new Vector3(_pin.item.transform.localPosition.x, _pin.item.transform.localPosition.y, -90);
				// A correct PIN removes the screen, logs in the single favourite account if there
				// is exactly one, and hides the overlay camera.
				_pin.onCorrectInsertPin					+= delegate (syvelinIGui3dEvePinButtonMatrixProController sender)
				{
					if(_pin != null)
					{
						Object.Destroy(_pin.item.gameObject);
						_pin							= null;
						if (accounts.favoriteAccounts.Count == 1)
						{
							OnLoginButtonClicked(accounts.favoriteAccounts[0].host, 18000, accounts.favoriteAccounts[0].user, accounts.favoriteAccounts[0].password, accounts.favoriteAccounts[0].name);
						}
					}
					Gui.System.ShowOverlayCamera(false, false);
				};

				// When opened from the dashboard's change-PIN action, closing the screen also
				// closes the dashboard's PIN popup.
				_pin.onClose							+= delegate (syvelinIGui3dEvePinButtonMatrixProController a)
				{
					if(_pin != null)
					{
						Object.Destroy(_pin.item.gameObject);
						_pin							= null;

						if (isEditPin && _servers != null)
						{
							_servers.ClosePinPopUp();
						}
					}

					Gui.System.ShowOverlayCamera(false, false);
				};

				_pin.item.onLayerChangedCallback		+= delegate (GameObject oObj, int previousLayer)
				{
					_pin.item.layer						= oObj.layer;
				};

				_pin.item.onScreenChangedCallback		+= delegate (float w, float h)
				{
					_pin.item.size						= new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
					_pin.item.AlignToScreen				(syvelinAlignUtility.EMode.Center);
					_pin.item.transform.localPosition	= new Vector3(_pin.item.transform.localPosition.x, _pin.item.transform.localPosition.y, -90);
					_pin.Update();
				};

				// Drawn on the overlay layer, so the overlay camera is turned on here and turned
				// off by both close paths.
				_pin.item.layer							= Gui.System.overlayLayerID;
				Gui.System.ShowOverlayCamera			(true, false);

				string pin							 = PlayerPrefs.GetString("pin", "");
				_pin.setPin							(pin);
				_pin.Update();
			}
		}
	}

	/*---------------------Home Button blinking-----------------------*/
	public void coManagerHomeButton(bool isAnimate, float duration = 1.2f)
	{
		// Starts by name so that StopCoroutine with the same name can end the blink; stopping puts
		// the skin's home button colour back on map-style scenes.
		if(isAnimate)
		{
			StartCoroutine("co_BlinkHome", duration);
		}
		else
		{
			StopCoroutine("co_BlinkHome");
			if(m_eve != null && m_eve.scene != null && m_eve.scene.isGuiMapStyle)
			{
				if(_sceneController != null && _sceneController.MapNavigator != null)
				{
					_sceneController.MapNavigator.homeButton.imageColor	= Gui.System.skin.eveHomeButtonColor;
				}
			}
		}
	}

	/// <summary>
	/// Loops forever until stopped. delta climbs from 0 to 1 over duration seconds and wraps to 0,
	/// and ratio is sin(delta·π), rising from 0 to 1 and back. With duration 1.2, at 0.6 s delta is
	/// 0.5 and ratio is 1, so the button shows colour B fully.
	/// </summary>
	private IEnumerator co_BlinkHome(float duration = 1.2f)
	{
		_homeButtonColorA	= Gui.System.skin.eveHomeButtonColor;
		Color32 clStart		= _homeButtonColorA;

		float delta			= 0;
		float ratio			= 0;
		while(true)
		{
			//Fading 0 to 1 to 0 continuosly
			delta			+= UnityEngine.Time.deltaTime / duration;
			ratio			= Mathf.Sin(delta * Mathf.PI);
			if(delta >= 1)
			{
				delta		= 0;
			}

			// The colour is applied only when a map-style scene and its navigator exist; otherwise
			// the loop keeps running without drawing.
			if(m_eve != null && m_eve.scene != null && m_eve.scene.isGuiMapStyle)
			{
				if(_sceneController != null && _sceneController.MapNavigator != null)
				{
					_sceneController.MapNavigator.homeButton.imageColor	= Color.Lerp(clStart, _homeButtonColorB, ratio);
				}
			}

			yield return null;
		}
	}
}
