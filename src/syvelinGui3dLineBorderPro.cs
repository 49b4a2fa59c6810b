/*
 * MonoBehaviour holding a line-border controller: Awake passes it this object, OnDestroy releases
 * it, and the property exposes its interface.
 */
using UnityEngine;


public class syvelinGui3dLineBorderPro : MonoBehaviour
{
    public syvelinIGui3dLineBorderProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private syvelinGui3dLineBorderProController _controller = new syvelinGui3dLineBorderProController();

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
