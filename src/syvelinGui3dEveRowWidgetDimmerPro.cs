/*
 * Holds a web-page row controller created with the component, starts it in Awake after turning off
 * Unity's OnGUI layout pass, and tears it down in OnDestroy.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dEveRowWidgetDimmerPro : MonoBehaviour
{
    public syvelinIGui3dEveRowWidgetDimmerProController syvelinController { get { return _controller; } }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    syvelinGui3dEveRowWidgetDimmerProController _controller = new syvelinGui3dEveRowWidgetDimmerProController();
}
