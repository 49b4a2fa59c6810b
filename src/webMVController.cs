using UnityEngine;
using System;
using System.Linq;

using syvelin;

/// <summary>
/// 
/// webMVController.cs This class is a controller that binds a syvelin.Eden.SceneGraph.Web node to its browser row.
/// 
/// </summary>
public class webMVController : IBaseMVController
{

 private syvelin.Eden.SceneGraph.Web _webNode;
 private syvelin.Eden.IEveClientController _eve;
 private syvelinIGui3dEveRowBrowserProController _webGfx;
 private syvelinIGui3dEveWebPageProController _backGfx;
 private msSceneController _msSceneController;
 private WebPageManager _webPageManager;

 /// <summary>
 /// 
 /// The web node of the scene graph handled by this controller.
 /// 
 /// </summary>
 public syvelin.Eden.SceneGraph.Web WebNode { get { return _webNode; } }

 /// <summary>
 /// 
 /// The Eve client controller.
 /// 
 /// </summary>
 public syvelin.Eden.IEveClientController Eve { get { return _eve; } }

 /// <summary>
 /// 
 /// The GUI 3D browser row controller for the web node.
 /// 
 /// </summary>
 public syvelinIGui3dEveRowBrowserProController WebGfx { get { return _webGfx; } }
 
 /// <summary>
 /// 
 /// The browser row controller as base GUI 3D controller.
 /// 
 /// </summary>
 /// 
 public syvelinIGui3dBaseController baseGfx { get { return _webGfx; } }

 /// <summary>
 /// 
 /// The reference ID of the node, or "-1" when there is no node.
 /// 
 /// </summary>
 public string referenceID { get { return (this._webNode != null ? this._webNode.reference : "-1"); } }
 
 /// <summary>
 /// 
 /// The web node as base node.
 /// 
 /// </summary>
 public syvelin.Eden.SceneGraph.Base nodeBase { get { return this._webNode; } }

 /// 
 /// <summary>
 /// 
 /// Initializes the webMVController object with the provided parameters.
 /// 
 /// </summary>
 /// 
 public webMVController(syvelin.Eden.SceneGraph.Web webNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowBrowserProController webGfx, msSceneController msSceneController = null, bool isInListView = false)
 {  
  this._webNode = webNode;
  this._eve = eve;
  this._webGfx = webGfx;
  // Keeps the web page manager; the row and node can still be null here.
  this._webPageManager = msUtility.WebPageManager();
  this._msSceneController = msSceneController;

  // Applies the current mode before subscribing, so the row starts in the right state and then
  // follows later changes.
  onChangeEditMode(msUtility.editMode);
  msUtility.onChangeEditMode += onChangeEditMode;

  if(this._webNode != null && this._webGfx != null ){

   this._webGfx.baseItemRow.boldText = this._webNode.boldText;

   this._webGfx.onOpenBrowserCallback += delegate(syvelinIGui3dEveRowBrowserProController sender){
    // The link opens only when the device is not handheld and the URL is not an empty string;
    // otherwise a click does nothing here.
    if (UnityEngine.SystemInfo.deviceType != DeviceType.Handheld && _webNode.url != "") UnityEngine.Application.OpenURL(_webNode.url);
   };
   
   this._webGfx.onClickComponentCallback += onBuildOptions;


   this._webNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
   // Run after subscribing so the row picks up the node's current hide and disable state
   // immediately.
   this._webNode.ComputeGuiBehaviour();

  }
 }

 /// 
 /// <summary>
 ///
 /// Unhooks the callbacks and releases the references of the controller.
 ///
 /// </summary>
 public void Destroy()
 {
  // Unsubscribes from the static edit-mode event, which would otherwise keep this controller alive
  // and keep calling it after Destroy.
  msUtility.onChangeEditMode -= onChangeEditMode;

  if(this._webNode != null){

   this._webNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
  }
 
  this._eve = null;
  this._webNode = null;
  this._webGfx = null;
 }
 
 /// 
 /// <summary>
 /// 
 /// Updates the browser row and the web page controller, if present.
 /// 
 /// </summary>
 /// 
 public void UpdatePresentation(){
  
  if(this._webGfx != null) this._webGfx.Update();

  if(this._backGfx != null) this._backGfx.Update();
 }
 
 /// 
 /// <summary>
 /// 
 /// Responds to changes of the edit mode.
 /// 
 /// </summary>
 /// <param name="mode"></param>
 /// 
 private void onChangeEditMode (EEditMode mode)
 {
  if(this._webGfx != null){

   // The confirm bar is cleared on every mode change; only Favorites turns it back on, for rows
   // already in the favourite list.
   this._webGfx.baseItemRow.isConfirmActionBarVisible = false;
  }
  
  switch(mode)
  {
   case EEditMode.Info :{if(this._webGfx != null){
     this._webGfx.isTimerMode = false;
    }} break;
   case EEditMode.Normal :{if(this._webGfx != null){
     this._webGfx.isTimerMode = false;
    }} break; 
   case EEditMode.Recording :{if(this._webGfx != null){
     this._webGfx.isTimerMode = false;
    }} break;

   case EEditMode.Timer :
   case EEditMode.EditUI :
   case EEditMode.ForceTimer :
   case EEditMode.TimerCalendar :{if(this._webGfx != null){
     this._webGfx.isTimerMode = true;
    }} break;

   case EEditMode.Favorites :{if(this._webGfx != null){
     this._webGfx.isTimerMode = true;

     if(this._msSceneController != null && this._msSceneController.currentFavoriteNode != null && this._msSceneController.currentFavoriteNode.favoriteList != null)
     {
      // The confirm bar shows when any entry in the current favourite list has the same reference
      // as this node; for example, a list with references "4" and "7" marks the row for node "7".
      this._webGfx.baseItemRow.isConfirmActionBarVisible = (this._msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == this._webNode.reference).Count() > 0);
     }
    }} break;
  }
 }
 
 
 private bool isValid(){  return (false); }

 /// 
 /// <summary>
 ///
 /// Builds the options of the row for the current edit mode.
 /// 
 /// It handles the EEditMode.EditUI and EEditMode.Favorites cases.
 /// 
 /// </summary>
 /// 
 private void onBuildOptions ()
 {
  switch(msUtility.editMode)
  {
   case EEditMode.EditUI :{
   
    editUIMVController controller = new editUIMVController(this._webNode, this._webGfx, true);
  
    controller.onRemoveClicked = delegate(editUIMVController sender)
    {
     _webNode.parent.RemoveChild(_webNode);
 
     if(this._msSceneController != null){
      this._msSceneController.RefreshCurrentNode();
     }
    };
   } break;

   case EEditMode.Favorites :{

    // With a scene controller, a click in Favorites mode adds this node to the current
    // favourite node and shows the confirm bar.
    if(this._msSceneController != null){
     _msSceneController.AddFavoriteToCurrentNode(this._webNode);
     this._webGfx.baseItemRow.isConfirmActionBarVisible = true;
    }

   } break;

   

   case EEditMode.Timer :{

   } break;
  }
 }

 /// 
 /// <summary>
 ///
 /// Applies the disabled and hidden state of the node to the row.
 /// 
 /// </summary>
 /// <param name="sender"></param>
 /// 
 private void onGuiBehaviourChangeCallback (syvelin.Eden.SceneGraph.Base sender) 
 {
  // Assumes the row is still set; Destroy unsubscribes this handler before it clears the row.
  _webGfx.IsDisable = sender.isDisable;
  _webGfx.IsHide = sender.isHide;
 }

 private void CalculateInsets()
 {
 }
}
