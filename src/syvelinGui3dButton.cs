/*
 * Unity component that owns a button controller and reacts to press, release, lost-focus and click
 * handlers. Each handler starts a named timing coroutine that lasts syvelinGui3dSystem.fadeTime.
 * Exponential easing helpers map a 0..1 progress value to an eased value between two bounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dButton : MonoBehaviour
{
	public syvelinIGui3dButtonController syvelinController
	{
		get
		{
			return this._controller;
		}
	}
	private void Awake()
	{
		base.useGUILayout = false;
		this._controller.onAwake(base.gameObject);
	}
	public void OnDestroy()
	{
		this._controller.onDestroy();
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
	private void OnEnable()
	{
	}
	private void OnDisable()
	{
	}
	/// <summary>
	/// Every handler first stops all coroutines on this component, so a new state always cancels
	/// any select, unselect or click timing still running. The coroutine is then started by its
	/// string name.
	/// </summary>
	private void syvelin_on_down(syvelinIGui3dButtonController oBtn)
	{
		base.StopAllCoroutines();
		base.StartCoroutine("co_select");
	}
	private void syvelin_on_up(syvelinIGui3dButtonController oBtn)
	{
		base.StopAllCoroutines();
		base.StartCoroutine("co_unselect");
	}
	private void syvelin_on_lost(syvelinIGui3dButtonController oBtn)
	{
		base.StopAllCoroutines();
		base.StartCoroutine("co_unselect");
	}
	private void syvelin_on_clicked(syvelinIGui3dButtonController oBtn)
	{
		base.StopAllCoroutines();
		base.StartCoroutine("co_clicked");
	}
	/// <summary>
	/// Counts elapsed frame time until it exceeds fadeTime, using &lt;= unlike the other two
	/// coroutines. It then waits one extra frame before ending.
	/// </summary>
	private IEnumerator co_select()
	{
		float time = 0f;
		while (time <= syvelinGui3dSystem.fadeTime)
		{
			time += Time.deltaTime;
			yield return null;
		}
		yield return null;
		yield break;
	}
	private IEnumerator co_unselect()
	{
		float time = 0f;
		while (time < syvelinGui3dSystem.fadeTime)
		{
			time += Time.deltaTime;
			yield return null;
		}
		yield return null;
		yield break;
	}
	private IEnumerator co_clicked()
	{
		float time = 0f;
		while (time < syvelinGui3dSystem.fadeTime)
		{
			time += Time.deltaTime;
			yield return null;
		}
		yield return null;
		yield break;
	}
	/// <summary>
	/// Halves the progress scale so the first half of 0..1 eases in and the second half eases out.
	/// Example with start 0, end 1, value 0.5: value becomes 1, takes the second branch with value
	/// 0, and yields 0.5*(-1+2) = 0.5.
	/// </summary>
	private float easeInOutExpo(float start, float end, float value)
	{
		value /= 0.5f;
		end -= start;
		float result;
		if (value < 1f)
		{
			result = end * 0.5f * Mathf.Pow(2f, 10f * (value - 1f)) + start;
			return result;
		}
		value -= 1f;
		float eased = end * 0.5f * (-Mathf.Pow(2f, -10f * value) + 2f) + start;
		// Only the second half is clamped, to the range from start to end minus start, because end
		// was already turned into a span.
		if (eased > end)
		{
			eased = end;
		}
		if (eased < start)
		{
			eased = start;
		}
		result = eased;
		return result;
	}
	/// <summary>
	/// Example with start 0, end 1: value 0 gives 0, and value 1 gives 1 - 2^-10, about 0.999.
	/// </summary>
	private float easeOutExpo(float start, float end, float value)
	{
		end -= start;
		float eased = end * (-Mathf.Pow(2f, -10f * value) + 1f) + start;
		if (eased > end)
		{
			eased = end;
		}
		if (eased < start)
		{
			eased = start;
		}
		return eased;
	}
	/// <summary>
	/// Example with start 0, end 1: value 1 gives 1, and value 0 gives 2^-10, about 0.001.
	/// </summary>
	private float easeInExpo(float start, float end, float value)
	{
		end -= start;
		float eased = end * Mathf.Pow(2f, 10f * (value - 1f)) + start;
		if (eased > end)
		{
			eased = end;
		}
		if (eased < start)
		{
			eased = start;
		}
		return eased;
	}
	private syvelinGui3dButtonController _controller = new syvelinGui3dButtonController();
}
