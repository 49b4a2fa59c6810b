/*
 * Unity component that turns off GUILayout and hands its Awake and OnDestroy to the day-picker
 * controller it creates and exposes.
 */
using UnityEngine;

public class syvelinGui3dEveDaysPro : MonoBehaviour
{
    public syvelinIGui3dEveDaysProController syvelinController { get { return _controller; } }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    private syvelinGui3dEveDaysProController _controller = new syvelinGui3dEveDaysProController();


}
