/*
 * Runs the Eden flow from login to scene. It fills the 3D login list from stored settings and
 * keeps the settings store in step with the list's add, change, remove and favorite events. It
 * also starts and stops the client connection. Init must run first, because it creates the login
 * view and the client object that the other methods use. Client driver events update the selected
 * login's status text; once the database is ready, a scene object is created and fed with refresh
 * and frame events. Logging out or stopping destroys the scene and shows the login view again.
 */
using System;
using UnityEngine;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;

/// <summary>
/// Holds at most one scene and one client at a time, both parented under the transform given to
/// Init.
/// </summary>
public class syvelinEdenSceneController : syvelinIEdenSceneController
{
	// GUI
	syvelinIGui3dLogin2Controller m_loginView;

	/// <summary>
	/// Set by login_load_from_db to the first favorite added, then reset to null unless exactly one
	/// favorite was stored; ConnectFirstFavoriteLogin reads it.
	/// </summary>
	syvelinIGui3dLogin2ItemController m_firstFavoriteLogin = null;
	/// <summary>
	/// False by default, so ConnectFirstFavoriteLogin does nothing until autoConnect is set.
	/// </summary>
	bool m_bAutoConnect = false;

	/// <summary>
	/// Parent transform for the login view, the client object and every scene object.
	/// </summary>
	Transform m_parent;

	syvelinEdenClient m_client = null;
	/// <summary>
	/// Null whenever no scene is built; the refresh and frame handlers check it, so events that
	/// arrive with no scene are dropped.
	/// </summary>
	syvelinEdenScenePlant m_scene = null;
	
	public syvelinIGui3dLogin2Controller login { get { return m_loginView; } }
	/// <summary>
	/// Reads through m_client, so this is only usable between Init and Term.
	/// </summary>
	public syvelinIEdenClientController client { get { return m_client.syvelinController; } }

