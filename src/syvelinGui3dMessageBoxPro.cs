/*
 * A MonoBehaviour shell that owns a message box controller, forwards Unity's Awake and OnDestroy
 * to it, and exposes it through syvelinController.
 */
using UnityEngine;
using System.Timers;

public class syvelinGui3dMessageBoxPro : MonoBehaviour
{
    public syvelinIGui3dMessageBoxProController syvelinController
    {
        get { return _controller; }
    }

    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }

    private syvelinGui3dMessageBoxProController _controller = new syvelinGui3dMessageBoxProController();
}
