/*
 * Unity component that passes Awake and OnDestroy to the syvelinGui3dBarGraphProController it
 * creates, and exposes that controller as syvelinController.
 */
using UnityEngine;

public class syvelinGui3dBarGraphPro : MonoBehaviour {
    public syvelinIGui3dBarGraphProController syvelinController { get { return _controller; } }
    private void Awake() {
        useGUILayout = false;
        _controller.onAwake(this);
    }
    private void OnDestroy() {
        _controller.onDestroy();
    }
#region private
    private syvelinGui3dBarGraphProController _controller = new syvelinGui3dBarGraphProController();
#endregion
}
