/*
 * Hosts a pulse row controller on a Unity object: Awake initializes it, OnDestroy tears it down,
 * and OnEnable starts or stops a coroutine that blinks it once per second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------------------------------------------
public class syvelinGui3dEveRowPulsePro : MonoBehaviour
{
    //---- Attributes -------------------------------------------------------

    private syvelinGui3dEveRowPulseProController _controller = new syvelinGui3dEveRowPulseProController();
    //---- Properties -------------------------------------------------------

    public syvelinIGui3dEveRowPulseProController syvelinController
    {
        get { return _controller; }
    }

    //---- Methods ----------------------------------------------------------
    // Unity Callbacks --------------------------------------

    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }
    void OnDestroy()
    {
          _controller.onDestroy();
    }
    void OnEnable()
    {
        // Blinking starts only if the controller blinks and is neither disabled nor hidden;
        // stopping first keeps a repeated enable from running two blinkers.
        if ((_controller.isBlinking == true) && (_controller.IsDisable == false) && (_controller.IsHide == false))
        {
            StopAllCoroutines();
            StartCoroutine("coBlink");
        }
        else
        {
            StopAllCoroutines();
        }
    }

    IEnumerator coBlink()
    {
        while (true)
        {
			DateTime now = System.DateTime.Now;
			// Now is truncated to the whole second and moved one second ahead; that second's
			// parity picks the state. Example: 10:00:03.4 gives second 4, so the item turns opaque
			// and the wait lasts 0.6 seconds.
			DateTime time = new DateTime(now.Year, now.Month, now.Day , now.Hour, now.Minute, now.Second);
			time = time.AddSeconds(1);
			if (time.Second % 2 == 0)
			{
				// Row style blinks only the controller's component; other styles blink the whole
				// item.
				if (_controller.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle) {
				   _controller.item.transparency = 1.0f;
				} else {
				   _controller.component.item.transparency = 1.0f;
				}
			    
			}
			else
			{
				if (_controller.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle) {
				   _controller.item.transparency = 0.0f;
				} else {
				   _controller.component.item.transparency = 0.0f;
				}
			    
			}

			yield return new WaitForSeconds((float)(time - now).TotalSeconds);
        }
    }

}
