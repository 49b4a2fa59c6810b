/*
 * Builds and lays out a map-navigator panel from a root item, a vertical main bar list, a
 * horizontal tab bar list, a home button and a zoomable container of freely placed items. onAwake
 * must run before anything else: it creates those children, parents them to the root item's
 * transform and subscribes to the root's screen, layer, size and transparency callbacks. Property
 * setters, adds, callbacks and every Update call lead into update_presentation, which sizes and
 * places the bars and home button for one of four corner layouts chosen by barPosition. Show and
 * Hide fade the zoomable container, while ShowVerticalList and HideVerticalList slide the main
 * list between its bar slot and a centered main view. Shared flags keep layout from fighting these
 * animations.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin;
using syvelin.Unity;
using syvelin.Unity.Gui;

/// <summary>
/// Selects which container addItem, removeAllItem and getComponents act on: the zoomable drag area,
/// the vertical main list or the horizontal tab list.
/// </summary>
public enum EComponentType
{
    DragArea = 0,
    MainList = 1,
    TabList = 2
}

/// <summary>
/// Wraps a button controller held in _base for the root item and forwards item, text and Update to
/// it, adding the bars, home button and zoomable area on top.
/// </summary>
public class syvelinGui3dEveMapNavigatorProController : syvelinIGui3dEveMapNavigatorProController, syvelinIGui3dBaseController
{
    #region Variables

    /// <summary>
    /// Owns the root item. Every child created in onAwake is parented to its transform, and its
    /// size is the frame that all layout arithmetic subtracts bar sizes from.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    /// <summary>
    /// True while the main list sits in its bar slot. It turns false only at the end of
    /// ShowVerticalList and true again at the end of HideVerticalList. update_presentation uses it
    /// to give the home button alpha 255 when true and 0 when false.
    /// </summary>
    private bool _isHideVerticalList = true;
    /// <summary>
    /// True once the main list has finished sliding to the centre. It makes the list full height,
    /// switches its labels to overflow mode, centres it on each layout and makes a home click raise
    /// no event.
    /// </summary>
    private bool _isInMainView = false;
    /// <summary>
    /// Set only when a Hide or Show fade ends. It decides which text-visibility flag applies to
    /// main list icons, stops Animate(false) from hiding twice and skips letterboxing on screen
    /// changes.
    /// </summary>
    private bool _isHide = false;

    /// <summary>
    /// While a container fade runs, update_presentation skips UpdateZoomAreaTransform so the
    /// zoomable area is not moved during the fade.
    /// </summary>
    private bool isOnAnimation = false;
    /// <summary>
    /// While the main list slides, update_presentation neither places the home button nor applies
    /// its main-view centering step.
    /// </summary>
    private bool isOnVerticalListAnimation = false;

    /// <summary>
    /// -1 is the reset value that ShowVerticalList writes. It clears every highlight unless some
    /// icon's iconID is itself -1.
    /// </summary>
    private int _lastMainIconClicked = -1;
    private int _lastTabIconClicked = -1;

    /// <summary>
    /// Both lists are created in onAwake, so any member that touches them before that call would
    /// meet null.
    /// </summary>
    private syvelinIGui3dListProController _verticalList;
    private syvelinIGui3dListProController _horizontalList;

    /// <summary>
    /// Sizes are in the root item's units. A width or height of 0 or less means that bar is absent.
    /// For example, with no main bar the tab bar and home button size themselves from the tab
    /// height, and SetMainView does nothing.
    /// </summary>
    private float _mainBarWidth = 0.27f;
    private float _tabBarHeight = 0.27f;
    /// <summary>
    /// Starts at -1 and is copied to icon fontSize in addItem and, on every layout, to tab bar
    /// icons. removeAllItem writes it to main list text only when it is above 0.
    /// </summary>
    private float _mainBarFontSize = -1f;

    private bool _isMainMenuTextVisible = true;
    private bool _isSubMenuTextVisible = true;
    private bool _isBarMenuTextVisible = true;

    private syvelinIGui3dImageProController _homeButton;

    /// <summary>
    /// The desired content size, passed to LetterBox together with the free space left by the bars.
    /// It also sets the threshold that UpdateZoomAreaTransform compares against.
    /// </summary>
    private Vector2 _zoomableAreaSize = Vector2.zero;
    /// <summary>
    /// Only compared with 1 in SetZoomableAreaLetterBox, to choose which letterboxed side becomes
    /// the square scale.
    /// </summary>
    private float _aspectRatio = 1f;
    private syvelinIGui3dEveZoomableButtonProController _zoomableContainer;
    /// <summary>
    /// Added to the base zHeight. It stays 0 until the end of onAwake sets it to -0.001.
    /// </summary>
    private float _zHeight = 0;

    /// <summary>
    /// Both colors are reapplied on every layout. The bars color goes to both lists and, with its
    /// alpha replaced, to the home button mesh.
    /// </summary>
    private Color32 _barsColor = Color.clear;
    private Color32 _backgroundColor = Color.clear;
    private Texture2D _tabImage;

    private syvelinIGui3dEveMapNavigatorProEvent _onExitIconClicked;
    private syvelinIGui3dEveMapNavigatorAnimationProEvent _onEndAnimation;
    private syvelinIGui3dEveMapNavigatorAnimationProEvent _onStartAnimation;
    private syvelinIGui3dEveMapNavigatorProEvent _onLongDownHome;
    private syvelinIGui3dEveMapNavigatorProEvent _onClickHome;
    private syvelinIGui3dEveMapNavigatorAnimationProEvent _onHideLogoutIcon;
    private syvelinIGui3dEveMapNavigatorCleanProEvent _onClean;

    /// <summary>
    /// barPosition combines these two values into one of the four layout cases used by the layout
    /// and position helpers.
    /// </summary>
    private EMainBarPosition _mainBarPosition = EMainBarPosition.Left;
    private ETabBarPosition _tabBarPosition = ETabBarPosition.Down;
    #endregion

    public bool isHide
    {
        get { return _isHide; }
    }

    #region ---  --- syvelinIGui3dController ---  ---  --- 
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }
    /// <summary>
    /// Reports the base height plus this panel's own offset, so the panel reads 0.001 lower after
    /// onAwake.
    /// </summary>
    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }
    public string label
    {
        // Reads and writes the root button's text directly. Setting it does not call text.Update,
        // so the change appears when the text is next updated.
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }

    /// <summary>
    /// Each call runs the base update and then a full relayout of bars, children and colors.
    /// Calling it every frame therefore re-lays out the panel every frame.
    /// </summary>
    public void Update()
    {
        _base.Update();
        update_presentation();
    }
    #endregion // syvelinIGui3dController

    #region ---  --- syvelinIGui3dEveMapNavigatorProController ---  ---  --- 

    /// <summary>
    /// The setter first turns every main list icon off and then turns on each icon whose iconID
    /// matches. For example, setting 3 leaves only icons with iconID 3 highlighted. Every child
    /// must be an icon controller, because each one is cast with as and used directly. Before
    /// onAwake, or while the list is empty, only the stored value changes.
    /// </summary>
    public int lastMainIconClicked
    {
        get { return _lastMainIconClicked; }
        set
        {
            _lastMainIconClicked = value;
            if (_verticalList != null && _verticalList.children.Count > 0)
            {
                foreach (syvelinIGui3dBaseController I in _verticalList.children)
                {
                    (I as syvelinIGui3dEveIconProController).setIconState(false);
                }

                foreach (syvelinIGui3dBaseController I in _verticalList.children)
                {
                    if ((I as syvelinIGui3dEveIconProController).iconID == _lastMainIconClicked)
                    {
                        (I as syvelinIGui3dEveIconProController).setIconState(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same two-pass highlight as lastMainIconClicked, applied to the tab bar's children.
    /// </summary>
    public int lastTabIconClicked
    {
        get { return _lastTabIconClicked; }
        set
        {
            _lastTabIconClicked = value;
            if (_horizontalList != null && _horizontalList.children.Count > 0)
            {
                foreach (syvelinIGui3dBaseController I in _horizontalList.children)
                {
                    (I as syvelinIGui3dEveIconProController).setIconState(false);
                }

                foreach (syvelinIGui3dBaseController I in _horizontalList.children)
                {
                    if ((I as syvelinIGui3dEveIconProController).iconID == _lastTabIconClicked)
                    {
                        (I as syvelinIGui3dEveIconProController).setIconState(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Setting this stores the value without a relayout. The new width appears on the next
    /// update_presentation, such as the next Update call.
    /// </summary>
    public float mainBarWidth
    {
        get { return _mainBarWidth; }
        set
        {
            _mainBarWidth = value;
        }
    }

    public float tabBarHeight
    {
        get { return _tabBarHeight; }
        set
        {
            _tabBarHeight = value;
        }
    }

    public float mainBarFontSize
    {
        get { return _mainBarFontSize; }
        set { _mainBarFontSize = value; }
    }

    /// <summary>
    /// Forwards to the zoomable container, so it is usable only after onAwake.
    /// </summary>
    public bool isZoomableAreaGesturable
    {
        get { return _zoomableContainer.isZoomableAreaGesturable; }
        set { _zoomableContainer.isZoomableAreaGesturable = value; }
    }

    public bool isInMainView
    {
        get { return _isInMainView; }
    }

    /// <summary>
    /// Each text-visibility setter triggers an immediate relayout. Main list icons use
    /// isMainMenuTextVisible while the panel is hidden and isBarMenuTextVisible otherwise, and tab
    /// icons use isSubMenuTextVisible.
    /// </summary>
    public bool isMainMenuTextVisible
    {
        get { return _isMainMenuTextVisible; }
        set
        {
            _isMainMenuTextVisible = value;
            update_presentation();
        }
    }
    public bool isSubMenuTextVisible
    {
        get { return _isSubMenuTextVisible; }
        set
        {
            _isSubMenuTextVisible = value;
            update_presentation();
        }
    }
    public bool isBarMenuTextVisible
    {
        get { return _isBarMenuTextVisible; }
        set
        {
            _isBarMenuTextVisible = value;
            update_presentation();
        }
    }

    /// <summary>
    /// Setting this does not rescale anything. The new size takes effect at the next
    /// SetZoomableAreaLetterBox, which runs from Show or from a screen change while the panel is
    /// not hidden.
    /// </summary>
    public Vector2 zoomableAreaSize
    {
        get { return _zoomableAreaSize; }
        set { _zoomableAreaSize = value; }
    }
    public float aspectRatio
    {
        get { return _aspectRatio; }
        set { _aspectRatio = value; }
    }
    public Color32 barsColor
    {
        get { return _barsColor; }
        set { _barsColor = value; }
    }
    public Color32 backgroundColor
    {
        get { return _backgroundColor; }
        set { _backgroundColor = value; }
    }
    /// <summary>
    /// The image is also pushed to the zoomable container as its background, so setting it requires
    /// onAwake to have run.
    /// </summary>
    public Texture2D tabImage
    {
        get
        {
            return _tabImage;
        }
        set
        {
            _tabImage = value;
            _zoomableContainer.backgroundImage = _tabImage;
        }
    }
    /// <summary>
    /// Each event below is checked for null before it is raised, so leaving one unset simply skips
    /// it.
    /// </summary>
    public syvelinIGui3dEveMapNavigatorProEvent onExitIconClicked
    {
        get { return _onExitIconClicked; }
        set { _onExitIconClicked = value; }
    }
    public syvelinIGui3dEveMapNavigatorAnimationProEvent onEndAnimation
    {
        get { return _onEndAnimation; }
        set { _onEndAnimation = value; }
    }
    public syvelinIGui3dEveMapNavigatorAnimationProEvent onStartAnimation
    {
        get { return _onStartAnimation; }
        set { _onStartAnimation = value; }
    }

    public syvelinIGui3dEveMapNavigatorProEvent onLongDownHome
    {
        get { return _onLongDownHome; }
        set { _onLongDownHome = value; }
    }
    public syvelinIGui3dEveMapNavigatorProEvent onClickHome
    {
        get { return _onClickHome; }
        set { _onClickHome = value; }
    }
    public syvelinIGui3dEveMapNavigatorAnimationProEvent onHideLogoutIcon
    {
        get { return _onHideLogoutIcon; }
        set { _onHideLogoutIcon = value; }
    }
    public syvelinIGui3dEveMapNavigatorCleanProEvent onClean
    {
        get { return _onClean; }
        set { _onClean = value; }
    }

    public EMainBarPosition mainBarPosition
    {
        get { return _mainBarPosition; }
        set { _mainBarPosition = value; }
    }

    public ETabBarPosition tabBarPosition
    {
        get { return _tabBarPosition; }
        set { _tabBarPosition = value; }
    }

    public syvelinIGui3dImageProController homeButton
    {
        get { return _homeButton; }
    }

    #endregion // syvelinIGui3dEveMapNavigatorProController

    /// <summary>
    /// The base must wake first, because item and text come from it. The callback subscriptions
    /// must also come before the children are built, so later screen, size and transparency changes
    /// reach them.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // Clears the root label and gives the root a white, untextured mesh. update_presentation
        // later replaces the color with the background color.
        text.text = "";
        text.Update();

        item.mesh.color = Color.white;
        item.mesh.texture = null;
        item.mesh.Update();

        // Only pos.z is used, and it becomes _zHeight at the end.
        Vector3 pos = Vector3.zero;
        pos.z = -0.001f;

        // The main list runs vertically with no scroll bar or outline and centered items. Its
        // black untextured mesh is later recolored with the bars color.
        _verticalList = syvelin.Unity.Gui.System.CreateList();
        {
            _verticalList.item.transform.parent = _base.item.transform;
            _verticalList.item.name = "_verticalList";
            _verticalList.horizontal = false;
            _verticalList.scrollBar.item.isActive = false;
            _verticalList.outline = false;
            _verticalList.centerItems = true;
            _verticalList.item.mesh.color = new Color32(0, 0, 0, 255);
            _verticalList.item.mesh.texture = null;
        }
        // The tab bar is set up the same way, but runs horizontally.
        _horizontalList = syvelin.Unity.Gui.System.CreateList();
        {
            _horizontalList.item.transform.parent = _base.item.transform;
            _horizontalList.item.name = "_horizontalList";
            _horizontalList.horizontal = true;
            _horizontalList.scrollBar.item.isActive = false;
            _horizontalList.outline = false;
            _horizontalList.centerItems = true;
            _horizontalList.item.mesh.color = new Color32(0, 0, 0, 255);
            _horizontalList.item.mesh.texture = null;
        }

        // The home button shows the skin's home image letterboxed in the skin's default icon
        // color. Long-press detection is enabled so it can raise onLongDownHome.
        _homeButton = syvelin.Unity.Gui.System.CreateImage();
        _homeButton.item.transform.parent = _base.item.transform;
        _homeButton.item.transparency = 0.05f;
        _homeButton.item.mesh.color = new Color32(0, 0, 0, 255);
        _homeButton.item.mesh.texture = null;
        _homeButton.item.name = "_homeButton";
        _homeButton.text.text = "";

        _homeButton.letterBox = true;
        _homeButton.image = syvelin.Unity.Gui.System.skin.eveHomeBackground;
        _homeButton.imageColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _homeButton.Update();
        _homeButton.item.selectionCallbacks.enableLongDown = true;
        // A click raises onClickHome only outside the main view.
        _homeButton.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) =>
        {
            if (_isInMainView == false)
            {
                if (_onClickHome != null)
                {
                    _onClickHome(this);
                }
            }
        };
        // A long press raises onLongDownHome in any view.
        _homeButton.item.selectionCallbacks.onLongDownCallback += (syvelinSelectionManager.SelectionData oData) =>
        {
            if (_onLongDownHome != null)
            {
                _onLongDownHome(this);
            }
        };

        // The container for drag-area items is created through msFactory with a clear, untextured
        // mesh and flagged as holding map components.
        _zoomableContainer = msFactory.CreateZoomableButton();
        _zoomableContainer.item.transform.parent = _base.item.transform;
        _zoomableContainer.item.mesh.color = Color.clear;
        _zoomableContainer.item.mesh.texture = null;
        _zoomableContainer.item.name = "_zoomableContainer";
        _zoomableContainer.text.text = "";
        _zoomableContainer.text.Update();
        _zoomableContainer.item.mesh.Update();
        _zoomableContainer.IsMapComponents = true;

        _zHeight = pos.z;
    }
    public void onDestroy()
    {
        _base.onDestroy();
    }

    /// <summary>
    /// The panel is always re-laid out, but the zoomable area is letterboxed again only while it is
    /// shown, because Hide leaves it inactive.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
        if (isHide == false)
        {
            SetZoomableAreaLetterBox();
        }
    }
    /// <summary>
    /// Copies the root's new layer to all four children, so they stay on the same rendering layer
    /// as the panel.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        var zoomableContainerItem = _zoomableContainer.item;
        var homeButtonItem = _homeButton.item;
        _horizontalList.item.layer = _verticalList.item.layer = homeButtonItem.layer = zoomableContainerItem.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Pushes the root's transparency to all four children, which overwrites the home button's
    /// initial 0.05.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        var zoomableContainerItem = _zoomableContainer.item;
        var homeButtonItem = _homeButton.item;
        _horizontalList.item.transparency = _verticalList.item.transparency = homeButtonItem.transparency = zoomableContainerItem.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    /// <summary>
    /// Recomputes every size and position from the root size, the bar sizes, the layout case and
    /// the animation flags. It then resizes, refreshes and recolors the children. Changes to sizes,
    /// colors or items go through here to become visible.
    /// </summary>
    private void update_presentation()
    {
        // Skipped during a container fade so the zoomable area does not move mid-animation.
        if (isOnAnimation == false)
        {
            UpdateZoomAreaTransform();
        }

        // A tab height of 0 or less deactivates the tab bar here. Only HideVerticalList, and only
        // with a positive height, turns it back on.
        if (_tabBarHeight <= 0)
        {
            _horizontalList.item.isActive = false;
        }
        // The tab bar fills the width not taken by the main bar. For example, with a root width of
        // 2 and a main bar width of 0.27 it is 1.73 by 0.27. With no main bar, a square of the tab
        // height is left free for the home button instead.
        _horizontalList.item.size = new Vector3(_base.item.size.x - mainBarWidth, _tabBarHeight);
        if (mainBarWidth <= 0 && _tabBarHeight > 0)
        {
            _horizontalList.item.size = new Vector3(_base.item.size.x - _tabBarHeight, _tabBarHeight);
        }

        // Outside the main view, the main list leaves room for the home button above or below it.
        // In the main view it takes the full root height.
        if (_isInMainView == false)
        {
            _verticalList.item.size = new Vector3(_mainBarWidth, _base.item.size.y - _homeButton.item.size.y);
        }
        else
        {
            _verticalList.item.size = new Vector3(_mainBarWidth, _base.item.size.y);
        }

        // The home button is a main bar width square when there is no tab bar, main bar width by
        // tab height when both bars exist, and a tab height square when only the tab bar exists.
        if (_tabBarHeight <= 0)
        {
            _homeButton.item.size = new Vector3(_mainBarWidth, _mainBarWidth);
        }
        else if (_mainBarWidth > 0)
        {
            _homeButton.item.size = new Vector3(_mainBarWidth, _tabBarHeight);
        }
        else
        {
            _homeButton.item.size = new Vector3(_tabBarHeight, _tabBarHeight);
        }

        // Bars sit 0.5 lower in z than the last drag-area item, or at -40 when the area is empty.
        // The home button goes a further 0.1 lower.
        var zValue = -40f;
        if (_zoomableContainer != null)
        {
            if (_zoomableContainer.allItems.Count > 0)
            {
                zValue = _zoomableContainer.allItems[_zoomableContainer.allItems.Count - 1].item.transform.localPosition.z - 0.5f;
            }
        }

        // Positions are local to the root's top-left corner, with y growing negative downward. For
        // example, in case 0 with a root height of 1.5 and a tab height of 0.27, the tab bar's y
        // is -1.23.
        switch (barPosition())
        {
            // Case 0, main bar left and tab bar down: the home button goes directly below the
            // shortened main list, in the bottom-left corner.
            case 0:
                _horizontalList.item.transform.localPosition = new Vector3(_mainBarWidth, -(_base.item.size.y - _horizontalList.item.size.y), zValue);
                if (mainBarWidth <= 0f && _tabBarHeight > 0f)
                {
                    _horizontalList.item.transform.localPosition = new Vector3(_tabBarHeight, -(_base.item.size.y - _horizontalList.item.size.y), zValue);
                }

                if (isOnVerticalListAnimation == false && _isInMainView == false)
                {
                    _verticalList.item.transform.localPosition = new Vector3(0f, 0f, zValue);
                    _homeButton.item.transform.localPosition = new Vector3(0f, -_verticalList.item.size.y, zValue - 0.1f);
                }
                else
                {
                    _verticalList.item.transform.localPosition = new Vector3(0f, 0f, zValue);
                }
                break;
            // Case 1, main bar right and tab bar down: the list is right-aligned and the home
            // button fills the bottom-right corner.
            case 1:
                _horizontalList.item.transform.localPosition = new Vector3(0, -_verticalList.item.size.y, zValue);

                if (isOnVerticalListAnimation == false && _isInMainView == false)
                {
                    _verticalList.item.transform.localPosition = new Vector3(_base.item.size.x - _verticalList.item.size.x, 0f, zValue);
                    _homeButton.item.transform.localPosition = new Vector3(_base.item.size.x - _homeButton.item.size.x, -(_base.item.size.y - _homeButton.item.size.y), zValue - 0.1f);
                }
                else
                {
                    _verticalList.item.transform.localPosition = new Vector3(_base.item.size.x - _verticalList.item.size.x, 0f, zValue);
                }
                break;
            // Case 2, main bar left and tab bar up: the home button takes the top-left corner and
            // the main list starts below it.
            case 2:
                _horizontalList.item.transform.localPosition = new Vector3(_mainBarWidth, 0f, zValue);
                if (mainBarWidth <= 0 && _tabBarHeight > 0)
                {
                    _horizontalList.item.transform.localPosition = new Vector3(_tabBarHeight, 0f, zValue);
                }

                if (isOnVerticalListAnimation == false && _isInMainView == false)
                {
                    _verticalList.item.transform.localPosition = new Vector3(0f, -_homeButton.item.size.y, zValue);
                    _homeButton.item.transform.localPosition = new Vector3(0f, 0f, zValue - 0.1f);
                }
                else
                {
                    _verticalList.item.transform.localPosition = new Vector3(0f, -(_base.item.size.y - _verticalList.item.size.y), zValue);
                }
                break;
            // Case 3, main bar right and tab bar up: the home button takes the top-right corner
            // and the list is pushed to the bottom.
            case 3:
                _horizontalList.item.transform.localPosition = new Vector3(0f, 0f, zValue);
                if (isOnVerticalListAnimation == false && _isInMainView == false)
                {
                    _verticalList.item.transform.localPosition = new Vector3(_base.item.size.x - _verticalList.item.size.x, -(_base.item.size.y - _verticalList.item.size.y), zValue);
                    _homeButton.item.transform.localPosition = new Vector3(_base.item.size.x - _homeButton.item.size.x, 0f, zValue - 0.1f);
                }
                else
                {
                    _verticalList.item.transform.localPosition = new Vector3(_base.item.size.x - _verticalList.item.size.x, -(_base.item.size.y - _verticalList.item.size.y), zValue);
                }
                break;
        }

        // Tab icons are squares as tall as the tab bar, and their text is hidden when sub-menu
        // text is off.
        foreach (syvelinIGui3dBaseController I in _horizontalList.children)
        {
            I.item.size = new Vector3(_horizontalList.item.size.y, _horizontalList.item.size.y);
            if (I is syvelinIGui3dEveIconProController)
            {
                (I as syvelinIGui3dEveIconProController).withoutText = !_isSubMenuTextVisible;
            }
            I.Update();
        }
        _horizontalList.Reorder(true);

        // Main list items are squares as wide as the list.
        foreach (syvelinIGui3dBaseController I in _verticalList.children)
        {
            {
                I.item.size = new Vector3(_verticalList.item.size.x, _verticalList.item.size.x);
                // In the main view, long labels are truncated and allowed to overflow. In the side
                // bar they wrap at the spaces to fit the narrow width instead.
                I.text.eOverflow = ((_isInMainView == true) ? syvelinGui3dMeshText.EOverFlow.Continue : syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak);

                // Overflow is turned on exactly in the main view, matching the overflow mode
                // chosen above.
                I.text.overflow = _isInMainView;
                I.text.Update();

                if (I is syvelinIGui3dEveIconProController)
                {
                    if (_isHide)
                    {
                        (I as syvelinIGui3dEveIconProController).withoutText = !_isMainMenuTextVisible;
                    }
                    else
                    {
                        (I as syvelinIGui3dEveIconProController).withoutText = !_isBarMenuTextVisible;
                    }
                }
            }
            I.Update();
        }
        _verticalList.Reorder(true);

        // The bar font size is reapplied to tab icons on every layout. Main list icons only
        // receive it when they are added.
        for (int i = 0; i < _horizontalList.children.Count; i++)
        {
            syvelinIGui3dEveIconProController icon = _horizontalList.children[i] as syvelinIGui3dEveIconProController;
            if (icon != null)
            {
                icon.fontSize = _mainBarFontSize;
                icon.Update();
            }
        }

        // Centres the main list horizontally in the main view. For example, with a root width of 2
        // and a list width of 0.27, x is 0.865, the same target that ShowVerticalList slides to.
        if (_isInMainView == true && isOnVerticalListAnimation == false)
        {
            _verticalList.item.transform.localPosition = new Vector3((_base.item.size.x - _verticalList.item.size.x) / 2f, _verticalList.item.transform.localPosition.y, _verticalList.item.transform.localPosition.z);
        }

        _horizontalList.item.mesh.color = _barsColor;
        _verticalList.item.mesh.color = _barsColor;
        _horizontalList.Update();
        _verticalList.Update();

        _homeButton.Update();
        {
            // The home button keeps the bars' RGB but is fully opaque while the list is in its
            // slot and fully transparent once it is in the main view.
            if (_isHideVerticalList == true)
            {
                _homeButton.item.mesh.color = new Color32(_barsColor.r, _barsColor.g, _barsColor.b, 255);
            }
            else
            {
                _homeButton.item.mesh.color = new Color32(_barsColor.r, _barsColor.g, _barsColor.b, 0);
            }
        }

        _base.item.mesh.color = _backgroundColor;
    }

    /// <summary>
    /// Adds an item to the container chosen by eType and then re-lays out the panel, even when the
    /// item is null. Drag-area items get the icon style, a 0.18 square size, a place at the origin
    /// inside a row-height box, and a font of 0.3 times the row height.
    /// </summary>
    public void addItem(syvelinIGui3dBaseController item, EComponentType eType)
    {
        if (item != null)
        {
            item.Update();
            switch (eType)
            {
                case EComponentType.MainList:
                    _verticalList.AddItem(item);
                    if (item is syvelinIGui3dEveIconProController)
                    {
                        (item as syvelinIGui3dEveIconProController).fontSize = _mainBarFontSize;
                        (item as syvelinIGui3dEveIconProController).Update();
                    }
                    break;
                case EComponentType.TabList:
                    if (item is syvelinIGui3dEveIconProController)
                    {
                        (item as syvelinIGui3dEveIconProController).fontSize = _mainBarFontSize;
                        (item as syvelinIGui3dEveIconProController).Update();
                    }
                    _horizontalList.AddItem(item);
                    break;
                case EComponentType.DragArea:
                    item.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                    item.item.size = new Vector3(0.18f, 0.18f);

                    _zoomableContainer.addChildren(item, Vector3.zero, new Vector2(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0)));

                    item.text.fontSize = (msUtility.CalculateHeightRow(0) * 0.3f);
                    item.text.Update();

                    item.Update();

                    break;
            }
        }
        update_presentation();
    }

    /// <summary>
    /// Like addItem, except that drag-area items keep their own size and are placed at the given
    /// position and size. A row tuner's numeric pad is also given zHeight -2.
    /// </summary>
    public void addItem(syvelinIGui3dBaseController item, EComponentType eType, Vector3 position, Vector2 size)
    {
        if (item != null)
        {
            item.Update();
            switch (eType)
            {
                case EComponentType.MainList:
                    _verticalList.AddItem(item);
                    if (item is syvelinIGui3dEveIconProController)
                    {
                        (item as syvelinIGui3dEveIconProController).fontSize = _mainBarFontSize;
                        (item as syvelinIGui3dEveIconProController).Update();
                    }
                    break;
                case EComponentType.TabList:
                    if (item is syvelinIGui3dEveIconProController)
                    {
                        (item as syvelinIGui3dEveIconProController).fontSize = _mainBarFontSize;
                        (item as syvelinIGui3dEveIconProController).Update();
                    }
                    _horizontalList.AddItem(item);
                    break;
                case EComponentType.DragArea:
                    item.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                    item.Update();

                    _zoomableContainer.addChildren(item, position, size);

                    if (item is syvelinIGui3dEveRowTunerProController)
                    {
                        (item as syvelinIGui3dEveRowTunerProController).zHeigthNumericPad = -2;
                    }
                    break;
            }
        }
        update_presentation();
    }

    /// <summary>
    /// onClean is raised before anything is removed, so listeners still see the items. For the main
    /// list, a positive bar font size is written to each item's text before the list is emptied.
    /// </summary>
    public void removeAllItem(EComponentType eType)
    {
        if (_onClean != null)
        {
            _onClean(this, eType);
        }

        switch (eType)
        {
            case EComponentType.MainList:
                if (_mainBarFontSize > 0)
                {
                    foreach (syvelinIGui3dBaseController item in _verticalList.children)
                    {
                        item.text.fontSize = _mainBarFontSize;
                        item.text.Update();
                    }
                }
                _verticalList.RemoveAllItems(true);
                _verticalList.Update();
                break;
            case EComponentType.TabList:
                _horizontalList.RemoveAllItems(true);
                _horizontalList.Update();
                break;
            case EComponentType.DragArea:
                // Emptying the drag area also resets the container scale to 1, which
                // SetZoomableAreaLetterBox will replace on the next Show.
                _zoomableContainer.removeAllComponents();
                _zoomableContainer.Update();
                _zoomableContainer.item.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
        }
    }

    /// <summary>
    /// Any running fade on the container is stopped and destroyed first, so only one clip drives
    /// its transparency. dispatchEvent gates the events raised from inside the clip.
    /// </summary>
    public void Show(bool dispatchEvent = true)
    {

        syvelinAnimationClipEmpty empty = _zoomableContainer.item.gameObject.GetComponent<syvelinAnimationClipEmpty>();

        if (empty != null)
        {
            empty.syvelinAnimationClip.Stop();
            empty.syvelinAnimationClip.Destroy();
        }

        if (_onStartAnimation != null)
        {
            _onStartAnimation(this, true);
        }

        isOnAnimation = true;
        empty = _zoomableContainer.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
        {
            syvelinIAnimationClip op = empty.syvelinAnimationClip;
            op.duration = syvelin.Unity.Gui.System.skin.showFadeTime;
            op.easeType = syvelinAnimatorEase.EType.OutLinear;
            // The clip's callbacks set transparency from easeDelta as 1 - easeDelta, so the
            // container goes from transparent to opaque. For example, an easeDelta of 0.25 gives a
            // transparency of 0.75.
            op.start = _zoomableContainer.item.transparency;
            op.end = 0;

            // The container is letterboxed before the fade starts, so it already has its final
            // scale while it appears.
            SetZoomableAreaLetterBox();

            op.onStartCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                if (dispatchEvent == true && _onStartAnimation != null)
                {
                    _onStartAnimation(this, true);
                }
                _zoomableContainer.item.transparency = 1 - easeDelta;
            };

            op.onUpdateCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                _zoomableContainer.item.transparency = 1 - easeDelta;
            };

            // The last frame clears isOnAnimation and _isHide and then re-lays out, which lets the
            // zoomable area be positioned again.
            op.onEndCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                _zoomableContainer.item.transparency = 1 - easeDelta;
                isOnAnimation = false;
                _isHide = false;
                if (dispatchEvent == true && _onEndAnimation != null)
                {
                    _onEndAnimation(this, true);
                }

                update_presentation();
            };
            _zoomableContainer.item.isActive = true;

            op.Start(0);
        }
    }

    /// <summary>
    /// Mirror of Show: transparency follows easeDelta from 0 to 1. At the end the container is
    /// deactivated, _isHide becomes true and the panel is re-laid out.
    /// </summary>
    public void Hide(bool dispatchEvent = true)
    {
        syvelinAnimationClipEmpty empty = _zoomableContainer.item.gameObject.GetComponent<syvelinAnimationClipEmpty>();

        if (empty != null)
        {
            empty.syvelinAnimationClip.Stop();
            empty.syvelinAnimationClip.Destroy();
        }

        isOnAnimation = true;

        empty = _zoomableContainer.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
        {
            syvelinIAnimationClip op = empty.syvelinAnimationClip;
            op.duration = syvelin.Unity.Gui.System.skin.showFadeTime;
            op.easeType = syvelinAnimatorEase.EType.OutLinear;
            op.start = _zoomableContainer.item.transparency;
            op.end = 1;
            op.onStartCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                if (dispatchEvent == true)
                {
                    if (_onStartAnimation != null)
                    {
                        _onStartAnimation(this, false);
                    }
                    _zoomableContainer.item.transparency = easeDelta;
                }

            };
            op.onUpdateCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                _zoomableContainer.item.transparency = easeDelta;
            };
            op.onEndCallback += (syvelinIAnimationClip sender, float easeDelta) =>
            {
                _zoomableContainer.item.transparency = easeDelta;
                isOnAnimation = false;
                _zoomableContainer.item.isActive = false;

                _isHide = true;
                if (dispatchEvent == true && _onEndAnimation != null)
                {
                    _onEndAnimation(this, false);
                }
                update_presentation();
            };
            _zoomableContainer.item.isActive = true;
            op.Start(0);
        }
    }

    /// <summary>
    /// Places the zoomable container from its world-scaled size, lossyScale times item size. If the
    /// letterboxed width is under the threshold, it is centred in the whole root and shifted by
    /// half of each bar. For example, with a root width of 2, a scaled width of 1 and a main bar of
    /// 0.27, x is 0.5 + 0.135 = 0.635. Otherwise it is centred in the free region beside the bars.
    /// </summary>
    private void UpdateZoomAreaTransform()
    {
        bool isFullWidth = (syvelinMathUtility.LetterBox(
            new Vector3((_base.item.size.x - _verticalList.item.size.x), (_base.item.size.y - _horizontalList.item.size.y)),
            _zoomableAreaSize)).x < _zoomableAreaSize.x * syvelin.Unity.Gui.System.mainCamera.pixelSize.x;
        Vector3 zoomableSizeScale = _zoomableContainer.item.size;
        zoomableSizeScale.x *= _zoomableContainer.item.transform.lossyScale.x;
        zoomableSizeScale.y *= _zoomableContainer.item.transform.lossyScale.y;

        float xValue = 0f;
        float yValue = 0f;

        switch (barPosition())
        {
            case 0://left and down
                if (isFullWidth == false)
                {
                    xValue = _verticalList.item.size.x / 2f;
                    yValue = _horizontalList.item.size.y / 2f;
                }
                else
                {
                    _zoomableContainer.item.transform.localPosition = new Vector3(((_base.item.size.x - _verticalList.item.size.x - zoomableSizeScale.x) / 2) + _verticalList.item.size.x, -((_base.item.size.y - _horizontalList.item.size.y - zoomableSizeScale.y) / 2), -0.001f);
                }
                break;
            case 1://right and down
                if (isFullWidth == false)
                {
                    xValue = -_verticalList.item.size.x / 2f;
                    yValue = _horizontalList.item.size.y / 2f;
                }
                else
                {
                    _zoomableContainer.item.transform.localPosition = new Vector3(((_base.item.size.x - _verticalList.item.size.x - zoomableSizeScale.x) / 2) + 0f, -(_base.item.size.y - _horizontalList.item.size.y - zoomableSizeScale.y) / 2, -0.001f);
                }
                break;
            case 2://left and up
                if (isFullWidth == false)
                {
                    xValue = _verticalList.item.size.x / 2f;
                    yValue = -_horizontalList.item.size.y / 2f;
                }
                else
                {
                    _zoomableContainer.item.transform.localPosition = new Vector3(((_base.item.size.x - _verticalList.item.size.x - zoomableSizeScale.x) / 2) + _verticalList.item.size.x, -(((_base.item.size.y - _horizontalList.item.size.y - zoomableSizeScale.y) / 2) + _horizontalList.item.size.y), -0.001f);
                }
                break;
            case 3://right and up
                if (isFullWidth == false)
                {
                    xValue = -_verticalList.item.size.x / 2f;
                    yValue = -_horizontalList.item.size.y / 2f;
                }
                else
                {
                    _zoomableContainer.item.transform.localPosition = new Vector3(((_base.item.size.x - _verticalList.item.size.x - zoomableSizeScale.x) / 2) + 0f, -(((_base.item.size.y - _horizontalList.item.size.y - zoomableSizeScale.y) / 2) + _horizontalList.item.size.y), -0.001f);
                }
                break;
        }
        if (isFullWidth == false)
        {
            _zoomableContainer.item.transform.localPosition = new Vector3(
                ((_base.item.size.x - zoomableSizeScale.x) / 2) + xValue,
                -((_base.item.size.y - zoomableSizeScale.y) / 2) + yValue, -0.001f);
        }
        _zoomableContainer.Update();
    }

    /// <summary>
    /// Maps the two bar positions to layout cases 0 to 3. Any other combination falls back to case
    /// 1.
    /// </summary>
    private int barPosition()
    {
        if (_mainBarPosition == EMainBarPosition.Left && _tabBarPosition == ETabBarPosition.Down) // left and down
            return 0;

        if (_mainBarPosition == EMainBarPosition.Right && _tabBarPosition == ETabBarPosition.Down) // right and down
            return 1;

        if (_mainBarPosition == EMainBarPosition.Left && _tabBarPosition == ETabBarPosition.Up) // left and up
            return 2;

        if (_mainBarPosition == EMainBarPosition.Right && _tabBarPosition == ETabBarPosition.Up) // right and up
            return 3;

        return 1;
    }

    /// <summary>
    /// Hiding happens only if the panel is not already hidden. Showing always restarts the fade
    /// from the current transparency.
    /// </summary>
    public void Animate(bool show)
    {
        if (show == false)
        {
            if (_isHide == false)
            {
                Hide();
            }
        }
        else
        {
            Show();
        }
    }

    /// <summary>
    /// Has no effect without a main bar. Showing raises onHideLogoutIcon(true), slides the list to
    /// the centre and fades the zoomable area out without events. Hiding slides the list back and
    /// then raises onHideLogoutIcon(false).
    /// </summary>
    public void SetMainView(bool show)
    {
        if (_mainBarWidth > 0)
        {
            if (show == true)
            {
                if (_onHideLogoutIcon != null)
                {
                    _onHideLogoutIcon(this, true);
                }
                ShowVerticalList();
                Hide(false);
            }
            else
            {
                HideVerticalList();
                if (_onHideLogoutIcon != null)
                {
                    _onHideLogoutIcon(this, false);
                }
            }
        }
    }

    /// <summary>
    /// Runs only while the list is in its bar slot. It clears the main highlight, stops any earlier
    /// slide and animates for duration 0.15 to the centred x, keeping y and z. The tab bar is
    /// deactivated on the first frame.
    /// </summary>
    public void ShowVerticalList()
    {
        if (_isHideVerticalList == true)
        {
            syvelinAnimationClipEmpty empty = _verticalList.item.gameObject.GetComponent<syvelinAnimationClipEmpty>();

            if (empty != null)
            {
                empty.syvelinAnimationClip.Stop();
                empty.syvelinAnimationClip.Destroy();
            }

            lastMainIconClicked = -1;

            isOnVerticalListAnimation = true;

            empty = _verticalList.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            {
                syvelinIAnimationClip op = empty.syvelinAnimationClip;
                op.duration = 0.15f;
                op.easeType = syvelinAnimatorEase.EType.OutLinear;
                op.start = _verticalList.item.transform.localPosition;
                op.end = new Vector3((_base.item.size.x - _verticalList.item.size.x) / 2f, _verticalList.item.transform.localPosition.y, _verticalList.item.transform.localPosition.z);
                op.userData = new Vector3[1] { new Vector3((_base.item.size.x - _homeButton.item.size.x) / 2f, _homeButton.item.transform.localPosition.y, _homeButton.item.transform.localPosition.z) };
                op.onStartCallback += (syvelinIAnimationClip sender, float easeDelta) =>
                {
                    _horizontalList.item.isActive = false;
                    Vector3 homeButtonPosition = ((Vector3[])sender.userData)[0];

                    // Each frame interpolates the position and sets both the list and the root
                    // mesh transparency to easeDelta, so they go from 0 toward 1 as the slide
                    // proceeds.
                    _verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    _verticalList.item.transparency = easeDelta;
                    _base.item.mesh.transparency = easeDelta;
                };
                op.onUpdateCallback += (syvelinIAnimationClip sender, float easeDelta) =>
                {
                    Vector3 homeButtonPosition = ((Vector3[])sender.userData)[0];

                    _verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    _verticalList.item.transparency = easeDelta;
                    _base.item.mesh.transparency = easeDelta;

                };
                // On the last frame the flags switch to main view and a relayout runs, which then
                // takes over centering the list.
                op.onEndCallback += (syvelinIAnimationClip sender, float easeDelta) =>
                {
                    Vector3 homeButtonPosition = ((Vector3[])sender.userData)[0];

                    _verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    _verticalList.item.transparency = easeDelta;
                    isOnVerticalListAnimation = false;
                    _isHideVerticalList = false;
                    _isInMainView = true;
                    _base.item.mesh.transparency = easeDelta;
                    update_presentation();
                };
                op.Start(0);
            }
        }
    }

    /// <summary>
    /// Runs only while the list is out of its slot. It slides from the current position back to the
    /// corner slot from VerticalListPos, with transparency going from 1 toward 0.
    /// </summary>
    public void HideVerticalList()
    {
        if (_isHideVerticalList == false)
        {
            syvelinAnimationClipEmpty empty = _verticalList.item.gameObject.GetComponent<syvelinAnimationClipEmpty>();

            if (empty != null)
            {
                empty.syvelinAnimationClip.Stop();
                empty.syvelinAnimationClip.Destroy();
            }

            isOnVerticalListAnimation = true;

            empty = _verticalList.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
            {

                syvelinIAnimationClip op = empty.syvelinAnimationClip;
                op.duration = 0.15f;
                op.easeType = syvelinAnimatorEase.EType.OutLinear;
                op.start = _verticalList.item.transform.localPosition;
                op.end = VerticalListPos();
                op.userData = _homeButton.item.transform.localPosition;
                op.onStartCallback += (syvelinIAnimationClip sender, float easeDelta) =>
                {
                    Vector3 homeButtonPosition = ((Vector3)sender.userData);

                    _verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    _verticalList.item.transparency = 1 - easeDelta;
                    _base.item.mesh.transparency = 1 - easeDelta;
                };
                op.onUpdateCallback += (syvelinIAnimationClip sender, float easeDelta) =>
                {
                    Vector3 homeButtonPosition = ((Vector3)sender.userData);

                    _verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    _verticalList.item.transparency = 1 - easeDelta;
                    _base.item.mesh.transparency = 1 - easeDelta;
                };
                op.onEndCallback += (syvelinIAnimationClip sender, float easeDelta) =>
                {
                    Vector3 homeButtonPosition = ((Vector3)sender.userData);

                    _verticalList.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
                    _verticalList.item.transparency = 1 - easeDelta;
                    _base.item.mesh.transparency = 1 - easeDelta;
                    _isHideVerticalList = true;

                    // Reactivates the tab bar only when it has a positive height, which keeps an
                    // absent tab bar hidden.
                    if (_tabBarHeight > 0)
                    {
                        _horizontalList.item.isActive = true;
                    }

                    isOnVerticalListAnimation = false;
                    _isInMainView = false;
                    update_presentation();
                };
                op.Start(0);
            }
        }
    }

    /// <summary>
    /// Returns the main list's corner slot for the current layout case. Its z sits 0.05 below the
    /// last drag-area item, or -0.1 when the area is empty.
    /// </summary>
    private Vector3 VerticalListPos()
    {
        var zValue = -0.1f;
        if (_zoomableContainer != null)
        {
            if (_zoomableContainer.allItems.Count > 0)
            {
                zValue = _zoomableContainer.allItems[_zoomableContainer.allItems.Count - 1].item.transform.localPosition.z - 0.05f;
            }
        }

        switch (barPosition())
        {
            case 0:
                return new Vector3(0, 0, zValue);
            case 1:
                return new Vector3(_base.item.size.x - _verticalList.item.size.x, 0, zValue);
            case 2:
                return new Vector3(0, -(_base.item.size.y - _verticalList.item.size.y), zValue);
            case 3:
                return new Vector3(_base.item.size.x - _verticalList.item.size.x, -(_base.item.size.y - _verticalList.item.size.y), zValue);
            default:
                return new Vector3(0, 0, zValue);
        }
    }

    /// <summary>
    /// Returns the home button's corner for the current layout case, with its z chosen the same way
    /// as in VerticalListPos but defaulting to -0.2.
    /// </summary>
    private Vector3 HomeButtonPos()
    {
        var zValue = -0.2f;
        if (_zoomableContainer != null)
        {
            if (_zoomableContainer.allItems.Count > 0)
            {
                zValue = _zoomableContainer.allItems[_zoomableContainer.allItems.Count - 1].item.transform.localPosition.z - 0.05f;
            }
        }

        switch (barPosition())
        {
            case 0:
                return new Vector3(0, -(_base.item.size.y - _homeButton.item.size.y), zValue);
            case 1:
                return new Vector3(_base.item.size.x - _homeButton.item.size.x, -(_base.item.size.y - _homeButton.item.size.y), zValue);
            case 2:
                return new Vector3(0, 0, zValue);
            case 3:
                return new Vector3(_base.item.size.x - _homeButton.item.size.x, 0, zValue);
            default:
                return new Vector3(0, -(_base.item.size.y - _homeButton.item.size.y), zValue);
        }
    }

    /// <summary>
    /// Returns the collection of the chosen container. An unknown eType yields a new empty list.
    /// </summary>
    public List<syvelinIGui3dBaseController> getComponents(EComponentType eType)
    {
        switch (eType)
        {
            case EComponentType.DragArea:
                return _zoomableContainer.allItems;
            case EComponentType.MainList:
                return _verticalList.children;
            case EComponentType.TabList:
                return _horizontalList.children;
            default:
                return new List<syvelinIGui3dBaseController>();
        }
    }

    /// <summary>
    /// Only sets the container's size. Its position is not recomputed until the next layout or
    /// letterbox.
    /// </summary>
    public void SetZoomableAreaSize(Vector3 size)
    {
        _zoomableContainer.item.size = size;
    }

    /// <summary>
    /// Letterboxes the desired size into the space left by the bars and makes the result square to
    /// use as the container's scale. For example, a letterbox result of (1.2, 0.9) gives (1.2, 1.2,
    /// 1) when the aspect ratio is below 1 and (0.9, 0.9, 1) otherwise. The container is then
    /// repositioned for that scale.
    /// </summary>
    private void SetZoomableAreaLetterBox()
    {
        Vector3 tSize = syvelinMathUtility.LetterBox(
            new Vector3((_base.item.size.x - _verticalList.item.size.x), (_base.item.size.y - _horizontalList.item.size.y)),
            _zoomableAreaSize);

        tSize.z = 1f;

        if (_aspectRatio < 1)
        {
            tSize.y = tSize.x;
        }
        else
        {
            tSize.x = tSize.y;
        }

        _zoomableContainer.item.transform.localScale = tSize;

        UpdateZoomAreaTransform();
    }
}
