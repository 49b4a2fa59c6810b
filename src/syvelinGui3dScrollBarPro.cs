/*
 * Unity component that hands its Awake and OnDestroy to a scroll bar controller, exposes that
 * controller through its interface, and turns off OnGUI layout.
 */
using UnityEngine;

public class syvelinGui3dScrollBarPro : MonoBehaviour
{
    private syvelinGui3dScrollBarProController _controller = new syvelinGui3dScrollBarProController();

    public syvelinIGui3dScrollBarProController syvelinController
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
