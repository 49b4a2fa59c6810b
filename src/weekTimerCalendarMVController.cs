using UnityEngine;
using syvelin;
using System;
using System.Collections.Generic;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// 
/// The weekTimerCalendarMVController is a class that controls the interaction between the WeekTimerCalendar model and the view. 
/// It is responsible for updating the view when the model changes and handling user input.
/// 
/// </summary>
public class weekTimerCalendarMVController : IBaseMVController
{
 /// 
 /// <summary>
 /// 
 /// The WeekNode _weekNode is a field that represents a week node in the scene graph.
 /// 
 /// </summary>
 private syvelin.Eden.SceneGraph.WeekTimerCalendar _weekNode;

 /// 
 /// <summary>
 /// 
 /// The Eve _eve is a field that represents the Eve client controller.
 /// 
 /// </summary>
 private syvelin.Eden.IEveClientController _eve;

 /// 
 /// <summary>
 /// 
 /// The WeekTimerCalendarGfx _weekTimerCalGfx is a field that represents the GUI 3D pro controller for the week timer calendar.
 /// 
 /// </summary>
 private syvelinIGui3dEveRowWeekTimerCalendarProController _weekTimerCalGfx;
 
 /// <summary>
 /// 
 /// The YearTimerCalendarPopup _yearTimerCalendarPopUp is a field that represents the GUI 3D pro controller for the year timer calendar popup.
 /// 
 /// </summary>
 private syvelinIGui3dEveYearTimerCalendarProController _yearTimerCalendarPopUp;

 /// <summary>
 /// 
 /// The IconPopUp _iconPopUp is a field that holds the first icon of the week node.
 ///
 /// </summary>
 private syvelin.Eden.SceneGraph.Icon _iconPopUp;
 /// <summary>
 /// Set only here as the popup's closed state.
 /// </summary>
 private bool popUpisClose = true;
 
 /// 
 /// <summary>
 /// 
 /// The SceneWeekTimerCollectionCalendar timersCalendar is a field that represents a calendar of scene week timers.
 /// 
 /// </summary>
 private syvelin.Eden.SceneWeekTimerCollectionCalendar timersCalendar;
 
 /// 
 /// <summary>
 /// 
 /// The msSceneController _msSceneController is a field that represents the msSceneController.
 /// 
 /// </summary>
 private msSceneController _msSceneController; 
 
 public syvelin.Eden.SceneGraph.WeekTimerCalendar WeekNode { get { return _weekNode; } }
 
 public syvelin.Eden.IEveClientController Eve { get { return _eve; } }
 
 public syvelinIGui3dEveRowWeekTimerCalendarProController WeekTimerCalendarGfx { get { return _weekTimerCalGfx; } }
 public syvelinIGui3dBaseController baseGfx { get { return _weekTimerCalGfx; } }

 public string referenceID { get { return (this._weekNode != null ? this._weekNode.reference : "-1"); } }
 public syvelin.Eden.SceneGraph.Base nodeBase { get { return this._weekNode; } }
 
