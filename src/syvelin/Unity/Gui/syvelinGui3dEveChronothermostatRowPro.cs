/*
 * Unity component that holds a serialized row-chronothermostat controller and exposes it through
 * its interface. Awake turns off GUILayout and passes this behaviour to the controller's onAwake,
 * and OnDestroy forwards to onDestroy, so the controller's setup and teardown follow the
 * GameObject's lifetime.
 */
using UnityEngine;

namespace syvelin.Unity.Gui {
  /**
  * \brief Component class that deals with the system.
  * \since 2015/05/13
  */
  public class syvelinGui3dEveChronothermostatRowPro : MonoBehaviour {
    [SerializeField]
    private syvelinGui3dEveRowChronothermostatProController _controller = new syvelinGui3dEveRowChronothermostatProController();

    public syvelinIGui3dEveRowChronothermostatProController syvelinController {
      get { return _controller; }
    }


    //=============================================================================================================
    // METHODS
    //=============================================================================================================
    void Awake() {
      useGUILayout = false;
      _controller.onAwake( this );
    }


    void OnDestroy() {
      _controller.onDestroy();
    }

  }

} // namespace syvelin.Unity.Gui
