/*
 * Unity behaviour that forwards Awake and OnDestroy to its row-switch controller and, on enable,
 * restarts the blink coroutine only when the controller is blinking and neither disabled nor
 * hidden. The coroutine sets transparency to 1 on even wall-clock seconds and 0 on odd ones. It
 * targets the component's item for RowStyle items and the item itself otherwise.
 */
using UnityEngine;
using System;
using System.Collections;

public class syvelinGui3dEveRowSwitchPro : MonoBehaviour
{
	// Base controller.
	private syvelinGui3dEveRowSwitchProController _controller = new syvelinGui3dEveRowSwitchProController();

	public syvelinIGui3dEveRowSwitchProController syvelinController { get
	{ 
		return _controller; 
	}}

	// Event callbacks.
	void Awake()
	{
		this.useGUILayout = false; 
		_controller.onAwake(this);
	}
	void OnDestroy()
	{
		_controller.onDestroy();
	}
	void OnEnable()
	{
		// Any running blink is stopped first, so enabling twice never leaves two coroutines
		// running.
		if(_controller.isBlinking && !_controller.IsDisable && !_controller.IsHide)
		{
			StopAllCoroutines();
			StartCoroutine("coBlink");
		} else {
			StopAllCoroutines();
		}
	}

	IEnumerator coBlink()
	{
		while(true)
		{
			DateTime currentTime = DateTime.Now;
			// Truncating to whole seconds and adding one gives the next second boundary. For
			// example, 10:00:03.4 gives 10:00:04, which is even, so transparency becomes 1 and the
			// wait is 0.6 s.
			DateTime nextTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour, currentTime.Minute, currentTime.Second);
			nextTime = nextTime.AddSeconds(1);
			
			// Phase.
			if(nextTime.Second % 2 == 0)
			{
				if(_controller.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
				{
					_controller.component.item.transparency = 1f;
				} else {
					_controller.item.transparency = 1f;
				}
			} else {
				if(_controller.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
				{
					_controller.component.item.transparency = 0f;
				} else {
					_controller.item.transparency = 0f;
				}
			}
			
			yield return new WaitForSeconds((float)(nextTime-currentTime).TotalSeconds);
		}
	}
	
}
