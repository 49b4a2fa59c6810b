using UnityEngine;

/// <summary>
/// Component on the blur camera that owns the Pro blur controller and forwards Awake and OnDestroy to it.
/// </summary>
public class syvelinGui3dCameraBlurPro : MonoBehaviour
{
	private syvelinGui3dCameraBlurProController _controller = new syvelinGui3dCameraBlurProController();

	public syvelinIGui3dCameraBlurProController syvelinController { get { return _controller; } }

	private void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}
}
