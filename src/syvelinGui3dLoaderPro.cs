/*
 * Hosts a loader controller on a GameObject and forwards Unity lifecycle calls to it. The
 * controller starts and stops the two coroutines below by name through this behaviour. co_clip and
 * co_timeout must therefore keep these names and stay on this class.
 */
using syvelin.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dLoaderPro : UnityEngine.MonoBehaviour
{
    syvelinGui3dLoaderProController _controller = new syvelinGui3dLoaderProController();

    //--------------------------------------------------------------------------
    public syvelinIGui3dLoaderProController syvelinController
    {
        get { return _controller; }
    }

    //--------------------------------------------------------------------------
    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    //--------------------------------------------------------------------------
    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    //--------------------------------------------------------------------------
    private void Start()
    {
        // Start and OnEnable both call co_Start, which stops any running co_clip first, so only
        // one copy runs.
        _controller.co_Start();
    }

    //--------------------------------------------------------------------------
    private void OnEnable()
    {
        _controller.co_Start();
    }

    //--------------------------------------------------------------------------
    private void OnDisable()
    {
        _controller.co_StopTimeout();
        _controller.co_Stop();
    }

    //--------------------------------------------------------------------------
    IEnumerator co_clip()
    {
        // Resets the loader once, then advances its rotation and fade every frame until the
        // coroutine is stopped.
        _controller.co_ResetLoader();

        while (true)
        {
            _controller.co_UpdateLoader();
            yield return null;
        }
    }

    //--------------------------------------------------------------------------
    IEnumerator co_timeout(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // The callback is invoked directly, so onTimeoutCallback is expected to be set before
        // SetTimeout.
        _controller.onTimeoutCallback(_controller);
    }
};
