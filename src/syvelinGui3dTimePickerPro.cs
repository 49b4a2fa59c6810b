/*
 * Unity component that owns a time-picker controller and passes its Awake and OnDestroy on to the
 * controller's onAwake and onDestroy, with Unity's OnGUI layout pass turned off.
 */
using UnityEngine;


using System.Runtime.CompilerServices;

public class syvelinGui3dTimePickerPro : MonoBehaviour
{
	//------------------------
	// Properties
	//------------------------
	public syvelinIGui3dTimePickerProController		syvelinController
	{
		get { return ( _controller); }
	}

	//------------------------
	// UNITY METHODS
	//------------------------
	void Awake ()
	{
		useGUILayout = false;
		_controller.onAwake ( this);
	}
	void OnDestroy ()
	{
		_controller.onDestroy ();
	}
	private syvelinGui3dTimePickerProController _controller = new syvelinGui3dTimePickerProController ();
}
