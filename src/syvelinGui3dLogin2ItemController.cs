/*
 * Builds and drives a swipeable login entry out of 3D GUI parts on one game object: a base item, a
 * text mesh, a slide button with a shadow and a favorite star, and an edit button with an icon
 * behind it. onAwake must run first, with the owning MonoBehaviour, because every later handler
 * uses those parts and that behaviour's coroutines. The base item's screen, size and layer events
 * call back here to lay out or relayer the parts, and assigning properties repaints the slide
 * button. Left and right swipes open or close edit mode through named coroutines, a click logs in
 * or closes, and favorite and edit clicks report to the login controller and the callbacks.
 */
using UnityEngine;

public class syvelinGui3dLogin2ItemController : syvelinIGui3dLogin2ItemController
{
    public int ID
    {
        get
        {
            return _ID;
        }
        set
        {
            _ID = value;
        }
    }

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    /// <summary>
    /// Fixed at zero, whatever z offsets the parts are given in onAwake.
    /// </summary>
    public float zHeight
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Recomputes the whole layout on every call, the same work that screen and size changes
    /// trigger.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    public bool isInEditMode
    {
        get
        {
            return _isInEditMode;
        }
    }

    public syvelinIGui3dButtonController slideItem
    {
        get
        {
            return _slideItem;
        }
    }

    public syvelinIGui3dButtonController favoriteItem
    {
        get
        {
            return _favoriteItem;
        }
    }

    public syvelinIGui3dButtonController editItem
    {
        get
        {
            return _editItem;
        }
    }

    public syvelinLogin2ItemProperties properties
    {
        get
        {
            return _properties;
        }
        set
        {
            _properties = value;
            // Repaints at once, so onAwake must already have created the slide and favorite
            // buttons before properties is assigned.
            set_properties();
        }
    }

    public syvelinIGui3dLogin2Controller loginItem
    {
        get
        {
            return _loginItemRef;
        }
        set
        {
            _loginItemRef = value;
        }
    }

    public syvelinLogin2ItemOnLoginCallback onLoginCallback
    {
        get
        {
            return _onLoginCallback;
        }
        set
        {
            _onLoginCallback = value;
        }
    }

    public syvelinLogin2ItemOnLoginCallback onStartEditMode
    {
        get
        {
            return _onStartEditMode;
        }
        set
        {
            _onStartEditMode = value;
        }
    }

    public syvelinLogin2ItemOnLoginCallback onEditClickedCallback
    {
        get
        {
            return _onEditClickedCallback;
        }
        set
        {
            _onEditClickedCallback = value;
        }
    }

