/*
 * A MonoBehaviour that owns a text controller, forwards Awake and OnDestroy to it, and exposes it
 * through syvelinController.
 */
using UnityEngine;


public class syvelinGui3dTextPro : MonoBehaviour
{
  //
  // public
  //

  public syvelinIGui3dTextProController syvelinController
  {
    get{ return _controller; }
  }

  //
  // private
  //

  private syvelinGui3dTextProController _controller = new syvelinGui3dTextProController();

  private void Awake()
  {
    // Turns off the OnGUI layout pass for this component.
    useGUILayout = false;

    _controller.onAwake(this);
  }
  private void OnDestroy()
  {
    _controller.onDestroy();
  }
}
