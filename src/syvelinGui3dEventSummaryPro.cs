/*
 * Unity component that owns a syvelinGui3dEventSummaryProController and exposes it only through
 * the interface. Awake hands the host MonoBehaviour to the controller's onAwake, and OnDestroy
 * calls the controller's teardown.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour shell that forwards Unity lifecycle calls to a
/// syvelinGui3dEventSummaryProController.
/// </summary>
public class syvelinGui3dEventSummaryPro : MonoBehaviour
{
    #region syvelinIGui3dEventSummaryProController(interface, Generic)
    public syvelinIGui3dEventSummaryProController syvelinController
    {
        get { return _controller; }
    }
    #endregion syvelinIGui3dEventSummaryProController(interface, Generic)

    #region syvelinGui3dEventSummaryPro(MonoBehaviour)
    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion syvelinGui3dEventSummaryPro(MonoBehaviour)

    #region private
    /// <summary>
    /// Created in the field initializer, so the controller exists before Awake passes it this
    /// component.
    /// </summary>
    private syvelinGui3dEventSummaryProController _controller = new syvelinGui3dEventSummaryProController();
    #endregion private
}
