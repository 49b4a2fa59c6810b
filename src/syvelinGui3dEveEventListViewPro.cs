/*
 * Unity component that creates an event list view controller and forwards its `Awake` and
 * `OnDestroy` calls to it.
 */
using UnityEngine;

public class syvelinGui3dEveEventListViewPro : MonoBehaviour
{
	public syvelinIGui3dEveEventListViewProController syvelinController
	{
		get
		{
			return _controller;
		}
	}
	
	private syvelinGui3dEveEventListViewProController _controller = new syvelinGui3dEveEventListViewProController();
	
	void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
