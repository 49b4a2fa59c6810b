/*
 * MonoBehaviour shell owning a login controller; Awake turns off GUI layout and hands the
 * controller this component, and OnDestroy forwards to it.
 */
using UnityEngine;

public class syvelinGui3dLoginPro : MonoBehaviour 
{
	// implements
	public syvelinIGui3dLoginProController	syvelinController
	{
		get {return(_controller);}
	}
	
	// data
	private syvelinGui3dLoginProController	_controller		= new syvelinGui3dLoginProController();
	
	// on
	private void Awake()
	{
		useGUILayout		= false;
		_controller.onAwake(this);
	}
	private void OnDestroy()
	{
		_controller.onDestroy();
	}
}
