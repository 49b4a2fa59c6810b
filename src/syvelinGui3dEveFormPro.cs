/*
 * A scene component builds its form controller in a field initializer. It turns off GUI layout and
 * then passes Awake to the controller's onAwake and OnDestroy to its onDestroy, so the controller
 * exists before either call.
 */
using UnityEngine;
using syvelin.Unity.Gui;

[AddComponentMenu("Gui_Collection/3d/syvelinGui3dEveFormPro")]
public class syvelinGui3dEveFormPro : MonoBehaviour {
	//---------------------------------------------------------------------
	// PUBLIC PROPERTIES
	//---------------------------------------------------------------------
	
	public syvelinIGui3dEveFormProController syvelinController {
		get { 
			return _controller; 
		}
	}
	//---------------------------------------------------------------------
	// MONOBEHAVIOUR IMPLEMENTATION
	//---------------------------------------------------------------------
	
	private void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	private void OnDestroy()
	{
		_controller.onDestroy ();
	}
	//---------------------------------------------------------------------
	// PRIVATE VARIABLES
	//---------------------------------------------------------------------
	
	private syvelinGui3dEveFormProController _controller = new syvelinGui3dEveFormProController();
}
