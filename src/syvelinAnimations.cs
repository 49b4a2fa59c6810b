/*
 * Tween components for Unity. syvelinAnimationClip holds one tween's settings, callbacks and
 * running flag, and starts or stops a coroutine named co_clip on the MonoBehaviour it receives in
 * onAwake. Each component below owns one clip, passes itself in Awake and implements co_clip. That
 * coroutine runs the start callback, waits out the delay and advances delta by frame time over
 * duration. It applies the eased value to the position, rotation, local scale or transparency of
 * the syvelinIGui3dItem in userData, then snaps to the end value, stops, runs the end callback and
 * destroys the component. The empty variant only reports eased progress through its callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinAnimationClip : syvelinIAnimationClip {
    public syvelinOnAnimationClipCallback onStartCallback { get { return m_onStartCallback; } set { m_onStartCallback = value; } }
    public syvelinOnAnimationClipCallback onUpdateCallback { get { return m_onUpdateCallback; } set { m_onUpdateCallback = value; } }
    public syvelinOnAnimationClipCallback onEndCallback { get { return m_onEndCallback; } set { m_onEndCallback = value; } }
    public syvelinAnimatorEase.EType easeType { get { return m_eType; } set { m_eType = value; } }
    public float duration { get { return m_duration; } set { m_duration = value; } }
    public float delta { get { return m_delta; } set { m_delta = value; } }
    public object start { get { return m_start; } set { m_start = value; } }
    public object end { get { return m_end; } set { m_end = value; } }
    public bool isRunning { get { return m_isRunning; } }
    public GameObject gameObject { get { return _behaviour.gameObject; } }
    public object userData { get { return m_userData; } set {m_userData = value;} }
    public void Start(float delay=0f) {
        // StartCoroutine with a name looks up co_clip on the behaviour, so the behaviour must
        // declare co_clip taking one float. A coroutine started by name can then be stopped by
        // name in Stop.
        _behaviour.StartCoroutine("co_clip", delay);
        m_isRunning = true;
    }
    public void Stop() {
        _behaviour.StopCoroutine("co_clip");
        m_isRunning = false;
    }
    public void Destroy() {
        Stop();
        // Only the component is destroyed, not its game object.
        MonoBehaviour.Destroy(_behaviour);
    }
#region syvelinIAnimationClip
    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;
    }
#endregion
#region private
    private MonoBehaviour _behaviour;
    private syvelinOnAnimationClipCallback m_onStartCallback;
    private syvelinOnAnimationClipCallback m_onUpdateCallback;
    private syvelinOnAnimationClipCallback m_onEndCallback;
    private syvelinAnimatorEase.EType m_eType;
    /// <summary>
    /// start and end default to a boxed int 0. The position, rotation, scale and transparency clips
    /// therefore need them replaced with boxed values of the matching type before Start.
    /// </summary>
    private float m_duration = 1f;
    private float m_delta;
    private object m_start = 0;
    private object m_end = 0;
    private bool m_isRunning;
    private object m_userData;
#endregion
}

public class syvelinAnimationClipEmpty : MonoBehaviour {
    public syvelinIAnimationClip syvelinAnimationClip { get { return m_clip; } }
    private void Awake() {
        m_clip.onAwake(this);
    }
    private IEnumerator co_clip(float delay) {
        if (m_clip.onStartCallback != null) {
            // The start callback runs before the delay, with a progress of 0.
            m_clip.onStartCallback(m_clip, 0f);
        }
        if (delay > 0f) {
            yield return new WaitForSeconds(delay);
        }
        m_clip.delta = 0f;
        // Example: with a duration of 0.5 at 60 frames per second, delta grows by about 0.033 each
        // frame. The loop ends after about 31 frames, once delta passes 1. The last eased value
        // may therefore come from a delta a little above 1.
        while (m_clip.delta <= 1f) {
            m_clip.delta += Time.deltaTime / m_clip.duration;
            if (m_clip.onUpdateCallback != null) {
                // The update callback receives the eased value between 0 and 1, not the raw delta.
                m_clip.onUpdateCallback(m_clip, syvelinAnimatorEase.GetEaseDelta(m_clip.easeType, 0f, 1f, m_clip.delta));
            }
            yield return null;
        }
        // Stop clears isRunning before the end callback runs, so the callback sees the clip as
        // stopped.
        m_clip.Stop();
        if (m_clip.onEndCallback != null) {
            m_clip.onEndCallback(m_clip, 1f);
        }
        // Each component plays its clip once and then removes itself.
        Destroy(this);
    }
    private syvelinAnimationClip m_clip = new syvelinAnimationClip();
}

public class syvelinAnimationClipPosition : MonoBehaviour {
    public syvelinIAnimationClip syvelinAnimationClip { get { return m_clip; } }
    private void Awake() {
        m_clip.onAwake(this);
    }
    private IEnumerator co_clip(float delay) {
        // userData must be a syvelinIGui3dItem and start/end boxed Vector3, otherwise the casts
        // throw InvalidCastException.
        syvelinIGui3dItem oGui3dItem = (syvelinIGui3dItem)m_clip.userData;
        Vector3 oStart = (Vector3)m_clip.start;
        Vector3 oEnd = (Vector3)m_clip.end;
        // The target jumps to the start value before the start callback and holds it through the
        // delay.
        oGui3dItem.transform.position = oStart;
        if (m_clip.onStartCallback != null) {
            m_clip.onStartCallback(m_clip, 0f);
        }
        if (delay > 0f) {
            yield return new WaitForSeconds(delay);
        }
        m_clip.delta = 0f;
        while (m_clip.delta <= 1f) {
            m_clip.delta += Time.deltaTime / m_clip.duration;
            float fDelta = syvelinAnimatorEase.GetEaseDelta(m_clip.easeType, 0f, 1f, m_clip.delta);
            oGui3dItem.transform.position = Vector3.Lerp(oStart, oEnd, fDelta);
            if (m_clip.onUpdateCallback != null) {
                m_clip.onUpdateCallback(m_clip, fDelta);
            }
            yield return null;
        }
        // OutExpo only reaches about 0.999 at a delta of 1, so this snap closes the small
        // remaining gap to oEnd.
        oGui3dItem.transform.position = oEnd;
        m_clip.Stop();
        if (m_clip.onEndCallback != null) {
            m_clip.onEndCallback(m_clip, 1f);
        }
        Destroy(this);
    }
    private syvelinAnimationClip m_clip = new syvelinAnimationClip();
}

public class syvelinAnimationClipRotation : MonoBehaviour {
    public syvelinIAnimationClip syvelinAnimationClip { get { return m_clip; } }
    private void Awake() {
        m_clip.onAwake(this);
    }
    private IEnumerator co_clip(float delay) {
        syvelinIGui3dItem oGui3dItem = (syvelinIGui3dItem)m_clip.userData;
        Quaternion oStart = (Quaternion)m_clip.start;
        Quaternion oEnd = (Quaternion)m_clip.end;
        oGui3dItem.transform.rotation = oStart;
        if (m_clip.onStartCallback != null) {
            m_clip.onStartCallback(m_clip, 0f);
        }
        if (delay > 0f) {
            yield return new WaitForSeconds(delay);
        }
        m_clip.delta = 0f;
        while (m_clip.delta <= 1f) {
            m_clip.delta += Time.deltaTime / m_clip.duration;
            float fDelta = syvelinAnimatorEase.GetEaseDelta(m_clip.easeType, 0f, 1f, m_clip.delta);
            // Quaternion.Lerp normalizes its result, so each step is a valid rotation.
            oGui3dItem.transform.rotation = Quaternion.Lerp(oStart, oEnd, fDelta);
            if (m_clip.onUpdateCallback != null) {
                m_clip.onUpdateCallback(m_clip, fDelta);
            }
            yield return null;
        }
        oGui3dItem.transform.rotation = oEnd;
        m_clip.Stop();
        if (m_clip.onEndCallback != null) {
            m_clip.onEndCallback(m_clip, 1f);
        }
        Destroy(this);
    }
    private syvelinAnimationClip m_clip = new syvelinAnimationClip();
}

public class syvelinAnimationClipScale : MonoBehaviour {
    public syvelinIAnimationClip syvelinAnimationClip { get { return m_clip; } }
    private void Awake() {
        m_clip.onAwake(this);
    }
    private IEnumerator co_clip(float delay) {
        syvelinIGui3dItem oGui3dItem = (syvelinIGui3dItem)m_clip.userData;
        Vector3 oStart = (Vector3)m_clip.start;
        Vector3 oEnd = (Vector3)m_clip.end;
        // This clip drives localScale, while the position clip sets world position.
        oGui3dItem.transform.localScale = oStart;
        if (m_clip.onStartCallback != null) {
            m_clip.onStartCallback(m_clip, 0f);
        }
        if (delay > 0f) {
            yield return new WaitForSeconds(delay);
        }
        m_clip.delta = 0f;
        while (m_clip.delta <= 1f) {
            m_clip.delta += Time.deltaTime / m_clip.duration;
            float fDelta = syvelinAnimatorEase.GetEaseDelta(m_clip.easeType, 0f, 1f, m_clip.delta);
            oGui3dItem.transform.localScale = Vector3.Lerp(oStart, oEnd, fDelta);
            if (m_clip.onUpdateCallback != null) {
                m_clip.onUpdateCallback(m_clip, fDelta);
            }
            yield return null;
        }
        oGui3dItem.transform.localScale = oEnd;
        m_clip.Stop();
        if (m_clip.onEndCallback != null) {
            m_clip.onEndCallback(m_clip, 1f);
        }
        Destroy(this);
    }
    private syvelinAnimationClip m_clip = new syvelinAnimationClip();
}

public class syvelinAnimationClipTransparency : MonoBehaviour {
    public syvelinIAnimationClip syvelinAnimationClip { get { return m_clip; } }
    private void Awake() {
        m_clip.onAwake(this);
    }
    private IEnumerator co_clip(float delay) {
        syvelinIGui3dItem oGui3dItem = (syvelinIGui3dItem)m_clip.userData;
        // start and end must be boxed floats here; a boxed int or double cannot be unboxed to
        // float.
        float oStart = (float)m_clip.start;
        float oEnd = (float)m_clip.end;
        oGui3dItem.transparency = oStart;
        if (m_clip.onStartCallback != null) {
            m_clip.onStartCallback(m_clip, 0f);
        }
        if (delay > 0f) {
            yield return new WaitForSeconds(delay);
        }
        m_clip.delta = 0f;
        while (m_clip.delta <= 1f) {
            m_clip.delta += Time.deltaTime / m_clip.duration;
            float fDelta = syvelinAnimatorEase.GetEaseDelta(m_clip.easeType, 0f, 1f, m_clip.delta);
            oGui3dItem.transparency = Mathf.Lerp(oStart, oEnd, fDelta);
            if (m_clip.onUpdateCallback != null) {
                m_clip.onUpdateCallback(m_clip, fDelta);
            }
            yield return null;
        }
        oGui3dItem.transparency = oEnd;
        m_clip.Stop();
        if (m_clip.onEndCallback != null) {
            m_clip.onEndCallback(m_clip, 1f);
        }
        Destroy(this);
    }
    private syvelinAnimationClip m_clip = new syvelinAnimationClip();
}

/// <summary>
/// Maps a progress value onto the range from start to end using the chosen curve.
/// </summary>
public class syvelinAnimatorEase {
    public enum EType {
        OutExpo,
        OutLinear
    }
    public static float GetEaseDelta(EType eType, float start, float end, float value) {
        float oResult = 0f;
        switch (eType) {
            case EType.OutExpo:
                oResult = OutExpo(start, end, value);
                break;
            case EType.OutLinear:
                oResult = OutLinear(start, end, value);
                break; 
        }
        // An EType without a case in the switch returns 0.
        return oResult;
    }
    public static float OutExpo(float start, float end, float value) {
        end -= start;
        // Example: OutExpo(0, 1, 0.5) = 1 - 2^-5 = 0.96875. At value 0 it returns start, and at
        // value 1 it returns start plus 0.999 of the range.
        return end * (-Mathf.Pow(2f, -10f * value) + 1f) + start;
    }
    public static float OutLinear(float start, float end, float value) {
        // Mathf.Lerp clamps value to the range 0 to 1, so a delta above 1 returns end exactly.
        return Mathf.Lerp(start, end, value);
    }
}
