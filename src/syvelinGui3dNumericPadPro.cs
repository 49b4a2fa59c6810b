/*
 * A MonoBehaviour shell that owns a numeric pad controller, forwards Unity's Awake and OnDestroy
 * to it, and exposes it through syvelinController.
 */
using UnityEngine;
using System.Timers;

public class syvelinGui3dNumericPadPro : MonoBehaviour
{
    public syvelinIGui3dNumericPadProController syvelinController
    {
        get { return _controller;  }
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

    private syvelinGui3dNumericPadProController _controller = new syvelinGui3dNumericPadProController();
}
