/*
 * MonoBehaviour shell owning a date-time picker controller: Awake switches useGUILayout off and
 * hands it this behaviour, and OnDestroy tears it down.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveDateTimePickerPro : MonoBehaviour 
{
    //Controller
    syvelinGui3dEveDateTimePickerProController _controller = new syvelinGui3dEveDateTimePickerProController();
    public syvelinIGui3dEveDateTimePickerProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
