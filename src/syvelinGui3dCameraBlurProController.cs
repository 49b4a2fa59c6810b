using UnityEngine;

/// <summary>
/// The non-Pro blur controller (the camera renders into a small texture that blurred backgrounds
/// sample) with the camera exposed.
/// </summary>
public class syvelinGui3dCameraBlurProController : syvelinIGui3dCameraBlurProController
{
	private syvelinGui3dCameraBlurController _blur = new syvelinGui3dCameraBlurController();
	private Camera _camera;

	public RenderTexture texture { get { return _blur.texture; } }
	public Camera camera { get { return _camera; } }

	/// <summary>
	/// Nothing to do: the camera renders into the texture every frame by itself.
	/// </summary>
	public void Update() { }

	public void ComputeTextureBounds(syvelinIGui3dItem item, out Vector2 offset, out Vector2 size)
	{
		_blur.ComputeTextureBounds(item, out offset, out size);
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		_camera = behaviour.GetComponent<Camera>();
		_blur.onAwake(_camera);
	}

	public void onDestroy()
	{
		_blur.onDestroy();
	}
}
