using UnityEngine;
using syvelin.Unity.Gui;

/// <summary>
/// Behaviour of the syvelinGui3dEveChronothermostatSliderPro controller
/// </summary>


public class syvelinGui3dEveChronothermostatSliderPro : MonoBehaviour
{
    public syvelinIGui3dEveChronothermostatSliderProController syvelinController
    {
        get { return _controller; }
    }

    /// <summary>
    /// The controller is created with the component and wired in Awake, so syvelinController is
    /// usable after Awake.
    /// </summary>
    void Awake()
    {
        this.useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    private syvelinGui3dEveChronothermostatSliderProController _controller = new syvelinGui3dEveChronothermostatSliderProController();
}
