/*
 * Unity component that passes itself to a clima controller in Awake and relays OnDestroy to it.
 * The remaining callbacks are empty.
 */
using UnityEngine;

public class syvelinGui3dClima : MonoBehaviour
{
	public syvelinIGui3dClimaController syvelinController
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
	private void OnEnable()
	{
	}
	private void OnDisable()
	{
	}
	private syvelinGui3dClimaController _controller = new syvelinGui3dClimaController();
}
