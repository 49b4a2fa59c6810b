/*
 * Renders a 3D GUI icon button and manages its selection, hide, disable, timer and blink states.
 * The button is an outer button (_baseItem) with children built in onAwake: a letter-box button
 * that shows the icon texture, an edit image, a timer mesh, and feedback and confirm-action bars.
 * Press callbacks swap the icon between its normal and selected textures, while
 * update_presentation recomputes sizes, positions, textures and visibility whenever the screen or
 * size changes, Update is called, or IsHide or IsDisable changes. In scenario mode, SetValue
 * stores a boolean and co_Manager starts or stops a blink coroutine on the owning MonoBehaviour.
 * onAwake must run before any member that touches the child parts, because those fields stay null
 * until it runs.
 */
using syvelin.Unity;
using syvelin.Unity.Gui;

using System;

using UnityEngine;


using ArabicSupport;

public class syvelinGui3dEveIconProController : syvelinIGui3dEveIconProController, syvelinIGui3dBaseController
{
    #region Constants & Enumerators
    #endregion

    #region Private members

    /// <summary>
    /// Outer button that receives input and owns the background mesh and label; its item and text
    /// are exposed directly as this controller's item and text.
    /// </summary>
    syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();//parent Class
    /// <summary>
    /// Owning MonoBehaviour stored by onAwake; co_Manager uses it to run coroutines and does
    /// nothing while it is null.
    /// </summary>
    private MonoBehaviour _behaviour; 
    /// <summary>
    /// Child button parented under _baseItem that shows the icon texture; it is made
    /// non-interactive so that input reaches the outer button.
    /// </summary>
    private syvelinIGui3dButtonProController _iconLetterBox;

    /// <summary>
    /// Edit badge drawn over the icon; it is inactive until isEditable is set.
    /// </summary>
    private syvelinIGui3dImageProController _editButton;

    /// <summary>
    /// Created in onAwake and released in onDestroy; the timer mesh is a child of the letter box,
    /// and the two bars are children of the outer item.
    /// </summary>
    private syvelinGui3dMesh _timerIcon;
    private syvelinGui3dMesh _feedbackBar;
    private syvelinGui3dMesh _confirmActionBar;

    private syvelinGui3dEveIconProEventOptions _onOptionsCallback;
    /// <summary>
    /// Invoked on a scenario-mode click while in timer mode, and on an edit-badge click when not in
    /// scenario mode but in timer mode.
    /// </summary>
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    /// <summary>
    /// Receives this controller after a click in scenario mode outside timer mode; SetValue never
    /// raises it.
    /// </summary>
    private syvelinGui3dEveIconProEvent _onValueChange;

    /// <summary>
    /// Replaced by an empty model in onAwake; assigning through the icon property also applies its
    /// textures immediately.
    /// </summary>
    private IconModel _icon;

    /// <summary>
    /// Selection state for ordinary icons: a click can only set it to true, and only setIconState
    /// can clear it again.
    /// </summary>
    private bool iconState = false;
    /// <summary>
    /// Scenario value written by SetValue and read by GetValue; when true it makes co_Manager start
    /// blinking.
    /// </summary>
    private bool _scenarioState;
    private bool _isScenario = false;
    private bool _isSelectable = true;
    private bool _isTabBarMapIcon = false;
    private bool _isMainBarMapIcon = false;
    private bool _isTimerMode = false;

    private bool _withoutText;
    /// <summary>
    /// A value of zero or less leaves the label's own font size untouched; update_presentation
    /// applies only positive values.
    /// </summary>
    private float _fontSize = -1f;

    private int _iconID;
    private bool _boldText;

    private bool _isLogoutIcon;

    private bool _withoutBackgroud;

    private bool _isHide = false;
    private bool _isDisable = false;

    private bool _isAddButton = false;

    /// <summary>
    /// Depth of the children; onAwake overwrites it with -0.001, the single z step applied to the
    /// shared position.
    /// </summary>
    private float _zHeight = 0.001f;

