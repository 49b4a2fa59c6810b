/*
 * Unity component that owns one controller: Awake turns off GUILayout and passes itself to the
 * controller, OnDestroy tears it down, and a property exposes it.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRemoteControlPro : MonoBehaviour {

    syvelinGui3dEveRemoteControlProController _controller = new syvelinGui3dEveRemoteControlProController();

    public syvelinIGui3dEveRemoteControlProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

}
