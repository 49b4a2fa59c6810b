/*
 * Unity component that turns off GUI layout, passes itself to a menu controller on Awake, forwards
 * OnDestroy, and exposes the controller through an interface.
 */
using UnityEngine;

public class syvelinGui3dMenuPro : MonoBehaviour
{
	private syvelinGui3dMenuProController 		_controller = new syvelinGui3dMenuProController();

	public syvelinIGui3dMenuProController 		syvelinController { get { return _controller; } }
	
	void 			Awake() 
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	void 			OnDestroy()
	{
		_controller.onDestroy();
	}
}
