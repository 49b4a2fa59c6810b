/*
 * Unity component that owns a pop-up controller, passes itself to the controller on Awake so it
 * can build, and ends it on destroy.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dEvePopUpPro : MonoBehaviour
{
    private syvelinGui3dPopUpProController _controller = new syvelinGui3dPopUpProController();
    
    public syvelinIGui3dEvePopUpProController syvelinController { get { return _controller; } }
    
    void Awake()
    {
        this.useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
