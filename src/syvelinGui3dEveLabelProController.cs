/*
 * Turns a wrapped button controller into a non-interactive text label whose item and text are the
 * button's own. onAwake must run first: it subscribes to the wrapped item's screen, layer, size
 * and transparency events, empties the mesh so only text shows, anchors the text top-left and
 * records the depth. update_presentation picks the font size from the map-template flag, map
 * height and scale factor, then sets text transparency from the hide and disable flags. It runs on
 * Update, on screen and size changes and whenever textScaleFactor is set. OnGuiBehaviourChanged
 * feeds in a scene node's hide and disable state.
 */
using UnityEngine;

public class syvelinGui3dEveLabelProController : syvelinIGui3dEveLabelProController
{
    #region Interface

    /// <summary>
    /// Owns the item and text this label exposes, so item, text and label all read through it and
    /// are only usable after onAwake has woken it.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    private float _zHeight;
    private bool _isHide;
    private bool _isDisable;

    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }

    public float zHeight
    {
        // The wrapped depth plus the -0.001 offset, as onAwake captures it, so anything
        // stacked above sits just in front of this label.
        get { return _zHeight; }
    }


    public string label
    {
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }

    /// <summary>
    /// The base refreshes first, then update_presentation writes font size, interactivity and
    /// transparency onto the same text.
    /// </summary>
    public void Update()
    {
        _base.Update();

        update_presentation();
    }

    #endregion

    public bool IsHide
   {
        get { return _isHide; }
        // Only stores the flag; the text transparency changes on the next update_presentation.
        set
        {
            _isHide = value;
        }
    }

    public bool IsDisable
    {
        get { return _isDisable; }
        // Only stores the flag; like IsHide, it takes effect at the next update_presentation.
        set
        {
            _isDisable = value;
        }
    }

    /// <summary>
    /// The node's behaviour callback: takes its hide and disable state and shows or hides the label.
    /// </summary>
    public void OnGuiBehaviourChanged(syvelin.Eden.SceneGraph.Base sender)
    {
        IsHide = sender.isHide;
        IsDisable = sender.isDisable;
        // Only hiding deactivates the item; a disabled label stays active and is just drawn at 0.5
        // transparency.
        item.isActive = !sender.isHide;
    }

    #region BehaviourImpl

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;
        
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // No texture, clear colour and an empty mesh leave only the text visible; interactivity is
        // also switched off and is reasserted in update_presentation.
        item.mesh.texture = null;
        item.mesh.color = Color.clear;
        item.mesh.isEmpty = true;
        _base.item.isInteractive = false;

        _base.Update();

        text.anchor = TextAnchor.UpperLeft;

        text.Update();

        Vector3 pos = Vector3.zero;
        pos.z = _base.zHeight + -0.001f;
        _zHeight = pos.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    #endregion

    #region Event

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
    }

    private float _textScaleFactor = 1f;
  
    /// <summary>
    /// Reference map height of 768, which makes the divisor in the font formula exactly 1.
    /// </summary>
    private float _mapHSize = 768;
    private bool _isInMapTemplate;

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    #endregion

    #region Utility
    public float textScaleFactor
    {
        get { return _textScaleFactor; }
        // Setting the factor relayouts at once, unlike the hide and disable setters.
        set
        {
            this._textScaleFactor = value;
            update_presentation();
        }
    }

    public float mapHSize
    {
        get => this._mapHSize;
        set => this._mapHSize = value;
    }

    public bool isInMapTemplate
    {
        get => this._isInMapTemplate;
        set => this._isInMapTemplate = value;
    }

    private void update_presentation()
    {
        // In a map template the font size is fixed at 300 and the scale factor becomes the
        // character size; a factor of zero or below is clamped to 0.001.
        if (_isInMapTemplate)
        {
            _base.text.isV2 = true;
            _base.text.fontSize = 300;
            _base.text.characterSize = _textScaleFactor > 0 ? _textScaleFactor : 0.001f;
        }

        else if (_mapHSize > 0 && _textScaleFactor > 0)
        {
            // Example: system font size 30, map height 1536, factor 0.5 gives 30 / 2.5 = 12,
            // divided by 1536 / 768 = 2 gives 6, times max(0.5, 1) = 1 gives 6; factors below 1
            // never shrink the text.
            _base.text.fontSize = (syvelinGui3dSystem.fontSize / 2.5f) / (_mapHSize / 768f) * (_textScaleFactor >= 1 ? _textScaleFactor : 1);
        }
        else
        {
            // A non-positive map height or scale factor falls back to font size 1 instead of
            // dividing by a zero or negative height.
            _base.text.fontSize = 1;
        }

        _base.text.Update();
        _base.item.isInteractive = false;

        
        // Hide wins over disable: a hidden label returns with transparency 1. Otherwise a disabled
        // label keeps 0.5 and an enabled one 0.
        if (_isDisable) _base.text.transparency = 0.5f;
        else _base.text.transparency = 0;
        if (_isHide)
        {
            _base.text.transparency = 1;
            return;
        }
    }

    #endregion
}
