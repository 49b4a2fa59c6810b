/*
 * MonoBehaviour wrapper that turns off Unity's GUILayout pass and forwards Awake and OnDestroy to
 * its edit-mode controller, which syvelinController exposes.
 */
using syvelin.Unity;

public class syvelinGui3dEveEditModePro : UnityEngine.MonoBehaviour {
	// 3D GUI controller
	protected syvelinGui3dEveEditModeProController _controller = new syvelinGui3dEveEditModeProController();

	public syvelinIGui3dEveEditModeProController syvelinController {
		get { return _controller; }
	}

	// Use this for initialization
	void Awake () {
		useGUILayout = false;
		_controller.onAwake(this);
	}
	void OnDestroy() {
		_controller.onDestroy();
	}
}
