/*
 * A Unity component that creates its row controller with itself, starts it in Awake with OnGUI
 * layout disabled, and tears it down in OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveRowCheckInPro : MonoBehaviour
{
    private syvelinGui3dEveRowCheckInProController _controller = new syvelinGui3dEveRowCheckInProController();

    public syvelinIGui3dEveRowCheckInProController syvelinController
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
}
