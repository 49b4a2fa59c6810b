/*
 * Runs a Unity monitor that logs in to an Eden server and then lists every parameter frame the
 * server sends. Awake reads the stored settings and starts the GUI and the client. Start builds
 * the login screen and attaches the driver callbacks. A correct PIN, an auto-login or the login
 * form starts the driver, and onSceneReady then swaps the login for the monitor popup. Frame
 * callbacks query parameter IDs, names and values, store the names in m_names and write one line
 * per frame to the monitor. Closing the popup stops the driver and runs Start again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using UnityEngine;
using syvelin;
using syvelin.Eden;
using Gui = syvelin.Unity.Gui;
using Debug = UnityEngine.Debug;
using Console = syvelin.Console;
using syvelin.Unity;
using Storage = syvelin.Storage;

/// <summary>
///     Main class for developing
/// </summary>
public class monitor_main : MonoBehaviour
{
	#region Property

	private string eve_classic_version = "1.0.0 (07/09/2016) 11:00";
	#endregion

	#region Variable

    /// <summary>
    /// Skin and input mode chosen from the JalrovexSetting resource; they stay at their defaults if
    /// that resource cannot be read.
    /// </summary>
    syvelinEGui3dSkinPro skin;
    bool forceInput;
    
	syvelin.Unity.ResourcesManager m_resources = new syvelin.Unity.ResourcesManager();
	List<syvelin.Tree> model = new List<syvelin.Tree>();
	/// <summary>
	/// Maps parameter IDs to display names. It is cleared on each ID list and refilled from
	/// configuration replies.
	/// </summary>
	Dictionary<uint, string> m_names = new Dictionary<uint, string>();

	syvelinIGui3dEveLoginProController login;
	syvelinIGui3dEveLoginLoaderProController _loginLoader;
	syvelinIGui3dEvePinButtonMatrixProController _pin;
	syvelinIGui3dEvePopUpProController _monitorPopUp;

	bool infoState = false;
	private bool _backIsVisible = false;
	private bool isLogged;

	/// <summary>
	/// Copy of the "pinActive" preference. CreateLogin only auto-logs in when it is 0.
	/// </summary>
	private int pinValue;
	
	Color32 _homeButtonColorA = (Color32)Color.white;
	Color32 _homeButtonColorB = (Color32)Color.black;
    bool useVibration = true;

	#region Data path
	private syvelinAccounts accounts = new syvelinAccounts();
	#endregion

	bool autoLogoutOnReload = false;

    bool isMainBarHide = false;

	#endregion

	/// <summary>
	/// Colours used for the rich-text fields built by print_frame.
	/// </summary>
	Color ColorDate = Color.gray;
	Color ColorName = Color.gray;
	Color ColorParameterID = Color.gray;
	Color ColorScopeRead = Color.gray;
	Color ColorScopeResponse = Color.gray;
	Color ColorScopeWrite = Color.gray;
	Color ColorScopePhysical = Color.gray;
	Color ColorValueType = Color.gray;
	Color ColorValue = Color.gray;
	/// <summary>
	/// Effects flags passed to Gui.System.Init. Bit 1 is set when effects are enabled.
	/// </summary>
	int FX = 0;

    syvelinEdenClient m_client;
    syvelinIEdenClientController m_eve;

	#region Main UI

	syvelinIGui3dEveMonitorProController _monitor;
    #endregion

    #region Correct close app

    /// <summary>
    /// Every step runs inside one try, so any exception ends the setup silently and leaves the
    /// later steps undone.
    /// </summary>
    private void Awake()
    {
        try
        {
            EMsScreenOrientation screenOrientation = EMsScreenOrientation.Eve;

            TextAsset jalrovexSetting = Resources.Load("JalrovexSetting") as TextAsset;
            string readedconfiguration = "";
            if (jalrovexSetting != null && jalrovexSetting.text!="")
            {
                readedconfiguration = jalrovexSetting.text;
            }

            // Any failure here, such as bad JSON or a selectedApp index out of range, leaves skin
            // and forceInput at their defaults.
            try
            {
				JalrovexSettingData jalrovexSettingData = JsonUtility.FromJson<JalrovexSettingData>(readedconfiguration);            
                skin = jalrovexSettingData.appsSkin[jalrovexSettingData.selectedApp];
                forceInput = jalrovexSettingData.useForceInput[jalrovexSettingData.selectedApp];
            }
            catch
            {
            }

            Storage.Data.Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
            Storage.Data.Setting.Create();

            // A value of 0 turns effects and vibration off. A value of 1, or -1 when the key is
            // unset, turns them on. Any other value leaves FX at 0 and changes neither flag.
            int fx = PlayerPrefs.GetInt("useFX", -1);
			if(fx == 0)
			{
				FX = 0;
				msUtility.useFX = false;
				useVibration = false;
			}
			else if(fx == 1 || fx == -1)
			{
				FX |= 1;
				msUtility.useFX = true;
				useVibration = true;
			}

            Gui.System.Init(this, 60, forceInput, skin, FX);

            // An unset key or 0 keeps the system sleep timeout, and 1 keeps the screen awake.
            // Other values leave Screen.sleepTimeout untouched.
            int useScreen = PlayerPrefs.GetInt("alwaysOnScreen", -1);
            if (useScreen == -1 || useScreen == 0)
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
            else if (useScreen == 1)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }

            int autoLogout = PlayerPrefs.GetInt("autoLogout", -1);
            if (autoLogout == -1 || autoLogout == 0)
            {
                autoLogoutOnReload = false;
            }
            else if (autoLogout == 1)
            {
                autoLogoutOnReload = true;
            }

			int screnOverride = PlayerPrefs.GetInt("screenOverride", -1);
            string defaultOrientation = PlayerPrefs.GetString("defaultOrientation", "");
			// With no override the fixed Eve orientation is used. Any other value uses the
			// orientation name saved under "defaultOrientation".
			if (screnOverride == 0 || screnOverride == -1)
			{
				msScreen.Init(screenOrientation, false, false);
			}
			else
			{
				msScreen.Init(msScreen.ToEMsScreenOrientation(defaultOrientation), true, false);
			}

			// Accounts must be loaded before openPin, because the PIN handler reads
			// favoriteAccounts.
			accounts.LoadStorage();

			// The PIN handler is only invoked later, so m_eve and _loginLoader are assigned by the
			// time it uses them, even though they are set after this call.
			openPin();
            
			gameObject.AddComponent<MediaStreamManager>();
			m_client = BuildEdenClient();
            m_client.syvelinController.view.item.isActive = false;
            m_client.name = "m_client";
            m_client.gameObject.transform.parent = this.transform.parent;
            m_client.gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);


            // These handlers are added with +=. Start later assigns onConnectedCallback with =,
            // which replaces client_onConnectedCallback with the empty onConnectedCallback.
            m_eve = m_client.syvelinController;
            m_eve.driver.maxMessagePerFrame = 20;
            m_eve.driver.onStartCallback += client_onStartCallback;
            m_eve.driver.onStopCallback += client_onStopCallback;
            m_eve.driver.onConnectedCallback += client_onConnectedCallback;
			m_eve.driver.onFrameCallback += client_onFrameCallback;
        }
        catch (Exception)
        {
        }
    }

	/// <summary>
	/// Also called again by DestroyMonitorUI. Each call builds a new login screen and loader and
	/// reassigns these driver callbacks.
	/// </summary>
	private void Start()
	{
		try
        {
			CreateLogin();

            m_eve.driver.onErrorCallback = onError;
            m_eve.driver.onConnectedCallback = onConnectedCallback;
            m_eve.driver.onReconnectCallback = onReconect;
            m_eve.driver.onDbReadyCallback = onSceneReady;
            m_eve.driver.onDonwloadingDbCallback = onSceneLoading;
        }
        catch (Exception)
        {
        }
	}

	/// <summary>
	/// PIN managment
	/// </summary>
	private void openPin()
	{
		string savedPin = PlayerPrefs.GetString("pin", "");
		this.pinValue = PlayerPrefs.GetInt("pinActive", 0);
		// The overlay is only shown when pinActive is 1 and a PIN is saved. If pinActive is 1 but
		// no PIN is saved, nothing is shown here and CreateLogin still skips auto-login.
		if (this.pinValue == 1 && savedPin != "")
		{
			_pin = msFactory.CreatePin("_pin");
			// The overlay covers the whole camera view. The z offset is reapplied after every
			// alignment so its depth stays fixed.
			_pin.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
			_pin.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			_pin.item.transform.localPosition = new Vector3(_pin.item.transform.localPosition.x, _pin.item.transform.localPosition.y, -0.06f);


            _pin.onCorrectInsertPin += delegate(syvelinIGui3dEvePinButtonMatrixProController sender)
			{
                Destroy(_pin.item.gameObject);

				// Auto-connects only when there is exactly one favourite account. Otherwise the
				// login screen left underneath takes over.
				if (accounts.favoriteAccounts.Count == 1)
					{
                    #region EveClassic
                    {
                        m_eve.driver.Stop();

                        _loginLoader.Slider.filledAreaColor = Gui.System.skin.eveFeedbackColor;
                        _loginLoader.Slider.SetValue(100f);
                        _loginLoader.setInfo("Loading ...");
                        _loginLoader.item.isActive = true;

                        m_eve.driver.Start(accounts.favoriteAccounts[0].host, 18000, accounts.favoriteAccounts[0].user, accounts.favoriteAccounts[0].password);
                    }
                    #endregion
                    }
			};

			// Keeps the overlay on whatever layer its GameObject is moved to.
			_pin.item.onLayerChangedCallback += (GameObject oObj, int previousLayer) =>
			{
				_pin.item.layer = oObj.layer;
			};

            _pin.item.onScreenChangedCallback += (float w, float h) =>
            {
                _pin.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
                _pin.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                _pin.item.transform.localPosition = new Vector3(_pin.item.transform.localPosition.x, _pin.item.transform.localPosition.y, -0.06f);
            };

    		string p = PlayerPrefs.GetString("pin", "");
			_pin.setPin(p);
		}
	}

	void client_onStartCallback(DriverEve sender)
	{
		string message = "[" + DateTime.Now + "]" + "[START]";
		print("Start");
	}

	void client_onStopCallback(DriverEve sender)
	{
		string message = "[" + DateTime.Now + "]" + "[STOP]";
		print("Stop");
	}

	/// <summary>
	/// Writes the connection info and state to the Unity console.
	/// </summary>
	void client_onConnectedCallback(DriverEve sender, TcpClient.EState eState, System.Object info)
	{
		print(info.ToString() + " " + eState);
	}

	/// <summary>
	/// Drives the parameter discovery cycle. A runtime change asks for the ID list, the list
	/// triggers a configuration query and a value query per ID, and configuration replies fill
	/// m_names. Every other frame, including the value replies, is printed by print_frame.
	/// </summary>
	void client_onFrameCallback(DriverEve sender, IFrame iFrame)
	{
		switch (iFrame.parameterID)
		{
			case (uint)EEveCommand.CmdQueryParametersUID:
				uint[] parametersID = iFrame.GetDataAsUInt32Array();
				// Names are cleared before the new queries, so names for IDs that have left the
				// list do not remain.
				m_names.Clear();
				for (int i = 0; i < parametersID.Length; i++)
				{
					sender.eve.QueryParameterConfiguration(parametersID[i]);
					sender.eve.QueryParameterValue(parametersID[i]);
				}
				break;

			case (uint)EEveCommand.CmdQueryParameterConfiguration:
				{
					// Expects the parameter element as the document's first node, carrying an "id"
					// attribute and a "name" child, e.g. <p id="42"><name>Speed</name></p> stores
					// 42 → "Speed". A missing id or an empty name throws, and the exception is
					// written to the console.
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.PreserveWhitespace = true;

				    try
				    {
						xmlDocument.LoadXml(iFrame.GetAsString());

						XmlNode xmlParam = xmlDocument.FirstChild;
						if (xmlParam != null)
						{
							uint parameterID = 0;
							string parameterName = "";

							var childrens = xmlParam.ChildNodes;
							if (childrens != null)
							{
								for (int i = 0; i < childrens.Count; i++)
								{
									XmlNode item = childrens[i];
									if (item != null)
									{
										// The name match ignores case. If several name children
										// exist, the last one wins.
										if (string.Equals(item.Name, "name", StringComparison.InvariantCultureIgnoreCase))
										{
											parameterName = item.FirstChild.Value;
										}
									}
								}
							}

							if (uint.TryParse(xmlParam.Attributes.GetNamedItem("id").Value, out parameterID))
							{
								
								// A repeated ID overwrites the earlier name instead of throwing as
								// Add would.
								if (m_names.ContainsKey(parameterID))
								{
									m_names[parameterID] = parameterName;
								}
								else
								{
									m_names.Add(parameterID, parameterName);
								}
								
								AddLine("[" + parameterID + "]" + "[" + parameterName + "]");
							}
						}
				    }
				    catch (Exception ex)
				    {
						Console.WriteLine(ex.ToString());
					}
				    finally
				    {
						xmlDocument = null;
					}
				}
				break;
			
			// Starts a new discovery cycle whenever the server reports a runtime change.
			case (uint)EEveCommand.CmdRuntimeChange:
					sender.eve.QueryParametersUID();
				break;

			default:
				print_frame(iFrame);
				break;
		}
	}

	/// <summary>
	/// Builds a tab-separated plain row and a coloured rich-text row. Only the rich-text value is
	/// shortened to fit a 200-character budget.
	/// </summary>
	void print_frame(IFrame iFrame)
	{
		string strText = "";
		string strGui = "";

		string strTime = DateTime.Now.ToString();
		string strName = (m_names.ContainsKey(iFrame.parameterID)) ? m_names[iFrame.parameterID] : "";
		string strID = "";

		// IDs above 1010000 are shown as EEveCommand names. An undefined enum value prints as its
		// number. Lower IDs are printed as plain numbers.
		if (iFrame.parameterID > 1010000)
		{
			strID += ((EEveCommand)iFrame.parameterID).ToString();
		}
		else
		{
			strID += iFrame.parameterID;
		}
		
		string strScope = iFrame.scope.ToString();
		string strScopeRgb = "";

		// A scope outside these four cases leaves the colour code empty.
		switch (iFrame.scope)
		{
			case EProtocolDataFrameScope.Read:
				strScopeRgb = syvelinMathUtility.ColorToHex(ColorScopeRead);
				break;

			case EProtocolDataFrameScope.Response:
				strScopeRgb = syvelinMathUtility.ColorToHex(ColorScopeResponse);
				break;

			case EProtocolDataFrameScope.Write:
				strScopeRgb = syvelinMathUtility.ColorToHex(ColorScopeWrite);
				break;

			case EProtocolDataFrameScope.Physical:
				strScopeRgb = syvelinMathUtility.ColorToHex(ColorScopePhysical);
				break;
		}

		string strValueType = iFrame.typeValue.ToString();
		string strValue = iFrame.GetAsObject().ToString();
		
		// Binary payloads are printed byte by byte from the shared buffer, starting at
		// dataPtrIndex, e.g. "0x0A 0xFF ".
		if (iFrame.typeValue == EValue.BinaryData)
		{
			uint dataSize = iFrame.dataSize;
			strValue = "";
			for (uint i = 0; i < dataSize; i++)
			{
				strValue += string.Format("0x{0:X2} ", iFrame.bufferPtr[iFrame.dataPtrIndex + i]);
			}
		}


		int MAX_VIEW_RESOLUTION = 200;
		// Each fixed field counts its length plus 2 for its brackets. For example, fields of 19,
		// 5, 4, 8 and 6 characters give 52, which leaves 148 for the value.
		int currRowWidth = strTime.Length + 2 + strName.Length + 2 + strID.Length + 2 + strScope.Length + 2 + strValueType.Length + 2;
		int diffRowWidth = MAX_VIEW_RESOLUTION - currRowWidth;

		string strValueTooLong = strValue;

		// With 148 left, a value of 147 or more characters is cut to 143 characters plus " ...]".
		if ((strValue.Length + 2) > diffRowWidth)
		{
			strValueTooLong = strValue.Substring(0, diffRowWidth - 5) + " ...]";
		}

		strText = strTime + "\t" + strID + "\t" + strName + "\t" + strScope + "\t" + strValueType + "\t" + strValue;		
		strGui = "[<color=#" + syvelinMathUtility.ColorToHex(ColorDate) + ">" + strTime + "</color>]";
		strGui = strGui + "[<color=#" + syvelinMathUtility.ColorToHex(ColorParameterID) + ">" + strID + "</color>]";
		strGui = strGui + "[<color=#" + syvelinMathUtility.ColorToHex(ColorName) + ">" + strName + "</color>]";
		strGui = strGui + "[<color=#" + strScopeRgb + ">" + strScope + "</color>]";
		strGui = strGui + "[<color=#" + syvelinMathUtility.ColorToHex(ColorValueType) + ">" + strValueType + "</color>]";
		strGui = strGui + "[<color=#" + syvelinMathUtility.ColorToHex(ColorValue) + ">" + strValueTooLong + "</color>]";

		AddLine(strText, strGui);
	}

	/// <summary>
	/// Shows the state text. On Opened it cancels the error flash and hides the loader.
	/// </summary>
	void onInfo(IEveClientController sender, TcpClient.EState eState, string strInfo)
	{
		_loginLoader.setInfo(SetErrorOrInfoString(eState, sender.currentAddress));

		if (eState == TcpClient.EState.Opened)
		{
			this.StopCoroutine("co_DownloadSliderError");
			_loginLoader.item.isActive = false;
		}
	}

	/// <summary>
	/// Shows the error text and flashes the loader bar, first revealing it at 1 if it is hidden. A
	/// visible loader starts another flash. An Opened state cancels all flashes started by name and
	/// hides the loader.
	/// </summary>
	void onError(DriverEve sender, TcpClient.EType eType, TcpClient.EState eState, System.Object info)
	{
		_loginLoader.setInfo(SetErrorOrInfoString(eState, sender.connectionAddress));

		if (_loginLoader != null)
		{
			if (!_loginLoader.item.isActive)
			{
				_loginLoader.item.isActive = true;
				_loginLoader.Slider.SetValue(1f);
				
				this.StartCoroutine("co_DownloadSliderError");
			}
			else if (_loginLoader.item.isActive)
			{
				this.StartCoroutine("co_DownloadSliderError");
			}
		}

		if (eState == TcpClient.EState.Opened)
		{
			this.StopCoroutine("co_DownloadSliderError");
			_loginLoader.item.isActive = false;
		}
	}

	void onReconect(DriverEve sender)
	{
	}

	void onConnectedCallback(DriverEve sender, TcpClient.EState eState, System.Object info)
	{
	}

	/// <summary>
	/// Tints the slider for one second and then restores the colour saved at the start. Exceptions
	/// from a destroyed loader are ignored so the coroutine still finishes.
	/// </summary>
	IEnumerator co_DownloadSliderError()
	{
		Color32 c = new Color32();
		try
		{
			c = _loginLoader.Slider.filledAreaColor;
			_loginLoader.Slider.filledAreaColor = new Color32(255, 79, 0, 100); //Rosso arancio
		}
		catch (Exception)
		{

		}

		yield return new WaitForSeconds(1f);

		try
		{
			_loginLoader.Slider.filledAreaColor = c;
		}
		catch (Exception)
		{

		}

		yield return null;
	}

	/// <summary>
	/// Runs when the server database is ready. Setting isLogged stops auto-login when Start runs
	/// again after the monitor closes.
	/// </summary>
	void onSceneReady(DriverEve sender, string strDbFile, string strUser)
	{
		_loginLoader.setInfo("Loading ...");
		isLogged = true;

		if (_loginLoader != null)
		{
			if (_loginLoader.item.isActive)
			{
				_loginLoader.item.isActive = false;
			}
		}

		if (login != null)
		{
			Destroy(login.item.gameObject);
			login = null;
		}

    	BuildMonitorUI(sender.connectionAddress);
	}

	/// <summary>
	/// Shows the loader in the selection colour while the database downloads and mirrors the
	/// download percentage on the slider.
	/// </summary>
	void onSceneLoading(DriverEve sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDonwload)
	{
		_loginLoader.setInfo("Loading ...");
	    msUtility.SetHomeState( EEditMode.Normal );

		if (_loginLoader != null )
	    {
			if (!_loginLoader.item.isActive)
			{
				_loginLoader.item.isActive = true;
				_loginLoader.Slider.filledAreaColor = Gui.System.skin.eveSelectionColor;
			}

			if (_loginLoader.Slider.filledAreaColor != Gui.System.skin.eveSelectionColor)
			{
				_loginLoader.Slider.filledAreaColor = Gui.System.skin.eveSelectionColor;
			}

			// Sets the slider to the current download percentage.
			_loginLoader.Slider.SetValue(iDonwload.percentage);
		}
	}

	/// <summary>
	/// Returns EveClient component
	/// </summary>
	/// <returns>EveClient (Component)</returns>
    public syvelinEdenClient BuildEdenClient()
    {
        // A new static GameObject holds the client. Awake later reparents it next to this object.
        GameObject o = new GameObject("syvelinEdenClient");
        o.isStatic = true;
        return o.AddComponent<syvelinEdenClient>();
    }

	/// <summary>
	/// Returns an empty string for Closed, Opened and StreamError, so the loader text is cleared.
	/// Any state not listed gets the general error text. The ip is only added to ConnectionError.
	/// </summary>
	string SetErrorOrInfoString(TcpClient.EState eState, string ip = "")
	{
		string info = "";

		switch (eState)
		{
			case TcpClient.EState.AuthenticationFailed:
				info = "Authentication failed : please check credentials";
				break;

			case TcpClient.EState.CanNotReachTheHost:
				info = "Can not reach the host : please check your internet connection";
				break;

			case TcpClient.EState.ConnectionError:
				info = (ip != "")
					? "Connection error : can not reach the server " + ip
					: "Connection error : can not reach the server";
				break;

			case TcpClient.EState.MaxClientsReached:
				info = "Max clients reached";
				break;

			case TcpClient.EState.Closed:
				break;

			case TcpClient.EState.Opened:
				break;

			case TcpClient.EState.StreamError:
				break;

			default:
				info = "General error : please restart the application";
				break;
		}
		return info;
	}
	#endregion

	#region Monitor UI


	/// <summary>
	/// Clears any previous popup first. If one exists, that call also stops the driver and runs
	/// Start again.
	/// </summary>
	void BuildMonitorUI(string connectionName)
	{
        DestroyMonitorUI();

	    _monitorPopUp = msFactory.CreatePopUp();
	    _monitorPopUp.item.name = "_monitorPopUp";

        _monitorPopUp.iconTexture = null;
	    _monitorPopUp.iconColor = new Color32(0, 0, 0, 0);

	    _monitorPopUp.title = msUtility.Translate("Monitor " + connectionName);
	    _monitorPopUp.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
	    _monitorPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
	    _monitorPopUp.item.transform.localPosition = new Vector3(_monitorPopUp.item.transform.localPosition.x, _monitorPopUp.item.transform.localPosition.y, -0.005f);

	    // Resizes and recentres the popup when the screen changes, keeping the same depth.
	    _monitorPopUp.item.onScreenChangedCallback = delegate(float width, float height)
	    {
	        _monitorPopUp.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
	        _monitorPopUp.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
	        _monitorPopUp.item.transform.localPosition = new Vector3(_monitorPopUp.item.transform.localPosition.x, _monitorPopUp.item.transform.localPosition.y, -0.005f);
	    };

		// The popup holds only the monitor and is closed only by its back button.
		_monitorPopUp.oneItem = true;
		_monitorPopUp.closeOnClick = false;
	    // Going back closes the monitor and returns to a fresh login screen through
	    // DestroyMonitorUI.
	    _monitorPopUp.onClickBack = delegate (syvelinIGui3dEvePopUpProController sender)
	    {
	        DestroyMonitorUI();
	    };

        _monitor = msFactory.CreateMonitor();
        _monitor.item.name = "_monitor";
        _monitor.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
        _monitor.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

        // Pause and resume on the monitor suspend and resume the driver itself.
        _monitor.onPause = delegate (syvelinIGui3dEveMonitorProController sender)
        {
			m_eve.driver.Pause();
        };

        _monitor.onResume = delegate (syvelinIGui3dEveMonitorProController sender)
        {
			m_eve.driver.Resume();
        };

        _monitorPopUp.list.AddItem(_monitor, null, false);
        _monitorPopUp.Update();
    }

    /// <summary>
    /// Does nothing when no popup exists. Otherwise it stops the connection and rebuilds the login
    /// through Start, and auto-login is skipped because isLogged is already true.
    /// </summary>
    void DestroyMonitorUI()
    {
        if (_monitorPopUp != null)
        {
            _monitorPopUp.ClosePopUp(false);
            _monitorPopUp = null;
			
			//Restart the connection
	        m_eve.driver.Stop();
            Start();
        }
    }

	/// <summary>
	/// Writes the plain row as an info entry. Nothing is logged before the monitor exists, and rows
	/// of 0x3FFE characters or more are dropped.
	/// </summary>
	void AddLine(string strRow, string strGui = "")
	{
		if (_monitor != null)
		{
        	if (strRow.Length < 0x3FFE)
        	{
				_monitor.addLogToList(strRow, ELogType.Info);
        	}
		}
	}
	#endregion

	#region Create login

	void CreateLogin()
	{
		login = msFactory.CreateEveLogin();
		login.appVersion = eve_classic_version;
		login.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
		login.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

        login.item.onScreenChangedCallback += delegate (float w, float h)
		{
			login.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
			login.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		};

		#region Create pool loader
		_loginLoader = msFactory.CreateLoginLoader("_loginLoader");
		// The loader is a bottom-left bar, 0.6 of a row high, hidden until a connection starts. It
		// uses the no-blur layer.
		_loginLoader.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(0f) * 0.6f);
		_loginLoader.item.AlignToScreen(syvelinAlignUtility.EMode.BottomLeft);
		_loginLoader.item.transform.localPosition = new Vector3(_loginLoader.item.transform.localPosition.x, _loginLoader.item.transform.localPosition.y, -99f);
		_loginLoader.item.onScreenChangedCallback = delegate (float w, float h)
		{
			_loginLoader.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(0f) * 0.6f);
			_loginLoader.item.AlignToScreen(syvelinAlignUtility.EMode.BottomLeft);
			_loginLoader.item.transform.localPosition = new Vector3(_loginLoader.item.transform.localPosition.x, _loginLoader.item.transform.localPosition.y, -99f);
		};
		_loginLoader.item.isActive = false;
		_loginLoader.item.layer = Gui.System.mainGuiNoBlurLayerID;
		#endregion

		#region Login Event
		// Entering edit mode stops the connection and resets the loader, so editing accounts does
		// not compete with a running login.
		login.onEnterInEditMode = delegate (syvelinIGui3dEveLoginProController sender, LoginDataModel data)
		{
			//Stop connection
			m_eve.driver.Stop();
			_loginLoader.Slider.SetValue(0f);
			_loginLoader.setInfo("");
			_loginLoader.item.isActive = false;
		};

		// Stops any current session before starting a new one with the credentials from the form.
		login.onConnectLoginCallback = delegate (syvelinIGui3dEveLoginProController sender, LoginDataModel data)
		{
			m_eve.driver.Stop();

			_loginLoader.Slider.filledAreaColor = Gui.System.skin.eveFeedbackColor;
			_loginLoader.Slider.SetValue(100f);
			_loginLoader.item.isActive = true;

			m_eve.driver.Start(data.host, 18000, data.username, data.password);
			_loginLoader.setInfo("Loading ...");
		};

		login.onEditSetting = delegate (syvelinIGui3dEveLoginProController senders)
		{
			msUtility.showGfxMessage("Restart the application to apply new settings", msUtility.EMessaggeBoxLogType.Normal, null, TextAlignment.Center, false);
		};
		#endregion

		#region Set default data
		// Seeds the default accounts only when storage holds none.
		if (accounts.accounts.Count == 0)
		{
			foreach (var defaultAccount in accounts.defaultAccount)
			{
				accounts.AddStorage(defaultAccount);
			}
		}
		#endregion

		#region AutoLogin
		//AutoLogin
		if (accounts.favoriteAccounts.Count == 1 && this.pinValue == 0 && !isLogged)
		{
            #region EveClassic
            //EveClassic
            {
                m_eve.driver.Stop();
                _loginLoader.Slider.filledAreaColor = Gui.System.skin.eveFeedbackColor;
                _loginLoader.Slider.SetValue(100f);
                _loginLoader.setInfo("Loading ...");
                _loginLoader.item.isActive = true;
                m_eve.driver.Start(accounts.favoriteAccounts[0].host, 18000, accounts.favoriteAccounts[0].user, accounts.favoriteAccounts[0].password);
            }
            #endregion
        }
        #endregion
	}
	#endregion
}