    public void ExitFromEditMode()
    {
        // Any running open or close coroutine is stopped first so the two never run together;
        // Unity cannot start a coroutine on an inactive game object, hence the check.
        _behaviour.StopAllCoroutines();
        if (_baseItem.isActiveInHierarchy)
            _behaviour.StartCoroutine("co_close");
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject go = _behaviour.gameObject;
        // Each layer sits 0.01 further along negative z: the text at -0.01, then the slide button
        // at -0.02.
        Vector3 offset = new Vector3(0, 0, -0.01f);

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(go, go.GetComponent<BoxCollider>(), this);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;

        // The base item takes no input itself; touches go to the slide, favorite and edit buttons.
        _baseItem.isInteractive = false;

        _baseItem.mesh.isTrasparent = true;
        _baseItem.mesh.Update();

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.editable = false;
        _textItem.gameObject.transform.parent = go.transform;
        _textItem.gameObject.transform.localPosition = offset;
        offset.z -= 0.01f;

        _slideItem = syvelinGui3dSystem.Create3dButton().syvelinController;
        _slideItem.item.gameObject.name = "_slideItem";
        _slideItem.item.isGesturable = true;
        _slideItem.item.onGestureCallback += onMainGesture;
        // A drag that ends as a swipe is reported as a lost click rather than a click, so swiping
        // never logs in.
        _slideItem.item.selectionCallbacks.lostClickIfDragged = true;
        _slideItem.item.selectionCallbacks.onDownCallback += onMainDown;
        _slideItem.item.selectionCallbacks.onUpCallback += onMainUp;
        _slideItem.item.selectionCallbacks.onClickedCallback += onMainClicked;
        _slideItem.item.selectionCallbacks.onLostClickCallback += onMainLost;
        _slideItem.item.selectionCallbacks.onMoveCallback += delegate(syvelinSelectionManager.SelectionData oData)
        {
            // be transparent
        };
        _slideItem.item.gameObject.transform.parent = go.transform;
        _slideItem.item.gameObject.transform.localPosition = offset;

        _slideItem.text.editable = false;
        _slideItem.text.fontSize = syvelinGui3dSystem.fontSize * 1.5f;
        _slideItem.text.anchor = TextAnchor.MiddleCenter;
        _slideItem.text.color = syvelinGui3dSystem.fontColor;
        _slideItem.text.fontStyle = FontStyle.Bold;
        _slideItem.text.Update();

        _shadow = syvelinGui3dSystem.Create3dBackground().syvelinController;
        _shadow.item.gameObject.name = "_shadow";
        _shadow.item.isInteractive = false;
        _shadow.item.mesh.color = Color.black;
        _shadow.item.mesh.texture = syvelinGui3dSystem.defaultCircleShadowTexture;
        _shadow.item.mesh.Update();
        // Only the shadow's mesh is used; its label is hidden.
        _shadow.text.gameObject.SetActive(false);
        _shadow.item.gameObject.transform.parent = _slideItem.item.transform;
        // Parented to the slide button so it moves with it, at -0.011, just behind the button's
        // own children at -0.02.
        _shadow.item.gameObject.transform.localPosition = new Vector3(offset.x, offset.y, -0.011f);

        _favoriteItem = syvelinGui3dSystem.Create3dButton().syvelinController;
        _favoriteItem.item.gameObject.name = "_favoriteItem";
        _favoriteItem.item.mesh.color = Color.white;
        _favoriteItem.item.mesh.texture = syvelinGui3dSystem.skin.icons.texture;
        // The star is tinted with the selection color while pressed and returns to white on
        // release.
        _favoriteItem.onUpCallback += delegate (syvelinIGui3dButtonController oBtn)
        {
            _favoriteItem.item.mesh.color = Color.white;
        };
        _favoriteItem.onDownCallback += delegate (syvelinIGui3dButtonController oBtn)
        {
            _favoriteItem.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
        };
        // The icon atlas lookup yields the region size in x and y and its offset in z and w, as
        // the two assignments below use them.
        Vector4 fuv = syvelinGui3dSystem.skin.icons.Get("starred");
        _favoriteItem.item.mesh.textureSize = new Vector2(fuv.x, fuv.y);
        _favoriteItem.item.mesh.textureOffset = new Vector2(fuv.z, fuv.w);
        _favoriteItem.texture = syvelinGui3dSystem.skin.icons.texture;
        _favoriteItem.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;
        _favoriteItem.item.selectionCallbacks.lostClickIfDragged = true;
        _favoriteItem.onClickedCallback += onFavoriteCliecked;
        _favoriteItem.item.gameObject.transform.parent = _slideItem.item.gameObject.transform;
        _favoriteItem.item.gameObject.transform.localPosition = offset;
        // The star notifies its parent, the slide button, which relays that to whatever handlers
        // are attached to the base item's onChildrenNotify.
        _favoriteItem.item.selectable.parentNotify = true;
        _slideItem.item.selectable.onChildrenNotify += delegate (syvelinSelectionManager.SelectionData oData)
        {
            if (_baseItem.selectable.onChildrenNotify != null)
                _baseItem.selectable.onChildrenNotify(oData);
        };

        _editItem = syvelinGui3dSystem.Create3dButton().syvelinController;
        _editItem.item.gameObject.name = "_editItem";
        _editItem.item.gameObject.transform.parent = go.transform;
        // At -0.015 the edit button lies between the text layer and the slide button in depth.
        _editItem.item.gameObject.transform.localPosition = new Vector3(0, 0, -0.015f);
        // The icon's selected state mirrors the press on the edit button, since the icon itself is
        // not interactive.
        _editItem.onUpCallback += delegate (syvelinIGui3dButtonController oBtn)
        {
            _editIcon.selected = false;
            _editIcon.Update();
        };
        _editItem.onDownCallback += delegate (syvelinIGui3dButtonController oBtn)
        {
            _editIcon.selected = true;
            _editIcon.Update();
        };
        _editItem.onClickedCallback += onEditClicked;
        _editItem.item.mesh.color = Color.red;
        _editItem.text.color = Color.white;

        _editIcon = syvelinGui3dSystem.Create3dButton().syvelinController;
        _editIcon.item.gameObject.name = "_editIcon";
        _editIcon.item.gameObject.transform.parent = _editItem.item.transform;
        _editIcon.item.gameObject.transform.localPosition = new Vector3(0, 0, -0.001f);
        _editIcon.item.isInteractive = false;
        _editIcon.texture = syvelinGui3dSystem.skin.icons.texture;
        _editIcon.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;
        fuv = syvelinGui3dSystem.skin.icons.Get("edit");
        _editIcon.item.mesh.textureSize = new Vector3(fuv.x, fuv.y);
        _editIcon.item.mesh.textureOffset = new Vector3(fuv.z, fuv.w);
        _editIcon.Update();
    }