 public weekTimerCalendarMVController(syvelin.Eden.SceneGraph.WeekTimerCalendar weekNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowWeekTimerCalendarProController weekTimerCalGfx, syvelin.Unity.ResourcesManager m_resources, msSceneController msSceneController = null)
 {  
  this._weekNode = weekNode;
  this._eve = eve;
  this._weekTimerCalGfx = weekTimerCalGfx;
  // Reads the first icon before any null check, so weekNode must not be null and must have at
  // least one icon.
  this._iconPopUp = weekNode.icons[0];
  this._msSceneController = msSceneController;


  onChangeEditMode(msUtility.editMode);
  msUtility.onChangeEditMode += onChangeEditMode;
  // Subscribes to a static scene-reload event so Destroy runs on reload; Destroy unsubscribes it.
  global::msSceneController.onReloadScene+=Destroy;
  if(this._weekNode != null && this._weekTimerCalGfx != null ){

   this._weekTimerCalGfx.baseItemRow.boldText = this._weekNode.boldText;

   this._weekTimerCalGfx.text.text = this._weekNode.name;
  
   this._weekNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
   this._weekNode.onValueChangeCallback += onValueChangeCallback;

   this._weekTimerCalGfx.onYearTimerCalendarPopUpClick += delegate(syvelinIGui3dEveRowWeekTimerCalendarProController senderWeek) 
   {
    // Creates a new popup on every click, named after the week node, and it replaces any popup
    // already referenced here.
    _yearTimerCalendarPopUp = msFactory.CreateYearTimerCalendar(_weekNode.name);

    this._yearTimerCalendarPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
    this._yearTimerCalendarPopUp.item.AlignToScreen(msScreen.AlignmentMode);
    // Brings the popup forward to z = -1 so it is drawn in front of the row; this is done again on
    // every screen change.
    this._yearTimerCalendarPopUp.item.transform.localPosition = new Vector3 (this._yearTimerCalendarPopUp.item.transform.localPosition.x, this._yearTimerCalendarPopUp.item.transform.localPosition.y, -1.0f);
    
    _yearTimerCalendarPopUp.item.onScreenChangedCallback += delegate(float a,float b){
     this._yearTimerCalendarPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
     this._yearTimerCalendarPopUp.item.AlignToScreen(msScreen.AlignmentMode);
     this._yearTimerCalendarPopUp.item.transform.localPosition = new Vector3 (this._yearTimerCalendarPopUp.item.transform.localPosition.x, this._yearTimerCalendarPopUp.item.transform.localPosition.y, -1.0f); 
    };


    // Puts the popup on the same layer as the row so the same camera renders it.
    this._yearTimerCalendarPopUp.item.layer = _weekTimerCalGfx.item.layer;
    this._yearTimerCalendarPopUp.label = _weekNode.name;

    
    // Works on a copy of the node's calendar; the node gets the edited days only when the popup is
    // closed with Back.
    timersCalendar = new SceneWeekTimerCollectionCalendar(_weekNode.timersCalendar);
    
    this._yearTimerCalendarPopUp.onBackCallback += delegate(syvelinIGui3dEveYearTimerCalendarProController sender) 
    {
     // Clears every day and then rebuilds from the popup, timer by timer, so days deselected in
     // the popup are dropped. Timer i in the popup maps to index i in the calendar.
     timersCalendar.RemoveAllDays();

     for (int i = 0; i < sender.timersCount; i++)
     {
      List<DateTime> listDays = sender.GetTimerDays2(i);
      
      for (int j = 0; j < listDays.Count; j++)
      {
       timersCalendar.SetTimerDayByIndex(i, listDays[j]);
      }
     }

     // Hands the rebuilt calendar to the node; the popup is destroyed and its reference dropped
     // afterwards.
     _weekNode.SetValue(timersCalendar);
     
     GameObject.Destroy(sender.item.gameObject);
     sender = null;
     this._yearTimerCalendarPopUp = null;
    };
    
    // Dates before the moment of opening cannot be chosen.
    this._yearTimerCalendarPopUp.calendar.min = DateTime.Now;

    for (int i = 0; i < timersCalendar.timerWeekCount; i++)
    {
     this._yearTimerCalendarPopUp.AddTimer(timersCalendar.GetWeekTimerNameByIndex(i));

     List<DateTime> listDays = timersCalendar.GetTimerDaysByIndex(i);

     for (int j = 0; j < listDays.Count; j++)
     {
      this._yearTimerCalendarPopUp.SetTimerDay(i,listDays[j]);
     }
    }
    

    // Starts with the first timer selected, then refreshes the view.
    this._yearTimerCalendarPopUp.currentTimer = 0;
    this._yearTimerCalendarPopUp.Update();

   };

   this._weekTimerCalGfx.onClickComponentCallback += onBuildOptions;

   this._weekNode.ComputeGuiBehaviour();

  }
 }
 
