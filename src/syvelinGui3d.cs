/*
 * MonoBehaviour wrappers that tie Unity's lifecycle to 3d GUI widget controllers. Most components
 * create their controller as a field and pass it their GameObject in Awake. The web camera image
 * passes the component itself instead. Each controller is released in OnDestroy and exposed
 * through an interface property. The tab list also builds its own children: a driver object and a
 * horizontal list of tabs. It routes the list's selection changes, screen changes and layer
 * changes into its controller. The text, tuner, video stream and web camera components add
 * coroutine or per-frame work on top of their controllers.
 */
using System;
using System.Collections;
using UnityEngine;
using syvelin.Unity.Gui;

/// <summary>
/// Horizontal tab strip made of this object's own item, a driver child object and a child list of
/// tabs, all coordinated by one tab list controller.
/// </summary>
public class syvelinGui3dTabList : MonoBehaviour {
   /// <summary>
   /// Item for this object itself; Awake binds it to the object's BoxCollider and to _controller.
   /// </summary>
   syvelinGui3dItem _gui3d = new syvelinGui3dItem();

   /// <summary>
   /// Child GameObject created in Awake on the item's layer and handed to the controller's Init.
   /// </summary>
   GameObject _driver;
   
   // the tabs as a 3d list
   syvelinGui3dList _tabs;

   // the controller
   syvelinGui3dTabListController _controller = new syvelinGui3dTabListController();

   ////
   // Public interface
   public syvelinIGui3dItem syvelinIGui3dItem {
      get { return _gui3d; }
   }
   public syvelinIGui3dTabListController syvelinIGui3dTabListController {
      get { return _controller; }
   }


    
   ////
   // MonoBehavior interface
   void Awake() {
      useGUILayout = false;
      // Init has to come before the driver is created, because the driver's layer below is read
      // from _gui3d.layer.
      _gui3d.Init(gameObject, GetComponent < BoxCollider >(), _controller, 0);
      _gui3d.onScreenChangedCallback += syvelin_OnScreenChanged;
      _gui3d.onLayerChangedCallback += syvelin_OnLayerChanged;

      _driver = new GameObject("syvelinGui3dDriver");
      _driver.layer = _gui3d.layer;
      _driver.transform.parent = transform;

      // Tabs are laid out horizontally, without outline, and parented under this object. Their
      // selection changes reach the controller through syvelin_OnTabSelectionChange.
      _tabs = syvelinGui3dSystem.Create3dList(false);
      _tabs.syvelinController.horizontal = true;
      _tabs.syvelinController.outline = false;
      _tabs.name = "tabs";
      _tabs.transform.parent = transform;
      _tabs.syvelinIGui3dListController.onSelectionChangeCallback += syvelin_OnTabSelectionChange;

      // The controller is initialised only once the driver and tab list exist, since it receives
      // both. The tabs size (1, 0.1, 0) is then set, and ForceUpdate applies it at once instead of
      // waiting for a later change.
      _controller.Init(_gui3d, _driver, _tabs.syvelinIGui3dListController);
      _controller.tabsSize = new Vector3(1.0f, 0.1f, 0.0f);
      _controller.ForceUpdate();
   }


   private void Start() {
   }

   private void Update() {
   }

   public void OnDestroy() {
      _gui3d.Term();
      _controller.Term();
   }

   // When Awake and Start get called when the object is disable,
   // let's use OnEnable to reset the 3d states
   void OnEnable() {
      // Pushes the current syvelinSystem width and height down the same path as a screen change
      // callback.
      _controller.onScreenChanged((float) syvelin.Unity.syvelinSystem.width, (float) syvelin.Unity.syvelinSystem.height);
   }


   ////
   // Delegates methods
   private void syvelin_OnTabSelectionChange(syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost) {
      _controller.onTabSelectionChange(selected, lost);
   }
   void syvelin_OnScreenChanged(float w, float h) {
      _controller.onScreenChanged(w, h);
   }
   void syvelin_OnLayerChanged(GameObject oObj, int previousLayer) {
      // Copies this object's new layer onto the tab list item, so the tabs follow the tab strip
      // into the new layer.
      _tabs.syvelinIGui3dItem.layer = oObj.layer;
   }
   
}

/// <summary>
/// Text widget whose cursor pulses through a coroutine for as long as an edit is in progress.
/// </summary>
public class syvelinGui3dText : MonoBehaviour {
   syvelinGui3dTextController _controller = new syvelinGui3dTextController();


   ////
   // Public interface
   public syvelinIGui3dTextController syvelinController {
      get { return _controller; }
   }


   ////
   // MonoBehavior interface
   void Awake() {
      useGUILayout = false;
      _controller.onAwake(gameObject);
      // Cancel and end both go to syvelin_onEndEdit, so either one stops the cursor pulse.
      _controller.onEditBeginCallback += syvelin_onBeginEdit;
      _controller.onEditCancelCallback += syvelin_onEndEdit;
      _controller.onEditEndCallback += syvelin_onEndEdit;
   }

   public void OnDestroy() {
      _controller.onDestroy();
   }

   private void Start() {

   }

   private void Update() {

   }

   void OnEnable() {

   }

   void OnDisable() {

   }

