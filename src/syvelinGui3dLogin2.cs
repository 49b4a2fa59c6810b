/*
 * Hosts a login controller on a GameObject: Awake turns off the OnGUI layout pass and hands the
 * GameObject to the controller's onAwake, and OnDestroy forwards teardown. Start and Update do
 * nothing.
 */
using syvelin.Unity;
using UnityEngine;

public class syvelinGui3dLogin2 : UnityEngine.MonoBehaviour
{
    syvelinGui3dLogin2Controller _controller = new syvelinGui3dLogin2Controller();

    //--------------------------------------------------------------------------
    public syvelinIGui3dLogin2Controller syvelinController
    {
        get { return _controller; }
    }

    //--------------------------------------------------------------------------
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(gameObject);
    }

    //--------------------------------------------------------------------------
    public void OnDestroy()
    {
        _controller.onDestroy();
    }

    //--------------------------------------------------------------------------
    void Start()
    {
    }

    //--------------------------------------------------------------------------
    void Update()
    {
    }
};