    public void onDestroy()
    {
        _baseItem.Term();
    }

    /// <summary>
    /// The callback runs while isInEditMode is still false; the flag is set only afterwards.
    /// </summary>
    public void onStartEditModeCallback()
    {
        if (_onStartEditMode != null)
            _onStartEditMode(this);
        _isInEditMode = true;
    }

    public void onEndEditModeCallback()
    {
        _isInEditMode = false;
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {        
        GameObject mesh = _textItem.gameObject;
        syvelinIGui3dItem slide = _slideItem.item;
        syvelinIGui3dItem favorite = _favoriteItem.item;
        syvelinIGui3dItem edit = _editItem.item;
        // The chained assignment copies the base object's new layer to the text and every child
        // part, including the shadow and edit icon.
        _editIcon.item.layer = _shadow.item.layer = edit.layer = favorite.layer = slide.layer = mesh.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onMainDown(syvelinSelectionManager.SelectionData oData)
    {
        Color c = syvelinGui3dSystem.skin.selectionColor;
        // The skin's selection color is forced fully opaque for the pressed highlight.
        c.a = 1;
        _slideItem.item.mesh.color = _slideItem.text.color = c;
        _slideItem.text.Update();
    }

    void onMainUp(syvelinSelectionManager.SelectionData oData)
    {
        // Release restores the colors from the current properties, undoing the pressed highlight.
        _slideItem.item.mesh.color = _properties.color;
        _slideItem.text.color = _properties.nameColor;
        _slideItem.text.Update();
    }

    void onMainClicked(syvelinSelectionManager.SelectionData oData)
    {
        // In edit mode a click closes the item instead of logging in; outside it the login
        // callback fires only if one is set.
        if (_isInEditMode)
        {
            _behaviour.StopAllCoroutines();
            if (_baseItem.isActiveInHierarchy)
                _behaviour.StartCoroutine("co_close");
        }
        else if (_onLoginCallback != null)
            _onLoginCallback(this);
    }

    void onMainLost(syvelinSelectionManager.SelectionData oData)
    {
        // A lost click, such as a swipe, restores the same colors as a release.
        _slideItem.item.mesh.color = _properties.color;
        _slideItem.text.color = _properties.nameColor;
        _slideItem.text.Update();
    }

    void onMainGesture(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture)
    {
        if (eGesture == syvelinGestureCallbacks.EGesture.Right)
        {
            _behaviour.StopAllCoroutines();
            if (_baseItem.isActiveInHierarchy)
            {
                _behaviour.StartCoroutine("co_close");
            }
        }
        else if (eGesture == syvelinGestureCallbacks.EGesture.Left)
        {
            // The flag is set even when the object is inactive and no coroutine starts; a right
            // swipe does not clear it here.
            _isInEditMode = true;
            _behaviour.StopAllCoroutines();
            if (_baseItem.isActiveInHierarchy)
            {
                _behaviour.StartCoroutine("co_open");
            }
        }
    }

    void onFavoriteCliecked(syvelinIGui3dButtonController oFavorite)
    {
        // Each click toggles the star; the login controller is told only when the new state
        // differs from the stored favorite flag, and loginItem must be assigned for that call.
        oFavorite.selected = !oFavorite.selected;
        oFavorite.Update();
        if (_properties.favorite != oFavorite.selected)
        {
            _properties.favorite = oFavorite.selected;
            _loginItemRef.SetLoginFavorite(this);
        }
    }

    void onEditClicked(syvelinIGui3dButtonController oEdit)
    {
        // The shared view is shown only when a login controller is attached; the callback fires
        // independently of that.
        if (_loginItemRef != null)
            _loginItemRef.sharedItemView.Show(this);
        if (_onEditClickedCallback != null)
            _onEditClickedCallback(this);
    }

    void set_properties()
    {
        _slideItem.item.mesh.color = _slideItem.item.mesh.maskColor = _properties.color;
        // A weight of zero keeps the mask color from tinting the slide mesh.
        _slideItem.item.mesh.maskColorWeight = 0;
        _slideItem.item.mesh.texture = _properties.texture;
        _slideItem.text.text = _properties.name;
        _slideItem.text.color = _properties.nameColor;
        _slideItem.text.Update();
        _favoriteItem.selected = _properties.favorite;
        _favoriteItem.Update();
    }

    void update_presentation()
    {
        _baseItem.mesh.Update();

        _textItem.containerSize = _baseItem.size;
        // The text is inset from the top-left by the base mesh's corner radius.
        _textItem.offset = new Vector3(_baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0);
        _textItem.Update();

        _slideItem.item.size = _baseItem.size;
        _shadow.item.size = _baseItem.size;

        Vector3 pos = Vector3.zero;
        // The star is a square one tenth of the slide width, pushed to the right edge; for a slide
        // 2 by 1 it is 0.2 by 0.2 at x 1.8.
        Vector3 sizeFav = _slideItem.item.size;
        sizeFav.x *= 0.1f;
        sizeFav.y = sizeFav.x;
        _favoriteItem.item.size = sizeFav;
        pos = _favoriteItem.item.transform.localPosition;
        // The y is half the gap between the slide item's size and its scaled mesh height, negated.
        pos.y = (_slideItem.item.size.y - (_slideItem.item.mesh.size.y * slideItem.item.mesh.scale.y)) * -0.5f;
        pos.x = _slideItem.item.size.x - sizeFav.x;
        _favoriteItem.item.transform.localPosition = pos;

        // The edit button takes a quarter of the base width and its full height; for a base 2 by 1
        // it is 0.5 by 1 at x 1.5, and its icon is 0.25 by 0.25 at 0.125, -0.375, inside the
        // button's corner.
        Vector3 sizeEdit = _baseItem.size;
        sizeEdit.x *= 0.25f;
        _editItem.item.size = sizeEdit;
        Vector3 sizeEditIcon = sizeEdit;
        sizeEditIcon.x = sizeEditIcon.y;
        sizeEditIcon *= 0.25f;
        _editIcon.item.size = sizeEditIcon;
        Vector3 posIcon = _editIcon.item.transform.localPosition;
        posIcon.x = (sizeEdit.x * 0.5f) - (sizeEditIcon.x * 0.5f);
        posIcon.y = -((sizeEdit.y * 0.5f) - (sizeEditIcon.y * 0.5f));
        _editIcon.item.transform.localPosition = posIcon;
        pos = _editItem.item.transform.localPosition;
        pos.x = _baseItem.size.x - sizeEdit.x;
        _editItem.item.transform.localPosition = pos;
    }

    /// <summary>
    /// Stays -1 until a caller assigns an ID.
    /// </summary>
    int _ID = -1;
    MonoBehaviour _behaviour;
    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;
    syvelinIGui3dBackgroundController _shadow;
    /// <summary>
    /// Starts with default properties so the release and lost handlers have colors to restore
    /// before any are assigned.
    /// </summary>
    syvelinLogin2ItemProperties _properties = new syvelinLogin2ItemProperties();
    syvelinIGui3dLogin2Controller _loginItemRef;
    syvelinIGui3dButtonController _slideItem;
    syvelinIGui3dButtonController _favoriteItem;
    syvelinIGui3dButtonController _editItem;
    syvelinIGui3dButtonController _editIcon;
    /// <summary>
    /// Set by a left swipe or onStartEditModeCallback, cleared only by onEndEditModeCallback.
    /// </summary>
    bool _isInEditMode;
    syvelinLogin2ItemOnLoginCallback _onLoginCallback;
    syvelinLogin2ItemOnLoginCallback _onStartEditMode;
    syvelinLogin2ItemOnLoginCallback _onEditClickedCallback;
}
