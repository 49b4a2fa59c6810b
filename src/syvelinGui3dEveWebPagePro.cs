/*
 * Creates a web-page controller with the component, hands it the behaviour in Awake with Unity's
 * OnGUI layout disabled, and releases it in OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveWebPagePro : MonoBehaviour
{
    public syvelinIGui3dEveWebPageProController syvelinController { get { return _controller; } }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    syvelinGui3dEveWebPageProController _controller = new syvelinGui3dEveWebPageProController();
}
