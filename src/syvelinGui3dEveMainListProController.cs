/*
 * Drives a vertical side list that switches between a full-screen shown state and a narrow hidden
 * strip on the left edge. onAwake builds the background item, a child list parented to it and a
 * two-point separator chart parented to the list. update_presentation runs every frame from Update
 * and also when the screen or size changes. While no animation is running it lays the panel out
 * for the current state; in every case it then makes each child two rows tall and redraws the
 * separator. Show and Hide each attach a 0.25 second clip that lerps position, scale and size, and
 * set isOnAnimation so the per-frame layout leaves the transform to the clip. SetEditMode puts an
 * Add icon at the end of the list while the list is editable and shown, and removes it otherwise.
 */
using System.Collections.Generic;
using syvelin.Unity;
using UnityEngine;

public class syvelinGui3dEveMainListProController : syvelinIGui3dEveMainListProController
{
    #region Variables

    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dListProController _list = null;

    /// <summary>
    /// The separator line's two endpoints and their colors. update_presentation rewrites the points
    /// on every call.
    /// </summary>
    Vector3[] _linesPoints = new Vector3[2];
    Color[] _linesColors = new Color[2];

    syvelinIGui3dEveIconProController _addButton = null;

    syvelinGui3dEveMainListAnimationProEvent _onEndAnimation = null;
    syvelinGui3dEveMainListAnimationProEvent _onStartAnimation = null;
    syvelinGui3dEveMainListProEvent       _onOptionClickedCallback = null;

    bool _isEditable = false;

    /// <summary>
    /// -1 means that no icon is marked as selected.
    /// </summary>
    int _lastIconClicked = -1;

    syvelinGui3dMeshChart _lines = null;
    float _zHeight = 0;
    bool _isHide = false;

    /// <summary>
    /// Set while a Show or Hide clip is running, so that update_presentation does not overwrite the
    /// position and size the clip is lerping.
    /// </summary>
    bool isOnAnimation = false;

    /// <summary>
    /// Decide whether icons lose their text in each state. By default text stays visible when shown
    /// and is hidden in the hidden strip.
    /// </summary>
    bool _hideTextOnShow = false;
    bool _hideTextOnHide = true;

    #endregion Variables

    #region Properties

    public syvelinGui3dEveMainListAnimationProEvent onEndAnimation { get { return _onEndAnimation; } set { _onEndAnimation = value; } }
    public syvelinGui3dEveMainListAnimationProEvent onStartAnimation { get { return _onStartAnimation; } set { _onStartAnimation = value; } }
    public syvelinGui3dEveMainListProEvent onOptionClickedCallback { get { return _onOptionClickedCallback; } set { _onOptionClickedCallback = value; } }

    /// <summary>
    /// The setter calls SetEditMode straight away, so the Add icon appears or disappears without
    /// waiting for the next frame.
    /// </summary>
    public bool isEditable { get { return _isEditable; } set { _isEditable = value; SetEditMode(); } }
    public syvelinIGui3dListProController list { get { return _list; } }
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    public bool isHide { get { return _isHide; } }

    /// <summary>
    /// The setter clears the state of every child, then sets it again on each child whose iconID
    /// matches. The foreach casts every child to the icon interface, so any child of another type
    /// makes it throw.
    /// </summary>
    public int lastIconClicked { get { return _lastIconClicked; }set { _lastIconClicked = value;
            if(_list  != null && _list.children.Count > 0)
            {
                foreach(syvelinIGui3dEveIconProController i in _list.children)
                {
                    i.setIconState(false);
                }

                foreach (syvelinIGui3dEveIconProController i in _list.children)
                {
                    if (i.iconID == _lastIconClicked)
                        i.setIconState(true);
                }
            }
        } }

    /// <summary>
    /// Reads _list directly, so it needs onAwake to have created the list first.
    /// </summary>
    public int ChildCount { get { return _list.children.Count; } }

