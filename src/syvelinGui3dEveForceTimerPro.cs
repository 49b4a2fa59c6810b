/*
 * Unity component that owns a force-timer panel controller, starts it from Awake with IMGUI layout
 * turned off, and shuts it down from OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveForceTimerPro : MonoBehaviour {

	private syvelinGui3dEveForceTimerProController _controller = new syvelinGui3dEveForceTimerProController();
	
	public syvelinIGui3dEveForceTimerProController syvelinController {
		get {
			return _controller;
		}
	}
	
	/////////////////////////////////////////
	#region EVENTS HANDLERS
	
	private void Awake() {
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	private void OnDestroy() {
		_controller.onDestroy();
	}

    #endregion
}
