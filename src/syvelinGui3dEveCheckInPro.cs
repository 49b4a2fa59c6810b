using UnityEngine;

/// <summary>
/// Component wrapper that owns the check-in controller and forwards Awake and OnDestroy to it.
/// </summary>
public class syvelinGui3dEveCheckInPro : MonoBehaviour
{
	private syvelinGui3dEveCheckInProController _controller = new syvelinGui3dEveCheckInProController();

	public syvelinIGui3dEveCheckInProController syvelinController { get { return _controller; } }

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