	public bool autoConnect { get { return m_bAutoConnect; } set { m_bAutoConnect = value; } }
	/// <summary>
	/// Needs both autoConnect and a single stored favorite, otherwise it returns without
	/// connecting; a failure in LoginStart is logged, not rethrown.
	/// </summary>
	public void ConnectFirstFavoriteLogin()
	{
		try
		{
			if (m_bAutoConnect && m_firstFavoriteLogin != null)
			{
				// Sets beginAddress before LoginStart, just as login_onStart does, so both paths
				// start the client the same way.
				m_client.syvelinController.beginAddress = m_firstFavoriteLogin.properties.host;
				// Uses the same fixed port, 18000, as login_onStart, and passes the login's name
				// as the last argument.
				m_client.syvelinController.LoginStart(m_firstFavoriteLogin.properties.host, 18000, m_firstFavoriteLogin.properties.user, m_firstFavoriteLogin.properties.password, m_firstFavoriteLogin.properties.name);
			}
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}
	/// <summary>
	/// Builds a scene straight from a database file in the user data directory, with no connection,
	/// under the user name demomap; scene_create first replaces any scene that already exists.
	/// </summary>
	public void BuildDemoScene()
	{
		try
		{
			string strDataDirectory = syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar;
			scene_create(strDataDirectory + "0f69f3fa20a5ee314cef38e8845c9d675f0b78a9.eden", "demomap"); return;
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}
	public void Init(Transform oParent)
	{		
		try
		{
			m_parent = oParent;

			// The view is sized to login_width() wide and 2 units tall, then centred on screen.
			m_loginView = syvelinGui3dSystem.Create3dLogin2().syvelinController;
			m_loginView.item.gameObject.name = "m_loginView";
			m_loginView.item.transform.parent = m_parent;
			m_loginView.item.size = new Vector3(login_width(), 2, 0);
			m_loginView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			
			// Repeats the sizing on every screen change, so the view follows the current screen
			// dimensions.
			m_loginView.item.onScreenChangedCallback += (w, h) =>
			{
				m_loginView.item.size = new Vector3(login_width(), 2, 0);
				m_loginView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			};
			m_loginView.onAddCallback += login_onAddLogin;
			m_loginView.onRemoveCallback += login_onRemoveLogin;
			m_loginView.onChangedCallback += login_onChangeLogin;
			m_loginView.onFavoriteCallback += login_onFavorite;
			m_loginView.onStartLoginCallback += login_onStart;
			m_loginView.onStopLoginCallback += login_onStop;

			// Fills the view from stored logins; it runs before the client exists and never
			// touches m_client.
			login_load_from_db();

			{
				// Create GameObject
				GameObject goClient = new GameObject("m_client");
				goClient.isStatic = true;
				m_client = goClient.AddComponent<syvelinEdenClient>();
				m_client.gameObject.transform.parent = m_parent;
				m_client.gameObject.transform.localPosition = new Vector3(0, 0, -1);

				// Get the client controller
				syvelinIEdenClientController c = m_client.syvelinController;

				// Assign the event handler
				c.driver.onStartCallback += client_onStartCallback;
				c.driver.onStopCallback += client_onStopCallback;
				c.driver.onConnectedCallback += client_onConnectedCallback;
				c.driver.onDonwloadingDbCallback += client_onDonwloadingDbCallback;
				c.driver.onDbReadyCallback += client_onDbReadyCallback;
				c.driver.onRefreshCallback += client_onRefreshCallback;
				c.driver.onErrorCallback += client_onErrorCallback;
				c.driver.onFrameCallback += client_onFrameCallback;
				// The resume event reuses the refresh handler, so resuming refreshes the scene
				// values just as a refresh event does.
				c.driver.onResumeCallback += client_onRefreshCallback;
			}
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}		
	}
	/// <summary>
	/// Stops the login before destroying the scene, then removes the login view and client objects.
	/// Nothing here is wrapped in try/catch, so a failure reaches the caller; m_client is null
	/// afterwards.
	/// </summary>
	public void Term()
	{
		m_client.syvelinController.LoginStop();
		scene_destroy();

		GameObject.Destroy(m_loginView.item.gameObject);
		GameObject.Destroy(m_client.gameObject);

		m_client = null;
	}

	/// <summary>
	/// Uses the selected login's name as the client log prefix and shows a connecting status on its
	/// list item.
	/// </summary>
	void client_onStartCallback(syvelin.Eden.DriverEve sender)
	{
		if (m_loginView.currentLogin != null)
		{
			m_client.syvelinController.logPrefix = m_loginView.currentLogin.properties.name;
			m_loginView.currentLogin.slideItem.text.text = "Connecting...";
			m_loginView.currentLogin.slideItem.text.Update();
		}
	}
	void client_onStopCallback(syvelin.Eden.DriverEve sender)
	{
	}
	void client_onConnectedCallback(syvelin.Eden.DriverEve sender, syvelin.Eden.TcpClient.EState eState, System.Object info)
	{
	}
	/// <summary>
	/// percentage is treated as a fraction: 0.456 becomes (int)45.6 = 45, shown as "Loading 45 %".
	/// </summary>
	void client_onDonwloadingDbCallback(syvelin.Eden.DriverEve sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDonwload)
	{
		if (m_loginView.currentLogin != null)
		{
			m_loginView.currentLogin.slideItem.text.text = "Loading " + (int)(iDonwload.percentage * 100) + " %";
			m_loginView.currentLogin.slideItem.text.Update();
		}
	}
	/// <summary>
	/// Stores the resolved serial and address for the selected login, restores its item text and
	/// hides the login view. The scene is then built from the downloaded db file, even when no
	/// login is selected.
	/// </summary>
	void client_onDbReadyCallback(syvelin.Eden.DriverEve sender, string strDbFile, string strUser)
	{
		try
		{
			// Save Login Resolve
			if (m_loginView.currentLogin != null)
			{
				// Written before the scene is built, so the resolve entry is stored whatever
				// happens in scene_create.
				db_save_data(m_loginView.currentLogin.properties.name, m_client.syvelinController.driver.serial, m_client.syvelinController.driver.address, m_client.syvelinController.driver.port);

				// Change message on login item list
				m_loginView.currentLogin.slideItem.text.text = "Building Scene...";
				// Right after this, the status is replaced by the login name in the same call, so
				// the item ends up showing its name.
				m_loginView.currentLogin.slideItem.text.Update();

				// switch to play
				// replace by doc name
				m_loginView.currentLogin.slideItem.text.text = m_loginView.currentLogin.properties.name;
				m_loginView.currentLogin.slideItem.text.Update();

				// hide login view
				m_loginView.item.isActive = false;
			}

			scene_create(strDbFile, strUser);
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}
	/// <summary>
	/// Also subscribed to the resume event; does nothing when no scene exists.
	/// </summary>
	void client_onRefreshCallback(syvelin.Eden.DriverEve sender)
	{
		if (m_scene != null)
		{
			m_scene.syvelinController.RefreshValues();
		}
	}
	void client_onErrorCallback(syvelin.Eden.DriverEve sender, syvelin.Eden.TcpClient.EType eType, syvelin.Eden.TcpClient.EState eState, System.Object info)
	{
	}
	/// <summary>
	/// Forwards each incoming frame to the current scene; exceptions from dispatch are logged, so
	/// one bad frame does not stop later ones.
	/// </summary>
	void client_onFrameCallback(syvelin.Eden.DriverEve sender, syvelin.Eden.IFrame iFrame)
	{
		try
		{
			if (m_scene != null)
			{
				m_scene.syvelinController.DispatchData(iFrame);
			}
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}

	/// <summary>
	/// Destroys any previous scene so only one exists, and names the new object after the user. It
	/// attaches the build and logout handlers before StartBuild, so events raised during the build
	/// reach them, then builds with the client controller.
	/// </summary>
	void scene_create(string strDbPath, string strUserName = "unknown")
	{
		try
		{
			scene_destroy();

			// Create GameObject
			GameObject goScene = new GameObject("m_scene_" + strUserName);
			goScene.transform.parent = m_parent;
			m_scene = goScene.AddComponent<syvelinEdenScenePlant>();

			// Get the scene controller
			syvelinIEdenScenePlantController c = m_scene.syvelinController;

			// Assign the event handler
			c.onStartBuildCallback += scene_onStartBuild;
			c.onEndBuildCallback += scene_onEndBuild;
			c.onLogoutCallback += scene_onLogout;

			// Build the scene 
			c.StartBuild(m_client.syvelinController, strDbPath, strUserName);
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}
	/// <summary>
	/// Restores the main camera background from the skin and removes the scene, then sets m_scene
	/// to null so the handlers stop dispatching. It does nothing when no scene exists, so callers
	/// can invoke it unconditionally.
	/// </summary>
	void scene_destroy()
	{
		try
		{
			if (m_scene != null)
			{
				var gui = syvelin.Unity.Gui.System.mainCamera;
				gui.background.backgroundColor = syvelinGui3dSystem.skin.backgroundColor;
				gui.background.imageColor = syvelinGui3dSystem.skin.backgroundSceneColor;
				gui.background.image = syvelinGui3dSystem.skin.backgroundSceneTexture;
				// Deactivating first hides the scene at once, while Destroy waits Time.deltaTime
				// seconds.
				m_scene.gameObject.SetActive(false);
				GameObject.Destroy(m_scene.gameObject, Time.deltaTime);
				m_scene = null;
			}
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}

	/// <summary>
	/// Shows the login view again and re-lays it out, since login_width depends on the current
	/// screen size, then stops the client and removes the scene.
	/// </summary>
	void scene_onLogout(syvelinIEdenScenePlantController scene)
	{
		m_loginView.item.isActive = true;

		m_loginView.item.size = new Vector3(login_width(), 2, 0);
		m_loginView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		m_loginView.Update();

		syvelinGui3dSystem.HideModalRegion();

		try
		{
			m_client.syvelinController.LoginStop();
			scene_destroy();
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}
	void scene_onStartBuild(syvelinIEdenScenePlantController scene)
	{
	}
	/// <summary>
	/// Hides the login view, the modal region and the message box, then refreshes the scene values
	/// once after building.
	/// </summary>
	void scene_onEndBuild(syvelinIEdenScenePlantController scene)
	{
		m_loginView.item.isActive = false;
		syvelinGui3dSystem.HideModalRegion();
		syvelinGui3dSystem.HideMessageBox(false);
		scene.RefreshValues();
	}

	/// <summary>
	/// Builds a small JSON string by concatenation: serial S, ip h and port 18000 give
	/// {"serial":"S","ip":"h:18000"}. It is stored under the login name.
	/// </summary>
	void db_save_data(string name, string serial, string ip, ushort port)
	{
		try
		{
			string str = "{\"serial\":\"" + serial + "\",\"ip\":\"" + ip + ":" + port + "\"}";
			syvelin.Storage.Data.Setting.LoginResolve o = new syvelin.Storage.Data.Setting.LoginResolve();
			o.NAME = name;
			o.DATA = str;
			syvelin.Storage.Data.Setting.SaveLoginResolve(o);
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}

	/// <summary>
	/// Upper bound, in world units, for the login view's width.
	/// </summary>
	const float login_width_max = 1.5f;
	/// <summary>
	/// Starts from the world x of the shorter screen side, doubled, and uses the cap instead on
	/// desktop. When bView is true (the default), worldViewDelta.x replaces both. The result is
	/// clamped to 1.5: a delta of 2.2 gives 1.5, and 1.2 gives 1.2.
	/// </summary>
	float login_width(bool bView = true)
	{
		float fWidth = login_width_max;
		{
			int nMinWH = Mathf.Min(UnityEngine.Screen.width, UnityEngine.Screen.height);
			fWidth = syvelin.Unity.Gui.System.mainCamera.camera.ScreenToWorldPoint(new Vector3(nMinWH, 0)).x * 2;
			if (syvelin.Unity.syvelinSystem.type == DeviceType.Desktop)
			{
				fWidth = login_width_max;
			}
			
			// We must use the delta
			if (bView)
			{
				fWidth = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x;
			}

			if (fWidth > login_width_max)
			{
				fWidth = login_width_max;
			}
		}
		return fWidth;
	}
	/// <summary>
	/// Hides the login view only while a scene exists.
	/// </summary>
	void login_modal_lost_focus()
	{
		if (m_scene != null)
		{
			m_loginView.item.isActive = false;
		}
	}

	/// <summary>
	/// Splits stored logins into favorite and other groups keyed by NAME and sorts each group by
	/// name. Favorites are added first, each styled from its resources entry when one exists.
	/// </summary>
	void login_load_from_db()
	{
		try
		{
			System.Collections.Generic.List<syvelin.Storage.Data.Setting.Login> cLoginList = syvelin.Storage.Data.Setting.LoadAllLogins();
			System.Collections.Generic.List<syvelin.Storage.Data.Setting.LoginResources> cResourcesList = syvelin.Storage.Data.Setting.LoadAllLoginsResources();

			System.Collections.Generic.List<string> cFavoriteList = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> cNotFavoriteList = new System.Collections.Generic.List<string>();

			System.Collections.Generic.Dictionary<string, syvelin.Storage.Data.Setting.Login> cFavorite = new System.Collections.Generic.Dictionary<string, syvelin.Storage.Data.Setting.Login>();
			System.Collections.Generic.Dictionary<string, syvelin.Storage.Data.Setting.Login> cNotFavorite = new System.Collections.Generic.Dictionary<string, syvelin.Storage.Data.Setting.Login>();
			System.Collections.Generic.Dictionary<string, syvelin.Storage.Data.Setting.LoginResources> cResources = new System.Collections.Generic.Dictionary<string, syvelin.Storage.Data.Setting.LoginResources>();

			// With no stored logins it adds one built-in demo favorite, then throws a NoError
			// exception to leave through the catch, which logs it. m_firstFavoriteLogin stays null
			// in that case.
			if (cLoginList.Count == 0)
			{
				// Create default demo
				syvelinLogin2ItemProperties vi = new syvelinLogin2ItemProperties();
				vi.name = "Live Demo";
				vi.host = "demo.server.example";
				vi.user = "demomap";
				vi.password = "<demo-password>";
				vi.favorite = true;
				vi.color = Color.white;
				vi.nameColor = Color.white;
				vi.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
				m_loginView.AddLogin(vi);

				throw new syvelinException(syvelin.EError.NoError, "Live Demo!");
			}

			for (int index = 0; index < cLoginList.Count; index++)
			{
				syvelin.Storage.Data.Setting.Login db = cLoginList[index];
				syvelinLogin2ItemProperties vi = new syvelinLogin2ItemProperties();
				if (db.FAVORITE > 0)
				{
					// Dictionary.Add throws on a duplicate NAME; loading then stops at that point
					// through the catch.
					cFavorite.Add(db.NAME, db);
					cFavoriteList.Add(db.NAME);
				}
				else
				{
					cNotFavorite.Add(db.NAME, db);
					cNotFavoriteList.Add(db.NAME);
				}
			}
			for (int index = 0; index < cResourcesList.Count; index++)
			{
				syvelin.Storage.Data.Setting.LoginResources db = cResourcesList[index];
				cResources.Add(db.NAME, db);
			}

			// Sort both lists
			cFavoriteList.Sort();
			cNotFavoriteList.Sort();

			// Add favority first
			for (int index = 0; index < cFavoriteList.Count; index++)
			{
				syvelin.Storage.Data.Setting.Login db = cFavorite[cFavoriteList[index]];

				// Default
				Color colorBackground = syvelinMathUtility.CreateRandomColor(false); colorBackground.a = 1.0f;
				// Logins without a resources entry therefore get white for both the color and the
				// name color.
				colorBackground = Color.white;

				syvelinLogin2ItemProperties vi = new syvelinLogin2ItemProperties();
				vi.name = db.NAME;
				vi.host = db.HOST;
				vi.user = db.USER;
				vi.password = db.PASSWORD;
				vi.favorite = db.FAVORITE > 0 ? true : false;
				syvelinIGui3dLogin2ItemController controller;

				if (cResources.ContainsKey(db.NAME))
				{
					syvelin.Storage.Data.Setting.LoginResources custom = cResources[db.NAME];
					vi.color = syvelinMathUtility.ColorFromHex(custom.COLOR);
					vi.nameColor = syvelinMathUtility.ColorFromHex(custom.COLORNAME);

					// A null or empty texture falls back to the skin's scene texture; otherwise
					// LoadImage decodes the bytes and resizes the 0x0 texture to fit the image.
					if (custom.TEXTURE == null)
					{
						vi.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
					}
					else if (custom.TEXTURE.Length > 0)
					{
						vi.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
						vi.texture.LoadImage(custom.TEXTURE);
					}
					else
					{
						vi.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
					}
				}
				else
				{
					vi.color = colorBackground;
					vi.nameColor = colorBackground;

					vi.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
				}

				controller = m_loginView.AddLogin(vi);
				// Only the first favorite in sorted order is kept as the auto-connect candidate.
				if (m_firstFavoriteLogin == null)
				{
					m_firstFavoriteLogin = controller;
				}
			}

			// Auto connect only when there is exactly one favorite
			if (cFavoriteList.Count != 1)
			{
				m_firstFavoriteLogin = null;
			}

			// Add not favority after
			for (int index = 0; index < cNotFavoriteList.Count; index++)
			{
				syvelin.Storage.Data.Setting.Login db = cNotFavorite[cNotFavoriteList[index]];

				// Default
				Color colorBackground = syvelinMathUtility.CreateRandomColor(false); colorBackground.a = 1.0f;
				colorBackground = Color.white;

				syvelinLogin2ItemProperties vi = new syvelinLogin2ItemProperties();
				vi.name = db.NAME;
				vi.host = db.HOST;
				vi.user = db.USER;
				vi.password = db.PASSWORD;
				vi.favorite = db.FAVORITE > 0 ? true : false;
							
				if (cResources.ContainsKey(db.NAME))
				{
					syvelin.Storage.Data.Setting.LoginResources custom = cResources[db.NAME];
					vi.color = syvelinMathUtility.ColorFromHex(custom.COLOR);
					vi.nameColor = syvelinMathUtility.ColorFromHex(custom.COLORNAME);

					if(custom.TEXTURE == null)
					{
						vi.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
					}
					else if (custom.TEXTURE.Length > 0)
					{
						vi.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
						vi.texture.LoadImage(custom.TEXTURE);
					}
					else
					{
						vi.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
					}
				}
				else
				{
					vi.color = colorBackground;
					vi.nameColor = colorBackground;					
					vi.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
				}

				// Non-favorites never become the auto-connect candidate.
				m_loginView.AddLogin(vi);
			}

			// Clean
			cFavoriteList.Clear(); cFavorite.Clear();
			cNotFavoriteList.Clear(); cNotFavorite.Clear();
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}		
	}

	/// <summary>
	/// Stores the new login and its resources, taking the favorite flag from the favorite toggle's
	/// selection. PNG bytes are saved only for a custom texture, so the skin texture is stored as
	/// null and restored from the skin on load.
	/// </summary>
	void login_onAddLogin(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
	{
		try
		{
			syvelin.Storage.Data.Setting.Login db = new syvelin.Storage.Data.Setting.Login();
			db.FAVORITE = item.favoriteItem.selected ? (1) : (0);
			db.NAME = item.properties.name;
			db.HOST = item.properties.host;
			db.USER = item.properties.user;
			db.PASSWORD = item.properties.password;
			syvelin.Storage.Data.Setting.SaveLogin(db, false);

			syvelin.Storage.Data.Setting.LoginResources dbCustom = new syvelin.Storage.Data.Setting.LoginResources();
			dbCustom.NAME = item.properties.name;
			dbCustom.COLOR = syvelinMathUtility.ColorToHex(item.properties.color);
			dbCustom.COLORNAME = syvelinMathUtility.ColorToHex(item.properties.nameColor);
			dbCustom.TEXTURE = null;
			if (item.properties.texture != syvelinGui3dSystem.skin.backgroundSceneTexture && item.properties.texture != null)
			{
				dbCustom.TEXTURE = item.properties.texture.EncodeToPNG();
			}
			syvelin.Storage.Data.Setting.SaveLoginResources(dbCustom);
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}

	/// <summary>
	/// Deletes all three records under the old name before saving under the new one, so a rename
	/// leaves no stale entries. The resolve record is not rewritten here; it is written again on
	/// the next db ready.
	/// </summary>
	void login_onChangeLogin(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item, syvelinLogin2ItemProperties oldProperties)
	{
		try
		{
			syvelin.Storage.Data.Setting.DeleteLogin(oldProperties.name);
			syvelin.Storage.Data.Setting.DeleteLoginResources(oldProperties.name);
			syvelin.Storage.Data.Setting.DeleteLoginResolve(oldProperties.name);

			syvelin.Storage.Data.Setting.Login db = new syvelin.Storage.Data.Setting.Login();
			db.FAVORITE = item.favoriteItem.selected ? (1) : (0);
			db.NAME = item.properties.name;
			db.HOST = item.properties.host;
			db.USER = item.properties.user;
			db.PASSWORD = item.properties.password;
			syvelin.Storage.Data.Setting.SaveLogin(db, false);

			syvelin.Storage.Data.Setting.LoginResources dbCustom = new syvelin.Storage.Data.Setting.LoginResources();
			dbCustom.NAME = item.properties.name;
			dbCustom.COLOR = syvelinMathUtility.ColorToHex(item.properties.color);
			dbCustom.COLORNAME = syvelinMathUtility.ColorToHex(item.properties.nameColor);
			dbCustom.TEXTURE = null;
			if (item.properties.texture != syvelinGui3dSystem.skin.backgroundSceneTexture && item.properties.texture != null)
			{
				dbCustom.TEXTURE = item.properties.texture.EncodeToPNG();
			}
			syvelin.Storage.Data.Setting.SaveLoginResources(dbCustom);

		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}

	/// <summary>
	/// Removes the login, its resources and its resolve record, all keyed by name.
	/// </summary>
	void login_onRemoveLogin(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
	{
		try
		{
			syvelin.Storage.Data.Setting.DeleteLogin(item.properties.name);
			syvelin.Storage.Data.Setting.DeleteLoginResources(item.properties.name);
			syvelin.Storage.Data.Setting.DeleteLoginResolve(item.properties.name);
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}
	/// <summary>
	/// Unlike add and change, this reads properties.favorite rather than the toggle's selection.
	/// </summary>
	void login_onFavorite(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item )
	{
		try
		{
			syvelin.Storage.Data.Setting.SetFavoriteLogin(item.properties.name, item.properties.favorite);
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
	}
	/// <summary>
	/// Starts the login with the item's host at port 18000; progress then comes back through the
	/// client_ callbacks.
	/// </summary>
	void login_onStart(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
	{
		try
		{
			m_client.syvelinController.beginAddress = item.properties.host;
			m_client.syvelinController.LoginStart(item.properties.host, 18000, item.properties.user, item.properties.password, item.properties.name);
		}
		catch(System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}
		return;
	}
	/// <summary>
	/// item may be null; when it is not, its text goes back to the login name before the client is
	/// stopped and the scene removed.
	/// </summary>
	void login_onStop(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
	{
		try
		{
			if (item != null)
			{
				item.slideItem.text.text = item.properties.name;
				item.slideItem.text.Update();
			}
			m_client.syvelinController.LoginStop();
			scene_destroy();
		}
		catch (System.Exception e)
		{
			syvelin.Console.WriteLine(e);
		}		
	}
}
