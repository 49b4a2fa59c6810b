/*
 * Drives a spinning loader made of a background item on the host GameObject, a centred message
 * text and a non-interactive button showing the skin's loader texture. onAwake builds all three
 * and subscribes to the background's events. The host behaviour then runs co_clip, which calls
 * co_ResetLoader once and co_UpdateLoader every frame to rotate the button about the background's
 * centre and fade it. co_Start, co_Stop and SetTimeout control the host's coroutines by name, and
 * activation, deactivation, enable and disable route through them. update_presentation refits the
 * text and loader to the background on screen and size changes.
 */
using syvelin;
using syvelin.Unity;
using UnityEngine;

public class syvelinGui3dLoaderProController : syvelinIGui3dLoaderProController, syvelinIGui3dBaseController
{
    float _zHeight;
    /// <summary>
    /// Degrees added per second of frames, given that co_UpdateLoader divides it by
    /// syvelinSystem.currentFrameRate.
    /// </summary>
    float _speed = 360.0f;
    Vector3 _axis = Vector3.forward;
    /// <summary>
    /// Total angle applied since the last co_ResetLoader.
    /// </summary>
    float _angleStep = 1f;

    UnityEngine.MonoBehaviour _behaviour;
    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;
    syvelinIGui3dButtonProController _loader;
    syvelinGui3dLoaderProControllerEvent _onTimeoutCallback;

    #region Properties
    //--------------------------------------------------------------------------
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    //--------------------------------------------------------------------------
    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    //--------------------------------------------------------------------------
    public float zHeight
    {
        get { return _zHeight; }
    }

    //--------------------------------------------------------------------------
    public Color color
    {
        get { return _loader.item.mesh.color; }
        set { _loader.item.mesh.color = value; }
    }

    //--------------------------------------------------------------------------
    public string message
    {
        get { return _textItem.text; }
        set
        {
            _textItem.text = value;
            _textItem.Update();
        }
    }

    //--------------------------------------------------------------------------
    public float speed
    {
        get { return _speed; }
        set { _speed = value; }
    }
    //--------------------------------------------------------------------------
    #endregion Properties

    //--------------------------------------------------------------------------
    public void SetTimeout(float seconds)
    {
        // Stopping first restarts the countdown, so only the most recent SetTimeout fires.
        _behaviour.StopCoroutine("co_timeout");
        _behaviour.StartCoroutine("co_timeout", seconds);
    }

    //--------------------------------------------------------------------------
    public void Update()
    {
        update_presentation();
    }


    #region Events
    //--------------------------------------------------------------------------
    public syvelinGui3dLoaderProControllerEvent onTimeoutCallback
    {
        get { return _onTimeoutCallback; }
        set { _onTimeoutCallback = value; }
    }
    #endregion Events

