/*
 * Unity component that owns one shutter row controller, hands itself to it on Awake and forwards
 * OnDestroy, exposing the controller through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveRowShutterPro : MonoBehaviour {

    syvelinGui3dEveRowShutterProController _controller = new syvelinGui3dEveRowShutterProController();

    public syvelinIGui3dEveRowShutterProController syvelinController {
        get {
            return _controller;
        }
    }

    void Awake () {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy () {
        _controller.onDestroy();
    }
}
