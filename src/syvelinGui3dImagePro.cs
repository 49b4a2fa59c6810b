/*
 * MonoBehaviour that owns an image controller, hands it this object in Awake, tells it to clean up
 * in OnDestroy, and exposes it as an interface.
 */
using UnityEngine;


public class syvelinGui3dImagePro : MonoBehaviour
{
    public syvelinIGui3dImageProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private syvelinGui3dImageProController _controller = new syvelinGui3dImageProController();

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
