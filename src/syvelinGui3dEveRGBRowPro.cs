/*
 * Unity component that owns a row RGB controller and forwards Awake and OnDestroy to its onAwake
 * and onDestroy, so the controller builds its elements and later terminates them.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRGBRowPro : MonoBehaviour
{
    // Private
    //
    private syvelinGui3dEveRowRGBProController _controller = new syvelinGui3dEveRowRGBProController();

    // Public
    //
    public syvelinIGui3dEveRowRGBProController syvelinController
    {
        get { return _controller; }
    }

    // Unity hooks
    //
    void Awake()
    {
        useGUILayout = false;   // Optimization
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
