/*
 * Unity component that owns a preset button controller, exposes it through syvelinController, and
 * forwards Awake and OnDestroy to the controller's onAwake and onDestroy.
 */
using UnityEngine;


public class syvelinGui3dEveButtonPresetPro : MonoBehaviour {
    #region Data Members

    syvelinGui3dEveButtonPresetProController _controller = new syvelinGui3dEveButtonPresetProController();

    #endregion

    #region Properties

    public syvelinIGui3dEveButtonPresetProController syvelinController {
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
