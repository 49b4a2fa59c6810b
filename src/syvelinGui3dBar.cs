/*
 * Unity component that wraps a bar controller. Awake passes the component itself, rather than its
 * GameObject, to the controller, and OnDestroy is relayed to it.
 */
using UnityEngine;

public class syvelinGui3dBar : MonoBehaviour
{
	public syvelinIGui3dBarController syvelinController
	{
		get
		{
			return this._controller;
		}
	}
	private void Awake()
	{
		base.useGUILayout = false;
		this._controller.onAwake(this);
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
	private syvelinGui3dBarController _controller = new syvelinGui3dBarController();
}
