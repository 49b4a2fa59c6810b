/*
 * Wraps a button controller as a loader panel and exposes its item, its text and a depth value
 * taken from that button. onAwake runs the button's own setup first, then subscribes to the item's
 * screen, layer, size and transparency callbacks and left-aligns the text. Update runs the
 * button's update each frame and then update_presentation, which the screen and size callbacks
 * also call. Until onAwake has run, zHeight returns the button's value unchanged, because the
 * extra offset is still zero.
 */
using UnityEngine;

public class syvelinGui3dEveLoaderProController : syvelinIGui3dEveLoaderProController
{
    #region Variables

    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dSliderProController _slider = null;

    /// <summary>
    /// Extra depth added on top of the wrapped button's zHeight. onAwake sets it to -0.001, so
    /// zHeight then reads 0.001 below the button's own value.
    /// </summary>
    private float _zHeight = 0;

    #endregion Variables

    #region Properties

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    #endregion Properties

    #region MonoBehaviour Functions

    public void Update()
    {
        _base.Update();

        update_presentation();
    }

    #endregion MonoBehaviour Functions

    #region Public Base Functions

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;
        // These subscriptions go through the wrapped button's item, so they come after
        // _base.onAwake above.
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        #region Text

        text.anchor = TextAnchor.MiddleLeft;
        text.Update();

        #endregion Text

        #region Mesh

        Vector3 size = Vector3.zero;

        //Z
        size.z = -0.001f * 1f;

        // Notifications from selectable children are passed to the wrapped item's selection
        // callbacks, together with that item's game object.
        item.selectable.onChildrenNotify += (syvelinSelectionManager.SelectionData oData) =>
        {
            _base.item.selectionCallbacks.Parse(oData,_base.item.gameObject);
        };


        #endregion Mesh

        _zHeight = size.z;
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
        _base.item.layer = oObj.layer;
    }
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    void onTransparencyChanged(float transparency)
    {
        _base.item.transparency = transparency;
    }
    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    #endregion Public Base Functions

    #region Private Functions

    void update_presentation()
    {
        
    }
    #endregion Private Functions
}
