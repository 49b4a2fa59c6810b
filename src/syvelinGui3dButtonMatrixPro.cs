/*
 * Unity component that creates one button-matrix controller per instance, forwards Awake and
 * OnDestroy to it, and exposes it through its interface.
 */
using UnityEngine;

public class syvelinGui3dButtonMatrixPro : MonoBehaviour {
    private syvelinGui3dButtonMatrixProController _controller = new syvelinGui3dButtonMatrixProController();


    public syvelinIGui3dButtonMatrixProController syvelinController { get { return _controller; } }


    void Awake() { 
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy() {
        _controller.onDestroy();
    }
}
