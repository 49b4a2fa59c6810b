/*
 * A Unity component that owns one device input controller and forwards Awake, OnDestroy and
 * per-frame Update to it; Awake also turns off useGUILayout before onAwake runs.
 */
using UnityEngine;

public class syvelinGui3dDeviceInputPro : MonoBehaviour {

	syvelinGui3dDeviceInputProController		_controller=new syvelinGui3dDeviceInputProController();

	public syvelinIGui3dDeviceInputProController syvelinController {
		get { return _controller; }
	}

	#region Unity events
	
	void Awake () {
		useGUILayout=false;
		
		//initialization
		_controller.onAwake(this);
	}
	
	void OnDestroy () {
		_controller.onDestroy();
	}


	//handle events
	void Update () {
		_controller.onUpdate();
	}
	#endregion

}
