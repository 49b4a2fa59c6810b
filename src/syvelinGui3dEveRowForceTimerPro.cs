/*
 * A Unity component that creates its row controller, calls the controller's onAwake in Awake with
 * OnGUI layout disabled, and calls onDestroy in OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveRowForceTimerPro : MonoBehaviour
{
    private syvelinGui3dEveRowForceTimerProController _controller = new syvelinGui3dEveRowForceTimerProController();

    public syvelinIGui3dEveRowForceTimerProController syvelinController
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
