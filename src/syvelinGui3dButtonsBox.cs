/*
 * Unity component that builds a buttons-box controller from its GameObject in Awake and releases
 * it in OnDestroy, exposing the concrete controller type.
 */
using UnityEngine;

public class syvelinGui3dButtonsBox : MonoBehaviour
{
	public syvelinGui3dButtonsBoxController syvelinController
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
	private void OnDestroy()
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
	private syvelinGui3dButtonsBoxController _controller = new syvelinGui3dButtonsBoxController();
}
