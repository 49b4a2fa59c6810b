using syvelin.Unity.Gui;
using UnityEngine;

/// <summary>
/// To be able to instantiate this component with:
/// new GameObject().AddComponent<syvelinGui3dEveTimerPro>();
/// </summary>
public class syvelinGui3dEveTimerPro : MonoBehaviour
{
    /// <summary>
    /// Created at field initialisation so Awake can pass this component to the controller before
    /// syvelinController is read.
    /// </summary>
    private syvelinGui3dEveTimerProController _controller = new syvelinGui3dEveTimerProController();

    public syvelinIGui3dEveTimerProController syvelinController { get => _controller; }

    /// <summary>
    /// Turns off the immediate-mode GUI layout pass and initialises the controller once per
    /// component.
    /// </summary>
    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
