/*
 * Unity component that hands its GameObject to a dimmer controller in Awake and tells it to tear
 * down in OnDestroy, exposing the concrete controller type.
 */
using UnityEngine;

public class syvelinGui3dDimmer : MonoBehaviour
{
	public syvelinGui3dDimmerController syvelinController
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
	private syvelinGui3dDimmerController _controller = new syvelinGui3dDimmerController();
}
