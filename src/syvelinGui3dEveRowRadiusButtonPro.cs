/*
 * A Unity component that creates the radio-button row controller alongside itself, passes Awake
 * and OnDestroy on to it, and exposes it through its interface.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRowRadiusButtonPro : MonoBehaviour
{
    public syvelinIGui3dEveRowRadiusButtonProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private void Awake()
    {
        // Turns off the immediate-mode GUI layout pass for this component.
        useGUILayout = false;
        _controller.onAwake(this);

    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    private syvelinGui3dEveRowRadiusButtonProController _controller = new syvelinGui3dEveRowRadiusButtonProController();
}
