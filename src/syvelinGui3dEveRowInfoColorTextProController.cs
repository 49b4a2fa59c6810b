/*
 * Adds a text label and an edit icon to a GUI row and lays them out for each of the row's three
 * visual styles. It also wraps a second controller in a MonoBehaviour. onAwake builds both
 * children under the row's item and wires the row's screen, size, layer and transparency
 * callbacks, so resizes and screen changes re-run update_presentation. Clicks on the row, the
 * label or the icon reach onClickComponentCallback only while timer mode is on, and the edit icon
 * appears only in timer mode under the EditUI edit mode. SetText and the IsHide, IsDisable and
 * isTimerMode setters all end by re-running the layout, and blinking starts or stops a coroutine
 * named coBlink on the behaviour passed to onAwake.
 */
using System.Collections.Generic;
using UnityEngine;
////////////////////////////////////////////////////////////////////////////////
public class syvelinGui3dEveRowInfoColorTextProController : syvelinIGui3dEveRowInfoColorTextProController
{
  /// <summary>
  /// Owns the row that item, text and the feedback, arrow, hide and disable accessors delegate to;
  /// it is awakened first in onAwake.
  /// </summary>
  private syvelinGui3dEveRowProController  _baseItem=new syvelinGui3dEveRowProController();
  //
  private syvelinIGui3dTextProController   _infoColorText;
  /// <summary>
  /// Edit button; it starts inactive and is switched on only through the isTimerMode setter.
  /// </summary>
  private syvelinIGui3dButtonProController _editIcon;
  private MonoBehaviour                _behaviour;
  private float                        _zHeight;
  /// <summary>
  /// Set by SetText when an explicit font size is given and never cleared in this class; while
  /// true, RowStyle and SummaryStyle stop resetting the label's font size from the row height.
  /// </summary>
  private bool                         _customSize=false;
  //Valor en el cambio del control al usuario
  private syvelinGui3dEveRowInfoColorTextProEvent   _onValueChangeCallback;
  private syvelinGui3dEveRowChildComponentProEvent  _onClickComponentCallback;
  //
  private bool _isBlinking;
  private bool _isHide;
  private bool _isDisable;
  private bool _isTimerMode;
  /// <summary>
  /// Negative means unset, and RowStyle then offsets the label itself; a value of 0 or more becomes
  /// the base text's x offset instead.
  /// </summary>
  private float _textXOffest=-1;
  private float _textScaleFactor=1.0f;//Multiplica el tamaño del texto si es de tipo V1
  private float _mapHSize=768.0f;//Tamaño de la pantalla de presentación del map para calcular un tamaño estándar del texto
  /// <summary>
  /// In IconStyle, true switches the label to isV2 text sized through characterSize instead of the
  /// map-based fontSize formula.
  /// </summary>
  private bool _isInMapTemplate;
  //
  public syvelinGui3dEveRowProController  baseItemRow{ get{return _baseItem;} }
  public syvelinIGui3dItem                item       { get{return _baseItem.item;} }
  public syvelinIGui3dMeshText            text       { get{return _baseItem.text;} }
  public float                        zHeight    { get{return _zHeight;} }
  //
  public bool isFeedbackBarVisible 
  {
    get{ return _baseItem.isFeedbackBarVisible; }
    set{ _baseItem.isFeedbackBarVisible=value; }
  }
  //
  public bool isArrowSubMenuVisible 
  {
    get{ return _baseItem.isArrowSubMenuVisible; }
    set{ _baseItem.isArrowSubMenuVisible=value; }
  }
  //
  public syvelinGui3dEveRowInfoColorTextProEvent onValueChangeCallback
  {
    get{return _onValueChangeCallback;}
    set{_onValueChangeCallback=value;}
  }
  //
  public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
  {
    get{return _onClickComponentCallback;}
    set{_onClickComponentCallback=value;}
  }  
  //
  public syvelinIGui3dTextProController infoText { get{return _infoColorText;} } 
  //
  public float textXOffest 
  {
    get{ return _textXOffest; }
    set{ _textXOffest=value;  }
  }
  //
  public bool isBlinking
  {
    get { return _isBlinking; }
    set 
    {
      _isBlinking=value;
      co_Manager();
    }
  }
  //
  public void Update()
  {
      update_presentation();
  }
  //
  public bool IsHide
  {
      get
      {
        return _isHide;
      }
      set
      {
         if(_isHide!=value)
         {
           _isHide=value;
           this._baseItem.IsHide=value;
           this.update_presentation();
         }
      }    
  }
  //
  public bool IsDisable
  {
      get
      {
        return _isDisable;
      }
      set
      {
         if(_isDisable!=value)
         {
           _isDisable=value;
           this._baseItem.IsDisable=value;
           this.update_presentation();
         }
      }    
  }
  //
  public bool isTimerMode 
  {
    get{return _isTimerMode;}
    set{
      _isTimerMode=value;
      //
      if(msUtility.editMode==EEditMode.EditUI)
      {
        this._editIcon.item.isActive=value;
      }
      else
      {
        this._editIcon.item.isActive=false;
      }
      this.update_presentation();
    }
  }
  //
  public float textScaleFactor
  {
    get{return _textScaleFactor;}
    set{_textScaleFactor= value;}
  }
  //
  public float mapHSize
  {
    get{return _mapHSize;}
    set{_mapHSize=value;}
  }
  //
  public bool isInMapTemplate
  {
    get{return _isInMapTemplate;}
    set{_isInMapTemplate=value;}
  }
  //
  public syvelinIGui3dBaseController component{ get{return _infoColorText;} }
  //
  public void onAwake(MonoBehaviour behaviour)
  {
    _behaviour=behaviour;
    // The base row must be awakened before the subscriptions below, because item returns
    // _baseItem.item.
    _baseItem.onAwake(behaviour);
    ////////////////////////////////////////
    item.onScreenChangedCallback   +=onScreenChanged;
    item.onLayerChangedCallback    +=onLayerChanged;
    item.onSizeChangedCallback     +=onSizeChanged;
    item.onTransparencyCallback    +=onTransparencyChanged;
    //-Para el Texto (Cuidado con este input es compartido con los otros comportamientos)-----------//
    _baseItem.item.selectionCallbacks.onClickedCallback+=delegate(syvelinSelectionManager.SelectionData a)
    {
        // Row clicks are forwarded only in timer mode; outside it this handler does nothing. The
        // label and edit icon handlers below follow the same rule.
        if(_isTimerMode==true)
        {
          if(_onClickComponentCallback!=null)
           {
            _onClickComponentCallback();
           } 
        }
    };
    //------------------------------------------------//
    var colorZOffset=new Vector3(0,0,-0.001f);
    _infoColorText=syvelin.Unity.Gui.System.CreateText();
    _infoColorText.item.name="_infoColorText";
    _infoColorText.text.text="textInfoColor";
    // Color.clear has zero alpha, so the label's mesh is invisible and only its text, coloured
    // from the skin, shows.
    _infoColorText.item.mesh.color=Color.clear;
    _infoColorText.text.color=syvelinGui3dSystem.skin.textColor;
    _infoColorText.item.transform.parent=_baseItem.item.transform;
    // Right anchoring is also reapplied in RowStyle; IconStyle and SummaryStyle switch it to
    // MiddleLeft.
    _infoColorText.text.anchor=TextAnchor.MiddleRight;
    _infoColorText.Update();
    //-Para el Texto-----------------------------//
    _infoColorText.item.selectionCallbacks.onClickedCallback+=delegate(syvelinSelectionManager.SelectionData a)
    {
        if(_isTimerMode==true)
        {
          if(_onClickComponentCallback!=null)
           {
            _onClickComponentCallback();
           } 
        }
    };
    //-//
    _editIcon=syvelin.Unity.Gui.System.CreateButton();
    _editIcon.item.name="_editIcon";
    _editIcon.text.text="";
    _editIcon.item.mesh.color=Color.white;
    _editIcon.onGfxStateCallback+=delegate(syvelinIGui3dButtonProController a,syvelinGui3dButtonProController.EGfxState b){};
    _editIcon.item.mesh.texture=syvelin.Unity.Gui.System.skin.icons.texture;
    // The skin returns the icon's atlas rectangle as x,y size and z,w offset, which the mesh lines
    // below unpack.
    var auxIcon=syvelin.Unity.Gui.System.skin.icons.Get("edit");
    _editIcon.item.mesh.textureSize=new Vector2(auxIcon.x,auxIcon.y);
    _editIcon.item.mesh.textureOffset=new Vector2(auxIcon.z,auxIcon.w);
    _editIcon.item.transform.parent=_baseItem.item.transform;    
    _editIcon.text.Update();
    // Hidden until the isTimerMode setter enables it in EditUI mode.
    _editIcon.item.isActive=false;
    //
    _editIcon.item.selectionCallbacks.onClickedCallback+=delegate(syvelinSelectionManager.SelectionData oData)
    {
        if(_isTimerMode==true)
        {
          if(_onClickComponentCallback!=null)
           {
            _onClickComponentCallback();
           } 
        }
    };
    
    // Reports the -0.001 z offset used for the label; the edit icon is placed at z -0.01.
    _zHeight=colorZOffset.z;
  }
  //
  public void onDestroy()
  {
    _baseItem.onDestroy();
  }
  //
  private void onScreenChanged(float w,float h)
  {
     this.update_presentation();
  }
  //
  private void onLayerChanged(GameObject oObj,int previousLayer)
  {
    // Copies the row's new layer to both children in one chained assignment.
    _editIcon.item.layer=_infoColorText.item.layer= oObj.layer;
  }
  //
  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize,Vector3 previousSize)
  {
    this.update_presentation();
  }
  //--------------------------------------------------------------------------//
  private void onTransparencyChanged(float transparency)
  {
    if(_isDisable==true)
    {
      // Both children fade by the same rule; with row transparency 0 and disableFactor 0.6 they
      // get 1-1*0.4 = 0.6.
      _editIcon.item.transparency=_infoColorText.item.transparency = 1.0f-(1.0f-transparency)* (1.0f-syvelin.Unity.Gui.System.skin.disableFactor);
    }  
    else
    {
      _editIcon.item.transparency=_infoColorText.item.transparency = transparency;  
    }
  }
  //
  private void update_presentation()
  {
      // Every style sizes and places the edit icon the same way and differs in how the label is
      // sized, anchored, offset and made interactive; the disable and hide handling after the
      // switch applies to all styles.
      switch(this.item.eVisualStyle)
      {
        case syvelinGui3dItem.EVisualStyle.RowStyle:     
        {
          //-Icon-Edit----------------------------------------------------------------------------//
          _editIcon.item.size=msUtility.CalculateComponentSize(_baseItem.item.size.x,1);       
          // With a row 400 by 60 and an icon 40 by 40 the icon goes to x 400-40 = 360 and y
          // -(60-40)/2 = -10, at z -0.01.
          _editIcon.item.transform.localPosition=new Vector3( _baseItem.item.size.x-_editIcon.item.size.x,-(_baseItem.item.size.y-_editIcon.item.size.y)/2,-0.01f);  
          _editIcon.item.mesh.scale=msUtility.CalculateScale(_editIcon.item.size,0.6f);
          _editIcon.item.mesh.Update();  
          _editIcon.Update();  
          //--------------------------------------------------------------------------------------//
          //
          _baseItem.item.isInteractive=true;
          _infoColorText.item.isInteractive=true;
          Vector3 mySize   =_baseItem.item.size;
          //
          _baseItem.overflowScale=Vector3.one*0.5f;
          //
          if(_textXOffest>=0)
          {
             _baseItem.text.offset=new Vector3(_textXOffest,0);
             _baseItem.text.Update();
          }
          else if(_editIcon.item.isActive==true)
          {
            // The label is pulled left by a third of the row height, plus the icon width when the
            // icon shows; with CalculateHeightRow(0) at 60 and an icon 40 wide that is -20-40 =
            // -60.
            _infoColorText.text.offset=new Vector3(-msUtility.CalculateHeightRow(0)/3-_editIcon.item.size.x,0);
          }
          else
          {
            _infoColorText.text.offset=new Vector3(-msUtility.CalculateHeightRow(0)/3,0);
          }
          //
          _baseItem.text.Update();
          //
          if(!_customSize)
          {
             // Skipped once SetText has fixed a custom size; a row height of 60 gives 18. The
             // lines after this give the label the right half of the row: for a row 400 wide it is
             // 200 wide at x 400-200 = 200, with y 0 since its height equals the row's.
             _infoColorText.text.fontSize=msUtility.CalculateHeightRow(0)*0.30f;    
          }
          //
          _infoColorText.item.size=new Vector3(_baseItem.item.size.x/2,_baseItem.item.size.y);
          //
          _infoColorText.item.transform.localPosition=new Vector3(_baseItem.item.size.x-_infoColorText.item.size.x,-(_baseItem.item.size.y-_infoColorText.item.size.y)/2,-0.001f);
          //-Ojo se chinga si no lo actualizamos dos vesces-//
          _infoColorText.text.overflow=false;
          _infoColorText.text.anchor=TextAnchor.MiddleRight;
          // Bold follows the base row's boldText flag, so both texts share a weight.
          if(_baseItem.boldText==true)
          {
            _infoColorText.text.fontStyle=FontStyle.Bold;
          }
          else
          {
            _infoColorText.text.fontStyle=FontStyle.Normal;
          }
          
          _infoColorText.text.Update();
         //------------------------------------------------------------//
          //
          List<float> overflow=new List<float>();
          // The base text's x offset and the label width go to TextOverFlowScale with the row
          // width; the result becomes overflowScale and has to be computed after the label size
          // above.
          overflow.Add(_baseItem.text.offset.x);
          overflow.Add(_infoColorText.item.size.x);

          _baseItem.overflowScale=msUtility.TextOverFlowScale(overflow,_baseItem.item.size.x);
          _baseItem.text.Update();
        }
        break;

        case syvelinGui3dItem.EVisualStyle.IconStyle:
        {
          //-Icon-Edit----------------------------------------------------------------------------//
          _editIcon.item.size=msUtility.CalculateComponentSize(_baseItem.item.size.x,1);       
          _editIcon.item.transform.localPosition=new Vector3( _baseItem.item.size.x-_editIcon.item.size.x,-(_baseItem.item.size.y-_editIcon.item.size.y)/2,-0.01f);  
          _editIcon.item.mesh.scale=msUtility.CalculateScale(_editIcon.item.size,0.6f);
          _editIcon.item.mesh.Update();  
          _editIcon.Update();  
          //--------------------------------------------------------------------------------------//
          //
          _baseItem.item.isInteractive=this._isTimerMode;
          _infoColorText.item.isInteractive=this._isTimerMode;
          Vector3 mySize=_baseItem.item.size;
          // Set here and in SummaryStyle; nothing in this class sets it back to false.
          _baseItem.withoutBackground=true;
          //-//
          _infoColorText.item.size=new Vector3(_baseItem.item.size.x,_baseItem.item.size.y);        
          //
          _infoColorText.item.transform.localPosition=new Vector3((_baseItem.item.size.x-_infoColorText.item.size.x)/2,-(_baseItem.item.size.y-_infoColorText.item.size.y)/2,-0.001f);
          //-Icon-Edit--------------------------- //-20/10/2016-
          if(_editIcon.item.isActive==true)
          {
            // The label fills the row at local x 0, and its text is pulled left by the icon width
            // while the icon shows.
            _infoColorText.text.offset=new Vector3(-_editIcon.item.size.x,0);
          }
          else
          {
            _infoColorText.text.offset=new Vector3(0,0);
          }
          //-------------------------------------//
          //-//
          _infoColorText.text.anchor=TextAnchor.MiddleLeft;
          //-Ojo se chinga si no lo actualizamos dos vesces-//
          _infoColorText.text.overflow=true;
          if(_baseItem.boldText==true)
          {
            _infoColorText.text.fontStyle=FontStyle.Bold;
          }
          else
          {
            _infoColorText.text.fontStyle=FontStyle.Normal;
          }
          //-//
          if(_isInMapTemplate==true)
          {
            // Map templates use isV2 text with a fixed fontSize of 300 and scale through
            // characterSize; a non-positive scale factor is replaced by 0.001.
            _infoColorText.text.isV2=true;
            _infoColorText.text.fontSize=300;
            _infoColorText.text.characterSize=_textScaleFactor>0?_textScaleFactor:0.001f;
          }
          else  if(_mapHSize>0 && _textScaleFactor>0)
          {
              //Estos calculos son para controlar el texto como en un mapa de V1
             _infoColorText.text.fontSize=syvelinGui3dSystem.fontSize/2.5f/(_mapHSize/768f)  *(_textScaleFactor>=1.0f?_textScaleFactor:1.0f);            
          }
          else
          {
            // Reached when mapHSize or textScaleFactor is not positive, so the formula above never
            // divides by a zero map height. That formula divides the system font size by 2.5 and
            // by mapHSize/768, then multiplies by the scale factor floored at 1: size 40, mapHSize
            // 1536 and factor 1.5 give 40/2.5/2*1.5 = 12.
            _infoColorText.text.fontSize=1;
          }
          _infoColorText.text.Update();
          ////
        }
        break;

        case syvelinGui3dItem.EVisualStyle.SummaryStyle:
        {
          //-Icon-Edit----------------------------------------------------------------------------//
          _editIcon.item.size=msUtility.CalculateComponentSize(_baseItem.item.size.x,1);       
          _editIcon.item.transform.localPosition=new Vector3( _baseItem.item.size.x-_editIcon.item.size.x,-(_baseItem.item.size.y-_editIcon.item.size.y)/2,-0.01f);  
          _editIcon.item.mesh.scale=msUtility.CalculateScale(_editIcon.item.size,0.6f);
          _editIcon.item.mesh.Update();  
          _editIcon.Update();  
          //--------------------------------------------------------------------------------------//
          //
          _baseItem.item.isInteractive=true;
          _infoColorText.item.isInteractive=true;
          Vector3 mySize   =_baseItem.item.size;
          _baseItem.withoutBackground=true;
          //-//
          //-Ajusta el tamaño del texto, cuando se desea tener uno personalizado--//
          if(_customSize==false)
          {
             // Sized from the row height unless SetText has fixed a custom size.
             _infoColorText.text.fontSize=msUtility.CalculateHeightRow(0)*0.30f;  
             _infoColorText.text.Update();  
              
          }
          //--------------------------
          _infoColorText.item.size=new Vector3(_baseItem.item.size.x,_baseItem.item.size.y);        
          //
          _infoColorText.item.transform.localPosition=new Vector3((_baseItem.item.size.x-_infoColorText.item.size.x)/2,-(_baseItem.item.size.y-_infoColorText.item.size.y)/2,-0.001f);
          //--------------------------- //-20/10/2016-
          //-Esto beneficia si hay dos iconos para cuadrar el texto que queda enmedio, y no junto al icono de Unit-//
          if(_editIcon.item.isActive==true)
          {
            // The label fills the row, and its text is pulled left by the icon width while the
            // icon shows.
            _infoColorText.text.offset=new Vector3(-_editIcon.item.size.x,0);
          }
          else
          {
            _infoColorText.text.offset=new Vector3(0,0);
          }
          //----------------------------//
          //-//
          _infoColorText.text.anchor=TextAnchor.MiddleLeft;
          //-Ojo se chinga si no lo actualizamos dos vesces-//
          _infoColorText.text.overflow=false;
          if(_baseItem.boldText==true)
          {
            _infoColorText.text.fontStyle=FontStyle.Bold;
          }
          else
          {
            _infoColorText.text.fontStyle=FontStyle.Normal;
          }
          
          _infoColorText.text.Update();
         //------------------------------------------------------------//
        }
        break;
      }
      //
      if(_isDisable==true)
      {
        // Same disable rule as onTransparencyChanged, reapplied from the row's current
        // transparency; the edit icon is not touched here.
        this._infoColorText.item.transparency=1-(1-_baseItem.item.transparency)* (1.0f-syvelin.Unity.Gui.System.skin.disableFactor);
        this._baseItem.IsDisable=_isDisable;
      }
      else
      {
        //
        this._infoColorText.item.transparency=_baseItem.item.transparency;  
        this._baseItem.IsDisable=_isDisable;
        //
      }      
      //
      //-20/10/2016-//
      if(_isHide==true)
      {
        // Hiding does not deactivate the label; it overrides the value set above with transparency
        // 1.
        this._infoColorText.item.transparency=1;
      }

      // Updated last so the row redraws with the offsets, overflowScale and disable state set
      // above.
      this._baseItem.Update();      
  }
  //
  public void SetColor(Color newColor)
  {
      // Recolours the label's text, not its mesh, and refreshes it at once.
      _infoColorText.text.color=newColor;
      _infoColorText.text.Update();
  }
  //
  public void SetText(string newText, float fontText=-1)
  {
      // -1 means keep the current size. Any other value sets both texts, marks the base row's font
      // as custom and sets _customSize, so later layouts keep that size; SetText("05:00", 24)
      // gives both texts size 24.
      if(fontText!=-1)
      {
          _baseItem.customFont=true;
          _customSize=true;//20/05/15
          _infoColorText.text.fontSize=fontText;
          _baseItem.text.fontSize=fontText;          
          _infoColorText.text.Update();
          _baseItem.text.Update();
      }
      _infoColorText.text.text=newText;
      _infoColorText.text.Update();   
      // Re-laying out applies the current style's anchor, offset and font settings to the new
      // text.
      this.update_presentation();
  }
  //
  void co_Manager()
  {
      // Blinks only while requested, enabled and visible; StopAllCoroutines also stops any other
      // coroutine running on _behaviour.
      if(_isBlinking==true  && _isDisable==false && _isHide==false)
      { 
          _behaviour.StopAllCoroutines();
          if(_baseItem.item.isActive==true)
          {
              _behaviour.StartCoroutine("coBlink");
          }
      }
      else
      {
          _behaviour.StopAllCoroutines();
          // When blinking stops, the row item's transparency is reset to 0.
          _baseItem.item.transparency=0.0f;
      }
  }
  //
}
//
public class syvelinGui3dEveInputTextPro : MonoBehaviour
{
  syvelinGui3dEveInputTextProController _controller=new syvelinGui3dEveInputTextProController();
  //
  public syvelinIGui3dEveInputTextProController syvelinController{ get{return _controller;} }
  //
  private void Awake() 
  {
     // Forwards Unity's Awake to the controller after switching off the OnGUI layout pass;
     // OnDestroy below forwards teardown the same way.
     this.useGUILayout=false;
     _controller.onAwake(this);
  }
  //
  private void OnDestroy() 
  {
      _controller.onDestroy();
  }
}
