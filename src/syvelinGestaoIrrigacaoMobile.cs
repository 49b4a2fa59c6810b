using System;
using System.Collections.Generic;
using syvelin.Unity;
using syvelin.Unity.Gui;
using System.Data;
using System.Data.SqlTypes;
using Mono;
using Mono.Data;
using Mono.Data.Sqlite;

#if !UNITY_WEBPLAYER
#endif


#region Eve Rows

public class syvelinGui3dEveRowInfoProController : syvelinIGui3dEveRowInfoProController, syvelinIGui3dBaseController
{
    #region PRIVATE_VARIABLES
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinIGui3dTextProController _info;
    private syvelinIGui3dButtonProController _editIcon;
    private UnityEngine.MonoBehaviour _behaviour;
    private UnityEngine.Color32 _textColor = UnityEngine.Color.white;
    private float _textScaleFactor = 1.0f;
    private float _mapHSize = 768;
    private float _zHeight = 0;
    private bool _isHide = false;
    private bool _isDisable = false;
    private bool _isBlinking = false;
    private bool _isTimerMode = false;
    private bool _isInMapTemplate = false;

    private syvelinGui3dEveRowSwitchProEvent _onValueChangeCallback = null;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
    private syvelinGui3dEveRowProEvent _onClickedCallback = null;
    #endregion

