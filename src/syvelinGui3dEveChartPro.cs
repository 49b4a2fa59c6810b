using UnityEngine;

public class syvelinGui3dEveChartPro : MonoBehaviour
{
    /// <summary>
    /// The controller is created at field initialisation, so syvelinController is non-null even
    /// before Awake.
    /// </summary>
    private syvelinGui3dEveChartProController _controller = new syvelinGui3dEveChartProController();
    public syvelinIGui3dEveChartProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        // This skips Unity's OnGUI layout pass for this behaviour.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
