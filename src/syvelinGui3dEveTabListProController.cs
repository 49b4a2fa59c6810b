/*
 * Drives a vertical tab list panel: a transparent base button holds a child list whose children
 * are stretched to the panel width, with an add button appended when editing is on. onAwake must
 * run first, since it builds the list that Update, the callbacks and the other members read. Each
 * Update and each screen or size change call update_presentation, which rebuilds the edit-mode add
 * button, resizes the children and refreshes the list. Show, Hide and Animate slide the panel
 * vertically with a quarter-second clip, tracking state in _isHide and _isOnAnimation and raising
 * the start and end animation events.
 */
using syvelin.Unity.Gui;
using UnityEngine;

/// <summary>
/// Is the class to work with a 3d GUI tab list pro, create and configure event handlers here
/// </summary>
public class syvelinGui3dEveTabListProController : syvelinIGui3dEveTabListProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Base button that supplies item, text and the base depth; its item becomes the parent of the
    /// list.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    /// <summary>
    /// Starts true, so the first Show call animates while a Hide before any Show does nothing.
    /// </summary>
    private bool _isHide = true;
    /// <summary>
    /// Null until onAwake creates it; ChildCount, the callbacks and update_presentation all read
    /// it.
    /// </summary>
    private syvelinIGui3dListProController _list;
    /// <summary>
    /// Holds the current add button while editing is on; SetEditMode replaces it on each call and
    /// clears it when editing is off.
    /// </summary>
    private syvelinIGui3dEveIconProController _addButton; 
    
    private syvelinGui3dEveTabListAnimationProEvent _onEndAnimation = null;
    private syvelinGui3dEveTabListAnimationProEvent _onStartAnimation = null;
    private syvelinGui3dEveTabListProEvent _onOptionClickedCallback = null;
    
    private bool _isEditable = false;
    /// <summary>
    /// Only icon children read this, in update_presentation.
    /// </summary>
    private bool _hideText = false;
    private float _zHeight = 0f;

    /// <summary>
    /// Set true when a slide clip is started and false in that clip's end callback; after
    /// Animate(false) it stays true until the follow-up Show clip ends.
    /// </summary>
    private bool _isOnAnimation = false;
    
    public syvelinGui3dEveTabListAnimationProEvent onEndAnimation { get => _onEndAnimation; set => _onEndAnimation = value; }
    
    public syvelinGui3dEveTabListAnimationProEvent onStartAnimation { get => _onStartAnimation; set => _onStartAnimation = value; }
    
    public syvelinGui3dEveTabListProEvent onOptionClickedCallback { get => _onOptionClickedCallback; set => _onOptionClickedCallback = value; }
    
    /// <summary>
    /// True show the add item rounded button
    /// </summary>
    public bool isEditable
    {
        get => _isEditable;
        set
        {
            // Setting the flag rebuilds or removes the add button at once, not only on the next
            // Update.
            _isEditable = value;
            SetEditMode();
        }
    }
    
    /// <summary>
    /// True all childs hide the text
    /// </summary>
    public bool hideText { get => _hideText; set => _hideText = value; }
    
    public syvelinIGui3dItem item { get => _base.item; }

    public syvelinIGui3dMeshText text { get => _base.text; }
    
    /// <summary>
    /// The extra depth is 0 here, so this equals the base depth.
    /// </summary>
    public float zHeight { get => _base.zHeight + _zHeight; }

    public bool isOnAnimation { get => _isOnAnimation; }

    public bool isHide { get => _isHide; }
    
    /// <summary>
    /// Counts the add button too when editing is on, since SetEditMode puts it in the list.
    /// </summary>
    public int ChildCount { get => _list.children.Count; }
    
    /// <summary>
    /// Place your title text here
    /// </summary>
    public string label { get => _base.text.text; set => _base.text.text = value; }
    
    /// <summary>
    /// You can Add, Remove, get the count of children, handle the layout positions here
    /// </summary>
    public syvelinIGui3dListProController list { get => _list; set => _list = value; }

    
    /// <summary>
    /// Call Update at least once each frame
    /// </summary>
    public void Update()
    {
        _base.Update();
        update_presentation();
    }
    
    /// <summary>
    /// Call only once, when the object is instantiate.
    /// Example:
    /// new GameObject().AddComponent syvelinGui3dEveTabListPro();
    /// </summary>
    /// <param name="behaviour"></param>
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        //activate callbacks
        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;
        // Empty handler, so graphic state changes of the base button are ignored.
        _base.onGfxStateCallback += (sender, eState) => { };
        
        // No texture and zero alpha make the base panel invisible; the list below is made
        // transparent the same way, so only its children are seen.
        _base.item.mesh.texture = null;
        _base.item.mesh.color = new Color(0f, 0f, 0f, 0f);
        _base.text.text = "";

        // Vertical list parented to the base item, with no scroll bar, no outline and centred
        // items.
        _list = syvelin.Unity.Gui.System.CreateList();
        
        _list.item.transform.parent = _base.item.transform;
        _list.horizontal = false;
        _list.item.mesh.texture = null;
        _list.item.mesh.color = new Color(0f, 0f, 0f, 0f);
        _list.scrollBar.item.isActive = false;
        _list.outline = false;
        _list.item.name = "list";
        _list.centerItems = true;
    }
    
    /// <summary>
    /// Call only once, when the object is destroy
    /// Example:
    /// var obj = new GameObject();
    /// obj.AddComponent syvelinGui3dEveTabListPro();
    /// GameObject.Destroy(obj);
    /// </summary>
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
        // Copies the new layer to both the base item and the list item.
        _list.item.layer = _base.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Copies the new transparency to both the base item and the list item.
        _list.item.transparency = _base.item.transparency = transparency;
    }

    private void update_presentation()
    {
        // Runs before the resize so the rebuilt add button is sized with the other children.
        SetEditMode();
        
        _list.item.size = _base.item.size;

        //children
        Vector3 newSize = _base.item.size;
        // Each child takes the panel's width and keeps its own height; in a 3 by 10 panel a child
        // of height 1 becomes 3 by 1.
        for (int i = 0; i < _list.children.Count; i++)
        {
            syvelinIGui3dBaseController child = _list.children[i];
            newSize.y = child.item.size.y;
            child.item.size = newSize;
            
            // Only icon children get the hideText setting; other children are only resized.
            var icon = child as syvelinIGui3dEveIconProController;
            if (icon != null)
            {
                if (_isHide)
                {
                    icon.withoutText = _hideText;
                    icon.Update();
                }
                else
                {
                    icon.withoutText = _hideText;
                    icon.Update();
                }
            }
        }

        _list.Update();
    }

    /// <summary>
    /// Slides the panel from its position up to the top of the main camera view less the safe-area
    /// height delta; does nothing when already shown.
    /// </summary>
    private void Show()
    {
        if (_isHide)
        {
            if (_onStartAnimation != null)
            {
                // The start event is raised here before the clip exists, whereas Hide raises it
                // from the clip's start callback.
                _onStartAnimation();
            }
            
            _isOnAnimation = true;
                
            // Each slide adds a new animation component to the item's game object.
            var anim = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;
            // State flips when the clip starts, so isHide already reports the target state during
            // the slide.
            _isHide = !_isHide;

            anim.duration = 0.25f;
            anim.easeType = syvelinAnimatorEase.EType.OutLinear;

            anim.start = _base.item.transform.position;
            anim.end = new Vector3(_base.item.transform.position.x, 
                syvelin.Unity.Gui.System.mainCamera.worldViewMax.y - msScreen.SafeAreaDeltaHeight, _base.item.transform.position.z);
                
            // The start, update and end callbacks all place the item by linear interpolation
            // between the clip's start and end, using the eased fraction.
            anim.onStartCallback += (sender, easeDelta) =>
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            anim.onUpdateCallback += (sender, easeDelta) =>
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            anim.onEndCallback += (sender, easeDelta) =>
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                _isOnAnimation = false;
                if (_onEndAnimation != null)
                {
                    _onEndAnimation();
                }
            };
            anim.Start(0f);
        }
    }
    
    /// <summary>
    /// Slides the panel down to a y of 5 less the safe-area height delta; does nothing when already
    /// hidden.
    /// </summary>
    public void Hide()
    {
        if (!_isHide)
        {
            _isOnAnimation = true;
            
            var anim = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;
            _isHide = !_isHide;

            anim.duration = 0.25f;
            anim.easeType = syvelinAnimatorEase.EType.OutLinear;

            anim.start = _base.item.transform.position;
            anim.end = new Vector3(_base.item.transform.position.x, 
                5f - msScreen.SafeAreaDeltaHeight, _base.item.transform.position.z);
            anim.onStartCallback += (sender, easeDelta) =>
            {
                if (_onStartAnimation != null)
                {
                    _onStartAnimation();
                }
                
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            anim.onUpdateCallback += (sender, easeDelta) =>
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
            };
            anim.onEndCallback += (sender, easeDelta) =>
            {
                item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                _isOnAnimation = false;
                if (_onEndAnimation != null)
                {
                    _onEndAnimation();
                }
            };
            anim.Start(0f);
        }
    }
    
    /// <summary>
    /// Animate(true) is the same as Show. Animate(false) on a shown panel slides it to the hidden
    /// position, then in the end callback marks it hidden and calls Show, which slides it back to
    /// the top; that first leg raises no start or end event. On a hidden panel Animate(false) does
    /// nothing.
    /// </summary>
    public void Animate(bool show)
    {
        if (!show)
        {
            if (!_isHide)
            {
                _isOnAnimation = true;
                var anim = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;

                anim.duration = 0.25f;
                anim.easeType = syvelinAnimatorEase.EType.OutLinear;

                anim.start = _base.item.transform.position;
                anim.end = new Vector3(_base.item.transform.position.x, 
                    5f - msScreen.SafeAreaDeltaHeight, _base.item.transform.position.z);
                anim.onStartCallback += (sender, easeDelta) =>
                {
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                };
                anim.onUpdateCallback += (sender, easeDelta) =>
                {
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                };
                anim.onEndCallback += (sender, easeDelta) =>
                {
                    item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    // _isHide was not changed when this clip began, and Show only acts when it is
                    // true, so it is flipped here first.
                    _isHide = !_isHide;
                    Show();
                };
                anim.Start(0f);
            }
        }
        else
        {
            Show();
        }
    }

    /// <summary>
    /// The new child is resized to the panel width on the next update_presentation.
    /// </summary>
    public void AddItem(syvelinIGui3dBaseController item)
    {
        _list.AddItem(item);
    }
    
    public void RemoveAllItems(bool destroy = true)
    {
        // Forwards the destroy flag to the list's RemoveAllItems.
        _list.RemoveAllItems(destroy);
    }

    /// <summary>
    /// Puts every tab icon of the list back in its normal, unselected look.
    /// </summary>
    public void UnSelect()
    {
        foreach (syvelinIGui3dBaseController child in _list.children)
        {
            syvelinIGui3dEveIconProController icon = child as syvelinIGui3dEveIconProController;
            // Children that are not icons are skipped.
            if (icon != null) icon.setIconState(false);
        }
    }
    
    /// <summary>
    /// Called from update_presentation and from the isEditable setter: when editing is on, any old
    /// add button is removed and a new one is created and appended to the list; when off, any add
    /// button is removed.
    /// </summary>
    private void SetEditMode()
    {
        if (_isEditable)
        {
            var txtVisible = true;
            if (_addButton != null)
            {
                // Reads the old button's label visibility before removing it, so the new button
                // keeps it; with no old button the label is shown.
                txtVisible = _addButton.text.gameObject.activeSelf; //get the text show/hide state
                
                _list.RemoveItem(_addButton);
                _addButton = null;
            }

            var addIcon = syvelin.Unity.Gui.System.skin.icons.Get("add");
            // The normal and selected looks use the same add icon region, from the icons and
            // iconsSelected textures; the x,y and z,w parts of the entry are passed as two Vector2
            // values.
            _addButton = msFactory.CreateIcon("_addButton", syvelin.Unity.Gui.System.skin.icons.texture, new Vector2(addIcon.x, addIcon.y),
                new Vector2(addIcon.z, addIcon.w), Color.white, syvelin.Unity.Gui.System.skin.iconsSelected.texture, new Vector2(addIcon.x, addIcon.y), 
                new Vector2(addIcon.z, addIcon.w), Color.white, -1);

            _addButton.isAddButton = true;
            _addButton.text.text = msUtility.Translate("Add");
            _addButton.text.Update();
            _addButton.text.gameObject.SetActive(txtVisible); // save the text show/hide state
            _addButton.iconScale = new Vector2(0.75f, 0.75f);
            _addButton.Update();
            // A click on the add button raises onOptionClickedCallback with this controller, when
            // one is set.
            _addButton.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData data)
            {
                if (_onOptionClickedCallback != null)
                {
                    _onOptionClickedCallback(this);
                }
            };

            _list.AddItem(_addButton);
            // Scale is reset to one after the button is added to the list.
            _addButton.item.transform.localScale = Vector2.one;
        }
        else
        {
            if (_addButton != null)
            {
                _list.RemoveItem(_addButton);
                _addButton = null;
            }
        }

        // Reorders and refreshes the list after the add button has been added or removed.
        _list.Reorder(false);
        _list.Update();
    }
}
