/*
 * Unity component that hands its GameObject to a colour controller in Awake and tells it to tear
 * down in OnDestroy. Its other callbacks do nothing.
 */
using UnityEngine;

public class syvelinGui3dColor : MonoBehaviour
{
	public syvelinIGui3dColorController syvelinController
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
	private syvelinGui3dColorController _controller = new syvelinGui3dColorController();
}
