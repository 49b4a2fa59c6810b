/*
 * Unity component that creates an event-summary controller and forwards its Awake and OnDestroy
 * calls to it.
 */
using UnityEngine;

public class syvelinGui3dEveEventSummaryPro : MonoBehaviour
{
    public syvelinIGui3dEveEventSummaryProController syvelinController
    {
        get { return _controller; }
    }

    syvelinGui3dEveEventSummaryProController _controller = new syvelinGui3dEveEventSummaryProController();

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
