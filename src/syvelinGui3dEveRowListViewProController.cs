/*
 * Adds a button to an Eve row. A click raises the list-view pop-up callback, or the
 * child-component callback in timer mode. onAwake wakes the wrapped row, subscribes to its item's
 * screen, layer, size and transparency events, and creates the button as a child just in front of
 * it. update_presentation sizes and places the button by the row's visual style, applies hide and
 * disable to the button and the row, then updates the row. It runs on Update, on screen and size
 * changes, and when IsHide or IsDisable actually change.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveRowListViewProController : syvelinIGui3dEveRowListViewProController
{
    #region Variables

    private syvelinIGui3dButtonProController _listViewButton;

    /// <summary>
    /// Owns the item and text this controller exposes, and receives the hide and disable flags.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();


    private IconModel _icon;

    private syvelinGui3dEveRowListViewProEvent _onListViewPopUpClick;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback; 

    public syvelinGui3dEveRowListViewProEvent onListViewPopUpClick
    {
        get { return _onListViewPopUpClick;}
        set { _onListViewPopUpClick = value; }
    }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    /// <summary>
    /// Chooses which callback a button click raises.
    /// </summary>
    bool _isTimerMode =false;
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
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }

    private bool _isDisable;
    private bool _isHide;

    public bool IsDisable
    {
        get { return _isDisable; }
        set
        {
            // Only a real change updates the row and relayouts; setting the same value does
            // nothing.
            if (_isDisable != value)
            {
                _isDisable = value;
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }
    }
    public bool IsHide
    {
        get { return _isHide; }
        set
        {
            // Like IsDisable, hiding relayouts only when the value changes.
            if (_isHide != value)
            {        
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation();
            }
        }
    }
   
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem;}
    }
     /// <summary>
     /// Set to -0.001 in onAwake, the button's offset in front of the row.
     /// </summary>
     private float _zHeight;

    #endregion

     #region ISyvelinListRowItem

    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }
    public float zHeight
    {
        get { return _zHeight; }
    }

    public void Update()
    {
        update_presentation();
    }

    #endregion

    #region Behaviour

    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

         _baseItem.text.anchor = TextAnchor.MiddleLeft;

        _baseItem.item.mesh.textureSize = new Vector2(1,2);

        Vector3 pos = new Vector3(0, 0, -0.001f);

        #region _listViewButton Arrow

        {
            _listViewButton = syvelin.Unity.Gui.System.CreateButton();
            // The button keeps its local x and y but moves to z -0.001, in front of the row.
            _listViewButton.item.gameObject.transform.parent = _baseItem.item.transform;
            _listViewButton.item.gameObject.transform.localPosition = new Vector3(
                _listViewButton.item.gameObject.transform.localPosition.x,
                _listViewButton.item.gameObject.transform.localPosition.y, pos.z);
            _listViewButton.text.text = "";

            _listViewButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
            _listViewButton.item.mesh.color = Color.white;

            _listViewButton.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
            _listViewButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
            {
                 // Either callback is optional; when the chosen one is null the click is ignored.
                 if(!_isTimerMode)
                {
                    if (_onListViewPopUpClick != null)
                        _onListViewPopUpClick(this);
                }
                else
                {
                    if (_onClickComponentCallback != null)
                        _onClickComponentCallback();
                }
            };
        }

        #endregion

        _zHeight = pos.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    #endregion

    #region Event

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The button and the row both follow the new layer.
        _listViewButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

   

    

    private void onTransparencyChanged(float transparency)
    {
        if(_isDisable)
        {
            // When disabled, the incoming opacity is scaled by the skin's disable factor. Example:
            // with a transparency of 0.2 and a factor of 0.5, the result is 0.6.
            _listViewButton.item.transparency = 1 - (1-transparency) * (1-syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        _listViewButton.item.transparency = transparency;
    }

    #endregion

    #region Util

    private void update_presentation()
    {
        syvelinGui3dItem.EVisualStyle eVisualStyle = _baseItem.item.eVisualStyle;

        switch (eVisualStyle)
        {
            // Example: a 300x60 row with a 50x50 button puts it at x 250 and y -30 + 25 = -5,
            // flush right and centred vertically.
            case syvelinGui3dItem.EVisualStyle.RowStyle:

                Vector3 size = _baseItem.item.size;

                _listViewButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                _listViewButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _listViewButton.item.size.x),
                -size.y / 2 + _listViewButton.item.size.y / 2, -0.001f);
                _listViewButton.item.mesh.scale = msUtility.CalculateScale(_listViewButton.item.size, 0.75f);
                _listViewButton.item.mesh.Update();

                List<float> minList = new List<float>();
                minList.Add(_baseItem.text.offset.x);
                minList.Add(_listViewButton.item.size.x);

                // The text overflow scale takes the text offset and button width into account, so
                // the label leaves room for the button.
                _baseItem.overflowScale = msUtility.TextOverFlowScale(minList, _baseItem.item.size.x);

                _baseItem.text.Update();
            
            break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:

                Vector3 iconStyleSize = _baseItem.item.size;

                // In icon style the button fills the whole row, so both centring offsets are zero.
                _listViewButton.item.size = iconStyleSize;
                _listViewButton.item.gameObject.transform.localPosition = new Vector3(
                    (_baseItem.item.size.x - _listViewButton.item.size.x) / 2, -(iconStyleSize.y - _listViewButton.item.size.y) / 2,
                    -0.001f);

                _listViewButton.item.mesh.scale = msUtility.CalculateScale(_listViewButton.item.size, 0.75f);

                _listViewButton.item.mesh.Update();
            break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                

                Vector3 summaryStyleSize = _baseItem.item.size;

                // Summary style also lets the button cover the whole row.
                _listViewButton.item.size = summaryStyleSize;
                _listViewButton.item.gameObject.transform.localPosition = new Vector3(
                    (_baseItem.item.size.x - _listViewButton.item.size.x) / 2 , -(summaryStyleSize.y - _listViewButton.item.size.y) / 2,
                    -0.001f);

                _listViewButton.item.mesh.scale = msUtility.CalculateScale(_listViewButton.item.size, 0.75f);

                _listViewButton.item.mesh.Update();
            break;
        }
        
        if(_isHide){
            // Hiding only makes the button mesh transparent; the button stays active.
            _listViewButton.item.mesh.isTrasparent = true;
        }
        else{
            _listViewButton.item.mesh.isTrasparent = false;
        }
        
        if(_isDisable)
        {   
            // Same disable formula as onTransparencyChanged, applied to the row's current
            // transparency, and clicks are blocked.
            _listViewButton.item.transparency = 1 - (1-_baseItem.item.transparency) * (1-syvelin.Unity.Gui.System.skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
            _listViewButton.item.isInteractive = false;
        }
        else
        {
            _listViewButton.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
            _listViewButton.item.isInteractive = true;
        }

        _baseItem.item.eVisualStyle = item.eVisualStyle;

        // The row is updated last, after its disable flag has been passed on.
        _baseItem.Update();
    }

    #endregion

    public void SetIcon(IconModel icon)
    {
        // A null icon is stored but leaves the button's current texture unchanged.
        _icon = icon;

        if (icon != null)
        {
            _listViewButton.item.mesh.texture = _icon.Icon;
            _listViewButton.item.mesh.textureSize = _icon.IconTextureSize;
            _listViewButton.item.mesh.textureOffset = _icon.IconTextureOffset;
            _listViewButton.item.mesh.color = _icon.IconTextureColor;
            _listViewButton.item.mesh.Update();
        }
    }
}
