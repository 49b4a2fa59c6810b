/*
 * Wraps a scrolling list controller with a one-axis stacking layout, a scroll bar and an outline
 * border. Per-item user data and per-item extents are kept in two dictionaries keyed by item.
 * onAwake must run first: it binds the container item and list, creates the scroll bar and border,
 * and subscribes to list and item events. AddItem appends each item at the current end of the
 * driver content, records its size along the active axis and forces a list update, and Reorder
 * later hands those recorded sizes back to the list. List scroll events refresh the scroll bar and
 * are re-raised through this controller's callbacks, while screen and size changes rerun
 * update_presentation, which sets the scroll bar and border depth from _zHeight plus _maxItemZ and
 * recentres content when centerItems is set.
 */
using syvelin;
using syvelin.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dListProController : syvelinIGui3dListProController, syvelinIGui3dBaseController
{
    UnityEngine.MonoBehaviour _behaviour;
    syvelinIGui3dItem _item;

    syvelinIGui3dListController _list;
    syvelinIGui3dScrollBarProController _scrollBar;
    syvelinGui3dMeshBorder _border;

    bool _centerItems;

    /// <summary>
    /// The container item's zHeight less 0.001, set in onAwake; the scroll bar and border are
    /// placed at this plus _maxItemZ.
    /// </summary>
    float _zHeight;
    /// <summary>
    /// Starts at 0 and only decreases: AddItem lowers it to 0.001 below any item zHeight lower than
    /// it, and only RemoveAllItems resets it to 0.
    /// </summary>
    float _maxItemZ;

    bool _bHorizontal;

    Vector3[] _linesPoints = new Vector3[5];
    Color[] _linesColors = new Color[5];

    syvelinGui3dListProEvenContentUpdate _onContentUpdateCallback;
    syvelinGui3dListProEvenSelectionChanged _onSelectionChangedCallback;

    /// <summary>
    /// Both dictionaries are keyed by item; RemoveItem drops an item's entries from both and
    /// RemoveAllItems clears them.
    /// </summary>
    Dictionary<syvelinIGui3dBaseController, object> _userData = new Dictionary<syvelinIGui3dBaseController, object>();
    /// <summary>
    /// Extent of each item along the axis active when it was recorded (size.x when horizontal,
    /// size.y otherwise); Reorder passes this map to the list's reorder methods.
    /// </summary>
    Dictionary<syvelinIGui3dBaseController, float> _itemsSize = new Dictionary<syvelinIGui3dBaseController, float>();

    #region Properties
    //--------------------------------------------------------------------------
    public syvelinGui3dMeshBorder border
    {
        get { return _border; }
    }

    //--------------------------------------------------------------------------
    public syvelinIGui3dItem item
    {
        get { return _item; }
    }

    //--------------------------------------------------------------------------
    public syvelinIGui3dMeshText text
    {
        get { return _list.text; }
    }

    //--------------------------------------------------------------------------
    public float zHeight
    {
        // Example: a container zHeight of -0.002 gives _zHeight -0.003; after adding an item whose
        // zHeight is -0.005, _maxItemZ is -0.006 and this returns -0.009.
        get { return _zHeight + _maxItemZ; }
    }

    //--------------------------------------------------------------------------
    public bool horizontal
    {
        get { return _bHorizontal; }
        // The setter enables scrolling on the chosen axis without looking at scrollable, so when
        // both are set, assign horizontal before scrollable.
        set
        {
            _bHorizontal = value;

            // The orientation chosen here decides in update_scroll_bar whether the x or the y
            // normalized position drives the scroll bar.
            if (_bHorizontal)
            {
                _list.scrollHorizontal = true;
                _list.scrollVertical = false;

                _scrollBar.orientation = EScrollBarOrientation.BottomHorizontal;
            }
            else
            {
                _list.scrollHorizontal = false;
                _list.scrollVertical = true;

                _scrollBar.orientation = EScrollBarOrientation.RightVertical;
            }
        }
    }

    //--------------------------------------------------------------------------
    bool _bScrollable = true;
    
    public bool scrollable
    {
        get { return _bScrollable; }
        set
        {
            _bScrollable = value;

            // Re-enabling follows the current horizontal flag, and disabling turns both axes off.
            if(_bScrollable)
            {
                if(_bHorizontal)
                {
                    _list.scrollHorizontal = true;
                    _list.scrollVertical = false;
                }
                else
                {
                    _list.scrollHorizontal = false;
                    _list.scrollVertical = true;
                }
            }
            else
            {
                _list.scrollHorizontal = false;
                _list.scrollVertical = false;
            }
        }
    }

    //--------------------------------------------------------------------------
    public bool outline
    {
        // Tied to the border GameObject's active state; update_presentation only resizes the
        // border while this is true.
        get { return _border.gameObject.activeSelf; }
        set { _border.gameObject.SetActive(value); }
    }

    //--------------------------------------------------------------------------
    public bool centerItems
    {
        get { return _centerItems; }
        set { _centerItems = value; }
    }

    //--------------------------------------------------------------------------
    public int count
    {
        get { return _list.children.Count; }
    }

    //--------------------------------------------------------------------------
    public List<syvelinIGui3dBaseController> children
    {
        get { return _list.children; }
    }

    
    //--------------------------------------------------------------------------
    public Vector3 contentArea
    {
        // The driver's y is negated here exactly as in update_scroll_bar and update_presentation,
        // so this matches the area the scroll bar is given.
        get { return new Vector3(_list.driverSize.x, -_list.driverSize.y, _list.driverSize.z); }
    }

    //--------------------------------------------------------------------------
    public syvelinIGui3dScrollBarProController scrollBar
    {
        get { return _scrollBar; }
    }

    //--------------------------------------------------------------------------
    #endregion Properties

    //--------------------------------------------------------------------------
    public void AttachCropCamera(Camera oCamera)
    {
        _list.AttachCropCamera(oCamera);
    }

    //--------------------------------------------------------------------------
    public Camera DetachCropCamera()
    {
        return _list.DetachCropCamera();
    }

    //--------------------------------------------------------------------------
    public void SetItemUserData(syvelinIGui3dBaseController oItem, object userData)
    {
        // Adds or overwrites; the key does not have to be a list child, and the entry stays until
        // RemoveItem or RemoveAllItems removes it.
        if (!_userData.ContainsKey(oItem))
        {
            _userData.Add(oItem, userData);
            return;
        }

        _userData[oItem] = userData;
    }

    //--------------------------------------------------------------------------
    public object GetItemUserData(syvelinIGui3dBaseController oItem)
    {
        // Returns null both for unknown items and for items stored with null data.
        object ret = null;

        if (_userData.ContainsKey(oItem))
            ret = _userData[oItem];

        return ret;
    }

    //--------------------------------------------------------------------------
    public void AddItem(syvelinIGui3dBaseController oItem, object userData = null, bool inverted = false)
    {
        // A zero offset places the item right at the current end of the content.
        AddItem(oItem, Vector2.zero, userData, inverted);
    }

    //--------------------------------------------------------------------------
    public void AddItem(syvelinIGui3dBaseController oItem, Vector2 offsetPosition, object userData = null, bool inverted = false)
    {
        // Example: with _maxItemZ at 0, an item of zHeight -0.004 sets it to -0.005, and a later
        // item at -0.002 leaves it unchanged.
        if (oItem.item.controller.zHeight < _maxItemZ)
            _maxItemZ = oItem.item.controller.zHeight + -0.001f;

        Vector3 itemSize = oItem.item.size;
        Vector3 pos = Vector3.zero;
        // Items are placed at the driver's current extent along the layout axis, so they stack in
        // call order. The offset's y is subtracted; for example, vertical with driverSize.y -1.2
        // and offset (0.1, 0.05) gives pos (0.1, -1.25).
        if (_bHorizontal)
        {
            pos.x = (_list.driverSize.x) + offsetPosition.x;
            pos.y = (0f) + -offsetPosition.y;
        }
        else
        {
            pos.x = (0f) + offsetPosition.x;
            pos.y = (_list.driverSize.y) + -offsetPosition.y;
        }

        _list.AddGui3dItem(oItem, pos, itemSize, inverted);
        // Without centring the driver offset returns to zero; with centring the current offset is
        // kept until Reorder or update_presentation recomputes it.
        if(!centerItems)
            _list.driverOffset = Vector3.zero;
        _list.ForceUpdate();

        // Adding an item again overwrites its user data and recorded size instead of failing on
        // the duplicate key.
        if (!_userData.ContainsKey(oItem))
            _userData.Add(oItem, userData);
        else
            _userData[oItem] = userData;

        if (_bHorizontal)
        {
            if (!_itemsSize.ContainsKey(oItem))
                _itemsSize.Add(oItem, itemSize.x);
            else
                _itemsSize[oItem] = itemSize.x;
        }
        else
        {
            if (!_itemsSize.ContainsKey(oItem))
                _itemsSize.Add(oItem, itemSize.y);
            else
                _itemsSize[oItem] = itemSize.y;
        }
    }

    //--------------------------------------------------------------------------
    public void RemoveItem(syvelinIGui3dBaseController oItem, bool bDestroy = true)
    {
        // _maxItemZ keeps any value this item lowered it to; only RemoveAllItems resets it.
        if (_userData.ContainsKey(oItem))
            _userData.Remove(oItem);
        if (_itemsSize.ContainsKey(oItem))
            _itemsSize.Remove(oItem);

        // The driver offset is zeroed whatever centerItems is, so call Reorder or Update
        // afterwards to recentre.
        _list.RemoveGui3dItem(oItem);
        _list.driverOffset = Vector3.zero;
        _list.ForceUpdate();
        
        // With bDestroy the item's GameObject is destroyed after it has left the list; pass false
        // to keep it for reuse.
        if (bDestroy)
            UnityEngine.Object.Destroy(oItem.item.gameObject);
    }

    //--------------------------------------------------------------------------
    public void AlignContent(bool bBottom = true)
    {
        // Bottom alignment picks the last active child of the first run of active children. The
        // scan stops at the first inactive child that follows an active one and steps back one; if
        // it never stops, the last child is used whatever its state.
        if (bBottom)
        {
            syvelinIGui3dBaseController oItem = null;
            bool bLast = false;

            for (int i = 0; i < _list.children.Count; i++)
            {
                oItem = _list.children[i];
                if (oItem.item.isActive)
                {
                    bLast = true;
                    continue;
                }

                if (bLast && (i > 0))
                {
                    oItem = _list.children[i - 1];
                    break;
                }
            }

            if (oItem != null)
            {
                // Only the y of this difference is applied, moving the driver so that child lines
                // up with the list position offset by the container size; x and z stay as they
                // are.
                Vector3 d = _list.item.transform.position - _item.size - oItem.item.transform.position;
                _list.driver.transform.Translate(0.0f, d.y, 0.0f);
            }
        }
        else
        {
            // Top alignment only finds the first active child and writes its world position to the
            // console; no transform is moved.
            syvelinIGui3dBaseController oItem = null;

            for (int i = 0; i < _list.children.Count; i++)
            {
                oItem = _list.children[i];
                if (oItem.item.isActive)
                    break;

                oItem = null;
            }

            if (oItem != null)
            {
                syvelin.Console.WriteLine(oItem.item.transform.position);
            }
        }
        
        return;
    }

    //--------------------------------------------------------------------------
    public void ReorderFromContentSize()
    {
        _list.ReorderFromContentSize();
    }

    //--------------------------------------------------------------------------
    public void Reorder(bool bRecompute = false)
    {
        // With bRecompute, every child's current size along the axis replaces the recorded one,
        // and the indexer also adds children that are missing. This is needed after item sizes
        // change or horizontal is toggled, because stored sizes follow the axis they were recorded
        // on.
        if (bRecompute)
        {
            if(_bHorizontal)
            {
                for (int i = 0; i < _list.children.Count; i++) { _itemsSize[_list.children[i]] = _list.children[i].item.size.x; }
                _list.ReorderHorizontally(_itemsSize);
            }
            else
            {
                for (int i = 0; i < _list.children.Count; i++) { _itemsSize[_list.children[i]] = _list.children[i].item.size.y; }
                _list.ReorderVertically(_itemsSize);
            }
        }
        else
        {
            if (_bHorizontal)
                _list.ReorderHorizontally(_itemsSize);
            else
                _list.ReorderVertically(_itemsSize);
        }

        // Slack is container size minus content size, with driverSize.y negated; when it is
        // positive along the axis, half of it becomes the driver offset. Example: container height
        // 1.0 and driverSize.y -0.6 give slack 0.4 and p.y 0.2; when content is larger, the
        // existing offset is kept.
        if (_centerItems)
        {
            Vector3 c = _item.size;
            Vector3 d = _list.driverSize;
            d.y = -d.y;
            Vector3 ss = c - d;
            Vector3 p = _list.driverOffset;

            if (_bHorizontal)
            {
                if (ss.x > 0.0f)
                    p.x = ss.x * 0.5f;
            }
            else
            {
                if (ss.y > 0.0f)
                    p.y = ss.y * 0.5f;
            }

            _list.driverOffset = p;
        }
    }

    //--------------------------------------------------------------------------
    public void RemoveAllItems(bool bDestroy = true)
    {
        // Also resets _maxItemZ to 0, which RemoveItem does not.
        _list.RemoveAllItems(bDestroy);
        _maxItemZ = 0f;
        _userData.Clear();
        _itemsSize.Clear();
    }

    //--------------------------------------------------------------------------
    public void Update()
    {
        // ForceUpdate runs first so update_presentation works from the list's refreshed state.
        _list.ForceUpdate();
        update_presentation();
     }


    #region Events
    //--------------------------------------------------------------------------
    public syvelinGui3dListProEvenContentUpdate onContentUpdateCallback
    {
        get { return _onContentUpdateCallback; }
        set { _onContentUpdateCallback = value; }
    }

    //--------------------------------------------------------------------------
    public syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback
    {
        get { return _onSelectionChangedCallback; }
        set { _onSelectionChangedCallback = value; }
    }
    #endregion Events

    #region Called by the container behaviour
    //--------------------------------------------------------------------------
    public void onAwake(UnityEngine.MonoBehaviour behaviour, syvelinIGui3dItem item, syvelinIGui3dListController list)
    {
        // Most members read _list, _scrollBar or _border, which are only assigned here, so this
        // must run before them.
        _behaviour = behaviour;

        _item = item;
        _list = list;

        // The list starts scrolling vertically, matching horizontal's default of false.
        _list.cursorEnabled = false;
        _list.scrollHorizontal = false;
        _list.scrollVertical = true;

        _list.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

        // The scroll bar starts inactive with unit areas as placeholders; the list handlers and
        // update_presentation only refresh it while its item is active.
        _scrollBar = syvelin.Unity.Gui.System.CreateScrollBar();
        _scrollBar.item.name = "_scrollBar";
        _scrollBar.item.isActive = false;
        _scrollBar.item.mesh.color = new UnityEngine.Color(1f, 1f, 1f, 0.3f);
        _scrollBar.orientation = EScrollBarOrientation.RightVertical;
        _scrollBar.visibleArea = Vector3.one;
        _scrollBar.contentArea = Vector3.one;
        _scrollBar.thickness = 0.01f;
        _scrollBar.position = 0.0f;
        _scrollBar.item.transform.parent = _list.item.transform;
        _scrollBar.item.transform.localPosition = Vector3.zero;

        // On scroll start the bar is refreshed and shown with a 0 delay argument; on stop it is
        // refreshed and Show is called with false and 0.5. Content updates are forwarded to
        // onContentUpdateCallback whether or not the bar is active.
        _list.onContentUpdateStartCallback += delegate(syvelinIGui3dListController sender, Vector3 normalizedPosition)
        {
            if (_scrollBar.item.isActive)
            {
                update_scroll_bar(normalizedPosition);
                _scrollBar.item.Show(true, true, 0f, false);
            }
        };
        _list.onContentUpdateCallback += delegate(syvelinIGui3dListController sender, Vector3 normalizedPosition)
        {
            if (_scrollBar.item.isActive)
                update_scroll_bar(normalizedPosition);

            if (_onContentUpdateCallback != null)
                _onContentUpdateCallback(this, normalizedPosition);
        };
        _list.onContentUpdateStopCallback += delegate(syvelinIGui3dListController sender, Vector3 normalizedPosition)
        {
            if (_scrollBar.item.isActive)
            {
                update_scroll_bar(normalizedPosition);
                _scrollBar.item.Show(false, true, 0.5f, false);
            }
        };
        // Selection changes are re-raised with this controller as sender.
        _list.onSelectionChangeCallback += delegate(syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost)
        {
            if (_onSelectionChangedCallback != null)
                _onSelectionChangedCallback(this, selected, lost);
        };


        // Screen and size changes rerun update_presentation; layer and transparency changes are
        // copied to the border and scroll bar.
        _item.onScreenChangedCallback += this.onScreenChanged;
        _item.onLayerChangedCallback += this.onLayerChanged;
        _item.onSizeChangedCallback += this.onSizeChanged;
        _item.onTransparencyCallback += this.onTransparencyChanged;

        // Example: a container zHeight of -0.002 gives _zHeight -0.003.
        Vector3 o = Vector3.zero;
        o.z = _item.zHeight;
        o.z += -0.001f;

        // The border gets its own GameObject under the behaviour's transform, with square corners
        // and the skin's line colour; onDestroy calls Term on it.
        GameObject g = new GameObject("_border");
        _border = new syvelinGui3dMeshBorder(0);
        _border.Init(g);
        _border.gameObject.transform.parent = behaviour.transform;
        _border.gameObject.transform.localPosition = Vector3.zero;
        _border.color = syvelin.Unity.Gui.System.skin.eveLineColor;
        _border.isInner = true;
        _border.cornerMask = 0;
        _border.cornerRadius = 0f;
        _border.cornerResolution = 0;

        _zHeight = o.z;
    }

    //--------------------------------------------------------------------------
    public void onDestroy()
    {
        _border.Term();
    }

    //--------------------------------------------------------------------------
    #endregion Called by the container behaviour

    //--------------------------------------------------------------------------
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    //--------------------------------------------------------------------------
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _border.gameObject.layer = _scrollBar.item.layer = oObj.layer;
    }

    //--------------------------------------------------------------------------
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    //--------------------------------------------------------------------------
    void onTransparencyChanged(float transparency)
    {
        _border.transparency = _scrollBar.item.transparency = transparency;
    }

    //--------------------------------------------------------------------------
    void update_scroll_bar(Vector3 normalizedPosition)
    {
        // The visible area comes from the container and the content area from the driver, and the
        // normalized position is then picked by orientation: y for the vertical orientations, x
        // for the horizontal ones.
        _scrollBar.visibleArea = _item.size;
        _scrollBar.contentArea = new Vector3(_list.driverSize.x, -_list.driverSize.y, _list.driverSize.z);
        switch (_scrollBar.orientation)
        {
            case EScrollBarOrientation.RightVertical: _scrollBar.position = normalizedPosition.y; break;
            case EScrollBarOrientation.LeftVertical: _scrollBar.position = normalizedPosition.y; break;
            case EScrollBarOrientation.BottomHorizontal: _scrollBar.position = normalizedPosition.x; break;
            case EScrollBarOrientation.TopHorizontal: _scrollBar.position = normalizedPosition.x; break;
        }
        _scrollBar.Update();

        // The depth is reapplied after Update so the bar follows the current _maxItemZ.
        Vector3 a = _scrollBar.item.transform.localPosition;
        a.z = _zHeight + _maxItemZ;
        _scrollBar.item.transform.localPosition = a;
    }

    //--------------------------------------------------------------------------
    void update_presentation()
    {
        if (_scrollBar.item.isActive)
        {
            // Thickness is three times the main camera's pixelSize.x and is recomputed on each
            // call, so screen changes reach it.
            _scrollBar.thickness = syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 3f;
            _scrollBar.visibleArea = _item.size;
            _scrollBar.contentArea = new Vector3(_list.driverSize.x, -_list.driverSize.y, _list.driverSize.z);
            _scrollBar.Update();
        }

        // The depth is set even while the scroll bar is inactive.
        Vector3 scrollBarPos = _scrollBar.item.transform.localPosition;
        scrollBarPos.z = _zHeight + _maxItemZ;
        _scrollBar.item.transform.localPosition = scrollBarPos;

        // The border is resized only while outline is on, so after turning it on, call Update or
        // wait for a size or screen change to size it.
        if(_border.gameObject.activeSelf)
        {
            _border.gameObject.transform.localPosition = new UnityEngine.Vector3(0f, 0f, _zHeight + _maxItemZ);
            _border.size = item.size;
            _border.thickness = syvelin.Unity.Gui.System.mainCamera.pixelSize.x;
            _border.Update();
        }

        // Same centring as in Reorder, repeated so that screen and size changes also recentre the
        // content.
        if (_centerItems)
        {
            Vector3 c = _item.size;
            Vector3 d = _list.driverSize;
            d.y = -d.y;
            Vector3 ss = c - d;
            Vector3 p = _list.driverOffset;

            if (_bHorizontal)
            {
                if (ss.x > 0.0f)
                    p.x = ss.x * 0.5f;
            }
            else
            {
                if (ss.y > 0.0f)
                    p.y = ss.y * 0.5f;
            }

            _list.driverOffset = p;
        }
    }
};
