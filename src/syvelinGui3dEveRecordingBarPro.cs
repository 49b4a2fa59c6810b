/*
 * Hosts the log bar controller as a recording indicator. Awake runs the controller's setup.
 * OnEnable starts a blink coroutine when the item is active in the hierarchy; otherwise it stops
 * coroutines and paints colorA.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRecordingBarPro : MonoBehaviour
{
    #region Variables

    private syvelinGui3dEveLogBarProController _controller = new syvelinGui3dEveLogBarProController();

    #endregion Variables

    #region Properties

    public syvelinIGui3dEveLogBarProController syvelinController { get { return _controller; } }

    #endregion Properties

    #region MonoBehaviour Functions

    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }

    void OnEnable()
    {
        if (_controller.item.gameObject.activeInHierarchy == true)
        {
            _controller.item.mesh.color = _controller.colorA;

            // Running coroutines are stopped first, so enabling the object twice does not stack
            // two blinks.
            StopAllCoroutines();
            StartCoroutine("co_Blink");
        }
        else
        {
            StopAllCoroutines();
            _controller.item.mesh.color = _controller.colorA;
        }
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }

    #endregion MonoBehaviour Functions

    #region Coroutines

    IEnumerator co_Blink()
    {
        // colorA is read once at the start, while colorB is read again on every frame.
        Color32 clStart = _controller.colorA;
        float delta = 0;

        if (_controller.isAnimated == true)
        {
            while (true)
            {
                // delta grows by one third per second, and progress = sin(delta·π). Progress peaks
                // at 1 when delta is 0.5 (1.5 s) and comes back to 0 at delta 1 (3 s), where delta
                // wraps to 0. At delta 0.25, progress is about 0.71.
                delta += Time.deltaTime * 1 / 3f;

                float progress = Mathf.Sin(delta * Mathf.PI);

                if (delta >= 1)
                    delta = 0;

                _controller.item.mesh.color = Color.Lerp(clStart, _controller.colorB, progress);
                _controller.text.Update();

                yield return null;
            }
        }
        else
        {
            // When animation is off, the coroutine sets colorA once and ends.
            _controller.item.mesh.color = _controller.colorA;
        }
    }

    #endregion Coroutines
}
