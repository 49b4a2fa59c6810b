/*
 * Binds a dimmer node, which has a power value and an intensity value, to a widget row with a
 * switch and a slider. The constructor sets the row's timer mode from the global edit mode and
 * follows later mode changes. Only when the node has both power and intensity does it copy the
 * slider settings and initial states to the row, and connect the row's switch and slider events so
 * they write power and intensity back into the node. Node value changes come back through
 * onValueChangeCallback, where Scene changes refresh the row and Model changes are sent through
 * the Eve client. Destroy unhooks the node events and drops the references.
 */
using UnityEngine;
using syvelin;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;


/// <summary>
/// 
/// <remarks>
/// The widgetDimmerMVController is a class that controls the interaction between the Dimmer model and the view. 
/// It is responsible for updating the view when the model changes and handling user input.
/// </remarks>
/// 
/// <list type="bullet">
/// 
/// <item> The Dimmer _node is a field that represents a dimmer node in the scene graph.</item>
/// 
/// <item> The Eve _eve is a field that represents the Eve client controller.</item>
/// 
/// <item> The WidgetDimmerGfx _baseGfx is a field that represents the GUI 3D pro controller for the dimmer widget.</item>
/// 
/// <item> The msSceneController _msSceneController is a field that represents the msSceneController.</item>
/// 
/// </list>
/// 
/// </summary>
 ///
internal class widgetDimmerMVController : IBaseMVController
{
 
 private syvelin.Eden.SceneGraph.Dimmer _node;
 private syvelin.Eden.IEveClientController _eve;
 private syvelinIGui3dEveRowWidgetDimmerProController _baseGfx;
 private msSceneController _msSceneController;

 public syvelin.Eden.IEveClientController Eve { get { return this._eve; } }
 public syvelinIGui3dEveRowWidgetDimmerProController BaseGfx { get { return this._baseGfx; } }
 
 public syvelinIGui3dBaseController baseGfx { get { return this._baseGfx; } }
 public string referenceID { get { return (this._node != null ? this._node.reference : "-1"); } }
 public syvelin.Eden.SceneGraph.Base nodeBase { get { return this._node; } }

 public widgetDimmerMVController(syvelin.Eden.SceneGraph.Dimmer node, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowWidgetDimmerProController baseGfx, msSceneController msSceneController = null)
 {  
  this._node = node;
  this._eve = eve;
  this._baseGfx = baseGfx;
  this._msSceneController = msSceneController;

  // Applies the current mode once and then subscribes for later changes. Each case checks the row
  // for null, so this is harmless when there is no row.
  onChangeEditMode(msUtility.editMode);
  msUtility.onChangeEditMode += onChangeEditMode;

  // A dimmer missing power or intensity gets no row wiring at all, although edit-mode events still
  // reach this controller.
  if(this._node != null && this._baseGfx != null && this._node.power != null && this._node.intensity != null){
   
   this._baseGfx.baseItemRow.boldText = this._node.boldText;

   this._node.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
   this._node.onValueChangeCallback += onValueChangeCallback;
   
   // The range must be set before the slider value below, because the lerp reads min and max back
   // from the row.
   this._baseGfx.min = this._node.intensity.min;
   this._baseGfx.max = this._node.intensity.max;
   this._baseGfx.step = this._node.intensity.step;
   
   this._baseGfx.suffix = this._node.intensity.suffix;
   this._baseGfx.digits = this._node.intensity.digits;
   
   // The node intensity is a 0..1 fraction of min..max, as the slider row reads it. For example, 0.5
   // with 0..100 shows 50.
   this._baseGfx.SetSliderValue( Mathf.Lerp(this._baseGfx.min, this._baseGfx.max, this._node.GetIntensityValue()) );
   
   if(this._node.intensity.scene.isGuiMapStyle){
    // Map-style scenes set the numeric pad's depth offset; other scenes leave it unchanged.
    this._baseGfx.zHeigthNumericPad = -2;
   }

   this._baseGfx.baseItemRow.overflowScale = new Vector3(0.8f, 1.0f);

   // The feedback bar shows while the node is waiting for a response.
   this._baseGfx.isFeedbackBarVisible = this._node.isWaitingResponse;


   // Only power values 0 and 1 map to a switch state: 0 turns the switch off and 1 turns it on.
   // Any other value leaves the switch as it was.
   if( this._node.GetPowerValue() == 0 ){
    this._baseGfx.SetSwitchValue(false);
   }else if( this._node.GetPowerValue() == 1 ){
    this._baseGfx.SetSwitchValue(true);
   }
   
   // Each node switch mode maps to the matching row mode; a value not listed here leaves the row's
   // switchMode unchanged.
   switch(this._node.power.switchMode)
   {
    case ESwitchMode.Normal : this._baseGfx.switchMode = EGfxSwitchMode.Normal; break;
    case ESwitchMode.SendOnlyOff : this._baseGfx.switchMode = EGfxSwitchMode.SendOnlyOff; break;
    case ESwitchMode.SendOnlyOn : this._baseGfx.switchMode = EGfxSwitchMode.SendOnlyOn; break;
   }
   
   
   this._baseGfx.onSwitchValueChangeCallback += delegate(syvelinIGui3dEveRowWidgetDimmerProController sender)
   {
    // Switch on writes power 1 and off writes 0, the reverse of the mapping used when reading
    // power.
    if(sender.GetSwitchValue() == true){
     this._node.SetPowerValue (1);
    }else{
     this._node.SetPowerValue (0);
    }
   };
   
   this._baseGfx.onSliderValueChangeCallback += delegate(syvelinIGui3dEveRowWidgetDimmerProController sender)
   {
    // Passes the slider value and the row's min and max to NormalizedValueInRange, and stores the
    // result as the node's intensity.
    float intensity = syvelinMathUtility.NormalizedValueInRange(sender.GetSliderValue(), sender.min,sender.max);

    this._node.SetIntensityValue( intensity );
   };
   
   this._baseGfx.onClickComponentCallback += onBuildOptions;

   // Runs after both node subscriptions, so a behaviour change raised here reaches
   // onGuiBehaviourChangeCallback; the Update call then draws the row once.
   this._node.ComputeGuiBehaviour();
   
   this._baseGfx.Update();
  }
 }
 public void Destroy()
 {
  // Both node events are removed before the node reference is dropped.
  if(this._node != null){
   
   this._node.onValueChangeCallback -= onValueChangeCallback; 
   this._node.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
  }
  
  this._eve = null;
  this._node = null;
  this._baseGfx = null;
 }
 
 
 public void UpdatePresentation(){
  
  if(this._baseGfx != null){
   
   this._baseGfx.Update();
  }
 }
 
