/*
 * Binds a scene graph node of any kind to a generic row controller. The constructor copies the
 * node's bold-text flag to the row and subscribes to the node's GUI behaviour event, which copies
 * the node's hide and disable flags onto the row. It then asks the node to compute that behaviour.
 * Destroy removes the subscription and drops the references, and UpdatePresentation forwards to
 * the row's Update.
 */
using UnityEngine;
using syvelin;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// 
///  unknownMVController binds a scene graph node of unknown type to a generic row controller.
///  It implements IBaseMVController.
/// </summary>
internal class unknownMVController : IBaseMVController
{
 
 private syvelin.Eden.SceneGraph.Base _node;
 private syvelin.Eden.IEveClientController _eve;
 private syvelinIGui3dEveRowProController _baseGfx;
 private msSceneController _msSceneController;
 
 public syvelin.Eden.IEveClientController Eve { get { return this._eve; } }
 public syvelinIGui3dEveRowProController BaseGfx { get { return this._baseGfx; } }
 
 public syvelinIGui3dBaseController baseGfx { get { return this._baseGfx; } }
 /// <summary>
 /// Gives "-1" when there is no node, which includes any time after Destroy has cleared it.
 /// </summary>
 public string referenceID { get { return (this._node != null ? this._node.reference : "-1"); } }
 public syvelin.Eden.SceneGraph.Base nodeBase { get { return this._node; } }
 
 public unknownMVController(syvelin.Eden.SceneGraph.Base node, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowProController baseGfx, msSceneController msSceneController = null)
 {  
  this._node = node;
  this._eve = eve;
  this._baseGfx = baseGfx;
  this._msSceneController = msSceneController;

  if(this._node != null && this._baseGfx != null){
   
   this._baseGfx.boldText = this._node.boldText;

   // The handler is subscribed before ComputeGuiBehaviour runs, so any change that call reports
   // already reaches the row.
   this._node.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
   this._node.ComputeGuiBehaviour();
  }
 }
 public void Destroy()
 {
  // The handler must be removed while the node reference is still held; once it is nulled below,
  // it can no longer be removed.
  if(this._node != null){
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

 private bool isValid(){  return (this._baseGfx != null && this._eve != null && this._node != null); }

 
 private void onBuildOptions ()
 {
  // Reads the global edit mode when called; only EditUI builds anything.
  EEditMode mode = msUtility.editMode;
 
  switch(mode)
  {
   default: break;
   case EEditMode.EditUI :{
   
    editUIMVController controller = new editUIMVController(this._node, this._baseGfx, true);
  
    controller.onRemoveClicked = delegate(editUIMVController sender)
    {
     // Detaches this node from its parent, then asks the scene controller, if one was given, to
     // refresh the current node.
     this._node.parent.RemoveChild(this._node);
 
     if(this._msSceneController != null){
      this._msSceneController.RefreshCurrentNode();
     }
    };
   } break;
  }
 }
}
