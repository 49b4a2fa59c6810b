/*
 * Unity component that owns a drop-down row controller and passes its Awake and OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dEveRowDropDownPro : MonoBehaviour
{
  #region Properties

  public syvelinIGui3dEveRowDropDownProController syvelinController
  {
    get { return (this._controller); }
  }

  #endregion

  #region Events

  private void Awake()
  {
    this.useGUILayout = false; //optimization
    // The controller's children exist only after this call, so they are unset before Awake.
    this._controller.onAwake(this);
  }

  private void OnDestroy()
  {
    this._controller.onDestroy();
  }

  #endregion

  #region Member Variables

  syvelinGui3dEveRowDropDownProController _controller = new syvelinGui3dEveRowDropDownProController();

  #endregion
}