    /// <summary>
    /// Reading or writing this before onAwake throws, because _feedbackBar is still null.
    /// </summary>
    public bool isFeedbackBarVisible
    {
        set { _feedbackBar.gameObject.SetActive(value); }
        get { return _feedbackBar.gameObject.activeSelf; }
    }

    public bool isConfirmActionBarVisible
    {
        set { _confirmActionBar.gameObject.SetActive(value); }
        get { return _confirmActionBar.gameObject.activeSelf; }
    }

    #endregion


    #region Public members
    public syvelinGui3dEveIconProEventOptions onOptionsCallback     { get { return _onOptionsCallback; } set { _onOptionsCallback = value; } }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback     { get { return _onClickComponentCallback; } set { _onClickComponentCallback = value; } }
    public syvelinGui3dEveIconProEvent onValueChange            { get { return _onValueChange; } set { _onValueChange = value; } }

    /// <summary>
    /// Sets the letter-box mesh scale and redraws it, but update_presentation resets the scale to
    /// 0.7 on every pass, so a set value only lasts until the next layout.
    /// </summary>
    public Vector2 iconScale
    {
        get
        {
            return _iconLetterBox.item.mesh.scale;
        }

        set
        {
            _iconLetterBox.item.mesh.scale = value;
            _iconLetterBox.item.mesh.Update();
        }
    }

    /// <summary>
    /// Both scenario and content return the same letter-box button.
    /// </summary>
    public syvelinIGui3dButtonProController scenario { get { return _iconLetterBox; } }
    public bool isScenario { get { return _isScenario; } set { _isScenario = value; } }
    public bool isSelectable { get { return _isSelectable; } set { _isSelectable = value; } }

    public bool isTabBarMapIcon { get { return _isTabBarMapIcon; } set { _isTabBarMapIcon = value; } }
    public bool isMainBarMapIcon { get { return _isMainBarMapIcon; } set { _isMainBarMapIcon = value; } }
    public bool isTimerMode { get { return _isTimerMode; } set { _isTimerMode = value; } }

    public bool withoutText { get { return _withoutText; } set { _withoutText = value; } }

    public int iconID { get { return _iconID; } set { _iconID = value; } }
    public bool boldText { get { return _boldText; } set { _boldText = value; } }

    /// <summary>
    /// Shows or hides the timer mesh; update_presentation keeps its size and position in step with
    /// the icon.
    /// </summary>
    public bool isTimed { get { return _timerIcon.gameObject.activeSelf; } set { _timerIcon.gameObject.SetActive(value); } }

    /// <summary>
    /// Shows or hides the edit badge by toggling the item's active flag.
    /// </summary>
    public bool isEditable { get { return _editButton.item.isActive; } set { _editButton.item.isActive = value; } }

    public float fontSize { get { return _fontSize; } set { _fontSize = value; } }

    public bool isLogoutIcon { get { return _isLogoutIcon; } set { _isLogoutIcon = value; } }

    public bool withoutBackgroud { get { return _withoutBackgroud; } set { _withoutBackgroud = value; } }

    /// <summary>
    /// update_presentation is rerun only when the value actually changes, so assigning the same
    /// value twice costs nothing.
    /// </summary>
    public bool IsHide { get { return _isHide; } set 
        {
            if(_isHide != value)
            {
                _isHide = value;
                update_presentation();
            }
        } 
    }
    /// <summary>
    /// Like IsHide, this relayouts only on a real change; the disabled look and the loss of
    /// interactivity are applied in update_presentation.
    /// </summary>
    public bool IsDisable { get { return _isDisable; } set 
        {
            if (_isDisable != value)
            {
                _isDisable = value;
                update_presentation();
            }
        } 
    }

    /// <summary>
    /// Setting true also turns on scenario mode; setting false leaves isScenario as it was.
    /// </summary>
    public bool isAddButton 
    { 
        get 
        { 
            return _isAddButton;
        }
        set
        {
            _isAddButton = value;

            if (value)
                isScenario = true;
        }
    }
    #endregion