    #region PUBLIC_VARIABLES
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }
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
    public bool IsHide
    {
        get { return _isHide; }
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
    public bool isBlinking
    {
        get { return _isBlinking; }
        set
        {
            _isBlinking = value;
            co_Manager();
        }
    }
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set
        {
            _isTimerMode = value;
            if (msUtility.editMode == EEditMode.EditUI)
            {
                _editIcon.item.isActive = value;
            }
            else
            {
                _editIcon.item.isActive = false;
            }
            update_presentation();
        }
    }
    public syvelinGui3dEveRowSwitchProEvent onValueChangeCallback
    {
        get { return _onValueChangeCallback; }
        set { _onValueChangeCallback = value; }
    }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    public UnityEngine.Color32 textColor
    {
        get { return _textColor; }
        set
        {
            _textColor = value;
            _info.text.color = _textColor;
            _info.text.Update();
        }
    }
    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get { return _onClickedCallback; }
        set { _onClickedCallback = value; }
    }
    #endregion

    #region PUBLIC_METHODS
    public void Update()
    {
        update_presentation();
    }
    #endregion

    #region INTERFACE_METHODS
    public float textScaleFactor
    {
        get { return _textScaleFactor; }
        set
        {
            _textScaleFactor = value;
            update_presentation();
        }
    }
    public float mapHSize
    {
        get { return _mapHSize; }
        set { _mapHSize = value; }
    }
    public bool isInMapTemplate
    {
        get { return _isInMapTemplate; }
        set { _isInMapTemplate = value; }
    }
    public syvelinIGui3dBaseController component
    {
        get { return _info; }
    }
    #endregion

    #region MONOBEHAVIOUR_REPLACMENT_METHODS
    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        // Save MonoBehaviour Reference
        _behaviour = behaviour;
        _baseItem.onAwake(behaviour);

        // Screen Events
        _baseItem.item.onScreenChangedCallback += onScreenChanged;

        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        _baseItem.item.selectionCallbacks.onClickedCallback += (aData) =>
        {
            if (_isTimerMode == true)
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };



        UnityEngine.Vector3 eVector = new UnityEngine.Vector3(0, 0, -0.001f);

        _info = syvelin.Unity.Gui.System.CreateText();
        _info.item.name = "_info";
        _info.text.text = "";
        _info.item.mesh.color = UnityEngine.Color.clear;
        _info.item.transform.parent = _baseItem.item.transform;
        _info.text.anchor = UnityEngine.TextAnchor.MiddleRight;
        _info.text.Update();
        _info.item.selectionCallbacks.onClickedCallback += (aData) =>
        {
            if (_isTimerMode == true)
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };

        _editIcon = syvelin.Unity.Gui.System.CreateButton();
        _editIcon.item.name = "_editIcon";
        _editIcon.text.text = "";
        _editIcon.item.mesh.color = UnityEngine.Color.white;
        _editIcon.onGfxStateCallback += (sender, eState) => { };
        _editIcon.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveEditUITexture;
        _editIcon.item.mesh.textureSize = UnityEngine.Vector2.one;
        _editIcon.item.mesh.textureOffset = UnityEngine.Vector2.zero;
        _editIcon.item.transform.parent = _baseItem.item.transform;
        _editIcon.text.Update();
        _editIcon.item.isActive = false;
        _editIcon.item.selectionCallbacks.onClickedCallback += (oData) =>
        {
            if (_isTimerMode == true)
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };

        _zHeight = eVector.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }
    #endregion

    #region OBSERVER_EVENTS
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(UnityEngine.GameObject oObj, int previousLayer)
    {
        _editIcon.item.layer = _info.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        if (_isDisable == true)
        {
            _editIcon.item.transparency = _info.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            _editIcon.item.transparency = _info.item.transparency = transparency;
        }
    }
    #endregion

    #region PRIVATE_METHODS
    private void update_presentation()
    {
        syvelinGui3dItem.EVisualStyle m_eVisualStyle = item.eVisualStyle;

        switch (m_eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    UnityEngine.Vector3 eParentSize = _baseItem.item.size;

                    // Info Size
                    _info.item.size = new UnityEngine.Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y);
                    _info.text.fontSize = msUtility.CalculateFontSize(_info.item.size, msUtility.EFontSize.large, 1.0f);
                    _info.item.transform.localPosition = new UnityEngine.Vector3(_baseItem.item.size.x - _info.item.size.x, -(_baseItem.item.size.y - _info.item.size.y) / 2.0f, -0.001f);

                    // EditIcon Size
                    _editIcon.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _editIcon.item.transform.localPosition = new UnityEngine.Vector3(_baseItem.item.size.x - _editIcon.item.size.x, -(_baseItem.item.size.y - _editIcon.item.size.y) / 2f, -0.01f);
                    _editIcon.item.mesh.scale = msUtility.CalculateScale(_editIcon.item.size, 0.6f);
                    _editIcon.item.mesh.Update();
                    _editIcon.Update();

                    _baseItem.item.isInteractive = true;
                    _info.item.isInteractive = true;



                    // Text Presentation
                    if (_editIcon.item.isActive == true)
                    {
                        _info.text.offset = new UnityEngine.Vector3(- msUtility.CalculateHeightRow(0) / 3 - _editIcon.item.size.x, 0.0f);
                    }
                    else
                    {
                        _info.text.offset = new UnityEngine.Vector3(- msUtility.CalculateHeightRow(0) / 3, 0.0f);
                    }
                    _info.text.overflow = false;

                    if (_baseItem.boldText == true) _info.text.fontStyle = UnityEngine.FontStyle.Bold;
                    else _info.text.fontStyle = UnityEngine.FontStyle.Normal;
                    _info.text.Update();

                    _info.item.isInteractive = true;

                    // Text Overflow
                    List<float> List = new List<float>();
                    List.Add(_info.item.size.x);
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(List, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    // EditIcon Size
                    _editIcon.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _editIcon.item.transform.localPosition = new UnityEngine.Vector3(_baseItem.item.size.x - _editIcon.item.size.x, -(_baseItem.item.size.y - _editIcon.item.size.y) / 2f, -0.01f);
                    _editIcon.item.mesh.scale = msUtility.CalculateScale(_editIcon.item.size, 0.6f);
                    _editIcon.item.mesh.Update();
                    _editIcon.Update();

                    _baseItem.item.isInteractive = _isTimerMode;
                    _info.item.isInteractive = _isTimerMode;

                    UnityEngine.Vector3 eParentSize = _baseItem.item.size;

                    // Info FontSize Size
                    if (_isInMapTemplate == true)
                    {
                        _info.text.isV2 = true;
                        _info.text.fontSize = 300;
                        _info.text.characterSize = _textScaleFactor <= 0 ? 0.001f : _textScaleFactor;
                    }
                    else
                    {
                        if (_mapHSize > 0 && _textScaleFactor > 0)
                        {
                            _info.text.fontSize = syvelinGui3dSystem.fontSize / 2.5f / (_mapHSize / 768.0f) * (_textScaleFactor >= 1.0f ? _textScaleFactor : 1.0f);
                        }
                        else
                        {
                            _info.text.fontSize = 1;
                        }
                    }

                    // Info Size
                    _info.item.size = new UnityEngine.Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
                    _info.item.transform.localPosition = new UnityEngine.Vector3((_baseItem.item.size.x - _info.item.size.x) / 2.0f, -(_baseItem.item.size.y - _info.item.size.y) / 2.00f, -0.001f);
                    _info.text.anchor = UnityEngine.TextAnchor.UpperLeft;

                    // Text Presentation
                    if (_editIcon.item.isActive == true)
                    {
                        _info.text.offset = new UnityEngine.Vector3(- _editIcon.item.size.x, 0.0f);
                    }
                    else
                    {
                        _info.text.offset = new UnityEngine.Vector3(0.0f, 0.0f);
                    }
                    _info.text.overflow = true;

                    if (_baseItem.boldText == true) _info.text.fontStyle = UnityEngine.FontStyle.Bold;
                    else _info.text.fontStyle = UnityEngine.FontStyle.Normal;
                    _info.text.Update();

                    _info.item.isInteractive = false;

                    // set visual style
                    _baseItem.withoutBackground = true;
                    _baseItem.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    // EditIcon Size
                    _editIcon.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _editIcon.item.transform.localPosition = new UnityEngine.Vector3(_baseItem.item.size.x - _editIcon.item.size.x, -(_baseItem.item.size.y - _editIcon.item.size.y) / 2f, -0.01f);
                    _editIcon.item.mesh.scale = msUtility.CalculateScale(_editIcon.item.size, 0.6f);
                    _editIcon.item.mesh.Update();
                    _editIcon.Update();

                    _baseItem.item.isInteractive = true;
                    _info.item.isInteractive = true;

                    // Info Font Size
                    UnityEngine.Vector3 eParentSize = _baseItem.item.size;

                    if (_baseItem.item.size.x * 0.2f > msUtility.CalculateHeightRow(0) * 0.3f)
                    {
                        var heightLimit = msUtility.CalculateHeightRow(0) * 0.3f;
                    }

                    _info.item.size = new UnityEngine.Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
                    _info.text.fontSize = msUtility.CalculateFontSize(_info.item.size, msUtility.EFontSize.large, 1.0f);
                    _info.item.transform.localPosition = new UnityEngine.Vector3((_baseItem.item.size.x - _info.item.size.x) / 2.0f, -(_baseItem.item.size.y - _info.item.size.y) / 2.00f, -0.001f);

                    _info.text.anchor = UnityEngine.TextAnchor.UpperLeft;


                    _info.text.overflow = false;

                    // Text Presentation
                    if (_editIcon.item.isActive == true)
                    {
                        _info.text.offset = new UnityEngine.Vector3(-_editIcon.item.size.x, 0.0f);
                    }
                    else
                    {
                        _info.text.offset = new UnityEngine.Vector3(0.0f, 0.0f);
                    }

                    if (_baseItem.boldText == true) _info.text.fontStyle = UnityEngine.FontStyle.Bold;
                    else _info.text.fontStyle = UnityEngine.FontStyle.Normal;
                    _info.text.Update();

                    _info.item.isInteractive = false;

                    // set visual style
                    _baseItem.withoutBackground = true;
                    _baseItem.Update();
                }
                break;
        }
        // Color
        if (_isDisable == true)
        {
            _info.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
        }
        else
        {
            _info.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
        }

        if (_isHide == true)
        {
            _info.item.transparency = 1;
        }
        else
        {
            _info.text.transparency = 0;
        }

        _info.text.color = _textColor;
        
        _info.text.Update();

        _baseItem.Update();
    }
    #endregion

    #region PUBLIC_METHODS
    public void SetValue(string newValue)
    {
        _info.text.text = newValue;
        _info.text.Update();
    }

    public string GetValue()
    {
        return _info.text.text;
    }
    #endregion

    #region CO_METHODS
    private void co_Manager()
    {
        if (_isBlinking == true && _isDisable == false && _isHide == false)
        {
            _behaviour.StopAllCoroutines();
            if (_baseItem.item.isActive == true)
            {
                _behaviour.StartCoroutine("coBlink");
            }
        }
        else
        {
            _behaviour.StopAllCoroutines();
            _baseItem.item.transparency = 0.0f;
        }
    }
    #endregion
}

