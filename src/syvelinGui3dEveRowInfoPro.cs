/*
 * MonoBehaviour host for a row-info controller: it forwards Awake and OnDestroy to the controller,
 * and runs a blink once per wall-clock second that OnEnable restarts when the controller is
 * blinking and neither disabled nor hidden.
 */
using UnityEngine;
using System.Collections;

public class syvelinGui3dEveRowInfoPro : MonoBehaviour
{
	private syvelinGui3dEveRowInfoProController _controller = new syvelinGui3dEveRowInfoProController();

	public syvelinIGui3dEveRowInfoProController syvelinController { get { return _controller; } }
	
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


	#region Coroutines
	
	IEnumerator coBlink()
	{
		while(true)
		{
			System.DateTime now = System.DateTime.Now;
			System.DateTime next = new System.DateTime(
				now.Year, now.Month, now.Day, 
				now.Hour, now.Minute, now.Second
				);
			next = next.AddSeconds(1.0);
			if (next.Second % 2 == 0) {
				// Row-styled items blink through the controller's component item instead of the
				// row item itself.
				if (_controller.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle) {
					_controller.item.transparency = 1f;
				} else {
					_controller.component.item.transparency = 1f;
				}
			}else{
				if (_controller.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle) {
					_controller.item.transparency = 0f;
				} else {
					_controller.component.item.transparency = 0f;
				}
			}
			// Waits only for the fraction left until that whole second, so the alternation stays
			// aligned with the wall clock.
			yield return new WaitForSeconds((float)(next-now).TotalSeconds);
		}
	}
	
	#endregion
}
