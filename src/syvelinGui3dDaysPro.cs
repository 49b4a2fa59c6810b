/*
 * A MonoBehaviour shell whose Awake and OnDestroy forward to a day-picker controller, which it
 * exposes through syvelinController.
 */
using UnityEngine;

public class syvelinGui3dDaysPro : MonoBehaviour
{
    public syvelinIGui3dDaysProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    private syvelinGui3dDaysProController _controller = new syvelinGui3dDaysProController();
}