// <summary>
// MONOBEHAVIOUR
// </summary>
public class syvelinGui3dEveIrrigationRowPro : UnityEngine.MonoBehaviour
{
    #region PRIVATE_VARIABLES
    private syvelinGui3dEveIrrigationRowProController _controller = new syvelinGui3dEveIrrigationRowProController();
    #endregion

    #region PUPLIC_VARIABLES
    public syvelinIGui3dEveIrrigationRowProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    #region ONSTART_METHODS
    private void Awake()
    {
        this.useGUILayout = false;
        _controller.onAwake(this);
    }
    #endregion

    #region ONDESTROY_METHODS
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
}

/// <summary>
/// CONTROLLER
/// </summary>
public class syvelinGui3dEveIrrigationRowProController : syvelinIGui3dEveIrrigationRowProController, syvelinIGui3dBaseController
{
    #region PRIVATE_VARIABLES
    private IconModel iconRemoteControl = new IconModel();
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    private syvelinIGui3dButtonProController _irrigationButton;
    private syvelinIGui3dTimingSchedulerProController _timingScheduler = null;

    private syvelinGui3dEveIrrigationRowProEvent _onIrrigationPopUpClick = null;
    private syvelinGui3dEveIrrigationRowProEvent _onIrrigationPopUpClose = null;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
    private syvelinGui3dEveRowChildComponentProEvent _onAddRowClickedCallback = null;
    private bool _isDisable = false;
    private bool _isHide = false;
    private bool _isTimerMode = false;
    private float _zHeight = 0;
    #endregion

