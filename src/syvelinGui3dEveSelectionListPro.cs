using syvelin.Unity.Gui;
using UnityEngine;

/// <summary>
/// To be able to instantiate this component with:
/// new GameObject().AddComponent<syvelinGui3dEveSelectionListPro>();
/// </summary>
public class syvelinGui3dEveSelectionListPro : MonoBehaviour
{
    /// <summary>
    /// Created at field initialisation so that Awake can hand this component to the controller
    /// before any other code reads syvelinController.
    /// </summary>
    private syvelinGui3dEveSelectionListProController _controller = new syvelinGui3dEveSelectionListProController();

    public syvelinIGui3dEveSelectionListProController syvelinController { get => _controller; }

    /// <summary>
    /// Turns off the immediate-mode GUI layout pass and wires the controller to this behaviour.
    /// This runs once per component.
    /// </summary>
    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    /// <summary>
    /// Lets the controller release its base button when the GameObject is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
