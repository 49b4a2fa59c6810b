/*
 * Drives a blinking cursor: the component creates its controller and passes itself to it in Awake.
 * It also hosts the two blink coroutines, which the controller starts by name on this component.
 * OnEnable restarts the blink that matches the controller's blink mode when the controller reports
 * the animation as running, since deactivating a GameObject stops its coroutines.
 */
using System.Collections;
using UnityEngine;

public class syvelinGui3dEveCursorPro : MonoBehaviour
{
    public syvelinIGui3dEveCursorProController syvelinController
    {
        get { return _controller; }
    }

    private syvelinGui3dEveCursorProController _controller = new syvelinGui3dEveCursorProController();

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnEnable()
    {
        // Each case stops every coroutine first, so only one blink loop runs; the argument is the
        // delay in seconds between alpha steps.
        if (_controller.item.gameObject.activeInHierarchy == true && _controller.GetValue() == true)
        {
            switch (_controller.blinkMode)
            {
                case EBlinkType.Normal:
                    StopAllCoroutines();
                    StartCoroutine("co_BlinkNormal", 0.5f);
                    break;
                case EBlinkType.NormalRapid:
                    StopAllCoroutines();
                    StartCoroutine("co_BlinkNormal", 0.3f);
                    break;
                case EBlinkType.NormalSlow:
                    StopAllCoroutines();
                    StartCoroutine("co_BlinkNormal", 0.7f);
                    break;

                case EBlinkType.Fade:
                    StopAllCoroutines();
                    StartCoroutine("co_BlinkFade", 0.07f);
                    break;
                case EBlinkType.FadeRapid:
                    StopAllCoroutines();
                    StartCoroutine("co_BlinkFade", 0.04f);
                    break;
                case EBlinkType.FadeSlow:
                    StopAllCoroutines();
                    StartCoroutine("co_BlinkFade", 0.09f);
                    break;
            }
        }
        else
            StopAllCoroutines();
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    /// <summary>
    /// Toggles the mesh alpha between its value at start and 0 every speed seconds, keeping the
    /// starting RGB; the first pass only waits. Example: alpha 0.8 with speed 0.5 shows 0.8, then 0
    /// after 0.5 s, then 0.8 again after 1 s.
    /// </summary>
    private IEnumerator co_BlinkNormal(float speed)
    {
        Color cl = _controller.item.mesh.color;
        float tmpAlpha = cl.a;

        bool first = true;
        while (true)
        {
            if (!first)
            {
                if (_controller.item.mesh.color.a == 0)
                    cl.a = tmpAlpha;
                else if (_controller.item.mesh.color.a == tmpAlpha)
                    cl.a = 0;
                _controller.item.mesh.color = new Color(cl.r, cl.g, cl.b, cl.a);
            }
            else
                first = false;

            yield return new WaitForSeconds(speed);
        }
    }

    private IEnumerator co_BlinkFade(float speed)
    {
        // Lowers alpha by 20 out of 255 every speed seconds from the starting colour; when the
        // mesh alpha reads 0 it jumps back to 255, so the next write is 235.
        Color32 cl = _controller.item.mesh.color;

        while (true)
        {
            if (_controller.item.mesh.color.a == 0)
                cl.a = 255;
            _controller.item.mesh.color = new Color32(cl.r, cl.g, cl.b, (cl.a -= 20));
            yield return new WaitForSeconds(speed);
        }
    }
}
