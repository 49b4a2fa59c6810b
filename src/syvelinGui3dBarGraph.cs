/*
 * Unity component that owns a bar-graph controller, starts it in Awake with this GameObject and
 * tears it down in OnDestroy. Its test coroutine can drive the controller's value over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dBarGraph : MonoBehaviour
{
	public syvelinIGui3dBarGraphController syvelinController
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
	/// Endless loop: the value grows by each frame's elapsed time, starting from 0 and wrapping
	/// back to 0 once it passes 1.1. Between writes it waits about 0.01 seconds, so it sweeps
	/// roughly 0 to 1.1 repeatedly.
	/// </summary>
	private IEnumerator co_test()
	{
		float time = 0f;
		for (;;)
		{
			if (time > 1.1f)
			{
				time = 0f;
			}
			this._controller.value = time;
			time += Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}
	}
	private syvelinGui3dBarGraphController _controller = new syvelinGui3dBarGraphController();
}
