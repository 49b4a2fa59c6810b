/*
 * Wraps a base button whose mesh is kept blank, adds a loader child and lays the loader out by
 * mode. onAwake initialises the base, subscribes to its item's screen, layer, size and
 * transparency callbacks, hooks the click and creates the loader; it must run before Update or any
 * layout. Setting mode only stores the value, so the loader's size, position and visibility change
 * on the next Update, screen change or size change.
 */
using UnityEngine;

using syvelin.Unity.Gui;


/// <summary>
/// Button that draws no background of its own, carries a loader child and raises onLogoutCallback
/// only in Normal mode.
/// </summary>
public class syvelinGui3dEveSafeButtonProController : syvelinIGui3dEveSafeButtonProController
{
    syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    syvelinIGui3dLoaderProController _loader;

    float _zHeight;
    /// <summary>
    /// Changing the mode does not relayout by itself.
    /// </summary>
    ESafeButtonMode _mode = ESafeButtonMode.Normal;

    bool _haveBlur;

    syvelinGui3dEveSafeButtonProControllerEvent _onLogoutCallback;

    #region Public_syvelinIGui3dBaseController

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }

    /// <summary>
    /// Adds this button's own -0.001 offset to the base's height; a base zHeight of 0.002 gives
    /// 0.001.
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    public string label { get { return _base.text.text; } set { _base.text.text = value; } }

    /// <summary>
    /// The base updates before the loader is laid out against the base's current size.
    /// </summary>
    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    #endregion

    #region Public_Mono_syvelinIGui3dEveSafeButtonProController

    public bool haveBlur
    {
        get { return _haveBlur; }
        set { _haveBlur = value; }
    }

    public syvelinGui3dEveSafeButtonProControllerEvent onLogoutCallback
    {
        get { return _onLogoutCallback; }
        set { _onLogoutCallback = value; }
    }

    public ESafeButtonMode mode
    {
        get { return _mode; }
        set { _mode = value; }
    }
    

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;
        // Clear colour, no texture and the empty flag together draw nothing for the button's mesh.
        _base.item.mesh.color = Color.clear;
        _base.item.mesh.texture = null;
        _base.item.mesh.isEmpty = true;
        _base.item.mesh.Update();

        
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // Clicks in any mode other than Normal are dropped.
        _base.onClickedCallback += delegate (syvelinIGui3dButtonProController sender) {
            if(_mode == ESafeButtonMode.Normal)
            {
                if (_onLogoutCallback != null)
                {
                    _onLogoutCallback(this);
                }
            }
        };

        text.anchor = TextAnchor.MiddleCenter;
        text.text = "";
        text.Update();

        Vector3 localPositionContextMenu = Vector3.zero;
        localPositionContextMenu.z = -0.001f;


        _loader = syvelin.Unity.Gui.System.CreateLoader();
        _loader.item.transform.parent = _base.item.transform;
        _loader.color = Color.white;
        _loader.speed = 360;
        // This z of -0.004 holds only until the first layout, which sets -0.002.
        _loader.item.transform.localPosition = new Vector3(0, 0, -0.004f);
        _loader.item.isInteractive = false;
        _loader.Update();
        // The loader stays hidden until a mode shows it. The default layout hides it again; Normal
        // leaves its active state unchanged.
        _loader.item.isActive = false;
        _zHeight = localPositionContextMenu.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {

    }

    void onGfxState(syvelinIGui3dButtonProController sender , syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    #endregion

    void update_presentation()
    {
        switch (_mode)
        {
            default:
                // Every mode but Normal gives a loader half the button's size in the lower right
                // quarter: for a 4 by 2 button the loader is 2 by 1 at x = (4 - 2) / 2 = 1, y =
                // (-2 + 1) / 2 = -0.5.
                _loader.item.size = new Vector3(_base.item.size.x / 2, _base.item.size.y / 2);
                
                _loader.item.transform.localPosition = new Vector3(
                    (_base.item.size.x - _loader.item.size.x) / 2,
                    (-_base.item.size.y + _loader.item.size.y) / 2,
                    -0.002f);


                // Both branches blank the mesh again, so settings written over it later are undone
                // on the next layout.
                _base.item.mesh.isEmpty = true;
                _base.item.mesh.color = Color.clear;
                _base.item.mesh.texture = null;
                _base.item.mesh.Update();

                _loader.item.isActive = false;

                break;
            case ESafeButtonMode.Normal:
            
                // Normal mode makes the loader a square of one row height, centred on the button.
                _loader.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0));

                _loader.item.transform.localPosition = new Vector3(
                    0,0,-0.002f);


                _base.item.mesh.isEmpty = true;
                _base.item.mesh.color = Color.clear;
                _base.item.mesh.texture = null;
                _base.item.mesh.Update();
                break;
        }        
    }

    /// <summary>
    /// With effects on, it asks for blurred texture settings; on success the button and loader move
    /// to the returned layer and the mesh shows the returned region. Either way the mesh turns
    /// white and the text black.
    /// </summary>
    void setBlur()
    {
        if (msUtility.useFX)
        {
            int layer;
            RenderTexture renderTexture;
            Vector2 pos;
            Vector2 size;

            if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_base, out layer, out renderTexture, out pos, out size))
            {
                _base.item.layer = layer;
                _base.item.mesh.textureRender = renderTexture;
                _base.item.mesh.textureOffset = pos;
                _base.item.mesh.textureSize = size;

                _loader.item.layer = layer;
            }
            _base.item.mesh.color = Color.white;
            _base.text.color = Color.black;
            _base.text.Update();
        }
        else
        {
            // Without effects the button becomes black at 0.4 transparency instead of a blurred
            // background.
            _base.item.mesh.texture = null;
            _base.item.mesh.color = Color.black;
            _base.item.transparency = 0.4f;
            _base.item.mesh.Update();
            _base.text.Update();
        }
    }
}
