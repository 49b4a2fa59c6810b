/*
 * Hosts an event-list row controller and runs the coroutine that blinks the controller's icon.
 * Awake and OnDestroy are passed to the controller. OnEnable restarts or stops the blink according
 * to the controller's Blink flag, which also starts or stops the same coroutine by name through
 * this component.
 */
using UnityEngine;
using System;
using System.Collections;

public class syvelinGui3dRowEventListPro : MonoBehaviour
{
    private syvelinGui3dRowEventListProController _controller = new syvelinGui3dRowEventListProController();
    public syvelinIGui3dRowEventListProController syvelinController { get { return _controller; } }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnEnable()
    {
        // Stopping first prevents a second blink loop when the object is enabled while one is
        // already running.
        if (_controller.Blink)
        {
            StopAllCoroutines();
            StartCoroutine("coBlink");
        }
        else
        {
            StopAllCoroutines();
        }
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    IEnumerator coBlink()
    {
        Color32 cl = _controller.Icon.imageColor;
        while (true)
        {
            DateTime now = DateTime.Now;
            // This rounds the current time down to the whole second and then moves it to the next
            // one. For example, at 12:00:03.250 the target is 12:00:04, which is even, so the icon
            // becomes opaque and the wait is 0.75 s.
            DateTime removeMs = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            removeMs = removeMs.AddSeconds(1); 

            if (removeMs.Second % 2 == 0)
            {
                _controller.Icon.imageColor = new Color32(cl.r, cl.g, cl.b, 255);
            }
            else
            {
                _controller.Icon.imageColor = new Color32(cl.r, cl.g, cl.b, 0);
            }

            yield return new WaitForSeconds((float)(removeMs - now).TotalSeconds);
        }
    }
}
