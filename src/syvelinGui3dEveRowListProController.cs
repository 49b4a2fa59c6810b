/*
 * Hosts a list inside a row that slides in and out of view, and forwards most of its properties to
 * an inner list controller held in _base. onAwake hooks the base item's screen, size, layer and
 * transparency events. Screen and size changes, and every Update, rerun update_presentation, which
 * stretches each child to the container width and fits the list below the bar. _isHide is shared
 * by Show, Hide and Animate: it starts true, turns false when a show slide ends, and turns true
 * again when a hide slide ends.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;


public class syvelinGui3dEveRowListProController : syvelinIGui3dEveRowListProController
{
    // Graphic state passed by syvelinGui3dEveRowListProGfxEvent; no state is raised or read yet.
    public enum EGfxState
    {
    }

    /// <summary>
    /// update_presentation reads this list, so it must be assigned before Update runs or a screen
    /// or size callback fires.
    /// </summary>
    public syvelinIGui3dListProController list
    {
        get
        {
            return _base.list;
        }
        set
        {
            _base.list = value;
        }
    }

    public syvelinGui3dMesh icon
    {
        get
        {
            return _base.icon;
        }
        set
        {
            _base.icon = value;
        }
    }

    public syvelinGui3dEveBarProEvent onBackCallback
    {
        get
        {
            return _base.onBackCallback;
        }
        set
        {
            _base.onBackCallback = value;
        }
    }

    public float barHeight
    {
        get
        {
            return _base.barHeight;
        }
    }

    public syvelinGui3dEveRowListAnimationProEvent onEndAnimation
    {
        get
        {
            return _onEndAnimation;
        }
        set
        {
            _onEndAnimation = value;
        }
    }

    public syvelinGui3dEveRowListAnimationProEvent onEndHide
    {
        get
        {
            return _onEndHide;
        }
        set
        {
            _onEndHide = value;
        }
    }

    public syvelinGui3dEveRowListAnimationProEvent onStartShow
    {
        get
        {
            return _onStartShow;
        }
        set
        {
            _onStartShow = value;
        }
    }

    public syvelinGui3dEveRowListProEvent onOptionClickedCallback
    {
        get
        {
            return _onOptionClickedCallback;
        }
        set
        {
            _onOptionClickedCallback = value;
        }
    }

    public IconModel optionIcon
    {
        get
        {
            return _base.iconOption;
        }
    }

    public bool isHide
    {
        get
        {
            return _isHide;
        }
    }

    public bool showOption
    {
        get
        {
            return _base.showOption;
        }
        set
        {
            _base.showOption = value;
        }
    }


    public syvelinIGui3dItem item
    {
        get
        {
            return _base.item;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _base.text;
        }
    }

    public float zHeight
    {
        get
        {
            return _base.zHeight + _zHeight;
        }
    }

    public string titleList
    {
        get
        {
            return _base.title;
        }
        set
        {
            _base.title = value;
        }
    }

    /// <summary>
    /// Reads and writes the string of the base text mesh directly, while titleList goes through the
    /// base's title property.
    /// </summary>
    public string label
    {
        get
        {
            return _base.text.text;
        }
        set
        {
            _base.text.text = value;
        }
    }

    /// <summary>
    /// The base updates first, then the layout is reapplied, so child widths and the list size are
    /// recomputed every frame.
    /// </summary>
    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    /// <summary>
    /// The handlers are attached to _base.item after the base's own awake step. The option-click
    /// relay re-raises the base's click with this row controller as the sender, so listeners
    /// receive the row rather than the inner list.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;
        _base.item.name = "rowList";
        _base.onOptionClickCallback += delegate (syvelinIGui3dEveListProController sender)
        {
            if (_onOptionClickedCallback != null)
            {
                _onOptionClickedCallback(this);
            }
        };

    }

    public void onDestroy()
    {
        _base.onDestroy();
    }


    #region Private Callbacks
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    /// <summary>
    /// Copies the layer of the object that raised the event onto the base item.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _base.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Forwards the new transparency to the base item.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        _base.item.transparency = transparency;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Each child keeps its own height and depth but takes the container's width. The list is then
    /// reordered and sized to the container width and to the container height minus barHeight. For
    /// example, a 4 by 6 container with a bar height of 1 gives a 4 by 5 list, with z left at 0 by
    /// the two-argument Vector3.
    /// </summary>
    private void update_presentation()
    {
        foreach (syvelinIGui3dBaseController control in list.children)
        {
            control.item.size = new Vector3(_base.item.size.x, control.item.size.y, control.item.size.z);
        }
        list.Reorder(true);
        list.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _base.barHeight);
        list.Update();
    }

    /// <summary>
    /// Runs only while _isHide is true. It adds a clip component to the row's game object and
    /// slides the row over 0.25 s from its current local position. The target is x = camera view
    /// left edge plus one row height, y = 1 minus the safe-area height delta, with z unchanged.
    /// </summary>
    private void Show()
    {
        if (_isHide == true)
        {
            syvelinIAnimationClip show_animation = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;
            show_animation.duration = 0.25f;
            show_animation.easeType = syvelinAnimatorEase.EType.OutLinear;
            show_animation.start = _base.item.transform.localPosition;
            Vector3 end = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(), 1f - msScreen.SafeAreaDeltaHeight, _base.item.transform.localPosition.z);
            show_animation.end = end;
            show_animation.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                if (_onStartShow != null)
                {
                    // onStartShow is raised from the clip's start callback, before the first
                    // position is applied.
                    _onStartShow();
                }
                // The start, update and end callbacks all apply the same lerp between the clip's
                // start and end, so the position follows the eased delta from the first callback
                // to the last.
                _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            show_animation.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            show_animation.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                // The row counts as visible only once the slide has finished; onEndAnimation is
                // raised afterwards.
                _isHide = false;
                _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                if(onEndAnimation != null)
                {
                    onEndAnimation();
                }
            };
            show_animation.Start();
        }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// With show set to true it simply calls Show. With false and the row visible, it slides the
    /// row out to the camera view's right edge, marks it hidden, raises onEndHide, and then calls
    /// Show, so the row slides back in. With false and the row already hidden, nothing happens.
    /// </summary>
    public void Animate(bool show)
    {
        if (show == false)
        {
            if (_isHide == false)
            {
                syvelinIAnimationClip hide_animation = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;
                hide_animation.duration = 0.25f;
                hide_animation.easeType = syvelinAnimatorEase.EType.OutLinear;
                hide_animation.start = _base.item.transform.localPosition;
                Vector3 end = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMax.x, 1f - msScreen.SafeAreaDeltaHeight, _base.item.transform.localPosition.z);
                hide_animation.end = end;
                hide_animation.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
                {
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                };
                hide_animation.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
                {
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                };
                hide_animation.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
                {
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    _isHide = true;
                    if (onEndHide != null)
                    {
                        onEndHide();
                    }
                    // _isHide was set to true just above, so Show's guard passes and the return
                    // slide starts at once.
                    Show();
                };
                hide_animation.Start();
            }
        }
        else
        {
            Show();
        }
        
    }

    /// <summary>
    /// Makes the same 0.25 s slide to the view's right edge as Animate(false), but the row stays
    /// hidden afterwards. It has no effect while _isHide is true, and that includes the initial
    /// state before any show has finished.
    /// </summary>
    public void Hide()
    {
        if (_isHide == false)
        {
            syvelinIAnimationClip hide_animation = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;
            hide_animation.duration = 0.25f;
            hide_animation.easeType = syvelinAnimatorEase.EType.OutLinear;
            hide_animation.start = _base.item.transform.localPosition;
            Vector3 end = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMax.x, 1f - msScreen.SafeAreaDeltaHeight, _base.item.transform.localPosition.z);
            hide_animation.end = end;
            hide_animation.onStartCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            hide_animation.onUpdateCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            hide_animation.onEndCallback += delegate (syvelinIAnimationClip sender, float easeDelta)
            {
                _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                _isHide = true;
                if (_onEndHide != null)
                {
                    _onEndHide();
                }
            };
            hide_animation.Start();
        }
    }

    public void AddItem(syvelinIGui3dBaseController item)
    {
        _base.AddItem(item);
    }

    public void RemoveAllItems(bool destroy = true)
    {
        _base.RemoveAllItems(destroy);
    }

    public void setOptionIcon(IconModel icon)
    {
        _base.SetIconOption(icon);
    }
    #endregion
    #region Private Fields



    private syvelinGui3dEveRowListAnimationProEvent _onEndAnimation;
    private syvelinGui3dEveRowListAnimationProEvent _onEndHide;
    private syvelinGui3dEveRowListAnimationProEvent _onStartShow;
    private syvelinGui3dEveRowListProEvent _onOptionClickedCallback;

    /// <summary>
    /// _base is created together with the row, so the forwarding properties can be used before
    /// onAwake, although its item is only hooked there.
    /// </summary>
    private syvelinGui3dEveListProController _base = new syvelinGui3dEveListProController();

    /// <summary>
    /// Starting as hidden means the first Show or Animate(true) call animates in, while Hide does
    /// nothing until that slide has finished.
    /// </summary>
    private bool _isHide = true;

    private float _zHeight;

    #endregion
}
