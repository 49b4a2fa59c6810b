/*
 * Unity component that hosts a list-view row controller: Awake switches off GUI layout and wakes
 * it, and OnDestroy destroys it.
 */
using UnityEngine;

public class syvelinGui3dEveListViewRowPro : MonoBehaviour
{
    private syvelinGui3dEveRowListViewProController _controller = new syvelinGui3dEveRowListViewProController();
    public syvelinIGui3dEveRowListViewProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
}
