/*
 * MonoBehaviour shell that creates its timer controller up front, passes itself to onAwake in
 * Awake, and calls onDestroy on destruction.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dTimerPro : MonoBehaviour
{
  private syvelinGui3dTimerProController _controller = new syvelinGui3dTimerProController();
  public  syvelinIGui3dTimerProController syvelinController => _controller;
  private void Awake() {
    useGUILayout = false;
    _controller.onAwake(this);
  }

  private void OnDestroy() {
    _controller.onDestroy();
  }
}
