/*
 * Unity component that hosts one login row. Awake hands itself to its controller and OnDestroy
 * forwards teardown. Two coroutines slide the row's slide layer sideways by the edit layer's width
 * and back, firing the controller's edit-mode callbacks around the motion.
 */
using UnityEngine;
using System.Collections;

using syvelin.Unity.Gui;

public class syvelinGui3dLogin2Item : MonoBehaviour {
   syvelinGui3dLogin2ItemController _controller = new syvelinGui3dLogin2ItemController();
   public syvelinIGui3dLogin2ItemController syvelinController { get { return _controller; } }

   void Awake() {
      useGUILayout = false;
      _controller.onAwake(this);
   }

   public void OnDestroy() {
      _controller.onDestroy();
   }

   // Use this for initialization
   void Start() {
   }

   // Update is called once per frame
   void Update() {
   }

   /// <summary>
   /// Fires the start-edit callback first, then moves the slide layer left by the edit layer's
   /// width over fadeTime. Each frame lerps from the already moved x by an OutExpo factor, and the
   /// final assignment snaps it to the exact end.
   /// </summary>
   IEnumerator co_open() {
      _controller.onStartEditModeCallback();
      Vector3 pos = _controller.slideItem.item.transform.localPosition;
      float end = -_controller.editItem.item.size.x;
      float time = 0;

      while (time < syvelinGui3dSystem.fadeTime) {
         time += Time.deltaTime;
         float t = time / (float)syvelinGui3dSystem.fadeTime;
         pos.x = Mathf.Lerp(pos.x, end, syvelinAnimatorEase.OutExpo(0, 1, t));
         _controller.slideItem.item.transform.localPosition = pos;
         yield return null;
      }
      pos.x = end;
      _controller.slideItem.item.transform.localPosition = pos;
      yield return null;
   }
   /// <summary>
   /// Mirrors co_open back to x = 0, firing the end-edit callback only after the slide has
   /// finished.
   /// </summary>
   IEnumerator co_close() {
      Vector3 pos = _controller.slideItem.item.transform.localPosition;
      float end = 0;
      float time = 0;

      while (time < syvelinGui3dSystem.fadeTime) {
         time += Time.deltaTime;
         float t = time / (float)syvelinGui3dSystem.fadeTime;
         pos.x = Mathf.Lerp(pos.x, end, syvelinAnimatorEase.OutExpo(0, 1, t));
         _controller.slideItem.item.transform.localPosition = pos;
         yield return null;
      }
      pos.x = 0;
      _controller.slideItem.item.transform.localPosition = pos;
      _controller.onEndEditModeCallback();
      yield return null;
   }
}
