/*
 * Unity component that holds a serialized chronothermostat controller and exposes it through its
 * interface. Awake passes this behaviour to the controller's onAwake, and OnDestroy forwards to
 * onDestroy, so the controller's setup and teardown follow the GameObject's lifetime.
 */
using UnityEngine;

namespace syvelin.Unity.Gui {
  /**
  * \brief Component class that deals with the system.
  * \since 2015/02/05
  */
  public class syvelinGui3dEveChronothermostatPro : MonoBehaviour {
    [SerializeField]
    private syvelinGui3dEveChronothermostatProController _controller = new syvelinGui3dEveChronothermostatProController();

    public syvelinIGui3dEveChronothermostatProController syvelinController {
      get { return _controller; }
    }


    //=============================================================================================================
    // METHODS
    //=============================================================================================================
    void Awake() {
      // Turning off useGUILayout skips Unity's OnGUI layout pass for this behaviour.
      useGUILayout = false;
      _controller.onAwake( this );
    }


    void OnDestroy() {
      _controller.onDestroy();
    }

  }

} // namespace syvelin.Unity.Gui
