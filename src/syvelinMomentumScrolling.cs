/*
 * Produces a per-axis value that decays exponentially from a start amplitude to zero, as momentum
 * after a scroll. Start sets the amplitude and arms each axis whose amplitude and time constant
 * are both nonzero. Each Update then advances the active axes by frame time and exposes the
 * current value through deltaPosition.
 */
using syvelin.Unity;
using UnityEngine;

public class syvelinMomentumScrolling
{
    int _state = 0; // 1 = x axe, 2 = y axe, 4 = z axe
    Vector3 _amplitude = Vector3.zero;
    Vector3 _time = Vector3.zero;
    Vector3 _delta = Vector3.zero;
    Vector3 _deltaPosition = Vector3.zero;

    public bool isActive
    {
        get { return _state != 0; }
    }

    public Vector3 time
    {
        get { return _time; }
        set { _time = value;}
    }

    public Vector3 deltaPosition
    {
        get { return _deltaPosition; }
    }

    public bool Update()
    {
        if (_state == 0)
            return false;

        if ((_state & 0x1) == 0x1)
        {
            // d = 1 - e^(-elapsed/time). With time 0.5, after 0.5 s d is about 0.632 and
            // deltaPosition is 0.368 of the amplitude. An axis ends once d reaches 0.99, about 4.6
            // time constants, and is then snapped to exactly zero.
            _delta.x += UnityEngine.Time.deltaTime / _time.x;
            float d = 1.0f - Mathf.Exp(-_delta.x);
            if (d >= 0.99f)
            {
                d = 1f;
                _state &= ~0x1;
            }
            _deltaPosition.x = UnityEngine.Mathf.Lerp(_amplitude.x, 0f, d);
        }

        if ((_state & 0x2) == 0x2)
        {
            _delta.y += UnityEngine.Time.deltaTime / _time.y;
            float d = 1.0f - Mathf.Exp(-_delta.y);
            if (d >= 0.99f)
            {
                d = 1f;
                _state &= ~0x2;
            }
            _deltaPosition.y = UnityEngine.Mathf.Lerp(_amplitude.y, 0f, d);
        }

        if ((_state & 0x4) == 0x4)
        {
            _delta.z += UnityEngine.Time.deltaTime / _time.z;
            float d = 1.0f - Mathf.Exp(-_delta.z);
            if (d >= 0.99f)
            {
                d = 1f;
                _state &= ~0x4;
            }
            _deltaPosition.z = UnityEngine.Mathf.Lerp(_amplitude.z, 0f, d);
        }

        // Returns true whenever any axis was active on entry, including the call in which the last
        // one finishes.
        return true;
    }

    /// <summary>
    /// Axes are numbered 1, 2, 3 for x, y, z here while _state uses bits 1, 2, 4. Any other value,
    /// such as the 0 passed by Start, resets every axis.
    /// </summary>
    public void Stop(int axe)
    {
        switch (axe)
        {
            case 1:
                _state &= ~0x1;
                _amplitude.x = 0f;
                _delta.x = 0f;
                _deltaPosition.x = 0f;
                break;
            case 2:
                _state &= ~0x2;
                _amplitude.y = 0f;
                _delta.y = 0f;
                _deltaPosition.y = 0f;
                break;
            case 3:
                _state &= ~0x4;
                _amplitude.z = 0f;
                _delta.z = 0f;
                _deltaPosition.z = 0f;
                break;
            default:
                _state = 0;
                _amplitude = Vector3.zero;
                _delta = Vector3.zero;
                _deltaPosition = Vector3.zero;
                break;
        }
    }

    public void Start(Vector3 amplitude)
    {
        Stop(0);

        _amplitude = amplitude;
        // An axis with zero time would divide by zero in Update, so it stays idle.
        if ((_amplitude.x != 0) && (_time.x != 0))
            _state |= 1;
        if ((_amplitude.y != 0) && (_time.y != 0))
            _state |= 2;
        if ((_amplitude.z != 0) && (_time.z != 0))
            _state |= 4;
    }


};
