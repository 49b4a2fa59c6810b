/*
 * Hosts a password message box controller on a Unity object. It passes the behaviour to the
 * controller in Awake and forwards OnDestroy; other code reaches the box through
 * syvelinController.
 */
using UnityEngine;

public class syvelinGui3dPasswordMessageBoxPro : MonoBehaviour
{
    //--- Members ------------------------------------------------------------
    private syvelinGui3dPasswordMessageBoxProController _controller = new syvelinGui3dPasswordMessageBoxProController();
    public syvelinIGui3dPasswordMessageBoxProController syvelinController
    {
        get { return _controller; }
    }
    //--- Methods ------------------------------------------------------------
    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
