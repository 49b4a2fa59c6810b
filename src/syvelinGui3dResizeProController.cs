/*
 * Runs a draggable resize handle, drawn as a warning-coloured button, that sits on the
 * bottom-right corner of a target item. AttachTo stores the target and snaps the handle to that
 * corner. Each drag sets the target's size from the handle's offset to the target's origin. Screen
 * changes and handle size changes snap the handle back to the corner. The reported zHeight is the
 * base button's zHeight plus -0.001.
 */
using UnityEngine;

public class syvelinGui3dResizeProController : syvelinIGui3dResizeProController, syvelinIGui3dBaseController
{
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

    public void AttachTo(syvelinIGui3dBaseController oItem)
    {
        _itemToResize = oItem;

        align_resize_to_item();
    }
    public void Update()
    {
        update_presentation();
    }
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;

        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.warningColor;

        _base.item.isDraggable = true;
        _base.item.selectionCallbacks.onDragCallback += onDrag;

        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        _base.item.selectionCallbacks.enableLongDown = true;

        text.text = "";
        text.Update();

        Vector3 vPos = Vector3.zero;
        vPos.z = -0.001f;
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
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
    }
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }
    private void onDrag(syvelinSelectionManager.SelectionData oData)
    {
        change_size_from_resize();
    }
    private void change_size_from_resize()
    {
        if (_itemToResize != null)
        {
            // The offset runs from the target's origin to the handle, and y is flipped because
            // sizes grow downward; e.g. a target at (0,0), a handle at (2,-1) and a lossy scale of
            // 2 give a size of (1,0.5).
            Vector3 vSize = _base.item.transform.position - _itemToResize.item.transform.position;

            vSize.y = -vSize.y;
            vSize.z = 0f;

            // Converts the world offset into the target's local units, so the target's lossy scale
            // must be nonzero on x and y.
            vSize.x /= _itemToResize.item.transform.lossyScale.x;
            vSize.y /= _itemToResize.item.transform.lossyScale.y;

            _itemToResize.item.size = vSize;
            // The target is redrawn at once so its new size shows during the drag.
            _itemToResize.Update();
        }
    }
    private void align_resize_to_item()
    {
        if (_itemToResize != null)
        {
            Vector3 pos = _itemToResize.item.transform.position;
            Vector3 vSize = _itemToResize.item.size;

            // This is the inverse of change_size_from_resize: local size times lossy scale gives
            // the world corner, so size (1,0.5) at scale 2 from (0,0) puts the handle at (2,-1).
            vSize.x *= _itemToResize.item.transform.lossyScale.x;
            vSize.y *= _itemToResize.item.transform.lossyScale.y;

            pos.x += vSize.x;
            pos.y -= vSize.y;

            _base.item.transform.position = pos;
        }
    }
    private void update_presentation()
    {
        align_resize_to_item();
    }

    private syvelinGui3dButtonProController     _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Null until AttachTo is called; while it is null, drags and realignment do nothing.
    /// </summary>
    private syvelinIGui3dBaseController         _itemToResize;
    private float                           _zHeight;
}
