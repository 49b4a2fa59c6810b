/*
 * Hosts a custom button: the component creates its controller, passes itself to it on Awake and
 * forwards destruction on OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveCustomButtonPro : MonoBehaviour
{
    public syvelinIGui3dEveCustomButtonProController syvelinController
    {
        get { return _controller; }
    }

    private syvelinGui3dEveCustomButtonProController _controller = new syvelinGui3dEveCustomButtonProController();

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    
}
