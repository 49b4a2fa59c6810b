/*
 * Unity component that owns an edit-panel controller and passes its `Awake` and `OnDestroy` calls
 * on to it.
 */
using UnityEngine;

public class syvelinGui3dEveEditUIPro : MonoBehaviour
{
	public syvelinIGui3dEveEditUIProController syvelinController
	{
		get
		{
			return _controller;
		}
	}

	private syvelinGui3dEveEditUIProController _controller = new syvelinGui3dEveEditUIProController();
	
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
