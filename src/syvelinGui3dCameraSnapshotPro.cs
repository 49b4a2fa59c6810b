using UnityEngine;

/// <summary>
/// Component wrapper that owns the camera snapshot controller and forwards Awake, Start, Update and
/// OnDestroy to it.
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

	// The camera opens with the view (its snapshot button then takes the picture) and its frames are
	// followed every frame.
	private void Start()
	{
		_controller.Play();
	}

	private void Update()
	{
		_controller.onUpdate();
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}
}
