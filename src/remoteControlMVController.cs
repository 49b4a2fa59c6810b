/*
 * Holds one remote control scene graph node together with the client controller and graphics
 * controllers tied to it, and exposes them through read-only properties. Other parts of this
 * partial class fill the fields, since nothing here assigns them.
 */
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using UnityEngine;

public partial class remoteControlMVController : IBaseMVController
{
    //Scenegraph Node Focus of this View
    private syvelin.Eden.SceneGraph.RemoteControl _remoteNode;

    //Client Controller
    private IEveClientController _eve;

    //GFX controllers
    private syvelinIGui3dEveRowRemoteControlProController _remoteRowGfx;
    private syvelinIGui3dEveRemoteControlProController _remotePopUpGfx;
    private syvelinIGui3dEvePopUpProController _popUpGfx;
    private syvelin.Eden.SceneGraph.Base _baseNode;

    //Style
    private bool rowBkgColorA;
    private syvelin.Eden.SceneGraph.Icon tmpIcon;

    private ResourcesManager _m_resources;
    private msSceneController _msSceneController;

    public syvelin.Eden.SceneGraph.RemoteControl RemoteNode
    {
        get { return _remoteNode; }
    }

    public IEveClientController Eve
    {
        get { return _eve;}
    }

    public syvelinIGui3dEveRowRemoteControlProController RemoteGfx
    {
        get { return _remoteRowGfx; }
    }

    public syvelinIGui3dEveRemoteControlProController RemotePopUpGfx
    {
        get { return _remotePopUpGfx; }
    }

     /// <summary>
     /// Returns the same row graphics object as RemoteGfx, typed as the base GUI controller.
     /// </summary>
     public syvelinIGui3dBaseController baseGfx
    {
        get { return _remoteRowGfx; }
    }

    public string referenceID
    {
        get
        {
            // With no node set, the getter returns "-1" instead of dereferencing null.
            if (_remoteNode != null)
            {
                return _remoteNode.reference;
            }
            return "-1";

        }
    }
    /// <summary>
    /// Returns the remote node itself as a Base, not the separate _baseNode field.
    /// </summary>
    public syvelin.Eden.SceneGraph.Base nodeBase
    {
        get { return _remoteNode; }
    }
}
