/*
 * Counts frame time up to a duration: Start rewinds and arms it, and each Update adds
 * Time.deltaTime until the duration is reached, then clamps there and stops.
 */
using syvelin.Unity;
using UnityEngine;

public class syvelinStateMachineTimer
{
    int _state = 0;
    float _time;
    float _duration;

    public bool isActive
    {
        get { return _state != 0; }
    }

    public float duration
    {
        get { return _duration; }
        set { _duration = value; }
    }

    public float GetNormalizedTime()
    {
        // Example: duration 2 with 0.5 s elapsed gives 0.25; after completion it stays at 1.
        return _time / _duration;
    }

    public syvelinStateMachineTimer()
    {
        Stop();
    }

    public void Start()
    {
        Stop();
        _time = 0.0f;
        _state |= 1;
    }

    public void Stop()
    {
        _state = 0;
    }

    public bool Update()
    {
        if (_state == 0)
            return false;

        _time += UnityEngine.Time.deltaTime;
        // Update still returns true on the frame that completes the timer.
        if (_time >= _duration)
        {
            _time = _duration;
            Stop();
        }
        return true;
    }

};
