/*
 * Unity component that owns a garden row controller and passes its Awake and OnDestroy to the
 * controller's onAwake and onDestroy.
 */
using UnityEngine;


public class syvelinGui3dRowGardenPro : MonoBehaviour
{
    private syvelinGui3dRowGardenProController _controller = new syvelinGui3dRowGardenProController();
    public syvelinIGui3dRowGardenProController syvelinController
    {
        get { return _controller; }
    }

    private void Awake()
    {
        // Turns off Unity's GUILayout pass for this component.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    

}
