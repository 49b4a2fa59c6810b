/*
 * Unity component that keeps a background controller and forwards its lifecycle to it: Awake gives
 * the controller this GameObject and OnDestroy tells it to tear down. The other callbacks are
 * empty.
 */
using UnityEngine;

public class syvelinGui3dBackground : MonoBehaviour
{
	public syvelinIGui3dBackgroundController syvelinController
	{
		get
		{
			return this._controller;
		}
	}
	private void Awake()
	{
		// Disables OnGUI layout passes for this behaviour before the controller builds its parts.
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
	private syvelinGui3dBackgroundController _controller = new syvelinGui3dBackgroundController();
}
