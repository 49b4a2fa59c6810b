/*
 * Builds and runs an interactive plant-control scene from a stored project. co_build reads the
 * project JSON for one user, creates a vertical dock of menu items, a tab list per item, a
 * background per tab and one control per placed component; Update advances it one step per call.
 * Created controls are indexed by parameter ID, so DispatchData can route incoming frames to them
 * and RefreshValues can query each ID. A navigator position (tab x, dock y) is kept in step across
 * user selection, swipes, goto buttons and server frames. Init must run before StartBuild, because
 * teardown and layout use the cross button and parent it creates.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using fastJSON;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;
using syvelin.Storage;
using Console = syvelin.Console;
using syvelinTimerWeekCollection = syvelin.Eden.SceneWeekTimerCollection;
using syvelinTimerWeekCollectionCalendar = syvelin.Eden.SceneWeekTimerCollectionCalendar;

/// <summary>
/// One instance owns the whole scene: the dock, its tab lists, the cached textures and the
/// parameter routing tables. The static currentInstance points at the last instance whose Init ran,
/// until that instance's Term clears it.
/// </summary>
public class syvelinEdenScenePlantController : syvelinIEdenScenePlantController
{
    /// <summary>
    /// Database path and user name passed to StartBuild. co_build loads the project, every image
    /// and the matching user entry from them, and the user name must match a project user exactly
    /// or the build ends.
    /// </summary>
    private string   m_dbPath     = "";
    private string   m_userName   = "";

    /// <summary>
    /// Texture cache keyed by resource path, filled during the build so an image sheet shared by
    /// many icons is decoded once. An entry can hold null when an optional selected-state image did
    /// not load, which stops it being looked up again. destroy_resources destroys every cached
    /// texture and clears the map.
    /// </summary>
    private Dictionary<string, Texture2D>             m_mapTextures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Frame routing table from parameter ID to every controller bound to it. Several controllers
    /// can share one ID, for example when the same component is placed on two maps, so each value
    /// is a list and all of them receive the frame.
    /// </summary>
    private Dictionary<uint, List<syvelinIEdenParameterController>> m_edenParameters = new Dictionary<uint, List<syvelinIEdenParameterController>>();
    /// <summary>
    /// Visibility and interactivity routing: the ID of a driving parameter maps to the GUIs whose
    /// hide mode or interactive mode is Logic on that parameter. DispatchData hands each of them
    /// the decoded value of every frame carrying that ID.
    /// </summary>
    private Dictionary<uint, List<syvelinIEdenConponentGui>> m_edenGuis              = new Dictionary<uint, List<syvelinIEdenConponentGui>>();
    /// <summary>
    /// Distinct parameter IDs in the order they were first registered. RefreshValues queries each
    /// one once, however many controllers share it, so this list and the keys of m_edenParameters
    /// hold the same IDs.
    /// </summary>
    private List<uint>                                         m_edenSids       = new List<uint>();

    /// <summary>
    /// Last mode passed to SetStateMode. on_screen_change applies it again after the layout
    /// changes, so the REC overlay follows the cross button to its new position.
    /// </summary>
    private string m_state = "normal";
    /// <summary>
    /// Set by Init and cleared by Term only when it still points at this instance, so terminating
    /// an older instance leaves a newer one reachable.
    /// </summary>
    private static syvelinIEdenScenePlantController _currentInstance = null;

    private syvelinIEdenClientController           m_client;
    private Transform                          m_parent;
    private syvelinIIBeaconReceiverController      m_oIBeaconReceiver;
    /// <summary>
    /// Vertical list of menu items on the left or right edge. It is null before scene_begin and
    /// after scene_destroy, and scene_set_navigator does nothing while it is null.
    /// </summary>
    private syvelinGui3dList                       m_mainDock;
    /// <summary>
    /// True places the dock on the right edge, false on the left; taken from the user's
    /// flipLeftBar.
    /// </summary>
    private bool                               m_mainDockFlip;
    /// <summary>
    /// True places the tab bar at the bottom, false at the top; taken from flipTopBar. The dock and
    /// cross button swap their vertical order to match.
    /// </summary>
    private bool                               m_tabFlip;
    private float                              m_mainPixelSize;
    private float                              m_tabPixelSize;
    /// <summary>
    /// Tab list currently shown. Only this list is active; the others stay inactive until their
    /// dock item is chosen by click, swipe, goto or a server frame.
    /// </summary>
    private syvelinGui3dTabList                    m_currentTab;
    /// <summary>
    /// Scene background texture chosen in co_build. scene_update_camera_background shows it again
    /// whenever the selected tab content is transparent.
    /// </summary>
    private Texture2D                          m_textureBackground;
    /// <summary>
    /// Turns drag begin, move and end data into swipes; on_gesture_broadcast maps each swipe to a
    /// one-step navigator move.
    /// </summary>
    private syvelinGestureCallbacks                m_gestureCallbacks;
    /// <summary>
    /// Receives drag events and forwards them to the gesture parser in the order they arrive.
    /// </summary>
    private syvelinSelectionCallbacks              m_selectionBroadcastCallbacks;
    /// <summary>
    /// Corner button sized dock width by tab-bar height. Clicking it shows the connection info
    /// panel, and record mode disables it under the REC overlay.
    /// </summary>
    private syvelinIGui3dButtonProController       m_crossButton;
    /// <summary>
    /// Created for a project component of type shell. Its uid addresses the navigator_change
    /// messages, and destroy_resources detaches its callbacks before dropping it.
    /// </summary>
    private EdenLogicShellCallback             m_logicShellCallback;

    /// <summary>
    /// Dock and tab-bar tint. Init sets its alpha to 0, and co_build replaces it with barColor plus
    /// the barAlpha hex digits when the user defines a bar colour.
    /// </summary>
    private Color   m_mainDockColor       = new Color(1f, 1f, 1f, 0.1f);
    /// <summary>
    /// Dock size in world units: x is the width from leftBar over the canvas width, y is recomputed
    /// in update_main_dock_transform as 2 minus the tab-bar height.
    /// </summary>
    private Vector3 m_mainDockSize        = new Vector3(0.3f, 2f, 0f);
    private float   m_mainDockFontScale   = 1f;
    /// <summary>
    /// False when the user's leftBar is 0; the dock is then moved off screen by its width and its
    /// width is given back to the tab area.
    /// </summary>
    private bool    m_mainDockVisible     = true;
    private float   m_unselectedAlpha     = 1f;
    private float   m_selectedAlpha       = 1f;
    /// <summary>
    /// Tab-bar size; only y is used for layout, set from topBar over the canvas height.
    /// </summary>
    private Vector3 m_tabsSize            = new Vector3(1f, 0.3f, 0f);
    private float   m_tabFontScale        = 1f;
    private bool    m_tabVisible          = true;
    /// <summary>
    /// Navigator position: x is the selected tab index and y the selected dock index, -1 meaning
    /// none. scene_begin resets it to -1, so the first scene_set_navigator(0, 0) after a build is
    /// not skipped as unchanged.
    /// </summary>
    private Vector3 m_navigatorPosition   = new Vector3(-1f, -1f, -1f);
    /// <summary>
    /// Maps a dock item's GameObject to the tab list it opens; this key is what a dock click or a
    /// dock selection reports.
    /// </summary>
    private Dictionary<GameObject, syvelinGui3dTabList>  m_mapTabs            = new Dictionary<GameObject, syvelinGui3dTabList>();
    /// <summary>
    /// Maps a tab background item to its floating image child, so the image can be refitted when
    /// the background is resized.
    /// </summary>
    private Dictionary<syvelinIGui3dItem, syvelinIGui3dItem> m_mapBackgroundImage = new Dictionary<syvelinIGui3dItem, syvelinIGui3dItem>();
    /// <summary>
    /// Design canvas size in pixels from the user's canvas w and h. Together with
    /// m_canvasTabContent it converts component pixel positions and sizes to world units.
    /// </summary>
    private Vector2 m_canvasPixelSize     = Vector2.zero;
    private float   m_canvasAspect        = 1f;
    /// <summary>
    /// World-space size of the design canvas inside a tab, computed in scene_begin so it fits the
    /// area left free by the visible dock and tab bar.
    /// </summary>
    private Vector2 m_canvasTabContent    = Vector2.zero;
    /// <summary>
    /// False while scene_set_navigator changes the selection, so navigator callbacks raised by
    /// those changes report bUser = false and a position received from the server is not sent back
    /// to it.
    /// </summary>
    private bool    m_update_navigator_from_user = true;
    /// <summary>
    /// Gap in world units added after each tab so neighbouring tabs do not touch.
    /// </summary>
    private float   m_tab_space_length    = 0.05f;
    private Color   m_userZoneColor       = new Color(0.3f, 0f, 0f, 1f);
    /// <summary>
    /// Week timers found among the project components. When any exist, each switch gets its own
    /// collection built from this one and bound to its parameter, and the calendar widget is built
    /// from it.
    /// </summary>
    private syvelinTimerWeekCollection m_timers   = new syvelinTimerWeekCollection();
    /// <summary>
    /// Recorder shared by the controls that record user actions; switches, locks, sliders, tuners
    /// and several other types receive it.
    /// </summary>
    private syvelinRecorder            m_recorder = new syvelinRecorder();

    
    // ECCO I CALLBACKS PER AGGANCIARE IL MIO PROGRETTO
    public delegate void PtrOnNavigatorChangeCallback(syvelinIEdenScenePlantController scene, bool bUser, int x, int y);
    /// <summary>
    /// Raised at the end of scene_begin, after the dock exists and before any item is added to it.
    /// </summary>
    public delegate void PtrOnStartBuildCallback(syvelinIEdenScenePlantController scene);
    /// <summary>
    /// Raised by scene_end after every dock item, tab and component is built and before the
    /// navigator moves to (0, 0).
    /// </summary>
    public delegate void PtrOnEndBuildCallback(syvelinIEdenScenePlantController scene);
    public delegate void PtrOnDestroyCallback(syvelinIEdenScenePlantController scene);
    /// <summary>
    /// Raised when the logout dock item is clicked.
    /// </summary>
    public delegate void PtrOnLogoutCallback(syvelinIEdenScenePlantController scene);
    
    /// <summary>
    /// Last initialised instance, or null after its Term.
    /// </summary>
    public static syvelinIEdenScenePlantController currentInstance { get { return _currentInstance; } }

    /// <summary>
    /// Parameter IDs through which the navigator position is exchanged with the server: frames on
    /// them move the selection, and user moves are sent back on each of them.
    /// </summary>
    private List<uint>  m_uiNavigatorEdenSids = new List<uint>();
    /// <summary>
    /// Opening of a JSON object listing each dock item's tab count by 1-based dock index, for
    /// example {"1":"3","2":"2", for two items with three and two tabs. Each message appends "y"
    /// and "x" fields and the closing brace.
    /// </summary>
    private string      m_navigatorRanges     = "";
    /// <summary>
    /// Raised by scene_update_navigator when the dock or tab index changes. x is the tab index and
    /// y the dock index, both 0-based, and bUser separates a user selection from a programmatic
    /// one.
    /// </summary>
    public PtrOnNavigatorChangeCallback onNavigatorChangeCallback { get { return m_onNavigatorChangeCallback; } set { m_onNavigatorChangeCallback = value; } }
    public PtrOnStartBuildCallback onStartBuildCallback { get { return m_onStartBuildCallback; } set { m_onStartBuildCallback = value; } }
    public PtrOnEndBuildCallback onEndBuildCallback { get { return m_onEndBuildCallback; } set { m_onEndBuildCallback = value; } }
    public PtrOnDestroyCallback onDestroyCallback { get { return m_onDestroyCallback; } set { m_onDestroyCallback = value; } }
    public PtrOnLogoutCallback onLogoutCallback { get { return m_onLogoutCallback; } set { m_onLogoutCallback = value; } }
        
    /// <summary>
    /// Starts empty; co_build adds on_navigator_change to it when navigator parameters exist, so an
    /// owner's handler and that sender can both be attached.
    /// </summary>
    private PtrOnNavigatorChangeCallback m_onNavigatorChangeCallback = null;
    private PtrOnStartBuildCallback      m_onStartBuildCallback      = null;
    private PtrOnEndBuildCallback        m_onEndBuildCallback        = null;
    private PtrOnDestroyCallback         m_onDestroyCallback         = null;
    private PtrOnLogoutCallback          m_onLogoutCallback          = null;

    /// <summary>
    /// Tears down any previous scene, stores the build inputs and starts co_build. The first
    /// MoveNext runs synchronously up to the first yield, and Update drives the rest one step per
    /// call. Errors are logged, not thrown.
    /// </summary>
    public void StartBuild(syvelinIEdenClientController client, string strDbPath, string strUser )
    {
        try
        {
            // StopBuild first, so a second StartBuild does not add a new dock and tables on top of
            // the old scene's objects and routing.
            StopBuild();
            m_client   = client;
            m_dbPath   = strDbPath;
            m_userName = strUser;
            m_coroutine = co_build();
            m_coroutine.MoveNext();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return;
        }
    }

    /// <summary>
    /// Dropping the enumerator stops the build at whatever step it reached; destroy_resources then
    /// removes everything built so far and resets the shared settings.
    /// </summary>
    public void StopBuild()
    {
        try
        {
            m_coroutine = null;
            destroy_resources();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return;
        }
    }

    /// <summary>
    /// Routes one incoming frame. System message and runtime-change frames are handled first, then
    /// the frame goes to every controller and GUI registered under its parameter ID, and last a
    /// navigator frame moves the selection. The checks are independent, so one frame can reach
    /// several of these paths.
    /// </summary>
    public void DispatchData(syvelin.Eden.IFrame iFrame)
    {
        try
        {
            uint frameID = iFrame.parameterID;
            if (frameID == (uint)EEveCommand.CmdEdenMessage)
            {
                if (iFrame.typeValue == EValue.CharString)
                {
				    // The message is XML whose first node carries a numeric level attribute and
				    // holds the message text as its first child.
				    System.Xml.XmlDocument oXml = new System.Xml.XmlDocument();
				    // With no resolver the document does not fetch external resources while it
				    // loads.
				    oXml.XmlResolver = null;
				    try
				    {
					    oXml.LoadXml(iFrame.GetAsString());
					    XmlNode xmlNodePriority = oXml.FirstChild;
					    if (xmlNodePriority != null)
					    {	
						    // A missing level attribute or a non-numeric value throws here and is
						    // caught below, dropping the message.
						    int iLevel = Int32.Parse(xmlNodePriority.Attributes["level"].Value);
						    string strValue  =  xmlNodePriority.FirstChild.Value;
						    
						    EPriorityLevel ePriorityLevel = (EPriorityLevel)iLevel;

						    // Only the alert level opens a box; messages at other levels are
						    // parsed and ignored.
						    if (ePriorityLevel == EPriorityLevel.Level_Alert )
						    {
						    syvelinIGui3dMessageBoxProController ctrl = syvelinGui3dSystem.Create3dMessageBoxPro().syvelinController;
                            ctrl.message = strValue;
                            // Only the first button, labelled OK, is enabled; the other three are
                            // hidden.
                            ctrl.SetButtons(true, "OK", false, "1", false, "2", false, "3");
                            ctrl.ExpandFromText();
                            ctrl.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                            ctrl.Update();
                            ctrl.item.Show(true, true, 0);
                            // Pressing OK destroys the box and sets timeScale back to 1.
                            ctrl.onButtonCallback = (sender) =>
                            {
                                GameObject.Destroy(sender.item.gameObject);
                                Time.timeScale = 1.0f;
                            };
                            // timeScale 0 freezes time-based updates until the alert is dismissed.
                            Time.timeScale = 0;
						    }
					    }
				    }
				    catch (Exception e)
				    {
					    Console.WriteLine( e );
				    }
				    oXml = null;
                }
            }
            else if (frameID == (uint)EEveCommand.CmdRuntimeChange)
            {
                // Runtime-change frames are handled here and still pass through the tables below.
                on_runtime_change(iFrame);
            }

            // Controllers bound to this ID receive the whole frame and decode it themselves.
            if (m_edenParameters.ContainsKey(frameID))
            {
                foreach (syvelinIEdenParameterController pidController in m_edenParameters[frameID])
                {
                    pidController.onDataCallback(iFrame);
                }
            }

            // GUIs that use this ID to decide visibility or interactivity get the decoded value; a
            // GUI without a view callback is skipped.
            if (m_edenGuis.ContainsKey(frameID))
            {
                foreach (syvelinIEdenConponentGui ecgp in m_edenGuis[frameID])
                {
                    if ( ecgp.onViewCallback != null )
                    {
                        ecgp.onViewCallback(frameID, iFrame.GetAsObject());
                    }
                }
            }

            // Navigator frames: only physical-scope string frames are used, carrying JSON with
            // 1-based x (tab) and y (dock) values.
            if (m_uiNavigatorEdenSids.Contains(frameID))
            {
                if (iFrame.scope == EProtocolDataFrameScope.Physical)
                {
                    if (iFrame.typeValue == EValue.CharString)
                    {
                        try
                        {
                            Dictionary<string, object> jsonFromServer = fastJSON.JSON.Parse(iFrame.GetAsString()) as Dictionary<string, object>;
                            int navigatorPosX = Int32.Parse(jsonFromServer["x"].ToString());
                            int navigatorPosY = Int32.Parse(jsonFromServer["y"].ToString());
                            // Convert the server's 1-based values to 0-based indexes:
                            // {"x":"2","y":"1"} selects the second tab of the first dock item.
                            // scene_set_navigator clamps values outside the lists, and a parse
                            // error returns from the method.
                            --navigatorPosX;
                            --navigatorPosY;
                            scene_set_navigator(navigatorPosX, navigatorPosY);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                            return;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return;
        }
    }

    /// <summary>
    /// Asks the server to resend every registered parameter value, the general logic data and the
    /// default week timer. Does nothing until the driver reports ready; m_client must already be
    /// set by StartBuild.
    /// </summary>
    public void RefreshValues()
    {
        try
        {
            if (!m_client.driver.isReady)
                return;

            // m_edenSids holds each ID once, so a parameter shared by several controls is queried
            // once.
            for (int i = 0; i < m_edenSids.Count; i++)
            {
                m_client.driver.eve.QueryParameterValue(m_edenSids[i]);
            }

            // The recorder field is set when the instance is created, so general logic data is
            // read on each refresh.
            if (m_recorder != null)
                m_client.driver.logic.ReadGeneral();

            // Timers are read only when the project defines at least one week timer, using the
            // default one.
            if (m_timers.timerWeekCount > 0)
                m_client.driver.logic.ReadTimers(m_timers.GetDefaultTimerID());
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return;
        }
    }

    /// <summary>
    /// Forwards pause or resume to the client's driver; m_client must already be set by StartBuild.
    /// </summary>
    public void Pause(bool bPause)
    {
        if (bPause)
            m_client.driver.Pause();
        else
            m_client.driver.Resume();
    }

    /// <summary>
    /// Stores the mode and applies it to the cross button: record covers the button with the shared
    /// loader showing REC, normal restores the button and hides the loader. Any other string is
    /// stored but changes nothing on screen.
    /// </summary>
    public void SetStateMode( string strMode )
    {
        m_state = strMode;

        switch ( strMode )
        {
            case "record":
                {
                    // The button is disabled so the info panel cannot be opened while recording.
                    m_crossButton.disable = true;
                    var objLoader = syvelinGui3dSystem.sharedLoaderPro;
                    // The loader background and its text both take the skin's alert colour.
                    objLoader.color = objLoader.text.color = syvelinGui3dSystem.skin.alertColor;
                    objLoader.message = "REC";
                    // The overlay takes the cross button's size and position, moved 0.05 lower on
                    // z so it has its own depth.
                    objLoader.item.size = m_crossButton.item.size;
                    Vector3 position = m_crossButton.item.transform.position; position.z -= 0.05f;
                    objLoader.item.transform.position = position;
                    objLoader.item.Show( true, false, 0 );
                    // The overlay itself does not react to input.
                    objLoader.item.isInteractive = false;
                }
                break;
            case "normal":
                m_crossButton.disable = false;
                // Normal mode uses no overlay, so the shared loader is hidden.
                syvelinGui3dSystem.sharedLoaderPro.item.Show(false, false, 0);
                break;
        }
    }
    
    /// <summary>
    /// Prepares gesture input and the cross button, and makes this the current instance. It must
    /// run before StartBuild, because teardown and layout use m_crossButton and the dock and tab
    /// lists are parented to m_parent.
    /// </summary>
    public void Init( Transform oParent )
    {
        _currentInstance = this;
        m_parent = oParent;

        // COMANDI: I GESTURE
        m_gestureCallbacks = new syvelinGestureCallbacks();
        // Each recognised swipe becomes a navigator step.
        m_gestureCallbacks.onGestureCallback += on_gesture_broadcast;
		// Drag begin, end and move data from the selection system feed the gesture parser; the
		// parser decides when a drag counts as a swipe.
		m_selectionBroadcastCallbacks = new syvelinSelectionCallbacks(null);
		
		m_selectionBroadcastCallbacks.onDragStartCallback += (oData) =>
		{
			m_gestureCallbacks.ParseBegin(oData);
		};
		
		m_selectionBroadcastCallbacks.onDragEndCallback += (oData) =>
		{
			m_gestureCallbacks.ParseEnd(oData);
		};
		
		m_selectionBroadcastCallbacks.onDragCallback += (oData) =>
		{
			m_gestureCallbacks.ParseMove(oData);
		};
        
        // The dock starts fully transparent; a user barColor replaces the colour during co_build.
        m_mainDockColor.a = 0.0f;
        build_cross_button();
    }

    /// <summary>
    /// Creates the corner button with a non-interactive logo child. The logo follows the button's
    /// state colours and keeps a square aspect whenever the button is resized. The button stays
    /// inactive until update_main_dock_transform places it during a build.
    /// </summary>
    private void build_cross_button()
    {
        var btnLogo = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
        btnLogo.item.name = "logo";
        btnLogo.text.text = "";
        btnLogo.item.isInteractive = false;
		
        m_crossButton = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
        m_crossButton.item.name = "m_crossButton";
        m_crossButton.text.text = "";
        m_crossButton.item.mesh.texture = null;
        m_crossButton.item.mesh.color = Color.red;

        var button = btnLogo.item;
        // The logo is parented to the button and offset -0.01 on z from it, so the two meshes do
        // not share a depth.
        button.transform.parent = m_crossButton.item.transform;
        button.transform.localPosition = new Vector3(0, 0, -0.01f);
        // The skin's logo rect packs the texture size in x and y and the offset in z and w.
        var vectorRect = syvelinGui3dSystem.skin.icons.Get("logo");
        btnLogo.item.mesh.textureSize = new Vector2(vectorRect.x, vectorRect.y);
        btnLogo.item.mesh.textureOffset = new Vector2(vectorRect.z, vectorRect.w);
		
		btnLogo.onGfxStateCallback += (sender, eState)=>
		{
		};
		
        // The logo switches between the skin's normal and selected icon sheets with the button
        // state; the disabled state hides it by setting alpha to 0.
        m_crossButton.onGfxStateCallback += (sender, eState) =>
        {
			switch( eState )
			{
			case syvelinGui3dButtonProController.EGfxState.Selected:
                btnLogo.item.mesh.texture = syvelinGui3dSystem.skin.iconsSelected.texture;
                btnLogo.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
				btnLogo.text.Update();
				break;
			case syvelinGui3dButtonProController.EGfxState.NotSelected:
                btnLogo.item.mesh.texture = syvelinGui3dSystem.skin.icons.texture;
				btnLogo.item.mesh.color = Color.white;
				btnLogo.text.Update();
				break;
			case syvelinGui3dButtonProController.EGfxState.Disable:
				btnLogo.item.mesh.color = new Color( 1,1,1,0 );
				btnLogo.text.Update();
				break;
			}
        };
		
        // Keeps the logo square inside the button: for a 0.3 by 0.15 button the aspect is 2, so
        // the x scale becomes 0.5, halving the width against the height; for 0.1 by 0.2 the aspect
        // is 0.5 and the y scale becomes 0.5 instead.
        m_crossButton.item.onSizeChangedCallback += (oObj, newSize, previousSize) =>
        {
            Vector3 skinScale = Vector3.one;

            float aspect = newSize.x / newSize.y;

            if( aspect >= 1 )
            {
                skinScale.x /= aspect;
            }
            else
            {
                skinScale.y *= aspect;
            }

            btnLogo.item.mesh.scale = skinScale;
            btnLogo.item.size       = newSize;
        };

        // COMANDI: PER GESTIRE I CLICK DEL MOUSE/TASTI SULLO SCHERMO TIPO PULSANTI
        m_crossButton.onClickedCallback += (sender) =>
        {
            // The info text is rebuilt on each click from the app version, server version,
            // connection name, serial and address, so it reflects the current connection.
            string strInfo = "";
            strInfo += "EVE Remote:\nv."+eden_main.VERSION+"\n\n";
            strInfo += "EVE Server:\nv."+m_client.driver.version+"\n";
            strInfo += m_client.driver.connectionName + "\n";
            strInfo += "Serial " + m_client.driver.serial + "\n";
            strInfo += "Connection IP " + m_client.driver.connectionAddress + "\n";

            // The panel is a transparent, non-interactive button used only for its label.
            var oInfo = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
            oInfo.item.name = "info_view";
            oInfo.item.isInteractive = false;
            oInfo.item.mesh.isTrasparent = true;
            oInfo.label = strInfo;
            // Each state change resets the label to the skin text colour.
            oInfo.onGfxStateCallback += (senderInfo,eState) =>
            {
                senderInfo.text.color = syvelinGui3dSystem.skin.textColor;
            };
            oInfo.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            oInfo.Update();
            oInfo.item.Show(true, true, 0);
            Vector3 p = oInfo.item.transform.position;
            // Moves the panel to z = -9, apart from the depths used by the scene content.
            p.z = -9;
            oInfo.item.transform.position = p;
            // A modal region under the panel blocks the scene; dismissing it destroys the panel,
            // so each click creates and later removes its own panel.
            syvelinGui3dSystem.ShowModalRegionUnder(oInfo.item, true, false, () =>
            {
                GameObject.Destroy(oInfo.item.gameObject);
            });
        };

        m_crossButton.Update();
        // Inactive until update_main_dock_transform positions and activates it.
        m_crossButton.item.isActive = false;
    }
  
    /// <summary>
    /// Full shutdown: stops the build, clears the scene, returns to normal mode and destroys the
    /// cross button. After Term, Init must run again before another StartBuild.
    /// </summary>
    public void Term()
    {
        try
        {
            StopBuild();
            destroy_resources();
            SetStateMode("normal");
            GameObject.Destroy(m_crossButton.item.gameObject);
            m_crossButton = null;
            if (_currentInstance == this)
            {
                _currentInstance = null;
            }
        }

        catch (Exception e)
        {
            Console.WriteLine(e);
            return;
        }
    }
    
    /// <summary>
    /// Build enumerator in progress; null when no build was started, it finished, it ended on an
    /// error, or StopBuild ran.
    /// </summary>
    IEnumerator m_coroutine = null;
    /// <summary>
    /// Advances the build by one step per call. When MoveNext returns false the build has finished
    /// or ended on an error, and the enumerator is dropped so later calls do nothing.
    /// </summary>
    public void Update()
    {
        if (m_coroutine != null)
        {
            if (!m_coroutine.MoveNext())
            {
                m_coroutine = null;
            }
        }
    }

    /// <summary>
    /// Puts every shared setting and table back to its pre-build state: text direction and locale,
    /// routing tables, timers, navigator data, state mode, server-side logic registrations, shell
    /// callback, scene objects, camera background and cached textures.
    /// </summary>
    private void destroy_resources()
    {
        try
        {
			// Text direction and locale return to left-to-right en-US; co_build sets them again
			// from the next user entry.
			syvelinGui3dMeshText.isArabic = false;
			syvelinGui3dMeshText.locale = "en-US";
            m_edenGuis.Clear();
            m_edenParameters.Clear();
            m_edenSids.Clear();
            // Replaced by a new empty collection rather than cleared in place.
            m_timers = new syvelinTimerWeekCollection();

            // Navigator parameters and the ranges JSON are rebuilt by the next build.
            m_uiNavigatorEdenSids.Clear();
            m_navigatorRanges = "";
            SetStateMode("normal");

            // Server-side logic messages and parameter registrations are cleared only when a
            // client has been set by StartBuild.
            if (m_client != null)
            {
                m_client.driver.logic.ClearAllMessages();
                m_client.driver.logic.ClearAllParameters();
            }
            // The shell callback's handlers are removed before the reference is dropped, so
            // commands arriving later no longer reach this instance.
            if (m_logicShellCallback != null)
            {
                m_logicShellCallback.onAckCallback = null;
                m_logicShellCallback.onCommandCallback = null;
                m_logicShellCallback = null;
            }
            // Destroys the dock and tab lists and drops their references.
            scene_destroy();

            // The camera background returns to the skin's colours and scene texture.
            syvelinSystem.mainCamera.background.backgroundColor = syvelinGui3dSystem.skin.backgroundColor;
            syvelinSystem.mainCamera.background.imageColor = syvelinGui3dSystem.skin.backgroundSceneColor;
            syvelinSystem.mainCamera.background.image = syvelinGui3dSystem.skin.backgroundSceneTexture;

            // Unity objects need Destroy to free their native memory; clearing the dictionary
            // alone would leave the textures alive.
            foreach (KeyValuePair<string, Texture2D> pair in m_mapTextures)
            {
                GameObject.Destroy(pair.Value);
            }
            m_mapTextures.Clear();

            // Unloads assets that are no longer referenced and runs a managed collection to
            // release the scene's memory.
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return;
        }
    }

    /// <summary>
    /// Subscribed in scene_end and removed in scene_destroy. After a screen change it redoes the
    /// dock layout, the current tab layout and the centring of its selected content, then the
    /// camera background and the state overlay.
    /// </summary>
    private void on_screen_change()
    {
        update_main_dock_transform();
        if (m_currentTab != null)
        {   
            scene_align_tab_to_screen(m_currentTab);
            syvelinIGui3dBaseController selected = m_currentTab.syvelinIGui3dTabListController.Get3dItemTab(m_currentTab.syvelinIGui3dTabListController.tabsList.selectedItem);
            // With no selected tab content the method returns here, so the background and state
            // overlay are not refreshed on that call.
            if (selected == null)
                return;
            scene_center_tab_content_onselect(selected);
        }
        scene_update_camera_background();
        SetStateMode(m_state);
    }

    /// <summary>
    /// Lays out the dock and the cross button: the button takes the corner where the dock column
    /// meets the tab-bar row, and the dock fills the rest of that column.
    /// </summary>
    private void update_main_dock_transform()
    {
        // The layout treats the view as 2 units tall, from y = 1 down to y = -1, so with a 0.3 tab
        // bar the dock is 1.7 tall.
        m_mainDockSize.y = 2f - m_tabsSize.y;

        var dockController = m_mainDock.syvelinIGui3dListController;
        // The cross button takes the bar colour at alpha 0.9, or the skin selection colour with
        // the Quadera skin.
        Color c = m_mainDockColor;
        c.a = 0.9f;
        m_crossButton.item.mesh.color = c;
        if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
        {
            m_crossButton.item.mesh.color = syvelinSystem.skin.selectionColor;
        }
        m_crossButton.item.isActive = true;
        // The cross button is dock width by tab-bar height, matching the corner left free by the
        // two bars.
        m_crossButton.item.size = new Vector3(m_mainDockSize.x, m_tabsSize.y, 0);

        dockController.size = m_mainDockSize;
        // Dock on the right: x is the camera's right edge minus the dock width.
        if (m_mainDockFlip)
        {
            float cw = syvelinSystem.mainCamera.worldViewMax.x;
            // Tab bar at the bottom: the dock starts at y = 1 and the button sits at 1 minus the
            // dock height, e.g. 1 - 1.7 = -0.7 with a 0.3 bar. Tab bar at the top: the button is
            // at y = 1 and the dock starts one button height lower.
            if (m_tabFlip)
            {
                m_mainDock.transform.position = new Vector3(cw - m_mainDockSize.x, 1, 1);
                m_crossButton.item.transform.position = new Vector3(cw - m_mainDockSize.x, 1 - m_mainDockSize.y, 0.5f);
            }
            else
            {
                m_mainDock.transform.position = new Vector3(cw - m_mainDockSize.x, 1 - m_crossButton.item.size.y, 1);
                m_crossButton.item.transform.position = new Vector3(cw - m_mainDockSize.x, 1, 0.5f);
            }
            // A hidden dock is moved one dock width further right, past the edge; the cross button
            // stays in place.
            if (!m_mainDockVisible)
            {
                m_mainDock.transform.Translate(m_mainDockSize.x, 0, 0);
            }
        }
        else
        {
            // Dock on the left: the same layout anchored to the camera's left edge.
            float cw = syvelinSystem.mainCamera.worldViewMin.x;
            if (m_tabFlip)
            {
                m_mainDock.transform.position = new Vector3(cw, 1, 1);
                m_crossButton.item.transform.position = new Vector3(cw, 1 - m_mainDockSize.y, 0.5f);
            }
            else
            {
                m_mainDock.transform.position = new Vector3(cw, 1 - m_crossButton.item.size.y, 1);
                m_crossButton.item.transform.position = new Vector3(cw, 1, 0.5f);
            }
            // A hidden left dock is moved one dock width further left.
            if (!m_mainDockVisible)
            {
                m_mainDock.transform.Translate(-m_mainDockSize.x, 0, 0);
            }
        }
        
        // Applies the new size and position to the dock's children.
        dockController.ForceUpdate();
    }

    /// <summary>
    /// Places the current tab list beside the dock, sizes it to the remaining width and full
    /// height, and puts its tab strip at the top or bottom according to m_tabFlip.
    /// </summary>
    private void scene_align_tab_to_screen(syvelinGui3dTabList oTab)
    {
        var cwd = syvelinSystem.mainCamera.worldViewDelta;
        var cwmin = syvelinSystem.mainCamera.worldViewMin;
        Vector3 position = m_currentTab.transform.position;
        // Width is the camera width minus the dock width; a hidden dock gives its width back.
        Vector3 size = new Vector3(cwd.x - m_mainDockSize.x, cwd.y, 1);

        Vector3 driverPos = m_currentTab.syvelinIGui3dTabListController.driverLocalPosition;

        if (!m_mainDockVisible)
            size.x += m_mainDockSize.x;

        // With the dock on the right the tab list starts at the camera's left edge; with it on the
        // left the list starts at the dock's right side.
        if (m_mainDockFlip)
        {
            if (m_tabFlip)
            {
                // Tab bar at the bottom: with a 0.3 bar the list origin is at y = -0.7 and the
                // strip's local y is 1.7. At the top (below) the origin is y = 1 and the strip's
                // local y is -0.3.
                driverPos = new Vector3(0, 1 + (1 - m_tabsSize.y), 0);
                position.x = cwmin.x;
                position.y = -1 + m_tabsSize.y;
            }
            else
            {
                driverPos = new Vector3(0, -m_tabsSize.y, 0);
                position.x = cwmin.x;
                position.y = 1;
            }
        }
        else
        {
            if (m_tabFlip)
            {
                driverPos = new Vector3(0, 1 + (1 - m_tabsSize.y), 0);
                position.x = m_mainDock.transform.position.x + m_mainDockSize.x;
                position.y = -1 + m_tabsSize.y;
            }
            else
            {
                driverPos = new Vector3(0, -m_tabsSize.y, 0);
                position.x = m_mainDock.transform.position.x + m_mainDockSize.x;
                position.y = 1;
            }
        }

        // A hidden tab bar moves the whole list by one bar height: down when the bar belongs at
        // the bottom, up when at the top.
        if (!m_tabVisible)
        {
            if (m_tabFlip)
                position.y -= m_tabsSize.y;
            else
                position.y += m_tabsSize.y;
        }

        m_currentTab.transform.position = position;

        var tabController = m_currentTab.syvelinIGui3dTabListController;
        tabController.size = size;
        tabController.driverLocalPosition = driverPos;
        tabController.ForceUpdate();

        // The tab strip is refreshed on its own after the list update.
        tabController.tabsList.ForceUpdate();
    }


    /// <summary>
    /// Positions the selected tab content in the free area: centred horizontally when it fits, and
    /// aligned to the edge next to the dock when it is wider. Scale is reset to 1, which also
    /// undoes any pinch zoom applied by the manipulator.
    /// </summary>
    private void scene_center_tab_content_onselect(syvelinIGui3dBaseController selected)
    {
        Vector3 v = selected.item.transform.localPosition;
        Vector3 s = selected.item.transform.localScale;
        if (m_mainDockFlip)
        {
            float cw = (syvelinSystem.mainCamera.worldViewDelta.x - m_mainDockSize.x);
            if (!m_mainDockVisible)
            {
                cw += m_mainDockSize.x;
            }
            // Dock on the right: doubling a negative offset aligns the content's right edge with
            // the free area's. Free width 2.0 and content 2.4 give (2.0 - 2.4) * 0.5 = -0.2,
            // doubled to -0.4, so the right edge lands at 2.0.
            v.x = (cw - selected.item.size.x) * 0.5f;
            if (v.x < 0)
            {
                v.x *= 2;
            }
            v.y = 0;
        }
        else
        {
            float cw = (syvelinSystem.mainCamera.worldViewDelta.x - m_mainDockSize.x);
            if (!m_mainDockVisible)
            {
                cw += m_mainDockSize.x;
            }
            // Dock on the left: an oversized content is clamped to x = 0, keeping its left edge
            // against the dock.
            v.x = (cw - selected.item.size.x) * 0.5f;
            if (v.x < 0)
            {
                v.x = 0;
            }
            v.y = 0;
        }

        // With the tab bar hidden, the content is also shifted by half the spare camera height,
        // plus the bar height when the bar belongs at the bottom.
        if (!m_tabVisible)
        {
            float ch = syvelinSystem.mainCamera.worldViewDelta.y;
            if (m_tabFlip)
            {
                v.y += m_tabsSize.y - (ch - selected.item.size.y) * 0.5f;
            }
            else
            {
                v.y -= ( ch - selected.item.size.y ) * 0.5f;
            }
        }

        s.x = 1;
        s.y = 1;
        s.z = 1;

        selected.item.transform.localPosition = v;
        selected.item.transform.localScale = s;
    }

    // GESTIONE BROADCAST DEI SEGNI DI COMANDO
    private void on_gesture_broadcast( syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture )
    {
        // Maps a swipe to a one-step move from the stored position: Left goes to the next tab (x +
        // 1), Right to the previous tab, Up to the next dock item (y + 1), Down to the previous
        // one. scene_set_navigator clamps the result, so swiping past the ends stays at the first
        // or last item.
        switch ( eGesture )
        {
            case syvelinGestureCallbacks.EGesture.Left:
                scene_set_navigator((int)m_navigatorPosition.x+1, (int)m_navigatorPosition.y);
                break;
            case syvelinGestureCallbacks.EGesture.Right:
                scene_set_navigator((int)m_navigatorPosition.x-1, (int)m_navigatorPosition.y);
                break;
                 case syvelinGestureCallbacks.EGesture.Up:
                scene_set_navigator((int)m_navigatorPosition.x, (int)m_navigatorPosition.y+1);
                break;
            case syvelinGestureCallbacks.EGesture.Down:
                scene_set_navigator((int)m_navigatorPosition.x, (int)m_navigatorPosition.y-1);
                break;

        }
    }

    /// <summary>
    /// Attached to onNavigatorChangeCallback when navigator parameters exist. User moves are sent
    /// to the server on each navigator parameter; programmatic moves are not, so a position
    /// received from the server is not echoed back.
    /// </summary>
    private void on_navigator_change(syvelinIEdenScenePlantController scene, bool bUser, int x, int y)
    {
        try
        {
            if (!m_client.driver.isReady)
                return;

            if (bUser)
            {
                // Completes m_navigatorRanges with 1-based indexes: dock 0 and tab 2 append
                // "y":"1","x":"3"}.
                string message = m_navigatorRanges;
                message += "\"y\":" + "\"" + (y + 1) + "\",";
                message += "\"x\":" + "\"" + (x + 1) + "\"}";
                for (int i = 0; i < m_uiNavigatorEdenSids.Count; ++i)
                {
                    m_client.driver.eve.SendParameterValueAsString(m_uiNavigatorEdenSids[i], message, false);
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return;
        }
    }

    /// <summary>
    /// Forwards a logout click to the owner's logout callback, if one is set.
    /// </summary>
    private void on_logout_clicked(syvelinSelectionManager.SelectionData oData)
    {
        if (m_onLogoutCallback != null)
        {
            m_onLogoutCallback(this);
        }
    }
    
    /// <summary>
    /// Handles a click on a dock item: hides the previous tab list, shows the one mapped to the
    /// clicked object, selects its first tab when none is selected or its current tab again
    /// otherwise, then refreshes the strip, camera background and navigator position.
    /// </summary>
    private void scene_maindock_item_onClickedCallback( syvelinSelectionManager.SelectionData oData)
    {
        if (m_currentTab != null)
        {
            m_currentTab.syvelinIGui3dItem.isActive = false;
        }

        if (m_mapTabs.ContainsKey(oData.objectOver))
        {
            m_currentTab = m_mapTabs[oData.objectOver];
            m_currentTab.syvelinIGui3dItem.isActive = true;
            scene_align_tab_to_screen(m_currentTab);

            if ( m_currentTab.syvelinIGui3dTabListController.tabsList.selectedIndex == -1 )
				m_currentTab.syvelinIGui3dTabListController.tabsList.SelectItemByIndex( 0 );
			else
			{
				int g = m_currentTab.syvelinIGui3dTabListController.tabsList.selectedIndex;
				m_currentTab.syvelinIGui3dTabListController.tabsList.SelectItemByIndex( g );
			}
        }

        m_currentTab.syvelinIGui3dTabListController.tabsList.ForceUpdate();
        scene_update_camera_background();
        // The flag is passed as it stands, so a click during a programmatic move is not reported
        // as a user move.
        scene_update_navigator(m_update_navigator_from_user);
    }

    /// <summary>
    /// Refits the floating image when a tab background changes size; backgrounds without an image
    /// are ignored.
    /// </summary>
    private void scene_tab_content_onChangeSize(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        if (m_mapBackgroundImage.ContainsKey(oObj))
        {
            syvelinIGui3dItem oItemImage = m_mapBackgroundImage[oObj];
            if (m_currentTab != null)
            {
                scene_update_tab_image_transform(oObj, oItemImage);
            }
        }
    }

    /// <summary>
    /// Moves the selection to dock item y and tab x, clamping both, and stores the clamped
    /// position. Does nothing when the request equals the stored position or before the dock
    /// exists.
    /// </summary>
    private void scene_set_navigator( int x, int y )
    {
        // The unclamped request is compared, so a request outside the lists is still applied and
        // clamped even if it clamps to the current position.
        if ( m_navigatorPosition.x == x && m_navigatorPosition.y == y )
            return;

        if (m_mainDock != null)
        {
            // Selection changes made below count as programmatic; the flag is set back to true at
            // the end.
            m_update_navigator_from_user = false;
            if (y < 0)
                y = 0;
            // y is limited to children.Count - 2, so this path never selects the last dock child:
            // with 4 dock children y = 7 becomes 2, and y = -3 becomes 0.
            if (y >= m_mainDock.syvelinIGui3dListController.children.Count - 1)
                y = m_mainDock.syvelinIGui3dListController.children.Count - 2;

            m_mainDock.syvelinIGui3dListController.SelectItemByIndex(y);
            syvelinIGui3dBaseController selected = m_mainDock.syvelinIGui3dListController.selectedItem;

            if (m_currentTab != null)
            {
                m_currentTab.syvelinIGui3dItem.isActive = false;
            }

            // When the selected dock item has no tab list, the previous list stays hidden and no
            // tab is selected.
            if (selected != null && m_mapTabs.ContainsKey(selected.item.gameObject))
            {
                m_currentTab = m_mapTabs[selected.item.gameObject];
                m_currentTab.syvelinIGui3dItem.isActive = true;
                scene_align_tab_to_screen(m_currentTab);

                if (x < 0)
                    x = 0;

                // x is clamped to the tabs of the chosen list: with 3 tabs x = 5 becomes 2 and x =
                // -1 becomes 0.
                if (x >= m_currentTab.syvelinIGui3dTabListController.tabsList.children.Count)
                    x = m_currentTab.syvelinIGui3dTabListController.tabsList.children.Count - 1;

                m_currentTab.syvelinIGui3dTabListController.tabsList.SelectItemByIndex(x);

                m_currentTab.syvelinIGui3dTabListController.tabsList.ForceUpdate();
            }
            // The clamped values are stored, so the next swipe steps from a valid index.
            scene_update_camera_background();
            m_navigatorPosition.x = x;
            m_navigatorPosition.y = y;
            m_update_navigator_from_user = true;
        }
    }

    /// <summary>
    /// Fits a tab's image inside its background with syvelinMathUtility.LetterBox, using the
    /// texture's pixel size, and shares out the spare space: when the returned width differs from
    /// the background width the image moves right by half the spare width, otherwise down by half
    /// the spare height. A 2 by 1 background with a returned 1 by 1 box moves the image 0.5 right.
    /// </summary>
    private void scene_update_tab_image_transform(syvelinIGui3dItem oBackground, syvelinIGui3dItem oImage)
    {
        Texture2D texture = oImage.mesh.texture;
        Vector3 oPosition = oImage.gameObject.transform.localPosition;
        Vector3 szMax = syvelinMathUtility.LetterBox(oBackground.size, new Vector3(texture.width, texture.height, 0));
        if (szMax.x != oBackground.size.x)
            oPosition.x = (oBackground.size.x - szMax.x) * 0.5f;
        else
            oPosition.y = (oBackground.size.y - szMax.y) * -0.5f;
        oImage.size = szMax;
        oImage.gameObject.transform.localPosition = oPosition;
    }

    /// <summary>
    /// Converts an item's world bounds to the camera's viewport: the offset is the viewport point
    /// of the bounds minimum and the size is the difference to the maximum, so bounds covering the
    /// middle half of the view give an offset of 0.25 and a size of 0.5 on each axis.
    /// </summary>
    private void transform_uvw(syvelinIGui3dItem oItem, Camera oCamera, out Vector2 textureOffset, out Vector2 textureSize )
    {
        // no parent
        // scale: 1 rotation: 0
        textureOffset   = Vector2.zero;
        textureSize     = Vector2.zero;
        Bounds bouds = oItem.bounds;
        Vector3 viewportMin = oCamera.WorldToViewportPoint(bouds.min);
        Vector3 viewportMax = oCamera.WorldToViewportPoint(bouds.max);

        textureOffset = viewportMin;
        textureSize = viewportMax - viewportMin;
    }

    /// <summary>
    /// Matches the camera background to the given tab content or, when none is given, to the
    /// current tab's selected content, and returns unchanged if there is none. Opaque content
    /// passes its mesh colour to the background and removes the image; transparent content shows
    /// the skin colours with the scene background texture.
    /// </summary>
    private void scene_update_camera_background( syvelinIGui3dBaseController selected = null )
    {
        var cameraBackground = syvelinSystem.mainCamera.background;

        if (selected == null && m_currentTab != null)
        {
            selected = m_currentTab.syvelinIGui3dTabListController.Get3dItemTab(m_currentTab.syvelinIGui3dTabListController.tabsList.selectedItem);
        }

        if (selected == null)
            return;

        // The dock and the tab strip are registered as blurred-background items before the camera
        // background changes.
        syvelinGui3dSystem.SetBlurredBackground(m_mainDock.syvelinIGui3dListController.item);
        if (m_currentTab != null)
            syvelinGui3dSystem.SetBlurredBackground(m_currentTab.syvelinIGui3dTabListController.tabsList.item);
        
        if( !selected.item.mesh.isTrasparent )
        {
            cameraBackground.backgroundColor = cameraBackground.imageColor = selected.item.mesh.color;
            cameraBackground.image = null;
            return;
        }

        cameraBackground.backgroundColor = syvelinGui3dSystem.skin.backgroundColor;
        cameraBackground.imageColor      = syvelinGui3dSystem.skin.backgroundSceneColor;
        cameraBackground.image           = m_textureBackground;
    }

    /// <summary>
    /// Reads the dock and tab selections into m_navigatorPosition, raises the navigator callback
    /// only when either index changed, and sends a navigator_change message to the shell logic on
    /// every call while the driver is ready.
    /// </summary>
    private void scene_update_navigator(bool bUser = true)
    {
        // -1 stands for no tab list shown.
        int navigatorTabPosX = -1;
        int navigatorMenuPosY = m_mainDock.syvelinIGui3dListController.selectedIndex;


        if (m_currentTab != null)
        {
            navigatorTabPosX = m_currentTab.syvelinIGui3dTabListController.tabsList.selectedIndex;
        }

        bool hasPositionChanged = false;
        if (m_navigatorPosition.x != navigatorTabPosX)
        {
            m_navigatorPosition.x = navigatorTabPosX;
            hasPositionChanged = true;
        }

        if (m_navigatorPosition.y != navigatorMenuPosY)
        {
            m_navigatorPosition.y = navigatorMenuPosY;
            hasPositionChanged = true;
        }

        // ECCO I CALLBACK X
        if (m_onNavigatorChangeCallback != null && (hasPositionChanged))
        {
            m_onNavigatorChangeCallback(this, bUser, navigatorTabPosX, navigatorMenuPosY);
        }

        if ( m_client.driver.isReady && m_logicShellCallback != null )
        {
            // Same JSON as on_navigator_change, with 1-based indexes, addressed to the shell
            // component's uid.
            string message = m_navigatorRanges;
            message += "\"y\":" + "\"" + (navigatorMenuPosY + 1) + "\",";
            message += "\"x\":" + "\"" + (navigatorTabPosX + 1) + "\"}";
            m_client.driver.logic.SendMessage(m_logicShellCallback.uid, "navigator_change", message);
        }
    }

    /// <summary>
    /// Animates a tab switch by sliding contents horizontally. Moving to a lower index, the old
    /// content leaves towards the right edge and the new one enters from beyond the left edge;
    /// moving to a higher index it is the reverse. With no index change the new content enters from
    /// the right, or from the left for tab 0.
    /// </summary>
    private void scene_tab_item_change(syvelinIGui3dTabListController oTabListController, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost)
    {
        int iTabListLastIndex = oTabListController.tabsList.lastIndex;
        int iTabListSelectedIndex = oTabListController.tabsList.selectedIndex;
        if (iTabListLastIndex > iTabListSelectedIndex)
        {
            if (lost != null)
            {
                // The leaving content is made active and its scale reset for the slide, and it is
                // deactivated when the slide ends.
                lost.item.isActive = true;
                lost.item.transform.localScale = Vector3.one;
                var ar = lost.item.animator.syvelinIAnimatorPosition;
                // The end point keeps the start y and z, so only x changes; here x becomes the
                // camera's right edge.
                Vector3 vs = lost.item.transform.position, ve = syvelinSystem.mainCamera.worldViewMax;
                ve.y = vs.y;
                ve.z = vs.z;
                ar.start = vs;
                ar.end = ve;
                ar.onEndCallback += sender => { lost.item.isActive = false; };
                ar.Start();
            }

            if (selected != null)
            {
                // Centring first gives the final position, which becomes the slide's end point.
                scene_center_tab_content_onselect(selected);
                var ar = selected.item.animator.syvelinIAnimatorPosition;
                // The start is one content width left of the camera's left edge, so the content is
                // fully off screen before it enters.
                Vector3 vs = syvelinSystem.mainCamera.worldViewMin, ve = selected.item.transform.position;
                vs.x -= selected.item.size.x;
                vs.y = ve.y;
                vs.z = ve.z;
                ar.start = vs;
                ar.end = ve;
                // Clearing the end callback removes any deactivate handler attached when this item
                // last slid out, so it stays active after arriving.
                ar.onEndCallback = null;
                ar.Start();
            }
        }
        else if (iTabListLastIndex < iTabListSelectedIndex)
        {
            if (lost != null)
            {
                lost.item.isActive = true;
                lost.item.transform.localScale = Vector3.one;
                var ar = lost.item.animator.syvelinIAnimatorPosition;
                Vector3 vs = lost.item.transform.position, ve = syvelinSystem.mainCamera.worldViewMin;
                // Leaving towards the left, the end point is one content width past the left edge.
                ve.x -= lost.item.size.x;
                ve.y = vs.y;
                ve.z = vs.z;
                ar.start = vs;
                ar.end = ve;
                ar.onEndCallback += sender => { lost.item.isActive = false; };
                ar.Start();
            }

            if (selected != null)
            {
                scene_center_tab_content_onselect(selected);
                var ar = selected.item.animator.syvelinIAnimatorPosition;
                Vector3 vs = syvelinSystem.mainCamera.worldViewMax, ve = selected.item.transform.position;
                vs.y = ve.y;
                vs.z = ve.z;
                ar.start = vs;
                ar.end = ve;
                ar.onEndCallback = null;
                ar.Start();
            }
        }
        else
        {
            if (selected != null)
            {
                scene_center_tab_content_onselect(selected);
                var ar = selected.item.animator.syvelinIAnimatorPosition;
                // Tab 0 has no tab to its left, so it enters from the left; any other index enters
                // from the right.
                if (iTabListSelectedIndex > 0)
                {
                    Vector3 vs = syvelinSystem.mainCamera.worldViewMax, ve = selected.item.transform.position;
                    vs.y = ve.y;
                    vs.z = ve.z;
                    ar.start = vs;
                    ar.end = ve;
                    ar.onEndCallback = null;
                    ar.Start();
                }
                else
                {
                    Vector3 vs = syvelinSystem.mainCamera.worldViewMin, ve = selected.item.transform.position;
                    vs.x -= selected.item.size.x;
                    vs.y = ve.y;
                    vs.z = ve.z;
                    ar.start = vs;
                    ar.end = ve;
                    ar.onEndCallback = null;
                    ar.Start();
                }
            }
        }
    }

    /// <summary>
    /// Starts a new scene: resets the navigator, stores the bar sizes, computes the tab content
    /// canvas, sets the camera background, creates the dock and raises the start-build callback.
    /// </summary>
    private void scene_begin(Vector2 v2PixelCanvas, float mainDockWidth, float tabsHeight, Texture2D background=null )
    {
        m_navigatorPosition   = new Vector3(-1, -1, -1);
        m_mainDockSize.x = mainDockWidth;
        m_tabsSize.y = tabsHeight;
        m_canvasPixelSize   = v2PixelCanvas;
        // The world canvas is aspect * 2 wide by 2 high; the free area is that minus the visible
        // dock width and tab-bar height.
        m_canvasAspect      = m_canvasPixelSize.x/m_canvasPixelSize.y;
        Vector2 freeAreaSize = new Vector2(m_canvasAspect*2-m_mainDockSize.x,2-m_tabsSize.y);
        if( !m_mainDockVisible ) {freeAreaSize.x += m_mainDockSize.x;}
        if ( !m_tabVisible ) { freeAreaSize.y += m_tabsSize.y; }
        // Worked case: 1920 by 1080 pixels, dock 0.2, tab bar 0.3. The canvas is 3.556 by 2 and
        // the free area 3.356 by 1.7, aspect 1.974 against 1.778, so the canvas is scaled by 1 -
        // 0.3 / 2 = 0.85 to 3.022 by 1.7 and fits the free height.
        float freeAreaAspect = freeAreaSize.x / freeAreaSize.y;

        m_canvasTabContent = new Vector2(m_canvasAspect*2, 2);
        // A relatively wider free area shrinks the canvas to the free height; a narrower one
        // shrinks it by dock width over canvas width to fit the free width. A hidden bar leaves
        // its dimension unscaled.
        if(freeAreaAspect>=m_canvasAspect) {if(m_tabVisible) m_canvasTabContent *= 1f-(m_tabsSize.y/m_canvasTabContent.y);}
        else if(m_mainDockVisible) {m_canvasTabContent *= 1f-(m_mainDockSize.x/m_canvasTabContent.x);}

        // COMANDI: AGGIUNTI LO SFONDO
        m_textureBackground = background;
        syvelinSystem.mainCamera.background.image = m_textureBackground;

        m_mainDock = syvelinGui3dSystem.Create3dList(false);
        // The dock is put on layerNoBlurID.
        m_mainDock.syvelinIGui3dItem.layer = syvelinGui3dSystem.layerNoBlurID;
        m_mainDock.name = "m_mainDock";
        m_mainDock.syvelinIGui3dItem.mesh.color = m_mainDockColor;
        m_mainDock.syvelinController.horizontal = false;
        m_mainDock.syvelinController.outline = false;
        
        m_mainDock.syvelinIGui3dListController.scrollVertical = true;
        m_mainDock.transform.parent = m_parent;

        // Layout needs m_mainDock and the cross button, so it runs as soon as the dock exists.
        update_main_dock_transform();

        
        syvelinIGui3dListController oList = m_mainDock.syvelinIGui3dListController;
        // Marks the newly selected dock button and unmarks the one that lost selection; the list
        // cursor is shown only when the selected button has no separate selected texture.
        oList.onSelectionChangeCallback += (sender, selected, lost) =>
            {
                syvelinIGui3dButtonController button = null;

                if (selected != null)
                {
                    button = selected as syvelinIGui3dButtonController;
                    if (button != null)
                    {
                        button.selected = true;
                        button.Update();
                        sender.cursorEnabled = button.textureSelected == null;
                    }
                }

                if (lost != null)
                {
                    button = lost as syvelinIGui3dButtonController;
                    if (button != null)
                    {
                        button.selected = false;
                        button.Update();
                    }
                }
            };
		
        // ON START WORKFLOW
        if(m_onStartBuildCallback != null)
        {
            m_onStartBuildCallback(this);
        }
    }

    /// <summary>
    /// Stops screen-change handling, hides the cross button and drops every dock and tab reference
    /// and image mapping.
    /// </summary>
    private void scene_destroy()
    {
        // Removing a handler that was never added is a no-op, so teardown works whatever step the
        // build reached.
        syvelinSystem.onScreenChangedCallback -= on_screen_change;

        m_crossButton.item.isActive = false;

        // The dock and the tab lists are destroyed here, then the references are dropped.
        if (m_mainDock != null)
            GameObject.Destroy(m_mainDock.gameObject);
        // Each tab list is its own root object, not a dock child, so each is destroyed separately.
        foreach (syvelinGui3dTabList oTabList in m_mapTabs.Values)
            GameObject.Destroy(oTabList.gameObject);
        m_mainDock = null;
        m_currentTab = null;   
        m_mapTabs.Clear();
        m_mapBackgroundImage.Clear();
    }

    /// <summary>
    /// Finishes a build: subscribes to screen changes, refreshes the dock, raises the end-build
    /// callback and selects the first tab of the first dock item.
    /// </summary>
    private void scene_end()
    {
        syvelinSystem.onScreenChangedCallback += on_screen_change;

        m_mainDock.syvelinIGui3dListController.ForceUpdate();
            
        // ON END WORKFLOW
        if(m_onEndBuildCallback != null)
        {
            m_onEndBuildCallback(this);
        }

        // m_navigatorPosition was set to -1 in scene_begin, so unless a selection has already
        // happened this is taken as a move.
        scene_set_navigator(0, 0);
    }

    /// <summary>
    /// Appends a labelled icon button to the dock and returns its item, or null if creation fails.
    /// Size is given in dock widths: scale 1 in a 0.2 wide dock gives a 0.2 by 0.2 icon.
    /// </summary>
    private syvelinIGui3dItem scene_add_item_to_dock(string name, Vector3 size, Color color, Texture2D oTexture, Texture2D oTextureSelected = null)
    {
        syvelinIGui3dItem oItem = null;
        try
        {
            var item = syvelinGui3dSystem.Create3dButton();

            var oBtnController = item.syvelinController;
            oBtnController.texture = oTexture;
            oBtnController.textureSelected = oTextureSelected;
            size *= m_mainDock.syvelinIGui3dListController.size.x;
            size.z = 0;
            item.name = name;
            item.syvelinController.item.size = size;
            item.syvelinController.text.text = name;
            item.syvelinController.text.anchor = TextAnchor.LowerCenter;
            item.syvelinController.text.editable = false;
            item.syvelinController.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLine;
            item.syvelinController.text.overflow = false;
            item.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * m_mainDockFontScale;
            item.syvelinController.text.Update();
            // The label sits below the icon, offset down by its own height.
            item.syvelinController.text.offset = new Vector3(0, -item.syvelinController.text.textBounds.size.y, 0);
            // Text and icon take the given colour at m_unselectedAlpha.
            item.syvelinController.text.color = new Color( color.r, color.g, color.b, m_unselectedAlpha );
            item.syvelinController.text.Update();
            item.syvelinController.item.mesh.color = item.syvelinController.text.color;
            item.syvelinController.item.mesh.texture = oTexture;
            // The list slot grows by the label height: offset y is negative, so subtracting it
            // adds, e.g. 0.2 + 0.05 = 0.25.
            size.y -= item.syvelinController.text.offset.y;
            // Placed at driverSize.y, the current end of the list, so items stack in the order
            // they are added.
            m_mainDock.syvelinIGui3dListController.AddGui3dItem(item.syvelinController, new Vector3(0, m_mainDock.syvelinIGui3dListController.driverSize.y, 0), size, false);
            item.gameObject.isStatic = true;
            m_mainDock.syvelinIGui3dListController.ForceUpdate();
            oItem = item.syvelinController.item;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        return oItem;
    }

    /// <summary>
    /// Creates the tab list opened by a dock item, wires tab changes to the slide animation, camera
    /// background and navigator, and registers the dock item's click. The list starts inactive.
    /// Returns null if creation fails.
    /// </summary>
    private syvelinIGui3dTabListController scene_add_tablist_to_item_maindock( syvelinIGui3dItem oMainDockItem )
    {
        syvelinIGui3dTabListController oTabList = null;

        try
        {
            var depth = 200f;
            syvelinGui3dTabList oTabListController = syvelinGui3dSystem.Create3dTabList(false);
            oTabListController.syvelinIGui3dItem.layer = syvelinGui3dSystem.layerNoBlurID;
            oTabListController.name = "tabs_" + oMainDockItem.gameObject.name;
            oTabListController.syvelinIGui3dItem.mesh.color = m_mainDockColor;
            oTabList = oTabListController.syvelinIGui3dTabListController;
            oTabList.tabsSize = m_tabsSize;
            oTabListController.transform.parent = m_parent;
            oTabListController.transform.position = oMainDockItem.transform.position;
            // Moved 200 units along z from the dock item.
            oTabListController.transform.Translate(0, 0, depth);
            oTabList.size = new Vector3(1, 2, 0);
            oTabList.tabContentCanvas = m_canvasTabContent;
            oTabListController.syvelinIGui3dItem.mesh.isTrasparent = true;
            oTabList.tabsList.item.mesh.color = m_mainDockColor;
            oTabList.tabsList.scrollHorizontal = true;

            Vector3 p = oTabList.tabsList.item.transform.position;
            // The tab strip sits 0.5 along z from the dock.
            p.z = m_mainDock.transform.position.z + 0.5f;
            oTabList.tabsList.item.transform.position = p;
            // Handlers run in registration order: the slide animation first, then the background
            // and navigator update below, so the background is chosen from the content that is
            // sliding in.
            oTabList.onTabChangeCallback += scene_tab_item_change;
            oTabList.ForceUpdate();
            oTabListController.syvelinIGui3dItem.isActive = false;
            oMainDockItem.selectionCallbacks.onClickedCallback += scene_maindock_item_onClickedCallback;
            // A dock object can be mapped once; adding it again would throw.
            m_mapTabs.Add( oMainDockItem.gameObject, oTabListController );

            oTabList.onTabChangeCallback += (sender, selected, lost) =>
            {
                scene_update_camera_background(selected);
                scene_update_navigator(m_update_navigator_from_user);
            };
            

            syvelinIGui3dListController oList = oTabList.tabsList;
            // Same selection marking as the dock list, applied to the tab buttons.
            oList.onSelectionChangeCallback += (sender, selected, lost) =>
            {
                syvelinIGui3dButtonController button = null;
                
                if (selected != null)
                {
                    button = selected as syvelinIGui3dButtonController;
                    if (button != null)
                    {
                        button.selected = true;
                        button.Update();
                        sender.cursorEnabled = button.textureSelected == null;
                    }
                }

                if (lost != null)
                {
                    button = lost as syvelinIGui3dButtonController;
                    if (button != null)
                    {
                        button.selected = false;
                        button.Update();
                    }
                }
            };

        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }

        return oTabList;
    }

    /// <summary>
    /// Adds a labelled tab button to a tab list. Its width is the label width or, if that is
    /// smaller, the tab-bar height, plus m_tab_space_length. Returns null if creation fails.
    /// </summary>
    private syvelinIGui3dBaseController scene_add_tab_to_tabList(syvelinIGui3dTabListController oTabList, string name, Vector3 size, Color color, Texture2D oTexture, Texture2D oTextureSelected = null)
    {
        syvelinIGui3dBaseController oTab = null;

        try
        {
            syvelinGui3dButton item = syvelinGui3dSystem.Create3dButton();
            var oBtnController = item.syvelinController;
            oBtnController.texture = oTexture;
            oBtnController.textureSelected = oTextureSelected;

            item.name = name;
            item.syvelinController.text.text = name;
            item.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * m_tabFontScale;
            // COMANDI: MODIFICO IL LAYOUT DEL TAB
            item.syvelinController.text.anchor = TextAnchor.LowerCenter;
            item.syvelinController.text.Update();
            float h = item.syvelinController.text.textBounds.size.y;
            item.syvelinController.text.editable = false;
            item.syvelinController.text.offset = new Vector3(0, -h, 0);
            item.syvelinController.text.color = color;
            item.syvelinController.item.mesh.color = color;
            item.syvelinController.item.mesh.texture = oTexture;

            float tab_item_width = item.syvelinController.text.textBounds.size.x;
            // A 0.4 wide label in a 0.3 bar gives width 0.45; a 0.2 label gives 0.35. The last
            // argument is 1 minus the label's share of the bar height, e.g. a 0.06 label in a 0.3
            // bar gives 0.8.
            if (tab_item_width > oTabList.tabsSize.y)
            {
                oTabList.AddGui3dItem(item.syvelinController, new Vector3(tab_item_width + m_tab_space_length, 0, 0), 1f - h / oTabList.tabsSize.y);
            }
            else
            {
                oTabList.AddGui3dItem(item.syvelinController, new Vector3(oTabList.tabsSize.y + m_tab_space_length, 0, 0), 1f - h / oTabList.tabsSize.y);
            }

            oTab = item.syvelinController;

        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }

        return oTab;
    }

    /// <summary>
    /// Creates a tab's content background, with a floating image child when a texture is given,
    /// makes it draggable and zoomable when bGesturable is set, and attaches it to the tab. Returns
    /// the background item.
    /// </summary>
    private syvelinIGui3dItem scene_add_background_to_tab(syvelinIGui3dTabListController oTabList, syvelinIGui3dBaseController oTab, string name, Color color, bool bTrasparent, bool bVisible, Texture2D oTexture, bool bGesturable=true)
    {
        syvelinIGui3dBaseController oItem = null;
        try
        {
            syvelinGui3dBackground item = syvelinGui3dSystem.Create3dBackground();
            item.name = name;
            oItem = item.syvelinController;
            oItem.item.mesh.color = color;
            oItem.item.mesh.isTrasparent = bTrasparent;
            // Size changes refit the floating image through scene_tab_content_onChangeSize.
            oItem.item.onSizeChangedCallback += scene_tab_content_onChangeSize;

            if (oTexture != null)
            {
                // mesh floating
                syvelinGui3dBackground itemImage = syvelinGui3dSystem.Create3dBackground();
                itemImage.name = name + "_image";
                oItem = itemImage.syvelinController;
                oItem.item.isInteractive = false;
                oItem.item.mesh.color = Color.white;
                oItem.item.mesh.texture = oTexture;
                // When bVisible is false the image child still exists but is marked transparent.
                oItem.item.mesh.isTrasparent = !bVisible;
                itemImage.transform.parent = item.transform;
                // The image is a child 0.1 lower on z than the background.
                itemImage.transform.localPosition = new Vector3(0, 0, -0.1f);

                // Background as key and image as value, the pair needed for refitting.
                m_mapBackgroundImage.Add(item.syvelinController.item, itemImage.syvelinController.item);
            }

            // From here oItem is the background again, not the image.
            oItem = item.syvelinController;

            if (bGesturable)
            {
                syvelinImageManipulatorCallbacks oManipulator = new syvelinImageManipulatorCallbacks();
			
                // Selection events on the background and notifications from its children both feed
                // the manipulator.
                oItem.item.selectable.onSelectionCallBack += (oData) =>
                {
                    oManipulator.Parse(oData);
                };

                // Clicking the tab resets the manipulator state.
                oTab.item.selectionCallbacks.onClickedCallback += (oData) =>
                {
                	oManipulator.Reset();
                };

                oItem.item.selectable.onChildrenNotify += (oData) =>
                {
                    oManipulator.Parse(oData);
                };
			
                oManipulator.Init(oItem.item.gameObject);
			
                oManipulator.onStartMoveCallback += (sender, localScale, rot, position) =>
                {
                };
			
                oManipulator.onMoveCallback += (sender, position) =>
                {
                    // The position animator is stopped so a running tab slide does not overwrite
                    // the drag.
                    oItem.item.animator.syvelinIAnimatorPosition.Stop();
                    // z is kept, so only x and y follow the finger.
                    position.z = oItem.item.transform.position.z;
                    oItem.item.transform.position = position;
                };
			
                oManipulator.onStartTransformCallback += (sender, localScale, rot, position) =>
                {
                };
			
                oManipulator.onTransformCallback += (sender, localScale, rot, position) =>
                {
                    // Scale, rotation and position follow a two-finger transform; z position and z
                    // scale are kept.
                    oItem.item.animator.syvelinIAnimatorPosition.Stop();
                    localScale.z = oItem.item.transform.localScale.z;
                    position.z = oItem.item.transform.position.z;
                    oItem.item.transform.localScale = localScale;
                    oItem.item.transform.rotation = rot;
                    oItem.item.transform.position = position;
                };
			
                // The final transform is applied once more when the gesture ends.
                oManipulator.onStopCallback += (sender, localScale, rot, position) =>
                {
                    localScale.z = oItem.item.transform.localScale.z;
                    position.z = oItem.item.transform.position.z;
                    oItem.item.transform.localScale = localScale;
                    oItem.item.transform.rotation = rot;
                    oItem.item.transform.position = position;
                };
            }
            oTabList.AddGui3dItemToTab(oItem, oTab);
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }

        return oItem.item;
    }

    /// <summary>
    /// Parents an item to a tab background and converts its design-canvas pixel size and position
    /// to world units. With 1920 by 1080 pixels mapped to 3.022 by 1.7, a 192 by 108 item at scale
    /// 1 becomes 0.302 by 0.17, and pixel (960, 540) becomes local (1.511, -0.85, depth). Pixel y
    /// grows downward, so it is negated.
    /// </summary>
    private void scene_add_eveitem_to_tab_background(syvelinIGui3dItem oTabBackground, syvelinIGui3dEveItemProController oItem, Vector2 pixelPosition, Vector2 pixelSize, float scaleFactor, float scaleFactorWidth, float scaleFactorHeight, float depth = -0.2f)
    {
        try
        {
            oItem.item.gameObject.transform.parent = oTabBackground.gameObject.transform;
            oItem.item.size = new Vector3(m_canvasTabContent.x * (pixelSize.x / m_canvasPixelSize.x) * scaleFactor * scaleFactorWidth, m_canvasTabContent.y * (pixelSize.y / m_canvasPixelSize.y) * scaleFactor * scaleFactorHeight, 0);

            oItem.item.gameObject.transform.localPosition = new Vector3(m_canvasTabContent.x * (pixelPosition.x / m_canvasPixelSize.x), m_canvasTabContent.y * -(pixelPosition.y / m_canvasPixelSize.y), depth);

            // A drag over the item cancels its click.
            oItem.item.selectionCallbacks.lostClickIfDragged = true;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Same conversion as scene_add_eveitem_to_tab_background, for a component button; co_build
    /// passes a depth one lower for each component it places.
    /// </summary>
    private void scene_add_component_to_tab_background(syvelinIGui3dItem oTabBackground, syvelinGui3dButton oItem, Vector2 pixelPosition, Vector2 pixelSize, float scaleFactor, float scaleFactorWidth, float scaleFactorHeight, float depth = -0.2f)
    {
        try
        {
            oItem.gameObject.transform.parent = oTabBackground.gameObject.transform;
            oItem.syvelinController.item.size = new Vector3(m_canvasTabContent.x * (pixelSize.x / m_canvasPixelSize.x) * scaleFactor * scaleFactorWidth, m_canvasTabContent.y * (pixelSize.y / m_canvasPixelSize.y) * scaleFactor * scaleFactorHeight, 0);

            oItem.gameObject.transform.localPosition = new Vector3(m_canvasTabContent.x * (pixelPosition.x / m_canvasPixelSize.x), m_canvasTabContent.y * -(pixelPosition.y / m_canvasPixelSize.y), depth);

            oItem.syvelinController.item.selectionCallbacks.lostClickIfDragged = true;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Overload that discards whether the icon uses its own colours.
    /// </summary>
    private void scene_set_mesh_from_icon(Dictionary<string, string> resourceDictionary, Dictionary<string, object> iconNode, syvelinIGui3dButtonController oBtnController)
    {
        bool IsColored;
        scene_set_mesh_from_icon(resourceDictionary, iconNode, oBtnController, out IsColored);
    }

    /// <summary>
    /// Applies one icon entry to a button: finds its texture through resourceDictionary and the
    /// cache, selects the pixel sub-rectangle, and sets mesh and text colour. o_isColored is
    /// enableColors, and when it is false the colour is white. Errors, such as a missing image, are
    /// logged and leave the button partly set.
    /// </summary>
    private void scene_set_mesh_from_icon(Dictionary<string, string> resourceDictionary, Dictionary<string, object> iconNode, syvelinIGui3dButtonController oBtnController, out bool o_isColored)
    {
        o_isColored = false;

        try
        {
            Dictionary<string, object> position_obj = iconNode["position"] as Dictionary<string, object>;
            Dictionary<string, object> size_obj = iconNode["size"] as Dictionary<string, object>;
            Dictionary<string, object> color_obj = iconNode["color"] as Dictionary<string, object>;
            string srcId = iconNode["srcId"].ToString();

            Vector2 texUVPosition = new Vector2(float.Parse(position_obj["x"].ToString()), float.Parse(position_obj["y"].ToString()));
            Vector2 texUVSize = new Vector2(float.Parse(size_obj["w"].ToString()), float.Parse(size_obj["h"].ToString()));

            o_isColored = bool.Parse(iconNode["enableColors"].ToString());
            Color iconcolor = new Color32(byte.Parse(color_obj["R"].ToString()), byte.Parse(color_obj["G"].ToString()), byte.Parse(color_obj["B"].ToString()), 255);
            if (!o_isColored)
                iconcolor = Color.white;

            Texture2D texture = null;
            // srcId maps to a resource path; an unknown srcId throws KeyNotFoundException here.
            string strTextureName = resourceDictionary[srcId];
            if (!string.IsNullOrEmpty(strTextureName))
            {
                // Each path is decoded once; later icons on the same sheet reuse the cached
                // texture.
                if (!m_mapTextures.ContainsKey(strTextureName))
                {
                    byte[] uiData = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strTextureName, true);
                    if (uiData == null)
						throw new syvelinException(EError.Failed, "Image resource " + strTextureName + " Not Found.");
                    
                    texture = syvelinResourcesBuilder.BuildTexture2D(uiData);
                    m_mapTextures.Add(strTextureName, texture);
                }
                else
                {
                    texture = m_mapTextures[strTextureName];
                }
            }

            Vector2[] uvwcoords = syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(texture.width, texture.height, texUVPosition, texUVSize);
            // UV size is pixel size over texture size: a 64 by 64 icon in a 512 by 256 sheet gives
            // 0.125 by 0.25. The offset is entry 1 of the builder's quad coordinates.
            oBtnController.item.mesh.textureSize = new Vector2(texUVSize.x / texture.width, texUVSize.y / texture.height);
            oBtnController.item.mesh.textureOffset = uvwcoords[1];
            oBtnController.item.mesh.color = iconcolor;
            oBtnController.item.mesh.texture = texture;
            oBtnController.text.color = iconcolor;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    /// <summary>
    /// Registers a controller under its uid. The first controller for a uid also adds the uid to
    /// m_edenSids, so refresh queries it once however many controllers share it.
    /// </summary>
    private void scene_add_eden_controller_to_map(syvelinIEdenParameterController edenController)
    {
        List<syvelinIEdenParameterController> pidList = null;
        if (m_edenParameters.ContainsKey(edenController.uid))
        {
            pidList = m_edenParameters[edenController.uid];
            pidList.Add(edenController);
        }
        else
        {
            pidList = new List<syvelinIEdenParameterController>();
            pidList.Add(edenController);
            m_edenParameters.Add(edenController.uid, pidList);
            m_edenSids.Add(edenController.uid);
        }
    }

    /// <summary>
    /// Registers a GUI under its hide-driving and interactive-driving parameter IDs when the
    /// matching mode is Logic and the ID is non-zero. A GUI is not added twice under one ID, so one
    /// ID used in both roles gives a single entry.
    /// </summary>
    private void scene_add_eden_view_logic(uint driverHidePramID, uint driverInteractivePramID, syvelinIEdenConponentGui drivenGui)
    {
        List<syvelinIEdenConponentGui> ecmpList = null;
        if (driverHidePramID > 0 && drivenGui.hideMode == syvelinEEdenComponentGuiHideMode.Logic)
        {
            if (m_edenGuis.ContainsKey(driverHidePramID))
            {
                ecmpList = m_edenGuis[driverHidePramID];
                if (!ecmpList.Contains(drivenGui))
                    ecmpList.Add(drivenGui);
            }
            else
            {
                ecmpList = new List<syvelinIEdenConponentGui>();
                ecmpList.Add(drivenGui);
                m_edenGuis.Add(driverHidePramID, ecmpList);
            }
        }

        ecmpList = null;
        if (driverInteractivePramID > 0 && drivenGui.interactiveMode == syvelinEEdenComponentGuiInteractiveMode.Logic)
        {
            if (m_edenGuis.ContainsKey(driverInteractivePramID))
            {
                ecmpList = m_edenGuis[driverInteractivePramID];
                if (!ecmpList.Contains(drivenGui))
                    ecmpList.Add(drivenGui);
            }
            else
            {
                ecmpList = new List<syvelinIEdenConponentGui>();
                ecmpList.Add(drivenGui);
                m_edenGuis.Add(driverInteractivePramID, ecmpList);
            }
        }
    }

    /// <summary>
    /// Builds the button for one placed component. compNode is the project component and
    /// compNodeOverride its placement on the map, with icons and UI flags. The type field picks the
    /// behaviour to add; most types then get the common GUI settings, a parameter controller bound
    /// to the component UId and one saved graphic state per icon. Errors are logged and the button
    /// built so far is returned.
    /// </summary>
    private syvelinGui3dButton create_component(Dictionary<string, string> resourceDictionary, Dictionary<string, Dictionary<string, object>> mapComponents, Dictionary<string, object> compNode, Dictionary<string, object> compNodeOverride, string name, Color color, float scaleFactor, float scaleFactorWidth, float scaleFactorHeight, syvelinEEdenConponentGuiViewMode viewMode, syvelinEEdenComponentGuiHideMode eHideMode = syvelinEEdenComponentGuiHideMode.Never, uint hidePrmID = 0, object hideValue = null, syvelinEEdenComponentGuiInteractiveMode eInteractiveMode = syvelinEEdenComponentGuiInteractiveMode.Always, uint interactivePrmID = 0, object interactiveValue = null)
    {

        syvelinGui3dButton oItem = null;

        try
        {
            bool isReadOnly = false;
            bool isCirleDisabled = false;
            // uiReadOnly and uiDisableCircle come from the placement, so the same component can
            // behave differently per map.
            if (compNodeOverride != null)
            {
                if (compNodeOverride.ContainsKey("uiReadOnly"))
                    isReadOnly = bool.Parse(compNodeOverride["uiReadOnly"].ToString());
                if (compNodeOverride.ContainsKey("uiDisableCircle"))
                    isCirleDisabled = bool.Parse(compNodeOverride["uiDisableCircle"].ToString());
            }

            // The Quadera skin never draws the circle.
            if ( syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera )
            {
                isCirleDisabled = true;
            }

            oItem = syvelinGui3dSystem.Create3dButton();
            oItem.name = name;
            oItem.syvelinController.item.mesh.color = color;
            oItem.syvelinController.text.anchor = TextAnchor.LowerCenter;
            oItem.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize;
            oItem.syvelinController.text.Update();
            oItem.syvelinController.text.editable = false;
			
			/// COMANDI: MOSTRO IL TESTO SOPRA IL COMPONENT
            oItem.syvelinController.text.offset = new Vector3(0, -oItem.syvelinController.text.textBounds.size.y, 0);

            uint widgetID = 0;
            // widgetID stays 0 when UId is not an unsigned number.
            uint.TryParse(compNode["UId"].ToString(), out widgetID);

            // Icons come from the placement, not from the component.
            List<object> iconsArray = compNodeOverride["icons"] as List<object>;
			
            // read-only on the component sets the item flag, while the placement's uiReadOnly sets
            // the GUI flag.
            if (compNode.ContainsKey("read-only"))
            {
                oItem.syvelinController.item.readOnly = bool.Parse(compNode["read-only"].ToString());
            }


            string type = compNode["type"].ToString();
            switch (type)
            {
                case "switch":
                    {
                        // Switch: recorded, bound to widgetID and, when week timers exist, tied to
                        // each of them.
                        syvelinEdenSwitch eden = oItem.gameObject.AddComponent<syvelinEdenSwitch>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        eden.syvelinIRecorder = m_recorder;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        // Watching the hide and interactive parameters lets DispatchData drive
                        // this GUI.
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if ( m_client != null )
                        {
                            oController.edenDriver = m_client;
                        }

                        // Frames on widgetID now reach this controller, and refresh queries
                        // widgetID.
                        scene_add_eden_controller_to_map(oController);

                        // With week timers defined, a long press is enabled on the switch and it
                        // gets its own timer collection built from m_timers and bound to its
                        // parameter.
                        if ( m_timers.timerWeekCount > 0 )
                        {
                            var skinButton = oItem.syvelinController.item;
                            skinButton.selectionCallbacks.downThresholdTime = syvelinGui3dSystem.downThresholdTime;
                            skinButton.selectionCallbacks.enableLongDown = true;
                            syvelinTimerWeekCollection wc = new syvelinTimerWeekCollection(m_timers);
                            wc.SetParameterID( widgetID);
                            
                            eden.syvelinTimerWeekCollection = wc;

                            for (int t = 0; t < m_timers.timerWeekCount; ++t)
                            {
                                uint tid = m_timers.GetTimerWeekByIndex(t).tid;
                                // Registers this widget with each timer so timer logic callbacks
                                // reach it.
                                m_client.driver.logic.AddReference(tid, widgetID, eden.logicTimersCallbacks);
                            }
                        }

                        bool isReversed = bool.Parse(compNode["reversed"].ToString());

                        // Each icon is saved as graphic state i with its colour flag, so the order
                        // of the icons list defines the state numbers.
                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "lock":
                    {
                        // Lock: like a switch without timers, plus a password taken from the
                        // component.
                        syvelinEdenLock eden = oItem.gameObject.AddComponent<syvelinEdenLock>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        eden.syvelinIRecorder = m_recorder;

                        eden.syvelinPassword = compNode["password"].ToString();
                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if ( m_client != null )
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        bool isReversed = bool.Parse(compNode["reversed"].ToString());
                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;

                case "pulse":
                    {
                        // Pulse: no recorder; the reversed flag comes from the component.
                        syvelinEdenPulse eden = oItem.gameObject.AddComponent<syvelinEdenPulse>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;

                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        eden.syvelinReversed = bool.Parse(compNode["reversed"].ToString());



                        // The label is the name in bold at the top left, scaled by the component's
                        // scale factor.
                        oItem.syvelinController.text.text = "<b>" + name + "</b>";
                        oItem.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                        oItem.syvelinController.text.anchor = TextAnchor.UpperLeft;
                        oItem.syvelinController.text.offset = Vector3.zero;
                        oItem.syvelinController.text.Update();

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "shutter":
                    {
                        // Shutter: recorded, bound to widgetID, with one graphic state per icon.
                        syvelinEdenShutter eden = oItem.gameObject.AddComponent<syvelinEdenShutter>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        eden.syvelinIRecorder = m_recorder;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "slider":
                    {
                        syvelinEdenSlider eden = oItem.gameObject.AddComponent<syvelinEdenSlider>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        eden.syvelinIRecorder = m_recorder;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        // Optional slider settings; a missing key keeps the slider's own default.
                        var sliderController = eden.syvelinIGui3dSliderController;
                        bool isNoLabel = false;
                        if (compNode.ContainsKey("nolabel"))
                        {
                            isNoLabel = bool.Parse(compNode["nolabel"].ToString());
                        }
                        if (compNode.ContainsKey("min"))
                        {
                            sliderController.min = float.Parse(compNode["min"].ToString());
                        }
                        if (compNode.ContainsKey("max"))
                        {
                            sliderController.max = float.Parse(compNode["max"].ToString());
                        }
                        if (compNode.ContainsKey("step"))
                        {
                            sliderController.step = float.Parse(compNode["step"].ToString());
                        }
                        if (compNode.ContainsKey("suffix"))
                        {
                            sliderController.suffix = compNode["suffix"].ToString();
                        }
                        if (compNode.ContainsKey("digits"))
                        {
                            var iDigit = Int32.Parse(compNode["digits"].ToString());
                            
                            // digits sets the shown decimals with a trailing space: digits 2 shows
                            // 3.14159 as "3.14 ".
                            sliderController.onFormatInfoCallback = (float value) =>
                                {
                                    String formatted = value.ToString("F"+iDigit)+" ";
                                    return formatted;
                                };
                        }
                        // nolabel replaces any digits formatter, since it is assigned afterwards,
                        // with one that returns an empty string.
                        if ( isNoLabel == true )
                        {
                            sliderController.onFormatInfoCallback = (float value) => { return ""; };
                        }

                        if (compNode.ContainsKey("values"))
                        {
                            // Each values entry adds a pair of bounds, from the previous limit to
                            // its to value over 100: to 30 then to 100 gives 0, 0.3, 0.3, 1.
                            List<object> ranges = compNode["values"] as List<object>;
                            float curLimitValue = 0.0f;
                            int k = 0;
                            while (k < ranges.Count)
                            {
                                Dictionary<string, object> valuesObj = ranges[k] as Dictionary<string, object>;
                                eden.syvelinRanges.Add(curLimitValue);
                                curLimitValue = float.Parse(valuesObj["to"].ToString()) / 100.0f;
                                eden.syvelinRanges.Add(curLimitValue);
                                k++;
                            }
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "combo":
                    {
                        // Combo: each icon state can carry its own description text.
                        syvelinEdenCombo eden = oItem.gameObject.AddComponent<syvelinEdenCombo>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        eden.syvelinIRecorder = m_recorder;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if ( m_client != null )
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        // values runs parallel to icons and needs an entry at every icon index.
                        List<object> valuesArray = compNode["values"] as List<object>;
                        int j = 0;
                        while (j < iconsArray.Count)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[j] as Dictionary<string, object>;
                            Dictionary<string, object> cmb_item_obj = valuesArray[j] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            // An entry's description becomes text state j; the label is cleared
                            // after the loop and its font scaled.
                            if (cmb_item_obj.ContainsKey("description"))
                            {
                                oItem.syvelinController.text.text = cmb_item_obj["description"].ToString();
                                oItem.syvelinController.text.SaveCurrentGraphicStateAs(j);
                            }
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(j);
                            oItem.syvelinController.item.mesh.GetGraphicState(j).isColored = hasColors;
                            ++j;
                        }
                        oItem.syvelinController.text.text = "";
                        oItem.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                    }
                    break;
                case "info":
                    {
                        var buttonController = oItem.syvelinController;
                        string gw = compNode["gateway"].ToString();
                        // Gateway eve-gui is a fixed label drawn only from the project data: its
                        // mesh is empty, it is not interactive and no parameter is bound.
                        if (gw == "eve-gui")
                        {
                            // THIS IS A PURE GUI ELEMENT THIS PRODUCE NO VALUE. SHOULD ONLY BE RENDERED WITH THE CREATION DATA DEPLOYED IN eve-set.xml AS STATIC VALUES
                            buttonController.item.mesh.isEmpty = true;
                            buttonController.item.isInteractive = false;
                            buttonController.item.mesh.Update();
                            buttonController.text.color = color;
                            buttonController.text.anchor = TextAnchor.UpperLeft;
                            buttonController.text.offset = Vector3.zero;
                            buttonController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                        }
                        else
                        {
                            buttonController.item.isInteractive = false;
                            // Starts as n.d. and takes its size from the component scale factor.
                            buttonController.text.text = "n.d.";
                            buttonController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                            buttonController.text.offset = Vector3.zero;
                            syvelinEdenInfoText eden = oItem.gameObject.AddComponent<syvelinEdenInfoText>();
                            syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                            syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                            // Optional textFormat.format list: each entry gives decimals, digits,
                            // divisor and suffix, added in order to the GUI's formats.
                            if (compNode.ContainsKey("textFormat"))
                            {
                                List<object> format_arr = null;
                                Dictionary<string, object> format_obj = compNode["textFormat"] as Dictionary<string, object>;
                                if (format_obj != null)
                                {
                                    if (format_obj.ContainsKey("format"))
                                    {
                                        format_arr = format_obj["format"] as List<object>;
                                    }
                                }
                                if (format_arr != null)
                                {
                                    for (int iTextFormat = 0; iTextFormat < format_arr.Count; iTextFormat++)
                                    {
                                        Dictionary<string, object> format_item = format_arr[iTextFormat] as Dictionary<string, object>;
                                        syvelinEdenConponentGui.TextFormat oTextFormat = new syvelinEdenConponentGui.TextFormat();

                                        oTextFormat.decimals = byte.Parse(format_item["decimals"].ToString());
                                        oTextFormat.digits = byte.Parse(format_item["digits"].ToString());
                                        oTextFormat.divisor = Double.Parse(format_item["div"].ToString());
                                        oTextFormat.suffix = format_item["suffix"].ToString();
                                        oGui.textFormats.Add(oTextFormat);

                                    }
                                }
                            }

                            oGui.viewMode = viewMode;
                            oGui.readOnly = isReadOnly;
                            oGui.enableCircle = !isCirleDisabled;
                            oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                            oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                            scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                            oController.uid = widgetID;
                            oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                            if (compNode.ContainsKey("tag"))
                            {
                                oController.tag = compNode["tag"].ToString();
                            }

                            if (m_client != null)
                            {
                                oController.edenDriver = m_client;
                            }

                            scene_add_eden_controller_to_map(oController);

                            for (int i = 0; i < iconsArray.Count; i++)
                            {
                                Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                                bool hasColors = false;
                                scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                                oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                                oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                            }
                        }
                    }
                    break;
                case "info-color":
                    {
                        var buttonController = oItem.syvelinController;
                        buttonController.item.isInteractive = false;

                        // Info-color: a non-interactive indicator with two colours from the
                        // component.
                        syvelinEdenInfoColor eden = oItem.gameObject.AddComponent<syvelinEdenInfoColor>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        var colorParameter0 = compNode["color-0"].ToString().Replace("#", "");
                        // Hex colours may start with #: "#FF8000" gives 255, 128, 0 at full alpha.
                        eden.syvelinColor0 = new Color32(Convert.ToByte(colorParameter0.Substring(0, 2), 16), Convert.ToByte(colorParameter0.Substring(2, 2), 16), Convert.ToByte(colorParameter0.Substring(4, 2), 16), 255);

                        var colorParameter1 = compNode["color-1"].ToString().Replace("#", "");
                        eden.syvelinColor1 = new Color32(Convert.ToByte(colorParameter1.Substring(0, 2), 16), Convert.ToByte(colorParameter1.Substring(2, 2), 16), Convert.ToByte(colorParameter1.Substring(4, 2), 16), 255);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "info-text":
                    {
                        var buttonController = oItem.syvelinController;
                        buttonController.item.isInteractive = false;

                        syvelinEdenInfoTextColor eden = oItem.gameObject.AddComponent<syvelinEdenInfoTextColor>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        // Each state j takes icon j plus text-j and color-j from the component;
                        // all three must exist for every icon.
                        int j = 0;
                        while (j < iconsArray.Count)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[j] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(j);
                            oItem.syvelinController.item.mesh.GetGraphicState(j).isColored = hasColors;
                            string stateText = compNode["text-" + j].ToString();
                            string stateColor = compNode["color-" + j].ToString().Replace("#", "");
                            oItem.syvelinController.text.text = stateText;
                            oItem.syvelinController.text.color = new Color32(Convert.ToByte(stateColor.Substring(0, 2), 16), Convert.ToByte(stateColor.Substring(2, 2), 16), Convert.ToByte(stateColor.Substring(4, 2), 16), 255);
                            oItem.syvelinController.text.Update();
                            oItem.syvelinController.text.SaveCurrentGraphicStateAs(j);
                            ++j;
                        }
                    }
                    break;
                case "tuner":
                    {
                        // Tuner: recorded, with optional range, step, suffix and label format like
                        // the slider.
                        syvelinEdenTuner eden = oItem.gameObject.AddComponent<syvelinEdenTuner>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        eden.syvelinIRecorder = m_recorder;

                        var tunerController = eden.syvelinIGui3dTunerController;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        bool bUpdateOnChange = false;
                        // Only eve-ghost gateways, compared ignoring case, read
                        // ghost/updateonchange, and only a true value is passed on.
                        if(string.Equals(compNode["gateway"].ToString(), "eve-ghost", StringComparison.CurrentCultureIgnoreCase))
                        {
                            if(compNode.ContainsKey("ghost/updateonchange"))
                            {
                                bUpdateOnChange = Boolean.Parse(compNode["ghost/updateonchange"].ToString());
                            }

                            if(bUpdateOnChange)
                            {
                                eden.syvelinSetUpdateOnChange(bUpdateOnChange);
                            }
                            
                        }


                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        bool isNoLabel = false;
                        if (compNode.ContainsKey("nolabel"))
                        {
                            isNoLabel = bool.Parse(compNode["nolabel"].ToString());
                        }
                        if (compNode.ContainsKey("min"))
                        {
                            tunerController.min = float.Parse(compNode["min"].ToString());
                        }
                        if (compNode.ContainsKey("max"))
                        {
                            tunerController.max = float.Parse(compNode["max"].ToString());
                        }
                        if (compNode.ContainsKey("step"))
                        {
                            tunerController.step = float.Parse(compNode["step"].ToString());
                        }
                        if (compNode.ContainsKey("suffix"))
                        {
                            tunerController.suffix = compNode["suffix"].ToString();
                        }
                        if (compNode.ContainsKey("digits"))
                        {
                            var iDigit = Int32.Parse(compNode["digits"].ToString());
                            
                            // The suffix is read when a value is formatted: digits 1 with suffix
                            // "%" shows 42.37 as "42.4 %".
                            tunerController.tuner.onFormatInfoCallback = (float value) =>
                                {
                                    String formatted = value.ToString("F"+iDigit)+" "+tunerController.suffix;
                                    return formatted;
                                };
                        }
                        if ( isNoLabel == true )
                        {
                            tunerController.tuner.onFormatInfoCallback = (float value) => { return ""; };
                        }
                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;

                case "thermostat":
                    {
                        syvelinEdenThermostat eden = oItem.gameObject.AddComponent<syvelinEdenThermostat>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        eden.syvelinIRecorder = m_recorder;

                        var tunerController = eden.syvelinIGui3dTunerController;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        // Thermostat: the suffix is fixed to °C; min, max and step come from the
                        // component when present.
                        tunerController.suffix = "°C";
                        if (compNode.ContainsKey("min"))
                        {
                            tunerController.min = float.Parse(compNode["min"].ToString());
                        }
                        if (compNode.ContainsKey("max"))
                        {
                            tunerController.max = float.Parse(compNode["max"].ToString());
                        }
                        if (compNode.ContainsKey("step"))
                        {
                            tunerController.step = float.Parse(compNode["step"].ToString());
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "timed-thermostat":
                    {
                        syvelinEdenThermoWeek eden = oItem.gameObject.AddComponent<syvelinEdenThermoWeek>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        var timeThermostat = eden.syvelinIGui3dTunerWeekController;
                        // Timed thermostat defaults: 5 to 40 in steps of 0.5.
                        float min = 5.0f;
                        float max = 40.0f;
                        float step = 0.5f;
                        if (compNode.ContainsKey("min"))
                        {
                            min = float.Parse(compNode["min"].ToString());
                        }
                        if (compNode.ContainsKey("max"))
                        {
                            max = float.Parse(compNode["max"].ToString());
                        }
                        if (compNode.ContainsKey("step"))
                        {
                            step = float.Parse(compNode["step"].ToString());
                        }
                        // Values are shown with one decimal and no suffix, e.g. 21.37 as 21.4.
                        timeThermostat.SetParameters(min, max, step, "", (float value) =>
                        {
                            String formatted = value.ToString("F1");
                            return formatted;
                        });

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "datepicker":
                    {
                        // Date picker: label font scaled by the component factor, no recorder.
                        syvelinEdenDatePicker eden = oItem.gameObject.AddComponent<syvelinEdenDatePicker>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        
                        oItem.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                        
                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "ipcamera":
                    {
                        // IP camera: bound to widgetID with icon states; no recorder.
                        syvelinEdenVideoStream eden = oItem.gameObject.AddComponent<syvelinEdenVideoStream>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "rgb-light":
                    {
                        // RGB light: recorded, bound to widgetID, with icon states.
                        syvelinEdenColor eden = oItem.gameObject.AddComponent<syvelinEdenColor>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        eden.syvelinIRecorder = m_recorder;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "scenario":
                    {
                        syvelinIEdenParameterController oController = null;
                        syvelinIEdenConponentGui oGui = null;
                        bool isHD = false;
                        string gw = compNode["gateway"].ToString();
                        List<object> ghostArray = null;

                        if (compNode.ContainsKey("ghost"))
                        {
                            ghostArray = compNode["ghost"] as List<object>;
                        }
                        if (ghostArray == null)
                            ghostArray = new List<object>();

                        // HD scenario when the component lists no ghost entries and its gateway is
                        // not eve-ghost, ignoring case; otherwise the VR scenario.
                        if (ghostArray.Count == 0 && !gw.Equals("eve-ghost", StringComparison.OrdinalIgnoreCase))
                        {
                            isHD = true;

                            syvelinEdenHDScenario eden = oItem.gameObject.AddComponent<syvelinEdenHDScenario>();
                            oController = eden.syvelinIEdenParameterController;
                            oGui = eden.syvelinIEdenConponentGui;
                        }
                        else
                        {
                            isHD = false;

                            syvelinEdenVRScenario eden = oItem.gameObject.AddComponent<syvelinEdenVRScenario>();
                            oController = eden.syvelinIEdenParameterController;
                            oGui = eden.syvelinIEdenConponentGui;
                        }

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;

                            if (isHD)
                            {
                                bool hasColors = false;
                                scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                                oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                                oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                            }
                            else
                            {
                                bool hasColors = false;
                                scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                                oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                                oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                            }
                        }
                    }
                    break;
                case "remoteScenario":
                    {
                        // Remote scenario: a long press is enabled on the button.
                        var skinButton = oItem.syvelinController.item;
                        skinButton.selectionCallbacks.downThresholdTime = syvelinGui3dSystem.downThresholdTime;
                        skinButton.selectionCallbacks.enableLongDown = true;

                        syvelinEdenRemoteScenario eden = oItem.gameObject.AddComponent<syvelinEdenRemoteScenario>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        eden.syvelinIRecorder = m_recorder;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        // This controller is not put in m_edenParameters, so DispatchData does not
                        // route frames to it and refresh does not query it; it is registered with
                        // the logic layer under its own uid instead.
                        m_client.driver.logic.AddReference(oController.uid, oController.uid, eden.logicGeneralCallbacks);



                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }

                    }
                    break;
                case "seeker":
                    {
                        syvelinEdenSeeker eden = oItem.gameObject.AddComponent<syvelinEdenSeeker>();
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        // widget/components gives the previous and next parameter IDs in its first
                        // two entries; with fewer than two, neither is bound.
                        List<object> arraySeeker = compNode["widget/components"] as List<object>;
                        uint relatedSeeker = 0;
                        if (arraySeeker.Count >= 2)
                        {
                            relatedSeeker = uint.Parse(arraySeeker[0].ToString());
                            eden.syvelinIEdenParameterControllerPrev.uid = relatedSeeker;
                            eden.syvelinIEdenParameterControllerPrev.withoutCache = bool.Parse(compNode["cache"].ToString());
                            if (compNode.ContainsKey("tag"))
                            {
                                eden.syvelinIEdenParameterControllerPrev.tag = compNode["tag"].ToString();
                            }

                            if (m_client != null)
                            {
                                eden.syvelinIEdenParameterControllerPrev.edenDriver = m_client;
                            }

                            scene_add_eden_controller_to_map(eden.syvelinIEdenParameterControllerPrev);

                            relatedSeeker = uint.Parse(arraySeeker[1].ToString());
                            eden.syvelinIEdenParameterControllerNext.uid = relatedSeeker;
                            eden.syvelinIEdenParameterControllerNext.withoutCache = bool.Parse(compNode["cache"].ToString());
                            if (compNode.ContainsKey("tag"))
                            {
                                eden.syvelinIEdenParameterControllerNext.tag = compNode["tag"].ToString();
                            }

                            if (m_client != null)
                            {
                                eden.syvelinIEdenParameterControllerNext.edenDriver = m_client;
                            }

                            scene_add_eden_controller_to_map(eden.syvelinIEdenParameterControllerNext);
                        }

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "bargraph":
                    {
                        syvelinEdenBarGraph eden = oItem.gameObject.AddComponent<syvelinEdenBarGraph>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        // The parameter ID comes from the value of the first gui/components entry,
                        // not from the component UId.
                        Dictionary<string, object> prmObj = (compNode["gui/components"] as List<object>)[0] as Dictionary<string, object>;
                        oController.uid = uint.Parse(prmObj["value"].ToString());
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                            // Text state i is saved with each icon state.
                            oItem.syvelinController.text.Update();
                            oItem.syvelinController.text.SaveCurrentGraphicStateAs(i);
                        }

                        var bgController = eden.syvelinIGui3dBarGraphController;
                        if (compNode.ContainsKey("gui/range-min"))
                        {
                            bgController.min = float.Parse(compNode["gui/range-min"].ToString());
                        }
                        if (compNode.ContainsKey("gui/range-max"))
                        {
                            bgController.max = float.Parse(compNode["gui/range-max"].ToString());
                        }

                        // Bar count, mode and direction default to 0 and are cast to
                        // EBarGraphVisual and EBarGraphOrientation.
                        int numBars;
                        int newMode;
                        int newDirection;
                        numBars = 0;
                        newMode = 0;
                        newDirection = 0;

                        if (compNode.ContainsKey("gui/number-bars"))
                        {
                            numBars = int.Parse(compNode["gui/number-bars"].ToString());
                        }
                        if (compNode.ContainsKey("gui/mode"))
                        {
                            newMode = int.Parse(compNode["gui/mode"].ToString());
                        }
                        if (compNode.ContainsKey("gui/direction"))
                        {
                            newDirection = int.Parse(compNode["gui/direction"].ToString());
                        }

                        // Rebuilds the bars with the chosen layout, then resets the colours and
                        // updates.
                        bgController.meshBarGraph.Rebuild(numBars, (EBarGraphVisual)newMode, (EBarGraphOrientation)newDirection);
                        bgController.meshBarGraph.SetDefaultColors();
                        bgController.meshBarGraph.Update();
                    }
                    break;
                case "chart":
                    {
                        syvelinEdenChart eden = oItem.gameObject.AddComponent<syvelinEdenChart>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                            // The GUI also records each icon state under the same index.
                            oGui.AddCurrentStateAs(i);
                        }
                    }
                    break;
                case "label":
                    {
                        // Labels bind no parameter: the name is shown at the top left on a
                        // transparent, non-interactive mesh, and each icon contributes only a text
                        // state.
                        var oLabel = oItem.gameObject.AddComponent<syvelinEdenLabel>();
                        var oGui = oLabel.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);


                        oItem.syvelinController.text.text = name;
                        oItem.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                        oItem.syvelinController.text.anchor = TextAnchor.UpperLeft;
                        oItem.syvelinController.text.offset = Vector3.zero;
                        oItem.syvelinController.item.mesh.isTrasparent = true;
                        oItem.syvelinController.item.isInteractive = false;
						
						for (int i = 0; i < iconsArray.Count; i++)
						{
							Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
							bool hasColors = false;
							scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
							oItem.syvelinController.text.Update();
							oItem.syvelinController.text.SaveCurrentGraphicStateAs(i);
						}
                    }
                    break;
               
                case "browser":
                    {
                        syvelinEdenOpenBrowser eden = oItem.gameObject.AddComponent<syvelinEdenOpenBrowser>();
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        // An empty url/browser-url leaves the component's URL as it is; a missing
                        // key throws and is logged.
                        string strUrlCallback = compNode["url/browser-url"].ToString();
                        if (!string.IsNullOrEmpty(strUrlCallback))
                        {
                            eden.syvelinUrl = strUrlCallback;
                        }                      

                        bool hasColors = false;
                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                            oGui.AddCurrentStateAs(i);
                        }
                    }
                    break;
                case "time":
                    {
                        // Time starts as n.d., is not interactive and does not take the readOnly
                        // or circle settings.
                        oItem.syvelinController.text.fontSize = syvelinGui3dSystem.fontSize * scaleFactor;
                        oItem.syvelinController.text.offset = Vector3.zero;
                        oItem.syvelinController.item.isInteractive = false;
                        oItem.syvelinController.text.text = "n.d.";
                        syvelinEdenTime eden = oItem.gameObject.AddComponent<syvelinEdenTime>();

                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "weektimer":
                    {
                        // Week timers themselves are read in co_build; here the button only gets
                        // placeholder behaviour, its icon states and no interaction.
                        syvelinEdenDummy eden = oItem.gameObject.AddComponent<syvelinEdenDummy>();
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        if (compNode.ContainsKey("gui/default"))
                        {
                            bool isDefault = bool.Parse(compNode["gui/default"].ToString());
                        }

                        bool hasColors = false;
                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                            oGui.AddCurrentStateAs(i);
                        }
                        oItem.syvelinController.item.isInteractive = false;
                    }
                    break;
                case "weektimercalendar":
                    {
                        syvelinEdenYearTimer eden = oItem.gameObject.AddComponent<syvelinEdenYearTimer>();

                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }

                        // The calendar is built from the week timers collected in co_build.
                        eden.syvelinTimerWeekCollectionCalendar = new syvelinTimerWeekCollectionCalendar(m_timers);
                    }
                    break;
                case "image":
                    {
                        Texture2D oTexture = null;
                        // gui/src is the cache key, and the path loaded is that value without its
                        // first two characters.
                        string strTextureName = compNode["gui/src"].ToString();
                        if (!string.IsNullOrEmpty(strTextureName))
                        {
                            if (!m_mapTextures.ContainsKey(strTextureName))
                            {
                                byte[] uiData = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strTextureName.Substring(2), true);
                                if (uiData == null)
									throw new syvelinException(EError.Failed, "Image resource " + strTextureName + " Not Found.");

                                oTexture = syvelinResourcesBuilder.BuildTexture2D(uiData);
                                m_mapTextures.Add(strTextureName, oTexture);
                            }
                            else
                            {
                                oTexture = m_mapTextures[strTextureName];
                            }
                        }
                        // An empty gui/src leaves the texture null.
                        oItem.syvelinController.item.mesh.texture = oTexture;

                        syvelinEdenDummy eden = oItem.gameObject.AddComponent<syvelinEdenDummy>();
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);
                    }
                    break;
                case "dynamic":
                    {
                        syvelinEdenDynamic eden = oItem.gameObject.AddComponent<syvelinEdenDynamic>();
                        syvelinIEdenParameterController oController = eden.syvelinIEdenParameterController;
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        oController.uid = widgetID;
                        oController.withoutCache = bool.Parse(compNode["cache"].ToString());
                        if (compNode.ContainsKey("tag"))
                        {
                            oController.tag = compNode["tag"].ToString();
                        }

                        if (m_client != null)
                        {
                            oController.edenDriver = m_client;
                        }

                        scene_add_eden_controller_to_map(oController);

                        bool hasColors = false;
                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                            oGui.AddCurrentStateAs(i);
                        }
                    }
                    break;
                case "w-thermostat":
                    {
                        syvelinEdenWThermostat eden = oItem.gameObject.AddComponent<syvelinEdenWThermostat>();
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;

                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        // in questo caso i widger sono in realta due perche ho un riferimento definito lato server
                        // aggiungo ora seconda view per la temperatura letta per la quale serve definire il parametro della temperatura letta

                        List<object> components = null;
                        // A gui/components entry with gui/temperature names a second parameter
                        // holding the measured temperature; its controller is bound and the
                        // temperature view shown, starting at 0.0 °C.
                        if (compNode.ContainsKey("gui/components"))
                        {
                            components = compNode["gui/components"] as List<object>;
                        }
                        uint readTemperaturePrmID = 0;
                        if (components != null)
                        {

                            for (int it = 0; it < components.Count; it++)
                            {
                                Dictionary<string, object> compEntry = components[it] as Dictionary<string, object>;

                                if (compEntry.ContainsKey("gui/temperature"))
                                {
                                    readTemperaturePrmID = uint.Parse(compEntry["gui/temperature"].ToString());
                                    if (readTemperaturePrmID != 0)
                                    {
                                        Dictionary<string, object> tcomp = mapComponents[readTemperaturePrmID.ToString()];
                                        eden.edenTemperature.uid = readTemperaturePrmID;
                                        eden.edenTemperature.withoutCache = bool.Parse(compNode["cache"].ToString());
                                        if (compNode.ContainsKey("tag"))
                                        {
                                            eden.edenTemperature.tag = compNode["tag"].ToString();
                                        }

                                        if (m_client != null)
                                        {
                                            eden.edenTemperature.edenDriver = m_client;
                                        }

                                        scene_add_eden_controller_to_map(eden.edenTemperature);

                                        var tempViewController = eden.widget.temperature;
                                        tempViewController.item.isActive = true;
                                        tempViewController.text.text = "0.0 °C";
                                        tempViewController.Update();
                                    }
                                }
                            }
                        }

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
                case "seat":
                    {
                        syvelinEdenSeat eden = oItem.gameObject.AddComponent<syvelinEdenSeat>();
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        // Each gui/components entry binds one of three controllers by key, checked
                        // in the order dynamic, uid, name; an entry with none of these is skipped.
                        List<object> components = compNode["gui/components"] as List<object>;
                        for (int iComponents = 0; iComponents < components.Count; ++iComponents)
                        {
                            Dictionary<string, object> compEntry = components[iComponents] as Dictionary<string, object>;
                            syvelinEdenParameterController cmpController = null;


                            if (compEntry.ContainsKey("dynamic"))
                            {
                                cmpController = eden.edenDynamic;
                                cmpController.uid = uint.Parse(compEntry["dynamic"].ToString());
                            }
                            else if (compEntry.ContainsKey("uid"))
                            {
                                cmpController = eden.edenSeatID;
                                cmpController.uid = uint.Parse(compEntry["uid"].ToString());
                            }
                            else if (compEntry.ContainsKey("name"))
                            {
                                cmpController = eden.edenSeatName;
                                cmpController.uid = uint.Parse(compEntry["name"].ToString());
                            }

                            if (cmpController != null)
                            {
                                cmpController.withoutCache = bool.Parse(compNode["cache"].ToString());
                                if (compNode.ContainsKey("tag"))
                                {
                                    cmpController.tag = compNode["tag"].ToString();
                                }

                                if (m_client != null)
                                {
                                    cmpController.edenDriver = m_client;
                                }

                                scene_add_eden_controller_to_map(cmpController);
                            }
                        }

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                            oItem.syvelinController.text.Update();
                            oItem.syvelinController.text.SaveCurrentGraphicStateAs(i);
                        }
                    }
                    break;
                case "goto":
                    {
                        syvelinIEdenConponentGui goToGui = null;
                        int goToX = 0;
                        int goToY = 0;
                        // A goto button shows no label, only its icon states.
                        oItem.syvelinController.text.text = "";
                        oItem.syvelinController.text.Update();

                        syvelinEdenGoTo eden = oItem.gameObject.AddComponent<syvelinEdenGoTo>();
                        goToGui = eden.syvelinIEdenConponentGui;
                        goToGui.viewMode = viewMode;
                        goToGui.readOnly = isReadOnly;
                        goToGui.enableCircle = !isCirleDisabled;
                        goToGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        goToGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, goToGui);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.text.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }

                        goToY = 0;
                        // Unparsable IDs stay 0, which becomes -1 and is clamped to 0 by
                        // scene_set_navigator.
                        int.TryParse(compNode["gui/menu_item_id"].ToString(), out goToY);
                        goToX = 0;
                        int.TryParse(compNode["gui/tab_item_id"].ToString(), out goToX);

                        // Converts the 1-based menu and tab IDs to 0-based; a read-only button
                        // ignores the click.
                        oItem.syvelinController.onClickedCallback += (oBtn) =>
                        {
                            if (goToGui.readOnly)
                                return;
                            scene_set_navigator(goToX - 1, goToY - 1);
                        };
                    }
                    break;
                case "widget":
                    {
                        string strWidgetType = compNode["widget/type"].ToString();
                        switch (strWidgetType)
                        {
                            // A dimmer binds a switch and an intensity parameter from
                            // widget/components; the switch's off and on icons are the first two
                            // icons of the referenced switch component.
                            case "dimmer":
                                {
                                    syvelinEdenWidgetDimmer eden = oItem.gameObject.AddComponent<syvelinEdenWidgetDimmer>();
                                    syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                                    oGui.viewMode = viewMode;
                                    oGui.readOnly = isReadOnly;
                                    oGui.enableCircle = !isCirleDisabled;
                                    oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                                    oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                                    scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);
                                    eden.syvelinIGui3dDimmerController.text.text = name;
                                    eden.syvelinIGui3dDimmerController.text.Update();
                                    eden.syvelinIRecorder = m_recorder;

                                    Dictionary<string, object> widgetSidsObj = null;
                                    List<object> components = compNode["widget/components"] as List<object>;
                                    for (int iWidgetComponent = 0; iWidgetComponent < components.Count; iWidgetComponent++)
                                    {
                                        Dictionary<string, object> widgetObj = components[iWidgetComponent] as Dictionary<string, object>;
                                        uint relatedWidget = 0;
                                        if (widgetObj.ContainsKey("switch"))
                                        {
                                            relatedWidget = uint.Parse(widgetObj["switch"].ToString());
                                            eden.syvelinIEdenParameterControllerSwitch.uid = relatedWidget;
                                            eden.syvelinIEdenParameterControllerSwitch.withoutCache = bool.Parse(compNode["cache"].ToString());
                                            if (compNode.ContainsKey("tag"))
                                            {
                                                eden.syvelinIEdenParameterControllerSwitch.tag = compNode["tag"].ToString();
                                            }

                                            if (m_client != null)
                                            {
                                                eden.syvelinIEdenParameterControllerSwitch.edenDriver = m_client;
                                            }

                                            scene_add_eden_controller_to_map(eden.syvelinIEdenParameterControllerSwitch);

                                            // The referenced switch must be in mapComponents; the
                                            // indexer throws otherwise.
                                            widgetSidsObj = mapComponents[relatedWidget.ToString()];
                                            if (widgetSidsObj != null)
                                            {
                                                List<object> widgetConfArray = widgetSidsObj["icons"] as List<object>;
                                                scene_set_mesh_from_icon(resourceDictionary, widgetConfArray[0] as Dictionary<string, object>, eden.syvelinIGui3dDimmerController.switchOff);
                                                scene_set_mesh_from_icon(resourceDictionary, widgetConfArray[1] as Dictionary<string, object>, eden.syvelinIGui3dDimmerController.switchOn);
                                            }
                                        }
                                        else if (widgetObj.ContainsKey("intensity"))
                                        {
                                            relatedWidget = uint.Parse(widgetObj["intensity"].ToString());
                                            eden.syvelinIEdenParameterControllerIntensity.uid = relatedWidget;
                                            eden.syvelinIEdenParameterControllerIntensity.withoutCache = bool.Parse(compNode["cache"].ToString());
                                            if (compNode.ContainsKey("tag"))
                                            {
                                                eden.syvelinIEdenParameterControllerIntensity.tag = compNode["tag"].ToString();
                                            }

                                            if (m_client != null)
                                            {
                                                eden.syvelinIEdenParameterControllerIntensity.edenDriver = m_client;
                                            }

                                            scene_add_eden_controller_to_map(eden.syvelinIEdenParameterControllerIntensity);
                                        }
                                    }

                                    for (int i = 0; i < iconsArray.Count; i++)
                                    {
                                        Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                                        // Dimmer states copy the mesh and text look after each
                                        // icon is applied, instead of saving graphic states.
                                        syvelinEdenWidgetDimmer.State edenState = new syvelinEdenWidgetDimmer.State();
                                        scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out edenState.isColored);
                                        edenState.textureOffset = oItem.syvelinController.item.mesh.textureOffset;
                                        edenState.textureSize = oItem.syvelinController.item.mesh.textureSize;
                                        edenState.texture = oItem.syvelinController.item.mesh.texture;
                                        edenState.color = oItem.syvelinController.item.mesh.color;
                                        edenState.textColor = oItem.syvelinController.text.color;
                                        oGui.AddState(i, edenState);
                                    }
                                }
                                break;
                            // Unknown widget types keep the button with no behaviour added.
                            default:
                                {
                                }
                                break;
                        }
                    }
                    break;
                default:
                    {
                        // Unknown types are logged with their JSON and shown as a named
                        // placeholder with the icon states.
                        Console.WriteLine(JSON.ToJSON(compNode));
                        Debug.LogError("Unknown component type " + compNode["type"].ToString());
                        oItem.syvelinController.text.text = name;
                        oItem.syvelinController.text.Update();
                        syvelinEdenDummy eden = oItem.gameObject.AddComponent<syvelinEdenDummy>();
                        syvelinIEdenConponentGui oGui = eden.syvelinIEdenConponentGui;
                        oGui.viewMode = viewMode;
                        oGui.readOnly = isReadOnly;
                        oGui.enableCircle = !isCirleDisabled;
                        oGui.SetHideMode(eHideMode, hidePrmID, hideValue);
                        oGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
                        scene_add_eden_view_logic(hidePrmID, interactivePrmID, oGui);

                        for (int i = 0; i < iconsArray.Count; i++)
                        {
                            Dictionary<string, object> entry_obj = iconsArray[i] as Dictionary<string, object>;
                            bool hasColors = false;
                            scene_set_mesh_from_icon(resourceDictionary, entry_obj, oItem.syvelinController, out hasColors);
                            oItem.syvelinController.text.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
                            oItem.syvelinController.item.mesh.GetGraphicState(i).isColored = hasColors;
                        }
                    }
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        return oItem;
    }

    private syvelinIGui3dItem scene_add_logout_item_to_maindock(string name, Vector3 size, Color color, Texture2D oTexture)
    {
        // Same layout as scene_add_item_to_dock without the font scale, alpha or selected texture;
        // exceptions reach the caller.
        var item = syvelinGui3dSystem.Create3dButton();
        size *= m_mainDock.syvelinIGui3dListController.size.x;
        size.z = 0;
        item.name = name;
        item.syvelinController.text.text = name;
        item.syvelinController.text.anchor = TextAnchor.LowerCenter;
        item.syvelinController.text.editable = false;
        item.syvelinController.text.Update();
        item.syvelinController.text.offset = new Vector3(0, -item.syvelinController.text.textBounds.size.y, 0);
        item.syvelinController.text.color = color;
        item.syvelinController.item.size = size;
        item.syvelinController.item.mesh.color = color;
        item.syvelinController.item.mesh.texture = oTexture;
        size.y -= item.syvelinController.text.offset.y;
        m_mainDock.syvelinIGui3dListController.AddGui3dItem(item.syvelinController, new Vector3(0, m_mainDock.syvelinIGui3dListController.driverSize.y, 0), size, false);
        item.gameObject.isStatic = true;
        m_mainDock.syvelinIGui3dListController.ForceUpdate();
        return item.syvelinController.item;
    }

    /// <summary>
    /// Builds the selected-state image path by prefixing the file name with selected_:
    /// icons/home.png becomes icons/selected_home.png and home.png becomes selected_home.png. A
    /// backslash anywhere makes backslash the separator of the rebuilt path.
    /// </summary>
    private string created_selected_texture_name(string strTextureName)
    {
        string separator = "/";
        int countBars = strTextureName.LastIndexOf("/");
        int countBackBars = strTextureName.LastIndexOf("\\");
        if (countBars == -1 && countBackBars == -1)
            return "selected_" + strTextureName;

        if (countBackBars != -1)
            separator = "\\";

        string path = Path.GetDirectoryName(strTextureName) + separator;
        string tname = "selected_" + Path.GetFileName(strTextureName);
        return  path + tname;
    }
    // MAIN GRAPH
    IEnumerator co_build()
    {
        // Builds the scene in steps, yielding between them so each Update runs one: project,
        // application and user; resource map; component index and timers; user layout and dock;
        // then per dock item its tab list, and per map its tab, background and components; last
        // the logout item. C# forbids yield inside a try with a catch, so each step has its own
        // try; an error is logged and ends the build, leaving what was built in place.
        Dictionary<string, object> jsonUser = new Dictionary<string, object>();
        Dictionary<string, string> resourcesDictionary = new Dictionary<string, string>();
        Dictionary<string, Dictionary<string, object>> mapComponents = new Dictionary<string, Dictionary<string, object>>();

        {
            Dictionary<string, object> jsonRoot = null;
            Dictionary<string, object> jsonApplication = null;
            try
            {                
                // An unreadable or non-object project ends the build here.
                jsonRoot = fastJSON.JSON.Parse(syvelin.Storage.Data.Eden.LoadProject(m_dbPath)) as Dictionary<string, object>;

                if (jsonRoot == null)
                    throw new syvelinException(EError.Failed, "No Main Data Found.");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                yield break;
            }

            try
            {
                jsonApplication = jsonRoot["Application"] as Dictionary<string, object>;

                if (jsonApplication == null)
                    throw new syvelinException(EError.Failed, "No Application Found.");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                yield break;
            }

            jsonUser = null;
            try
            {
                List<object> usersList = jsonRoot["Users"] as List<object>;
                if (usersList == null)
                    throw new syvelinException(EError.Failed, "No Users Found.");

                // Picks the first user whose name equals m_userName exactly, case-sensitive.
                // jsonUser is reset for each non-match, so it is null when no user matches.
                for (int i = 0; i < usersList.Count; ++i)
                {
                    jsonUser = usersList[i] as Dictionary<string, object>;
                    string name = (string)jsonUser["name"];
                    if (!string.IsNullOrEmpty(name))
                    {
                        if (name.Equals(m_userName))
                        {
                            break;
                        }
                        else
                        {
                            jsonUser = null;
                        }
                    }
                    else
                    {
                        jsonUser = null;
                    }
                }

                if (jsonUser == null)
                    throw new syvelinException(EError.Failed, "User " + m_userName + " Not Found.");

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                yield break;
            }

            // Each yield hands control back until the next Update.
            yield return null;

            try
            {
                // iconsPans maps resource IDs to image paths; the first path for an ID wins and
                // empty IDs are skipped.
                List<object> iconsPansArray = jsonApplication["iconsPans"] as List<object>;
                if (iconsPansArray != null)
                {
                    for (int j = 0; j < iconsPansArray.Count; j++)
                    {
                        Dictionary<string, object> iconpan_obj = iconsPansArray[j] as Dictionary<string, object>;
                        string id = (string)iconpan_obj["id"];
                        string path = (string)iconpan_obj["path"];
                        if (id.Length > 0 && !resourcesDictionary.ContainsKey(id))
                        {
                            resourcesDictionary.Add(id, path);
                        }
                    }
                }

                List<object> userUI = jsonUser["UI"] as List<object>;
                for (int i = 0; i < userUI.Count; i++)
                {
                    Dictionary<string, object> ui_obj = userUI[i] as Dictionary<string, object>;
                    List<object> aMaps = ui_obj["maps"] as List<object>;
                    for (int j = 0; j < aMaps.Count; j++)
                    {
                        Dictionary<string, object> mapNode = aMaps[j] as Dictionary<string, object>;
                        // Map backgrounds are registered too, keyed by their own value and mapped
                        // to that value without its first two characters.
                        string backgroundImage = (string)mapNode["background"];

                        if (!string.IsNullOrEmpty(backgroundImage))
                        {
                            string path = backgroundImage.Substring(2);
                            if (backgroundImage.Length > 0 && !resourcesDictionary.ContainsKey(backgroundImage))
                            {
                                resourcesDictionary.Add(backgroundImage, path);
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                yield break;
            }

            yield return null;

	        try
            {
		        // Indexes every component by UId for create_component; a repeated UId makes Add
		        // throw and ends the build.
		        List<object> arrayComponents = jsonRoot["Components"] as List<object>;
		        for ( int iWidget = 0; iWidget < arrayComponents.Count; iWidget ++ )
		        {
                    Dictionary<string, object> object_obj = arrayComponents[iWidget] as Dictionary<string, object>;
                    mapComponents.Add(object_obj["UId"].ToString(), object_obj);

                    string type = object_obj["type"].ToString();
    				
				    switch ( type )
				    {
				    // Week timers are collected before any map is built, so switches created later
				    // see them.
				    case "weektimer":
					    {
						    string name = object_obj["name"].ToString();
						    uint tid = uint.Parse(object_obj["UId"].ToString());
						    bool isdefault = bool.Parse(object_obj["gui/default"].ToString());
						    m_timers.AddTimerWeek(name, tid, isdefault);
					    }
					    break;
					case "shell":
						{
							uint uid = UInt32.Parse(object_obj["UId"].ToString());
							// A shell component gets a logic callback under its uid; its commands
							// go to parse_logic_shell_command, and scene_update_navigator sends
							// navigator_change messages to it.
							m_logicShellCallback = new EdenLogicShellCallback( uid );
							
							m_logicShellCallback.onCommandCallback +=
								(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string,object> jsonArgs) =>
							{
								parse_logic_shell_command( senderCommand, strCommandType, jsonArgs );
							};
							
							m_client.driver.logic.AddReference( uid, uid, m_logicShellCallback );
						}
						break;	
				    }
				
			    }
		    }
		    catch( Exception e )
		    {
			    Console.WriteLine( e );
			    yield break;
		    }
		
		    yield return null;
        }
        {
            Dictionary<string, object> jsonLogout = null;
            List<object> userUI = null;
		    try
		    {
                // isArabic defaults to false when the key is missing or not a boolean.
                bool isArabic = false;
                if (jsonUser.ContainsKey("isArabic"))
                {
                    if (!bool.TryParse(jsonUser["isArabic"].ToString(), out isArabic))
                    {
                        isArabic = false;
                    }
                }
				syvelinGui3dMeshText.isArabic = isArabic;
                if (jsonUser.ContainsKey("locale"))
                {
					syvelinGui3dMeshText.locale = jsonUser["locale"].ToString();
                }
			    int leftBar = Int32.Parse(jsonUser["leftBar"].ToString());
			    int topBar = Int32.Parse(jsonUser["topBar"].ToString());
			    m_mainDockVisible = true;
			    m_tabVisible = true;
			    // A bar size of 0 hides that bar while a nominal 230 or 180 pixels still sizes it
			    // for layout.
			    if (leftBar == 0) { leftBar = 230; m_mainDockVisible = false;}
			    if (topBar == 0) {topBar = 180; m_tabVisible = false;}
			    m_mainDockFlip = bool.Parse(jsonUser["flipLeftBar"].ToString());
			    m_tabFlip = bool.Parse(jsonUser["flipTopBar"].ToString());

                Color barColor = Color.black;
                string strBarAlpha = null;

                if (jsonUser.ContainsKey("barAlpha"))
                {
                    strBarAlpha = jsonUser["barAlpha"].ToString();
                }

                if (string.IsNullOrEmpty(strBarAlpha))
                {
                    strBarAlpha = "FF";
                }
                else
                {
                    int iAlpha = 0;
                    if (Int32.TryParse(strBarAlpha, out iAlpha))
                    {
                        // barAlpha is a percentage turned into two hex digits: 50 gives (int)(255
                        // * 0.5) = 127, written 7F; a missing or non-numeric value gives FF.
                        iAlpha = (int)((float)255 * ((float)iAlpha / (float)100));
                        strBarAlpha = iAlpha.ToString("X2");
                    }
                    else
                    {
                        strBarAlpha = "FF";
                    }
                }


                string strBarColor = null;
                if (jsonUser.ContainsKey("barColor"))
                {
                    strBarColor = jsonUser["barColor"].ToString();
                }
                if (!string.IsNullOrEmpty(strBarColor))
                {
                    // The alpha digits are appended to barColor before parsing; the dock takes
                    // this colour and the blur mask is reset.
                    barColor = syvelinMathUtility.ColorFromHex(strBarColor + strBarAlpha);
                    m_mainDockColor = barColor;
                    syvelinGui3dSystem.blurMaskColorWeight = 0;
                    syvelinGui3dSystem.blurMaskColor = Color.black;
                }

                Dictionary<string, object> objCanvas = jsonUser["canvas"] as Dictionary<string, object>;
                Vector2 canvasSize = new Vector2(float.Parse(objCanvas["w"].ToString()), float.Parse(objCanvas["h"].ToString()));
                string strBackgroundImage = jsonUser["backgroundImage"].ToString();

			    float mainPanelWidth = m_mainDockSize.x;
			    float tabsHeight = m_tabsSize.y;

                jsonLogout = jsonUser["logoutIcon"] as Dictionary<string, object>;

                Texture2D textureBackground = syvelinGui3dSystem.skin.backgroundSceneTexture;
                if (!string.IsNullOrEmpty(strBackgroundImage))
                {
                    // ../ in the background path is replaced with /.
                    strBackgroundImage = strBackgroundImage.Replace("../", "/");
                    if (strBackgroundImage.Length > 0)
                    {
                        if (!m_mapTextures.ContainsKey(strBackgroundImage))
                        {
                            byte[] uiData = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strBackgroundImage, true);

                            if (uiData == null)
                                throw new syvelinException(EError.Failed, "Image resource " + strBackgroundImage + " Not Found.");

                            textureBackground = syvelinResourcesBuilder.BuildTexture2D(uiData);
                            m_mapTextures.Add(strBackgroundImage, textureBackground);
                        }
                        else
                        {
                            textureBackground = m_mapTextures[strBackgroundImage];
                        }
                    }
                }
                // Bar sizes as fractions of the canvas: leftBar 230 on a 1920 wide canvas gives
                // about 0.12, topBar 180 on 1080 about 0.167.
                mainPanelWidth = leftBar / canvasSize.x;
                tabsHeight = topBar / canvasSize.y;
                m_mainPixelSize = mainPanelWidth / syvelinSystem.mainCamera.pixelSize.x;
			
			    m_tabPixelSize = tabsHeight / syvelinSystem.mainCamera.pixelSize.y;
			
			    if( mainPanelWidth / 0.2f > 1 )
					m_mainDockFontScale = 1;
				else
			        m_mainDockFontScale = Mathf.Lerp( 0, 0.8f, mainPanelWidth / 0.2f );

				if( tabsHeight / 0.2f > 1 )
					m_tabFontScale = 1;
				else
					m_tabFontScale = Mathf.Lerp( 0, 0.8f, tabsHeight / 0.2f );

                m_mainDockFontScale = 0.9f;
                m_tabFontScale = 0.9f;
                // scene_begin creates the dock, so every later step can add to it.
                scene_begin(canvasSize, mainPanelWidth, tabsHeight, textureBackground);

        		userUI = jsonUser["UI"] as List<object>;
		        if (userUI == null)
                    throw new syvelinException(EError.Failed, "No UI data for user " + m_userName);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                yield break;
            }

            yield return null;

            int iconsCount = 0;
            // Opens the navigator ranges JSON; each dock item adds its 1-based index and later its
            // tab count.
            m_navigatorRanges = "{";

            // build dock
            for (int mainDockIndex = 0; mainDockIndex < userUI.Count; mainDockIndex++)
            {
                Dictionary<string, object> mainDockNode = null;
                string mainDockResourceID = null;
                string selectedResourceID = null;
                float fScaleFactor = 1.0f;
                List<object> aMaps = null;
                syvelinIGui3dTabListController oTabController = null;
                try
                {
                    // Adds this item's key, e.g. "2": for the second item.
                    m_navigatorRanges += "\"" + (++iconsCount) + "\":";
                    mainDockNode = userUI[mainDockIndex] as Dictionary<string, object>;
                    aMaps = mainDockNode["maps"] as List<object>;
                    Dictionary<string, object> iconNode = mainDockNode["icon"] as Dictionary<string, object>;
                    Dictionary<string, object> position_obj = iconNode["position"] as Dictionary<string, object>;
                    Dictionary<string, object> size_obj = iconNode["size"] as Dictionary<string, object>;
                    Dictionary<string, object> color_obj = iconNode["color"] as Dictionary<string, object>;
                    string strItemName = mainDockNode["name"].ToString();
                    string srcId = iconNode["srcId"].ToString();
                    bool hasColors = bool.Parse(iconNode["enableColors"].ToString());
                    fScaleFactor = float.Parse(iconNode["scaleFactor"].ToString());

                    Color iconcolor = new Color32(byte.Parse(color_obj["R"].ToString()), byte.Parse(color_obj["G"].ToString()), byte.Parse(color_obj["B"].ToString()), 255);
                    if (!hasColors)
                        iconcolor = Color.white;

                    // Icon pixel rectangle within its image sheet.
                    Vector2 texUVPosition = new Vector2(int.Parse(position_obj["x"].ToString()), int.Parse(position_obj["y"].ToString()));
                    Vector2 texUVSize = new Vector2(int.Parse(size_obj["w"].ToString()), int.Parse(size_obj["h"].ToString()));

                    Texture2D texture = null;
                    // An unknown srcId throws here and ends the build.
                    mainDockResourceID = resourcesDictionary[srcId];
                    selectedResourceID = null;

				
					if ( !string.IsNullOrEmpty( mainDockResourceID ) )
					{
						// The selected-state image is optional: if it does not load, null is
						// cached so it is not looked for again.
						selectedResourceID = created_selected_texture_name( mainDockResourceID );
						if (!m_mapTextures.ContainsKey(mainDockResourceID))
						{
							byte[] uiData = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, mainDockResourceID, true);
							if (uiData == null)
								throw new syvelinException(EError.Failed, "Image resource " + mainDockResourceID + " Not Found.");
							texture = syvelinResourcesBuilder.BuildTexture2D(uiData);
							m_mapTextures.Add(mainDockResourceID, texture);
						}
						else
						{
							texture = m_mapTextures[mainDockResourceID];
						}
					}
						
                    Texture2D textureSelected = null;
                    if (!string.IsNullOrEmpty(selectedResourceID))
                    {
                        if (!m_mapTextures.ContainsKey(selectedResourceID))
                        {
                            byte[] uiSelectedData = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, selectedResourceID, true);
							if (uiSelectedData != null)
							{
								textureSelected = syvelinResourcesBuilder.BuildTexture2D(uiSelectedData);
							}
							m_mapTextures.Add(selectedResourceID, textureSelected);
                        }
                        else
                        {
                            textureSelected = m_mapTextures[selectedResourceID];
                        }
                    }

                    Vector2[] uvwcoords = syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(texture.width, texture.height, texUVPosition, texUVSize);

                    Vector3 scale = new Vector3(fScaleFactor, fScaleFactor, 0);
                    // The icon is sized by its scale factor in dock widths and shows only its
                    // sub-rectangle of the sheet.
                    var oItem = scene_add_item_to_dock(strItemName, scale, iconcolor, texture, textureSelected);
                    oItem.mesh.textureSize = new Vector2(texUVSize.x / texture.width, texUVSize.y / texture.height);
                    oItem.mesh.textureOffset = uvwcoords[1];

                    // Each dock item gets its tab list right away, so its maps can add tabs to it.
                    oTabController = scene_add_tablist_to_item_maindock(oItem);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    yield break;
                }

                yield return null;

                int tabCount = 0;
                for (int mapIndex = 0; mapIndex < aMaps.Count; mapIndex++)
                {
                    Dictionary<string, object> mapNode = null;
                    syvelinIGui3dItem oTabBackground = null;

                    try
                    {
                        mapNode = aMaps[mapIndex] as Dictionary<string, object>;
                        ++tabCount;
                        string strName = mapNode["name"].ToString();
                        string backgroundTextureResKey = mapNode["background"].ToString();
                        // trasparent and imageVisible are required; gesturable defaults to true.
                        bool bTrasparent = bool.Parse(mapNode["trasparent"].ToString());
                        bool bImageVisible = bool.Parse(mapNode["imageVisible"].ToString());
                        bool hasGesture = true;
                        if (mapNode.ContainsKey("gesturable"))
                        {
                            hasGesture = bool.Parse(mapNode["gesturable"].ToString());
                        }
                        Color colorTab = Color.white;

                        // ICON
                        Dictionary<string, object> iconObj = mapNode["icon"] as Dictionary<string, object>;
                        Dictionary<string, object> colorObj = mapNode["color"] as Dictionary<string, object>;
                        Dictionary<string, object> posObj = iconObj["position"] as Dictionary<string, object>;
                        Dictionary<string, object> sizeObj = iconObj["size"] as Dictionary<string, object>;
                        Dictionary<string, object> colorIconObj = iconObj["color"] as Dictionary<string, object>;
                        colorTab = new Color32(byte.Parse(colorObj["R"].ToString()), byte.Parse(colorObj["G"].ToString()), byte.Parse(colorObj["B"].ToString()), 255);

                        string icon_src_ResKey = iconObj["srcId"].ToString();
                        float sFactor = float.Parse(iconObj["scaleFactor"].ToString());
                        bool hasIconColors = bool.Parse(iconObj["enableColors"].ToString());

                        Color iconColor = Color.white;
                        iconColor = new Color32(byte.Parse(colorIconObj["R"].ToString()), byte.Parse(colorIconObj["G"].ToString()), byte.Parse(colorIconObj["B"].ToString()), 255);
                        if (!hasIconColors)
                            iconColor = Color.white;

                        Vector2 texUVPos = new Vector2(int.Parse(posObj["x"].ToString()), int.Parse(posObj["y"].ToString()));
                        Vector2 texUVSize = new Vector2(int.Parse(sizeObj["w"].ToString()), int.Parse(sizeObj["h"].ToString()));
                        Texture2D texture = null;

                        selectedResourceID = null;

                        // An unknown icon resource prints the known keys; the indexer below then
                        // throws and ends the build.
                        if ( !resourcesDictionary.TryGetValue(icon_src_ResKey, out mainDockResourceID))
                        {
                            Console.WriteLine("Can not found resource "+icon_src_ResKey+" in this list:");
                            foreach (var v in resourcesDictionary )
                            {
                                Console.WriteLine(v.Key+" -> " + v.Value );
                            }
                        }
                        mainDockResourceID = resourcesDictionary[icon_src_ResKey];

                        if (!string.IsNullOrEmpty(mainDockResourceID))
                        {
                            selectedResourceID = created_selected_texture_name(mainDockResourceID);
                            if (!m_mapTextures.ContainsKey(mainDockResourceID))
                            {
                                byte[] uiData = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, mainDockResourceID, true);
                                
                                if (uiData == null)
                                    throw new syvelinException(EError.Failed, "Image resource " + mainDockResourceID + " Not Found.");
                                
                                texture = syvelinResourcesBuilder.BuildTexture2D(uiData);
                                m_mapTextures.Add(mainDockResourceID, texture);
                            }
                            else
                            {
                                texture = m_mapTextures[mainDockResourceID];
                            }
                        }

                        Texture2D textureSelected = null;
                        if (!string.IsNullOrEmpty(selectedResourceID))
                        {
                            if (!m_mapTextures.ContainsKey(selectedResourceID))
                            {
                                byte[] uiDataSelected = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, selectedResourceID, true);
                                if (uiDataSelected != null)
                                {
                                    textureSelected = syvelinResourcesBuilder.BuildTexture2D(uiDataSelected);
                                }
                                m_mapTextures.Add(selectedResourceID, textureSelected);
                            }
                            else
                            {
                                textureSelected = m_mapTextures[selectedResourceID];
                            }
                        }
                        Vector2[] uvwcoords = syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(texture.width, texture.height, texUVPos, texUVSize);

                        Vector3 scale = new Vector3(fScaleFactor, fScaleFactor, 0);
                        syvelinIGui3dBaseController oTab = scene_add_tab_to_tabList(oTabController, strName, scale, iconColor, texture, textureSelected);
                        oTab.item.mesh.textureSize = new Vector2(texUVSize.x / texture.width, texUVSize.y / texture.height);
                        oTab.item.mesh.textureOffset = uvwcoords[1];

                        Texture2D backgroundTexture = null;
                        if (!string.IsNullOrEmpty(backgroundTextureResKey))
                        {
                            if (resourcesDictionary.ContainsKey(backgroundTextureResKey))
                            {
                                mainDockResourceID = resourcesDictionary[backgroundTextureResKey];
                                if (!string.IsNullOrEmpty(mainDockResourceID))
                                {
                                    if (!m_mapTextures.ContainsKey(mainDockResourceID))
                                    {
                                        byte[] uiData = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, mainDockResourceID, true);
                                        if (uiData == null)
                                            throw new syvelinException(EError.Failed, "Image resource " + mainDockResourceID + " Not Found.");
										
										backgroundTexture = syvelinResourcesBuilder.BuildTexture2D(uiData);
                                        // Clamp wrap mode stops the background image from tiling
                                        // at its edges.
                                        backgroundTexture.wrapMode = TextureWrapMode.Clamp;
                                        m_mapTextures.Add(mainDockResourceID, backgroundTexture);
                                    }
                                    else
                                    {
                                        backgroundTexture = m_mapTextures[mainDockResourceID];
                                    }
                                }
                            }
                        }

                        // The background is created even without an image; it carries the map
                        // colour and transparency.
                        oTabBackground = scene_add_background_to_tab(oTabController, oTab, strName, colorTab, bTrasparent, bImageVisible, backgroundTexture, hasGesture);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        yield break;
                    }

                    yield return null;

                    // Components of one map get z -1, -2, -3 and so on in list order, each on its
                    // own depth.
                    float depth = -1;

                    List<object> aMapComponents = null;
                    try
                    {
                        aMapComponents = mapNode["components"] as List<object>;
                        for (int componentIndex = 0; componentIndex < aMapComponents.Count; ++componentIndex)
                        {
                            Dictionary<string, object> objMapComponents = aMapComponents[componentIndex] as Dictionary<string, object>;
                            string strComponentName = objMapComponents["name"].ToString();
                            // Hide and disable settings are strings: never, always, or a parameter
                            // ID with an optional value string.
                            string hideIconComponent = "";
                            if (objMapComponents.ContainsKey("hideIconComponent"))
                            {
                                hideIconComponent = objMapComponents["hideIconComponent"] as string;
                            }
                            string hideIconComponentValue = "";
                            if ( objMapComponents.ContainsKey("hideIconComponentValue") )
                            {
                                hideIconComponentValue = objMapComponents["hideIconComponentValue"] as string;
                            }

                            string disableIconComponent = "";
                            if (objMapComponents.ContainsKey("disableIconComponent"))
                            {
                                disableIconComponent = objMapComponents["disableIconComponent"] as string;
                            }
                            string disableIconComponentValue = "";
                            if ( objMapComponents.ContainsKey("disableIconComponentValue") )
                            {
                                disableIconComponentValue = objMapComponents["disableIconComponentValue"] as string;
                            }

                            // Scale factors are required; viewmode is optional and defaults to
                            // Classic.
                            float componentScaleFactor = float.Parse(objMapComponents["scaleFactor"].ToString());
                            float componentScaleFactorWidth = float.Parse(objMapComponents["scaleFactorWidth"].ToString());
                            float componentScaleFactorHeight = float.Parse(objMapComponents["scaleFactorHeight"].ToString());
                            syvelinEEdenConponentGuiViewMode eViewMode = syvelinEEdenConponentGuiViewMode.Classic;
                            if (objMapComponents.ContainsKey("viewmode"))
                            {
                                eViewMode = (syvelinEEdenConponentGuiViewMode)int.Parse(objMapComponents["viewmode"].ToString());
                            }
                            string strComponentReference = objMapComponents["reference"].ToString();
                            Dictionary<string, object> objWidgetNode = null;
                            // The referenced component may be absent; then no button is created
                            // for this placement.
                            mapComponents.TryGetValue(strComponentReference, out objWidgetNode);

                            Dictionary<string, object> objWidgetPos = objMapComponents["position"] as Dictionary<string, object>;
                            // The first placement icon gives the pixel size and colour.
                            Dictionary<string, object> objWidgetIcon = (objMapComponents["icons"] as List<object>)[0] as Dictionary<string, object>;
                            Dictionary<string, object> objWidgetSize = objWidgetIcon["size"] as Dictionary<string, object>;
                            Dictionary<string, object> objWidgetColor = objWidgetIcon["color"] as Dictionary<string, object>;

                            Vector2 componentPixelPosition = new Vector2(float.Parse(objWidgetPos["x"].ToString()), float.Parse(objWidgetPos["y"].ToString()));

                            syvelinEEdenComponentGuiHideMode eHideMode = syvelinEEdenComponentGuiHideMode.Never;
                            uint hidePrmID = 0;
                            object hideValue = null;
                            if (!string.IsNullOrEmpty(hideIconComponent))
                            {
                                switch (hideIconComponent)
                                {
                                    // A number switches to Logic hiding driven by that parameter;
                                    // an unparsable string keeps Never.
                                    case "never":
                                        eHideMode = syvelinEEdenComponentGuiHideMode.Never;
                                        break;
                                    case "always":
                                        eHideMode = syvelinEEdenComponentGuiHideMode.Always;
                                        break;
                                    default:
                                        {
                                            if (uint.TryParse(hideIconComponent, out hidePrmID))
                                            {
                                                eHideMode = syvelinEEdenComponentGuiHideMode.Logic;
                                            }
                                            if (!string.IsNullOrEmpty(hideIconComponentValue))
                                            {
                                                hideValue = hideIconComponentValue;
                                            }
                                        }
                                        break;
                                }
                            }

                            syvelinEEdenComponentGuiInteractiveMode eInteractiveMode = syvelinEEdenComponentGuiInteractiveMode.Always;
                            uint interactivePrmID = 0;
                            object interactiveValue = null;
                            if (!string.IsNullOrEmpty(disableIconComponent))
                            {
                                switch (disableIconComponent)
                                {
                                    // Disable maps inversely onto interactivity: never disabled
                                    // means always interactive, always disabled means never
                                    // interactive.
                                    case "never":
                                        eInteractiveMode = syvelinEEdenComponentGuiInteractiveMode.Always;
                                        break;
                                    case "always":
                                        eInteractiveMode = syvelinEEdenComponentGuiInteractiveMode.Never;
                                        break;
                                    default:
                                        {
                                            if (uint.TryParse(disableIconComponent, out interactivePrmID))
                                            {
                                                eInteractiveMode = syvelinEEdenComponentGuiInteractiveMode.Logic;
                                            }
                                            if (!string.IsNullOrEmpty(disableIconComponentValue))
                                            {
                                                interactiveValue = disableIconComponentValue;
                                            }

                                        }
                                        break;
                                }
                            }

                            syvelinGui3dButton oMapItem = null;
                            Vector2 componentPixelSize = new Vector2(float.Parse(objWidgetSize["w"].ToString()), float.Parse(objWidgetSize["h"].ToString()));
                            bool hasComponentColors = bool.Parse(objWidgetIcon["enableColors"].ToString());
                            Color componentColor = Color.white;
                            componentColor = new Color32(byte.Parse(objWidgetColor["R"].ToString()), byte.Parse(objWidgetColor["G"].ToString()), byte.Parse(objWidgetColor["B"].ToString()), 255);
                            if (!hasComponentColors)
                                componentColor = Color.white;

                            if (mapComponents.ContainsKey(strComponentReference))
                            {
                                oMapItem = create_component(resourcesDictionary, mapComponents, objWidgetNode, objMapComponents, strComponentName, componentColor, componentScaleFactor, componentScaleFactorWidth, componentScaleFactorHeight, eViewMode, eHideMode, hidePrmID, hideValue, eInteractiveMode, interactivePrmID, interactiveValue);
                            }

                            if (oMapItem != null)
                            {
                                scene_add_component_to_tab_background(oTabBackground, oMapItem, componentPixelPosition, componentPixelSize, componentScaleFactor, componentScaleFactorWidth, componentScaleFactorHeight, depth);
                                depth -= 1.0f;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        yield break;
                    }

                    yield return null;
                }
                // Appends this item's tab count, e.g. "3",; each message then adds the y and x
                // fields after the trailing comma.
                m_navigatorRanges += "\"" + tabCount + "\",";
            }

            try
            {
                // LOGOUT BUTTON
                if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
                    jsonLogout = null;
				// The Quadera skin gets no logout item.
				if (jsonLogout != null)
				{
                    string name = "Logout";
					string keyid = jsonLogout["srcId"].ToString();
					float fScaleFactor = float.Parse(jsonLogout["scaleFactor"].ToString());
                    bool hasColors = bool.Parse(jsonLogout["enableColors"].ToString());
					Color iconcolor = Color.white;

                    Dictionary<string, object> position_obj = jsonLogout["position"] as Dictionary<string, object>;
                    Dictionary<string, object> size_obj = jsonLogout["size"] as Dictionary<string, object>;
                    Dictionary<string, object> color_obj = jsonLogout["color"] as Dictionary<string, object>;

                    if (color_obj != null)
                    {
                        iconcolor = new Color32(byte.Parse(color_obj["R"].ToString()), byte.Parse(color_obj["G"].ToString()), byte.Parse(color_obj["B"].ToString()), 255);
                    }

                    if (!hasColors)
                        iconcolor = Color.white;

                    Vector2 texUVPosition = new Vector2(int.Parse(position_obj["x"].ToString()), int.Parse(position_obj["y"].ToString()));
                    Vector2 texUVSize = new Vector2(int.Parse(size_obj["w"].ToString()), int.Parse(size_obj["h"].ToString()));

					Texture2D texture = null;
					// keyid must be in resourcesDictionary; the indexer throws otherwise.
					string tname = resourcesDictionary[keyid];
			
					if ( !string.IsNullOrEmpty( tname ) )
					{
						if (!m_mapTextures.ContainsKey(tname))
						{
							byte[] uiData = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, tname, true);
							if (uiData == null)
								throw new syvelinException(EError.Failed, "Image resource " + tname + " Not Found.");
							texture = syvelinResourcesBuilder.BuildTexture2D(uiData);
							m_mapTextures.Add(tname, texture);
						}
						else
						{
							texture = m_mapTextures[tname];
						}
					}

					Vector2[] uvwcoords = syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(texture.width, texture.height, texUVPosition, texUVSize);
					
                    Vector3 scale = new Vector3(fScaleFactor, fScaleFactor, 0);
					// Created with an empty label and renamed Logout; a click calls
					// on_logout_clicked.
					var oItem = scene_add_logout_item_to_maindock("", scale, iconcolor, texture);
                    oItem.gameObject.name = name;
                    oItem.mesh.textureSize = new Vector2(texUVSize.x / texture.width, texUVSize.y / texture.height);
                    oItem.mesh.textureOffset = uvwcoords[1];

                    oItem.selectionCallbacks.onClickedCallback += on_logout_clicked;
                }

                // The navigator sender is attached only when navigator parameters exist.
                if( m_uiNavigatorEdenSids.Count > 0 )
                    m_onNavigatorChangeCallback += on_navigator_change;

                // scene_end runs only after every dock item and the logout item are built.
                scene_end();
            }
		    catch( Exception e )
		    {
			    Console.WriteLine( e );
			    yield break;
		    }
        }
    }

    /// <summary>
    /// Logs the sender and command type of each shell command.
    /// </summary>
    private void parse_logic_shell_command( string senderCommand, string strCommandType, Dictionary<string,object> jsonArgs )
    {
        Console.WriteLine("Shell sender:"+senderCommand+" cmd:" + strCommandType );
    }


	/// <summary>
	/// Parses a runtime-change frame's string payload as a JSON object and passes it to
	/// runtime_change; non-string frames are ignored and parse errors are logged.
	/// </summary>
	private void on_runtime_change(IFrame frame)
	{
		try
		{
			EValue eValue = frame.typeValue;
			if ( eValue == EValue.CharString)
			{
				Dictionary<string, object> jsonRoot = null;
				try
				{
					jsonRoot = fastJSON.JSON.Parse(frame.GetAsString()) as Dictionary<string, object>;
					if (jsonRoot == null)
						throw new syvelinException(EError.Failed, "No Data Found.");
					runtime_change(jsonRoot);
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
				}
			}
		}
		catch (Exception e)
		{
			Console.WriteLine( e );
			return;
		}
	}

    private void runtime_change(Dictionary<string, object> jsonRoot)
    {
    }
}
