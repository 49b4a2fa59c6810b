using UnityEngine;

/// <summary>
/// MonoBehaviour wrapper that hosts a syvelinGui3dButtonProController and passes Awake and
/// OnDestroy on to it.
/// </summary>
public class syvelinGui3dButtonPro : MonoBehaviour
{
    syvelinGui3dButtonProController _controller = new syvelinGui3dButtonProController();

    public syvelinIGui3dButtonProController syvelinController { get { return _controller; } }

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
