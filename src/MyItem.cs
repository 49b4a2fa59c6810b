/*
 * Unity component that passes its Awake and OnDestroy to the MyItemController it owns, and exposes
 * that controller as syvelinController.
 */
using UnityEngine;

public class MyItem : MonoBehaviour {
    public IMyItemController syvelinController { get { return _controller; } }
    private void Awake() {
        useGUILayout = false;
        _controller.onAwake(this);
    }
    private void OnDestroy() {
        _controller.onDestroy();
    }
#region private
    private MyItemController _controller = new MyItemController();
#endregion
}
