/*
 * A MonoBehaviour that forwards Unity's Awake and OnDestroy to its controller and exposes that
 * controller through an interface.
 */
using UnityEngine;


public class syvelinGui3dEventPro : MonoBehaviour
{
    private syvelinGui3dEventProController _controller = new syvelinGui3dEventProController();

    public syvelinIGui3dEventProController syvelinController
    {
        get { return _controller; }
    }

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