 public void Destroy()
 {
  msUtility.onChangeEditMode -= onChangeEditMode;
  global::msSceneController.onReloadScene-=Destroy;

  if(this._weekNode != null){

   this._weekNode.onValueChangeCallback -= onValueChangeCallback;
   this._weekNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
  }

  // Destroys any open popup and also the row's game object, unlike the other controllers here,
  // which leave the row alive.
  if( this._yearTimerCalendarPopUp != null ){ GameObject.Destroy(this._yearTimerCalendarPopUp.item.gameObject); }
  
  if( this._weekTimerCalGfx != null ){ GameObject.Destroy(this._weekTimerCalGfx.item.gameObject); }
  
  this._eve = null;
  this._weekNode = null;
  this._weekTimerCalGfx = null;
  this._yearTimerCalendarPopUp = null;
 }
 
 public void UpdatePresentation(){
  
  if(this._weekTimerCalGfx != null) this._weekTimerCalGfx.Update();

  if(this._yearTimerCalendarPopUp != null) this._yearTimerCalendarPopUp.Update();
 }
 
 private void onGuiBehaviourChangeCallback (syvelin.Eden.SceneGraph.Base sender) 
 {
  _weekTimerCalGfx.IsHide = sender.isHide;
  _weekTimerCalGfx.IsDisable = sender.isDisable;
 }

 private void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger) 
 {
  // isValid also needs an open popup, so value changes are ignored while the popup is closed,
  // including Model changes that would otherwise be sent to Eve.
  if(isValid() == false) { return; }
  
  switch(eChanger)
  {
   // Scene changes refresh the open popup from the node; Model changes, such as the one made when
   // the popup closes, are sent on through Eve.
   case EChanger.Scene :{
    
     updateYearCalendar();
    
   } break;

   case EChanger.Model : _eve.DispatchNodeValue(sender); break;
  } 
 }
 
 private void updateYearCalendar()
 {
  // Clears the popup's timers and days first, so days that were removed in the scene are no longer
  // marked.
  timersCalendar = new SceneWeekTimerCollectionCalendar(this._weekNode.timersCalendar);
    
  this._yearTimerCalendarPopUp.calendar.min = DateTime.Now;
  this._yearTimerCalendarPopUp.RemoveAllTimers();

  for (int i = 0; i < timersCalendar.timerWeekCount; i++)
  {
   this._yearTimerCalendarPopUp.AddTimer(timersCalendar.GetWeekTimerNameByIndex(i));

   List<DateTime> listDays = timersCalendar.GetTimerDaysByIndex(i);

   for (int j = 0; j < listDays.Count; j++)
   {
    this._yearTimerCalendarPopUp.SetTimerDay(i,listDays[j]);
   }
  }

  this._yearTimerCalendarPopUp.currentTimer = 0;
 }
 
 private void onChangeEditMode (EEditMode mode)
 {
  switch(mode)
  {
   case EEditMode.Info :{if(this._weekTimerCalGfx != null){
     this._weekTimerCalGfx.isTimerMode = false;
    }} break;
   case EEditMode.Normal :{if(this._weekTimerCalGfx != null){
     this._weekTimerCalGfx.isTimerMode = false;
    }} break; 
   case EEditMode.Recording :{if(this._weekTimerCalGfx != null){
     this._weekTimerCalGfx.isTimerMode = false;
    }} break;

   case EEditMode.Timer :
   case EEditMode.EditUI :
   case EEditMode.ForceTimer :
   case EEditMode.Favorites :
   case EEditMode.TimerCalendar :{if(this._weekTimerCalGfx != null){
     this._weekTimerCalGfx.isTimerMode = true;
    }} break;
  }
 }
 
 private bool isValid(){  return (this._weekNode != null && this._eve != null && this._yearTimerCalendarPopUp != null && _weekTimerCalGfx != null ); }

 private void onBuildOptions ()
 {
  EEditMode mode = msUtility.editMode;
 
  switch(mode)
  {
   default: break;
   case EEditMode.EditUI :{
   
    editUIMVController controller = new editUIMVController(this._weekNode, this._weekTimerCalGfx, true);
  
    controller.onRemoveClicked = delegate(editUIMVController sender)
    {
     this._weekNode.parent.RemoveChild(this._weekNode);
 
     if(this._msSceneController != null){
      this._msSceneController.RefreshCurrentNode();
     }
    };
   } break;
  }
 }
}
