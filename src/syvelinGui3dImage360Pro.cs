/*
 * Unity component that creates its controller at construction, forwards Awake and OnDestroy to it,
 * and exposes it through an interface property.
 */
using UnityEngine;


public class syvelinGui3dImage360Pro : MonoBehaviour
{
    public syvelinIGui3dImage360ProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private syvelinGui3dImage360ProController _controller = new syvelinGui3dImage360ProController();

    void Awake()
    {
        base.useGUILayout = false;

        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
};
