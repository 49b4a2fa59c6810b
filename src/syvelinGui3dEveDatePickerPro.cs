/*
 * MonoBehaviour shell owning a date picker controller: Awake switches useGUILayout off and hands
 * the controller this behaviour, and OnDestroy tears it down.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveDatePickerPro : MonoBehaviour 
{
    //Controller
    syvelinGui3dEveDatePickerProController _controller = new syvelinGui3dEveDatePickerProController();
    public syvelinIGui3dEveDatePickerProController syvelinController { get { return _controller; } }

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