    #region syvelinIGui3dEveRowController implementation
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    public float zHeight { get { return _zHeight; } }

    /// <summary>
    /// The setter picks the selected texture set when the current state is true: _scenarioState in
    /// scenario mode, iconState otherwise. Offset, size and colour are copied along with the
    /// texture. Assigning null throws, because members of the new model are read at once.
    /// </summary>
    public IconModel icon
    {
        get
        {
            return _icon;
        }

        set
        {
            _icon = value;

            if (isScenario ? _scenarioState : iconState)
            {
                _iconLetterBox.item.mesh.texture = _icon.IconSelected;
                _iconLetterBox.item.mesh.textureSize = _icon.IconSelectedTextureSize;
                _iconLetterBox.item.mesh.textureOffset = _icon.IconSelectedTextureOffset;
                _iconLetterBox.item.mesh.color = _icon.IconSelectedTextureColor;
            }
            else
            {
                _iconLetterBox.item.mesh.texture = _icon.Icon;
                _iconLetterBox.item.mesh.textureSize = _icon.IconTextureSize;
                _iconLetterBox.item.mesh.textureOffset = _icon.IconTextureOffset;
                _iconLetterBox.item.mesh.color = _icon.IconTextureColor;
            }
        }
    }

    public syvelinIGui3dButtonProController content { get { return _iconLetterBox; } }
    #endregion

    #region syvelinIGui3dButtonController implementation
    /// <summary>
    /// Reruns the full layout pass.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }
    #endregion

    #region syvelinIGui3dBaseController Implementation

    /// <summary>
    /// Builds the control's parts, so it must run once before any other member. The outer button is
    /// set up first, then its input callbacks are wired, and the children are created one z step in
    /// front of it.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        // This position is shared by every child and moved once by -0.001 on z at the letter-box
        // step; its final z becomes _zHeight.
        Vector3 position = new Vector3(0, 0, 0);

        _icon = new IconModel();