    #region PUBLIC_VARIABLES
    public syvelinGui3dEveIrrigationRowProEvent onIrrigationPopUpClick
    {
        get { return _onIrrigationPopUpClick; }
        set { _onIrrigationPopUpClick = value; }
    }
    public syvelinGui3dEveIrrigationRowProEvent onIrrigationPopUpClose
    {
        get { return _onIrrigationPopUpClose; }
        set { _onIrrigationPopUpClose = value; }
    }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    public syvelinGui3dEveRowChildComponentProEvent onAddRowClickedCallback
    {
        get { return _onAddRowClickedCallback; }
        set { _onAddRowClickedCallback = value; }
    }
    public List<syvelinIGui3dBaseController> garderRows
    {
        get
        {
            if (_timingScheduler != null)
                return _timingScheduler.GetItems();
            return null;
        }
    }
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
    public bool isDisable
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
    public bool isHide
    {
        get { return _isHide; }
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
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set
        {
            _isTimerMode = value;
        }
    }
    #endregion

    #region INTERFACE_METHODS
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }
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
    #endregion

    #region PUBLIC_METHODS
    public void Update()
    {
        update_presentation();
    }
    #endregion

    #region MONOBEHAVIOUR_REPLACMENT_METHODS
    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        // Information
        _baseItem.text.anchor = UnityEngine.TextAnchor.MiddleLeft;

        // Back
        _baseItem.item.mesh.textureSize = new UnityEngine.Vector2(1.0f, 2.0f);

        // Button
        UnityEngine.Vector3 eVector = new UnityEngine.Vector3(0, 0, -0.001f);

        _irrigationButton = syvelin.Unity.Gui.System.CreateButton();
        _irrigationButton.item.name = "_irrigationButton";
        _irrigationButton.item.transform.parent = _baseItem.item.transform;
        _irrigationButton.text.text = "";
        _irrigationButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
        _irrigationButton.item.mesh.color = UnityEngine.Color.white;
        _irrigationButton.onGfxStateCallback = (sender, eState) => { };
        _irrigationButton.onClickedCallback += (sender) =>
        {
            if (_isTimerMode == false)
            {
                OpenTimingScheduler();

                if (this._onIrrigationPopUpClick != null)
                {
                    this._onIrrigationPopUpClick(this);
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
        if (_isHide == true)
        {
            _irrigationButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _irrigationButton.item.mesh.isTrasparent = false;
        }


        if (_isDisable == true)
        {
            _irrigationButton.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
            _irrigationButton.item.isInteractive = false;
        }
        else
        {
            _irrigationButton.item.transparency = _baseItem.item.transparency;
            _irrigationButton.item.isInteractive = true;
        }

        _zHeight = eVector.z;
    }

    public void onDestroy()
    {
        if (this._timingScheduler != null)
            UnityEngine.Object.Destroy(this._timingScheduler.item.gameObject);

        this._timingScheduler = null;

        _baseItem.onDestroy();
    }
    #endregion

    #region OBSERVER_EVENTS
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(UnityEngine.GameObject oObj, int previousLayer)
    {
        _irrigationButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        if (_isDisable == true)
        {
            _irrigationButton.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            _irrigationButton.item.transparency = transparency;
        }
    }
    #endregion

    #region PRIVATE_METHODS
    private void update_presentation()
    {
        syvelinGui3dItem.EVisualStyle m_eVisualStyle = _baseItem.item.eVisualStyle;

        switch (m_eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    // Parent size
                    UnityEngine.Vector3 eParentSize = _baseItem.item.size;

                    // Button Size
                    _irrigationButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _irrigationButton.item.gameObject.transform.localPosition = new UnityEngine.Vector3(eParentSize.x - _irrigationButton.item.size.x, -eParentSize.y / 2.0f + _irrigationButton.item.size.y / 2.0f, -0.001f);
                    _irrigationButton.item.mesh.scale = msUtility.CalculateScale(_irrigationButton.item.size, 0.75f);
                    _irrigationButton.item.mesh.Update();

                    // Text Overflow
                    List<float> List = new List<float>();
                    List.Add(_baseItem.text.offset.x);
                    List.Add(_irrigationButton.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(List, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    // Parent size
                    UnityEngine.Vector3 eParentSize = _baseItem.item.size;

                    // Button Size
                    _irrigationButton.item.size = eParentSize;
                    _irrigationButton.item.gameObject.transform.localPosition = new UnityEngine.Vector3((_baseItem.item.size.x - _irrigationButton.item.size.x) / 2.0f, -(eParentSize.y - _irrigationButton.item.size.y) / 2.0f, -0.001f);
                    _irrigationButton.item.mesh.scale = msUtility.CalculateScale(_irrigationButton.item.size, 0.75f);
                    _irrigationButton.item.mesh.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    // Parent size
                    UnityEngine.Vector3 eParentSize = _baseItem.item.size;

                    // Button Size
                    _irrigationButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _irrigationButton.item.gameObject.transform.localPosition = new UnityEngine.Vector3(eParentSize.x - _irrigationButton.item.size.x, -eParentSize.y / 2.0f + _irrigationButton.item.size.y / 2.0f, -0.001f);
                    _irrigationButton.item.mesh.scale = msUtility.CalculateScale(_irrigationButton.item.size, 0.75f);
                    _irrigationButton.item.mesh.Update();

                    // Text Overflow
                    List<float> List = new List<float>();
                    List.Add(_baseItem.text.offset.x);
                    List.Add(_irrigationButton.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(List, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;
        }

        // Timing Scheduler
        if (this._timingScheduler != null)
        {
            this._timingScheduler.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
            this._timingScheduler.item.AlignToScreen(msScreen.AlignmentMode);

            if (this._baseItem.isMapStyle == true)
            {
                this._timingScheduler.item.transform.position = new UnityEngine.Vector3(this._timingScheduler.item.transform.position.x,
                    this._timingScheduler.item.transform.position.y, -1.0f);

            }
            else
            {
                this._timingScheduler.item.transform.position = new UnityEngine.Vector3(this._timingScheduler.item.transform.position.x,
                    this._timingScheduler.item.transform.position.y, this._baseItem.item.transform.position.z - 1.0f);
            }
        }

        if (_isHide == true)
        {
            _irrigationButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _irrigationButton.item.mesh.isTrasparent = false;
        }

        if (_isDisable == true)
        {
            _irrigationButton.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
            _irrigationButton.item.isInteractive = false;
        }
        else
        {
            _irrigationButton.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
            _irrigationButton.item.isInteractive = true;
        }

        _baseItem.item.eVisualStyle = this.item.eVisualStyle;
        _baseItem.Update();
    }
    #endregion

    #region PUBLIC_METHODS
    public void SetIcon(IconModel icon)
    {
        if (icon != null)
        {
            this.iconRemoteControl = icon;

            _irrigationButton.item.mesh.texture = iconRemoteControl.Icon;
            _irrigationButton.item.mesh.textureSize = iconRemoteControl.IconTextureSize;
            _irrigationButton.item.mesh.textureOffset = iconRemoteControl.IconTextureOffset;
            _irrigationButton.item.mesh.color = iconRemoteControl.IconTextureColor;
            _irrigationButton.text.text = "";
            _irrigationButton.text.Update();
        }
    }

    // Abre timing scheduler
    private void OpenTimingScheduler()
    {
        if (this._timingScheduler != null)
        {
            if (this._onIrrigationPopUpClose != null)
            {
                this._onIrrigationPopUpClose(this);
            }

            UnityEngine.Object.Destroy(this._timingScheduler.item.gameObject);
            this._timingScheduler = null;
        }

        this._timingScheduler = msFactory.CreateTimingScheduler("_timingScheduler");
        this._timingScheduler.item.transparency = _baseItem.item.transparency;
        this._timingScheduler.item.layer = _baseItem.item.layer;
        this._timingScheduler.item.name = "_timingScheduler";
        this._timingScheduler.label = _baseItem.label;
        this._timingScheduler.enableDays = false;
        
        this._timingScheduler.onBackCallback += (aItem) =>
        {
            if (this._onIrrigationPopUpClose != null)
            {
                this._onIrrigationPopUpClose(this);
            }

            UnityEngine.Object.Destroy(this._timingScheduler.item.gameObject);
            this._timingScheduler = null;
        };

        this._timingScheduler.onOptionBarButtonClickedCallback += (scheduler) =>
        {
            if (this._onAddRowClickedCallback != null)
                this._onAddRowClickedCallback();
        };
        


        update_presentation();
    }

    // Adiciona nova linha de gestão de jardim
    public void AddNewGardenRow(syvelinIGui3dRowGardenProController item)
    {
        if (this._timingScheduler == null)
            return;

        if (item != null)
        {
            this._timingScheduler.addItem(item);
        }
    }

    public void RemoveGardenRow(syvelinIGui3dRowGardenProController item)
    {
        if (this._timingScheduler == null)
            return;

        if (item != null)
        {
            this._timingScheduler.removeItem(item);
        }
    }

    public List<GardenModel> GetData()
    {
        var retValue = new List<GardenModel>();

        if(this._timingScheduler != null)
        {
            foreach(syvelinIGui3dRowGardenProController gardenRow in this._timingScheduler.GetItems())
            {
                retValue.Add(gardenRow.GetData());
            }
        }

        return retValue;
    }
    #endregion
}

#endregion

#region Label

public class syvelinGui3dEveLabelPro : UnityEngine.MonoBehaviour
{
    #region PRIVATE_VARIABLES
    private syvelinGui3dEveLabelProController _controller = new syvelinGui3dEveLabelProController();
    #endregion

    #region PUPLIC_VARIABLES
    public syvelinIGui3dEveLabelProController syvelinController
    {
        get { return _controller; }
    }
    #endregion

    #region ONSTART_METHODS
    private void Awake()
    {
        this.useGUILayout = false;
        _controller.onAwake(this);
    }
    #endregion

    #region ONDESTROY_METHODS
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
}

#endregion
