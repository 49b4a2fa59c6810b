/*
 * Unity component that owns a form row controller and passes its Awake and OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dEveRowFormPro : MonoBehaviour
{
  #region Properties

  public syvelinIGui3dEveRowFormProController syvelinController
  {
    get { return (this._controller); }
  }

  #endregion

  #region Events

  private void Awake()
  {
    this.useGUILayout = false; //optimization
    // The form button is created only by this call, so it is unset before Awake.
    this._controller.onAwake(this);
  }

  private void OnDestroy()
  {
    this._controller.onDestroy();
  }

  #endregion

  #region Member Variables

  private syvelinGui3dEveRowFormProController _controller = new syvelinGui3dEveRowFormProController();

  #endregion
}
