/*
 * MonoBehaviour that hosts a row-info-colour controller, forwards Awake and OnDestroy to it, and
 * makes the row blink while it is enabled. Blinking switches transparency between 1 and 0 on each
 * whole second.
 */
using UnityEngine;
using System.Collections;

public class syvelinGui3dEveRowInfoColorPro : MonoBehaviour {
	
	private syvelinGui3dEveRowInfoColorProController _controller = new syvelinGui3dEveRowInfoColorProController();

	public syvelinIGui3dEveRowInfoColorProController syvelinController {
		get {
			return _controller;
		}
	}

	/////////////////////////////////////////
	#region EVENTS HANDLERS
	
	private void Awake() {
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	private void OnDestroy() {
		_controller.onDestroy();
	}

    private void OnEnable()
    {
        // Blinking runs only while the controller is blinking and is neither disabled nor hidden.
        // Existing coroutines are stopped first so that re-enabling never leaves two loops
        // running.
        if (_controller.isBlinking && !_controller.IsDisable && !_controller.IsHide)
        {
            StopAllCoroutines();
            StartCoroutine("coBlink");
        }
        else
        {
            StopAllCoroutines();
        }
    }



    #endregion


    private IEnumerator coBlink()
    {
        while (true)
        {
            var currDatetime = System.DateTime.Now;
            // Truncates the current time to the whole second.
            var currDatetimeWithoutMilliseconds = new System.DateTime(currDatetime.Year, currDatetime.Month, currDatetime.Day, currDatetime.Hour, currDatetime.Minute, currDatetime.Second);

            var nextSeconds = currDatetimeWithoutMilliseconds.AddSeconds(1);
            // For example, at 12:00:03.400 the next second is :04, which is even, so the row is
            // shown and the wait is 0.6 s. At :04.x it is hidden.
            if (nextSeconds.Second % 2 == 0)
            {
                // Rows in RowStyle fade their component instead of the whole item.
                if (_controller.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle)
                {
                    _controller.item.transparency = 1;
                }
                else
                {
                    _controller.component.item.transparency = 1;
                }
            }
            else
            {
                if (_controller.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle)
                {
                    _controller.item.transparency = 0;
                }
                else
                {
                    _controller.component.item.transparency = 0;
                }
                
            }
            yield return new WaitForSeconds((float)(nextSeconds - currDatetime).TotalSeconds);
        }
    }

}
