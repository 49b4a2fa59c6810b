using UnityEngine;

/// <summary>
/// interface class
/// </summary>
public class syvelinGui3dEveRowTimerEditorPro : MonoBehaviour
{
    private syvelinGui3dEveRowTimerEditorProController _controller = new syvelinGui3dEveRowTimerEditorProController();

    public syvelinIGui3dEveRowTimerEditorProController syvelinController 
    {
        get { return _controller; }
    }

    /// <summary>
    /// awake game object event handler
    /// </summary>
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }


    /// <summary>
    /// delete game object event handler
    /// </summary>
    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
