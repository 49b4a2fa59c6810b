/*
 * A Unity component that creates the time-interval row controller alongside itself, passes Awake
 * and OnDestroy on to it, and exposes it through its interface.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRowTimeIntervalPro : MonoBehaviour
{
    public syvelinIGui3dEveRowTimeIntervalProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private void Awake()
    {
        // Turns off the immediate-mode GUI layout pass before waking the controller with this
        // behaviour.
        useGUILayout = false;
        _controller.onAwake(this);

    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    private syvelinGui3dEveRowTimeIntervalProController _controller = new syvelinGui3dEveRowTimeIntervalProController();
}
