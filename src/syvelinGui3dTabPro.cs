using syvelin.Unity.Gui;
using UnityEngine;

/*
 *
 * MonoBehaviour Tab Pro class
 * 
 */
/// <summary>
/// IN-BETA base class to implement 3d tab.
/// </summary>
public class syvelinGui3dTabPro : MonoBehaviour {

    //---------------------------------------------------------------------------
    //
    //	private/protected to this class attributes
    //
    //---------------------------------------------------------------------------

    private syvelinGui3dTabProController _controller = new syvelinGui3dTabProController();
    //---------------------------------------------------------------------------
    //
    //	public accessors
    //
    //---------------------------------------------------------------------------

    /// <summary>
    /// IN-BETA base class to implement 3d tab button controller.  This will not likely be documented
    /// any better so feel free to contribute through detailed code documentation.
    /// </summary>
    /// <value>SYVELIN Tab Button Controller</value>
    public syvelinIGui3dTabProController syvelinController {
        get { return _controller; }        
    }

    //---------------------------------------------------------------------------
    //
    //	unity event handlers
    //
    //---------------------------------------------------------------------------

    private void Awake() {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy() {
        _controller.onDestroy();
    }
}
