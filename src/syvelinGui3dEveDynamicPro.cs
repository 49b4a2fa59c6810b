/*
 * Unity component that turns off GUILayout and passes its Awake and OnDestroy on to the dynamic
 * controller it creates and exposes.
 */
using UnityEngine;


public class syvelinGui3dEveDynamicPro : MonoBehaviour
{
    public syvelinIGui3dEveDynamicProController syvelinController { get { return _controller; } }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
    
    private syvelinGui3dEveDynamicProController _controller = new syvelinGui3dEveDynamicProController();
}
