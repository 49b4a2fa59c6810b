/*
 * Unity component that passes its lifecycle to a tree navigator controller: Awake turns off GUI
 * layout and calls the controller's onAwake, OnDestroy calls onDestroy, and the controller is
 * exposed read-only.
 */
using UnityEngine;

using syvelin;


public class syvelinGui3dEveTreeNavigatorPro : MonoBehaviour {

  #region Properties
  public syvelinIGui3dEveTreeNavigatorProController syvelinController {

    get { return _controller; }
  }
  #endregion


  #region Private
  #endregion


  #region Protected
  #endregion


  #region Public
  #endregion



  private void Awake() {

    useGUILayout = false;

    _controller.onAwake(this);
  }

  private void OnDestroy() {

    _controller.onDestroy();
  }

  private syvelinGui3dEveTreeNavigatorProController _controller = new syvelinGui3dEveTreeNavigatorProController();
}
