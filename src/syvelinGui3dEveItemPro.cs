/*
 * Unity component that turns off GUI layout, passes itself to its controller on Awake, forwards
 * OnDestroy, and exposes the controller through an interface.
 */
using UnityEngine;

public class syvelinGui3dEveItemPro : MonoBehaviour
{
	private syvelinGui3dEveItemProController 		_controller = new syvelinGui3dEveItemProController();

	public 	syvelinIGui3dEveItemProController 		syvelinController { get { return _controller; } }
	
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
