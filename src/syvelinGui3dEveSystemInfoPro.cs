/*
 * A component that owns a system-info controller, passes itself to it on Awake so the controller
 * can build its row and list, and hands teardown to it on OnDestroy.
 */
using UnityEngine;
using syvelin.Unity;

/// <summary>
/// A GUI 3d component
/// </summary>
public class syvelinGui3dEveSystemInfoPro : MonoBehaviour
{
	// Prpoerty
    public syvelinIGui3dEveSystemInfoProController syvelinController { get { return _controller; } }
	
	// Private method
    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    private syvelinGui3dEveSystemInfoProController _controller = new syvelinGui3dEveSystemInfoProController();
}
