/*
 * A behaviour that forwards Awake and OnDestroy to its countdown controller, and holds a coroutine
 * that counts a time span down in one-second steps, pushes each remaining value to the controller
 * and then raises onEndTime.
 */
using UnityEngine;
using syvelin.Unity.Gui;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Behaviour of the syvelinGui3dEveCountdownPro controller
/// </summary>


public class syvelinGui3dEveCountdownPro : MonoBehaviour
{
    public syvelinIGui3dEveCountdownProController syvelinController
    {
        get { return _controller; }
    }

    void Awake()
    {
        this.useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    private IEnumerator co_Tick(System.TimeSpan time)
    {
        System.TimeSpan _time = time;
        // With 3 seconds the controller gets 2, 1 and 0, one second apart, and onEndTime fires one
        // second after 0; a zero start fires it at once.
        while (_time != System.TimeSpan.Zero)
        {
            _time = _time.Subtract(new System.TimeSpan(0, 0, 1));
            _controller.setTime(_time, false);
            yield return new WaitForSeconds(1);
        }

        if (_controller.onEndTime != null) _controller.onEndTime(_controller);
    }

    private syvelinGui3dEveCountdownProController _controller = new syvelinGui3dEveCountdownProController();
}
