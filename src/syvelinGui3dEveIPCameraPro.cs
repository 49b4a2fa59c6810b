/*
 * A Unity component that creates one controller with the object, exposes it only through an
 * interface-typed property, and forwards Awake and OnDestroy to it, passing itself on Awake.
 */
using UnityEngine;


public class syvelinGui3dEveIPCameraPro : MonoBehaviour
{
    private syvelinGui3dEveIPCameraProController _controller = new syvelinGui3dEveIPCameraProController();

    public syvelinIGui3dEveIPCameraProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    #region MonoBehaviour command
    //**************************************************************
    //**************************************************************
    void Awake( )
    {
        // Setting useGUILayout false tells Unity to skip the GUILayout pass for this behaviour's
        // OnGUI calls.
        useGUILayout = false;

        _controller.onAwake( this );
    }
    //**************************************************************
    //**************************************************************
    void OnDestroy( )
    {
        _controller.onDestroy( );
    }
    #endregion
}
