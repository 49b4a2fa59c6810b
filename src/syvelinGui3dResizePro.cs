/*
 * Unity component that hands its Awake and OnDestroy to a resize handle controller, exposes that
 * controller through its interface, and turns off OnGUI layout.
 */
using UnityEngine;

public class syvelinGui3dResizePro : MonoBehaviour
{
    private syvelinGui3dResizeProController _controller = new syvelinGui3dResizeProController();

    public syvelinIGui3dResizeProController syvelinController
    {
        get
        {
            return _controller;
        }
    }
    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
