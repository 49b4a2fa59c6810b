/*
 * Creates a chart controller with the component, starts it in Awake with OnGUI layout off, and
 * destroys it in OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dUIChartPro : MonoBehaviour
{
    public syvelinIGui3dUIChartProController syvelinController { get { return _controller; } }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    syvelinGui3dUIChartProController _controller = new syvelinGui3dUIChartProController();
}
