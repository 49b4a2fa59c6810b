/*
 * MonoBehaviour host for the image controller: it creates the controller, forwards Awake and
 * OnDestroy to it, and owns the coBlink coroutine that the controller starts by name through this
 * behaviour.
 */
using UnityEngine;
using System.Collections;

public class syvelinGui3dEveImagePro : MonoBehaviour
{
	private syvelinGui3dEveImageProController _controller = new syvelinGui3dEveImageProController();

	public syvelinIGui3dEveImageProController syvelinController { get { return _controller; } }
	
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
		// Unity stops coroutines when the object is disabled, so blinking restarts here on
		// re-enable if the controller still asks for it.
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
			// Targets the next whole second: at 10:00:03.400 next is 10:00:04, an even second, so
			// transparency becomes 1 and the wait lasts 0.6 s; the value flips once per wall-clock
			// second.
			System.DateTime now = System.DateTime.Now;
			System.DateTime next = new System.DateTime(
				now.Year, now.Month, now.Day, 
				now.Hour, now.Minute, now.Second
				);
			next = next.AddSeconds(1.0);
			if (next.Second % 2 == 0) {
				_controller.item.transparency = 1f;
			}else{
				_controller.item.transparency = 0f;
			}
			yield return new WaitForSeconds((float)(next-now).TotalSeconds);
		}
	}

	#endregion
}
