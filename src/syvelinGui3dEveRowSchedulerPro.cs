using UnityEngine;

/// <summary>
/// Unity host for a scheduler row; its controller is created with the component and receives Awake
/// and OnDestroy.
/// </summary>
public class syvelinGui3dEveRowSchedulerPro : MonoBehaviour
{
    public syvelinIGui3dEveRowSchedulerProController syvelinController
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

    private syvelinGui3dEveRowSchedulerProController _controller = new syvelinGui3dEveRowSchedulerProController();
}
