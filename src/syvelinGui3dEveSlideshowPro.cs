/*
 * Unity component that creates a slideshow controller along with itself, turns off GUI layout and
 * hands itself to the controller on Awake, and forwards OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dEveSlideshowPro : MonoBehaviour {
	
	// needed for editor
	private syvelinGui3dEveSlideshowProController _controller = new syvelinGui3dEveSlideshowProController();
	
	// access to controller
	public syvelinIGui3dEveSlideshowProController syvelinController {
		get{
			return _controller;
		}
	}

	// mono behaviors
	void Awake() { useGUILayout = false; _controller.onAwake(this); }
	void OnDestroy()	{ _controller.onDestroy(); }
}