   ////
   // Delegate
   private void syvelin_onBeginEdit(syvelinIGui3dTextController oCtrl) { 
      // Stopping by name first means a second begin-edit can't leave two pulse coroutines running.
      // The restart passes speed 3 to UpdateCursorPulse.
      StopCoroutine("co_update_cursor");
      StartCoroutine("co_update_cursor", 3f);
   }
   private void syvelin_onEndEdit(syvelinIGui3dTextController oCtrl) { 
      StopCoroutine("co_update_cursor");
   }


   ////
   // Coroutine
   IEnumerator co_update_cursor(float speed) { 
      // Runs once per frame (yield null) until StopCoroutine by name ends it.
      while(true) { 
         _controller.UpdateCursorPulse(speed);
         yield return null;
      }
   }


}

/// <summary>
/// Gives the tuner's add and sub buttons auto-repeat: pressing starts a repeating change, releasing
/// stops it.
/// </summary>
public class syvelinGui3dTuner : MonoBehaviour {
   syvelinGui3dTunerController _controller = new syvelinGui3dTunerController();

   // Public interface
   public syvelinIGui3dTunerController syvelinController {
      get { return _controller; }
   }


   ////
   // MonoBehavior interface
   void Awake() {
      useGUILayout = false;
      _controller.onAwake(gameObject);
      _controller.add.item.selectionCallbacks.onDownCallback += syvelin_add_down;
      _controller.add.item.selectionCallbacks.onUpCallback += syvelin_add_up;
      _controller.sub.item.selectionCallbacks.onDownCallback += syvelin_sub_down;
      _controller.sub.item.selectionCallbacks.onUpCallback += syvelin_sub_up;
   }

   public void OnDestroy() {
      _controller.onDestroy();
   }

   private void Start() {

   }

   private void Update() {

   }

   void OnEnable() {

   }

   void OnDisable() {

   }

   ////
   // Delegate
   private void syvelin_add_down(syvelinSelectionManager.SelectionData oData) {
      // The coroutine is started by string name. StopCoroutine("co_change") in either up handler
      // therefore stops every co_change on this component, whether increasing or decreasing.
      StartCoroutine("co_change", true);
   }

   private void syvelin_add_up(syvelinSelectionManager.SelectionData oData) {
      StopCoroutine("co_change");
   }

   private void syvelin_sub_down(syvelinSelectionManager.SelectionData oData) {
      StartCoroutine("co_change", false);
   }

   private void syvelin_sub_up(syvelinSelectionManager.SelectionData oData) {
      StopCoroutine("co_change");
   }

   ////
   // Coroutine
   IEnumerator co_change(bool bIncrease) {
      // Hold delay: nothing changes for the first second. After that the value moves by one step
      // every 0.05 s, about 20 steps per second. Example: step 0.5 held for 2 s gives about 21
      // steps (at 1.00 s, 1.05 s and so on up to 2.00 s), roughly +10.5.
      yield return new WaitForSeconds(1.0f);
      while (true) {
         if (bIncrease) {
            _controller.value += _controller.step;
         } else {
            _controller.value -= _controller.step;
         }
         yield return new WaitForSeconds(0.05f);
      }
   }
}

/// <summary>
/// Lifecycle shell: the week tuner controller gets its GameObject in Awake and onDestroy in
/// OnDestroy, with no per-frame work.
/// </summary>
public class syvelinGui3dTunerWeek : MonoBehaviour {
   syvelinGui3dTunerWeekController _controller = new syvelinGui3dTunerWeekController();


   // Public interface
   public syvelinIGui3dTunerWeekController syvelinController {
      get { return _controller; }
   }


   ////
   // MonoBehavior interface
   void Awake() {
      useGUILayout = false;
      _controller.onAwake(gameObject);
   }

   public void OnDestroy() {
      _controller.onDestroy();
   }

   private void Start() {

   }

   private void Update() {

   }

   void OnEnable() {

   }

   void OnDisable() {

   }
}

public class syvelinGui3dVideoStream : MonoBehaviour {
   syvelinGui3dVideoStreamController _controller = new syvelinGui3dVideoStreamController();

   // Public interface
   public syvelinIGui3dVideoStreamController syvelinController {
      get { return _controller; }
   }


   ////
   // MonoBehavior interface
   void Awake() {
      useGUILayout = false;
      _controller.onAwake(gameObject);
   }

   void Start() {
   }

   void Update() {
      // Forwards every frame to the controller.
      _controller.onUpdate();
   }

   void OnDestroy() {
      _controller.onDestroy();
   }
   void OnEnable() {
      // Each enable creates the resource and then starts the controller. Each disable calls
      // DestroyResource and Stop, so toggling the object repeats this pair.
      _controller.CreateResource();
      _controller.Start();
   }

   void OnDisable() {
      _controller.DestroyResource();
      _controller.Stop();
   }
}

public class syvelinGui3dWebCameraImage : MonoBehaviour {
   syvelinGui3dWebCameraImageController _controller = new syvelinGui3dWebCameraImageController();

   // Public interface
   public syvelinIGui3dWebCameraImageController syvelinController {
      get { return _controller; }
   }


   ////
   // MonoBehavior interface
   void Awake() {
      useGUILayout = false;
      // Unlike the other wrappers, hands the component itself to the controller rather than its
      // GameObject.
      _controller.onAwake(this);
   }

   public void OnDestroy() {
      _controller.onDestroy();
   }

   private void Start() {

   }

   private void Update() {
      _controller.onUpdate();
   }

   void OnEnable() {

   }

   void OnDisable() {

   }
}
