/*
 * Holds one scene's GUI list, popup, button and map-navigator controllers, the current and
 * previous scene-graph nodes, and event callbacks, exposing most of them through properties. A
 * static dictionary shared by every instance maps a GUI controller (the sender) to its scene-graph
 * node. Add and Get use that dictionary directly, so InitDictionary must have created it first.
 */
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using System.Collections.Generic;


public partial class msSceneController 
{

    private IEveClientController m_eve;
    private syvelinIGui3dEveMainListProController mainList;
    private syvelinIGui3dEveTabListProController tabList;
    private syvelinIGui3dEveRowListProController rowList;
    private syvelinIGui3dEvePopUpProController popup;
    private syvelinIGui3dEveSafeButtonProController _safeButton;

    public syvelinIGui3dEveMainListProController MainList { 
        get{ return mainList; }
    }
    public syvelinIGui3dEveTabListProController TabList { 
        get{ return tabList; }
    }
    public syvelinIGui3dEveRowListProController RowList { 
        get{ return rowList; }
    }

    /// <summary>
    /// Unlike the three list controllers, the popup can be replaced from outside.
    /// </summary>
    public syvelinIGui3dEvePopUpProController PopUp {
        get{ return popup; }
        set { popup = value; }
    }


    private syvelinIGui3dEveMapNavigatorProController _mapNavigator;
    public syvelinIGui3dEveMapNavigatorProController MapNavigator { 
        get{ return _mapNavigator; }
    }


    private int iconIDMainList;
    private int iconIDTabList;


    /// <summary>
    /// Read from outside only through PreviousNode, so other classes can see it but not change it.
    /// </summary>
    private syvelin.Eden.SceneGraph.Base prevModel;

    private syvelin.Eden.SceneGraph.Icon tmpIcon;
    private syvelin.Eden.SceneGraph.Favorites _currentFavoriteNode;
    public syvelin.Eden.SceneGraph.Favorites currentFavoriteNode {
        get{ return _currentFavoriteNode; }
        set{ _currentFavoriteNode = value; }
    }

    private syvelinIGui3dEvePopUpProController editUIPopUp;
    public syvelinIGui3dEvePopUpProController EditUIPopUp {
        get { return editUIPopUp;}
        set { editUIPopUp = value; }
    }

    private syvelinIGui3dEvePopUpProController editUISubPopUp;
    public syvelinIGui3dEvePopUpProController EditUISubPopUp {
        get { return editUISubPopUp;}
        set { editUISubPopUp = value; }
    }

    private eve_model _eve_model;
    public eve_model eve_model{
        set{ _eve_model = value; }
        get{ return _eve_model;  }
    }

    private multiEVE _multiEVE;
    public multiEVE multiEVE{
        set{ _multiEVE = value; }
        get{ return _multiEVE;  }
    }

    private mSceneControllerEvent _onCreateEditMode;
    public mSceneControllerEvent onCreateEditMode {
        get{ return _onCreateEditMode; }
        set{ _onCreateEditMode = value; }
    }

    private msButtonProEvent _onClickedCallback;
    public msButtonProEvent onClickedCallback {
        get{ return _onClickedCallback;  }
        set{ _onClickedCallback = value; }
    }

    public IEveClientController EveController
    {
        get { return m_eve; }
        set { m_eve = value; }
    }

    /// <summary>
    /// Exposed read-only through CurrentNode; only this class can change which node is current.
    /// </summary>
    private Base _glnode;
    public Base CurrentNode
    {
        get { return _glnode; }
    }

    public Base PreviousNode
    {
        get { return prevModel; }
    }


    private syvelin.Unity.ResourcesManager resourceManager;

    /// <summary>
    /// Static, so one reload callback is shared by all instances rather than set per scene.
    /// </summary>
    private static mSceneControllerEvent _onReloadScene;
    public static mSceneControllerEvent onReloadScene{
        get{ return _onReloadScene;  }
        set{ _onReloadScene = value; }
    }
        


    //===========================================================
    //   Shared dictionary for attach Sender versus syvelin.Eden.SceneGraph.Base
    //===========================================================
    private static Dictionary<syvelinIGui3dBaseController, syvelin.Eden.SceneGraph.Base> controller;
    /// <summary>
    /// Returns null when the sender was never registered, instead of throwing like the dictionary
    /// indexer. A null sender still throws, because ContainsKey rejects null keys.
    /// </summary>
    public static syvelin.Eden.SceneGraph.Base Get(syvelinIGui3dBaseController sender) {
        syvelin.Eden.SceneGraph.Base model = null;
        if (controller.ContainsKey(sender)) {
            controller.TryGetValue(sender, out model);
        }
        return model;
    }

    /// <summary>
    /// Each call creates a new empty dictionary, which discards every earlier mapping.
    /// </summary>
    public static void InitDictionary() {
        controller = new Dictionary<syvelinIGui3dBaseController, syvelin.Eden.SceneGraph.Base>();
    }

    /// <summary>
    /// Dictionary.Add throws on a null key or on a duplicate key, so each button can be registered
    /// only once until InitDictionary runs again. Only button controllers are added here, though
    /// Get accepts any base controller.
    /// </summary>
    public static void Add(syvelinIGui3dButtonProController key, syvelin.Eden.SceneGraph.Base value) {
        controller.Add(key, value);
    }

}
