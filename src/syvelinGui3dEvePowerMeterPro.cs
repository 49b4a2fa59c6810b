/*
 * Unity component that owns a power meter controller, starts it in Awake with itself as host, and
 * tears it down in OnDestroy.
 */
using UnityEngine;



public class syvelinGui3dEvePowerMeterPro : MonoBehaviour
{
	private syvelinGui3dEvePowerMeterProController _controller = new syvelinGui3dEvePowerMeterProController();
	
	public syvelinIGui3dEvePowerMeterProController syvelinController
	{
		get
		{
			return _controller;
		}
	}
	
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
