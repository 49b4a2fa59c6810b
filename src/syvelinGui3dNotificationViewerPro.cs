/*
 * Hosts a notification viewer controller on a Unity object. It passes the behaviour to the
 * controller in Awake and forwards OnDestroy; other code reaches the viewer through
 * syvelinController.
 */
using UnityEngine;

public class syvelinGui3dNotificationViewerPro : MonoBehaviour
{
    //--- Members ------------------------------------------------------------
    private syvelinGui3dNotificationViewerProController _controller = new syvelinGui3dNotificationViewerProController();

    public syvelinIGui3dNotificationViewerProController syvelinController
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
