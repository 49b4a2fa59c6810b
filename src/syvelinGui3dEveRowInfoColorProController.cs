/*
 * Adds a small square button to a GUI row and keeps it laid out, tinted and faded in step with the
 * row. It also holds the MonoBehaviour that drives blinking for the text variant of the row. The
 * controller wraps a syvelinGui3dEveRowProController. onAwake creates the button as a child of the
 * row's item and subscribes to the row item's screen, layer, size and transparency callbacks,
 * which lead either into update_presentation or into a direct copy of the value. Blinking is a
 * Unity coroutine named coBlink, started and stopped through the MonoBehaviour handed to onAwake.
 * The MonoBehaviour forwards Awake and OnDestroy to its controller and re-checks blinking in
 * OnEnable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
////////////////////////////////////////////////////////////////////////////////
public class syvelinGui3dEveRowInfoColorProController : syvelinIGui3dEveRowInfoColorProController
{
  /// <summary>
  /// Owns the underlying row; item, text and the feedback, arrow, hide and disable flags all
  /// delegate to it, so it has to be awakened before anything reads item.
  /// </summary>
  private syvelinGui3dEveRowProController _baseItem=new syvelinGui3dEveRowProController();
  /// <summary>
  /// Starts as an empty IconModel rather than null, so SetValue applies its fields even before
  /// SetIcon is called; only SetIcon(null) makes SetValue do nothing.
  /// </summary>
  private IconModel                    _iconInfoColor=new IconModel();
  /// <summary>
  /// The square button drawn beside the row text; it stays null until onAwake runs, so every layout
  /// method and setter that touches it needs onAwake to have been called first.
  /// </summary>
  private syvelinIGui3dButtonProController _infoColor;
  private MonoBehaviour                _behaviour;
  private float                        _zHeight;
  /// <summary>
  /// Passed to msUtility.CalculateScale with the button size to get the icon mesh scale in
  /// RowStyle; SetIcon replaces it.
  /// </summary>
  private float                        _customScale=0.75f;
  private bool                         _isBlinking;
  private float                        _textScaleFactor=1.0f;//Multiplica el tamaño del texto si es de tipo V1
  private float                        _mapHSize=768.0f;//Tamaño de la pantalla de presentación del map para calcular un tamaño estándar del texto

  //Valor en el cambio del control al usuario
  private syvelinGui3dEveRowInfoColorProEvent      _onValueChangeCallback;
  private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
  //
  private bool _isHide;
  private bool _isDisable;
  private bool _isTimerMode;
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
  public bool isBlinking
  {
    get { return _isBlinking; }
    set 
    {
      // The flag is stored before co_Manager runs because co_Manager reads _isBlinking to choose
      // between starting and stopping the coroutine.
      _isBlinking=value;
      co_Manager();
    }
  }
  //
  public syvelinGui3dEveRowInfoColorProEvent onValueChangeCallback
  {
    get{return _onValueChangeCallback;}
    set{_onValueChangeCallback=value;}
  }
  public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
  {
    get{return _onClickComponentCallback;}
    set{_onClickComponentCallback=value;}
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
       // Only a real change is pushed down to the base row and re-laid out; setting the same value
       // again does nothing, and hiding does not re-run co_Manager, which is re-evaluated only
       // from the isBlinking setter.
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
    set{_isTimerMode=value;}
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
  public syvelinIGui3dBaseController component{ get{return _infoColor;} }
  //
  public void onAwake(MonoBehaviour behaviour)
  {
    // The behaviour is kept so co_Manager can start and stop coroutines on it; _baseItem.onAwake
    // must run before the subscriptions below because item returns _baseItem.item.
    _behaviour=behaviour;
    _baseItem.onAwake(behaviour);
    ////////////////////////////////////////
    item.onScreenChangedCallback   +=onScreenChanged;
    item.onLayerChangedCallback    +=onLayerChanged;
    item.onSizeChangedCallback     +=onSizeChanged;
    item.onTransparencyCallback    +=onTransparencyChanged;
    //-Il Color--------------------------------------------------------------//
    Vector3 colorZOffset=new Vector3(0,0,-0.001f);
    _infoColor=syvelin.Unity.Gui.System.CreateButton();
    _infoColor.item.name="_infoColor";
    // Parenting to the row's transform makes the button move with the row, and the localPosition
    // set in update_presentation is relative to the row.
    _infoColor.item.transform.parent=_baseItem.item.transform;
    //----------------------------------------------------------------------//
    _infoColor.item.mesh.texture=syvelin.Unity.Gui.System.skin.eveIcons.texture;
    // An empty handler is attached to onGfxStateCallback, so graphic-state changes of the button
    // cause no extra work here.
    _infoColor.onGfxStateCallback+=delegate(syvelinIGui3dButtonProController a,syvelinGui3dButtonProController.EGfxState b){};
    //-Use std Icon---------------------------------------------------------//
    Vector4 so=syvelin.Unity.Gui.System.skin.eveIcons.Get("square");
    _infoColor.item.mesh.textureSize  =new Vector2(so.x,so.y);
    _infoColor.item.mesh.textureOffset=new Vector2(so.z,so.w);
    _infoColor.item.mesh.color        =Color.white;
    //-----------------------------------------------------------------------//
    _infoColor.text.text="";
    _infoColor.text.Update();
    //------------------------------------------------------------//
    _infoColor.Update();
    //------------------------------------------------------------//
    _infoColor.onClickedCallback+=delegate(syvelinIGui3dButtonProController sender)
    {
      if(_onClickComponentCallback!=null)
      {
        _onClickComponentCallback();
      }  
    };
    //-Store----------------------------//
    _zHeight=colorZOffset.z;
    ////////////////////////////////////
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
    // Keeps the button on the same GameObject layer as the row whenever the row's layer changes.
    _infoColor.item.layer=oObj.layer;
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
      // While disabled, the opacity is scaled by the skin's disable factor. For example, row
      // transparency 0 with disableFactor 0.6 gives 1-(1-0)*(1-0.6) = 0.6.
      _infoColor.item.transparency= 1.0f - (1.0f-transparency)* (1.0f-syvelin.Unity.Gui.System.skin.disableFactor);
    }  
    else
    {
      _infoColor.item.transparency=transparency;  
    }
  }
  //
  private void update_presentation()
  {
      // Layout depends on the row's visual style; SummaryStyle leaves the button's size and
      // position as they were, but the visibility and transparency steps after the switch still
      // run.
      switch(this.item.eVisualStyle)
      {
        case syvelinGui3dItem.EVisualStyle.RowStyle:    
        {
          Vector3 size   =this._baseItem.item.size;
          Vector3 position=this._infoColor.item.transform.localPosition;
          //-------//       
          //Calculamos el tamaño del control
          _infoColor.item.size=msUtility.CalculateComponentSize(_baseItem.item.size.x,1);
          //-------------------------------------//
          _infoColor.item.transform.localPosition=new Vector3(size.x-_infoColor.item.size.x,-size.y/2+_infoColor.item.size.y/2,-0.001f);
          _infoColor.item.mesh.scale=msUtility.CalculateScale(_infoColor.item.size,_customScale);
          _infoColor.item.mesh.Update();
          //------------------------------------------------------------//
          _infoColor.Update();
          //
          List<float> overflow=new List<float>();
          overflow.Add(_baseItem.text.offset.x);
          overflow.Add(_infoColor.item.size.x);

          _baseItem.overflowScale=msUtility.TextOverFlowScale(overflow,_baseItem.item.size.x);
          _baseItem.text.Update();
        }
        break;

        case syvelinGui3dItem.EVisualStyle.IconStyle:
        {
          Vector3 size=this._baseItem.item.size;
          Vector3 position=this._infoColor.item.transform.localPosition;
          //-------//
          //Calculamos el tamaño del control
          _infoColor.item.size=new Vector3(this._baseItem.item.size.x,_baseItem.item.size.y);
          //-------------------------------------// 
          _infoColor.item.transform.localPosition=new Vector3(0,-size.y/2+_infoColor.item.size.y/2,-0.001f);  
          //------------------------------------------------------------//
          _infoColor.Update();
          //------------------------------------------------------------//
        }
        break;
        
        case syvelinGui3dItem.EVisualStyle.SummaryStyle:
        {
        }  
        break;
      }
      // Visibility is reapplied on every layout pass, so a hidden row's button stays inactive even
      // after a size or screen change.
      this._infoColor.item.isActive=!_isHide;
      //-------------//
      if(_isDisable==true)
      {
        //
        this._infoColor.item.transparency=1 - (1-_baseItem.item.transparency)* (1.0f-syvelin.Unity.Gui.System.skin.disableFactor);
        this._baseItem.IsDisable=_isDisable;    
        //
      }
      else
      {
        //
        this._infoColor.item.transparency=_baseItem.item.transparency;  
        this._baseItem.IsDisable=_isDisable;
        //
      }
      _baseItem.item.eVisualStyle=item.eVisualStyle;
      // The base row is updated last so it redraws with the overflowScale and disable state set
      // above.
      _baseItem.Update();
  }
  //
  public void SetColor(Color newColor)
  {
      // Tints only the button's mesh; texture, size and offset are left as they are.
      _infoColor.item.mesh.color=newColor;
  }
  //
  public void SetIcon(IconModel icon, float customScale=0.75f)
  {
      // The icon is stored even when null, which makes later SetValue calls do nothing; a null
      // icon keeps the current texture but still applies customScale and re-lays out.
      _iconInfoColor=icon;
      if(icon!=null)
      {
          _infoColor.item.mesh.texture=_iconInfoColor.Icon;
          _infoColor.item.mesh.textureSize=_iconInfoColor.IconTextureSize;
          _infoColor.item.mesh.textureOffset=_iconInfoColor.IconTextureOffset;
          _infoColor.item.mesh.color =_iconInfoColor.IconTextureColor;
          _infoColor.Update();  
      }

      _customScale=customScale;
      this.update_presentation();   
  }
  //
  public void SetValue(int value )
  {
      if(_iconInfoColor!=null)
      {
          // 0 shows the normal icon and 1 the selected one; any other value leaves the button
          // unchanged.
          if(value==0)
          {

              _infoColor.item.mesh.texture=_iconInfoColor.Icon;
              _infoColor.item.mesh.textureSize=_iconInfoColor.IconTextureSize;
              _infoColor.item.mesh.textureOffset=_iconInfoColor.IconTextureOffset;
              _infoColor.item.mesh.color =_iconInfoColor.IconTextureColor;
              _infoColor.Update();  

          }
          else if(value==1)
          {

              _infoColor.item.mesh.texture=_iconInfoColor.IconSelected;
              _infoColor.item.mesh.textureSize=_iconInfoColor.IconSelectedTextureSize;
              _infoColor.item.mesh.textureOffset=_iconInfoColor.IconSelectedTextureOffset;
              _infoColor.item.mesh.color =_iconInfoColor.IconSelectedTextureColor;
              _infoColor.Update();  

          }

      }

  }
  //
  void co_Manager()
  {
      // The coroutine runs only while blinking is requested and the row is neither disabled nor
      // hidden; StopAllCoroutines first clears an earlier blink so just one runs, but it also
      // stops every other coroutine on the same behaviour.
      if(_isBlinking==true && _isDisable==false && _isHide==false)
      {   
          _behaviour.StopAllCoroutines();
          // StartCoroutine by name runs a coroutine method called coBlink on _behaviour; nothing
          // starts while the row item is inactive.
          if(_baseItem.item.isActive==true)
          {
              _behaviour.StartCoroutine("coBlink");
          }
      }
      else
      {
          _behaviour.StopAllCoroutines();
          // When blinking stops, the row item's transparency is set to 0 so it does not keep the
          // blink's last value.
          _baseItem.item.transparency=0.0f;
      }
  }
}
//
public class syvelinGui3dEveRowInfoColorTextPro : MonoBehaviour
{
  private syvelinGui3dEveRowInfoColorTextProController _controller=new syvelinGui3dEveRowInfoColorTextProController();
  //
  public syvelinIGui3dEveRowInfoColorTextProController syvelinController{ get{return _controller;} }
  //
  private void Awake() 
  {
     // useGUILayout false makes Unity skip the OnGUI layout pass for this behaviour; the
     // controller is then awakened with this behaviour, which is where its coBlink coroutine will
     // run.
     this.useGUILayout=false;
     _controller.onAwake(this);
  }
  //
  private void OnDestroy() 
  {
      _controller.onDestroy();
  }

  //
  void OnEnable()
  {
      // Unity stops a behaviour's coroutines when its GameObject is deactivated, so enabling
      // re-checks the controller and restarts coBlink under the same conditions co_Manager uses.
      if(_controller.isBlinking==true && _controller.IsDisable==false && _controller.IsHide==false)
      {
        StopAllCoroutines();
        StartCoroutine("coBlink");
      }
      else
      {
        StopAllCoroutines();
      }
  }
  //
  
  System.Collections.IEnumerator coBlink()
  { 
      // Each pass sets the transparency for the current second and then waits until the next whole
      // second, so the loop ends only when the coroutine is stopped.
      while(true)
      {
          DateTime now      = DateTime.Now;
          // Dropping the milliseconds and adding one second gives the next whole-second boundary:
          // at 12:00:04.300 it is 12:00:05, odd, so transparency becomes 0 and the wait is 0.7 s;
          // the next pass lands just after 12:00:05, targets 12:00:06, even, and sets 1, so the
          // value flips once per second in step with the clock.
          DateTime halfSecond = new DateTime(now.Year,now.Month,now.Day,now.Hour,now.Minute,now.Second);
          halfSecond = halfSecond.AddSeconds(1);   
          if(halfSecond.Second%2==0 )
          {
              // In RowStyle only the child component blinks; in the other styles the whole row
              // item does.
              if(_controller.item.eVisualStyle!=syvelinGui3dItem.EVisualStyle.RowStyle)
              {
                  _controller.item.transparency=1.0f;
              }
              else
              {
                  _controller.component.item.transparency=1.0f;
              }
          }
          else
          {
              if(_controller.item.eVisualStyle!=syvelinGui3dItem.EVisualStyle.RowStyle)
              {
                  _controller.item.transparency=0.0f;
              }
              else
              {
                  _controller.component.item.transparency=0.0f;
              } 
          }
          float duration=(float)(halfSecond-now).TotalSeconds;
          yield return new WaitForSeconds(duration);
      } 
  } 
}
