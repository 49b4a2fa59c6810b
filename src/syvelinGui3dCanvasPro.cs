/*
 * MonoBehaviour host that creates a syvelinGui3dCanvasProController, hands itself to the
 * controller in Awake, forwards OnDestroy, and exposes the controller through its interface.
 */
using UnityEngine;

public class syvelinGui3dCanvasPro : MonoBehaviour
{
    //////////////////////////////////////////////////////////////////////////
    // USER OBJECTS
    syvelinGui3dCanvasProController _controller = new syvelinGui3dCanvasProController();
    //////////////////////////////////////////////////////////////////////////
    // PROPERTY
    public syvelinIGui3dCanvasProController syvelinController { get { return _controller; } }
    //////////////////////////////////////////////////////////////////////////
    // UNITY INTERFACE
    void Awake()
    {
        // Turns off Unity's OnGUI layout pass for this component.
        useGUILayout = false;
        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
