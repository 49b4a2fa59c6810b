using UnityEngine;

/// <summary>
/// Component wrapper that owns the camera snapshot controller and forwards Awake and OnDestroy to it.
/// </summary>
public class syvelinGui3dCameraSnapshotPro : MonoBehaviour
{
	private syvelinGui3dCameraSnapshotProController _controller = new syvelinGui3dCameraSnapshotProController();

	public syvelinIGui3dCameraSnapshotProController syvelinController { get { return _controller; } }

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
