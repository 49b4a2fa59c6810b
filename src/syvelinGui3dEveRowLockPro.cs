/*
 * A Unity component that hosts a lock-row controller, forwarding Awake and OnDestroy to it and
 * running its blink animations as coroutines. OnEnable starts coBlink, addressed by name, when the
 * controller is blinking, enabled and visible; otherwise it stops it. coBlink toggles transparency
 * on whole-second boundaries. co_BlinkError fades the lock mesh in red, then restores the normal
 * or selected icon to match the controller's value.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq.Expressions;


/// <summary>
/// Unityインタフェース改善化スクリプト
/// </summary>
public class syvelinGui3dEveRowLockPro : MonoBehaviour
{
    private syvelinGui3dEveRowLockProController _controller = new syvelinGui3dEveRowLockProController();

    /// <summary>
    /// Gets the gui3d controller.
    /// </summary>
    /// <value>The gui3d controller.</value>
    public syvelinIGui3dEveRowLockProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    private void OnEnable()
    {
        if (_controller.isBlinking == true && _controller.IsDisable == false && _controller.IsHide == false)
        {
            // Stopping before starting leaves a single running coBlink when OnEnable is called
            // more than once.
            StopCoroutine("coBlink");
            StartCoroutine("coBlink");
        }
        else
        {
            StopCoroutine("coBlink");
        }
    }

    private IEnumerator co_BlinkError()
    {
        Color32 cl = Color.red;
        int w = 0;
        while (w < 2)
        {
            // The mesh alpha is checked before the write, so each pass restarts at 255 once alpha
            // reaches 25 (25/255 is below 0.1). Starting at 255 and stepping by 10, that takes 23
            // steps. After two restarts the loop ends.
            if (_controller.lockMesh.color.a < 0.1f)
            {
                ++w;
                cl.a = 255;
            }
            cl.a -= 10;
            _controller.lockMesh.color = cl;
            yield return new WaitForSeconds(0.01f);
        }
        // After the fade, the lock mesh shows the selected icon for a true value and the plain
        // icon otherwise.
        if (_controller.GetValue() == true)
        {
            _controller.lockMesh.texture = _controller.GetIcon().IconSelected;
            _controller.lockMesh.textureSize = _controller.GetIcon().IconSelectedTextureSize;
            _controller.lockMesh.textureOffset = _controller.GetIcon().IconSelectedTextureOffset;
            _controller.lockMesh.color = _controller.GetIcon().IconSelectedTextureColor;
            _controller.lockMesh.Update();
        }
        else
        {
            _controller.lockMesh.texture = _controller.GetIcon().Icon;
            _controller.lockMesh.textureSize = _controller.GetIcon().IconTextureSize;
            _controller.lockMesh.textureOffset = _controller.GetIcon().IconTextureOffset;
            _controller.lockMesh.color = _controller.GetIcon().IconTextureColor;
            _controller.lockMesh.Update();
        }
    }

    private IEnumerator coBlink()
    {
        while (true)
        {
            DateTime currentTime = DateTime.Now;
            DateTime toTime = new DateTime(currentTime.Year,
                            currentTime.Month, currentTime.Day,
                            currentTime.Hour, currentTime.Minute, currentTime.Second);
            // toTime is the next whole second. Example: at 04.300 s toTime is 05 s; 5 is odd, so
            // transparency becomes 0, and the wait below lasts 0.7 s.
            toTime = toTime.AddSeconds(1);

            if (toTime.Second % 2 == 0)
            {
                // Outside RowStyle the whole item blinks; in RowStyle only the component's item
                // does.
                if (_controller.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle)
                {
                    _controller.item.transparency = 1f;
                }
                else
                {
                    _controller.component.item.transparency = 1f;
                }
            }
            else
            {
                if (_controller.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle)
                {
                    _controller.item.transparency = 0f;
                }
                else
                {
                    _controller.component.item.transparency = 0f;
                }
            }

            // Waiting until the next whole second keeps the toggles aligned to the clock.
            yield return new WaitForSeconds((float)(toTime - currentTime).TotalSeconds);
        }
    }
}
