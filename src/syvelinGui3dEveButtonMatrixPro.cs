/*
 * Unity component that owns a button matrix controller, exposes it through syvelinController, and
 * forwards Awake and OnDestroy to the controller's onAwake and onDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveButtonMatrixPro : MonoBehaviour {
    #region Data Members

    syvelinGui3dEveButtonMatrixProController _controller = new syvelinGui3dEveButtonMatrixProController();

    #endregion

    #region Properties

    public syvelinIGui3dEveButtonMatrixProController syvelinController {
        get {
            return _controller;
        }
    }

    #endregion

    #region Callbacks

    void Awake() {
        // Turns off the OnGUI layout pass for this component.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy() {
        _controller.onDestroy();
    }

    #endregion
}
