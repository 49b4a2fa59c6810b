/*
 * Unity component that creates its controller when the object is constructed and passes its Awake
 * and OnDestroy calls on to it, with GUI layout turned off.
 */
using UnityEngine;

public class syvelinGui3dEveRowPinPadPro : MonoBehaviour
{
    public syvelinIGui3dEveRowPinPadProController syvelinController
    {
        get { return _controller; }
    }

    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    private syvelinGui3dEveRowPinPadProController _controller = new syvelinGui3dEveRowPinPadProController();
}
