using UnityEngine;

/// <summary>
/// interface class
/// </summary>
public class syvelinGui3dTimingSchedulerPro : MonoBehaviour
{
    private syvelinGui3dTimingSchedulerProController _controller = new syvelinGui3dTimingSchedulerProController();

    public syvelinIGui3dTimingSchedulerProController syvelinController
    {
        get { return _controller; }
    }

    /// <summary>
    /// awake game object event handler
    /// </summary>
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }


    /// <summary>
    /// delete game object event handler
    /// </summary>
    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
