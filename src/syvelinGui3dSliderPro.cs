using syvelin.Unity.Gui;
using UnityEngine;

/*
 *
 * MonoBehaviour Slider Pro class
 * 
 */
/// <summary>
/// IN-BETA base class to implement 3d slider.
/// </summary>
public class syvelinGui3dSliderPro : MonoBehaviour {

    //---------------------------------------------------------------------------
    //
    //	private/protected to this class attributes
    //
    //---------------------------------------------------------------------------

    private syvelinGui3dSliderProController _controller = new syvelinGui3dSliderProController();
    //---------------------------------------------------------------------------
    //
    //	public accessors
    //
    //---------------------------------------------------------------------------

    /// <summary>
    /// IN-BETA base class to implement 3d slider button controller.  This will not likely be documented
    /// any better so feel free to contribute through detailed code documentation.
    /// </summary>
    /// <value>SYVELIN Slider Button Controller</value>
    public syvelinIGui3dSliderProController syvelinController {
        // The controller is built with the field initializer, so this never returns null, but its
        // parts exist only after Awake has run.
        get { return _controller; }
    }

    //---------------------------------------------------------------------------
    //
    //	unity event handlers
    //
    //---------------------------------------------------------------------------

    private void Awake() {
        // Turning off GUI layout stops Unity from running the immediate-mode layout pass for this
        // component.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    /// <summary>
    /// Releases the meshes and items created in Awake. A second Awake without this would leave the
    /// first set behind.
    /// </summary>
    private void OnDestroy() {
        _controller.onDestroy();
    }
}