 private void onGuiBehaviourChangeCallback (syvelin.Eden.SceneGraph.Base sender) 
 {
   
  this._baseGfx.IsHide = sender.isHide;
  this._baseGfx.IsDisable = sender.isDisable;
 
 }

 /// <summary>
 /// There are separate checks for the switch and the slider, so a node missing one value can still
 /// refresh the other part.
 /// </summary>
 private bool isSwitchValid(){  return (this._baseGfx != null && this._eve != null && this._node != null && this._node.power != null); }
 private bool isSliderValid(){  return (this._baseGfx != null && this._eve != null && this._node != null && this._node.intensity != null); }
 
 
 private void onBuildOptions ()
 {
  EEditMode mode = msUtility.editMode;
 
  switch(mode)
  {
   default: break;
   case EEditMode.EditUI :{
   
    editUIMVController controller = new editUIMVController(this._node, this._baseGfx, true);
  
    controller.onRemoveClicked = delegate(editUIMVController sender)
    {
     // Detaches the node from its parent, then refreshes the current node if a scene controller
     // was given.
     this._node.parent.RemoveChild(this._node);
 
     if(this._msSceneController != null){
      this._msSceneController.RefreshCurrentNode();
     }
    };
   } break;
  }
 }

 private void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger) 
 {
  // Returns only when neither check passes; each branch below checks its own part again.
  if(isSliderValid() == false && isSwitchValid() == false) { return; }

    if( sender is syvelin.Eden.SceneGraph.Dimmer){
    switch(eChanger)
    {
     // Scene changes mirror the node on the row: the feedback bar follows isWaitingResponse, the
     // slider uses the same lerp as the constructor, and the switch uses the same 0/1 mapping.
     case EChanger.Scene :{
      
      _baseGfx.isFeedbackBarVisible = this._node.isWaitingResponse;
      
      if(this._node.intensity != null){
       if(isSliderValid()){this._baseGfx.SetSliderValue(Mathf.Lerp(this._baseGfx.min, this._baseGfx.max, this._node.GetIntensityValue()));}
      }
      
      if(this._node.power != null){
       if(isSwitchValid()){
        if(this._node.GetPowerValue() == 0)
        {
         this._baseGfx.SetSwitchValue (false);
        }
        else if(this._node.GetPowerValue() == 1)
        {
         this._baseGfx.SetSwitchValue (true);
        }
       }
      }
     } break;
     
     case EChanger.Model : {
      // Model changes are sent to the Eve client, and the feedback bar is shown at once. It stays
      // visible until a later Scene change sets it from isWaitingResponse again.
      _eve.DispatchNodeValue(sender);
      
      _baseGfx.isFeedbackBarVisible = true;
     } break;
    }
   }
  
 }
 
 private void onChangeEditMode (EEditMode mode)
 {
  // Info, Normal and Recording turn timer mode off. Timer, EditUI, ForceTimer, Favorites and
  // TimerCalendar turn it on. Any other mode leaves it unchanged.
  switch(mode)
  {
   case EEditMode.Info :{if(this._baseGfx != null){
     this._baseGfx.isTimerMode = false;
    }} break;
   case EEditMode.Normal :{if(this._baseGfx != null){
     this._baseGfx.isTimerMode = false;
    }} break; 
   case EEditMode.Recording :{if(this._baseGfx != null){
     this._baseGfx.isTimerMode = false;
    }} break;

   case EEditMode.Timer :
   case EEditMode.EditUI :
   case EEditMode.ForceTimer :
   case EEditMode.Favorites :
   case EEditMode.TimerCalendar :{if(this._baseGfx != null){
     this._baseGfx.isTimerMode = true;
    }} break;
  }
 }
}
