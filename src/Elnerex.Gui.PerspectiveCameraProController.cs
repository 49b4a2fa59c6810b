/*
 * Looks up the Camera on the behaviour's GameObject and creates a fresh manipulator-callbacks
 * object in onAwake; onDestroy releases nothing.
 */
using UnityEngine;
using syvelin;
using syvelin.Unity;

/// <summary>
/// Holds the camera and manipulator state used by the coroutines in syvelinGui3dPerspectiveCameraPro.
/// </summary>
public class syvelinGui3dPerspectiveCameraProController	: syvelinIGui3dPerspectiveCameraProController
{
	private MonoBehaviour						_behaviour;
	private Camera								_camera;
	private syvelinGui3dCameraMaipulatorCallbacks	_manipulatorCallbacks;

	/// <summary>
	/// Both stay null until the owning behaviour's Awake calls onAwake.
	/// </summary>
	public Camera camera { get { return _camera; }}
	public syvelinGui3dCameraMaipulatorCallbacks manipulatorCallbacks { get { return _manipulatorCallbacks; }}

	// syvelinIGui3dPerspectiveCameraProController
	public void onAwake( MonoBehaviour behaviour)
	{
		_behaviour	= behaviour;
		_camera				= _behaviour.GetComponent<Camera>();
		_manipulatorCallbacks = new syvelinGui3dCameraMaipulatorCallbacks ();
	}
	public void onDestroy()
	{
	}
}
