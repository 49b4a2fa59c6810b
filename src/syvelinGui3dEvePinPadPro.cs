/*
 * Unity component that creates a pin pad controller, passes its Awake and OnDestroy calls on to
 * it, and exposes it through an interface-typed property.
 */
using UnityEngine;

public class syvelinGui3dEvePinPadPro : MonoBehaviour
{
	private syvelinGui3dEvePinPadProController _controller = new syvelinGui3dEvePinPadProController();

	// ------------------------------------------------------------------------
	#region Public methods

	// Use this for initialization
	private void Awake()
	{
		// Makes Unity skip the GUI layout pass for this component.
		useGUILayout = false;
		_controller.onAwake(this);
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}

	#endregion

	// ------------------------------------------------------------------------
	#region Properties

	public syvelinIGui3dEvePinPadProController syvelinController
	{
		get { return _controller; }
	}

	#endregion
}
