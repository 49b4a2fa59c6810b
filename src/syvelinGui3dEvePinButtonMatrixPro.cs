/*
 * Hosts a pin button matrix controller on a Unity object. The controller is created along with the
 * component, gets the behaviour in Awake and is told about destruction in OnDestroy. Other code
 * reaches it through syvelinController.
 */
using UnityEngine;
using ArabicSupport;
using System.Timers;

public class syvelinGui3dEvePinButtonMatrixPro : MonoBehaviour
{
    //--- Members ------------------------------------------------------------
    private syvelinGui3dEvePinButtonMatrixProController _controller = new syvelinGui3dEvePinButtonMatrixProController();

    public syvelinIGui3dEvePinButtonMatrixProController syvelinController
    {
        get { return _controller; }
    }
    //--- Methods ------------------------------------------------------------
    void Awake()
    {
        // Turning off useGUILayout skips Unity's OnGUI layout pass for this component.
        useGUILayout = false;

        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }


}
