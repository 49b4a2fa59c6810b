/*
 * A Unity component creates and owns the controller for a settings row that carries one icon
 * button on its right. The component's Awake and OnDestroy drive the controller's onAwake and
 * onDestroy. onAwake creates the button and subscribes to the base row's item events; screen and
 * size changes rerun update_presentation to lay out the button for the current visual style. In
 * normal mode a click raises onYearTimerCalendarPopUpClick with the controller, and in timer mode
 * it raises onClickComponentCallback. SetIcon supplies the button's texture once onAwake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

using syvelin.Unity;
using Gui = syvelin.Unity.Gui;

public class syvelinGui3dEveRowWeekTimerCalendarPro : MonoBehaviour
{
    /// <summary>
    /// Created together with the component, so syvelinController returns it even before Awake; its
    /// setup still waits for onAwake.
    /// </summary>
    private syvelinGui3dEveRowWeekTimerCalendarProController _controller = new syvelinGui3dEveRowWeekTimerCalendarProController();

    public syvelinIGui3dEveRowWeekTimerCalendarProController syvelinController { get { return _controller; } }

    void Awake()
    {
        // Turns off Unity's OnGUI layout pass for this component.
        useGUILayout = false;
        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
public class syvelinGui3dEveRowWeekTimerCalendarProController : syvelinIGui3dEveRowWeekTimerCalendarProController, syvelinIGui3dBaseController
{
    //Parent Components
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    /// <summary>
    /// The single child button, sized and placed by update_presentation and textured by SetIcon.
    /// </summary>
    private syvelinIGui3dButtonProController _weekButton;
    /// <summary>
    /// The last icon passed to SetIcon, possibly null.
    /// </summary>
    private IconModel _weekTimerCalendarIcon;    
    private syvelinGui3dEveRowWeekTimerCalendarProEvent _onYearTimerCalendarPopUpClick;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    private float _zHeight;
    private bool _isHide = false;
    private bool _isDisable = false;
    /// <summary>
    /// Chooses which callback a click raises; it is only read at click time.
    /// </summary>
    private bool _isTimerMode = false;
    #region syvelinIGui3dEveRowWeekTimerCalendarProController Members
    public syvelinGui3dEveRowWeekTimerCalendarProEvent onYearTimerCalendarPopUpClick 
    { 
        get 
        {
            return _onYearTimerCalendarPopUpClick; 
        } 
        set 
        { 
            _onYearTimerCalendarPopUpClick = value; 
        } 
    }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get
        {
            return _onClickComponentCallback;
        }
        set
        {
            _onClickComponentCallback = value;
        }
    }
    #endregion
    #region syvelinIGui3dEveRowLock Members
    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    public float zHeight { get { return _zHeight; } }
    public void Update()
    {
        update_presentation();
    }
   
    
    /// <summary>
    /// Acts only on a real change: the state goes to the base row, and update_presentation then
    /// marks the button mesh transparent or not.
    /// </summary>
    public bool IsHide
    {
        get
        {
            return _isHide;
        }
        set
        {
            if (_isHide != value)
            {
                _isHide = value;
                _baseItem.IsHide = value;                

                update_presentation();
            }           
        }
    }
    /// <summary>
    /// Uses the same change-only pattern; update_presentation then fades the button by the skin's
    /// disable factor and makes it non-interactive.
    /// </summary>
    public bool IsDisable
    {
        get
        {
            return _isDisable;
        }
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
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }
    #endregion

    /// <summary>
    /// Must run before other members are used. The base row is initialised first because its item
    /// and text are configured and subscribed to here.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        _baseItem.text.anchor = TextAnchor.MiddleLeft;        
        _baseItem.item.mesh.textureSize = new Vector2(1.0f, 2.0f);

        Vector3 localPosition = new Vector3(0, 0, -0.001f);

       
               
        //Week Timer Calendar

        _weekButton = syvelin.Unity.Gui.System.CreateButton();
        // Parented to the row's item so the button moves with the row.
        _weekButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _weekButton.text.text = "";
        
        _weekButton.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };
        // Normal mode passes this controller to the popup handler, and timer mode calls the
        // component handler with no arguments. If the handler for the active mode is null, the
        // click does nothing.
        _weekButton.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
        {
            if (!_isTimerMode)
            {
                if (_onYearTimerCalendarPopUpClick != null)
                {
                    _onYearTimerCalendarPopUpClick(this);
                }
            }
            else
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
            
            
        };
       
        
        _zHeight = localPosition.z;
    }

    /// <summary>
    /// Only the base row is torn down here.
    /// </summary>
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _weekButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// When the row is disabled, the skin's disable factor is mixed in: transparency 0.4 with
    /// factor 0.5 gives 1 - 0.6 * 0.5 = 0.7.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            _weekButton.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - Gui.System.skin.disableFactor);
        }
        else
        {
            _weekButton.item.transparency = transparency;
        }
        
    }

    private void update_presentation()
    {
        var childSize = _baseItem.item.size;

        switch (_baseItem.item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    // RowStyle sizes the button as one component of the row width and places it
                    // flush right, with y = -rowHeight/2 + buttonHeight/2.
                    _weekButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _weekButton.item.gameObject.transform.localPosition = new Vector3(childSize.x - _weekButton.item.size.x,
                                                                            -childSize.y / 2.0f + _weekButton.item.size.y / 2,
                                                                            -0.001f);
                    // The icon mesh scale is derived from the button size with a 0.75 factor and
                    // applied by the following mesh Update.
                    _weekButton.item.mesh.scale = msUtility.CalculateScale(_weekButton.item.size, 0.75f);
                    _weekButton.item.mesh.Update();

                    // The label offset and the button width are passed with the row width to
                    // compute the base row's overflowScale before the label is redrawn.
                    List<float> offsetList = new List<float>();
                    offsetList.Add(_baseItem.text.offset.x);
                    offsetList.Add(_weekButton.item.size.x);
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(offsetList, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {                    
                    // IconStyle: the button takes the whole row size, so both centring offsets
                    // below are 0, and no overflow scale is computed.
                    _weekButton.item.size = childSize;
                    _weekButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _weekButton.item.size.x) / 2,
                                                                            -(_baseItem.item.size.y - _weekButton.item.size.y) / 2,
                                                                            -0.001f);
                    _weekButton.item.mesh.scale = msUtility.CalculateScale(_weekButton.item.size, 0.75f);
                    _weekButton.item.mesh.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    // SummaryStyle repeats the RowStyle layout step for step.
                    _weekButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _weekButton.item.gameObject.transform.localPosition = new Vector3(childSize.x - _weekButton.item.size.x,
                                                                            -childSize.y / 2.0f + _weekButton.item.size.y / 2,
                                                                            -0.001f);
                    _weekButton.item.mesh.scale = msUtility.CalculateScale(_weekButton.item.size, 0.75f);
                    _weekButton.item.mesh.Update();

                    List<float> offsetList = new List<float>();
                    offsetList.Add(_baseItem.text.offset.x);
                    offsetList.Add(_weekButton.item.size.x);
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(offsetList, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;
        }
        if (_isHide)
        {
            _weekButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _weekButton.item.mesh.isTrasparent = false;
        }
        // Transparency is recomputed from the base item's on every layout. The base row is then
        // given the same disabled state, and the button's interactivity is switched to match.
        if (_isDisable)
        {
            _weekButton.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - Gui.System.skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
            _weekButton.item.isInteractive = false;
        }
        else
        {
            _weekButton.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
            _weekButton.item.isInteractive = true;
        }
    }

    
    /// <summary>
    /// Needs onAwake to have created the button. A null icon is stored but leaves the mesh's
    /// previous texture, size, offset and colour unchanged.
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        _weekTimerCalendarIcon = icon;
        if (icon != null)
        {
            _weekButton.item.mesh.texture = _weekTimerCalendarIcon.Icon;
            _weekButton.item.mesh.textureSize = _weekTimerCalendarIcon.IconTextureSize;
            _weekButton.item.mesh.textureOffset = _weekTimerCalendarIcon.IconTextureOffset;
            _weekButton.item.mesh.color = _weekTimerCalendarIcon.IconTextureColor;
            _weekButton.item.mesh.Update();
        }

    }
}
