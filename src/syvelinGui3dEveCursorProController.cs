/*
 * Controls the blinking cursor by wrapping a button controller whose item is the cursor mesh.
 * onAwake must run first: it stores the host MonoBehaviour, hides the item with zero alpha, no
 * texture and empty text, and subscribes to the item's screen, layer, size and transparency
 * callbacks. Start applies colorA, shows the item and starts the blink coroutine named for
 * blinkMode on the host. Stop halts it and restores full alpha, and Hide stops and deactivates.
 * GetValue exposes whether blinking is on, which the host reads when re-enabled.
 */
using UnityEngine;

public class syvelinGui3dEveCursorProController : syvelinIGui3dEveCursorProController, syvelinIGui3dBaseController
{
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController() ; //base
    private MonoBehaviour _behaviour;
    /// <summary>
    /// Colour applied by Start and Hide; it defaults to the GUI skin's text colour when the
    /// controller is built.
    /// </summary>
    private Color32 _colorA = syvelin.Unity.Gui.System.skin.textColor;
    /// <summary>
    /// True between Start and Stop; reported by GetValue.
    /// </summary>
    private bool _isOnAnimation;
    private EBlinkType _blinkMode;
    private float _zHeight;

    //Get/Set Properties
    public Color32 colorA
    {
        get { return _colorA; }
        set { _colorA = value; }
    }
    public EBlinkType blinkMode
    {
        get { return _blinkMode; }
        set { _blinkMode = value; }
    }
    public Texture2D cursorTexture
    {
        get { return _base.item.mesh.texture; }
        set
        {
            _base.item.mesh.texture = value;
            _base.item.mesh.Update();
        }
    }

    //Interface syvelinIGui3dBaseController Properties
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }
    /// <summary>
    /// Depth of the wrapped controller plus this controller's own offset, which onAwake sets to 0.
    /// </summary>
    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;

        _base.item.mesh.color = new Color(255, 255, 255, 0);
        _base.item.mesh.texture = null;
        _base.text.text = "";
        _base.text.Update();

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // The cursor stays hidden until Start is called.
        _base.item.isActive = false;

        Vector3 vPos = new Vector3();
        _zHeight = vPos.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _base.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _base.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
    }

    public void Start()
    {
        // The colour is set before the blink starts, so the blink coroutine captures colorA as its
        // base colour and alpha.
        _base.item.mesh.color = _colorA;
        _base.item.isActive = true;

        co_Manager(true);
        _isOnAnimation = true;
    }

    public void Stop()
    {
        // Alpha 1 is full opacity for a float Color, so the cursor is left visible rather than at
        // a mid-blink alpha.
        _base.item.mesh.color = new Color(_base.item.mesh.color.r, _base.item.mesh.color.g, _base.item.mesh.color.b, 1);
        co_Manager(false);

        _isOnAnimation = false;
    }

    public void Hide()
    {
        Stop();
        // Reapplying colorA after Stop's full-alpha reset leaves the hidden item with its
        // configured colour for the next Start.
        _base.item.mesh.color = _colorA;
        _base.item.isActive = false;
    }

    public bool GetValue()
    {
        return _isOnAnimation;
    }

    /// <summary>
    /// Does nothing before onAwake has stored a host. Starting stops every coroutine on the host
    /// first, so only one blink loop runs. The name and the seconds argument select a coroutine of
    /// the host component; for example, NormalRapid runs co_BlinkNormal, which toggles every 0.3 s.
    /// Stopping halts all host coroutines and sets alpha to 255 while keeping the current RGB.
    /// </summary>
    private void co_Manager(bool start)
    {
        if (_behaviour != null)
        {
            if (start)
            {
                switch (_blinkMode)
                {
                    case EBlinkType.Normal:
                        _behaviour.StopAllCoroutines();
                        _behaviour.StartCoroutine("co_BlinkNormal", 0.5f);
                        break;
                    case EBlinkType.NormalRapid:
                        _behaviour.StopAllCoroutines();
                        _behaviour.StartCoroutine("co_BlinkNormal", 0.3f);
                        break;
                    case EBlinkType.NormalSlow:
                        _behaviour.StopAllCoroutines();
                        _behaviour.StartCoroutine("co_BlinkNormal", 1f);
                        break;

                    case EBlinkType.Fade:
                        _behaviour.StopAllCoroutines();
                        _behaviour.StartCoroutine("co_BlinkFade", 0.07f);
                        break;
                    case EBlinkType.FadeRapid:
                        _behaviour.StopAllCoroutines();
                        _behaviour.StartCoroutine("co_BlinkFade", 0.04f);
                        break;
                    case EBlinkType.FadeSlow:
                        _behaviour.StopAllCoroutines();
                        _behaviour.StartCoroutine("co_BlinkFade", 0.09f);
                        break;
                }
            }
            else
            {
                Color32 cl = _base.item.mesh.color;
                _behaviour.StopAllCoroutines();
                _base.item.mesh.color = new Color32(cl.r, cl.g, cl.b, 255);
            }
        }
    }
}
