/*
 * Hosts a login controller created with the component, passes it this MonoBehaviour on Awake and
 * tears it down on OnDestroy, with IMGUI layout turned off.
 */
using UnityEngine;

public class syvelinGui3dEveLoginPro : MonoBehaviour
{
    private syvelinGui3dEveLoginProController _controller = new syvelinGui3dEveLoginProController();

    public syvelinIGui3dEveLoginProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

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
