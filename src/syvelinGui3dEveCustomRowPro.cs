/*
 * Hosts a custom row: the component creates its controller, passes itself to it on Awake and
 * forwards destruction on OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveCustomRowPro : MonoBehaviour
{
    public syvelinIGui3dEveCustomRowProController syvelinController
    {
        get { return _controller; }
    }

    private syvelinGui3dEveCustomRowProController _controller = new syvelinGui3dEveCustomRowProController();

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
