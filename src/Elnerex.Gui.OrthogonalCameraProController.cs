/*
 * Keeps a full-screen background image behind an orthographic camera and exposes the world-space
 * extent of its view. onAwake finds the Camera on the same GameObject, creates the image as a
 * child and subscribes to its screen-change callback. onScreenChanged recomputes the view corners,
 * the world size of one pixel and the background's placement and size, and Update calls it again
 * every frame.
 */
using UnityEngine;
using syvelin;
using syvelin.Unity;

public class syvelinGui3dOrthogonalCameraProController	: syvelinIGui3dOrthogonalCameraProController
{
	private MonoBehaviour				_behaviour;
	private Camera						_camera;
	private syvelinIGui3dImageProController	_background;
	private Vector3						_worldViewMin		= Vector3.zero;
	private Vector3						_worldViewMax		= Vector3.zero;
	private Vector3						_worldViewDelta		= Vector3.zero;
	private Vector2						_pixelSize			= Vector2.zero;

	public syvelinIGui3dImageProController background{ get { return _background; } }
	public Camera camera						{ get { return _camera; } }
	public Vector3 worldViewMin					{ get { return _worldViewMin; } }
	public Vector3 worldViewMax					{ get { return _worldViewMax; } }
	public Vector3 worldViewDelta				{ get { return _worldViewDelta; } }
	public Vector2 pixelSize						{ get { return _pixelSize; } }

	public void onAwake( MonoBehaviour behaviour)
	{
		_behaviour	= behaviour;
		_camera		= _behaviour.GetComponent<Camera>();
		_background	= syvelin.Unity.Gui.System.CreateImage();
		_background.item.layer	= _behaviour.gameObject.layer;
		_background.item.name			= "_background";
		_background.item.transform.parent		= _behaviour.transform;
		var  position		= _background.item.transform.localPosition;
		// The background sits one unit short of the far clip plane, so it stays inside the view
		// behind other content.
		position.z = _camera.farClipPlane-1;
		_background.item.transform.localPosition	= position;
		_background.text.text			= "";
		_background.item.onScreenChangedCallback	+= onScreenChanged;
		_background.Update();
		// w and h are not read, so -1 only fills the parameters.
		onScreenChanged( -1, -1);
	}

	public void onDestroy()
	{
		_background.item.onScreenChangedCallback	-= onScreenChanged;
	}

	public void Update()
	{
		onScreenChanged(-1,-1);
	}

	private void onGfxCallback(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
	}

	private void onScreenChanged( float w, float h)
	{
		// Viewport (0,0) and (1,1) are the bottom-left and top-right corners. For example,
		// orthographic size 5 on a 1920 by 1080 screen gives a delta of about 17.78 by 10, so one
		// pixel is about 0.00926 world units.
		_worldViewMin	= _camera.ViewportToWorldPoint( new Vector3( 0, 0)+new Vector3( 0, 0, 0));
		_worldViewMax	= _camera.ViewportToWorldPoint( new Vector3( 1, 1)+Vector3.zero);
		_worldViewDelta	= _worldViewMax - _worldViewMin;
		_pixelSize.x	= _worldViewDelta.x / Screen.width;
		_pixelSize.y	= _worldViewDelta.y / Screen.height;
		// background
		var  position	= _background.item.transform.localPosition;
		position.z 		= _camera.farClipPlane-1;
		_background.item.transform.localPosition	= position;
		var  bgPosition	= syvelinAlignUtility.ObjectBoundsToScreen( syvelinAlignUtility.EMode.TopLeft, _camera, _background.item.transform.position, _background.item.bounds);
		_background.item.transform.position		= bgPosition;
		// z is zeroed after use so the background size stays flat, which means the public
		// worldViewDelta reports z as 0.
		_worldViewDelta.z = 0;
		_background.item.mesh.scale	= Vector3.one * (1.0f+_pixelSize.x);		// +1 pixel si scala per l'antialiasing
		_background.item.size		= _worldViewDelta;
	}
}