    #region Called by the container behaviour
    //--------------------------------------------------------------------------
    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        GameObject g = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(g, g.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += this.onScreenChanged;
        _baseItem.onLayerChangedCallback += this.onLayerChanged;
        _baseItem.onSizeChangedCallback += this.onSizeChanged;
        _baseItem.onTransparencyCallback += this.onTransparencyChanged;
        _baseItem.onActiveCallback += this.onActive;
        _baseItem.onWillbeDeactivatedCallback += this.onWillbeDeactivated;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.isTrasparent = true;

        // The text sits at z -0.003 and the loader at -0.001.
        Vector3 localPosition = new Vector3(0f, 0f, -0.003f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = g.transform;
        _textItem.gameObject.transform.localPosition = localPosition;

        // zHeight reports the text's offset, the lower of the two.
        _zHeight = localPosition.z;
        localPosition.z = -0.001f;

        _loader = syvelin.Unity.Gui.System.CreateButton();
        _loader.item.name = "_loader";
        _loader.item.transform.parent = g.transform;
        _loader.item.transform.localPosition = localPosition;
        // The button is only a display: it takes no input, its label is empty and its colour,
        // exposed by the color property, starts as the skin's alertColor.
        _loader.item.isInteractive = false;
        _loader.item.mesh.texture = syvelin.Unity.Gui.System.skin.loaderTexture;
        _loader.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {

        };
        _loader.label = "";
        _loader.item.mesh.color = syvelin.Unity.Gui.System.skin.alertColor;
    }

    //--------------------------------------------------------------------------
    public void onDestroy()
    {
        co_Stop();

        _textItem.Term();
        _baseItem.Term();
    }

    //--------------------------------------------------------------------------
    #endregion Called by the container behaviour

    //--------------------------------------------------------------------------
    public void co_ResetLoader()
    {
        // Returns the loader to identity rotation at the centre while keeping its z, clears the
        // accumulated angle and restores full opacity.
        _loader.item.transform.localRotation = UnityEngine.Quaternion.identity;
        _loader.item.transform.localPosition = new UnityEngine.Vector3(0f, 0f, _loader.item.transform.localPosition.z);
        _axis = _loader.item.transform.forward;
        _angleStep = 0f;

        UnityEngine.Color va = _loader.item.mesh.color;
        va.a = 1f;
        _loader.item.mesh.color = va;
    }

    //--------------------------------------------------------------------------
    public void co_UpdateLoader()
    {
        // Each frame starts from identity rotation at the centre and then applies the whole
        // accumulated angle in one RotateAround, so rotation never compounds across frames.
        // Example: speed 360 at a frame rate of 60 adds 6 degrees per frame.
        UnityEngine.Vector3 va = _loader.item.transform.localPosition;
        va.x = va.y = 0f;
        _loader.item.transform.localPosition = va;
        _loader.item.transform.localRotation = UnityEngine.Quaternion.identity;
        _axis = _loader.item.transform.forward;

        _angleStep += _speed / syvelinSystem.currentFrameRate;

        _loader.item.transform.RotateAround(_baseItem.bounds.center, _axis, -_angleStep);
        // Alpha follows the rotation quaternion's z (from -1 to 1) mapped to 0 to 1: z of -1 gives
        // alpha 1, 0 gives 0.625, and 1 gives 0.25.
        float v = (_loader.item.transform.localRotation.z - -1.0f) * 0.5f;
        UnityEngine.Color vb = _loader.item.mesh.color;
        vb.a = Mathf.Lerp(1.0f, 0.25f, v);
        _loader.item.mesh.color = vb;
    }

    //--------------------------------------------------------------------------
    public void co_Start()
    {
        // Stopping first keeps repeated calls from running two copies, and the start only happens
        // when the GameObject is active in the hierarchy, since Unity cannot start coroutines on
        // inactive objects.
        _behaviour.StopCoroutine("co_clip");
        if (_behaviour.gameObject.activeInHierarchy)
            _behaviour.StartCoroutine("co_clip");
    }

    //--------------------------------------------------------------------------
    public void co_Stop()
    {
        _behaviour.StopCoroutine("co_clip");
    }

    //--------------------------------------------------------------------------
    public void co_StopTimeout()
    {
        _behaviour.StopCoroutine("co_timeout");
    }

    //--------------------------------------------------------------------------
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    //--------------------------------------------------------------------------
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _loader.item.layer = _textItem.gameObject.layer = oObj.layer;
    }

    //--------------------------------------------------------------------------
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    //--------------------------------------------------------------------------
    void onTransparencyChanged(float transparency)
    {
        _loader.item.transparency = _textItem.transparency = transparency;
    }

    //--------------------------------------------------------------------------
    void onActive(syvelinIGui3dItem oObj)
    {
        // Activation restarts the spinner and deactivation stops it.
        co_Start();
    }

    //--------------------------------------------------------------------------
    void onWillbeDeactivated(syvelinIGui3dItem oObj)
    {
        co_Stop();
    }

    //--------------------------------------------------------------------------
    void update_presentation()
    {
        // The mesh scale is shrunk on the longer axis by the aspect ratio: size 2 by 1 gives r 2
        // and scale (0.5, 1, 1), and size 1 by 2 gives r 0.5 and scale (1, 0.5, 1).
        Vector3 ratio = Vector3.one;

        Vector3 size = _baseItem.size;
        _textItem.containerSize = size;
        _textItem.Update();
        float r = size.x / size.y;
        if (r >= 1f)
            ratio.x /= r;
        else
            ratio.y *= r;

        _loader.item.mesh.scale = ratio;
        _loader.item.size = _baseItem.size;
        // Rotation and xy are reset as in co_ResetLoader, so a resize puts the loader back in its
        // base pose; the accumulated angle is kept.
        _loader.item.transform.localRotation = UnityEngine.Quaternion.identity;
        _loader.item.transform.localPosition = new UnityEngine.Vector3(0f, 0f, _loader.item.transform.localPosition.z);
        _axis = _loader.item.transform.forward;
    }
};
