/*
 * Adds an edit button to an inner event row and keeps the two in step. onAwake must run first: it
 * initialises the inner row, creates the button as a child of the row's transform, wires the
 * button's state changes, the row's press and release and both click sources, and subscribes to
 * the row's screen, layer, size and transparency callbacks. Clicks on the button raise
 * onValueChangeCallback and clicks on the row raise onClickedCallback, each with this controller
 * as sender. update_presentation lays the button out for the row's visual style and applies the
 * hide and disable flags.
 */
using UnityEngine;

using System.Collections.Generic;

using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRowUserProController : syvelinIGui3dEveRowUserProController
{
    /// <summary>
    /// The inner row owns the item and text that this class exposes; hide, disable and the bar and
    /// arrow flags are forwarded to it.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    syvelinIGui3dButtonProController _editButton;
    /// <summary>
    /// Starts as an empty model, so the icon swaps run before SetIcon is called; SetIcon(null)
    /// makes every swap skip.
    /// </summary>
    IconModel _iconEdit = new IconModel();

    CheckInUser _data;
    bool _isHide;
    bool _isDisable;

    syvelinGui3dEveRowUserProEvent _onClickedCallback;


    /// <summary>
    /// Set once in onAwake to the button's local z of -0.001 and returned by zHeight without adding
    /// the inner row's height.
    /// </summary>
    float _zHeight;

    syvelinGui3dEveRowUserProEvent _onValueChangeCallback;

    syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    #region Public_Base

    public IconModel GetIcon()
    {
        return _iconEdit;
    }

    public CheckInUser data
    {
        get { return _data; }
        set
        {
            _data = value;
        }
    }

    public bool IsHide
    {
        get { return _isHide; }
        set
        {
            // Only a real change relays out, so assigning the same value again does nothing.
            if (_isHide != value)
            {
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation();
            }
        }
    }

    public bool IsDisable
    {
        get { return _isDisable; }
        set
        {
            if (_isDisable != value)
            {
                _isDisable = value;
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }
    }



    public syvelinGui3dEveRowUserProEvent onClickedCallback
    {
        get { return _onClickedCallback; }
        set
        {
            _onClickedCallback = value;
        }
    }



    #endregion


    #region Public_syvelinIGui3dBaseController

    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }

    public float zHeight { get { return _zHeight; } }


    public bool isFeedbackBarVisible
    {
        get { return _baseItem.isFeedbackBarVisible; }
        set { _baseItem.isFeedbackBarVisible = value; }
    }
    public bool isArrowSubMenuVisible
    {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value; }
    }

    #endregion

    #region Public_From_syvelinIGui3dEveRowUserProControll

    public syvelinGui3dEveRowUserProEvent onValueChangeCallback
    {
        get { return _onValueChangeCallback; }
        set { _onValueChangeCallback = value; }
    }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    #endregion

    #region Public_Mono_syvelinIGui3dBaseController

    /// <summary>
    /// Relays out on every call, with no check for changes.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// The inner row's onAwake runs before its item's callbacks are subscribed and before the
    /// button is parented to its transform.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        Vector3 localPositionContextMenu = new Vector3(0, 0, -0.001f);
        Vector3 offset = new Vector3(0, 0, 0f);



        _editButton = syvelin.Unity.Gui.System.CreateButton();
        _editButton.item.name = "_switch";
        _editButton.item.gameObject.transform.parent = _baseItem.item.transform;
        // The button keeps the x and y it was created with; only z moves, to -0.001 plus a zero
        // offset.
        _editButton.item.gameObject.transform.localPosition = new Vector3(_editButton.item.gameObject.transform.localPosition.x, _editButton.item.gameObject.transform.localPosition.y, localPositionContextMenu.z + offset.z);
        _editButton.text.text = "";
        _editButton.toggle = false;
        _editButton.item.selectable.parentNotify = true;

        // Selected shows the selected texture set; every other state restores the normal set.
        _editButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                if (_iconEdit != null)
                {
                    _editButton.item.mesh.texture = _iconEdit.IconSelected;
                    _editButton.item.mesh.textureSize = _iconEdit.IconSelectedTextureSize;
                    _editButton.item.mesh.textureOffset = _iconEdit.IconSelectedTextureOffset;
                    _editButton.item.mesh.color = _iconEdit.IconSelectedTextureColor;
                    _editButton.item.mesh.Update();
                }
            }
            else
            {
                if (_iconEdit != null)
                {
                    _editButton.item.mesh.texture = _iconEdit.Icon;
                    _editButton.item.mesh.textureSize = _iconEdit.IconTextureSize;
                    _editButton.item.mesh.textureOffset = _iconEdit.IconTextureOffset;
                    _editButton.item.mesh.color = _iconEdit.IconTextureColor;
                    _editButton.item.mesh.Update();
                }
            }
        };

        // The edit button raises onValueChangeCallback, not onClickedCallback, so row clicks and
        // edit clicks reach different subscribers.
        _editButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender) {
            if (_onValueChangeCallback != null)
            {
                _onValueChangeCallback(this);
            }
        };

        // Pressing and releasing the row itself also swaps the button's icon, so the icon follows
        // the row's press state as well as the button's.
        _baseItem.item.selectionCallbacks.onDownCallback += delegate (syvelinSelectionManager.SelectionData a) {
            if (_iconEdit != null)
            {
                _editButton.item.mesh.texture = _iconEdit.IconSelected;
                _editButton.item.mesh.textureSize = _iconEdit.IconSelectedTextureSize;
                _editButton.item.mesh.textureOffset = _iconEdit.IconSelectedTextureOffset;
                _editButton.item.mesh.color = _iconEdit.IconSelectedTextureColor;
                _editButton.item.mesh.Update();
            }
        };

        _baseItem.item.selectionCallbacks.onUpCallback += delegate (syvelinSelectionManager.SelectionData a) {
            if (_iconEdit != null)
            {
                _editButton.item.mesh.texture = _iconEdit.Icon;
                _editButton.item.mesh.textureSize = _iconEdit.IconTextureSize;
                _editButton.item.mesh.textureOffset = _iconEdit.IconTextureOffset;
                _editButton.item.mesh.color = _iconEdit.IconTextureColor;
                _editButton.item.mesh.Update();
            }
        };


        // Re-raises the inner row's click with this user controller as sender instead of the inner
        // row.
        _baseItem.onClickedCallback += delegate (syvelinIGui3dEveRowProController a) {
            if (_onClickedCallback != null)
            {
                _onClickedCallback(this);
            }
        };


        _zHeight = localPositionContextMenu.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the row's new layer to the button so both render on the same layer.
    /// </summary>
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _editButton.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// The transparency copied here is replaced on the next update_presentation, which sets 0.5 or
    /// 0.0 from the disable flag.
    /// </summary>
    void onTransparencyChanged(float transparency)
    {
        _editButton.item.transparency = transparency;
    }
    #endregion

    /// <summary>
    /// Sets the button's size, scale and position for the current style, then the hide and disable
    /// state, then updates the inner row. A style other than the three handled leaves the layout
    /// unchanged but still applies the flags.
    /// </summary>
    void update_presentation()
    {
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                Vector3 size = _baseItem.item.size;

                Vector3 position = _editButton.item.gameObject.transform.localPosition;

                // The button's size comes from the row width, and its mesh is scaled to 0.75 of
                // that size.
                _editButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);

                _editButton.item.mesh.scale = msUtility.CalculateScale(_editButton.item.size, 0.75f);
                _editButton.item.mesh.Update();

                // x works out to size.x minus the button width, placing the button at the row's
                // right side; for example a row 10 wide with a button 1 wide gives x = 10 - 0.5 -
                // 0.5 = 9. y lines the bottoms up: a row 2 high and a button 1 high give -1 + 0.5
                // = -0.5.
                _editButton.item.gameObject.transform.localPosition =
                                                                    new Vector3(size.x - (_editButton.item.size.x / 2) - (_editButton.item.size.x * 0.5f),
                                                                                        (-size.y / 2) + (_editButton.item.size.y / 2),
                                                                                        position.z);


                // The text offset and the button width are the space the label must share with the
                // row width, and overflowScale is computed from them.
                List<float> co = new List<float>();
                co.Add(_baseItem.text.offset.x);
                co.Add(_editButton.item.size.x);

                _baseItem.overflowScale = msUtility.TextOverFlowScale(co, _baseItem.item.size.x);
                _baseItem.text.Update();
                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                Vector3 iconStyleSize = _baseItem.item.size;

                Vector3 iconStylePosition = _editButton.item.gameObject.transform.localPosition;

                // In icon style the button takes the whole row size, so the y formula yields 0, as
                // in -s/2 + s/2, and the button is centred.
                _editButton.item.size = iconStyleSize;

                _editButton.item.mesh.scale = msUtility.CalculateScale(_editButton.item.size, 0.75f);
                _editButton.item.mesh.Update();

                _editButton.item.gameObject.transform.localPosition = new Vector3(0,
                                                                                        (-iconStyleSize.y / 2) + (_editButton.item.size.y / 2),
                                                                                        iconStylePosition.z);
                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                Vector3 summaryStyleSize = _baseItem.item.size;

                Vector3 summaryStylePosition = _editButton.item.gameObject.transform.localPosition;

                _editButton.item.size = summaryStyleSize;

                _editButton.item.mesh.scale = msUtility.CalculateScale(_editButton.item.size, 0.75f);
                _editButton.item.mesh.Update();

                _editButton.item.gameObject.transform.localPosition = new Vector3(0,
                                                                                        (-summaryStyleSize.y / 2) + (_editButton.item.size.y / 2),
                                                                                        summaryStylePosition.z);
                break;
        }


        if (_isHide)
        {
            _editButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _editButton.item.mesh.isTrasparent = false;
        }

        // Enabling resets transparency to 0 and interactivity to true, which undoes any value set
        // earlier through DisableAllInteraction or onTransparencyChanged.
        if (_isDisable)
        {
            _editButton.item.transparency = 0.5f;
            _editButton.item.isInteractive = false;
        }
        else
        {
            _editButton.item.transparency = 0.0f;
            _editButton.item.isInteractive = true;
        }



        _baseItem.item.eVisualStyle = item.eVisualStyle;

        _baseItem.Update();
        
    }
    /// <summary>
    /// Applies the normal texture set at once. A null icon leaves the current texture in place and
    /// stops later swaps. The button is created in onAwake, so that must have run first.
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        _iconEdit = icon;

        if (icon != null)
        {
            _editButton.item.mesh.texture = _iconEdit.Icon;
            _editButton.item.mesh.textureSize = _iconEdit.IconTextureSize;
            _editButton.item.mesh.textureOffset = _iconEdit.IconTextureOffset;
            _editButton.item.mesh.color = _iconEdit.IconTextureColor;
            _editButton.item.mesh.Update();
        }
    }
    /// <summary>
    /// true blocks the row and the button, false re-enables both; the next update_presentation then
    /// sets the button's interactivity again from the disable flag.
    /// </summary>
    public void DisableAllInteraction(bool value)
    {
        item.isInteractive = !value;
        _editButton.item.isInteractive = !value;
    }

}
