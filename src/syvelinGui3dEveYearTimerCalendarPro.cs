/*
 * Unity component that forwards Awake and OnDestroy to a year timer calendar controller, turning
 * off GUI layout first, and exposes that controller through a read-only property.
 */
using UnityEngine;

using syvelin;


public class syvelinGui3dEveYearTimerCalendarPro : MonoBehaviour {

  #region Properties
  public syvelinIGui3dEveYearTimerCalendarProController syvelinController {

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

  private syvelinGui3dEveYearTimerCalendarProController _controller = new syvelinGui3dEveYearTimerCalendarProController();
}
