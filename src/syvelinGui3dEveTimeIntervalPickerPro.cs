/*
 * A component that owns a time-interval picker controller, passes itself to it on Awake so the
 * controller can set itself up, and hands teardown to it on OnDestroy.
 */
using UnityEngine;
using syvelin.Unity;

/// <summary>
/// A GUI 3d component
/// </summary>
public class syvelinGui3dEveTimeIntervalPickerPro : MonoBehaviour
{
	// Prpoerty
    public syvelinIGui3dEveTimeIntervalPickerProController syvelinController { get { return _controller; } }
	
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

    private syvelinGui3dEveTimeIntervalPickerProController _controller = new syvelinGui3dEveTimeIntervalPickerProController();
}