        // base
        _baseItem.onAwake(behaviour);
        // Screen and size changes trigger a relayout, while layer and transparency changes are
        // copied to the children.
        _baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        _baseItem.item.transform.localPosition = position;
        _baseItem.item.mesh.texture = null;
        _baseItem.item.mesh.color = syvelin.Unity.Gui.System.skin.itemBackgroundColor;
        // Moves the label 0.001 along negative z, the same step used to layer the children over
        // the background.
        _baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f);

        // Replaced with a handler that returns at once.
        _baseItem.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
            return;
        };

        // On press, shows the selected texture only if one exists and timer mode is off; the
        // colour is left unchanged.
        _baseItem.onDownCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (_icon.IconSelected != null)
            {
                if (!_isTimerMode)
                {
                    _iconLetterBox.item.mesh.texture = _icon.IconSelected;
                    _iconLetterBox.item.mesh.textureOffset = _icon.IconSelectedTextureOffset;
                    _iconLetterBox.item.mesh.textureSize = _icon.IconSelectedTextureSize;
                }
            }

            return;
        };

        // On release outside timer mode, scenario icons always go back to the normal texture.
        // Other icons go back only if they are not selected, so a selected icon keeps its selected
        // look.
        _baseItem.onUpCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (!_isTimerMode)
            {
                if (!isScenario)
                {
                    if (!iconState)
                    {
                        _iconLetterBox.item.mesh.texture = _icon.Icon;
                        _iconLetterBox.item.mesh.textureOffset = _icon.IconTextureOffset;
                        _iconLetterBox.item.mesh.textureSize = _icon.IconTextureSize;
                    }
                }
                else
                {
                    _iconLetterBox.item.mesh.texture = _icon.Icon;
                    _iconLetterBox.item.mesh.textureOffset = _icon.IconTextureOffset;
                    _iconLetterBox.item.mesh.textureSize = _icon.IconTextureSize;
                }
            }
            return;
        };

        // Restores the normal texture unless the icon is selected or timer mode is on; unlike
        // onUpCallback it makes no scenario exception.
        _baseItem.onLostClickCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if (!iconState)
            {
                if (!_isTimerMode)
                {
                    _iconLetterBox.item.mesh.texture = _icon.Icon;
                    _iconLetterBox.item.mesh.textureOffset = _icon.IconTextureOffset;
                    _iconLetterBox.item.mesh.textureSize = _icon.IconTextureSize;
                }
            }
            return;
        };

        // The order of steps matters. Scenario handling comes first: co_Manager reapplies the
        // current _scenarioState without toggling it, or, in timer mode, onClickComponentCallback
        // fires. Then, outside timer mode, a selectable unselected icon becomes selected, and
        // scenario icons report the click through onValueChange. A click never deselects an icon.
        _baseItem.onClickedCallback = (syvelinIGui3dButtonProController sender) =>
        {
            if(_isScenario)
            {
                if (!_isTimerMode)
                {
                    co_Manager();
                }
                else
                {
                    if(onClickComponentCallback != null)
                        onClickComponentCallback();
                }
            }
                

            if (!_isTimerMode)
            {
                if (_isSelectable)
                {
                    if (!iconState)
                    {
                        iconState = !iconState;
                        _iconLetterBox.item.mesh.texture = _icon.IconSelected;
                        _iconLetterBox.item.mesh.textureOffset = _icon.IconSelectedTextureOffset;
                        _iconLetterBox.item.mesh.textureSize = _icon.IconSelectedTextureSize;
                    }
                }

                if (_isScenario)
                {
                    if (!_isTimerMode)
                    {
                        if (onValueChange != null)
                            onValueChange(this);
                    }
                }
            }
            return;
        };

        // Anchors the label at its upper centre; update_presentation pushes it below the icon
        // through text.offset.
        _baseItem.text.anchor = TextAnchor.UpperCenter;

        // Letter Box a MeshImage
        {
            // Every child created after this point sits at z -0.001 relative to the outer button.
            position.z -= 0.001f;
            _iconLetterBox = syvelin.Unity.Gui.System.CreateButton();

            _iconLetterBox.item.name = "_iconLetterBox";
            _iconLetterBox.item.transform.parent = _baseItem.item.transform;

            _iconLetterBox.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
            {
            };

            _iconLetterBox.item.transform.position = position;
            // The letter box ignores input, so presses land on the outer button, whose callbacks
            // drive the icon textures.
            _iconLetterBox.item.isInteractive = false;
            _iconLetterBox.item.mesh.texture = null;

            _editButton = syvelin.Unity.Gui.System.CreateImage();
            _editButton.item.name = "_editButton";
            _editButton.item.transform.parent = _baseItem.item.transform;
            _editButton.text.text = "";
            _editButton.text.Update();

            _editButton.image = syvelin.Unity.Gui.System.skin.icons.texture;
            // Get returns a Vector4 whose x and y are used as the texture size and whose z and w
            // are used as the offset of the "edit" entry.
            var transformUV = syvelin.Unity.Gui.System.skin.icons.Get("edit");
            _editButton.imageTextureSize = new Vector2(transformUV.x, transformUV.y);
            _editButton.imageTextureOffset = new Vector2(transformUV.z, transformUV.w);
            _editButton.imageColor = Color.white;

            _editButton.item.isActive =  false;
            _editButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
            _editButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

            // While pressed, the badge takes the iconsSelected atlas texture but keeps the UV
            // rectangle read from the icons atlas.
            _editButton.item.selectionCallbacks.onDownCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                _editButton.image = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                transformUV = syvelin.Unity.Gui.System.skin.icons.Get("edit");
                _editButton.imageTextureSize = new Vector2(transformUV.x, transformUV.y);
                _editButton.imageTextureOffset = new Vector2(transformUV.z, transformUV.w);
                _editButton.imageColor = Color.white;
            };

            _editButton.item.selectionCallbacks.onUpCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                _editButton.image = syvelin.Unity.Gui.System.skin.icons.texture;
                transformUV = syvelin.Unity.Gui.System.skin.icons.Get("edit");
                _editButton.imageTextureSize = new Vector2(transformUV.x, transformUV.y);
                _editButton.imageTextureOffset = new Vector2(transformUV.z, transformUV.w);
                _editButton.imageColor = Color.white;
            };

            // The badge raises the component callback only for icons that are not in scenario mode
            // but are in timer mode.
            _editButton.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                if (!_isScenario && _isTimerMode && onClickComponentCallback != null)
                    onClickComponentCallback();
            };
        }

        // Timer Mesh
        {
            // The timer mesh is parented under the letter box, so it moves with the icon, and it
            // starts hidden.
            GameObject timerIcon = new GameObject("_timerIcon");
            timerIcon.transform.parent = _iconLetterBox.item.transform;
            timerIcon.transform.localPosition = position;
            _timerIcon = new syvelinGui3dMesh(0);
            _timerIcon.Init(timerIcon);
            _timerIcon.color = Color.white;
            _timerIcon.texture = syvelin.Unity.Gui.System.skin.eveTimerTexture;
            _timerIcon.gameObject.SetActive(false);
            _timerIcon.Update();
        }
        // Feedback Bar
        {
            // The bar is sized to the outer item and starts hidden; update_presentation later sets
            // its texture according to the visual style.
            GameObject feedbackBarObject = new GameObject("_feedbackBar");
            feedbackBarObject.transform.parent = item.transform;
            feedbackBarObject.transform.localPosition = position;
            _feedbackBar = new syvelinGui3dMesh(0);
            _feedbackBar.Init(feedbackBarObject);
            _feedbackBar.color = syvelin.Unity.Gui.System.skin.eveFeedbackColor;
            _feedbackBar.size = item.size;
            _feedbackBar.gameObject.SetActive(false);
            _feedbackBar.Update();
        }
        // Confirm Action Bar
        {
            GameObject confirmActionBarObject = new GameObject("_confirmActionBar");
            confirmActionBarObject.transform.parent = item.transform;
            confirmActionBarObject.transform.localPosition = position;
            _confirmActionBar = new syvelinGui3dMesh(0);
            _confirmActionBar.Init(confirmActionBarObject);
            _confirmActionBar.color = syvelin.Unity.Gui.System.skin.eveConfirmActionColor;
            _confirmActionBar.size = item.size;
            _confirmActionBar.gameObject.SetActive(false);
            _confirmActionBar.Update();
        }

        // Records -0.001, the depth the children were placed at.
        _zHeight = position.z;
    }

    /// <summary>
    /// Terminates the three meshes that onAwake created directly, then tears down the outer button.
    /// </summary>
    public void onDestroy()
    {
        _feedbackBar.Term();
        _confirmActionBar.Term();
        _timerIcon.Term();

        _baseItem.onDestroy();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// A chained assignment copies the outer object's new layer to all six parts, so they render on
    /// the same layer.
    /// </summary>
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _confirmActionBar.gameObject.layer =
        _feedbackBar.gameObject.layer =
        _editButton.item.layer =
        _timerIcon.gameObject.layer =
        _iconLetterBox.item.layer =
        _baseItem.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    /// <summary>
    /// When disabled, the incoming transparency is combined with the skin's disableFactor:
    /// 1-(1-t)(1-f). For example, t=0.4 and f=0.5 give 1-0.6×0.5=0.7, and t=0 gives 0.5. The outer
    /// item itself is not changed here.
    /// </summary>
    void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            _feedbackBar.transparency = 
            _confirmActionBar.transparency = 
            _editButton.item.transparency = 
            _timerIcon.transparency = 
            _iconLetterBox.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
            return;
        }

        _feedbackBar.transparency =
        _confirmActionBar.transparency =
        _editButton.item.transparency =
        _timerIcon.transparency =
        _iconLetterBox.item.transparency = transparency;

    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Recomputes the whole appearance from the current flags and sizes, and is safe to call
    /// repeatedly. It sets the style, sizes the square letter box, positions the timer and edit
    /// badge, grows the outer item for tab-bar or main-bar icons, applies the hide and disable
    /// flags, and lays out the two bars.
    /// </summary>
    private void update_presentation()
    {
        // Text overflow is changed only for icons that are not main-bar icons; a main-bar icon
        // keeps whatever overflow it already had.
        if (!_isMainBarMapIcon)
        {
            if (isTabBarMapIcon)
            {
                _baseItem.text.overflow = true;
            }
            else
            {
                _baseItem.text.overflow = false;
            }
        }

        _baseItem.text.alignment = TextAlignment.Center;
        _baseItem.text.Update();
        // IconStyle always empties the label, so the later checks for an empty IconStyle label
        // always give the letter box the full side length.
        if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
        {
            if (!_withoutBackgroud)
            {
                _baseItem.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
                _baseItem.item.mesh.color = syvelin.Unity.Gui.System.skin.itemBackgroundColor;
            }
            else
            {
                _baseItem.item.mesh.texture = null;
                _baseItem.item.mesh.color = Color.clear;
            }
            _baseItem.text.text = "";

        }
        else if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
        {
            _baseItem.item.mesh.texture = null;
            _baseItem.item.mesh.color = Color.clear;
        }


        // Clears the letter box's own label so that only the icon shows.
        _iconLetterBox.text.text = "";

        if (_fontSize > 0)
        {
            _baseItem.text.fontSize = _fontSize;
            _baseItem.text.Update();
        }

        // Side length of the square icon. Example in RowStyle, not a tab-bar icon: an item of
        // 120x100 with a 20-high label takes the wider branch, so size=100-20=80 and the box is
        // placed at x=(120-80)/2=20.
        float size = _baseItem.item.size.x;

        if(isTabBarMapIcon)
        {
            size -= _baseItem.text.textBounds.size.y;

        }

        if (_baseItem.text.text == "" && _baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
        {
            size = _baseItem.item.size.x;
        }

        if (_baseItem.item.size.x > _baseItem.item.size.y)
        {
            size = _baseItem.item.size.y - _baseItem.text.textBounds.size.y;
        
            if (_baseItem.text.text == "" && _baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
            {
                size = _baseItem.item.size.y;
            }
        }

        _iconLetterBox.item.size = new Vector3(size, size);

        Vector3 position = _iconLetterBox.item.transform.localPosition;
        position.x = (_baseItem.item.size.x - _iconLetterBox.item.size.x) / 2;
        position.y = 0;
        position.z = -0.001f;
        _iconLetterBox.item.transform.localPosition = position;

        // Applies the normal texture only while the letter box has none, so a selected texture set
        // by a click or by setIconState survives relayouts.
        if (_icon.Icon != null)
        {
            if (_iconLetterBox.item.mesh.texture == null)
            {
                _iconLetterBox.item.mesh.texture = _icon.Icon;
                _iconLetterBox.item.mesh.textureOffset = _icon.IconTextureOffset;
                _iconLetterBox.item.mesh.textureSize = _icon.IconTextureSize;
                _iconLetterBox.item.mesh.color = _icon.IconTextureColor;
            }
        }

        // The timer is 15% of the icon side and sits at its horizontal centre. For size 80 it is
        // 12 wide and placed at (34, -68, -0.001).
        _timerIcon.size = new Vector3(size * 0.15f, size * 0.15f);
        _timerIcon.gameObject.transform.localPosition = new Vector3(
                                                                     (_iconLetterBox.item.size.x - _timerIcon.size.x) / 2,
                                                                     (_iconLetterBox.item.size.y - _timerIcon.size.y) * -1,
                                                                     -0.001f);
        _timerIcon.Update();

        // If the label is wider than the item, a tab-bar icon widens to the label width plus the
        // width of one "A".
        if (_isTabBarMapIcon)
        {
            if (_baseItem.item.size.x < _baseItem.text.textBounds.size.x)
            {
                if (!_withoutText)
                {
                    _baseItem.item.size = new Vector3(_baseItem.text.textBounds.size.x + _baseItem.text.MeasureText("A").x, _baseItem.item.size.y);
                }
            }
        }

        // A main-bar icon's height becomes the icon side plus the label height plus the height of
        // one "A".
        if (_isMainBarMapIcon)
        {
            if (!_withoutText)
            {
                _baseItem.item.size = new Vector3(_baseItem.item.size.x, _iconLetterBox.item.size.y + _baseItem.text.textBounds.size.y + _baseItem.text.MeasureText("A").y);
            }
        }

        _iconLetterBox.item.mesh.scale = new Vector3(0.7f, 0.7f);
        _iconLetterBox.item.mesh.Update();

        _baseItem.text.containerSize = _baseItem.item.size;
       // Moves the label down by the icon side and back up by half the 30% margin left by the 0.7
       // scale. For size 80 and mesh width 80 the offset is -80+12=-68.
       _baseItem.text.offset = new Vector3(0.0f, -size + ((1 - _iconLetterBox.item.mesh.scale.x) * _iconLetterBox.item.mesh.size.x / 2), 0.0f);

        // Hiding empties the meshes rather than deactivating them; showing again resets the three
        // transparencies to 0.
        if (_isHide)
        {
            _iconLetterBox.item.mesh.isEmpty =
            _timerIcon.isEmpty =
            _baseItem.item.mesh.isEmpty = true;
        }
        else
        {
            _iconLetterBox.item.mesh.isEmpty =
            _timerIcon.isEmpty =
            _baseItem.item.mesh.isEmpty = false;

            _iconLetterBox.item.transparency = 0;
            _timerIcon.transparency = 0;
            _baseItem.item.transparency = 0;
        }

        // Disabling fades the parts to (1-t)(1-disableFactor) and blocks input. Because t was just
        // reset to 0 when visible, this gives 1-disableFactor, so a factor of 0.3 gives 0.7. A
        // hidden icon that is not disabled keeps its current interactivity.
        if (_isDisable)
        {
            _iconLetterBox.item.transparency =
            _timerIcon.transparency =
            _baseItem.item.transparency = (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
            _baseItem.item.isInteractive = false;
        }
        else if (!_isHide)
        {
            _iconLetterBox.item.mesh.isEmpty =
            _timerIcon.isEmpty =
            _baseItem.item.mesh.isEmpty = false;
            _baseItem.item.isInteractive = true;
        }

        // The edit badge is half the icon side, sits at the icon's x, and is one z step in front;
        // its image sits further forward, at -0.005.
        _editButton.item.size = new Vector3(_iconLetterBox.item.size.x / 2, _iconLetterBox.item.size.y / 2);
        _editButton.item.transform.localPosition = new Vector3(_iconLetterBox.item.transform.localPosition.x, 0, _iconLetterBox.item.transform.localPosition.z - 0.001f);
        _editButton.imageTrasform.localPosition = new Vector3(_editButton.imageTrasform.localPosition.x, _editButton.imageTrasform.localPosition.y, -0.005f);

        _editButton.item.mesh.scale = msUtility.CalculateScale(_editButton.item.size, 0.75f);
        _editButton.imageScale = msUtility.CalculateScale(_editButton.item.size, 0.50f);

        if (_boldText)
            _baseItem.text.fontStyle = FontStyle.Bold;
        else
            _baseItem.text.fontStyle = FontStyle.Normal;

        // Fixes the label depth at -0.07, in front of every child.
        _baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, -0.07f);

        // Both bars cover the whole item. In RowStyle they use the list cursor texture and differ
        // only in the sign of textureSize.x; otherwise both use the empty circle texture at unit
        // size and scale.
        _feedbackBar.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y, 0);
        if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
        {
            _feedbackBar.texture = syvelin.Unity.Gui.System.skin.listCursorTexture;
            _feedbackBar.textureSize = new Vector2(1, -1);
            _feedbackBar.scale = msUtility.CalculateScale(new Vector3(_baseItem.item.size.x, _baseItem.item.size.y), 1f);
        }
        else
        {
            _feedbackBar.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
            _feedbackBar.textureSize = Vector2.one;
            _feedbackBar.scale = Vector3.one;
        }

        _confirmActionBar.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y, 0);
        if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
        {
            _confirmActionBar.texture = syvelin.Unity.Gui.System.skin.listCursorTexture;
            _confirmActionBar.textureSize = new Vector2(-1, -1);
            _confirmActionBar.scale = msUtility.CalculateScale(new Vector3(_baseItem.item.size.x, _baseItem.item.size.y), 1f);
        }
        else
        {
            _confirmActionBar.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
            _confirmActionBar.textureSize = Vector2.one;
            _confirmActionBar.scale = Vector3.one;
        }

        _baseItem.text.Update();
        // The label is laid out even when withoutText hides it, so textBounds stays valid for the
        // size calculations.
        _baseItem.text.gameObject.SetActive(!_withoutText);


        _feedbackBar.Update();
        _confirmActionBar.Update();
    }

    /// <summary>
    /// Has no effect on state for non-selectable icons; for selectable icons it swaps the texture
    /// set and records the state without changing the colour. The letter box is redrawn in every
    /// case.
    /// </summary>
    public void setIconState(bool isActive)
    {
        if (_isSelectable)
        {
            if (isActive)
            {
                _iconLetterBox.item.mesh.texture = _icon.IconSelected;
                _iconLetterBox.item.mesh.textureOffset = _icon.IconSelectedTextureOffset;
                _iconLetterBox.item.mesh.textureSize = _icon.IconSelectedTextureSize;
            }
            else
            {
                _iconLetterBox.item.mesh.texture = _icon.Icon;
                _iconLetterBox.item.mesh.textureOffset = _icon.IconTextureOffset;
                _iconLetterBox.item.mesh.textureSize = _icon.IconTextureSize;
            }
            iconState = isActive;
        }
        _iconLetterBox.Update();
    }

    public bool GetValue()
    {
        return _scenarioState;
    }

    /// <summary>
    /// Stores the scenario value and reapplies blinking; onValueChange is not raised.
    /// </summary>
    public void SetValue(bool newValue)
    {
        _scenarioState = newValue;

        co_Manager();
    }

    /// <summary>
    /// When the value is true, every coroutine on the owning behaviour is stopped, not only the
    /// blink, before "co_Blink" is started by name, and only if the item is active and not in timer
    /// mode. When the value is false, the coroutines are stopped and the icon's alpha is forced
    /// back to 255, keeping its RGB.
    /// </summary>
    void co_Manager()
    {
        if(_behaviour != null)
        {
            if (GetValue())
            {
                _behaviour.StopAllCoroutines();

                if (_baseItem.item.isActive && !_isTimerMode)
                    _behaviour.StartCoroutine("co_Blink");
            }
            else
            {
                Color32 _color = _iconLetterBox.item.mesh.color;
                _behaviour.StopAllCoroutines();
                _iconLetterBox.item.mesh.color = new Color32(_color.r, _color.g, _color.b, 255);
            }
        }
    }


    #endregion
}
/// <summary>
/// MonoBehaviour host for a different controller type, to which it forwards Awake and OnDestroy; it
/// disables GUI layout, so Unity skips the OnGUI layout pass for this component.
/// </summary>
public class syvelinGui3dEveIconsViewerPro : MonoBehaviour
{
    #region syvelinIGui3dEveIconsViewerProController interface
    private syvelinGui3dEveIconsViewerProController _controller = new syvelinGui3dEveIconsViewerProController();
    public syvelinIGui3dEveIconsViewerProController syvelinController { get { return _controller; } }
    #endregion

    #region MonoBehaviour overrides
    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }

    #endregion
}