    /// <summary>
    /// Both setters re-run the whole layout at once, so icons pick up the new withoutText value
    /// immediately.
    /// </summary>
    public bool hideTextOnShow { get { return _hideTextOnShow; } set { _hideTextOnShow = value; update_presentation(); } }
    public bool hideTextOnHide { get { return _hideTextOnHide;  }set { _hideTextOnHide = value; update_presentation(); } }
    /// <summary>
    /// Writes the wrapped button's text string without calling text.Update.
    /// </summary>
    public string  label { get { return _base.text.text; }set { _base.text.text = value;  } }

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
        // The button's own setup has to run first, because every step below uses its item and
        // text.
        _base.onAwake(behaviour);

        _base.item.onScreenChangedCallback += onScreenChanged;
        _base.item.onLayerChangedCallback += onLayerChanged;
        _base.item.onSizeChangedCallback += onSizeChanged;
        _base.item.onTransparencyCallback += onTransparencyChanged;

        #region Item
        _base.item.name = "mainList";
        #endregion Item

        #region Text

        _base.text.text = "";

        #endregion Text

        #region Mesh

        _base.item.mesh.texture = null;

        _base.onGfxStateCallback += (syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState) =>
        {
            
        };

        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveMainBarColor;

        // Pins the background item to the top-left of the screen and stops it from taking input;
        // the icons in the list handle clicks.
        _base.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);

        _base.item.isInteractive = false;

        #endregion Mesh

        #region Prefab

        // The child list is parented under the background item, so moving or scaling that item
        // also carries the list. It is vertical, has no scroll bar and has its items centered.
        _list = syvelin.Unity.Gui.System.CreateList();
        _list.item.transform.parent = _base.item.transform;
        _list.item.mesh.texture = null;
        _list.item.mesh.color = syvelin.Unity.Gui.System.skin.eveMainBarColor;
        _list.item.name = "List";
        _list.horizontal = false;
        _list.scrollBar.item.isActive = false;
        _list.outline = false;
        _list.centerItems = true;

        // The separator chart is parented to the list, placed 0.01 in front of it on z, and
        // rotated 90 degrees about z.
        _lines = new syvelinGui3dMeshChart(0);
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = _list.item.transform;
        _lines.gameObject.transform.localPosition = new Vector3(0, 0, _list.item.transform.localPosition.z - 0.01f);
        _lines.gameObject.transform.Rotate(0,0,90);
        _lines.eType = EChartType.MixedLine;
        _lines.color = syvelin.Unity.Gui.System.skin.eveListSeparatorColor;

        // Both endpoints start at the origin and stay white; only their x and y change later.
        for (int i = 0; i < _linesColors.Length; i++)
        {
            _linesColors[i] = Color.white;
            _linesPoints[i] = Vector3.zero;
        }

        #endregion Prefab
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
        // The layer of the moved object is copied to the background, the list and the separator,
        // so all three render on one layer.
        _list.item.layer = _base.item.layer = oObj.layer;
        _lines.gameObject.layer = oObj.layer;
    }
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    void onTransparencyChanged(float transparency)
    {
        // The new transparency is applied to the background, the list and the separator alike.
        _list.item.transparency = _base.item.transparency = transparency;
        _lines.transparency = transparency;
    }

    #endregion Public Base Functions

    #region Private Functions

    void update_presentation()
    {
        // Runs first so the Add icon is already in or out of the list before the children are
        // sized below. While the list is editable and shown, this removes and recreates the icon
        // on every call.
        SetEditMode();

        if (isOnAnimation == false)
        {
            // In the hidden state, the panel's size is scaled by row/width so its drawn width is
            // exactly one row and its drawn height is AppHeight minus one row. For example, with
            // row 0.1 and width 0.5 the scale is 0.2, the height is 5 × (AppHeight − 0.1), and the
            // drawn width is 0.1.
            if(_isHide)
            {
                Vector3 posHide = _base.item.transform.localPosition;

                posHide.x = syvelin.Unity.Gui.System.mainCamera.worldViewMin.x;
                posHide.y = 1 - msUtility.CalculateHeightRow(0) - msScreen.SafeAreaDeltaHeight;
                _base.item.transform.localPosition = posHide;
                Vector3 oldsize = _base.item.size;
                _base.item.size = new Vector3(_base.item.size.x, (msScreen.AppHeight - msUtility.CalculateHeightRow(0)) / (msUtility.CalculateHeightRow(0) / oldsize.x), _base.item.size.z);

                _base.item.transform.localScale = new Vector3(msUtility.CalculateHeightRow(0) / _base.item.size.x, msUtility.CalculateHeightRow(0) / _base.item.size.x, 1);
                _list.item.size = _base.item.size;
                _list.item.transform.localPosition = new Vector3(0, 0, _base.item.transform.localPosition.z - 0.001f);

            }
            else
            {
                // In the shown state, the panel covers the full app size with its top at the
                // camera view's upper edge, less the safe-area offset.
                _base.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight, 0);

                Vector3 posShow = _base.item.transform.localPosition;
                posShow.x = syvelin.Unity.Gui.System.mainCamera.worldViewMin.x;
                posShow.y = syvelin.Unity.Gui.System.mainCamera.worldViewMax.y - msScreen.SafeAreaDeltaHeight;
                _base.item.transform.localPosition = posShow;
                _list.item.size = _base.item.size;
                _list.item.transform.localPosition = new Vector3(0, 0, _base.item.transform.localPosition.z - 0.001f);

            }

        }

        // Every child takes the panel's width and a height of two rows; with a row of 0.1, each
        // child becomes 0.2 tall.
        Vector3 childrenSize = _base.item.size;

        for (int i = 0; i < _list.children.Count; i++)
        {
            syvelinIGui3dBaseController controller = _list.children[i];

            childrenSize.y = msUtility.CalculateHeightRow(0) * 2;
            controller.item.size = childrenSize;

            // Uses an 'as' cast, so children that are not icons are only resized and skip the text
            // handling.
            syvelinIGui3dEveIconProController icon = controller as syvelinIGui3dEveIconProController;

            if (icon != null)
            {
				
                // Hidden icons wrap their text onto new lines, while shown icons keep it on one
                // line. Each state uses its own hide-text flag.
                if (_isHide == true)
                {
                    icon.withoutText = _hideTextOnHide;
                    icon.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLine;
                    icon.text.Update();
                    icon.Update();
                }
                else
                {
                    icon.withoutText = _hideTextOnShow;
                    icon.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
                    icon.text.Update();
                    icon.Update();
                }
			
            }
        }        

        // The background updates first, then the list reorders and updates, so the children sit
        // inside the size set above.
        _base.Update();

        _list.Reorder(true);
        _list.Update();

        // The separator runs from (width, 0) down to (width, −height) in the chart's local space.
        // For example, a size of (0.5, 4) gives (0.5, 0) and (0.5, −4).
        _linesPoints[0].x = _base.item.size.x;
        _linesPoints[0].y = 0;

        _linesPoints[1].x = _base.item.size.x;
        _linesPoints[1].y = -_base.item.size.y;

        _lines.SetMixedLine(_linesPoints,_linesColors);
        _lines.Update();
    }
    public void Show()
    {
        // Only acts from the hidden state. The separator stays hidden afterwards until a later
        // Hide finishes.
        if (_isHide == true)
        {
            _lines.gameObject.SetActive(false);

            isOnAnimation = true;

            // The icon states are cleared here, and setting lastIconClicked to -1 below clears
            // them once more through its setter.
            foreach (syvelinIGui3dEveIconProController i in _list.children)
            {
                i.setIconState(false);
            }

            lastIconClicked = -1;

            // Each call adds a new clip component to the item's game object.
            syvelinIAnimationClip clip =  item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;

            // The flag flips before the clip starts, so a second Show during the animation returns
            // at once.
            _isHide = !_isHide;

            clip.duration = 0.25f;
            clip.easeType = syvelinAnimatorEase.EType.OutLinear;
            // Each clip holds three values: position, scale and size. The end state puts the top
            // at y = 1 minus the safe-area offset, sets the scale to one and makes the size the
            // full app width and height.
            clip.start = new Vector3[]{ item.transform.position , item.transform.localScale, item.size };
            clip.end = new Vector3[] { new Vector3(_base.item.transform.position.x,1 - msScreen.SafeAreaDeltaHeight, _base.item.transform.position.z) , Vector3.one, new Vector3(msScreen.AppWidth, msScreen.AppHeight, _base.item.size.x)};

            // The start callback fires onStartAnimation and then applies the first lerp step, so
            // the first frame already shows interpolated values.
            clip.onStartCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                if (_onStartAnimation != null)
                    _onStartAnimation();
                
                _list.outline = false;
                
                Vector3[] start = (sender.start as Vector3[]);
                Vector3[] end = (sender.end as Vector3[]);

                Vector3 posStart = start[0];
                Vector3 scaleStart = start[1];
                Vector3 sizeStart = start[2];

                Vector3 posEnd = end[0];
                Vector3 scaleEnd = end[1];
                Vector3 sizeEnd = end[2];

                item.transform.localScale = Vector3.Lerp(scaleStart, scaleEnd, easeDelta);
                item.transform.localPosition = Vector3.Lerp(posStart, posEnd, easeDelta);
                item.size = Vector3.Lerp(sizeStart, sizeEnd, easeDelta);

                _list.item.size = Vector3.Lerp(sizeStart, sizeEnd, easeDelta);
                _list.item.transform.position = Vector3.Lerp(posStart,posEnd, easeDelta);

            };

            clip.onUpdateCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {

                Vector3[] start = (sender.start as Vector3[]);
                Vector3[] end = (sender.end as Vector3[]);

                Vector3 posStart = start[0];
                Vector3 scaleStart = start[1];
                Vector3 sizeStart = start[2];

                Vector3 posEnd = end[0];
                Vector3 scaleEnd = end[1];
                Vector3 sizeEnd = end[2];

                item.transform.localScale = Vector3.Lerp(scaleStart, scaleEnd, easeDelta);
                item.transform.localPosition = Vector3.Lerp(posStart, posEnd, easeDelta);
                item.size = Vector3.Lerp(sizeStart, sizeEnd, easeDelta);

                _list.item.size = Vector3.Lerp(sizeStart, sizeEnd, easeDelta);
                _list.item.transform.position = Vector3.Lerp(posStart, posEnd, easeDelta);

                _base.Update();
                _list.Update();
                // The background alpha falls from 0.5 as the animation runs: 0.3 at an ease delta
                // of 0.1, and 0 at 0.25.
                _base.item.mesh.color = new Color(syvelin.Unity.Gui.System.skin.eveMainBarColor.r, syvelin.Unity.Gui.System.skin.eveMainBarColor.g, syvelin.Unity.Gui.System.skin.eveMainBarColor.b, 0.5f - easeDelta * 2);

            };
            clip.onEndCallback +=(syvelinIAnimationClip sender, float easeDelta) =>
            {
                Vector3[] start = (sender.start as Vector3[]);
                Vector3[] end = (sender.end as Vector3[]);

                Vector3 posStart = start[0];
                Vector3 sizeStart = start[2];

                Vector3 posEnd = end[0];
                Vector3 sizeEnd = end[2];

                item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight, 0);
                item.transform.localPosition = Vector3.Lerp(posStart, posEnd, easeDelta);
                item.size = Vector3.Lerp(sizeStart, sizeEnd, easeDelta);

                _list.item.size = Vector3.Lerp(sizeStart, sizeEnd, easeDelta);
                _list.item.transform.position = Vector3.Lerp(posStart, posEnd, easeDelta);

                _base.Update();
                _list.Update();

                // The flag is cleared before onEndAnimation and update_presentation, so the final
                // layout call applies the full shown layout.
                isOnAnimation = false;

                if (_onEndAnimation != null)
                    _onEndAnimation();

                update_presentation();
            };

            clip.Start(0);
        }
    }
    public void Hide()
    {
        // Only acts when shown. _isHide stays false until the clip ends, so update_presentation
        // keeps the shown branch selected until then.
        if (_isHide == false)
        {
            isOnAnimation = true;

            syvelinIAnimationClip clip = item.gameObject.AddComponent<syvelinAnimationClipEmpty>().syvelinAnimationClip;

            clip.duration = 0.25f;
            clip.easeType = syvelinAnimatorEase.EType.OutLinear;
            
            // Uses the first child when it is an icon; otherwise the panel keeps its current x and
            // width.
            syvelinIGui3dEveIconProController first = _list.children.Count > 0 ? _list.children[0] as syvelinIGui3dEveIconProController : null;

            // Before the clip captures its start values, the panel takes the world x and the width
            // of the first icon's content, so the shrink begins from that column.
            Vector3 pos = _base.item.transform.position;
            if (first != null)
                pos.x = first.content.item.transform.position.x;
            _base.item.transform.position = pos;

            Vector3 size = _base.item.size;

            size = _base.item.size;
            if (first != null)
                size.x = first.content.item.size.x;
            _base.item.size = size;

            // The start scale is always one, whatever the current scale is.
            clip.start = new Vector3[] { item.transform.position , Vector3.one, item.size};
            // The end values match the hidden layout in update_presentation: x at the camera
            // view's left edge, y one row below the top, scale row/width, and the same height
            // formula. With row 0.1 and width 0.5, the scale ends at 0.2.
            clip.end = new Vector3[] { new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x , 1 - msUtility.CalculateHeightRow(0) - msScreen.SafeAreaDeltaHeight, _base.item.transform.localPosition.z) , new Vector3(msUtility.CalculateHeightRow(0) / size.x, msUtility.CalculateHeightRow(0) / size.x, 1) , new Vector3(_base.item.size.x, (msScreen.AppHeight - msUtility.CalculateHeightRow(0)) / (msUtility.CalculateHeightRow(0) / size.x), _base.item.size.z)};
            
            clip.onStartCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                if (_onStartAnimation != null)
                    _onStartAnimation();

                // Text visibility is set once at the start. Every child is cast to the base
                // controller interface here.
                foreach (syvelinIGui3dBaseController b in _list.children)
                {
                    b.text.gameObject.SetActive(!_hideTextOnHide);
                }
            };

            // Unlike Show, each step updates only the background; the list and the colors are left
            // until the end.
            clip.onUpdateCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                Vector3[] start = (sender.start as Vector3[]);
                Vector3[] end = (sender.end as Vector3[]);

                Vector3 posStart = start[0];
                Vector3 scaleStart = start[1];
                Vector3 sizeStart = start[2];

                Vector3 posEnd = end[0];
                Vector3 scaleEnd = end[1];
                Vector3 sizeEnd = end[2];


                item.transform.position = Vector3.Lerp(posStart, posEnd, easeDelta);
                item.transform.localScale = Vector3.Lerp(scaleStart, scaleEnd, easeDelta);
                item.size = Vector3.Lerp( sizeStart, sizeEnd, easeDelta);
                
                _list.item.transform.position = Vector3.Lerp(posStart, posEnd, easeDelta);
                _list.item.size = Vector3.Lerp(sizeStart, sizeEnd, easeDelta);
                
                _base.Update();
            };
            clip.onEndCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                Vector3[] end = (sender.end as Vector3[]);

                Vector3 scaleEnd = end[1];

                // The final height is recomputed from the end scale. For example, with AppHeight
                // 2, row 0.1 and scale 0.2, the height is (2 − 0.1) / 0.2 = 9.5.
                _base.item.size = new Vector3(_base.item.size.x, (msScreen.AppHeight - msUtility.CalculateHeightRow(0)) / scaleEnd.x, _base.item.size.z);
                _list.item.size = new Vector3(_base.item.size.x, (msScreen.AppHeight - msUtility.CalculateHeightRow(0)) / scaleEnd.x, _base.item.size.z);

                _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveRowListColor;
				
                _list.outline = false;
                // The list border becomes white at alpha 127 out of 255.
                _list.border.color = new Color32(255, 255, 255, 127);
                _list.border.Update();
                _list.Update();
                _base.Update();

                isOnAnimation = false;
                // Unlike Show, the flag is only set when the clip ends, so Hide can be started
                // again while it runs.
                _isHide = true;

                if (_onEndAnimation != null)
                    _onEndAnimation();

                // The separator is switched back on, and update_presentation then lays out the
                // hidden strip and redraws it.
                _lines.gameObject.SetActive(true);

                update_presentation();
            };

            clip.Start(0);
        }
    }

    /// <summary>
    /// The list lays the new item out on the next update_presentation, which also makes it two rows
    /// tall.
    /// </summary>
    public void AddItem(syvelinIGui3dBaseController item)
    {
        _list.AddItem(item, null, false);
    }
    public void RemoveAllItems(bool destroy = true)
    {
        _list.RemoveAllItems(destroy);
    }

    void SetEditMode()
    {
        // The Add icon exists only while the list is editable and shown; in every other case it is
        // removed.
        if (_isEditable == true && _isHide == false)
        {
            // Carries the previous Add icon's text visibility over to the new one. On the first
            // build it takes !_isHide, which is true in this branch.
            bool ativo = true;
            if (_addButton != null)
            {
                ativo = _addButton.text.gameObject.activeSelf;

                // The old icon is taken out before a new one is made, so the list never holds two
                // Add icons.
                _list.RemoveItem(_addButton, true);
                _addButton = null;
            }
            else
            {
                ativo = !_isHide ;
            }

            // The skin's add rectangle supplies x,y as one vector and z,w as another. The same
            // pair is used for both the normal and the selected texture.
            Vector4 rect = syvelin.Unity.Gui.System.skin.icons.Get("add");

            _addButton = msFactory.CreateIcon("_addButton", syvelin.Unity.Gui.System.skin.icons.texture, new Vector2(rect.x, rect.y), new Vector2(rect.z, rect.w), Color.white, syvelin.Unity.Gui.System.skin.iconsSelected.texture, new Vector2(rect.x, rect.y), new Vector2(rect.z, rect.w), Color.white, -1);
            _addButton.isAddButton = true;

            _addButton.text.text = msUtility.Translate("Add");
            _addButton.text.Update();

            _addButton.text.gameObject.SetActive(ativo);

            _addButton.iconScale = new Vector2(0.75f, 0.75f);
            _addButton.Update();

            // A click on the Add icon calls onOptionClickedCallback with this controller.
            _addButton.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                if (_onOptionClickedCallback != null)
                    _onOptionClickedCallback(this);
            };

            _list.AddItem(_addButton, null, false);
            // The icon's scale is reset to one after it is added to the list.
            _addButton.item.transform.localScale = Vector2.one;
        }
        else
        {
            if (_addButton != null)
            {
                _list.RemoveItem(_addButton, true);
                _addButton = null;
            }
        }

        // Runs in both branches, so the list is reordered and updated whether or not the icon
        // changed.
        _list.Reorder(false);
        _list.Update();
    }

    #endregion Private Functions
}
